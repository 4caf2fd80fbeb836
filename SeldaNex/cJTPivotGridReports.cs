/*
 * Shows pivot-grid reports of estimated and used hours in a ribbon window. The constructor reads
 * the report name and filter list from rep_params and, for the two report names it knows, builds
 * the data and the window at once. GetDataOnlyJobCat takes a ready data set from
 * cEstimatedUsedHours, while GetDataShowJobs turns the PanQuery filters into SQL conditions and
 * passes them to GetDataForEstANdUsedHours. Both builders store the data in ds_data and the new
 * controls in piv_grid, pan_grid and det_tstr. The toolbar and double-click handlers read those
 * fields later to export, print, toggle a chart or open the job behind a cell. ShowObject maps a
 * drill-down row index back into the first table of ds_data.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraPivotGrid;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraPivotGrid.Data;
using DevExpress.XtraCharts;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using JTDBConn;
using WELDEBEX;
using JTUserMessage;
using JTLib;
using System.Data;
using Microsoft.Office.Interop.Excel;
using Microsoft.CSharp.RuntimeBinder;
using QuadaNix;
namespace SeldaNex
{
    public partial class cJTPivotGridReports
    {
        /// <summary>
        /// Connection handed to every query, formatter, toolbar and event object this report
        /// creates.
        /// </summary>
        cDBConn activeconn;
        /// <summary>
        /// Worker used only on the background path of GetDataShowJobs; the cancel handler disposes
        /// it and sets it back to null.
        /// </summary>
        System.ComponentModel.BackgroundWorker bgw_wrk = null;
        /// <summary>
        /// Excel instance that the cancel handler quits when one is set; the exports in this class
        /// go through the DevExpress printing system instead.
        /// </summary>
        Microsoft.Office.Interop.Excel.Application excelapp = null;
        /// <summary>
        /// Report name that the constructor compares against the two known report codes to pick a
        /// builder.
        /// </summary>
        string s_repname;
        string s_repheader;
        string s_output;
        string s_expformat;
        string s_exppath;
        /// <summary>
        /// Filter entries of type cObject.PanQuery; GetDataShowJobs matches their fieldname without
        /// regard to case, and GetDataOnlyJobCat passes the list on to cEstimatedUsedHours.
        /// </summary>
        System.Collections.ArrayList a_where;
        System.Collections.ArrayList a_sort;

        /// <summary>
        /// Data bound to the pivot; ShowObject indexes Tables[0] with drill-down row indexes, so
        /// its rows have to stay in the order the pivot was bound to.
        /// </summary>
        DataSet ds_data;
        JTWaitForm wait;
        cJTDevExToolStrip det_tstr;
        /// <summary>
        /// Replaced by each builder call, so the toolbar and chart handlers always act on the grid
        /// built last.
        /// </summary>
        PivotGridControl piv_grid;
        PanelControl pan_grid;
        /// <summary>
        /// Created the first time the chart is shown and kept afterwards, also while it is hidden.
        /// </summary>
        ChartControl chartControl1;
        /// <summary>
        /// rep_params needs at least seven entries: five values read through ToString, where a null
        /// entry throws, followed by the where and sort lists. Only PRAP_ESTHO and PRAP_EPCAT build
        /// a window; any other name leaves the object holding the parameters with nothing shown.
        /// </summary>
        public cJTPivotGridReports(cDBConn conn, object[] rep_params)
        {
            activeconn = conn;
            s_repname = rep_params[0].ToString();
            s_repheader = rep_params[1].ToString();
            s_output = rep_params[2].ToString();
            s_expformat = rep_params[3].ToString();
            s_exppath = rep_params[4].ToString();
            a_where = (System.Collections.ArrayList)rep_params[5];
            a_sort = (System.Collections.ArrayList)rep_params[6];
            if (s_repname == "PRAP_ESTHO")
            {
                this.GetDataShowJobs();
            }
            else if (s_repname == "PRAP_EPCAT")
            {
                this.GetDataOnlyJobCat();
            }
        }
        /// <summary>
        /// The chart takes piv_grid as its data source and reads the Series, Arguments and Values
        /// members the pivot exposes for charts. b_vertical sets AutoTransposeChart, which swaps
        /// whether pivot rows or columns become the series. Hiding only removes the chart from the
        /// panel, so a later show reuses it. Needs piv_grid and pan_grid built first.
        /// </summary>
        private void ToggleChart(bool b_show, bool b_vertical)
        {
            if (b_show)
            {
                if (chartControl1 == null)
                {
                    chartControl1 = new ChartControl();
                    chartControl1.DataSource = piv_grid;
                    chartControl1.SeriesDataMember = "Series";
                    chartControl1.SeriesTemplate.ArgumentDataMember = "Arguments";
                    chartControl1.SeriesTemplate.ValueDataMembers.AddRange(new string[] { "Values" });
                    chartControl1.SeriesTemplate.PointOptions.ValueNumericOptions.Format = DevExpress.XtraCharts.NumericFormat.Currency;
                    chartControl1.SeriesTemplate.PointOptions.ValueNumericOptions.Precision = 0;
                    // Overwritten by the assignment below on the same call, so after every show
                    // the transpose setting follows b_vertical.
                    piv_grid.OptionsChartDataSource.AutoTransposeChart = true;

                    chartControl1.Dock = DockStyle.Bottom;

                }

                if (chartControl1 != null)
                {
                    // The Contains check keeps a single instance of the chart in the panel when
                    // Show is clicked twice.
                    if (!pan_grid.Controls.Contains(chartControl1))
                    {
                        pan_grid.Controls.Add(chartControl1);
                    }
                    piv_grid.OptionsChartDataSource.AutoTransposeChart = b_vertical;
                }


            }
            else
            {
                if (chartControl1 != null)
                {
                    if (pan_grid.Controls.Contains(chartControl1))
                    {
                        pan_grid.Controls.Remove(chartControl1);
                    }
                    piv_grid.OptionsChartDataSource.AutoTransposeChart = b_vertical;
                }
            }
        }
        /// <summary>
        /// Builds the pivot of estimated hours by area, staff category and week. The window is
        /// shown after the data and fields are bound, as ShowDialog blocks in dialog mode until
        /// the window closes.
        /// </summary>
        public void GetDataOnlyJobCat()
        {
            // cEstimatedUsedHours runs the query from the filters, sort and report name; DSData
            // may be null, which leaves the pivot without data below.
            cEstimatedUsedHours estphases = new cEstimatedUsedHours(activeconn, a_where, a_sort, s_repname);
            this.ds_data = estphases.DSData;

            cJTRibbonFormWindow re_form = new cJTRibbonFormWindow();
            re_form.InitializeRibbonForm("LOVSTD");
            piv_grid = new PivotGridControl();
            piv_grid.Dock = DockStyle.Fill;
            piv_grid.CellDoubleClick += new PivotCellEventHandler(piv_grid_CellDoubleClick);
            pan_grid = new PanelControl();
            pan_grid.Dock = DockStyle.Fill;

            // The panel is added before the pivot goes into it, and a shown chart later docks at
            // the panel bottom while the pivot fills the rest.
            re_form.Controls.Add(pan_grid);
            pan_grid.Controls.Add(piv_grid);
            
            det_tstr = new cJTDevExToolStrip(activeconn, "PRINTFORM", "", (cNodeType)null);
            det_tstr.ItemClicked += new System.EventHandler(det_tstr_ItemClicked);
            det_tstr.Dock = DockStyle.Top;
            re_form.Controls.Add(det_tstr);
            re_form.AddRibbon();
            // With no data the window still opens, showing an empty pivot and the toolbar.
            if (ds_data != null)
            {
                piv_grid.DataSource = ds_data;
                // Must match the table name inside the data set that cEstimatedUsedHours returns.
                piv_grid.DataMember = "estimertetimeruke";

                PivotGridField fieldOmrade = new PivotGridField();
                fieldOmrade.FieldName = "OMRADE";
                fieldOmrade.Caption = cJTApplicationText.GetUserMessage("MArea");
                fieldOmrade.Width = 300;
                fieldOmrade.Name = "pivotGridField1";
                fieldOmrade.Area = PivotArea.RowArea;
                fieldOmrade.AreaIndex = 0;
                // The custom formatter turns the stored area code into a display name looked up
                // through the connection; "AREANAME" serves as both the format string and the
                // formatter key.
                fieldOmrade.ValueFormat.FormatType = FormatType.Custom;
                fieldOmrade.ValueFormat.FormatString = "AREANAME";
                fieldOmrade.ValueFormat.Format = new cJTFormatter(activeconn, "AREANAME");
                piv_grid.Fields.Add(fieldOmrade);

                PivotGridField fieldKode = new PivotGridField();
                fieldKode.FieldName = "KODE";
                fieldKode.Caption = cJTApplicationText.GetUserMessage("REPPERSCAT");
                fieldKode.Area = PivotArea.RowArea;
                fieldKode.AreaIndex = 1;
                fieldKode.Width = 200;
                fieldKode.Name = "pivotGridField2";
                // Same lookup as the area field, using the PCATNAME key to show the staff category
                // name.
                fieldKode.ValueFormat.FormatType = FormatType.Custom;
                fieldKode.ValueFormat.FormatString = "PCATNAME";
                fieldKode.ValueFormat.Format = new cJTFormatter(activeconn, "PCATNAME");
                piv_grid.Fields.Add(fieldKode);

                PivotGridField fieldUke = new PivotGridField();
                fieldUke.FieldName = "UKE";
                fieldUke.Area = PivotArea.ColumnArea;
                fieldUke.AreaIndex = 0;
                fieldUke.Name = "pivotGridField3";
                fieldUke.Caption = cJTApplicationText.GetUserMessage("WEEK");
                piv_grid.Fields.Add(fieldUke);

                PivotGridField fieldTimer = new PivotGridField();
                fieldTimer.FieldName = "TIMER";
                fieldTimer.Caption = cJTApplicationText.GetUserMessage("HOURS");
                fieldTimer.Area = PivotArea.DataArea;
                fieldTimer.AreaIndex = 0;
                fieldTimer.CellFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                // The "n" format prints the hours with group separators and the culture's default
                // decimals.
                fieldTimer.CellFormat.FormatString = "n";
                fieldTimer.Name = "pivotGridField4";
                piv_grid.Fields.Add(fieldTimer);
            }
            // In dialog mode the form is disposed right after it closes; in modeless mode it stays
            // alive on its own after this method returns.
            if (cStartData.ShowAllWindowsAsDialog == "J") { re_form.ShowDialog(); re_form.Dispose(); } else { re_form.Show(); }
            re_form = null;
        }
        struct DateInfo
        {
            public int i_colno;
            public double d_total;
        }
        /// <summary>
        /// Collects the PanQuery filters into two SQL condition strings and passes them, with the
        /// job limit, to GetDataForEstANdUsedHours while a wait form is shown. Errors from parsing
        /// or the query are shown as messages and leave no report window.
        /// </summary>
        public void GetDataShowJobs()
        {
            // Fixed to false here, so the report loads on the calling thread and the finally block
            // below closes the wait form.
            bool b_backgroundthread = false;
            if (b_backgroundthread)
            {
                wait = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGREPORT"), false, true);
            }
            else
            {
                wait = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGREPORT"));

            }
            // Lets the wait form's cancel button close the form and stop a running worker.
            wait.jtcancelevent += new System.EventHandler(wait_jtcancelevent);
            try
            {
                wait.Show();
                wait.Refresh();
                string s_uparam1 = "";
                string s_uparam2 = "";
                string s_uparam3 = "";
                string s_uparam4 = "";
                string s_uparam5 = "";
                string s_uparam6 = "";
                string s_uparam7 = "";
                string s_uparam8 = "";
                string s_uparam9 = "";
                string s_uparam10 = "";
                string s_objnokey = "";
                string s_ovsname = "";
                string s_pmarkert = "";
                string s_owner = "";
                // Used as the per-specification job limit when no maxjobs entry is given.
                int i_maxjobs = 10;
                // Names are compared in lower case; a later entry with the same name overwrites an
                // earlier one, and unknown names are ignored.
                for (int ind = 0; ind < a_where.Count; ind++)
                {
                    cObject.PanQuery apan = (cObject.PanQuery)a_where[ind];
                    if (apan.fieldname.ToLower() == "uparam1")
                    {
                        s_uparam1 = apan.fieldvalue;
                    }
                    else if (apan.fieldname.ToLower() == "uparam2")
                    {
                        s_uparam2 = apan.fieldvalue;
                    }
                    else if (apan.fieldname.ToLower() == "uparam3")
                    {
                        s_uparam3 = apan.fieldvalue;
                    }
                    else if (apan.fieldname.ToLower() == "uparam4")
                    {
                        s_uparam4 = apan.fieldvalue;
                    }
                    else if (apan.fieldname.ToLower() == "uparam5")
                    {
                        s_uparam5 = apan.fieldvalue;
                    }
                    else if (apan.fieldname.ToLower() == "uparam6")
                    {
                        s_uparam6 = apan.fieldvalue;
                    }
                    else if (apan.fieldname.ToLower() == "uparam7")
                    {
                        s_uparam7 = apan.fieldvalue;
                    }
                    else if (apan.fieldname.ToLower() == "uparam8")
                    {
                        s_uparam8 = apan.fieldvalue;
                    }
                    else if (apan.fieldname.ToLower() == "uparam9")
                    {
                        s_uparam9 = apan.fieldvalue;
                    }
                    else if (apan.fieldname.ToLower() == "uparam10")
                    {
                        s_uparam10 = apan.fieldvalue;
                    }
                    else if (apan.fieldname.ToLower() == "jobbspes_k")
                    {
                        s_objnokey = apan.fieldvalue;
                    }
                    else if (apan.fieldname.ToLower() == "maxjobs")
                    {
                        // A non-numeric value throws a FormatException, which the general catch
                        // below shows as a message, so no report opens.
                        i_maxjobs = Convert.ToInt32(apan.fieldvalue);
                    }
                    else if (apan.fieldname.ToLower() == "aosname")
                    {
                        s_ovsname = apan.fieldvalue;
                    }
                    else if (apan.fieldname.ToLower() == "parkert")
                    {
                        s_pmarkert = apan.fieldvalue;
                    }
                    else if (apan.fieldname.ToLower() == "eier")
                    {
                        s_owner = apan.fieldvalue;
                    }
                }
                // s_filter1 holds conditions on the equipment table (alias u) and s_filter2
                // conditions on the job specification (alias js); empty strings add nothing to the
                // query.
                string s_filter1 = "";
                string s_filter2 = "";
                int i_noofequiplevels = 3;
                if (cStartData.CodePlanName == "EBL") { i_noofequiplevels = cStartData.NoOfEquipLevels - 6; }
                string s_op;

                if (s_uparam1.Length > 0)
                {
                    // GetWhereOperator gets the value by ref, so it may change the value before it
                    // is quoted, and its return sits between column and literal. Replace doubles
                    // single quotes, so A'B becomes 'A''B'.
                    s_op = cFunctions.GetWhereOperator(ref s_uparam1);
                    s_filter1 = cFunctions.AddAnd(s_filter1, " u.k1 " + s_op + " '" + s_uparam1.Replace("'", "''") + "'");
                }
                if (s_uparam2.Length > 0)
                {
                    s_op = cFunctions.GetWhereOperator(ref s_uparam2);
                    s_filter1 = cFunctions.AddAnd(s_filter1, " u.k2 " + s_op + " '" + s_uparam2.Replace("'", "''") + "'");
                }
                if (s_uparam3.Length > 0)
                {
                    s_op = cFunctions.GetWhereOperator(ref s_uparam3);
                    s_filter1 = cFunctions.AddAnd(s_filter1, " u.k3 " + s_op + " '" + s_uparam3.Replace("'", "''") + "'");
                }
                if (s_uparam4.Length > 0)
                {
                    s_op = cFunctions.GetWhereOperator(ref s_uparam4);
                    s_filter1 = cFunctions.AddAnd(s_filter1, " u.k4 " + s_op + " '" + s_uparam4.Replace("'", "''") + "'");
                }
                if (s_uparam5.Length > 0)
                {
                    s_op = cFunctions.GetWhereOperator(ref s_uparam5);
                    s_filter1 = cFunctions.AddAnd(s_filter1, " u.k5 " + s_op + " '" + s_uparam5.Replace("'", "''") + "'");
                }
                if (s_uparam6.Length > 0)
                {
                    s_op = cFunctions.GetWhereOperator(ref s_uparam6);
                    s_filter1 = cFunctions.AddAnd(s_filter1, " u.k6 " + s_op + " '" + s_uparam6.Replace("'", "''") + "'");
                }
                if (s_uparam7.Length > 0)
                {
                    s_op = cFunctions.GetWhereOperator(ref s_uparam7);
                    s_filter1 = cFunctions.AddAnd(s_filter1, " u.k7 " + s_op + " '" + s_uparam7.Replace("'", "''") + "'");
                }
                if (s_uparam8.Length > 0)
                {
                    s_op = cFunctions.GetWhereOperator(ref s_uparam8);
                    s_filter1 = cFunctions.AddAnd(s_filter1, " u.k8 " + s_op + " '" + s_uparam8.Replace("'", "''") + "'");
                }
                if (s_uparam9.Length > 0)
                {
                    s_op = cFunctions.GetWhereOperator(ref s_uparam9);
                    s_filter1 = cFunctions.AddAnd(s_filter1, " u.k9 " + s_op + " '" + s_uparam9.Replace("'", "''") + "'");
                }
                if (s_uparam10.Length > 0)
                {
                    s_op = cFunctions.GetWhereOperator(ref s_uparam10);
                    s_filter1 = cFunctions.AddAnd(s_filter1, " u.k10 " + s_op + " '" + s_uparam10.Replace("'", "''") + "'");
                }
                if (s_ovsname.Length > 0)
                {
                    s_op = cFunctions.GetWhereOperator(ref s_ovsname);
                    // The heading filter uses the same operator lookup as the key columns, but on
                    // js.ovskrift and in s_filter2.
                    s_filter2 = cFunctions.AddAnd(s_filter2, " js.ovskrift " + s_op + " '" + s_ovsname.Replace("'", "''") + "'");
                }
                if (s_pmarkert.Length > 0)
                {
                    // Parked status is matched with plain equality, and nvl counts a missing flag
                    // as 'N', so the value N also matches rows with no flag.
                    s_filter2 = cFunctions.AddAnd(s_filter2, " nvl(js.parkert, 'N') = '" + s_pmarkert.Replace("'", "''") + "'");
                }
                if (s_owner.Length > 0)
                {
                    // The owner filter keeps a specification only when its equipment appears in
                    // utstyr with that eier value.
                    s_filter2 = cFunctions.AddAnd(s_filter2, " js.objid in (select objid from utstyr where eier = '" + s_owner.Replace("'", "''") + "')");
                }
                if (b_backgroundthread)
                {
                    bgw_wrk = new System.ComponentModel.BackgroundWorker();
                    bgw_wrk.WorkerSupportsCancellation = true;
                    bgw_wrk.DoWork += new System.ComponentModel.DoWorkEventHandler(bgw_wrk_DoWork);
                    bgw_wrk.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bgw_wrk_RunWorkerCompleted);
                    // Packs both filters and the limit into one object array for RunWorkerAsync.
                    object[] pc_args = new object[] { s_filter1, s_filter2, i_maxjobs };
                    bgw_wrk.RunWorkerAsync(pc_args);
                }
                else
                {
                    // Runs on the calling thread, so any exception from the query or window setup
                    // reaches the catch blocks below.
                    this.GetDataForEstANdUsedHours(s_filter1, s_filter2, i_maxjobs);
                }
            }
            catch (cDBException cdbe)
            {
                // cDBException carries its text in JTMessage; returning here skips building the
                // report.
                cUserMessage.ShowMessage(cdbe.JTMessage);
                return;
            }
            catch (System.Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
                return;
            }
            finally
            {
                // On the background path closing the wait form is left to the completed and cancel
                // handlers.
                if (!b_backgroundthread)
                {
                    wait.Close();
                }
            }
        }
        /// <summary>
        /// Builds the pivot of estimated (timer_est) against used (timer) personnel hours of the
        /// newest i_maxjobs jobs of each job specification: area and job specification down, the
        /// job's planned date across. s_filter1 limits the equipment (alias u) and s_filter2 the
        /// job specifications (alias js). The rows keep js_objectid and jh_objectid for ShowObject.
        /// </summary>
        public void GetDataForEstANdUsedHours(string s_filter1, string s_filter2, int i_maxjobs)
        {
            // Keeps only jobs whose systemstatus is not 'L' and resource rows of type 'P'. The
            // date column is plan_dato, or forf_dato when that is null, and rows with neither are
            // dropped. The filters are appended raw after "and", so they must be valid conditions
            // on these aliases.
            string s_sql = "select u.k1 omrade, js.objectid js_objectid, js.ovskrift ovskrift, j.objectid jh_objectid, " +
                "nvl(j.plan_dato, j.forf_dato) dato, res.timer_est estimert, res.timer brukt " +
                "from utstyr u, t29jobb_spesifikasjon js, t24jobb_historikk j, t135ressurser res " +
                "where u.objid = js.objid and j.js_objectid = js.objectid and j.systemstatus <> 'L' " +
                "and res.objectid = j.objectid and res.restype = 'P' and nvl(j.plan_dato, j.forf_dato) is not null";
            if (s_filter1.Length > 0)
            {
                s_sql = s_sql + " and " + s_filter1;
            }
            if (s_filter2.Length > 0)
            {
                s_sql = s_sql + " and " + s_filter2;
            }
            // Newest first within each specification; the trimming loop below depends on this
            // order to keep the latest jobs.
            s_sql = s_sql + " order by js.objectid, nvl(j.plan_dato, j.forf_dato) desc";
            DataSet ds = new DataSet();
            // GetDataSet returns "OK" on success and otherwise error text, which is raised as
            // cDBException for the caller's catch.
            string s_ret = activeconn.GetDataSet(ref ds, "estogbrukt", s_sql);
            if (s_ret != "OK")
            {
                throw new cDBException(s_ret);
            }
            // A job has one row per personnel resource. Rows are newest first per specification,
            // so the first i_maxjobs jobs met are kept and the rows of later jobs are dropped.
            System.Collections.Hashtable ht_jobs = new System.Collections.Hashtable();
            // Select() returns an array of rows, so deleting rows inside the loop leaves the
            // iteration intact. With i_maxjobs 2 and rows J3, J3, J2, J1 for one specification, J3
            // counts once, its second row is kept, J2 makes two, and J1 is deleted. An i_maxjobs
            // of 0 deletes every row.
            foreach (DataRow dr in ds.Tables["estogbrukt"].Select())
            {
                string s_js = dr["js_objectid"].ToString();
                if (!ht_jobs.ContainsKey(s_js))
                {
                    ht_jobs[s_js] = new System.Collections.ArrayList();
                }
                System.Collections.ArrayList a_jobs = (System.Collections.ArrayList)ht_jobs[s_js];
                // Rows of a job already counted are kept, so every resource row of a kept job
                // stays in the table.
                if (!a_jobs.Contains(dr["jh_objectid"].ToString()))
                {
                    if (a_jobs.Count >= i_maxjobs)
                    {
                        dr.Delete();
                        continue;
                    }
                    a_jobs.Add(dr["jh_objectid"].ToString());
                }
            }
            // Removes the deleted rows from the table, so Rows indexes match the list indexes the
            // pivot reports back to ShowObject.
            ds.AcceptChanges();
            this.ds_data = ds;

            cJTRibbonFormWindow re_form = new cJTRibbonFormWindow();
            re_form.InitializeRibbonForm("LOVSTD");
            piv_grid = new PivotGridControl();
            piv_grid.Dock = DockStyle.Fill;
            piv_grid.CellDoubleClick += new PivotCellEventHandler(piv_grid_CellDoubleClick);
            pan_grid = new PanelControl();
            pan_grid.Dock = DockStyle.Fill;
            re_form.Controls.Add(pan_grid);
            pan_grid.Controls.Add(piv_grid);
            det_tstr = new cJTDevExToolStrip(activeconn, "PRINTFORM", "", (cNodeType)null);
            det_tstr.ItemClicked += new System.EventHandler(det_tstr_ItemClicked);
            det_tstr.Dock = DockStyle.Top;
            re_form.Controls.Add(det_tstr);
            re_form.AddRibbon();

            piv_grid.DataSource = ds_data;
            piv_grid.DataMember = "estogbrukt";
            // Field name, caption key and area of each pivot field.
            string[,] a_fields = { { "OMRADE", "MArea", "RowArea" }, { "OVSKRIFT", "JOBNAME", "RowArea" },
                { "DATO", "PLANNEDDATE", "ColumnArea" }, { "ESTIMERT", "SHOWESTHOURS", "DataArea" }, { "BRUKT", "HOURS", "DataArea" } };
            // Enum.Parse turns the area text into its PivotArea value; the fields are named
            // pivotGridField1 to pivotGridField5 in array order.
            for (int i = 0; i < a_fields.GetLength(0); i++)
            {
                PivotGridField field = new PivotGridField();
                field.FieldName = a_fields[i, 0];
                field.Caption = cJTApplicationText.GetUserMessage(a_fields[i, 1]);
                field.Area = (PivotArea)Enum.Parse(typeof(PivotArea), a_fields[i, 2]);
                field.Name = "pivotGridField" + (i + 1).ToString();
                piv_grid.Fields.Add(field);
            }
            // Same dialog or modeless choice as the other report.
            if (cStartData.ShowAllWindowsAsDialog == "J") { re_form.ShowDialog(); re_form.Dispose(); } else { re_form.Show(); }
        }
        /// <summary>
        /// Every outcome closes the wait form if it exists; only an error also shows its message.
        /// </summary>
        private void bgw_wrk_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
                if (wait != null)
                {
                    wait.Close();
                }
                return;
            }
            if (e.Cancelled)
            {
                if (wait != null)
                {
                    wait.Close();
                }
                return;
            }
            if (!bgw_wrk.CancellationPending)
            {
                if (wait != null)
                {
                    wait.Close();
                }
            }
            else
            {
                if (wait != null)
                {
                    wait.Close();
                }
            }

        }

        /// <summary>
        /// Unpacks the object array given to RunWorkerAsync and builds the report on the worker
        /// thread, window included. Cancellation is checked only after the call returns, so a
        /// cancel cannot stop a query already running.
        /// </summary>
        private void bgw_wrk_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            object[] ao_args = (object[])e.Argument;
            string where = ao_args[0].ToString();
            int i_maxjobs = (int)ao_args[1];
            string s_refpos = ao_args[2].ToString();
            this.GetDataForEstANdUsedHours(where, s_refpos, i_maxjobs);
            if (((System.ComponentModel.BackgroundWorker)sender).CancellationPending)
            {
                e.Cancel = true;
                return;
            }
        }
        /// <summary>
        /// CancelAsync only sets CancellationPending, which DoWork reads once its work is done.
        /// Excel is quit only when a worker existed at the moment of cancelling.
        /// </summary>
        private void wait_jtcancelevent(object sender, System.EventArgs e)
        {
            if (wait != null)
            {
                wait.Close();
            }
            if (bgw_wrk != null)
            {
                bgw_wrk.CancelAsync();
                bgw_wrk.Dispose();
                bgw_wrk = null;
                if (excelapp != null)
                {
                    excelapp.Quit();
                    excelapp = null;
                }
            }
        }
        /// <summary>
        /// Reads the job and specification ids from row i_listind of the first table, where a
        /// missing column leaves that id empty. The job is opened when it has an id, otherwise the
        /// specification, through a single-node "Get" event.
        /// </summary>
        private void ShowObject(int i_listind)
        {
            string s_jobsid = "";
            if (ds_data.Tables[0].Columns.Contains("js_objectid"))
            {
                s_jobsid = ds_data.Tables[0].Rows[i_listind]["js_objectid"].ToString();
            }
            string s_jhjobbanksid = "";
            if (ds_data.Tables[0].Columns.Contains("jh_objectid"))
            {
                s_jhjobbanksid = ds_data.Tables[0].Rows[i_listind]["jh_objectid"].ToString();
            }
            if (s_jobsid != "0" || s_jhjobbanksid != "0")
            {
                cNodeType anode_type = new cNodeType();
                // A job id takes precedence over the specification id, so a double-click opens the
                // job history entry rather than its specification.
                if (s_jhjobbanksid.Length > 0 && s_jhjobbanksid != "0")
                {
                    anode_type.NodeCode = s_jhjobbanksid;
                    anode_type.ObjectCategory = "J";
                    anode_type.NodeEvent = "Get";
                }
                else if (s_jobsid.Length > 0 && s_jobsid != "0")
                {
                    anode_type.NodeCode = s_jobsid;
                    anode_type.ObjectCategory = "JS";
                    anode_type.NodeEvent = "Get";
                }
                System.Collections.ArrayList anode_types = new System.Collections.ArrayList();
                anode_types.Add(anode_type);
                cJTEvent browse_event = new cJTEvent(activeconn);
                browse_event.PerformEvent("Get", anode_types);
            }
        }
        /// <summary>
        /// The drill-down holds the source rows behind the clicked cell; the first row's
        /// ListSourceRowIndex is its index in the bound list.
        /// </summary>
        private void piv_grid_CellDoubleClick(object sender, DevExpress.XtraPivotGrid.PivotCellEventArgs e)
        {
            PivotDrillDownDataSource ds = e.CreateDrillDownDataSource();
            if (ds.RowCount > 0)
            {
                int selrow = ds[0].ListSourceRowIndex;
                this.ShowObject(selrow);
            }
        }
        /// <summary>
        /// The Tag of the clicked toolbar item names the action to run.
        /// </summary>
        private void det_tstr_ItemClicked(object sender, System.EventArgs e)
        {
            string s_eventname = ((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag.ToString();
            if (s_eventname == "ExportToExcel")
            {
                System.Windows.Forms.SaveFileDialog s_dialog = new System.Windows.Forms.SaveFileDialog();
                // ExcelExtension chooses both the dialog filter and the export method; any other
                // value leaves the filter unset, and no file is written.
                if (cStartData.ExcelExtension == "XLS")
                {
                    s_dialog.Filter = "excel files (*.xls)|*.xls|All files (*.*)|*.*";
                }
                else if (cStartData.ExcelExtension == "XLSX")
                {
                    s_dialog.Filter = "excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
                }
                s_dialog.FilterIndex = 1;
                s_dialog.RestoreDirectory = true;
                if (s_dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string filename = s_dialog.FileName;
                    DevExpress.XtraPrinting.PrintingSystem ps = new DevExpress.XtraPrinting.PrintingSystem();
                    DevExpress.XtraPrinting.PrintableComponentLink compositelink = new DevExpress.XtraPrinting.PrintableComponentLink(ps);
                    compositelink.Component = (DevExpress.XtraPrinting.IPrintable)piv_grid;
                    // The header handler adds nothing, so the exported file holds only the pivot.
                    compositelink.CreateReportHeaderArea += new DevExpress.XtraPrinting.CreateAreaEventHandler(printableComponentLink1_CreateReportHeaderArea);
                    compositelink.CreateDocument();
                    if (cStartData.ExcelExtension == "XLS")
                    {
                        compositelink.PrintingSystem.ExportToXls(filename);
                    }
                    else if (cStartData.ExcelExtension == "XLSX")
                    {
                        compositelink.PrintingSystem.ExportToXlsx(filename);
                    }
                }
                s_dialog.Dispose();
                s_dialog = null;
            }
            else if (s_eventname == "ShowChartCol")
            {
                this.ToggleChart(true, true);
            }
            else if (s_eventname == "ShowChartRow")
            {
                this.ToggleChart(true, false);
            }
            else if (s_eventname == "HideChart")
            {
                this.ToggleChart(false, true);
            }
            else if (s_eventname == "Print")
            {
                // Opens the DevExpress print preview of the pivot grid as it currently looks.
                this.piv_grid.ShowPrintPreview();
            }
            else if (s_eventname == "Get")
            {
                // Works like a double-click, but on the focused cell.
                PivotCellEventArgs e_cell = piv_grid.Cells.GetFocusedCellInfo();
                PivotDrillDownDataSource ds = e_cell.CreateDrillDownDataSource();
                if (ds.RowCount > 0)
                {
                    int selrow = ds[0].ListSourceRowIndex;
                    this.ShowObject(selrow);
                }
            }
        }
        /// <summary>
        /// Draws nothing into the report header area, so printouts and exports start directly with
        /// the pivot.
        /// </summary>
        private void printableComponentLink1_CreateReportHeaderArea(object sender, DevExpress.XtraPrinting.CreateAreaEventArgs e)
        {

        }

    }
}
