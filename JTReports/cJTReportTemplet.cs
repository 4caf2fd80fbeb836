/*
 * Builds a general report frame on top of XtraReport. The main constructor first lays out the
 * fixed bands through JTInitializeComponent: a title header, and a bottom margin holding the date,
 * a page counter and an image. It then picks the paper size from a start parameter, tries to put a
 * logo read from the database in the top margin, appends any extra bands it was given, registers
 * four alternating row styles and, if requested, a diagonal watermark. After construction a caller
 * can set ReportTextHeader, print the user's filter choices with AddParameterForm and show the
 * result with JTShowPreview. Derived reports can build bound or fixed-text labels with NewLabel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraReports.UI;
using WELDEBEX;
using ElneRel;
using System.Collections;

namespace JTReports
{
    /// <summary>
    /// En generell rapport
    /// </summary>
    public class cJTReportTemplet : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>The width of the report's text area, which the labels of NewLabel keep within.</summary>
        private const int i_width = 650;

        /// <summary>
        /// A label of the report's text area at (i_left, i_top), at most i_labelwidth wide: field
        /// s_field of dt in format s_format, or the fixed text s_text when s_field is null.
        /// </summary>
        protected static XRLabel NewLabel(string s_text, System.Data.DataTable dt, string s_field, int i_left, int i_top, int i_labelwidth, DevExpress.XtraPrinting.TextAlignment align, string s_format)
        {
            // The width is clamped so the label ends at the 650 limit: i_left 600 with
            // i_labelwidth 100 gives Math.Min(100, 50) = 50.
            cJTXRLabel label = new cJTXRLabel();
            label.Location = new Point(i_left, i_top);
            label.Width = Math.Min(i_labelwidth, i_width - i_left);
            label.StylePriority.UseTextAlignment = false;
            label.TextAlignment = align;
            // When a field is given, Text is bound to that column of dt using s_format and s_text
            // is ignored; with a null field the label shows s_text as fixed text.
            if (s_field != null)
            {
                label.DataBindings.Add("Text", dt, s_field, s_format);
            }
            else
            {
                label.Text = s_text;
            }
            return label;
        }

        private string s_output;
        private string s_exportpath;
        private string s_exportformat;
        private string s_repname;
        private string s_header;
        /// <summary>
        /// Read by JTInitializeComponent to choose between wide (950) and narrow (600) title and
        /// line widths and the page-counter position, so it must be set before that call.
        /// </summary>
        private bool b_landscape;


        /// <summary>
        /// Created and added to the StyleSheet in the constructor. Even rows use a light gray of
        /// 250 and odd rows 240. The layout styles differ from the table styles only by a bottom
        /// padding of 2.
        /// </summary>
        private DevExpress.XtraReports.UI.XRControlStyle EvenReportTableRow;
        private DevExpress.XtraReports.UI.XRControlStyle OddReportTableRow;
        private DevExpress.XtraReports.UI.XRControlStyle OddReportLayoutRow;
        private DevExpress.XtraReports.UI.XRControlStyle EvenReportLayoutRow;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo2;
        private DevExpress.XtraReports.UI.XRLine xrLine3;
        private DevExpress.XtraReports.UI.XRLabel lbTitle;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo1;
        internal DevExpress.XtraReports.UI.XRPictureBox xrPictureBox4;
        /// <summary>
        /// Protected so derived reports can add their own controls to these bands.
        /// </summary>
        protected DevExpress.XtraReports.UI.DetailBand Detail;
        protected DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        protected DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        protected DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;

        /// <summary>
        /// Eksportmappen
        /// </summary>
        public string ExportPath
        {
            get { return s_exportpath; }
            set { s_exportpath = value; }
        }

        /// <summary>
        /// Eksportformat
        /// </summary>
        public string ExportFormat
        {
            get { return s_exportformat; }
            set { s_exportformat = value; }
        }

        /// <summary>
        /// Sett rapportnavnet som skal velges i "reportlist"
        /// </summary>
        public string ReportName
        {
            set
            {
                this.s_repname = value;
            }
        }

        /// <summary>
        /// Rapportoverskrift
        /// </summary>
        public string ReportTextHeader
        {
            get
            {
                return this.s_header;
            }
            set
            {
                this.s_header = value;
                // The title label is updated at once. This only works after construction, because
                // lbTitle is created in JTInitializeComponent.
                this.lbTitle.Text = this.s_header;
            }
        }

        /// <summary>
        /// Outputtype - PDF, EXCEL eller WORD direkte
        /// </summary>
        public string Output
        {
            get { return s_output; }
            set { s_output = value; }
        }

        /// <summary>
        /// Konstruktør
        /// </summary>
        public cJTReportTemplet()
            :this("")
        { }

        /// <summary>
        /// Konstruktør 2
        /// </summary>
        /// <param name="s_repname"></param>
        public cJTReportTemplet(string s_repname)
            : this(s_repname, null, null, null, false)
        { }

        /// <summary>
        /// Konstruktør (brukes bla når rapporten startes)
        /// </summary>
        /// <param name="det"></param>
        /// <param name="a_detailreportbands"></param>
        public cJTReportTemplet(string s_repname,DevExpress.XtraReports.UI.DetailBand det, System.Collections.ArrayList a_detailreportbands, string s_watermark, bool b_ls)
        {
            // Assigned before JTInitializeComponent runs, because that method sizes the header and
            // footer controls from it.
            b_landscape = b_ls;
            this.JTInitializeComponent(det);

            // Only the exact value "A4" selects A4. Any other value, including a missing one,
            // gives Letter.
            string ss_pap = JTLib.cStartData.GetJTParameter("DefaultPaperKind");
            if (ss_pap == "A4")
            {
                this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            }
            else
            {
                this.PaperKind = System.Drawing.Printing.PaperKind.Letter;
            }

            //Legger ved evt firmalogo
            //***********************************************************
            string s_svar = "OK";
            // The logo is optional: any failure here, including a non-OK answer turned into an
            // exception, is caught and the report is built without it.
            try
            {
                System.IO.MemoryStream stream = null;
                // ReadBlob fills stream by reference and returns "OK" on success. Stream can stay
                // null, for example when no row matches, and then no logo is added.
                s_svar = JTDBConn.cActiveConn.ActiveConn.ReadBlob("select firmalogo from jt_kunde " +
                                       "where dbms_lob.getlength(firmalogo) > 0 and pos = '1'", ref stream);

                if (s_svar != "OK")
                {
                    throw new JTDBConn.cDBException(s_svar);
                }

                if (stream != null)
                {
                    Image img=null;
                    XRPictureBox pic = new XRPictureBox();
                    Bitmap bitmap;
                    using (Bitmap tmp = new Bitmap(stream))
                    {
                        bitmap = new Bitmap(tmp);
                    }
                    img=bitmap;
                    stream.Close();
                    pic.Image = img;
                    pic.Location = new Point(10, 20);
                    pic.Height = 50;
                    // Keeps the aspect ratio at a fixed height of 50. A 200×100 image gives 50 ×
                    // 2.0 = 100 wide.
                    pic.Width = (int)(50 * ((double)img.Width / (double)img.Height));
                    pic.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                    this.TopMargin.Controls.Add(pic);
                }

            }
            catch (Exception)
            {
            }
            //***********************************************************


            if (a_detailreportbands != null)
            {
                Bands.Add(det);
                // Only entries with a non-null detailreport are added. bandtype "Detail",
                // "PageHeader" or "Footer" picks the cast, other values are skipped, and an object
                // of the wrong band type makes its cast throw.
                for (int i = 0; i < a_detailreportbands.Count; i++)
                {
                    DetailReportInfo ri = (DetailReportInfo)a_detailreportbands[i];
                    if (ri.detailreport != null)
                    {
                        if (ri.bandtype == "Detail")
                        {
                            Bands.Add((DevExpress.XtraReports.UI.DetailReportBand)ri.detailreport);
                        }
                        else if (ri.bandtype == "PageHeader")
                        {
                            Bands.Add((DevExpress.XtraReports.UI.PageHeaderBand)ri.detailreport);
                        }
                        else if (ri.bandtype == "Footer")
                        {
                            Bands.Add((DevExpress.XtraReports.UI.ReportFooterBand)ri.detailreport);
                        }
                    }
                }
            }

            this.EvenReportTableRow = new DevExpress.XtraReports.UI.XRControlStyle();
            this.OddReportTableRow = new DevExpress.XtraReports.UI.XRControlStyle();
            this.OddReportLayoutRow = new DevExpress.XtraReports.UI.XRControlStyle();
            this.EvenReportLayoutRow = new DevExpress.XtraReports.UI.XRControlStyle();
            // 
            // EvenReportTableRow
            // 
            this.EvenReportTableRow.BackColor = Color.FromArgb(250, 250, 250);
            this.EvenReportTableRow.Font = new Font("Tahoma", 8.25F);
            this.EvenReportTableRow.Name = "EvenReportTableRow";
            this.EvenReportTableRow.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 100F);
            this.EvenReportTableRow.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // OddReportTableRow
            // 
            this.OddReportTableRow.BackColor = Color.FromArgb(240, 240, 240);
            this.OddReportTableRow.Font = new Font("Tahoma", 8.25F);
            this.OddReportTableRow.Name = "OddReportTableRow";
            this.OddReportTableRow.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 100F);
            this.OddReportTableRow.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // OddReportLayoutRow
            // 
            this.OddReportLayoutRow.BackColor = Color.FromArgb(240, 240, 240);
            this.OddReportLayoutRow.Font = new Font("Tahoma", 8.25F);
            this.OddReportLayoutRow.Name = "OddReportLayoutRow";
            this.OddReportLayoutRow.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 2, 100F);
            this.OddReportLayoutRow.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // EvenReportLayoutRow
            // 
            this.EvenReportLayoutRow.BackColor = Color.FromArgb(250, 250, 250);
            this.EvenReportLayoutRow.Font = new Font("Tahoma", 8.25F);
            this.EvenReportLayoutRow.Name = "EvenReportLayoutRow";
            this.EvenReportLayoutRow.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 2, 100F);
            this.EvenReportLayoutRow.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // detailReport
            // 
            this.StyleSheet.AddRange(new DevExpress.XtraReports.UI.XRControlStyle[] {
            this.EvenReportTableRow,
            this.OddReportTableRow,
            this.OddReportLayoutRow,
            this.EvenReportLayoutRow});
            // Replaces the "Headline" placeholder with the name passed to the constructor;
            // ReportTextHeader can overwrite it later.
            this.lbTitle.Text = s_repname;

            // Only a null watermark is skipped; an empty string still applies the red, 40-point,
            // semi-transparent diagonal settings.
            if (s_watermark != null)
            {
                this.Watermark.Text = s_watermark;
                this.Watermark.TextDirection = DevExpress.XtraPrinting.Drawing.DirectionMode.ForwardDiagonal;
                this.Watermark.ShowBehind = true;
                this.Watermark.TextTransparency = 150;
                this.Watermark.Font = new Font(this.Watermark.Font.FontFamily, 40f);
                this.Watermark.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// Vis rapport i dev.ex.
        /// </summary>
        public void JTShowPreview()
        {
            // Called in its static form to open the DevExpress preview window for this report.
            DevExpress.XtraReports.UI.XtraReportExtensions.ShowPreview(this);
        }


        /// <summary>
        /// Legger inn valgene brukeren har satt for en rapport
        /// </summary>
        /// <param name="al_where"></param>
        /// <param name="al_sort"></param>
        public void AddParameterForm(DevExpress.XtraReports.UI.DetailBand det, System.Collections.ArrayList al_where, System.Collections.ArrayList al_sort)
        {
            // Passes null category and variant, so the estimated-hours checkbox row is never added
            // through this overload.
            this.AddParameterForm(det, al_where, al_sort, null,null);
        }

        /// <summary>
        /// Legger inn valgene brukeren har satt for en rapport
        /// </summary>
        /// <param name="al_where"></param>
        /// <param name="al_sort"></param>
        public void AddParameterForm(DevExpress.XtraReports.UI.DetailBand det, System.Collections.ArrayList al_where, System.Collections.ArrayList al_sort, string s_cat, string s_var)
        {
            // With no detail band the rows go into the ReportHeader starting at y = 70, below the
            // title (y 30) and the line (y 55). The header height is not changed; only a given
            // detail band is resized.
            DevExpress.XtraReports.UI.Band act = det;
            int y = 10;
            if (act == null)
            {
                act = this.ReportHeader;
                y = 70;
            }

            cJTXRLabel lb;
            // Only this exact pair adds a caption and a checkbox row. It moves y down 30 so the
            // filter rows start below it.
            if (s_cat == "J" && s_var == "REPORT")
            {
                lb = new cJTXRLabel();
                lb.CanGrow = true;
                lb.Location = new Point(10, y);
                lb.Width = 100;
                lb.Text = JTLib.cJTApplicationText.GetUserMessage("SHOWESTHOURS");
                act.Controls.Add(lb);

                XRCheckBox cb = new XRCheckBox();
                cb.CanGrow = true;
                cb.Location = new Point(120, y);
                cb.Width = 170;
                act.Controls.Add(cb);

                y += 30;
                if (det != null)
                {
                    det.Height = y + 30;
                }
            }

            // al_where must not be null, since Count is read directly. Each entry is cast to
            // PanQuery, so any other type throws.
            if (al_where.Count > 0)
            {
                bool b_left = true;
                for (int i = 0; i < al_where.Count; i++)
                {
                    // Filters alternate between a left column at x = 10 and a right column at x =
                    // 310. Each has a 100-wide caption and a 170-wide value at x + 110.
                    int x = 10;
                    if (!b_left)
                    {
                        x = 310;
                    }
                    cObject.PanQuery pq = (cObject.PanQuery)al_where[i];
                    lb = new cJTXRLabel();
                    lb.CanGrow = true;
                    lb.Location = new Point(x, y);
                    lb.Width = 100;
                    lb.Text = pq.fieldtext + ":";
                    act.Controls.Add(lb);

                    cJTXRLabel lb2 = new cJTXRLabel();
                    lb2.CanGrow = true;
                    lb2.Location = new Point(x + 110, y);
                    lb2.Width = 170;
                    lb2.Text = cReportParams.GetDisplayValue(pq);
                    act.Controls.Add(lb2);

                    // y grows only after a right-column entry. With det given and three filters,
                    // entries 0 and 1 share y = 10, y becomes 40, entry 2 sits at 40, and
                    // det.Height becomes 70. The extra 30 covers a lone last left entry.
                    if (!b_left)
                    {
                        y += 30;
                    }
                    b_left = !b_left;
                }
                if (det != null)
                {
                    det.Height = y + 30;
                }
            }
        }


        /// <summary>
        /// Creates the fixed controls: the header title and light-blue line, and the bottom-margin
        /// date, page counter and image. Their widths and positions come from b_landscape. A
        /// caller-supplied detail band is used as is; otherwise a plain Tahoma one is made. All
        /// bands are added between BeginInit and EndInit, with margins of 100 on three sides and 92
        /// at the bottom to match the BottomMargin height.
        /// </summary>
        private void JTInitializeComponent(DevExpress.XtraReports.UI.DetailBand det)
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cJTReportTemplet));
            this.ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            this.xrPageInfo2 = new DevExpress.XtraReports.UI.XRPageInfo();
            this.xrLine3 = new DevExpress.XtraReports.UI.XRLine();
            this.lbTitle = new DevExpress.XtraReports.UI.XRLabel();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.xrPageInfo1 = new DevExpress.XtraReports.UI.XRPageInfo();
            this.xrPictureBox4 = new DevExpress.XtraReports.UI.XRPictureBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            if (det != null)
            {
                this.Detail = det;
            }
            else
            {
                // 
                // Detail
                // 
                this.Detail = new DevExpress.XtraReports.UI.DetailBand();
                this.Detail.Font = new Font("Tahoma", 8.25F);
                this.Detail.Name = "Detail";
                this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
                this.Detail.StylePriority.UseFont = false;
                this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            }
            // 
            // ReportHeader
            // 
            this.ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine3,
            this.lbTitle});
            this.ReportHeader.Height = 50;
            this.ReportHeader.Name = "ReportHeader";
            // 
            // xrPageInfo2
            // 
            this.xrPageInfo2.Font = new Font("Tahoma", 8.25F);
            this.xrPageInfo2.Format = "{0:d}";
            this.xrPageInfo2.Location = new Point(10, 8);
            this.xrPageInfo2.Name = "xrPageInfo2";
            this.xrPageInfo2.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrPageInfo2.PageInfo = DevExpress.XtraPrinting.PageInfo.DateTime;
            this.xrPageInfo2.Size = new Size(96, 16);
            this.xrPageInfo2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            // 
            // xrLine3
            // 
            this.xrLine3.ForeColor = Color.LightBlue;
            this.xrLine3.LineWidth = 6;
            this.xrLine3.Location = new Point(5, 55);
            this.xrLine3.Name = "xrLine3";
            this.xrLine3.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            if(b_landscape)
            {
                this.xrLine3.Size = new System.Drawing.Size(950,9);
            }
            else
            {
                this.xrLine3.Size = new System.Drawing.Size(600,9);
            }
            // 
            // lbTitle
            // 
            this.lbTitle.Font = new Font("Tahoma", 20F);
            this.lbTitle.Location = new Point(10, 30);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 100F);
            if (b_landscape)
            {
                this.lbTitle.Size = new System.Drawing.Size(950,23);
            }
            else
            {
                this.lbTitle.Size = new System.Drawing.Size(600,23);
            }
            this.lbTitle.Text = "Headline";
            this.lbTitle.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;

            // 
            // BottomMargin
            // 
            this.BottomMargin.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPageInfo2,
            this.xrPageInfo1,
            this.xrPictureBox4});
            this.BottomMargin.Height = 92;
            this.BottomMargin.Name = "BottomMargin";
            // 
            // TopMargin
            // 
            this.TopMargin.Height = 50;
            this.TopMargin.Name = "TopMargin";
            // 
            // xrPageInfo1
            // 
            this.xrPageInfo1.Font = new Font("Tahoma", 8.25F);
            this.xrPageInfo1.Format = JTLib.cJTApplicationText.GetUserMessage("REPPAGE") + ": {0 } / {1}";
            if(this.b_landscape)
            {
                this.xrPageInfo1.Location = new Point(833, 8);
            }
            else
            {
                this.xrPageInfo1.Location = new Point(533, 8);
            }
            
            this.xrPageInfo1.Name = "xrPageInfo1";
            this.xrPageInfo1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrPageInfo1.Size = new System.Drawing.Size(96, 17);
            this.xrPageInfo1.StylePriority.UseFont = false;
            this.xrPageInfo1.StylePriority.UseTextAlignment = false;
            this.xrPageInfo1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            // 
            // xrPictureBox4
            // 
            this.xrPictureBox4.Image = LanviZo.cLanviZo.GetJTImage("gardetoJTSmall");
            this.xrPictureBox4.Location = new Point(275, 25);
            this.xrPictureBox4.Name = "xrPictureBox4";
            this.xrPictureBox4.NavigateUrl = "http://www.reportvendor.example";
            this.xrPictureBox4.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.xrPictureBox4.Size = new System.Drawing.Size(119, 42);
            this.xrPictureBox4.Sizing = DevExpress.XtraPrinting.ImageSizeMode.AutoSize;

            if(b_landscape)
            {
                base.Landscape = true;
            }
            
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.ReportHeader,
            this.BottomMargin});
            this.Margins = new System.Drawing.Printing.Margins(100, 100, 100, 92);
            this.Version = "9.1";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }



        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // This is the usual dispose pattern. The components container is disposed only on an
            // explicit Dispose, and the base report is always disposed as well.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.topMarginBand1 = new DevExpress.XtraReports.UI.TopMarginBand();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.bottomMarginBand1 = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // TopMargin
            // 
            this.topMarginBand1.HeightF = 100F;
            this.topMarginBand1.Name = "topMarginBand1";
            // 
            // Detail
            // 
            this.Detail.HeightF = 100F;
            this.Detail.Name = "detailBand1";
            // 
            // BottomMargin
            // 
            this.bottomMarginBand1.HeightF = 100F;
            this.bottomMarginBand1.Name = "bottomMarginBand1";
            // 
            // cJTReportTemplet
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.topMarginBand1,
            this.Detail,
            this.bottomMarginBand1});
            this.Version = "9.3";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        #endregion

    }
}
