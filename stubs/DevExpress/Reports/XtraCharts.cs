// Stand-in for DevExpress.XtraCharts (the chart engine) and DevExpress.XtraCharts.Printing: a
// ChartControl is a Control that keeps its series, their points, diagram, titles and legend, builds
// series from DataSource through SeriesTemplate, and paints a plain outline of what it holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// Only four view types exist here, while the library's enum also has pie, area, point and many
    /// other kinds; CreateView below turns Line and ScatterLine into the same line view and every
    /// other value into side-by-side bars.
    /// </summary>
    public enum ViewType { Bar, Line, Spline, ScatterLine }

    public enum ScaleType { Numerical, DateTime }
    public enum SortingMode { None, Descending }
    public enum SeriesPointKey { Value_1 = 1 }
    public enum PointView { Undefined, Argument, Values, ArgumentAndValues, SeriesName }
    public enum FillMode { Solid = 1 }
    public enum MarkerKind { Square, Diamond, Triangle, InvertedTriangle, Circle, Plus, Cross, Star, Pentagon, Hexagon }
    public enum DateTimeMeasurementUnit { Hour = 1, Day, Week, Month, Quarter, Year }
    public enum DateTimeFormat { ShortDate, LongDate, ShortTime, LongTime, General, MonthAndDay, MonthAndYear, QuarterAndYear }
    public enum NumericFormat { Currency = 1, Number }
    public enum LegendAlignmentHorizontal { LeftOutside, Left, Center }
    public enum LegendAlignmentVertical { TopOutside, BottomOutside }
    public enum DashStyle { Dash = 2 }
    public enum AxisAlignment { Near }
    public enum AnnotationConnectorStyle { None, StraightLine }

    /// <summary>Typed list behind the chart's collections (they are CollectionBase lists).</summary>
    public class ChartCollection<T> : CollectionBase
    {
        public T this[int index] { get { return (T)List[index]; } set { List[index] = value; } }
        public int Add(T item) { return List.Add(item); }
        public void AddRange(T[] items) { foreach (T i in items) List.Add(i); }
    }

    public class ChartElement : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RectangleIndents
    {
        public int All { get; set; }
    }

    public class BorderOptions
    {
        public bool Visible { get; set; } = true;
        public Color Color { get; set; }
        public int Thickness { get; set; } = 1;
    }

    public class FillStyleBase { public FillMode FillMode { get; set; } }
    public class FillStyle2D : FillStyleBase { }

    public class Title : ChartElement
    {
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public Font Font { get; set; }
    }

    public class ChartTitle : Title
    {
    }

    public class ChartTitleCollection : ChartCollection<ChartTitle> { }

    public class AxisTitle : Title { }

    public class AxisLabel
    {
        public bool Staggered { get; set; }
        public int Angle { get; set; }
    }

    public class AxisRange
    {
        public object MinValue { get; set; }
        public object MaxValue { get; set; }
        public bool Auto { get; set; } = true;
        public bool SideMarginsEnabled { get; set; } = true;
        public ScrollingRange ScrollingRange { get; } = new ScrollingRange();

    }

    public class ScrollingRange
    {
        public bool SideMarginsEnabled { get; set; } = true;
    }

    public class DateTimeOptions
    {
        public DateTimeFormat Format { get; set; }
    }

    public class NumericOptions
    {
        public NumericFormat Format { get; set; }
        public int Precision { get; set; }
    }

    public class ConstantLine : ChartElement
    {
        public ConstantLine(string name) { Name = name; }

        public string Name { get; set; }
        public object AxisValue { get; set; }
        public Color Color { get; set; }
        public bool Visible { get; set; } = true;
        public bool ShowInLegend { get; set; }
        public bool ShowBehind { get; set; }
        public AxisTitle Title { get; } = new AxisTitle();
        public LineStyle LineStyle { get; } = new LineStyle();
        public string LegendText { get; set; }
    }

    public class ConstantLineCollection : ChartCollection<ConstantLine> { }

    public class LineStyle
    {
        public int Thickness { get; set; } = 1;
        public DashStyle DashStyle { get; set; }
    }

    public class Strip : ChartElement
    {
        public Strip() { }

        public Color Color { get; set; }
        public StripLimit MinLimit { get; } = new StripLimit();
        public StripLimit MaxLimit { get; } = new StripLimit();
        public bool ShowInLegend { get; set; }
        public string LegendText { get; set; }
    }

    public class StripLimit
    {
        public object AxisValue { get; set; }
    }

    public class StripCollection : ChartCollection<Strip> { }

    public class AxisBase : ChartElement
    {
        public string Name { get; set; }
        public AxisTitle Title { get; } = new AxisTitle();
        public AxisLabel Label { get; } = new AxisLabel();
        public AxisRange Range { get; } = new AxisRange();
        public DateTimeOptions DateTimeOptions { get; } = new DateTimeOptions();
        public DateTimeMeasurementUnit DateTimeMeasureUnit { get; set; } = DateTimeMeasurementUnit.Day;
        public ConstantLineCollection ConstantLines { get; } = new ConstantLineCollection();
        public StripCollection Strips { get; } = new StripCollection();
        public bool Visible { get; set; } = true;
        public GridLines GridLines { get; } = new GridLines();
        public AxisAlignment Alignment { get; set; }
        public int AxisID { get; set; }
        public string VisibleInPanesSerializable { get; set; }
    }

    public class GridLines
    {
        public bool Visible { get; set; }
    }

    public class Axis2D : AxisBase
    {
    }

    public class Axis : Axis2D { }
    public class AxisX : Axis { }
    public class AxisY : Axis { }
    public class AxisX3D : AxisBase { }
    public class AxisY3D : AxisBase { }

    public class SecondaryAxisY : AxisY
    {
        public SecondaryAxisY() { }
        public SecondaryAxisY(string name) { Name = name; }
    }

    public class SecondaryAxisYCollection : ChartCollection<SecondaryAxisY> { }

    public class XYDiagramPane : ChartElement
    {
        public bool Visible { get; set; } = true;
    }

    public class XYDiagramDefaultPane : XYDiagramPane { }

    public class Diagram : ChartElement { }

    public class XYDiagramPaneCollection : ChartCollection<XYDiagramPane> { }

    public class XYDiagram2D : Diagram
    {
        public XYDiagramDefaultPane DefaultPane { get; } = new XYDiagramDefaultPane();
        public XYDiagramPaneCollection Panes { get; } = new XYDiagramPaneCollection();
        public int PaneDistance { get; set; } = 10;
    }

    public class XYDiagram : XYDiagram2D
    {
        public AxisX AxisX { get; } = new AxisX();
        public AxisY AxisY { get; } = new AxisY();
        public SecondaryAxisYCollection SecondaryAxesY { get; } = new SecondaryAxisYCollection();
        public bool EnableAxisXScrolling { get; set; }
        public bool EnableAxisYScrolling { get; set; }
        public bool EnableAxisXZooming { get; set; }
        public bool EnableAxisYZooming { get; set; }
    }

    public class Diagram3D : Diagram
    {
        public int ZoomPercent { get; set; } = 100;
        public string RotationMatrixSerializable { get; set; }
    }

    public class XYDiagram3D : Diagram3D
    {
        public AxisX3D AxisX { get; } = new AxisX3D();
        public AxisY3D AxisY { get; } = new AxisY3D();
    }

    public class Marker
    {
        public MarkerKind Kind { get; set; }
        public bool Visible { get; set; } = true;
        public FillStyle2D FillStyle { get; } = new FillStyle2D();
    }

    public class SeriesViewBase : ChartElement
    {
        public Color Color { get; set; }
    }

    public class XYDiagramSeriesViewBase : SeriesViewBase
    {
        public Axis AxisY { get; set; }
        public XYDiagramPane Pane { get; set; }
        public string AxisYName { get; set; }
    }

    public class PointSeriesView : XYDiagramSeriesViewBase
    {
    }

    public class LineSeriesView : PointSeriesView
    {
        public Marker LineMarkerOptions { get; } = new Marker();
    }

    public class SplineSeriesView : LineSeriesView { }

    public class BarSeriesView : XYDiagramSeriesViewBase
    {
        public FillStyle2D FillStyle { get; } = new FillStyle2D();
    }

    public class SideBySideBarSeriesView : BarSeriesView { }

    public class Bar3DSeriesView : SeriesViewBase
    {
    }

    public class SideBySideBar3DSeriesView : Bar3DSeriesView { }

    public class SeriesLabelBase : ChartElement
    {
        public bool Visible { get; set; } = true;
        public bool LineVisible { get; set; }
    }

    public class PointSeriesLabel : SeriesLabelBase { }
    public class SideBySideBarSeriesLabel : SeriesLabelBase { }
    public class Bar3DSeriesLabel : SeriesLabelBase { }

    public class PointOptions
    {
        public PointView PointView { get; set; }
        public NumericOptions ValueNumericOptions { get; } = new NumericOptions();
    }

    /// <summary>One point of a series: an argument and its values.</summary>
    public class SeriesPoint : ChartElement
    {
        public SeriesPoint() { Values = new double[0]; }
        public SeriesPoint(object argument) : this() { Argument = Convert.ToString(argument); }
        public SeriesPoint(object argument, params double[] values) : this(argument) { Values = values ?? new double[0]; }

        public string Argument { get; set; }
        public double[] Values { get; set; }
        public Series Series { get; internal set; }
    }

    public class SeriesPointCollection : ChartCollection<SeriesPoint>
    {
        private readonly Series owner;

        public SeriesPointCollection(Series owner) { this.owner = owner; }

        protected override void OnInsertComplete(int index, object value)
        {
            ((SeriesPoint)value).Series = owner;
        }
    }

    public class ValueDataMemberCollection : List<string> { }

    /// <summary>What series of a chart and their template have in common.</summary>
    public class SeriesBase : ChartElement
    {
        private SeriesViewBase view;

        public SeriesBase() : this(ViewType.Bar) { }

        public SeriesBase(ViewType viewType) { View = CreateView(viewType); }

        public static SeriesViewBase CreateView(ViewType viewType)
        {
            switch (viewType)
            {
                case ViewType.Line: case ViewType.ScatterLine: return new LineSeriesView();
                case ViewType.Spline: return new SplineSeriesView();
                default: return new SideBySideBarSeriesView();
            }
        }

        public SeriesViewBase View
        {
            get { return view; }
            set
            {
                view = value;
                if (view is Bar3DSeriesView) Label = new Bar3DSeriesLabel();
                else if (view is BarSeriesView) Label = new SideBySideBarSeriesLabel();
                else Label = new PointSeriesLabel();
            }
        }

        public SeriesLabelBase Label { get; set; }
        public PointOptions PointOptions { get; set; } = new PointOptions();
        public string ArgumentDataMember { get; set; }
        public ValueDataMemberCollection ValueDataMembers { get; } = new ValueDataMemberCollection();
        public ScaleType ArgumentScaleType { get; set; }
        public ScaleType ValueScaleType { get; set; } = ScaleType.Numerical;
        public SortingMode SeriesPointsSorting { get; set; }
        public SeriesPointKey SeriesPointsSortingKey { get; set; }
        public bool ShowInLegend { get; set; } = true;
        public bool Visible { get; set; } = true;
        public string LegendText { get; set; } = string.Empty;
    }

    /// <summary>A named series holding its points.</summary>
    public class Series : SeriesBase
    {
        private readonly SeriesPointCollection points;

        public Series() { points = new SeriesPointCollection(this); Name = string.Empty; }
        public Series(string name, ViewType viewType) : base(viewType) { points = new SeriesPointCollection(this); Name = name; }

        public string Name { get; set; }
        public object Tag { get; set; }
        public object DataSource { get; set; }
        public SeriesPointCollection Points { get { return points; } }
    }

    public class SeriesCollection : ChartCollection<Series>
    {
        internal void InnerListCopyTo(Series[] a) { InnerList.CopyTo(a); }

        public Series this[string name]
        {
            get
            {
                foreach (Series s in List) if (s.Name == name) return s;
                return null;
            }
        }
    }

    public class Legend : ChartElement
    {
        public bool Visible { get; set; } = true;
        public LegendAlignmentHorizontal AlignmentHorizontal { get; set; }
        public LegendAlignmentVertical AlignmentVertical { get; set; }
        public BorderOptions Border { get; } = new BorderOptions();
        public RectangleIndents Margins { get; } = new RectangleIndents();
        public RectangleIndents Padding { get; } = new RectangleIndents();
        public Color BackColor { get; set; }
    }

    public class Annotation : ChartElement
    {
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public AnnotationConnectorStyle ConnectorStyle { get; set; }
        public AnnotationAnchorPoint AnchorPoint { get; set; } = new AnnotationAnchorPoint();
        public BorderOptions Border { get; } = new BorderOptions();
        public bool RuntimeMoving { get; set; }
    }

    // Where an annotation is anchored on the chart.
    public class AnnotationAnchorPoint
    {
        public int X { get; set; }
        public int Y { get; set; }
    }

    public class ImageAnnotation : Annotation
    {
        public ImageAnnotation(string name, Image image) { Name = name; Image = image; }

        public Image Image { get; set; }
    }

    public class AnnotationCollection : ChartCollection<Annotation>
    {
    }

    public class DrawOptions
    {
        public Color Color { get; set; }
    }

    public class PointDrawOptions : DrawOptions
    {
        public Marker Marker { get; } = new Marker();
    }

    public class CustomDrawSeriesEventArgs : EventArgs
    {
        public CustomDrawSeriesEventArgs(Series series, DrawOptions options) { Series = series; SeriesDrawOptions = options; }
        public Series Series { get; private set; }
        public DrawOptions SeriesDrawOptions { get; private set; }
    }

    public class CustomDrawSeriesPointEventArgs : CustomDrawSeriesEventArgs
    {
        public CustomDrawSeriesPointEventArgs(Series series, SeriesPoint point, DrawOptions options) : base(series, options) { SeriesPoint = point; }
        public SeriesPoint SeriesPoint { get; private set; }
    }

    public delegate void CustomDrawSeriesEventHandler(object sender, CustomDrawSeriesEventArgs e);
    public delegate void CustomDrawSeriesPointEventHandler(object sender, CustomDrawSeriesPointEventArgs e);

    /// <summary>What lies under a point of the chart.</summary>
    public class ChartHitInfo
    {
        public ChartHitInfo(Point hitPoint) { }
        public object Series { get; internal set; }
        public SeriesPoint SeriesPoint { get; internal set; }
    }

    /// <summary>A chart as a control: holds series, points, diagram, titles, legend and annotations.</summary>
    public class ChartControl : Control, ISupportInitialize, DevExpress.XtraPrinting.IPrintable, ICloneable
    {
        private object dataSource;
        private string seriesDataMember;
        private Diagram diagram;

        public ChartControl()
        {
            series = new SeriesCollection();
            SeriesTemplate = new SeriesBase(ViewType.Bar);
            Diagram = new XYDiagram();
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        private readonly SeriesCollection series;
        private bool bindingDirty;

        /// <summary>The series; series bound to DataSource are (re)built when first asked for.</summary>
        public SeriesCollection Series
        {
            get
            {
                if (bindingDirty) RefreshData();
                return series;
            }
        }

        public SeriesBase SeriesTemplate { get; private set; }

        /// <summary>The series as the designer writes them: replaces the chart's series.</summary>
        public Series[] SeriesSerializable
        {
            get { Series[] a = new Series[Series.Count]; Series.InnerListCopyTo(a); return a; }
            set { Series.Clear(); if (value != null) Series.AddRange(value); }
        }
        public ChartTitleCollection Titles { get; } = new ChartTitleCollection();
        public Legend Legend { get; } = new Legend();
        public BorderOptions BorderOptions { get; } = new BorderOptions();
        public new RectangleIndents Padding { get; } = new RectangleIndents();
        public AnnotationCollection Annotations { get; } = new AnnotationCollection();
        public AnnotationCollection AnnotationRepository { get { return Annotations; } }
        /// <summary>
        /// Nothing in this stub reads SizeMode, because printing here goes only through
        /// ShowPrintPreview's snapshot, where the library's printing uses this option to size the
        /// chart on the page.
        /// </summary>
        public DevExpress.XtraCharts.Printing.ChartOptionsPrint OptionsPrint { get; } = new DevExpress.XtraCharts.Printing.ChartOptionsPrint();
        public bool RuntimeHitTesting { get; set; }
        public string PaletteName { get; set; }

        public Diagram Diagram
        {
            get { return diagram; }
            set { diagram = value; }
        }

        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; bindingDirty = true; Invalidate(); }
        }

        public string SeriesDataMember
        {
            get { return seriesDataMember; }
            set { seriesDataMember = value; bindingDirty = true; Invalidate(); }
        }

        public event CustomDrawSeriesEventHandler CustomDrawSeries;
        public event CustomDrawSeriesPointEventHandler CustomDrawSeriesPoint;

        /// <summary>
        /// BeginInit and EndInit do nothing here, so changes made between them are not batched,
        /// unlike the library's chart, which holds back updates until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Builds one series per SeriesDataMember value from the rows of DataSource.</summary>
        public void RefreshData()
        {
            // Only a DataTable, the first table of a DataSet or a DataView is read here; any other
            // DataSource, such as a list of objects, yields no bound series, while the library
            // also binds to lists. If the template lacks an ArgumentDataMember or value members,
            // bindingDirty stays true, so each read of Series runs this again and adds nothing.
            // Rows whose SeriesDataMember column holds A, B, A give two series, A with two points
            // and B with one.
            DataTable table = dataSource as DataTable;
            if (table == null && dataSource is DataSet ds && ds.Tables.Count > 0) table = ds.Tables[0];
            if (table == null && dataSource is DataView dv) table = dv.ToTable();
            bindingDirty = table != null && (string.IsNullOrEmpty(SeriesTemplate.ArgumentDataMember) || SeriesTemplate.ValueDataMembers.Count == 0);
            for (int i = series.Count - 1; i >= 0; i--)
                if (series[i].Tag is BoundSeries) series.RemoveAt(i);
            if (table == null || bindingDirty)
            {
                Invalidate();
                return;
            }
            Dictionary<string, Series> byName = new Dictionary<string, Series>();
            foreach (DataRow row in table.Rows)
            {
                string name = !string.IsNullOrEmpty(seriesDataMember) && table.Columns.Contains(seriesDataMember) ? Convert.ToString(row[seriesDataMember]) : string.Empty;
                Series s;
                if (!byName.TryGetValue(name, out s))
                {
                    s = new Series(name, ViewType.Bar) { Tag = new BoundSeries() };
                    // Only the view type, label visibility, point view and both scale types are
                    // copied from the template, so any other template setting is lost on bound
                    // series. The library applies the template's other settings as well.
                    s.View = (SeriesViewBase)Activator.CreateInstance(SeriesTemplate.View.GetType());
                    s.Label.Visible = SeriesTemplate.Label.Visible;
                    s.PointOptions.PointView = SeriesTemplate.PointOptions.PointView;
                    s.ArgumentScaleType = SeriesTemplate.ArgumentScaleType;
                    s.ValueScaleType = SeriesTemplate.ValueScaleType;
                    byName[name] = s;
                    series.Add(s);
                }
                // A row whose argument column is missing still creates its series but gives it no
                // point. A missing value column or a DBNull value becomes 0 rather than an empty
                // point.
                if (!table.Columns.Contains(SeriesTemplate.ArgumentDataMember)) continue;
                List<double> values = new List<double>();
                foreach (string m in SeriesTemplate.ValueDataMembers)
                    values.Add(table.Columns.Contains(m) && !(row[m] is DBNull) ? Convert.ToDouble(row[m]) : 0d);
                s.Points.Add(new SeriesPoint(row[SeriesTemplate.ArgumentDataMember], values.ToArray()));
            }
            Invalidate();
        }

        private class BoundSeries { }

        public ChartHitInfo CalcHitInfo(int x, int y) { return CalcHitInfo(new Point(x, y)); }

        public ChartHitInfo CalcHitInfo(Point p)
        {
            // The point is ignored and Series and SeriesPoint stay null, so every hit test here
            // finds nothing. The library fills in the series and point under that location.
            return new ChartHitInfo(p);
        }

        public object Clone()
        {
            ChartControl c = new ChartControl();
            c.Size = Size;
            c.diagram = diagram;
            foreach (Series s in Series) c.Series.Add(s);
            foreach (ChartTitle t in Titles) c.Titles.Add(t);
            return c;
        }

        public void ShowPrintPreview() { PrintPreview(); }

        /// <summary>
        /// The print preview here is a modal window that shows a bitmap of the control at its
        /// current size, with no pages, printing or page setup, unlike the library's preview.
        /// </summary>
        private void PrintPreview()
        {
            using (Bitmap bmp = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
            using (Form f = new Form { Text = Text, Width = Math.Max(Width, 300) + 20, Height = Math.Max(Height, 200) + 40 })
            {
                DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                f.Controls.Add(new PictureBox { Dock = DockStyle.Fill, Image = bmp });
                f.ShowDialog();
            }
        }

        public void ExportToImage(string path, ImageFormat format)
        {
            using (Bitmap bmp = Snapshot()) bmp.Save(path, format);
        }

        public void ExportToImage(Stream stream, ImageFormat format)
        {
            using (Bitmap bmp = Snapshot()) bmp.Save(stream, format);
        }

        private Bitmap Snapshot()
        {
            Bitmap bmp = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1));
            DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
            return bmp;
        }

        private string PlainText()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (ChartTitle t in Titles) sb.AppendLine(t.Text);
            foreach (Series s in Series)
            {
                sb.AppendLine(s.Name);
                foreach (SeriesPoint p in s.Points) sb.AppendLine(p.Argument + "\t" + string.Join("\t", Array.ConvertAll(p.Values, v => v.ToString())));
            }
            return sb.ToString();
        }

        /// <summary>
        /// These four exports hand PlainExport a tab-separated listing of titles, series names and
        /// point values, not the drawn chart the library exports.
        /// </summary>
        public void ExportToHtml(string path) { DevExpress.XtraPrinting.PlainExport.Html(path, PlainText()); }
        public void ExportToMht(string path) { DevExpress.XtraPrinting.PlainExport.Write(path, PlainText()); }
        public void ExportToXls(string path) { DevExpress.XtraPrinting.PlainExport.Xls(path, PlainText()); }
        public void ExportToXlsx(string path) { DevExpress.XtraPrinting.PlainExport.Xlsx(path, PlainText()); }

        // (Shared, not left to the finalizer thread: see ButtonEdit's fonts.)
        static readonly StringFormat Far = new StringFormat { Alignment = StringAlignment.Far }, Centre = new StringFormat { Alignment = StringAlignment.Center };

        /// <summary>
        /// Paints the titles, a value axis (from zero), each series in its view (bars side by side,
        /// else a line) over the arguments, which label the argument axis, and a legend of the named series.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            RaiseCustomDraw();
            Graphics g = e.Graphics;
            float y = 4;
            foreach (ChartTitle t in Titles)
            {
                if (!t.Visible || string.IsNullOrEmpty(t.Text)) continue;
                g.DrawString(t.Text, Font, Brushes.Black, 4, y);
                y += Font.Height + 2;
            }
            List<Series> shown = new List<Series>();
            List<string> args = new List<string>();
            double min = 0, max = 0;
            foreach (Series s in Series)
            {
                if (!s.Visible || s.Points.Count == 0) continue;
                shown.Add(s);
                foreach (SeriesPoint p in s.Points)
                {
                    if (!args.Contains(p.Argument ?? "")) args.Add(p.Argument ?? "");
                    if (p.Values.Length > 0) { min = Math.Min(min, p.Values[0]); max = Math.Max(max, p.Values[0]); }
                }
            }
            if (max == min) max = min + 1;
            bool legend = Legend.Visible && shown.Exists(s => (s.LegendText != string.Empty ? s.LegendText : s.Name) != "");
            Rectangle plot = new Rectangle(60, (int)y + 10, Math.Max(Width - (legend ? 180 : 80), 1), Math.Max(Height - (int)y - 20 - 2 * Font.Height, 1));
            g.DrawLine(Pens.Gray, plot.Left, plot.Top, plot.Left, plot.Bottom);
            g.DrawLine(Pens.Gray, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
            Func<double, float> at = v => plot.Bottom - (float)((v - min) / (max - min) * plot.Height);
            foreach (double v in new[] { min, max })
                g.DrawString(v.ToString("G6"), Font, Brushes.Black, new RectangleF(0, at(v) - Font.Height / 2f, plot.Left - 4, Font.Height), Far);
            if (args.Count == 0) return;
            float slot = plot.Width / (float)args.Count;
            for (int i = 0; i < args.Count; i++)
                g.DrawString(args[i], Font, Brushes.Black, new RectangleF(plot.Left + slot * i, plot.Bottom + 4, slot, 2 * Font.Height), Centre);
            Color[] colors = { Color.SteelBlue, Color.IndianRed, Color.SeaGreen, Color.DarkOrange, Color.MediumPurple };
            for (int k = 0; k < shown.Count; k++)
            {
                Series s = shown[k];
                float bar = slot * 0.8f / shown.Count;
                using (Pen pen = new Pen(colors[k % colors.Length], 2))
                {
                    PointF? last = null;
                    foreach (SeriesPoint p in s.Points)
                    {
                        if (p.Values.Length == 0) continue;
                        int i = args.IndexOf(p.Argument ?? "");
                        float py = at(p.Values[0]), zero = at(0);
                        if (s.View is BarSeriesView)
                            g.FillRectangle(pen.Brush, plot.Left + slot * (i + 0.1f) + bar * k, Math.Min(py, zero), bar, Math.Max(Math.Abs(zero - py), 1));
                        else
                        {
                            PointF pt = new PointF(plot.Left + slot * (i + 0.5f), py);
                            if (last.HasValue) g.DrawLine(pen, last.Value, pt);
                            last = pt;
                        }
                    }
                    string name = s.LegendText != string.Empty ? s.LegendText : s.Name;
                    if (legend && name != "")
                    {
                        g.FillRectangle(pen.Brush, plot.Right + 10, plot.Top + k * (Font.Height + 2), 10, Font.Height - 2);
                        g.DrawString(name, Font, Brushes.Black, plot.Right + 24, plot.Top + k * (Font.Height + 2));
                    }
                }
            }
        }

        /// <summary>Lets subscribers style each series and point, as before painting.</summary>
        protected void RaiseCustomDraw()
        {
            foreach (Series s in Series)
            {
                DrawOptions o = new PointDrawOptions();
                CustomDrawSeries?.Invoke(this, new CustomDrawSeriesEventArgs(s, o));
                foreach (SeriesPoint p in s.Points)
                    CustomDrawSeriesPoint?.Invoke(this, new CustomDrawSeriesPointEventArgs(s, p, o));
            }
        }
    }
}

namespace DevExpress.XtraCharts.Printing
{
    public enum PrintSizeMode { Stretch = 1, Zoom }

    public class ChartOptionsPrint
    {
        public PrintSizeMode SizeMode { get; set; }
    }
}
