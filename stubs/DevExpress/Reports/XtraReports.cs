// Stand-in for DevExpress.XtraReports.UI (the report engine): a report keeps its bands, their
// controls, its DataSource, styles and parameters. CreateDocument walks the bands over the rows of
// the DataSource, fills bound controls and raises BeforePrint; the document is kept as plain text,
// which the preview shows in a plain window and the exports write to a file. Printing does nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public enum LineDirection { Horizontal, Vertical, Slant }
    public enum SummaryFunc { Sum }
    public enum SummaryRunning { Group = 1, Page, Report }
    public enum XRColumnSortOrder { Ascending = 1, Descending }
    public enum XRRichTextStreamType { RtfText, PlainText }
    public enum PageBreak { BeforeBand = 1, AfterBand }
    public enum VerticalAnchorStyles { Top = 1 }
    public enum ColumnDirection { AcrossThenDown }
    public enum MultiColumnMode { UseColumnCount = 1 }

    public class MultiColumn
    {
        public int ColumnCount { get; set; } = 1;
        public ColumnDirection Direction { get; set; }
        public MultiColumnMode Mode { get; set; }
    }

    /// <summary>Which style values a control takes from its own properties rather than its style.</summary>
    public class StylePriority
    {
        public bool UseFont { get; set; } = true;
        public bool UseTextAlignment { get; set; } = true;
        public bool UseBackColor { get; set; } = true;
        public bool UseForeColor { get; set; } = true;
        public bool UsePadding { get; set; } = true;
    }

    /// <summary>Binds a property of a control to a data member of the report's data source.</summary>
    public class XRBinding
    {
        public XRBinding(string propertyName, object dataSource, string dataMember) : this(propertyName, dataSource, dataMember, null) { }

        public XRBinding(string propertyName, object dataSource, string dataMember, string formatString)
        {
            PropertyName = propertyName; DataSource = dataSource; DataMember = dataMember; FormatString = formatString;
        }

        public string PropertyName { get; set; }
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public string FormatString { get; set; }
    }

    public class XRBindingCollection : List<XRBinding>
    {
        public XRBinding Add(string propertyName, object dataSource, string dataMember)
        {
            return Add(propertyName, dataSource, dataMember, null);
        }

        public XRBinding Add(string propertyName, object dataSource, string dataMember, string formatString)
        {
            XRBinding b = new XRBinding(propertyName, dataSource, dataMember, formatString);
            Add(b);
            return b;
        }
    }

    public class XRSummary
    {
        public XRSummary() { }

        public SummaryFunc Func { get; set; }
        public SummaryRunning Running { get; set; }
        public string FormatString { get; set; }
    }

    public class XRControlCollection : List<XRControl>
    {
        private readonly XRControl owner;

        public XRControlCollection(XRControl owner) { this.owner = owner; }

        public new void Add(XRControl c)
        {
            c.Parent = owner;
            base.Add(c);
        }

        public new void AddRange(IEnumerable<XRControl> controls)
        {
            foreach (XRControl c in controls) Add(c);
        }
    }

    /// <summary>Base of all report elements: keeps its look, place, text, children and bindings.</summary>
    public class XRControl : Component, ISupportInitialize
    {
        private XRControlCollection controls;
        private RectangleF bounds;

        public XRControl()
        {
            controls = new XRControlCollection(this);
            Visible = true;
            Dpi = 100f;
        }

        public string Name { get; set; }
        public virtual string Text { get; set; }
        public object Tag { get; set; }
        public bool Visible { get; set; }
        public bool CanGrow { get; set; }
        public bool CanShrink { get; set; }
        public bool WordWrap { get; set; }
        public bool KeepTogether { get; set; }
        public string NavigateUrl { get; set; }
        public float Dpi { get; set; }
        /// <summary>Own font, else the parent's (the report's default is Times New Roman 9.75).</summary>
        public Font Font
        {
            get { return font ?? (Parent != null ? Parent.Font : DefaultFont); }
            set { font = value; }
        }

        private Font font;
        private static readonly Font DefaultFont = new Font("Times New Roman", 9.75f);

        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public BorderSide Borders { get; set; }
        public float BorderWidth { get; set; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public string StyleName { get; set; }
        public string OddStyleName { get; set; }
        public string EvenStyleName { get; set; }
        public StylePriority StylePriority { get; } = new StylePriority();
        public XRControlCollection Controls { get { return controls; } }
        public XRBindingCollection DataBindings { get; } = new XRBindingCollection();
        public XRControl Parent { get; internal set; }

        /// <summary>The report or detail report that holds the control.</summary>
        public XtraReportBase Report
        {
            get
            {
                XRControl c = this;
                while (c != null && !(c is XtraReportBase)) c = c.Parent;
                return (XtraReportBase)c;
            }
        }

        /// <summary>
        /// Rules are kept here, but nothing evaluates their Condition, so no rule changes a
        /// control's look or visibility as it would in the library.
        /// </summary>
        public List<FormattingRule> FormattingRules { get; } = new List<FormattingRule>();
        public VerticalAnchorStyles AnchorVertical { get; set; }

        /// <summary>All controls below this one, at any depth.</summary>
        public IEnumerable<T> AllControls<T>() where T : XRControl
        {
            foreach (XRControl c in Children())
            {
                if (c is T) yield return (T)c;
                foreach (T t in c.AllControls<T>()) yield return t;
            }
        }

        internal virtual IEnumerable<XRControl> Children() { return controls; }

        public Point Location { get { return Point.Round(bounds.Location); } set { bounds.Location = value; } }
        public DevExpress.Utils.PointFloat LocationFloat
        {
            get { return new DevExpress.Utils.PointFloat(bounds.X, bounds.Y); }
            set { bounds.Location = new PointF(value.X, value.Y); }
        }
        public PointF LocationF { get { return bounds.Location; } set { bounds.Location = value; } }
        public Size Size { get { return Size.Round(bounds.Size); } set { bounds.Size = value; } }
        public SizeF SizeF { get { return bounds.Size; } set { bounds.Size = value; } }
        public int Left { get { return (int)bounds.X; } set { bounds.X = value; } }
        public int Top { get { return (int)bounds.Y; } set { bounds.Y = value; } }
        public virtual int Width { get { return (int)bounds.Width; } set { bounds.Width = value; } }
        public virtual int Height { get { return (int)bounds.Height; } set { bounds.Height = value; } }
        public float TopF { get { return bounds.Y; } set { bounds.Y = value; } }
        public virtual float WidthF { get { return bounds.Width; } set { bounds.Width = value; } }
        public virtual float HeightF { get { return bounds.Height; } set { bounds.Height = value; } }

        public event PrintEventHandler BeforePrint;
        public event EventHandler AfterPrint;

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Raises BeforePrint; a handler may cancel the printing of the control.</summary>
        protected internal virtual bool OnBeforePrint()
        {
            PrintEventArgs e = new PrintEventArgs();
            if (BeforePrint != null) BeforePrint(this, e);
            return !e.Cancel;
        }

        protected internal virtual void OnAfterPrint()
        {
            if (AfterPrint != null) AfterPrint(this, EventArgs.Empty);
        }

        /// <summary>Fills the bound properties from the current row, prints itself and its children.</summary>
        internal virtual void Render(XtraReport report, StringBuilder text)
        {
            foreach (XRBinding b in DataBindings)
            {
                // Each binding reads the current row of the report being printed, whatever its own
                // DataSource holds, and only Text and Tag are filled. The library binds any named
                // property from the binding's own source.
                object v = (report.Current ?? report).GetCurrentColumnValue(b.DataMember);
                if (b.PropertyName == "Text")
                    Text = FormatValue(b.FormatString, v);
                else if (b.PropertyName == "Tag")
                    Tag = v;
            }
            if (!Visible || !OnBeforePrint()) return;
            string own = PrintedText(report);
            if (!string.IsNullOrEmpty(own)) text.Append(own).Append('\t');
            foreach (XRControl c in controls.ToArray()) c.Render(report, text);
            OnAfterPrint();
        }

        internal virtual string PrintedText(XtraReport report) { return Text; }

        /// <summary>A value in a format string of the designer ("{0:n2}"); a format that does not fit gives the plain value.</summary>
        internal static string FormatValue(string format, params object[] values)
        {
            if (string.IsNullOrEmpty(format)) return values.Length > 0 ? Convert.ToString(values[0]) : string.Empty;
            try { return string.Format(format, values); }
            catch (FormatException) { return values.Length > 0 ? Convert.ToString(values[0]) : format; }
        }
    }

    public class XRLabel : XRControl
    {
        /// <summary>
        /// Nothing in this stub computes the summary: a label with one prints its bound value for
        /// each row. The library prints the total over the group, page or report that Running
        /// names.
        /// </summary>
        public XRSummary Summary { get; set; } = new XRSummary();
        public bool Multiline { get; set; }
    }

    public class XRCheckBox : XRControl
    {
    }

    public class XRLine : XRControl
    {
        public int LineWidth { get; set; } = 1;
        public LineDirection LineDirection { get; set; }
        public System.Drawing.Drawing2D.DashStyle LineStyle { get; set; }
    }

    public class XRPageBreak : XRControl { }

    public class XRPanel : XRControl { }

    public class XRPictureBox : XRControl
    {
        public Image Image { get; set; }
        public ImageSizeMode Sizing { get; set; }
    }

    public class XRPageInfo : XRControl
    {
        public PageInfo PageInfo { get; set; }
        public string Format { get; set; }

        internal override string PrintedText(XtraReport report)
        {
            if (PageInfo == PageInfo.DateTime) return FormatValue(Format, DateTime.Now);
            if (PageInfo == PageInfo.None) return Text;
            // Both page numbers are 1 here because the whole document counts as one page, so a
            // format "Page {0} of {1}" gives "Page 1 of 1". The library fills in the real page
            // number and page count.
            return FormatValue(Format, 1, 1);
        }
    }

    public class XRRichText : XRLabel
    {
        public string Rtf { get; set; }
        public string Html { get; set; }

        /// <summary>
        /// RTF content is only stored in Rtf and never printed, because PrintedText returns Text.
        /// Plain text goes to Text and does print. The library renders the loaded content either
        /// way.
        /// </summary>
        public void LoadFile(Stream stream, XRRichTextStreamType type)
        {
            SetContent(new StreamReader(stream).ReadToEnd(), type);
        }

        private void SetContent(string content, XRRichTextStreamType type)
        {
            if (type == XRRichTextStreamType.RtfText) Rtf = content;
            else Text = content;
        }
    }

    public class XRTableCell : XRLabel
    {
        public XRTableRow Row { get { return Parent as XRTableRow; } }
        public double Weight { get; set; } = 1d;
    }

    public class XRTableCellCollection : XRControlCollection
    {
        public XRTableCellCollection(XRControl owner) : base(owner) { }
        public new XRTableCell this[int index] { get { return (XRTableCell)base[index]; } }
        public void AddRange(XRTableCell[] cells) { base.AddRange(cells); }
    }

    public class XRTableRow : XRControl
    {
        private readonly XRTableCellCollection cells;

        public XRTableRow() { cells = new XRTableCellCollection(this); }

        public XRTableCellCollection Cells { get { return cells; } }

        internal override IEnumerable<XRControl> Children() { return cells; }
        public XRTable Table { get { return Parent as XRTable; } }
        public double Weight { get; set; } = 1d;

        internal override void Render(XtraReport report, StringBuilder text)
        {
            base.Render(report, text);
            foreach (XRTableCell c in cells.ToArray()) c.Render(report, text);
        }
    }

    public class XRTableRowCollection : XRControlCollection
    {
        public XRTableRowCollection(XRControl owner) : base(owner) { }
        public void AddRange(XRTableRow[] rows) { base.AddRange(rows); }
    }

    public class XRTable : XRControl
    {
        private readonly XRTableRowCollection rows;

        public XRTable() { rows = new XRTableRowCollection(this); }

        public XRTableRowCollection Rows { get { return rows; } }

        internal override IEnumerable<XRControl> Children() { return rows; }

        internal override void Render(XtraReport report, StringBuilder text)
        {
            base.Render(report, text);
            foreach (XRTableRow r in rows.ToArray()) { r.Render(report, text); text.AppendLine(); }
        }
    }

    public class XRSubreport : XRControl
    {
        public XtraReport ReportSource { get; set; }

        internal override void Render(XtraReport report, StringBuilder text)
        {
            base.Render(report, text);
            if (ReportSource != null) text.Append(ReportSource.BuildDocument());
        }
    }

    public class XRChart : XRControl
    {
        public DevExpress.XtraCharts.SeriesCollection Series { get; } = new DevExpress.XtraCharts.SeriesCollection();

        public DevExpress.XtraCharts.Series[] SeriesSerializable
        {
            get { DevExpress.XtraCharts.Series[] a = new DevExpress.XtraCharts.Series[Series.Count]; ((ICollection)Series).CopyTo(a, 0); return a; }
            set { Series.Clear(); if (value != null) Series.AddRange(value); }
        }
        public DevExpress.XtraCharts.Diagram Diagram { get; set; }
        public DevExpress.XtraCharts.Legend Legend { get; } = new DevExpress.XtraCharts.Legend();
        public DevExpress.XtraCharts.SeriesBase SeriesTemplate { get; } = new DevExpress.XtraCharts.SeriesBase();
        public object DataSource { get; set; }
    }

    /// <summary>A look shared by controls that name it in StyleName.</summary>
    public class XRControlStyle : Component
    {
        public string Name { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public BorderSide Borders { get; set; }
        public float BorderWidth { get; set; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
    }

    public class XRControlStyleSheet : List<XRControlStyle>
    {
    }

    public class GroupField
    {
        public GroupField() { }
        public GroupField(string fieldName) : this(fieldName, XRColumnSortOrder.Ascending) { }
        public GroupField(string fieldName, XRColumnSortOrder sortOrder) { FieldName = fieldName; SortOrder = sortOrder; }

        public string FieldName { get; set; }
        public XRColumnSortOrder SortOrder { get; set; }
    }

    public class GroupFieldCollection : List<GroupField> { }

    public class FormattingRule : Component
    {
        public string Name { get; set; }
        public string Condition { get; set; }
    }

    // ---- bands ----

    public class Band : XRControl
    {
        public PageBreak PageBreak { get; set; }
    }

    public class BandCollection : List<Band>
    {
        private readonly XRControl owner;

        public BandCollection(XRControl owner) { this.owner = owner; }

        public new void Add(Band b)
        {
            if (b == null || Contains(b)) return; // a band stands once in its report
            b.Parent = owner;
            base.Add(b);
        }

        public new void AddRange(IEnumerable<Band> bands)
        {
            foreach (Band b in bands) Add(b);
        }

    }

    public class DetailBand : Band
    {
        public MultiColumn MultiColumn { get; } = new MultiColumn();
    }

    public class TopMarginBand : Band { }
    public class BottomMarginBand : Band { }
    public class ReportHeaderBand : Band { }
    public class ReportFooterBand : Band { }
    public class PageHeaderBand : Band { }
    public class PageFooterBand : Band { }

    public class GroupHeaderBand : Band
    {
        /// <summary>
        /// Rows are not sorted by these fields here, so a group header prints again each time the
        /// value changes in the source order. The library sorts the data by its group fields and
        /// their SortOrder.
        /// </summary>
        public GroupFieldCollection GroupFields { get; } = new GroupFieldCollection();
        public int Level { get; set; }
        public bool RepeatEveryPage { get; set; }
    }

    public class GroupFooterBand : Band
    {
        public int Level { get; set; }
    }

    /// <summary>Base of reports and detail reports: bands over the rows of a data source.</summary>
    public class XtraReportBase : Band
    {
        private readonly BandCollection bands;

        public XtraReportBase() { bands = new BandCollection(this); }

        public BandCollection Bands { get { return bands; } }
        public bool PrintOnEmptyDataSource { get; set; } = true;

        internal override IEnumerable<XRControl> Children()
        {
            foreach (XRControl c in base.Children()) yield return c;
            foreach (Band b in bands) yield return b;
        }
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public string FilterString { get; set; }

        internal IList CurrentRows;

        /// <summary>Index of the row being printed.</summary>
        public int CurrentRowIndex { get; internal set; } = -1;

        /// <summary>The value of a column in the row being printed.</summary>
        internal object GetCurrentColumnValue(string columnName)
        {
            return ValueOf(CurrentRow, columnName);
        }

        public object GetCurrentRow() { return CurrentRow; }

        /// <summary>The rows of DataSource/DataMember as a list, less those FilterString leaves out.</summary>
        internal IList Rows()
        {
            object src = DataSource;
            if (src is DataSet ds)
                src = !string.IsNullOrEmpty(DataMember) && ds.Tables.Contains(DataMember) ? ds.Tables[DataMember] : (ds.Tables.Count > 0 ? ds.Tables[0] : null);
            IList rows = null;
            if (src is DataTable dt) rows = dt.DefaultView;
            else if (src is IListSource ls) rows = ls.GetList();
            else if (src is IList l) rows = l;
            else if (src is IEnumerable e) { ArrayList a = new ArrayList(); foreach (object o in e) a.Add(o); rows = a; }
            return rows == null || string.IsNullOrEmpty(FilterString) ? rows : Filter(rows, FilterString);
        }

        /// <summary>Keeps the rows that match every "[column] = 'value'" term of the filter; other terms are not applied.</summary>
        private static IList Filter(IList rows, string filter)
        {
            var terms = System.Text.RegularExpressions.Regex.Matches(filter, @"\[([^\]]+)\]\s*=\s*'([^']*)'");
            if (terms.Count == 0) return rows;
            ArrayList kept = new ArrayList();
            foreach (object row in rows)
            {
                bool match = true;
                foreach (System.Text.RegularExpressions.Match t in terms)
                    match &= Convert.ToString(ValueOf(row, t.Groups[1].Value)) == t.Groups[2].Value;
                if (match) kept.Add(row);
            }
            return kept;
        }

        internal object CurrentRow
        {
            get { return CurrentRows != null && CurrentRowIndex >= 0 && CurrentRowIndex < CurrentRows.Count ? CurrentRows[CurrentRowIndex] : null; }
        }

        internal static object ValueOf(object row, string member)
        {
            if (row == null || string.IsNullOrEmpty(member)) return null;
            int dot = member.LastIndexOf('.');
            string name = dot >= 0 ? member.Substring(dot + 1) : member;
            if (row is DataRowView rv) return rv.Row.Table.Columns.Contains(name) ? rv[name] : null;
            if (row is DataRow dr) return dr.Table.Columns.Contains(name) ? dr[name] : null;
            PropertyDescriptor p = TypeDescriptor.GetProperties(row)[name];
            return p != null ? p.GetValue(row) : null;
        }

        internal override void Render(XtraReport report, StringBuilder text)
        {
            if (!Visible || !OnBeforePrint()) return;
            XtraReportBase saved = report.Current;
            report.Current = this;
            // The document is one text page. The page header prints once after the report header,
            // and the page footer once after the report footer, where the library repeats them on
            // every page. Top and bottom margin bands never print, and MultiColumn and PageBreak
            // have no effect.
            RenderBand<ReportHeaderBand>(report, text);
            RenderBand<PageHeaderBand>(report, text);
            CurrentRows = Rows();
            int count = CurrentRows != null ? CurrentRows.Count : 1;
            for (CurrentRowIndex = 0; CurrentRowIndex < count; CurrentRowIndex++)
            {
                foreach (Band b in bands.ToArray())
                {
                    bool print = b is DetailBand || b is DetailReportBand
                        || (b is GroupHeaderBand gh && GroupChanges(gh.GroupFields, CurrentRowIndex - 1, CurrentRowIndex))
                        || (b is GroupFooterBand gf && GroupChanges(GroupFieldsOf(gf.Level), CurrentRowIndex, CurrentRowIndex + 1));
                    if (!print) continue;
                    b.Render(report, text);
                    if (!(b is DetailReportBand)) text.AppendLine();
                }
            }
            RenderBand<ReportFooterBand>(report, text);
            RenderBand<PageFooterBand>(report, text);
            report.Current = saved;
            OnAfterPrint();
        }

        private GroupFieldCollection GroupFieldsOf(int level)
        {
            foreach (Band b in bands)
                if (b is GroupHeaderBand gh && gh.Level == level) return gh.GroupFields;
            return null;
        }

        /// <summary>Whether the rows a and b fall in different groups (a row outside the data always does).</summary>
        private bool GroupChanges(GroupFieldCollection fields, int a, int b)
        {
            if (CurrentRows == null || a < 0 || b >= CurrentRows.Count) return true;
            if (fields == null) return false;
            foreach (GroupField f in fields)
                if (!Equals(ValueOf(CurrentRows[a], f.FieldName), ValueOf(CurrentRows[b], f.FieldName))) return true;
            return false;
        }

        private void RenderBand<T>(XtraReport report, StringBuilder text) where T : Band
        {
            foreach (Band b in bands.ToArray())
                if (b is T) { b.Render(report, text); text.AppendLine(); }
        }
    }

    public class DetailReportBand : XtraReportBase
    {
        internal override void Render(XtraReport report, StringBuilder text)
        {
            if (DataSource == null && !PrintOnEmptyDataSource) return;
            if (DataSource == null && report.Current != null)
            {
                // a detail report without a source of its own lists the rows of its master's
                // data member
                object v = ValueOf(report.Current.CurrentRow, DataMember);
                if (v is IEnumerable && !(v is string)) { DataSource = v; DataMember = null; base.Render(report, text); DataSource = null; return; }
            }
            base.Render(report, text);
        }
    }

    public class Watermark
    {
        public string Text { get; set; }
        public DevExpress.XtraPrinting.Drawing.DirectionMode TextDirection { get; set; }
        public bool ShowBehind { get; set; }
        public int TextTransparency { get; set; }
        public Font Font { get; set; } = new Font("Verdana", 36f);
        public Color ForeColor { get; set; }
    }

    /// <summary>A report: bands over a data source, a document made from them, its preview and exports.</summary>
    public class XtraReport : XtraReportBase
    {
        private string document;

        public XtraReport() { PrintingSystem = new PrintingSystem(); }

        public PrintingSystem PrintingSystem { get; private set; }
        public XRControlStyleSheet StyleSheet { get; } = new XRControlStyleSheet();
        public List<FormattingRule> FormattingRuleSheet { get; } = new List<FormattingRule>();
        public Watermark Watermark { get; } = new Watermark();
        public PaperKind PaperKind { get; set; } = PaperKind.Letter;
        public bool Landscape { get; set; }
        public Margins Margins { get; set; } = new Margins(100, 100, 100, 100);
        public string Version { get; set; }
        /// <summary>
        /// These are fixed defaults for Letter paper in hundredths of an inch. Setting PaperKind or
        /// Landscape does not change them here, as it does in the library.
        /// </summary>
        public int PageWidth { get; set; } = 850;
        public int PageHeight { get; set; } = 1100;

        internal XtraReportBase Current;

        /// <summary>The pages of the document made by CreateDocument.</summary>
        public PageList Pages { get; } = new PageList();

        internal string BuildDocument()
        {
            StringBuilder text = new StringBuilder();
            Render(this, text);
            return text.ToString();
        }

        public void CreateDocument()
        {
            document = BuildDocument();
            PrintingSystem.DocumentText = document;
            Pages.Clear();
            // The whole document goes into a single Page, so Pages.Count is 1 right after
            // CreateDocument. The library splits the document into as many pages as its layout
            // needs.
            Pages.Add(new Page(document));
        }

        // The text of every page: this report's own and those the code added from other reports.
        private string Document
        {
            get
            {
                if (document == null) CreateDocument();
                StringBuilder text = new StringBuilder();
                foreach (Page page in Pages) text.Append(page.Text);
                return text.ToString();
            }
        }

        public void ShowPreview() { PlainExport.Preview(Name, Document).Show(); }

        public DialogResult ShowPreviewDialog()
        {
            using (Form f = PlainExport.Preview(Name, Document)) return f.ShowDialog();
        }

        public void Print() { if (document == null) CreateDocument(); }

        public void ExportToPdf(string path) { PlainExport.Pdf(path, Document); }
        public void ExportToPdf(Stream stream) { PlainExport.Pdf(stream, Document); }
        /// <summary>
        /// The options are ignored here: compression and image quality make no difference to the
        /// written file, unlike in the library.
        /// </summary>
        public void ExportToPdf(Stream stream, PdfExportOptions options) { PlainExport.Pdf(stream, Document); }
        public void ExportToXls(string path) { PlainExport.Xls(path, Document); }
        public void ExportToXlsx(string path) { PlainExport.Xlsx(path, Document); }
        public void ExportToRtf(string path) { PlainExport.Rtf(path, Document); }
        public void ExportToHtml(string path) { PlainExport.Html(path, Document); }
    }

    public static class XtraReportExtensions
    {
        public static void ShowPreview(this XtraReport report) { report.ShowPreview(); }
    }

    /// <summary>Shows one report.</summary>
    public class ReportPrintTool
    {
        private readonly XtraReport report;

        public ReportPrintTool(XtraReport report) { this.report = report; }
        public DialogResult ShowPreviewDialog() { return report.ShowPreviewDialog(); }
    }
}

