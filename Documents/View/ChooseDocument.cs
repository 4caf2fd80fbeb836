/*
 * Loads all documents when the form loads, shows each as a checkable large icon with its
 * thumbnail, and on OK gathers the checked ones into ChosenDocuments. The form keeps the loaded
 * list and disposes every document in it when the form itself is disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Documents.Database;
using Documents.Model;

namespace Documents.View
{
    /// <summary>
    /// Dialog that lists the documents of the database (DocumentHandler.GetDocuments) with their
    /// thumbnails, and lets the user check the ones to choose. OK hands the checked documents on in
    /// ChosenDocuments; Cancel leaves it empty.
    /// </summary>
    public class ChooseDocument : Form
    {
        private ListView listDocuments;
        private ImageList imageThumbnails;
        private Button buttonOK;
        private Button buttonCancel;
        private List<Document> documents;

        public ChooseDocument()
        {
            InitializeComponent();
            // Starts as an empty list, so the property is never null.
            ChosenDocuments = new List<Document>();
        }

        /// <summary>
        /// The documents checked when the user pressed OK.
        /// </summary>
        public List<Document> ChosenDocuments { get; private set; }

        private void InitializeComponent()
        {
            this.listDocuments = new ListView();
            this.imageThumbnails = new ImageList();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // imageThumbnails
            // 
            this.imageThumbnails.ColorDepth = ColorDepth.Depth32Bit;
            this.imageThumbnails.ImageSize = new Size(64, 64);
            // 
            // listDocuments
            // 
            this.listDocuments.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listDocuments.CheckBoxes = true;
            this.listDocuments.LargeImageList = this.imageThumbnails;
            this.listDocuments.Location = new Point(12, 12);
            this.listDocuments.Name = "listDocuments";
            this.listDocuments.Size = new Size(560, 380);
            this.listDocuments.View = System.Windows.Forms.View.LargeIcon;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(416, 402);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(497, 402);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.Text = "Avbryt";
            // 
            // ChooseDocument
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(584, 437);
            this.Controls.Add(this.listDocuments);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Name = "ChooseDocument";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Velg dokument";
            this.Load += new EventHandler(this.ChooseDocument_Load);
            this.ResumeLayout(false);
        }

        private void ChooseDocument_Load(object sender, EventArgs e)
        {
            documents = DocumentHandler.GetDocuments();
            foreach (Document document in documents)
            {
                ListViewItem item = new ListViewItem(document.Name);
                Image thumbnail = document.Thumbnail;
                if (thumbnail != null)
                {
                    imageThumbnails.Images.Add(thumbnail);
                    // Images are appended, so Count - 1 is the new image's index; a document
                    // without a thumbnail gets no index and no icon. With thumbnails on only the
                    // first and third document, they get indices 0 and 1.
                    item.ImageIndex = imageThumbnails.Images.Count - 1;
                }
                item.Tag = document;
                listDocuments.Items.Add(item);
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Click runs before ShowDialog returns, so the list is filled by the time the caller
            // reads it.
            ChosenDocuments = new List<Document>();
            foreach (ListViewItem item in listDocuments.CheckedItems)
            {
                ChosenDocuments.Add((Document)item.Tag);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // documents stays null if the form is disposed without having loaded.
            if (disposing && documents != null)
            {
                // Every document's cached thumbnail is freed; a chosen document loads its own
                // again when it is read.
                foreach (Document document in documents)
                {
                    document.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
