// Stand-in for the grid view's option sets and appearances: plain properties that the view reads when it shows.
using System;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsView
    {
        public bool ColumnAutoWidth { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowFooter { get; set; }
        public GroupFooterShowMode GroupFooterShowMode { get; set; } = GroupFooterShowMode.VisibleIfExpanded;
        public bool EnableAppearanceOddRow { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool RowAutoHeight { get; set; }
        public bool ShowDetailButtons { get; set; } = true;
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowIndicator { get; set; } = true;
        public bool ShowColumnHeaders { get; set; } = true;
        public DefaultBoolean ShowHorizontalLines { get; set; }
        public DefaultBoolean ShowVerticalLines { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    }

    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        public bool FieldAutoHeight { get; set; }
    }

    public class GridOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
    }

    public class GridOptionsCustomization
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
    }

    public class GridOptionsMenu
    {
        public bool ShowGroupSummaryEditorItem { get; set; }
        public bool ShowConditionalFormattingItem { get; set; }
        public bool ShowGroupSortSummaryItems { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableColumnMenu { get; set; } = true;
    }

    public class GridOptionsPrint
    {
        public bool PrintSelectedRowsOnly { get; set; }
        public bool AutoWidth { get; set; } = true;
        public bool PrintDetails { get; set; }
        public bool ExpandAllDetails { get; set; }
        public bool UsePrintStyles { get; set; } = true;
        public bool PrintFilterInfo { get; set; }
    }

    public class GridOptionsDetail
    {
        public bool EnableMasterViewMode { get; set; } = true;
        public bool AllowExpandEmptyDetails { get; set; }
        public bool ShowDetailTabs { get; set; } = true;
    }

    public class GridOptionsFind
    {
        public bool AlwaysVisible { get; set; }
    }

    public class GridOptionsLayout : OptionsLayoutGrid
    {
        public bool StoreFormatRules { get; set; }
    }

    /// <summary>
    /// Only four appearances are kept here, whereas DevExpress's grid view also has others such as
    /// EvenRow, OddRow and SelectedRow, which its EnableAppearance flags turn on.
    /// </summary>
    public class GridViewAppearances
    {
        public AppearanceObject Row { get; } = new AppearanceObject("Row");
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject("HeaderPanel");
        public AppearanceObject FocusedRow { get; } = new AppearanceObject("FocusedRow");
        public AppearanceObject Empty { get; } = new AppearanceObject("Empty");
    }
}
