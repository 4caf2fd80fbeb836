/*
 * Fixed column-name strings grouped under nested classes, so callers write
 * SysColumnNames.Cad.Handle and similar.
 */
namespace GaldeVik {
    public static class SysColumnNames {
        /// <summary>
        /// Column names on the CAD side: object handle, legend title, mark type, line text and
        /// sorting.
        /// </summary>
        public static class Cad {
            public const string Handle          = "CAD_OBJECT_HANDLE";
            public const string LegendTitle     = "LEGEND_TITLE";
            public const string MarkType        = "MARKTYPE";
            public const string LineText        = "LINE_TXT";
            public const string Sorting         = "SORTING";
            /// <summary>
            /// The remaining constants share the FS_ prefix and cover alpha, colours, hatch, brush
            /// and pen.
            /// </summary>
            public const string AlphaValue      = "FS_ALPHA";
            public const string BackgroundColor = "FS_BCOLOR";
            public const string BrushHatch      = "FS_HATCH";
            public const string BrushStyle      = "FS_BSTYLE";
            public const string PenColor        = "FS_PCOLOR";
            public const string PenStyle        = "FS_PSTYLE";
            public const string PenWidth        = "FS_PWIDTH";
        }
    }
}
