/*
 * Builds a DevExpress report that sets counts of executed jobs against planned or forf job counts,
 * grouped by area rows from utstyr and by responsible and executing departments. The constructor
 * clones a database connection, parses cReportParams, and calls CreateDataSet to define six master
 * tables and six count tables joined by DataRelations. The master tables carry expression columns
 * that sum child counts and derive a backlog ratio. The Get*Data methods then fill only the tables
 * the parameters ask for. Each filled master table gets its own DetailReportBand with header,
 * detail and footer bands, and BeforePrint handlers turn bound keys into area codes, names and
 * ratio text when the report prints. The schema must exist before any fill, because relations and
 * expression columns are defined on the empty tables.
 */
namespace JTReports {
    using DevExpress.XtraReports.UI;
    using JTDBConn;
    using JTLib;
    using WELDEBEX;
    using JTUserMessage;
    using System;
    using System.Collections;
    using System.Data;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The Detail band, the base Bands collection and AddParameterForm used below come from
    /// cJTReportTemplet, and the constructor's header string goes to its constructor.
    /// </summary>
    public class cJTBacklog : cJTReportTemplet {
        /// <summary>
        /// Cloned in the constructor from cStartData credentials. It runs every query and also
        /// resolves every localized caption through cJTApplicationText.GetUserMessage.
        /// </summary>
        private cDBConn conn;
        /// <summary>
        /// The one DataSet shared by all bands and handlers. It holds six master tables
        /// (utstyr_plan, utstyr_forf, resp_dep_plan, resp_dep_forf, exec_dep_plan, exec_dep_forf),
        /// each with a related count table, and bindings refer to them as "table.column".
        /// </summary>
        private DataSet ds_bldata;
        /// <summary>
        /// One band per master table; each is created only when both its grouping flag and its plan
        /// or forf flag are set in reppar.
        /// </summary>
        private DetailReportBand detrep;
        private DetailReportBand detrep_depexec;
        private DetailReportBand detrep_depexec_forf;
        private DetailReportBand detrep_depresp;
        private DetailReportBand detrep_depresp_forf;
        private DetailReportBand detrep_forf;
        /// <summary>
        /// Set in the constructor before CreateDataSet, because AddDetail reads OmradeNivaa; the
        /// fill methods, band builders and print handlers all read from it afterwards.
        /// </summary>
        private cReportParams reppar;

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted literal, in SQL text or
        /// in a DataTable.Select filter; for example O'B becomes O''B. Null stays null, and string
        /// concatenation then inserts nothing.
        /// </summary>
        private static string SqlText(string value) {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Creates an empty area master table whose columns match the select list in GetAreaData.
        /// The k columns have to exist before AddDetail builds its relation on them.
        /// </summary>
        private void AddUtstyr(string s_table) {
            DataTable dataTable = new DataTable(s_table);
            dataTable.Columns.Add(new DataColumn("objid", typeof(int)));
            dataTable.Columns.Add(new DataColumn("k1", typeof(string)));
            dataTable.Columns.Add(new DataColumn("k2", typeof(string)));
            dataTable.Columns.Add(new DataColumn("k3", typeof(string)));
            dataTable.Columns.Add(new DataColumn("k4", typeof(string)));
            dataTable.Columns.Add(new DataColumn("k5", typeof(string)));
            dataTable.Columns.Add(new DataColumn("k6", typeof(string)));
            dataTable.Columns.Add(new DataColumn("k7", typeof(string)));
            dataTable.Columns.Add(new DataColumn("k8", typeof(string)));
            dataTable.Columns.Add(new DataColumn("k9", typeof(string)));
            dataTable.Columns.Add(new DataColumn("k10", typeof(string)));
            dataTable.Columns.Add(new DataColumn("navn", typeof(string)));
            this.ds_bldata.Tables.Add(dataTable);
        }

        /// <summary>
        /// Creates an empty department master table; navn matches the alias given to the
        /// description column in GetDepartmentData.
        /// </summary>
        private void AddDepartment(string s_table) {
            DataTable dataTable = new DataTable(s_table);
            dataTable.Columns.Add(new DataColumn("jobbkat_k", typeof(string)));
            dataTable.Columns.Add(new DataColumn("navn", typeof(string)));
            this.ds_bldata.Tables.Add(dataTable);
        }

        /// <summary>
        /// Creates the count table s_dettable, links it to dt_backlog by a key, and adds the
        /// summing and ratio columns to dt_backlog. The count table's schema must match what the
        /// count queries return: antall, the grouping key columns and anttype.
        /// </summary>
        private void AddDetail(string s_dettable, DataTable dt_backlog) {
            DataTable dt_antall = new DataTable(s_dettable);
            DataColumn[] parentColumns = null;
            DataColumn[] childColumns = null;
            // A name starting with "antall" marks an area count table. The resp_ and exec_ count
            // tables don't start that way, so they take the department branch below.
            if (s_dettable.IndexOf("antall") == 0) {
                // OmradeNivaa picks how many leading k columns make up the key on both sides. At
                // level 3, for example, a count row with k1, k2, k3 joins the area row with the
                // same three values. A level outside 1 to 5 leaves both arrays null, and the block
                // after the branch is then skipped.
                if (this.reppar.OmradeNivaa == 1) {
                    parentColumns = new DataColumn[] { dt_backlog.Columns["k1"] };
                    dt_antall.Columns.Add(new DataColumn("antall", typeof(int)));
                    dt_antall.Columns.Add(new DataColumn("k1", typeof(string)));
                    dt_antall.Columns.Add(new DataColumn("anttype", typeof(string)));
                    childColumns = new DataColumn[] { dt_antall.Columns["k1"] };
                } else if (this.reppar.OmradeNivaa == 2) {
                    parentColumns = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"] };
                    dt_antall.Columns.Add(new DataColumn("antall", typeof(int)));
                    dt_antall.Columns.Add(new DataColumn("k1", typeof(string)));
                    dt_antall.Columns.Add(new DataColumn("k2", typeof(string)));
                    dt_antall.Columns.Add(new DataColumn("anttype", typeof(string)));
                    childColumns = new DataColumn[] { dt_antall.Columns["k1"], dt_antall.Columns["k2"] };
                } else if (this.reppar.OmradeNivaa == 3) {
                    parentColumns = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"] };
                    dt_antall.Columns.Add(new DataColumn("antall", typeof(int)));
                    dt_antall.Columns.Add(new DataColumn("k1", typeof(string)));
                    dt_antall.Columns.Add(new DataColumn("k2", typeof(string)));
                    dt_antall.Columns.Add(new DataColumn("k3", typeof(string)));
                    dt_antall.Columns.Add(new DataColumn("anttype", typeof(string)));
                    childColumns = new DataColumn[] { dt_antall.Columns["k1"], dt_antall.Columns["k2"], dt_antall.Columns["k3"] };
                } else if (this.reppar.OmradeNivaa == 4) {
                    parentColumns = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"], dt_backlog.Columns["k4"] };
                    dt_antall.Columns.Add(new DataColumn("antall", typeof(int)));
                    dt_antall.Columns.Add(new DataColumn("k1", typeof(string)));
                    dt_antall.Columns.Add(new DataColumn("k2", typeof(string)));
                    dt_antall.Columns.Add(new DataColumn("k3", typeof(string)));
                    dt_antall.Columns.Add(new DataColumn("k4", typeof(string)));
                    dt_antall.Columns.Add(new DataColumn("anttype", typeof(string)));
                    childColumns = new DataColumn[] { dt_antall.Columns["k1"], dt_antall.Columns["k2"], dt_antall.Columns["k3"], dt_antall.Columns["k4"] };
                } else if (this.reppar.OmradeNivaa == 5) {
                    parentColumns = new DataColumn[] { dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"], dt_backlog.Columns["k4"], dt_backlog.Columns["k5"] };
                    dt_antall.Columns.Add(new DataColumn("antall", typeof(int)));
                    dt_antall.Columns.Add(new DataColumn("k1", typeof(string)));
                    dt_antall.Columns.Add(new DataColumn("k2", typeof(string)));
                    dt_antall.Columns.Add(new DataColumn("k3", typeof(string)));
                    dt_antall.Columns.Add(new DataColumn("k4", typeof(string)));
                    dt_antall.Columns.Add(new DataColumn("k5", typeof(string)));
                    dt_antall.Columns.Add(new DataColumn("anttype", typeof(string)));
                    childColumns = new DataColumn[] { dt_antall.Columns["k1"], dt_antall.Columns["k2"], dt_antall.Columns["k3"], dt_antall.Columns["k4"], dt_antall.Columns["k5"] };
                }
            } else {
                // Department count rows key on jobbkat_k, while the exec tables key on utf_avd.
                // The parent column is always the master jobbkat_k, so an executing-department
                // count row matches the department whose jobbkat_k equals its utf_avd.
                string keyColumn = "jobbkat_k";
                if (s_dettable.IndexOf("exec") == 0) {
                    keyColumn = "utf_avd";
                }
                parentColumns = new DataColumn[] { dt_backlog.Columns["jobbkat_k"] };
                dt_antall.Columns.Add(new DataColumn("antall", typeof(int)));
                dt_antall.Columns.Add(new DataColumn(keyColumn, typeof(string)));
                dt_antall.Columns.Add(new DataColumn("anttype", typeof(string)));
                childColumns = new DataColumn[] { dt_antall.Columns[keyColumn] };
            }
            if ((parentColumns != null) && (childColumns != null)) {
                // Each count row carries a single anttype, so each of these columns holds antall
                // for one type and 0 for the rest. For example, antall 7 with anttype 'UTF' gives
                // ant_utf 7 and 0 in the other three columns, and summing one column over the
                // children counts only that type.
                dt_antall.Columns.Add("ant_forf", typeof(double), "iif(anttype='FORF',antall,0)");
                dt_antall.Columns.Add("ant_forf_jp", typeof(double), "iif(anttype='FORF_JP',antall,0)");
                dt_antall.Columns.Add("ant_plan", typeof(double), "iif(anttype='PLAN',antall,0)");
                dt_antall.Columns.Add("ant_utf", typeof(double), "iif(anttype='UTF',antall,0)");
                this.ds_bldata.Tables.Add(dt_antall);
                // The Child references in the expressions below take no relation name, which
                // requires the parent table to have exactly one child relation; CreateDataSet
                // calls AddDetail once per master table.
                DataRelation relation = new DataRelation("det" + s_dettable, parentColumns, childColumns);
                this.ds_bldata.Relations.Add(relation);
                // By default a new DataRelation adds a unique constraint on the parent key and a
                // foreign key on the child. With enforcement off, count rows whose key has no
                // master row, or master rows with repeated keys, load without raising constraint
                // errors.
                this.ds_bldata.EnforceConstraints = false;
                // ISNULL turns the null sum of a row with no children into 0. ant_forf then adds
                // the counts from job history ('FORF') and from the job plan ('FORF_JP').
                dt_backlog.Columns.Add("ant_forf_1", typeof(double), "ISNULL(Sum(Child.ant_forf),0)");
                dt_backlog.Columns.Add("ant_forf_2", typeof(double), "ISNULL(Sum(Child.ant_forf_jp),0)");
                dt_backlog.Columns.Add("ant_forf", typeof(double), "ISNULL(ant_forf_1,0)+ISNULL(ant_forf_2,0)");
                dt_backlog.Columns.Add("ant_plan", typeof(double), "ISNULL(Sum(Child.ant_plan),0)");
                dt_backlog.Columns.Add("ant_utf", typeof(double), "ISNULL(Sum(Child.ant_utf),0)");
                // The ratio is 1 - utf/plan, with -99 flagging a zero denominator so no division
                // happens. For example, plan 8 and utf 6 give 1 - 0.75 = 0.25, while plan 0 gives
                // -99, which txb_omr_BeforePrint shows as "??". backlog_forf works the same way
                // over ant_forf.
                dt_backlog.Columns.Add("backlog", typeof(double), "iif(ant_plan=0,-99,1 -(ISNULL(ant_utf,0)/ISNULL(ant_plan,1)))");
                dt_backlog.Columns.Add("backlog_forf", typeof(double), "iif(ant_forf=0,-99,1 -(ISNULL(ant_utf,0)/ISNULL(ant_forf,1)))");
            }
        }

        /// <summary>
        /// Defines all six master/count pairs whatever the parameters say, so every table name used
        /// by the bands exists even when unfilled. In each pair the master table is added first,
        /// because AddDetail reads its columns.
        /// </summary>
        private void CreateDataSet() {
            this.ds_bldata = new DataSet();
            this.AddUtstyr("utstyr_plan");
            this.AddUtstyr("utstyr_forf");
            DataTable dt_antall = this.ds_bldata.Tables["utstyr_plan"];
            this.AddDetail("antall_planlagte", dt_antall);
            DataTable dataTable = this.ds_bldata.Tables["utstyr_forf"];
            this.AddDetail("antall_forfalte", dataTable);
            this.AddDepartment("resp_dep_plan");
            this.AddDepartment("resp_dep_forf");
            DataTable dt_resp_plan = this.ds_bldata.Tables["resp_dep_plan"];
            this.AddDetail("resp_antall_planlagte", dt_resp_plan);
            DataTable dt_resp_forf = this.ds_bldata.Tables["resp_dep_forf"];
            this.AddDetail("resp_antall_forfalte", dt_resp_forf);
            this.AddDepartment("exec_dep_plan");
            this.AddDepartment("exec_dep_forf");
            DataTable dt_exec_plan = this.ds_bldata.Tables["exec_dep_plan"];
            this.AddDetail("exec_antall_planlagte", dt_exec_plan);
            DataTable dt_exec_forf = this.ds_bldata.Tables["exec_dep_forf"];
            this.AddDetail("exec_antall_forfalte", dt_exec_forf);
        }

        /// <summary>
        /// Does nothing beyond the base report when DBStatus is not "OK". Otherwise bands are
        /// appended in a fixed order: area plan, area forf, responsible plan, responsible forf,
        /// executing plan, executing forf. Each one appears only if both its grouping flag and its
        /// plan or forf flag are set.
        /// </summary>
        public cJTBacklog(string s_header, ArrayList a_where, ArrayList a_sort) : base(s_header) {
            this.conn = cDBConn.CloneCurrentConnection(cStartData.IsOsUser, cStartData.JTUser, cStartData.JTDBName, cStartData.JTPwd, cStartData.DBProviderType, cStartData.DBProvider);
            if (this.conn.DBStatus() == "OK") {
                this.reppar = new cReportParams(a_where, a_sort);
                if ((a_where != null) && (a_where.Count > 0)) {
                    // The parameter form is added only when there are filter entries to show.
                    this.AddParameterForm(this.Detail, a_where, a_sort);
                }
                // Has to run after reppar is set and before any Get*Data call, since the fill
                // methods load rows into tables that must already carry relations and expression
                // columns.
                this.CreateDataSet();
                if (this.reppar.VisOmrader) {
                    // Fills only the area tables whose plan or forf flag is set; tables left
                    // unfilled stay empty in the DataSet.
                    this.GetAreaData();
                    if (this.reppar.VisPlanlagte) {
                        this.detrep = new DetailReportBand();
                        this.detrep.DataSource = this.ds_bldata;
                        // DataMember names the master table the band iterates, and the header,
                        // detail and footer are built from that same table name.
                        this.detrep.DataMember = "utstyr_plan";
                        this.detrep.Bands.Add(this.AddHeader("utstyr_plan"));
                        this.detrep.Bands.Add(this.AddSection("utstyr_plan"));
                        this.detrep.Bands.Add(this.AddSummary("utstyr_plan"));
                        base.Bands.Add(this.detrep);
                    }
                    if (this.reppar.VisForfalte) {
                        this.detrep_forf = new DetailReportBand();
                        this.detrep_forf.DataSource = this.ds_bldata;
                        this.detrep_forf.DataMember = "utstyr_forf";
                        this.detrep_forf.Bands.Add(this.AddHeader("utstyr_forf"));
                        this.detrep_forf.Bands.Add(this.AddSection("utstyr_forf"));
                        this.detrep_forf.Bands.Add(this.AddSummary("utstyr_forf"));
                        base.Bands.Add(this.detrep_forf);
                    }
                }
                // Department sections follow the same pattern as the areas; GetDepartmentData's
                // argument picks the "resp_" or "exec_" table prefix.
                if (this.reppar.VisAnsvAvd) {
                    this.GetDepartmentData("resp");
                    if (this.reppar.VisPlanlagte) {
                        this.detrep_depresp = new DetailReportBand();
                        this.detrep_depresp.DataSource = this.ds_bldata;
                        this.detrep_depresp.DataMember = "resp_dep_plan";
                        this.detrep_depresp.Bands.Add(this.AddHeader("resp_dep_plan"));
                        this.detrep_depresp.Bands.Add(this.AddSection("resp_dep_plan"));
                        this.detrep_depresp.Bands.Add(this.AddSummary("resp_dep_plan"));
                        base.Bands.Add(this.detrep_depresp);
                    }
                    if (this.reppar.VisForfalte) {
                        this.detrep_depresp_forf = new DetailReportBand();
                        this.detrep_depresp_forf.DataSource = this.ds_bldata;
                        this.detrep_depresp_forf.DataMember = "resp_dep_forf";
                        this.detrep_depresp_forf.Bands.Add(this.AddHeader("resp_dep_forf"));
                        this.detrep_depresp_forf.Bands.Add(this.AddSection("resp_dep_forf"));
                        this.detrep_depresp_forf.Bands.Add(this.AddSummary("resp_dep_forf"));
                        base.Bands.Add(this.detrep_depresp_forf);
                    }
                }
                if (this.reppar.VisUtfAvd) {
                    this.GetDepartmentData("exec");
                    if (this.reppar.VisPlanlagte) {
                        this.detrep_depexec = new DetailReportBand();
                        this.detrep_depexec.DataSource = this.ds_bldata;
                        this.detrep_depexec.DataMember = "exec_dep_plan";
                        this.detrep_depexec.Bands.Add(this.AddHeader("exec_dep_plan"));
                        this.detrep_depexec.Bands.Add(this.AddSection("exec_dep_plan"));
                        this.detrep_depexec.Bands.Add(this.AddSummary("exec_dep_plan"));
                        base.Bands.Add(this.detrep_depexec);
                    }
                    if (this.reppar.VisForfalte) {
                        this.detrep_depexec_forf = new DetailReportBand();
                        this.detrep_depexec_forf.DataSource = this.ds_bldata;
                        this.detrep_depexec_forf.DataMember = "exec_dep_forf";
                        this.detrep_depexec_forf.Bands.Add(this.AddHeader("exec_dep_forf"));
                        this.detrep_depexec_forf.Bands.Add(this.AddSection("exec_dep_forf"));
                        this.detrep_depexec_forf.Bands.Add(this.AddSummary("exec_dep_forf"));
                        base.Bands.Add(this.detrep_depexec_forf);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a 60-unit-high header with a localized title and the report period. A table name
        /// that matches none of the six leaves the title empty. Dates use the current culture's
        /// short date format.
        /// </summary>
        private ReportHeaderBand AddHeader(string s_table) {
            ReportHeaderBand band = new ReportHeaderBand {
                KeepTogether = true
            };
            string title = "";
            string period = cJTApplicationText.GetUserMessage(this.conn, "Mperiode") + ": " + this.reppar.FraDato.ToShortDateString() + " - " + this.reppar.TilDato.ToShortDateString();
            if (s_table == "utstyr_plan") {
                title = cJTApplicationText.GetUserMessage(this.conn, "MBacklogPlan");
            } else if (s_table == "utstyr_forf") {
                title = cJTApplicationText.GetUserMessage(this.conn, "MBacklogForf");
            } else if (s_table == "resp_dep_plan") {
                title = cJTApplicationText.GetUserMessage(this.conn, "MBacklogRDepPlan");
            } else if (s_table == "resp_dep_forf") {
                title = cJTApplicationText.GetUserMessage(this.conn, "MBacklogRDepForf");
            } else if (s_table == "exec_dep_plan") {
                title = cJTApplicationText.GetUserMessage(this.conn, "MBacklogEDepPlan");
            } else if (s_table == "exec_dep_forf") {
                title = cJTApplicationText.GetUserMessage(this.conn, "MBacklogEDepForf");
            }
            cJTXRLine control = new cJTXRLine {
                Location = new System.Drawing.Point(10, 10),
                Width = 580,
                TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter,
                Text = title
            };
            band.Controls.Add(control);
            XRLabel lbl_period = new XRLabel {
                Location = new System.Drawing.Point(10, 40),
                Width = 580,
                TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter,
                Text = period
            };
            band.Controls.Add(lbl_period);
            band.Height = 60;
            return band;
        }

        /// <summary>
        /// Builds the footer: plan tables show the summed ant_plan and all other tables the summed
        /// ant_forf, followed by the summed ant_utf and a total backlog line. The two department
        /// kinds share the same title keys.
        /// </summary>
        private ReportFooterBand AddSummary(string s_table) {
            ReportFooterBand band = new ReportFooterBand {
                KeepTogether = true
            };
            string title = "";
            string period = cJTApplicationText.GetUserMessage(this.conn, "Mperiode") + ": " + this.reppar.FraDato.ToShortDateString() + " - " + this.reppar.TilDato.ToShortDateString();
            if (s_table == "utstyr_plan") {
                title = cJTApplicationText.GetUserMessage(this.conn, "MBacklogPlanTot");
            } else if (s_table == "utstyr_forf") {
                title = cJTApplicationText.GetUserMessage(this.conn, "MBacklogForfTot");
            } else if (s_table == "resp_dep_plan") {
                title = cJTApplicationText.GetUserMessage(this.conn, "MBacklogDepPlanTot");
            } else if (s_table == "resp_dep_forf") {
                title = cJTApplicationText.GetUserMessage(this.conn, "MBacklogDepForfTot");
            } else if (s_table == "exec_dep_plan") {
                title = cJTApplicationText.GetUserMessage(this.conn, "MBacklogDepPlanTot");
            } else if (s_table == "exec_dep_forf") {
                title = cJTApplicationText.GetUserMessage(this.conn, "MBacklogDepForfTot");
            }
            cJTXRLine control = new cJTXRLine {
                Location = new System.Drawing.Point(10, 10),
                Width = 580,
                TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter,
                Text = title
            };
            band.Controls.Add(control);
            XRLabel lbl_period = new XRLabel {
                Location = new System.Drawing.Point(10, 40),
                Width = 580,
                TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter,
                Text = period
            };
            band.Controls.Add(lbl_period);
            // A plain substring test: "_plan" matches utstyr_plan, resp_dep_plan and
            // exec_dep_plan.
            if (s_table.IndexOf("_plan") > -1) {
                cJTXRLabel lbl_plan = new cJTXRLabel {
                    Location = new System.Drawing.Point(10, 70),
                    Width = 200,
                    Text = cJTApplicationText.GetUserMessage(this.conn, "ANTPLAN")
                };
                band.Controls.Add(lbl_plan);
                cJTXRText txb_plan = new cJTXRText();
                txb_plan.DataBindings.Add(new XRBinding("Text", this.ds_bldata, s_table + ".ant_plan"));
                // The Sum summary with Report running scope totals the bound count column instead
                // of showing one row's value.
                txb_plan.Summary = new XRSummary {
                    Func = DevExpress.XtraReports.UI.SummaryFunc.Sum,
                    Running = DevExpress.XtraReports.UI.SummaryRunning.Report
                };
                txb_plan.Location = new System.Drawing.Point(220, 70);
                txb_plan.Width = 370;
                band.Controls.Add(txb_plan);
            } else {
                cJTXRLabel lbl_forf = new cJTXRLabel {
                    Location = new System.Drawing.Point(10, 70),
                    Width = 200,
                    Text = cJTApplicationText.GetUserMessage(this.conn, "ANTFORF")
                };
                band.Controls.Add(lbl_forf);
                cJTXRText txb_forf = new cJTXRText();
                txb_forf.DataBindings.Add(new XRBinding("Text", this.ds_bldata, s_table + ".ant_forf"));
                txb_forf.Summary = new XRSummary {
                    Func = DevExpress.XtraReports.UI.SummaryFunc.Sum,
                    Running = DevExpress.XtraReports.UI.SummaryRunning.Report
                };
                txb_forf.Location = new System.Drawing.Point(220, 70);
                txb_forf.Width = 370;
                band.Controls.Add(txb_forf);
            }
            cJTXRLabel lbl_utf = new cJTXRLabel {
                Location = new System.Drawing.Point(10, 100),
                Width = 200,
                Text = cJTApplicationText.GetUserMessage(this.conn, "ANTUTF")
            };
            band.Controls.Add(lbl_utf);
            cJTXRText txb_utf = new cJTXRText();
            txb_utf.DataBindings.Add(new XRBinding("Text", this.ds_bldata, s_table + ".ant_utf"));
            txb_utf.Summary = new XRSummary {
                Func = DevExpress.XtraReports.UI.SummaryFunc.Sum,
                Running = DevExpress.XtraReports.UI.SummaryRunning.Report
            };
            txb_utf.Location = new System.Drawing.Point(220, 100);
            txb_utf.Width = 370;
            band.Controls.Add(txb_utf);
            cJTXRLabel lbl_backlog = new cJTXRLabel {
                Location = new System.Drawing.Point(10, 130),
                Width = 200,
                Text = cJTApplicationText.GetUserMessage(this.conn, "BACKLOG")
            };
            band.Controls.Add(lbl_backlog);
            // Gets no binding and no summary. The total ratio is worked out in
            // txb_total_backlog_BeforePrint from table sums, because a sum of per-row ratios is
            // not the ratio of the sums. Tag carries the table name for that handler.
            cJTXRText txb_total_backlog = new cJTXRText {
                Tag = s_table
            };
            txb_total_backlog.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_total_backlog_BeforePrint);
            txb_total_backlog.Location = new System.Drawing.Point(220, 130);
            txb_total_backlog.Width = 370;
            band.Controls.Add(txb_total_backlog);
            return band;
        }

        /// <summary>
        /// Works out the footer ratio from whole-table sums with DataTable.Compute. On an empty
        /// table Compute returns DBNull, whose string is empty, so the totals stay 0. For example,
        /// utf 6 over plan 8 prints "1 - 6 / 8 = 0.25 (25.0 %)". A zero denominator leaves the
        /// ratio at 0.
        /// </summary>
        private void txb_total_backlog_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e) {
            XRLabel label = (XRLabel) sender;
            string table = label.Tag.ToString();
            object sumForf = this.ds_bldata.Tables[table].Compute("Sum(ant_forf)", "");
            object sumPlan = this.ds_bldata.Tables[table].Compute("Sum(ant_plan)", "");
            object sumUtf = this.ds_bldata.Tables[table].Compute("Sum(ant_utf)", "");
            double total = 0.0;
            // Tables with "_forf" in the name divide by the forf sum; all others divide by the
            // plan sum.
            if (table.IndexOf("_forf") > -1) {
                if (sumForf.ToString().Length > 0) {
                    total = Convert.ToDouble(sumForf);
                }
            } else if (sumPlan.ToString().Length > 0) {
                total = Convert.ToDouble(sumPlan);
            }
            double executed = 0.0;
            if (sumUtf.ToString().Length > 0) {
                executed = Convert.ToDouble(sumUtf);
            }
            double backlog = 0.0;
            if (total != 0.0) {
                backlog = executed / total;
                backlog = 1.0 - backlog;
            }
            string formula = "1 - " + sumUtf.ToString() + " / " + total.ToString();
            // The "00.0" format pads the percentage to at least two integer digits, so 5 % prints
            // as "05.0".
            label.Text = formula + " = " + backlog.ToString("0.00") + " (" + (backlog * 100.0).ToString("00.0") + " %)";
        }

        /// <summary>
        /// Builds the detail band for one master row. txb_omr and txb_backlog are both bound to the
        /// row key and share txb_omr_BeforePrint, which tells them apart only by Name, so renaming
        /// either control changes what it prints.
        /// </summary>
        private DetailBand AddSection(string s_table) {
            DetailBand band = new DetailBand {
                KeepTogether = true
            };
            string text = "";
            string keyColumn = "";
            // Area tables key on objid; department tables key on jobbkat_k and choose their
            // caption by the resp_dep prefix, with every other department table getting the
            // executing-department caption.
            if (s_table.IndexOf("utstyr") == 0) {
                text = cJTApplicationText.GetUserMessage(this.conn, "MArea");
                keyColumn = "objid";
            } else {
                if (s_table.IndexOf("resp_dep") == 0) {
                    text = cJTApplicationText.GetUserMessage(this.conn, "MRespDep");
                } else {
                    text = cJTApplicationText.GetUserMessage(this.conn, "MExecDep");
                }
                keyColumn = "jobbkat_k";
            }
            cJTXRLabel control = new cJTXRLabel {
                Location = new System.Drawing.Point(10, 10),
                Width = 200,
                Text = text
            };
            band.Controls.Add(control);
            cJTXRText txb_omr = new cJTXRText();
            txb_omr.DataBindings.Add(new XRBinding("Text", this.ds_bldata, s_table + "." + keyColumn));
            txb_omr.Name = "txb_omr";
            txb_omr.Tag = s_table;
            txb_omr.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_omr_BeforePrint);
            txb_omr.Location = new System.Drawing.Point(220, 10);
            txb_omr.Width = 370;
            band.Controls.Add(txb_omr);
            // Plan tables show ant_plan and forf tables show ant_forf, matching the denominator
            // the handler uses for that table.
            if (s_table.IndexOf("_plan") > -1) {
                cJTXRLabel lbl_plan = new cJTXRLabel {
                    Location = new System.Drawing.Point(10, 40),
                    Width = 200,
                    Text = cJTApplicationText.GetUserMessage(this.conn, "ANTPLAN")
                };
                band.Controls.Add(lbl_plan);
                cJTXRText txb_plan = new cJTXRText();
                txb_plan.DataBindings.Add(new XRBinding("Text", this.ds_bldata, s_table + ".ant_plan"));
                txb_plan.Location = new System.Drawing.Point(220, 40);
                txb_plan.Width = 370;
                band.Controls.Add(txb_plan);
            } else {
                cJTXRLabel lbl_forf = new cJTXRLabel {
                    Location = new System.Drawing.Point(10, 40),
                    Width = 200,
                    Text = cJTApplicationText.GetUserMessage(this.conn, "ANTFORF")
                };
                band.Controls.Add(lbl_forf);
                cJTXRText txb_forf = new cJTXRText();
                txb_forf.DataBindings.Add(new XRBinding("Text", this.ds_bldata, s_table + ".ant_forf"));
                txb_forf.Location = new System.Drawing.Point(220, 40);
                txb_forf.Width = 370;
                band.Controls.Add(txb_forf);
            }
            cJTXRLabel lbl_utf = new cJTXRLabel {
                Location = new System.Drawing.Point(10, 70),
                Width = 200,
                Text = cJTApplicationText.GetUserMessage(this.conn, "ANTUTF")
            };
            band.Controls.Add(lbl_utf);
            cJTXRText txb_utf = new cJTXRText();
            txb_utf.DataBindings.Add(new XRBinding("Text", this.ds_bldata, s_table + ".ant_utf"));
            txb_utf.Location = new System.Drawing.Point(220, 70);
            txb_utf.Width = 370;
            band.Controls.Add(txb_utf);
            cJTXRLabel lbl_backlog = new cJTXRLabel {
                Location = new System.Drawing.Point(10, 100),
                Width = 200,
                Text = cJTApplicationText.GetUserMessage(this.conn, "BACKLOG")
            };
            band.Controls.Add(lbl_backlog);
            cJTXRText txb_backlog = new cJTXRText {
                Name = "txb_backlog",
                Tag = s_table
            };
            // Bound to the key, not to the backlog column, because the handler needs the key text
            // to find the row before it overwrites Text with the formula.
            txb_backlog.DataBindings.Add(new XRBinding("Text", this.ds_bldata, s_table + "." + keyColumn));
            txb_backlog.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_omr_BeforePrint);
            txb_backlog.Location = new System.Drawing.Point(220, 100);
            txb_backlog.Width = 370;
            band.Controls.Add(txb_backlog);
            XRLine line = new XRLine {
                ForeColor = System.Drawing.Color.LightBlue,
                LineWidth = 1,
                LineDirection = DevExpress.XtraReports.UI.LineDirection.Slant,
                Location = new System.Drawing.Point(10, 130),
                Width = 580
            };
            band.Controls.Add(line);
            return band;
        }

        /// <summary>
        /// When the handler runs, Text holds the bound key value. The handler uses it to Select the
        /// master row. Area keys go in unquoted as a number, and department keys go in quoted, with
        /// SqlText doubling any quote. If no row matches, the label keeps the raw key.
        /// </summary>
        private void txb_omr_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e) {
            XRLabel label = (XRLabel) sender;
            string table = label.Tag.ToString();
            bool isArea = false;
            bool isForf = false;
            string filterExpression = "";
            // Table names ending in "_forf" switch the output to ant_forf and backlog_forf.
            if (table.EndsWith("_forf")) {
                isForf = true;
            }
            if (table.IndexOf("utstyr") == 0) {
                isArea = true;
                filterExpression = "objid=" + label.Text;
            } else {
                isArea = false;
                filterExpression = "jobbkat_k='" + SqlText(label.Text) + "'";
            }
            DataRow[] rows = this.ds_bldata.Tables[table].Select(filterExpression);
            if (rows.Length > 0) {
                DataRow row = rows[0];
                if (label.Name == "txb_backlog") {
                    string columnName = "ant_plan";
                    string backlogValue = row["backlog"].ToString();
                    string percent = "??";
                    if (isForf) {
                        columnName = "ant_forf";
                        backlogValue = row["backlog_forf"].ToString();
                    }
                    // -99 flags a zero denominator in AddDetail's expression. Both that value and
                    // an empty value print "??", and the percent stays "??".
                    if ((backlogValue == "-99") || (backlogValue.Length == 0)) {
                        backlogValue = "??";
                    } else {
                        try {
                            // If the conversion fails, the percent stays "??". For a ratio of
                            // 0.25, it prints "25.00".
                            percent = (Convert.ToDouble(backlogValue) * 100.0).ToString("0.00");
                        } catch {
                        }
                        backlogValue = Convert.ToDouble(backlogValue).ToString("0.00");
                    }
                    // For example, a row with ant_utf 6 and ant_plan 8 prints "1 - 6 / 8 = 0.25
                    // (25.00 %)".
                    string formula = "1 - " + row["ant_utf"].ToString() + " / " + row[columnName].ToString();
                    label.Text = formula + " = " + backlogValue + " (" + percent + " %)";
                } else {
                    if (isArea) {
                        string areaCode = "";
                        int level = 1;
                        // Joins k1 through kN, where N is OmradeNivaa, with a leading dot each
                        // time. For example, level 2 with k1 "A" and k2 "01" builds ".A.01", and
                        // Substring(1) turns that into "A.01" whenever the string is longer than
                        // two characters.
                        while (level <= this.reppar.OmradeNivaa) {
                            areaCode = areaCode + "." + row["k" + level.ToString()].ToString();
                            level++;
                        }
                        if (areaCode.Length > 2) {
                            areaCode = areaCode.Substring(1);
                        }
                        label.Text = areaCode + " - " + row["navn"].ToString();
                    } else {
                        // Department labels keep the bound key and add the name, for example "key
                        // - navn".
                        label.Text = label.Text + " - " + row["navn"].ToString();
                    }
                }
            }
        }

        /// <summary>
        /// s_deptype "resp" or "exec" picks the table prefix and the count grouping column. Each
        /// selected master table is filled before its count table. Database errors are shown as
        /// messages and any other exception goes to ExceptionHandling; neither is rethrown, so the
        /// constructor goes on and adds bands over whatever was loaded.
        /// </summary>
        private void GetDepartmentData(string s_deptype) {
            string result = "OK";
            try {
                // LangSuffix picks the language-specific description column, aliased as navn to
                // match AddDepartment. The query passes through cJTGetDataLists.ReplaceSQLText
                // before any filter is appended.
                string sql = "select jobbkat_k, beskrivelse_" + cStartData.LangSuffix + " navn from t23jobb_kategori where status = 'A' and valid_departments";
                sql = cJTGetDataLists.ReplaceSQLText(this.conn, sql, "", "", "", null);
                string groupColumn = "jobbkat_k";
                if (s_deptype == "resp") {
                    // "%" means all departments, so no filter is added; any other value is applied
                    // with LIKE, so wildcard patterns also work.
                    if (this.reppar.AnsvAvd != "%") {
                        sql = sql + " and jobbkat_k like '" + SqlText(this.reppar.AnsvAvd) + "'";
                    }
                } else if (s_deptype == "exec") {
                    if (this.reppar.UtfAvd != "%") {
                        sql = sql + " and jobbkat_k like '" + SqlText(this.reppar.UtfAvd) + "'";
                    }
                    groupColumn = "utf_avd";
                }
                if (this.reppar.VisPlanlagte) {
                    // "order by 1" sorts the rows by jobbkat_k, and the band prints rows in this
                    // order.
                    result = this.conn.GetDataSet(ref this.ds_bldata, s_deptype + "_dep_plan", sql + " order by 1");
                    if (result != "OK") {
                        throw new cDBException(result);
                    }
                    this.AntallPlanlagteGroup(groupColumn, s_deptype + "_antall_planlagte");
                }
                if (this.reppar.VisForfalte) {
                    result = this.conn.GetDataSet(ref this.ds_bldata, s_deptype + "_dep_forf", sql + " order by 1");
                    if (result != "OK") {
                        throw new cDBException(result);
                    }
                    this.AntallForfalteGroup(groupColumn, s_deptype + "_antall_forfalte");
                }
            } catch (cDBException dbException) {
                cUserMessage.ShowMessage(dbException.JTMessage);
            } catch (Exception exception) {
                cUserMessage.ExceptionHandling(exception);
            }
        }

        /// <summary>
        /// Loads the area rows (utstyr_k 'AREA') into the selected master tables and then their
        /// counts. OmradeWhere is appended to the query as it stands whenever it is non-empty. Rows
        /// are ordered by k1 to k5. Errors are reported in the same way as in GetDepartmentData and
        /// are not rethrown.
        /// </summary>
        private void GetAreaData() {
            string result = "OK";
            try {
                string sql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, objid, navn from utstyr where valid_areas and utstyr_k = 'AREA'";
                if (this.reppar.OmradeWhere.Length > 0) {
                    sql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, objid, navn from utstyr where valid_areas and utstyr_k = 'AREA' " + this.reppar.OmradeWhere;
                }
                sql = cJTGetDataLists.ReplaceSQLText(this.conn, sql, "", "", "", null);
                if (this.reppar.VisPlanlagte) {
                    result = this.conn.GetDataSet(ref this.ds_bldata, "utstyr_plan", sql + " order by 1, 2, 3, 4, 5");
                    if (result != "OK") {
                        throw new cDBException(result);
                    }
                    // GroupByOmrade goes into both the select list and the group by of the count
                    // queries. Rows link to areas only through the k1 to kN columns that AddDetail
                    // set up for OmradeNivaa.
                    this.AntallPlanlagteGroup(this.reppar.GroupByOmrade, "antall_planlagte");
                }
                if (this.reppar.VisForfalte) {
                    result = this.conn.GetDataSet(ref this.ds_bldata, "utstyr_forf", sql + " order by 1, 2, 3, 4, 5");
                    if (result != "OK") {
                        throw new cDBException(result);
                    }
                    this.AntallForfalteGroup(this.reppar.GroupByOmrade, "antall_forfalte");
                }
            } catch (cDBException dbException) {
                cUserMessage.ShowMessage(dbException.JTMessage);
            } catch (Exception exception) {
                cUserMessage.ExceptionHandling(exception);
            }
        }

        /// <summary>
        /// Fills s_table with a union of three counts, each tagged with an anttype for AddDetail's
        /// split columns. 'FORF' counts job history rows by the date column named in the
        /// BACKLOGDATE parameter, defaulting to forf_dato. 'FORF_JP' counts job plan rows in status
        /// F or B by forfdato. 'UTF' counts job history rows by pabegynt_dato. All three apply the
        /// same filters.
        /// </summary>
        private void AntallForfalteGroup(string s_groupby, string s_table) {
            string result = "OK";
            try {
                string dataField = cStartData.GetJTParameter("BACKLOGDATE");
                if ((dataField == null) || (dataField.Length == 0)) {
                    dataField = "forf_dato";
                }
                string planDateField = "forfdato";
                // The Oracle 'J' format turns each date into a Julian day number, so the time of
                // day is ignored and both ends of the period are included. The bounds are passed
                // as dd.MM.yyyy literals that the to_date mask reads back. nvl(col,'.') turns
                // nulls into '.', so a "%" parameter also matches rows with a null value.
                // UstyrsWhere and JobbTyper are appended as they stand.
                string sqlForf = "select nvl(count(*), 0) antall, " + s_groupby + ", 'FORF' anttype from t24jobb_historikk j, utstyr u where to_number(to_char(j." + dataField + ",'J')) >= to_number(to_char(to_date('" + this.reppar.FraDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) and to_number(to_char(j." + dataField + ",'J')) <= to_number(to_char(to_date('" + this.reppar.TilDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) and nvl(j.jobbspes_k,'.') like '" + SqlText(this.reppar.JobbspesKode) + "' and nvl(j.jobbkat_k,'.') like '" + SqlText(this.reppar.AnsvAvd) + "' and nvl(j.utf_avd,'.') like '" + SqlText(this.reppar.UtfAvd) + "' and nvl(j.prioritet,'.') like '" + SqlText(this.reppar.Prioritet) + "' and j.status_k <> 'I' and j.objid = u.objid and nvl(u.eier,'.') like '" + SqlText(this.reppar.Utstyrseier) + "' " + this.reppar.UstyrsWhere + " " + this.reppar.JobbTyper + " group by " + s_groupby + ", 'FORF'";
                string sqlForfPlan = "select nvl(count(*), 0) antall, " + s_groupby + ", 'FORF_JP' anttype from t100jobbplan j, utstyr u where to_number(to_char(j." + planDateField + ",'J')) >= to_number(to_char(to_date('" + this.reppar.FraDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) and to_number(to_char(j." + planDateField + ",'J')) <= to_number(to_char(to_date('" + this.reppar.TilDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) and j.status_k in ('F', 'B') and nvl(j.jobbspes_k,'.') like '" + SqlText(this.reppar.JobbspesKode) + "' and nvl(j.jobbkat_k,'.') like '" + SqlText(this.reppar.AnsvAvd) + "' and nvl(j.utf_avd,'.') like '" + SqlText(this.reppar.UtfAvd) + "' and nvl(j.prioritet,'.') like '" + SqlText(this.reppar.Prioritet) + "' and j.objid = u.objid and nvl(u.eier,'.') like '" + SqlText(this.reppar.Utstyrseier) + "' " + this.reppar.UstyrsWhere + " " + this.reppar.JobbTyper + " group by " + s_groupby + ", 'FORF_JP'";
                string sqlUtf = "select nvl(count(*), 0) antall, " + s_groupby + ", 'UTF' anttype from t24jobb_historikk j, utstyr u where to_number(to_char(j.pabegynt_dato,'J')) >= to_number(to_char(to_date('" + this.reppar.FraDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) and to_number(to_char(j.pabegynt_dato,'J')) <= to_number(to_char(to_date('" + this.reppar.TilDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) and nvl(j.jobbspes_k,'.') like '" + SqlText(this.reppar.JobbspesKode) + "' and nvl(j.jobbkat_k,'.') like '" + SqlText(this.reppar.AnsvAvd) + "' and nvl(j.utf_avd,'.') like '" + SqlText(this.reppar.UtfAvd) + "' and nvl(j.prioritet,'.') like '" + SqlText(this.reppar.Prioritet) + "' and j.status_k <> 'I' and j.objid = u.objid and nvl(u.eier,'.') like '" + SqlText(this.reppar.Utstyrseier) + "' " + this.reppar.UstyrsWhere + " " + this.reppar.JobbTyper + " group by " + s_groupby + ", 'UTF'";
                // UNION drops duplicate rows, but the anttype literal differs in each branch, so
                // rows from different branches never merge.
                result = this.conn.GetDataSet(ref this.ds_bldata, s_table, sqlForf + " union " + sqlForfPlan + " union " + sqlUtf);
                if (result != "OK") {
                    throw new cDBException(result);
                }
            } catch (cDBException dbException) {
                cUserMessage.ShowMessage(dbException.JTMessage);
            } catch (Exception exception) {
                cUserMessage.ExceptionHandling(exception);
            }
        }

        /// <summary>
        /// Same shape as AntallForfalteGroup, with two branches. 'PLAN' counts job history rows by
        /// the date column named in BACKLOGDATEPLAN, defaulting to plan_dato. 'UTF' is the same
        /// executed-count query as before. Together they feed ant_plan and ant_utf on the master
        /// rows.
        /// </summary>
        private void AntallPlanlagteGroup(string s_groupby, string s_table) {
            string result = "OK";
            try {
                string dataField = cStartData.GetJTParameter("BACKLOGDATEPLAN");
                if ((dataField == null) || (dataField.Length == 0)) {
                    dataField = "plan_dato";
                }
                string sqlPlan = "select nvl(count(*), 0) antall, " + s_groupby + ", 'PLAN' anttype from t24jobb_historikk j, utstyr u where to_number(to_char(j." + dataField + ",'J')) >= to_number(to_char(to_date('" + this.reppar.FraDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) and to_number(to_char(j." + dataField + ",'J')) <= to_number(to_char(to_date('" + this.reppar.TilDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) and nvl(j.jobbspes_k,'.') like '" + SqlText(this.reppar.JobbspesKode) + "' and nvl(j.jobbkat_k,'.') like '" + SqlText(this.reppar.AnsvAvd) + "' and nvl(j.utf_avd,'.') like '" + SqlText(this.reppar.UtfAvd) + "' and nvl(j.prioritet,'.') like '" + SqlText(this.reppar.Prioritet) + "' and j.status_k <> 'I' and j.objid = u.objid and nvl(u.eier,'.') like '" + SqlText(this.reppar.Utstyrseier) + "' " + this.reppar.UstyrsWhere + " " + this.reppar.JobbTyper + " group by " + s_groupby + ", 'PLAN'";
                string sqlUtf = "select nvl(count(*), 0) antall, " + s_groupby + ", 'UTF' anttype from t24jobb_historikk j, utstyr u where to_number(to_char(j.pabegynt_dato,'J')) >= to_number(to_char(to_date('" + this.reppar.FraDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) and to_number(to_char(j.pabegynt_dato,'J')) <= to_number(to_char(to_date('" + this.reppar.TilDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) and nvl(j.jobbspes_k,'.') like '" + SqlText(this.reppar.JobbspesKode) + "' and nvl(j.jobbkat_k,'.') like '" + SqlText(this.reppar.AnsvAvd) + "' and nvl(j.utf_avd,'.') like '" + SqlText(this.reppar.UtfAvd) + "' and nvl(j.prioritet,'.') like '" + SqlText(this.reppar.Prioritet) + "' and j.status_k <> 'I' and j.objid = u.objid and nvl(u.eier,'.') like '" + SqlText(this.reppar.Utstyrseier) + "' " + this.reppar.UstyrsWhere + " " + this.reppar.JobbTyper + " group by " + s_groupby + ", 'UTF'";
                result = this.conn.GetDataSet(ref this.ds_bldata, s_table, sqlPlan + " union " + sqlUtf);
                if (result != "OK") {
                    throw new cDBException(result);
                }
            } catch (cDBException dbException) {
                cUserMessage.ShowMessage(dbException.JTMessage);
            } catch (Exception exception) {
                cUserMessage.ExceptionHandling(exception);
            }
        }

        /// <summary>
        /// Passes disposal straight to the base report.
        /// </summary>
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }
    }
}
