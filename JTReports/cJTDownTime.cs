/*
 * Builds a report of equipment-area downtime in hours for unplanned and planned jobs, both over a
 * date period and year by year. The constructor clones a database connection and reads the filters
 * into reppar. It then creates an in-memory DataSet of four area tables, each linked to a child
 * downtime table on the area key columns. For each enabled category it loads area rows and
 * downtime sums and attaches a DetailReportBand with header, detail and footer bands. Area rows
 * get their downtime from a computed column that sums the related child rows, and BeforePrint
 * handlers turn the bound objid into an area label and add the hours unit. CreateDataSet must run
 * before GetAreaData, and the year band fields must be assigned before AddSection uses them.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using DevExpress.XtraReports.UI;
using JTLib;
using JTUserMessage;
using WELDEBEX;
using JTDBConn;

namespace JTReports
{
    /// <summary>
    /// The whole report is built in the constructor; the band builders and print handlers share
    /// ds_bldata, reppar and conn.
    /// </summary>
    public class cJTDownTime : cJTReportTemplet
    {
        /// <summary>
        /// Connection cloned from the start-up credentials; it serves the queries and every
        /// GetUserMessage text lookup, including those made while printing.
        /// </summary>
        private cDBConn conn;
        /// <summary>
        /// Holds eight tables: utstyr_&lt;kind&gt; area rows and nedetid_&lt;kind&gt; downtime
        /// rows, for kind periode_ufor, periode_plan, aar_ufor and aar_plan. Report controls bind
        /// to it through "table.column" paths.
        /// </summary>
        private DataSet ds_bldata;
        /// <summary>
        /// Bands for the four sections. The two year bands must exist before AddSection runs,
        /// because AddSection adds group header and footer bands to them directly.
        /// </summary>
        private DetailReportBand detrep_periode_ufor;
        private DetailReportBand detrep_periode_plan;
        private DetailReportBand detrep_aar_ufor;
        private DetailReportBand detrep_aar_plan;
        /// <summary>
        /// Parsed filter and sort choices: area level, section flags, dates, years and extra SQL
        /// fragments all come from here.
        /// </summary>
        private cReportParams reppar;

        #region createDataset

        /// <summary>
        /// Creates an empty area table with objid, key columns k1..k10 and navn, matching the
        /// columns GetAreaData selects.
        /// </summary>
        private void AddUtstyr(string s_table)
        {
            DataTable dt_table = new DataTable(s_table);
            dt_table.Columns.Add(new DataColumn("objid", typeof(int)));
            dt_table.Columns.Add(new DataColumn("k1", typeof(string)));
            dt_table.Columns.Add(new DataColumn("k2", typeof(string)));
            dt_table.Columns.Add(new DataColumn("k3", typeof(string)));
            dt_table.Columns.Add(new DataColumn("k4", typeof(string)));
            dt_table.Columns.Add(new DataColumn("k5", typeof(string)));
            dt_table.Columns.Add(new DataColumn("k6", typeof(string)));
            dt_table.Columns.Add(new DataColumn("k7", typeof(string)));
            dt_table.Columns.Add(new DataColumn("k8", typeof(string)));
            dt_table.Columns.Add(new DataColumn("k9", typeof(string)));
            dt_table.Columns.Add(new DataColumn("k10", typeof(string)));
            dt_table.Columns.Add(new DataColumn("navn", typeof(string)));
            // Tables whose name contains "aar" get an int year column, so that each area can be
            // repeated once per year.
            if (s_table.IndexOf("aar") > -1)
            {
                dt_table.Columns.Add(new DataColumn("aar", typeof(int)));
            }

            ds_bldata.Tables.Add(dt_table);
        }

        /// <summary>
        /// Creates the child downtime table for a period section and links it to the area table on
        /// the first OmradeNivaa key columns, so that downtime grouped by those keys lands under
        /// every area sharing them. Levels 1 through 5 are handled; for any other level no child
        /// table, relation or nedetid column is added.
        /// </summary>
        private void AddDetailPeriod(string s_dettable, DataTable dt_backlog)
        {
            DataTable dt_ndetid = new DataTable(s_dettable);
            dt_ndetid.Columns.Add(new DataColumn("nedetid", typeof(int)));
            // The parent and child key arrays must have the same length and the same column order,
            // k1 first.
            DataColumn[] dc_par = null;
            DataColumn[] dc_chi = null;
            if (reppar.OmradeNivaa == 1)
            {
                dc_par = new DataColumn[] { dt_backlog.Columns["k1"] };
                dt_ndetid.Columns.Add(new DataColumn("k1", typeof(string)));
                dc_chi = new DataColumn[] { dt_ndetid.Columns["k1"] };
            }
            else if (reppar.OmradeNivaa == 2)
            {
                dc_par = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"] };
                dt_ndetid.Columns.Add(new DataColumn("k1", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k2", typeof(string)));
                dc_chi = new DataColumn[] { dt_ndetid.Columns["k1"], dt_ndetid.Columns["k2"] };
            }
            else if (reppar.OmradeNivaa == 3)
            {
                dc_par = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"] };
                dt_ndetid.Columns.Add(new DataColumn("k1", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k2", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k3", typeof(string)));
                dc_chi = new DataColumn[] { dt_ndetid.Columns["k1"], dt_ndetid.Columns["k2"], dt_ndetid.Columns["k3"] };
            }
            else if (reppar.OmradeNivaa == 4)
            {
                dc_par = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"], dt_backlog.Columns["k4"] };
                dt_ndetid.Columns.Add(new DataColumn("k1", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k2", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k3", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k4", typeof(string)));
                dc_chi = new DataColumn[] { dt_ndetid.Columns["k1"], dt_ndetid.Columns["k2"], dt_ndetid.Columns["k3"], dt_ndetid.Columns["k4"] };
            }
            else if (reppar.OmradeNivaa == 5)
            {
                dc_par = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"], dt_backlog.Columns["k4"], dt_backlog.Columns["k5"] };
                dt_ndetid.Columns.Add(new DataColumn("k1", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k2", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k3", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k4", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k5", typeof(string)));
                dc_chi = new DataColumn[] { dt_ndetid.Columns["k1"], dt_ndetid.Columns["k2"], dt_ndetid.Columns["k3"], dt_ndetid.Columns["k4"], dt_ndetid.Columns["k5"] };
            }

            // Both arrays are set together in every branch, so this is false only when the level
            // is outside 1..5.
            if (dc_par != null && dc_chi != null)
            {
                ds_bldata.Tables.Add(dt_ndetid);

                DataRelation rel = new DataRelation("det" + s_dettable, dc_par, dc_chi);
                ds_bldata.Relations.Add(rel);
                // The relation adds a unique constraint on the parent key columns and a foreign
                // key on the child columns. Areas at a deeper level share the same key prefix, and
                // a downtime row may carry keys no loaded area has, so enforcement is switched off
                // to let both tables fill.
                ds_bldata.EnforceConstraints = false;

                // Expression column that gives each area row the sum of nedetid over its related
                // child rows, or 0 when none match. Example at level 1: child rows (k1 'A', 5) and
                // (k1 'A', 3) give 8 on every area row whose k1 is 'A'.
                dt_backlog.Columns.Add("nedetid", typeof(double), "ISNULL(Sum(Child.nedetid),0)");
            }
        }

        /// <summary>
        /// Works like AddDetailPeriod, but the year column aar is appended to both key lists, so
        /// each area-year row sums only the downtime grouped for that year.
        /// </summary>
        private void AddDetailYear(string s_dettable, DataTable dt_backlog)
        {
            DataTable dt_ndetid = new DataTable(s_dettable);
            dt_ndetid.Columns.Add(new DataColumn("nedetid", typeof(int)));
            DataColumn[] dc_par = null;
            DataColumn[] dc_chi = null;
            if (reppar.OmradeNivaa == 1)
            {
                dc_par = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["aar"] };
                dt_ndetid.Columns.Add(new DataColumn("k1", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("aar", typeof(int)));
                dc_chi = new DataColumn[] { dt_ndetid.Columns["k1"], dt_ndetid.Columns["aar"] };
            }
            else if (reppar.OmradeNivaa == 2)
            {
                dc_par = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["aar"] };
                dt_ndetid.Columns.Add(new DataColumn("k1", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k2", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("aar", typeof(int)));
                dc_chi = new DataColumn[] { dt_ndetid.Columns["k1"], dt_ndetid.Columns["k2"], dt_ndetid.Columns["aar"] };
            }
            else if (reppar.OmradeNivaa == 3)
            {
                dc_par = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"], dt_backlog.Columns["aar"] };
                dt_ndetid.Columns.Add(new DataColumn("k1", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k2", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k3", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("aar", typeof(int)));
                dc_chi = new DataColumn[] { dt_ndetid.Columns["k1"], dt_ndetid.Columns["k2"], dt_ndetid.Columns["k3"], dt_ndetid.Columns["aar"] };
            }
            else if (reppar.OmradeNivaa == 4)
            {
                dc_par = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"], dt_backlog.Columns["k4"], dt_backlog.Columns["aar"] };
                dt_ndetid.Columns.Add(new DataColumn("k1", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k2", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k3", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k4", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("aar", typeof(int)));
                dc_chi = new DataColumn[] { dt_ndetid.Columns["k1"], dt_ndetid.Columns["k2"], dt_ndetid.Columns["k3"], dt_ndetid.Columns["k4"], dt_ndetid.Columns["aar"] };
            }
            else if (reppar.OmradeNivaa == 5)
            {
                dc_par = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"], dt_backlog.Columns["k4"], dt_backlog.Columns["k5"], dt_backlog.Columns["aar"] };
                dt_ndetid.Columns.Add(new DataColumn("k1", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k2", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k3", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k4", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("k5", typeof(string)));
                dt_ndetid.Columns.Add(new DataColumn("aar", typeof(int)));
                dc_chi = new DataColumn[] { dt_ndetid.Columns["k1"], dt_ndetid.Columns["k2"], dt_ndetid.Columns["k3"], dt_ndetid.Columns["k4"], dt_ndetid.Columns["k5"], dt_ndetid.Columns["aar"] };
            }

            if (dc_par != null && dc_chi != null)
            {
                ds_bldata.Tables.Add(dt_ndetid);

                DataRelation rel = new DataRelation("det" + s_dettable, dc_par, dc_chi);
                ds_bldata.Relations.Add(rel);
                ds_bldata.EnforceConstraints = false;

                // Example: child rows (k1 'A', aar 2020, 12) and (k1 'A', aar 2021, 4) give 12 on
                // the A/2020 area row and 4 on A/2021, while an A/2022 row gets 0.
                dt_backlog.Columns.Add("nedetid", typeof(double), "ISNULL(Sum(Child.nedetid),0)");
            }
        }

        /// <summary>
        /// Builds a fresh schema for all four sections, whichever ones are shown, so every table
        /// name used later exists. Each area table is added before its child table because the
        /// relation needs the parent columns.
        /// </summary>
        private void CreateDataSet()
        {
            ds_bldata = new DataSet();

            AddUtstyr("utstyr_periode_ufor");
            DataTable dt_backlog = ds_bldata.Tables["utstyr_periode_ufor"];
            AddDetailPeriod("nedetid_periode_ufor", dt_backlog);

            AddUtstyr("utstyr_periode_plan");
            DataTable dt_backlog2 = ds_bldata.Tables["utstyr_periode_plan"];
            AddDetailPeriod("nedetid_periode_plan", dt_backlog2);

            AddUtstyr("utstyr_aar_ufor");
            DataTable dt_backlog3 = ds_bldata.Tables["utstyr_aar_ufor"];
            AddDetailYear("nedetid_aar_ufor", dt_backlog3);

            AddUtstyr("utstyr_aar_plan");
            DataTable dt_backlog4 = ds_bldata.Tables["utstyr_aar_plan"];
            AddDetailYear("nedetid_aar_plan", dt_backlog4);

        }
        #endregion


        #region CreateReport

        /// <summary>
        /// When the cloned connection does not report "OK", no parameters are read and the report
        /// gets no data bands. Sections appear in a fixed order (unplanned period, planned period,
        /// unplanned per year, planned per year), each one only if VisUforutsette or VisPlanlagte
        /// allows it.
        /// </summary>
        public cJTDownTime(string s_header, ArrayList a_where, ArrayList a_sort)
            : base(s_header)
        {
            conn = cDBConn.CloneCurrentConnection(JTLib.cStartData.IsOsUser, JTLib.cStartData.JTUser, JTLib.cStartData.JTDBName, JTLib.cStartData.JTPwd, JTLib.cStartData.DBProviderType, JTLib.cStartData.DBProvider);
            if (conn.DBStatus() == "OK")
            {
                reppar = new cReportParams(a_where, a_sort);
                // The parameter form is added only when filters were passed in.
                if (a_where != null && a_where.Count > 0)
                {
                    AddParameterForm(Detail, a_where, a_sort);
                }

                // Must come before any GetAreaData call, because that method fills these tables by
                // name.
                CreateDataSet();


                if (reppar.VisUforutsette)
                {
                    // Unplanned jobs are those whose jobbspes_k is '**' or '§*'; the planned
                    // sections use NOT IN on the same list. GetAreaData reports fetch errors
                    // itself, so the band below is still added, possibly over empty tables.
                    GetAreaData(reppar.GroupByOmrade, "periode_ufor", " and jobbspes_k in ('**','§*')");
                    #region detrep utstyr periode
                    detrep_periode_ufor = new DetailReportBand();
                    // The band iterates the area table, and the controls inside it bind to columns
                    // of that same table.
                    detrep_periode_ufor.DataSource = ds_bldata;
                    detrep_periode_ufor.DataMember = "utstyr_periode_ufor";
                    detrep_periode_ufor.Bands.Add(AddHeader("utstyr_periode_ufor"));
                    detrep_periode_ufor.Bands.Add(AddSection("utstyr_periode_ufor"));
                    detrep_periode_ufor.Bands.Add(AddSummary("utstyr_periode_ufor"));
                    this.Bands.Add(detrep_periode_ufor);
                    #endregion
                }

                if (reppar.VisPlanlagte)
                {
                    GetAreaData(reppar.GroupByOmrade, "periode_plan", " and jobbspes_k not in ('**','§*')");
                    #region detrep utstyr periode
                    detrep_periode_plan = new DetailReportBand();
                    detrep_periode_plan.DataSource = ds_bldata;
                    detrep_periode_plan.DataMember = "utstyr_periode_plan";
                    detrep_periode_plan.Bands.Add(AddHeader("utstyr_periode_plan"));
                    detrep_periode_plan.Bands.Add(AddSection("utstyr_periode_plan"));
                    detrep_periode_plan.Bands.Add(AddSummary("utstyr_periode_plan"));
                    this.Bands.Add(detrep_periode_plan);
                    #endregion
                }

                if (reppar.VisUforutsette)
                {
                    // For year sections the year expression is put in front of the grouping list,
                    // so downtime is summed per year as well as per area key. DownTimeData strips
                    // the alias before using this list in GROUP BY.
                    GetAreaData("to_number(to_char(pabegynt_dato,'YYYY')) aar, " + reppar.GroupByOmrade, "aar_ufor", " and jobbspes_k in ('**','§*')");
                    #region detrep utstyr aar
                    detrep_aar_ufor = new DetailReportBand();
                    detrep_aar_ufor.DataSource = ds_bldata;
                    detrep_aar_ufor.DataMember = "utstyr_aar_ufor";
                    // AddSection needs detrep_aar_ufor already assigned, because it adds this
                    // band's group header and footer to it.
                    detrep_aar_ufor.Bands.Add(AddHeader("utstyr_aar_ufor"));
                    detrep_aar_ufor.Bands.Add(AddSection("utstyr_aar_ufor"));
                    detrep_aar_ufor.Bands.Add(AddSummary("utstyr_aar_ufor"));
                    this.Bands.Add(detrep_aar_ufor);
                    #endregion
                }

                if (reppar.VisPlanlagte)
                {
                    GetAreaData("to_number(to_char(pabegynt_dato,'YYYY')) aar, " + reppar.GroupByOmrade, "aar_plan", " and jobbspes_k not in ('**','§*')");
                    #region detrep utstyr aar
                    detrep_aar_plan = new DetailReportBand();
                    detrep_aar_plan.DataSource = ds_bldata;
                    detrep_aar_plan.DataMember = "utstyr_aar_plan";
                    detrep_aar_plan.Bands.Add(AddHeader("utstyr_aar_plan"));
                    detrep_aar_plan.Bands.Add(AddSection("utstyr_aar_plan"));
                    detrep_aar_plan.Bands.Add(AddSummary("utstyr_aar_plan"));
                    this.Bands.Add(detrep_aar_plan);
                    #endregion
                }
            }
        }

        /// <summary>
        /// Report header for one section: a title line plus a period line, shown as start and end
        /// dates for period tables and as start and end years for year tables. An unknown table
        /// name leaves both texts empty.
        /// </summary>
        private ReportHeaderBand AddHeader(string s_table)
        {
            #region band definition
            ReportHeaderBand header = new ReportHeaderBand();
            header.KeepTogether = true;
            #endregion

            string s_heading = "";
            string s_subheading = "";
            if (s_table == "utstyr_periode_ufor")
            {
                // Each text is looked up by key through conn.
                s_heading = cJTApplicationText.GetUserMessage(conn, "MDownTimePeriod");
                s_subheading = cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.FraDato.ToShortDateString() + " - " + reppar.TilDato.ToShortDateString();
            }
            else
                if (s_table == "utstyr_periode_plan")
                {
                    s_heading = cJTApplicationText.GetUserMessage(conn, "MDownTimePeriodP");
                    s_subheading = cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.FraDato.ToShortDateString() + " - " + reppar.TilDato.ToShortDateString();
                }
            else if (s_table == "utstyr_aar_ufor")
            {
                s_heading = cJTApplicationText.GetUserMessage(conn, "MDownTimeAar");
                s_subheading = cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.AarFra + " - " + reppar.AarTil;
            }
            else if (s_table == "utstyr_aar_plan")
            {
                s_heading = cJTApplicationText.GetUserMessage(conn, "MDownTimeAarP");
                s_subheading = cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.AarFra + " - " + reppar.AarTil;
            }

            #region first line in heading
            cJTXRLine head_formtpl = new cJTXRLine();
            head_formtpl.Location = new Point(10, 10);
            head_formtpl.Width = 580;
            head_formtpl.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            head_formtpl.Text = s_heading;
            header.Controls.Add(head_formtpl);
            #endregion

            #region second line in heading
            XRLabel head_periode = new XRLabel();
            head_periode.Location = new Point(10, 40);
            head_periode.Width = 580;
            head_periode.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            head_periode.Text = s_subheading;
            header.Controls.Add(head_periode);
            #endregion

            // A height of 60 fits the two lines placed at 10 and 40.
            header.Height = 60;

            return header;
        }

        /// <summary>
        /// Footer for one section with title, period and totals. Period sections show one grand
        /// total bound to nedetid. Year sections show one line per year, computed here from the
        /// already filled area table, so this must run after GetAreaData.
        /// </summary>
        private ReportFooterBand AddSummary(string s_table)
        {
            #region band definition
            ReportFooterBand footer = new ReportFooterBand();
            footer.KeepTogether = true;
            #endregion

            string s_heading = "";
            string s_nedetid = "";
            string s_subheading = "";
            if (s_table == "utstyr_periode_ufor")
            {
                s_heading = cJTApplicationText.GetUserMessage(conn, "MDownTimePeriodTot");
                s_nedetid = cJTApplicationText.GetUserMessage(conn, "SumDownTimeUTot");
                s_subheading = cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.FraDato.ToShortDateString() + " - " + reppar.TilDato.ToShortDateString();
            }
            else
                if (s_table == "utstyr_periode_plan")
                {
                    s_heading = cJTApplicationText.GetUserMessage(conn, "MDownTimePeriodTotP");
                    s_nedetid = cJTApplicationText.GetUserMessage(conn, "SumDownTimeUTotP");
                    s_subheading = cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.FraDato.ToShortDateString() + " - " + reppar.TilDato.ToShortDateString();
                }
                else
                    if (s_table == "utstyr_aar_ufor")
                    {
                        s_heading = cJTApplicationText.GetUserMessage(conn, "MDownTimeAarTot");
                        s_nedetid = cJTApplicationText.GetUserMessage(conn, "SumDownTimeUTot");
                        s_subheading = cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.AarFra + " - " + reppar.AarTil;
                    }
                    else if (s_table == "utstyr_aar_plan")
                    {
                        s_heading = cJTApplicationText.GetUserMessage(conn, "MDownTimeAarTotP");
                        s_nedetid = cJTApplicationText.GetUserMessage(conn, "SumDownTimeUTotP");
                        s_subheading = cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.AarFra + " - " + reppar.AarTil;
                    }

            #region heading
            cJTXRLine head_formtpl = new cJTXRLine();
            head_formtpl.Location = new Point(10, 10);
            head_formtpl.Width = 580;
            head_formtpl.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            head_formtpl.Text = s_heading;
            footer.Controls.Add(head_formtpl);
            #endregion

            #region period
            XRLabel head_periode = new XRLabel();
            head_periode.Location = new Point(10, 40);
            head_periode.Width = 580;
            head_periode.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            head_periode.Text = s_subheading;
            footer.Controls.Add(head_periode);
            #endregion

            // Each table name contains either "periode" or "aar", and that choice picks the
            // layout.
            if (s_table.IndexOf("periode") > -1)
            {
                cJTXRLabel utf_txt1 = new cJTXRLabel();
                utf_txt1.Location = new Point(10, 70);
                utf_txt1.Width = 300;
                utf_txt1.Text = s_nedetid;
                footer.Controls.Add(utf_txt1);

                cJTXRText utf_txb1 = new cJTXRText();
                utf_txb1.DataBindings.Add(new XRBinding("Text", ds_bldata, s_table + ".nedetid"));
                utf_txb1.Summary = new XRSummary();
                utf_txb1.Summary.Func = DevExpress.XtraReports.UI.SummaryFunc.Sum;
                // Running over the whole report sums the nedetid of every area row printed in this
                // section.
                utf_txb1.Summary.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
                utf_txb1.Location = new Point(320, 70);
                utf_txb1.Width = 270;
                footer.Controls.Add(utf_txb1);

            }
            else
            {
                int i_start = System.Convert.ToInt32(reppar.AarFra);
                int i_slutt = System.Convert.ToInt32(reppar.AarTil);
                int i_hoyde = 70;
                // If AarTil is before AarFra, the footer gets no year lines.
                if (i_slutt >= i_start)
                {
                    for (int i = i_start; i <= i_slutt; i++)
                    {
                        cJTXRText utf_aar = new cJTXRText();
                        utf_aar.Location = new Point(10, i_hoyde);
                        utf_aar.Width = 100;
                        utf_aar.Text = i.ToString();
                        footer.Controls.Add(utf_aar);

                        cJTXRLabel utf_txt2 = new cJTXRLabel();
                        utf_txt2.Location = new Point(110, i_hoyde);
                        utf_txt2.Width = 300;
                        utf_txt2.Text = s_nedetid;
                        footer.Controls.Add(utf_txt2);

                        cJTXRText utf_txb2 = new cJTXRText();
                        utf_txb2.Location = new Point(420, i_hoyde);
                        utf_txb2.Width = 170;
                        // Sums the area rows' computed downtime for one year. With no matching
                        // rows Compute returns DBNull, whose text is empty, so only the hours word
                        // prints.
                        object i_sum = ds_bldata.Tables[s_table].Compute("Sum(nedetid)", "aar = " + i.ToString());
                        utf_txb2.Text = i_sum.ToString() + " " + cJTApplicationText.GetUserMessage(conn, "TextHours");
                        footer.Controls.Add(utf_txb2);

                        // Each year line sits 30 lower; for example, years 2020..2022 give lines
                        // at heights 70, 100 and 130.
                        i_hoyde = i_hoyde + 30;
                    }
                }


            }

            return footer;
        }

        /// <summary>
        /// Per-area detail layout. For period tables the area label and the downtime sit in the
        /// detail band, one block per area row. For year tables the area label moves to a group
        /// header keyed on k1..kOmradeNivaa, the detail shows one year and its downtime per row,
        /// and the separator line goes to a group footer.
        /// </summary>
        private DetailBand AddSection(string s_table)
        {
            #region band definition
            DetailBand trans_detail = new DetailBand();
            trans_detail.KeepTogether = true;
            #endregion
            string s_heading = "";
            string s_nedetid = "";
            if (s_table == "utstyr_periode_ufor")
            {
                s_heading = cJTApplicationText.GetUserMessage(conn, "MArea");
                s_nedetid = cJTApplicationText.GetUserMessage(conn, "SumDownTimeU");
            }
            else if (s_table == "utstyr_periode_plan")
            {
                s_heading = cJTApplicationText.GetUserMessage(conn, "MArea");
                s_nedetid = cJTApplicationText.GetUserMessage(conn, "SumDownTimeUP");
            }
            else if (s_table == "utstyr_aar_ufor")
            {
                s_heading = cJTApplicationText.GetUserMessage(conn, "MArea");
                s_nedetid = cJTApplicationText.GetUserMessage(conn, "SumDownTimeU");
            }
            else if (s_table == "utstyr_aar_plan")
            {
                s_heading = cJTApplicationText.GetUserMessage(conn, "MArea");
                s_nedetid = cJTApplicationText.GetUserMessage(conn, "SumDownTimeUP");
            }

            #region omraade data
            cJTXRLabel om_txt = new cJTXRLabel();
            om_txt.Location = new Point(10, 10);
            om_txt.Width = 300;
            om_txt.Text = s_heading;
            cJTXRText om_txb = new cJTXRText();
            om_txb.DataBindings.Add(new XRBinding("Text", ds_bldata, s_table + ".objid"));
            om_txb.Name = "txb_omr";
            om_txb.Tag = s_table;
            // Tag carries the table name, so the shared handler knows which table to look the
            // objid up in.
            om_txb.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_omr_BeforePrint);
            om_txb.Location = new Point(320, 10);
            om_txb.Width = 270;
            #endregion
            int i_left = 10;
            int i_top = 40;
            if (s_table.IndexOf("periode") > -1)
            {
                trans_detail.Controls.Add(om_txt);
                trans_detail.Controls.Add(om_txb);
            }
            else
            {
                #region group header
                GroupHeaderBand grhband1 = new GroupHeaderBand();
                grhband1.Height = 40;
                grhband1.Level = 0;
                // Grouping uses the same key depth as the relation, so areas that share their
                // first OmradeNivaa keys fall into the same group.
                for (int i = 1; i <= reppar.OmradeNivaa; i++)
                {
                    GroupField grhfield1 = new GroupField();
                    grhfield1.FieldName = "k" + i.ToString();
                    grhband1.GroupFields.Add(grhfield1);
                }
                if (s_table == "utstyr_aar_ufor")
                {
                    detrep_aar_ufor.Bands.Add(grhband1);
                }
                else
                {
                    detrep_aar_plan.Bands.Add(grhband1);
                }
                // In the year layout the area label lives in the group header and is not repeated
                // on every year row.
                grhband1.Controls.Add(om_txt);
                grhband1.Controls.Add(om_txb);

                cJTXRText aar1_txb = new cJTXRText();
                aar1_txb.DataBindings.Add(new XRBinding("Text", ds_bldata, s_table + ".aar"));
                aar1_txb.Location = new Point(10, 0);
                aar1_txb.Width = 100;
                trans_detail.Controls.Add(aar1_txb);
                // The year layout moves the downtime pair to the right of the year column and up
                // to the band top.
                i_left = 110;
                i_top = 0;
                #endregion group header
            }
            cJTXRLabel num_txt = new cJTXRLabel();
            num_txt.Location = new Point(i_left, i_top);
            num_txt.Width = 300;
            num_txt.Text = s_nedetid;
            trans_detail.Controls.Add(num_txt);

            cJTXRText num_txb = new cJTXRText();
            num_txb.DataBindings.Add(new XRBinding("Text", ds_bldata, s_table + ".nedetid"));
            num_txb.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_ant_plan_BeforePrint);
            num_txb.Location = new Point(i_left + 310, i_top);
            // Width shrinks as i_left grows so the right edge stays at 590: 270 for period tables,
            // 170 for year tables.
            num_txb.Width = 280 - i_left;
            trans_detail.Controls.Add(num_txb);

            XRLine form_footline = new XRLine();
            form_footline.ForeColor = Color.LightBlue;
            form_footline.LineWidth = 1;
            form_footline.LineDirection = LineDirection.Slant;
            // Period tables put the line at 60 with band height 70; year tables move it to the top
            // of a 10-high group footer, with detail height 20.
            form_footline.Location = new Point(10, i_top + 20);
            form_footline.Width = 580;
            if (s_table.IndexOf("periode") > -1)
            {
                trans_detail.Controls.Add(form_footline);
                trans_detail.Height = i_top + 30;
            }
            else
            {
                #region group footer
                GroupFooterBand grbfband2 = new GroupFooterBand();
                if (s_table == "utstyr_aar_ufor")
                {
                    detrep_aar_ufor.Bands.Add(grbfband2);
                }
                else
                {
                    detrep_aar_plan.Bands.Add(grbfband2);
                }
                form_footline.Top = 0;
                grbfband2.Controls.Add(form_footline);
                grbfband2.Height = 10;
                #endregion
                trans_detail.Height = 20;
            }
            return trans_detail;
        }

        /// <summary>
        /// Appends the localized hours word to each downtime value as it prints, looking the text
        /// up again on every print.
        /// </summary>
        private void txb_ant_plan_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRLabel n_txb = (XRLabel)sender;
            n_txb.Text = n_txb.Text + " " + cJTApplicationText.GetUserMessage(conn, "TextHours");
        }

        /// <summary>
        /// Replaces the bound objid with a label built from the area's key columns and name.
        /// Example: level 2 with k1 '10', k2 '3' and navn 'Pump' gives '10.3 - Pump'. If no row
        /// matches, the objid stays as printed.
        /// </summary>
        private void txb_omr_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRLabel o_txb = (XRLabel)sender;
            string s_table = o_txb.Tag.ToString();
            // The filter uses the objid text just bound. In year tables several rows share one
            // objid; the first is taken, and its keys and name are the same as on the others,
            // since all were copied from one area row.
            DataRow[] dr_parent = ds_bldata.Tables[s_table].Select("objid=" + o_txb.Text);
            if (dr_parent.Length > 0)
            {
                DataRow o_row = dr_parent[0];
                string s_omr = "";
                for (int i = 1; i <= reppar.OmradeNivaa; i++)
                {
                    s_omr = s_omr + "." + o_row["k" + i.ToString()].ToString();
                }
                if (s_omr.Length > 0)
                {
                    // Drops the leading dot added before k1.
                    s_omr = s_omr.Substring(1);
                }

                s_omr = s_omr + " - " + o_row["navn"].ToString();
                o_txb.Text = s_omr;
            }

        }

        #endregion Createreport

        #region GetData
        /// <summary>
        /// Loads the area rows for one section into utstyr_&lt;s_table&gt;, then calls DownTimeData
        /// to load its child downtime rows. Database errors are shown to the user and swallowed, so
        /// the caller carries on with whatever was loaded.
        /// </summary>
        private void GetAreaData(string s_groupby, string s_table, string s_jobtype)
        {
            string s_message = "OK";
            try
            {
                {
                    string s_sqlstring;
                    #region get data from database
                    s_sqlstring = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, objid, navn from utstyr where valid_areas and utstyr_k = 'AREA'";
                    // OmradeWhere is appended as raw SQL after the base conditions.
                    if (reppar.OmradeWhere.Length > 0)
                    {
                        s_sqlstring = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, objid, navn from utstyr where valid_areas and utstyr_k = 'AREA' " + reppar.OmradeWhere;
                    }
                    // The statement passes through ReplaceSQLText before it runs.
                    s_sqlstring = cJTGetDataLists.ReplaceSQLText(conn, s_sqlstring, "", "", "", null);
                    if (s_table.IndexOf("periode") > -1)
                    {
                        // Period tables take the area rows directly into the prepared table.
                        s_message = conn.GetDataSet(ref ds_bldata, "utstyr_" + s_table, s_sqlstring + " order by 1, 2, 3, 4, 5");
                        if (s_message != "OK")
                        {
                            throw new cDBException(s_message);
                        }
                    }
                    else
                    {
                        // Year tables need one row per area and year, so the areas are first
                        // loaded into a scratch DataSet.
                        DataSet ds_data = new DataSet();
                        s_message = conn.GetDataSet(ref ds_data, "utstyr_temp", s_sqlstring + " order by 1, 2, 3, 4, 5");
                        if (s_message != "OK")
                        {
                            throw new cDBException(s_message);
                        }

                        int i_start = System.Convert.ToInt32(reppar.AarFra);
                        int i_slutt = System.Convert.ToInt32(reppar.AarTil);
                        if (i_slutt >= i_start)
                        {
                            // Example: 4 areas and years 2019..2021 give 12 rows, each carrying
                            // one of those years in aar. If AarTil is before AarFra, no area rows
                            // are added at all.
                            foreach (DataRow dr1 in ds_data.Tables["utstyr_temp"].Rows)
                            {
                                for (int i = i_start; i <= i_slutt; i++)
                                {
                                    DataRow dr_new = ds_bldata.Tables["utstyr_" + s_table].NewRow();
                                    foreach (DataColumn dc in ds_bldata.Tables["utstyr_" + s_table].Columns)
                                    {

                                        // Copies only the columns both tables have, which leaves
                                        // aar to be set below.
                                        if (dr1.Table.Columns.Contains(dc.ColumnName))
                                        {
                                            dr_new[dc.ColumnName] = dr1[dc.ColumnName];
                                        }
                                    }
                                    dr_new["aar"] = i;
                                    ds_bldata.Tables["utstyr_" + s_table].Rows.Add(dr_new);
                                }
                            }
                            // Marks the copied rows as unchanged.
                            ds_bldata.Tables["utstyr_" + s_table].AcceptChanges();
                        }

                    }
                    // Runs for both layouts, once the area rows exist.
                    DownTimeData(s_groupby, s_table, s_jobtype);
                    #endregion
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }

        /// <summary>
        /// Sums downtime per area key, and per year for year tables, from the job history and loads
        /// it into nedetid_&lt;s_table&gt;, the child table linked in CreateDataSet. Errors are
        /// shown and swallowed, as in GetAreaData.
        /// </summary>
        private void DownTimeData(string s_groupby, string s_table, string s_jobtype)
        {
            string s_message = "OK";
            try
            {
                // The period filter compares Julian day numbers, so a job counts when its start
                // date falls on any day from FraDato to TilDato inclusive, whatever the time of
                // day.
                string s_perstr = " and to_number(to_char(j.pabegynt_dato,'J')) >= to_number(to_char(to_date('" + reppar.FraDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) and to_number(to_char(j.pabegynt_dato,'J')) <= to_number(to_char(to_date('" + reppar.TilDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) ";
                // Year tables replace the date filter with a year range on pabegynt_dato.
                if (s_table.IndexOf("aar") > -1)
                {
                    int i_aarfra = System.Convert.ToInt32(reppar.AarFra);
                    int i_aartil = System.Convert.ToInt32(reppar.AarTil);
                    s_perstr = " and to_number(to_char(j.pabegynt_dato,'YYYY')) >= " + i_aarfra.ToString() + " and to_number(to_char(j.pabegynt_dato,'YYYY')) <= " + i_aartil.ToString() + " ";
                }
                // Converts downtime to hours by ned_enh: D times 24, U times 168, M times 720, A
                // times 8760, and any other unit as is; for example 2 with unit U gives 336. The
                // LIKE filters turn nulls into '.' so that a wildcard pattern still matches them.
                // Removing " aar" from the grouping text drops the column alias, which GROUP BY
                // cannot take.
                string s_sqlstring = "select nvl(sum(decode(j.ned_enh, 'D', nedetid * 24, 'U', nedetid * 24 * 7, 'M', nedetid * 24 * 30, 'A', nedetid * 24 * 365, nedetid)), 0) nedetid, " + s_groupby +
                    " from t24jobb_historikk j, utstyr u where j.systemstatus = 'L' " + s_perstr +
                    " and nvl(j.jobbspes_k,'.') like '" + SqlQuote(reppar.JobbspesKode) + "' and nvl(j.jobbkat_k,'.') like '" + SqlQuote(reppar.AnsvAvd) + "' and nvl(j.utf_avd,'.') like '" + SqlQuote(reppar.UtfAvd) +
                    "' and j.status_k <> 'I' and j.objid = u.objid and nvl(u.eier,'.') like '" + SqlQuote(reppar.Utstyrseier) + "' " +
                    reppar.UstyrsWhere + " " + s_jobtype +
                    " group by " + s_groupby.Replace(" aar", "");
                s_message = conn.GetDataSet(ref ds_bldata, "nedetid_" + s_table, s_sqlstring);
                if (s_message != "OK")
                {
                    throw new cDBException(s_message);
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }

        }

        /// <summary>
        /// Doubles single quotes so a value stays one SQL string literal. A null comes back
        /// unchanged, and concatenating it adds nothing.
        /// </summary>
        private static string SqlQuote(string s_value)
        {
            if (s_value == null)
            {
                return s_value;
            }
            return s_value.Replace("'", "''");
        }
        #endregion

        #region dispose

        /// <summary>
        /// Only forwards to the base report.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion


    }
}
