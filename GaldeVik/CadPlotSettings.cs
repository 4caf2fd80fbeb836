/*
 * Carries plot options as plain properties: configuration and media names, rotation, plot type, a
 * window area given by minimum and maximum corners, origin, centering, scale choice, paper units,
 * and whether the title and legends go into the plot.
 */
namespace GaldeVik
{
    public class CadPlotSettings
    {
        public string PlotConfigurationName { get; set; }
        public string CanonicalMediaName { get; set; }
        public Teigha.DatabaseServices.PlotRotation PlotRotation { get; set; }
        public Teigha.DatabaseServices.PlotType PlotType { get; set; }
        public double PlotWindowAreaMinX { get; set; }
        public double PlotWindowAreaMinY { get; set; }
        public double PlotWindowAreaMaxX { get; set; }
        public double PlotWindowAreaMaxY { get; set; }
        public double PlotOriginX { get; set; }
        public double PlotOriginY { get; set; }
        public bool PlotCentered { get; set; }
        public bool UseStandardScale { get; set; }
        public Teigha.DatabaseServices.StdScaleType StdScaleType { get; set; }
        /// <summary>
        /// A custom scale is kept as a numerator and denominator pair, such as 1 and 50. No check
        /// here rejects a zero denominator.
        /// </summary>
        public double CustomPrintScaleNumerator { get; set; }
        public double CustomPrintScaleDenominator { get; set; }
        public Teigha.DatabaseServices.PlotPaperUnit PlotPaperUnits { get; set; }
        public bool IncludeCadTitleInPlot { get; set; }
        public bool IncludeCadLegendsInPlot { get; set; }
    }
}
