// Stand-in for the tree list's columns: the field or cell index a column shows, its caption and place.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Utils;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn : Component
    {
        private string fieldName = "";
        private string caption = "";
        private int visibleIndex = -1;
        internal TreeListColumnCollection Collection;

        public string Name { get; set; }
        public string FieldName { get { return fieldName; } set { fieldName = value ?? ""; Changed(); } }
        public string Caption { get { return caption; } set { caption = value ?? ""; Changed(); } }
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; }
        public object Tag { get; set; }
        public int SortIndex { get; set; }
        public System.Windows.Forms.SortOrder SortOrder { get; set; }
        public FormatInfo Format { get; } = new FormatInfo();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject("Cell");
        public DevExpress.XtraEditors.Repository.RepositoryItem ColumnEdit { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public int AbsoluteIndex { get { return Collection != null ? Collection.IndexOf(this) : -1; } }
        public string GetCaption() { return string.IsNullOrEmpty(caption) ? fieldName : caption; }

        public bool Visible
        {
            get { return visibleIndex >= 0; }
            set
            {
                if (value == Visible) return;
                if (value)
                {
                    int n = 0;
                    if (Collection != null) foreach (TreeListColumn c in Collection) if (c != this && c.Visible) n++;
                    visibleIndex = n;
                }
                else visibleIndex = -1;
                Changed();
            }
        }

        /// <summary>
        /// Only this column's index changes, so two columns can end up with the same visible index;
        /// DevExpress moves the column and shifts the other visible columns to make room.
        /// </summary>
        public int VisibleIndex { get { return visibleIndex; } set { visibleIndex = value < 0 ? -1 : value; Changed(); } }

        private void Changed() { if (Collection != null && Collection.TreeList != null) Collection.TreeList.ColumnsChanged(); }
        public override string ToString() { return GetCaption(); }
    }

    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
    }

    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        private int updateCount;
        public TreeListColumnCollection(TreeList treeList) { TreeList = treeList; }
        public TreeList TreeList { get; private set; }

        public TreeListColumn this[string fieldName] { get { return ColumnByFieldName(fieldName); } }

        public TreeListColumn ColumnByFieldName(string fieldName)
        {
            foreach (TreeListColumn c in this) if (string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }

        internal TreeListColumn ColumnByName(string name)
        {
            foreach (TreeListColumn c in this) if (c.Name == name) return c;
            return null;
        }

        public TreeListColumn AddField(string fieldName)
        {
            TreeListColumn c = new TreeListColumn();
            c.FieldName = fieldName;
            c.Name = "col" + fieldName;
            Add(c);
            return c;
        }

        public void AddRange(TreeListColumn[] columns) { BeginUpdate(); foreach (TreeListColumn c in columns) Add(c); EndUpdate(); }
        public void BeginUpdate() { updateCount++; }
        public void EndUpdate() { if (--updateCount <= 0) { updateCount = 0; Changed(); } }

        protected override void InsertItem(int index, TreeListColumn item) { base.InsertItem(index, item); item.Collection = this; Changed(); }
        protected override void RemoveItem(int index) { this[index].Collection = null; base.RemoveItem(index); Changed(); }
        protected override void ClearItems() { foreach (TreeListColumn c in this) c.Collection = null; base.ClearItems(); Changed(); }
        private void Changed() { if (updateCount == 0 && TreeList != null) TreeList.ColumnsChanged(); }
    }
}
