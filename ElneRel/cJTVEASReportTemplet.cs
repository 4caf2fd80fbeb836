/*
 * Builds a DevExpress report template in the same way as the SK variant. The difference is that
 * its designer method creates lbTitle, ReportHeader, xrLine3 and TopMargin, and puts the header
 * and the top margin into Bands, so the logo step has a header to fill. The constructor reads an
 * optional logo from the database, appends det and the detail reports with their formatting rules,
 * registers four row styles and sets the title from the name argument. Errors in the logo step are
 * swallowed, but a failure in the band step stops construction. The export, output and header
 * properties only store strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data.OleDb;

using System.Collections;

using System.IO;

using CommonLibraries.DatabaseManager;
using FDVSQL;

using DevExpress.XtraReports.UI;



namespace ElneRel
{
    /// <summary>
    /// Summary description for ReportTemplet.
    /// </summary>
    public class cJTVEASReportTemplet : DevExpress.XtraReports.UI.XtraReport
    {
        private String s_output;
        private String s_exportpath;
        private String s_exportformat;
        /// <summary>
        /// Only the ReportName setter writes this field; the title label takes its text from the
        /// constructor parameter with the same name instead.
        /// </summary>
        private String s_repname;
        private String s_header;

        /// <summary>
        /// Created in the constructor rather than in InitializeComponent, and added to StyleSheet
        /// under these same names.
        /// </summary>
        private XRControlStyle EvenReportTableRow;
        private XRControlStyle OddReportTableRow;
        private XRControlStyle OddReportLayoutRow;
        private XRControlStyle EvenReportLayoutRow;
        private IContainer components = null;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo2;
        protected DevExpress.XtraReports.UI.XRLine xrLine3;
        /// <summary>
        /// Created by InitializeComponent and added to ReportHeader, so the title assignment at the
        /// end of the constructor has a label to write to.
        /// </summary>
        protected DevExpress.XtraReports.UI.XRLabel lbTitle;
        protected DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        protected DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo1;
        internal DevExpress.XtraReports.UI.XRPictureBox xrPictureBox4;
        protected DevExpress.XtraReports.UI.DetailBand Detail;
        protected DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        protected DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        protected DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.DetailBand detailBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand2;
        private DevExpress.XtraReports.UI.DetailBand detailBand2;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand2;
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand3;
        private DevExpress.XtraReports.UI.DetailBand detailBand3;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand3;
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand4;
        private DevExpress.XtraReports.UI.DetailBand detailBand4;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand4;
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand5;
        private DevExpress.XtraReports.UI.DetailBand detailBand5;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand5;

        /// <summary>
        /// Definerer eksport adresse
        /// </summary>
        public string ExportPath
        {
            get
            {
                return s_exportpath;
            }
            set
            {
                s_exportpath = value;
            }
        }

        /// <summary>
        /// Definerer eksport format
        /// </summary>
        public string ExportFormat
        {
            get
            {
                return s_exportformat;
            }
            set
            {
                s_exportformat = value;
            }
        }

        /// <summary>
        /// Definerer rappor navn
        /// </summary>
        public string ReportName
        {
            // Write-only; a value set after construction does not reach lbTitle.
            set
            {
                s_repname = value;
            }
        }

        public string ReportTextHeader
        {
            get
            {
                return s_header;
            }
            set
            {
                s_header = value;
            }
        }

        /// <summary>
        /// Definerer utskrifts types fra en ReportDesc type
        /// </summary>
        public string Output
        {
            get
            {
                return s_output;
            }
            set
            {
                s_output = value;
            }
        }

        /// <summary>
        /// Konstruktør
        /// </summary>
        public cJTVEASReportTemplet()
            : this("")
        {
        }

        /// <summary>
        /// Konstruktør med rapport navn som parameter
        /// </summary>
        public cJTVEASReportTemplet(String s_repname)
            : this(s_repname, null, null)
        {
            
        }

        /// <summary>
        /// Konstruktør med rapport navn som parameter
        /// </summary>
        public cJTVEASReportTemplet(String s_repname, DetailBand det, System.Collections.ArrayList a_detailreportbands)
        {
            // Must come first, because it creates lbTitle, ReportHeader, TopMargin and xrLine3,
            // which the logo block and the last line of the constructor use directly.
            InitializeComponent(det);
            String s_ret = "OK";
            try
            {
                MemoryStream memoryStream = null;
                // A status other than "OK" is turned into an exception, which the empty catch
                // below absorbs, so a failed read means only that no logo is shown.
                s_ret = ActiveDatabase.DatabaseHandler.ReadBlob("select firmalogo from jt_kunde where dbms_lob.getlength(firmalogo) > 0 and pos = '1'", ref memoryStream);
                if (s_ret != "OK")
                {
                    throw new DatabaseException(s_ret);
                }
                // A null stream leaves the designed layout untouched.
                if (memoryStream != null)
                {
                    System.Drawing.Image im = null;
                    DevExpress.XtraReports.UI.XRPictureBox bi = new DevExpress.XtraReports.UI.XRPictureBox();
                    // The copy frees im from the stream, which GDI+ would otherwise need to keep
                    // open; that is why the stream can be closed on the next line.
                    using (Bitmap tmp = new Bitmap(memoryStream)) { im = new Bitmap(tmp); }
                    memoryStream.Close();
                    bi.Image = im;
                    bi.Location = new Point(10, 20);
                    bi.Height = 50;
                    // The width scales with the image's ratio at a fixed height of 50: a 400x80
                    // logo gives 50 * 5 = 250, and a 120x90 logo gives 66.67, which is truncated
                    // to 66.
                    bi.Width = (int)(50 * ((double)im.Width / im.Height));
                    bi.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;

                    // ReportHeader is created by the designer method here, so this check passes
                    // and the logo joins the title label in the header.
                    if (ReportHeader != null)
                    {
                        ReportHeader.Controls.Add(bi);
                    }
                    // Once the logo is in place, the title moves to the bottom right, the top
                    // margin becomes 20 and xrLine3 is hidden.
                    lbTitle.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomRight;
                    TopMargin.Height = 20;
                    xrLine3.Visible = false;
                }
            }
            catch (System.Exception)
            {
            }

            // With a null list, det is not added at all; with an empty list, it is added with no
            // detail reports after it.
            if (a_detailreportbands != null)
            {
                // det is placed ahead of every detail report that this loop appends.
                Bands.Add(det);
                for (int i = 0; i < a_detailreportbands.Count; i++)
                {
                    // Each entry in the list must be a DetailReportMIBEDEXInfo, otherwise the cast
                    // throws. That throw is not caught here, so the whole constructor fails.
                    DetailReportMIBEDEXInfo di = (DetailReportMIBEDEXInfo)a_detailreportbands[i];
                    // Entries with a null or empty rule list are still appended, only without
                    // rules.
                    if (di.formattingrules != null && di.formattingrules.Count > 0)
                    {
                        for (int c = 0; c < di.formattingrules.Count; c++)
                        {
                            JTFormattingMIBEDEXRule f = (JTFormattingMIBEDEXRule)di.formattingrules[c];
                            // The condition is copied onto the rule before the rule is shared
                            // between the report and the detail bands below.
                            f.rule.Condition = f.condition;
                            FormattingRules.Add(f.rule);
                            foreach (Band b in di.detailreport.Bands)
                            {
                                // Exact, case-sensitive match; the rule is attached to every band
                                // of that detail report named "Detail" and to no other band.
                                if (b.Name == "Detail")
                                {
                                    b.FormattingRules.Add(f.rule);
                                }
                            }
                        }
                    }
                    // Appended in list order, after det.
                    Bands.Add(di.detailreport);
                }
            }

            // Built after the bands; the four styles differ only in background gray and bottom
            // padding.
            this.EvenReportTableRow = new DevExpress.XtraReports.UI.XRControlStyle();
            this.OddReportTableRow = new DevExpress.XtraReports.UI.XRControlStyle();
            this.OddReportLayoutRow = new DevExpress.XtraReports.UI.XRControlStyle();
            this.EvenReportLayoutRow = new DevExpress.XtraReports.UI.XRControlStyle();
            this.EvenReportTableRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.EvenReportTableRow.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.EvenReportTableRow.Name = "EvenReportTableRow";
            // Left and right padding of 5, none at the top or bottom, at 100 dpi.
            this.EvenReportTableRow.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 100F);
            this.EvenReportTableRow.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.OddReportTableRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.OddReportTableRow.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.OddReportTableRow.Name = "OddReportTableRow";
            this.OddReportTableRow.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 100F);
            this.OddReportTableRow.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.OddReportLayoutRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.OddReportLayoutRow.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.OddReportLayoutRow.Name = "OddReportLayoutRow";
            // Layout rows get 2 units of bottom padding, where table rows get 0.
            this.OddReportLayoutRow.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 2, 100F);
            this.OddReportLayoutRow.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.EvenReportLayoutRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.EvenReportLayoutRow.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.EvenReportLayoutRow.Name = "EvenReportLayoutRow";
            this.EvenReportLayoutRow.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 2, 100F);
            this.EvenReportLayoutRow.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // Registers the styles by their Name values, so controls can refer to them by those
            // strings.
            this.StyleSheet.AddRange(new DevExpress.XtraReports.UI.XRControlStyle[] {
            this.EvenReportTableRow,
            this.OddReportTableRow,
            this.OddReportLayoutRow,
            this.EvenReportLayoutRow});

            // Takes the constructor argument, so the parameterless constructor gives an empty
            // title.
            lbTitle.Text = s_repname;

        }

        /// <summary>
        /// Disposes the components container only on an explicit dispose with a container present,
        /// then always calls the base implementation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent(DetailBand det)
        {
            this.topMarginBand5 = new DevExpress.XtraReports.UI.TopMarginBand();
            this.detailBand5 = new DevExpress.XtraReports.UI.DetailBand();
            this.bottomMarginBand5 = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.lbTitle = new DevExpress.XtraReports.UI.XRLabel();
            this.ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            this.xrLine3 = new DevExpress.XtraReports.UI.XRLine();
            this.lbTitle = new DevExpress.XtraReports.UI.XRLabel();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // topMarginBand5
            // 
            this.topMarginBand5.Name = "topMarginBand5";
            // 
            // detailBand5
            // 
            this.detailBand5.Name = "detailBand5";
            // 
            // bottomMarginBand5
            // 
            this.bottomMarginBand5.Name = "bottomMarginBand5";
            // 
            // XtraReport
            // 
            this.ReportHeader.Controls.Add(this.lbTitle);
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.TopMargin,
            this.ReportHeader,
            this.detailBand5,
            this.bottomMarginBand5});
            this.Version = "12.1";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
        #endregion
    }
}
