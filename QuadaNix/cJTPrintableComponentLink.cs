/*
 * A landscape print link whose page areas are drawn through area events. The report header shows
 * the title given to the constructor. The marginal header draws a logo read from the database. The
 * marginal footer shows the page number, the print date and a fixed image. Paper is A4 when the
 * DefaultPaperKind parameter says so, else Letter.
 */
using DevExpress.XtraPrinting;
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using FDVLib;
using WelriLix;
using CommonLibraries.DatabaseManager;

namespace QuadaNix
{
    public class cJTPrintableComponentLink : PrintableComponentLink
    {
        private string s_header;
 /*ÐÐÐ  constructors  ÐÐÐÐÐÐÐÐÐ*/
        public cJTPrintableComponentLink(PrintingSystem ps, string s_h) : base(ps)
        {
            s_header = s_h;
            Landscape = true;
            CreateMarginalFooterArea += new CreateAreaEventHandler(cJTPrintableComponentLink_CreateMarginalFooterArea);
            CreateMarginalHeaderArea += new CreateAreaEventHandler(cJTPrintableComponentLink_CreateMarginalHeaderArea);
            CreateReportHeaderArea += new CreateAreaEventHandler(cJTPrintableComponentLink_CreateReportHeaderArea);
            // Any value other than exactly "A4", including an empty one, gives Letter.
            if (cStartData.GetJTParameter("DefaultPaperKind") == "A4")
                PaperKind = PaperKind.A4;
            else
                PaperKind = PaperKind.Letter;
        }

    /*ÐÐÐÐÐÐ   event handlers  ÐÐÐÐÐÐÐÐÐÐÐÐ*/
        private void cJTPrintableComponentLink_CreateReportHeaderArea(object sender, CreateAreaEventArgs e)
        {
            try {
                string s = s_header;
                // The title is centred in a 400 wide, 20 high box at the top left of the header.
                int w = 400;
                e.Graph.StringFormat = new BrickStringFormat(StringAlignment.Center);
                e.Graph.Font = new Font("Tahoma", 10, FontStyle.Bold);
                RectangleF r = new RectangleF(0, 0, w, 20);
                e.Graph.DrawString(s, Color.Black, r, BorderSide.None);
            }
            catch (DatabaseException dbe) {
                // A database error is shown to the user, and the header is left without a title.
                FDVUserMessage.cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception ex) {
                FDVUserMessage.cUserMessage.ShowMessage(ex.Message);
            }
        }

        private void cJTPrintableComponentLink_CreateMarginalHeaderArea(object sender, CreateAreaEventArgs e) {
            string result = "OK";
            try {
                MemoryStream ms = null;
                // ReadBlob fills ms from a customer row with a non-empty logo and pos '1'. ms
                // stays null when there is none, and then nothing is drawn.
                result = ActiveDatabase.DatabaseHandler.ReadBlob("select firmalogo from jt_kunde where dbms_lob.getlength(firmalogo) > 0 and pos = '1'", ref ms);
                if (result != "OK") throw new DatabaseException(result);
                if (ms != null) {
                    Image pic = null;
                    pic = new Bitmap(ms);
                    ms.Close();
                    int h = 50;
                    // The height is fixed at 50 and the width keeps the aspect ratio, so a 200 by
                    // 100 logo is drawn 100 wide.
                    int w = Convert.ToInt32(50.0 * ((double)pic.Width / (double)pic.Height));
                    e.Graph.DrawImage(pic, new RectangleF(10, 20, w, h), BorderSide.None, Color.White);
                }
            }
            catch (Exception) { }
        }

        private void cJTPrintableComponentLink_CreateMarginalFooterArea(object sender, CreateAreaEventArgs e) {
            // The localized label is followed by the current page and total page count from
            // NumberOfTotal.
            string s_page_of_pages = cJTApplicationText.GetUserMessage("REPPAGE") + ": {0 } / {1}";
            e.Graph.Font = new Font("Tahoma", 8.25f);
            e.Graph.BackColor = Color.Transparent;
            // Zero width is given because AutoWidth sizes each brick to its text.
            RectangleF r = new RectangleF(0, 0, 0, e.Graph.Font.Height);
            PageInfoBrick infobrick = e.Graph.DrawPageInfo(PageInfo.NumberOfTotal, s_page_of_pages, Color.Black, r, BorderSide.None);
            // Page numbers are right-aligned, and the date below is centred.
            infobrick.Alignment = BrickAlignment.Far;
            infobrick.AutoWidth = true;

            PageInfoBrick date = e.Graph.DrawPageInfo(PageInfo.DateTime, "", Color.Black, r, BorderSide.None);
            date.Alignment = BrickAlignment.Center;
            date.AutoWidth = true;

            // A fixed image is drawn at a fixed spot in the footer, 147 by 42.
            e.Graph.DrawImage(cFDVImageRes.GetJTImage("ISY_Eiendom_rgb_40pxH"),
                new RectangleF(275, 25, 147, 42), BorderSide.None, Color.White);
        }
    }
}
