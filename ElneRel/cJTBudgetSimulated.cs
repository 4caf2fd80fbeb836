/*
 * Builds a cost report over jobs, grouped by the equipment hierarchy, and fills it from the
 * database when it is constructed. The constructor clones a connection and reads the filter lists
 * into cReportParams. It then creates two tables, "objekter" for jobs and "kostnader" for their
 * costs. Computed columns and a relation sum each job's costs by resource type and status. GetJobs
 * fills the jobs and then calls GetResources for the costs, and AddSection builds up to four group
 * levels bound to those sums. At print time, BeforePrint handlers swap the bound hierarchy codes
 * for equipment names read through the same connection.
 */
using System;
using DevExpress.XtraReports.UI;
using System.Drawing;
using System.Data;
using FDVLib;
using FDVSQL;
using DevExpress.XtraGrid.Views.Grid;
using FDVUserMessage;
using Invoicing;
using CommonLibraries.DatabaseManager;
using System.Collections;
using JTReports;

namespace ElneRel
{
    public class cJTBudgetSimulated : cJTReportTemplet
    {

        /// <summary>
        /// Cloned in the constructor and used for every query, for the label texts from
        /// cJTApplicationText, and at print time by Objectname, so it must stay usable for as long
        /// as the report is shown.
        /// </summary>
        private DatabaseHandler conn;

        /// <summary>
        /// Holds the "objekter" job table and the "kostnader" cost table. All of the report's
        /// bindings name its columns as "objekter.&lt;column&gt;".
        /// </summary>
        private DataSet ds_data;
        /// <summary>
        /// Bound to the "objekter" table. AddSection adds the group bands straight to it, and the
        /// BeforePrint handlers read the row being printed from it.
        /// </summary>
        private DetailReportBand detrep;
        private cBudgetCosts costdata;
        /// <summary>
        /// Parsed filter and display options. OmradeNivaa sets which k column is the area level, so
        /// it decides group fields, bindings and name lookups throughout the report.
        /// </summary>
        private cReportParams reppar;


        #region Datatable og relasjoner

        /// <summary>
        /// Must run after AddObjekterTable and before any rows are loaded, because it looks up
        /// those tables by name and adds computed columns to them. The sums then follow the cost
        /// rows as they arrive.
        /// </summary>
        private void AddRelations()
        {
            // Create adjustments relations
            DataTable tb_objects = ds_data.Tables["objekter"];
            DataTable tb_costs = ds_data.Tables["kostnader"];

            DataColumn[] parentCols = null;
            DataColumn[] childCols = null;

            // Each cost row points to its job through res_objectid, so a job's costs are the
            // kostnader rows whose res_objectid equals its objectid.
            parentCols = new DataColumn[] { tb_objects.Columns["objectid"] };
            childCols = new DataColumn[] { tb_costs.Columns["res_objectid"] };

            if ((parentCols != null && childCols != null))
            {
                DataRelation r_cost = new DataRelation("det_kostnader", parentCols, childCols);
                // By default the relation also adds key constraints. Turning off
                // EnforceConstraints keeps rows that break them, such as a repeated objectid or a
                // cost with no matching job, from failing the load.
                ds_data.Relations.Add(r_cost);
                ds_data.EnforceConstraints = false;

                // Splits each cost row by resource type. A 'P' row of 1500 gives pers_pris 1500
                // and 0 in the other two. A null price, or a type other than P, R or D, gives 0 in
                // all three.
                tb_costs.Columns.Add("pers_pris", typeof(double), "ISNULL(iif(restype='P',pris,0),0)");
                tb_costs.Columns.Add("res_pris", typeof(double), "ISNULL(iif(restype='R',pris,0),0)");
                tb_costs.Columns.Add("div_pris", typeof(double), "ISNULL(iif(restype='D',pris,0),0)");

                // Child with no relation name works only while det_kostnader is the only child
                // relation of objekter. ISNULL turns the empty sum of a job with no costs into 0.
                tb_objects.Columns.Add("pers_kost", typeof(double), "ISNULL(Sum(Child.pers_pris),0)");
                tb_objects.Columns.Add("res_kost", typeof(double), "ISNULL(Sum(Child.res_pris),0)");
                tb_objects.Columns.Add("div_kost", typeof(double), "ISNULL(Sum(Child.div_pris),0)");
                // Sums the raw price over every cost row of the job, whatever its type. With P
                // 1500, R 80 and D 20 this gives 1600.
                tb_objects.Columns.Add("tot_kost", typeof(double), "ISNULL(Sum(Child.pris),0)");

                // Puts each cost total under one of three status columns, taken from the job's
                // systemstatus. A job with status 'L' and tot_kost 1600 gets tot_kost_u 1600 and 0
                // in tot_kost_b and tot_kost_p. GetJobs only ever writes B, P or L here.
                tb_objects.Columns.Add("pers_kost_b", typeof(double), "iif(systemstatus='B',pers_kost,0)");
                tb_objects.Columns.Add("pers_kost_p", typeof(double), "iif(systemstatus='P',pers_kost,0)");
                tb_objects.Columns.Add("pers_kost_u", typeof(double), "iif(systemstatus='L',pers_kost,0)");
                tb_objects.Columns.Add("res_kost_b", typeof(double), "iif(systemstatus='B',res_kost,0)");
                tb_objects.Columns.Add("res_kost_p", typeof(double), "iif(systemstatus='P',res_kost,0)");
                tb_objects.Columns.Add("res_kost_u", typeof(double), "iif(systemstatus='L',res_kost,0)");
                tb_objects.Columns.Add("div_kost_b", typeof(double), "iif(systemstatus='B',div_kost,0)");
                tb_objects.Columns.Add("div_kost_p", typeof(double), "iif(systemstatus='P',div_kost,0)");
                tb_objects.Columns.Add("div_kost_u", typeof(double), "iif(systemstatus='L',div_kost,0)");
                tb_objects.Columns.Add("tot_kost_b", typeof(double), "iif(systemstatus='B',tot_kost,0)");
                tb_objects.Columns.Add("tot_kost_p", typeof(double), "iif(systemstatus='P',tot_kost,0)");
                tb_objects.Columns.Add("tot_kost_u", typeof(double), "iif(systemstatus='L',tot_kost,0)");
            }
        }


        /// <summary>
        /// The column names are the aliases used in both job selects and in the cost selects in
        /// GetResources. The expressions in AddRelations and the report bindings refer to them by
        /// name, so a rename must be made in all three places.
        /// </summary>
        private void AddObjekterTable()
        {
            DataTable dtable = new DataTable("objekter");
            dtable.Columns.Add(new DataColumn("k1", typeof(string)));
            dtable.Columns.Add(new DataColumn("k2", typeof(string)));
            dtable.Columns.Add(new DataColumn("k3", typeof(string)));
            dtable.Columns.Add(new DataColumn("k4", typeof(string)));
            dtable.Columns.Add(new DataColumn("k5", typeof(string)));
            dtable.Columns.Add(new DataColumn("k6", typeof(string)));
            dtable.Columns.Add(new DataColumn("k7", typeof(string)));
            dtable.Columns.Add(new DataColumn("k8", typeof(string)));
            dtable.Columns.Add(new DataColumn("k9", typeof(string)));
            dtable.Columns.Add(new DataColumn("k10", typeof(string)));
            // k1 to k10 hold the hierarchy codes that group and name the rows, and objid is the
            // equipment row the job belongs to.
            dtable.Columns.Add(new DataColumn("objid", typeof(int)));
            dtable.Columns.Add(new DataColumn("uts_navn", typeof(string)));
            dtable.Columns.Add(new DataColumn("objectid", typeof(int)));
            dtable.Columns.Add(new DataColumn("jobbspes_k", typeof(string)));
            // Grouping key for the job level. For a job with no job spec, GetJobs sets it to the
            // job's own objectid.
            dtable.Columns.Add(new DataColumn("js_objectid", typeof(int)));
            dtable.Columns.Add(new DataColumn("jobb_navn", typeof(string)));
            // Holds only 'B', 'P' or 'L' as mapped in GetJobs. The _b, _p and _u expressions in
            // AddRelations test these three values.
            dtable.Columns.Add(new DataColumn("systemstatus", typeof(string)));

            ds_data.Tables.Add(dtable);

            // One row per cost line: the job it belongs to, a computed price and the resource
            // type, which is P, R or D.
            DataTable ktable = new DataTable("kostnader");
            ktable.Columns.Add(new DataColumn("res_objectid", typeof(int)));
            ktable.Columns.Add(new DataColumn("pris", typeof(double)));
            ktable.Columns.Add(new DataColumn("restype", typeof(string)));

            ds_data.Tables.Add(ktable);

        }

        #endregion


        /// <summary>
        /// Nothing is built unless the cloned connection reports "OK". Otherwise the report keeps
        /// only what the base template set up.
        /// </summary>
        public cJTBudgetSimulated(string s_header, ArrayList a_where, ArrayList a_sort)
            : base(s_header)
        {
            conn = DatabaseHandler.CloneCurrentConnection(cStartData.IsOsUser, cStartData.JTUser, cStartData.JTDBName, cStartData.JTPwd, cStartData.DBProviderType, cStartData.DBProvider);
            if (conn.DatabaseStatus() == "OK")
            {
                // Created whether or not filters were passed, because AddSection and GetJobs read
                // its values in every case.
                reppar = new cReportParams(a_where, a_sort); 
                if (a_where != null && a_where.Count > 0)
                {
                    // The filter panel is added to the base Detail band only when there are where
                    // entries to show.
                    AddParameterForm(this.Detail, a_where,a_sort);
                }
                // The order is required. The tables must exist before the relation and computed
                // columns are added, and those must exist before GetJobs loads rows into them.
                ds_data = new DataSet();
                AddObjekterTable(); 
                AddRelations();
                GetJobs();
                // detrep has to be assigned before AddSection runs, because AddSection adds its
                // group bands to this.detrep.
                detrep = new DetailReportBand();
                detrep.DataSource = ds_data;
                detrep.DataMember = "objekter";

                // The header and summary bands are empty placeholders. All visible content is in
                // the group bands and the detail band that AddSection returns.
                detrep.Bands.Add(AddHeader("objekter"));
                detrep.Bands.Add(AddSection());
                detrep.Bands.Add(AddSummary("objekter"));

                this.Bands.Add(detrep);
            }
        }

        #region Report components


        /// <summary>
        /// Returns an empty report header 10 units high that is kept on one page. The table name it
        /// is given is not used.
        /// </summary>
        private ReportHeaderBand AddHeader(string s_table)
        {
            ReportHeaderBand header = new ReportHeaderBand();
            header.KeepTogether = true;
            header.Height = 10;
            return header;
        }

        /// <summary>
        /// Returns an empty report footer that is kept together. The table name it is given is not
        /// used.
        /// </summary>
        private ReportFooterBand AddSummary(string s_table)
        {
            ReportFooterBand band = new ReportFooterBand();
            band.KeepTogether = true;
            return band;
        }

        /// <summary>
        /// Builds the group bands and adds them to detrep, then returns an empty detail band. The
        /// area and group levels are always built. The unit level needs VisEnheter, and the job
        /// level needs both VisEnheter and VisJobber. Each level groups on k1 up to its own
        /// hierarchy level, with OmradeNivaa as the base. Its cost totals are group sums of the job
        /// rows below it.
        /// </summary>
        private DetailBand AddSection()
        {
            DetailBand detail = new DetailBand();
            detail.KeepTogether = true;
            //---------------------------------------------------------header---------------------------------------------------------
            cJTXRLabel labOmrade = new cJTXRLabel();
            labOmrade.Location = new Point(10, 10);
            labOmrade.Width = 80;
            labOmrade.Text = cJTApplicationText.GetUserMessage(conn, "MArea");

            cJTXRText txtOmrade = new cJTXRText();
            // Binds to the area code, for example objekter.k3 when OmradeNivaa is 3.
            // txb_omr_BeforePrint then replaces the text with the prefixed code and the name.
            txtOmrade.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.k" + reppar.OmradeNivaa.ToString()));
            txtOmrade.Name = "txb_omr";
            txtOmrade.Tag = "objekter";
            // The handler overwrites the bound text just before printing, so the code from the
            // binding only shows if the name lookup leaves the text unchanged.
            txtOmrade.BeforePrint += new System.Drawing.Printing.PrintEventHandler(txb_omr_BeforePrint);
            txtOmrade.Location = new Point(100, 10);
            txtOmrade.Width = 500;

            cJTXRLabel labOmradeTotKost = new cJTXRLabel();
            labOmradeTotKost.Location = new Point(500, 40);
            labOmradeTotKost.Width = 100;
            labOmradeTotKost.Text = cJTApplicationText.GetUserMessage(conn, "TOTKOST");

            // Columns are laid out the same way at every level: resources at x 200, personnel at
            // 300, miscellaneous at 400 and total at 500. Labels are at y 40 and values at y 60.
            cJTXRText txtOmradeTotCost = new cJTXRText();
            txtOmradeTotCost.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.tot_kost"));
            txtOmradeTotCost.Name = "txb_omr_cost_tot";
            txtOmradeTotCost.Tag = "objekter";
            txtOmradeTotCost.Location = new Point(500, 60);
            txtOmradeTotCost.Width = 100;
            // A Group running sum adds the bound value over all rows in the current group. An area
            // whose jobs have tot_kost 1600 and 400 shows 2000.
            txtOmradeTotCost.Summary = new XRSummary();
            txtOmradeTotCost.Summary.Func = SummaryFunc.Sum;
            txtOmradeTotCost.Summary.Running = SummaryRunning.Group;
            // The thousands and decimal separators follow the current culture. Because every #
            // digit is optional, a zero sum prints as .00.
            txtOmradeTotCost.Summary.FormatString = "{0:#,##.00}";

            cJTXRLabel labOmradePersCost = new cJTXRLabel();
            labOmradePersCost.Location = new Point(300, 40);
            labOmradePersCost.Width = 100;
            labOmradePersCost.Text = cJTApplicationText.GetUserMessage(conn, "PersKost");

            cJTXRText txtOmradePersCost = new cJTXRText();
            txtOmradePersCost.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.pers_kost"));
            txtOmradePersCost.Name = "txb_omr_cost_pers";
            txtOmradePersCost.Tag = "objekter";
            txtOmradePersCost.Location = new Point(300, 60);
            txtOmradePersCost.Width = 100;
            txtOmradePersCost.Summary = new XRSummary();
            txtOmradePersCost.Summary.Func = SummaryFunc.Sum;
            txtOmradePersCost.Summary.Running = SummaryRunning.Group;
            txtOmradePersCost.Summary.FormatString = "{0:#,##.00}";

            cJTXRLabel labOmradeResCost = new cJTXRLabel();
            labOmradeResCost.Location = new Point(200, 40);
            labOmradeResCost.Width = 100;
            labOmradeResCost.Text = cJTApplicationText.GetUserMessage(conn, "ResKost");

            cJTXRText txtOmradeResCost = new cJTXRText();
            txtOmradeResCost.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.res_kost"));
            txtOmradeResCost.Name = "txb_omr_cost_res";
            txtOmradeResCost.Tag = "objekter";
            txtOmradeResCost.Location = new Point(200, 60);
            txtOmradeResCost.Width = 100;
            txtOmradeResCost.Summary = new XRSummary();
            txtOmradeResCost.Summary.Func = SummaryFunc.Sum;
            txtOmradeResCost.Summary.Running = SummaryRunning.Group;
            txtOmradeResCost.Summary.FormatString = "{0:#,##.00}";

            cJTXRLabel labOmradeDivCost = new cJTXRLabel();
            labOmradeDivCost.Location = new Point(400, 40);
            labOmradeDivCost.Width = 100;
            labOmradeDivCost.Text = cJTApplicationText.GetUserMessage(conn, "DivKost");

            cJTXRText txtOmradeDivCost = new cJTXRText();
            txtOmradeDivCost.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.div_kost"));
            txtOmradeDivCost.Name = "txb_omr_cost_div";
            txtOmradeDivCost.Tag = "objekter";
            txtOmradeDivCost.Location = new Point(400, 60);
            txtOmradeDivCost.Width = 100;
            txtOmradeDivCost.Summary = new XRSummary();
            txtOmradeDivCost.Summary.Func = SummaryFunc.Sum;
            txtOmradeDivCost.Summary.Running = SummaryRunning.Group;
            txtOmradeDivCost.Summary.FormatString = "{0:#,##.00}";

            // The area band groups on k1 through k{OmradeNivaa}. The Level values 0 to 3 set how
            // this band nests relative to the other three group bands.
            GroupHeaderBand header1 = new GroupHeaderBand();
            header1.Height = 60;
            header1.Level = 0;

            // With OmradeNivaa 2 this adds k1 and k2. Codes at lower levels are included, so equal
            // area codes under different parents stay in separate groups.
            for (int i = 1; i <= reppar.OmradeNivaa; i++)
            {
                GroupField groupfield = new GroupField();
                groupfield.FieldName = "k" + i.ToString();
                header1.GroupFields.Add(groupfield);
            }

            XRLine xrLine1 = new XRLine();
            xrLine1.ForeColor = Color.LightBlue;
            xrLine1.LineWidth = 1;
            xrLine1.LineDirection = LineDirection.Horizontal;
            xrLine1.Location = new Point(10, 85);
            xrLine1.Width = 580;

            header1.Controls.Add(xrLine1);

            header1.Controls.Add(labOmrade);
            header1.Controls.Add(txtOmrade);
            header1.Controls.Add(labOmradeTotKost);
            header1.Controls.Add(txtOmradeTotCost);
            header1.Controls.Add(labOmradeResCost);
            header1.Controls.Add(txtOmradeResCost);
            header1.Controls.Add(labOmradePersCost);
            header1.Controls.Add(txtOmradePersCost);
            header1.Controls.Add(labOmradeDivCost);
            header1.Controls.Add(txtOmradeDivCost);

            cJTXRLabel labGroup = new cJTXRLabel();
            labGroup.Location = new Point(30, 10);
            labGroup.Width = 80;
            labGroup.Text = cJTApplicationText.GetUserMessage(conn, "Mgroup");

            cJTXRText txtGroup = new cJTXRText();
            // The group level is the one just below the area, for example k4 when the area is k3.
            // txb_grp_BeforePrint replaces it with the name.
            txtGroup.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.k" + (reppar.OmradeNivaa + 1).ToString()));
            txtGroup.Name = "txb_omr";
            txtGroup.Tag = "objekter";
            txtGroup.BeforePrint += new System.Drawing.Printing.PrintEventHandler(txb_grp_BeforePrint);
            txtGroup.Location = new Point(120, 10);
            txtGroup.Width = 450;

            cJTXRLabel labGroupTotKost = new cJTXRLabel();
            labGroupTotKost.Location = new Point(500, 40);
            labGroupTotKost.Width = 100;
            labGroupTotKost.Text = cJTApplicationText.GetUserMessage(conn, "TOTKOST");

            cJTXRText txtGroupTotCost = new cJTXRText();
            txtGroupTotCost.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.tot_kost"));
            txtGroupTotCost.Name = "txb_grp_cost_tot";
            txtGroupTotCost.Tag = "objekter";
            txtGroupTotCost.Location = new Point(500, 60);
            txtGroupTotCost.Width = 100;
            txtGroupTotCost.Summary = new XRSummary();
            txtGroupTotCost.Summary.Func = SummaryFunc.Sum;
            txtGroupTotCost.Summary.Running = SummaryRunning.Group;
            txtGroupTotCost.Summary.FormatString = "{0:#,##.00}";

            cJTXRLabel labGroupPersCost = new cJTXRLabel();
            labGroupPersCost.Location = new Point(300, 40);
            labGroupPersCost.Width = 100;
            labGroupPersCost.Text = cJTApplicationText.GetUserMessage(conn, "PersKost");

            cJTXRText txtGroupPersCost = new cJTXRText();
            txtGroupPersCost.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.pers_kost"));
            txtGroupPersCost.Name = "txb_grp_cost_pers";
            txtGroupPersCost.Tag = "objekter";
            txtGroupPersCost.Location = new Point(300, 60);
            txtGroupPersCost.Width = 100;
            txtGroupPersCost.Summary = new XRSummary();
            txtGroupPersCost.Summary.Func = SummaryFunc.Sum;
            txtGroupPersCost.Summary.Running = SummaryRunning.Group;
            txtGroupPersCost.Summary.FormatString = "{0:#,##.00}";

            cJTXRLabel labGroupResCost = new cJTXRLabel();
            labGroupResCost.Location = new Point(200, 40);
            labGroupResCost.Width = 100;
            labGroupResCost.Text = cJTApplicationText.GetUserMessage(conn, "ResKost");

            cJTXRText txtGroupResCost = new cJTXRText();
            txtGroupResCost.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.res_kost"));
            txtGroupResCost.Name = "txb_grp_cost_res";
            txtGroupResCost.Tag = "objekter";
            txtGroupResCost.Location = new Point(200, 60);
            txtGroupResCost.Width = 100;
            txtGroupResCost.Summary = new XRSummary();
            txtGroupResCost.Summary.Func = SummaryFunc.Sum;
            txtGroupResCost.Summary.Running = SummaryRunning.Group;
            txtGroupResCost.Summary.FormatString = "{0:#,##.00}";

            cJTXRLabel labGroupDivCost = new cJTXRLabel();
            labGroupDivCost.Location = new Point(400, 40);
            labGroupDivCost.Width = 100;
            labGroupDivCost.Text = cJTApplicationText.GetUserMessage(conn, "DivKost");

            cJTXRText txtGroupDivCost = new cJTXRText();
            txtGroupDivCost.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.div_kost"));
            txtGroupDivCost.Name = "txb_grp_cost_div";
            txtGroupDivCost.Tag = "objekter";
            txtGroupDivCost.Location = new Point(400, 60);
            txtGroupDivCost.Width = 100;
            txtGroupDivCost.Summary = new XRSummary();
            txtGroupDivCost.Summary.Func = SummaryFunc.Sum;
            txtGroupDivCost.Summary.Running = SummaryRunning.Group;
            txtGroupDivCost.Summary.FormatString = "{0:#,##.00}";

            // The group band keys on one more level than the area band. With OmradeNivaa 2 it
            // groups on k1 to k3.
            GroupHeaderBand header2 = new GroupHeaderBand();
            header2.Height = 40;
            header2.Level = 1;

            for (int i = 1; i <= reppar.OmradeNivaa + 1; i++)
            {
                GroupField groupfield = new GroupField();
                groupfield.FieldName = "k" + i.ToString();
                header2.GroupFields.Add(groupfield);
            }

            XRLine xrLine2 = new XRLine();
            xrLine2.ForeColor = Color.LightBlue;
            xrLine2.LineWidth = 1;
            xrLine2.LineDirection = LineDirection.Horizontal;
            xrLine2.Location = new Point(10, 85);
            xrLine2.Width = 580;

            header2.Controls.Add(xrLine2);

            header2.Controls.Add(labGroup);
            header2.Controls.Add(txtGroup);
            header2.Controls.Add(labGroupTotKost);
            header2.Controls.Add(txtGroupTotCost);
            header2.Controls.Add(labGroupResCost);
            header2.Controls.Add(txtGroupResCost);
            header2.Controls.Add(labGroupPersCost);
            header2.Controls.Add(txtGroupPersCost);
            header2.Controls.Add(labGroupDivCost);
            header2.Controls.Add(txtGroupDivCost);


            // The unit level, and inside it the job level, are built only when unit display is
            // switched on.
            if (reppar.VisEnheter == true)
            {
                cJTXRLabel labUnit = new cJTXRLabel();
                labUnit.Location = new Point(50, 10);
                labUnit.Width = 80;
                labUnit.Text = cJTApplicationText.GetUserMessage(conn, "Munit");

                cJTXRText txtUnit = new cJTXRText();
                // Binds two levels below the area. txb_enh_BeforePrint replaces the code with the
                // unit's name.
                txtUnit.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.k" + (reppar.OmradeNivaa + 2).ToString()));
                txtUnit.Name = "txb_omr";
                txtUnit.Tag = "objekter";
                txtUnit.BeforePrint += new System.Drawing.Printing.PrintEventHandler(txb_enh_BeforePrint);
                txtUnit.Location = new Point(150, 10);
                txtUnit.Width = 400;

                cJTXRLabel labUnitTotKost = new cJTXRLabel();
                labUnitTotKost.Location = new Point(500, 40);
                labUnitTotKost.Width = 100;
                labUnitTotKost.Text = cJTApplicationText.GetUserMessage(conn, "TOTKOST");

                cJTXRText txtUnitTotCost = new cJTXRText();
                txtUnitTotCost.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.tot_kost"));
                txtUnitTotCost.Name = "txb_enh_cost_tot";
                txtUnitTotCost.Tag = "objekter";
                txtUnitTotCost.Location = new Point(500, 60);
                txtUnitTotCost.Width = 100;
                txtUnitTotCost.Summary = new XRSummary();
                txtUnitTotCost.Summary.Func = SummaryFunc.Sum;
                txtUnitTotCost.Summary.Running = SummaryRunning.Group;
                txtUnitTotCost.Summary.FormatString = "{0:#,##.00}";


                cJTXRLabel labUnitPersCost = new cJTXRLabel();
                labUnitPersCost.Location = new Point(300, 40);
                labUnitPersCost.Width = 100;
                labUnitPersCost.Text = cJTApplicationText.GetUserMessage(conn, "PersKost");


                cJTXRText txtUnitPersCost = new cJTXRText();
                txtUnitPersCost.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.pers_kost"));
                txtUnitPersCost.Name = "txb_enh_cost_pers";
                txtUnitPersCost.Tag = "objekter";
                txtUnitPersCost.Location = new Point(300, 60);
                txtUnitPersCost.Width = 100;
                txtUnitPersCost.Summary = new XRSummary();
                txtUnitPersCost.Summary.Func = SummaryFunc.Sum;
                txtUnitPersCost.Summary.Running = SummaryRunning.Group;
                txtUnitPersCost.Summary.FormatString = "{0:#,##.00}";

                cJTXRLabel labUnitResCost = new cJTXRLabel();
                labUnitResCost.Location = new Point(200, 40);
                labUnitResCost.Width = 100;
                labUnitResCost.Text = cJTApplicationText.GetUserMessage(conn, "ResKost");

                cJTXRText txtUnitResCost = new cJTXRText();
                txtUnitResCost.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.res_kost"));
                txtUnitResCost.Name = "txb_enh_cost_res";
                txtUnitResCost.Tag = "objekter";
                txtUnitResCost.Location = new Point(200, 60);
                txtUnitResCost.Width = 100;
                txtUnitResCost.Summary = new XRSummary();
                txtUnitResCost.Summary.Func = SummaryFunc.Sum;
                txtUnitResCost.Summary.Running = SummaryRunning.Group;
                txtUnitResCost.Summary.FormatString = "{0:#,##.00}";

                cJTXRLabel labUnitDivCost = new cJTXRLabel();
                labUnitDivCost.Location = new Point(400, 40);
                labUnitDivCost.Width = 100;
                labUnitDivCost.Text = cJTApplicationText.GetUserMessage(conn, "DivKost");

                cJTXRText txtUnitDivCost = new cJTXRText();
                txtUnitDivCost.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.div_kost"));
                txtUnitDivCost.Name = "txb_enh_cost_div";
                txtUnitDivCost.Tag = "objekter";
                txtUnitDivCost.Location = new Point(400, 60);
                txtUnitDivCost.Width = 100;
                txtUnitDivCost.Summary = new XRSummary();
                txtUnitDivCost.Summary.Func = SummaryFunc.Sum;
                txtUnitDivCost.Summary.Running = SummaryRunning.Group;
                txtUnitDivCost.Summary.FormatString = "{0:#,##.00}";

                // The unit band groups on k1 through OmradeNivaa + 2. With OmradeNivaa 2 that is
                // k1 to k4.
                GroupHeaderBand header3 = new GroupHeaderBand();
                header3.Height = 40;
                header3.Level = 2;

                for (int i = 1; i <= reppar.OmradeNivaa + 2; i++)
                {
                    GroupField groupfield = new GroupField();
                    groupfield.FieldName = "k" + i.ToString();
                    header3.GroupFields.Add(groupfield);
                }

                XRLine xrLine3 = new XRLine();
                xrLine3.ForeColor = Color.LightBlue;
                xrLine3.LineWidth = 1;
                xrLine3.LineDirection = LineDirection.Horizontal;
                xrLine3.Location = new Point(10, 85);
                xrLine3.Width = 580;

                header3.Controls.Add(xrLine3);

                header3.Controls.Add(labUnit);
                header3.Controls.Add(txtUnit);
                header3.Controls.Add(labUnitTotKost);
                header3.Controls.Add(txtUnitTotCost);
                header3.Controls.Add(labUnitResCost);
                header3.Controls.Add(txtUnitResCost);
                header3.Controls.Add(labUnitPersCost);
                header3.Controls.Add(txtUnitPersCost);
                header3.Controls.Add(labUnitDivCost);
                header3.Controls.Add(txtUnitDivCost);

                // The job level is built only inside the unit branch, so turning jobs on without
                // units shows no job lines.
                if (reppar.VisJobber == true)
                {
                    cJTXRLabel labJobb = new cJTXRLabel();
                    labJobb.Location = new Point(10, 10);
                    labJobb.Width = 120;
                    labJobb.Text = cJTApplicationText.GetUserMessage(conn, "MJob");

                    cJTXRText txtJobb = new cJTXRText();
                    // The job name is shown as stored. No BeforePrint handler replaces it.
                    txtJobb.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.jobb_navn"));
                    txtJobb.Location = new Point(125, 10);
                    txtJobb.Width = 475;

                    // These three row labels are positioned inside their row panels at y 0.
                    // FORVENTET pairs with the _b columns, PLANLAGTE with _p and UTFORTE with _u.
                    cJTXRLabel labJobbFor = new cJTXRLabel();
                    labJobbFor.Location = new Point(10, 0);
                    labJobbFor.Width = 100;
                    labJobbFor.Text = cJTApplicationText.GetUserMessage(conn, "FORVENTET");

                    cJTXRLabel labJobbBudget = new cJTXRLabel();
                    labJobbBudget.Location = new Point(10, 0);
                    labJobbBudget.Width = 100;
                    labJobbBudget.Text = cJTApplicationText.GetUserMessage(conn, "PLANLAGTE");

                    cJTXRLabel labJobbUtf = new cJTXRLabel();
                    labJobbUtf.Location = new Point(10, 0);
                    labJobbUtf.Width = 100;
                    labJobbUtf.Text = cJTApplicationText.GetUserMessage(conn, "UTFORTE");

                    // Labels the totals row at y 120, where each value is the job group's sum
                    // across all three status rows.
                    cJTXRLabel labJobbSum = new cJTXRLabel();
                    labJobbSum.Location = new Point(10, 120);
                    labJobbSum.Width = 100;
                    labJobbSum.Text = cJTApplicationText.GetUserMessage(conn, "REPSUM");



                    cJTXRLabel labJobbTotKost = new cJTXRLabel();
                    labJobbTotKost.Location = new Point(500, 40);
                    labJobbTotKost.Width = 100;
                    labJobbTotKost.Text = cJTApplicationText.GetUserMessage(conn, "TOTKOST");

                    // The first status row sums the B-status totals, so a group with only P or L
                    // jobs shows .00 here.
                    cJTXRText txtJobbTotCost1 = new cJTXRText();
                    txtJobbTotCost1.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.tot_kost_b"));
                    txtJobbTotCost1.Name = "txb_job_cost_tot_b";
                    txtJobbTotCost1.Tag = "objekter";
                    txtJobbTotCost1.Location = new Point(500, 0);
                    txtJobbTotCost1.Width = 100;
                    txtJobbTotCost1.Summary = new XRSummary();
                    txtJobbTotCost1.Summary.Func = SummaryFunc.Sum;
                    txtJobbTotCost1.Summary.Running = SummaryRunning.Group;
                    txtJobbTotCost1.Summary.FormatString = "{0:#,##.00}";

                    cJTXRText txtJobbTotCost2 = new cJTXRText();
                    txtJobbTotCost2.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.tot_kost_p"));
                    txtJobbTotCost2.Name = "txb_job_cost_tot_p";
                    txtJobbTotCost2.Tag = "objekter";
                    txtJobbTotCost2.Location = new Point(500, 0);
                    txtJobbTotCost2.Width = 100;
                    txtJobbTotCost2.Summary = new XRSummary();
                    txtJobbTotCost2.Summary.Func = SummaryFunc.Sum;
                    txtJobbTotCost2.Summary.Running = SummaryRunning.Group;
                    txtJobbTotCost2.Summary.FormatString = "{0:#,##.00}";

                    cJTXRText txtJobbTotCost3 = new cJTXRText();
                    txtJobbTotCost3.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.tot_kost_u"));
                    txtJobbTotCost3.Name = "txb_job_cost_tot_u";
                    txtJobbTotCost3.Tag = "objekter";
                    txtJobbTotCost3.Location = new Point(500, 0);
                    txtJobbTotCost3.Width = 100;
                    txtJobbTotCost3.Summary = new XRSummary();
                    txtJobbTotCost3.Summary.Func = SummaryFunc.Sum;
                    txtJobbTotCost3.Summary.Running = SummaryRunning.Group;
                    txtJobbTotCost3.Summary.FormatString = "{0:#,##.00}";

                    // The totals row sums tot_kost over the whole job group. It equals the sum of
                    // the three status rows above, because every job has exactly one of B, P or L.
                    cJTXRText txtJobbTotCost4 = new cJTXRText();
                    txtJobbTotCost4.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.tot_kost"));
                    txtJobbTotCost4.Name = "txb_job_cost_tot";
                    txtJobbTotCost4.Tag = "objekter";
                    txtJobbTotCost4.Location = new Point(500, 120);
                    txtJobbTotCost4.Width = 100;
                    txtJobbTotCost4.Summary = new XRSummary();
                    txtJobbTotCost4.Summary.Func = SummaryFunc.Sum;
                    txtJobbTotCost4.Summary.Running = SummaryRunning.Group;
                    txtJobbTotCost4.Summary.FormatString = "{0:#,##.00}";

                    cJTXRText txtJobbPersCost1 = new cJTXRText();
                    txtJobbPersCost1.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.pers_kost_b"));
                    txtJobbPersCost1.Name = "txb_job_cost_pers_b";
                    txtJobbPersCost1.Tag = "objekter";
                    txtJobbPersCost1.Location = new Point(300, 0);
                    txtJobbPersCost1.Width = 100;
                    txtJobbPersCost1.Summary = new XRSummary();
                    txtJobbPersCost1.Summary.Func = SummaryFunc.Sum;
                    txtJobbPersCost1.Summary.Running = SummaryRunning.Group;
                    txtJobbPersCost1.Summary.FormatString = "{0:#,##.00}";

                    cJTXRText txtJobbPersCost2 = new cJTXRText();
                    txtJobbPersCost2.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.pers_kost_p"));
                    txtJobbPersCost2.Name = "txb_job_cost_pers_p";
                    txtJobbPersCost2.Tag = "objekter";
                    txtJobbPersCost2.Location = new Point(300, 0);
                    txtJobbPersCost2.Width = 100;
                    txtJobbPersCost2.Summary = new XRSummary();
                    txtJobbPersCost2.Summary.Func = SummaryFunc.Sum;
                    txtJobbPersCost2.Summary.Running = SummaryRunning.Group;
                    txtJobbPersCost2.Summary.FormatString = "{0:#,##.00}";

                    cJTXRText txtJobbPersCost3 = new cJTXRText();
                    txtJobbPersCost3.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.pers_kost_u"));
                    txtJobbPersCost3.Name = "txb_job_cost_pers_u";
                    txtJobbPersCost3.Tag = "objekter";
                    txtJobbPersCost3.Location = new Point(300, 0);
                    txtJobbPersCost3.Width = 100;
                    txtJobbPersCost3.Summary = new XRSummary();
                    txtJobbPersCost3.Summary.Func = SummaryFunc.Sum;
                    txtJobbPersCost3.Summary.Running = SummaryRunning.Group;
                    txtJobbPersCost3.Summary.FormatString = "{0:#,##.00}";

                    cJTXRLabel labJobbPersCost = new cJTXRLabel();
                    labJobbPersCost.Location = new Point(300, 40);
                    labJobbPersCost.Width = 100;
                    labJobbPersCost.Text = cJTApplicationText.GetUserMessage(conn, "PersKost");

                    cJTXRText txtJobbPersCost4 = new cJTXRText();
                    txtJobbPersCost4.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.pers_kost"));
                    txtJobbPersCost4.Name = "txb_job_cost_tot";
                    txtJobbPersCost4.Tag = "objekter";
                    txtJobbPersCost4.Location = new Point(300, 120);
                    txtJobbPersCost4.Width = 100;
                    txtJobbPersCost4.Summary = new XRSummary();
                    txtJobbPersCost4.Summary.Func = SummaryFunc.Sum;
                    txtJobbPersCost4.Summary.Running = SummaryRunning.Group;
                    txtJobbPersCost4.Summary.FormatString = "{0:#,##.00}";


                    cJTXRText txtJobbResCost1 = new cJTXRText();
                    txtJobbResCost1.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.res_kost_b"));
                    txtJobbResCost1.Name = "txb_job_cost_res_b";
                    txtJobbResCost1.Tag = "objekter";
                    txtJobbResCost1.Location = new Point(200, 0);
                    txtJobbResCost1.Width = 100;
                    txtJobbResCost1.Summary = new XRSummary();
                    txtJobbResCost1.Summary.Func = SummaryFunc.Sum;
                    txtJobbResCost1.Summary.Running = SummaryRunning.Group;
                    txtJobbResCost1.Summary.FormatString = "{0:#,##.00}";

                    cJTXRText txtJobbResCost2 = new cJTXRText();
                    txtJobbResCost2.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.res_kost_p"));
                    txtJobbResCost2.Name = "txb_job_cost_res_p";
                    txtJobbResCost2.Tag = "objekter";
                    txtJobbResCost2.Location = new Point(200, 0);
                    txtJobbResCost2.Width = 100;
                    txtJobbResCost2.Summary = new XRSummary();
                    txtJobbResCost2.Summary.Func = SummaryFunc.Sum;
                    txtJobbResCost2.Summary.Running = SummaryRunning.Group;
                    txtJobbResCost2.Summary.FormatString = "{0:#,##.00}";

                    cJTXRText txtJobbResCost3 = new cJTXRText();
                    txtJobbResCost3.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.res_kost_u"));
                    txtJobbResCost3.Name = "txb_job_cost_res_u";
                    txtJobbResCost3.Tag = "objekter";
                    txtJobbResCost3.Location = new Point(200, 0);
                    txtJobbResCost3.Width = 100;
                    txtJobbResCost3.Summary = new XRSummary();
                    txtJobbResCost3.Summary.Func = SummaryFunc.Sum;
                    txtJobbResCost3.Summary.Running = SummaryRunning.Group;
                    txtJobbResCost3.Summary.FormatString = "{0:#,##.00}";

                    cJTXRLabel labJobbResCost = new cJTXRLabel();
                    labJobbResCost.Location = new Point(200, 40);
                    labJobbResCost.Width = 100;
                    labJobbResCost.Text = cJTApplicationText.GetUserMessage(conn, "ResKost");

                    cJTXRText txtJobbResCost4 = new cJTXRText();
                    // A format string is also given on the binding here, but the summary has its
                    // own FormatString as well.
                    txtJobbResCost4.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.res_kost", "{0:#,##.00}"));
                    txtJobbResCost4.Name = "txb_job_cost_res";
                    txtJobbResCost4.Tag = "objekter";
                    txtJobbResCost4.Location = new Point(200, 120);
                    txtJobbResCost4.Width = 100;
                    txtJobbResCost4.Summary = new XRSummary();
                    txtJobbResCost4.Summary.Func = SummaryFunc.Sum;
                    txtJobbResCost4.Summary.Running = SummaryRunning.Group;
                    txtJobbResCost4.Summary.FormatString = "{0:#,##.00}";

                    cJTXRText txtJobbDivCost1 = new cJTXRText();
                    txtJobbDivCost1.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.div_kost_b"));
                    txtJobbDivCost1.Name = "txb_job_cost_div_b";
                    txtJobbDivCost1.Tag = "objekter";
                    txtJobbDivCost1.Location = new Point(400, 0);
                    txtJobbDivCost1.Width = 100;
                    txtJobbDivCost1.Summary = new XRSummary();
                    txtJobbDivCost1.Summary.Func = SummaryFunc.Sum;
                    txtJobbDivCost1.Summary.Running = SummaryRunning.Group;
                    txtJobbDivCost1.Summary.FormatString = "{0:#,##.00}";

                    cJTXRText txtJobbDivCost2 = new cJTXRText();
                    txtJobbDivCost2.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.div_kost_p"));
                    txtJobbDivCost2.Name = "txb_job_cost_div_p";
                    txtJobbDivCost2.Tag = "objekter";
                    txtJobbDivCost2.Location = new Point(400, 0);
                    txtJobbDivCost2.Width = 100;
                    txtJobbDivCost2.Summary = new XRSummary();
                    txtJobbDivCost2.Summary.Func = SummaryFunc.Sum;
                    txtJobbDivCost2.Summary.Running = SummaryRunning.Group;
                    txtJobbDivCost2.Summary.FormatString = "{0:#,##.00}";

                    cJTXRText txtJobbDivCost3 = new cJTXRText();
                    txtJobbDivCost3.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.div_kost_u"));
                    txtJobbDivCost3.Name = "txb_job_cost_div_u";
                    txtJobbDivCost3.Tag = "objekter";
                    txtJobbDivCost3.Location = new Point(400, 0);
                    txtJobbDivCost3.Width = 100;
                    txtJobbDivCost3.Summary = new XRSummary();
                    txtJobbDivCost3.Summary.Func = SummaryFunc.Sum;
                    txtJobbDivCost3.Summary.Running = SummaryRunning.Group;
                    txtJobbDivCost3.Summary.FormatString = "{0:#,##.00}";

                    cJTXRLabel labJobbDivCost = new cJTXRLabel();
                    labJobbDivCost.Location = new Point(400, 40);
                    labJobbDivCost.Width = 100;
                    labJobbDivCost.Text = cJTApplicationText.GetUserMessage(conn, "DivKost");

                    cJTXRText txtJobbDivCost4 = new cJTXRText();
                    txtJobbDivCost4.DataBindings.Add(new XRBinding("Text", ds_data, "objekter.div_kost", "{0:#,##.00}"));
                    txtJobbDivCost4.Name = "txb_job_cost_div";
                    txtJobbDivCost4.Tag = "objekter";
                    txtJobbDivCost4.Location = new Point(400, 120);
                    txtJobbDivCost4.Width = 100;
                    txtJobbDivCost4.Summary = new XRSummary();
                    txtJobbDivCost4.Summary.Func = SummaryFunc.Sum;
                    txtJobbDivCost4.Summary.Running = SummaryRunning.Group;
                    txtJobbDivCost4.Summary.FormatString = "{0:#,##.00}";


                    // The job band uses the same hierarchy fields as the unit band plus
                    // js_objectid. Jobs that share a job spec within one unit are therefore summed
                    // into one block.
                    GroupHeaderBand header4 = new GroupHeaderBand();
                    header4.Height = 40;
                    header4.Level = 3;

                    for (int i = 1; i <= reppar.OmradeNivaa + 2; i++)
                    {
                        GroupField groupfield = new GroupField();
                        groupfield.FieldName = "k" + i.ToString();
                        header4.GroupFields.Add(groupfield);
                    }

                    // js_objectid falls back to the job's objectid when it is empty, so a job
                    // without a spec forms a block of its own.
                    GroupField groupfieldjob = new GroupField();
                    groupfieldjob.FieldName = "js_objectid";
                    header4.GroupFields.Add(groupfieldjob);

                    // An outer panel holds the job name, the three status rows and the totals row.
                    // It can grow and shrink with its contents.
                    XRPanel panel1 = new XRPanel();
                    panel1.SizeF = new SizeF(600, 150);
                    panel1.LocationF = new PointF(0, 0);
                    panel1.CanShrink = true;
                    panel1.CanGrow = true;
                    header4.Controls.Add(panel1);

                    panel1.Controls.Add(labJobb);
                    panel1.Controls.Add(txtJobb);
                    panel1.Controls.Add(labJobbTotKost);
                    panel1.Controls.Add(txtJobbTotCost4);

                    // Row at y 60 with the B-status sums in the same x columns as the totals
                    // below.
                    XRPanel panelb = new XRPanel();
                    panelb.CanShrink = true;
                    panelb.LocationF = new PointF(0, 60);
                    panelb.SizeF = new SizeF(600, 20);
                    panelb.Controls.Add(labJobbFor);
                    panelb.Controls.Add(txtJobbTotCost1);
                    panelb.Controls.Add(txtJobbPersCost1);
                    panelb.Controls.Add(txtJobbResCost1);
                    panelb.Controls.Add(txtJobbDivCost1);
                    panel1.Controls.Add(panelb);

                    // Row at y 80 with the P-status sums.
                    XRPanel panelp = new XRPanel();
                    panelp.CanShrink = true;
                    panelp.LocationF = new PointF(0, 80);
                    panelp.SizeF = new SizeF(600, 20);
                    panelp.Controls.Add(labJobbBudget);
                    panelp.Controls.Add(txtJobbTotCost2);
                    panelp.Controls.Add(txtJobbPersCost2);
                    panelp.Controls.Add(txtJobbResCost2);
                    panelp.Controls.Add(txtJobbDivCost2);
                    panel1.Controls.Add(panelp);

                    // Row at y 100 with the L-status sums.
                    XRPanel panelu = new XRPanel();
                    panelu.CanShrink = true;
                    panelu.LocationF = new PointF(0, 100);
                    panelu.SizeF = new SizeF(600, 20);
                    panelu.Controls.Add(labJobbUtf);
                    panelu.Controls.Add(txtJobbTotCost3);
                    panelu.Controls.Add(txtJobbPersCost3);
                    panelu.Controls.Add(txtJobbResCost3);
                    panelu.Controls.Add(txtJobbDivCost3);
                    panel1.Controls.Add(panelu);


                    panel1.Controls.Add(labJobbResCost);
                    panel1.Controls.Add(txtJobbResCost4);
                    panel1.Controls.Add(labJobbPersCost);
                    panel1.Controls.Add(txtJobbPersCost4);
                    panel1.Controls.Add(labJobbDivCost);
                    panel1.Controls.Add(txtJobbDivCost4);
                    panel1.Controls.Add(labJobbSum);



                    XRLine xrLine4 = new XRLine();
                    xrLine4.ForeColor = Color.LightBlue;
                    xrLine4.LineWidth = 1;
                    xrLine4.LineDirection = LineDirection.Horizontal;
                    xrLine4.Location = new Point(10, 0);
                    xrLine4.Width = 580;


                    // The job footer only draws a separator line under each job block.
                    GroupFooterBand footer4 = new GroupFooterBand();
                    footer4.Level = 3;
                    footer4.Controls.Add(xrLine4);
                    footer4.Height = 10;

                    // The bands are added innermost first. The Level values, not this order, set
                    // the nesting.
                    this.detrep.Bands.Add(header4);              
                    this.detrep.Bands.Add(footer4);
                }               

                // The footers for unit, group and area are empty 10-unit spacers that close their
                // groups.
                GroupFooterBand footer3 = new GroupFooterBand();
                footer3.Level = 2;
                footer3.Height = 10;

                this.detrep.Bands.Add(header3);
                this.detrep.Bands.Add(footer3);
            }
            GroupFooterBand footer2 = new GroupFooterBand();
            footer2.Level = 1;
            footer2.Height = 10;

            GroupFooterBand footer1 = new GroupFooterBand();
            footer1.Level = 0;
            footer1.Height = 10;


            // The group and area bands are always added, whatever VisEnheter and VisJobber are set
            // to.
            this.detrep.Bands.Add(header2);
            this.detrep.Bands.Add(footer2);
            this.detrep.Bands.Add(header1);
            this.detrep.Bands.Add(footer1);


            // The detail band has no controls, so each job row only adds 20 units of empty space.
            // All values are shown as group sums in the headers.
            detail.Height = 20;


            return detail;
        }


        /// <summary>
        /// Formats a label's numeric text as currency in the current culture. If the text cannot be
        /// converted to a number, it is left as it was.
        /// </summary>
        private void FormatCurrencyField(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRLabel xrLabel = (XRLabel)sender;
            try
            {
                xrLabel.Text = Convert.ToDouble(xrLabel.Text).ToString("c");
            }
            catch
            {
            }
        }




        /// <summary>
        /// The unit level is two below the area, so with OmradeNivaa 3 the name is looked up for
        /// level 5 using k1 to k5.
        /// </summary>
        private void txb_enh_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRLabel txt = (XRLabel)sender;
            // Reads the row being printed from detrep rather than from the sender, because these
            // handlers are attached to controls in detrep's group bands.
            DataRowView drv = (DataRowView)detrep.GetCurrentRow();
            // The k1 check confirms the row comes from "objekter" before its hierarchy columns are
            // read. Otherwise the bound text is kept.
            if (drv != null && drv.Row.Table.Columns.Contains("k1"))
            {
                txt.Text = Objectname(drv.Row, reppar.OmradeNivaa + 2);
            }
        }

        /// <summary>
        /// Names the group level, one below the area.
        /// </summary>
        private void txb_grp_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRLabel txt = (XRLabel)sender;
            DataRowView drv = (DataRowView)detrep.GetCurrentRow();
            if (drv != null && drv.Row.Table.Columns.Contains("k1"))
            {
                txt.Text = Objectname(drv.Row, reppar.OmradeNivaa + 1);
            }
        }


        /// <summary>
        /// Names the area level, which is OmradeNivaa itself.
        /// </summary>
        private void txb_omr_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRLabel txt = (XRLabel)sender;
            DataRowView drv = (DataRowView)detrep.GetCurrentRow();
            if (drv != null && drv.Row.Table.Columns.Contains("k1"))
            {
                txt.Text = Objectname(drv.Row, reppar.OmradeNivaa);
            }
        }


        /// <summary>
        /// Builds "prefixes and codes - name" for the equipment at a given level. Each level up to
        /// i_level adds its prefix and code to the description and an equality test on its k
        /// column. Only k1 to k8 are used. With level 2, k1 "A" and k2 "07", the description is
        /// LevelPrefix1 + "A" + LevelPrefix2 + "07", and the query looks up navn where k1 = 'A' and
        /// k2 = '07' at nivaa 2.
        /// </summary>
        private string Objectname(System.Data.DataRow dr, int i_level)
        {
            string s_omrade = "";
            string s_status = "OK";
            try
            {
                string s_wherepar = "";
                string s_desc = "";

                // Each block runs only when the level is deep enough. For level 0 no condition is
                // added and the query ends in a bare "and", which fails and is caught below.
                if (i_level > 0)
                {
                    s_desc = cStartData.LevelPrefix1 + dr["k1"].ToString();
                    // Single quotes in the code are doubled, so a'b is written as 'a''b' inside
                    // the literal.
                    s_wherepar = "k1 = '" + dr["k1"].ToString().Replace("'", "''") + "'";
                }
                if (i_level > 1)
                {
                    s_desc = s_desc + cStartData.LevelPrefix2 + dr["k2"].ToString();
                    s_wherepar = s_wherepar + "and k2 = '" + dr["k2"].ToString().Replace("'", "''") + "'";
                }
                if (i_level > 2)
                {
                    s_desc = s_desc + cStartData.LevelPrefix3 + dr["k3"].ToString();
                    s_wherepar = s_wherepar + "and k3 = '" + dr["k3"].ToString().Replace("'", "''") + "'";
                }
                if (i_level > 3)
                {
                    s_desc = s_desc + cStartData.LevelPrefix4 + dr["k4"].ToString();
                    s_wherepar = s_wherepar + "and k4 = '" + dr["k4"].ToString().Replace("'", "''") + "'";
                }
                if (i_level > 4)
                {
                    s_desc = s_desc + cStartData.LevelPrefix5 + dr["k5"].ToString();
                    s_wherepar = s_wherepar + "and k5 = '" + dr["k5"].ToString().Replace("'", "''") + "'";
                }
                if (i_level > 5)
                {
                    s_desc = s_desc + cStartData.LevelPrefix6 + dr["k6"].ToString();
                    s_wherepar = s_wherepar + "and k6 = '" + dr["k6"].ToString().Replace("'", "''") + "'";
                }
                if (i_level > 6)
                {
                    s_desc = s_desc + cStartData.LevelPrefix7 + dr["k7"].ToString();
                    s_wherepar = s_wherepar + "and k7 = '" + dr["k7"].ToString().Replace("'", "''") + "'";
                }
                if (i_level > 7)
                {
                    s_desc = s_desc + cStartData.LevelPrefix8 + dr["k8"].ToString();
                    s_wherepar = s_wherepar + "and k8 = '" + dr["k8"].ToString().Replace("'", "''") + "'";
                }
                // Only rows with kategori 'U' at exactly the requested nivaa are considered, so
                // the name comes from the equipment row for that level and not from one of its
                // children.
                string s_sql = "select navn from utstyr where kategori = 'U' and nivaa = " + i_level.ToString() + " and " + s_wherepar;

                // GetText writes the name into s_omrade through the ref parameter and returns a
                // status text, where "OK" means success.
                s_status = conn.GetText(s_sql, ref s_omrade);
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                // The prefixes and codes are added only after a successful read. On any exception
                // the text is returned without them.
                s_omrade = s_desc + " - " + s_omrade;
            }
            catch (DatabaseException)
            {
            }
            catch (Exception)
            {
            }
            // Every exception is swallowed, so a failed lookup never stops printing. The label
            // just gets whatever text s_omrade held.
            return s_omrade;
        }


        #endregion

        /// <summary>
        /// Loads job rows into "objekter" from two sources. Finished and registered jobs come from
        /// t24jobb_historikk and planned jobs from t100jobbplan. Both are narrowed by the owner
        /// filter inside the valid-object subselect and by the filters collected in s_sqlu. The
        /// history form of s_sqlu is rewritten for the plan query. It then loads the costs. If any
        /// database status is not "OK", the message is shown and the remaining loads are skipped.
        /// </summary>
        private void GetJobs()
        {
            string s_status = "OK";
            string s_where = "";
            string s_where2 = "";

            try
            {
                string s_sql;
                string s_sql2;

                // "%" or an empty owner means no owner filter, so only the valid-object condition
                // limits the equipment.
                if (reppar.Utstyrseier.Length > 0 && reppar.Utstyrseier != "%")
                {
                    s_where = reppar.Utstyrseier;
                    // Returns the comparison operator to use. The value is passed by ref, so the
                    // call can also change the value that is quoted after it.
                    string s_where_oper = cFunctions.GetWhereOperator(ref s_where);
                    s_where2 = cFunctions.AddAnd(s_where2, " eier " + s_where_oper + " '" + s_where.Replace("'", "''") + "'");
                    // The trailing " and " lets the owner test sit directly in front of
                    // "(valid_objects)" in the subselects.
                    if (s_where2 != null && s_where2.Trim() != string.Empty)
                    {
                        s_where2 = s_where2 + " and ";
                    }
                }

                // History jobs only count if they have rows in t135ressurser. systemstatus 'L' is
                // kept and every other status becomes 'P'. A job with js_objectid null or 0 and
                // objectid 57 gets js_objectid 57.
                s_sql = "select distinct u.k1 k1, u.k2 k2, u.k3 k3, u.k4 k4, u.k5 k5, u.k6 k6, u.k7 k7, u.k8 k8, u.k9 k9, u.k10 k10, u.objid objid, u.navn uts_navn, " +
                    "j.objectid objectid, j.jobbspes_k jobbspes_k, case when " + isyDBC.isyNvl("js_objectid", "0") + " = 0 then objectid else js_objectid end js_objectid, j.navn jobb_navn, case when j.systemstatus = 'L' then 'L' else 'P' end systemstatus from utstyr u, t24jobb_historikk j " +
                    "where j.objid in (select objid from utstyr where " + s_where2 + "(valid_objects)) and j.objectid in (select objectid from t135ressurser) and j.objid = u.objid";

                // Planned jobs must have status_k B or F and rows in t186ant_js_ressurser.
                // systemstatus 'B' is kept and every other status becomes 'P'. The k columns and
                // the equipment name are read from the plan row itself, with no join to utstyr.
                s_sql2 = "select distinct jp.k1 k1, jp.k2 k2, jp.k3 k3, jp.k4 k4, jp.k5 k5, jp.k6 k6, jp.k7 k7, jp.k8 k8, jp.k9 k9, jp.k10 k10, jp.objid objid, jp.utstyr_n uts_navn" +
                    ", jp.objectid objectid, jp.jobbspes_k jobbspes_k, case when " + isyDBC.isyNvl("js_objectid", "0") + " = 0 then objectid else js_objectid end js_objectid, jp.overskrift jobb_navn, case when jp.systemstatus = 'B' then 'B' else 'P' end systemstatus from t100jobbplan jp where " +
                    "jp.objid in (select objid from utstyr where " + s_where2 + "(valid_objects)) and jp.status_k in ('B','F')and jp.objectid in (select objectid from t186ant_js_ressurser)";

                // Collects the extra conditions in history form, using the aliases u for equipment
                // and j for the job. Each piece starts with " and " so it can be appended after
                // the joins.
                string s_sqlu = "";
                // The K1 filter goes through GetWhereOperator, so its operator can differ from
                // like, unlike the area and group filters below.
                if (reppar.K1.Length > 0 && reppar.K1 != "%")
                {
                    string s_where1 = reppar.K1;
                    string s_where1_oper = cFunctions.GetWhereOperator(ref s_where1);
                    s_sqlu = " and " + cFunctions.AddAnd(s_sqlu, " u.k1 " + s_where1_oper + " '" + s_where1.Replace("'", "''") + "'");
                }

                if (reppar.K2.Length > 0 && reppar.K2 != "%")
                {
                    string s_where1 = reppar.K2;
                    string s_where1_oper = cFunctions.GetWhereOperator(ref s_where1);
                    s_sqlu = s_sqlu + " and u.k2 " + s_where1_oper + " '" + s_where1.Replace("'", "''") + "'";
                }

                // The area and group values are compared with like against the columns at
                // OmradeNivaa and one below it. Wildcards the user entered therefore still apply.
                if (reppar.Omrade.Length > 0 && reppar.Omrade != "%")
                {
                    s_sqlu = s_sqlu + " and u.k" + reppar.OmradeNivaa.ToString() + " like '" + reppar.Omrade.Replace("'", "''") + "'";
                }

                if (reppar.Gruppe.Length > 0 && reppar.Gruppe != "%")
                {
                    s_sqlu = s_sqlu + " and u.k" + (reppar.OmradeNivaa + 1).ToString() + " like '" + reppar.Gruppe.Replace("'", "''") + "'";
                }

                // In history rows, 'L' jobs are matched on the year of pabegynt_dato and all
                // others on the year of plan_dato. The year is compared as text.
                if (reppar.Aar != "%" && reppar.Aar.Length > 0)
                {
                    s_sqlu = s_sqlu + " and case when systemstatus = 'L' then " + isyDBC.isyYearToString("j.pabegynt_dato") + " else " + isyDBC.isyYearToString("j.plan_dato") + " end  = '" + reppar.Aar.Replace("'", "''") + "'";
                }

                // The job-type value is appended as ready SQL, so it has to bring its own leading
                // connector.
                if (reppar.JobbTyper != "%" && reppar.JobbTyper.Length > 0)
                {
                    s_sqlu = s_sqlu + reppar.JobbTyper;
                }

                // The same conditions are reused for the plan query. The year expression becomes
                // the year of jp.forfdato, and then u. and j. become jp., because the plan select
                // has no u or j alias.
                if (s_sqlu.Length > 0)
                {
                    s_sql = s_sql + s_sqlu;
                    s_sql2 = s_sql2 + s_sqlu.Replace("case when systemstatus = 'L' then " + isyDBC.isyYearToString("j.pabegynt_dato") + " else " + isyDBC.isyYearToString("j.plan_dato") + " end", isyDBC.isyYearToString("jp.forfdato")).Replace("u.", "jp.");
                    // Running this after the u. step is safe, because the jp. written by that step
                    // contains no "j." and is left as it is.
                    s_sql2 = s_sql2.Replace("j.", "jp.");
                }
                // Both texts pass through ReplaceSQLText before they run, which is where the
                // valid_objects placeholders are handled.
                s_sql = cJTGetDataLists.ReplaceSQLText(conn, s_sql, "", "", "", null);
                s_sql2 = cJTGetDataLists.ReplaceSQLText(conn, s_sql2, "", "", "", null);

                // Sorts on k1 to k10, then jobbspes_k and js_objectid, which are positions 14 and
                // 15 in the select list.
                s_status = conn.GetDataSet(ds_data, "objekter", s_sql + " order by 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 14, 15");
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                // The planned jobs are loaded into the same "objekter" table as the history rows.
                s_status = conn.GetDataSet(ds_data, "objekter", s_sql2 + " order by 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 14, 15");
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                // Costs are loaded after the jobs, using the filters in history form. GetResources
                // rewrites them again for its plan queries.
                GetResources(s_sqlu);
            }
            catch (DatabaseException db)
            {
                // A non-OK status is raised as DatabaseException, so it is shown as the handler's
                // message here. Any rows already loaded stay in the report.
                cUserMessage.ShowMessage(db.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }


        /// <summary>
        /// Loads cost rows into "kostnader" with nine selects. Three read planned jobs (B or F).
        /// Three read history jobs that are not 'L' and use estimated quantities. Three read 'L'
        /// history jobs and use actual quantities. Each group has one select for each resource
        /// type: P is category price × hours, R is stock FIFO price or else article price ×
        /// quantity, and D is the stored price. Example: a category price of 500 and 3 hours give a
        /// P cost of 1500.
        /// </summary>
        private void GetResources(string s_where)
        {
            string s_status = "OK";
            try
            {
                // The plan selects have no u or j alias, so the filters get the same rewrite as in
                // GetJobs: year of jp.forfdato, then u. and j. changed to jp.
                string s_where1 = s_where.Replace("case when systemstatus = 'L' then " + isyDBC.isyYearToString("j.pabegynt_dato") + " else " + isyDBC.isyYearToString("j.plan_dato") + " end", isyDBC.isyYearToString("jp.forfdato")).Replace("u.", "jp.");
                s_where1 = s_where1.Replace("j.", "jp.");

                // Personnel cost for planned jobs. A missing price or hour count counts as 0, so a
                // cost line with no hours adds 0.
                string sql1 = "select jp.objectid res_objectid, " + isyDBC.isyNvl("perskat.pris", "0") + 
                    " * " + isyDBC.isyNvl("kost.timer", "0") + " pris, kost.restype restype " +
                    "from t100jobbplan jp, t186ant_js_ressurser kost, t41personell_kategori perskat where (jp.valid_objects_jp) " +
                    "and jp.objectid = kost.objectid and kost.restype = 'P' and kost.kode = perskat.perskat_k and jp.status_k in ('B','F')" + s_where1;

                // The stock row is joined with a left outer join, so an item with no stock entry
                // for that store is priced from the article table.
                string sql2 = "select jp.objectid res_objectid, " + isyDBC.isyNvl("lag.fifo_pris","art.pris") +
                    " * " + isyDBC.isyNvl("kost.antall","0") + " pris, kost.restype restype " +
                    "from t100jobbplan jp inner join t186ant_js_ressurser kost on jp.objectid = kost.objectid"+
                    " left outer join t45reserve_del_pa_lager lag on kost.kode = lag.resdel_k and kost.lager = lag.reslager_k"+ 
                    " inner join t45reserve_del art on kost.kode = art.resdel_k where (jp.valid_objects_jp) " +
                    "and kost.restype = 'R' and jp.status_k in ('B','F')" + s_where1;

                // Miscellaneous costs take their price directly from the resource row, with no
                // quantity factor.
                string sql3 = "select jp.objectid res_objectid, kost.pris pris, kost.restype restype " +
                    "from t100jobbplan jp, t186ant_js_ressurser kost where (jp.valid_objects_jp) " +
                    "and jp.objectid = kost.objectid and kost.restype = 'D' and jp.status_k in ('B','F')" + s_where1;

                // History personnel costs for jobs that are not 'L' use timer_est. These match
                // objekter rows mapped to 'P'.
                string sql4 = "select j.objectid res_objectid, " + isyDBC.isyNvl("perskat.pris", "0") + " * " + isyDBC.isyNvl("kost.timer_est", "0") + " pris, kost.restype restype " +
                    "from utstyr u, t24jobb_historikk j, t135ressurser kost, " +
                    "t41personell_kategori perskat where (u.valid_objects) " +
                    "and j.objid = u.objid and j.objectid = kost.objectid and kost.restype = 'P' and kost.kode = perskat.perskat_k " +
                    "and j.systemstatus <> 'L'" + s_where;

                // History resource costs for jobs that are not 'L', using antall_est with the same
                // FIFO-or-article price rule as the plan query.
                string sql5 = "select j.objectid res_objectid, " + isyDBC.isyNvl("lag.fifo_pris", "art.pris") +
                    " * " + isyDBC.isyNvl("kost.antall_est","0") + " pris, kost.restype restype " +
                    "from t24jobb_historikk j inner join utstyr u on j.objid = u.objid inner join t135ressurser kost "+
                    "on j.objectid = kost.objectid " +
                    "left outer join t45reserve_del_pa_lager lag on kost.kode = lag.resdel_k and kost.lager = lag.reslager_k " +
                    "inner join t45reserve_del art on kost.kode = art.resdel_k where (u.valid_objects) " +
                    "and kost.restype = 'R' and j.systemstatus <> 'L'" + s_where;

                // History miscellaneous costs for jobs that are not 'L'.
                string sql6 = "select j.objectid res_objectid, kost.pris pris, kost.restype restype " +
                    "from utstyr u, t24jobb_historikk j, t135ressurser kost where (u.valid_objects) " +
                    "and j.objid = u.objid and j.objectid = kost.objectid and kost.restype = 'D' and j.systemstatus <> 'L'" + s_where;

                // The 'L' variants are made by text replacement. The estimated columns become the
                // actual timer and antall columns, and <> 'L' becomes = 'L'. Changing the wording
                // of the first three history selects can break these replacements.
                string sql7 = sql4.Replace("timer_est", "timer").Replace("<> 'L'", "= 'L'");
                string sql8 = sql5.Replace("antall_est", "antall").Replace("<> 'L'", "= 'L'");
                string sql9 = sql6.Replace("<> 'L'", "= 'L'");

                // Every cost select passes through ReplaceSQLText, as the job selects do, before
                // it runs.
                sql1 = cJTGetDataLists.ReplaceSQLText(conn, sql1, "", "", "", null);
                sql2 = cJTGetDataLists.ReplaceSQLText(conn, sql2, "", "", "", null);
                sql3 = cJTGetDataLists.ReplaceSQLText(conn, sql3, "", "", "", null);
                sql4 = cJTGetDataLists.ReplaceSQLText(conn, sql4, "", "", "", null);
                sql5 = cJTGetDataLists.ReplaceSQLText(conn, sql5, "", "", "", null);
                sql6 = cJTGetDataLists.ReplaceSQLText(conn, sql6, "", "", "", null);
                sql7 = cJTGetDataLists.ReplaceSQLText(conn, sql7, "", "", "", null);
                sql8 = cJTGetDataLists.ReplaceSQLText(conn, sql8, "", "", "", null);
                sql9 = cJTGetDataLists.ReplaceSQLText(conn, sql9, "", "", "", null);

                // All nine results go into the same table. The first failing status stops the
                // rest, so costs after that point are missing and their jobs sum to 0.
                s_status = conn.GetDataSet(ds_data, "kostnader", sql1);
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                s_status = conn.GetDataSet(ds_data, "kostnader", sql2);
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                s_status = conn.GetDataSet(ds_data, "kostnader", sql3);
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                s_status = conn.GetDataSet(ds_data, "kostnader", sql4);
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                s_status = conn.GetDataSet(ds_data, "kostnader", sql5);
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                s_status = conn.GetDataSet(ds_data, "kostnader", sql6);
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                s_status = conn.GetDataSet(ds_data, "kostnader", sql7);
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                s_status = conn.GetDataSet(ds_data, "kostnader", sql8);
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                s_status = conn.GetDataSet(ds_data, "kostnader", sql9);
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
            }
            catch (DatabaseException db)
            {
                // A failed cost load is only reported. The jobs already loaded still print, with
                // whatever costs were read.
                cUserMessage.ShowMessage(db.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }
        /// <summary>
        /// Only passes disposal on to the base template.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
