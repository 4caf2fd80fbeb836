/*
 * Shows a dialog that lists form categories from t265kvittskjemaer as clickable links and hands
 * back the category of the link the user clicks. The constructor keeps the connection and builds a
 * panel that fills the form. It picks the skjematype filter ("WO" or "REP") from the event string,
 * tries to place the customer logo at the top and adds a heading. It then calls HentSkjemaNavn,
 * which adds one link per row below the heading. A click stores the link's category in s_skjcat
 * and sets DialogResult to OK, which closes a modal dialog; SkjemaChosen stays null if the form
 * closes without a click.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using JTDBConn;
using DevExpress.XtraBars;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using JTUserMessage;

namespace SeldaNex
{
    public class cJTGetSkjemaType : cJTRibbonFormWindow
    {

        private cJTPanelControl pan_names;

        /// <summary>
        /// Stays null until a link is clicked, so callers can test SkjemaChosen against null to
        /// tell a choice from a cancel.
        /// </summary>
        private string s_skjcat = null;
        /// <summary>
        /// Filter for the skjematype column; when empty, no where clause is added and every row is
        /// listed.
        /// </summary>
        private string s_skjtypes = "";

        private JTDBConn.cDBConn activeconn;

        public string SkjemaChosen
        {
            get { return s_skjcat; }
        }

        public string HentSkjemaNavn()
        {
            string s_ret = "OK";

            string s_message = "";

            try
            {

                DataSet dsS = new DataSet();


                string s_skjtypsok = "";
                // Example: with "REP" the query gets "where skjematype = 'REP'".
                if (s_skjtypes.Length > 0)
                {
                    s_skjtypsok = "where skjematype = '" + s_skjtypes + "'";
                }

                // The label column is picked by the language suffix, and "order by 2" sorts the
                // rows by that label text.
                s_ret = activeconn.GetDataSet(ref dsS, "t265kvittskjemaer", "select kategori, ledetekst_" + JTLib.cStartData.LangSuffix + " from t265kvittskjemaer " + s_skjtypsok + " order by 2");
                if (s_ret != "OK")
                {
                    throw new JTDBConn.cDBException(s_ret);
                }

                // Links start at y 150, below the logo (y 20, height 50) and the heading (y 90);
                // each next row is 30 px lower, so the third link sits at 210.
                int i_top = 150;

                cJTLinkLabel lnk_menuitem;
                foreach (DataRow dr_skjema in dsS.Tables["t265kvittskjemaer"].Rows)
                {
                    lnk_menuitem = new cJTLinkLabel();
                    lnk_menuitem.Text = dr_skjema["ledetekst_" + JTLib.cStartData.LangSuffix].ToString();
                    lnk_menuitem.Location = new Point(30, i_top);
                    lnk_menuitem.Width = 300;
                    lnk_menuitem.TabStop = false;
                    // The category travels in Tag and is read back by lnk_OpenLink when the link
                    // is clicked.
                    lnk_menuitem.Tag = dr_skjema["kategori"];
                    lnk_menuitem.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(lnk_OpenLink);
                    pan_names.Controls.Add(lnk_menuitem);

                    i_top = i_top + 30;
                }
            }
            catch (JTDBConn.cDBException db)
            {
                // On a failure, links added before it stay on the panel.
                JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
            }
            catch (Exception ex)
            {
                JTUserMessage.cUserMessage.ShowMessage(ex.Message);
            }

            // Errors are shown to the user inside the method, not reported through the return
            // value.
            return s_message;

        }

        private void lnk_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            s_skjcat = ((cJTLinkLabel)sender).Tag.ToString();
            e.Handled = true;
            // Setting DialogResult on a form shown with ShowDialog closes it.
            this.DialogResult = DialogResult.OK;
        }

        public cJTGetSkjemaType(JTDBConn.cDBConn conn, string s_event)
        {

            activeconn = conn;

            // Initialize form
            InitializeRibbonForm("LOVSTD");

            pan_names = new cJTPanelControl();
            pan_names.Dock = DockStyle.Fill;
            this.Controls.Add(pan_names);

            // Any event string that contains "WO" selects "WO"; every other string selects "REP".
            if (s_event.IndexOf("WO") > -1)
            {
                s_skjtypes = "WO";
            }
            else
            {
                s_skjtypes = "REP";
            }

            // 2016-05-19 Klientens logo
            string s_ret = "OK";
            try
            {
                System.IO.MemoryStream memstr = null;

                // Reads the logo from the jt_kunde row with pos '1' and a non-empty firmalogo
                // blob.
                s_ret = JTDBConn.cActiveConn.ActiveConn.ReadBlob("select firmalogo from jt_kunde where dbms_lob.getlength(firmalogo) > 0 and pos = '1'", ref memstr);
                if (s_ret != "OK")
                {
                    throw new JTDBConn.cDBException(s_ret);
                }

                if (memstr != null)
                {

                    Image drawimage = null;
                    DevExpress.XtraEditors.PictureEdit picturetn = new DevExpress.XtraEditors.PictureEdit();

                    System.Drawing.Bitmap bmp;
                    // Copying into a new Bitmap detaches the image from the stream, so the source
                    // can be disposed and the stream closed.
                    using (System.Drawing.Bitmap bmpsrc = new System.Drawing.Bitmap(memstr))
                    {
                        bmp = new System.Drawing.Bitmap(bmpsrc);
                    }
                    drawimage = bmp;
                    memstr.Close();
                    picturetn.Image = drawimage;
                    picturetn.Location = new System.Drawing.Point(10, 20);
                    picturetn.Height = 50;
                    // Keeps the aspect ratio at a height of 50: a 200x100 logo gets width 100.
                    picturetn.Width = (int)(50 * ((Convert.ToDouble(drawimage.Width)) / (Convert.ToDouble(drawimage.Height))));
                    picturetn.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;

                    pan_names.Controls.Add(picturetn);
                }


            }
            catch (Exception ex)
            {
            }

            cJTLabel lblmessage = new cJTLabel();
            lblmessage.Location = new Point(10, 90);
            lblmessage.Width = 330;
            lblmessage.Font = FDVLib.cJTFonts.JTBoldFont(14);
            lblmessage.Text = JTLib.cJTApplicationText.GetUserMessage("ChooseSkjema");
            pan_names.Controls.Add(lblmessage);

            // Must run after pan_names exists, because the links are added to it.
            HentSkjemaNavn();

            this.Size = new Size(380, 400);
            this.StartPosition = FormStartPosition.CenterParent;

            AddRibbon();
        }
    }
}
