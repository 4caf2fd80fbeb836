// Stand-in for the grid's banded views: a grid view whose columns sit under bands (captions over groups of
// columns); the stand-in keeps the bands and shows the columns as a table.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class BandedGridView : GridView
    {
        public BandedGridView() { Bands = new GridBandCollection(this, null); }
        public BandedGridView(GridControl ownerGrid) : this() { GridControl = ownerGrid; }
        public GridBandCollection Bands { get; private set; }
        internal override GridColumn CreateColumn() { return new BandedGridColumn(); }
    }

    public class AdvBandedGridView : BandedGridView
    {
        public AdvBandedGridView(GridControl ownerGrid) : base(ownerGrid) { }
    }

    public class GridBand : Component
    {
        public GridBand() { Children = new GridBandCollection(null, this); Columns = new GridBandColumnCollection(this); }
        public string Name { get; set; }
        public string Caption { get; set; } = "";
        public int Width { get; set; } = 75;
        public GridBand ParentBand { get; internal set; }
        public BandedGridView View { get; internal set; }
        public GridBandCollection Children { get; private set; }
        public GridBandColumnCollection Columns { get; private set; }
    }

    public class GridBandCollection : Collection<GridBand>
    {
        private readonly BandedGridView view;
        private readonly GridBand parent;
        internal GridBandCollection(BandedGridView view, GridBand parent) { this.view = view; this.parent = parent; }

        protected override void InsertItem(int index, GridBand item)
        {
            base.InsertItem(index, item);
            item.ParentBand = parent;
            item.View = view ?? (parent != null ? parent.View : null);
        }
    }

    /// <summary>The columns of a band; adding one also gives it to the band's view.</summary>
    public class GridBandColumnCollection : Collection<BandedGridColumn>
    {
        private readonly GridBand band;
        internal GridBandColumnCollection(GridBand band) { this.band = band; }

        protected override void InsertItem(int index, BandedGridColumn item)
        {
            base.InsertItem(index, item);
            GridBand top = band;
            while (top.ParentBand != null) top = top.ParentBand;
            BandedGridView v = band.View ?? top.View;
            if (v != null && !v.Columns.Contains(item)) v.Columns.Add(item);
        }
    }

    public class BandedGridColumn : GridColumn
    {
        public int RowIndex { get; set; }
    }
}
