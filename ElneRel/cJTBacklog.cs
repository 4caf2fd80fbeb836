/*
 * Builds a DevExpress report that compares planned or overdue job counts with executed job counts
 * over a date period, grouped either by area objects or by responsible or executing department.
 * The constructor first creates the schema of ds_bldata. It then fills master tables and count
 * tables through GetAreaData and GetDepartmentData, and finally adds one DetailReportBand per
 * enabled section. Each count table is tied to its master table by a DataRelation, and expression
 * columns on the master sum the counts by anttype and derive the backlog ratio. BeforePrint
 * handlers read ds_bldata at print time to turn bound keys into labels and backlog text.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using JTReports;

namespace ElneRel
{
	/// <summary>
	/// Passes the header text to cJTReportTemplet through base(s_header); every field below is set
	/// up in the constructor and then read by the band builders and print handlers.
	/// </summary>
	public class cJTBacklog : cJTReportTemplet
	{
		/// <summary>
		/// Connection cloned from the start-up session; it is used both for the data queries and
		/// for every localized text lookup through cJTApplicationText.
		/// </summary>
		private DatabaseHandler			conn;
		/// <summary>
		/// Holds up to twelve tables, six master tables (area or department rows, each in a plan
		/// and an overdue variant) and six count tables, plus their relations. The print handlers
		/// query it directly, so it must stay populated until printing ends.
		/// </summary>
		private DataSet					ds_bldata;
		/// <summary>
		/// Section bands, one per master table; each stays null unless its grouping flag
		/// (VisOmrader, VisAnsvAvd or VisUtfAvd) and its VisPlanlagte or VisForfalte flag are both
		/// set.
		/// </summary>
		private DetailReportBand		detrep;
		private DetailReportBand		detrep_forf;
		private DetailReportBand		detrep_depresp;
		private DetailReportBand		detrep_depexec;
		private DetailReportBand		detrep_depresp_forf;
		private DetailReportBand		detrep_depexec_forf;
		/// <summary>
		/// Report parameters parsed in the constructor once the connection reports OK; the header,
		/// query and print code read their dates, filters and flags from it.
		/// </summary>
		private cReportParams			reppar;

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal or a
        /// DataTable.Select filter, e.g. a'b becomes a''b; null is returned unchanged.
        /// </summary>
        private static string SqlText(string s_value)
        {
            return s_value == null ? s_value : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Creates an empty master table for area rows whose column names match the select list in
        /// GetAreaData: k1 to k10, objid and navn. objid is typed int because txb_omr_BeforePrint
        /// filters it with an unquoted objid= comparison.
        /// </summary>
        private void AddUtstyr(string s_table)
        {
            DataTable dt_backlog = new DataTable(s_table);
            dt_backlog.Columns.Add(new DataColumn("objid", typeof(int)));
            dt_backlog.Columns.Add(new DataColumn("k1", typeof(string)));
            dt_backlog.Columns.Add(new DataColumn("k2", typeof(string)));
            dt_backlog.Columns.Add(new DataColumn("k3", typeof(string)));
            dt_backlog.Columns.Add(new DataColumn("k4", typeof(string)));
            dt_backlog.Columns.Add(new DataColumn("k5", typeof(string)));
            dt_backlog.Columns.Add(new DataColumn("k6", typeof(string)));
            dt_backlog.Columns.Add(new DataColumn("k7", typeof(string)));
            dt_backlog.Columns.Add(new DataColumn("k8", typeof(string)));
            dt_backlog.Columns.Add(new DataColumn("k9", typeof(string)));
            dt_backlog.Columns.Add(new DataColumn("k10", typeof(string)));
            dt_backlog.Columns.Add(new DataColumn("navn", typeof(string)));

            ds_bldata.Tables.Add(dt_backlog);
        }

        /// <summary>
        /// Creates an empty master table for department rows; jobbkat_k and navn match the two
        /// columns selected in GetDepartmentData, and jobbkat_k is the key the count table joins
        /// on.
        /// </summary>
        private void AddDepartment(string s_table)
        {
            DataTable dt_backlog = new DataTable(s_table);
            dt_backlog.Columns.Add(new DataColumn("jobbkat_k", typeof(string)));
            dt_backlog.Columns.Add(new DataColumn("navn", typeof(string)));

            ds_bldata.Tables.Add(dt_backlog);
        }

        /// <summary>
        /// Creates the count table for one master table, relates the two, and adds the expression
        /// columns that turn child counts into totals and backlog ratios on the master. The detail
        /// name decides the key: area tables are keyed on k1..kN for OmradeNivaa N, and department
        /// tables on the department code.
        /// </summary>
        private void AddDetail(string s_dettable, DataTable dt_backlog)
        {
            DataTable dt_backlogdetalj = new DataTable(s_dettable);
            DataColumn[] keycolumn_mastertable = null, keycolumn_detailtable = null;

            // IndexOf(...) == 0 means the name starts with antall, so only antall_planlagte and
            // antall_forfalte take this branch; the resp_ and exec_ names fall through to the
            // department branch.
            if (s_dettable.IndexOf("antall") == 0)
            {
                // The number of k columns in the key equals OmradeNivaa, e.g. level 3 joins areas
                // to counts on k1, k2 and k3. The count query must return the same k columns
                // through its GroupByOmrade list.
                if (reppar.OmradeNivaa == 1)
                {
                    keycolumn_mastertable = new DataColumn[1] { dt_backlog.Columns["k1"] };

                    dt_backlogdetalj.Columns.Add(new DataColumn("antall", typeof(int)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("k1", typeof(string)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("anttype", typeof(string)));

                    keycolumn_detailtable = new DataColumn[1] { dt_backlogdetalj.Columns["k1"] };
                }
                else if (reppar.OmradeNivaa == 2)
                {
                    keycolumn_mastertable = new DataColumn[2] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"] };

                    dt_backlogdetalj.Columns.Add(new DataColumn("antall", typeof(int)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("k1", typeof(string)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("k2", typeof(string)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("anttype", typeof(string)));

                    keycolumn_detailtable = new DataColumn[2] { dt_backlogdetalj.Columns["k1"], dt_backlogdetalj.Columns["k2"] };
                }
                else if (reppar.OmradeNivaa == 3)
                {
                    keycolumn_mastertable = new DataColumn[3] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"] };

                    dt_backlogdetalj.Columns.Add(new DataColumn("antall", typeof(int)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("k1", typeof(string)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("k2", typeof(string)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("k3", typeof(string)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("anttype", typeof(string)));

                    keycolumn_detailtable = new DataColumn[3] { dt_backlogdetalj.Columns["k1"], dt_backlogdetalj.Columns["k2"], dt_backlogdetalj.Columns["k3"] };
                }
                else if (reppar.OmradeNivaa == 4)
                {
                    keycolumn_mastertable = new DataColumn[4] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"], dt_backlog.Columns["k4"] };

                    dt_backlogdetalj.Columns.Add(new DataColumn("antall", typeof(int)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("k1", typeof(string)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("k2", typeof(string)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("k3", typeof(string)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("k4", typeof(string)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("anttype", typeof(string)));

                    keycolumn_detailtable = new DataColumn[4] { dt_backlogdetalj.Columns["k1"], dt_backlogdetalj.Columns["k2"], dt_backlogdetalj.Columns["k3"], dt_backlogdetalj.Columns["k4"] };
                }
                else if (reppar.OmradeNivaa == 5)
                {
                    keycolumn_mastertable = new DataColumn[5] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"], dt_backlog.Columns["k4"], dt_backlog.Columns["k5"] };

                    dt_backlogdetalj.Columns.Add(new DataColumn("antall", typeof(int)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("k1", typeof(string)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("k2", typeof(string)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("k3", typeof(string)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("k4", typeof(string)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("k5", typeof(string)));
                    dt_backlogdetalj.Columns.Add(new DataColumn("anttype", typeof(string)));

                    keycolumn_detailtable = new DataColumn[5] { dt_backlogdetalj.Columns["k1"], dt_backlogdetalj.Columns["k2"], dt_backlogdetalj.Columns["k3"], dt_backlogdetalj.Columns["k4"], dt_backlogdetalj.Columns["k5"] };
                }
            }
            else
            {
                // The master key is always jobbkat_k, but executing-department counts are grouped
                // on utf_avd, so for exec tables the child key column is utf_avd, which is joined
                // to the department code.
                string colname = "jobbkat_k";

                if (s_dettable.IndexOf("exec") == 0)
                {
                    colname = "utf_avd";
                }

                keycolumn_mastertable = new DataColumn[1] { dt_backlog.Columns["jobbkat_k"] };

                dt_backlogdetalj.Columns.Add(new DataColumn("antall", typeof(int)));
                dt_backlogdetalj.Columns.Add(new DataColumn(colname, typeof(string)));
                dt_backlogdetalj.Columns.Add(new DataColumn("anttype", typeof(string)));

                keycolumn_detailtable = new DataColumn[1] { dt_backlogdetalj.Columns[colname] };
            }

            // Both key arrays stay null for an area table when OmradeNivaa is not 1 to 5; then no
            // count table, relation or aggregate columns are created.
            if (keycolumn_mastertable != null && keycolumn_detailtable != null)
            {
                // Splits each count row into one column per anttype, so the master can sum each
                // type separately. Example: a row with antall 7 and anttype PLAN gives ant_plan 7
                // and 0 in the other three columns.
                dt_backlogdetalj.Columns.Add("ant_forf", typeof(Double), "iif(anttype='FORF',antall,0)");
                dt_backlogdetalj.Columns.Add("ant_forf_jp", typeof(Double), "iif(anttype='FORF_JP',antall,0)");
                dt_backlogdetalj.Columns.Add("ant_plan", typeof(Double), "iif(anttype='PLAN',antall,0)");
                dt_backlogdetalj.Columns.Add("ant_utf", typeof(Double), "iif(anttype='UTF',antall,0)");

                ds_bldata.Tables.Add(dt_backlogdetalj);
                // The relation must exist before the Child expressions below are added, because
                // ADO.NET resolves Child when the column is created and throws if the table has no
                // child relation.
                DataRelation relation = new DataRelation("det" + s_dettable, keycolumn_mastertable, keycolumn_detailtable);
                ds_bldata.Relations.Add(relation);
                // Adding the relation also adds unique and foreign-key constraints. Turning
                // enforcement off lets count rows with no matching master row, or repeated master
                // keys, load without an exception.
                ds_bldata.EnforceConstraints = false;

                // Indental aggregering mellom forfalte og forfalte jobbplaner
                dt_backlog.Columns.Add("ant_forf_1", typeof(Double), "ISNULL(Sum(Child.ant_forf),0)");
                // Plain Child is accepted because each master table gets exactly one child
                // relation in CreateDataSet; a second relation would make these expressions
                // ambiguous. ISNULL turns a master row without children into 0 instead of null.
                dt_backlog.Columns.Add("ant_forf_2", typeof(Double), "ISNULL(Sum(Child.ant_forf_jp),0)");
                // The overdue total adds history and job-plan overdue counts, e.g. 8 FORF and 2
                // FORF_JP give ant_forf 10.
                dt_backlog.Columns.Add("ant_forf", typeof(Double), "ISNULL(ant_forf_1,0)+ISNULL(ant_forf_2,0)");
                dt_backlog.Columns.Add("ant_plan", typeof(Double), "ISNULL(Sum(Child.ant_plan),0)");
                dt_backlog.Columns.Add("ant_utf", typeof(Double), "ISNULL(Sum(Child.ant_utf),0)");
                // Backlog is 1 minus executed over planned, e.g. 15 executed of 20 planned gives
                // 0.25, and 25 executed gives -0.25. The value -99 marks ant_plan 0 and is shown
                // as ?? by txb_omr_BeforePrint.
                dt_backlog.Columns.Add("backlog", typeof(Double), "iif(ant_plan=0,-99,1 -(ISNULL(ant_utf,0)/ISNULL(ant_plan,1)))");
                // Uses the same ratio against the overdue total, e.g. ant_forf 10 and ant_utf 5
                // give 0.5; -99 again marks a zero denominator.
                dt_backlog.Columns.Add("backlog_forf", typeof(Double), "iif(ant_forf=0,-99,1 -(ISNULL(ant_utf,0)/ISNULL(ant_forf,1)))");
            }
        }

        /// <summary>
        /// Builds the whole schema before any query runs, so the relations and expression columns
        /// already exist on the tables the fetch code fills. Plan and overdue rows get separate
        /// master tables, even for the same areas or departments, because each master may have only
        /// one child relation for its Child expressions.
        /// </summary>
        private void CreateDataSet()
        {
            ds_bldata = new DataSet();

            AddUtstyr("utstyr_plan");
            AddUtstyr("utstyr_forf");

            DataTable dt_utstyr_plan = ds_bldata.Tables["utstyr_plan"];
            // Detail names pair with master names by convention: antall_* with utstyr_*,
            // resp_antall_* with resp_dep_*, and exec_antall_* with exec_dep_*. GetAreaData and
            // GetDepartmentData use the same names when fetching.
            AddDetail("antall_planlagte", dt_utstyr_plan);

            DataTable dt_utstyr_forf = ds_bldata.Tables["utstyr_forf"];
            AddDetail("antall_forfalte", dt_utstyr_forf);

            // Ansvarlig avdeling
            AddDepartment("resp_dep_plan");
            AddDepartment("resp_dep_forf");

            DataTable dt_resp_dep_plan = ds_bldata.Tables["resp_dep_plan"];
            AddDetail("resp_antall_planlagte", dt_resp_dep_plan);

            DataTable dt_resp_dep_forf = ds_bldata.Tables["resp_dep_forf"];
            AddDetail("resp_antall_forfalte", dt_resp_dep_forf);

            // Utførende avdeling
            AddDepartment("exec_dep_plan");
            AddDepartment("exec_dep_forf");

            DataTable dt_exec_dep_plan = ds_bldata.Tables["exec_dep_plan"];
            AddDetail("exec_antall_planlagte", dt_exec_dep_plan);

            DataTable dt_exec_dep_forf = ds_bldata.Tables["exec_dep_forf"];
            AddDetail("exec_antall_forfalte", dt_exec_dep_forf);
        }

		/// <summary>
		/// Sets up data and bands in a fixed order: connection, parameters, parameter form, schema,
		/// then one fill-and-band block per grouping. When the cloned connection does not report
		/// OK, nothing after the check runs, so no parameter form, data or section bands are added.
		/// </summary>
		public cJTBacklog(string s_header, System.Collections.ArrayList a_where, System.Collections.ArrayList a_sort) : base(s_header)
		{
            // CloneCurrentConnection receives the start-up session's user, database and provider
            // settings; its DatabaseStatus text must equal OK before anything else is built.
            conn = DatabaseHandler.CloneCurrentConnection(cStartData.IsOsUser, cStartData.JTUser, cStartData.JTDBName, cStartData.JTPwd, cStartData.DBProviderType, cStartData.DBProvider);

			if (conn.DatabaseStatus() == "OK")
			{
                reppar = new cReportParams(a_where, a_sort);

                // The parameter form is added to the Detail band only when there are where
                // criteria to show.
                if (a_where != null && a_where.Count > 0)
                {
                    AddParameterForm(Detail, a_where, a_sort);
                }

                // Must run before GetAreaData and GetDepartmentData, which pass these table names
                // to conn.GetDataSet.
                CreateDataSet();

                if (reppar.VisOmrader)
                {
                    // Area data is fetched once for both the plan and overdue sections; which
                    // tables it fills follows the same VisPlanlagte and VisForfalte flags tested
                    // below.
                    GetAreaData();

                    if (reppar.VisPlanlagte)
                    {
                        // Each section band prints one detail block per row of its master table,
                        // framed by a title header and a totals footer. Bands are appended in this
                        // order: area plan, area overdue, responsible plan, responsible overdue,
                        // executing plan, executing overdue.
                        detrep = new DetailReportBand();
                        detrep.DataSource = ds_bldata;
                        detrep.DataMember = "utstyr_plan";

                        // AddHeader, AddSection and AddSummary need conn, reppar and ds_bldata
                        // already set. They take the master table name to pick titles, bindings
                        // and handler tags.
                        detrep.Bands.Add(AddHeader("utstyr_plan"));
                        detrep.Bands.Add(AddSection("utstyr_plan"));
                        detrep.Bands.Add(AddSummary("utstyr_plan"));

                        this.Bands.Add(detrep);
                    }

                    if (reppar.VisForfalte)
                    {
                        detrep_forf = new DetailReportBand();
                        detrep_forf.DataSource = ds_bldata;
                        detrep_forf.DataMember = "utstyr_forf";

                        detrep_forf.Bands.Add(AddHeader("utstyr_forf"));
                        detrep_forf.Bands.Add(AddSection("utstyr_forf"));
                        detrep_forf.Bands.Add(AddSummary("utstyr_forf"));

                        this.Bands.Add(detrep_forf);
                    }
                }

                if (reppar.VisAnsvAvd)
                {
                    // resp filters the department list on AnsvAvd and groups counts on jobbkat_k.
                    GetDepartmentData("resp");

                    if (reppar.VisPlanlagte)
                    {
                        detrep_depresp = new DetailReportBand();
                        detrep_depresp.DataSource = ds_bldata;
                        detrep_depresp.DataMember = "resp_dep_plan";

                        detrep_depresp.Bands.Add(AddHeader("resp_dep_plan"));
                        detrep_depresp.Bands.Add(AddSection("resp_dep_plan"));
                        detrep_depresp.Bands.Add(AddSummary("resp_dep_plan"));

                        this.Bands.Add(detrep_depresp);
                    }

                    if (reppar.VisForfalte)
                    {
                        detrep_depresp_forf = new DetailReportBand();
                        detrep_depresp_forf.DataSource = ds_bldata;
                        detrep_depresp_forf.DataMember = "resp_dep_forf";

                        detrep_depresp_forf.Bands.Add(AddHeader("resp_dep_forf"));
                        detrep_depresp_forf.Bands.Add(AddSection("resp_dep_forf"));
                        detrep_depresp_forf.Bands.Add(AddSummary("resp_dep_forf"));

                        this.Bands.Add(detrep_depresp_forf);
                    }
                }

                if (reppar.VisUtfAvd)
                {
                    // exec filters the department list on UtfAvd and groups counts on utf_avd.
                    GetDepartmentData("exec");

                    if (reppar.VisPlanlagte)
                    {
                        detrep_depexec = new DetailReportBand();
                        detrep_depexec.DataSource = ds_bldata;
                        detrep_depexec.DataMember = "exec_dep_plan";

                        detrep_depexec.Bands.Add(AddHeader("exec_dep_plan"));
                        detrep_depexec.Bands.Add(AddSection("exec_dep_plan"));
                        detrep_depexec.Bands.Add(AddSummary("exec_dep_plan"));

                        this.Bands.Add(detrep_depexec);
                    }

                    if (reppar.VisForfalte)
                    {
                        detrep_depexec_forf = new DetailReportBand();
                        detrep_depexec_forf.DataSource = ds_bldata;
                        detrep_depexec_forf.DataMember = "exec_dep_forf";

                        detrep_depexec_forf.Bands.Add(AddHeader("exec_dep_forf"));
                        detrep_depexec_forf.Bands.Add(AddSection("exec_dep_forf"));
                        detrep_depexec_forf.Bands.Add(AddSummary("exec_dep_forf"));

                        this.Bands.Add(detrep_depexec_forf);
                    }
                }
			}
		}

        /// <summary>
        /// Builds the section title band. The title text is looked up by master table name, and an
        /// unknown name leaves the title empty; the second row shows the period from FraDato to
        /// TilDato as short dates. The controls sit at y 10 and 40 in a band 60 high.
        /// </summary>
        private ReportHeaderBand AddHeader(string s_table)
        {
            ReportHeaderBand rhb = new ReportHeaderBand();
            rhb.KeepTogether = true;

            string s_reptitle = "";
            string s_datotxt = cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.FraDato.ToShortDateString() + " - " + reppar.TilDato.ToShortDateString();

            if (s_table == "utstyr_plan")
            {
                s_reptitle = cJTApplicationText.GetUserMessage(conn, "MBacklogPlan");
            }
            else if (s_table == "utstyr_forf")
            {
                s_reptitle = cJTApplicationText.GetUserMessage(conn, "MBacklogForf");
            }
            else if (s_table == "resp_dep_plan")
            {
                s_reptitle = cJTApplicationText.GetUserMessage(conn, "MBacklogRDepPlan");
            }
            else if (s_table == "resp_dep_forf")
            {
                s_reptitle = cJTApplicationText.GetUserMessage(conn, "MBacklogRDepForf");
            }
            else if (s_table == "exec_dep_plan")
            {
                s_reptitle = cJTApplicationText.GetUserMessage(conn, "MBacklogEDepPlan");
            }
            else if (s_table == "exec_dep_forf")
            {
                s_reptitle = cJTApplicationText.GetUserMessage(conn, "MBacklogEDepForf");
            }

            cJTXRLine lin_title = new cJTXRLine();
            lin_title.Location = new Point(10, 10);
            lin_title.Width = 580;
            lin_title.TextAlignment = TextAlignment.MiddleCenter;
            lin_title.Text = s_reptitle;

            rhb.Controls.Add(lin_title);

            XRLabel txb_periode = new XRLabel();
            txb_periode.Location = new Point(10, 40);
            txb_periode.Width = 580;
            txb_periode.TextAlignment = TextAlignment.MiddleCenter;
            txb_periode.Text = s_datotxt;

            rhb.Controls.Add(txb_periode);

            rhb.Height = 60;
            return rhb;
        }

        /// <summary>
        /// Builds the section footer with the same title and period rows as the header, followed by
        /// totals: planned for _plan tables or overdue otherwise, then executed, then the overall
        /// backlog. Responsible and executing sections share the same total title keys.
        /// </summary>
        private ReportFooterBand AddSummary(string s_table)
        {
            ReportFooterBand rfb = new ReportFooterBand();
            rfb.KeepTogether = true;

            string s_reptitle = "";
            string s_datotxt = cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.FraDato.ToShortDateString() + " - " + reppar.TilDato.ToShortDateString();

            if (s_table == "utstyr_plan")
            {
                s_reptitle = cJTApplicationText.GetUserMessage(conn, "MBacklogPlanTot");
            }
            else if (s_table == "utstyr_forf")
            {
                s_reptitle = cJTApplicationText.GetUserMessage(conn, "MBacklogForfTot");
            }
            else if (s_table == "resp_dep_plan")
            {
                s_reptitle = cJTApplicationText.GetUserMessage(conn, "MBacklogDepPlanTot");
            }
            else if (s_table == "resp_dep_forf")
            {
                s_reptitle = cJTApplicationText.GetUserMessage(conn, "MBacklogDepForfTot");
            }
            else if (s_table == "exec_dep_plan")
            {
                s_reptitle = cJTApplicationText.GetUserMessage(conn, "MBacklogDepPlanTot");
            }
            else if (s_table == "exec_dep_forf")
            {
                s_reptitle = cJTApplicationText.GetUserMessage(conn, "MBacklogDepForfTot");
            }

            cJTXRLine lin_title = new cJTXRLine();
            lin_title.Location = new Point(10, 10);
            lin_title.Width = 580;
            lin_title.TextAlignment = TextAlignment.MiddleCenter;
            lin_title.Text = s_reptitle;

            rfb.Controls.Add(lin_title);

            XRLabel txb_periode = new XRLabel();
            txb_periode.Location = new Point(10, 40);
            txb_periode.Width = 580;
            txb_periode.TextAlignment = TextAlignment.MiddleCenter;
            txb_periode.Text = s_datotxt;

            rfb.Controls.Add(txb_periode);

            // Any name containing _plan counts as a plan section; every other name, meaning the
            // _forf tables, shows overdue totals.
            if (s_table.IndexOf("_plan") > -1)
            {
                cJTXRLabel lbl_antall = new cJTXRLabel();
                lbl_antall.Location = new Point(10, 70);
                lbl_antall.Width = 200;
                lbl_antall.Text = cJTApplicationText.GetUserMessage(conn, "ANTPLAN");
                rfb.Controls.Add(lbl_antall);

                cJTXRText txb_antall = new cJTXRText();
                txb_antall.DataBindings.Add("Text", ds_bldata, s_table + ".ant_plan");
                // The count is summed by XRSummary over the bound master column with report
                // running scope, whereas the backlog total is read from ds_bldata.
                txb_antall.Summary = new XRSummary();
                txb_antall.Summary.Func = SummaryFunc.Sum;
                txb_antall.Summary.Running = SummaryRunning.Report;
                txb_antall.Location = new Point(220, 70);
                txb_antall.Width = 370;
                rfb.Controls.Add(txb_antall);
            }
            else
            {
                cJTXRLabel lbl_antall = new cJTXRLabel();
                lbl_antall.Location = new Point(10, 70);
                lbl_antall.Width = 200;
                lbl_antall.Text = cJTApplicationText.GetUserMessage(conn, "ANTFORF");
                rfb.Controls.Add(lbl_antall);

                cJTXRText txb_antall = new cJTXRText();
                txb_antall.DataBindings.Add("Text", ds_bldata, s_table + ".ant_forf");
                txb_antall.Summary = new XRSummary();
                txb_antall.Summary.Func = SummaryFunc.Sum;
                txb_antall.Summary.Running = SummaryRunning.Report;
                txb_antall.Location = new Point(220, 70);
                txb_antall.Width = 370;
                rfb.Controls.Add(txb_antall);
            }

            cJTXRLabel lbl_antallUtf = new cJTXRLabel();
            lbl_antallUtf.Location = new Point(10, 100);
            lbl_antallUtf.Width = 200;
            lbl_antallUtf.Text = cJTApplicationText.GetUserMessage(conn, "ANTUTF");
            rfb.Controls.Add(lbl_antallUtf);

            cJTXRText txb_antallUtf = new cJTXRText();
            txb_antallUtf.DataBindings.Add("Text", ds_bldata, s_table + ".ant_utf");
            txb_antallUtf.Summary = new XRSummary();
            txb_antallUtf.Summary.Func = SummaryFunc.Sum;
            txb_antallUtf.Summary.Running = SummaryRunning.Report;
            txb_antallUtf.Location = new Point(220, 100);
            txb_antallUtf.Width = 370;
            rfb.Controls.Add(txb_antallUtf);

            cJTXRLabel lbl_backlog = new cJTXRLabel();
            lbl_backlog.Location = new Point(10, 130);
            lbl_backlog.Width = 200;
            lbl_backlog.Text = cJTApplicationText.GetUserMessage(conn, "BACKLOG");
            rfb.Controls.Add(lbl_backlog);

            // The backlog total has no binding; txb_total_backlog_BeforePrint fills it and finds
            // its table through the Tag.
            cJTXRText txb_backlog = new cJTXRText();
            txb_backlog.Tag = s_table;
            txb_backlog.BeforePrint += new PrintEventHandler(txb_total_backlog_BeforePrint);
            txb_backlog.Location = new Point(220, 130);
            txb_backlog.Width = 370;
            rfb.Controls.Add(txb_backlog);

            return rfb;
        }

        /// <summary>
        /// Computes the overall backlog from column sums over the whole master table named in Tag,
        /// not from the per-row ratios, so rows with zero planned still add their executed count.
        /// Example: Sum(ant_plan) 40 and Sum(ant_utf) 30 give 1 - 30/40 = 0.25, shown as 1 - 30 /
        /// 40 = 0.25 (25.0 %).
        /// </summary>
        private void txb_total_backlog_BeforePrint(object sender, PrintEventArgs e)
        {
            XRControl txb_control = (XRControl)sender;
            string s_table = txb_control.Tag.ToString();

            // objAntPlan holds the overdue sum and objAntPlanB the planned sum; all three sums are
            // computed, and the table name picks which one becomes the denominator.
            object objAntPlan = ds_bldata.Tables[s_table].Compute("Sum(ant_forf)", "");
            object objAntPlanB = ds_bldata.Tables[s_table].Compute("Sum(ant_plan)", "");
            object objAntUtf = ds_bldata.Tables[s_table].Compute("Sum(ant_utf)", "");
            double antPlan_ = 0;

            if (s_table.IndexOf("_forf") > -1)
            {
                // Compute yields DBNull on an empty table, whose text is empty, so in that case
                // the denominator stays 0.
                if (objAntPlan.ToString().Length > 0)
                {
                    antPlan_ = Convert.ToDouble(objAntPlan);
                }
            }
            else
            {
                if (objAntPlanB.ToString().Length > 0)
                {
                    antPlan_ = Convert.ToDouble(objAntPlanB);
                }
            }

            double antUtf_ = 0;

            if (objAntUtf.ToString().Length > 0)
            {
                antUtf_ = Convert.ToDouble(objAntUtf);
            }

            double backlog_ = 0;

            // With a zero denominator the backlog stays 0 rather than taking the -99 marker the
            // per-row expressions use.
            if (antPlan_ != 0)
            {
                backlog_ = antUtf_ / antPlan_;
                backlog_ = 1 - backlog_;
            }

            // The numerator is printed as the raw sum text, and the percentage uses format 00.0,
            // e.g. a ratio of 0.05 prints as 05.0 %.
            string s_calculate = "1 - " + objAntUtf.ToString() + " / " + antPlan_.ToString();
            txb_control.Text = s_calculate + " = " + backlog_.ToString("0.00") + " (" + (backlog_ * 100).ToString("00.0") + " %)";
        }

        /// <summary>
        /// Builds the per-row detail band: a key row, the planned or overdue count, the executed
        /// count and the row backlog, each bound to the master table, followed by a light blue
        /// separator line.
        /// </summary>
        private DetailBand AddSection(string s_table)
        {
            DetailBand det = new DetailBand();
            det.KeepTogether = true;

            string s_omrade = "";
            string s_omrfield = "";

            // Area tables bind objid as the row key; department tables bind jobbkat_k.
            if (s_table.IndexOf("utstyr") == 0)
            {
                s_omrade = cJTApplicationText.GetUserMessage(conn, "MArea");
                s_omrfield = "objid";
            }
            else
            {
                if (s_table.IndexOf("resp_dep") == 0)
                {
                    s_omrade = cJTApplicationText.GetUserMessage(conn, "MRespDep");
                }
                else
                {
                    s_omrade = cJTApplicationText.GetUserMessage(conn, "MExecDep");
                }
                
                s_omrfield = "jobbkat_k";
            }

            cJTXRLabel lbl_omr = new cJTXRLabel();
            lbl_omr.Location = new Point(10, 10);
            lbl_omr.Width = 200;
            lbl_omr.Text = s_omrade;
            det.Controls.Add(lbl_omr);

            cJTXRText txb_omr = new cJTXRText();
            // Bound to the raw key so that txb_omr_BeforePrint can look the row up and then
            // replace the text with a readable label.
            txb_omr.DataBindings.Add("Text", ds_bldata, s_table + "." + s_omrfield);
            txb_omr.Name = "txb_omr";
            txb_omr.Tag = s_table;
            txb_omr.BeforePrint += new PrintEventHandler(txb_omr_BeforePrint);
            txb_omr.Location = new Point(220, 10);
            txb_omr.Width = 370;
            det.Controls.Add(txb_omr);

            // The same _plan test as in AddSummary picks between the planned and overdue count
            // columns.
            if (s_table.IndexOf("_plan") > -1)
            {
                cJTXRLabel lbl_antall = new cJTXRLabel();
                lbl_antall.Location = new Point(10, 40);
                lbl_antall.Width = 200;
                lbl_antall.Text = cJTApplicationText.GetUserMessage(conn, "ANTPLAN");
                det.Controls.Add(lbl_antall);

                cJTXRText txb_antall = new cJTXRText();
                txb_antall.DataBindings.Add("Text", ds_bldata, s_table + ".ant_plan");
                txb_antall.Location = new Point(220, 40);
                txb_antall.Width = 370;
                det.Controls.Add(txb_antall);
            }
            else
            {
                cJTXRLabel lbl_antall = new cJTXRLabel();
                lbl_antall.Location = new Point(10, 40);
                lbl_antall.Width = 200;
                lbl_antall.Text = cJTApplicationText.GetUserMessage(conn, "ANTFORF");
                det.Controls.Add(lbl_antall);

                cJTXRText txb_antall = new cJTXRText();
                txb_antall.DataBindings.Add("Text", ds_bldata, s_table + ".ant_forf");
                txb_antall.Location = new Point(220, 40);
                txb_antall.Width = 370;
                det.Controls.Add(txb_antall);
            }

            cJTXRLabel lbl_antallUtf = new cJTXRLabel();
            lbl_antallUtf.Location = new Point(10, 70);
            lbl_antallUtf.Width = 200;
            lbl_antallUtf.Text = cJTApplicationText.GetUserMessage(conn, "ANTUTF");
            det.Controls.Add(lbl_antallUtf);

            cJTXRText txb_antallUtf = new cJTXRText();
            txb_antallUtf.DataBindings.Add("Text", ds_bldata, s_table + ".ant_utf");
            txb_antallUtf.Location = new Point(220, 70);
            txb_antallUtf.Width = 370;
            det.Controls.Add(txb_antallUtf);

            cJTXRLabel lbl_backlog = new cJTXRLabel();
            lbl_backlog.Location = new Point(10, 100);
            lbl_backlog.Width = 200;
            lbl_backlog.Text = cJTApplicationText.GetUserMessage(conn, "BACKLOG");
            det.Controls.Add(lbl_backlog);

            cJTXRText txb_backlog = new cJTXRText();
            // The backlog box is bound to the row key, not to the backlog column. The shared
            // handler uses the key to find the row and the Name txb_backlog to know it must write
            // the formatted ratio instead of a label.
            txb_backlog.Name = "txb_backlog";
            txb_backlog.Tag = s_table;
            txb_backlog.DataBindings.Add("Text", ds_bldata, s_table + "." + s_omrfield);
            txb_backlog.BeforePrint += new PrintEventHandler(txb_omr_BeforePrint);
            txb_backlog.Location = new Point(220, 100);
            txb_backlog.Width = 370;
            det.Controls.Add(txb_backlog);

            XRLine lin_linje = new XRLine();
            lin_linje.ForeColor = Color.LightBlue;
            lin_linje.LineWidth = 1;
            lin_linje.LineDirection = LineDirection.Horizontal;
            lin_linje.Location = new Point(10, 130);
            lin_linje.Width = 580;
            det.Controls.Add(lin_linje);

            return det;
        }

        /// <summary>
        /// Shared BeforePrint handler for the key and backlog boxes. When it runs, Text still holds
        /// the bound key of the current row; the handler uses that key to find the row in the
        /// master table named by Tag and then overwrites Text. If no row matches, the raw key is
        /// left as the printed text.
        /// </summary>
        private void txb_omr_BeforePrint(object sender, PrintEventArgs e)
        {
            XRLabel txb_omr = (XRLabel)sender;
            string tablename = txb_omr.Tag.ToString();
            bool isUtstyr = false;
            bool isForfalt = false;

            // Only master names ending in _forf are overdue sections, and they switch the count
            // and ratio columns used below.
            if (tablename.EndsWith("_forf"))
            {
                isForfalt = true;
            }

            string filter = "";

            // objid is an int column, so its filter is unquoted; department codes are strings, so
            // they are quoted, with embedded quotes doubled by SqlText.
            if (tablename.IndexOf("utstyr") == 0 && !string.IsNullOrWhiteSpace(txb_omr.Text))
            {
                isUtstyr = true;
                filter = "objid=" + txb_omr.Text;
            }
            else if (tablename.IndexOf("utstyr") != 0)
            {
                isUtstyr = false;
                filter = "jobbkat_k='" + SqlText(txb_omr.Text) + "'";
            }

            // Select runs this filter against the in-memory master table, not the database.
            DataRow[] dr = (DataRow[])ds_bldata.Tables[tablename].Select(filter);

            if (dr.Length != 0)
            {
                // Only the first matching row is used.
                DataRow drow = dr[0];
                
                if (txb_omr.Name == "txb_backlog")
                {
                    string antfield = "ant_plan";
                    string backlogfield = drow["backlog"].ToString();
                    string backlogperc = "??";

                    if (isForfalt)
                    {
                        antfield = "ant_forf";
                        backlogfield = drow["backlog_forf"].ToString();
                    }

                    // -99 is the zero-denominator marker from the backlog expressions; both it and
                    // an empty value print as ?? for the ratio and the percentage.
                    if (backlogfield == "-99" || backlogfield.Length == 0)
                    {
                        backlogfield = "??";
                    }
                    else
                    {
                        try
                        {
                            // Example: backlog 0.25 with 15 executed of 20 planned prints 1 - 15 /
                            // 20 = 0.25 (25.00 %); this percentage uses 0.00, unlike the 00.0 of
                            // the footer total.
                            backlogperc = (Convert.ToDouble(backlogfield) * 100).ToString("0.00");
                        }
                        catch {}

                        backlogfield = Convert.ToDouble(backlogfield).ToString("0.00");
                    }

                    string s_calculate = "1 - " + drow["ant_utf"].ToString() + " / " + drow[antfield].ToString();
                    txb_omr.Text = s_calculate + " = " + backlogfield + " (" + backlogperc + " %)";
                }
                else if (isUtstyr)
                {
                    string omraade = "";

                    // Joins k1 to kN for OmradeNivaa N with dots. Example: level 3 with A, B and C
                    // gives .A.B.C; the leading dot is cut only when the joined text is longer
                    // than two characters, giving A.B.C - name.
                    for (int omr = 1; omr <= reppar.OmradeNivaa; omr++)
                    {
                        omraade += "." + drow["k" + omr.ToString()].ToString();
                    }

                    if (omraade.Length > 2)
                    {
                        omraade = omraade.Substring(1);
                    }

                    omraade = omraade + " - " + drow["navn"].ToString();
                    txb_omr.Text = omraade;
                }
                else
                {
                    // Department rows print as the code, a dash and the navn description.
                    txb_omr.Text = txb_omr.Text + " - " + drow["navn"].ToString();
                }
            }
        }

		/// <summary>
		/// Build a list of departments
		/// </summary>
		private void GetDepartmentData(string s_deptype)
		{
            // s_deptype is resp or exec and prefixes every table name used here. The same
            // department query fills both the plan and overdue master tables, and each fill is
            // followed by its matching count query. Errors are shown to the user and not rethrown,
            // so the constructor still adds the bands for whatever was loaded.
            string str_errtxt = "OK";

            try
            {
                // beskrivelse_ plus the language suffix picks the description column, aliased navn
                // to match the master table. The valid_departments text is handed to
                // cJTGetDataLists.ReplaceSQLText together with the rest of the statement.
                string sql = "select jobbkat_k, beskrivelse_" + cStartData.LangSuffix +
                             " navn from t23jobb_kategori where status = 'A'" + " and " + "valid_departments";
                sql = cJTGetDataLists.ReplaceSQLText(conn, sql, "", "", "", null);
                string s_kolonne = "jobbkat_k";

                if (s_deptype == "resp")
                {
                    // % is treated as no filter; any other value narrows the list with LIKE, so
                    // wildcards in the parameter still apply.
                    if (reppar.AnsvAvd != "%")
                    {
                        sql = sql + " and jobbkat_k like '" + SqlText(reppar.AnsvAvd) + "'";
                    }
                }
                else if (s_deptype == "exec")
                {
                    if (reppar.UtfAvd != "%")
                    {
                        sql = sql + " and jobbkat_k like '" + SqlText(reppar.UtfAvd) + "'";
                    }

                    // Executing counts are grouped on utf_avd, matching the child key AddDetail
                    // gave the exec tables.
                    s_kolonne = "utf_avd";
                }

                if (reppar.VisPlanlagte)
                {
                    // order by 1 sorts by jobbkat_k. The master table is filled before its counts,
                    // and counts are fetched only for sections that will print.
                    str_errtxt = conn.GetDataSet(ds_bldata, s_deptype + "_dep_plan", sql + " order by 1");

                    // GetDataSet reports failure through a status string, which is turned into a
                    // DatabaseException so both fetches share one handler.
                    if (str_errtxt != "OK")
                    {
                        throw new DatabaseException(str_errtxt);
                    }

                    AntallPlanlagteGroup(s_kolonne, s_deptype + "_antall_planlagte");
                }

                if (reppar.VisForfalte)
                {
                    str_errtxt = conn.GetDataSet(ds_bldata, s_deptype + "_dep_forf", sql + " order by 1");

                    if (str_errtxt != "OK")
                    {
                        throw new DatabaseException(str_errtxt);
                    }

                    AntallForfalteGroup(s_kolonne, s_deptype + "_antall_forfalte");
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
		}

		/// <summary>
		/// Build a list of areas
		/// </summary>  
		private void GetAreaData()
		{
			// Fills the area master tables from utstyr rows of type AREA and then their count
			// tables, grouped on reppar.GroupByOmrade; errors are shown and not rethrown, as in
			// GetDepartmentData.
			string str_errtxt = "OK";

			try
			{
				string sql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, objid, navn from utstyr where (valid_objects) and utstyr_k = 'AREA'";
                
                // OmradeWhere is appended as raw SQL after the AREA condition, so it must be a
                // complete continuation of that where clause.
                if (reppar.OmradeWhere.Length > 0)
                {
                    sql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, objid, navn from utstyr where (valid_objects) and utstyr_k = 'AREA' " + reppar.OmradeWhere;
                }
                
                sql = cJTGetDataLists.ReplaceSQLText(conn, sql, "", "", "", null);
                
                if (reppar.VisPlanlagte)
                {
                    // Ordering on the first five columns, k1 to k5, prints areas in path order.
                    str_errtxt = conn.GetDataSet(ds_bldata, "utstyr_plan", sql + " order by 1, 2, 3, 4, 5");

                    if (str_errtxt != "OK")
                    {
                        throw new DatabaseException(str_errtxt);
                    }

                    // GroupByOmrade is used verbatim as both select and group-by list of the count
                    // queries; its columns must match the k1..kN key AddDetail built for
                    // OmradeNivaa, or the relation finds no children.
                    AntallPlanlagteGroup(reppar.GroupByOmrade, "antall_planlagte");
                }

                if (reppar.VisForfalte)
                {
                    str_errtxt = conn.GetDataSet(ds_bldata, "utstyr_forf", sql + " order by 1, 2, 3, 4, 5");

                    if (str_errtxt != "OK")
                    {
                        throw new DatabaseException(str_errtxt);
                    }

                    AntallForfalteGroup(reppar.GroupByOmrade, "antall_forfalte");
                }

			}
			catch (DatabaseException ex)
			{
                cUserMessage.ShowMessage(ex.DatabaseMessage);
			}
			catch (Exception ex)
			{
                cUserMessage.ExceptionHandling(ex);
			}
		}

        /// <summary>
        /// Fills s_table with three kinds of rows per group. FORF counts history jobs due in the
        /// period, FORF_JP counts job plans with status F or B due in the period, and UTF counts
        /// history jobs started in the period. All three share the JobbspesKode, AnsvAvd, UtfAvd,
        /// Prioritet and Utstyrseier LIKE filters plus UstyrsWhere and JobbTyper.
        /// </summary>
        private void AntallForfalteGroup(string s_groupby, string s_table)
        {
            string str_errtxt = "OK";

            try
            {
                // The BACKLOGDATE parameter can name another due-date column of t24jobb_historikk;
                // a blank or missing value falls back to forf_dato.
                string s_datoforf = cStartData.GetJTParameter("BACKLOGDATE");
                
                if (s_datoforf == null || s_datoforf.Length == 0)
                {
                    s_datoforf = "forf_dato";
                }

                string s_datojp = "forfdato";
                
                // The constant anttype is repeated in group by, so each branch yields one row per
                // group, and union cannot merge rows from different branches because their anttype
                // differs.
                string forf = "select " + isyDBC.isyNvl("count(*)", "0") + " antall, " + s_groupby + ", 'FORF' anttype from t24jobb_historikk j, utstyr u where " + 
                              isyDBC.isyDateCompare("j." + s_datoforf, reppar.FraDato, ">=") + " and " +  isyDBC.isyDateCompare("j." + s_datoforf, reppar.TilDato, "<=") + 
                              " and " + isyDBC.isyNvl("j.jobbspes_k", "'.'") + " like '" + SqlText(reppar.JobbspesKode) + "' and " + isyDBC.isyNvl("j.jobbkat_k", "'.'") +
                              " like '" + SqlText(reppar.AnsvAvd) + "' and " + isyDBC.isyNvl("j.utf_avd", "'.'") + " like '" + SqlText(reppar.UtfAvd) + "' and " + 
                              isyDBC.isyNvl("j.prioritet", "'.'") + " like '" + SqlText(reppar.Prioritet) + "' and j.status_k <> 'I' and j.objid = u.objid and " + 
                              isyDBC.isyNvl("u.eier", "'.'") + " like '" + SqlText(reppar.Utstyrseier) + "' " + reppar.UstyrsWhere + " " + reppar.JobbTyper + " group by " + s_groupby + ", 'FORF'";

                string forf_jp = "select " + isyDBC.isyNvl("count(*)", "0") + " antall, " + s_groupby + ", 'FORF_JP' anttype from t100jobbplan j, utstyr u where " +
                                 isyDBC.isyDateCompare("j." + s_datojp, reppar.FraDato, ">=") + " and " + isyDBC.isyDateCompare("j." + s_datojp, reppar.TilDato, "<=") +
                                 " and j.status_k in ('F', 'B') and " + isyDBC.isyNvl("j.jobbspes_k", "'.'") + " like '" + SqlText(reppar.JobbspesKode) + "' and " +
                                 isyDBC.isyNvl("j.jobbkat_k", "'.'") + " like '" + SqlText(reppar.AnsvAvd) + "' and " + isyDBC.isyNvl("j.utf_avd", "'.'") + " like '" + SqlText(reppar.UtfAvd) + "' and " +
                                 isyDBC.isyNvl("j.prioritet", "'.'") + " like '" + SqlText(reppar.Prioritet) + "' and j.objid = u.objid and " + isyDBC.isyNvl("u.eier", "'.'") +
                                 " like '" + SqlText(reppar.Utstyrseier) + "' " + reppar.UstyrsWhere + " " + reppar.JobbTyper + " group by " + s_groupby + ", 'FORF_JP'";

                // Executed jobs are counted by pabegynt_dato in the period, independent of their
                // due date, so a job due before the period but started within it adds to UTF but
                // not to FORF.
                string utf = "select " + isyDBC.isyNvl("count(*)", "0") + " antall, " + s_groupby + ", 'UTF' anttype from t24jobb_historikk j, utstyr u where " + 
                             isyDBC.isyDateCompare("j.pabegynt_dato", reppar.FraDato, ">=") + " and " + isyDBC.isyDateCompare("j.pabegynt_dato", reppar.TilDato, "<=") + 
                             " and " + isyDBC.isyNvl("j.jobbspes_k", "'.'") + " like '" + SqlText(reppar.JobbspesKode) + "' and " + isyDBC.isyNvl("j.jobbkat_k", "'.'") +
                             " like '" + SqlText(reppar.AnsvAvd) + "' and " + isyDBC.isyNvl("j.utf_avd", "'.'") + " like '" + SqlText(reppar.UtfAvd) + "' and " + 
                             isyDBC.isyNvl("j.prioritet", "'.'") + " like '" + SqlText(reppar.Prioritet) + "' and j.status_k <> 'I' and j.objid = u.objid and " + 
                             isyDBC.isyNvl("u.eier", "'.'") +  " like '" + SqlText(reppar.Utstyrseier) + "' " + reppar.UstyrsWhere + " " + reppar.JobbTyper + " group by " + s_groupby + ", 'UTF'";

                // The three queries run as one statement, so a single fill loads every count row
                // into s_table.
                str_errtxt = conn.GetDataSet(ds_bldata, s_table, forf + " union " + forf_jp + " union " + utf);

                if (str_errtxt != "OK")
                {
                    throw new DatabaseException(str_errtxt);
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }

        /// <summary>
        /// Follows the same pattern as AntallForfalteGroup for plan sections: PLAN counts history
        /// jobs whose plan date falls in the period and UTF counts jobs started in it, with
        /// identical filters. Example: 20 PLAN and 15 UTF for one area give that area a backlog of
        /// 0.25.
        /// </summary>
        private void AntallPlanlagteGroup(string s_groupby, string s_table)
        {
            string str_errtxt = "OK";

            try
            {
                // BACKLOGDATEPLAN can name another plan-date column; a blank or missing value
                // falls back to plan_dato.
                string s_datoplan = cStartData.GetJTParameter("BACKLOGDATEPLAN");
                
                if (s_datoplan == null || s_datoplan.Length == 0)
                {
                    s_datoplan = "plan_dato";
                }

                string plan = "select " + isyDBC.isyNvl("count(*)", "0") + " antall, " + s_groupby + ", 'PLAN' anttype from t24jobb_historikk j, utstyr u where " + 
                              isyDBC.isyDateCompare("j." + s_datoplan, reppar.FraDato, ">=") + " and " + isyDBC.isyDateCompare("j." + s_datoplan, reppar.TilDato, "<=") + 
                              " and " + isyDBC.isyNvl("j.jobbspes_k", "'.'") + " like '" + SqlText(reppar.JobbspesKode) + "' and " + isyDBC.isyNvl("j.jobbkat_k", "'.'") +
                              " like '" + SqlText(reppar.AnsvAvd) + "' and " + isyDBC.isyNvl("j.utf_avd", "'.'") + " like '" + SqlText(reppar.UtfAvd) + "' and " + 
                              isyDBC.isyNvl("j.prioritet", "'.'") + " like '" + SqlText(reppar.Prioritet) + "' and j.status_k <> 'I' and j.objid = u.objid and " + 
                              isyDBC.isyNvl("u.eier", "'.'") + " like '" + SqlText(reppar.Utstyrseier) + "' " + reppar.UstyrsWhere + " " + reppar.JobbTyper + " group by " + s_groupby + ", 'PLAN'";

                // This UTF query matches the one in AntallForfalteGroup, so executed counts are
                // the same in the plan and overdue sections.
                string utf = "select " + isyDBC.isyNvl("count(*)", "0") + " antall, " + s_groupby + ", 'UTF' anttype from t24jobb_historikk j, utstyr u where " + 
                             isyDBC.isyDateCompare("j.pabegynt_dato", reppar.FraDato, ">=") + " and " + isyDBC.isyDateCompare("j.pabegynt_dato", reppar.TilDato, "<=") + 
                             " and " + isyDBC.isyNvl("j.jobbspes_k", "'.'") + " like '" + SqlText(reppar.JobbspesKode) + "' and " + isyDBC.isyNvl("j.jobbkat_k", "'.'") +
                             " like '" + SqlText(reppar.AnsvAvd) + "' and " + isyDBC.isyNvl("j.utf_avd", "'.'") + " like '" + SqlText(reppar.UtfAvd) + "' and " + 
                             isyDBC.isyNvl("j.prioritet", "'.'") + " like '" + SqlText(reppar.Prioritet) + "' and j.status_k <> 'I' and j.objid = u.objid and " + 
                             isyDBC.isyNvl("u.eier", "'.'") +  " like '" + SqlText(reppar.Utstyrseier) + "' " + reppar.UstyrsWhere + " " + reppar.JobbTyper + " group by " + s_groupby + ", 'UTF'";

                // Fills s_table with the PLAN and UTF rows in one statement; errors are shown and
                // not rethrown.
                str_errtxt = conn.GetDataSet(ds_bldata, s_table, plan + " union " + utf);

                if (str_errtxt != "OK")
                {
                    throw new DatabaseException(str_errtxt);
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
	}
}
