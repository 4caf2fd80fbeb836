/*
 * Shows a modal chooser of kvittskjema categories and records the one the user clicks. The
 * constructor sets the skjematype filter to "WO" when the event string contains "WO" and to "REP"
 * otherwise. It then adds an optional logo read from jt_kunde and a heading label, and calls
 * HentSkjemaNavn to fill the panel with one link label per row of t265kvittskjemaer. Clicking a
 * link stores its kategori tag and sets DialogResult to OK, which closes the dialog. SkjemaChosen
 * stays null when no link was clicked, and callers read null as a cancelled choice.
 */
using SeldaNex;
namespace QuadaNix
{
    using CommonLibraries.DatabaseManager;
    using DevExpress.XtraEditors;
    using FDVLib;
    using FDVUserMessage;
    using System;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class cJTGetSkjemaType : cJTRibbonFormWindow
    {
        /// <summary>
        /// Connection given to the constructor, used only by HentSkjemaNavn; the logo is read
        /// through ActiveDatabase.DatabaseHandler instead.
        /// </summary>
        private CommonLibraries.DatabaseManager.DatabaseHandler activeconn;
        cJTPanelControl pan_names;
        /// <summary>
        /// Category of the clicked link; it stays null until lnk_OpenLink runs, which is how
        /// callers tell a cancelled choice.
        /// </summary>
        string s_skjcat;
        /// <summary>
        /// The constructor sets this to "WO" or "REP" before HentSkjemaNavn runs; when it is empty,
        /// no where clause is added.
        /// </summary>
        string s_skjtypes = "";
        public string SkjemaChosen
        {
            get { return s_skjcat; }
        }

        /// <summary>
        /// Queries kategori and the language-specific ledetekst column sorted by that text (order
        /// by 2), then stacks one link label per row 30 pixels apart starting at y=150, below the
        /// heading at y=90. With three rows the links land at y 150, 180 and 210. Errors are shown
        /// to the user rather than thrown, and the returned string is always empty.
        /// </summary>
        public string HentSkjemaNavn()
        {
            string s_msg = "OK";
            string s_errmsg = "";
            try
            {
                DataSet ds;
                ds = new DataSet();
                string s_where = "";
                if(s_skjtypes.Length > 0)
                {
                    s_where = "where skjematype = '" + s_skjtypes + "'";
                }
                // The column name is built from cStartData.LangSuffix, and the row lookup below
                // uses the same suffix, so both must agree.
                s_msg = activeconn.GetDataSet(ds, "t265kvittskjemaer", "select kategori, ledetekst_" + cStartData.LangSuffix + " from t265kvittskjemaer " + s_where + " order by 2");
                if (s_msg != "OK") { throw (new DatabaseException(s_msg)); }
                int i_posy = 150;
                foreach (DataRow dr in ds.Tables["t265kvittskjemaer"].Rows)
                {
                    cJTLinkLabel linklabel;
                    linklabel = new cJTLinkLabel();
                    linklabel.Text = dr["ledetekst_" + cStartData.LangSuffix].ToString();
                    linklabel.Location = new Point(30, i_posy);
                    linklabel.Width = 300;
                    linklabel.TabStop = false;
                    // The raw kategori value is kept in Tag and is turned into a string only when
                    // the link is clicked.
                    linklabel.Tag = dr["kategori"];
                    linklabel.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(lnk_OpenLink);
                    pan_names.Controls.Add(linklabel);

                    i_posy = i_posy + 30;
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            return s_errmsg;
        }

        private void lnk_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            s_skjcat = ((cJTLinkLabel)sender).Tag.ToString();
            // Handled stops the link from being followed as a target; setting DialogResult closes
            // the modal form.
            e.Handled = true;
            DialogResult = DialogResult.OK;

        }


        public cJTGetSkjemaType(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_event)
        {
            activeconn = conn;

            InitializeRibbonForm("LOVSTD");
            pan_names = new cJTPanelControl();
            pan_names.Dock = DockStyle.Fill;
            Controls.Add(pan_names);

            // Any event string containing "WO" anywhere, such as "NewWO", filters on "WO"; every
            // other event uses "REP".
            if (s_event.IndexOf("WO") > -1)
            {
                this.s_skjtypes = "WO";
            }
            else
            {
                this.s_skjtypes = "REP";
            }
            string s_msg = "OK";

            #region Firmalogo
            // Any failure while loading the logo is swallowed by the empty catch below, so the
            // chooser still opens without it.
            try
            {
                MemoryStream lobStream = null;
                // Only a row with pos '1' and a non-empty firmalogo is read; when no stream comes
                // back, the null check below skips the logo.
                s_msg = ActiveDatabase.DatabaseHandler.ReadBlob("select firmalogo from jt_kunde where dbms_lob.getlength(firmalogo) > 0 and pos = '1'", ref lobStream);
                if (s_msg != "OK") { throw (new DatabaseException(s_msg)); }
                if (lobStream != null)
                {
                    Image image = null;
                    PictureEdit logoimg;
                    logoimg = new PictureEdit();
#pragma warning disable CC0022 // Should dispose object
                    // The bitmap is built before the stream is closed. GDI+ images may need their
                    // stream kept open, so a copy that needs none is kept.
                    using (Bitmap imagesrc = new Bitmap(lobStream))
                    {
                        image = new Bitmap(imagesrc);
                    }
#pragma warning restore CC0022 // Should dispose object
                    lobStream.Close();
                    logoimg.Image = image;
                    logoimg.Location = new Point(10, 20);
                    logoimg.Height = 50;
                    // Keeps the aspect ratio at a fixed height of 50 pixels: a 200x100 logo
                    // becomes 100 pixels wide.
                    logoimg.Width = (int)((50.0) * ((double)image.Width / (double)image.Height));
                    logoimg.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
                    pan_names.Controls.Add(logoimg);
                }
            }
#pragma warning disable CC0004 // Catch block cannot be empty
            catch (Exception) { }
#pragma warning restore CC0004 // Catch block cannot be empty

            #endregion

            cJTLabel label;
            label = new cJTLabel();
            label.Location = new Point(10, 90);
            label.Width = 330;
            label.Font = cJTFonts.JTBoldFont(14f);
            label.Text = cJTApplicationText.GetUserMessage("ChooseSkjema");
            pan_names.Controls.Add(label);

            // The links are added after the heading, so they sit at y=150 and below.
            this.HentSkjemaNavn();
            this.Size = new System.Drawing.Size(380, 400);
            this.StartPosition = FormStartPosition.CenterParent;
            this.AddRibbon();
        }
    }
}
