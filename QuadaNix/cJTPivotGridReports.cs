/*
 * Builds pivot-grid report windows from filter and sort lists handed to the constructor, which
 * reads seven positional parameters and picks a report by name. For "PRAP_ESTHO", GetDataShowJobs
 * turns the filter entries into SQL conditions and passes them to GetDataForEstANdUsedHours, which
 * queries estimated and used personnel hours, keeps only the newest jobs per job specification and
 * opens the pivot window. For "PRAP_EPCAT", GetDataOnlyJobCat loads its data through
 * cEstimatedUsedHours and lays out a week-by-category pivot. Both builders store the dataset,
 * grid, panel and toolstrip in instance fields, and the toolstrip, double-click and chart handlers
 * act on those fields afterwards.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using CommonUserControls;
using DevExpress.Data.PivotGrid;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraPivotGrid.Data;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using FDVDBLobs;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using GaldeVik;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// Viser FDV-rapportene som Pivot tabeller
    /// </summary>
    public partial class cJTPivotGridReports
    {
        /// <summary>
        /// Connection used for the report queries, the cJTFormatter instances, the toolstrip and
        /// the open-object event.
        /// </summary>
        DatabaseHandler activeconn;
        BackgroundWorker bgw_wrk;
        Microsoft.Office.Interop.Excel.Application excelapp;
        
        private string s_repname;
        private string s_repheader;
        private string s_output;
        private string s_expformat;
        private string s_exppath;
        private ArrayList a_where;
        private ArrayList a_sort;

        /// <summary>
        /// Dataset of the report last built; ShowObject reads its first table by the row index that
        /// pivot drill-down returns.
        /// </summary>
        private System.Data.DataSet ds_data;

        //Form controls
        JTWaitForm wait;
        /// <summary>
        /// Toolstrip, grid and panel of the window last built; the handlers below reach the grid
        /// only through these fields.
        /// </summary>
        cJTDevExToolStrip det_tstr;
        PivotGridControl piv_grid;
        PanelControl pan_grid;
        /// <summary>
        /// Created lazily by ToggleChart on first show and kept after hiding, so showing it again
        /// reuses the same instance and binding.
        /// </summary>
        ChartControl chartControl1 = null;

        /// <summary>
        /// Shows or hides a chart fed by the pivot grid, docked at the bottom of the same panel
        /// that holds the grid. b_show true creates the chart if needed and adds it once to the
        /// panel; false removes it from the panel. In both cases b_vertical is written to
        /// AutoTransposeChart, which decides whether pivot rows or columns become the chart series.
        /// </summary>
        private void ToggleChart(bool b_show, bool b_vertical)
        {
            if (b_show)
            {
                if (chartControl1 == null)
                {
                    //Create the ChartControl and fill it in with data.
                    chartControl1 = new ChartControl();

                    // The chart reads the pivot grid's chart data source, whose members are named
                    // "Series", "Arguments" and "Values", so those names must stay as they are.
                    chartControl1.DataSource = piv_grid;
                    chartControl1.SeriesDataMember = "Series";
                    chartControl1.SeriesTemplate.ArgumentDataMember = "Arguments";
                    chartControl1.SeriesTemplate.ValueDataMembers.AddRange(new string[] { "Values" });
                    // Point values are shown as whole numbers: a cell of 12.6 hours is labelled
                    // 13.
                    chartControl1.SeriesTemplate.PointOptions.ValueNumericOptions.Format = NumericFormat.Number;
                    chartControl1.SeriesTemplate.PointOptions.ValueNumericOptions.Precision = 0;

                    piv_grid.OptionsChartDataSource.AutoTransposeChart = true;
                    chartControl1.Dock = DockStyle.Bottom;
                }
                if (chartControl1 != null)
                {
                    // The Contains check keeps repeated "show" clicks from adding the same control
                    // twice.
                    if (pan_grid.Controls.Contains(chartControl1) == false)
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
                    if (pan_grid.Controls.Contains(chartControl1) == true)
                    {
                        pan_grid.Controls.Remove(chartControl1);
                    }
                    piv_grid.OptionsChartDataSource.AutoTransposeChart = b_vertical;
                }
            }
        }

        //Hente data mot rapport og vise dem i PivotGrid
        public void GetDataOnlyJobCat()
        {
            // cEstimatedUsedHours gets the connection, filter list, sort list and report name, and
            // its DSData becomes the dataset for this window.
            cEstimatedUsedHours est_ho = new cEstimatedUsedHours(this.activeconn, this.a_where, this.a_sort, this.s_repname);
            ds_data = est_ho.DSData;

            //Form
            cJTRibbonFormWindow estsrp = new cJTRibbonFormWindow();
            // The window is prepared with the "LOVSTD" key before controls are added; AddRibbon is
            // called only after grid and toolstrip are in place.
            estsrp.InitializeRibbonForm("LOVSTD");
            
            //Grid
            piv_grid = new PivotGridControl();
            pan_grid = new PanelControl();
            pan_grid.Dock = DockStyle.Fill;
            piv_grid.Dock = DockStyle.Fill;
            // Double-clicking a cell opens the object behind the first underlying record, see
            // piv_grid_CellDoubleClick.
            piv_grid.CellDoubleClick += piv_grid_CellDoubleClick;
            estsrp.Controls.Add(pan_grid);
            pan_grid.Controls.Add(piv_grid);
            
            //Toolstrip
            this.det_tstr = new cJTDevExToolStrip(this.activeconn, "PRINTFORM", "", null);
            this.det_tstr.ItemClicked += this.det_tstr_ItemClicked;
            this.det_tstr.Dock = DockStyle.Top;
            estsrp.Controls.Add(this.det_tstr);
            estsrp.AddRibbon();

            //---------------------------------------------------------------
            //Bind data to pivot table
            if (ds_data != null)
            {
                //Data + Table
                this.piv_grid.DataSource = ds_data;
                // The grid binds to the table named "estimertetimeruke" inside the dataset, so
                // cEstimatedUsedHours must produce a table by that name.
                this.piv_grid.DataMember = "estimertetimeruke";
                
                // Create fields and add them to the Fields collection. 
                PivotGridField areaField = new PivotGridField();
                areaField.FieldName = "OMRADE";
                areaField.Caption = FDVLib.cJTApplicationText.GetUserMessage("MArea");
                areaField.Width = 300;
                areaField.Name = "pivotGridField1";
                areaField.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
                areaField.AreaIndex = 0;
                areaField.ValueFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                areaField.ValueFormat.FormatString = "AREANAME";
                // Area values are rendered through a cJTFormatter built with the connection and
                // the "AREANAME" key, with the same key as FormatString.
                areaField.ValueFormat.Format = new cJTFormatter(this.activeconn, "AREANAME");
                this.piv_grid.Fields.Add(areaField);

                PivotGridField catField = new PivotGridField();
                catField.FieldName = "KODE";
                catField.Caption = FDVLib.cJTApplicationText.GetUserMessage("REPPERSCAT");
                catField.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
                catField.AreaIndex = 1;
                catField.Width = 200;
                catField.Name = "pivotGridField2";
                catField.ValueFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                catField.ValueFormat.FormatString = "PCATNAME";
                catField.ValueFormat.Format = new cJTFormatter(this.activeconn, "PCATNAME");
                this.piv_grid.Fields.Add(catField);
                
                PivotGridField weekField = new PivotGridField();
                weekField.FieldName = "UKE";
                weekField.Area = DevExpress.XtraPivotGrid.PivotArea.ColumnArea;
                weekField.AreaIndex = 0;
                weekField.Name = "pivotGridField3";
                weekField.Caption = FDVLib.cJTApplicationText.GetUserMessage("WEEK");
                this.piv_grid.Fields.Add(weekField);

                PivotGridField dataField = new PivotGridField();
                dataField.FieldName = "TIMER";
                dataField.Caption = FDVLib.cJTApplicationText.GetUserMessage("HOURS");
                dataField.Area = DevExpress.XtraPivotGrid.PivotArea.DataArea;
                dataField.AreaIndex = 0;
                // Hour cells use the .NET "n" numeric format, which groups thousands and uses the
                // culture's default decimal count.
                dataField.CellFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                dataField.CellFormat.FormatString = "n";
                dataField.Name = "pivotGridField4";
                this.piv_grid.Fields.Add(dataField);
            }

            // With the start setting "J" the window is modal and disposed once closed; otherwise
            // it stays open without blocking this call.
            if (FDVLib.cStartData.ShowAllWindowsAsDialog == "J")
            {
                estsrp.ShowDialog();
                estsrp.Dispose();
            }
            else
            {
                estsrp.Show();
            }
            estsrp = null;
        }

        /// <summary>
        /// Estimated against used personnel hours of the job specifications: for each job
        /// specification (filter s_addpostparam on js) of the equipment (filter s_postparam on u),
        /// its last i_maxjobs jobs in the history with the estimated (timer_est) and used (timer)
        /// hours, shown in a pivot window (area and job specification down, job dates across).
        /// </summary>
        private void GetDataForEstANdUsedHours(string s_postparam, string s_addpostparam, int i_maxjobs)
        {
            // The date expression combines j.plan_dato and j.forf_dato and is used both as the
            // "dato" column and as the second sort key.
            string s_date = isyDBC.isyNvl("j.plan_dato", "j.forf_dato");
            // Joins equipment, job specification, job history and resources; history rows with
            // systemstatus 'L' are left out and only resources of type 'P' are counted. A job with
            // several such resource rows gives several result rows.
            string query = "select u.k1 omrade, js.ovskrift ovskrift, js.objectid js_objectid, j.objectid jh_objectid, " + s_date + " dato, res.timer_est estimert, res.timer brukt " +
                "from utstyr u, t29jobb_spesifikasjon js, t24jobb_historikk j, t135ressurser res " +
                "where u.objid = js.objid and j.js_objectid = js.objectid and j.systemstatus <> 'L' and res.objectid = j.objectid and res.restype = 'P'";
            // Both condition strings are appended with " and ", so they narrow the result in the
            // same way; an empty string adds nothing.
            if (s_postparam.Length > 0) query = query + " and " + s_postparam;
            if (s_addpostparam.Length > 0) query = query + " and " + s_addpostparam;
            query = query + " order by js.objectid, " + s_date + " desc";

            System.Data.DataSet ds = new System.Data.DataSet();
            // Any return text other than "OK" is raised as a DatabaseException, which
            // GetDataShowJobs catches and shows.
            string s_retVal = activeconn.GetDataSet(ds, "estogbrukt", query);
            if (s_retVal != "OK")
            {
                throw (new DatabaseException(s_retVal));
            }

            // Only the newest i_maxjobs jobs of each job specification are kept.
            System.Data.DataTable dt = ds.Tables["estogbrukt"];
            // Maps each job specification id to the distinct job history ids kept for it so far.
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> jobs = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
            // Select returns an array in js_objectid order with the newest date first, so deleting
            // rows inside the loop does not upset the iteration. Example with i_maxjobs 2 and spec
            // 7 having rows for jobs 101, 101, 102, 103: both 101 rows and 102 are kept, 103 is
            // deleted. Rows of an already kept job are always kept. With i_maxjobs 0 or less every
            // row is deleted.
            foreach (System.Data.DataRow dr in dt.Select("", "js_objectid, dato desc"))
            {
                string s_js = dr["js_objectid"].ToString();
                string s_jh = dr["jh_objectid"].ToString();
                if (!jobs.ContainsKey(s_js)) jobs[s_js] = new System.Collections.Generic.List<string>();
                if (!jobs[s_js].Contains(s_jh))
                {
                    if (jobs[s_js].Count >= i_maxjobs) { dr.Delete(); continue; }
                    jobs[s_js].Add(s_jh);
                }
            }
            // AcceptChanges removes the deleted rows from the table, so the row indexes seen by
            // the pivot grid and ShowObject refer to the remaining rows only.
            dt.AcceptChanges();
            ds_data = ds;

            cJTRibbonFormWindow estsrp = new cJTRibbonFormWindow();
            estsrp.InitializeRibbonForm("LOVSTD");
            piv_grid = new PivotGridControl();
            pan_grid = new PanelControl();
            pan_grid.Dock = DockStyle.Fill;
            piv_grid.Dock = DockStyle.Fill;
            piv_grid.CellDoubleClick += piv_grid_CellDoubleClick;
            estsrp.Controls.Add(pan_grid);
            pan_grid.Controls.Add(piv_grid);
            this.det_tstr = new cJTDevExToolStrip(this.activeconn, "PRINTFORM", "", null);
            this.det_tstr.ItemClicked += this.det_tstr_ItemClicked;
            this.det_tstr.Dock = DockStyle.Top;
            estsrp.Controls.Add(this.det_tstr);
            estsrp.AddRibbon();

            this.piv_grid.DataSource = ds_data;
            this.piv_grid.DataMember = "estogbrukt";
            // Each entry is column name, message key for the caption and the name of a PivotArea
            // member. Area and job specification go down, dates across, and estimated and used
            // hours sit side by side in the cells.
            string[,] a_fields = { { "OMRADE", "MArea", "RowArea" }, { "OVSKRIFT", "MJobSpec", "RowArea" }, { "DATO", "DATO", "ColumnArea" }, { "ESTIMERT", "ShowEstimated", "DataArea" }, { "BRUKT", "HOURS", "DataArea" } };
            for (int i_f = 0; i_f < a_fields.GetLength(0); i_f++)
            {
                PivotGridField field = new PivotGridField();
                field.FieldName = a_fields[i_f, 0];
                field.Caption = FDVLib.cJTApplicationText.GetUserMessage(a_fields[i_f, 1]);
                // Enum.Parse turns the third entry into the PivotArea value, so it must spell a
                // PivotArea member exactly.
                field.Area = (PivotArea)Enum.Parse(typeof(PivotArea), a_fields[i_f, 2]);
                field.Name = "pivotGridField" + (i_f + 1).ToString();
                this.piv_grid.Fields.Add(field);
            }

            // In dialog mode ShowDialog blocks, so GetDataShowJobs closes its wait window only
            // after the report window is closed.
            if (FDVLib.cStartData.ShowAllWindowsAsDialog == "J")
            {
                estsrp.ShowDialog();
                estsrp.Dispose();
            }
            else
            {
                estsrp.Show();
            }
        }

        //Listing/display reportdata in pivottable
        public void GetDataShowJobs()
        {
            bool b_multithread = false;

            if (b_multithread == true)
            {
                wait = new JTWaitForm(FDVLib.cJTApplicationText.GetUserMessage("LOADINGREPORT"), false, true);
            }
            else
            {
                wait = new JTWaitForm(FDVLib.cJTApplicationText.GetUserMessage("LOADINGREPORT"));
            }

            // Cancelling the wait window closes it and stops any running background worker, see
            // wait_jtcancelevent.
            wait.jtcancelevent += this.wait_jtcancelevent;

            try
            {
                wait.Show();
                wait.Refresh();

                //Parameter
                string s_param1 = "";
                string s_param2 = "";
                string s_param3 = "";
                string s_param4 = "";
                string s_param5 = "";
                string s_param6 = "";
                string s_param7 = "";
                string s_param8 = "";
                string s_param9 = "";
                string s_param10 = "";
                string s_areaname  = "";
                // Default for how many newest jobs per job specification are kept; a "maxjobs"
                // filter entry replaces it.
                int i = 10;
                string s_perspark = "";
                string s_ownedby = "";
                // Field names are matched in lower case, so "UPARAM1" and "uparam1" are the same.
                // A later entry with the same name overwrites an earlier one, and unknown names
                // are ignored.
                for (int i_no = 0; i_no < this.a_where.Count; i_no++)
                {
                    cObject.PanQuery gardeto_q = (cObject.PanQuery)this.a_where[i_no];
                    if (gardeto_q.fieldname.ToLower() == "uparam1")
                    {
                        s_param1 = gardeto_q.fieldvalue;
                    }
                    else if (gardeto_q.fieldname.ToLower() == "uparam2")
                    {
                        s_param2 = gardeto_q.fieldvalue;
                    }
                    else if (gardeto_q.fieldname.ToLower() == "uparam3")
                    {
                        s_param3 = gardeto_q.fieldvalue;
                    }
                    else if (gardeto_q.fieldname.ToLower() == "uparam4")
                    {
                        s_param4 = gardeto_q.fieldvalue;
                    }
                    else if (gardeto_q.fieldname.ToLower() == "uparam5")
                    {
                        s_param5 = gardeto_q.fieldvalue;
                    }
                    else if (gardeto_q.fieldname.ToLower() == "uparam6")
                    {
                        s_param6 = gardeto_q.fieldvalue;
                    }
                    else if (gardeto_q.fieldname.ToLower() == "uparam7")
                    {
                        s_param7 = gardeto_q.fieldvalue;
                    }
                    else if (gardeto_q.fieldname.ToLower() == "uparam8")
                    {
                        s_param8 = gardeto_q.fieldvalue;
                    }
                    else if (gardeto_q.fieldname.ToLower() == "uparam9")
                    {
                        s_param9 = gardeto_q.fieldvalue;
                    }
                    else if (gardeto_q.fieldname.ToLower() == "uparam10")
                    {
                        s_param10 = gardeto_q.fieldvalue;
                    }
                    else if (gardeto_q.fieldname.ToLower() == "jobbspes_k")
                    {
                        //Inactivate
                    }
                    else if (gardeto_q.fieldname.ToLower() == "maxjobs")
                    {
                       // A value that is not a whole number makes Convert.ToInt32 throw, which the
                       // general catch below shows as a message.
                       i = Convert.ToInt32(gardeto_q.fieldvalue);
                    } else if (gardeto_q.fieldname.ToLower() == "aosname")
                    {
                        s_areaname = gardeto_q.fieldvalue;
                    } else if (gardeto_q.fieldname.ToLower() == "parkert")
                    {
                        s_perspark = gardeto_q.fieldvalue;
                    } else if (gardeto_q.fieldname.ToLower() == "eier")
                    {
                        s_ownedby = gardeto_q.fieldvalue;
                    }
                }


                //Postparam parameters
                string s_postparam = "";
                string s_addpostparam = "";
                if (s_param1.Length > 0)
                {
                    // GetWhereOperator gets the comparison operator from the value and receives it
                    // by ref, so the value used next is what it leaves behind. Single quotes are
                    // doubled so the value stays a single SQL string literal.
                    string s_oper = FDVLib.cFunctions.GetWhereOperator(ref s_param1);
                    s_postparam = FDVLib.cFunctions.AddAnd(s_postparam, " u.k1 " + s_oper + " '" + s_param1.Replace("'", "''") + "'");
                }

                if (s_param2.Length > 0)
                {
                    string s_oper = FDVLib.cFunctions.GetWhereOperator(ref s_param2);
                    s_postparam = FDVLib.cFunctions.AddAnd(s_postparam, " u.k2 " + s_oper + " '" + s_param2.Replace("'", "''") + "'");
                }

                if (s_param3.Length > 0)
                {
                    string s_oper = FDVLib.cFunctions.GetWhereOperator(ref s_param3);
                    s_postparam = FDVLib.cFunctions.AddAnd(s_postparam, " u.k3 " + s_oper + " '" + s_param3.Replace("'", "''") + "'");
                }

                if (s_param4.Length > 0)
                {
                    string s_oper = FDVLib.cFunctions.GetWhereOperator(ref s_param4);
                    s_postparam = FDVLib.cFunctions.AddAnd(s_postparam, " u.k4 " + s_oper + " '" + s_param4.Replace("'", "''") + "'");
                }

                if (s_param5.Length > 0)
                {
                    string s_oper = FDVLib.cFunctions.GetWhereOperator(ref s_param5);
                    s_postparam = FDVLib.cFunctions.AddAnd(s_postparam, " u.k5 " + s_oper + " '" + s_param5.Replace("'", "''") + "'");
                }

                if (s_param6.Length > 0)
                {
                    string s_oper = FDVLib.cFunctions.GetWhereOperator(ref s_param6);
                    s_postparam = FDVLib.cFunctions.AddAnd(s_postparam, " u.k6 " + s_oper + " '" + s_param6.Replace("'", "''") + "'");
                }

                if (s_param7.Length > 0)
                {
                    string s_oper = FDVLib.cFunctions.GetWhereOperator(ref s_param7);
                    s_postparam = FDVLib.cFunctions.AddAnd(s_postparam, " u.k7 " + s_oper + " '" + s_param7.Replace("'", "''") + "'");
                }

                if (s_param8.Length > 0)
                {
                    string s_oper = FDVLib.cFunctions.GetWhereOperator(ref s_param8);
                    s_postparam = FDVLib.cFunctions.AddAnd(s_postparam, " u.k8 " + s_oper + " '" + s_param8.Replace("'", "''") + "'");
                }

                if (s_param9 .Length > 0)
                {
                    string s_oper = FDVLib.cFunctions.GetWhereOperator(ref s_param9);
                    s_postparam = FDVLib.cFunctions.AddAnd(s_postparam, " u.k9 " + s_oper + " '" + s_param9.Replace("'", "''") + "'");
                }

                if (s_param10.Length > 0)
                {
                    string s_oper = FDVLib.cFunctions.GetWhereOperator(ref s_param10);
                    s_postparam = FDVLib.cFunctions.AddAnd(s_postparam, " u.k10 " + s_oper + " '" + s_param10.Replace("'", "''") + "'");
                }

                if (s_areaname.Length > 0)
                {
                    string s_oper = FDVLib.cFunctions.GetWhereOperator(ref s_areaname);
                    // The "aosname" entry filters on the job specification heading js.ovskrift,
                    // not on an area column.
                    s_addpostparam = FDVLib.cFunctions.AddAnd(s_addpostparam, " js.ovskrift " + s_oper + " '" + s_areaname.Replace("'", "''") + "'");
                }

                if (s_perspark.Length > 0)
                {
                    // A null js.parkert counts as 'N', so a filter value of N also matches
                    // specifications whose parked flag is empty.
                    s_addpostparam = FDVLib.cFunctions.AddAnd(s_addpostparam, " " + isyDBC.isyNvl("js.parkert", "'N'") + " = '" + s_perspark.Replace("'", "''") + "'");
                }

                if (s_ownedby.Length > 0)
                {
                    // Keeps job specifications whose equipment has the given owner in utstyr.eier.
                    s_addpostparam = FDVLib.cFunctions.AddAnd(s_addpostparam, " js.objid in (select objid from utstyr where eier = '" + s_ownedby.Replace("'", "''") + "')");
                }


                if (b_multithread == true)
                {
                    bgw_wrk = new BackgroundWorker();
                    bgw_wrk.WorkerSupportsCancellation = true;
                    bgw_wrk.DoWork += bgw_wrk_DoWork;
                    bgw_wrk.RunWorkerCompleted += bgw_wrk_RunWorkerCompleted;
                    object[] repparam = new object[] { s_postparam, s_addpostparam, i};
                    bgw_wrk.RunWorkerAsync(repparam);
                }
                else
                {
                    // Runs the query and opens the window on the calling thread; exceptions from
                    // it reach the catch blocks below.
                    GetDataForEstANdUsedHours(s_postparam, s_addpostparam, i);
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            finally
            {
                // The wait window is closed here after success and after any shown error.
                if (b_multithread == false)
                {
                    wait.Close();
                }
            }
        }

        /// <summary>
        /// Closes the wait window after the background work ends, whether it failed, was cancelled
        /// or finished; on failure the error text is shown first.
        /// </summary>
        void bgw_wrk_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
                if (wait != null)
                {
                    wait.Close();
                }
            }
            else
            {
                if (e.Cancelled == true)
                {
                    if (wait != null)
                    {
                        wait.Close();
                    }
                }
                else
                {
                    if (bgw_wrk.CancellationPending == true)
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
            }
        }

        /// <summary>
        /// Unpacks the argument array given to RunWorkerAsync, runs the report build and marks the
        /// work as cancelled if cancellation was requested meanwhile.
        /// </summary>
        void bgw_wrk_DoWork(object sender, DoWorkEventArgs e)
        {
            object[] o_par = (object[])e.Argument;
            string s_param = o_par[0].ToString();
            int i_addpostparam = (int)o_par[1];
            string s_maxjobs = o_par[2].ToString();

            GetDataForEstANdUsedHours(s_param, s_maxjobs, i_addpostparam);

            if (((BackgroundWorker)sender).CancellationPending)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Closes the wait window, requests cancellation of the worker, disposes it and clears the
        /// field; the Excel instance is quit only when a worker existed.
        /// </summary>
        void wait_jtcancelevent(object sender, EventArgs e)
        {
            if (wait != null)
            {
                wait.Close();
            }

            if (bgw_wrk != null)
            {
                this.bgw_wrk.CancelAsync();
                this.bgw_wrk.Dispose();
                this.bgw_wrk = null;

                if (excelapp != null)
                {
                    excelapp.Quit();
                    excelapp = null;
                }
            }
        }

        /// <summary>
        /// Opens the record behind a pivot row: the job history id wins when present and not "0",
        /// otherwise the job specification id is used. Example: jh_objectid "0" and js_objectid
        /// "55" opens job specification 55 with category "JS". A column missing from the table
        /// counts as an empty id.
        /// </summary>
        private void ShowObject(int i_listind)
        {
            string s_objojs = "";
            // Columns are looked up in the first table of ds_data, and i_listind must be a row
            // index of that table.
            if (ds_data.Tables[0].Columns.Contains("js_objectid") == true)
            {
                s_objojs = ds_data.Tables[0].Rows[i_listind]["js_objectid"].ToString();
            }

            string s_objojo = "";
            if (ds_data.Tables[0].Columns.Contains("jh_objectid") == true)
            {
                s_objojo = ds_data.Tables[0].Rows[i_listind]["jh_objectid"].ToString();
            }

            if (s_objojs != "0" || s_objojo != "0")
            {
                cNodeType x = new cNodeType();
                if (s_objojo.Length > 0 && s_objojo != "0")
                {
                    x.NodeCode = s_objojo;
                    x.ObjectCategory = "J";
                    x.NodeEvent = "Get";
                }
                else if (s_objojs.Length > 0 && s_objojs != "0")
                {
                    x.NodeCode = s_objojs;
                    x.ObjectCategory = "JS";
                    x.NodeEvent = "Get";
                }
                ArrayList node_config = new ArrayList();
                node_config.Add(x);
                // The single node is sent as a one-item list through cJTEvent with the "Get"
                // event, the same event name stored in the node.
                cJTEvent evnt = new cJTEvent(this.activeconn);
                evnt.PerformEvent("Get", node_config);
            }
        }

        void piv_grid_CellDoubleClick(object sender, PivotCellEventArgs e)
        {
            // The drill-down source lists the underlying records summed into the clicked cell;
            // only the first one is opened, and a cell with no records does nothing.
            PivotDrillDownDataSource list = e.CreateDrillDownDataSource();
            if (list.RowCount > 0)
            {
                int i_listind = list[0].ListSourceRowIndex;
                this.ShowObject(i_listind);
            }
        }

        void det_tstr_ItemClicked(object sender, EventArgs e)
        {
            // The clicked toolstrip item is identified by the text of its Tag.
            string s_tag = ((ItemClickEventArgs)e).Item.Tag.ToString();
            if (s_tag == "ExportToExcel")
            {
                SaveFileDialog _excSD = new SaveFileDialog();
                // The file filter and the export format both follow the ExcelExtension start
                // setting; with a value other than "XLS" or "XLSX", no filter is set and nothing
                // is written.
                if (FDVLib.cStartData.ExcelExtension == "XLS")
                {
                    _excSD.Filter = "excel files (*.xls)|*.xls|All files (*.*)|*.*";
                }
                else if (FDVLib.cStartData.ExcelExtension == "XLSX")
                {
                    _excSD.Filter = "excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
                }
                _excSD.FilterIndex = 1;
                _excSD.RestoreDirectory = true;
                if (_excSD.ShowDialog() == DialogResult.OK)
                {
                    string fileName = _excSD.FileName;
                    // Create a printing system.
                    PrintableComponentLink link1 = new PrintableComponentLink(new PrintingSystem());

                    // Specify the pivot grid to be exported.
                    link1.Component = piv_grid;
                    // Subscribe to the CreateReportHeaderArea event.
                    link1.CreateReportHeaderArea += printableComponentLink1_CreateReportHeaderArea;

                    // Generate a report.
                    link1.CreateDocument();

                    if (FDVLib.cStartData.ExcelExtension == "XLS")
                    {
                        link1.PrintingSystem.ExportToXls(fileName);
                    }
                    else if (FDVLib.cStartData.ExcelExtension == "XLSX")
                    {
                        link1.PrintingSystem.ExportToXlsx(fileName);
                    }
                }
                _excSD.Dispose();
                _excSD = null;
            }
            else if (s_tag == "SaveListLayout")
            {
                MessageBox.Show("Test");
            }
            else if (s_tag == "ShowChartCol")
            {
                // "ShowChartCol" shows the chart transposed and "ShowChartRow" not transposed;
                // "HideChart" removes it from the panel.
                this.ToggleChart(true, true);
            }
            else if (s_tag == "ShowChartRow")
            {
                this.ToggleChart(true, false);
            }
            else if (s_tag == "HideChart")
            {
                this.ToggleChart(false, true);
            }
            else if (s_tag == "Print")
            {
                this.piv_grid.ShowPrintPreview();
            }
            else if (s_tag == "Get")
            {
                // Same as a double-click, but for the grid's focused cell.
                PivotDrillDownDataSource list = piv_grid.Cells.GetFocusedCellInfo().CreateDrillDownDataSource();
                if (list.RowCount > 0)
                {
                    int i_listind = list[0].ListSourceRowIndex;
                    this.ShowObject(i_listind);
                }
            }
        }

        void printableComponentLink1_CreateReportHeaderArea(object sender, CreateAreaEventArgs e)
        {
        }

        /// <summary>
        /// rep_params is positional: 0 report name, 1 header, 2 output, 3 export format, 4 export
        /// path, 5 filter list, 6 sort list. Items 5 and 6 must be ArrayLists or the casts throw.
        /// The window is built from inside the constructor, and names other than the two below
        /// build nothing.
        /// </summary>
        public cJTPivotGridReports(DatabaseHandler conn, object[] rep_params)
        {
            this.activeconn = conn;
            this.s_repname = rep_params[0].ToString();
            this.s_repheader = rep_params[1].ToString();
            this.s_output = rep_params[2].ToString();
            this.s_expformat = rep_params[3].ToString();
            this.s_exppath = rep_params[4].ToString();
            this.a_where = (ArrayList)rep_params[5];
            this.a_sort = (ArrayList)rep_params[6];

            // "PRAP_ESTHO" gives estimated against used hours per job specification, "PRAP_EPCAT"
            // the weekly hours per area and personnel category.
            if (s_repname == "PRAP_ESTHO")
            {
                this.GetDataShowJobs();
            } else if (s_repname == "PRAP_EPCAT")
            {
                this.GetDataOnlyJobCat();
            }
        }

        private struct DateInfo
        {
            public int i_colno;
            public double d_total;
        }
    }
}
