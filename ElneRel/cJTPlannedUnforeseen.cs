/*
 * Builds a DevExpress report that, for each area row of the utstyr table, counts jobs of two kinds
 * (tagged UFOR and UTF) in a date range and shows both counts and their ratio. The constructor
 * first clones a connection. It then creates a DataSet whose antall table is related to utstyr on
 * the area key columns, fills utstyr with areas and antall with grouped job counts, and adds
 * header, detail and footer bands bound to utstyr. Expression columns on utstyr sum the child
 * counts and compute the ratio, while BeforePrint handlers replace bound objid values with area
 * labels and formatted ratios. ds_bldata and reppar are shared by every step, so the data set must
 * exist before any query fills it.
 */
using DevExpress.XtraReports.UI;
using FDVSQL;
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using JTReports;

namespace ElneRel {
    public class cJTPlannedUnforeseen : cJTReportTemplet {
        /// <summary>
        /// Connection cloned in the constructor from start-up settings; every query and every
        /// localized text lookup in this class goes through it.
        /// </summary>
        private CommonLibraries.DatabaseManager.DatabaseHandler conn;
        /// <summary>
        /// Holds the utstyr table of areas, the antall table of job counts and the relation between
        /// them; bands bind to it and the print handlers query it.
        /// </summary>
        private DataSet ds_bldata;
        private DetailReportBand detrep;
        /// <summary>
        /// Filter and grouping settings built from the where and sort lists; OmradeNivaa decides
        /// how many k columns make up the area key.
        /// </summary>
        private cReportParams reppar;

        /// <summary>
        /// Creates the table the area query fills; its column names match the select list in
        /// GetAreaData, and objid is typed int so the objid= filters in txb_omr_BeforePrint compare
        /// numbers.
        /// </summary>
        private void AddUtstyr(string s_table)
        {
            DataTable dt_system = new DataTable(s_table);
            dt_system.Columns.Add(new DataColumn("objid", typeof(int)));
            dt_system.Columns.Add(new DataColumn("k1", typeof(string)));
            dt_system.Columns.Add(new DataColumn("k2", typeof(string)));
            dt_system.Columns.Add(new DataColumn("k3", typeof(string)));
            dt_system.Columns.Add(new DataColumn("k4", typeof(string)));
            dt_system.Columns.Add(new DataColumn("k5", typeof(string)));
            dt_system.Columns.Add(new DataColumn("k6", typeof(string)));
            dt_system.Columns.Add(new DataColumn("k7", typeof(string)));
            dt_system.Columns.Add(new DataColumn("k8", typeof(string)));
            dt_system.Columns.Add(new DataColumn("k9", typeof(string)));
            dt_system.Columns.Add(new DataColumn("k10", typeof(string)));
            dt_system.Columns.Add(new DataColumn("navn", typeof(string)));
            ds_bldata.Tables.Add(dt_system);
        }

        /// <summary>
        /// Creates a two-column table of jobbkat_k and navn under the given name and adds it to
        /// ds_bldata.
        /// </summary>
        private void AddDepartment(string s_table)
        {
            DataTable dt_department = new DataTable(s_table);
            dt_department.Columns.Add(new DataColumn("jobbkat_k", typeof(string)));
            dt_department.Columns.Add(new DataColumn("navn", typeof(string)));
            ds_bldata.Tables.Add(dt_department);
        }

        /// <summary>
        /// Creates the count table named s_dettable, relates it to dt_backlog and adds sum and
        /// ratio expression columns to dt_backlog. A name starting with antall keys the relation on
        /// k1 up to the k column at OmradeNivaa (1 to 5), so at level 2 a count row with k1 A and
        /// k2 B belongs to the area row with the same k1 and k2. Any other name keys on a single
        /// department column. For an OmradeNivaa outside 1 to 5, parent and child stay null and
        /// nothing is added.
        /// </summary>
        private void AddDetail(string s_dettable, DataTable dt_backlog)
        {
        
            DataTable dt = new DataTable(s_dettable);
            DataColumn[] parent = null;
            DataColumn[] child = null;

            if (s_dettable.IndexOf("antall") == 0) {
                if (reppar.OmradeNivaa == 1) {
                    parent = new DataColumn[] { dt_backlog.Columns["k1"] };
                    dt.Columns.Add(new DataColumn("antall", typeof(int)));
                    dt.Columns.Add(new DataColumn("k1", typeof(string)));
                    dt.Columns.Add(new DataColumn("anttype", typeof(string)));
                    child = new DataColumn[] { dt.Columns["k1"] };
                }
                else if (reppar.OmradeNivaa == 2) {
                    parent = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"] };
                    dt.Columns.Add(new DataColumn("antall", typeof(int)));
                    dt.Columns.Add(new DataColumn("k1", typeof(string)));
                    dt.Columns.Add(new DataColumn("k2", typeof(string)));
                    dt.Columns.Add(new DataColumn("anttype", typeof(string)));
                    child = new DataColumn[] { dt.Columns["k1"], dt.Columns["k2"] };
                }
                else if (reppar.OmradeNivaa == 3) {
                    parent = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"] };
                    dt.Columns.Add(new DataColumn("antall", typeof(int)));
                    dt.Columns.Add(new DataColumn("k1", typeof(string)));
                    dt.Columns.Add(new DataColumn("k2", typeof(string)));
                    dt.Columns.Add(new DataColumn("k3", typeof(string)));
                    dt.Columns.Add(new DataColumn("anttype", typeof(string)));
                    child = new DataColumn[] { dt.Columns["k1"], dt.Columns["k2"], dt.Columns["k3"] };
                }
                else if (reppar.OmradeNivaa == 4) {
                    parent = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"], dt_backlog.Columns["k4"] };
                    dt.Columns.Add(new DataColumn("antall", typeof(int)));
                    dt.Columns.Add(new DataColumn("k1", typeof(string)));
                    dt.Columns.Add(new DataColumn("k2", typeof(string)));
                    dt.Columns.Add(new DataColumn("k3", typeof(string)));
                    dt.Columns.Add(new DataColumn("k4", typeof(string)));
                    dt.Columns.Add(new DataColumn("anttype", typeof(string)));
                    child = new DataColumn[] { dt.Columns["k1"], dt.Columns["k2"], dt.Columns["k3"], dt.Columns["k4"] };
                }
                else if (reppar.OmradeNivaa == 5) {
                    parent = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"], dt_backlog.Columns["k4"], dt_backlog.Columns["k5"] };
                    dt.Columns.Add(new DataColumn("antall", typeof(int)));
                    dt.Columns.Add(new DataColumn("k1", typeof(string)));
                    dt.Columns.Add(new DataColumn("k2", typeof(string)));
                    dt.Columns.Add(new DataColumn("k3", typeof(string)));
                    dt.Columns.Add(new DataColumn("k4", typeof(string)));
                    dt.Columns.Add(new DataColumn("k5", typeof(string)));
                    dt.Columns.Add(new DataColumn("anttype", typeof(string)));
                    child = new DataColumn[] { dt.Columns["k1"], dt.Columns["k2"], dt.Columns["k3"], dt.Columns["k4"], dt.Columns["k5"] };
                }
            }
            else {
                // Names starting with exec key the child on utf_avd and other names on jobbkat_k,
                // while the parent side is jobbkat_k of dt_backlog in both cases.
                string dkname = "jobbkat_k";
                if (s_dettable.IndexOf("exec") == 0) dkname = "utf_avd";
                parent = new DataColumn[] { dt_backlog.Columns["jobbkat_k"] };
                dt.Columns.Add(new DataColumn("antall", typeof(int)));
                dt.Columns.Add(new DataColumn(dkname, typeof(string)));
                dt.Columns.Add(new DataColumn("anttype", typeof(string)));
                child = new DataColumn[] { dt.Columns[dkname] };
            }
            if (parent != null && child != null) {
                // Splits antall by anttype, so a UFOR row with antall 3 gives ant_ufor 3 and
                // ant_utf 0; the parent sums below then total each kind separately.
                dt.Columns.Add("ant_ufor", typeof(double), "iif(anttype='UFOR',antall,0)");
                dt.Columns.Add("ant_utf", typeof(double), "iif(anttype='UTF',antall,0)");
                ds_bldata.Tables.Add(dt);
                // Adding a relation by default also creates a unique constraint on the parent
                // columns and a foreign key on the child columns; EnforceConstraints below stops
                // these from being checked, so rows that do not satisfy them still load.
                DataRelation dtrel = new DataRelation("det" + s_dettable, parent, child);
                ds_bldata.Relations.Add(dtrel);

                //
                //	these setting will lead to a speedup
                //
                ds_bldata.EnforceConstraints = false;

                // Child refers to the single relation added above; ISNULL makes an area with no
                // count rows show 0 instead of null.
                dt_backlog.Columns.Add("ant_ufor", typeof(double), "ISNULL(Sum(Child.ant_ufor),0)");
                dt_backlog.Columns.Add("ant_utf", typeof(double), "ISNULL(Sum(Child.ant_utf),0)");
                // When ant_utf is 0 the ratio is the marker -99, which txb_omr_BeforePrint prints
                // as ??; otherwise ufor 3 and utf 4 give 0.75.
                dt_backlog.Columns.Add("forhold", typeof(double), "iif(ant_utf=0,-99,ISNULL(ant_ufor,0)/ISNULL(ant_utf,1))");
            }
        }

        /// <summary>
        /// Must run before GetAreaData, because the relation and expression columns have to exist
        /// on the tables before the queries fill them.
        /// </summary>
        private void CreateDataSet()
        {
            ds_bldata = new DataSet();
            AddUtstyr("utstyr");
            DataTable dt_system = ds_bldata.Tables["utstyr"];

            AddDetail("antall", dt_system);
        }

        /// <summary>
        /// Builds the whole report at construction time; if the database status is not OK, nothing
        /// is read and no data bands are added here.
        /// </summary>
        public cJTPlannedUnforeseen(string s_header, ArrayList a_where, ArrayList a_sort)
            : base(s_header)
        {
            conn =
                CommonLibraries.DatabaseManager.DatabaseHandler.CloneCurrentConnection(
                    FDVLib.cStartData.IsOsUser,
                    FDVLib.cStartData.JTUser,
                    FDVLib.cStartData.JTDBName,
                    FDVLib.cStartData.JTPwd,
                    FDVLib.cStartData.DBProviderType,
                    FDVLib.cStartData.DBProvider);
            if (conn.DatabaseStatus() == "OK") {
                reppar = new cReportParams(a_where, a_sort);
                // The parameter form is added to the Detail band only when there are where
                // conditions to show.
                if (a_where != null && a_where.Count > 0) {
                    this.AddParameterForm(Detail, a_where, a_sort);
                }
                // The tables and relation are created first, then filled, and only afterwards is
                // the band given ds_bldata as its source.
                CreateDataSet();
                GetAreaData();

                // The detail report band prints its detail band once per utstyr row, so each area
                // gets its own section between one header and one footer.
                detrep = new DetailReportBand();
                detrep.DataSource = ds_bldata;
                detrep.DataMember = "utstyr";

                detrep.Bands.Add(AddHeader());
                detrep.Bands.Add(AddSection());
                detrep.Bands.Add(AddSummary());

                this.Bands.Add(detrep);
            }
        }

        /// <summary>
        /// Builds the report header: a localized title line and a centred label with the localized
        /// period word followed by FraDato and TilDato in short date format.
        /// </summary>
        private ReportHeaderBand AddHeader()
        {
            ReportHeaderBand header = new ReportHeaderBand();
            header.KeepTogether = true;
            string s_text = "";
            string s_date = "";
            s_text = FDVLib.cJTApplicationText.GetUserMessage(conn, "NOOFPLU");
            s_date = FDVLib.cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.FraDato.ToShortDateString() + " - " + reppar.TilDato.ToShortDateString();

            cJTXRLine ln_line = new cJTXRLine();
            ln_line.Location = new Point(10, 10);
            ln_line.Width = 580;
            ln_line.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            ln_line.Text = s_text;
            header.Controls.Add(ln_line);

            DevExpress.XtraReports.UI.XRLabel l_date = new DevExpress.XtraReports.UI.XRLabel();
            l_date.Location = new Point(10, 40);
            l_date.Width = 580;
            l_date.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            l_date.Text = s_date;
            header.Controls.Add(l_date);
         
            header.Height = 60;
            return header;
        }

        /// <summary>
        /// Builds the footer with the period, report-wide sums of ant_ufor and ant_utf over all
        /// area rows, and a total ratio line that is filled at print time.
        /// </summary>
        private ReportFooterBand AddSummary()
        {
            ReportFooterBand footer = new ReportFooterBand();
            footer.KeepTogether = true;
            string s_text2 = FDVLib.cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.FraDato.ToShortDateString() + " - " + reppar.TilDato.ToShortDateString();
            string s_text1 = FDVLib.cJTApplicationText.GetUserMessage(conn, "NOOFPLUTot");

            cJTXRLine ln_line = new cJTXRLine();
            ln_line.Location = new Point(10, 10);
            ln_line.Width = 580;
            ln_line.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            ln_line.Text = s_text1;
            footer.Controls.Add(ln_line);

            DevExpress.XtraReports.UI.XRLabel t_text2 = new DevExpress.XtraReports.UI.XRLabel();
            t_text2.Location = new Point(10, 40);
            t_text2.Width = 580;
            t_text2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            t_text2.Text = s_text2;
            footer.Controls.Add(t_text2);

            cJTXRLabel l_unfor = new cJTXRLabel();
            l_unfor.Location = new Point(10, 70);
            l_unfor.Width = 200;
            l_unfor.Text = (FDVLib.cJTApplicationText.GetUserMessage(conn, "NoofUfor"));
            footer.Controls.Add(l_unfor);

            cJTXRText txb_unfor = new cJTXRText();
            // Sum with Running set to Report adds ant_ufor of every utstyr row printed, so the
            // field shows the grand total rather than the last row's value.
            txb_unfor.DataBindings.Add(new DevExpress.XtraReports.UI.XRBinding("Text", ds_bldata, "utstyr.ant_ufor"));
            txb_unfor.Summary = new DevExpress.XtraReports.UI.XRSummary();
            txb_unfor.Summary.Func = DevExpress.XtraReports.UI.SummaryFunc.Sum;
            txb_unfor.Summary.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            txb_unfor.Location = new Point(220, 70);
            txb_unfor.Width = 370;
            footer.Controls.Add(txb_unfor);

            cJTXRLabel l_utf = new cJTXRLabel();
            l_utf.Location = new Point(10, 100);	
            l_utf.Width = 200;
            l_utf.Text = (FDVLib.cJTApplicationText.GetUserMessage(conn, "NoofUtf"));
            footer.Controls.Add(l_utf);

            cJTXRText txb_utf = new cJTXRText();
            txb_utf.DataBindings.Add(new DevExpress.XtraReports.UI.XRBinding("Text", ds_bldata, "utstyr.ant_utf"));
            txb_utf.Summary = new DevExpress.XtraReports.UI.XRSummary();
            txb_utf.Summary.Func = DevExpress.XtraReports.UI.SummaryFunc.Sum;
            txb_utf.Summary.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            txb_utf.Location = new Point(220, 100);
            txb_utf.Width = 370;
            footer.Controls.Add(txb_utf);

            cJTXRLabel l_forh = new cJTXRLabel();
            l_forh.Location = new Point(10, 130);
            l_forh.Width = 200;
            l_forh.Text = (FDVLib.cJTApplicationText.GetUserMessage(conn, "Mforhold"));
            footer.Controls.Add(l_forh);

            // Has no binding; txb_total_backlog_BeforePrint writes its text from sums computed
            // directly on the table.
            cJTXRText txb_forh1 = new cJTXRText();
            txb_forh1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_total_backlog_BeforePrint);
            txb_forh1.Location = new Point(220, 130);
            txb_forh1.Width = 370;
            footer.Controls.Add(txb_forh1);

            return footer;
        }

        /// <summary>
        /// Computes the overall ratio from column sums of utstyr. Compute returns DBNull when there
        /// are no rows, and its string is empty, so the length checks leave both totals at 0. With
        /// ufor 6 and utf 8 the text reads 6 / 8 = 0.75; with utf 0 the ratio stays 0 and prints as
        /// 0.00.
        /// </summary>
        private void txb_total_backlog_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            DevExpress.XtraReports.UI.XRLabel txb_forh1 = (DevExpress.XtraReports.UI.XRLabel)sender;
            object obUfor = ds_bldata.Tables["utstyr"].Compute("Sum(ant_ufor)", "");
            object obUtf = ds_bldata.Tables["utstyr"].Compute("Sum(ant_utf)", "");

            double dbUfor = 0;
            if (obUfor.ToString().Length > 0) dbUfor = Convert.ToDouble(obUfor);
            double dbUtf = 0;
            if (obUtf.ToString().Length > 0) dbUtf = Convert.ToDouble(obUtf);
            double dbForh = 0;
            if (dbUtf != 0) dbForh = dbUfor / dbUtf;
            txb_forh1.Text = obUfor.ToString() + " / " + obUtf.ToString() + " = " + dbForh.ToString("0.00");
        }

        /// <summary>
        /// Builds the per-area section. The fields named txb_omr and txb_forh are bound to objid
        /// only so that txb_omr_BeforePrint can look up the row, and the handler tells them apart
        /// by Name, so the names and the handler must change together.
        /// </summary>
        private DetailBand AddSection()
        {
            DetailBand detail = new DetailBand();
            detail.KeepTogether = true;

            // omraade
            cJTXRLabel l1 = new cJTXRLabel();
            l1.Location = new Point(10,10);	
            l1.Width = 300;
            l1.Text = (FDVLib.cJTApplicationText.GetUserMessage(conn, "MArea"));
            cJTXRText t1 = new cJTXRText();
            t1.DataBindings.Add(new DevExpress.XtraReports.UI.XRBinding("Text", ds_bldata, "utstyr.objid"));
            t1.Name = "txb_omr";
            t1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_omr_BeforePrint);
            t1.Location = new Point(320,10);	
            t1.Width = 270;
            detail.Controls.Add(l1);
            detail.Controls.Add(t1);

            cJTXRLabel l2 = new cJTXRLabel();
            l2.Location = new Point(10,40);	
            l2.Width = 300;
            l2.Text = (FDVLib.cJTApplicationText.GetUserMessage(conn, "NoofUfor"));
            cJTXRText t2 = new cJTXRText();
            t2.DataBindings.Add(new DevExpress.XtraReports.UI.XRBinding("Text", ds_bldata, "utstyr.ant_ufor"));
            t2.Location = new Point(310,40);
            t2.Width = 270;
            detail.Controls.Add(l2);
            detail.Controls.Add(t2);

            cJTXRLabel l3 = new cJTXRLabel();
            l3.Location = new Point(10,70);	
            l3.Width = 300;
            l3.Text = (FDVLib.cJTApplicationText.GetUserMessage(conn, "NoofUtf"));
            cJTXRText t3 = new cJTXRText();
            t3.DataBindings.Add(new DevExpress.XtraReports.UI.XRBinding("Text", ds_bldata, "utstyr.ant_utf"));
            t3.Location = new Point(310,70);
            t3.Width = 270;
            detail.Controls.Add(l3);
            detail.Controls.Add(t3);

            cJTXRLabel l4 = new cJTXRLabel();
            l4.Location = new Point(10,100);	
            l4.Width = 300;
            l4.Text = (FDVLib.cJTApplicationText.GetUserMessage(conn, "Mforhold"));
            cJTXRText t4 = new cJTXRText();
            t4.DataBindings.Add(new DevExpress.XtraReports.UI.XRBinding("Text", ds_bldata, "utstyr.objid"));
            t4.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_omr_BeforePrint);
            t4.Name = "txb_forh";
            t4.Location = new Point(310,100);	
            t4.Width = 270;
            detail.Controls.Add(l4);
            detail.Controls.Add(t4);

            DevExpress.XtraReports.UI.XRLine l5 = new DevExpress.XtraReports.UI.XRLine();
            l5.ForeColor = System.Drawing.Color.LightBlue;
            l5.LineWidth = 1;
            l5.LineDirection = DevExpress.XtraReports.UI.LineDirection.Slant;
            l5.Location = new Point(10, 130);
            l5.Width = 580;
            detail.Controls.Add(l5);

            detail.Height = 140;
            return detail;
        }

        /// <summary>
        /// Shared BeforePrint handler: takes the objid the field is bound to, finds that utstyr row
        /// and replaces the text. A field named txb_forh gets counts and ratio, txb_omr gets the
        /// area code and name, and any other field gets its text followed by navn. Blank text or no
        /// matching row leaves the bound text unchanged.
        /// </summary>
        private void txb_omr_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            DevExpress.XtraReports.UI.XRLabel txb_omr = (DevExpress.XtraReports.UI.XRLabel)sender;
            if (!String.IsNullOrWhiteSpace(txb_omr.Text)) {
                // Text holds the bound objid at this point, so the filter is a numeric comparison
                // against the int objid column.
                DataRow[] rows = ds_bldata.Tables["utstyr"].Select("objid="+txb_omr.Text);
                if (rows.Length > 0) {
                    DataRow row = rows[0];
                    if (txb_omr.Name == "txb_forh") {
                        string s_tal = Convert.ToDouble(row["forhold"]).ToString("0.00");
                        // Turns the -99 marker from forhold, formatted as -99.00, into ??; ufor 3
                        // and utf 4 print as 3 / 4 = 0.75.
                        if (s_tal.IndexOf("-99") == 0 || s_tal.Length == 0) s_tal = "??";
                        txb_omr.Text = row["ant_ufor"].ToString() + " / " + row["ant_utf"].ToString() + " = " + s_tal;
                    }
                    else if (txb_omr.Name == "txb_omr") {
                        string s_txt = "";
                        // Joins k1 up to the k column at OmradeNivaa with dots. At level 2 with k1
                        // A and k2 B this gives .A.B, and the leading dot is cut below to give A.B
                        // - followed by navn.
                        for (int i=1;i<=reppar.OmradeNivaa;i++) {
                            s_txt = s_txt + "." + row["k"+i.ToString()].ToString();
                        }
                        // The leading dot is removed only when the string is longer than two
                        // characters, so a level-1 code of one character stays as .A.
                        if (s_txt.Length > 2) s_txt = s_txt.Substring(1);
                        s_txt = s_txt + " - " + row["navn"].ToString();
                        txb_omr.Text = s_txt;
                    }
                    else txb_omr.Text = txb_omr.Text + " - " + row["navn"].ToString();
                }
            }
        }

        /// <summary>
        /// Fills utstyr with AREA rows, narrowed by OmradeWhere when it is not empty, then loads
        /// the UFOR and UTF counts. A failed area query throws before the counts are loaded. Both
        /// kinds of error are shown to the user and not rethrown, so the constructor goes on to
        /// build the report from whatever was loaded.
        /// </summary>
        private void GetAreaData()
        {
            string s_error = "OK";
            try {
                string s_sql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, objid, navn "+
                    "from utstyr where (valid_objects) and utstyr_k = 'AREA'";
                if (reppar.OmradeWhere.Length > 0) {
                    s_sql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, objid, navn "+
                    "from utstyr where (valid_objects) and utstyr_k = 'AREA' "+reppar.OmradeWhere;
                }
                s_sql = FDVSQL.cJTGetDataLists.ReplaceSQLText(conn, s_sql, "", "", "", null);
                // Sorting by the first five selected columns orders areas by k1 to k5, which
                // becomes the print order of the detail sections.
                s_error = conn.GetDataSet(ds_bldata, "utstyr", s_sql + " order by 1, 2, 3, 4, 5");
                if (s_error != "OK") {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_error);
                }
                // henter inn UFOR og UTF
                JobData("UFOR");
                JobData("UTF");
            }
            catch(CommonLibraries.DatabaseManager.DatabaseException db) {
                FDVUserMessage.cUserMessage.ShowMessage(db.DatabaseMessage);
            }
            catch(Exception exc) {
                FDVUserMessage.cUserMessage.ExceptionHandling(exc);
            }
        }

        /// <summary>
        /// Counts jobs of one type per area group and loads them into antall. Each row is tagged
        /// with s_jobtype in anttype so the expression columns from AddDetail can separate the two
        /// counts; both calls fill the same table.
        /// </summary>
        private void JobData(string s_jobtype)
        {
            string s_error = "OK";
            try {
                // Keeps jobs whose pabegynt_dato lies from FraDato to TilDato, with both ends
                // included.
                string s_dtsql = " and "+FDVLib.isyDBC.isyDateCompare("j.pabegynt_dato", reppar.FraDato, ">=")+" and "+FDVLib.isyDBC.isyDateCompare("j.pabegynt_dato", reppar.TilDato, "<=")+" ";
                // UFOR counts only jobs with the two listed jobbspes_k values; UTF has no such
                // limit.
                string s_plu = " and jobbspes_k in ('**','§*')";
                if (s_jobtype == "UTF") s_plu = "";
                // Null job and owner codes are compared as '.', and each quoted user value passes
                // through SqlLiteral first. The count comes out as antall and anttype next to the
                // area columns named by GroupByOmrade.
                string s_sql = "select count(*) antall, '"+s_jobtype+"' anttype, "+reppar.GroupByOmrade+" from t24jobb_historikk j, utstyr u "+
                    "where j.systemstatus = 'L' "+s_dtsql+" "+
                    "and "+FDVLib.isyDBC.isyNvl("j.jobbspes_k", "'.'")+" like '"+SqlLiteral(reppar.JobbspesKode)+"' "+
                    "and "+FDVLib.isyDBC.isyNvl("j.jobbkat_k", "'.'")+" like '"+SqlLiteral(reppar.AnsvAvd)+"' "+
                    "and "+FDVLib.isyDBC.isyNvl("j.utf_avd", "'.'")+" like '"+SqlLiteral(reppar.UtfAvd)+"' "+
                    "and j.status_k <> 'I' "+
                    "and j.objid = u.objid "+
                    "and "+FDVLib.isyDBC.isyNvl("u.eier", "'.'")+" like '"+SqlLiteral(reppar.Utstyrseier)+"' "+
                    reppar.UstyrsWhere+" "+s_plu+" "+
                    "group by "+reppar.GroupByOmrade;
                s_error = conn.GetDataSet(ds_bldata, "antall", s_sql);
                if (s_error != "OK") {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_error);
                }
            }
            catch(CommonLibraries.DatabaseManager.DatabaseException db) {
                FDVUserMessage.cUserMessage.ShowMessage(db.DatabaseMessage);
            }
            catch(Exception exc) {
                FDVUserMessage.cUserMessage.ExceptionHandling(exc);
            }
        }

        /// <summary>
        /// Doubles single quotes so the value stays one string literal, for example a'b becomes
        /// a''b; null gives an empty string.
        /// </summary>
        private static string SqlLiteral(object value)
        {
            if (value == null) return "";
            return value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Only passes disposal on to the base class; conn and ds_bldata are not released here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

    }
}
