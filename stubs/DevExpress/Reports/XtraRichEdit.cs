// Stand-in for DevExpress.XtraRichEdit (the rich-text editor): RichEditControl is a RichTextBox
// that holds its text/document and loads and saves it as RTF or plain text.
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DevExpress.XtraRichEdit
{
    public enum DocumentFormat { PlainText = 1, Rtf }

    public enum RichEditViewType { Simple }

    /// <summary>A rich-text editor holding its document.</summary>
    public class RichEditControl : RichTextBox
    {
        public RichEditControl()
        {
            TextChanged += (s, e) => ContentChanged?.Invoke(this, EventArgs.Empty);
            // The document below a margin, as the editor's page shows it, clear of a caption the form
            // places over its top (Mono's text boxes take the margin by an internal property).
            typeof(TextBoxBase).GetProperty("TopMargin", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.SetValue(this, 30);
        }

        // A click anywhere in the document gives it the keyboard, as the editor's own mouse handling
        // does (Mono's containers leave the focus nowhere when a grid's cell editor closes as it is left).
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
        }

        public RichEditViewType ActiveViewType { get; set; }

        /// <summary>Raised whenever the text of the document changes.</summary>
        public event EventHandler ContentChanged;

        public string RtfText { get { return Rtf; } set { Rtf = value; } }

        /// <summary>Loads a file; the format follows its extension.</summary>
        public void LoadDocument(string fileName)
        {
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            using (FileStream fs = File.OpenRead(fileName))
                LoadDocument(fs, ext == ".rtf" ? DocumentFormat.Rtf : DocumentFormat.PlainText);
        }

        public void LoadDocument(Stream stream, DocumentFormat format)
        {
            string content = new StreamReader(stream, Encoding.Default).ReadToEnd();
            if (format == DocumentFormat.Rtf || content.StartsWith(@"{\rtf", StringComparison.Ordinal))
            {
                try { Rtf = content; }
                catch (ArgumentException) { Text = content; }
            }
            else
                Text = content;
            Modified = false;
        }

        public void SaveDocument(Stream stream, DocumentFormat format)
        {
            byte[] bytes = Encoding.Default.GetBytes(format == DocumentFormat.Rtf ? Rtf : Text);
            stream.Write(bytes, 0, bytes.Length);
            Modified = false;
        }
    }
}
