/*
 * Form that shows the result table of an invoice run from a caller-supplied dataset in a grid,
 * grouped by "message" with a row count per group. The table shown is named by the uppercased type
 * list passed in. Toolbar clicks are routed to gridinvres_jttoolbarclicked. There, a button opens
 * the focused row's invoice or lease contract by raising a "Get" event with a node. For the yearly
 * list, a button instead reloads the table with only changed or only unchanged amounts. A
 * double-click tries the invoice first and falls back to the contract.
 */
#region Using directives

using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views.Widget;
using DevExpress.XtraLayout;

using WelriLix;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using CommonLibraries.CommonClasses;
using CommonLibraries.DatabaseManager;

using JobPlanGeneration;
using ElneRel;

using GarnoVan;
using SeldaNex;

#endregion
namespace QuadaNix.Dialogbilder
{
	/// <summary>
	/// Shows the results of an invoice run.
	/// </summary>
	public class InvoiceResults : XtraForm
	{
		#region Private variables

		/// <summary>
		/// The dataset is shared with the grid; the filter buttons clear and refill its table named
		/// by invtypelist.
		/// </summary>
		private System.Data.DataSet _DataModel;

		private cJTDetailGridControl gridinvres;
		/// <summary>
		/// Used both as the grid's list name and as the table name in _DataModel.
		/// </summary>
		private string invtypelist;
		private System.ComponentModel.IContainer components;

		#endregion

		#region Constructors/Destructor

		public InvoiceResults(System.Data.DataSet in_DataModel, string in_invtypelist)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Size = new System.Drawing.Size(1000,1000);

			_DataModel = in_DataModel;

			// Uppercasing lets a caller pass "invoiceresultyear" and still match the comparison
			// below. A null list throws a NullReferenceException here.
			invtypelist = in_invtypelist.ToUpper();

			cJTPanelControl jtpanel = new cJTPanelControl();
			jtpanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Controls.Add(jtpanel);

			XtraUserControl tabPageGridControl = new XtraUserControl();
			// The grid is built into tabPageGridControl, which is later placed inside the group
			// control.
			gridinvres = new cJTDetailGridControl(ref _DataModel, invtypelist, ref tabPageGridControl, null, false, true);
			gridinvres.ShowGridAutoFilterRow = true;
			gridinvres.HideToolbarItem("NewRel");
			gridinvres.HideToolbarItem("Delete");
			gridinvres.AddToolbarItem("ShowContract","Vis leiekontrakt","PropSmall");
			gridinvres.AddToolbarItem("ShowInvoice","Vis faktura","PropSmall");
			// Only the yearly list gets the filter buttons, because their queries read the
			// invoiceresultyear table.
			if (invtypelist == "INVOICERESULTYEAR")
			{
				gridinvres.AddToolbarItem("ShowChanged","Vis bare endrede","ZoomOut");
				gridinvres.AddToolbarItem("ShowNotChanged","Vis bare ikke endrede","ZoomOut");
			}

			// The grid's own toolbar handling is switched off, and clicks are handled in
			// gridinvres_jttoolbarclicked, subscribed below.
			gridinvres.HandleToolbarEvent = false;
			// The grid's default double-click action is removed so that only
			// gridinvres_DoubleClick runs.
			gridinvres.RemoveDoubleClickEvent();
			gridinvres.DoubleClick += new System.EventHandler(gridinvres_DoubleClick);
			gridinvres.jttoolbarclicked += new EventHandler(gridinvres_jttoolbarclicked);
			tabPageGridControl.Dock = System.Windows.Forms.DockStyle.Fill;

			DevExpress.XtraEditors.GroupControl groupinvres = new GroupControl();

			groupinvres.Size = new System.Drawing.Size(600, 480);
			groupinvres.Location = new System.Drawing.Point(10, 100);
			groupinvres.Controls.Add(tabPageGridControl);
			groupinvres.Dock = System.Windows.Forms.DockStyle.Fill;
			jtpanel.Controls.Add(groupinvres);

			// Grouping by message with a Count summary shows how many result rows share each
			// message.
			gridinvres.GroupByColumn("message", DevExpress.XtraGrid.ColumnGroupInterval.Default, DevExpress.Data.ColumnSortOrder.Ascending);
			DevExpress.XtraGrid.GridGroupSummaryItem sii = new DevExpress.XtraGrid.GridGroupSummaryItem();
			sii.FieldName = "message";
			sii.SummaryType = DevExpress.Data.SummaryItemType.Count;
			((GridView) gridinvres.MainView).GroupSummary.Add(sii);
		}

		private static string SqlNumber(string value)
		{
			long number;
			return long.TryParse(value, out number) ? number.ToString() : "null";
		}

		/// <summary>
		/// Opens the invoice when the row has an existing invoice; otherwise it opens the lease
		/// contract.
		/// </summary>
		private void gridinvres_DoubleClick(object sender, EventArgs e)
		{
			if (!ShowInvoice())
			{
				ShowContract();	
			}
		}

		private bool ShowInvoice()
		{
			DataRow row = ((GridView) gridinvres.MainView).GetFocusedDataRow();
			if (row == null)
			{
				return false;
			}
			// A missing leaout_id column or a value of "0" means the row has no invoice.
			if (row.Table.Columns.Contains("leaout_id") && row["leaout_id"].ToString() != "0")
			{
				cNodeType nt = new cNodeType();

				nt.ObjectCategory = "LEAOUT";
				nt.NodeCode = row["leaout_id"].ToString();

				// The id is checked against the leaout table by comparing the returned number, as
				// text, with the node code. A code such as "007" comes back as "7", does not
				// match, and so counts as no invoice.
				if (HelpClasses.GetDBInt("select leaout_id from leaout where leaout_id = " + SqlNumber(nt.NodeCode)).ToString() == nt.NodeCode)
				{
					cJTEvent ev = new cJTEvent();
					ArrayList eventargs = new ArrayList();
					eventargs.Add(nt);
					ev.PerformEvent("Get",eventargs);
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		private bool ShowContract()
		{
			DataRow row = ((GridView) gridinvres.MainView).GetFocusedDataRow();
			if (row == null)
			{
				return false;
			}

			cNodeType nt = new cNodeType();

			nt.ObjectCategory = "LEALEASE";
			// Reads lealease_id without checking that the column exists; if the table lacks it,
			// the DataTable indexer throws an ArgumentException.
			nt.NodeCode = row["lealease_id"].ToString();

			cJTEvent ev = new cJTEvent();
			ArrayList eventargs = new ArrayList();
			eventargs.Add(nt);
			ev.PerformEvent("Get",eventargs);
			return true;
		}

		private void gridinvres_jttoolbarclicked(object sender, System.EventArgs e)
		{
			FDVSQL.cJTEventArgs jte = (FDVSQL.cJTEventArgs) e;

			// Each branch returns after acting, so one click triggers at most one action.
			if (jte.EventType.StartsWith("ShowContract"))
			{
				ShowContract();
				return;
			}
			
			if (jte.EventType.StartsWith("ShowInvoice"))
			{
				ShowInvoice();
				return;
			}

			if (jte.EventType.StartsWith("ShowChanged"))
			{
				// These buttons exist only when invtypelist is "INVOICERESULTYEAR", so this is
				// that table. It is cleared first so the refill does not append to the old rows.
				System.Data.DataTable table = _DataModel.Tables[invtypelist];
				table.Clear();

				string sql2 = "select * from invoiceresultyear where prev_year_amount <> current_year_amount";
				HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref table, sql2);
				return;
			}

			if (jte.EventType.StartsWith("ShowNotChanged"))
			{
				System.Data.DataTable table = _DataModel.Tables[invtypelist];
				table.Clear();

				// Rows where either amount is null match neither filter, because comparisons with
				// null are never true.
				string sql2 = "select * from invoiceresultyear where prev_year_amount = current_year_amount";
				HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref table, sql2);
				return;
			}

		}
	
		public void Dispose()
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on explicit disposal, not from the finalizer
			// path.
			if(disposing)
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Text = "InvoiceResults";
		}
		#endregion
	}
}
