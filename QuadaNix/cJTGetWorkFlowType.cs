/*
 * Shows a dialog that lists the workflow types of one category as clickable links and reports
 * which one the user picked. The constructor builds the panel, tries to show a logo read as a blob
 * from jt_kunde, and adds a heading. It then calls HentSkjemaNavn to add one link per type row.
 * Clicking a link stores that row's kode, which SkjemaChosen returns, and sets DialogResult to OK.
 */
using System;
using System.Windows;
using System.Resources;
using System.Linq;
using System.Web;
using System.Xml.Serialization;
using System.Data;
using System.Drawing;
using System.IO;
using System.Drawing.Printing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid.Views;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;

using FDVLib;
using DevExpress.XtraNavBar;
using DevExpress.Utils.Menu;

using DevExpress.XtraBars;
using System.Drawing.Imaging;
using DevExpress.XtraSpellChecker;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
    public class cJTGetWorkFlowType : cJTRibbonFormWindow
    {
        private CommonLibraries.DatabaseManager.DatabaseHandler activeconn;
   
     
        private string s_skjtypes = "";

        cJTPanelControl pan_names;

        private string s_skjcat;
        /// <summary>
        /// Null until a link is clicked, so callers should read it only after the dialog ends with
        /// OK.
        /// </summary>
        public string SkjemaChosen
        {
            get
            {
                return s_skjcat;
            }
        }

        /// <summary>
        /// The description column name is built from cStartData.LangSuffix, and 'order by 2' sorts
        /// the links by that description. Links start at y 150 and each one sits 30 pixels below
        /// the last, so with five types the last link is at y 270. Database errors and other
        /// exceptions are shown to the user, and links added before the failure stay.
        /// </summary>
        public string HentSkjemaNavn(string s_cat)
        {
            string s_result="OK";
            string s_where="";
              
            try
            {

                DataSet ds_skjema = new System.Data.DataSet();
                s_result = activeconn.GetDataSet(ds_skjema, "t273workflow_types", "select kode, beskrivelse_" + cStartData.LangSuffix + " from t273workflow_types where kategori = '" + (s_cat ?? "").Replace("'", "''") + "' order by 2");
                if (s_result != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_result);
                }

                int ty = 150;
                foreach (DataRow dr in ds_skjema.Tables["t273workflow_types"].Rows)
                {
                    cJTLinkLabel lnk_skjema = new cJTLinkLabel();
                    lnk_skjema.Text = dr["beskrivelse_" + cStartData.LangSuffix].ToString();
                    lnk_skjema.Location = new System.Drawing.Point(30, ty);
                    lnk_skjema.Width = 300;
                    lnk_skjema.TabStop = false;
                    // The row's kode is stored on Tag so lnk_OpenLink can read it back without a
                    // lookup.
                    lnk_skjema.Tag = dr["kode"];
                    lnk_skjema.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(lnk_OpenLink);
                    pan_names.Controls.Add(lnk_skjema);
                    ty += 30;

                }
                

            }
            catch (CommonLibraries.DatabaseManager.DatabaseException dex)
            {
                cUserMessage.ShowMessage(dex.DatabaseMessage);
            }
            catch (System.Exception db_err)
            {
                cUserMessage.ShowMessage(db_err.Message);
            }
            return s_where;
        }

        private void lnk_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            s_skjcat = ((cJTLinkLabel)sender).Tag.ToString();
            // Marking the event handled keeps the link from being opened as an address, and
            // setting DialogResult on a modally shown form closes it.
            e.Handled = true;
            this.DialogResult = DialogResult.OK;
        }

        public cJTGetWorkFlowType(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_cat):base()
        {
            this.activeconn = conn;

            InitializeRibbonForm("LOVSTD");

            pan_names = new cJTPanelControl();
            pan_names.Dock = DockStyle.Fill;
            this.Controls.Add(pan_names);
            
            string s_result = "OK";

            try
            {
                System.IO.MemoryStream t_logo = null;

                // Reads the firmalogo blob of the jt_kunde row with pos '1', skipping empty blobs
                // through dbms_lob.getlength.
                s_result = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.ReadBlob("select firmalogo from jt_kunde where dbms_lob.getlength(firmalogo) > 0 and pos = '1'", ref t_logo);
                if (s_result != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_result);
                }

                if (t_logo != null)
                {

                    Image pic_image = null;
                    DevExpress.XtraEditors.PictureEdit pic_greitlogo = new DevExpress.XtraEditors.PictureEdit();

                    using (System.Drawing.Bitmap bmp_stream = new System.Drawing.Bitmap(t_logo))
                    {
                        // The bitmap is copied so the image no longer depends on the stream, which
                        // is closed right after.
                        pic_image = new System.Drawing.Bitmap(bmp_stream);
                    }
                    t_logo.Close();

                    pic_greitlogo.Image = pic_image;
                    pic_greitlogo.Location = new System.Drawing.Point(10, 20);
                    pic_greitlogo.Height = 50;
                    // Height is fixed at 50 and the width keeps the aspect ratio, so a 200 by 100
                    // logo is shown at 100 by 50.
                    pic_greitlogo.Width = (int)(50 * ((double)pic_image.Width / (double)pic_image.Height));
                    pic_greitlogo.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;

                    pan_names.Controls.Add(pic_greitlogo);

                }
            }
            catch (Exception)
            {
              
            }

            // Any failure while reading or decoding the logo is ignored above, so the heading and
            // links are built with or without it.
            cJTLabel lbl_greitvelgmal;

            lbl_greitvelgmal = new cJTLabel();
            lbl_greitvelgmal.Location = new System.Drawing.Point(10, 90);
            lbl_greitvelgmal.Width = 330;
            lbl_greitvelgmal.Font = cJTFonts.JTBoldFont(12);
            lbl_greitvelgmal.Text = cJTApplicationText.GetUserMessage("ChooseWorkflow");
            pan_names.Controls.Add(lbl_greitvelgmal);

            this.HentSkjemaNavn(s_cat);

            this.Size = new System.Drawing.Size(380, 400);
            this.StartPosition = FormStartPosition.CenterParent;

            this.AddRibbon();

        }

    }
}
