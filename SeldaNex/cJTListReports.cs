/*
 * Loads the rows for a list report and shows them in a modal ribbon window. One constructor
 * receives a ready DataSet and shows it at once. The other unpacks a parameter array and runs
 * GetData, which picks a loader class by exact report name and passes it the stored WHERE and SORT
 * lists, before ShowList. GetData fills ds_data and, for some reports, col_names, and ShowList
 * hands both to the form along with the list name and header.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using System.Runtime.InteropServices;
using JTDBConn;
using WELDEBEX;
using JTWin32;
using JTLib;
using JTUserMessage;

namespace SeldaNex
{
	public class cJTListReports
	{
		#region Variables
		cDBConn activeconn;			// Databas koppling
		
		//String Variabes
		String s_repname;			// Rapportnamn
		String s_listname;			// Listans namn
		String s_repheader;			// Rapportens huvud
		String s_output;			// Utmatning s_output = S för skärm och P för Printer
		String s_expformat;			// Eksportformat rtf eller html
		String s_exppath;			// Eventuell export sökväg
		//ArrayLists
		ArrayList a_where;			// WHERE klausul
		ArrayList a_sort;			// SORT klausul
		
		//DATASET
		DataSet ds_data;

		//ColumnSetup
		Hashtable col_names = null;
		#endregion Variables

		#region DataGetting
		// Hämta Tabelldata som skall visas i listan
		public void GetData()
		{
			// Exact, case-sensitive string matches tried in order; any name not listed falls
			// through to the generic loader at the end.
			if(s_repname == "LRAP_KONTO")
			{
				cBudgetCosts bcosts = new cBudgetCosts(activeconn, false,a_where, a_sort);
				ds_data = bcosts.DSData;
			}
			else if(s_repname == "LRAP_BUDGE")
			{
				cBudgetCosts bcosts = new cBudgetCosts(activeconn, true,a_where, a_sort);
				ds_data = bcosts.DSData;
			}
			else if(s_repname == "LRAP_AUSED")
			{
				cBudgetCosts bcosts = new cBudgetCosts(activeconn, false, a_where, a_sort, "R", "PF");
				ds_data = bcosts.DSData;
			}
			else if(s_repname == "LRAP_APLAN")
			{
				cBudgetCosts bcosts = new cBudgetCosts(activeconn, false, a_where, a_sort, "R", "A");
				ds_data = bcosts.DSData;
			}
			else if(s_repname == "LRAP_BSIM")
			{
				// Built with the same arguments as the LRAP_KONTO branch, so both names load
				// identical data.
				cBudgetCosts bcosts = new cBudgetCosts(activeconn, false, a_where, a_sort);
				ds_data = bcosts.DSData;
			}
			else if(s_repname == "LRAP_FUTRE")
			{
				cFutureResources fres = new cFutureResources(activeconn, true, a_where, a_sort, false, false);
				ds_data = fres.DSData;
			}
			else if(s_repname == "LRAP_HISRE")
			{
				cFutureResources fres = new cFutureResources(activeconn, true, a_where, a_sort, false, true);
				ds_data = fres.DSData;
			}
			else if(s_repname == "LRAP_UFOR")
			{
				cFutureResources fres = new cFutureResources(activeconn, true, a_where, a_sort, false, false);
				ds_data = fres.DSData;
			}
			else if(s_repname == "LRAP_TEKN")
			{
				cTechnicalDataList t_list = new cTechnicalDataList(activeconn, a_where, a_sort);
				ds_data = t_list.DSTechn;
				// Only this branch and the next three set col_names; every other branch leaves it
				// as it was, which is null after construction.
				col_names = t_list.ColSetup;
			}
			else if(s_repname == "LRAP_DEF") //DEFORMATION
			{
				cDeformation defor = new cDeformation(activeconn, a_where, a_sort);
				ds_data = defor.DSDef;
				col_names = defor.ColSetup;
			}
			else if(s_repname == "LRAP_HIST_TILST")
			{
				cHistoricalConditionreadings hist_cond = new cHistoricalConditionreadings(activeconn, a_where, a_sort);
				ds_data = hist_cond.DSDef;
				col_names = hist_cond.ColSetup;
			}
			else if(s_repname == "LRAP_EQUIP_SPARE")
			{
				cEquipWithRelSpareDataList equip_list = new cEquipWithRelSpareDataList(activeconn, a_where, a_sort);
				ds_data = equip_list.DSEquipWithSpare;
				col_names = equip_list.ColSetup;
			}
			else if(s_repname == "LRAP_EQIUP_WOS")
			{
				cEquipWithRelWOSDataList equip_list = new cEquipWithRelWOSDataList(activeconn, a_where, a_sort);
				ds_data = equip_list.DSEquipWithWOS;
				col_names = equip_list.ColSetup;
			}
			else if(s_repname == "LRAP_TIMER")
			{
				cManHours man_hours = new cManHours(activeconn, a_where, a_sort);
				ds_data = man_hours.DSData;
			}
			else if(s_repname == "LRAP_BILAG") // BILAGD RAPPORT
			{
				cInvoiceLines inv_list = new cInvoiceLines(activeconn, a_where, a_sort);
				ds_data = inv_list.DSData;
			}
			else if(s_repname == "LRAP_PERCAUSE")
			{
				cAOandHoursPerCause hours_list = new cAOandHoursPerCause(activeconn, a_where, a_sort);
				ds_data = hours_list.DSData;
			}
			else
			{
				cGenericListReport gen_list = new cGenericListReport(activeconn, s_repname, a_where, a_sort);
				ds_data = gen_list.DSData;
				// Needs at least five characters and a "{_}" marker after them: "ABCDEOrders{_}1"
				// becomes "Orders{_}1", then "Orders". Without the marker IndexOf gives -1 and
				// Substring throws ArgumentOutOfRangeException.
				s_listname = s_repname.Substring(5);
				s_listname = s_listname.Substring(0,s_listname.IndexOf("{_}"));
			}
		}		
		#endregion DataGetting

		#region Referensklasser
		private void det_tstr_ItemClicked(object sender, System.EventArgs e)
		{
			// If e is not an ItemClickEventArgs the cast gives null and this line throws
			// NullReferenceException; the item's Tag text is shown as the message.
			String s_msg = ((e as DevExpress.XtraBars.ItemClickEventArgs).Item.Tag).ToString();
			cUserMessage.ShowMessage(s_msg);
		}
		#endregion Referensklasser
		
		#region Contructor
		// Konstruktor för Rapport
		public cJTListReports(cDBConn conn, String s_listtype, DataSet ds)
		{
			activeconn = conn;
			ds_data = ds;
			s_repname = s_listtype;
			// The list name is the type string as given, with no parsing, since GetData never runs
			// here.
			s_listname = s_listtype;
			// This constructor takes ready data, so it skips GetData; s_repheader and col_names stay
			// null here.
			ShowList();
		}
		
		// Konstruktor för fördefinierad rapport
		public cJTListReports(cDBConn conn, Object[] rep_params)
		{
			activeconn = conn;
			// rep_params needs at least seven entries in this fixed order; entries 0 to 4 must be
			// non-null, and entries 5 and 6 must be ArrayList or null, or the cast throws.
			s_repname = rep_params[0].ToString();
			s_repheader = rep_params[1].ToString();
			s_output = rep_params[2].ToString();	//Output till printer eller skärm?
			s_expformat = rep_params[3].ToString();	//Till vilken typ av export?
			s_exppath = rep_params[4].ToString();
			a_where = (ArrayList)rep_params[5];
			a_sort = (ArrayList)rep_params[6];
			// A default that the generic branch of GetData replaces with the parsed name; GetData
			// must run before ShowList so ds_data is filled.
			s_listname = s_repname;
			GetData();
			ShowList();
		}
		#endregion Contructor

		#region ShowList
		public void ShowList()
		{
			cJTRibbonFormWindow newform = new cJTRibbonFormWindow();
			newform.InitializeRibbonForm("LISTREP");
			newform.AddListReport(activeconn, ds_data, s_listname, s_repheader, col_names);
			newform.AddRibbon();
			// Blocks until the user closes the window.
			newform.ShowDialog();

			//Save the layout onclose if requested
			if(cStartData.GetJTParameterBool("SaveReportGridViewLayoutAuto"))
			{
				// Saving happens after the dialog closes and must come before Dispose releases the
				// form.
				newform.SaveGridLayout();
			}
			
			newform.Dispose();
			newform = null;

		}
		#endregion ShowList
	}
}
