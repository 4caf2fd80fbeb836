// Stand-in for DevExpress XtraEditors choice editors: ComboBoxEdit, ImageComboBoxEdit, MRUEdit, LookUpEdit,
// CheckedComboBoxEdit, DateEdit, TimeEdit, SpinEdit, MemoExEdit and ColorEdit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A combo box: the value is one of Properties.Items (or typed text), picked from a drop-down list.</summary>
    public class ComboBoxEdit : PopupBaseEdit
    {
        int lastIndex = -1;

        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemComboBox(); }
        public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }

        public int SelectedIndex
        {
            get { return IndexOfValue(EditValue); }
            set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null; }
        }

        public object SelectedItem
        {
            get { int i = SelectedIndex; return i < 0 ? null : Properties.Items[i]; }
            set { EditValue = value; }
        }

        protected virtual int IndexOfValue(object value)
        {
            if (IsNullValue(value)) return -1;
            var items = Properties.Items;
            int i = items.IndexOf(value);
            if (i >= 0) return i;
            for (int k = 0; k < items.Count; k++) if (items[k] != null && items[k].ToString() == value.ToString()) return k;
            return -1;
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
            SelectedValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseSelectedValueChanged(this, EventArgs.Empty);
        }

        protected override void OnTextTyped(string text)
        {
            int i = -1;
            for (int k = 0; k < Properties.Items.Count; k++) if (ItemText(Properties.Items[k]) == text) { i = k; break; }
            if (i >= 0) SetEditValueCore(Properties.Items[i], true);
            else base.OnTextTyped(text);
        }

        protected virtual string ItemText(object item) { return item == null ? "" : item.ToString(); }

        public override string DisplayText
        {
            get { int i = SelectedIndex; return i >= 0 ? ItemText(Properties.Items[i]) : base.DisplayText; }
        }

        protected override Control CreatePopupControl()
        {
            var list = new ListBox { IntegralHeight = false, BorderStyle = System.Windows.Forms.BorderStyle.None };
            var items = new List<object>();
            foreach (var i in Properties.Items) items.Add(i);
            if (Properties.Sorted) items.Sort((a, b) => string.Compare(ItemText(a), ItemText(b), StringComparison.CurrentCulture));
            foreach (var i in items) list.Items.Add(new Entry(i, ItemText(i)));
            list.Height = Math.Max(1, Math.Min(items.Count, 7)) * list.ItemHeight + 4;
            for (int k = 0; k < list.Items.Count; k++) if (Equals(((Entry)list.Items[k]).Value, SelectedItem)) list.SelectedIndex = k;
            if (list.SelectedIndex < 0 && list.Items.Count > 0) list.SelectedIndex = 0; // (the arrow keys move from the focused item, the first)
            list.MouseClick += (s, e) => { if (list.SelectedIndex >= 0) ClosePopup(); };
            list.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) ClosePopup(); else if (e.KeyCode == Keys.Escape) CancelPopup(); };
            return list;
        }

        protected override object GetPopupValue(Control content)
        {
            var list = content as ListBox;
            return list?.SelectedItem is Entry en ? en.Value : EditValue;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || IsPopupOpen || Properties.ReadOnly || Properties.Items.Count == 0) return;
            if (e.KeyCode == Keys.Down && !e.Alt) { SelectedIndex = Math.Min(Properties.Items.Count - 1, SelectedIndex + 1); e.Handled = true; }
            else if (e.KeyCode == Keys.Up && !e.Alt) { SelectedIndex = Math.Max(0, SelectedIndex - 1); e.Handled = true; }
        }

        /// <summary>An entry of a popup list: a value and its text.</summary>
        protected class Entry
        {
            public Entry(object value, string text) { Value = value; Text = text; }
            public object Value { get; }
            public string Text { get; }
            public override string ToString() { return Text; }
        }
    }

    /// <summary>A combo box of image items: the value is an item's Value, shown by its Description.</summary>
    public class ImageComboBoxEdit : ComboBoxEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemImageComboBox(); }
        public new RepositoryItemImageComboBox Properties { get { return (RepositoryItemImageComboBox)base.Properties; } }

        protected override int IndexOfValue(object value)
        {
            var item = Properties.Items.GetItem(value);
            return item == null ? base.IndexOfValue(value) : Properties.Items.IndexOf(item);
        }

        protected override string ItemText(object item) { return item is ImageComboBoxItem i ? i.Description ?? "" : base.ItemText(item); }

        protected override void OnTextTyped(string text)
        {
            foreach (ImageComboBoxItem i in Properties.Items) if (i.Description == text) { SetEditValueCore(i.Value, true); return; }
        }

        protected override object GetPopupValue(Control content)
        {
            var v = base.GetPopupValue(content);
            return v is ImageComboBoxItem i ? i.Value : v;
        }
    }

    /// <summary>A combo box that remembers the values typed into it.</summary>
    public class MRUEdit : ComboBoxEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemMRUEdit(); }
        public new RepositoryItemMRUEdit Properties { get { return (RepositoryItemMRUEdit)base.Properties; } }

        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
            var t = EditValue as string;
            if (string.IsNullOrEmpty(t)) return;
            // The list is cut to ten entries here whatever is set, where DevExpress limits it by
            // Properties.MaxItemCount.
            Properties.Items.Remove(t);
            Properties.Items.Insert(0, t);
            while (Properties.Items.Count > 10) Properties.Items.RemoveAt(Properties.Items.Count - 1);
        }
    }

    /// <summary>The base of the look-ups: holds a ValueMember value and shows the DisplayMember of its row.</summary>
    public class LookUpEditBase : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemLookUpEditBase(); }
        public new RepositoryItemLookUpEditBase Properties { get { return (RepositoryItemLookUpEditBase)base.Properties; } }

        protected override void OnTextTyped(string text)
        {
            if (string.IsNullOrEmpty(text)) { SetEditValueCore(null, true); return; }
            var key = Properties.GetKeyValueByDisplayValue(text);
            if (key != null) SetEditValueCore(key, true);
        }

        protected override string EditText { get { return DisplayText; } }

        /// <summary>The row of the data source that the value stands for.</summary>
        private object GetSelectedDataRow() { return Properties.GetDataSourceRowByKeyValue(EditValue); }

        public object GetColumnValue(string fieldName)
        {
            return RepositoryItemLookUpEditBase.GetFieldValue(GetSelectedDataRow(), fieldName);
        }

        public object GetColumnValue(DevExpress.XtraEditors.Controls.LookUpColumnInfo column) { return GetColumnValue(column.FieldName); }

        public int ItemIndex
        {
            get { return IsNullValue(EditValue) ? -1 : Properties.GetDataSourceRowIndex(Properties.ValueMember, EditValue); }
            set { EditValue = Properties.GetDataSourceValue(Properties.ValueMember, value); }
        }

        protected override Control CreatePopupControl()
        {
            var rows = Properties.GetRows();
            var columns = PopupColumns();
            var view = new ListView { View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false, GridLines = false, HeaderStyle = ColumnHeaderStyle.Nonclickable };
            foreach (var c in columns) view.Columns.Add(c.Caption, c.Width > 0 ? Math.Max(c.Width, 40) : 100);
            if (columns.Count == 1) view.HeaderStyle = ColumnHeaderStyle.None;
            int selected = ItemIndex;
            for (int r = 0; r < rows.Count; r++)
            {
                var texts = new string[columns.Count];
                for (int k = 0; k < columns.Count; k++) texts[k] = columns[k].GetDisplayText(RepositoryItemLookUpEditBase.GetFieldValue(rows[r], columns[k].FieldName));
                var item = new ListViewItem(texts) { Tag = r };
                view.Items.Add(item);
            }
            // The value's row (or else the first) is the focused one, which the arrow keys move from and Enter takes.
            if (view.Items.Count > 0) { var at = view.Items[selected >= 0 && selected < view.Items.Count ? selected : 0]; at.Selected = at.Focused = true; }
            int total = 4; foreach (ColumnHeader h in view.Columns) total += h.Width;
            view.Width = Math.Max(Width, total + (rows.Count > 7 ? SystemInformation.VerticalScrollBarWidth : 0));
            // Up to seven rows below the header, measured in the editor's font (which the list keeps there).
            view.Font = Font;
            Rectangle first = rows.Count > 0 ? view.GetItemRect(0) : new Rectangle(0, view.HeaderStyle == ColumnHeaderStyle.None ? 0 : Font.Height + 8, 0, Font.Height + 4);
            view.Height = first.Top + Math.Min(Math.Max(1, rows.Count), 7) * first.Height + 6;
            if (selected >= 0 && selected < view.Items.Count) view.EnsureVisible(selected);
            view.MouseClick += (s, e) => ClosePopup();
            view.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) ClosePopup(); else if (e.KeyCode == Keys.Escape) CancelPopup();
            };
            return view;
        }

        /// <summary>The columns the drop-down shows (the display member when none are set).</summary>
        protected virtual List<LookUpColumnInfo> PopupColumns()
        {
            return new List<LookUpColumnInfo> { new LookUpColumnInfo(Properties.DisplayMember, Properties.DisplayMember) };
        }

        protected override object GetPopupValue(Control content)
        {
            var view = content as ListView;
            if (view == null || view.SelectedItems.Count == 0) return EditValue;
            return Properties.GetDataSourceValue(Properties.ValueMember, (int)view.SelectedItems[0].Tag);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || IsPopupOpen || Properties.ReadOnly) return;
            int n = Properties.RowCount;
            if (n == 0) return;
            if (e.KeyCode == Keys.Down && !e.Alt) { ItemIndex = Math.Min(n - 1, ItemIndex + 1); e.Handled = true; }
            else if (e.KeyCode == Keys.Up && !e.Alt) { ItemIndex = Math.Max(0, ItemIndex - 1); e.Handled = true; }
            else if (e.KeyCode == Keys.Delete && e.Control && Properties.AllowNullInput != DevExpress.Utils.DefaultBoolean.False) { EditValue = null; e.Handled = true; }
        }
    }

    /// <summary>A look-up whose drop-down shows Properties.Columns of the data source rows.</summary>
    public class LookUpEdit : LookUpEditBase
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemLookUpEdit(); }
        public new RepositoryItemLookUpEdit Properties { get { return (RepositoryItemLookUpEdit)base.Properties; } }

        protected override List<LookUpColumnInfo> PopupColumns()
        {
            var list = new List<LookUpColumnInfo>();
            foreach (LookUpColumnInfo c in Properties.Columns) if (c.Visible) list.Add(c);
            return list.Count > 0 ? list : base.PopupColumns();
        }
    }

    /// <summary>A combo box of check boxes: the value lists the checked items' values.</summary>
    public class CheckedComboBoxEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemCheckedComboBoxEdit(); }
        public new RepositoryItemCheckedComboBoxEdit Properties { get { return (RepositoryItemCheckedComboBoxEdit)base.Properties; } }
        protected override bool IsTextLocked { get { return true; } }

        protected override void OnEditValueChangedCore()
        {
            base.OnEditValueChangedCore();
            Properties.SetCheckedItems(EditValue);
        }

        public void SetEditValue(object value) { EditValue = value; }

        protected override Control CreatePopupControl()
        {
            // This stub shows a bare check list with no Select All item and no OK or Cancel
            // buttons, which the DevExpress CheckedComboBoxEdit drop-down shows by default.
            var list = new CheckedListBox { CheckOnClick = true, IntegralHeight = false, BorderStyle = System.Windows.Forms.BorderStyle.None };
            Properties.SetCheckedItems(EditValue);
            foreach (CheckedListBoxItem i in Properties.Items) list.Items.Add(i, i.CheckState == CheckState.Checked);
            list.Height = Math.Min(Math.Max(1, list.Items.Count), 10) * list.ItemHeight + 8;
            list.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) ClosePopup(); else if (e.KeyCode == Keys.Escape) CancelPopup(); };
            list.Leave += (s, e) => ClosePopup();
            return list;
        }

        protected override object GetPopupValue(Control content)
        {
            var list = content as CheckedListBox;
            if (list == null) return EditValue;
            for (int i = 0; i < list.Items.Count; i++) ((CheckedListBoxItem)list.Items[i]).CheckState = list.GetItemCheckState(i);
            return Properties.GetCheckedItems();
        }
    }

    /// <summary>A date editor: the value is a DateTime, picked from a calendar or typed.</summary>
    public class DateEdit : PopupBaseEdit
    {
        object kept; // the value given or found on entering: a text typed that is no date leaves the editor with it

        public DateEdit() { OnPropertiesChanged(); MaskBox.Enter += (s, e) => kept = EditValue; }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemDateEdit(); }
        public new RepositoryItemDateEdit Properties { get { return (RepositoryItemDateEdit)base.Properties; } }

        public DateTime DateTime
        {
            get { return EditValue is DateTime ? (DateTime)EditValue : DateTime.MinValue; }
            set { EditValue = value == DateTime.MinValue || value == Properties.NullDate && Properties.NullDate != DateTime.MinValue ? null : (object)value; }
        }


        public override object EditValue
        {
            get { return base.EditValue; }
            set
            {
                if (value is string s)
                {
                    DateTime d;
                    value = s.Length == 0 ? null : DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d) ? (object)d : value;
                }
                base.EditValue = value;
                kept = base.EditValue;
            }
        }

        protected override void OnTextTyped(string text)
        {
            if (string.IsNullOrEmpty(text)) { SetEditValueCore(null, true); return; }
            DateTime d;
            SetEditValueCore(DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out d) ? d : kept, true);
        }

        protected override Control CreatePopupControl()
        {
            // The drop-down here is a plain WinForms MonthCalendar, unlike DevExpress, whose
            // DateEdit drops down its own calendar. A value outside the MonthCalendar's range
            // leaves the calendar on its default date.
            var cal = new MonthCalendar { MaxSelectionCount = 1 };
            if (EditValue is DateTime dt && dt > cal.MinDate && dt < cal.MaxDate) cal.SetDate(dt);
            cal.DateSelected += (s, e) => ClosePopup();
            cal.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) ClosePopup(); else if (e.KeyCode == Keys.Escape) CancelPopup(); };
            cal.Size = cal.PreferredSize;
            return cal;
        }

        protected override object GetPopupValue(Control content)
        {
            var cal = content as MonthCalendar;
            if (cal == null) return EditValue;
            var d = cal.SelectionStart.Date;
            if (EditValue is DateTime old) d = d + old.TimeOfDay;
            return d;
        }
    }

    /// <summary>The base of the spin editors: up/down buttons and arrow keys step the value.</summary>
    public class BaseSpinEdit : ButtonEdit
    {
        EditorButton up, down;
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemBaseSpinEdit(); }
        public new RepositoryItemBaseSpinEdit Properties { get { return (RepositoryItemBaseSpinEdit)base.Properties; } }

        protected override IList<EditorButton> ShownButtons
        {
            get
            {
                if (Properties.Buttons.Count > 0 && !(Properties.Buttons.Count == 1 && Properties.Buttons[0].Kind == ButtonPredefines.Combo)) return base.ShownButtons;
                return new List<EditorButton> { up ?? (up = new EditorButton(ButtonPredefines.SpinUp)), down ?? (down = new EditorButton(ButtonPredefines.SpinDown)) };
            }
        }

        protected override void OnClickButton(EditorButton button)
        {
            base.OnClickButton(button);
            if (button.Kind == ButtonPredefines.SpinUp || button.Kind == ButtonPredefines.Combo) DoSpin(true);
            else if (button.Kind == ButtonPredefines.SpinDown) DoSpin(false);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            if (e.KeyCode == Keys.Up) { DoSpin(true); e.Handled = true; }
            else if (e.KeyCode == Keys.Down) { DoSpin(false); e.Handled = true; }
        }

        void DoSpin(bool isUp)
        {
            if (!Properties.ReadOnly) OnSpin(isUp);
        }

        protected virtual void OnSpin(bool isUp) { }
    }

    /// <summary>A number editor: the value is a decimal between MinValue and MaxValue.</summary>
    public class SpinEdit : BaseSpinEdit
    {
        public SpinEdit() { base.EditValue = 0m; OnPropertiesChanged(); }
        public event EventHandler ValueChanged;
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemSpinEdit(); }
        public new RepositoryItemSpinEdit Properties { get { return (RepositoryItemSpinEdit)base.Properties; } }

        public decimal Value
        {
            get { try { return IsNullValue(EditValue) ? 0m : Convert.ToDecimal(EditValue, CultureInfo.CurrentCulture); } catch (FormatException) { return 0m; } }
            set { EditValue = Limit(value); }
        }

        decimal Limit(decimal v)
        {
            if (Properties.MinValue != 0 || Properties.MaxValue != 0)
                v = Math.Max(Properties.MinValue, Math.Min(Properties.MaxValue, v));
            return Properties.IsFloatValue ? v : Math.Round(v);
        }

        /// <summary>
        /// Each spin step is fixed at one here, unlike DevExpress, which steps by
        /// Properties.Increment.
        /// </summary>
        protected override void OnSpin(bool isUp) { Value = Value + (isUp ? 1 : -1); }

        protected override void OnEditValueChangedCore()
        {
            base.OnEditValueChangedCore();
            if (!IsLoading) ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A time editor: the value is a DateTime of which the time is edited.</summary>
    public class TimeEdit : BaseSpinEdit
    {
        public TimeEdit() { OnPropertiesChanged(); }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemTimeEdit(); }
        public new RepositoryItemTimeEdit Properties { get { return (RepositoryItemTimeEdit)base.Properties; } }
        public DateTime Time
        {
            get { return EditValue is DateTime ? (DateTime)EditValue : DateTime.MinValue; }
            set { EditValue = value; }
        }
        /// <summary>
        /// A spin always moves the time by one minute in this stub, whereas DevExpress steps the
        /// part of the time that holds the caret, such as the hours or the seconds.
        /// </summary>
        protected override void OnSpin(bool isUp) { Time = Time.AddMinutes(isUp ? 1 : -1); }
        protected override void OnTextTyped(string text)
        {
            DateTime d;
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out d)) SetEditValueCore(Time.Date + d.TimeOfDay, true);
        }
    }

    /// <summary>A text editor whose long text is edited in a drop-down memo.</summary>
    public class MemoExEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemMemoExEdit(); }
        public new RepositoryItemMemoExEdit Properties { get { return (RepositoryItemMemoExEdit)base.Properties; } }

        protected override Control CreatePopupControl()
        {
            var memo = new TextBox { Multiline = true, AcceptsReturn = true, WordWrap = Properties.WordWrap, ScrollBars = Properties.ScrollBars, Text = EditValue?.ToString() ?? "", Height = 120 };
            memo.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) CancelPopup(); else if (e.KeyCode == Keys.Enter && e.Control) ClosePopup(); };
            return memo;
        }

        protected override object GetPopupValue(Control content) { return (content as TextBox)?.Text ?? EditValue; }
    }

    /// <summary>A colour editor: the value is a Color, picked in the colour dialog.</summary>
    public class ColorEdit : PopupBaseEdit
    {
        public event EventHandler ColorChanged;
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemColorEdit(); }
        public new RepositoryItemColorEdit Properties { get { return (RepositoryItemColorEdit)base.Properties; } }
        protected override bool IsTextLocked { get { return true; } }

        public Color Color
        {
            get
            {
                if (EditValue is Color c) return c;
                if (EditValue is int i) return Color.FromArgb(i);
                return Color.Empty;
            }
            set { EditValue = value; }
        }

        protected override void OnEditValueChangedCore()
        {
            base.OnEditValueChangedCore();
            if (!IsLoading) ColorChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void UpdateDisplay()
        {
            base.UpdateDisplay();
            if (MaskBox != null && !Color.IsEmpty) MaskBox.BackColor = Color.FromArgb(255, Color);
        }

        /// <summary>
        /// This stub opens the modal Windows colour dialog, unlike DevExpress, whose ColorEdit
        /// drops down a tabbed palette of custom, web and system colours.
        /// </summary>
        public override void ShowPopup()
        {
            if (Properties.ReadOnly || !Enabled) return;
            var q = new CancelEventArgs();
            Properties.RaiseQueryPopUp(this, q);
            if (q.Cancel) return;
            Properties.RaisePopup(this, EventArgs.Empty);
            using (var dlg = new ColorDialog { Color = Color, FullOpen = true })
            {
                bool ok = dlg.ShowDialog(FindForm()) == DialogResult.OK;
                var cu = new CloseUpEventArgs(ok, dlg.Color);
                Properties.RaiseCloseUp(this, cu);
                if (cu.AcceptValue) SetEditValueCore(cu.Value, true);
                Properties.RaiseClosed(this, new ClosedEventArgs(ok ? PopupCloseMode.Normal : PopupCloseMode.Cancel));
            }
        }
    }

    public class ColorPickEdit : ColorEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemColorPickEdit(); }
        public new RepositoryItemColorPickEdit Properties { get { return (RepositoryItemColorPickEdit)base.Properties; } }
    }
}
