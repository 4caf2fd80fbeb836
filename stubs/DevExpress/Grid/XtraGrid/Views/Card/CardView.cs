// Stand-in for the grid's card view: a column view whose rows are cards (the stand-in shows them as table rows).
using System;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Card
{
    public class CardView : ColumnView
    {
        public CardView(GridControl ownerGrid) { GridControl = ownerGrid; }

        public new CardOptionsView OptionsView { get; } = new CardOptionsView();
        public int CardWidth { get; set; } = 200;
    }

    public class CardOptionsView
    {
        public bool ShowCardCaption { get; set; } = true;
    }
}
