/*
 * Shows the rows of one dataset table in a DevExpress grid and edits them in place, as a plain,
 * banded, card or layout view picked from the grid type's suffix or from an explicit view type.
 * The main constructor stores its arguments in fields, builds the view from the DETAIL column
 * setup, binds it to a table or to a relation under a master BindingSource, and adds an optional
 * field panel and toolbar to the parent. Toolbar clicks, popup items and grid events route into
 * shared routines such as CreateNewRow, DeleteRow and PostDataChanges, which raise the public jt
 * events for the host. Per-cell editors are cached across view rebuilds.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

using System.Linq;

using DevExpress.XtraScheduler;
using DevExpress.XtraGrid.Localization;
using DevExpress.Utils;
using DevExpress.XtraGrid;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.WinExplorer;
using DevExpress.XtraBars;

using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using DevExpress.XtraGrid.Views.Layout.Events;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.ViewInfo;
using DevExpress.Utils.Drawing;

using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors;
using DevExpress.Skins;

using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Menu;

using FDVLib;
using FDVSQL;
using FDVUserMessage;
using ElneRel;

using CommonLibraries.DatabaseManager;
using System.IO;
using System.Security.AccessControl;

using DevExpress.XtraCharts;
using GalbeLor;
using QuadaNix.ISYControls;
using SeldaNex;



namespace QuadaNix
{
	public partial class cJTDetailGridControl : cJTGridControl, IJTHasPopUp, IDisposable
	{

		/// <summary>
		/// The live view. InitializeGridControl replaces it on every build and also assigns it to
		/// base.MainView, so the two always point to the same object afterwards. The banded,
		/// carded, layouted and grided flags say which concrete class it holds, and the code casts
		/// it on the basis of those flags.
		/// </summary>
		private DevExpress.XtraGrid.Views.Base.ColumnView dgr_det;

		/// <summary>
		/// The business object whose dataset this grid edits. Its ActiveObjectRow supplies the
		/// objid for aggregate popups, and several toolbar cases cast it to a concrete class chosen
		/// by its ObjectCategory.
		/// </summary>
		private FDVSQL.cObject dataval_object;
		/// <summary>
		/// The dataset received by ref in the constructor. The grid binds to its ColTableName
		/// table, and new rows, locks, relation rows and copied prompts are all written into it.
		/// </summary>
		private DataSet ds_colvaluesobj;
		/// <summary>
		/// The connection used for every query and event in this control. ReleaseGridControl sets
		/// it to null.
		/// </summary>
		private CommonLibraries.DatabaseManager.DatabaseHandler activeconn;

		/// <summary>
		/// Null when no toolbar was built. That happens for GEN_JOBPL and REVISIONS_LOV, and for
		/// editable grids created with the toolbar turned off. A read-only grid gets a READONLY
		/// toolbar whatever b_showtoolbar says.
		/// </summary>
		private cJTDevExToolStrip det_toolstrip;
		/// <summary>
		/// Built by the constructor only when the column setup returns a detail panel name in
		/// s_detname. Otherwise it stays null, and the panel loops are skipped.
		/// </summary>
		private cDetPanel pan_detfieldpanel;

		/// <summary>
		/// When false, the click handler runs none of its own cases and only forwards the full tag
		/// through jttoolbarclicked.
		/// </summary>
		private bool handletoolbarevent = true;

		/// <summary>
		/// A category code that SetDataBinding derives from the master grid type. CopyPrompts
		/// refuses to run while it is empty.
		/// </summary>
		private string s_masterCategory = "";
		/// <summary>
		/// Set to true once GetColumnSetup returns at least one column. SetDataBinding binds to a
		/// lone table of the dataset only while this is still false.
		/// </summary>
		private bool b_listconfigfound = false;
		/// <summary>
		/// The name of one relation to show as a detail level. When it is null, no detail levels
		/// are built except for the two budget grid types.
		/// </summary>
		private string detailgridname = null;
		/// <summary>
		/// Filled by ref from GetColumnSetup. A non-empty value names the field panel the
		/// constructor builds.
		/// </summary>
		private string s_detname = "";
		/// <summary>
		/// Filled by ref together with s_detname. "HOR" docks the field panel at the bottom, and
		/// any other value docks it on the right.
		/// </summary>
		private string s_orientation = "";

		/// <summary>
		/// The binding shared by the grid and the field panel. Under a master it points at
		/// bs_mastergrid_binding with s_gridtype as DataMember, so it follows the master's current
		/// row.
		/// </summary>
		private System.Windows.Forms.BindingSource grid_binding;
		/// <summary>
		/// The master grid's binding, or null for a stand-alone grid. ReleaseGridControl disposes
		/// it even though the caller passed it in.
		/// </summary>
		private System.Windows.Forms.BindingSource bs_mastergrid_binding;

		private bool b_showtoolbar = true;
		private string s_mastergrid_gridcat = "";
		/// <summary>
		/// The state of the revision toggle. It starts true, which means no filter is set and the
		/// grid shows every revision.
		/// </summary>
		private bool b_showingall = true;

		/// <summary>
		/// Holds the AddedDocuments dialog only while InsertDroppedFiles runs. The finally block
		/// there always disposes it and sets it back to null.
		/// </summary>
		private AddedDocuments add = null;

		/// <summary>
		/// Raised with event types FocusedRowChanged, PostDataChanges and RowDeleted. The two
		/// parameters carry data-source row indexes as strings, and "-1" stands for no row.
		/// PostDataChanges puts the index second, while RowDeleted and NewRowAdded put it first.
		/// </summary>
		public event System.EventHandler jtgridrowchanged;
		/// <summary>
		/// Raised by DeleteRow with a PreDelete argument holding the first selected row node, after
		/// every check has passed and before any row is removed.
		/// </summary>
		public event System.EventHandler jtgridpredelete;

		/// <summary>
		/// Raised last by the validating handler, after the local checks, with the same sender and
		/// event args. A listener can therefore still set Valid or ErrorText.
		/// </summary>
		public event System.EventHandler jtgridcellvalidating;

		/// <summary>
		/// Raised after a toolbar click with the full item tag. It is not raised when a case set
		/// b_dispose, or when a case threw.
		/// </summary>
		public event System.EventHandler jttoolbarclicked;
		/// <summary>
		/// Raised in place of creating a row for the article receipt and usage grid types. It is
		/// also raised to relay the finish of a new checklist event.
		/// </summary>
		public event System.EventHandler jtcreaterowevent;
		/// <summary>
		/// Raised at the end of ev_jteventfinished for every result of a creation event.
		/// </summary>
		public event System.EventHandler jtaftertoolbarevent;

		/// <summary>
		/// Raised after popup actions that change rows: InsertRow, DeleteRow, the local deletes,
		/// and every result that comes back from the shared event.
		/// </summary>
		public event System.EventHandler jtafterpopupevent;

		public cJTDevExToolStrip DetToolStrip
		{
			get { return det_toolstrip; }
		}

		public bool HandleToolbarEvent
		{
			get { return handletoolbarevent; }
			set { handletoolbarevent = value; }
		}

		public FDVSQL.cObject DBValObject
		{
			get
			{
				return dataval_object;
			}
			// Setting a new object repoints the aggregate popup editors to its objid, if the
			// object has an active row.
			set
			{
				dataval_object = value;

				// b_dynamiccomboexists becomes true only after GetSpesialRepItem has built a
				// dynamic lookup. Before the first paint of such a cell, this setter only stores
				// the object.
				if (b_dynamiccomboexists)
				{
					if (value != null)
					{
						DataRow dr = dataval_object.ActiveObjectRow;

						if (dr != null)
						{
							for (int i = 0; i < al_dynamiccombos.Count; i++)
							{
								// Only editors whose cControl tag has LOV type AGGREGAT are cast
								// to the popup type and given the new objid. Other dynamic lookups
								// keep what they had.
								if (((cControl)((RepositoryItem)al_dynamiccombos[i]).Tag).ControlLOVType == "AGGREGAT")
								{
									((cJTRepositoryItemPopupContainerEdit)(al_dynamiccombos[i])).SetObjId(cFunctions.ObjectIdToString(dr["objid"]));
								}
							}
						}
					}
				}

			}
		}

		/// <summary>
		/// Assigning a new binding here does not rebind the grid. base.DataSource keeps the old
		/// binding until SetDataBinding or ShowHideRevisions assigns it again.
		/// </summary>
		public BindingSource GridBindingSource
		{
			get { return grid_binding; }
			set { grid_binding = value; }
		}


		public cDetPanel GridControlDetPanel
		{
			get { return pan_detfieldpanel; }
		}

		/// <summary>
		/// This and the toolbar wrappers below call det_toolstrip directly, with no null check, so
		/// they need a grid that was built with a toolbar.
		/// </summary>
		public void AddToolbarItem(string stag, string stext, string sicon)
		{
			det_toolstrip.AddToolbarItem(stag, stext, sicon);
		}

		public void ChangeToolbarItem(string soldtag, string stag, string stext, string sicon, bool vis)
		{
			det_toolstrip.ChangeToolbarItem(soldtag, stag, stext, sicon, vis);
		}


		public void ShowToolbarItem(string stag)
		{
			det_toolstrip.ShowToolbarItem(stag);

		}

		public void HideToolbarItem(string stag)
		{
			det_toolstrip.HideToolbarItem(stag);

		}

		public void HideToolBarItems()
		{
			det_toolstrip.HideItems();
		}


		public void EnableToolbarItem(string tag, bool shouldEnable)
		{
			det_toolstrip.EnableToolbarItem(tag, shouldEnable);
		}

		/// <summary>
		/// Doubles single quotes, so the text can sit inside a '...' SQL literal. Null stays null.
		/// </summary>
		private static string EscapeSqlText(string s_value)
		{
			return s_value == null ? null : s_value.Replace("'", "''");
		}

		/// <summary>
		/// Accepts only plain decimals, for example " -12.5 " gives "-12.5". Thousands separators
		/// and exponents throw a FormatException. The result is always in invariant format, so it
		/// can be put into SQL text without quotes.
		/// </summary>
		private static string SqlNumber(string s_value)
		{
			decimal d_value;

			if (!decimal.TryParse(s_value, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out d_value))
			{
				throw new FormatException(s_value);
			}

			// The parsed decimal keeps the scale of its input, so "5.50" stays "5.50" and "7"
			// stays "7".
			return d_value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Handles a toolbar click by its item Tag. Tags starting with "New" become the "New" case,
		/// and the full tag is passed on as the table to create. Cases that set b_dispose do not
		/// raise jttoolbarclicked afterwards. All other cases, and tags this switch does not
		/// handle, do raise it.
		/// </summary>
		private void det_toolstrip_ItemClicked(object sender, EventArgs e)
		{
			bool b_dispose = false;

			// The Tag of the clicked bar item drives everything below. s_event always keeps the
			// full tag.
			string s_event = ((BarItem)((ItemClickEventArgs)e).Item).Tag.ToString();

			// The switch reads callEvent, while events and jttoolbarclicked get s_event. For
			// example, a tag "NewDoc" gives callEvent "New" and s_newtablename "NewDoc".
			string callEvent = s_event;
			string s_newtablename = "";

			// Checking Length > 2 first keeps Substring(0, 3) from throwing on short tags.
			if (s_event.Length > 2 && s_event.Substring(0, 3) == "New")
			{
				s_newtablename = s_event;
				callEvent = "New";
			}

			try
			{
				//Jump out if not handled by this control .
				if (handletoolbarevent)
				{
					// ISYETOOL tags go to cISYETools. That branch never reaches the switch and
					// still raises jttoolbarclicked.
					if (s_event.StartsWith("ISYETOOL"))
					{
						// The cISYETools object is built from the first selected row's node, the
						// tag and the item's Tag object, and is not used afterwards here.
						cNodeType nt = FirstSelectedRowNode;

						cISYETools etool = new cISYETools(activeconn, nt, s_event, s_newtablename, ((ItemClickEventArgs)e).Item.Tag);

					}
					else
					{
						switch (callEvent)
						{

							// The caption flips only when ShowDataInList rebuilt the view. Any
							// caption that is not the show-in-list text becomes the show-in-list
							// text.
							case "ShowDataInList": if (ShowDataInList())
								{
									if (((DevExpress.XtraBars.ItemClickEventArgs)(e)).Item.Caption == cJTApplicationText.GetUserMessage("TBMShowInList"))
									{
										((DevExpress.XtraBars.ItemClickEventArgs)(e)).Item.Caption = cJTApplicationText.GetUserMessage("TBMShowInLayout");
									}
									else
									{
										((DevExpress.XtraBars.ItemClickEventArgs)(e)).Item.Caption = cJTApplicationText.GetUserMessage("TBMShowInList");
									}
								}
								break;

							// Passes the first selected row's node to the shared event class with
							// the Get action. b_dispose keeps jttoolbarclicked from being raised
							// for this tag.
							case "Get": cNodeType thecurrentNode = FirstSelectedRowNode;
								System.Collections.ArrayList thenewlist = new System.Collections.ArrayList();
								thenewlist.Add(thecurrentNode);

								cJTEvent gevent = new cJTEvent(activeconn);

								gevent.PerformEvent("Get", thenewlist);

								b_dispose = true;

								break;

							// The node code is the second value of the selected row's ItemArray,
							// taken by position rather than by column name, so it depends on the
							// column order of the bound table. This case does not set b_dispose,
							// so jttoolbarclicked is raised as well.
							case "GetRelEie":
								cNodeType theeiend1 = new cNodeType();
								theeiend1.ObjectCategory = "EIENDOM";
								theeiend1.NodeCode = FirstSelectedRowNode.NodeRow.ItemArray[1].ToString();

								System.Collections.ArrayList thenewlist1 = new System.Collections.ArrayList();
								thenewlist1.Add(theeiend1);

								cJTEvent jevent1 = new cJTEvent(activeconn);

								jevent1.PerformEvent("Get", thenewlist1);

								break;

							// Same pattern as GetRelEie, opening the row's second value as a
							// category U object.
							case "GetRelUtsRel":
								cNodeType theutsobj12 = new cNodeType();
								theutsobj12.ObjectCategory = "U";
								theutsobj12.NodeCode = FirstSelectedRowNode.NodeRow.ItemArray[1].ToString();

								System.Collections.ArrayList thenewlist12 = new System.Collections.ArrayList();
								thenewlist12.Add(theutsobj12);

								cJTEvent jevent12 = new cJTEvent(activeconn);

								jevent12.PerformEvent("Get", thenewlist12);

								break;

							// Same pattern again, with category PRO despite the case name.
							case "GetRelEiendom":
								cNodeType theeiend = new cNodeType();
								theeiend.ObjectCategory = "PRO";
								theeiend.NodeCode = FirstSelectedRowNode.NodeRow.ItemArray[1].ToString();

								System.Collections.ArrayList thenewlist11 = new System.Collections.ArrayList();
								thenewlist11.Add(theeiend);

								cJTEvent jevent11 = new cJTEvent(activeconn);

								jevent11.PerformEvent("Get", thenewlist11);

								break;

							// Unlike the positional cases, this one reads the objid column and
							// opens a category R node at NodeLevel 3.
							case "GetBruksrett": cNodeType theBruksrett = new cNodeType();

								theBruksrett.ObjectCategory = "R";
								theBruksrett.NodeLevel = 3;
								theBruksrett.NodeCode = FirstSelectedRowNode.NodeRow["objid"].ToString();

								System.Collections.ArrayList thenewlist3 = new System.Collections.ArrayList();

								thenewlist3.Add(theBruksrett);

								cJTEvent jadvevent3 = new cJTEvent(activeconn);

								jadvevent3.PerformEvent("Get", thenewlist3);
								break;

							// Creates a new category R object of type BRUKSRETT whose parent is
							// this grid's master object. It uses a New event, not Get, so
							// DBValObject must be set.
							case "AddBruksrett":
								cNodeType theBruksrett12 = new cNodeType();

								theBruksrett12.ParentNodeCode = this.DBValObject.ObjectID;
								theBruksrett12.ParentCategory = this.DBValObject.ObjectCategory;
								theBruksrett12.ObjectCategory = "R";
								theBruksrett12.ObjectCatType = "BRUKSRETT";

								System.Collections.ArrayList thenewlist32 = new System.Collections.ArrayList();

								thenewlist32.Add(theBruksrett12);

								cJTEvent jadvevent32 = new cJTEvent(activeconn);

								jadvevent32.PerformEvent("New", thenewlist32);
								break;

							// Hands the first selected row to the shared event class as
							// New_CleanTaskPerf. jttoolbarclicked still fires afterwards.
							case "AddCleanTaskPerf":
								cNodeType thecurrentNode1 = FirstSelectedRowNode;
								System.Collections.ArrayList thenewlist2 = new System.Collections.ArrayList();
								thenewlist2.Add(thecurrentNode1);

								cJTEvent levent = new cJTEvent(activeconn);

								levent.PerformEvent("New_CleanTaskPerf", thenewlist2);

								break;

							// The full tag goes to CreateNewRow. For grid types without a
							// dedicated branch there, that tag is performed as the creation event.
							case "New": CreateNewRow(s_event);
								b_dispose = true;
								break;

							// Both tags share one path. For EIENDOM and R masters, the selected
							// row's first two ItemArray values are read as the two ids of a
							// relation. After DeleteRow, the matching relation row is also
							// removed, from the bruksrett relation table for the BRUKSRETT variant
							// or from the object relation table otherwise.
							case "DeleteConfig":
							case "Delete":

								if (DBValObject != null)
								{
									if (DBValObject.ObjectCategory == "EIENDOM" || DBValObject.ObjectCategory == "R")
									{
										// The two ids must be read before DeleteRow. After the
										// delete, the focus moves and FirstSelectedRowNode would
										// return a different row.
										string s_prpobjid = FirstSelectedRowNode.NodeRow.ItemArray[0].ToString();

										string s_devobjid = FirstSelectedRowNode.NodeRow.ItemArray[1].ToString();


										DeleteRow();

										if (DBValObject.ObjectVariant == "BRUKSRETT")
										{
											new cRelTables(activeconn).DeleteOneRow_t282bruksrett_rel(s_prpobjid, s_devobjid);
										}
										else
										{
											((WELDEBEX.cEquipment)DBValObject).DeleteOneRow_Objrelasjoner(s_prpobjid, s_devobjid);
										}
									}
									else
									{
										DeleteRow();
									}
								}
								else
								{
									DeleteRow();
								}

								b_dispose = true;

								break;

							// The overload with no argument opens the value list for the grid as a
							// whole. It suppresses jttoolbarclicked.
							case "LOV": LOV();
								b_dispose = true;
								break;

							// Moves the focused row up by the sortering field. jttoolbarclicked
							// still fires afterwards.
							case "MoveUp": MoveUp();
								break;

							case "EditMatrices":

								cNodeType nt = FirstSelectedRowNode;

								string s_fieldtype = "";

								// The field type is read from a fieldtype column, or else from a
								// felttype column, whichever the row's table has, with fieldtype
								// tried first. The matrix editor opens only for COMBOBOX rows.
								if (nt.NodeRow != null && nt.NodeRow.Table.Columns.Contains("fieldtype"))
								{
									s_fieldtype = nt.NodeRow["fieldtype"].ToString();
								}
								else if (nt.NodeRow != null && nt.NodeRow.Table.Columns.Contains("felttype"))
								{
									s_fieldtype = nt.NodeRow["felttype"].ToString();
								}

								if (nt.NodeRow != null && s_fieldtype == "COMBOBOX")
								{
									cJTEditStdMatrices form = new cJTEditStdMatrices(activeconn, nt.NodeRow);
									form.ShowDialog();
								}
								break;

							// Only job objects (category J) are signed. For every other category
							// nothing happens here, but jttoolbarclicked is still raised.
							case "DefaultForCheck": if (this.DBValObject.ObjectCategory == "J")
								{
									((WELDEBEX.cJob)this.DBValObject).SignCondParams("DefaultForCheck");
								}
								break;

							case "DefaultForCond": if (this.DBValObject.ObjectCategory == "J")
								{
									((WELDEBEX.cJob)this.DBValObject).SignCondParams("DefaultForCond");
								}
								break;

							// Runs only for categories U and ADM. It clears the costs, rebuilds
							// the view, reloads the costs into it and sorts the list.
							case "GetBudgetCosts": if (this.DBValObject.ObjectCategory == "U" || this.DBValObject.ObjectCategory == "ADM")
								{
									((WELDEBEX.cEquipment)this.DBValObject).ClearBudgetCosts();

									if (base.MainView != null)
									{
										// The current view is disposed before it is rebuilt as a
										// plain grid, so that budget costs load into fresh
										// columns.
										base.MainView.Dispose();
										base.MainView = null;
									}

									// "GRID" forces a plain grid whatever the grid-type suffix
									// says, and b_changeview true makes InitializeGridControl call
									// SetDataBinding again.
									InitializeGridControl(activeconn, "GRID", true);
									dgr_det.RefreshData();

									((WELDEBEX.cEquipment)this.DBValObject).GetBudgetCosts();

									SortList();
								}
								break;

							// Copies the prompt rows from another equipment type into this one.
							// jttoolbarclicked still fires afterwards.
							case "CopyPrompts": CopyPrompts();
								break;

							// Opens the price form for the focused person row.
							case "Price": AlterPrice();
								break;

							// Locks the focused budget revision after the user confirms.
							case "Lock": LockRow();
								break;

							// The parent three levels up is cast to cISYCodeForm, so this tag
							// works only on a grid placed there. Any failure reaches the outer
							// catch, and the finally puts the cursor back first.
							case "GetKpiFromSsb":
								try
								{
									Cursor.Current = Cursors.WaitCursor;
									GetKpiFromSsb();
									((cISYCodeForm)(this.Parent.Parent.Parent)).UpdateData("ISYKODE_LEACPI");
								}
								finally
								{
									Cursor.Current = Cursors.Default;
								}
								break;

							// The node carries the equipment objid, the object id and the category
							// in its three properties. When the event finishes,
							// nyskjema_jteventfinished relays it as jtcreaterowevent.
							case "NyttKvittSkjema":
								cNodeType nodemoved15 = new cNodeType();
								nodemoved15.NodeProperty1 = this.DBValObject.EquipmentObjid;
								nodemoved15.NodeProperty2 = this.DBValObject.ObjectID;
								nodemoved15.NodeProperty3 = this.DBValObject.ObjectCategory;
								nodemoved15.ObjectCategory = "KVSKJ";
								cJTEvent jadvevent15 = new cJTEvent(activeconn);
								// Inside a modal window the checklist's window is shown modal too (as the list grid does).
								SeldaNex.cJTRibbonFormWindow window15 = cObjectWindow.GetParentWindow(this);
								jadvevent15.FromDialog = window15 != null && window15.Modal;
								jadvevent15.jteventfinished += new EventHandler(nyskjema_jteventfinished);
								ArrayList thenewlist15 = new ArrayList();
								thenewlist15.Add(nodemoved15);
								// A work order's checklist is chosen among the WO forms (an event with "WO", cJTGetSkjemaType).
								jadvevent15.PerformEvent(this.DBValObject.ObjectCategory == "J" ? "New_WOForm" : "New_KVSKJ", thenewlist15);

								break;

							// Opens the object behind the focused row. The node is built by
							// ShowDetailObject according to the grid type.
							case "ShowObject": ShowDetailObject();

								break;
							case "ReserveTool":
								ReserveTool();
								break;

							// The dialog is built from the focused row and shown only when it
							// reports a drawing. It is disposed in both cases, and b_dispose
							// suppresses jttoolbarclicked.
							case "ShowFloorPlan":
								QuadaNix.Dialogbilder.ShowFloorDrawing dlf = new QuadaNix.Dialogbilder.ShowFloorDrawing(FocusedRowNode);
								if (dlf.DrawingOk)
								{
									dlf.ShowDialog();
								}

								dlf.Dispose();
								b_dispose = true;
								break;

							case "ShowFireDrawing":
								QuadaNix.Dialogbilder.ShowFireDrawing dl = new QuadaNix.Dialogbilder.ShowFireDrawing(FocusedRowNode);
								if (dl.DrawingOk)
								{
									dl.ShowDialog();
								}

								dl.Dispose();
								b_dispose = true;
								break;

							// Any result other than "OK" is turned into an exception, so the
							// single catch shows it. The person code set is refreshed only on
							// success, and the wait form closes in finally. The cast to cCodes
							// means this tag belongs to code grids.
							case "Fetch_PersonsNISOko":

								JTWaitForm fpff = new JTWaitForm(cJTApplicationText.GetUserMessage("FETCHINGPERSONS"), true);
								try
								{
									fpff.Show();
									fpff.Refresh();

									string s_err = FDVLib.cIntegrationVisma.GetNISOkoPersons(activeconn);
									if (s_err != "OK")
									{
										throw new Exception(s_err);
									}

									((cCodes)this.DBValObject).RefreshDataset("KODE_PERS");

								}
								catch (System.Exception exc)
								{
									cUserMessage.ShowMessage(exc.Message, cStartData.JTFormTitle);
								}
								finally
								{
									fpff.Close();
								}
								break;

							case "Fetch_ProjectsNISOko":

								JTWaitForm fpff1 = new JTWaitForm(cJTApplicationText.GetUserMessage("FETCHINGPERSONS"), true);
								try
								{
									fpff1.Show();
									fpff1.Refresh();

									// The projects fetch also needs update privilege on prosjekt.
									// Without it, the NOTPRIV message is thrown before any fetch.
									// The wait text reuses the persons message.
									if (cStartData.CheckUpdatePriv("prosjekt"))
									{

										string s_err = FDVLib.cIntegrationVisma.GetNISOkoProjects(activeconn);
										if (s_err != "OK")
										{
											throw new Exception(s_err);
										}

									}
									else
									{
										throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
									}

									((cCodes)this.DBValObject).RefreshDataset("KODE_PROSJ");

								}
								catch (System.Exception exc)
								{
									cUserMessage.ShowMessage(exc.Message, cStartData.JTFormTitle);
								}
								finally
								{
									fpff1.Close();
								}
								break;

							// The same pattern through the external data class with the command
							// "hentansatte". s_message is passed by ref and not read afterwards.
							case "Fetchexternal":

								JTWaitForm prg = new JTWaitForm(cJTApplicationText.GetUserMessage("FETCHINGPERSONS"), true);
								try
								{
									prg.Show();
									prg.Refresh();

									cAgressoData agrdata = new cAgressoData(activeconn);

									string s_message = "";

									string s_err = agrdata.GetExternalData("hentansatte", "", ref s_message);
									if (s_err != "OK")
									{
										throw new Exception(s_err);
									}

									((cCodes)this.DBValObject).RefreshDataset("KODE_PERS");

								}
								catch (System.Exception exc)
								{
									cUserMessage.ShowMessage(exc.Message, cStartData.JTFormTitle);
								}
								finally
								{
									prg.Close();
								}
								break;

							// The same call with the command "hentavdelinger". On success it
							// refreshes the KODE_ANSV code set.
							case "Fetchexternalavd":

								JTWaitForm prgavd = new JTWaitForm(cJTApplicationText.GetUserMessage("FETCHINGAVD"), true);
								try
								{
									prgavd.Show();
									prgavd.Refresh();

									cAgressoData agrdata = new cAgressoData(activeconn);

									string s_message = "";

									string s_err = agrdata.GetExternalData("hentavdelinger", "", ref s_message);
									if (s_err != "OK")
									{
										throw new Exception(s_err);
									}

									((cCodes)this.DBValObject).RefreshDataset("KODE_ANSV");

								}
								catch (System.Exception exc)
								{
									cUserMessage.ShowMessage(exc.Message, cStartData.JTFormTitle);
								}
								finally
								{
									prgavd.Close();
								}
								break;

							// Caption toggle like ShowDataInList. The caption changes only when
							// the filter switch succeeded.
							case "ShowHideRevisions": if (ShowHideRevisions())
								{
									if (((DevExpress.XtraBars.ItemClickEventArgs)(e)).Item.Caption == cJTApplicationText.GetUserMessage("TBMShowAllRevisions"))
									{
										((DevExpress.XtraBars.ItemClickEventArgs)(e)).Item.Caption = cJTApplicationText.GetUserMessage("TBMShowOpenRevisions");
									}
									else
									{
										((DevExpress.XtraBars.ItemClickEventArgs)(e)).Item.Caption = cJTApplicationText.GetUserMessage("TBMShowAllRevisions");
									}
								}
								break;

							case "ChoosePersCatResource":

								// Books resources for the person category in the focused row's
								// "kode". An empty code becomes "%", which matches every category.
								int row_id = ((ColumnView)base.MainView).FocusedRowHandle;

								DataRow drr_sel = ((ColumnView)base.MainView).GetDataRow(row_id);

								if (drr_sel != null)
								{
									string s_percatk = drr_sel["kode"].ToString();

									if (s_percatk.Length == 0)
									{
										s_percatk = "%";
									}

									// The scheduler opens on the current time, unless the object
									// has a t24jobb_historikk table. In that case it opens on the
									// job's date from JobDate(0).
									DateTime dt_shown = System.DateTime.Now;

									if (dataval_object.DSObject.Tables["t24jobb_historikk"] != null)
									{
										dt_shown = ((WELDEBEX.cJob)(dataval_object)).JobDate(0);
									}

									// The object is saved before the scheduler opens, so that the
									// scheduler sees the current job.
									dataval_object.Save();

									// The resource filter is "PERSCAT_" plus the code, for example
									// "PERSCAT_A1", or "PERSCAT_%" for an empty code. The dialog
									// gets the object id so that it can link the booking.
									cJTSchedulerForm scheduler = new cJTSchedulerForm(activeconn, "FindResources", "PERSCAT_" + s_percatk, true, dt_shown, dataval_object.ObjectID);
									scheduler.ShowDialog();

									// After the dialog the booked resources are reloaded. Jobs
									// reload through GetResources. Other objects have their
									// t219person_timer rows cleared and refilled for this object.
									if ((WELDEBEX.cObject)this.dataval_object is WELDEBEX.cJob)
									{
										((WELDEBEX.cJob)this.dataval_object).GetResources(this.dataval_object.ObjectID, "U", "U");
										// Reloaded resources are accepted and the connection
										// rolled back, so the reload itself leaves nothing pending
										// to save.
										this.dataval_object.DSObject.AcceptChanges();
										activeconn.Rollback();
									}
									else if (this.dataval_object.DSObject.Tables["t219person_timer"] != null)
									{
										this.dataval_object.DSObject.Tables["t219person_timer"].Rows.Clear();
										DataSet ds_res = this.dataval_object.DSObject;

										// The objid goes through SqlNumber, so a non-numeric
										// ObjectID throws a FormatException here instead of
										// reaching the SQL.
										activeconn.GetDataSet(ds_res, "t219person_timer", "select 'HOUR' as fratype, resid, firma_k, person_k, startdate, enddate, remdate, allday, status, cost_type, objectid, 0 as teller, 0 as objid, subject, description, private, reg_av, reg_dato, timer_est, timer, type, statusid, labelid, resourceid, resourceids, recurrenceinfo, reminderinfo, outlookentryid from t219person_timer where objectid = " + SqlNumber(this.dataval_object.ObjectID));
									}

									scheduler.Dispose();
								}

								break;
						}

						// Here b_dispose only means that the case has handled the click
						// completely. Nothing is disposed because of it.
						if (!b_dispose)
						{
							if (jttoolbarclicked != null)
							{
								jttoolbarclicked.Invoke(sender, new cJTEventArgs(s_event));
							}
						}
					}
				}
				else if (jttoolbarclicked != null)
				{
					// When this control does not handle toolbar events, each click goes straight
					// to jttoolbarclicked with the full tag.
					jttoolbarclicked.Invoke(sender, new cJTEventArgs(s_event));
				}
			}
			catch (System.Exception exc)
			{
				// An exception from any case that has no catch of its own ends up here as a
				// message box. jttoolbarclicked is then not raised for that click.
				cUserMessage.ShowMessage(exc.Message, cStartData.JTFormTitle);
			}
		}

		/// <summary>
		/// Casts the view to GridView, so it needs a plain or banded grid view to be live.
		/// </summary>
		public void AddGridSummary(GridSummaryItem itm)
		{
			((GridView)dgr_det).GroupSummary.Add(itm);
		}

		/// <summary>
		/// Card and layout views have no auto filter row, group panel or footer. They always read
		/// false and ignore writes.
		/// </summary>
		public bool ShowGridAutoFilterRow
		{
			get
			{
				if (this.carded || this.layouted)
				{
					return false;
				}
				else
				{
					return ((GridView)dgr_det).OptionsView.ShowAutoFilterRow;
				}
			}
			set
			{
				if (!this.carded && !this.layouted)
				{
					((GridView)dgr_det).OptionsView.ShowAutoFilterRow = value;
				}
			}
		}

		public bool ShowGridGroupPanel
		{
			get
			{
				if (this.carded || this.layouted)
				{
					return false;
				}
				else
				{
					return ((GridView)dgr_det).OptionsView.ShowGroupPanel;
				}
			}
			set
			{
				if (!this.carded && !this.layouted)
				{
					((GridView)dgr_det).OptionsView.ShowGroupPanel = value;
				}
			}
		}

		public bool ShowGridFooter
		{
			get
			{
				if (this.carded || this.layouted)
				{
					return false;
				}
				else
				{
					return ((GridView)dgr_det).OptionsView.ShowFooter;
				}
			}
			set
			{
				if (!this.carded && !this.layouted)
				{
					((GridView)dgr_det).OptionsView.ShowFooter = value;
				}
			}
		}

		// Groups by the column with its default interval, ascending.
		public void GroupByColumn(string s_colname)
		{
			GroupByColumn(s_colname, ColumnGroupInterval.Default, DevExpress.Data.ColumnSortOrder.Ascending);
		}

		/// <summary>
		/// Columns are matched by Name, ignoring case, as "col" plus the field name. For example,
		/// "Status" matches a column named colstatus. Every match is grouped.
		/// </summary>
		public void GroupByColumn(string s_colname, ColumnGroupInterval groupInterval, DevExpress.Data.ColumnSortOrder sortOrder)
		{
			if (base.MainView != null)
			{
				foreach (GridColumn col in ((ColumnView)base.MainView).Columns)
				{
					if (col.Name.ToLower() == "col" + s_colname.ToLower())
					{
						col.GroupInterval = groupInterval;
						col.SortOrder = sortOrder;
						col.Group();
					}
				}
			}
		}


		/// <summary>
		/// Columns are matched on "col" plus the name, and list order gives the sort index.
		/// </summary>
		internal void SetSort(ArrayList list)
		{
			// Unlike GroupByColumn, only the column name is lower-cased here, so list entries must
			// already be lower case. Entry 0 gets SortIndex 0.
			if (base.MainView != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					foreach (GridColumn col in ((ColumnView)base.MainView).Columns)
					{
						//We have group columns. They are grouped in the same order as they come in the list.
						if (col.Name.ToLower() == "col" + list[i].ToString())
						{
							col.SortIndex = i;
						}
					}
				}
			}
		}


		public void SetReadOnly()
		{
			// Passes an empty mode, which disables the whole toolbar unless it is a LEASEPRO
			// toolbar.
			SetReadOnly("");
		}

		public void SetReadOnly(bool b_ro)
		{
			if (b_ro)
			{
				SetReadOnly();
			}
			else
			{
				SetReadWrite();
			}
		}

		/// <summary>
		/// "AllowChangeView", and LEASEPRO toolbars, keep only the items whose tag contains "Show"
		/// enabled. Any other mode disables the whole toolbar.
		/// </summary>
		public void SetReadOnly(string s_mode)
		{
			if (det_toolstrip != null)
			{
				// "AllowChangeView" keeps the Show items usable, so a read-only grid can still
				// switch between list and layout.
				if (s_mode == "AllowChangeView")
				{
					this.EnableAndDisableItemsInToolbar();
				}
				else if (det_toolstrip.GetToolbarType() == "LEASEPRO")
				{
					this.EnableAndDisableItemsInToolbar();
				}
				else
				{
					det_toolstrip.Enabled = false;
				}
			}

			// Turns off editing on the view itself. The columns keep their own ReadOnly flags, and
			// SetReadWrite checks those flags again.
			dgr_det.OptionsBehavior.Editable = false;

			if (pan_detfieldpanel != null)
			{
				// Every control on the field panel is disabled in turn. An exception ends the loop
				// without a message.
				try
				{
					for (int i = 0; i < pan_detfieldpanel.Controls.Count; i++)
					{
						pan_detfieldpanel.Controls[i].Enabled = false;
					}
				}
				catch { }
			}
		}

		private void EnableAndDisableItemsInToolbar()
		{
			// The tag test is case-sensitive, so items such as ShowObject and ShowDataInList stay
			// enabled and everything else is disabled.
			int cnt = det_toolstrip.JTBarManager.Items.Count;
			for (int i = 0; i < cnt; i++)
			{
				BarItem item = det_toolstrip.JTBarManager.Items[i];
				string s_tag = item.Tag.ToString();

				if (s_tag.IndexOf("Show") > -1)
				{
					item.Enabled = true;
				}
				else
				{
					item.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Makes editable again only the columns whose type, from the database or else from the
		/// column, is neither DSP nor ends in _RO.
		/// </summary>
		public void SetReadWrite()
		{
			// Uses det_toolstrip with no null check, so it needs a grid that was built with a
			// toolbar.
			det_toolstrip.Enabled = true;
			dgr_det.OptionsBehavior.Editable = true;

			for (int a = 0; a < dgr_det.Columns.Count; a++)
			{
				// Each column must carry a cControl Tag. Its FieldName is the key for the database
				// lookup.
				cControl thecol = (cControl)dgr_det.Columns[a].Tag;

				string s_fry = thecol.FieldName;

				// The type from this grid type's DETAIL setup in the database wins over the
				// column's own FieldType, and an empty result falls back to the column. For
				// example, a database type "TEXT_RO" keeps the column read-only even if the column
				// itself is plain. Columns that fail the test are not set to ReadOnly here either.
				string s_type = cCommonSQL.GetGridColumnTypeFromDB(activeconn, s_gridtype, s_fry, "DETAIL");

				if (s_type != "")
				{
					if (s_type != "DSP" && s_type.IndexOf("_RO") == -1)
					{
						dgr_det.Columns[a].OptionsColumn.ReadOnly = false;
					}
				}
				else
				{
					if (thecol.FieldType != "DSP" && thecol.FieldType.IndexOf("_RO") == -1)
					{
						dgr_det.Columns[a].OptionsColumn.ReadOnly = false;
					}

				}
			}

			// The field panel controls are enabled again in the same way SetReadOnly disabled
			// them.
			if (pan_detfieldpanel != null)
			{
				try
				{
					for (int i = 0; i < pan_detfieldpanel.Controls.Count; i++)
					{
						pan_detfieldpanel.Controls[i].Enabled = true;
					}
				}
				catch { }
			}
		}

		private void cJTDetailGridControl_jtfiledropped(object sender, System.EventArgs e)
		{
			// Reads the dropped file list from the clipboard. When it is empty, mail items are
			// taken from the open mail client if file-group data is present.
			System.Collections.Specialized.StringCollection files = System.Windows.Forms.Clipboard.GetFileDropList();

			// Attached only for IMGREL and DOCREL grids. This handler and DragDrop both turn their
			// input into an ISYFileList per item.
			List<ISYFileList> lapc = new List<ISYFileList>();

			if (files != null && files.Count > 0)
			{
				for (int i = 0; i < files.Count; i++)
				{
					lapc.Add(new ISYFileList(Path.GetFileName(files[i]), files[i], Path.GetFileNameWithoutExtension(files[i])));
				}
			}
			else
			{
				//Got web address, or outlook message

				IDataObject iData = Clipboard.GetDataObject();
				foreach (string format in iData.GetFormats())
				{
					if (iData.GetDataPresent(format))
					{
						object o = Clipboard.GetDataObject().GetData(format);
					}
				}

				// FileGroupDescriptorW is the clipboard format for virtual files, such as mail
				// items dragged from a mail client. Without it, the list stays empty.
				if (iData.GetDataPresent("FileGroupDescriptorW"))
				{
					//Outlook message or mail
					lapc = DragDropSimple.GetActiveOutlookItems();
				}
			}

			// An empty list still reaches InsertDroppedFiles, which then shows the not-dropped
			// message.
			this.InsertDroppedFiles(lapc);
		}
		/// <summary>
		/// An empty "FileName" list means the source is not the file system. The objects are then
		/// fetched from the foreground window, found by its title.
		/// </summary>
		private void cJTDetailGridControl_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The FileName drag format gives an array of file paths.
			string[] lapc = (string[])e.Data.GetData("FileName");

			List<ISYFileList> lapc1 = new List<ISYFileList>();

			if (lapc != null && lapc.Length > 0)
			{
				for (int i = 0; i < lapc.Length; i++)
				{
					lapc1.Add(new ISYFileList(Path.GetFileName(lapc[i]), lapc[i], Path.GetFileNameWithoutExtension(lapc[i])));
				}
			}
			else
			{
				//This is where we should look at the source of the dragging.
				IntPtr hWnd = SeldaNex.ISYControls.WinFunctions.getforegroundWindow();
				// The title of the foreground window is lower-cased, trimmed and stripped of NUL
				// characters before DragDropSimple matches it against known sources.
				string appTitle = SeldaNex.ISYControls.WinFunctions.ActiveApplTitle(hWnd).ToLower().Trim().Replace("\0".ToString(), "");
				lapc1 = DragDropSimple.GetObjects(appTitle, hWnd);
			}

			this.InsertDroppedFiles(lapc1);
		}

		/// <summary>
		/// Only one AddedDocuments dialog is used at a time. It is always disposed in finally.
		/// Images take precedence: if any image ids come back, no document relations are made.
		/// </summary>
		protected void InsertDroppedFiles(List<ISYFileList> files)
		{
			try
			{
				if (files != null && files.Count > 0)
				{
					if (add == null)
					{
						// The dialog gets the whole list. Only OK saves the documents and creates
						// relation rows. Cancel adds nothing.
						add = new AddedDocuments(files);
						System.Windows.Forms.DialogResult d = add.ShowDialog();
						if (d == System.Windows.Forms.DialogResult.OK)
						{
							add.SaveDocuments();

							cRelTables rt = new cRelTables(activeconn);

							if (dataval_object != null)
							{
								// The object id is refreshed from the current object, so the new
								// relation rows point at the object shown now.
								s_gridobjectid = dataval_object.ObjectID;
							}

							// Starts from the table name given to the constructor. The loop below
							// may replace it with an objekt_rel table from the dataset, and the
							// last match wins.
							string s_tablename = this.s_tablename;

							foreach (System.Data.DataTable dt in ds_colvaluesobj.Tables)
							{
								if (dt.TableName.StartsWith("objekt_rel"))
								{
									// An objekt_rel table whose name ends in "i" is picked for
									// image grids, and one ending in "d" for the others. After
									// that the _d/_i suffix is swapped to match what was actually
									// added.
									if (dt.TableName.EndsWith(((s_gridtype.StartsWith("IMGREL"))) ? "i" : "d"))
									{
										s_tablename = dt.TableName;
									}
								}
							}

							if (add.AddedImgIds != null && add.AddedImgIds.Count > 0)
							{
								if (s_tablename.EndsWith("_d"))
								{
									s_tablename = s_tablename.Replace("_d", "_i");
								}

								// The relation rows are added to ds_colvaluesobj by ref, from the
								// image ids, with relation type IMGREL.
								rt.CreateNewRow(ref ds_colvaluesobj, add.AddedImgIds, s_gridobjectid, s_tablename, s_gridcategory, "IMGREL", s_gridtype, 0);
							}
							else if (add.AddedDocIds != null && add.AddedDocIds.Count > 0)
							{
								if (s_tablename.EndsWith("_i"))
								{
									s_tablename = s_tablename.Replace("_i", "_d");
								}

								// Document ids follow the same path with relation type DOCREL,
								// after the table suffix has been turned to _d.
								rt.CreateNewRow(ref ds_colvaluesobj, add.AddedDocIds, s_gridobjectid, s_tablename, s_gridcategory, "DOCREL", s_gridtype, 0);
							}

							if (dataval_object != null)
							{
								// Passes "DOCIMG" to UpdateDisplayFields after the relation rows
								// are added.
								dataval_object.UpdateDisplayFields("DOCIMG");
							}


						}
					}
				}
				else
				{
					// Reached when neither the clipboard nor the drag source gave any item.
					cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("FILENOTDROPPED"));
				}

			}
			catch (System.Exception exc)
			{
				cUserMessage.ShowMessage(exc.Message);
			}
			finally
			{
				if (add != null)
				{
					add.Dispose();
					add = null;
				}
			}
		}

		private void cJTDetailGridControl_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Every drag over the grid is accepted. The content is only checked on drop.
			e.Effect = DragDropEffects.All;
		}

		private void cJTDetailGridControl_jteditvaluechangedcolumn(object sender, EventArgs e)
		{
		}

		private void cJTDetailGridControl_jtgrideditdata(object sender, EventArgs e)
		{
			cJTEventArgs cea = (cJTEventArgs)e;

			// Only AddNewRow events are handled here. A suffix such as "AddNewRow_3" is parsed
			// into an insert position by CreateNewRow.
			if (cea.EventType.StartsWith("AddNewRow"))
			{
				this.CreateNewRow(cea.EventType);
			}
		}

		private void cJTDetailGridControl_jteditvaluechangingcolumn(object sender, EventArgs e)
		{
		}

		private void cJTDetailGridControl_jtgridcolumnenter(object sender, EventArgs e)
		{

			// Fills the MRU list of a k-code cell with the codes one level below the codes already
			// set on the row. Each k1..k(n-1) that has a value narrows the query. Empty levels add
			// no filter.
			if (s_gridtype.StartsWith("TILS"))
			{

				cControl colcontrol = (cControl)((ColumnView)base.MainView).FocusedColumn.Tag;

				if (colcontrol.DSPSQL == "UTSKODER")
				{
					string s_err = "OK";

					try
					{
						DataRow dr = ((ColumnView)base.MainView).GetDataRow(((ColumnView)base.MainView).FocusedRowHandle);

						string s_sql = "";

						System.Collections.Hashtable ht_andstatements = new System.Collections.Hashtable();

						// Each hashtable key from 1 to 9 holds either an AND clause for that level
						// or an empty string, so the queries below can append keys without any
						// checks.
						if (dr["k1"].ToString().Length > 0)
						{
							ht_andstatements.Add(1, " and k1 = '" + EscapeSqlText(dr["k1"].ToString()) + "'");
						}
						else
						{
							ht_andstatements.Add(1, "");
						}

						if (dr["k2"].ToString().Length > 0)
						{
							ht_andstatements.Add(2, " and k2 = '" + EscapeSqlText(dr["k2"].ToString()) + "'");
						}
						else
						{
							ht_andstatements.Add(2, "");
						}
						if (dr["k3"].ToString().Length > 0)
						{
							ht_andstatements.Add(3, " and k3 = '" + EscapeSqlText(dr["k3"].ToString()) + "'");
						}
						else
						{
							ht_andstatements.Add(3, "");
						}
						if (dr["k4"].ToString().Length > 0)
						{
							ht_andstatements.Add(4, " and k4 = '" + EscapeSqlText(dr["k4"].ToString()) + "'");
						}
						else
						{
							ht_andstatements.Add(4, "");
						}
						if (dr["k5"].ToString().Length > 0)
						{
							ht_andstatements.Add(5, " and k5 = '" + EscapeSqlText(dr["k5"].ToString()) + "'");
						}
						else
						{
							ht_andstatements.Add(5, "");
						}
						if (dr["k6"].ToString().Length > 0)
						{
							ht_andstatements.Add(6, " and k6 = '" + EscapeSqlText(dr["k6"].ToString()) + "'");
						}
						else
						{
							ht_andstatements.Add(6, "");
						}
						if (dr["k7"].ToString().Length > 0)
						{
							ht_andstatements.Add(7, " and k7 = '" + EscapeSqlText(dr["k7"].ToString()) + "'");
						}
						else
						{
							ht_andstatements.Add(7, "");
						}
						if (dr["k8"].ToString().Length > 0)
						{
							ht_andstatements.Add(8, " and k8 = '" + EscapeSqlText(dr["k8"].ToString()) + "'");
						}
						else
						{
							ht_andstatements.Add(8, "");
						}
						if (dr["k9"].ToString().Length > 0)
						{
							ht_andstatements.Add(9, " and k9 = '" + EscapeSqlText(dr["k9"].ToString()) + "'");
						}
						else
						{
							ht_andstatements.Add(9, "");
						}

						// k1 lists the level-1 codes with no filter, and each deeper kN adds the
						// clauses for k1 to k(N-1). For example, entering k3 with k1 "A" and k2
						// empty gives "... nivaa = 3  and k1 = 'A' order by 2".
						if (colcontrol.FieldName.ToLower() == "k1")
						{
							s_sql = "select k1 Kode, k1 || ' - ' || navn Navn from utstyr where kategori = 'U' and nivaa = 1 order by 2";
						}
						if (colcontrol.FieldName.ToLower() == "k2")
						{
							s_sql = "select distinct k2 Kode, k2 || ' - ' || navn Navn " +
								" from utstyr where kategori = 'U' and nivaa = 2 " + ht_andstatements[1] +
								" order by 2";
						}
						if (colcontrol.FieldName.ToLower() == "k3")
						{
							s_sql = "select distinct k3 Kode, k3 || ' - ' || navn Navn " +
								" from utstyr where kategori = 'U' and nivaa = 3 " + ht_andstatements[1] + ht_andstatements[2] +
								" order by 2";
						}
						if (colcontrol.FieldName.ToLower() == "k4")
						{
							s_sql = "select distinct k4 Kode, k4 || ' - ' || navn Navn " +
								" from utstyr where kategori = 'U' and nivaa = 4 " + ht_andstatements[1] + ht_andstatements[2] + ht_andstatements[3] +
								" order by 2";
						}
						if (colcontrol.FieldName.ToLower() == "k5")
						{
							s_sql = "select distinct k5 Kode, k5 || ' - ' || navn Navn " +
								" from utstyr where kategori = 'U' and nivaa = 5 " + ht_andstatements[1] + ht_andstatements[2] + ht_andstatements[3] + ht_andstatements[4] +
								" order by 2";
						}
						if (colcontrol.FieldName.ToLower() == "k6")
						{
							s_sql = "select distinct k6 Kode, k6 || ' - ' || navn Navn " +
								" from utstyr where kategori = 'U' and nivaa = 6 " + ht_andstatements[1] + ht_andstatements[2] + ht_andstatements[3] + ht_andstatements[4] + ht_andstatements[5] +
								" order by 2";
						}
						if (colcontrol.FieldName.ToLower() == "k7")
						{
							s_sql = "select distinct k7 Kode, k7 || ' - ' || navn Navn " +
								" from utstyr where kategori = 'U' and nivaa = 7 " + ht_andstatements[1] + ht_andstatements[2] + ht_andstatements[3] + ht_andstatements[4] + ht_andstatements[5] + ht_andstatements[6] +
								" order by 2";
						}
						if (colcontrol.FieldName.ToLower() == "k8")
						{
							s_sql = "select distinct k8 Kode, k8 || ' - ' || navn Navn " +
								" from utstyr where kategori = 'U' and nivaa = 8 " + ht_andstatements[1] + ht_andstatements[2] + ht_andstatements[3] + ht_andstatements[4] + ht_andstatements[5] + ht_andstatements[6] + ht_andstatements[7] +
								" order by 2";
						}
						if (colcontrol.FieldName.ToLower() == "k9")
						{
							s_sql = "select distinct k9 Kode, k9 || ' - ' || navn Navn " +
								" from utstyr where kategori = 'U' and nivaa = 9 " + ht_andstatements[1] + ht_andstatements[2] + ht_andstatements[3] + ht_andstatements[4] + ht_andstatements[5] + ht_andstatements[6] + ht_andstatements[7] + ht_andstatements[8] +
								" order by 2";
						}
						if (colcontrol.FieldName.ToLower() == "k10")
						{
							s_sql = "select distinct k10 Kode, k10 || ' - ' || navn Navn " +
								" from utstyr where kategori = 'U' and nivaa = 10 " + ht_andstatements[1] + ht_andstatements[2] + ht_andstatements[3] + ht_andstatements[4] + ht_andstatements[5] + ht_andstatements[6] + ht_andstatements[7] + ht_andstatements[8] + ht_andstatements[9] +
								" order by 2";
						}

						// A focused column outside k1 to k10 leaves the SQL empty, and nothing is
						// queried.
						if (s_sql.Length > 0)
						{
							DataSet ds_new = new DataSet();

							s_err = activeconn.GetDataSet(ds_new, null, s_sql);

							if (s_err != "OK")
							{
								throw new DatabaseException(s_err);
							}


							if (ds_new.Tables[0] != null)
							{
								// This assumes the sender is the MRUEdit that raised the
								// column-enter event.
								DevExpress.XtraEditors.MRUEdit mru = (DevExpress.XtraEditors.MRUEdit)sender;

								mru.Properties.Items.Clear();

								ArrayList al = new ArrayList();

								// The codes are added from last to first, so the MRU list holds
								// them in reverse of the query's name order.
								for (int i = ds_new.Tables[0].Rows.Count - 1; i >= 0; i--)
								{
									DataRow dr_edit = ds_new.Tables[0].Rows[i];

									al.Add(dr_edit[0].ToString());

								}

								// The list is cleared and refilled each time a code column is
								// entered, so it always reflects the row's current codes.
								mru.Properties.Items.AddRange(al);
							}
						}
					}
					catch (System.Exception exc)
					{
						cUserMessage.ShowMessage(exc.Message);
					}
				}
			}
		}

		public void RemoveDoubleClickEvent()
		{
			// Detaches the constructor's DoubleClick handler, so double clicks no longer reach
			// DoubleClickEvent.
			this.DoubleClick -= new System.EventHandler(this.cJTDetailGridControl_DoubleClick);
		}

		public void RemoveToolbarClickEvent()
		{
			// Grids of the excluded types have no toolbar (det_toolstrip stays null).
			if (det_toolstrip != null)
			{
				// Unhooks det_toolstrip_ItemClicked, so clicks reach neither the switch nor
				// jttoolbarclicked.
				det_toolstrip.ItemClicked -= new System.EventHandler(this.det_toolstrip_ItemClicked);
			}
		}

		private void cJTDetailGridControl_DoubleClick(object sender, EventArgs e)
		{
			DoubleClickEvent();
		}

		private void rep_return_KeyDown(object sender, KeyEventArgs e)
		{
			// Delete or Backspace clears the whole value to null, instead of editing the text.
			if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
			{
				BaseEdit edit = (BaseEdit)sender;
				edit.EditValue = null;
			}

		}

		private void reTextEd_DoubleClick(object sender, EventArgs e)
		{
			DevExpress.XtraEditors.MemoEdit edit = (DevExpress.XtraEditors.MemoEdit)sender;

			// The memo editor gets the current text, the caption, the read-only state and the
			// editor's MaxLength.
			string oldVal = edit.EditValue.ToString();

			string s_fieldname = "";

			if (base.Tag != null)
			{
				// The caption comes from this control's own Tag, not from the column, and stays
				// empty when the control has no Tag.
				s_fieldname = ((cControl)base.Tag).FieldCaption;

			}

			using (cJTMemoEditEditor jtmeedit = new cJTMemoEditEditor(oldVal, s_fieldname, edit.Properties.ReadOnly, ((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)edit.Properties).MaxLength))
			{
				if (jtmeedit.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					// EditValue is written only when the text changed, so OK on unchanged text
					// does not mark the row as edited.
					if (jtmeedit.NewValue != oldVal)
					{
						edit.EditValue = jtmeedit.NewValue;
					}
				}
			}
		}

		/// <summary>
		/// Replaces each p_col_p placeholder, or each {_col_} placeholder when the SQL holds any
		/// "{_", with that column's value from currentDataRow. For example, "where k = p_kode_p"
		/// with kode "A1" gives "where k = A1". Values go in unquoted, with single quotes doubled,
		/// so the template must carry its own quotes.
		/// </summary>
		public string ParseSQLForComboBox(DataRow currentDataRow, string sSQL)
		{
			string sReturnStr = string.Empty;
			ArrayList columnNamesParams;
			string sNewSQL = "";
			string columnNameParam = "";
			string valueOfParam = "";
			int indexOfStart = 0;
			int indexOfEnd = 0;
			bool b_withvalues = false;

			columnNamesParams = new ArrayList();

			indexOfEnd = 0;

			string s_start = "p_";
			string s_end = "_p";

			// Only one placeholder style is used per statement. A "{_" anywhere switches the whole
			// string to braces.
			if (sSQL.IndexOf("{_") > -1)
			{
				s_start = "{_";
				s_end = "_}";
			}

			// Placeholders are found in pairs: a start token, then the next end token after it.
			// For "p_a_p and p_b_p" the names collected are a and b.
			indexOfStart = sSQL.IndexOf(s_start, 0);
			indexOfEnd = sSQL.IndexOf(s_end, indexOfStart + 2);

			if (indexOfStart > -1 && indexOfEnd > -1 && indexOfEnd > indexOfStart)
			{
				while ((indexOfStart > -1) && (indexOfEnd > -1))  // Kolonnenavn tatt ut av prompten og lagt i array.
				{
					if ((indexOfStart > -1) && (indexOfEnd > -1))
					{
						columnNameParam = sSQL.Substring(indexOfStart + 2, indexOfEnd - indexOfStart - 2);
						columnNamesParams.Add(columnNameParam);
					}
					else
					{
						indexOfStart = -1;
					}

					indexOfStart = sSQL.IndexOf(s_start, indexOfEnd + 2);
					indexOfEnd = sSQL.IndexOf(s_end, indexOfStart + 2);

				}
			}

			sNewSQL = sSQL;

			b_withvalues = true;
			indexOfStart = 0;

			for (int i = 0; i < columnNamesParams.Count; i++)
			{
				// A DBNull value becomes an empty string through ToString and is treated as
				// missing.
				if (currentDataRow[columnNamesParams[i].ToString()] != null && columnNamesParams[i].ToString().Length > 0)
				{
					valueOfParam = currentDataRow[columnNamesParams[i].ToString()].ToString();
				}
				else
				{
					valueOfParam = "";
				}

				// When any referenced column is empty, its placeholder stays in the SQL and the
				// language substitution below is skipped.
				if (valueOfParam.Length > 0)
				{
					// Replace swaps every copy of that placeholder at once, so a column used twice
					// is filled in both places.
					sNewSQL = sNewSQL.Replace(s_start + columnNamesParams[i].ToString() + s_end, EscapeSqlText(valueOfParam));
				}
				else
				{
					b_withvalues = false;
				}
			}

			if (sNewSQL.Length > 0 & b_withvalues)
			{
				// The literal "beskrivelse_lang" turns into the column for the user's language,
				// for example "beskrivelse_no" when LangSuffix is "NO".
				sNewSQL = sNewSQL.Replace("beskrivelse_lang", "beskrivelse_" + cStartData.LangSuffix.ToLower());
			}

			return sNewSQL;
		}

		private void cJTDetailGridControl_jtgridcellvalidating(object sender, System.EventArgs e)
		{
			if (layouted)
			{
				// For the two resource layout types, a change in the restype cell refreshes the
				// layout view, so the cards are laid out again for the new restype.
				if (s_gridtype == "RESFORJOB_LAY" || s_gridtype == "RESFORJS_LAY")
				{
					DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs ex = (DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs)e;
					if (dgr_det.FocusedColumn.Name.ToLower() == "colrestype")
					{
						((LayoutView)dgr_det).Refresh();
					}
				}
			}


			// With this integration on, the cost-line grids reject edits once the job row has
			// nis_file "J". Setting Valid false keeps the editor open with the message.
			if (cStartData.NISOko)
			{
				if (this.s_gridtype == "PERSONELL" || this.s_gridtype == "ARTIKLER" || this.s_gridtype == "DIVKOST" || this.s_gridtype == "VERKTOY")
				{
					if (this.dataval_object != null && this.dataval_object.DSObject != null
						&& this.dataval_object.DSObject.Tables["t24jobb_historikk"] != null
						&& this.dataval_object.DSObject.Tables["t24jobb_historikk"].Rows.Count > 0
						&& this.dataval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["nis_file"].ToString() == "J")
					{
						DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs formatta = (DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs)e;
						formatta.ErrorText = "Arbeidsordren er overført til Visma - Ikke mulig å endre kostnadslinjer";
						formatta.Valid = false;
					}
				}
			}

			if (s_gridtype.StartsWith("TILS"))
			{

				cControl colcontrol = (cControl)((ColumnView)base.MainView).FocusedColumn.Tag;

				// Matches the code columns k1 to k9 (two characters) and k10.
				if ((colcontrol.FieldName.ToLower().StartsWith("k") && colcontrol.FieldName.Length == 2) || colcontrol.FieldName.ToLower() == "k10")
				{

					DataRow dr = ((ColumnView)base.MainView).GetDataRow(((ColumnView)base.MainView).FocusedRowHandle);

					// A change in any code can point to other equipment. Clearing equiprel_fetched
					// makes GetSpesialRepItem rebuild that row's editors.
					if (dr["uts_objectid"].ToString().Length > 0)
					{
						// The equipment objid is looked up from the row's codes, and only a
						// different result replaces uts_objectid.
						if (cCommonSQL.GetEquipmentObjidFromCodes(activeconn, dr) != dr["uts_objectid"].ToString())
						{
							dr["uts_objectid"] = cCommonSQL.GetEquipmentObjidFromCodes(activeconn, dr);
							dr["equiprel_fetched"] = System.DBNull.Value;

						}


					}
					else
					{
						dr["equiprel_fetched"] = System.DBNull.Value;
					}


				}
			}

			// Raised even after a local check has set Valid to false.
			if (this.jtgridcellvalidating != null)
			{
				jtgridcellvalidating(sender, e);
			}
		}

		/// <summary>
		/// On rows other than the focused one, read-only and display columns are coloured, as are
		/// mandatory ones. For t161 value columns, red marks a value over its limit. Errors are
		/// ignored, so drawing never stops.
		/// </summary>
		private void dgr_det_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{

			try
			{
				cControl colcontrol = (cControl)e.Column.Tag;

				if (colcontrol != null)
				{
					if (colcontrol.FieldTable != null && colcontrol.FieldType != null)
					{

						// The focused row keeps the view's own focus colours.
						if (e.RowHandle != dgr_det.FocusedRowHandle)
						{
							if (colcontrol.FieldType.IndexOf("_RO") > -1 || colcontrol.FieldType.IndexOf("DSP") > -1)
							{
								e.Appearance.BackColor = cJTWinLayout.ReadOnly_BackColor;
							}
							else if (colcontrol.MandatoryField == "J")
							{
								e.Appearance.BackColor = cJTWinLayout.Mandatory_BackColor;
							}
						}

						// Only value columns of t161 tables are checked. The verdi_tekst columns
						// are left out.
						if (colcontrol.FieldTable.ToLower().StartsWith("t161") && colcontrol.FieldName.ToLower().StartsWith("verdi") && !colcontrol.FieldName.ToLower().StartsWith("verdi_tekst"))
						{
							if (base.MainView != null)
							{
								DataRow drr = ((ColumnView)base.MainView).GetDataRow(e.RowHandle);

								// CheckValue is called for every painted cell of these columns, so
								// each repaint queries the condition limits again. A row without
								// tilst_objectid or verdi throws, and the catch keeps the default
								// colour.
								if (cCondition.CheckValue(activeconn, cFunctions.ObjectIdToString(drr["tilst_objectid"]), cFunctions.ObjectIdToString(drr["verdi"])) == "OVERLIMIT")
								{
									e.Appearance.BackColor = System.Drawing.Color.Red;
								}
							}
						}
					}
				}
			}
			catch { }
		}

		private void cJTDetailGridControl_jtbuttoneditclicked(object sender, EventArgs e)
		{

			// Only buttons whose Tag holds a cControl with an LOV type open a value list, through
			// the column-specific LOV overload.
			if (((ButtonPressedEventArgs)e).Button.Tag != null)
			{
				cControl col = (cControl)((ButtonPressedEventArgs)e).Button.Tag;

				if (col.ControlLOVType != null)
				{
					LOV(col);
				}
			}
		}

		/// <summary>
		/// The event carries the new and the previous data-source row indexes, and the detail panel
		/// is rebound to the new current row.
		/// </summary>
		private void dgr_det_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			if (jtgridrowchanged != null)
			{
				// The first parameter is the new data-source index and EventParameter2 the
				// previous one.
				cJTEventArgs args = new cJTEventArgs("FocusedRowChanged", ((ColumnView)sender).GetDataSourceRowIndex(e.FocusedRowHandle).ToString());
				args.EventParameter2 = ((ColumnView)sender).GetDataSourceRowIndex(e.PrevFocusedRowHandle).ToString();

				jtgridrowchanged(this, args);
			}

			if (pan_detfieldpanel != null)
			{
				// The panel follows the grid's current row on every focus change.
				pan_detfieldpanel.UpdatePanelBindingFromGrid(grid_binding);
			}
		}

		private void nyskjema_jteventfinished(object sender, System.EventArgs e)
		{
			// Passes on the original sender and args unchanged.
			if (this.jtcreaterowevent != null)
			{
				jtcreaterowevent(sender, e);
			}
		}

		/// <summary>
		/// Toggles between all revisions and the open ones by filtering the DefaultView of the
		/// bound table. If the filter or the binding fails, the method returns false and the
		/// caption stays as it was.
		/// </summary>
		private bool ShowHideRevisions()
		{
			bool bRetVal = true;

			try
			{
				// t85budsjett is used when the binding has no DataMember.
				string s_revtable = "t85budsjett";

				if (grid_binding != null && grid_binding.DataMember != null)
				{
					s_revtable = grid_binding.DataMember;
				}

				if (b_showingall)
				{
					// The filter goes on the table's DefaultView, and the grid is bound straight
					// to that view, not through grid_binding. The RowFilter stays on the
					// DefaultView after switching back.
					ds_colvaluesobj.Tables[s_revtable].DefaultView.RowFilter = cFunctions.BuildRowFilterOpenRevisions(activeconn);
					this.DataSource = ds_colvaluesobj.Tables[s_revtable].DefaultView;



					b_showingall = false;
				}
				else
				{
					// Switching back binds grid_binding again, which shows every revision.
					this.DataSource = grid_binding;
					b_showingall = true;
				}
			}
			catch
			{
				bRetVal = false;
			}

			return bRetVal;
		}

		private void ReserveTool()
		{
			cObjectWindow objWindow = null;

			// Opens the TOOLRES window for this grid's object id with mode REG and action Get,
			// modally, and disposes it afterwards.
			objWindow = new cObjectWindow(activeconn, s_gridobjectid, "TOOLRES", "REG", "Get");

			objWindow.ShowDialog();

			objWindow.Dispose();
		}

		private void ShowDetailObject()
		{
			try
			{
				ArrayList al = new ArrayList();

				// Most grid types open the first selected row's node. ARTIKLER, SKJEMA_BTN and
				// KVITTSKJ build their own node from columns of the focused row instead.
				if (s_gridtype == "ARTIKLER")
				{
					DataRow drcurrent = dgr_det.GetDataRow(dgr_det.FocusedRowHandle);

					FDVSQL.cNodeType nt = new FDVSQL.cNodeType();
					nt.NodeCode = drcurrent["kode"].ToString();
					nt.NodeType = "RESDEL";
					nt.ObjectCategory = "RESDEL";
					nt.ObjectCatType = "STD";

					al.Add(nt);
				}
				else if (s_gridtype == "SKJEMA_BTN")
				{
					DataRow drcurrent = dgr_det.GetDataRow(dgr_det.FocusedRowHandle);

					FDVSQL.cNodeType nt = new FDVSQL.cNodeType();

					nt.NodeCode = drcurrent["skjemaid"].ToString();
					nt.NodeType = "MDGRAPHIC";
					nt.ObjectCategory = "MDGRAPHIC";
					nt.ObjectCatType2 = "MDGRAPHIC_DESIGN";
					nt.ObjectCatType = "STD";
					al.Add(nt);
				}
				else if (s_gridtype == "KVITTSKJ")
				{
					DataRow drcurrent = dgr_det.GetDataRow(dgr_det.FocusedRowHandle);

					if (drcurrent != null)
					{
						FDVSQL.cNodeType nt = new FDVSQL.cNodeType();

						nt.ObjectCategory = "KVSKJ";
						nt.NodeType = "KVSKJ";
						nt.NodeCode = drcurrent["skjemaid"].ToString();
						nt.ObjectCatType = drcurrent["kategori"].ToString();

						al.Add(nt);
					}
				}
				else
				{
					try
					{
						// If FirstSelectedRowNode throws, the list is emptied and nothing opens.
						al.Add(FirstSelectedRowNode);
					}
					catch
					{
						al.Clear();
					}


				}

				if (al.Count > 0)
				{
					cJTEvent cjtevent = new cJTEvent();
					// The event is only performed when a node was collected.
					cjtevent.PerformEvent("ShowObject", al);
				}
			}
			catch (System.Exception exc)
			{
				cUserMessage.ShowMessage(exc.Message);
			}
		}

		/// <summary>
		/// Copies the prompt rows for a chosen equipment type into t136tekn_type for the current
		/// type. It is allowed only when the grid is empty. Columns missing in the target are
		/// skipped one by one.
		/// </summary>
		private void CopyPrompts()
		{
			string s_err = "OK";

			try
			{
				// Copying is allowed only when the grid shows no rows, so existing prompts are
				// never mixed with copied ones.
				if (dgr_det.RowCount > 0)
				{
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MUSTDELTECURRENTPROMPTS"));
				}
				else
				{
					if (s_masterCategory != null && s_masterCategory.Length > 0)
					{
						// The equipment types offered depend on the master category, and the type
						// chosen selects the source rows.
						string s_values = FDVSQL.cCommonSQL.GetEqTypeComboBoxValues(activeconn, s_masterCategory);

						if (s_values.Length > 0)
						{
							using (cJTInputBox msgBox = new cJTInputBox(cJTApplicationText.GetUserMessage("INPEQUIPTYPE"), null, s_values))
							{
								if (msgBox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
								{
									string s_equiptype = msgBox.InputValue;

									DataTable dt_ref = new DataTable();

									// The source rows come sorted by sortering and tek_nr, so the
									// copies are added in the order of the source type.
									string sql_1 = "select utstyr_k, kategori, tek_nr, enhet, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, laast, obligatorisk, sortering, gruppering, gruppetype, felttype, lov_type, lov_sql, validatetype, validatesql from t136tekn_type where utstyr_k = '" + EscapeSqlText(s_equiptype) + "' and kategori = '" + EscapeSqlText(s_masterCategory) + "' order by sortering, tek_nr";

									s_err = activeconn.GetDataTable(dt_ref, sql_1);
									if (s_err != "OK")
									{
										throw new DatabaseException(s_err);
									}

									// The new rows take utstyr_k from the master binding's current
									// row.
									string s_newrow = ((DataRowView)((System.Windows.Forms.BindingSource)grid_binding.DataSource).Current).Row["utstyr_k"].ToString();

									try
									{
										// Each source row is copied column by column by name, and
										// then utstyr_k is replaced with the current type.
										for (int i = 0; i < dt_ref.Rows.Count; i++)
										{
											DataRow dr_new = ds_colvaluesobj.Tables["t136tekn_type"].NewRow();

											for (int j = 0; j < dt_ref.Columns.Count; j++)
											{
												try
												{
													dr_new[dt_ref.Columns[j].ColumnName] = dt_ref.Rows[i][j];
												}
												catch
												{
												}
											}

											dr_new["utstyr_k"] = s_newrow;

											ds_colvaluesobj.Tables["t136tekn_type"].Rows.Add(dr_new);
										}
									}
									catch (System.Data.InvalidConstraintException)
									{
										// An InvalidConstraintException while adding stops the
										// loop with the SAVEEQUIPTYPE message. Rows added before
										// it stay in the table.
										cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SAVEEQUIPTYPE"));
									}
								}
							}
						}
					}
					else
					{
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTVALIDFUNKFORCODE"));
					}
				}
			}
			catch (CommonLibraries.DatabaseManager.DatabaseException dbexc)
			{
				cUserMessage.ShowMessage(dbexc.DatabaseMessage);
			}
			catch (System.Exception exc)
			{
				cUserMessage.ShowMessage(exc.Message);
			}
		}

		private void GetKpiFromSsb()
		{
			// The address comes from the KPIadresse parameter. When it is blank or only
			// whitespace, no client is built and the message reports the missing address.
			string baseAddress = FDVLib.cStartData.GetJTParameter("KPIadresse");
			string msg = "";

			if (string.IsNullOrWhiteSpace(baseAddress))
			{
				msg = cJTApplicationText.GetUserMessage("MissingKpiAdresse");
			}
			else
			{
				KpiIntegration.Client client = new KpiIntegration.Client(baseAddress);

				// An "OK" result reports success. Any other text is put into the failure message,
				// so exactly one message is shown on every path.
				string s_err = client.GetAndStoreLatestKpiValues();

				if (s_err == "OK")
				{
					msg = cJTApplicationText.GetUserMessage("KpiSuccessfullyUpdated");
				}
				else
				{
					msg = string.Format(cJTApplicationText.GetUserMessage("KpiUpdateFailed"), s_err);
				}
			}

			cUserMessage.ShowMessage(msg);
		}

		/// <summary>
		/// Locks a budget revision after the user confirms. A row that is already locked only shows
		/// a message.
		/// </summary>
		private void LockRow()
		{
			DataRow drljs = ((DataRowView)(dgr_det.GetRow(dgr_det.FocusedRowHandle))).Row;

			string s_err = "OK";

			try
			{
				if (drljs["laast"].ToString() == "J")
				{
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("REVLOCKED"));
				}
				else
				{
					// The confirmation names the row's aar, periode and rev, joined with " - ".
					// Only a "Yes" answer goes on.
					string s_yes = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("LOCKBUDGET", drljs["aar"].ToString() + " - " + drljs["periode"].ToString() + " - " + drljs["rev"].ToString()), "Advarsel!");

					if (s_yes == "Yes")
					{
						cCodes codes = new cCodes(activeconn);

						// The lock is written into ds_colvaluesobj by ref, keyed by year, period
						// and revision. A result other than "OK" is shown through the catch.
						s_err = codes.LockRowt245budsjettrevisjon(ref ds_colvaluesobj, drljs["aar"].ToString(), drljs["periode"].ToString(), drljs["rev"].ToString());
						if (s_err != "OK")
						{
							throw new Exception(s_err);
						}

						codes.Dispose();
					}

				}
			}
			catch (System.Exception exc)
			{
				cUserMessage.ShowMessage(exc.Message);
			}
		}

		/// <summary>
		/// Only saved person rows can have price changes. Added or detached rows are refused.
		/// </summary>
		private void AlterPrice()
		{
			DataRow drpers = ((DataRowView)(dgr_det.GetRow(dgr_det.FocusedRowHandle))).Row;

			if (drpers.RowState == DataRowState.Detached || drpers.RowState == DataRowState.Added)
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SAVEPERS"));
			}
			else
			{
				string s_pers_k = drpers["person_k"].ToString();
				string s_firma_k = drpers["firma_k"].ToString();
				string s_pers_t = drpers["person_t"].ToString();

				// The form gets the person code, company code and person_t from the row and is
				// disposed by using.
				using (cPersonPriceForm ppf = new cPersonPriceForm(activeconn, s_pers_k, s_firma_k, s_pers_t))
				{
					ppf.ShowDialog();
				}
			}
		}

		/// <summary>
		/// MoveUp first renumbers the sort field 1..n in the current view order. It then swaps the
		/// focused row with the one above. For example, focused row 3 of 5 becomes 2 and the old 2
		/// becomes 3. The first row stays where it is.
		/// </summary>
		private void MoveUp()
		{
			MoveUp("sortering");
		}

		public void MoveUp(string s_fieldname)
		{
			try
			{
				// Pending edits are posted first, so the renumbering sees the committed values.
				PostDataChanges();

				if (dgr_det.RowCount > 0)
				{
					// BeginSort holds back resorting until EndSort, so the row handles stay put
					// while the numbers are rewritten. Without it, each write could move rows, and
					// the loop would number the wrong ones.
					this.dgr_det.BeginSort();

					for (int i = 0; i < dgr_det.RowCount; i++)
					{
						// Handles 0 to RowCount-1 are taken as the rows in view order, so the
						// first row shown gets 1.
						dgr_det.GetDataRow(i)[s_fieldname] = i + 1;
					}

					DataRow dr = dgr_det.GetDataRow(dgr_det.FocusedRowHandle);

					// After renumbering, the focused row's value is its 1-based position, so maxno
					// 1 means the top row, which stays where it is.
					int maxno = Convert.ToInt32(dr[s_fieldname].ToString());

					if (maxno > 1)
					{
						// The row above is the handle one lower, and the two rows swap their
						// numbers.
						DataRow drend = dgr_det.GetDataRow(dgr_det.FocusedRowHandle - 1);

						drend[s_fieldname] = maxno;

						dr[s_fieldname] = maxno - 1;
					}

					this.dgr_det.EndSort();

					// Sorting ascending on the field makes the swap show in the view.
					this.dgr_det.Columns[s_fieldname].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
				}

			}
			catch { }
		}

		private void dgr_det_RowUpdated(object sender, RowObjectEventArgs e)
		{

			if (s_gridtype == "KODE_UTYPD")
			{
				// A newly added KODE_UTYPD row gets the row count as its sortering, which places
				// it last. With five rows shown, it gets 5.
				if (((DataRowView)e.Row).Row.RowState == DataRowState.Added)
				{
					((DataRowView)e.Row).Row["sortering"] = dgr_det.RowCount;
				}
			}
		}

		private void SetRowsSortIndex()
		{
			DataRow dr;
			for (int i = 0; i < dgr_det.DataRowCount; i++)
			{
				dr = dgr_det.GetDataRow(i);

				// Only rows with an empty sortering get their 1-based position. Rows that already
				// have a number keep it.
				if (dr["sortering"] == null || dr["sortering"].ToString().Length == 0)
				{
					dr["sortering"] = i + 1;
				}
			}
		}

		private void CreateNewRow(string s_inparam)
		{
			string s_err = "";

			string s_newrow = s_inparam;
			int i_pos = -1;

			// "AddNewRow_N" (cJTGridControl's event) inserts at position N: "AddNewRow_3" gives
			// i_pos 3. A bad suffix leaves i_pos at -1, which means append.
			if (s_inparam.StartsWith("AddNewRow") && s_inparam.Length > 10)
			{
				s_newrow = "AddNewRow";

				try
				{
					// Substring(10) skips "AddNewRow_". A plain "AddNewRow" leaves i_pos at -1.
					i_pos = Convert.ToInt32(s_inparam.Substring(10));
				}
				catch { }
			}

			// Pending edits are posted first, so the master check and the new row see the current
			// values.
			PostDataChanges();

			// Layout is suspended for the whole creation and resumed in finally, even when a check
			// throws.
			base.SuspendLayout();

			try
			{

				// Detail rows cannot be added while the master's first table has unsaved rows. The
				// check loops over the rows, because HasChanges also covers other tables.
				if (s_mastergrid_gridcat != null && s_mastergrid_gridcat.Length > 0 && dataval_object != null && dataval_object.DSObject.HasChanges())
				{
					// A row counts as unsaved when its state is anything but Unchanged, including
					// Added, Modified and Deleted.
					bool b_changes = false;
					foreach (DataRow dr in dataval_object.DSObject.Tables[0].Rows)
					{
						if (dr.RowState != DataRowState.Unchanged)
						{
							b_changes = true;
						}
					}

					if (b_changes)
					{
						throw new CommonLibraries.DatabaseManager.DatabaseException(cJTApplicationText.GetUserMessage("SAVEMASTER"));
					}
				}


				if (s_gridtype == "KODE_BUD")
				{
					string yearVal = "";
					string periodVal = "";
					bool b_cancel = false;

					// Budget revisions ask for a year, and then for a period unless the period
					// type is yearly, in which case the period is "1". Cancel in either box adds
					// nothing.
					using (cJTInputBox msgBoxYear = new cJTInputBox(cJTApplicationText.GetUserMessage("INPBUDGYEAR"), 4))
					{
						msgBoxYear.ShowDialog();
						yearVal = msgBoxYear.InputValue;

						if (msgBoxYear.Result == System.Windows.Forms.DialogResult.Cancel)
						{
							b_cancel = true;
						}
					}

					if (!b_cancel)
					{
						if (cStartData.OkoPeriodType != "Aar")
						{
							using (cJTInputBox msgBoxPeriod = new cJTInputBox(cJTApplicationText.GetUserMessage("INPBUDGPERIOD"), 4))
							{
								msgBoxPeriod.ShowDialog();
								periodVal = msgBoxPeriod.InputValue;

								if (msgBoxPeriod.Result == System.Windows.Forms.DialogResult.Cancel)
								{
									b_cancel = true;
								}
							}
						}
						else
						{
							periodVal = "1";
						}

						if (!b_cancel)
						{
							cCodes codes = new cCodes(activeconn);

							// The revision row is inserted into ds_colvaluesobj by ref. The cCodes
							// instance is disposed on both paths.
							s_err = codes.InsertNewRow_t245budsjettrevisjon(ref ds_colvaluesobj, yearVal, periodVal);
							if (s_err != "OK")
							{
								codes.Dispose();
								throw new CommonLibraries.DatabaseManager.DatabaseException(s_err);
							}

							codes.Dispose();
						}
					}
				}
				// The setup form's grids (category KONFIG, cJTSetupForm) get their blank row here too.
				else if (s_gridtype == "PRIV_A" || s_gridcategory == "KONFIG" || (s_gridtype.IndexOf("KODE_") > -1 && s_gridtype != "KODE_BUD"))
				{
					if (s_gridtype == "KODE_UTYPD")
					{
						//Set sorting index. This ensures that when grid is sorted, we get the correct sorting into the database

						SetRowsSortIndex();
					}

					if (i_pos > -1)
					{
						// The row is inserted straight into the table at i_pos. An i_pos past the
						// row count appends it.
						DataRow drInsertRow = ds_colvaluesobj.Tables[ColTableName].NewRow();

						ds_colvaluesobj.Tables[ColTableName].Rows.InsertAt(drInsertRow, i_pos);
					}
					else
					{
						// Without a position, the view's own new row is used.
						dgr_det.AddNewRow();
					}
				}
				else if (s_gridtype == "MOTTATTE_ART" || s_gridtype == "MOTTAK_ART" || s_gridtype == "ART_USED_STORE" || s_gridtype == "ART_USED_RESDEL")
				{
					// These grid types create no row themselves. The host gets jtcreaterowevent
					// with the tag and does it.
					if (jtcreaterowevent != null)
					{
						jtcreaterowevent(this, new cJTEventArgs(s_newrow));
					}
				}
				else if (s_gridtype == "QUALIFICATIONS" || s_gridtype == "QUAL_PEOPLE" || s_gridtype == "DIARY")
				{
					// These types always use the view's own new row, whatever the tag says.
					dgr_det.AddNewRow();
				}
				else if (s_gridtype == "REVISIONS" || s_gridtype == "REVISIONS_PHYSICAL")
				{
					if (cStartData.CheckUpdatePriv("dokument") == false)
					{
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
					}
					else
					{
						// AddDocumentRevision takes the object by ref and may replace it, so the
						// field is read back from wel_object afterwards.
						WELDEBEX.cObject wel_object = dataval_object;
						cDocForm.AddDocumentRevision(activeconn, this, ref wel_object, ColTableName, s_gridobjectid, s_gridtype);
						dataval_object = wel_object;
					}
				}
				else if (s_newrow == "AddNewRow")
				{
					// AddNewRow for the other grid types goes to the shared static CreateNewRow on
					// the object's own dataset, together with i_pos.
					DataSet ds_col = dataval_object.DSObject;

					cJTGridControl.CreateNewRow(activeconn, ref ds_col, "", ColTableName, s_gridcategory, s_gridvariant, s_gridtype, s_newrow, i_pos);
				}
				else
				{
					bool b_stop = false;

					// Document relation grids need update privilege on dokument before the
					// creation event runs.
					if (s_gridtype == "EQUREL_D" || s_gridtype == "JOBREL_D")
					{
						if (cStartData.CheckUpdatePriv("dokument") == false)
						{
							cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
							b_stop = true;
						}
					}

					if (!b_stop)
					{
						// The creation event takes the object by ref, so the field is assigned
						// back before the finished handler is attached.
						WELDEBEX.cObject wel_object = dataval_object;
						cJTEvent creationevent = new cJTEvent(activeconn, this, ref wel_object, ColTableName, s_gridobjectid, s_gridcategory, s_gridvariant, s_gridtype);
						dataval_object = wel_object;

						creationevent.jteventfinished += new System.EventHandler(ev_jteventfinished);

						creationevent.PerformEvent(s_newrow);

						// The data source is refreshed before the new row is focused, so the new
						// row already has a handle.
						RefreshDataSource();

						try
						{
							// The focus goes to the last row of the table, taken to be the one
							// just created.
							int ri = dgr_det.GetRowHandle(this.dataval_object.DSObject.Tables[this.ColTableName].Rows.Count - 1);
							dgr_det.FocusedRowHandle = ri;
						}
						catch { }
					}
				}
			}
			catch (CommonLibraries.DatabaseManager.DatabaseException dbexc)
			{
				cUserMessage.ShowMessage(dbexc.DatabaseMessage);
			}
			catch (System.Exception exc)
			{
				cUserMessage.ShowMessage(exc.Message);
			}
			finally
			{
				base.ResumeLayout();
			}
		}

		private void ev_jteventfinished(object sender, EventArgs e)
		{

			cJTEventArgs args = (cJTEventArgs)e;

			// A new row refreshes the stored object id and reports PostDataChanges with the
			// focused index first and "-1" second.
			if (args.EventType == "NewRowAdded")
			{
				UpdateData(s_gridobjectid);

				if (jtgridrowchanged != null)
				{
					cJTEventArgs argschngd = new cJTEventArgs("PostDataChanges");

					argschngd.EventParameter = dgr_det.GetDataSourceRowIndex(dgr_det.FocusedRowHandle).ToString();
					argschngd.EventParameter2 = "-1";

					jtgridrowchanged(this, argschngd);
				}
			}
			else if (args.EventType == "UnhandledEvent")
			{
				// When the event did not handle the request or did not add a row, the grid falls
				// back to its own new row.
				dgr_det.AddNewRow();
			}
			else if (args.EventType == "NotAdded")
			{
				dgr_det.AddNewRow();
			}

			// Raised for every result, after the handling above.
			if (jtaftertoolbarevent != null)
			{
				jtaftertoolbarevent(this, e);
			}
		}

		/// <summary>
		/// Runs the checks for the grid type before deleting. A failed check throws or sets s_ok to
		/// something other than "Yes", and then nothing is deleted. The KODE_UTYPD type is the only
		/// one that lets the user confirm a code that is in use.
		/// </summary>
		private void DeleteRow()
		{

			try
			{
				string s_err = "OK";
				string s_ok = "Yes";

				if (s_gridtype.IndexOf("KODE_") > -1)
				{

					// CheckIsInUse returns "OK" or the in-use text. For most KODE_ types the text
					// aborts the delete with a message, while for KODE_UTYPD a No answer only
					// stops the final delete.
					s_err = CheckIsInUse();
					if (s_err != "OK")
					{

						if (s_gridtype == "KODE_UTYPD")
						{
							s_ok = cUserMessage.AskMessageYesNo(s_err, "Advarsel");
						}
						else
						{
							throw new Exception(s_err);
						}
					}

					if (s_gridtype == "KODE_UTYPH" || s_gridtype == "KODE_UTYPM")
					{
						s_err = CheckForChildEntries();
						if (s_err != "OK")
						{
							throw new Exception(s_err);
						}
					}

					if (s_gridtype == "KODE_PERS")
					{

						// For KODE_PERS, the child check runs only for the two customer ids
						// listed.
						if (cStartData.CustomerID == "2001" || cStartData.CustomerID == "1000")
						{
							s_err = CheckForChildEntries();
							if (s_err != "OK")
							{
								throw new Exception(s_err);
							}
						}
					}
				}

				if (s_gridtype == "QUALIFICATIONS")
				{
					s_err = CheckForChildEntries();
					if (s_err != "OK")
					{
						throw new Exception(s_err);
					}

				}

				if (s_gridtype == "EIE_REL" || s_gridtype == "EIENDOMMER")
				{
					//Check that we have delete privs on equipment

					if (cStartData.CheckDeletePriv("utstyr") == false)
					{
						throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
					}
				}

				if (s_gridtype == "SKJEMA_BTN")
				{
					s_err = CheckIsInUse();
					if (s_err != "OK")
					{
						throw new Exception(s_err);
					}

					s_err = CheckForChildEntries();
					if (s_err != "OK")
					{
						throw new Exception(s_err);
					}
				}

				if (s_gridtype == "EQUREL_D" || s_gridtype == "JOBREL_D")
				{
					//Check that we have delete privs on documents

					if (cStartData.CheckDeletePriv("dokument") == false)
					{
						throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
					}
				}

				if (s_gridtype == "REVISIONS")
				{
					if (cStartData.CheckDeletePriv("dokument") == false)
					{
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));

						s_ok = "No";
					}
					else
					{
						// Revisions need delete privilege on dokument. Without it the delete is
						// skipped with a message and no exception.
						s_ok = CheckRevisionBeforeDelete();
					}
				}

				if (s_gridtype == "BESTSUPP")
				{
					// The supplier check returns "No" after showing its own message, so nothing
					// more is shown here.
					s_ok = CheckSupplierStatusBeforeDelete();
				}

				if (s_gridtype == "REPADDRESS")
				{
					// Addresses created by the integration user are refused through the same "No"
					// result.
					s_ok = CheckIfRepAddressRowIsRestricted();
				}

				if (s_ok == "Yes")
				{
					// PreDelete is raised before DeleteSelectedRows, while the selection still
					// shows the rows to be deleted.
					if (jtgridpredelete != null)
					{
						FDVSQL.cJTEventArgs jtpredelete = new FDVSQL.cJTEventArgs("PreDelete", FirstSelectedRowNode);

						jtgridpredelete(this, jtpredelete);
					}

					dgr_det.DeleteSelectedRows();

					// With the current object id this only stores the id again, because the
					// repoint branch runs only for a different id.
					UpdateData(s_gridobjectid);

					if (jtgridrowchanged != null)
					{
						FDVSQL.cJTEventArgs argsdel = new FDVSQL.cJTEventArgs("RowDeleted");

						// After the delete, EventParameter holds the index of whichever row is
						// focused now.
						argsdel.EventParameter = dgr_det.GetDataSourceRowIndex(dgr_det.FocusedRowHandle).ToString();
						argsdel.EventParameter2 = "-1";

						jtgridrowchanged(this, argsdel);
					}
				}

			}
			catch (CommonLibraries.DatabaseManager.DatabaseException dbexc)
			{
				// Database errors are turned into a readable message and shown under the
				// application name. Other errors show their own text.
				cUserMessage.ShowMessage(FDVUserMessage.ExceptionHandler.GetNiceMessageFromException(dbexc), cStartData.JTAppMainName);
			}
			catch (System.Exception exc)
			{
				cUserMessage.ShowMessage(exc.Message);
			}
		}

		private string CheckSupplierStatusBeforeDelete()
		{
			string s_ok = "Yes";
			try
			{

				DataRow drcurrent = dgr_det.GetDataRow(dgr_det.FocusedRowHandle);

				// Only rows with status TILKN or an empty status can be deleted. Any other status
				// throws into the catch, which shows the message and returns "No".
				if (drcurrent["status"].ToString() != "TILKN" && drcurrent["status"].ToString() != "")
				{
					throw new Exception(cJTApplicationText.GetUserMessage("CANNOTDELSUPPDUETOSTATUS"));
				}
			}
			catch (CommonLibraries.DatabaseManager.DatabaseException dbe)
			{
				cUserMessage.ShowMessage(dbe.DatabaseMessage);

				s_ok = "No";
			}
			catch (System.Exception exc)
			{
				cUserMessage.ShowMessage(exc.Message);
				s_ok = "No";
			}

			return s_ok;
		}

		private string CheckIfRepAddressRowIsRestricted()
		{
			string s_ok = "Yes";
			try
			{
				DataRow drcurrent = dgr_det.GetDataRow(dgr_det.FocusedRowHandle);

				string s_integrationuser = cStartData.GetJTParameter("IntegrationServiceDatabaseUser");

				// Rows created by the configured integration user cannot be deleted. When the
				// IntegrationServiceDatabaseUser parameter is blank, any row may be deleted.
				if (!string.IsNullOrWhiteSpace(s_integrationuser) && drcurrent["created_by"].ToString() == s_integrationuser)
				{
					throw new Exception(cJTApplicationText.GetUserMessage("CannotDeleteIntegrationAddress"));
				}
			}
			catch (CommonLibraries.DatabaseManager.DatabaseException dbe)
			{
				cUserMessage.ShowMessage(dbe.DatabaseMessage);
				s_ok = "No";
			}
			catch (System.Exception exc)
			{
				cUserMessage.ShowMessage(exc.Message);
				s_ok = "No";
			}

			return s_ok;
		}

		private string CheckRevisionBeforeDelete()
		{
			string s_ok = "Yes";

			string s_err = "OK";

			try
			{

				DataRow drcurrent = dgr_det.GetDataRow(dgr_det.FocusedRowHandle);

				// Revision "0" can never be deleted. The check compares the text of the rev
				// column.
				if (drcurrent["rev"].ToString() == "0")
				{
					throw new System.Exception(cJTApplicationText.GetUserMessage("NOTDELETEREV0"));
				}
				else
				{

					// A revision that CheckIfRevIsInRelation reports as linked is refused through
					// the DatabaseException catch.
					s_err = cDocument.CheckIfRevIsInRelation(activeconn, drcurrent);
					if (s_err != "OK")
					{
						throw new CommonLibraries.DatabaseManager.DatabaseException(s_err);
					}

					if (drcurrent["status"].ToString() == "O")
					{
						// A revision with status O asks for confirmation, and the answer becomes
						// the result.
						s_ok = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ORGREV"), cStartData.JTFormTitle);
					}

				}
			}
			catch (CommonLibraries.DatabaseManager.DatabaseException dbe)
			{
				cUserMessage.ShowMessage(dbe.DatabaseMessage);
				s_ok = "No";
			}
			catch (System.Exception exc)
			{
				cUserMessage.ShowMessage(exc.Message);
				s_ok = "No";
			}

			return s_ok;
		}

		/// <summary>
		/// Closes the open editors and commits the current row in this grid and in every list grid
		/// on the detail panel. It then reports PostDataChanges with the focused data-source index.
		/// </summary>
		internal void PostDataChanges()
		{
			// CloseEditor ends the in-place edit so that its value reaches the row.
			// UpdateCurrentRow then ends the row edit, so the value lands in the DataTable.
			dgr_det.CloseEditor();
			dgr_det.UpdateCurrentRow();

			if (pan_detfieldpanel != null && pan_detfieldpanel.ListGrids != null)
			{
				// Each list grid on the panel is cast to cJTDetailGridControl with a cJTGridView
				// as MainView.
				for (int i = 0; i < pan_detfieldpanel.ListGrids.Count; i++)
				{
					((cJTGridView)((cJTDetailGridControl)(pan_detfieldpanel.ListGrids[i])).MainView).CloseEditor();
					((cJTGridView)((cJTDetailGridControl)(pan_detfieldpanel.ListGrids[i])).MainView).UpdateCurrentRow();
				}
			}

			if (jtgridrowchanged != null)
			{
				cJTEventArgs args = new cJTEventArgs("PostDataChanges");
				args.EventParameter = "-1";
				args.EventParameter2 = dgr_det.GetDataSourceRowIndex(dgr_det.FocusedRowHandle).ToString();

				jtgridrowchanged(this, args);
			}
		}

		/// <summary>
		/// A new object id repoints the aggregate popups to the active object's objid. A null id
		/// only refills the dynamic lookup editors from the active row.
		/// </summary>
		public void UpdateData(string s_newobj)
		{
			// A null id takes the refill branch. Any other id is stored after any repointing.
			if (s_newobj != null)
			{
				if (s_newobj != s_gridobjectid && b_dynamiccomboexists)
				{
					DataRow dr = dataval_object.ActiveObjectRow;
					if (dr != null)
					{
						for (int i = 0; i < al_dynamiccombos.Count; i++)
						{
							if (((cControl)((RepositoryItem)al_dynamiccombos[i]).Tag).ControlLOVType == "AGGREGAT")
							{
								((cJTRepositoryItemPopupContainerEdit)(al_dynamiccombos[i])).SetObjId(cFunctions.ObjectIdToString(dr["objid"]));
							}
						}
					}
				}

				// The new id is stored even when nothing was repointed.
				s_gridobjectid = s_newobj;
			}
			else
			{
				// b_dynamiccomboexists stays false until a dynamic lookup has been built, so
				// before the first paint this branch does nothing.
				if (b_dynamiccomboexists && dataval_object != null && dataval_object.ActiveObjectRow != null)
				{
					DataRow dr = dataval_object.ActiveObjectRow;

					if (dr != null)
					{
						for (int i = 0; i < al_dynamiccombos.Count; i++)
						{
							if (((cControl)((RepositoryItem)al_dynamiccombos[i]).Tag).GetType() == typeof(cJTRepositoryItemLookUpEditor))
							{
								((cJTRepositoryItemLookUpEditor)(al_dynamiccombos[i])).PopulateCombo(dr);
							}
						}
					}
				}
			}
		}


		private string CheckIsInUse()
		{
			string s_retval = "OK";

			string s_sql = string.Empty;

			DataRow dr = dgr_det.GetDataRow(dgr_det.FocusedRowHandle);

			string s_message = "";

			// CodeInUse decides by grid type and row. On true it fills s_message with a message
			// key, which becomes user text here, so callers test the result against "OK".
			if (cFunctions.CodeInUse(activeconn, this.s_gridtype, dr, ref s_message))
			{
				s_retval = cJTApplicationText.GetUserMessage(s_message);
			}

			return s_retval;
		}

		private string CheckForChildEntries()
		{
			string s_retval = "OK";

			// This assumes the dataset's first relation is the one from this grid's rows to their
			// children.
			if (dgr_det.GetDataRow(dgr_det.FocusedRowHandle).GetChildRows(this.ds_colvaluesobj.Relations[0]).Length != 0)
			{
				// Any child row at all blocks the delete. How many there are does not matter.
				s_retval = cJTApplicationText.GetUserMessage("DETRECFOUND");
			}

			return s_retval;
		}


		/// <summary>
		/// On "Save", every mandatory column must have a value in each non-deleted row of
		/// ColTableName. Resource rows of restype S are skipped. It returns "OK" or the message for
		/// the first gap.
		/// </summary>
		internal string Validate(string s_mode)
		{
			string s_ok = "OK";

			try
			{
				if (s_mode == "Save")
				{
					foreach (GridColumn col in this.dgr_det.Columns)
					{
						cControl cntr = (cControl)col.Tag;

						if (cntr != null)
						{
							if (cntr.MandatoryField == "J" && ColTableName != null && ColTableName.Length > 0 && cntr != null)
							{
								// Deleted rows are filtered out first, because reading a field of
								// a deleted DataRow throws.
								foreach (DataRow teller in this.ds_colvaluesobj.Tables[ColTableName].AsEnumerable().Where(row => !(row.RowState == DataRowState.Deleted)))
								{
									bool hoppover = false;

									if (ColTableName == "t135ressurser" || ColTableName == "t186ant_js_ressurser")
									{
										if (teller["restype"].ToString() == "S")
										{
											hoppover = true;
										}
									}

									if (!hoppover)
									{
										// ToString turns DBNull into an empty string, so null and
										// empty both count as missing.
										string s_read = teller[cntr.FieldName].ToString();

										if (s_read == null || s_read.Length == 0)
										{
											// The first gap throws with the column caption, and
											// the catch turns that into the return value. Any mode
											// other than "Save" returns "OK" at once.
											throw new System.Exception(cJTApplicationText.GetUserMessage("CANNOTSAVEMANDCOLUMN", col.Caption));
										}
									}
								}
							}
						}
					}
				}
			}
			catch (System.Exception exc)
			{
				s_ok = exc.Message;
			}

			return s_ok;
		}

		public void ViewJTItem(string s_event)
		{
			// Paste has no action here.
			if (s_event == "Paste")
			{
			}
			else if (s_event == "InsertRow")
			{
				// InsertRow, DeleteRow, CopyRow and CopyField are handled locally. Only InsertRow
				// and DeleteRow raise jtafterpopupevent.
				this.PerformKeyEvents("InsertRow");
				if (this.jtafterpopupevent != null)
				{
					jtafterpopupevent(this, new cJTEventArgs(s_event));
				}
			}
			else if (s_event == "DeleteRow")
			{
				this.DeleteRow();
				if (this.jtafterpopupevent != null)
				{
					jtafterpopupevent(this, new cJTEventArgs(s_event));
				}
			}
			else if (s_event == "CopyRow")
			{
				this.PerformKeyEvents("CopyRow");
			}
			else if (s_event == "CopyField")
			{
				this.PerformKeyEvents("CopyField");
			}
			else if (s_event == "ExportExcel")
			{
				PrintGridToExcel();
			}
			else if (s_event == "Print")
			{
				this.ShowPrintPreview();
			}
			else if (s_event == "AddGroupFooter")
			{
				// Group footers can be turned on only for plain grids.
				if (grided && base.MainView != null)
				{
					((GridView)base.MainView).GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;
				}
			}
			else
			{
				ArrayList al = new ArrayList();

				// Other events act on the first selected row. It gets this grid's object as parent
				// when it has none.
				cNodeType nt = FirstSelectedRowNode;

				if (nt.ParentNodeCode == null)
				{
					nt.ParentNodeCode = this.s_gridobjectid;
				}

				cJTEvent cjtevent = new cJTEvent();

				if (s_event == "DeleteLink" || (s_event == "Delete" && nt.ObjectCategory != "I" && nt.ObjectCategory != "D"))
				{
					this.DeleteRow();
					if (this.jtafterpopupevent != null)
					{
						jtafterpopupevent(this, new cJTEventArgs(s_event));
					}
				}
				else
				{
					// The result of the event arrives in newevent_jteventfinished, which adjusts
					// the grid and raises jtafterpopupevent.
					cjtevent.jteventfinished += new EventHandler(newevent_jteventfinished);

					al.Add(nt);
					cjtevent.PerformEvent(s_event, al);
				}
			}
		}

		private void newevent_jteventfinished(object sender, EventArgs e)
		{

			cJTEventArgs args = (cJTEventArgs)e;

			switch (args.EventType)
			{
				case "DocumentDeleted":
					if (dataval_object != null)
					{
						// DocumentDeleted removes the focused row, but only while an object is
						// attached.
						DataRow dr = ((ColumnView)base.MainView).GetDataRow(((ColumnView)base.MainView).FocusedRowHandle);

						// The row is removed from its table, not marked as deleted, so the
						// deletion is never saved through this dataset.
						dr.Table.Rows.Remove(dr); //Tar bort raden !!!
					}
					break;

				// NodeDeleted deletes the selected rows through the view, which goes through the
				// binding.
				case "NodeDeleted": dgr_det.DeleteSelectedRows();
					break;

				// These event types need no change to the grid, but they still reach
				// jtafterpopupevent below.
				case "GetPrintSetup":
					break;

				case "AddPastedNode":
					break;

				case "AddNewTreeNode":
					break;

			}

			// Raised for every event type with the args unchanged.
			if (jtafterpopupevent != null)
			{
				jtafterpopupevent(this, args);
			}
		}

		private void cJTDetailGridControl_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			// Columns whose field type starts with STYLE are drawn completely by JTStyleView from
			// the row. This handler is attached only when b_customdrawcell is set on a plain grid.
			if (e.Column.Tag != null && ((cControl)e.Column.Tag).FieldType.StartsWith("STYLE"))
			{
				System.Drawing.Graphics gr = e.Graphics;
				System.Drawing.Rectangle rectRA = e.Bounds;

				DataRow drr = (DataRow)((ColumnView)(GridView)base.MainView).GetDataRow(e.RowHandle);

				// Handled stops the view from drawing the cell again over the custom graphics.
				GaldeVik.JTStyleView.FetchGraphics(ref gr, drr, rectRA);

				e.Handled = true;
			}
		}



		public void AddColumnsForGrid(System.Data.DataTable dtcolumns)
		{
			string s_detname = "";
			string s_listgridmode = "";

			// Reads the DETAIL setup for this grid type again. The detail name and orientation go
			// into locals and are not stored, unlike in InitializeGridControl.
			var list = this.GetColumnSetup("DETAIL", this.s_gridtype, false, ref s_detname, ref s_listgridmode);

			if (list.Count > 0)
			{
				this.b_listconfigfound = true;
			}
			for (int i = 0; i < list.Count; i++)
			{
				NewColums newcol = (NewColums)list[i];

				// No band is passed, so columns go straight into the view's columns, or into the
				// layout view.
				this.AddOneColumn(newcol, null);
			}
		}

		/// <summary>
		/// Collapses every expanded detail level. The view must be a GridView.
		/// </summary>
		public void CollapseAllRows()
		{
			((GridView)base.MainView).CollapseAllDetails();
		}

		public void ExpandAllRows()
		{
			GridView gw = (GridView)base.MainView;

			// BeginUpdate and EndUpdate turn the expansion into one redraw, and EndUpdate runs in
			// finally even if an expansion throws.
			gw.BeginUpdate();
			try
			{
				// The count is read once before the loop, and the row handles 0 to count-1 are
				// expanded.
				int cnt = gw.DataRowCount;
				for (int i = 0; cnt > i; i++)
				{
					gw.SetMasterRowExpanded(i, true);
				}
			}
			finally
			{
				gw.EndUpdate();
			}
		}



		/// <summary>
		/// Adds an Enabled difference for one card field. A name missing from Columns is tried by
		/// column Name, but only when it starts with "mirr". Errors are swallowed so that one bad
		/// field does not stop the card layout.
		/// </summary>
		private void JTAddItemDifference(DevExpress.XtraGrid.Views.Layout.LayoutView temp, DevExpress.XtraGrid.Views.Layout.LayoutViewCardDifferences differences, string s_colname, bool b_val)
		{
			try
			{
				if (temp.Columns[s_colname] != null)
				{
					// The difference is keyed by the layout field's Name, not by the column's
					// name.
					string s_itemname = temp.Columns[s_colname].LayoutViewField.Name;

					differences.AddItemDifference(s_itemname, DevExpress.XtraGrid.Views.Layout.LayoutItemDifferenceType.Enabled, b_val);
				}
				else if (s_colname.StartsWith("mirr"))
				{
					// Mirror columns are found by column Name, and every match gets the
					// difference.
					foreach (DevExpress.XtraGrid.Columns.LayoutViewColumn cl in temp.Columns)
					{
						if (cl.Name == s_colname)
						{
							differences.AddItemDifference(cl.LayoutViewField.Name, DevExpress.XtraGrid.Views.Layout.LayoutItemDifferenceType.Enabled, b_val);
						}
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// Enables or disables single fields on each card of a layout view, based on that card's
		/// own row. It runs only for the resource and condition layout grid types.
		/// </summary>
		private void cJTDetailGridControl_CustomCardLayout(object sender, LayoutViewCustomCardLayoutEventArgs e)
		{
			if (this.layouted)
			{
				LayoutViewCardDifferences differences = e.CardDifferences;

				LayoutView temp = (LayoutView)sender;

				if (this.s_gridtype == "RESFORJOB_LAY" || this.s_gridtype == "RESFORJS_LAY" || this.s_gridtype == "RESFORJOBU_LAY")
				{

					// Each card is decided from its own row, so cards of different restypes show
					// different enabled fields.
					DataRow drr = (DataRow)((ColumnView)(LayoutView)base.MainView).GetDataRow(e.RowHandle);
					string s_restype = drr["restype"].ToString();
					int i_lager = drr["lager"].ToString().Length;
					string s_status = "";

					if (s_gridtype == "RESFORJOBU_LAY")
					{
						s_status = drr["status"].ToString();
					}

					bool b_priceenabled = true;

					// Only rows of restype D or S have their price and quantity fields locked. The
					// price fields stay enabled for every other restype.
					if (s_restype == "D" || s_restype == "S")
					{
						b_priceenabled = false;
					}

					// lager and get_art are enabled only for restype R, get_verk only for S, and
					// pris only for D. An R card therefore has pris disabled, and an S card has
					// enhpris, totpris and pris disabled.
					JTAddItemDifference(temp, differences, "lager", (s_restype == "R"));

					JTAddItemDifference(temp, differences, "get_art", (s_restype == "R"));
					JTAddItemDifference(temp, differences, "get_verk", (s_restype == "S"));

					JTAddItemDifference(temp, differences, "enhpris", b_priceenabled);
					JTAddItemDifference(temp, differences, "totpris", b_priceenabled);

					JTAddItemDifference(temp, differences, "pris", (s_restype == "D"));
					if (s_gridtype == "RESFORJOBU_LAY")
					{
						JTAddItemDifference(temp, differences, "basval_pris", (s_restype == "D"));
					}

					// On RESFORJOBU_LAY cards with status I, hours and quantity are locked
					// whatever the restype. Otherwise timer follows restype P and antall follows
					// the price rule. RESFORJOB_LAY matches neither branch.
					if (s_gridtype == "RESFORJOBU_LAY" && s_status == "I")
					{
						JTAddItemDifference(temp, differences, "timer", false);
						JTAddItemDifference(temp, differences, "antall", false);
					}
					else if (s_gridtype == "RESFORJS_LAY" || s_gridtype == "RESFORJOBU_LAY")
					{
						JTAddItemDifference(temp, differences, "timer", (s_restype == "P"));
						JTAddItemDifference(temp, differences, "antall", b_priceenabled);
					}


					if (this.s_gridtype == "RESFORJOB_LAY" || this.s_gridtype == "RESFORJOBU_LAY")
					{
						JTAddItemDifference(temp, differences, "timer_est", (s_restype == "P"));
						JTAddItemDifference(temp, differences, "antall_est", b_priceenabled);
					}

					// S rows lose konto, kostnadssted and person_k, and on RESFORJS_LAY also dato
					// and antall. Other restypes have their reservation fields disabled, except on
					// RESFORJS_LAY.
					if (s_restype == "S")
					{
						try
						{
							JTAddItemDifference(temp, differences, "konto", false);
							JTAddItemDifference(temp, differences, "kostnadssted", false);
							JTAddItemDifference(temp, differences, "person_k", false);
						}
						catch { }

						if (s_gridtype == "RESFORJS_LAY")
						{
							JTAddItemDifference(temp, differences, "dato", false);
							JTAddItemDifference(temp, differences, "antall", false);
						}
					}
					else
					{
						if (s_gridtype != "RESFORJS_LAY")
						{
							JTAddItemDifference(temp, differences, "reservert", false);
							JTAddItemDifference(temp, differences, "fra_dato", false);
							JTAddItemDifference(temp, differences, "til_dato", false);
							JTAddItemDifference(temp, differences, "res_id", false);
							JTAddItemDifference(temp, differences, "res_dato", false);
						}
					}

				}
				else if ((this.s_gridtype.Length > 5 && this.s_gridtype.Substring(0, 5) == "TILS_") || this.s_gridtype == "TILSTAND_U_LAY")
				{
					DataRow drr = (DataRow)((ColumnView)(LayoutView)base.MainView).GetDataRow(e.RowHandle);
					int i_paramnr = 0;

					// An empty paramnr counts as 0, which matches neither branch below.
					if (drr["paramnr"].ToString().Length > 0)
					{
						i_paramnr = Convert.ToInt32(drr["paramnr"]);
					}

					bool b_equiprel = false;

					// A row tied to equipment has a non-empty uts_objectid.
					if (drr["uts_objectid"].ToString().Length > 0)
					{
						b_equiprel = true;
					}

					// A negative paramnr marks a row with only bound fields, so the value and
					// limit fields are switched off. A paramnr of 0 matches neither branch and
					// changes nothing.
					if (i_paramnr < 0) //We only have bound fields
					{
						try
						{
							// TILSTAND_U_LAY cards lose their limit and action fields. The other
							// condition types only adjust their display fields.
							if (this.s_gridtype == "TILSTAND_U_LAY")
							{
								JTAddItemDifference(temp, differences, "ovre_verdi", false);
								JTAddItemDifference(temp, differences, "nedre_verdi", false);
								JTAddItemDifference(temp, differences, "ovre_verdi_string", false);
								JTAddItemDifference(temp, differences, "nedre_verdi_string", false);

								JTAddItemDifference(temp, differences, "aksjon", false);
							}
							else
							{
								// dsp_uts_objectid is enabled only on rows tied to equipment.
								JTAddItemDifference(temp, differences, "dsp_uts_objectid", b_equiprel);

								if (this.s_gridtype.IndexOf("TILS_T") > -1)
								{
									JTAddItemDifference(temp, differences, "dsp_nedre", false);
									JTAddItemDifference(temp, differences, "dsp_ovre", false);
									JTAddItemDifference(temp, differences, "dsp_tilstand", false);


									// paramnr -1 also disables dsp_tilstand2, and -2 disables
									// dsp_tilstand3.
									if (i_paramnr == -1)
									{
										JTAddItemDifference(temp, differences, "dsp_tilstand2", false);
									}
									else if (i_paramnr == -2)
									{
										JTAddItemDifference(temp, differences, "dsp_tilstand3", false);
									}
								}

								if (this.s_gridtype == "TILS_T_JU_LAY")
								{
									JTAddItemDifference(temp, differences, "verdi_tekst", false);
									JTAddItemDifference(temp, differences, "nyfeil_objectid", false);
								}
							}
						}
						catch { }
					}
					else if (i_paramnr > 0)
					{
						try
						{
							bool b_newdef = true;

							// Parameter rows always have the two extra condition displays
							// disabled.
							JTAddItemDifference(temp, differences, "dsp_uts_objectid", b_equiprel);
							JTAddItemDifference(temp, differences, "dsp_tilstand2", false);
							JTAddItemDifference(temp, differences, "dsp_tilstand3", false);

							string s_tilstandid = "0";
							// The condition id is taken by table: objectid for t160 tables, and
							// tilst_objectid for t246, t161 or any table with that column.
							// Otherwise it stays "0".
							if (drr.Table.TableName.ToLower().IndexOf("t160tilstander") > -1)
							{
								s_tilstandid = drr["objectid"].ToString();
							}
							else if (drr.Table.TableName.ToLower().IndexOf("t246js_tilstander") > -1)
							{
								s_tilstandid = drr["tilst_objectid"].ToString();
							}
							else if (drr.Table.TableName.ToLower().IndexOf("t161tilstander_verdi") > -1)
							{
								s_tilstandid = drr["tilst_objectid"].ToString();
							}
							else if (drr.Table.Columns.Contains("tilst_objectid"))
							{
								s_tilstandid = drr["tilst_objectid"].ToString();
							}

							int i_paramnr1 = 0;

							// GetCondType returns the condition type and fills a parameter number
							// by ref. Here only the type is used.
							string s_tilsttype = cCondition.GetCondType(activeconn, cFunctions.ObjectIdToString(s_tilstandid), ref i_paramnr1);

							string s_jobstatus = "";
							// The job status is read from the first t24jobb_historikk row when the
							// object has one, and stays empty otherwise.
							if (dataval_object.DSObject.Tables.Contains("t24jobb_historikk") && dataval_object.DSObject.Tables["t24jobb_historikk"].Rows.Count > 0)
							{
								s_jobstatus = this.dataval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["status_k"].ToString();
							}

							if (s_gridtype == "TILS_T_JU_LAY")
							{
								// On TILS_T_JU_LAY, nyfeil_objectid is enabled only when the row
								// already has a value there.
								if (drr["nyfeil_objectid"].ToString().Length == 0)
								{
									b_newdef = false;
								}

								JTAddItemDifference(temp, differences, "nyfeil_objectid", b_newdef);
							}

							// Type C conditions have their limits, action and last-reading fields
							// disabled.
							if (s_tilsttype == "C")
							{
								JTAddItemDifference(temp, differences, "dsp_nedre", false);
								JTAddItemDifference(temp, differences, "dsp_ovre", false);
								JTAddItemDifference(temp, differences, "nedre_verdi", false);
								JTAddItemDifference(temp, differences, "ovre_verdi", false);
								JTAddItemDifference(temp, differences, "nedre_verdi_string", false);
								JTAddItemDifference(temp, differences, "ovre_verdi_string", false);

								JTAddItemDifference(temp, differences, "aksjon", false);

								JTAddItemDifference(temp, differences, "siste_verdi", false);
								JTAddItemDifference(temp, differences, "dsp_siste_verdi", false);

								JTAddItemDifference(temp, differences, "siste_dato", false);
								JTAddItemDifference(temp, differences, "dsp_siste", false);
								JTAddItemDifference(temp, differences, "dsp_siste_dato", false);

								if (s_gridtype == "TILS_T_JU_LAY")
								{
									JTAddItemDifference(temp, differences, "verdi_string", false);
								}
							}
							else
							{
								if (this.s_gridtype == "TILS_T_JU_LAY")
								{
									JTAddItemDifference(temp, differences, "verdi_tekst", false);
								}
							}




							// A job with status_k "I" locks the reading fields on every condition
							// card.
							if (s_jobstatus == "I")
							{
								if (s_gridtype == "TILS_T_JU_LAY")
								{
									JTAddItemDifference(temp, differences, "verdi_string", false);
								}
								else if (s_gridtype == "TILS_S_JU_LAY")
								{
									JTAddItemDifference(temp, differences, "verdi", false);
								}

								JTAddItemDifference(temp, differences, "avlest_dato", false);
								JTAddItemDifference(temp, differences, "get_tilst", false);
							}

						}
						catch { }
					}
				}
			}
		}


		private void cJTDetailGridControl_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
		{
			// Attached only when b_varcolexists is set and the view is a plain grid.
			e.RepositoryItem = this.GetSpesialRepItem(e.Column, e.RowHandle);

		}

		private void cJTDetailGridControl_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Layout.Events.LayoutViewCustomRowCellEditEventArgs e)
		{
			// The layout overload is attached together with CustomCardLayout and uses the same
			// editor choice.
			e.RepositoryItem = this.GetSpesialRepItem(e.Column, e.RowHandle);
		}

		/// <summary>
		/// Picks the editor for one cell of a grid that has variable column editors. Editors are
		/// cached in ht_spesial_rep_items under a key built from the column and row, so repeated
		/// paints reuse one editor per key instead of building a new one. Falls back to the
		/// column's own ColumnEdit when no rule matches.
		/// </summary>
		private DevExpress.XtraEditors.Repository.RepositoryItem GetSpesialRepItem(
										DevExpress.XtraGrid.Columns.GridColumn col, int i_row)
		{
			// The default is the column's own editor. Every branch below either keeps it or
			// replaces it.
			DevExpress.XtraEditors.Repository.RepositoryItem rep = col.ColumnEdit;

			cControl colcontrol = (cControl)col.Tag;

			if (colcontrol != null)
			{
				// Only VARCOMBOBOX columns and DSPSQL VARCOLEDIT columns go further. All other
				// columns keep their ColumnEdit.
				if (colcontrol.FieldType == "VARCOMBOBOX" || colcontrol.DSPSQL == "VARCOLEDIT")
				{
					DataRow drr = ((ColumnView)base.MainView).GetDataRow(i_row);

					// Condition limit columns get a lookup only when the row's condition is of
					// type D.
					if (colcontrol.DSPSQL == "TILST_OVRE" || colcontrol.DSPSQL == "TILST_NEDRE" || colcontrol.DSPSQL == "TILST_AVL" || colcontrol.DSPSQL == "TILST_DEF")
					{
						string s_tilstid = "0";
						int i_pno = 0;

						// The condition id is taken by table name as in the card layout. t159 rows
						// give their paramnr directly instead.
						if (drr.Table.TableName.ToLower().IndexOf("t160tilstander") > -1)
						{
							s_tilstid = drr["objectid"].ToString();
						}
						else if (drr.Table.TableName.ToLower().IndexOf("t246js_tilstander") > -1)
						{
							s_tilstid = drr["tilst_objectid"].ToString();
						}
						else if (drr.Table.TableName.ToLower().IndexOf("t161tilstander_verdi") > -1)
						{
							s_tilstid = drr["tilst_objectid"].ToString();
						}
						else if (drr.Table.TableName.ToLower().IndexOf("t159tilstandsparam") > -1)
						{
							if (drr["paramnr"].ToString().Length > 0)
							{
								i_pno = Convert.ToInt32(drr["paramnr"]);
							}
						}
						else if (drr.Table.Columns.Contains("tilst_objectid"))
						{
							s_tilstid = drr["tilst_objectid"].ToString();
						}

						// GetCondType can overwrite i_pno by ref, and the cache key below uses the
						// updated value.
						string s_tilsttype = cCondition.GetCondType(activeconn, cFunctions.ObjectIdToString(s_tilstid), ref i_pno);

						if (s_tilsttype == "D")
						{
							// The cache key is the DSPSQL tag plus the parameter number returned
							// by GetCondType. For example, "TILST_OVRE" with i_pno 4 gives the key
							// "TILST_OVRE4". All rows with that parameter share one lookup,
							// refilled here from the current row.
							if (ht_spesial_rep_items.ContainsKey(colcontrol.DSPSQL + i_pno.ToString()))
							{
								rep = (DevExpress.XtraEditors.Repository.RepositoryItem)ht_spesial_rep_items[colcontrol.DSPSQL + i_pno.ToString()];

								if (drr != null)
								{
									((cJTRepositoryItemLookUpEditor)rep).PopulateCombo(drr);
								}
							}
							else
							{
								// A new lookup gets the grid type, caption, width and control
								// settings of its column.
								cJTRepositoryItemLookUpEditor itm = new cJTRepositoryItemLookUpEditor(activeconn, this.s_gridtype, col.Caption, col.Width, colcontrol);
								((RepositoryItem)itm).Name = "repository" + col.Name;

								// Dynamic lookups are also kept in al_dynamiccombos, so that
								// DBValObject and UpdateData can repoint or refill them when the
								// master object changes.
								if (itm.Dynamic)
								{
									if (this.al_dynamiccombos == null)
									{
										this.al_dynamiccombos = new System.Collections.ArrayList();
									}

									this.al_dynamiccombos.Add(itm);
									this.b_dynamiccomboexists = true;
								}

								((RepositoryItem)itm).NullText = string.Empty;


								if (drr != null)
								{
									// The new lookup is filled from the row before it is cached,
									// so the first cell shows its values at once.
									itm.PopulateCombo(drr);
								}

								rep = itm;

								// The key is checked again before Add, because Hashtable.Add
								// throws on a duplicate key.
								if (!ht_spesial_rep_items.ContainsKey(colcontrol.DSPSQL + i_pno.ToString()))
								{
									ht_spesial_rep_items.Add(colcontrol.DSPSQL + i_pno.ToString(), rep);
								}

								((RepositoryItem)itm).KeyDown += new System.Windows.Forms.KeyEventHandler(this.ReLookUp_KeyDown);
							}
						}
					}
					else if (colcontrol.DSPSQL == "TILSTPARAM")
					{
						// Only the beskrivelse and tilst_objectid_tekst columns of TILSTPARAM get
						// special editors. Other columns keep ColumnEdit.
						if (colcontrol.FieldName.ToLower() == "beskrivelse" || colcontrol.FieldName.ToLower() == "tilst_objectid_tekst")
						{
							string s_err = "OK";

							try
							{
								DataRow drtilst = ((ColumnView)base.MainView).GetDataRow(i_row);

								// The current text of the cell is kept to check it against the new
								// list.
								string s_val = drtilst[colcontrol.FieldName].ToString();

								string s_objectid_uts = drtilst["uts_objectid"].ToString();

								// An empty or "0" uts_objectid means the row has no equipment
								// relation. In that case the cell gets no editor (rep = null), and
								// the display text is cleared except on paramnr -3 rows.
								if (s_objectid_uts.Length > 0 && s_objectid_uts != "0")
								{
									// equiprel_fetched works as a per-row "editor already built"
									// flag. Once it is set, later paints take the cached editor
									// from the else branch and skip the database query. The
									// validating handler clears this flag when the k-codes change
									// the equipment.
									if (drtilst["equiprel_fetched"].ToString().Length == 0)
									{

										DevExpress.XtraEditors.Repository.RepositoryItem rbx = null;

										string s_ht_key = "";

										if (s_objectid_uts.Length > 0)
										{
											// The key includes the equipment objid, so rows that
											// point to different equipment never share a list.
											s_ht_key = colcontrol.DSPSQL + colcontrol.FieldName + s_objectid_uts;
										}

										// A cached editor for this column and equipment is reused,
										// and its contents are rebuilt below.
										if (ht_spesial_rep_items.ContainsKey(s_ht_key))
										{
											rbx = (DevExpress.XtraEditors.Repository.RepositoryItem)ht_spesial_rep_items[s_ht_key];
										}

										// beskrivelse gets an MRU list of the descriptions of t160
										// conditions with paramnr below -2 for this equipment.
										if (colcontrol.FieldName.ToLower() == "beskrivelse")
										{
											DataSet ds_new = new DataSet();

											string s_sql = "";
											if (s_objectid_uts.Length > 0)
											{
												// The objid goes through SqlNumber, so a non-numeric
												// uts_objectid throws into the catch, which shows
												// the message.
												s_sql = "select beskrivelse from t160tilstander where paramnr < -2 and uts_objectid = " + SqlNumber(s_objectid_uts) + " order by 1";
											}

											if (s_sql.Length > 0)
											{
												s_err = activeconn.GetDataSet(ds_new, null, s_sql);

												if (s_err != "OK")
												{
													throw new DatabaseException(s_err);
												}
											}


											if (ds_new.Tables[0] != null)
											{
												DevExpress.XtraEditors.Repository.RepositoryItemMRUEdit mru = null;

												if (rbx != null)
												{
													mru = (DevExpress.XtraEditors.Repository.RepositoryItemMRUEdit)rbx;
												}
												else
												{
													mru = new DevExpress.XtraEditors.Repository.RepositoryItemMRUEdit();
												}


												// A cached MRU editor is emptied first, so it never
												// keeps the items of an earlier build.
												mru.Items.Clear();

												ArrayList al = new ArrayList();

												// The rows are read back to front, so the item list
												// holds the query's order reversed.
												for (int i = ds_new.Tables[0].Rows.Count - 1; i >= 0; i--)
												{
													DataRow dr_edit = ds_new.Tables[0].Rows[i];

													al.Add(dr_edit[0].ToString());

												}

												mru.Items.AddRange(al);

												rep = mru;
											}
										}
										else if (colcontrol.FieldName.ToLower() == "tilst_objectid_tekst")
										{
											// tilst_objectid_tekst gets a lookup of parameters and
											// conditions for this equipment.
											string s_sql = "";

											// Parameters with no condition row yet for this
											// equipment get a "(new)"-style suffix from the
											// message table. The union then adds the conditions
											// that already exist, keyed by their objectid.
											string historikkText = " || ' (" + cJTApplicationText.GetUserMessage("MNew") + ")'";

											string s_uts_number = SqlNumber(s_objectid_uts);

											// Codes are paramnr for new parameters and objectid
											// for existing conditions, both turned into text by
											// isyNumberToString, so the union has one column type.
											// RelCodeWhere adds the equipment's relation filter,
											// and paramnr -3 is left out of the existing part.
											s_sql = "select " + isyDBC.isyNumberToString("p.paramnr") + " Kode, p.beskrivelse_" + cStartData.LangSuffix + historikkText + " Navn " +
												" from t159tilstandsparam p " +
												"where" + cCodeEquipRelations.RelCodeWhere(activeconn, s_uts_number) +
												"and p.paramnr >= 0 and " + isyDBC.isyNvl("p.kategori", "'TILST'") + " = 'TILST' " +
												" and p.paramnr not in (select t.paramnr from t160tilstander t where uts_objectid = " + s_uts_number + ") " +
												"union " +
												" select " + isyDBC.isyNumberToString("t.objectid") + " Kode, " + isyDBC.isyNvl("t.beskrivelse", "p.beskrivelse_" + cStartData.LangSuffix) + " Navn" +
												" from t159tilstandsparam p, t160tilstander t where p.paramnr = t.paramnr and p.paramnr <> -3 and t.uts_objectid = " + s_uts_number +
												" order by 2";

											cJTRepositoryItemLookUpEditor mru = null;

											if (rbx != null)
											{
												mru = (cJTRepositoryItemLookUpEditor)rbx;
											}
											else
											{
												// A new lookup is only made when none is cached.
												// Dynamic ones are also tracked in al_dynamiccombos.
												mru = new cJTRepositoryItemLookUpEditor(activeconn, this.s_gridtype, col.Caption, col.Width, colcontrol);
												((RepositoryItem)mru).Name = "repository" + col.Name;

												if (mru.Dynamic)
												{
													if (this.al_dynamiccombos == null)
													{
														this.al_dynamiccombos = new System.Collections.ArrayList();
													}

													this.al_dynamiccombos.Add(mru);
													this.b_dynamiccomboexists = true;
												}

												((RepositoryItem)mru).NullText = string.Empty;

											}

											if (drr != null)
											{
												// PopulateCombo with SQL fills the lookup's
												// DataSource, which the check below reads as a
												// DataTable.
												mru.PopulateCombo(s_sql);
											}

											// When the stored value is not a code in the new list,
											// the text column is rebuilt. It uses the condition
											// found from the parameter number, or else the row's
											// tilst_objectid.
											if (mru.DataSource != null)
											{
												// KODE is matched through DataTable.Select, where
												// the value sits inside a quoted literal, so its
												// single quotes are doubled.
												if (((System.Data.DataTable)mru.DataSource).Select("KODE='" + EscapeSqlText(s_val) + "'").Length == 0)
												{
													string s_cond = "";
													string s_param = "";

													if (s_val.Length > 0)
													{
														// A stored value that is a parameter number is
														// mapped to the equipment's condition for that
														// parameter. When no condition is found, the
														// parameter number itself is written back.
														s_param = FDVSQL.cCondition.GetParamNr(activeconn, s_val);
														s_cond = cCondition.GetCondFromEqPar(activeconn, s_objectid_uts, s_param);

													}
													else if (drr["tilst_objectid"].ToString().Length > 0)
													{
														s_cond = drr["tilst_objectid"].ToString();
													}

													if (s_cond.Length > 0)
													{
														if (drr["tilst_objectid_tekst"].ToString() != s_cond)
														{
															drr["tilst_objectid_tekst"] = s_cond;
														}
													}
													else
													{
														if (drr["tilst_objectid_tekst"].ToString() != s_param)
														{
															drr["tilst_objectid_tekst"] = s_param;
														}
													}
												}
												else if (drr["tilst_objectid_tekst"].ToString() != s_val && s_val.Length > 0)
												{
													drr["tilst_objectid_tekst"] = s_val;
												}
											}

											rep = mru;
										}

										// The cache key joins DSPSQL, field name and equipment
										// objid, the same key used to look it up above.
										if (!ht_spesial_rep_items.ContainsKey(colcontrol.DSPSQL + colcontrol.FieldName + s_objectid_uts))
										{
											ht_spesial_rep_items.Add(colcontrol.DSPSQL + colcontrol.FieldName + s_objectid_uts, rep);

										}

										// The flag write on an unchanged row is followed by
										// AcceptChanges. This keeps the row from looking edited,
										// so it is not picked up as a pending change on save. A
										// row that is already modified keeps its state.
										if (drtilst.RowState == DataRowState.Unchanged)
										{
											drtilst["equiprel_fetched"] = "J";

											drtilst.AcceptChanges();
										}
										else
										{
											drtilst["equiprel_fetched"] = "J";
										}
									}
									else
									{
										// Once the flag is set, the cached editor is returned
										// without a query. If the cache has no entry, the column's
										// own editor stays.
										if (ht_spesial_rep_items.ContainsKey(colcontrol.DSPSQL + colcontrol.FieldName + s_objectid_uts))
										{
											rep = (DevExpress.XtraEditors.Repository.RepositoryItem)ht_spesial_rep_items[colcontrol.DSPSQL + colcontrol.FieldName + s_objectid_uts];
										}

									}


								}
								else
								{

									if (drtilst["paramnr"].ToString() != "-3")
									{
										drtilst["tilst_objectid_tekst"] = System.DBNull.Value;
									}



									// With no equipment relation, the cell gets no special editor.
									rep = null;
								}
							}
							catch (System.Exception exc)
							{
								cUserMessage.ShowMessage(exc.Message);
							}
						}
					}
					else if (colcontrol.DSPSQL == "RELDEFECT")
					{
						DataRow drtilst = ((ColumnView)base.MainView).GetDataRow(i_row);
						// A row with nyfeil_objectid builds a hyperlink editor here, and rep is
						// left unchanged.
						if (drtilst["nyfeil_objectid"].ToString().Length > 0)
						{
							cJTRepositoryHyperLinkEdit itm = new cJTRepositoryHyperLinkEdit(activeconn, null);
						}
					}
					else if (colcontrol.DSPSQL == "VARCOLEDIT")
					{
						// Resource tables only reuse editors that are already cached. No editor is
						// built in this branch.
						if (colcontrol.FieldTable == "t135ressurser" || (colcontrol.FieldTable == "t186ant_js_ressurser"))
						{
							DataRow drr_dr = ((ColumnView)base.MainView).GetDataRow(i_row);

							// Resource rows share one editor per field and restype. For example,
							// field "antall" on a restype "p" row gives the key "ANTALL_P". Only
							// editors already in the cache are used here.
							if (ht_spesial_rep_items.ContainsKey(colcontrol.FieldName.ToUpper() + "_" + drr_dr["restype"].ToString().ToUpper()))
							{
								rep = (DevExpress.XtraEditors.Repository.RepositoryItem)ht_spesial_rep_items[colcontrol.FieldName.ToUpper() + "_" + drr_dr["restype"].ToString().ToUpper()];
							}
						}
						else if (colcontrol.FieldTable == "t268dok_tilgang")
						{
							DataRow drr_dr = ((ColumnView)base.MainView).GetDataRow(i_row);

							// Access rows work the same way, keyed by the field name and the row's
							// tilgangsnivaa, both upper-cased.
							if (ht_spesial_rep_items.ContainsKey(colcontrol.FieldName.ToUpper() + "_" + drr_dr["tilgangsnivaa"].ToString().ToUpper()))
							{
								rep = (DevExpress.XtraEditors.Repository.RepositoryItem)ht_spesial_rep_items[colcontrol.FieldName.ToUpper() + "_" + drr_dr["tilgangsnivaa"].ToString().ToUpper()];
							}
						}
						else if (colcontrol.FieldTable == "std_taskproc_det")
						{
							DataRow dr_taskproc = ((ColumnView)base.MainView).GetDataRow(i_row);

							// The task-procedure key joins the field, fieldtype, taskproc_code and
							// isyindex. For example, "VALUE_COMBOBOX_T1" followed by index 3 gives
							// "VALUE_COMBOBOX_T13". There is no separator before the index.
							if (ht_spesial_rep_items.ContainsKey(colcontrol.FieldName.ToUpper() + "_" + dr_taskproc["fieldtype"].ToString().ToUpper() + "_" + dr_taskproc["taskproc_code"].ToString().ToUpper() + dr_taskproc["isyindex"].ToString()))
							{
								rep = (DevExpress.XtraEditors.Repository.RepositoryItem)ht_spesial_rep_items[colcontrol.FieldName.ToUpper() + "_" + dr_taskproc["fieldtype"].ToString().ToUpper() + "_" + dr_taskproc["taskproc_code"].ToString().ToUpper() + dr_taskproc["isyindex"].ToString()];
							}
							else
							{
								// COMBOBOX rows get a lookup filled from std_taskproc_det_values
								// for this task procedure code and index, ordered by value_code.
								if (dr_taskproc["fieldtype"].ToString().ToUpper() == "COMBOBOX")
								{
									rep = new cJTRepositoryItemLookUpEditor(activeconn, this.s_gridtype, col.Caption,
										 col.Width, colcontrol);

									((cJTRepositoryItemLookUpEditor)rep).KeyDown += new KeyEventHandler(this.rep_return_KeyDown);

									// isyindex goes through SqlNumber, so a non-numeric index
									// throws out of this method.
									string s_sql = "select value_text, description_" + cStartData.LangSuffix +
										" from std_taskproc_det_values where taskproc_code = '" + EscapeSqlText(dr_taskproc["taskproc_code"].ToString()) + "' and isyindex = " +
										SqlNumber(dr_taskproc["isyindex"].ToString()) + " order by value_code";

									((cJTRepositoryItemLookUpEditor)rep).PopulateCombo(s_sql, true);
									((RepositoryItem)(cJTRepositoryItemLookUpEditor)rep).NullText = string.Empty;


								}
								else if (dr_taskproc["fieldtype"].ToString().ToUpper() == "MEMOEDIT")
								{
									DevExpress.XtraEditors.Repository.RepositoryItem rep_mem = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
									// Memo cells open the larger memo editor on double click.
									rep_mem.DoubleClick += new EventHandler(this.reTextEd_DoubleClick);

									rep = rep_mem;

								}
								else if (dr_taskproc["fieldtype"].ToString().ToUpper() == "NUMBER")
								{
									// Number cells are right-aligned with the numeric mask "n".
									DevExpress.XtraEditors.Repository.RepositoryItemTextEdit rep_num = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
									rep_num.Appearance.Options.UseTextOptions = true;
									rep_num.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;

									rep_num.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;

									string mask = "n";

									rep_num.Mask.EditMask = mask;

									rep = rep_num;
								}

								// A fieldtype other than COMBOBOX, MEMOEDIT or NUMBER leaves rep
								// as the column's ColumnEdit, and that editor gets cached under
								// this key too.
								if (rep != null)
								{
									ht_spesial_rep_items.Add(colcontrol.FieldName.ToUpper() + "_" + dr_taskproc["fieldtype"].ToString().ToUpper() + "_" + dr_taskproc["taskproc_code"].ToString().ToUpper() + dr_taskproc["isyindex"].ToString(), rep);
								}
							}
						}
					}
					else
					{
						// The general case gives every data row its own lookup, keyed by the field
						// name and the row's primary-key values.
						DataRow drr_dr = ((ColumnView)base.MainView).GetDataRow(i_row);

						if (drr_dr != null)
						{
							string s_key = "";

							bool b_foundpkfields = false;

							// The primary-key field list for each table is cached in the static
							// cISYEObject.ht_pkfields. It is filled once from the first source
							// that has it: the cache, a fixed list for t156konteringselement, a
							// "PKFIELD:" list in DSPSQL, or the isyfdvtabpkfields table. A second
							// Add for the same table would throw, so each branch runs only when
							// the table is not yet cached.
							if (FDVSQL.cISYEObject.ht_pkfields.ContainsKey(drr_dr.Table.TableName.ToLower()))
							{
								b_foundpkfields = true;
							}
							else if (drr_dr.Table.TableName.ToLower() == "t156konteringselement")
							{
								//Special handling of this table because primary key is not defined in the database. ObjectID, Seq_Nr
								string[] values = { "objectid", "seq_nr" };

								cISYEObject.ht_pkfields.Add(drr_dr.Table.TableName.ToLower(), values);

								b_foundpkfields = true;
							}

							else if (colcontrol.DSPSQL.StartsWith("PKFIELD:"))
							{
								System.Collections.ArrayList needStopped = new System.Collections.ArrayList();

								cObject.DecodeCommaSeparatedValues(ref needStopped, colcontrol.DSPSQL.Substring(8));

								// The "PKFIELD:" text after the prefix is split into field names.
								// An empty list caches nothing, so the key stays empty.
								if (needStopped.Count > 0)
								{
									string[] values = new string[needStopped.Count];

									for (int ikeyvalues = 0; ikeyvalues < needStopped.Count; ikeyvalues++)
									{
										values[ikeyvalues] = needStopped[ikeyvalues].ToString();
									}

									cISYEObject.ht_pkfields.Add(drr_dr.Table.TableName.ToLower(), values);

									b_foundpkfields = true;
								}
							}
							else
							{
								// Table names with a suffix are mapped to their base table before
								// the key lookup, for example "T135RESSURSER_2" becomes
								// "T135RESSURSER".
								string tablename1 = drr_dr.Table.TableName.ToUpper();

								if (tablename1.StartsWith("T135RESSURSER"))
								{
									tablename1 = "T135RESSURSER";
								}

								if (tablename1.StartsWith("T186ANT_JS_RESSURSER"))
								{
									tablename1 = "T186ANT_JS_RESSURSER";
								}

								if (tablename1 == "LEASEADD_ENK")
								{
									tablename1 = "LEASEADD";
								}

								if (tablename1 == "LEASESUB_ENK")
								{
									tablename1 = "LEASESUB";
								}

								// Primary-key columns are read in key order, so the same row
								// always gives the same key.
								DataTable dt_key = HelpClasses.GetDataTable(string.Format("select column_name from isyfdvtabpkfields where table_name = '{0}' order by position", EscapeSqlText(tablename1)));

								if (dt_key.Rows.Count > 0)
								{
									string[] values = new string[dt_key.Rows.Count];

									int i_key = 0;

									foreach (DataRow dr_key in dt_key.Rows)
									{
										values[i_key] = dr_key[0].ToString();
										i_key++;
									}

									cISYEObject.ht_pkfields.Add(drr_dr.Table.TableName.ToLower(), values);

									b_foundpkfields = true;
								}
							}

							if (b_foundpkfields)
							{
								// A cached table with an empty field list gives an empty key, and
								// the default editor.
								string[] pkFields = (string[])cISYEObject.ht_pkfields[drr_dr.Table.TableName.ToLower()];

								if (pkFields.Length > 0)
								{
									for (int i = 0; i < pkFields.Length; i++)
									{
										if (drr_dr.Table.Columns.Contains(pkFields[i]))
										{
											// The row key is made of the pk values, each with a
											// "+" before it. For example, objectid 17 and seq_nr 2
											// give "+17+2". Key columns that the table lacks are
											// skipped. With no key value, the row keeps the
											// default editor.
											s_key = s_key + "+" + drr_dr[pkFields[i]].ToString();
										}
									}
								}
							}

							if (s_key.Length > 0)
							{
								if (ht_spesial_rep_items.ContainsKey(colcontrol.FieldName.ToUpper() + s_key))
								{
									// The cached lookup is filled again from the current row on
									// each call, because rows that share a key can still change
									// their values.
									rep = (DevExpress.XtraEditors.Repository.RepositoryItem)ht_spesial_rep_items[colcontrol.FieldName.ToUpper() + s_key];

									if (drr_dr != null)
									{
										// When the master object has a first row, that row goes to
										// PopulateCombo together with the detail row, so the list
										// can depend on both.
										if (this.dataval_object != null && dataval_object.DSObject.Tables[dataval_object.ObjectTableName] != null && dataval_object.DSObject.Tables[dataval_object.ObjectTableName].Rows.Count > 0)
										{
											DataRow drr_obj = dataval_object.DSObject.Tables[dataval_object.ObjectTableName].Rows[0];

											((cJTRepositoryItemLookUpEditor)rep).PopulateCombo(drr_dr, drr_obj);
										}
										else
										{
											((cJTRepositoryItemLookUpEditor)rep).PopulateCombo(drr_dr);
										}
									}
									else
									{
										if (this.dataval_object != null && dataval_object.DSObject.Tables[dataval_object.ObjectTableName] != null && dataval_object.DSObject.Tables[dataval_object.ObjectTableName].Rows.Count > 0)
										{
											DataRow drr_obj = dataval_object.DSObject.Tables[dataval_object.ObjectTableName].Rows[0];

											((cJTRepositoryItemLookUpEditor)rep).PopulateCombo(drr_obj);
										}
									}
								}
								else
								{
									// A missing key builds a new lookup, fills it and caches it
									// under the field-plus-key name.
									cJTRepositoryItemLookUpEditor itm = new cJTRepositoryItemLookUpEditor(activeconn, this.s_gridtype, col.Caption, col.Width, colcontrol);
									((RepositoryItem)itm).Name = "repository" + col.Name;

									if (itm.Dynamic)
									{
										if (this.al_dynamiccombos == null)
										{
											this.al_dynamiccombos = new System.Collections.ArrayList();
										}

										this.al_dynamiccombos.Add(itm);
										this.b_dynamiccomboexists = true;
									}


									((RepositoryItem)itm).NullText = string.Empty;


									if (drr_dr != null)
									{
										if (this.dataval_object != null && dataval_object.DSObject.Tables[dataval_object.ObjectTableName] != null && dataval_object.DSObject.Tables[dataval_object.ObjectTableName].Rows.Count > 0)
										{
											DataRow drr_obj = dataval_object.DSObject.Tables[dataval_object.ObjectTableName].Rows[0];
											itm.PopulateCombo(drr_dr, drr_obj);
										}
										else
										{
											itm.PopulateCombo(drr_dr);
										}
									}
									else
									{
										if (this.dataval_object != null && dataval_object.DSObject.Tables[dataval_object.ObjectTableName] != null && dataval_object.DSObject.Tables[dataval_object.ObjectTableName].Rows.Count > 0)
										{
											DataRow drr_obj = dataval_object.DSObject.Tables[dataval_object.ObjectTableName].Rows[0];

											itm.PopulateCombo(drr_obj);
										}
									}

									((RepositoryItem)itm).KeyDown += new System.Windows.Forms.KeyEventHandler(this.ReLookUp_KeyDown);


									rep = itm;

									// The key is checked again before Add, because a second Add of
									// the same key would throw.
									if (!ht_spesial_rep_items.ContainsKey(colcontrol.FieldName.ToUpper() + s_key))
									{
										ht_spesial_rep_items.Add(colcontrol.FieldName.ToUpper() + s_key, rep);
									}
								}
							}
						}
					}
				}
			}

			// Returns the chosen editor. This can be null for TILSTPARAM rows without equipment.
			return rep;
		}

		private void ReLookUp_KeyDown(object sender, KeyEventArgs e)
		{
			// Delete or Backspace on a lookup clears its value to null, the same as
			// rep_return_KeyDown.
			if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
			{
				BaseEdit edit = (BaseEdit)sender;
				edit.EditValue = null;
			}

		}

		/// <summary>
		/// Binds to ColTableName when it exists. Otherwise it binds to the only table, for ISYE
		/// grids or when no column setup was found. With a master binding, this grid becomes a
		/// child of the master under the relation named s_gridtype, and s_masterCategory is set
		/// from the master's grid type.
		/// </summary>
		private void SetDataBinding()
		{
			// The dataset table named ColTableName wins whenever it exists.
			if (ds_colvaluesobj != null && ds_colvaluesobj.Tables[ColTableName] != null)
			{
				grid_binding = new BindingSource(ds_colvaluesobj, ColTableName);
			}
			else if (s_gridtype.StartsWith("ISYE"))
			{
				// For ISYE grids without that table, a dataset with more than one table leaves
				// grid_binding unchanged.
				if (ds_colvaluesobj.Tables.Count == 1)
				{
					grid_binding = new BindingSource(ds_colvaluesobj, ds_colvaluesobj.Tables[0].TableName);
				}
			}
			else
			{
				// The same single-table fallback for other grids, but only while no column setup
				// was found.
				if (!b_listconfigfound && ds_colvaluesobj != null && ds_colvaluesobj.Tables.Count == 1)
				{
					grid_binding = new BindingSource(ds_colvaluesobj, ds_colvaluesobj.Tables[0].TableName);
				}
			}

			if (this.grid_binding != null && this.bs_mastergrid_binding != null)
			{
				// Each master grid type maps to one category code, which CopyPrompts needs. An
				// unlisted type keeps the earlier value, which starts empty.
				if (s_mastergrid_gridcat == "KODE_UTYPM")
				{
					s_masterCategory = "C";
				}
				else if (s_mastergrid_gridcat == "KODE_UTYPF")
				{
					s_masterCategory = "U";
				}
				else if (s_mastergrid_gridcat == "KODE_UTYPH")
				{
					s_masterCategory = "R";
				}
				else if (s_mastergrid_gridcat == "KODE_UTYPK")
				{
					s_masterCategory = "K";
				}
				else if (s_mastergrid_gridcat == "KODE_UTYPP")
				{
					s_masterCategory = "UTEOBJ";
				}

				else if (s_mastergrid_gridcat == "KODE_MT")
				{
					s_masterCategory = "M";
				}
				else if (s_mastergrid_gridcat == "KODE_PERS")
				{
					s_masterCategory = "PERS";
				}
				else if (s_mastergrid_gridcat == "ISYKODE_OBJGRP")
				{
					s_masterCategory = "OBJGRP";
				}
				else if (s_mastergrid_gridcat == "ISYKODE_STDSKJ")
				{
					s_masterCategory = "STDSKJ";
				}
				else if (s_mastergrid_gridcat == "STDTASKS")
				{
					s_masterCategory = "STDTASKSDET"; 
				}

				// Pointing the child binding at the master BindingSource, with a relation name as
				// DataMember, makes it follow the master's current row. s_gridtype must therefore
				// be the name of a relation of the master table.
				this.grid_binding.DataSource = bs_mastergrid_binding;
				this.grid_binding.DataMember = s_gridtype;

			}

			// base.DataSource is assigned even while grid_binding is null, which leaves the grid
			// unbound.
			base.DataSource = grid_binding;


		}




		/// <summary>
		/// Places a configured column. "Band" starts a new top band, "BandChild" adds a sub-band
		/// under the last band, and other types go into the current band, the layout view, or the
		/// grid. Columns hidden by the equipment caption setup are never added to plain grids.
		/// </summary>
		private void AddOneColumn(NewColums newcol, DevExpress.XtraGrid.Views.BandedGrid.GridBand currentband)
		{
			bool b_visible = true;
			// Every configured column carries a cControl Tag, and its lower-cased field name is
			// the lookup key.
			string s_fieldname = ((cControl)((GridColumn)newcol.Col).Tag).FieldName.ToLower();

			// Equipment caption overrides apply only when checkisyecolumns is E, U, B or P. The
			// main constructor sets B.
			if (checkisyecolumns == "E" || checkisyecolumns == "U" || checkisyecolumns == "B" || checkisyecolumns == "P")
			{

				// The lookup is on the plain name, but the value is read with the suffix. For
				// EQUIPACC this needs a "_equiplist" entry too.
				if (cJTGridControl.ht_equipcaptions.ContainsKey(s_fieldname))
				{
					string s_suffix = "";

					if (s_gridtype == "EQUIPACC")
					{
						s_suffix = "_equiplist";
					}

					// The entry is read with the suffix after the check on the plain name. For
					// EQUIPACC the "_equiplist" entry must therefore exist too.
					cJTGridControl.colinfo ci = (cJTGridControl.colinfo)cJTGridControl.ht_equipcaptions[s_fieldname + s_suffix];

					if (ci.Caption.Length > 0)
					{
						// b_ext chooses the external caption. Either caption is used only when it
						// is non-empty.
						if (b_ext)
						{
							if (ci.ExtCaption.Length > 0)
							{
								((GridColumn)newcol.Col).Caption = ci.ExtCaption;
							}
						}
						else
						{
							if (ci.Caption.Length > 0)
							{
								((GridColumn)newcol.Col).Caption = ci.Caption;
							}
						}
					}
					// The visibility of the entry applies even when it has no caption.
					b_visible = ci.Visible;
				}
			}

			// Bands are only added while the view is banded. Otherwise a Band entry is ignored.
			if (newcol.ColType == "Band")
			{

				if (this.banded)
				{
					bool b_captionexits = false;
					if (((DevExpress.XtraGrid.Views.BandedGrid.GridBand)(newcol.Col)).Caption.Length > 0)
					{
						b_captionexits = true;
					}

					((BandedGridView)((cJTAdvBandedGridView)dgr_det)).Bands.Add((DevExpress.XtraGrid.Views.BandedGrid.GridBand)(newcol.Col));
					currentband = (DevExpress.XtraGrid.Views.BandedGrid.GridBand)newcol.Col;

					if (!b_captionexits)
					{
						currentband.Caption = "";
					}
				}

			}
			else if (newcol.ColType == "BandChild")
			{
				// A BandChild goes under the last top-level band, which must already exist.
				if (this.banded)
				{
					((BandedGridView)((cJTAdvBandedGridView)dgr_det)).Bands[((BandedGridView)((cJTAdvBandedGridView)dgr_det)).Bands.Count - 1].Children.Add((DevExpress.XtraGrid.Views.BandedGrid.GridBand)(newcol.Col));

					currentband = (DevExpress.XtraGrid.Views.BandedGrid.GridBand)newcol.Col;

				}

			}
			else
			{
				// Columns inside a band get a fixed width, so resizing the band does not stretch
				// them.
				if (banded && currentband != null)
				{

					((DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn)(newcol.Col)).OptionsColumn.FixedWidth = true;
					currentband.Columns.Add(((DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn)(newcol.Col)));
				}
				else
				{
					if (this.layouted)
					{
						// Only entries whose type starts with "Column" become layout columns.
						// EmptySpace entries are placed later in the card template.
						if (newcol.ColType.IndexOf("Column") == 0)
						{
							this.dgr_det.Columns.Add(((DevExpress.XtraGrid.Columns.LayoutViewColumn)(newcol.Col)));
						}
					}
					else
					{
						// Hidden columns are never added to plain grids, so they cannot be shown
						// from the column chooser either.
						if (b_visible)
						{
							this.dgr_det.Columns.Add((GridColumn)newcol.Col);

							// ColType values such as "Column_Sum" have the summary kind from index
							// 7 onward. "Sum" shows currency and "PlainSum" a plain number, both
							// to two decimals.
							if (newcol.ColType.Length > 6)
							{
								if (newcol.ColType.Substring(7) == "Sum" || newcol.ColType.Substring(7) == "PlainSum")
								{
									// Each sum column turns on the footer, sums itself there, and
									// adds a group summary that shows under the same column.
									DevExpress.XtraGrid.Views.Grid.GridView gvsum = (GridView)this.dgr_det;
									gvsum.OptionsView.ShowFooter = true;
									gvsum.GroupFooterShowMode = GroupFooterShowMode.VisibleIfExpanded;

									gvsum.Columns[gvsum.Columns.Count - 1].SummaryItem.FieldName = ((GridColumn)newcol.Col).FieldName;
									gvsum.Columns[gvsum.Columns.Count - 1].SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;

									// The group summary shows "Totalt" with the value to two
									// decimals, as currency for Sum and as a plain number for
									// PlainSum.
									DevExpress.XtraGrid.GridGroupSummaryItem itm = new GridGroupSummaryItem();
									itm.FieldName = ((GridColumn)newcol.Col).FieldName;
									itm.SummaryType = DevExpress.Data.SummaryItemType.Sum;

									if (newcol.ColType.Substring(7) == "Sum")
									{
										itm.DisplayFormat = "Totalt {0:c2}";
									}
									else
									{
										itm.DisplayFormat = "Totalt {0:n2}";
									}

									itm.ShowInGroupColumnFooter = gvsum.Columns[gvsum.Columns.Count - 1];

									gvsum.GroupSummary.Add(itm);

									if (newcol.ColType.Substring(7) == "Sum")
									{
										gvsum.Columns[gvsum.Columns.Count - 1].SummaryItem.DisplayFormat = "{0:c2}";
									}
									else
									{
										gvsum.Columns[gvsum.Columns.Count - 1].SummaryItem.DisplayFormat = "{0:n2}";
									}
								}
							}

						}
					}
				}
			}
		}

		private void InitializeGridControl(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_viewtype)
		{
			// b_changeview false means no rebinding, which suits the constructor, since it binds
			// later.
			InitializeGridControl(conn, s_viewtype, false);
		}

		/// <summary>
		/// Builds the view type. An explicit s_viewtype wins; when it is null, the suffix of
		/// s_gridtype decides: "_BAND", "_CARD" or "_LAY", else a grid. Exactly one of banded,
		/// carded, layouted and grided is true afterwards.
		/// </summary>
		private void InitializeGridControl(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_viewtype, bool b_changeview)
		{

			// Exactly one branch runs, and the flags it sets decide every later cast of dgr_det.
			if ((s_viewtype != null && s_viewtype == "BAND") || (s_viewtype == null && s_gridtype != null && s_gridtype.Length > 5 && s_gridtype.Substring(s_gridtype.Length - 5, 5) == "_BAND"))
			{
				this.banded = true;
				this.carded = false;
				this.layouted = false;
				this.grided = false;

				// Each view class gets the connection, this control, and the grid's type, category
				// and object id. Its validating event is routed to this control.
				dgr_det = new cJTAdvBandedGridView(activeconn, this, this.s_gridtype, this.s_gridcategory, this.s_gridobjectid);
				((cJTAdvBandedGridView)(dgr_det)).jtgridcellvalidating += new System.EventHandler(cJTDetailGridControl_jtgridcellvalidating);
			}
			else if ((s_viewtype != null && s_viewtype == "CARD") || (s_viewtype == null && s_gridtype != null && s_gridtype.Length > 5 && s_gridtype.Substring(s_gridtype.Length - 5, 5) == "_CARD"))
			{
				this.banded = false;
				this.carded = true;
				this.layouted = false;
				this.grided = false;

				dgr_det = new cJTCardView(activeconn, this, this.s_gridtype, this.s_gridcategory, this.s_gridobjectid, false);
				((cJTCardView)dgr_det).jtgridcellvalidating += new System.EventHandler(cJTDetailGridControl_jtgridcellvalidating);
			}
			else if ((s_viewtype != null && s_viewtype == "LAYOUT") || (s_viewtype == null && s_gridtype != null && s_gridtype.Length > 4 && s_gridtype.Substring(s_gridtype.Length - 4, 4) == "_LAY"))
			{
				this.banded = false;
				this.carded = false;
				this.layouted = true;
				this.grided = false;

				dgr_det = new cJTLayoutView(activeconn, this, this.s_gridtype, this.s_gridcategory, this.s_gridobjectid, false);
				((cJTLayoutView)dgr_det).jtgridcellvalidating += new System.EventHandler(cJTDetailGridControl_jtgridcellvalidating);
			}
			else
			{
				this.banded = false;
				this.carded = false;
				this.layouted = false;
				this.grided = true;

				dgr_det = new cJTGridView(activeconn, this, this.s_gridtype, this.s_gridcategory, this.s_gridobjectid, false, "DETAIL");
				((cJTGridView)dgr_det).jtgridcellvalidating += new System.EventHandler(cJTDetailGridControl_jtgridcellvalidating);
			}

			// Multiselect is applied only to plain grids and layout views. Banded and card views
			// keep their own settings.
			if (this.grided)
			{
				dgr_det.OptionsSelection.MultiSelect = b_multiselect;
			}
			else if (this.layouted)
			{
				((LayoutView)dgr_det).OptionsSelection.MultiSelect = b_multiselect;
			}

			// Both handlers are attached for every view type and are detached again in
			// ReleaseGridControl.
			dgr_det.RowUpdated += new RowObjectEventHandler(dgr_det_RowUpdated);

			dgr_det.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(dgr_det_FocusedRowChanged);

			// Plain and banded grids get the read-only and mandatory cell colours and an empty
			// group panel text.
			if (!carded && !layouted)
			{
				((GridView)dgr_det).CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(dgr_det_CustomDrawCell);

				((GridView)dgr_det).GroupPanelText = "";

				// PRIV types hide the group panel, and PLASS_IND becomes read-only later on.
				if (s_gridtype.IndexOf("PRIV") > -1)
				{
					//Disable the group panel for privrecords
					((GridView)dgr_det).OptionsView.ShowGroupPanel = false;
				}
				else if (s_gridtype == "PLASS_IND")
				{
					b_readonly = true;
				}

			}

			// The old view is disposed before the new one is assigned, so a rebuild does not keep
			// two live views.
			if (base.MainView != null)
			{
				base.MainView.Dispose();
			}

			base.MainView = dgr_det;

			//Get a array list of all database columns.

			bool b_datauppercase = false;

			// Only the first table's first column is checked to detect upper-case data.
			if (ds_colvaluesobj != null && ds_colvaluesobj.Tables.Count > 0)
			{
				// When the first column name is already upper case, every column is made upper
				// case, so it matches the column setup read in upper-case mode.
				if (String.Compare(ds_colvaluesobj.Tables[0].Columns[0].ColumnName, ds_colvaluesobj.Tables[0].Columns[0].ColumnName.ToUpper(), false) == 0)
				{
					b_datauppercase = true;
				}
			}

			if (b_datauppercase && ds_colvaluesobj.Tables.Count > 0)
			{
				foreach (DataColumn dc in ds_colvaluesobj.Tables[0].Columns)
				{
					dc.ColumnName = dc.ColumnName.ToUpper();
				}
			}

			// The detail panel name and the orientation are filled by ref here, and the
			// constructor reads them afterwards.
			var list = this.GetColumnSetup("DETAIL", this.s_gridtype, b_datauppercase, ref this.s_detname, ref this.s_orientation);

			if (list.Count > 0)
			{
				this.b_listconfigfound = true;
			}

			// With an explicit view type, any columns the new view already has are hidden before
			// the setup adds its own.
			if (s_viewtype != null && dgr_det.Columns.Count > 0 && list.Count > 0)
			{
				foreach (GridColumn col in dgr_det.Columns)
				{
					col.Visible = false;
				}
			}

			// Bands are looked up through this variable as AddOneColumn adds them.
			DevExpress.XtraGrid.Views.BandedGrid.GridBand currentband = null;

			for (int i = 0; i < list.Count; i++)
			{
				NewColums newcol = (NewColums)list[i];

				this.AddOneColumn(newcol, currentband);
			}

			// SKJULT columns stay in the grid but are hidden, so their values remain in the
			// binding.
			if (dgr_det.Columns.Count > 0 && list.Count > 0)
			{
				foreach (GridColumn col in dgr_det.Columns)
				{
					if (col.Tag != null && ((cControl)(col.Tag)).FieldType == "SKJULT")
					{
						col.Visible = false;
					}
				}
			}

			if(layouted)
			{
				// The card template is built by hand. Each setup entry becomes a field or an
				// empty-space item, placed straight on the card or in a borderless group.
				LayoutViewCard layoutViewCard1 = new LayoutViewCard();

				LayoutView l_Layout = dgr_det as LayoutView;

				l_Layout.TemplateCard = layoutViewCard1;

				// The card's minimum size comes from i_cardwidth and i_cardheight.
				l_Layout.CardMinSize = new Size(this.i_cardwidth,this.i_cardheight);

				l_Layout.OptionsView.ViewMode = DevExpress.XtraGrid.Views.Layout.LayoutViewMode.MultiColumn;

				// A positive card height is also the threshold for wrapping partial cards.
				if (this.i_cardheight > 0)
				{
					l_Layout.OptionsView.PartialCardWrapThreshold = this.i_cardheight;
				}

				// grp holds the last group created, so that adjacent items with the same tag can
				// join it.
				LayoutControlGroup grp = null;

				for (int i = 0; i < list.Count; i++)
				{
					NewColums newcol = (NewColums)list[i];

					DevExpress.XtraLayout.BaseLayoutItem bs = null;

					if (newcol.ColType.IndexOf("Column") == 0)
					{
						// The layout field of the column is the item placed on the card.
						bs = ((DevExpress.XtraGrid.Columns.LayoutViewColumn)(newcol.Col)).LayoutViewField;

						// Editable fields get a white cell background, so they stand out from
						// read-only ones.
						if (((DevExpress.XtraGrid.Columns.LayoutViewColumn)newcol.Col).ReadOnly == false)
						{

							((DevExpress.XtraGrid.Columns.LayoutViewColumn)(newcol.Col)).AppearanceCell.Options.UseBackColor = true;
							((DevExpress.XtraGrid.Columns.LayoutViewColumn)(newcol.Col)).AppearanceCell.BackColor = System.Drawing.Color.White;
						}


						// SKJULT fields are hidden on the card together with their labels.
						if (((cControl)(((DevExpress.XtraGrid.Columns.LayoutViewColumn)(newcol.Col)).Tag)).FieldType == "SKJULT")
						{
							((DevExpress.XtraGrid.Columns.LayoutViewColumn)(newcol.Col)).Visible = false;
							bs.TextVisible = false;

							bs.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
						}

					}
					else if (newcol.ColType == "EmptySpace")
					{
						// Empty-space entries take up room on the card and carry no data.
						bs = ((DevExpress.XtraLayout.EmptySpaceItem)newcol.Col);
					}

					// Layout items that share a Tag are grouped in one group without borders. A
					// new group starts each time the tag changes, so only adjacent items are
					// grouped together.
					if (bs.Tag != null && bs.Tag.ToString().Length > 0)
					{
						string groupname = bs.Tag.ToString();

						if (grp == null || ((DevExpress.XtraLayout.BaseLayoutItem)grp).Tag.ToString() != groupname)
						{
							grp = null;
							grp = new DevExpress.XtraLayout.LayoutControlGroup();

							grp.GroupBordersVisible = false;
							((DevExpress.XtraLayout.BaseLayoutItem)grp).Name = "grp_" + bs.Name.ToLower();
							((DevExpress.XtraLayout.BaseLayoutItem)grp).TextVisible = false;
							((DevExpress.XtraLayout.BaseLayoutItem)grp).Text = "";

							((DevExpress.XtraLayout.LayoutItemContainer)grp).AppearanceGroup.Options.UseBorderColor = false;

							((DevExpress.XtraLayout.BaseLayoutItem)grp).Tag = groupname;

							((DevExpress.XtraLayout.BaseLayoutItem)grp).Size = new Size(400, 400);

							layoutViewCard1.AddItem(grp);
						}

						grp.AddItem(bs);
					}
					else
					{
						layoutViewCard1.AddItem(bs);
					}
				}

				// A second pass, after every item is placed, widens memo fields to their group's
				// client width.
				for (int i = 0; i < list.Count; i++)
				{
					NewColums newcol = (NewColums)list[i];

					if (newcol.ColType.StartsWith("Column"))
					{
						if (((DevExpress.XtraGrid.Columns.LayoutViewColumn)(newcol.Col)).Tag != null)
						{
							if (((cControl)(((DevExpress.XtraGrid.Columns.LayoutViewColumn)(newcol.Col)).Tag)).FieldType.StartsWith("MEMOEDIT"))
							{
								DevExpress.XtraGrid.Columns.LayoutViewColumn col = newcol.Col as DevExpress.XtraGrid.Columns.LayoutViewColumn;
								DevExpress.XtraGrid.Views.Layout.LayoutViewField f = col.LayoutViewField;

								DevExpress.XtraLayout.LayoutControlGroup grp1 = f.Parent as DevExpress.XtraLayout.LayoutControlGroup;

								// The group's client width is only known once the group holds its
								// items, which is why this runs in its own pass.
								f.EditorPreferredWidth = grp1.ViewInfo.ClientArea.Width;
							}
						}
					}
				}
			}

			// These grid types have per-row editors and per-card field states.
			if (s_gridtype == "RESFORJOB_LAY" || s_gridtype == "RESFORJS_LAY")
			{
				this.b_varcolexists = true;
			}
			else if (s_gridtype.Length > 5)
			{
				if (s_gridtype.Substring(0, 5) == "TILS_")
				{
					this.b_varcolexists = true;
				}
			}

			if (this.b_varcolexists)
			{
				// The editor cache is made once and kept across view rebuilds, so editors built
				// earlier are reused.
				if (this.ht_spesial_rep_items == null)
				{
					this.ht_spesial_rep_items = new System.Collections.Hashtable();
				}

				// Layout views get both card events. Plain grids get only the cell-editor event.
				// Banded and card views get neither.
				if (layouted)
				{
					((LayoutView)(dgr_det)).CustomRowCellEdit += new LayoutViewCustomRowCellEditEventHandler(this.cJTDetailGridControl_CustomRowCellEdit);
					((LayoutView)(dgr_det)).CustomCardLayout += new LayoutViewCustomCardLayoutEventHandler(this.cJTDetailGridControl_CustomCardLayout);
				}
				else if (!carded && !banded)
				{
					((GridView)(dgr_det)).CustomRowCellEdit += new CustomRowCellEditEventHandler(this.cJTDetailGridControl_CustomRowCellEdit);
				}
			}

			// ColTableName is saved and restored, so that building the detail views cannot change
			// it.
			string saveColTableName = this.ColTableName;

			bool b_rels = false;

			// Detail levels need at least one relation in the dataset.
			if (this.ds_colvaluesobj != null && this.ds_colvaluesobj.Relations.Count > 0)
			{
				b_rels = true;
			}

			// Detail levels are made for a named detail view, or for the two budget grid types
			// when relations exist. Each level is a read-only grid under its relation name.
			if (this.detailgridname != null || (b_rels && !this.carded && !this.banded && !this.layouted && (this.s_gridtype == "BUDSJETT_KOST" || this.s_gridtype == "PROSJ_BUDVEAS")))
			{
				//Get details to the grid ! no carded behavior !!!

				base.ViewCollection.Add(base.MainView);

				// Only predefined levels are shown, so the dataset's other relations do not get
				// detail tabs automatically.
				base.ShowOnlyPredefinedDetails = true;
				((GridView)(base.MainView)).OptionsView.ShowDetailButtons = true;
				((GridView)(base.MainView)).OptionsDetail.EnableMasterViewMode = true;
				((GridView)(base.MainView)).OptionsDetail.AllowExpandEmptyDetails = true;

				foreach (DataRelation relation in this.ds_colvaluesobj.Relations)
				{
					// With a named detail view, only the relation of that name gets a level.
					// Otherwise every relation does.
					if (this.detailgridname == null || this.detailgridname == relation.RelationName)
					{
						DataTable cdt = relation.ChildTable;

						string s_relgridtype = cdt.TableName.ToUpper();

						//This means I want to see regnskap detail - tilhørende, budsjett og kostnadstyper

						if (this.s_gridtype == "BUDSJETT_KOST" || this.s_gridtype == "PROSJ_BUDVEAS")
						{
							// The budget types use the LRAP_KONTO column setup for every level,
							// and a named detail view uses its own name.
							s_relgridtype = "LRAP_KONTO";
						}
						else if (detailgridname != null)
						{
							s_relgridtype = detailgridname;
						}

						// Each level view gets no category or object id and allows multiselect.
						cJTGridView detgrid = new cJTGridView(activeconn, this, s_relgridtype, null, null, false, "DETAIL");

						detgrid.UpdatedFromTree = false;
						detgrid.OptionsSelection.MultiSelect = true;

						// The caption is the REL_ message for the relation name, or the general
						// details text when that message is empty.
						string s_caption = cJTApplicationText.GetUserMessage("REL_" + relation.RelationName);

						if (s_caption.Length == 0)
						{
							s_caption = cJTApplicationText.GetUserMessage("MDetails");
						}

						detgrid.ViewCaption = s_caption;

						detgrid.OptionsView.ColumnAutoWidth = false;

						detgrid.OptionsView.ShowDetailButtons = false;
						detgrid.OptionsDetail.EnableMasterViewMode = false;
						detgrid.OptionsView.EnableAppearanceOddRow = true;
						detgrid.OptionsSelection.EnableAppearanceFocusedCell = false;
						detgrid.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;

						if (detailgridname == null)
						{
							detgrid.OptionsView.ShowGroupPanel = true;
						}
						else
						{

							detgrid.OptionsView.ShowGroupPanel = true;

						}


						string s_listgrid = detailgridname;

						string s_listtype = "DETAIL";

						// Without a named view, the list name is chosen from the list mode and the
						// child table and read as a FOLDER setup.
						if (s_listgrid == null)
						{
							s_listgrid = FDVLib.cFunctions.GetListType(this.s_listmode, s_relgridtype, "", cdt, true);
							s_listtype = "FOLDER";
						}


						bool b_datauppercase1 = false;

						if (cdt != null && cdt.Columns.Count > 0)
						{
							if (String.Compare(cdt.Columns[0].ColumnName, cdt.Columns[0].ColumnName.ToUpper(), false) == 0)
							{
								b_datauppercase1 = true;
							}
						}
						// As for the main view, the child table's first column decides whether the
						// setup is read in upper case.
						var detlist = this.GetColumnSetup(s_listtype, s_listgrid, b_datauppercase1);

						AddColumms(detgrid, detlist, false, false);

						// The folder icon column from the FOLDER setup is dropped from the detail
						// levels.
						if (detgrid.Columns["foldericon"] != null)
						{
							detgrid.Columns.Remove(detgrid.Columns["foldericon"]);
						}

						// Detail levels are display-only.
						detgrid.OptionsBehavior.Editable = false;

						((GridLevelNode)(base.LevelTree)).Nodes.Add(relation.RelationName, detgrid);

						base.ViewCollection.Add(detgrid);
					}
				}

			}

			this.ColTableName = saveColTableName;

			// Rebinding happens only when the view is changed, because the constructor binds after
			// building.
			if (b_changeview && ColTableName != null)
			{
				SetDataBinding();
			}

			// Read-only grids lose editing, except GEN_JOBPL and REVISIONS_LOV, which keep the
			// editing state of their view.
			if (b_readonly && this.s_gridtype != "GEN_JOBPL" && this.s_gridtype != "REVISIONS_LOV")
			{
				base.TabIndex = 0;
				((ColumnView)(base.MainView)).OptionsBehavior.Editable = false;
			}

			// A saved user layout for this grid type is restored only for plain grids. xml_id
			// points to the stored layout text.
			int i_memotype = 0;

			if (i_memotype == 0)
			{
				// The user's saved view setup for this grid type is looked up, and its xml_id
				// gives the stored layout.
				cUserQuery uq = new cUserQuery(activeconn);

				uq.GetGridViewSetup(s_gridtype, true);

				if (uq.ObjectFound)
				{
					i_memotype = Convert.ToInt32(uq.DSObject.Tables["brukersporringer"].Rows[0]["xml_id"]);
				}
			}


			if (i_memotype != 0 && grided)
			{
				// The stored layout text is read into memory and rewound to the start before
				// RestoreLayoutFromStream reads it.
				MemoryStream ms_xml = new MemoryStream();

				cDBDoc.GetTextFromDB(activeconn, ref ms_xml, i_memotype, "BRUKER_XML");

				if (ms_xml.Length > 0)
				{
					ms_xml.Position = 0;

					((GridView)(DevExpress.XtraGrid.Views.Grid.GridView)(base.MainView)).RestoreLayoutFromStream((System.IO.Stream)ms_xml);

					// The summaries saved with the layout are added again after the restore.
					cJTGridView.AddSavedSummaries((DevExpress.XtraGrid.Views.Grid.GridView)base.MainView, i_memotype);
				}
			}

			// STYLE cell drawing is added only for plain grids and only when b_customdrawcell is
			// set.
			if (b_customdrawcell && grided)
			{
				if (base.MainView != null)
				{
					((GridView)(DevExpress.XtraGrid.Views.Grid.GridView)(base.MainView)).CustomDrawCell += new RowCellCustomDrawEventHandler(cJTDetailGridControl_CustomDrawCell);
				}
			}

			// Records the grid type now shown, which may have lost or gained "_LAY" through the
			// list toggle.
			s_showedlisttype = s_gridtype;
		}

		public void ToggleListView()
		{
			// Also updates the toolbar caption.
			this.ToggleListView(true);
		}

		public void ToggleListView(bool updtb)
		{
			// The caption flips only when the view was rebuilt and updtb is true.
			if (ShowDataInList())
			{
				if (updtb)
				{
					if (det_toolstrip != null)
					{
                        // Every bar item is cast to BarButtonItem, and the ShowDataInList item is
                        // found by its tag.
                        foreach (DevExpress.XtraBars.BarButtonItem item in det_toolstrip.JTBarManager.Items)
						{
							if (item.Tag.ToString() == "ShowDataInList")
							{
								if (item.Caption == cJTApplicationText.GetUserMessage("TBMShowInList"))
								{
									item.Caption = cJTApplicationText.GetUserMessage("TBMShowInLayout");
								}
								else
								{
									item.Caption = cJTApplicationText.GetUserMessage("TBMShowInList");
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Switches between the list and layout forms by rebuilding the view. Going to the list
		/// drops "_LAY" only if a DETAIL list setup exists for the shorter name. Going to the
		/// layout adds "_LAY".
		/// </summary>
		private bool ShowDataInList()
		{
			bool b_retval = false;

			if (base.MainView != null)
			{

				if (layouted)
				{
					string s_gridtype_list = s_gridtype;

					if (s_gridtype.IndexOf("_LAY") > -1)
					{

						s_gridtype_list = s_gridtype_list.Replace("_LAY", "");
					}

					var ds_new = new DataSet();

					// listledetekster is queried for a DETAIL list named without "_LAY". For
					// example, "RESFORJOB_LAY" becomes "RESFORJOB" only if that list exists.
					// Otherwise the grid keeps the layout name.
					string SQL = "select 1 from listledetekster where listtype = 'DETAIL' and listnavn = '" + EscapeSqlText(s_gridtype_list) + "'";

					string s_err = activeconn.GetDataSet(ds_new, "listledetekster", SQL);

					// A failed query or an empty result keeps the layout name, and the view still
					// becomes a plain grid.
					if (s_err == "OK" && ds_new.Tables[0].Rows.Count > 0)
					{
						s_gridtype = s_gridtype_list;

					}

					// The old view is disposed and cleared before the rebuild, so
					// InitializeGridControl does not dispose it a second time.
					base.MainView.Dispose();
					base.MainView = null;

					InitializeGridControl(activeconn, "GRID", true);
					dgr_det.RefreshData();
					b_retval = true;
				}
				else
				{
					// Going to the layout adds "_LAY" once. A type that already contains it is
					// kept as it is.
					if (s_gridtype.IndexOf("_LAY") == -1)
					{
						s_gridtype += "_LAY";
					}

					base.MainView.Dispose();
					base.MainView = null;

					InitializeGridControl(activeconn, "LAYOUT", true);
					dgr_det.RefreshData();
					b_retval = true;
				}
			}

			return b_retval;
		}


		/// <summary>
		/// Unhooks every handler attached in InitializeGridControl and the constructor. The same
		/// flags decide which casts are used, so they must match the view that is live. It then
		/// disposes the owned panel, toolbar and bindings.
		/// </summary>
		private void ReleaseGridControl()
		{
			// The data source is dropped first, except for layout views.
			if (!(this.layouted))
			{
				this.DataSource = null;
				this.RefreshDataSource();
			}

			// The flags must still match the live view here, or the casts below would fail.
			if (dgr_det != null)
			{
				if (banded)
				{
					((cJTAdvBandedGridView)dgr_det).jtgridcellvalidating -= new System.EventHandler(this.cJTDetailGridControl_jtgridcellvalidating);
				}
				else if (carded)
				{
					((cJTCardView)dgr_det).jtgridcellvalidating -= new System.EventHandler(this.cJTDetailGridControl_jtgridcellvalidating);
				}
				else if (layouted)
				{
					((cJTLayoutView)dgr_det).jtgridcellvalidating -= new System.EventHandler(this.cJTDetailGridControl_jtgridcellvalidating);
				}
				else
				{
					((cJTGridView)dgr_det).jtgridcellvalidating -= new System.EventHandler(this.cJTDetailGridControl_jtgridcellvalidating);
				}

				dgr_det.RowUpdated -= new RowObjectEventHandler(this.dgr_det_RowUpdated);
				dgr_det.FocusedRowChanged -= new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.dgr_det_FocusedRowChanged);

				if (!carded && !layouted)
				{
					((GridView)dgr_det).CustomDrawCell -= new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.dgr_det_CustomDrawCell);
				}

				// The cell-editor and card events are detached on the same condition that attached
				// them.
				if (this.b_varcolexists)
				{
					if (layouted)
					{
						((LayoutView)(dgr_det)).CustomRowCellEdit -= new LayoutViewCustomRowCellEditEventHandler(this.cJTDetailGridControl_CustomRowCellEdit);
						((LayoutView)(dgr_det)).CustomCardLayout -= new LayoutViewCustomCardLayoutEventHandler(this.cJTDetailGridControl_CustomCardLayout);
					}
					else if (!carded && !banded)
					{
						((GridView)(dgr_det)).CustomRowCellEdit -= new CustomRowCellEditEventHandler(this.cJTDetailGridControl_CustomRowCellEdit);
					}
				}
				
				// Columns are cleared before the view is disposed, except for layout views.
				if (!this.layouted)
				{
					((ColumnView)this.dgr_det).Columns.Clear();
				}

				dgr_det.Dispose();
				dgr_det = null;
				base.MainView = null;
			}

			// The panel, the toolbar and both bindings are disposed here, so the control owns
			// them.
			if (pan_detfieldpanel != null)
			{
				pan_detfieldpanel.Dispose();
				pan_detfieldpanel = null;
			}

			if (det_toolstrip != null)
			{
				det_toolstrip.Dispose();
				det_toolstrip = null;
			}

			if (grid_binding != null)
			{
				grid_binding.Dispose();
				grid_binding = null;
			}

			if (bs_mastergrid_binding != null)
			{
				bs_mastergrid_binding.Dispose();
				bs_mastergrid_binding = null;
			}


			// Detaches the base-class events that the constructor attached.
			jtbuttoneditclicked -= new System.EventHandler(this.cJTDetailGridControl_jtbuttoneditclicked);
			jtgridcolumnenter -= new System.EventHandler(this.cJTDetailGridControl_jtgridcolumnenter);
			jteditvaluechangingcolumn -= new System.EventHandler(this.cJTDetailGridControl_jteditvaluechangingcolumn);
			jteditvaluechangedcolumn -= new System.EventHandler(this.cJTDetailGridControl_jteditvaluechangedcolumn);
			jtgrideditdata -= new System.EventHandler(this.cJTDetailGridControl_jtgrideditdata);


			// Dropping the references leaves the dataset and connection to their owners. Nothing
			// here disposes them.
			dataval_object = null;
			ds_colvaluesobj = null;
			activeconn = null;
		}

		protected override void Dispose(bool disposing)
		{
			// Not on the finalizer's thread (disposing false): the views and panels are left to
			// their own finalizers.
			if (disposing)
				ReleaseGridControl();
			if (disposing && dgr_det != null)
			{
				dgr_det.Dispose();
			}

			// The base class disposes last, after this control's own parts.
			base.Dispose(disposing);
		}

		#region Gridcontrol Constructors

		/// <summary>
		/// Uses the active database handler, with no object id, category or variant, width 0, no
		/// preview and no master binding. b_ro sets read-only.
		/// </summary>
		public cJTDetailGridControl(ref DataSet ds_object, string sgridtype, ref DevExpress.XtraEditors.XtraUserControl parentcontrol,
			string detailview, bool b_ro, bool b_showtb) :
			this(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref ds_object, null, null, null, sgridtype, b_ro, 0, false, ref parentcontrol,
			null, null, b_showtb, detailview, null)
		{
		}

		// A grid of the given type over the dataset, with its toolbar and no detail view.
		public cJTDetailGridControl(ref DataSet ds_object, string sgridtype, ref DevExpress.XtraEditors.XtraUserControl parentcontrol) :
			this(ref ds_object, sgridtype, ref parentcontrol, null, true)
		{
		}

		/// <summary>
		/// The same as the first overload, but always editable.
		/// </summary>
		public cJTDetailGridControl(ref DataSet ds_object, string sgridtype, ref DevExpress.XtraEditors.XtraUserControl parentcontrol,
			string detailview, bool b_showtb) :
			this(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref ds_object, null, null, null, sgridtype, false, 0, false, ref parentcontrol,
			null, null, b_showtb, detailview, null)
		{
		}

		/// <summary>
		/// Adds no master binding and shows the toolbar.
		/// </summary>
		public cJTDetailGridControl(CommonLibraries.DatabaseManager.DatabaseHandler conn,
		 ref DataSet ds_object, string sobj, string scat, string svar,
		 string sgridtype, bool b_ro, int igridwidth, bool b_preview, ref DevExpress.XtraEditors.XtraUserControl parentControl)
			:
			this(conn, ref ds_object, sobj, scat, svar, sgridtype, b_ro, igridwidth, b_preview, ref parentControl, null, null)
		{
		}

		/// <summary>
		/// Shows the toolbar, with or without a master binding.
		/// </summary>
		public cJTDetailGridControl(CommonLibraries.DatabaseManager.DatabaseHandler conn,
		 ref DataSet ds_object, string sobj, string scat, string svar,
		 string sgridtype, bool b_ro, int igridwidth, bool b_preview, ref DevExpress.XtraEditors.XtraUserControl parentControl,
			System.Windows.Forms.BindingSource bindingMaster, string s_masterGridCat)
			:
			this(conn, ref ds_object, sobj, scat, svar, sgridtype, b_ro, igridwidth, b_preview, ref parentControl, bindingMaster, s_masterGridCat, true)
		{
		}

		/// <summary>
		/// Has no detail view and no table name.
		/// </summary>
		public cJTDetailGridControl(CommonLibraries.DatabaseManager.DatabaseHandler conn,
		 ref DataSet ds_object, string sobj, string scat, string svar,
		 string sgridtype, bool b_ro, int igridwidth, bool b_preview, ref DevExpress.XtraEditors.XtraUserControl parentControl,
		  System.Windows.Forms.BindingSource bindingMaster, string s_masterGridCat, bool b_tb)
			:
			this(conn, ref ds_object, sobj, scat, svar, sgridtype, b_ro, igridwidth, b_preview, ref parentControl, bindingMaster, s_masterGridCat, b_tb, null, null)
		{
		}

		/// <summary>
		/// Always adds the built controls to the parent.
		/// </summary>
		public cJTDetailGridControl(CommonLibraries.DatabaseManager.DatabaseHandler conn,
		 ref DataSet ds_object, string sobj, string scat, string svar,
		 string sgridtype, bool b_ro, int igridwidth, bool b_preview, ref DevExpress.XtraEditors.XtraUserControl parentControl,
		  System.Windows.Forms.BindingSource bindingMaster, string s_masterGridCat, bool b_tb, string detailview, string s_tabname)
			:
			this(conn, ref ds_object, sobj, scat, svar, sgridtype, b_ro, igridwidth, b_preview, ref parentControl, bindingMaster, s_masterGridCat, b_tb, detailview, s_tabname, true)
		{
		}

		/// <summary>
		/// The main constructor. Fields must be set before InitializeGridControl, which reads them.
		/// The binding is made after the view exists, and the detail panel and toolbar after the
		/// binding, because both use grid_binding.
		/// </summary>
		public cJTDetailGridControl(CommonLibraries.DatabaseManager.DatabaseHandler conn,
		 ref DataSet ds_object, string sobj, string scat, string svar,
		 string sgridtype, bool b_ro, int igridwidth, bool b_preview, ref DevExpress.XtraEditors.XtraUserControl parentControl,
		  System.Windows.Forms.BindingSource bindingMaster, string s_masterGridCat, bool b_tb, string detailview, string s_tabname, bool b_addtoparent)
			: base(conn, true)
		{

			// "B" turns on the equipment caption overrides in AddOneColumn.
			this.checkisyecolumns = "B";

			// The table name is used by InsertDroppedFiles as the start value for the relation
			// table.
			this.s_tablename = s_tabname;

			b_showtoolbar = b_tb;

			this.detailgridname = detailview;

			activeconn = conn;
			s_gridobjectid = sobj;
			s_gridcategory = scat;
			s_gridvariant = svar;
			s_gridtype = sgridtype;

			ds_colvaluesobj = ds_object;

			b_readonly = b_ro;
			bs_mastergrid_binding = bindingMaster;
			s_mastergrid_gridcat = s_masterGridCat;

			// Layout is suspended during the build, and resumed at the end of the constructor.
			this.SuspendLayout();

			this.DoubleClick += new System.EventHandler(this.cJTDetailGridControl_DoubleClick);
			// A null view type lets the grid-type suffix decide the view.
			InitializeGridControl(conn, null);
			// Only image and document relation grids accept drops.
			if (sgridtype.StartsWith("IMGREL") || sgridtype.StartsWith("DOCREL"))
			{
				this.AllowDrop = true;
				this.DragOver += new System.Windows.Forms.DragEventHandler(this.cJTDetailGridControl_DragOver);
				this.DragDrop += new System.Windows.Forms.DragEventHandler(this.cJTDetailGridControl_DragDrop);
				this.jtfiledropped += new System.EventHandler(this.cJTDetailGridControl_jtfiledropped);

			}

			// The base-class events are attached for every grid type and detached again in
			// ReleaseGridControl.
			jtbuttoneditclicked += new System.EventHandler(this.cJTDetailGridControl_jtbuttoneditclicked);
			jtgridcolumnenter += new System.EventHandler(this.cJTDetailGridControl_jtgridcolumnenter);
			jteditvaluechangingcolumn += new System.EventHandler(this.cJTDetailGridControl_jteditvaluechangingcolumn);
			jteditvaluechangedcolumn += new System.EventHandler(this.cJTDetailGridControl_jteditvaluechangedcolumn);

			jtgrideditdata += new System.EventHandler(this.cJTDetailGridControl_jtgrideditdata);

			base.Height = 60;
			// The size is set before docking. Dock Fill below then lets the parent size the grid.
			base.Width = parentControl.Width - 20;

			// Binding comes after the view exists, because the view must be set as MainView before
			// base.DataSource is set.
			SetDataBinding();

			this.Dock = DockStyle.Fill;

			// With b_addtoparent false, everything is built but nothing is added, and placing it
			// is left to the caller.
			parentControl.SuspendLayout();

			if (b_addtoparent)
			{
				parentControl.Controls.Add(this);
			}


			if (s_detname.Length > 0)
			{

				string s_err = "";
				// The panel gets a new cObject whose dataset is this grid's dataset.
				cObject parentObj = new cObject();

				parentObj.DSObject = ds_colvaluesobj;

				// The panel shares grid_binding, so it shows the grid's current row from the
				// start.
				pan_detfieldpanel = new cDetPanel(activeconn, b_readonly, "Get", "LISTDET", "1", s_detname.ToUpper(), ColTableName, ref parentObj, false, s_gridobjectid, s_err, s_err, grid_binding, s_gridcategory);
				pan_detfieldpanel.UpdatePanelBindingFromGrid(grid_binding);

				pan_detfieldpanel.Height = pan_detfieldpanel.WorkHeight + 10;
				pan_detfieldpanel.Width = pan_detfieldpanel.WorkWidth;

				// s_orientation comes from the column setup read in InitializeGridControl.
				if (s_orientation == "HOR")
				{
					pan_detfieldpanel.Dock = DockStyle.Bottom;
				}
				else
				{
					pan_detfieldpanel.Dock = DockStyle.Right;
				}

				if (pan_detfieldpanel != null)
				{
					if (b_addtoparent)
					{
						parentControl.Controls.Add(pan_detfieldpanel);
					}
				}
			}

			// Editable grids get the DETAIL toolbar and read-only grids the READONLY one. The two
			// excluded grid types get no toolbar, and det_toolstrip stays null.
			if (b_showtoolbar && !b_readonly && this.s_gridtype != "GEN_JOBPL" && this.s_gridtype != "REVISIONS_LOV")
			{
				// Editable grids get the DETAIL toolbar.
				string s_tb_type = "DETAIL";

				// The KONFIG category gets its own toolbar type, whether the grid is editable or
				// read-only.
				if (scat == "KONFIG")
				{
					s_tb_type = "KONFIG";
				}

				// The toolbar type and the grid type decide which items it offers.
				det_toolstrip = new cJTDevExToolStrip(activeconn, s_tb_type, s_gridtype);

				det_toolstrip.ItemClicked += new System.EventHandler(det_toolstrip_ItemClicked);
				det_toolstrip.Dock = DockStyle.Top;
				det_toolstrip.TabIndex = 0;
				det_toolstrip.Location = new Point(0, 0);

				if (b_addtoparent)
				{
					parentControl.Controls.Add(det_toolstrip);
				}

				base.TabIndex = 1;
			}
			else if (b_readonly && this.s_gridtype != "GEN_JOBPL" && this.s_gridtype != "REVISIONS_LOV")
			{
				// Read-only grids get the READONLY toolbar, even when b_tb is false.
				string s_tb_type = "READONLY";

				if (scat == "KONFIG")
				{
					s_tb_type = "KONFIG";
				}

				det_toolstrip = new cJTDevExToolStrip(activeconn, s_tb_type, s_gridtype);

				det_toolstrip.ItemClicked += new System.EventHandler(det_toolstrip_ItemClicked);
				det_toolstrip.Dock = DockStyle.Top;
				det_toolstrip.TabIndex = 0;
				det_toolstrip.Location = new Point(0, 0);
				
				if (b_addtoparent)
				{
					parentControl.Controls.Add(det_toolstrip);
				}
				base.TabIndex = 1;
			}

			// The list is sorted once after all the parts exist.
			SortList();

			// The parent's layout resumes after all its new controls are in place, and it is then
			// refreshed.
			parentControl.ResumeLayout();
			parentControl.Refresh();

			this.ResumeLayout();
		}


		#endregion
	}
}
