/*
 * Builds a DevExpress report of equipment downtime hours per area in up to four blocks: period
 * totals and per-year totals, each for ufor jobs (jobbspes_k '**' or '§*') and for plan jobs (all
 * other codes). The constructor first lays out ds_bldata through CreateDataSet. For each enabled
 * block it then loads area master rows with GetAreaData, which calls DownTimeData for the summed
 * detail rows, and builds the bands with AddHeader, AddSection and AddSummary. Each master table
 * gets a computed nedetid column that sums its related detail rows, so every band binds to master
 * tables only.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;

using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;

using FDVUserMessage;
using FDVLib;
using JTReports;

namespace ElneRel
{
    /// <summary>
    /// Every field below is filled once in the constructor and read later by the band builders and
    /// by the BeforePrint handlers at print time.
    /// </summary>
    public class cJTDownTime : cJTReportTemplet
    {
        #region Private variables

        /// <summary>
        /// Cloned connection used for every query and for every GetUserMessage text lookup,
        /// including the lookups made while the report prints.
        /// </summary>
        private CommonLibraries.DatabaseManager.DatabaseHandler conn;
        /// <summary>
        /// Holds four master tables utstyr_&lt;block&gt;. When the area level is 1 to 5 it also
        /// holds four detail tables nedetid_&lt;block&gt;. Here block is periode_ufor,
        /// periode_plan, aar_ufor or aar_plan.
        /// </summary>
        private System.Data.DataSet ds_bldata;
        /// <summary>
        /// Band for the periode_ufor block. Like the other three band fields, it stays null when
        /// its block is switched off in reppar.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailReportBand detrep_periode_ufor;
        private DevExpress.XtraReports.UI.DetailReportBand detrep_periode_plan;
        /// <summary>
        /// AddSection adds its group header and footer bands to the two aar bands. So each aar band
        /// must be assigned before AddSection is called for its table, as the constructor does.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailReportBand detrep_aar_ufor;
        private DevExpress.XtraReports.UI.DetailReportBand detrep_aar_plan;
        /// <summary>
        /// Parsed from the where and sort lists. OmradeNivaa sets how many k columns make up the
        /// area key, and the other members feed the SQL filters and the header texts.
        /// </summary>
        private FDVSQL.cReportParams reppar;        
        #endregion

        #region Create Report
        /// <summary>
        /// Adds an empty master table named s_table to ds_bldata. Its column names match the select
        /// list in GetAreaData, and the year copy loop there copies values by matching those names.
        /// </summary>
        private void AddUtstyr(string s_table)
        {
            // bygg tabell med de kolonner som har omrādeverdi
            DataTable dtb = new DataTable(s_table);

            // objid lets txb_omr_BeforePrint find the row again at print time, and k1 to k10 hold
            // the area code levels.
            dtb.Columns.Add(new DataColumn("objid", System.Type.GetType("System.Int32")));
            dtb.Columns.Add(new DataColumn("k1", System.Type.GetType("System.String")));
            dtb.Columns.Add(new DataColumn("k2", System.Type.GetType("System.String")));
            dtb.Columns.Add(new DataColumn("k3", System.Type.GetType("System.String")));
            dtb.Columns.Add(new DataColumn("k4", System.Type.GetType("System.String")));
            dtb.Columns.Add(new DataColumn("k5", System.Type.GetType("System.String")));
            dtb.Columns.Add(new DataColumn("k6", System.Type.GetType("System.String")));
            dtb.Columns.Add(new DataColumn("k7", System.Type.GetType("System.String")));
            dtb.Columns.Add(new DataColumn("k8", System.Type.GetType("System.String")));
            dtb.Columns.Add(new DataColumn("k9", System.Type.GetType("System.String")));
            dtb.Columns.Add(new DataColumn("k10", System.Type.GetType("System.String")));
            dtb.Columns.Add(new DataColumn("navn", System.Type.GetType("System.String")));

            // Only the two year tables, whose names contain aar, get a year column. GetAreaData
            // writes one row per year into it, and AddDetailYear uses it as the last relation key
            // column.
            if (s_table.IndexOf("aar") > -1)
            {
                dtb.Columns.Add(new DataColumn("aar", System.Type.GetType("System.Int32")));
            }

            ds_bldata.Tables.Add(dtb);
        }

        // add det rel for children - periode
        private void AddDetailPeriod(string s_dettable, DataTable dt_backlog)
        {
            // Detail table that DownTimeData fills. The relation below links it to dt_backlog on
            // the first OmradeNivaa k columns. So at level 2, a detail row with k1 A and k2 B adds
            // to every master row with k1 A and k2 B.
            DataTable dt_det = new DataTable(s_dettable);
            dt_det.Columns.Add(new DataColumn("nedetid", System.Type.GetType("System.Int32")));

            DataColumn[] dc = null;
            DataColumn[] dcp = null;

            // Each branch picks the parent key columns and adds child columns of the same names.
            // Only levels 1 to 5 are handled; any other level leaves dc null.
            if (reppar.OmradeNivaa == 1)
            {
                dc = new DataColumn[] { dt_backlog.Columns["k1"] };
                dt_det.Columns.Add(new DataColumn("k1", System.Type.GetType("System.String")));
                dcp = new DataColumn[] { dt_det.Columns["k1"] };
            }
            if (reppar.OmradeNivaa == 2)
            {
                dc = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"] };
                dt_det.Columns.Add(new DataColumn("k1", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k2", System.Type.GetType("System.String")));
                dcp = new DataColumn[] { dt_det.Columns["k1"], dt_det.Columns["k2"] };
            }
            if (reppar.OmradeNivaa == 3)
            {
                dc = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"] };
                dt_det.Columns.Add(new DataColumn("k1", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k2", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k3", System.Type.GetType("System.String")));
                dcp = new DataColumn[] { dt_det.Columns["k1"], dt_det.Columns["k2"], dt_det.Columns["k3"] };
            }
            if (reppar.OmradeNivaa == 4)
            {
                dc = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"], dt_backlog.Columns["k4"] };
                dt_det.Columns.Add(new DataColumn("k1", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k2", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k3", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k4", System.Type.GetType("System.String")));
                dcp = new DataColumn[] { dt_det.Columns["k1"], dt_det.Columns["k2"], dt_det.Columns["k3"], dt_det.Columns["k4"] };
            }
            if (reppar.OmradeNivaa == 5)
            {
                dc = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"], dt_backlog.Columns["k4"], dt_backlog.Columns["k5"] };
                dt_det.Columns.Add(new DataColumn("k1", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k2", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k3", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k4", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k5", System.Type.GetType("System.String")));
                dcp = new DataColumn[] { dt_det.Columns["k1"], dt_det.Columns["k2"], dt_det.Columns["k3"], dt_det.Columns["k4"], dt_det.Columns["k5"] };
            }
            // The table is added only when a key was chosen. For an unhandled level there is no
            // detail table, no relation and no nedetid column on the master.
            if (dc != null && dcp != null)
            {
                ds_bldata.Tables.Add(dt_det);

                // Creating the relation also creates a unique constraint on the parent key columns
                // and a foreign key constraint on the child columns.
                DataRelation dcrel = new DataRelation("det" + s_dettable, dc, dcp);
                ds_bldata.Relations.Add(dcrel);
                // With constraint checks off, two kinds of rows can be loaded without errors:
                // master rows that share a key (areas below the grouping level, or one row per
                // year) and detail rows that have no matching master.
                ds_bldata.EnforceConstraints = false;

                    // Computed column holding the sum of nedetid over this master row's related
                    // detail rows, or 0 when there are none. It must be added after the relation,
                    // because the Child reference needs one. For example, related rows of 10 and 5
                    // give 15.
                    dt_backlog.Columns.Add("nedetid", typeof(double), "ISNULL(Sum(Child.nedetid),0)");
                
            }
        }

        /// <summary>
        /// Works like AddDetailPeriod, except aar is the last key column on both sides. So a master
        /// row for area A and year Y sums only detail rows for area A in year Y.
        /// </summary>
        private void AddDetailYear(string s_dettable, DataTable dt_backlog)
        {
            DataTable dt_det = new DataTable(s_dettable);
            dt_det.Columns.Add(new DataColumn("nedetid", System.Type.GetType("System.Int32")));

            DataColumn[] dc = null;
            DataColumn[] dcp = null;

            if (reppar.OmradeNivaa == 1)
            {
                dc = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["aar"] };
                dt_det.Columns.Add(new DataColumn("k1", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("aar", System.Type.GetType("System.Int32")));
                dcp = new DataColumn[] { dt_det.Columns["k1"], dt_det.Columns["aar"] };
            }
            if (reppar.OmradeNivaa == 2)
            {
                dc = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["aar"] };
                dt_det.Columns.Add(new DataColumn("k1", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k2", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("aar", System.Type.GetType("System.Int32")));
                dcp = new DataColumn[] { dt_det.Columns["k1"], dt_det.Columns["k2"], dt_det.Columns["aar"] };
            }
            if (reppar.OmradeNivaa == 3)
            {
                dc = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"], dt_backlog.Columns["aar"] };
                dt_det.Columns.Add(new DataColumn("k1", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k2", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k3", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("aar", System.Type.GetType("System.Int32")));
                dcp = new DataColumn[] { dt_det.Columns["k1"], dt_det.Columns["k2"], dt_det.Columns["k3"], dt_det.Columns["aar"] };
            }
            if (reppar.OmradeNivaa == 4)
            {
                dc = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"], dt_backlog.Columns["k4"], dt_backlog.Columns["aar"] };
                dt_det.Columns.Add(new DataColumn("k1", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k2", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k3", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k4", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("aar", System.Type.GetType("System.Int32")));
                dcp = new DataColumn[] { dt_det.Columns["k1"], dt_det.Columns["k2"], dt_det.Columns["k3"], dt_det.Columns["k4"] ,dt_det.Columns["aar"]};
            }
            if (reppar.OmradeNivaa == 5)
            {

                dc = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"], dt_backlog.Columns["k4"], dt_backlog.Columns["k5"], dt_backlog.Columns["aar"] };
                dt_det.Columns.Add(new DataColumn("k1", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k2", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k3", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k4", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("k5", System.Type.GetType("System.String")));
                dt_det.Columns.Add(new DataColumn("aar", System.Type.GetType("System.Int32")));
                dcp = new DataColumn[] { dt_det.Columns["k1"], dt_det.Columns["k2"], dt_det.Columns["k3"], dt_det.Columns["k4"], dt_det.Columns["k5"], dt_det.Columns["aar"] };
            }
            if (dc != null && dcp != null)
            {
                ds_bldata.Tables.Add(dt_det);

                DataRelation dcrel = new DataRelation("det" + s_dettable, dc, dcp);
                ds_bldata.Relations.Add(dcrel);
                ds_bldata.EnforceConstraints = false;

                dt_backlog.Columns.Add("nedetid", typeof(double), "ISNULL(Sum(Child.nedetid),0)");

            }
        }

        // Creates DataSet object
        private void CreateDataSet()
        {
            ds_bldata = new System.Data.DataSet(); // Root object - Master only

            // UFORUTSETTE - PERIODE
            AddUtstyr("utstyr_periode_ufor");
            // Each master table must exist before its detail builder runs, because the relation
            // and the computed column are defined on it.
            DataTable dt_bl = ds_bldata.Tables["utstyr_periode_ufor"];
            AddDetailPeriod("nedetid_periode_ufor", dt_bl);

            // PLANLAGTE - PERIODE
            AddUtstyr("utstyr_periode_plan");
            DataTable dt_prod = ds_bldata.Tables["utstyr_periode_plan"];
            AddDetailPeriod("nedetid_periode_plan", dt_prod);

            // UFORUTSETTE - aar
            AddUtstyr("utstyr_aar_ufor");
            DataTable dt_aar_uf = ds_bldata.Tables["utstyr_aar_ufor"];
            AddDetailYear("nedetid_aar_ufor", dt_aar_uf);

            // PLANLAGTE - aar
            AddUtstyr("utstyr_aar_plan");
            DataTable dt_aar_plan = ds_bldata.Tables["utstyr_aar_plan"];
            AddDetailYear("nedetid_aar_plan", dt_aar_plan);
        }
        #endregion

        #region Report Design
        /// <summary>
        /// All data loading and band layout happen here. If the cloned connection does not report
        /// OK, none of the data set or downtime bands are created.
        /// </summary>
        public cJTDownTime(string s_header, System.Collections.ArrayList a_where, ArrayList a_sort)
            : base(s_header)            // Skal alltid begynne med dette for å få med kundeinformasjon
        {
            conn = CommonLibraries.DatabaseManager.DatabaseHandler.CloneCurrentConnection(cStartData.IsOsUser, cStartData.JTUser, cStartData.JTDBName, cStartData.JTPwd, cStartData.DBProviderType, cStartData.DBProvider);
            if (conn.DatabaseStatus() == "OK")
            {
                // Parsed before CreateDataSet, because CreateDataSet reads reppar.OmradeNivaa
                // through the detail builders.
                reppar = new FDVSQL.cReportParams(a_where, a_sort);

                // The parameter listing is added to the detail band only when there are filter
                // entries.
                if (a_where != null && a_where.Count > 0)
                {
                    AddParameterForm(this.Detail, a_where, a_sort);
                }

                // Create Dataset here
                CreateDataSet();
                // Each block is loaded before it is laid out. This order matters because
                // AddSummary reads the loaded rows for the year blocks. The ufor filter keeps jobs
                // whose jobbspes_k is '**' or '§*'.
                if (reppar.VisUforutsette)
                {
                    GetAreaData(reppar.GroupByOmrade, "periode_ufor", " and jobbspes_k in ('**','§*')");

                    detrep_periode_ufor = new DevExpress.XtraReports.UI.DetailReportBand();
                    detrep_periode_ufor.DataSource = ds_bldata;
                    detrep_periode_ufor.DataMember = "utstyr_periode_ufor";                    
                    detrep_periode_ufor.Bands.Add(AddHeader("utstyr_periode_ufor"));        // Report header
                    detrep_periode_ufor.Bands.Add(AddSection("utstyr_periode_ufor"));       // Master section, area
                    detrep_periode_ufor.Bands.Add(AddSummary("utstyr_periode_ufor"));       // Report footer
                    this.Bands.Add(detrep_periode_ufor);
                }
                if (reppar.VisPlanlagte)
                {
                    // The plan blocks use the opposite filter: not in the same two codes.
                    GetAreaData(reppar.GroupByOmrade, "periode_plan", " and jobbspes_k not in ('**','§*')");

                    detrep_periode_plan = new DevExpress.XtraReports.UI.DetailReportBand();
                    detrep_periode_plan.DataSource = ds_bldata;
                    detrep_periode_plan.DataMember = "utstyr_periode_plan";                    
                    detrep_periode_plan.Bands.Add(AddHeader("utstyr_periode_plan"));        // Report header
                    detrep_periode_plan.Bands.Add(AddSection("utstyr_periode_plan"));       // Master section, area
                    detrep_periode_plan.Bands.Add(AddSummary("utstyr_periode_plan"));       // Report footer
                    this.Bands.Add(detrep_periode_plan);
                }

                if (reppar.VisUforutsette)
                {
                    // For the year blocks, the group-by text starts with the year of pabegynt_dato
                    // aliased as aar. DownTimeData removes that alias again for the GROUP BY
                    // clause.
                    GetAreaData(FDVLib.isyDBC.isyYearToInt("pabegynt_dato") + " aar, " + reppar.GroupByOmrade, "aar_ufor", " and jobbspes_k in ('**','§*')");

                    // Assigned before AddSection is called, because AddSection adds the group
                    // header and footer to this band.
                    detrep_aar_ufor = new DevExpress.XtraReports.UI.DetailReportBand();
                    detrep_aar_ufor.DataSource = ds_bldata;
                    detrep_aar_ufor.DataMember = "utstyr_aar_ufor";
                    detrep_aar_ufor.Bands.Add(AddHeader("utstyr_aar_ufor"));        // Report header
                    detrep_aar_ufor.Bands.Add(AddSection("utstyr_aar_ufor"));       // Master section, area
                    detrep_aar_ufor.Bands.Add(AddSummary("utstyr_aar_ufor"));       // Report footer
                    this.Bands.Add(detrep_aar_ufor);
                }
                if (reppar.VisPlanlagte)
                {
                    GetAreaData(FDVLib.isyDBC.isyYearToInt("pabegynt_dato") + " aar, " + reppar.GroupByOmrade, "aar_plan", " and jobbspes_k not in ('**','§*')");

                    detrep_aar_plan = new DevExpress.XtraReports.UI.DetailReportBand();
                    detrep_aar_plan.DataSource = ds_bldata;
                    detrep_aar_plan.DataMember = "utstyr_aar_plan";
                    detrep_aar_plan.Bands.Add(AddHeader("utstyr_aar_plan"));        // Report header
                    detrep_aar_plan.Bands.Add(AddSection("utstyr_aar_plan"));       // Master section, area
                    detrep_aar_plan.Bands.Add(AddSummary("utstyr_aar_plan"));       // Report footer
                    this.Bands.Add(detrep_aar_plan);
                }
            }
        }

        /// <summary>
        /// Builds a 60-high report header with a title line and a range line. The range shows
        /// FraDato to TilDato for period tables and AarFra to AarTil for year tables. An unknown
        /// table name leaves both texts empty.
        /// </summary>
        private ReportHeaderBand AddHeader(string s_table)
        {
            // Header
            ReportHeaderBand headerband = new ReportHeaderBand();
            headerband.KeepTogether = true;

            string s_header = "";
            string s_periode = "";
            if (s_table == "utstyr_periode_ufor")
            {
                s_header = FDVLib.cJTApplicationText.GetUserMessage(conn, "MDownTimePeriod");
                s_periode = FDVLib.cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.FraDato.ToShortDateString() + " - " + reppar.TilDato.ToShortDateString();
            }
            else if (s_table == "utstyr_periode_plan")
            {
                s_header = FDVLib.cJTApplicationText.GetUserMessage(conn, "MDownTimePeriodP");
                s_periode = FDVLib.cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.FraDato.ToShortDateString() + " - " + reppar.TilDato.ToShortDateString();
            }
            else if (s_table == "utstyr_aar_ufor")
            {
                s_header = FDVLib.cJTApplicationText.GetUserMessage(conn, "MDownTimeAar");
                s_periode = FDVLib.cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.AarFra + " - " + reppar.AarTil;
            }
            else if (s_table == "utstyr_aar_plan")
            {
                s_header = FDVLib.cJTApplicationText.GetUserMessage(conn, "MDownTimeAarP");
                s_periode = FDVLib.cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.AarFra + " - " + reppar.AarTil;
            }

            // The title sits at y 10 and the range at y 40. Both are 580 wide and centred.
            cJTXRLine xrlh = new cJTXRLine();
            xrlh.Location = new Point(10, 10);
            xrlh.Width = 580;
            xrlh.TextAlignment = TextAlignment.MiddleCenter;
            xrlh.Text = s_header;
            headerband.Controls.Add(xrlh);

            // periode - From - To
            DevExpress.XtraReports.UI.XRLabel xrlp = new DevExpress.XtraReports.UI.XRLabel();
            xrlp.Location = new Point(10, 40);
            xrlp.Width = 580;
            xrlp.TextAlignment = TextAlignment.MiddleCenter;
            xrlp.Text = s_periode;
            headerband.Controls.Add(xrlp);

            headerband.Height = 60;
            return headerband;
        }

        /// <summary>
        /// Builds the report footer. It shows a title and range like AddHeader, then either one
        /// report-wide sum for a period table or one line per year for a year table.
        /// </summary>
        private DevExpress.XtraReports.UI.ReportFooterBand AddSummary(string s_table)
        {
            // Report footer
            ReportFooterBand reporterband = new ReportFooterBand();
            reporterband.KeepTogether = true;

            string s_header = "";
            string s_summary = "";
            string s_periode = "";

            if (s_table == "utstyr_periode_ufor")
            {
                s_header = FDVLib.cJTApplicationText.GetUserMessage(conn, "MDownTimePeriodTot");
                s_summary = FDVLib.cJTApplicationText.GetUserMessage(conn, "SumDownTimeUTot");
                s_periode = FDVLib.cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.FraDato.ToShortDateString() + " - " + reppar.TilDato.ToShortDateString();
            }
            else if (s_table == "utstyr_periode_plan")
            {
                s_header = FDVLib.cJTApplicationText.GetUserMessage(conn, "MDownTimePeriodTotP");
                s_summary = FDVLib.cJTApplicationText.GetUserMessage(conn, "SumDownTimeUTotP");
                s_periode = FDVLib.cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.FraDato.ToShortDateString() + " - " + reppar.TilDato.ToShortDateString();
            }
            else if (s_table == "utstyr_aar_ufor")
            {
                s_header = FDVLib.cJTApplicationText.GetUserMessage(conn, "MDownTimeAarTot");
                s_summary = FDVLib.cJTApplicationText.GetUserMessage(conn, "SumDownTimeUTot");
                s_periode = FDVLib.cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.AarFra + " - " + reppar.AarTil;
            }
            else if (s_table == "utstyr_aar_plan")
            {
                s_header = FDVLib.cJTApplicationText.GetUserMessage(conn, "MDownTimeAarTotP");
                s_summary = FDVLib.cJTApplicationText.GetUserMessage(conn, "SumDownTimeUTotP");
                s_periode = FDVLib.cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.AarFra + " - " + reppar.AarTil;
            }

            cJTXRLine xrlo = new cJTXRLine();
            xrlo.Location = new Point(10, 10);
            xrlo.Width = 580;
            xrlo.TextAlignment = TextAlignment.MiddleCenter;
            xrlo.Text = s_header;
            reporterband.Controls.Add(xrlo);

            // periode - From - To
            DevExpress.XtraReports.UI.XRLabel xrlph = new DevExpress.XtraReports.UI.XRLabel();
            xrlph.Location = new Point(10, 40);
            xrlph.Width = 580;
            xrlph.TextAlignment = TextAlignment.MiddleCenter;
            xrlph.Text = s_periode;
            reporterband.Controls.Add(xrlph);

            // Period tables: the bound text sums the master nedetid column over the whole report
            // through an XRSummary with report-wide running.
            if (s_table.IndexOf("periode") > -1)
            {
                cJTXRLabel xrls = new cJTXRLabel();
                xrls.Location = new Point(10, 70);
                xrls.Width = 300;
                xrls.Text = s_summary;
                reporterband.Controls.Add(xrls);

                cJTXRText xrlt = new cJTXRText();
                xrlt.DataBindings.Add(new DevExpress.XtraReports.UI.XRBinding("Text", ds_bldata, s_table + ".nedetid"));
                xrlt.Summary = new DevExpress.XtraReports.UI.XRSummary();
                xrlt.Summary.Func = DevExpress.XtraReports.UI.SummaryFunc.Sum;
                xrlt.Summary.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
                xrlt.Location = new Point(320, 70);
                xrlt.Width = 270;

                reporterband.Controls.Add(xrlt);
            }
            else
            {
                // Year tables: the totals are computed now, during construction, from the rows
                // already loaded. So GetAreaData must run before this call, and later data changes
                // do not reach these texts.
                int i_from = System.Convert.ToInt32(reppar.AarFra);
                int i_to = System.Convert.ToInt32(reppar.AarTil);
                int i_pos = 70;

                // An inverted year range adds no year lines.
                if (i_to >= i_from)
                {
                    // Adds one line per year, 30 apart, starting at y 70. A three-year range puts
                    // lines at 70, 100 and 130. Each line shows the year, the summary text and the
                    // total.
                    for (int i = i_from; i <= i_to; i++)
                    {
                        cJTXRText xrla = new cJTXRText();
                        xrla.Location = new Point(10, i_pos);
                        xrla.Width = 100;
                        xrla.Text = i.ToString();
                        reporterband.Controls.Add(xrla);

                        cJTXRLabel xrls = new cJTXRLabel();
                        xrls.Location = new Point(110, i_pos);
                        xrls.Width = 300;
                        xrls.Text = s_summary;
                        reporterband.Controls.Add(xrls);

                        cJTXRText xrlt = new cJTXRText();
                        xrlt.Location = new Point(420, i_pos);
                        xrlt.Width = 170;

                        // Sums nedetid over every master row of that year. When no row matches,
                        // Compute returns DBNull, which prints as an empty value before the hours
                        // text.
                        object O = ds_bldata.Tables[s_table].Compute("Sum(nedetid)", "aar = " + i.ToString());
                        xrlt.Text = O.ToString() + " " + FDVLib.cJTApplicationText.GetUserMessage(conn, "TextHours");

                        reporterband.Controls.Add(xrlt);
                        i_pos = i_pos + 30;
                    }
                }

            }
            return reporterband;
        }

        /// <summary>
        /// Builds the detail band. Period tables put the area label, the area text and the sum in
        /// the detail band itself. Year tables move the area label and text into a group header
        /// keyed on the area columns and print one detail line per year under it.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailBand AddSection(string s_table)
        {
            DetailBand db_detail = new DetailBand();
            db_detail.KeepTogether = true;

            // add header text
            string s_area = "";
            string s_backlog = "";

            if (s_table == "utstyr_periode_ufor")
            {
                s_area = FDVLib.cJTApplicationText.GetUserMessage(conn, "MArea");
                s_backlog = FDVLib.cJTApplicationText.GetUserMessage(conn, "SumDownTimeU");
            }
            else if (s_table == "utstyr_periode_plan")
            {
                s_area = FDVLib.cJTApplicationText.GetUserMessage(conn, "MArea");
                s_backlog = FDVLib.cJTApplicationText.GetUserMessage(conn, "SumDownTimeUP");
            }
            else if (s_table == "utstyr_aar_ufor")
            {
                s_area = FDVLib.cJTApplicationText.GetUserMessage(conn, "MArea");
                s_backlog = FDVLib.cJTApplicationText.GetUserMessage(conn, "SumDownTimeU");
            }
            else if (s_table == "utstyr_aar_plan")
            {
                s_area = FDVLib.cJTApplicationText.GetUserMessage(conn, "MArea");
                s_backlog = FDVLib.cJTApplicationText.GetUserMessage(conn, "SumDownTimeUP");
            }

            cJTXRLabel xrla = new cJTXRLabel();
            xrla.Location = new Point(10, 10);
            xrla.Width = 300;
            xrla.Text = s_area;

            cJTXRText xrt = new cJTXRText();
            // Bound to objid. At print time txb_omr_BeforePrint replaces the id with the area code
            // and name, and Tag tells it which table to search.
            xrt.DataBindings.Add(new DevExpress.XtraReports.UI.XRBinding("Text", ds_bldata, s_table + ".objid"));
            xrt.Name = "txb_omr";
            xrt.Tag = s_table;
            xrt.BeforePrint += new PrintEventHandler(txb_omr_BeforePrint);
            xrt.Location = new Point(320, 10);
            xrt.Width = 270;

            // Skal vi lage header av omrādeverdier, so må vi ta 
            // først inn plassholderen for header text
            int x_header = 10;
            // These set the left edge and top of the sum label. The year branch changes them to
            // 110 and 0, so the sum sits beside the year on the same line.
            int x_detail = 40;

            if (s_table.IndexOf("periode") > -1)
            {
                db_detail.Controls.Add(xrla);
                db_detail.Controls.Add(xrt);
            }
            else
            {
                // open grouphedaer here
                GroupHeaderBand xrgab_cat = new GroupHeaderBand();
                xrgab_cat.Height = 40;
                // Level 0 group header grouped on k1 up to kOmradeNivaa. A new header starts
                // whenever any of those columns change; at level 2, that is each k1 and k2 pair.
                xrgab_cat.Level = 0;

                for (int i = 1; i <= reppar.OmradeNivaa; i++)
                {
                    // Grupper opp Kun pā OmradeNivaa
                    GroupField xrgaf_k = new GroupField();
                    xrgaf_k.FieldName = "k" + i.ToString();
                    xrgab_cat.GroupFields.Add(xrgaf_k);
                }

                // Let till å legge til årrekke
                if (s_table == "utstyr_aar_ufor")
                {
                    // Any year table other than utstyr_aar_ufor goes to the plan band.
                    detrep_aar_ufor.Bands.Add(xrgab_cat);
                } 
                else
                {
                    detrep_aar_plan.Bands.Add(xrgab_cat);
                }
                    
                // The area label and text go into the group header, so they print once per area
                // rather than once per year.
                xrgab_cat.Controls.Add(xrla);
                xrgab_cat.Controls.Add(xrt);

                cJTXRText xrlh = new cJTXRText();
                // Prints the year of the master row at the left of each detail line.
                xrlh.DataBindings.Add(new DevExpress.XtraReports.UI.XRBinding("Text", ds_bldata, s_table + ".aar"));
                xrlh.Location = new Point(10, 0);
                xrlh.Width = 100;
                db_detail.Controls.Add(xrlh);

                x_header = 110;
                x_detail = 0;

            }

            cJTXRLabel xrls = new cJTXRLabel();
            xrls.Location = new Point(x_header, x_detail);
            xrls.Width = 300;
            xrls.Text = s_backlog;
            db_detail.Controls.Add(xrls);

            cJTXRText xrlt = new cJTXRText();
            xrlt.DataBindings.Add(new DevExpress.XtraReports.UI.XRBinding("Text", ds_bldata, s_table + ".nedetid"));
            xrlt.BeforePrint += new PrintEventHandler(txb_ant_plan_BeforePrint);
            // The sum text ends at x 590 in both layouts. Period: x 320, width 270. Year: x 420,
            // width 170.
            xrlt.Location = new Point(x_header + 310, x_detail);
            xrlt.Width = 280 - x_header;
            db_detail.Controls.Add(xrlt);

            // Placer linje
            XRLine xrll = new XRLine();
            xrll.ForeColor = Color.LightBlue;
            xrll.LineWidth = 1;
            xrll.LineDirection = LineDirection.Slant;
            xrll.Location = new Point(10, x_detail + 20);
            xrll.Width = 580;

            // In period tables, the separator sits 20 below the sum inside a detail band 70 high.
            // In year tables, it goes at the top of a 10-high group footer, so it prints once
            // after each area's years.
            if (s_table.IndexOf("periode") > -1)
            {
                db_detail.Controls.Add(xrll);
                db_detail.Height = x_detail + 30;
            }
            else
            {
                // Legg til grp footer
                GroupFooterBand xrgaf = new GroupFooterBand();

                // Let till å legge til årrekke
                if (s_table == "utstyr_aar_ufor")
                {
                    detrep_aar_ufor.Bands.Add(xrgaf);
                }
                else
                {
                    detrep_aar_plan.Bands.Add(xrgaf);
                }
                xrll.Top = 0;
                xrgaf.Controls.Add(xrll);
                xrgaf.Height = 10;

                db_detail.Height = 20;
            }
            return db_detail;
        }


        /// <summary>
        /// Appends a space and the hours text to the printed value. The text is fetched through
        /// conn each time the control prints.
        /// </summary>
        private void txb_ant_plan_BeforePrint(object sender, PrintEventArgs e)
        {
            ((DevExpress.XtraReports.UI.XRControl)sender).Text = ((DevExpress.XtraReports.UI.XRControl)sender).Text + " " + FDVLib.cJTApplicationText.GetUserMessage(conn, "TextHours");
        }

        private void txb_omr_BeforePrint(object sender, PrintEventArgs e)
        {
            // sorter omrādene
            DevExpress.XtraReports.UI.XRLabel xrl = (DevExpress.XtraReports.UI.XRLabel)sender;
            // Tag holds the master table name that AddSection set.
            string s_dtsearch = ((Object)xrl.Tag).ToString();

            // An empty value, meaning no objid, is left unchanged.
            if (xrl.Text.Length > 0)
            {
                // In year tables several rows share an objid, one per year. They were copied from
                // the same area row, so the first match gives the right code.
                DataRow[] dra = ds_bldata.Tables[s_dtsearch].Select("objid=" + xrl.Text);
                if (dra.Length > 0)
                {
                    DataRow dra_omr = dra[0];
                    string s_string = "";
                    // Builds the code from the first OmradeNivaa k levels, each prefixed with a
                    // dot.
                    for (int i = 1; i <= reppar.OmradeNivaa; i++)
                    {
                        s_string = s_string + "." + dra_omr["k" + i.ToString()].ToString();
                    }

                    // Drops the leading dot. At level 2 with k1 A and k2 B, ".A.B" becomes "A.B",
                    // and the printed text is "A.B - " followed by navn.
                    if (s_string.Length > 2)
                    {
                        s_string = s_string.Substring(1);
                    }
                    s_string = s_string + " - " + dra_omr["navn"].ToString();
                    xrl.Text = s_string;
                }
            }
        } 

        /// <summary>
        /// Loads the AREA rows from utstyr into the block's master table, then calls DownTimeData
        /// for the detail rows. Database errors are shown to the user and end the loading for this
        /// block only. The constructor still builds the block's bands.
        /// </summary>
        private void GetAreaData(string s_groupby, string s_table, string s_jobtype)
        {
            // omrādene til treet
            string s_errmsg = "OK";
            try
            {
                string s_datasql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, objid, navn from utstyr where (valid_objects) and utstyr_k = 'AREA'";
                // OmradeWhere is appended as written to narrow the set of areas.
                if (reppar.OmradeWhere.Length > 0)
                {
                    s_datasql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, objid, navn from utstyr where (valid_objects) and utstyr_k = 'AREA' " + reppar.OmradeWhere;
                }
                s_datasql = FDVSQL.cJTGetDataLists.ReplaceSQLText(conn, s_datasql, "", "", "", null);
                // Period tables are filled directly into their master table, ordered on k1 to k5.
                if (s_table.IndexOf("periode") > -1)
                {
                    
                    // A non-OK result is rethrown as a DatabaseException so that the catch below
                    // shows it.
                    s_errmsg = conn.GetDataSet(ds_bldata, "utstyr_" + s_table, s_datasql + " order by 1, 2, 3, 4, 5");
                    if (s_errmsg != "OK")
                    {
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_errmsg);
                    }
                }
                else
                {
                    // må legge opp det i et temp. töm datasett - og deretter utvide med antall år
                    System.Data.DataSet ds_temp = new System.Data.DataSet();
                    // Year tables are loaded into a separate data set first, then copied into the
                    // master table once per year, because the master rows also need aar.
                    s_errmsg = conn.GetDataSet(ds_temp, "utstyr_temp", s_datasql + " order by 1, 2, 3, 4, 5");
                    if (s_errmsg != "OK")
                    {
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_errmsg);
                    }

                    int i_from = System.Convert.ToInt32(reppar.AarFra);
                    int i_to = System.Convert.ToInt32(reppar.AarTil);
                    if (i_to >= i_from)
                    {
                        // Each area row is repeated for every year in the range, copying the
                        // columns both tables share. For example, 4 areas over a 3-year range give
                        // 12 rows. An inverted range gives none.
                        foreach (DataRow dr in ds_temp.Tables["utstyr_temp"].Rows)
                        {
                            for (int i = i_from; i <= i_to; i++)
                            {
                                DataRow dro = ds_bldata.Tables["utstyr_" + s_table].NewRow();
                                foreach (DataColumn dc in ds_bldata.Tables["utstyr_" + s_table].Columns)
                                {
                                    if (dr.Table.Columns.Contains(dc.ColumnName))
                                    {
                                        dro[dc.ColumnName] = dr[dc.ColumnName];
                                    }
                                }
                                dro["aar"] = i;
                                ds_bldata.Tables["utstyr_" + s_table].Rows.Add(dro);
                            }
                        }
                        ds_bldata.Tables["utstyr_" + s_table].AcceptChanges();
                    }
                }
                // Reached only when the master rows loaded without error.
                DownTimeData(s_groupby, s_table, s_jobtype);
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException dbex)
            {
                // Errors are shown here and not passed on. The constructor then goes on to build
                // the bands with whatever was loaded.
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }

        // dobler enkle anførselstegn i verdier som settes inn i SQL-tekst
        private static string SqlText(string s_value)
        {
            // A null parameter becomes an empty pattern.
            if (s_value == null)
            {
                return "";
            }
            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Fills nedetid_&lt;block&gt; with downtime hours summed over the s_groupby columns. It
        /// uses rows of t24jobb_historikk with systemstatus 'L' and status_k other than 'I', joined
        /// to utstyr on objid and filtered by the report parameters and s_jobtype.
        /// </summary>
        private void DownTimeData(string s_groupby, string s_table, string s_jobtype)
        {
            string s_errmsg = "OK";
            try
            {
                // Period blocks keep jobs whose pabegynt_dato lies between FraDato and TilDato,
                // both ends included.
                string s_datofilt = " and " + FDVLib.isyDBC.isyDateCompare("j.pabegynt_dato", reppar.FraDato, ">=") + " and " + FDVLib.isyDBC.isyDateCompare("j.pabegynt_dato", reppar.TilDato, "<=") + " ";
                // Year blocks replace the date filter with the year of pabegynt_dato between
                // AarFra and AarTil, both ends included.
                if (s_table.IndexOf("aar") > -1)
                {
                    int i_from = System.Convert.ToInt32(reppar.AarFra);
                    int i_to = System.Convert.ToInt32(reppar.AarTil);
                    s_datofilt = " and " + FDVLib.isyDBC.isyYearToInt("j.pabegynt_dato") + " >= " + i_from.ToString() + " and " + FDVLib.isyDBC.isyYearToInt("j.pabegynt_dato") + " <= " + i_to.ToString() + " ";
                }

                // nedetid regnes om til timer
                string s_ustypesql =
                "select "
               + FDVLib.isyDBC.isyNvl("sum(case when j.ned_enh = 'D' then nedetid * 24 when j.ned_enh = 'U' then nedetid * 24 * 7 when ned_enh = 'M' then nedetid * 24 * 30 when ned_enh = 'A' then nedetid * 24 * 365 else nedetid end)", "0") + " nedetid, " + s_groupby + " "
               + "from t24jobb_historikk j, utstyr u "
               + "where j.systemstatus = 'L' "
               + s_datofilt
               + "and " + FDVLib.isyDBC.isyNvl("j.jobbspes_k", "'.'") + " like '" + SqlText(reppar.JobbspesKode) + "' "
               + "and " + FDVLib.isyDBC.isyNvl("j.jobbkat_k", "'.'") + " like '" + SqlText(reppar.AnsvAvd) + "' "
               + "and " + FDVLib.isyDBC.isyNvl("j.utf_avd", "'.'") + " like '" + SqlText(reppar.UtfAvd) + "' "
               + "and j.status_k <> 'I' "
               + "and j.objid = u.objid "
               + "and " + FDVLib.isyDBC.isyNvl("u.eier", "'.'") + " like '" + SqlText(reppar.Utstyrseier) + "' " + reppar.UstyrsWhere + " "
               + s_jobtype
               + " group by " + s_groupby.Replace(" aar", "");
 
                // Each ned_enh unit is converted to hours: D times 24, U times 168, M times 720, A
                // times 8760, and any other unit as stored. So 2 with unit U gives 336. The
                // parameters are matched with LIKE, with isyNvl giving a '.' fallback for null
                // columns. GROUP BY uses s_groupby with " aar" removed, so the year expression is
                // grouped without its alias.
                s_errmsg = conn.GetDataSet(ds_bldata, "nedetid_" + s_table, s_ustypesql);
                if (s_errmsg != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_errmsg);
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException dbex)
            {
                // Errors are shown here and not passed on, so the block's detail table keeps
                // whatever rows it already had.
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
