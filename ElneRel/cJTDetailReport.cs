/*
 * Thin report class over cJTReportTemplet. One constructor passes only a title. The other passes a
 * prepared detail band, extra detail report bands, a watermark and the page orientation to the
 * base, then binds the report to one table of a DataSet.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Xml.XPath;
using System.Xml.Xsl;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using JTReports;

namespace ElneRel
{
    public class cJTDetailReport : cJTReportTemplet
    {
        #region Constructors

        /// <summary>
        /// Create an instance
        /// </summary>
        public cJTDetailReport(string s_reptitle)
            : base(s_reptitle)
        {
        }

        /// <summary>
        /// dsSource becomes the report's data source, and stablename selects the table within it
        /// that the bands bind to.
        /// </summary>
        public cJTDetailReport(DetailBand det, ArrayList a_detailrepbands, string s_reptitle, string stablename, DataSet dsSource, string s_watermark, bool b_landscape)
            : base(s_reptitle, det, a_detailrepbands, s_watermark, b_landscape)
        {
            this.DataSource = dsSource; 
            this.DataMember = stablename;
        }
        #endregion
        /// <summary>
        /// Free managed resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose and only when it was
            // created; base cleanup always runs after it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            //
            // cJTDetailReport
            //
        }
        #endregion
        private System.ComponentModel.IContainer components;
    }
}
