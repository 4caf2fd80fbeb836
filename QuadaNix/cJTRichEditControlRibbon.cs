using System;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;

using CommonLibraries.DatabaseManager;

namespace QuadaNix
{
    /// <summary>
    /// A rich-text field of a detail panel (field type RTFEDIT[_RIBBON][_RO]): a rich-edit box,
    /// with a ribbon above it when asked for. It knows the table and field its text belongs to;
    /// cForm loads and saves the text (GetOneRTFFieldData, SaveRTFText) and reads RTFTextChanged.
    /// The ribbon's home page "homeRibbonPage1" holds the group "commonRibbonPageGroup1" with the
    /// program's own commands; "open in editor" raises jtshowrtfeditor.
    /// </summary>
    public class cJTRichEditControlRibbon : XtraUserControl
    {
        private RichEditControl richEditControl;
        private RibbonControl ribbonControl;
        private RibbonPageGroup commonGroup;
        private DatabaseHandler activeconn;
        private bool b_loading = false;

        public cJTRichEditControlRibbon(DatabaseHandler conn, string tablename, string fieldname, bool b_ribbon, bool b_readonly)
            : this(conn, tablename, fieldname, b_ribbon, b_readonly, true)
        {
        }

        /// <param name="b_editorbutton">Whether the ribbon offers the command that opens the text in its own editor.</param>
        public cJTRichEditControlRibbon(DatabaseHandler conn, string tablename, string fieldname, bool b_ribbon, bool b_readonly, bool b_editorbutton)
        {
            activeconn = conn;
            TableName = tablename;
            DataFieldName = fieldname;
            IDFieldName = fieldname;
            IDTableName = "";
            FieldType = "BLOB";
            FileFormat = "rtf";
            RTFStatus = "";

            richEditControl = new RichEditControl();
            richEditControl.Dock = DockStyle.Fill;
            richEditControl.ContentChanged += new EventHandler(richEditControl_ContentChanged);
            // A double-click opens the text in its own editor, as the ribbon's Editor command.
            if (b_editorbutton)
                richEditControl.DoubleClick += new EventHandler(richEditControl_DoubleClick);
            Controls.Add(richEditControl);
            if (b_ribbon)
            {
                ribbonControl = new RibbonControl();
                ribbonControl.Dock = DockStyle.Top;
                RibbonPage home = new RibbonPage("Home");
                home.Name = "homeRibbonPage1";
                commonGroup = new RibbonPageGroup("");
                commonGroup.Name = "commonRibbonPageGroup1";
                home.Groups.Add(commonGroup);
                ribbonControl.Pages.Add(home);
                if (b_editorbutton)
                    AddButton("Editor", "ShowEditor");
                Controls.Add(ribbonControl);
            }
            ReadOnly = b_readonly;
        }

        #region properties
        public RibbonControl RibbonControl
        {
            get { return ribbonControl; }
        }

        public bool ReadOnly
        {
            get { return richEditControl.ReadOnly; }
            set { richEditControl.ReadOnly = value; }
        }

        /// <summary>Table of the form's data set that the text belongs to.</summary>
        public string TableName { get; set; }
        /// <summary>Column of the text.</summary>
        public string DataFieldName { get; set; }
        /// <summary>Column that identifies the text (its format column is this name + "_FORMAT").</summary>
        public string IDFieldName { get; set; }
        /// <summary>Table that holds the id column; empty means the form's own table.</summary>
        public string IDTableName { get; set; }
        /// <summary>How the text is stored ("BLOB").</summary>
        public string FieldType { get; set; }
        /// <summary>File format of the text ("rtf", "text", or a file extension).</summary>
        public string FileFormat { get; set; }
        /// <summary>"Loaded", "ExternalFile" or "NoDataFound", as cForm sets it.</summary>
        public string RTFStatus { get; set; }
        /// <summary>Id(s) of the stored text record.</summary>
        public string[] TextID { get; set; }
        /// <summary>Set when the user changes the text; cleared by the form after saving.</summary>
        public bool RTFTextChanged { get; set; }

        public string RTFText
        {
            get { return richEditControl.RtfText; }
            set { SetLoading(() => richEditControl.RtfText = value); }
        }
        #endregion

        public event EventHandler jtshowrtfeditor;

        #region methods
        public void Clear()
        {
            SetLoading(() => richEditControl.Clear());
        }

        public void LoadFile(Stream stream, DevExpress.XtraRichEdit.DocumentFormat format)
        {
            if (stream.CanSeek) stream.Position = 0;
            SetLoading(() => richEditControl.LoadDocument(stream, format));
        }

        /// <summary>Writes the text as RTF to the stream.</summary>
        public void SaveFile(Stream stream)
        {
            richEditControl.SaveDocument(stream, DevExpress.XtraRichEdit.DocumentFormat.Rtf);
        }

        public void AppendPlainText(string text)
        {
            richEditControl.AppendText(text);
        }

        /// <summary>Offers the list of RCM texts of the job specification in the ribbon.</summary>
        public void AddRCMLOV()
        {
            if (commonGroup != null)
                AddButton("RCM", "RCMLOV");
        }
        #endregion

        private void AddButton(string caption, string s_event)
        {
            BarButtonItem item = new BarButtonItem();
            item.Caption = caption;
            item.ItemClick += (s, e) =>
            {
                if (jtshowrtfeditor != null)
                    jtshowrtfeditor(this, new FDVSQL.cJTEventArgs(s_event, TableName, DataFieldName));
            };
            ribbonControl.Items.Add(item);
            commonGroup.ItemLinks.Add(item);
        }

        private void SetLoading(Action load)
        {
            b_loading = true;
            try { load(); }
            finally { b_loading = false; }
        }

        /// <summary>
        /// For a text already shown in its own editor: a double-click no longer opens another one.
        /// </summary>
        public void RemoveDoubleClickEventHandlerFromRichEditControl()
        {
            richEditControl.DoubleClick -= new EventHandler(richEditControl_DoubleClick);
        }

        private void richEditControl_DoubleClick(object sender, EventArgs e)
        {
            if (jtshowrtfeditor != null)
                jtshowrtfeditor(this, new FDVSQL.cJTEventArgs("ShowEditor", TableName, DataFieldName));
        }

        private void richEditControl_ContentChanged(object sender, EventArgs e)
        {
            if (!b_loading)
                RTFTextChanged = true;
        }
    }
}
