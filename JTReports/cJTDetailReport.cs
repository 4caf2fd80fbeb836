/*
 * Builds a detail report on cJTReportTemplet, either from a title alone or from a detail band,
 * extra bands, watermark and orientation passed to the base, then binds the latter to one DataSet
 * table.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Collections;
using DevExpress.XtraReports.UI;

namespace JTReports
{
    public class cJTDetailReport : JTReports.cJTReportTemplet
    {
        #region Constructors
        public cJTDetailReport(String s_reptitle)
            : base(s_reptitle)
        {
        }

        public cJTDetailReport(DetailBand det, ArrayList a_detailrepbands, String s_reptitle,
                              string stablename, DataSet dsSource, string s_watermark, bool b_landscape) 
            : base(s_reptitle, det, a_detailrepbands, s_watermark, b_landscape)
        {
            // DataMember selects which table of dsSource supplies the rows, so stablename should
            // match a table name there.
            this.DataSource = dsSource;
            this.DataMember = stablename;
        }
        #endregion

        #region Designer generated code

        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            // Components are released only on explicit disposal, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
   }
}
