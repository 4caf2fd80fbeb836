// Stand-in for the grid's column view: the base view with the behaviour and selection options of views made of columns.
using System;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class ColumnView : BaseView
    {
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        /// <summary>The list the view shows: a table's DataView, a list itself.</summary>
        public object DataSource { get { return List; } }
        public void BeginSort() { BeginUpdate(); }
        public void EndSort() { EndUpdate(); }

        protected override bool IsEditable { get { return OptionsBehavior.Editable && !OptionsBehavior.ReadOnly; } }
        protected override bool MultiSelect { get { return OptionsSelection.MultiSelect; } }
        protected override bool AutoPopulateColumns { get { return OptionsBehavior.AutoPopulateColumns; } }
    }
}
