// Stand-in for DevExpress.XtraPrinting and DevExpress.XtraPrintingLinks (the printing engine):
// printing systems and links keep what they are handed (a grid's or pivot grid's link: its rows); preview
// shows a plain window, printing does nothing more and an export writes the text it holds in the format
// that it names (PlainExport) so that callers can open it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting
{
    [Flags]
    public enum BorderSide { None = 0, Top = 2, Bottom = 8 }

    public enum TextAlignment { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomRight }

    public enum ImageSizeMode { StretchImage = 1, ZoomImage, AutoSize }

    public enum PageInfo { None, NumberOfTotal, DateTime }

    public enum TextExportMode { Value }

    public enum BrickAlignment { Near = 1, Center, Far }

    public enum PdfJpegImageQuality { Low }

    /// <summary>Inner spacing of a printed element, in units of Dpi.</summary>
    public struct PaddingInfo
    {
        public PaddingInfo(int left, int right, int top, int bottom) : this(left, right, top, bottom, 100f) { }

        public PaddingInfo(int left, int right, int top, int bottom, float dpi) : this()
        {
            Left = left; Right = right; Top = top; Bottom = bottom; Dpi = dpi;
        }

        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
        public float Dpi { get; set; }
    }

    /// <summary>One page of a made document.</summary>
    public class Page
    {
        public Page(string text) { Text = text; }
        public string Text { get; private set; }
    }

    public class PageList : List<Page> { }

    /// <summary>A component that a link can print.</summary>
    public interface IPrintable : IComponent { }

    public class BrickStringFormat
    {
        public BrickStringFormat(StringAlignment alignment) { Alignment = alignment; }
        public StringAlignment Alignment { get; set; }
    }

    public class Brick
    {
        public string Text { get; set; }
    }

    public class PageInfoBrick : Brick
    {
        public PageInfo PageInfo { get; set; }
        public bool AutoWidth { get; set; }
        public BrickAlignment Alignment { get; set; }
    }

    /// <summary>The drawing surface of a page area: keeps the bricks drawn on it.</summary>
    public class BrickGraphics
    {
        private readonly List<Brick> bricks = new List<Brick>();

        public Font Font { get; set; } = Control.DefaultFont;
        public Color BackColor { get; set; }
        public BrickStringFormat StringFormat { get; set; } = new BrickStringFormat(StringAlignment.Near);
        /// <summary>
        /// This is a fixed size in this stub. In the library the client page size follows the
        /// document's paper kind, orientation and margins.
        /// </summary>
        public SizeF ClientPageSize { get; set; } = new SizeF(650f, 1000f);
        internal IList<Brick> Bricks { get { return bricks; } }

        /// <summary>
        /// Only the text is kept here; the colour, rectangle and borders are ignored. The library
        /// places a text brick with those borders at the given rectangle of the area.
        /// </summary>
        public Brick DrawString(string text, Color foreColor, RectangleF rect, BorderSide sides)
        {
            Brick b = new Brick { Text = text };
            bricks.Add(b);
            return b;
        }

        /// <summary>
        /// This keeps an empty brick and drops the image, rectangle and colours, so a picture drawn
        /// in a page area never reaches the document text. The library draws the image into the
        /// area.
        /// </summary>
        public Brick DrawImage(Image image, RectangleF rect, BorderSide sides, Color backColor)
        {
            Brick b = new Brick();
            bricks.Add(b);
            return b;
        }

        /// <summary>
        /// The format string itself becomes the brick's text, so the document shows the raw format
        /// (a format "Page {0} of {1}" prints as written). The library fills in the page number,
        /// count or date.
        /// </summary>
        public PageInfoBrick DrawPageInfo(PageInfo pageInfo, string format, Color foreColor, RectangleF rect, BorderSide sides)
        {
            PageInfoBrick b = new PageInfoBrick { PageInfo = pageInfo, Text = format };
            bricks.Add(b);
            return b;
        }
    }

    public class CreateAreaEventArgs : EventArgs
    {
        public CreateAreaEventArgs(BrickGraphics graph) { Graph = graph; }
        public BrickGraphics Graph { get; private set; }
    }

    public delegate void CreateAreaEventHandler(object sender, CreateAreaEventArgs e);

    public class ExportOptionsBase { }

    public class XlsExportOptions : ExportOptionsBase
    {
        public bool ShowGridLines { get; set; }
        public TextExportMode TextExportMode { get; set; }
    }

    public class XlsxExportOptions : XlsExportOptions { }

    public class XlsExportOptionsEx : XlsExportOptions
    {
        public DevExpress.Export.ExportType ExportType { get; set; }
    }

    public class XlsxExportOptionsEx : XlsxExportOptions
    {
        public DevExpress.Export.ExportType ExportType { get; set; }
    }

    public class PdfExportOptions : ExportOptionsBase
    {
        public bool Compressed { get; set; }
        public PdfJpegImageQuality ImageQuality { get; set; }
    }

    /// <summary>Writes the plain files that the exports of the stand-in produce.</summary>
    internal static class PlainExport
    {
        public static void Write(string path, string text)
        {
            File.WriteAllText(path, text ?? string.Empty, Encoding.UTF8);
        }

        /// <summary>The text's lines (tab-separated values) as a workbook of one sheet, a text cell per value.</summary>
        public static void Xlsx(string path, IEnumerable<string> lines)
        {
            using (var doc = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Create(path, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                var book = doc.AddWorkbookPart();
                var sheet = book.AddNewPart<DocumentFormat.OpenXml.Packaging.WorksheetPart>();
                var rows = new DocumentFormat.OpenXml.Spreadsheet.SheetData();
                foreach (string line in lines)
                    rows.AppendChild(new DocumentFormat.OpenXml.Spreadsheet.Row(Array.ConvertAll(line.Split('\t'), v => (DocumentFormat.OpenXml.OpenXmlElement)new DocumentFormat.OpenXml.Spreadsheet.Cell { DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.InlineString, InlineString = new DocumentFormat.OpenXml.Spreadsheet.InlineString(new DocumentFormat.OpenXml.Spreadsheet.Text(v)) })));
                sheet.Worksheet = new DocumentFormat.OpenXml.Spreadsheet.Worksheet(rows);
                book.Workbook = new DocumentFormat.OpenXml.Spreadsheet.Workbook(new DocumentFormat.OpenXml.Spreadsheet.Sheets(new DocumentFormat.OpenXml.Spreadsheet.Sheet { Id = book.GetIdOfPart(sheet), SheetId = 1, Name = "Sheet1" }));
            }
        }

        public static void Xlsx(string path, string text) { Xlsx(path, (text ?? "").Replace("\r", "").Split('\n')); }

        /// <summary>The text's lines (tab-separated values) as a BIFF workbook (.xls) of one sheet, through NPOI, a text cell per value.</summary>
        public static void Xls(string path, IEnumerable<string> lines)
        {
            var book = new NPOI.HSSF.UserModel.HSSFWorkbook();
            var sheet = book.CreateSheet("Sheet1");
            foreach (string line in lines)
            {
                var row = sheet.CreateRow(sheet.PhysicalNumberOfRows);
                string[] values = line.Split('\t');
                for (int i = 0; i < values.Length; i++) row.CreateCell(i).SetCellValue(values[i]);
            }
            using (Stream s = File.Create(path)) book.Write(s);
        }

        public static void Xls(string path, string text) { Xls(path, (text ?? "").Replace("\r", "").Split('\n')); }

        /// <summary>The text as the plainest RTF: a paragraph per line, tabs as tabs, other than ASCII as \u escapes.</summary>
        public static void Rtf(string path, string text)
        {
            var rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}");
            foreach (char c in (text ?? "").Replace("\r", ""))
                rtf.Append(c == '\n' ? "\\par\n" : c == '\t' ? "\\tab " : c == '\\' || c == '{' || c == '}' ? "\\" + c : c > 127 ? "\\u" + (short)c + "?" : c.ToString());
            File.WriteAllText(path, rtf.Append('}').ToString(), Encoding.ASCII);
        }

        /// <summary>The text's lines (tab-separated values) as an HTML table.</summary>
        public static void Html(string path, string text)
        {
            File.WriteAllText(path, "<html><head><meta charset=\"utf-8\"></head><body><table border=\"1\">" + string.Concat(Array.ConvertAll((text ?? "").Replace("\r", "").Split('\n'), l => "<tr><td>" + string.Join("</td><td>", Array.ConvertAll(l.Split('\t'), System.Net.WebUtility.HtmlEncode)) + "</td></tr>")) + "</table></body></html>");
        }

        public static void Pdf(string path, string text) { using (Stream s = File.Create(path)) Pdf(s, text); }

        /// <summary>The text as the plainest PDF: its lines in Helvetica 9 pt (tabs as spaces), 70 to an A4 page.</summary>
        public static void Pdf(Stream stream, string text)
        {
            Encoding latin1 = Encoding.GetEncoding(28591);
            string[] lines = (text ?? "").Replace("\r", "").Replace("\t", "   ").Split('\n');
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
            var kids = new List<string>();
            for (int first = 0; first < lines.Length; first += 70)
            {
                var content = new StringBuilder("BT /F1 9 Tf 11 TL 40 810 Td");
                for (int i = first; i < Math.Min(first + 70, lines.Length); i++)
                    content.Append(" (").Append(lines[i].Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '");
                content.Append(" ET");
                objects.Add("<< /Length " + latin1.GetByteCount(content.ToString()) + " >>\nstream\n" + content + "\nendstream");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + objects.Count + " 0 R >>");
                kids.Add(objects.Count + " 0 R");
            }
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>";
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(latin1.GetByteCount(pdf.ToString()));
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = latin1.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int o in offsets) pdf.Append(o.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            byte[] bytes = latin1.GetBytes(pdf.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>Shows the text of a document in a plain window, which Escape or its context menu's Close closes.</summary>
        public static Form Preview(string title, string text)
        {
            Form f = new Form { Text = title ?? string.Empty, Width = 800, Height = 600, StartPosition = FormStartPosition.CenterScreen, KeyPreview = true };
            TextBox box = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = text ?? string.Empty };
            box.ContextMenuStrip = new ContextMenuStrip();
            box.ContextMenuStrip.Items.Add("Close", null, (s, e) => f.Close());
            f.Controls.Add(box);
            f.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) f.Close(); };
            return f;
        }
    }

    /// <summary>The document of the printing engine: remembers what its links made.</summary>
    public class PrintingSystem : Component
    {
        private Form previewFormEx;

        public bool ContinuousPageNumbering { get; set; }

        /// <summary>Text of the document last made by a link.</summary>
        internal string DocumentText { get; set; }

        public Form PreviewFormEx
        {
            get
            {
                // The form is built from the text held at the first access and reused until it is
                // disposed, so a document made later does not appear in it. The library's preview
                // form shows the printing system's current document.
                if (previewFormEx == null || previewFormEx.IsDisposed)
                    previewFormEx = PlainExport.Preview("Preview", DocumentText);
                return previewFormEx;
            }
        }

        public void ExportToPdf(string path) { PlainExport.Pdf(path, DocumentText); }
        public void ExportToXls(string path) { PlainExport.Xls(path, DocumentText); }
        public void ExportToXlsx(string path) { PlainExport.Xlsx(path, DocumentText); }
    }

    /// <summary>A printable piece of a document with its page areas.</summary>
    public class LinkBase : Component
    {
        public LinkBase() : this(null) { }

        public LinkBase(PrintingSystem ps) { PrintingSystem = ps ?? new PrintingSystem(); }

        public PrintingSystem PrintingSystem { get; set; }
        public bool Landscape { get; set; }
        public System.Drawing.Printing.PaperKind PaperKind { get; set; } = System.Drawing.Printing.PaperKind.Letter;

        public event CreateAreaEventHandler CreateReportHeaderArea;
        public event CreateAreaEventHandler CreateMarginalHeaderArea;
        public event CreateAreaEventHandler CreateMarginalFooterArea;

        /// <summary>Lets the areas draw and keeps their text as the document.</summary>
        public virtual void CreateDocument()
        {
            StringBuilder text = new StringBuilder();
            foreach (CreateAreaEventHandler h in new[] { CreateMarginalHeaderArea, CreateReportHeaderArea })
                AddArea(h, text);
            text.Append(DocumentBody());
            AddArea(CreateMarginalFooterArea, text);
            PrintingSystem.DocumentText = text.ToString();
        }

        private void AddArea(CreateAreaEventHandler h, StringBuilder text)
        {
            if (h == null) return;
            BrickGraphics g = new BrickGraphics();
            h(this, new CreateAreaEventArgs(g));
            foreach (Brick b in g.Bricks)
                if (!string.IsNullOrEmpty(b.Text)) text.AppendLine(b.Text);
        }

        protected virtual string DocumentBody() { return string.Empty; }

        public void ShowPreview()
        {
            if (PrintingSystem.DocumentText == null) CreateDocument();
            PlainExport.Preview("Preview", PrintingSystem.DocumentText).Show();
        }
    }

    /// <summary>Prints one component (a grid, a chart ...).</summary>
    public class PrintableComponentLink : LinkBase
    {
        public PrintableComponentLink() { }
        public PrintableComponentLink(PrintingSystem ps) : base(ps) { }

        public IComponent Component { get; set; }

        /// <summary>A grid's or pivot grid's rows (tab-separated, a line each), else the control's text.</summary>
        protected override string DocumentBody()
        {
            List<string> lines = Component is DevExpress.XtraGrid.GridControl ? ((DevExpress.XtraGrid.GridControl)Component).Lines("\t")
                : Component is DevExpress.XtraPivotGrid.PivotGridControl ? ((DevExpress.XtraPivotGrid.PivotGridControl)Component).Lines("\t") : null;
            if (lines != null) return string.Join(Environment.NewLine, lines) + Environment.NewLine;
            Control c = Component as Control;
            return c != null ? c.Text + Environment.NewLine : string.Empty;
        }
    }
}

namespace DevExpress.Export
{
    public enum ExportType { WYSIWYG = 1 }
}

namespace DevExpress.XtraPrinting.Drawing
{
    public enum DirectionMode { ForwardDiagonal = 1 }
}

namespace DevExpress.XtraPrintingLinks
{
    using DevExpress.XtraPrinting;

    /// <summary>A document made of several links, one after the other.</summary>
    public class CompositeLink : LinkBase
    {
        private readonly List<LinkBase> links = new List<LinkBase>();

        public CompositeLink() { }
        public CompositeLink(PrintingSystem ps) : base(ps) { }

        public List<LinkBase> Links { get { return links; } }

        protected override string DocumentBody()
        {
            StringBuilder text = new StringBuilder();
            foreach (LinkBase l in links)
            {
                l.CreateDocument();
                text.Append(l.PrintingSystem.DocumentText);
            }
            return text.ToString();
        }
    }
}
