/*
 * Holds settings for one legend field: caption, column name, field type, format string, name and a
 * visibility flag.
 */
namespace GaldeVik
{
    public class CadLegendField
    {
        public string Caption { get; set; }
        public string ColumnName { get; set; }
        public CadLegendFieldType FieldType { get; set; }
        public string Format { get; set; }
        public string Name { get; set; }
        public bool Visible { get; set; }
    }
}
