// Stand-in for the grid's localizer: the texts of the grid's own menu items, by id.
namespace DevExpress.XtraGrid.Localization
{
    public enum GridStringId { MenuColumnSortAscending, MenuColumnSortDescending }

    public class GridLocalizer
    {
        private static GridLocalizer active = new GridLocalizer();
        public static GridLocalizer Active { get { return active; } set { active = value ?? new GridLocalizer(); } }

        public virtual string GetLocalizedString(GridStringId id)
        {
            switch (id)
            {
                case GridStringId.MenuColumnSortAscending: return "Sort Ascending";
                case GridStringId.MenuColumnSortDescending: return "Sort Descending";
                default: return "Clear Sorting";
            }
        }
    }
}
