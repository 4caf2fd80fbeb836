// Stand-in for DevExpress Data and Data.Filtering: sort orders, summary and unbound column kinds shared by the grids.
namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
    public enum UnboundColumnType { Decimal = 1, DateTime, String, Object }
}

namespace DevExpress.Data.Filtering
{
    internal class FilteringPlaceholder { }
}

namespace DevExpress.Data.Filtering.Exceptions
{
    internal class FilteringExceptionsPlaceholder { }
}
