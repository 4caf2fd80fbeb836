/*
 * Loads a list report's data set and shows it in a grid window. The parameter constructor unpacks
 * a seven-element array, calls GetData to choose a data source by report name, and then calls
 * ShowList. The other constructor takes a ready data set and shows it directly. GetData tests
 * exact names first and then prefixes, and falls back to a generic list report; some sources also
 * supply column setups. ShowList wraps the data in a ribbon window, shows it modally, can save the
 * grid layout, and disposes the window.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using FDVSQL;
using FDVLib;
using FDVUserMessage;

namespace QuadaNix
{
	public class cJTListReports
	{
		private CommonLibraries.DatabaseManager.DatabaseHandler activeconn;

		/// <summary>
		/// Report key that selects the data source in GetData; it is also passed on to
		/// AddListReport.
		/// </summary>
		private string s_repname;
		/// <summary>
		/// Starts as the full report name in the parameter constructor; the generic and
		/// building-drawing branches drop its first five characters.
		/// </summary>
		private string s_listname;
		private string s_repheader;
		private string s_output;

		private string s_expformat;
		private string s_exppath;

		/// <summary>
		/// List of cObject.PanQuery filters that is handed to every data source.
		/// </summary>
		private ArrayList a_where;
		private ArrayList a_sort;
		private DataSet ds_data;

        /// <summary>
        /// Column setup for the grid; it stays null for sources that do not provide one.
        /// </summary>
        Hashtable col_names;
        /// <summary>
        /// Set only by the cleaning-list branch, for the grid's detail view.
        /// </summary>
        Hashtable col_names_detailview;

		/// <summary>
		/// The exact-name tests come before the StartsWith tests, and the final else takes any
		/// other name, so the order of the branches decides which source runs.
		/// </summary>
		public void GetData()
		{
			if(s_repname == "LRAP_KONTO")
			{
				// LRAP_KONTO and LRAP_BSIM make identical calls; LRAP_BUDGE differs only in
				// passing true.
				cBudgetCosts budgetcosts = new cBudgetCosts(activeconn, false, a_where, a_sort);
				this.ds_data = budgetcosts.DSData;

			}
			else if(s_repname == "LRAP_BUDGE")
			{
				cBudgetCosts budgetcosts = new cBudgetCosts(activeconn, true, a_where, a_sort);
				this.ds_data = budgetcosts.DSData;
			}
			else if(s_repname == "LRAP_AUSED")
			{
				// These two calls add two code arguments and differ only in the second one.
				cBudgetCosts budgetcosts = new cBudgetCosts(activeconn, false, a_where, a_sort, "R", "PF");
				this.ds_data = budgetcosts.DSData;
			}
			else if(s_repname == "LRAP_APLAN")
			{
				cBudgetCosts budgetcosts = new cBudgetCosts(activeconn, false, a_where, a_sort, "R", "A");
				this.ds_data = budgetcosts.DSData;
			}
			else if(s_repname == "LRAP_BSIM")
			{
				cBudgetCosts budgetcosts = new cBudgetCosts(activeconn, false, a_where, a_sort);
				this.ds_data = budgetcosts.DSData;
			}
			else if(s_repname == "LRAP_FUTRE")
			{
				// LRAP_FUTRE and LRAP_UFOR make identical calls; LRAP_HISRE differs only in the
				// last flag.
				cFutureResources futurebudgetcostsandresources = new cFutureResources(activeconn, true, a_where, a_sort, false, false);
				this.ds_data = futurebudgetcostsandresources.DSData;
			}
			else if(s_repname == "LRAP_HISRE")
			{
				cFutureResources futurebudgetcostsandresources = new cFutureResources(activeconn, true, a_where, a_sort, false, true);
				this.ds_data = futurebudgetcostsandresources.DSData;
			}
			else if(s_repname == "LRAP_UFOR")
			{
				cFutureResources futurebudgetcostsandresources = new cFutureResources(activeconn, true, a_where, a_sort, false, false);
				this.ds_data = futurebudgetcostsandresources.DSData;
			}
            else if (s_repname == "LRAP_TEKN")
            {
                // This source, and the two after it, also return a column setup for the grid.
                cTechnicalDataList technicaldatalist = new cTechnicalDataList(activeconn, a_where, a_sort);
                this.ds_data = technicaldatalist.DSTechn;
                this.col_names = technicaldatalist.ColSetup;
            }
            else if (s_repname == "LRAP_DEF")
            {
                cDeformation deformation = new cDeformation(activeconn, a_where, a_sort);
                this.ds_data = deformation.DSDef;
                this.col_names = deformation.ColSetup;
            }
            else if (s_repname == "LRAP_HIST_TILST")
            {
                cHistoricalConditionreadings histconditionreadings = new cHistoricalConditionreadings(activeconn, a_where, a_sort);
                this.ds_data = histconditionreadings.DSDef;
                this.col_names = histconditionreadings.ColSetup;
            }
            else if (s_repname == "LRAP_TIMER")
            {
                cManHours manhours = new cManHours(activeconn, a_where, a_sort);
                this.ds_data = manhours.DSData;
            }
            else if (s_repname == "LRAP_BILAG")
            {
                cInvoiceLines invoicelines = new cInvoiceLines(activeconn, a_where, a_sort);
                this.ds_data = invoicelines.DSData;
            }
            else if (s_repname == "LRAP_PERCAUSE")
            {
                cAOandHoursPerCause aohourspercause = new cAOandHoursPerCause(activeconn, a_where, a_sort);
                this.ds_data = aohourspercause.DSData;
            }
            else if (s_repname == "LRAP_RENHOPPG")
            {
                FDVSQL.Renhold.Renholdsliste renholdsliste = new FDVSQL.Renhold.Renholdsliste(a_where, a_sort);
                this.ds_data = renholdsliste.DSData;
                this.col_names = renholdsliste.ColSetup;
                this.col_names_detailview = renholdsliste.ColSetupDetail;
            }
            else if (s_repname.StartsWith("LRAP_BILAGSLINJER"))
            {
                FDVSQL.Rapportering.LeaseInvoiceLines invoicelines = new FDVSQL.Rapportering.LeaseInvoiceLines(a_where, a_sort);
                this.ds_data = invoicelines.DSData;
            }
            else if (s_repname.StartsWith("LRAP_NOTINVOICED"))
            {
                // Turns the PanQuery filters into a dictionary keyed by the lowercased field name.
                // Two filters on the same field, in any letter case, make Add throw
                // ArgumentException, and an element that is not a PanQuery fails the cast.
                System.Collections.Generic.Dictionary<string, string> where = new System.Collections.Generic.Dictionary<string, string>();
                if (a_where != null && a_where.Count > 0)
                {
                    for (int i = 0; i < a_where.Count; i++)
                    {
                        cObject.PanQuery q = (cObject.PanQuery)a_where[i];
                        where.Add(q.fieldname.ToLower(), q.fieldvalue);
                    }
                }
                ZenriVel.Reports.LeaseNotInvoiced invoicelines = new ZenriVel.Reports.LeaseNotInvoiced(where);
                this.ds_data = invoicelines.DSData;
                this.col_names = invoicelines.ColSetup;
            }
            else if (s_repname.StartsWith("LRAP_ACCOUNTSUMMARY"))
            {
                // Same filter conversion as above, with the same duplicate-key rule.
                System.Collections.Generic.Dictionary<string, string> where = new System.Collections.Generic.Dictionary<string, string>();
                if (a_where != null && a_where.Count > 0)
                {
                    for (int i = 0; i < a_where.Count; i++)
                    {
                        cObject.PanQuery q = (cObject.PanQuery)a_where[i];
                        where.Add(q.fieldname.ToLower(), q.fieldvalue);
                    }
                }
                ZenriVel.Reports.AccountsSummaryReport summary = new ZenriVel.Reports.AccountsSummaryReport(where);
                this.ds_data = summary.DSData;
            }
            else if (s_repname.StartsWith("LRAP_ECOCOSTSUMMARY"))
            {
                // Same filter conversion as above.
                System.Collections.Generic.Dictionary<string, string> where = new System.Collections.Generic.Dictionary<string, string>();
                if (a_where != null && a_where.Count > 0)
                {
                    for (int i = 0; i < a_where.Count; i++)
                    {
                        cObject.PanQuery q = (cObject.PanQuery)a_where[i];
                        where.Add(q.fieldname.ToLower(), q.fieldvalue);
                    }
                }
                ZenriVel.Reports.CostCenterSummaryReport summary = new ZenriVel.Reports.CostCenterSummaryReport(where);
                this.ds_data = summary.DSData;
            }
            else if (s_repname.StartsWith("LRAP_PROSJSUMMARY"))
            {
                // Same filter conversion as above.
                System.Collections.Generic.Dictionary<string, string> where = new System.Collections.Generic.Dictionary<string, string>();
                if (a_where != null && a_where.Count > 0)
                {
                    for (int i = 0; i < a_where.Count; i++)
                    {
                        cObject.PanQuery q = (cObject.PanQuery)a_where[i];
                        where.Add(q.fieldname.ToLower(), q.fieldvalue);
                    }
                }
                ZenriVel.Reports.ProjectsSummaryReport report = new ZenriVel.Reports.ProjectsSummaryReport(where);
                this.ds_data = report.DSData;
            }
            else if (s_repname.StartsWith("LRAP_BUILDING_DRAWING_REPORT"))
            {
                // Same filter conversion as above; this branch also shortens the list name.
                System.Collections.Generic.Dictionary<string, string> where = new System.Collections.Generic.Dictionary<string, string>();
                if (a_where != null && a_where.Count > 0)
                {
                    for (int i = 0; i < a_where.Count; i++)
                    {
                        cObject.PanQuery q = (cObject.PanQuery)a_where[i];
                        where.Add(q.fieldname.ToLower(), q.fieldvalue);
                    }
                }
                FDVSQL.Rapportering.BuildingDrawingModel dataSource = new FDVSQL.Rapportering.BuildingDrawingModel(where);
                this.ds_data = dataSource.Model;
                // Drops the first five characters of the report name, for example
                // "LRAP_BUILDING_DRAWING_REPORT" becomes "BUILDING_DRAWING_REPORT".
                s_listname = s_repname.Substring(5);
            }
            else
            {
                // Fallback for every name not matched above; the data source receives the report
                // name itself.
                FDVSQL.cGenericListReport listreport = new FDVSQL.cGenericListReport(activeconn, s_repname, a_where, a_sort);
                this.ds_data = listreport.DSData;
                s_listname = s_repname.Substring(5);
                // Cuts the name at the "{_}" marker, for example "LRAP_ROOMS{_}2" becomes
                // "ROOMS{_}2" and then "ROOMS".
                if (s_listname.Contains("{_}"))
                {
                    s_listname = s_listname.Substring(0, s_listname.IndexOf("{_}"));
                }
            }
		}

		public void ShowList()
		{
			// A new window is built for each call and disposed at the end.
			QuadaNix.cJTRibbonFormWindow showlist = new QuadaNix.cJTRibbonFormWindow();
            showlist.InitializeRibbonForm("LISTREP");

            // The column setups are passed as they are, which is null when the chosen source set
            // none.
            showlist.AddListReport(this.activeconn, ds_data, s_listname, s_repheader, col_names, col_names_detailview, s_repname);
			showlist.AddRibbon();
			showlist.ShowDialog();

			// The layout is saved after the dialog closes, and only when this parameter is on.
			if(cStartData.GetJTParameterBool("SaveReportGridViewLayoutAuto"))
				showlist.SaveGridLayout();

			showlist.Dispose();
			showlist = null;
		}

     
		private void det_tstr_ItemClicked(object sender, System.EventArgs e)
		{
			cUserMessage.ShowMessage(((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag.ToString());
		}

		/// <summary>
		/// Shows the given data set at once without calling GetData, so s_listname and the column
		/// setups stay null.
		/// </summary>
		public cJTListReports(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_listtype, DataSet ds)
		{
			activeconn = conn;
			this.ds_data = ds;
			this.s_repname = s_listtype;
			ShowList();
		}

		/// <summary>
		/// rep_params holds name, header, output, format, path, where list and sort list at
		/// positions 0 to 6. Fewer than seven elements throws, and a null element in positions 0 to
		/// 4 throws on ToString.
		/// </summary>
		public cJTListReports(CommonLibraries.DatabaseManager.DatabaseHandler conn, object[] rep_params)
		{
			activeconn = conn;
			this.s_repname = rep_params[0].ToString();
			this.s_repheader = rep_params[1].ToString();
			this.s_output = rep_params[2].ToString();
			this.s_expformat = rep_params[3].ToString();
			this.s_exppath = rep_params[4].ToString();
			this.a_where = (ArrayList)rep_params[5];
			this.a_sort = (ArrayList)rep_params[6];
			// Default list name, which GetData may shorten.
			s_listname = s_repname;
			// GetData must run before ShowList, because ShowList reads the data set and column
			// setups that GetData fills.
			GetData();
			ShowList();
		}
	}
}
