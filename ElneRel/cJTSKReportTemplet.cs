/*
 * Builds a DevExpress report template in its three-argument constructor, which the two shorter
 * constructors reach with an empty name and null bands. The steps run in order: the designer bands
 * are created, a company logo read from the database is placed in the report header, an optional
 * detail band and a list of detail reports with their formatting rules are appended, four row
 * styles are registered, and the title label gets the name argument. The logo step is best effort,
 * because any exception inside its try block is swallowed and construction goes on without a logo.
 * The export, output and header properties only hold strings, and the constructor never reads
 * them.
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
    public class cJTSKReportTemplet : DevExpress.XtraReports.UI.XtraReport
    {
        private String s_output;
        private String s_exportpath;
        private String s_exportformat;
        /// <summary>
        /// Written only by the ReportName setter; the constructor parameter with the same name
        /// shadows this field, so the title label never takes its text from here.
        /// </summary>
        private String s_repname;
        private String s_header;

        /// <summary>
        /// The four row styles are created in the constructor, after the bands, and registered by
        /// name in StyleSheet; even rows use a lighter gray (250) than odd rows (240).
        /// </summary>
        private XRControlStyle EvenReportTableRow;
        private XRControlStyle OddReportTableRow;
        private XRControlStyle OddReportLayoutRow;
        private XRControlStyle EvenReportLayoutRow;
        /// <summary>
        /// Disposed by Dispose only when it is not null.
        /// </summary>
        private IContainer components = null;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo2;
        protected DevExpress.XtraReports.UI.XRLine xrLine3;
        /// <summary>
        /// The constructor writes the report name into this label and, when a logo is found, moves
        /// its text to the bottom right.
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
            // Write-only, with no getter; setting it after construction leaves the title text
            // unchanged, because the title comes from the constructor argument.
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
        public cJTSKReportTemplet()
            : this("")
        {
        }

        /// <summary>
        /// Konstruktør med rapport navn som parameter
        /// </summary>
        public cJTSKReportTemplet(String s_repname)
            : this(s_repname, null, null)
        {
            
        }

        /// <summary>
        /// Konstruktør med rapport navn som parameter
        /// </summary>
        public cJTSKReportTemplet(String s_repname, DetailBand det, System.Collections.ArrayList a_detailreportbands)
        {
            // Creates the designer bands first; the logo and band steps below use the fields and
            // the Bands collection that this call sets up.
            InitializeComponent(det);
            // Starts as "OK" so that only a status returned by ReadBlob can raise the exception
            // below.
            String s_ret = "OK";
            try
            {
                MemoryStream memoryStream = null;
                // ReadBlob fills memoryStream by reference from the query for a non-empty
                // firmalogo where pos is '1'; a status other than "OK" becomes a
                // DatabaseException, which the empty catch absorbs, so a database failure only
                // means there is no logo.
                s_ret = ActiveDatabase.DatabaseHandler.ReadBlob("select firmalogo from jt_kunde where dbms_lob.getlength(firmalogo) > 0 and pos = '1'", ref memoryStream);
                if (s_ret != "OK")
                {
                    throw new DatabaseException(s_ret);
                }
                // A null stream skips every layout change in this block, so the title alignment,
                // the top margin and xrLine3 stay as they were designed.
                if (memoryStream != null)
                {
                    System.Drawing.Image im = null;
                    DevExpress.XtraReports.UI.XRPictureBox bi = new DevExpress.XtraReports.UI.XRPictureBox();
                    // GDI+ needs a stream to stay open for the whole life of a Bitmap loaded from
                    // it, so the image is copied into a new Bitmap and the temporary one is
                    // disposed; closing the stream afterwards leaves im usable.
                    using (Bitmap src = new Bitmap(memoryStream))
                    {
                        im = new Bitmap(src);
                    }
                    memoryStream.Close();
                    bi.Image = im;
                    bi.Location = new Point(10, 20);
                    bi.Height = 50;
                    // The height is fixed at 50 and the width keeps the aspect ratio, truncated by
                    // the int cast. For example, a 300x100 logo gives 50 * 3 = 150, and a 200x150
                    // logo gives 66.67, which is stored as 66.
                    bi.Width = (int)(50 * ((double)im.Width / im.Height));
                    // StretchImage fills the computed box, and because the box already matches the
                    // image's ratio, only the truncated fraction of a unit distorts it.
                    bi.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;

                    // The picture box is placed only when a ReportHeader band exists; otherwise it
                    // is built but never added to the report.
                    if (ReportHeader != null)
                    {
                        ReportHeader.Controls.Add(bi);
                    }
                    // With a logo present, the title is aligned to the bottom right, the top
                    // margin shrinks to 20 and xrLine3 is hidden.
                    lbTitle.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomRight;
                    TopMargin.Height = 20;
                    xrLine3.Visible = false;
                }
            }
            catch (System.Exception)
            {
            }

            // Bands are attached only when a list is passed. With a null list, det is never added,
            // even when it is not null; with an empty list, det is added alone.
            if (a_detailreportbands != null)
            {
                // det goes in before the detail reports, so it comes first among the bands this
                // constructor adds.
                Bands.Add(det);
                for (int i = 0; i < a_detailreportbands.Count; i++)
                {
                    // Each entry must be a DetailReportSKInfo; any other type throws
                    // InvalidCastException outside the try block, and the constructor fails.
                    DetailReportSKInfo di = (DetailReportSKInfo)a_detailreportbands[i];
                    // Entries whose formattingrules is null or empty are appended without any
                    // rules.
                    if (di.formattingrules != null && di.formattingrules.Count > 0)
                    {
                        for (int c = 0; c < di.formattingrules.Count; c++)
                        {
                            JTFormattingSKRule f = (JTFormattingSKRule)di.formattingrules[c];
                            // The entry's condition is copied onto the rule before the rule is
                            // registered, so both places that hold it below see the same rule
                            // object with that condition.
                            f.rule.Condition = f.condition;
                            // Each rule is registered on this report and is also attached to bands
                            // of the entry's own detail report, as the loop below shows.
                            FormattingRules.Add(f.rule);
                            foreach (Band b in di.detailreport.Bands)
                            {
                                // The string comparison is exact and case-sensitive, so only bands
                                // named "Detail" receive the rule, and every such band in the
                                // detail report gets it.
                                if (b.Name == "Detail")
                                {
                                    b.FormattingRules.Add(f.rule);
                                }
                            }
                        }
                    }
                    // Detail reports are appended in list order, so their position in the list
                    // decides their position in Bands.
                    Bands.Add(di.detailreport);
                }
            }

            // These four styles share Tahoma 8.25 and middle-left alignment; they differ only in
            // gray level and bottom padding.
            this.EvenReportTableRow = new DevExpress.XtraReports.UI.XRControlStyle();
            this.OddReportTableRow = new DevExpress.XtraReports.UI.XRControlStyle();
            this.OddReportLayoutRow = new DevExpress.XtraReports.UI.XRControlStyle();
            this.EvenReportLayoutRow = new DevExpress.XtraReports.UI.XRControlStyle();
            //
            // EvenReportTableRow
            //             
            this.EvenReportTableRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.EvenReportTableRow.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.EvenReportTableRow.Name = "EvenReportTableRow";
            // PaddingInfo takes left, right, top and bottom, then dpi: here 5 units left and
            // right, none at the top or bottom, at 100 dpi.
            this.EvenReportTableRow.Padding = new DevExpress.XtraPrinting.PaddingInfo(5,5,0,0,100F);
            this.EvenReportTableRow.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // OddReportTableRow
            // 
            this.OddReportTableRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.OddReportTableRow.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.OddReportTableRow.Name = "OddReportTableRow";
            this.OddReportTableRow.Padding = new DevExpress.XtraPrinting.PaddingInfo(5,5,0,0,100F);
            this.OddReportTableRow.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // OddReportLayoutRow
            // 
            this.OddReportLayoutRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.OddReportLayoutRow.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.OddReportLayoutRow.Name = "OddReportLayoutRow";
            // Layout rows add 2 units of bottom padding, which table rows do not have.
            this.OddReportLayoutRow.Padding = new DevExpress.XtraPrinting.PaddingInfo(5,5,0,2,100F);
            this.OddReportLayoutRow.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // EvenReportLayoutRow
            // 
            this.EvenReportLayoutRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.EvenReportLayoutRow.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.EvenReportLayoutRow.Name = "EvenReportLayoutRow";
            this.EvenReportLayoutRow.Padding = new DevExpress.XtraPrinting.PaddingInfo(5,5,0,2,100F);
            this.EvenReportLayoutRow.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // XtraReport
            // 
            this.StyleSheet.AddRange(new DevExpress.XtraReports.UI.XRControlStyle[] {
            this.EvenReportTableRow,
            this.OddReportTableRow,
            this.OddReportLayoutRow,
            this.EvenReportLayoutRow});

            // Uses the constructor argument, not the field; the parameterless constructor passes
            // "", which leaves the title empty.
            if (lbTitle != null)
            {
                lbTitle.Text = s_repname;
            }

        }

        /// <summary>
        /// Releases the components container on an explicit dispose, then calls the base
        /// implementation in every case.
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
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.topMarginBand5,
            this.detailBand5,
            this.bottomMarginBand5});
            this.Version = "12.1";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
        #endregion
    }
}
