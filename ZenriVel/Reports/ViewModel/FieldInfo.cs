/*
 * Display settings for one field, which ReportLocalization matches by name against grid columns or
 * report controls. PositionIndex orders the visible columns, and a Width of 0 keeps the column's
 * current width.
 */
namespace ZenriVel.Reports.ViewModel
{
    public class FieldInfo
    {
        public string FieldName { get; set; }
        public bool Visible { get; set; }
        public string FormDesignLabel { get; set; }
        public string Label { get; set; }
        public int PositionIndex { get; set; }
        public bool ReadOnly { get; set; }
        public bool Mandatory { get; set; }
        public int Width { get; set; }
        public string FieldType { get; set; }
    }
}
