/*
 * Turns event strings raised by trees, lists and forms into actions on the selected nodes.
 * PerformEvent resets the per-run state and calls PerformOneEvent for each node, and
 * PerformOneEvent hands the event to DecodeJTEvent. DecodeJTEvent splits the event at its first
 * underscore into an action and a parameter, does the work (dialogs, deletes, folder and relation
 * inserts, reports, clipboard and map handling), and returns a result string such as "Finished",
 * "NodeDeleted" or "CallForm_Get". PerformOneEvent then opens an object window for a "CallForm"
 * result, or raises jteventfinished so the caller can refresh its tree or list. Fields shared
 * across the nodes of one run, such as the first-node flag, the remembered Yes/No answer and the
 * node count, let a question be asked once and a window opened once; the last object window and
 * the map browser are static, so every instance shares them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using QuadaNix;

namespace SeldaNex
{
	/// <summary>
	/// Decodes and performs the events raised from trees, lists and forms.
	/// </summary>
	public partial class cJTEvent : IDisposable
	{
		#region Members

		/// <summary>
		/// Connection used by every database call of this instance. The parameterless constructor
		/// takes the application's active connection; Dispose only drops the reference and does not
		/// close it.
		/// </summary>
		private JTDBConn.cDBConn activeconn;
		/// <summary>
		/// Wait form shown by the latest StartReport call. It is closed by the cancel handler, by
		/// the worker's completion handler, or by StartReport itself when no worker is started.
		/// </summary>
		private JTWaitForm frm_wait;
		/// <summary>
		/// Static, so the object window last opened by any instance is the one PerformOneEvent may
		/// reuse when UseSameForm is set. The window-closed handler disposes it and sets it back to
		/// null.
		/// </summary>
		private static cJTRibbonFormWindow last_frmwindow;
		/// <summary>
		/// Worker for a background report. The cancel handler sets it to null, and the completion
		/// handler reads that null as "drop the result".
		/// </summary>
		private BackgroundWorker bgw_genreport;
		/// <summary>
		/// Static browser shared by all instances. The first map event creates it and later map
		/// events reuse it; Dispose on any instance releases it for all of them.
		/// </summary>
		private static cJTMapBrowser map_browser;
		/// <summary>
		/// Sender passed to jteventfinished and stored as the clipboard's PasteItem; it is this
		/// instance when the constructor got no event object.
		/// </summary>
		private object eventobject;
		/// <summary>
		/// Node list of the current multi-node run, kept so that ShowObject can show all selected
		/// images in one window and CopyAnalysis can pass the whole selection.
		/// </summary>
		private ArrayList al_nodes;
		/// <summary>
		/// DataSet of the bound data object. AddRelation takes its list branch when this is set and
		/// its tree branch when it is null.
		/// </summary>
		private DataSet ds_eventobject;
		/// <summary>
		/// Data object being edited. AddRelation casts it to cDefect or cJob according to the
		/// parameter, and PerformEvent(string) builds its node from the object's first row.
		/// </summary>
		private WELDEBEX.cObject dataval_object;
		/// <summary>
		/// Table, id, category, variable and list names given to the binding constructors;
		/// AddRelation's default branch passes them unchanged to cJTGridControl.CreateNewRow.
		/// </summary>
		private string s_eventtable;
		private string s_eventid;
		private string s_eventcat;
		private string s_eventvar;
		/// <summary>
		/// Also copied into FromListType of the node that PerformEvent(string) builds.
		/// </summary>
		private string s_eventlist;
		/// <summary>
		/// Read by ShowReportFromWizard, which casts it back to StructRepParams, so it must hold a
		/// boxed StructRepParams or null.
		/// </summary>
		private object o_repparams;
		/// <summary>
		/// Attached to every window event forwarded to jteventfinished. ShowEditListForSQL casts it
		/// to JTLib.cDecisionElement, so for that action it must hold one.
		/// </summary>
		private object o_eventtag;

		/// <summary>
		/// Once a "ShowDialog" event sets it, PerformOneEvent opens later "CallForm" results of
		/// this instance modally too, until the ShowDialog property clears it.
		/// </summary>
		private bool b_showdialog = false;
		/// <summary>
		/// Set by CopyAnalysis, which handles the whole selection at once; the PerformEvent loop
		/// stops after that node. This method does not reset it.
		/// </summary>
		private bool b_stoploop = false;
		/// <summary>
		/// Number of nodes in the current run. Delete questions use it to pick a singular or plural
		/// text; for example, 3 selected images give "ASKDELETEPICTURES".
		/// </summary>
		private int i_noofobjects = 0;
		/// <summary>
		/// Index into al_nodes of the image that the picture viewer opens first.
		/// </summary>
		private int i_activenode = 0;
		/// <summary>
		/// Lets PerformOneEvent reuse last_frmwindow, and tells the close handler whether the
		/// window closing is that shared window.
		/// </summary>
		private bool usesameform = false;
		/// <summary>
		/// Makes PerformOneEvent open a new object window modally even when the start data allows
		/// modeless windows.
		/// </summary>
		private bool fromdialog = false;
		/// <summary>
		/// "Null" until the first node of a run answers a question, then "Yes" or "No". Later nodes
		/// reuse the answer, so one confirmation covers the whole selection.
		/// </summary>
		private string s_dialogResult = "Null";
		/// <summary>
		/// True only while the first node of a run is handled; PerformOneEvent clears it. Copy uses
		/// it to empty the clipboard once, and CopyToClipBoard and ShowObject use it to act once.
		/// </summary>
		private bool b_firstnode = true;
		/// <summary>
		/// Static, so it applies to every instance: when true, a "ShowList" event opens its own
		/// list window instead of asking the explorer to show the list.
		/// </summary>
		private static bool b_show_listinwindow = true;

		/// <summary>
		/// Raised with a cJTEventArgs describing the result, so the tree or list that started the
		/// event can add, remove or refresh nodes.
		/// </summary>
		public event EventHandler jteventfinished;

		#endregion Members

		#region Structs

		/// <summary>
		/// Carries the worker's report from the background thread to the completion handler through
		/// e.Result.
		/// </summary>
		private struct RepResult
		{
			/// <summary>
			/// "Detail", "Templet", "Other", or empty when no report was built.
			/// </summary>
			public string reptype;
			public object rep;
		}

		/// <summary>
		/// Report request whose fields are handed to StartReport in declaration order; it is boxed
		/// into EventReportParams when a wizard prepares a report.
		/// </summary>
		public struct StructRepParams
		{
			public string s_repname;
			public string s_repheader;
			public string s_output;
			public bool b_landscape;
			public string s_exportformat;
			public string s_exportpath;
			/// <summary>
			/// Where-conditions and sort/include settings for the report query, passed on untouched
			/// to the report builders.
			/// </summary>
			public ArrayList a_wherepanquery;
			public ArrayList a_sortincludepanquery;
		}

		#endregion Structs

		#region Constructors

		/// <summary>
		/// Chains through the connection constructor with a null event object, so this instance
		/// becomes the sender of its own events.
		/// </summary>
		public cJTEvent() : this(JTDBConn.cActiveConn.ActiveConn)
		{
		}

		public cJTEvent(JTDBConn.cDBConn conn) : this(conn, (object)null)
		{
		}

		/// <summary>
		/// Binds the events to a data object being edited. Its DataSet drives AddRelation, and its
		/// first object-table row becomes the node for PerformEvent(string).
		/// </summary>
		public cJTEvent(JTDBConn.cDBConn conn, object ev_obj, ref WELDEBEX.cObject dbval_object, string s_table, string s_id, string s_cat, string s_var, string s_list) : this(conn, ev_obj)
		{
			// With no data object there is no DataSet either, which sends AddRelation down its
			// tree branch.
			if (dbval_object != null)
			{
				ds_eventobject = dbval_object.DSObject;
			}
			else
			{
				ds_eventobject = null;
			}
			dataval_object = dbval_object;
			s_eventtable = s_table;
			s_eventid = s_id;
			s_eventcat = s_cat;
			s_eventvar = s_var;
			s_eventlist = s_list;
		}

		/// <summary>
		/// Same binding for a bare DataSet. AddRelation branches that check dataval_object for null
		/// do nothing then, and PerformEvent(string) builds no node.
		/// </summary>
		public cJTEvent(JTDBConn.cDBConn conn, object ev_obj, ref DataSet ds, string s_table, string s_id, string s_cat, string s_var, string s_list) : this(conn, ev_obj)
		{
			ds_eventobject = ds;
			dataval_object = null;
			s_eventtable = s_table;
			s_eventid = s_id;
			s_eventcat = s_cat;
			s_eventvar = s_var;
			s_eventlist = s_list;
		}

		/// <summary>
		/// Base constructor that the other constructors chain to.
		/// </summary>
		public cJTEvent(JTDBConn.cDBConn conn, object ev_obj)
		{
			// Without an explicit event object, the instance itself is the sender given to
			// jteventfinished and to the clipboard's PasteItem.
			if (ev_obj != null)
			{
				eventobject = ev_obj;
			}
			else
			{
				eventobject = this;
			}
			activeconn = conn;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Static, so every instance sees the same last window; code outside can set it to make
		/// PerformOneEvent reuse a window it did not open.
		/// </summary>
		public static cJTRibbonFormWindow FormWindow
		{
			get { return last_frmwindow; }
			set { last_frmwindow = value; }
		}

		public object EventTag
		{
			get { return o_eventtag; }
			set { o_eventtag = value; }
		}

		/// <summary>
		/// Setting this makes "CallForm" results open a new modal window instead of reusing or
		/// showing a modeless one.
		/// </summary>
		public bool ShowDialog
		{
			get { return b_showdialog; }
			set { b_showdialog = value; }
		}

		/// <summary>
		/// Shared by all instances; when false, "ShowList" events return
		/// "ShowListInExplorer_&lt;param&gt;" unless the job-plan parameter or a node shown in a
		/// list forces a window.
		/// </summary>
		public static bool ShowListInWindow
		{
			get { return b_show_listinwindow; }
			set { b_show_listinwindow = value; }
		}

		/// <summary>
		/// Boxed StructRepParams that ShowReportFromWizard unboxes; any other type makes that cast
		/// throw.
		/// </summary>
		public object EventReportParams
		{
			get { return o_repparams; }
			set { o_repparams = value; }
		}

		/// <summary>
		/// When set together with the start data's same-window option, an open and visible object
		/// window is reused for events that do not start with "New".
		/// </summary>
		public bool UseSameForm
		{
			get { return usesameform; }
			set { usesameform = value; }
		}

		/// <summary>
		/// Forces modal display of a new object window, for calls made from inside another dialog.
		/// </summary>
		public bool FromDialog
		{
			get { return fromdialog; }
			set { fromdialog = value; }
		}

		#endregion Properties

		#region Helpers

		/// <summary>
		/// Doubles each single quote so the value can be placed inside a quoted SQL literal; for
		/// example "a'b" becomes "a''b". Null stays null, and callers concatenate the result into
		/// their statements.
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		#endregion Helpers

		#region Map

		/// <summary>
		/// Handles the three map parameters against the shared browser. Every error is shown here
		/// and "Finished" is returned, so callers cannot tell success from failure.
		/// </summary>
		private string PerformMapEvent(WELDEBEX.cNodeType jtnode, string sparam)
		{
			string s_result = "OK";
			string s_connection = "";
			string s_table = "";
			string s_filter = "";
			string s_values = "";
			try
			{
				string s_url;
				// Links a node to a map object through the connect panel, which the browser shows
				// modally.
				if (sparam == "ConnectToMapObject")
				{
					// Park objects that already have a map URL ask first. Declining throws a
					// cDBException built from the CANCEL text, and the catch stays silent when its
					// JTMessage is "CANCEL".
					if (jtnode != null && jtnode.ObjectCategory.StartsWith("PARK"))
					{
						s_url = WELDEBEX.cParkObject.GetParkObjectUrl(activeconn, jtnode);
						if (s_url.Length > 0)
						{
							string s_answer = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("CONNECTTOMAP3"), JTLib.cStartData.JTAppMainName);
							if (s_answer != "Yes")
							{
								throw new JTDBConn.cDBException(JTLib.cJTApplicationText.GetUserMessage("CANCEL"));
							}
						}
					}
					// The base map URL is needed both to create the browser and to navigate it
					// again, so it is checked before either.
					if (string.IsNullOrEmpty(JTLib.cStartData.ConnectToMapURL))
					{
						throw new Exception(JTLib.cJTApplicationText.GetUserMessage("URLERROR"));
					}
					// Created once and kept in the static field; a browser whose first navigation
					// did not finish is sent to the base URL again.
					if (map_browser == null)
					{
						map_browser = new cJTMapBrowser(jtnode, sparam);
						map_browser.jtmapevent += new EventHandler(frm_map_jtmapevent);
						map_browser.NavigateToMap(JTLib.cStartData.ConnectToMapURL);
					}
					else if (!map_browser.MapNavigated)
					{
						map_browser.NavigateToMap(JTLib.cStartData.ConnectToMapURL);
					}
					// The node is set before the panel is shown, so a link made in the browser is
					// tied to the current node even when the browser is reused.
					map_browser.MapNode = jtnode;
					map_browser.ShowConnectPanel(true);
					map_browser.ShowDialog();
				}
				else if (sparam == "ShowMapObject")
				{
					// Shows a node's map object. A new browser gets the target in its start URL; a
					// browser that already exists is moved with GoToMapObject after it is shown.
					if (map_browser == null)
					{
						if (string.IsNullOrEmpty(JTLib.cStartData.ConnectToMapURL))
						{
							throw new Exception(JTLib.cJTApplicationText.GetUserMessage("URLERROR"));
						}
						map_browser = new cJTMapBrowser(jtnode, sparam);
						// Subscribed only when the browser is created. Because the browser is
						// static, its events reach the subscribers of the instance that created
						// it.
						map_browser.jtmapevent += new EventHandler(frm_map_jtmapevent);
						// Park nodes carry their own URL; an empty one means the node is not
						// linked and gives the RETTNOTCONN message.
						if (jtnode != null && jtnode.ObjectCategory.StartsWith("PARK"))
						{
							s_url = WELDEBEX.cParkObject.GetParkObjectUrl(activeconn, jtnode);
							if (s_url.Length > 0)
							{
								map_browser.NavigateToMap(s_url);
							}
							else
							{
								throw new Exception(JTLib.cJTApplicationText.GetUserMessage("RETTNOTCONN"));
							}
						}
						else
						{
							// Looks up the connection, table, filter column and values that locate
							// the equipment on the map; the node code must convert to a double.
							s_result = WELDEBEX.cEquipment.GetMapObjects(JTDBConn.cActiveConn.ActiveConn, Convert.ToDouble(jtnode.NodeCode), ref s_connection, ref s_table, ref s_filter, ref s_values);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							// All four parts are needed to build the map query, so any empty part
							// counts as not linked.
							if (s_connection == "" || s_table == "" || s_filter == "" || s_values == "")
							{
								throw new Exception(JTLib.cJTApplicationText.GetUserMessage("RETTNOTCONN"));
							}
							// For example, connection "c", table "t", filter "id" and values "1,2"
							// append "&CQCon=c&CQTbl=t&CQFltr=id in(1,2 )" to the base URL.
							map_browser.NavigateToMap(JTLib.cStartData.ConnectToMapURL + "&CQCon=" + s_connection + "&CQTbl=" + s_table + "&CQFltr=" + s_filter + " in(" + s_values + " )");
						}
						map_browser.ShowConnectPanel(false);
						// The start-data setting "J" makes the browser modal; otherwise it stays
						// open next to the main window.
						if (JTLib.cStartData.ShowAllWindowsAsDialog == "J")
						{
							map_browser.ShowDialog();
						}
						else
						{
							map_browser.Show();
						}
					}
					else
					{
						// Reuses the open browser: park nodes navigate to their own URL, and
						// equipment nodes are located after the browser is shown.
						if (jtnode != null && jtnode.ObjectCategory.StartsWith("PARK"))
						{
							map_browser.MapNode = jtnode;
							s_url = WELDEBEX.cParkObject.GetParkObjectUrl(activeconn, jtnode);
							map_browser.NavigateToMap(s_url);
							map_browser.ShowConnectPanel(false);
							if (JTLib.cStartData.ShowAllWindowsAsDialog == "J")
							{
								map_browser.ShowDialog();
							}
							else
							{
								map_browser.Show();
							}
						}
						else
						{
							s_result = WELDEBEX.cEquipment.GetMapObjects(JTDBConn.cActiveConn.ActiveConn, Convert.ToDouble(jtnode.NodeCode), ref s_connection, ref s_table, ref s_filter, ref s_values);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							if (s_connection == "" || s_table == "" || s_filter == "" || s_values == "")
							{
								throw new Exception(JTLib.cJTApplicationText.GetUserMessage("RETTNOTCONN"));
							}
							map_browser.MapNode = jtnode;
							map_browser.ShowConnectPanel(false);
							if (JTLib.cStartData.ShowAllWindowsAsDialog == "J")
							{
								map_browser.ShowDialog();
							}
							else
							{
								map_browser.Show();
							}
							// The map is moved only after Show or ShowDialog returns. In dialog
							// mode that means after the user closes the browser.
							map_browser.GoToMapObject(s_connection, s_table, s_filter, s_values);
						}
					}
					// Raises the browser above other windows when it is shown modelessly.
					map_browser.BringToFront();
				}
				else if (sparam == "DeleteLinkToMapObject")
				{
					// Asks before removing the link; "No" leaves the database untouched and
					// returns normally.
					string s_answer = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("REMOVEMAPLINK"), JTLib.cStartData.JTFormTitle);
					if (s_answer == "Yes")
					{
						s_result = WELDEBEX.cEquipment.DeleteMapLink(JTDBConn.cActiveConn.ActiveConn, Convert.ToDouble(jtnode.NodeCode));
						if (s_result != "OK")
						{
							throw new JTDBConn.cDBException(s_result);
						}
					}
				}
			}
			catch (JTDBConn.cDBException db)
			{
				// A cancelled connect ends quietly; any other database error is shown with its
				// message text.
				if (db.JTMessage != "CANCEL")
				{
					JTUserMessage.cUserMessage.ShowMessage(db.Message, JTLib.cStartData.JTFormTitle);
				}
			}
			catch (Exception ex)
			{
				JTUserMessage.cUserMessage.ShowMessage(ex.Message, JTLib.cStartData.JTFormTitle);
			}
			return "Finished";
		}

		/// <summary>
		/// Forwards map browser events unchanged to this instance's subscribers. The handler is
		/// copied to a local first, so an unsubscribe between the null check and the call cannot
		/// cause a null call.
		/// </summary>
		private void frm_map_jtmapevent(object sender, EventArgs e)
		{
			EventHandler handler = jteventfinished;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		#endregion Map

		#region Relations and new objects

		/// <summary>
		/// Adds a relation or row for the node and returns what the caller must refresh.
		/// "NewRowAdded" means a row was added to the bound DataSet, "NodeAdded" means the tree
		/// node got a new relation, and "Finished" means nothing changed. Errors are shown here and
		/// not rethrown.
		/// </summary>
		private string AddRelation(WELDEBEX.cNodeType jtnode, string sparam)
		{
			string s_result = "OK";
			string s_return = "Finished";
			try
			{
				// A bound DataSet means the event came from a list inside an object form; without
				// one, the relation is added to the object behind the tree node.
				if (ds_eventobject != null)
				{
					// These parameters create or link a job for a defect or non-conformance, so
					// dataval_object must be a cDefect.
					if (sparam == "DefectJobOrder" || sparam == "DefectJob" || sparam == "DefectCAOrder" || sparam == "DefectCA" || sparam == "NCJob" || sparam == "NCCA")
					{
						if (dataval_object != null)
						{
							// Commits the form's pending work and opens a new transaction, so the
							// job created next can be rolled back alone if its form is left
							// unsaved.
							if (JTLib.cStartData.GetJTParameter("ShowFormForDefectJob") == "J")
							{
								activeconn.Commit();
								activeconn.BeginTransaction();
							}
							WELDEBEX.cDefect defect = (WELDEBEX.cDefect)dataval_object;
							// The job specification is chosen in a dialog before the job is added;
							// a result other than "OK" is raised as a cDBException.
							s_result = defect.AddJob(sparam, cDefectForm.ChooseJobSpec(activeconn, dataval_object.ObjectID));
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							if (JTLib.cStartData.GetJTParameter("ShowFormForDefectJob") == "J")
							{
								string s_jobid = defect.JobID;
								string s_defectid = defect.ObjectID;
								// Opens the new job in a modal object window in "GetUnSaved" mode.
								cObjectWindow frm_job = new cObjectWindow(activeconn, s_jobid, "WORKORDER", "J", "GetUnSaved");
								frm_job.ShowDialog();
								// Unsaved job data rolls back the whole job creation.
								if (frm_job.UnsavedDate)
								{
									activeconn.Rollback();
								}
								else
								{
									// The job must still exist after its form closes before the
									// defect is linked, saved and committed.
									WELDEBEX.cJob job = new WELDEBEX.cJob(activeconn, s_jobid);
									if (job.ObjectFound)
									{
										defect.AddJobRel(s_defectid, s_jobid);
										dataval_object.Save();
										activeconn.Commit();
										// The automatic e-mail check runs only after the commit,
										// so it sees the saved state.
										cObjectForm.CheckAutoSendEMail(dataval_object);
										s_return = "NewRowAdded";
									}
									else
									{
										s_return = "Finished";
									}
								}
							}
							else
							{
								// Without the job form the job is kept in the open transaction and
								// the list just shows the new row.
								s_return = "NewRowAdded";
							}
						}
					}
					else if (sparam == "RelateJobToDefect")
					{
						if (dataval_object != null)
						{
							WELDEBEX.cNodeType job_node = null;
							// A single selection from the work-order list is linked; cancelling or
							// selecting nothing leaves the defect unchanged.
							cJTObjectLOV frm_lov = new cJTObjectLOV(activeconn, "136", "SELECTWO", "WORKORDERS");
							frm_lov.ShowDialog();
							// Only the first selected work order is used, even when several were
							// picked.
							if (frm_lov.DialogResult == DialogResult.OK && frm_lov.SelectedNodes != null && frm_lov.SelectedNodes.Count > 0)
							{
								job_node = (WELDEBEX.cNodeType)frm_lov.SelectedNodes[0];
							}
							frm_lov.Dispose();
							if (job_node != null)
							{
								// The node event tells AddJob to relate an existing job instead of
								// creating one.
								job_node.NodeEvent = "RelateJobToDefect";
								s_result = ((WELDEBEX.cDefect)dataval_object).AddJob(sparam, job_node);
								if (s_result != "OK")
								{
									throw new JTDBConn.cDBException(s_result);
								}
								s_return = "NewRowAdded";
							}
						}
					}
					else if (sparam == "PersonResource")
					{
						// Saves the object first, so the resource search works on stored data.
						s_result = dataval_object.Save();
						if (s_result != "OK")
						{
							throw new JTDBConn.cDBException(s_result);
						}
						DateTime dt_plan = DateTime.Now;
						// Jobs carry a history table, and a job needs a planned date before
						// persons can be booked.
						if (dataval_object.DSObject.Tables["t24jobb_historikk"] != null)
						{
							bool b_planset = true;
							// A missing row or a value that is not a date both throw inside this
							// try, and either case produces the PLANNEDDATENOTSET message.
							try
							{
								Convert.ToDateTime(dataval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["plan_dato"]);
							}
							catch (Exception)
							{
								b_planset = false;
							}
							if (!b_planset)
							{
								throw new Exception(JTLib.cJTApplicationText.GetUserMessage("PLANNEDDATENOTSET"));
							}
							// The scheduler opens on the job's planned date; objects without the
							// history table open on today's date.
							dt_plan = ((WELDEBEX.cJob)dataval_object).JobDate(0, "P");
						}
						// Modal resource finder for all persons, tied to this object's id.
						cJTSchedulerForm frm_scheduler = new cJTSchedulerForm(activeconn, "FindResources", "ALLPERS", true, dt_plan, dataval_object.ObjectID);
						frm_scheduler.ShowDialog();
						frm_scheduler.Dispose();
						// After booking, a job reloads its resources and accepts the changes, so
						// the reloaded rows do not count as unsaved edits.
						if (dataval_object.GetType() == typeof(WELDEBEX.cJob))
						{
							((WELDEBEX.cJob)dataval_object).GetResources(dataval_object.ObjectID, "U", "S");
							dataval_object.DSObject.AcceptChanges();
						}
						else if (dataval_object.DSObject.Tables["t219person_timer"] != null)
						{
							// Other objects replace their hour rows by clearing the table and
							// selecting them again by object id.
							dataval_object.DSObject.Tables["t219person_timer"].Rows.Clear();
							DataSet ds_object = dataval_object.DSObject;
							s_result = activeconn.GetDataSet(ref ds_object, "t219person_timer", "select 'HOUR' as fratype, resid, firma_k, person_k, startdate, enddate, remdate, allday, status, cost_type, objectid, 0 as teller, 0 as objid, subject, description, private, reg_av, reg_dato, timer_est, timer, type, statusid, labelid, resourceid, resourceids, recurrenceinfo, reminderinfo, outlookentryid from t219person_timer where objectid = " + dataval_object.ObjectID);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
						}
					}
					else if (sparam == "CounterJS" || sparam == "MeterJS" || sparam == "ConseptToJ" || sparam == "CondToJ" || sparam == "CheckListItemJ" || sparam == "CondToJS" || sparam == "CondToU" || sparam == "CounterToU" || sparam == "MeterToU" || sparam == "CheckToU" || sparam == "CheckListItemJS" || sparam == "CondOtherEquip" || sparam == "CheckListOtherEquip" || sparam == "LekkasjeToDP" || sparam == "VannstandToDP" || sparam == "PoreToDP" || sparam == "NedborToDP" || sparam == "BoltToDP")
					{
						// Condition, counter, meter, checklist and measurement parameters all go
						// through the new-condition form. A row counts as added only when that
						// form is shown and its pick list returns OK.
						if (dataval_object != null)
						{
							cJTNewConditionForJob new_condition = new cJTNewConditionForJob(activeconn, dataval_object, sparam);
							if (new_condition.ShowWindow && new_condition.ShowPickList() == DialogResult.OK)
							{
								s_return = "NewRowAdded";
							}
							else
							{
								s_return = "Finished";
							}
						}
					}
					else if (sparam == "BudRev")
					{
						// Asks for year and then period in two input boxes; cancelling either one
						// adds nothing and returns "Finished".
						string s_year = "";
						string s_period = "";
						bool b_cancel = false;
						using (cJTInputBox frm_input = new cJTInputBox(JTLib.cJTApplicationText.GetUserMessage("INPBUDGYEAR"), 4))
						{
							frm_input.ShowDialog();
							s_year = frm_input.InputValue;
							if (frm_input.Result == DialogResult.Cancel)
							{
								b_cancel = true;
							}
						}
						if (!b_cancel)
						{
							using (cJTInputBox frm_input = new cJTInputBox(JTLib.cJTApplicationText.GetUserMessage("INPBUDGPERIOD"), 4))
							{
								frm_input.ShowDialog();
								s_period = frm_input.InputValue;
								if (frm_input.Result == DialogResult.Cancel)
								{
									b_cancel = true;
								}
							}
							if (!b_cancel)
							{
								FDVSQL.cCodes codes = new FDVSQL.cCodes(activeconn);
								// Inserts the budget revision row straight into the bound DataSet,
								// using the entered year and period as typed.
								s_result = codes.InsertNewRow_t245budsjettrevisjon(ref ds_eventobject, s_year, s_period);
								codes.Dispose();
								if (s_result != "OK")
								{
									throw new JTDBConn.cDBException(s_result);
								}
								s_return = "NewRowAdded";
							}
						}
					}
					else if (sparam == "FromSharePoint")
					{
						// Opens the object list modally and disposes it; this branch makes no
						// change that the caller must refresh.
						cJTObjectLOV frm_lov = new cJTObjectLOV(activeconn, "130");
						frm_lov.ShowDialog();
						frm_lov.Dispose();
					}
					else
					{
						// Every other parameter adds a generic row described by the bound names.
						// "NotAdded" and "NewRowAdded" are normal results and are returned to the
						// caller; anything else is an error message.
						s_result = cJTGridControl.CreateNewRow(activeconn, ref ds_eventobject, s_eventid, s_eventtable, s_eventcat, s_eventvar, s_eventlist, sparam, -1);
						if (s_result != "NotAdded" && s_result != "NewRowAdded")
						{
							throw new JTDBConn.cDBException(s_result);
						}
						s_return = s_result;
					}
				}
				else
				{
					// Default table and field names. GetDBValObject may replace them by reference
					// according to the node's category and level.
					string s_table = "objekter";
					string s_idfield = "objectid";
					string s_parentfield = "parent_objectid";
					string s_namefield = "navn";
					string s_dspfield = "navn";
					WELDEBEX.cObject dbval_object = null;
					// Builds the data object for the node's category and then loads the node's own
					// record.
					WELDEBEX.cObject.GetDBValObject(activeconn, true, ref dbval_object, ref s_table, jtnode.ObjectCategory, jtnode.NodeLevel, ref s_dspfield, ref s_namefield, ref s_idfield, ref s_parentfield, jtnode, "Get");
					dbval_object.GetData(jtnode.NodeCode);

					DataSet ds_relation = null;
					string s_relid;
					string s_reltable;
					string s_relcat;
					string s_relvar;
					string s_rellist;
					string s_relextra;
					// Looks up where the relation named by the parameter is stored. A null
					// relation table means the object has no such relation, and the method returns
					// "Finished".
					s_result = dbval_object.FindRelationInfo(sparam, ref ds_relation, out s_relid, out s_reltable, out s_relcat, out s_relvar, out s_rellist, out s_relextra);
					if (s_reltable != null)
					{
						s_result = cJTGridControl.CreateNewRow(activeconn, ref ds_relation, s_relid, s_reltable, s_relcat, s_relvar, s_rellist, sparam, -1);
						if (s_result != "NotAdded" && s_result != "NewRowAdded")
						{
							throw new JTDBConn.cDBException(s_result);
						}
						// The new relation row is saved and committed at once, because a tree node
						// has no form that could save it later.
						dbval_object.Save();
						activeconn.Commit();
						s_return = "NodeAdded";
					}
				}
			}
			catch (JTDBConn.cDBException db)
			{
				// A privilege error shows the NOTPRIV text, a cancel shows nothing, and any other
				// error code is looked up as a text key, falling back to the raw code when the key
				// has no text.
				if (db.JTMessage == "NoPrivilegies")
				{
					JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
				}
				else if (db.JTMessage != "CANCEL")
				{
					string s_message = JTLib.cJTApplicationText.GetUserMessage(db.JTMessage);
					if (s_message != null && s_message.Length > 0)
					{
						JTUserMessage.cUserMessage.ShowMessage(s_message);
					}
					else
					{
						JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
					}
				}
			}
			catch (Exception ex)
			{
				// Plain exceptions that carry the privilege code are treated like the database
				// form of that code.
				if (ex.Message == "NoPrivilegies")
				{
					JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
				}
				else
				{
					JTUserMessage.cUserMessage.ShowMessage(ex.Message);
				}
			}
			return s_return;
		}

		/// <summary>
		/// Opens the wizard named by the event after a privilege check and returns what it created:
		/// "WorkOrderCreated", "OrderCreated", "HistoryCreated", "ObjectCreated" or "NoWizard". An
		/// empty string means cancelled or refused. Wizard errors are shown here.
		/// </summary>
		private string ShowWizard(WELDEBEX.cNodeType thisnode, string s_event)
		{
			string s_return = "";
			if (s_event == "WorkOrder")
			{
				// Users without update rights on work orders may still create them when the start
				// data allows it.
				if (JTLib.cStartData.CheckUpdatePriv("jobordre") || JTLib.cStartData.UserCreateJob)
				{
					using (cWorkOrderWizard frm_wizard = new cWorkOrderWizard(JTDBConn.cActiveConn.ActiveConn, thisnode))
					{
						try
						{
							frm_wizard.ShowDialog();
							// Only an OK result from the wizard counts as created; closing it any
							// other way returns the empty string.
							if (frm_wizard.DialogResult == DialogResult.OK)
							{
								s_return = "WorkOrderCreated";
							}
						}
						catch (JTDBConn.cDBException db)
						{
							JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
						}
						catch (Exception ex)
						{
							JTUserMessage.cUserMessage.ShowMessage(ex.Message);
						}
					}
				}
				else
				{
					JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
				}
			}
			else if (s_event == "Order")
			{
				if (JTLib.cStartData.CheckUpdatePriv("bestilling"))
				{
					using (cOrderWizard frm_wizard = new cOrderWizard(JTDBConn.cActiveConn.ActiveConn))
					{
						try
						{
							frm_wizard.ShowDialog();
							if (frm_wizard.DialogResult == DialogResult.OK)
							{
								s_return = "OrderCreated";
							}
						}
						catch (JTDBConn.cDBException db)
						{
							JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
						}
						catch (Exception ex)
						{
							JTUserMessage.cUserMessage.ShowMessage(ex.Message);
						}
					}
				}
				else
				{
					JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
				}
			}
			else if (s_event == "History")
			{
				if (JTLib.cStartData.CheckUpdatePriv("jobordre"))
				{
					using (cHistoryWizard frm_wizard = new cHistoryWizard(JTDBConn.cActiveConn.ActiveConn))
					{
						try
						{
							frm_wizard.ShowDialog();
							if (frm_wizard.DialogResult == DialogResult.OK)
							{
								s_return = "HistoryCreated";
							}
						}
						catch (JTDBConn.cDBException db)
						{
							JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
						}
						catch (Exception ex)
						{
							JTUserMessage.cUserMessage.ShowMessage(ex.Message);
						}
					}
				}
				else
				{
					JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
				}
			}
			else if (s_event == "ExecuteWorkOrder")
			{
				// Executing a work order needs no update check here. The list form is opened with
				// the node type, which is empty when there is no node.
				string s_nodetype = "";
				if (thisnode != null)
				{
					s_nodetype = thisnode.NodeType;
				}
				cJTObjectLOV frm_lov = new cJTObjectLOV(activeconn, "0", "EXECUTEWO", s_nodetype);
				frm_lov.ShowDialog();
				if (frm_lov.DialogResult == DialogResult.OK)
				{
					s_return = "HistoryCreated";
				}
				frm_lov.Dispose();
			}
			else
			{
				// Only the listed events are checked for privileges; any other event name,
				// including "JobEvent_<param>" from DecodeJTEvent, opens its wizard unchecked.
				bool b_nopriv = false;
				if (s_event == "Defect")
				{
					b_nopriv = !JTLib.cStartData.CheckUpdatePriv("feilrapp");
				}
				else if (s_event == "NonConf")
				{
					b_nopriv = !JTLib.cStartData.CheckUpdatePriv("avvik");
				}
				else if (s_event == "impminside" || s_event == "importone" || s_event == "chartdpmin")
				{
					b_nopriv = !JTLib.cStartData.CheckUpdatePriv("maledata");
				}

				if (!b_nopriv)
				{
					// The wizard is chosen by the upper-cased event name; for example "Defect"
					// opens the "DEFECT" wizard and "JobEvent_Execute" opens "JOBEVENT_EXECUTE".
					using (cJTDevExWizard frm_wizard = new cJTDevExWizard(JTDBConn.cActiveConn.ActiveConn, s_event.ToUpper(), thisnode))
					{
						try
						{
							// A wizard that disposed itself while being built has nothing to show,
							// and the result "NoWizard" tells JobEvent to commit anyway.
							if (frm_wizard != null && !frm_wizard.IsDisposed)
							{
								frm_wizard.ShowDialog();
								if (frm_wizard.DialogResult == DialogResult.OK)
								{
									s_return = "ObjectCreated";
								}
							}
							else
							{
								s_return = "NoWizard";
							}
						}
						catch (JTDBConn.cDBException db)
						{
							JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
						}
						catch (Exception ex)
						{
							JTUserMessage.cUserMessage.ShowMessage(ex.Message);
						}
					}
				}
				else
				{
					JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
				}
			}
			return s_return;
		}

		/// <summary>
		/// Creates a child object under the node after asking for code and name. An empty category
		/// falls back to the node's own when there is a node. Returns "AddNewTreeObject_&lt;id&gt;"
		/// so the tree can insert the node.
		/// </summary>
		private string AddNewObject(string s_newcat, WELDEBEX.cNodeType jtnode)
		{
			string s_result = "OK";
			int i_newid = 0;
			string s_extra = "";
			// Falls back to the node's category when no category is given. There is no fallback
			// without a node, but nothing is created then anyway.
			string s_category = s_newcat;
			if ((s_category == null || s_category.Length == 0) && jtnode != null)
			{
				s_category = jtnode.ObjectCategory;
			}
			string s_return = "Finished";
			try
			{
				if (jtnode != null)
				{
					// Asks for the new code and name; GetNewObjectData returns false on cancel,
					// and the method then returns "Finished".
					CreateNewObject new_object = new CreateNewObject(activeconn, s_category);
					if (new_object.GetNewObjectData())
					{
						// The node code is passed as the parent, so the new object becomes a child
						// of the clicked node; its id comes back through i_newid.
						s_result = WELDEBEX.cObject.InsertNewObject(activeconn, s_category, new_object.NewCode, new_object.NewName, jtnode.NodeCode, ref i_newid, s_extra);
						if (s_result != "OK")
						{
							throw new JTDBConn.cDBException(s_result);
						}
						// For example, id 1234 gives "AddNewTreeObject_" followed by
						// ObjectIdToString(1234), which PerformOneEvent splits and raises for the
						// tree.
						s_return = "AddNewTreeObject_" + JTLib.cFunctions.ObjectIdToString(i_newid);
					}
				}
			}
			catch (JTDBConn.cDBException db)
			{
				// Only database errors are caught here; other exceptions go back to the caller.
				JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
			}
			return s_return;
		}

		/// <summary>
		/// Creates a folder of the kind named in the whole event string, for example
		/// "NewFolder_Doc". It returns "AddNewTreeNode_&lt;id&gt;" for the tree to insert,
		/// "RefreshTree" for master buildings, or "Finished" when nothing was added or the kind
		/// returns no id.
		/// </summary>
		private string AddNewFolder(string s_event, WELDEBEX.cNodeType jtnode)
		{
			string s_result = "OK";
			int i_newid = 0;
			string s_depfolder = "";
			string s_return = "Finished";
			try
			{
				if (jtnode != null)
				{
					if ((s_event == "NewFolder_Image" || s_event == "NewFolder_Doc") && (jtnode.ObjectCategory == "AVDM" || jtnode.ObjectCategory == "AVDMD"))
					{
						s_event += "Dep";
					}

					if (s_event == "NewFolder_Image" || s_event == "NewFolder_Doc" || s_event == "NewFolder_DocTemplate")
					{
						// Because && binds tighter than ||, a folder is refused when the node's
						// category is none of M, MD, MDM or M_JMAL, or when the node is a last
						// search or a user query.
						if (jtnode.ObjectCategory != "M" && jtnode.ObjectCategory != "MD" && jtnode.ObjectCategory != "MDM" && jtnode.ObjectCategory != "M_JMAL" || jtnode.NodeType == "LASTSEARCH" || jtnode.NodeType == "USERQUERY")
						{
							JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOTVALIDTARGETFOLDER"));
							s_result = "NOTVALIDTARGETFOLDER";
						}
						else
						{
							// Each folder kind needs its own update right, and a job template
							// folder (M_JMAL) is accepted with the job-spec right whatever the
							// kind.
							bool b_haspriv = (s_event == "NewFolder_Image" && JTLib.cStartData.CheckUpdatePriv("media"))
								|| (s_event == "NewFolder_Doc" && JTLib.cStartData.CheckUpdatePriv("dokument"))
								|| (s_event == "NewFolder_DocTemplate" && JTLib.cStartData.CheckUpdatePriv("dokument"))
								|| (jtnode.ObjectCategory == "M_JMAL" && JTLib.cStartData.CheckUpdatePriv("jobspes"));
							if (b_haspriv)
							{
								// The new folder gets an empty code and the localized default
								// folder name under the clicked node; s_depfolder is still empty
								// in this branch.
								s_result = WELDEBEX.cObject.InsertNewObject(activeconn, jtnode.ObjectCategory, "", JTLib.cJTApplicationText.GetUserMessage("NEWFOLDER"), jtnode.NodeCode, ref i_newid, s_depfolder);
								if (s_result != "OK")
								{
									throw new JTDBConn.cDBException(s_result);
								}
								s_return = "AddNewTreeNode_" + JTLib.cFunctions.ObjectIdToString(i_newid);
							}
							else
							{
								JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
								s_result = "NOPRIV";
							}
						}
					}
					else if (s_event == "NewFolder_DepI" || s_event == "NewFolder_DepD")
					{
						// Department folders need the media right and a user name equal to the
						// database owner, compared without regard to case.
						if (JTLib.cStartData.CheckUpdatePriv("media") && JTLib.cStartData.JTUser.ToUpper() == JTLib.cStartData.DBOwner.ToUpper())
						{
							// The existing department folders fill the input box's choice list,
							// and the chosen value is stored as the new folder's extra data.
							string s_values = WELDEBEX.cCommonSQL.GetDepFoldersComboBoxValues(activeconn);
							string s_default = null;
							cJTInputBox frm_input = new cJTInputBox(JTLib.cJTApplicationText.GetUserMessage("LabelNewDepFolder"), s_default, s_values);
							if (frm_input.ShowDialog() == DialogResult.OK)
							{
								s_depfolder = frm_input.InputValue;
								s_result = WELDEBEX.cObject.InsertNewObject(activeconn, jtnode.ObjectCategory, "", JTLib.cJTApplicationText.GetUserMessage("NEWFOLDER"), jtnode.NodeCode, ref i_newid, s_depfolder);
								if (s_result != "OK")
								{
									throw new JTDBConn.cDBException(s_result);
								}
								s_return = "AddNewTreeNode_" + JTLib.cFunctions.ObjectIdToString(i_newid);
							}
							// The input box is disposed whatever the answer, which is why it is
							// not in a using block.
							frm_input.Dispose();
						}
						else
						{
							JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
							s_result = "NOPRIV";
						}
					}
					else if (s_event == "NewFolder_RAPPORTER")
					{
						// Report folders are written directly into objekter; this branch returns
						// "Finished", so the caller does not insert a node.
						string s_foldername = "";
						using (cJTInputBox frm_input = new cJTInputBox(JTLib.cJTApplicationText.GetUserMessage("LabelNewRappFolder"), s_foldername))
						{
							if (frm_input.ShowDialog() == DialogResult.OK)
							{
								s_foldername = frm_input.InputValue;
								// An empty name inserts nothing and the dialog closes quietly.
								if (s_foldername.Length > 0)
								{
									// Report folder ids are kept above 2000000000: if the largest
									// is 2000000005 the new id is 2000000006, and if there is none
									// yet the new id is 2000000001.
									int i_folderid = JTLib.HelpClasses.GetDBInt("select max(objectid) from objekter where objectid > 2000000000");
									if (i_folderid > 2000000000)
									{
										i_folderid++;
									}
									else
									{
										i_folderid = 2000000001;
									}
									// The quoted name fills the main name column and all three
									// language columns.
									string s_name = SqlText(s_foldername);
									string s_sql = "insert into objekter (objectid, kategori, parent_objectid, kode, navn, timestamp, navn_no, navn_en, navn_se) values ("
										+ i_folderid.ToString() + ", 'RAPPORTER', " + jtnode.NodeCode + ", 'FOLDER', '" + s_name + "', '0', '"
										+ s_name + "', '" + s_name + "', '" + s_name + "')";
									s_result = JTLib.HelpClasses.RunInsertCommand(s_sql);
									if (s_result != "OK")
									{
										throw new JTDBConn.cDBException(s_result);
									}
								}
							}
						}
					}
					else if ((s_event == "NewFolder_Warrant" && jtnode.ObjectCategory == "R" || s_event == "NewFolder_Contract" && jtnode.ObjectCategory == "K") && jtnode.NodeLevel < 3)
					{
						// Warrant folders under R and contract folders under K are made only while
						// the node's level is below 3; both are inserted as equipment rows.
						s_return = "Finished";
						if (JTLib.cStartData.CheckUpdatePriv("utstyr"))
						{
							s_result = WELDEBEX.cEquipment.InsertNewEquip(activeconn, jtnode.ObjectCategory, "", JTLib.cJTApplicationText.GetUserMessage("NEWFOLDER"), jtnode.NodeCode, 1, ref i_newid);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							s_return = "AddNewTreeNode_" + JTLib.cFunctions.ObjectIdToString(i_newid);
						}
						else
						{
							JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
							s_result = "NOPRIV";
						}
					}
					else if (s_event == "NewFolder_TaskProc")
					{
						string s_newcode;
						// The new task code is derived from the parent. For example "A1" gives
						// "NewA1.1"; a parent code of 25 or more characters gives the fixed code
						// "NewFolder".
						if (jtnode.NodeCode.Length < 25)
						{
							s_newcode = "New" + jtnode.NodeCode + ".1";
						}
						else
						{
							s_newcode = "NewFolder";
						}
						// Inserts the task type one level below its parent, with fixed Norwegian
						// and English descriptions.
						string s_sql = "insert into std_tasktype (tasktype_code, description_no, description_en, parent_code, codelevel) values ('"
							+ SqlText(s_newcode) + "', 'Ny mappe', 'New folder', '" + SqlText(jtnode.NodeCode) + "', " + (jtnode.NodeLevel + 1).ToString() + ")";
						int i_rows = 0;
						activeconn.NewNonQueryCommand(s_sql);
						s_result = activeconn.ExecuteNonQuerySQL(ref i_rows);
						if (s_result != "OK")
						{
							throw new JTDBConn.cDBException(s_result);
						}
						s_return = "AddNewTreeNode_" + s_newcode;
					}
					else if (s_event == "NewFolder_Masterbygg")
					{
						// Reads the existing master building codes so the new one can continue
						// their numbering; the filter values are fixed.
						DataSet ds_masterb = new DataSet();
						s_result = activeconn.GetDataSet(ref ds_masterb, "utstyr", "select k1 from utstyr where nivaa = 1 and parent_objid = 57 and kategori = 'MASTERB' and k1 like 'MB%' order by k1");
						if (s_result != "OK")
						{
							throw new JTDBConn.cDBException(s_result);
						}
						// With no rows at all the first code is "MB1".
						int i_nextno = 1;
						if (ds_masterb.Tables.Count > 0 && ds_masterb.Tables["utstyr"].Rows.Count > 0)
						{
							DataTable dt_masterb = ds_masterb.Tables["utstyr"];
							// The next number follows the highest numeric "MB" code. For example
							// "MB9" and "MB10" give 11. When no code parses, the number is 99.
							int i_maxno = 0;
							bool b_parsed = false;
							foreach (DataRow dr_masterb in dt_masterb.Rows)
							{
								int i_no;
								if (int.TryParse(dr_masterb["k1"].ToString().Replace("MB", ""), out i_no))
								{
									if (!b_parsed || i_no > i_maxno)
									{
										i_maxno = i_no;
									}
									b_parsed = true;
								}
							}
							if (b_parsed)
							{
								i_nextno = i_maxno + 1;
							}
							else
							{
								i_nextno = 99;
							}
						}
						int i_objid = 0;
						// A fresh object id comes from the connection before the row is inserted.
						s_result = activeconn.NextObjectId(ref i_objid);
						if (s_result != "OK")
						{
							throw new JTDBConn.cDBException(s_result);
						}
						string s_sql = "insert into utstyr (objid, parent_objid, nivaa, kategori, k1, navn) values ("
							+ i_objid.ToString() + ", 57, 1, 'MASTERB', 'MB" + i_nextno.ToString() + "', 'New masterbuilding')";
						int i_rows = 0;
						activeconn.NewNonQueryCommand(s_sql);
						s_result = activeconn.ExecuteNonQuerySQL(ref i_rows);
						if (s_result != "OK")
						{
							throw new JTDBConn.cDBException(s_result);
						}
						// Master buildings return "RefreshTree" instead of a node id, so the
						// caller reloads the tree.
						s_return = "RefreshTree";
					}
				}
			}
			catch (JTDBConn.cDBException db)
			{
				JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
			}
			return s_return;
		}

		#endregion Relations and new objects

		#region Clipboard

		/// <summary>
		/// Copies the image of a single picture node to the Windows clipboard. A multi-node run
		/// copies only its first node and shows the COPYONLYONE message once for the rest.
		/// </summary>
		public void CopyToClipBoard(WELDEBEX.cNodeType jtnode)
		{
			if (b_firstnode)
			{
				if (jtnode.NodeType == "DOC" || jtnode.NodeType == "DOC_VARIANT")
				{
					if (jtnode.ObjectCatType2 == "BILDE" || jtnode.ObjectCatType2 == "BILDESERIE")
					{
						string s_imageid = jtnode.NodeImage.ToString();
						// Image id "0" means the node has no stored image, and the clipboard is
						// left unchanged.
						if (s_imageid != null && s_imageid != "0")
						{
							System.Drawing.Image image = JTLib.cImages.GetImageFromDB(activeconn, s_imageid);
							Clipboard.SetDataObject(image);
						}
					}
				}
			}
			else
			{
				// The first extra node shows the message and sets the answer to "No", so later
				// nodes of the same run stay silent.
				if (s_dialogResult == "Null")
				{
					JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("COPYONLYONE"));
				}
				s_dialogResult = "No";
			}
		}

		/// <summary>
		/// Empties the shared clipboard node list, or creates it on first use.
		/// </summary>
		private void ClipBoardInit()
		{
			if (WELDEBEX.cClipBoard.ClipBoardNodes != null)
			{
				WELDEBEX.cClipBoard.ClipBoardNodes.Clear();
			}
			else
			{
				WELDEBEX.cClipBoard.ClipBoardNodes = new ArrayList();
			}
		}

		/// <summary>
		/// The first node of a run replaces the clipboard contents and later nodes are appended, so
		/// a multi-selection copies as one set.
		/// </summary>
		private void Copy(WELDEBEX.cNodeType jtnode)
		{
			if (b_firstnode)
			{
				ClipBoardInit();
			}
			// Clearing Cut on every call means that Cut only has to set it again afterwards.
			WELDEBEX.cClipBoard.ClipBoardNodes.Add(jtnode);
			WELDEBEX.cClipBoard.Cut = false;
		}

		private void Cut(WELDEBEX.cNodeType jtnode)
		{
			Copy(jtnode);
			// Must come after Copy, which sets Cut back to false.
			WELDEBEX.cClipBoard.Cut = true;
		}

		/// <summary>
		/// Pastes the clipboard into a target derived from the clicked node. It returns
		/// "AddPastedNode" when the paste succeeded and the tree should show the new nodes, and
		/// "Finished" otherwise, including when there is no node.
		/// </summary>
		public string Paste(WELDEBEX.cNodeType jtnode)
		{
			bool b_addnode = true;
			string s_return = "Finished";
			if (jtnode != null)
			{
				WELDEBEX.cNodeType target_node;
				// Folders, image series and equipment nodes receive the paste themselves.
				if (jtnode.NodeType == "OBJEKTER")
				{
					target_node = jtnode;
				}
				else if (jtnode.NodeType == "DOC" && jtnode.ObjectCatType2 == "BILDESERIE")
				{
					target_node = jtnode;
					// Images pasted into a series go into the series itself, not into the tree, so
					// no tree node is added.
					b_addnode = false;
				}
				else if (jtnode.NodeType == "UTSTYR")
				{
					target_node = jtnode;
				}
				else
				{
					// Any other node stands for its parent: a list-view target is built from the
					// parent code and the parent's looked-up name. A node with no parent gives a
					// null target.
					string s_parentcode = jtnode.ParentNodeCode;
					if (s_parentcode != null)
					{
						target_node = new WELDEBEX.cNodeType();
						WELDEBEX.cCodeDescription code_description = new WELDEBEX.cCodeDescription(activeconn);
						target_node.NodeName = code_description.GetObjectNameAllObjects(s_parentcode);
						target_node.NodeType = "ListView";
						target_node.NodeCode = s_parentcode;
					}
					else
					{
						target_node = null;
					}
				}
				// The sender of the event is handed to the clipboard together with the target.
				WELDEBEX.cClipBoard.PasteItem = eventobject;
				string s_result = WELDEBEX.cClipBoard.Paste(activeconn, target_node);
				if (s_result == "OK" && b_addnode)
				{
					s_return = "AddPastedNode";
				}
			}
			return s_return;
		}

		#endregion Clipboard

		#region Show

		/// <summary>
		/// Opens the scheduler. "ShowJobs" is used as both the form event and the parameter; any
		/// other parameter opens the form event "ShowResources" with that parameter.
		/// </summary>
		public string ShowResources(string sparam)
		{
			string s_formevent = "ShowResources";
			if (sparam == "ShowJobs")
			{
				s_formevent = sparam;
			}
			// Opened modally and disposed in dialog mode; in modeless mode the form is left open,
			// and closing it is its own job.
			cJTSchedulerForm frm_scheduler = new cJTSchedulerForm(activeconn, s_formevent, sparam);
			if (frm_scheduler != null && !frm_scheduler.IsDisposed)
			{
				if (JTLib.cStartData.ShowAllWindowsAsDialog == "J")
				{
					frm_scheduler.ShowDialog();
					frm_scheduler.Dispose();
				}
				else
				{
					frm_scheduler.Show();
				}
			}
			return "Finished";
		}

		/// <summary>
		/// Opens the resource management window modelessly on the given connection.
		/// </summary>
		private string ShowResourceManagement(JTDBConn.cDBConn activeConnection)
		{
			JTWPFControls.ResourceManagementWindow wnd_resources = new JTWPFControls.ResourceManagementWindow(activeConnection);
			wnd_resources.Show();
			return "Finished";
		}

		/// <summary>
		/// Shows an image, document or workflow directly and returns "Finished". It returns
		/// "CallForm_Get" for other categories, so PerformOneEvent opens the object window instead.
		/// </summary>
		public string ShowObject(WELDEBEX.cNodeType chosennode)
		{
			string s_return = "Finished";
			try
			{
				// User-query nodes of the picture and document categories go on to the object
				// window.
				if (chosennode.ObjectCategory == "I" && chosennode.NodeType != "USERQUERY")
				{
					// The external picture viewer is used unless the node is a picture series; in
					// a multi-node run it shows the node at i_activenode.
					if (JTLib.cStartData.ShowWindowsPictureViewer && chosennode.ObjectCatType2 != "BILDESERIE")
					{
						if (al_nodes != null && i_noofobjects > 0)
						{
							JTLib.cShowDocument.ShowImage(JTDBConn.cActiveConn.ActiveConn, ((WELDEBEX.cNodeType)al_nodes[i_activenode]).NodeImage);
						}
						else
						{
							JTLib.cShowDocument.ShowImage(JTDBConn.cActiveConn.ActiveConn, chosennode.NodeImage);
						}
					}
					else
					{
						cShowPicture frm_picture;
						// Series nodes open the picture form on the series itself.
						if (chosennode.ObjectCatType2 == "BILDESERIE")
						{
							frm_picture = new cShowPicture(JTDBConn.cActiveConn.ActiveConn, chosennode);
						}
						else if (al_nodes != null && al_nodes.Count > 1)
						{
							// Several selected images open one picture form holding all their
							// image ids, starting at i_activenode. Later nodes of the run get no
							// form, so each image is not shown again.
							if (b_firstnode)
							{
								ArrayList al_images = new ArrayList();
								for (int i = 0; i < al_nodes.Count; i++)
								{
									al_images.Add(((WELDEBEX.cNodeType)al_nodes[i]).NodeImage);
								}
								frm_picture = new cShowPicture(JTDBConn.cActiveConn.ActiveConn, al_images, i_activenode);
							}
							else
							{
								frm_picture = null;
							}
						}
						else
						{
							frm_picture = new cShowPicture(JTDBConn.cActiveConn.ActiveConn, chosennode);
						}

						// Modal and disposed in dialog mode; otherwise shown modelessly.
						if (frm_picture != null)
						{
							if (JTLib.cStartData.ShowAllWindowsAsDialog == "J")
							{
								frm_picture.ShowDialog();
								frm_picture.Dispose();
							}
							else
							{
								frm_picture.Show();
							}
						}
					}
				}
				else if ((chosennode.ObjectCategory == "D" || chosennode.ObjectCategory == "DOKMAL") && chosennode.NodeType != "USERQUERY")
				{
					// Document and template nodes open through the document viewer with their node
					// code.
					JTLib.cShowDocument.ShowDocObject(JTDBConn.cActiveConn.ActiveConn, chosennode.NodeCode);
				}
				else if (chosennode.ObjectCategory == "WF")
				{
					cJTWorkFlowForm frm_workflow = new cJTWorkFlowForm(JTDBConn.cActiveConn.ActiveConn, null, chosennode);
					if (frm_workflow != null && !frm_workflow.IsDisposed)
					{
						if (JTLib.cStartData.ShowAllWindowsAsDialog == "J")
						{
							frm_workflow.ShowDialog();
							frm_workflow.Dispose();
						}
						else
						{
							frm_workflow.Show();
						}
					}
				}
				else
				{
					// Everything else is shown in the object window that PerformOneEvent opens.
					s_return = "CallForm_Get";
				}
			}
			catch (Exception ex)
			{
				JTUserMessage.cUserMessage.ShowMessage(ex.Message);
			}
			return s_return;
		}

		/// <summary>
		/// Opens a document revision for document nodes; any other node falls back to the object
		/// window through "CallForm_Get".
		/// </summary>
		public string ShowRevision(WELDEBEX.cNodeType chosennode)
		{
			string s_return = "Finished";
			try
			{
				if (chosennode.ObjectCategory == "D" && chosennode.NodeType != "USERQUERY")
				{
					JTLib.cShowDocument.ShowDocRevision(JTDBConn.cActiveConn.ActiveConn, chosennode.NodeCode);
				}
				else
				{
					s_return = "CallForm_Get";
				}
			}
			catch (Exception ex)
			{
				JTUserMessage.cUserMessage.ShowMessage(ex.Message);
			}
			return s_return;
		}

		#endregion Show

		#region Save

		/// <summary>
		/// Saves a document or image to a file according to node type and second category type;
		/// other combinations do nothing.
		/// </summary>
		public void SaveToFile(WELDEBEX.cNodeType jtnode)
		{
			if (jtnode.NodeType == "DOC")
			{
				if (jtnode.ObjectCatType2 == "Dokument")
				{
					cWinFunctions.SaveDocument(activeconn, jtnode.NodeCode);
				}
				if (jtnode.ObjectCatType2 == "BILDE")
				{
					cWinFunctions.SaveImage(activeconn, jtnode.NodeCode);
				}
			}
			if (jtnode.NodeType == "DOC_VARIANT")
			{
				if (jtnode.ObjectCatType2 == "BILDE")
				{
					cWinFunctions.SaveImageVar(activeconn, jtnode.NodeCode);
				}
			}
		}

		/// <summary>
		/// Picture nodes only: asks for a file name, starting empty, and writes the image to it;
		/// other categories do nothing.
		/// </summary>
		public void SaveAs(WELDEBEX.cNodeType jtnode)
		{
			try
			{
				if (jtnode.ObjectCategory == "I")
				{
					string s_imageid = jtnode.NodeCode;
					string s_filename = "";
					// The dialog is disposed after use; cancelling writes nothing.
					SaveFileDialog dlg_save = new SaveFileDialog();
					dlg_save.FileName = s_filename;
					if (dlg_save.ShowDialog() == DialogResult.OK)
					{
						s_filename = dlg_save.FileName;
						JTLib.cImages.SaveImageToFile(activeconn, s_imageid, ref s_filename);
					}
					dlg_save.Dispose();
				}
			}
			catch (JTDBConn.cDBException db)
			{
				JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
			}
			catch (Exception ex)
			{
				JTUserMessage.cUserMessage.ShowMessage(ex.Message);
			}
		}

		/// <summary>
		/// Writes a calendar file for the node; errors are shown and the method returns normally.
		/// </summary>
		public void SaveCalendar(WELDEBEX.cNodeType jtnode)
		{
			try
			{
				cCalendarItem calendar_item = new cCalendarItem();
				calendar_item.CreateCalendarFile(jtnode);
			}
			catch (JTDBConn.cDBException db)
			{
				JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
			}
			catch (Exception ex)
			{
				JTUserMessage.cUserMessage.ShowMessage(ex.Message);
			}
		}

		/// <summary>
		/// Only "depreciation", in any letter case, does anything; the method returns "Finished" in
		/// every case.
		/// </summary>
		private string ExportData(string sparam)
		{
			try
			{
				if (sparam.ToLower() == "depreciation")
				{
					using (cJTInputBox frm_input = new cJTInputBox(JTLib.cJTApplicationText.GetUserMessage("EXPDEPINPUT"), 10))
					{
						frm_input.ShowDialog();
						if (frm_input.Result == DialogResult.OK)
						{
							long l_number;
							try
							{
								// Any input that Convert.ToInt64 rejects, including empty text, is
								// replaced by the EXPDEPINVALIDNR message.
								l_number = Convert.ToInt64(frm_input.InputValue);
							}
							catch
							{
								throw new Exception(JTLib.cJTApplicationText.GetUserMessage("EXPDEPINVALIDNR"));
							}
							// Sends the depreciation data for the entered number; a result other
							// than "OK" is shown as the error, and the completion message is shown
							// only on "OK".
							string s_result = JTLib.cIntegrationVisma.sendDepreciationdata(activeconn, l_number);
							if (s_result != "OK")
							{
								throw new Exception(s_result);
							}
							JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("EXPDEPCOMPLETE"));
						}
					}
				}
			}
			catch (JTDBConn.cDBException db)
			{
				JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
			}
			catch (Exception ex)
			{
				JTUserMessage.cUserMessage.ShowMessage(ex.Message);
			}
			return "Finished";
		}

		#endregion Save

		#region Delete

		/// <summary>
		/// Needs the equipment delete right, and returns "NodeDeleted" when the relation row was
		/// removed.
		/// </summary>
		public string DeleteObjrelasjoner(WELDEBEX.cNodeType jtnode)
		{
			string s_result = "OK";
			string s_return = "Finished";
			try
			{
				if (JTLib.cStartData.CheckDeletePriv("utstyr"))
				{
					WELDEBEX.cRelTables rel_tables = new WELDEBEX.cRelTables(activeconn);
					s_result = rel_tables.DeleteOneRow_Objrelasjoner("", "");
					if (s_result != "OK")
					{
						throw new JTDBConn.cDBException(s_result);
					}
					s_return = "NodeDeleted";
				}
				else
				{
					JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
					s_result = "NOPRIV";
				}
			}
			catch (JTDBConn.cDBException db)
			{
				JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
			}
			return s_return;
		}

		/// <summary>
		/// Removes the link between a document or image node and its parent. The list type decides
		/// which relation table the link is deleted from. It returns "NodeDeleted" when a link was
		/// removed.
		/// </summary>
		public string DeleteLink(WELDEBEX.cNodeType jtnode, string s_listtype)
		{
			string s_result = "OK";
			string s_return = "Finished";
			try
			{
				WELDEBEX.cRelTables rel_tables;
				// Because && binds tighter than ||, a user needs either the general media delete
				// right, or the right to delete own media together with owning the node.
				if (JTLib.cStartData.CheckDeletePriv("media") || JTLib.cStartData.CheckDeleteUserObjectPriv("media") && jtnode.ObjectOwner == JTLib.cStartData.JTUser)
				{
					if (jtnode.NodeType == "DOC")
					{
						// Folder and template lists hold the link in the object relation. A list
						// type longer than 9 characters whose sixth to tenth characters are
						// "SERIE", for example "ABCDESERIE", counts as a series list.
						if (s_listtype == "M" || s_listtype == "MD" || s_listtype == "DOKMAL" || s_listtype == "AVDM" || s_listtype == "AVDMD" || s_listtype.Length > 9 && s_listtype.Substring(5, 5) == "SERIE")
						{
							s_result = WELDEBEX.cRelTables.UpdateRelation(activeconn, jtnode.NodeCode, "0", jtnode.ParentNodeCode, "Delete", "");
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							s_return = "NodeDeleted";
						}
						else if (s_listtype.IndexOf("IMGREL_U") > -1 || s_listtype.IndexOf("DOCREL_U") > -1 || s_listtype == "IMGDOC")
						{
							// These list types are matched as substrings, so any type that
							// contains "IMGREL_U" or "DOCREL_U" uses the equipment relation table.
							rel_tables = new WELDEBEX.cRelTables(activeconn);
							s_result = rel_tables.DeleteOneRow_t114(jtnode.NodeCode, jtnode.ParentNodeCode);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							s_return = "NodeDeleted";
						}
						else if (s_listtype.IndexOf("IMG_J") > -1 || s_listtype.IndexOf("DOC_J") > -1 || s_listtype.IndexOf("IMGREL_J") > -1 || s_listtype.IndexOf("DOCREL_J") > -1)
						{
							// Job-related list types remove the link from the job relation table.
							rel_tables = new WELDEBEX.cRelTables(activeconn);
							s_result = rel_tables.DeleteOneRow_t132(jtnode.NodeCode, jtnode.ParentNodeCode);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							s_return = "NodeDeleted";
						}
						else if (s_listtype.IndexOf("DOCREL_L") > -1 || s_listtype.IndexOf("DOCREL_P") > -1 || s_listtype.IndexOf("IMGREL_P") > -1)
						{
							// This relation is deleted with the parent code first, the reverse
							// order of the other delete calls.
							rel_tables = new WELDEBEX.cRelTables(activeconn);
							s_result = rel_tables.DeleteOneRow_ObjRel(jtnode.ParentNodeCode, jtnode.NodeCode);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							s_return = "NodeDeleted";
						}
					}
					else if (jtnode.NodeType == "DOC_VARIANT")
					{
						if (s_listtype == "IMG_VAR")
						{
							// Asks only once per run: the answer is stored in s_dialogResult, and
							// the question uses the plural text when several nodes are selected.
							if (s_dialogResult == "Null")
							{
								s_dialogResult = "No";
								string s_question;
								if (i_noofobjects > 1)
								{
									s_question = "ASKDELETEVARIANTS";
								}
								else
								{
									s_question = "ASKDELETEVARIANT";
								}
								s_dialogResult = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage(s_question), JTLib.cStartData.JTAppMainName);
							}
							// "No" from the first node skips every variant in the run.
							if (s_dialogResult == "Yes")
							{
								WELDEBEX.cDocument.DeleteDocumentVariant(activeconn, jtnode.NodeCode, jtnode.ObjectCatType, false);
								s_return = "NodeDeleted";
							}
							else
							{
								s_result = "NO";
							}
						}
					}
				}
				else if (JTLib.cStartData.CheckDeletePriv("utstyr") && (s_listtype == "IMGREL_U" || s_listtype == "DOCREL_U"))
				{
					// Without media rights, the equipment delete right still allows removing exact
					// equipment link types.
					rel_tables = new WELDEBEX.cRelTables(activeconn);
					s_result = rel_tables.DeleteOneRow_t114(jtnode.NodeCode, jtnode.ParentNodeCode);
					if (s_result != "OK")
					{
						throw new JTDBConn.cDBException(s_result);
					}
					s_return = "NodeDeleted";
				}
				else
				{
					JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
					s_result = "NOPRIV";
				}
			}
			catch (JTDBConn.cDBException db)
			{
				JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
			}
			return s_return;
		}

		/// <summary>
		/// Deletes pictures, documents, variants and their folders after checking rights and asking
		/// once per run. It returns "DocumentDeleted" or "NodeDeleted" on success and "Finished"
		/// otherwise.
		/// </summary>
		public string DeleteDocObject(WELDEBEX.cNodeType thisnode)
		{
			string s_result = "OK";
			string s_return = "Finished";
			bool b_media = false;
			bool b_document = false;
			bool b_candelete = false;
			try
			{
				// Node type and category decide whether the media or the document right applies;
				// nodes that match neither are not deleted.
				if (thisnode.NodeType == "DOC")
				{
					if (thisnode.ObjectCategory == "I")
					{
						b_media = true;
					}
					else if (thisnode.ObjectCategory == "D")
					{
						b_document = true;
					}
				}
				else if (thisnode.NodeType == "DOC_VARIANT")
				{
					b_media = true;
				}
				else if (thisnode.NodeType == "OBJEKTER")
				{
					if (thisnode.ObjectCategory == "M" || thisnode.ObjectCategory == "AVDM")
					{
						b_media = true;
					}
					else if (thisnode.ObjectCategory == "MD" || thisnode.ObjectCategory == "MDM" || thisnode.ObjectCategory == "AVDMD")
					{
						b_document = true;
					}
				}

				// Media uses the same either/or ownership rule as DeleteLink.
				if (b_media)
				{
					if (JTLib.cStartData.CheckDeletePriv("media") || JTLib.cStartData.CheckDeleteUserObjectPriv("media") && thisnode.ObjectOwner == JTLib.cStartData.JTUser)
					{
						b_candelete = true;
					}
					else
					{
						JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
						s_result = "NOPRIV";
						b_candelete = false;
					}
				}
				if (b_document)
				{
					if (JTLib.cStartData.CheckDeletePriv("dokument"))
					{
						b_candelete = true;
					}
					else
					{
						JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
						s_result = "NOPRIV";
						b_candelete = false;
					}
				}

				if (b_candelete)
				{
					// A positive node code marks a predefined node, which cannot be deleted.
					// Setting the answer to "No" skips the rest of this node and all later nodes
					// of the run. The code must parse as an Int32, and only cDBException is caught
					// here.
					if (Convert.ToInt32(thisnode.NodeCode) > 0)
					{
						JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("DELPREDEFNODE"));
						s_result = "DELPREDEFNODE";
						s_dialogResult = "No";
					}
					// The first node of a run asks the question and later nodes reuse the answer.
					// The question names the node and uses the plural text when several nodes are
					// selected.
					if (s_dialogResult == "Null")
					{
						string s_question = null;
						if (thisnode.NodeType == "DOC")
						{
							if (thisnode.ObjectCategory == "I")
							{
								s_question = i_noofobjects > 1 ? "ASKDELETEPICTURES" : "ASKDELETEPICTURE";
							}
							else
							{
								s_question = i_noofobjects > 1 ? "ASKDELETEDOCUMENTS" : "ASKDELETEDOCUMENT";
							}
						}
						else if (thisnode.NodeType == "DOC_VARIANT")
						{
							s_question = "ASKDELETEVARIANT";
						}
						else if (thisnode.NodeType == "OBJEKTER")
						{
							s_question = "ASKDELETEFOLDER";
						}

						if (s_question != null)
						{
							s_dialogResult = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage(s_question) + " : " + thisnode.DspName, JTLib.cStartData.JTAppMainName);
						}
						else
						{
							// Node types without a question are deleted without asking.
							s_dialogResult = "Yes";
						}
					}

					if (s_dialogResult == "Yes")
					{
						if (thisnode.NodeType == "DOC")
						{
							string s_delrelated = "No";
							string s_delindependent = "No";
							// A picture series asks whether its pictures go too, and, when some of
							// them are related elsewhere, whether those go as well. Both answers
							// are passed to DeleteDocument.
							if (thisnode.ObjectCatType2 == "BILDESERIE")
							{
								s_dialogResult = "No";
								s_dialogResult = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("ASKDELETERELATEDPICS"), JTLib.cStartData.JTAppMainName);
								s_delrelated = s_dialogResult;
								if (s_delrelated == "Yes")
								{
									s_dialogResult = "No";
									string s_hasrelation = "No";
									s_result = WELDEBEX.cDocument.CheckForRelation(activeconn, thisnode.NodeCode, ref s_hasrelation);
									if (s_result != "OK")
									{
										throw new JTDBConn.cDBException(s_result);
									}
									if (s_hasrelation == "Yes")
									{
										s_dialogResult = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("ASKDELETEINDEPENDENTRELATEDPICS"), JTLib.cStartData.JTAppMainName);
										s_delindependent = s_dialogResult;
									}
								}
								s_result = WELDEBEX.cDocument.DeleteDocument(activeconn, thisnode.NodeCode, s_delrelated, s_delindependent);
								if (s_result != "OK")
								{
									throw new JTDBConn.cDBException(s_result);
								}
								s_return = "DocumentDeleted";
							}
							else if (thisnode.ObjectCatType2 == "BILDE" || thisnode.ObjectCatType2 == "Dokument")
							{
								s_dialogResult = "No";
								s_delindependent = "No";
								s_delrelated = "No";
								string s_related = "No";
								// A single picture or document checks whether it is related to
								// other objects. If it is, only a "Yes" to the independent-delete
								// question removes it.
								s_result = WELDEBEX.cDocument.DocumentRelation(activeconn, thisnode.ParentNodeCode, thisnode.NodeCode, ref s_related);
								if (s_result != "OK")
								{
									throw new JTDBConn.cDBException(s_result);
								}
								if (s_related.ToUpper() == "YES")
								{
									string s_question = thisnode.ObjectCatType2 == "BILDE" ? "ASKDELETEINDPIC" : "ASKDELETEINDDOC";
									s_dialogResult = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage(s_question), JTLib.cStartData.JTAppMainName);
									s_delindependent = s_dialogResult;
									s_result = s_dialogResult;
								}
								if (s_related.ToUpper() == "NO" || s_delindependent.ToUpper() == "YES")
								{
									s_result = WELDEBEX.cDocument.DeleteDocument(activeconn, thisnode.NodeCode, s_delrelated, s_delindependent);
									if (s_result != "OK")
									{
										throw new JTDBConn.cDBException(s_result);
									}
									s_return = "DocumentDeleted";
								}
							}
						}
						else if (thisnode.NodeType == "DOC_VARIANT")
						{
							s_result = WELDEBEX.cDocument.DeleteDocumentVariant(activeconn, thisnode.NodeCode, thisnode.ObjectCatType, true);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							s_return = "NodeDeleted";
						}
						else if (thisnode.NodeType == "OBJEKTER")
						{
							if (thisnode.ObjectCategory == "M" || thisnode.ObjectCategory == "MD" || thisnode.ObjectCategory == "MDM")
							{
								s_result = WELDEBEX.cObject.DeleteObject(activeconn, thisnode.NodeCode);
								if (s_result != "OK")
								{
									throw new JTDBConn.cDBException(s_result);
								}
								s_return = "NodeDeleted";
							}
							else if (thisnode.ObjectCategory == "AVDM" || thisnode.ObjectCategory == "AVDMD")
							{
								// Department folders can be deleted only by the database owner,
								// compared without regard to case.
								if (JTLib.cStartData.JTUser.ToUpper() == JTLib.cStartData.DBOwner.ToUpper())
								{
									s_result = WELDEBEX.cObject.DeleteObject(activeconn, thisnode.NodeCode);
									if (s_result != "OK")
									{
										throw new JTDBConn.cDBException(s_result);
									}
									s_return = "NodeDeleted";
								}
								else
								{
									JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
									s_result = "NOPRIV";
								}
							}
						}
					}
					else
					{
						// The stored "No" applies to every later node of the run as well.
						s_result = "NO";
					}
				}
			}
			catch (JTDBConn.cDBException db)
			{
				JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
			}
			return s_return;
		}

		/// <summary>
		/// Dispatches deletion by the node's category, asking first where needed. It returns
		/// "NodeDeleted", or the result of DeleteDocObject, when something was removed, and
		/// "Finished" otherwise. Database and plain exceptions are shown here, so the caller only
		/// sees the result string.
		/// </summary>
		public string DeleteObject(WELDEBEX.cNodeType thisnode)
		{
			string s_result = "OK";
			string s_return = "Finished";
			try
			{
				if (thisnode != null)
				{
					string s_answer;
					// Every document, picture and media-folder category goes through
					// DeleteDocObject, with its once-per-run confirmation.
					if (thisnode.ObjectCategory == "D" || thisnode.ObjectCategory == "I" || thisnode.ObjectCategory == "M" || thisnode.ObjectCategory == "MD" || thisnode.ObjectCategory == "MDM" || thisnode.ObjectCategory == "AVDM" || thisnode.ObjectCategory == "AVDMD")
					{
						s_return = DeleteDocObject(thisnode);
					}
					else if (thisnode.ObjectCategory == "U" || thisnode.ObjectCategory == "DP" || thisnode.ObjectCategory == "R" || thisnode.ObjectCategory == "EIENDOM" || thisnode.ObjectCategory == "K" || thisnode.ObjectCategory == "BOK" || thisnode.ObjectCategory == "ADM" || thisnode.ObjectCategory == "MASTERB")
					{
						s_answer = "";
						// Warrant and contract nodes at level 2 or lower are folders and get the
						// folder question; deeper nodes get their category's own text.
						if (thisnode.ObjectCategory == "R" || thisnode.ObjectCategory == "K")
						{
							if (thisnode.NodeLevel > 2)
							{
								s_answer = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("ASKDELETE" + thisnode.ObjectCategory) + " (" + thisnode.DspName + ")", JTLib.cStartData.JTAppMainName);
							}
							else
							{
								s_answer = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("ASKDELFOLDER") + " (" + thisnode.DspName + ")", JTLib.cStartData.JTAppMainName);
							}
						}
						else
						{
							// The other equipment-like categories confirm through the large
							// warning dialog; only OK counts as "Yes".
							JTUserMessage.cJTWarning frm_warning = new JTUserMessage.cJTWarning(JTLib.cJTApplicationText.GetUserMessage("ASKDELETE" + thisnode.ObjectCategory) + " (" + thisnode.DspName + ")", JTLib.cJTApplicationText.GetUserMessage("YES"), JTLib.cJTApplicationText.GetUserMessage("NO"), LanviZo.cLanviZo.GetJTImage("DeleteLarge"));
							if (frm_warning.ShowDialog() == DialogResult.OK)
							{
								s_answer = "Yes";
							}
							else
							{
								s_answer = "No";
							}
						}

						if (s_answer.ToLower() == "yes")
						{
							string s_moveto = "";
							// When the equipment has child items, answering "No" to deleting them
							// opens a folder list where the user picks a new home. An empty pick
							// leaves the move target empty.
							if (WELDEBEX.cEquipment.HasChildIndividuals(activeconn, thisnode.NodeCode))
							{
								string s_deletechildren = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("COMPDELETE"), JTLib.cStartData.JTFormTitle);
								if (s_deletechildren == "No")
								{
									ArrayList al_selected = cWinFunctions.ShowLOV(activeconn, "", "FOLDER_LAG");
									if (al_selected != null && al_selected.Count > 0)
									{
										s_moveto = ((WELDEBEX.cNodeType)al_selected[0]).NodeCode;
									}
								}
							}
							// "Abort" from the delete is a silent stop, while any other non-OK
							// result is an error.
							s_result = WELDEBEX.cEquipment.DeleteEquipment(activeconn, thisnode.NodeCode, true, s_moveto);
							if (s_result != "Abort")
							{
								if (s_result != "OK")
								{
									throw new JTDBConn.cDBException(s_result);
								}
								s_return = "NodeDeleted";
							}
						}
					}
					else if (thisnode.ObjectCategory == "C")
					{
						s_answer = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("DELIND"), JTLib.cStartData.JTAppMainName);
						if (s_answer.ToLower() == "yes")
						{
							s_result = WELDEBEX.cIndividual.DeleteIndividual(activeconn, thisnode.NodeCode);
							if (s_result != "Abort")
							{
								if (s_result != "OK")
								{
									throw new JTDBConn.cDBException(s_result);
								}
								s_return = "NodeDeleted";
							}
						}
					}
					else if (thisnode.ObjectCategory == "J")
					{
						// Jobs are deleted here only when the start-data integration flag is off;
						// with it on this branch does nothing and returns "Finished".
						if (!JTLib.cStartData.NORLALIXAgresso)
						{
							s_result = WELDEBEX.cJob.DeleteJob(activeconn, ref thisnode);
							if (s_result != "OK" && s_result != "CANCEL")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							// A cancelled job delete is not an error, but the node stays in the
							// tree.
							if (s_result != "CANCEL")
							{
								int i_parentid;
								// Unparsable codes become 0, and a parent id of 0 skips the map
								// update.
								int.TryParse(thisnode.ParentNodeCode, out i_parentid);
								int i_jobid;
								int.TryParse(thisnode.NodeCode, out i_jobid);
								if (i_parentid > 0)
								{
									cISYWinMap.DeleteWorkOrder(i_parentid, i_jobid);
								}
								s_return = "NodeDeleted";
							}
						}
					}
					else if (thisnode.ObjectCategory == "F" || thisnode.ObjectCategory == "A")
					{
						s_answer = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("ASKDELETE" + thisnode.ObjectCategory) + " (" + thisnode.DspName + ")", JTLib.cStartData.JTAppMainName);
						if (s_answer.ToLower() == "yes")
						{
							s_result = WELDEBEX.cDefect.DeleteDefect(activeconn, thisnode);
							if (s_result != "OK" && s_result != "CANCEL")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							if (s_result != "CANCEL")
							{
								s_return = "NodeDeleted";
							}
						}
					}
					else if (thisnode.ObjectCategory == "JS" || thisnode.ObjectCategory == "M_A")
					{
						int i_plannedjobs = 0;
						// With the integration flag on, a job spec that still has planned jobs
						// cannot be deleted; the check comes before the question.
						if (JTLib.cStartData.NORLALIXAgresso)
						{
							s_result = WELDEBEX.cJobSpes.AnyPlannedJobsForJobspes(activeconn, ref thisnode, ref i_plannedjobs);
							if (s_result != "OK")
							{
								throw new Exception(s_result);
							}
						}
						if (i_plannedjobs != 0)
						{
							throw new Exception(JTLib.cJTApplicationText.GetUserMessage("AOSHASWO"));
						}
						s_answer = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("ASKDELETE" + thisnode.ObjectCategory) + " (" + thisnode.DspName + ")", JTLib.cStartData.JTAppMainName);
						if (s_answer.ToLower() == "yes")
						{
							s_result = WELDEBEX.cJobSpes.DeleteJobSpes(activeconn, ref thisnode);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							s_return = "NodeDeleted";
						}
					}
					else if (thisnode.ObjectCategory == "ANALYSE")
					{
						// An analysis shown under an object other than its own parent is only
						// unlinked from that object; the analysis itself stays.
						if (thisnode.CalledFromObject != null && thisnode.CalledFromObject != thisnode.ParentNodeCode)
						{
							s_answer = JTUserMessage.cUserMessage.AskMessageOKCancel(JTLib.cJTApplicationText.GetUserMessage("GENANALYSENOTDELETE"), JTLib.cStartData.JTAppMainName);
							if (s_answer.ToUpper() == "OK")
							{
								s_result = WELDEBEX.cAnalysis.DeleteAnalysisRelation(activeconn, ref thisnode);
								if (s_result != "OK")
								{
									throw new JTDBConn.cDBException(s_result);
								}
								s_return = "NodeDeleted";
							}
						}
						else
						{
							s_answer = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("ASKDELETE" + thisnode.ObjectCategory) + " (" + thisnode.DspName + ")", JTLib.cStartData.JTAppMainName);
							if (s_answer.ToLower() == "yes")
							{
								s_result = WELDEBEX.cAnalysis.DeleteAnalysis(activeconn, ref thisnode);
								if (s_result != "OK")
								{
									throw new JTDBConn.cDBException(s_result);
								}
								s_return = "NodeDeleted";
							}
						}
					}
					else if (thisnode.ObjectCategory == "M_JMAL")
					{
						s_result = WELDEBEX.cObject.DeleteObject(activeconn, thisnode.NodeCode);
						if (s_result != "OK")
						{
							throw new JTDBConn.cDBException(s_result);
						}
						s_return = "NodeDeleted";
					}
					else if (thisnode.ObjectCategory == "LEV")
					{
						s_answer = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("ASKDELETE" + thisnode.ObjectCategory) + " (" + thisnode.NodeName + ")", JTLib.cStartData.JTAppMainName);
						if (s_answer.ToLower() == "yes")
						{
							s_result = FDVSQL.cSupplier.DeleteSupplier(activeconn, thisnode.NodeCode);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							s_return = "NodeDeleted";
						}
					}
					else if (thisnode.ObjectCategory == "PROSJ")
					{
						s_answer = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("ASKDELETE" + thisnode.ObjectCategory) + " (" + thisnode.NodeName + ")", JTLib.cStartData.JTAppMainName);
						if (s_answer.ToLower() == "yes")
						{
							s_result = FDVSQL.cProject.DeleteProject(activeconn, thisnode.NodeCode);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							s_return = "NodeDeleted";
						}
					}
					else if (thisnode.ObjectCategory == "LAGER")
					{
						if (!JTLib.cStartData.CheckDeletePriv("lager"))
						{
							throw new Exception(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
						}
						s_answer = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("ASKDELETE" + thisnode.ObjectCategory) + " (" + thisnode.NodeName + ")", JTLib.cStartData.JTAppMainName);
						if (s_answer.ToLower() == "yes")
						{
							s_result = WELDEBEX.cStore.DeleteStore(activeconn, thisnode.NodeCode);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							s_return = "NodeDeleted";
						}
					}
					else if (thisnode.ObjectCategory == "RESDEL")
					{
						if (!JTLib.cStartData.CheckDeletePriv("lager"))
						{
							throw new Exception(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
						}
						s_answer = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("ASKDELETE" + thisnode.ObjectCategory) + " (" + thisnode.NodeName + ")", JTLib.cStartData.JTAppMainName);
						if (s_answer.ToLower() == "yes")
						{
							s_result = WELDEBEX.cArticle.DeleteArticle(activeconn, thisnode.NodeCode);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							s_return = "NodeDeleted";
						}
					}
					else if (thisnode.ObjectCategory == "TOOL")
					{
						if (!JTLib.cStartData.CheckDeletePriv("lager"))
						{
							throw new Exception(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
						}
						s_answer = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("ASKDELETE" + thisnode.ObjectCategory) + " (" + thisnode.NodeName + ")", JTLib.cStartData.JTAppMainName);
						if (s_answer.ToLower() == "yes")
						{
							s_result = WELDEBEX.cTool.DeleteTool(activeconn, thisnode.NodeCode);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							s_return = "NodeDeleted";
						}
					}
					else if (thisnode.ObjectCategory == "B" || thisnode.ObjectCategory == "P")
					{
						s_answer = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("ASKDELETE" + thisnode.ObjectCategory) + " (" + thisnode.NodeName + ")", JTLib.cStartData.JTAppMainName);
						if (s_answer.ToLower() == "yes")
						{
							// A person that still has associated users cannot be deleted, and the
							// USERSEXIST message is shown.
							if (thisnode.ObjectCategory == "P")
							{
								DataTable dt_users = new DataTable();
								s_result = WELDEBEX.cUser.GetAssociatedUsers(activeconn, ref dt_users, thisnode.ObjectOwner);
								if (s_result != "OK")
								{
									throw new JTDBConn.cDBException(s_result);
								}
								if (dt_users.Rows.Count > 0)
								{
									throw new JTDBConn.cDBException(JTLib.cJTApplicationText.GetUserMessage("USERSEXIST"));
								}
							}
							// Clears the user's data rows and saves them before the user itself is
							// removed; a failed save stops the delete.
							WELDEBEX.cUser user = new WELDEBEX.cUser(activeconn);
							user.GetData(thisnode.NodeCode);
							user.DeleteData();
							s_result = user.Save();
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							s_result = WELDEBEX.cUser.DeleteUser(activeconn, thisnode.ObjectOwner);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							s_return = "NodeDeleted";
						}
					}
					else if (thisnode.ObjectCategory == "ANMODN" || thisnode.ObjectCategory == "BESTORDER")
					{
						if (!JTLib.cStartData.CheckDeletePriv("bestilling"))
						{
							throw new Exception(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
						}
						s_answer = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("ASKDELETE" + thisnode.ObjectCategory) + " (" + thisnode.NodeName + ")", JTLib.cStartData.JTAppMainName);
						if (s_answer.ToLower() == "yes")
						{
							s_result = WELDEBEX.cOrder.DeleteOrder(activeconn, thisnode.NodeCode);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							s_return = "NodeDeleted";
						}
					}
					else if (thisnode.ObjectCategory == "MDCHART")
					{
						if (!JTLib.cStartData.CheckDeletePriv("maledata"))
						{
							throw new Exception(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
						}
						s_answer = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("ASKDELETE" + thisnode.ObjectCategory) + " (" + thisnode.NodeName + ")", JTLib.cStartData.JTAppMainName);
						if (s_answer.ToLower() == "yes")
						{
							s_result = WELDEBEX.cMDCharts.DeleteChart(activeconn, thisnode.NodeCode);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							s_return = "NodeDeleted";
						}
					}
					else if (thisnode.ObjectCategory == "STD_TASKTYPE")
					{
						s_answer = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("ASKDELETE" + thisnode.ObjectCategory) + " (" + thisnode.NodeName + ")", JTLib.cStartData.JTAppMainName);
						if (s_answer.ToLower() == "yes")
						{
							// Children of the deleted task type are moved up to its parent in both
							// task tables before the row is deleted, so no child refers to a
							// missing code.
							int i_rows = -1;
							string s_parentcode = SqlText(thisnode.ParentNodeCode);
							string s_code = SqlText(thisnode.NodeCode);

							activeconn.NewUpdateCommand("update std_tasktype set parent_code = '" + s_parentcode + "' where parent_code = '" + s_code + "'");
							s_result = activeconn.ExecuteUpdateSQL(ref i_rows);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}

							activeconn.NewUpdateCommand("update std_taskproc set parent_code = '" + s_parentcode + "' where parent_code = '" + s_code + "'");
							s_result = activeconn.ExecuteUpdateSQL(ref i_rows);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}

							activeconn.NewDeleteCommand("delete from std_tasktype where tasktype_code = '" + s_code + "'");
							s_result = activeconn.ExecuteDeleteSQL(ref i_rows);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							s_return = "NodeDeleted";
						}
					}
					else if (thisnode.ObjectCategory == "RAPPORTER" && thisnode.ObjectCatType != null && thisnode.ObjectCatType.StartsWith("LRAP") && thisnode.ObjectCatType.Contains("{_}"))
					{
						s_answer = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("ASKDELETE" + thisnode.ObjectCategory) + " (" + thisnode.NodeName + ")", JTLib.cStartData.JTAppMainName);
						if (s_answer.ToLower() == "yes")
						{
							// Only report entries whose category type starts with "LRAP" and
							// contains "{_}" reach this branch; the row is deleted by that
							// category type used as the code.
							JTLib.HelpClasses.RunDeleteCommand("delete from objekter where kategori = 'RAPPORTER' and kode = '" + SqlText(thisnode.ObjectCatType) + "'");
							s_return = "NodeDeleted";
						}
					}
					else if (thisnode.NodeType == "OBJEKTER")
					{
						// Plain object nodes can be deleted only when their id converts to a
						// negative number; other ids set the result to "NO" and nothing is
						// removed.
						if (JTLib.cFunctions.ObjectIdToInt(thisnode.NodeCode) < 0)
						{
							s_result = WELDEBEX.cObject.DeleteObject(activeconn, thisnode.NodeCode);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							s_return = "NodeDeleted";
						}
						else
						{
							s_result = "NO";
						}
					}
					else
					{
						// Every remaining category is passed to the generic object delete.
						s_result = WELDEBEX.cISYObject.DeleteObject(activeconn, thisnode);
						if (s_result != "OK")
						{
							throw new JTDBConn.cDBException(s_result);
						}
						s_return = "NodeDeleted";
					}
				}
				else
				{
					s_result = "NO";
				}
			}
			catch (JTDBConn.cDBException db)
			{
				JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
			}
			catch (Exception ex)
			{
				// Privilege refusals thrown as plain exceptions by the branches above are shown
				// here.
				JTUserMessage.cUserMessage.ShowMessage(ex.Message);
			}
			return s_return;
		}

		#endregion Delete

		#region Reports

		/// <summary>
		/// Runs a favourite report from the node, taking its name from ObjectCatType and its header
		/// from NodeName, always as a preview.
		/// </summary>
		private void ReportFavourites(WELDEBEX.cNodeType jtnode)
		{
			try
			{
				ArrayList al_where = new ArrayList();
				ArrayList al_sortinclude = new ArrayList();
				// Reads the saved where and sort/include conditions from the node into the two
				// lists.
				JTReports.cJTReports.GetParamDetailsFromNode(jtnode, ref al_where, ref al_sortinclude);
				string s_result = StartReport(jtnode.ObjectCatType, jtnode.NodeName, "Preview", false, "", "", al_where, al_sortinclude);
				if (s_result != "OK")
				{
					throw new JTDBConn.cDBException(s_result);
				}
			}
			catch (JTDBConn.cDBException db)
			{
				JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
			}
			catch (Exception ex)
			{
				JTUserMessage.cUserMessage.ShowMessage(ex.Message);
			}
		}

		/// <summary>
		/// Shows the special report wizard and starts the report it describes; errors are shown
		/// here.
		/// </summary>
		internal void ReportWizard(string s_event)
		{
			try
			{
				DataSet ds_rootnodes = new DataSet();
				// Loads the root nodes of the report module in index order; only the first row is
				// used.
				string s_result = activeconn.GetDataSet(ref ds_rootnodes, "jtrotnoder", "select modul, rotnodekategori, rotnodenivaa, rotnodetype, rotnodevariant, rotnodenavn_no, rotnodenavn_en, rotnodenavn_se, rotnodenavn_de, rotnodenavn_es, rotnodenavn_fr, rotnodekode, canexpand, userqueryid, icon1, icon2 from jtrotnoder where modul = 'Rapporter' order by indeks");
				if (s_result != "OK")
				{
					throw new JTDBConn.cDBException(s_result);
				}

				DataRow dr_root = ds_rootnodes.Tables[0].Rows[0];
				WELDEBEX.cNodeType root_node = new WELDEBEX.cNodeType();
				// The name column is picked by language suffix; for example suffix "en" reads
				// "rotnodenavn_en".
				root_node.NodeName = dr_root["rotnodenavn_" + JTLib.cStartData.LangSuffix].ToString();
				root_node.ObjectCategory = dr_root["rotnodekategori"].ToString();
				root_node.NodeType = dr_root["rotnodetype"].ToString();
				root_node.ObjectCatType = dr_root["rotnodevariant"].ToString();
				root_node.NodeLevel = Convert.ToInt32(dr_root["rotnodenivaa"].ToString());
				root_node.NodeCode = dr_root["rotnodekode"].ToString();
				root_node.ShowList = true;
				root_node.DspName = dr_root["rotnodenavn_" + JTLib.cStartData.LangSuffix].ToString();
				root_node.NodeIconName = dr_root["icon1"].ToString();
				root_node.CanExpand = dr_root["canexpand"].ToString() == "J";

				cJTTreeView ctl_tree = new cJTTreeView();
				ctl_tree.Name = "cTree";
				ctl_tree.ShowLines = false;
				ctl_tree.Dock = DockStyle.Fill;
				ctl_tree.BorderStyle = BorderStyle.None;
				ctl_tree.PathSeparator = ".";
				ctl_tree.JTImageList = new cJTImageList();
				ctl_tree.AddNodeToJTTreeView(root_node);

				string s_repname = "";
				string s_repheader = "";
				string s_output = "";
				string s_exportpath = "";
				string s_exportformat = "";
				bool b_landscape = false;
				ArrayList al_where = new ArrayList();
				ArrayList al_sortinclude = new ArrayList();
				DialogResult dlg_result;
				// The wizard's values are read before the using block disposes it; the report
				// starts only when the wizard returned OK.
				using (cJTSpecialReportWizard frm_wizard = new cJTSpecialReportWizard())
				{
					frm_wizard.ShowDialog();
					al_sortinclude = frm_wizard.SortIncludeQuery;
					al_where = frm_wizard.WhereQuery;
					s_repname = frm_wizard.ReportName;
					s_repheader = frm_wizard.ReportHeader;
					s_output = frm_wizard.Output;
					s_exportformat = frm_wizard.ExportFormat;
					s_exportpath = frm_wizard.ExportPath;
					if (frm_wizard.RepOrientation == "Landscape")
					{
						b_landscape = true;
					}
					dlg_result = frm_wizard.DialogResult;
				}
				if (dlg_result == DialogResult.OK)
				{
					s_result = StartReport(s_repname, s_repheader, s_output, b_landscape, s_exportformat, s_exportpath, al_where, al_sortinclude);
					if (s_result != "OK")
					{
						throw new JTDBConn.cDBException(s_result);
					}
				}
			}
			catch (JTDBConn.cDBException db)
			{
				JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
			}
			catch (Exception ex)
			{
				JTUserMessage.cUserMessage.ShowMessage(ex.Message);
			}
		}

		/// <summary>
		/// Starts a report by name, choosing the route from substrings of the name in this order:
		/// "LR_", "FILE_", "CRAP", "LRAP", "PRAP", and otherwise a background worker. It returns
		/// "OK" or the error text; it does not show errors itself.
		/// </summary>
		private string StartReport(string s_repname, string s_repheader, string s_output, bool b_landscape, string s_exportformat, string s_exportpath, ArrayList a_wherepanquery, ArrayList a_sortincludepanquery)
		{
			// Set when a worker takes over, so the finally block leaves the wait form open for the
			// worker's completion or cancel handler to close.
			bool b_background = false;
			// The cancel button on the wait form calls frm_wait_jtcancel, which also stops a
			// running worker.
			frm_wait = new JTWaitForm(JTLib.cJTApplicationText.GetUserMessage("LOADINGREPORT"));
			frm_wait.jtcancelevent += new EventHandler(frm_wait_jtcancel);
			string s_result = "OK";
			try
			{
				try
				{
					frm_wait.Show();
					frm_wait.Refresh();
					// The first matching substring decides the route. For example, a name
					// containing both "LR_" and "PRAP" opens the list-report window.
					if (s_repname.IndexOf("LR_") > -1)
					{
						string s_queryid = "0";
						// The user query is found by report name in the user reports category; its
						// id defaults to "0" when nothing is found.
						s_result = activeconn.GetText("select indeks from brukersporringer where kategori = 'USRREP' and objvariant = '" + SqlText(s_repname) + "'", ref s_queryid);
						if (s_result != "OK")
						{
							throw new JTDBConn.cDBException(s_result);
						}
						WELDEBEX.cUserQuery user_query = new WELDEBEX.cUserQuery(activeconn, s_queryid);
						if (user_query.QueryFound)
						{
							DataRow dr_query = user_query.DSObject.Tables["brukersporringer"].Rows[0];
							// A node is built from the query row, and a ribbon window shows the
							// list report with the given conditions.
							WELDEBEX.cNodeType query_node = new WELDEBEX.cNodeType(activeconn, dr_query, dr_query.Table.TableName);
							cJTRibbonFormWindow frm_window = new cJTRibbonFormWindow();
							frm_window.InitializeRibbonForm("LISTREP");
							frm_window.AddListReport(activeconn, a_wherepanquery, a_sortincludepanquery, query_node);
							frm_window.AddRibbon();
							if (JTLib.cStartData.ShowAllWindowsAsDialog == "J")
							{
								frm_window.ShowDialog();
								frm_window.Dispose();
							}
							else
							{
								frm_window.Show();
							}
						}
					}
					else if (s_repname.IndexOf("FILE_") > -1)
					{
						string s_queryid = "0";
						s_result = activeconn.GetText("select indeks from brukersporringer where kategori = 'USRREP' and objvariant = '" + SqlText(s_repname) + "'", ref s_queryid);
						if (s_result != "OK")
						{
							throw new JTDBConn.cDBException(s_result);
						}
						WELDEBEX.cUserQuery user_query = new WELDEBEX.cUserQuery(activeconn, s_queryid);
						if (user_query.QueryFound)
						{
							// For file reports the query's SQL text holds a file path; a missing
							// file shows its path in the error message.
							string s_file = user_query.SQLText;
							if (System.IO.File.Exists(s_file))
							{
								JTLib.cFunctions.StartExportedReport(s_file);
							}
							else
							{
								JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("CANNONTFINDFILE") + " " + s_file);
							}
						}
					}
					else if (s_repname.IndexOf("CRAP") > -1)
					{
						// Only "CRAP_RES" and "CRAP_PLA" open a window; any other name containing
						// "CRAP" does nothing.
						if (s_repname == "CRAP_RES")
						{
							cPersKatUseForm frm_perskat = new cPersKatUseForm(activeconn, a_wherepanquery, a_sortincludepanquery);
							if (frm_perskat != null && !frm_perskat.IsDisposed)
							{
								if (JTLib.cStartData.ShowAllWindowsAsDialog == "J")
								{
									frm_perskat.ShowDialog();
									frm_perskat.Dispose();
								}
								else
								{
									frm_perskat.Show();
								}
							}
						}
						else if (s_repname == "CRAP_PLA")
						{
							cJTResPlanWindow frm_resplan = new cJTResPlanWindow(activeconn, a_wherepanquery, a_sortincludepanquery);
							if (frm_resplan != null && !frm_resplan.IsDisposed)
							{
								if (JTLib.cStartData.ShowAllWindowsAsDialog == "J")
								{
									frm_resplan.ShowDialog();
									frm_resplan.Dispose();
								}
								else
								{
									frm_resplan.Show();
								}
							}
						}
					}
					else if (s_repname.IndexOf("LRAP") > -1)
					{
						// List and pivot reports build their own windows from the parameter array;
						// the list report closes the wait form first.
						object[] o_params = new object[] { s_repname, s_repheader, s_output, s_exportformat, s_exportpath, a_wherepanquery, a_sortincludepanquery };
						frm_wait.Close();
						new cJTListReports(activeconn, o_params);
					}
					else if (s_repname.IndexOf("PRAP") > -1)
					{
						object[] o_params = new object[] { s_repname, s_repheader, s_output, s_exportformat, s_exportpath, a_wherepanquery, a_sortincludepanquery };
						new cJTPivotGridReports(activeconn, o_params);
					}
					else
					{
						// Every other name is built on a background thread. The array order must
						// match the unpacking in bgw_genreport_DoWork.
						b_background = true;
						bgw_genreport = new BackgroundWorker();
						bgw_genreport.WorkerReportsProgress = true;
						bgw_genreport.WorkerSupportsCancellation = true;
						bgw_genreport.DoWork += new DoWorkEventHandler(bgw_genreport_DoWork);
						bgw_genreport.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_genreport_RunWorkerCompleted);
						bgw_genreport.ProgressChanged += new ProgressChangedEventHandler(bgw_genreport_ProgressChanged);
						object[] o_params = new object[] { s_repname, s_repheader, s_output, b_landscape, s_exportformat, s_exportpath, a_wherepanquery, a_sortincludepanquery };
						bgw_genreport.RunWorkerAsync(o_params);
					}
				}
				catch (JTDBConn.cDBException db)
				{
					s_result = db.JTMessage;
				}
				catch (Exception ex)
				{
					s_result = ex.Message;
				}
			}
			finally
			{
				// Runs on every route, including errors, unless a worker now owns the wait form.
				if (!b_background)
				{
					frm_wait.Close();
				}
			}
			return s_result;
		}

		/// <summary>
		/// Closes the wait form and stops a running report: the worker is asked to cancel, disposed
		/// and set to null, and the connection's running command is cancelled.
		/// </summary>
		private void frm_wait_jtcancel(object sender, EventArgs e)
		{
			if (frm_wait != null)
			{
				frm_wait.Close();
			}
			if (bgw_genreport != null)
			{
				bgw_genreport.CancelAsync();
				bgw_genreport.Dispose();
				bgw_genreport = null;
				// Setting the field to null also makes the completion handler drop whatever the
				// worker returns.
				activeconn.Cancel();
			}
		}

		/// <summary>
		/// Kept so the worker has a progress handler attached.
		/// </summary>
		private void bgw_genreport_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}

		/// <summary>
		/// Back on the window thread when the worker has built the report: closes the wait form
		/// and hands the report on as its Output says. "Export" writes it to ExportPath in
		/// ExportFormat (PDF, XLS, XLSX, RTF or HTML; PDF when none fits) and opens the file,
		/// "SendEmail" mails it as PDF to the address in ExportPath, "Print" prints it, and
		/// anything else shows the preview. A cancelled run, an error or no report shows nothing
		/// more than the error.
		/// </summary>
		private void bgw_genreport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The wait form closes on every outcome, before any checks.
			if (frm_wait != null)
			{
				frm_wait.Close();
			}
			// A null worker means the cancel handler already ran, so the report is discarded like
			// a cancelled one.
			if (e.Cancelled || bgw_genreport == null)
			{
				return;
			}
			bgw_genreport.Dispose();
			bgw_genreport = null;
			if (e.Error != null)
			{
				JTUserMessage.cUserMessage.ShowMessage(e.Error.Message);
				return;
			}
			// DoWork always stores a RepResult; a report that is not an XtraReport, or a missing
			// one, ends here without a message.
			RepResult rep_result = (RepResult)e.Result;
			DevExpress.XtraReports.UI.XtraReport report = rep_result.rep as DevExpress.XtraReports.UI.XtraReport;
			if (report == null)
			{
				return;
			}
			JTReports.cJTReportTemplet templet = report as JTReports.cJTReportTemplet;
			// Only template reports carry an output mode, so the export and e-mail branches below
			// are reached only when templet is not null; other reports show the preview.
			string s_output = templet != null && templet.Output != null ? templet.Output : "";
			if (s_output == "Export")
			{
				// Format names are compared in upper case; for example "xlsx" exports as XLSX.
				string s_format = templet.ExportFormat != null ? templet.ExportFormat.ToUpper() : "";
				string s_path = templet.ExportPath;
				if (s_format == "XLS") report.ExportToXls(s_path);
				else if (s_format == "XLSX") report.ExportToXlsx(s_path);
				else if (s_format == "RTF") report.ExportToRtf(s_path);
				else if (s_format == "HTML") report.ExportToHtml(s_path);
				else report.ExportToPdf(s_path);
				StartExportedReport(s_path);
			}
			else if (s_output == "SendEmail")
			{
				// The PDF is written to memory and rewound to position 0, so the attachment is
				// read from its start.
				System.IO.MemoryStream ms_pdf = new System.IO.MemoryStream();
				report.ExportToPdf(ms_pdf);
				ms_pdf.Position = 0;
				SendRepEmail(ms_pdf, templet.ExportPath, templet.ReportTextHeader);
			}
			else if (s_output == "Print")
			{
				report.Print();
			}
			else
			{
				report.ShowPreview();
			}
		}

		/// <summary>
		/// Mails the PDF stream as an attachment named after the report header, then shows the
		/// result; errors are shown and not rethrown.
		/// </summary>
		private void SendRepEmail(System.IO.MemoryStream msRepPDF, string s_toaddress, string s_repname)
		{
			try
			{
				// The address must contain "@" after its first character; for example "a@b" is
				// sent, while "@b" or an empty string shows RECIPIANTADDRESSINVALID.
				if (s_toaddress != null && s_toaddress.Length > 0 && s_toaddress.IndexOf("@") > 0)
				{
					// The same address is passed for both constructor arguments.
					JTLib.cJTMailMessage mail_message = new JTLib.cJTMailMessage(s_toaddress, s_toaddress);
					mail_message.AddAttachment(msRepPDF, s_repname + ".pdf");
					mail_message.SetSubject(s_repname);
					mail_message.AddNewLineToBody(JTLib.cJTApplicationText.GetUserMessage("DRAVORIAREPORTINCLUDED"));
					mail_message.AddNewLineToBody("");
					mail_message.AddNewLineToBody("");
					mail_message.AddNewLineToBody(JTLib.cJTApplicationText.GetUserMessage("AUTOMATICEMAILFROMDRAVORIA"));
					JTLib.cJTSmtpClient smtp_client = new JTLib.cJTSmtpClient();
					smtp_client.SendEMail(mail_message.JTMail);
					JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("EMAILSENT"));
				}
				else
				{
					JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("RECIPIANTADDRESSINVALID"));
				}
			}
			catch (JTDBConn.cDBException db)
			{
				JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
			}
			catch (Exception ex)
			{
				JTUserMessage.cUserMessage.ShowMessage(ex.Message);
			}
		}

		/// <summary>
		/// Opens the exported file and waits until the started process is idle. Any failure,
		/// including a process that has no window to wait for, is ignored.
		/// </summary>
		private void StartExportedReport(string path)
		{
			System.Diagnostics.Process proc_report = new System.Diagnostics.Process();
			try
			{
				proc_report.StartInfo.FileName = path;
				proc_report.Start();
				proc_report.WaitForInputIdle();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Runs on a worker thread and builds the report without showing it; showing, printing and
		/// exporting happen in the completion handler on the window thread.
		/// </summary>
		private void bgw_genreport_DoWork(object sender, DoWorkEventArgs e)
		{
			object[] o_params = (object[])e.Argument;
			string s_repname = o_params[0].ToString();
			string s_repheader = Convert.ToString(o_params[1]);
			string s_output = Convert.ToString(o_params[2]);
			// The fourth element is unboxed as bool, so StartReport's array must keep b_landscape
			// in that position.
			bool b_landscape = (bool)o_params[3];
			string s_exportformat = Convert.ToString(o_params[4]);
			string s_exportpath = Convert.ToString(o_params[5]);
			ArrayList a_wherepanquery = (ArrayList)o_params[6];
			ArrayList a_sortincludepanquery = (ArrayList)o_params[7];
			Hashtable ht_params = new Hashtable();

			RepResult rep_result = new RepResult();
			rep_result.reptype = "";
			JTReports.cJTReportTemplet report;
			// Reports whose names start with "DET_" are built by the detail report form in
			// "ReturnReport" mode with no node list.
			if (s_repname.StartsWith("DET_"))
			{
				ArrayList al_nonodes = null;
				cJTDetailReportForm frm_detail = new cJTDetailReportForm(activeconn, al_nonodes, "ReturnReport", b_landscape, s_repname, s_repheader, a_wherepanquery, a_sortincludepanquery, ht_params);
				if (frm_detail.DetReport != null)
				{
					report = frm_detail.DetReport;
					report.ExportFormat = s_exportformat;
					report.ExportPath = s_exportpath;
					report.Output = s_output;
					report.ReportTextHeader = s_repheader;
					rep_result.rep = report;
					rep_result.reptype = "Detail";
				}
				else
				{
					rep_result.rep = null;
				}
			}
			else
			{
				// Other names go to the template generator. Output settings are copied onto the
				// template so the completion handler can read them after the thread switch.
				report = JTReports.cJTReports.GenerateReport(s_repname, s_repheader, a_wherepanquery, a_sortincludepanquery);
				if (report != null)
				{
					report.ExportFormat = s_exportformat;
					report.ExportPath = s_exportpath;
					report.Output = s_output;
					report.ReportTextHeader = s_repheader;
					rep_result.rep = report;
					rep_result.reptype = "Templet";
				}
				else if (s_repname == "RAP_RCM_DET")
				{
					// "RAP_RCM_DET" has no template and falls back to the analysis report.
					rep_result.rep = new JTReports.AnalysisReport(s_repheader, a_wherepanquery, a_sortincludepanquery);
					rep_result.reptype = "Other";
				}
				else
				{
					rep_result.rep = null;
				}
			}
			// The result is set on every path; rep is null when nothing was built.
			e.Result = rep_result;
		}

		#endregion Reports

		#region Events

		/// <summary>
		/// Decodes one event for one node and performs it. The returned string tells
		/// PerformOneEvent what to do next: "CallForm_&lt;event&gt;" opens an object window,
		/// "NotHandled" passes the event on, "Finished" ends quietly, and any other value is raised
		/// to the caller. Only cDBException is caught here, so plain exceptions thrown by branches
		/// reach the caller.
		/// </summary>
		public string DecodeJTEvent(string s_event, WELDEBEX.cNodeType jtnode, out WELDEBEX.cNodeType ret_node)
		{
			string s_return = "Finished";
			ret_node = null;
			string s_result = "OK";
			try
			{
				string s_action = s_event;
				string s_param;
				// Splits at the first underscore when it is not the first character. For example
				// "JobEvent_NotExecuted_X" gives action "JobEvent" and parameter "NotExecuted_X",
				// while "Get" gives action "Get" and an empty parameter.
				int i_pos = s_event.IndexOf("_");
				if (i_pos > 0)
				{
					s_action = s_event.Substring(0, i_pos);
					s_param = s_event.Substring(i_pos + 1);
				}
				else
				{
					s_param = "";
				}

				// "Get" and "ShowDialog" events are passed on whole, for example
				// "CallForm_Get_Plan", so PerformOneEvent can see the original event.
				if (s_action == "Get")
				{
					s_return = "CallForm_" + s_event;
				}
				else if (s_action == "ShowDialog")
				{
					s_return = "CallForm_" + s_event;
				}
				else if (s_action == "GetPropView")
				{
					// Marks the node so the object window opens in property view; the caller's
					// node object is changed.
					jtnode.ObjectCatType = "PROPERTYVIEW";
					s_return = "CallForm_Get";
				}
				else if (s_action == "ShowObject")
				{
					if (jtnode != null)
					{
						s_return = ShowObject(jtnode);
					}
				}
				else if (s_action == "ShowWorkFlow")
				{
					// Shows a workflow modally unless the form disposed itself while being built.
					cJTWorkFlowForm frm_workflow = new cJTWorkFlowForm(activeconn, s_param, jtnode);
					if (!frm_workflow.IsDisposed)
					{
						frm_workflow.ShowDialog();
					}
					s_return = "Finished";
				}
				else if (s_action == "CreateWorkFlow")
				{
					cJTWorkFlowForm frm_workflow = new cJTWorkFlowForm(activeconn, s_param, jtnode);
					if (!frm_workflow.IsDisposed)
					{
						frm_workflow.ShowDialog();
					}
					// Creating a workflow returns "NodeUpdated" so the caller refreshes the node.
					s_return = "NodeUpdated";
				}
				else if (s_action == "ShowResourceManagement")
				{
					s_return = ShowResourceManagement(activeconn);
				}
				else if (s_action == "ShowResources")
				{
					s_return = ShowResources(s_param);
				}
				else if (s_action == "ShowInMap")
				{
					// Shows the node in the map only when the start-data integration flag is set.
					if (JTLib.cStartData.NORLALIXAgresso)
					{
						WELDEBEX.cGeoNISData.ShowInMap(activeconn, jtnode.NodeCode);
					}
				}
				else if (s_action == "SearchDMS")
				{
					try
					{
						// Builds a search of six equipment codes starting one level above the area
						// level. For example, area level 2 uses codes 1 through 6; any error,
						// including too few codes, is swallowed.
						int i_arealevel = JTLib.cFunctions.GetAreaCodeLevel();
						string[] s_codes = WELDEBEX.cCommonSQL.EquipmentCode(activeconn, jtnode.NodeCode);
						string s_baseurl = JTLib.cStartData.GetJTParameter("360_URL");
						if (s_baseurl == null || s_baseurl.Length == 0)
						{
							JTUserMessage.cUserMessage.ShowMessage("Kan ikke utføre søk! Serveradresse for 360 ikke angitt");
						}
						else
						{
							// The six codes are sent as parameters ebl1 to ebl6, appended to the
							// configured base URL.
							string s_query = "ebl1=" + s_codes[i_arealevel - 1]
								+ "&ebl2=" + s_codes[i_arealevel]
								+ "&ebl3=" + s_codes[i_arealevel + 1]
								+ "&ebl4=" + s_codes[i_arealevel + 2]
								+ "&ebl5=" + s_codes[i_arealevel + 3]
								+ "&ebl6=" + s_codes[i_arealevel + 4];
							System.Diagnostics.Process.Start(s_baseurl + s_query);
						}
					}
					catch
					{
					}
				}
				else if (s_action == "VisTimeliste")
				{
					cTimeListeForm frm_timelist = new cTimeListeForm(activeconn, "");
					if (frm_timelist != null && !frm_timelist.IsDisposed)
					{
						if (JTLib.cStartData.ShowAllWindowsAsDialog == "J")
						{
							frm_timelist.ShowDialog();
							frm_timelist.Dispose();
						}
						else
						{
							frm_timelist.Show();
						}
					}
					s_return = "Finished";
				}
				else if (s_action == "ShowLastPerformedQuery")
				{
					// Opens the SQL window on the last search query, together with the last list
					// type and table shown.
					cJTRunSQL frm_runsql = new cJTRunSQL(WELDEBEX.cDBSearch.LastQuery);
					frm_runsql.ListName = cJTListGrid.LastShownListType;
					frm_runsql.TableName = cJTListGrid.LastShownTableName;
					frm_runsql.ShowDialog();
					frm_runsql.Dispose();
				}
				else if (s_action == "EditUserDefReport")
				{
					cJTRunSQL frm_runsql = new cJTRunSQL(jtnode);
					frm_runsql.ShowDialog();
					frm_runsql.Dispose();
				}
				else if (s_action == "VisPersKatBruk")
				{
					cPersKatUseForm frm_perskat = new cPersKatUseForm(activeconn, new ArrayList(), new ArrayList());
					if (frm_perskat != null && !frm_perskat.IsDisposed)
					{
						if (JTLib.cStartData.ShowAllWindowsAsDialog == "J")
						{
							frm_perskat.ShowDialog();
							frm_perskat.Dispose();
						}
						else
						{
							frm_perskat.Show();
						}
					}
					s_return = "Finished";
				}
				else if (s_action == "RegKvittSkjema")
				{
					// A receipt form node with empty codes opens in "New" mode.
					WELDEBEX.cNodeType form_node = new WELDEBEX.cNodeType();
					form_node.NodeCode = "";
					form_node.ObjectCatType = "";
					form_node.NodeProperty1 = "";
					form_node.NodeProperty2 = "";
					form_node.NodeProperty3 = "";
					form_node.ObjectCategory = "KVSKJ";
					cObjectWindow frm_object = new cObjectWindow(JTDBConn.cActiveConn.ActiveConn, form_node, "New");
					if (frm_object != null && !frm_object.IsDisposed)
					{
						if (JTLib.cStartData.ShowAllWindowsAsDialog == "J")
						{
							frm_object.ShowDialog();
							frm_object.Dispose();
						}
						else
						{
							frm_object.Show();
						}
					}
				}
				else if (s_action == "RegMyResUse")
				{
					cJTNewResource new_resource = new cJTNewResource(activeconn);
					if (new_resource.RegistrateMyResources() == "OK")
					{
						s_return = "CalendarItemAdded";
					}
					else
					{
						s_return = "Finished";
					}
				}
				else if (s_action == "RegAOSFeedback")
				{
					cJTRegAOSFeedBack aos_feedback = new cJTRegAOSFeedBack(activeconn);
					// Only an "OK" result sets "Finished", which is already the default return.
					if (aos_feedback.RegAOSFeedBack(jtnode.JSCode) == "OK")
					{
						s_return = "Finished";
					}
				}
				else if (s_action == "ShowRev")
				{
					s_return = ShowRevision(jtnode);
				}
				else if (s_action == "LagerTelling")
				{
					SeldaNex.Dialogbilder.LagerTelling frm_count = new SeldaNex.Dialogbilder.LagerTelling(jtnode);
					frm_count.ShowDialog();
				}
				else if (s_action == "CopyDataList")
				{
					if (jtnode.FromListType == "KODE_DL")
					{
						WELDEBEX.cNodeType query_node = new WELDEBEX.cNodeType();
						query_node.NodeCode = jtnode.NodeCode;
						query_node.ObjectCategory = "USERQUERY";
						query_node.NodeType = "USERQUERY";
						cJTRunSQL frm_runsql = new cJTRunSQL(query_node);
						frm_runsql.ShowDialog();
						frm_runsql.Dispose();
					}
				}
				else if (s_action == "ShowJobSpes")
				{
					WELDEBEX.cNodeType js_node = new WELDEBEX.cNodeType();
					js_node.NodeCode = jtnode.JSCode;
					js_node.NodeType = "JOBBSPES";
					js_node.ObjectCategory = "JS";
					js_node.ObjectCatType = "JS";
					js_node.ObjectCatType2 = "JS";
					// Opens the node's job specification through a nested PerformOneEvent; this
					// also clears b_firstnode.
					PerformOneEvent("Get", js_node);
					s_return = "Finished";
				}
				else if (s_action == "GenJobPlanJS")
				{
					WELDEBEX.cJobPlan.GenerateJobPlanJS(activeconn, jtnode.JSCode);
					s_return = "Finished";
				}
				else if (s_action == "RegUtfortJS")
				{
					s_return = "Finished";
				}
				else if (s_event == "Fetch_Projects")
				{
					// Each fetch shows its own wait form and closes it in finally, even when the
					// privilege check throws.
					JTWaitForm frm_fetchwait = new JTWaitForm(JTLib.cJTApplicationText.GetUserMessage("FETCHINGPROJECTS"), true);
					try
					{
						frm_fetchwait.Show();
						frm_fetchwait.Refresh();
						// This privilege exception is not a cDBException, so it leaves
						// DecodeJTEvent and goes to its caller.
						if (!JTLib.cStartData.CheckUpdatePriv("prosjekt"))
						{
							throw new Exception(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
						}
						WELDEBEX.cAgressoData agresso_data = new WELDEBEX.cAgressoData(activeconn);
						string s_data = "";
						s_result = agresso_data.GetExternalData("hentprosjekter", "", ref s_data);
						s_return = "Finished";
						if (s_result != "OK")
						{
							throw new JTDBConn.cDBException(s_result);
						}
					}
					finally
					{
						frm_fetchwait.Close();
					}
				}
				else if (s_event == "Fetch_ProjectsNISOko")
				{
					JTWaitForm frm_fetchwait = new JTWaitForm(JTLib.cJTApplicationText.GetUserMessage("FETCHINGPROJECTS"), true);
					try
					{
						frm_fetchwait.Show();
						frm_fetchwait.Refresh();
						if (!JTLib.cStartData.CheckUpdatePriv("prosjekt"))
						{
							throw new Exception(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
						}
						s_result = JTLib.cIntegrationVisma.GetNISOkoProjects(activeconn);
						if (s_result != "OK")
						{
							throw new Exception(s_result);
						}
					}
					finally
					{
						frm_fetchwait.Close();
					}
				}
				else if (s_event == "Fetch_SparePartsNISOko")
				{
					JTWaitForm frm_fetchwait = new JTWaitForm(JTLib.cJTApplicationText.GetUserMessage("FETCHINGSPAREPARTS"), true);
					try
					{
						frm_fetchwait.Show();
						frm_fetchwait.Refresh();
						if (!JTLib.cStartData.CheckUpdatePriv("lager"))
						{
							throw new Exception(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
						}
						s_result = JTLib.cIntegrationVisma.GetNISOkoSpareParts(activeconn);
						if (s_result != "OK")
						{
							throw new Exception(s_result);
						}
					}
					finally
					{
						frm_fetchwait.Close();
					}
				}
				else if (s_action == "ShowStatisticsJS")
				{
					WELDEBEX.cNodeType js_node = new WELDEBEX.cNodeType();
					js_node.NodeCode = jtnode.JSCode;
					js_node.NodeType = "JOBBSPES";
					js_node.ObjectCategory = "JS";
					js_node.ObjectCatType = "STAT";
					js_node.ObjectCatType2 = "STAT";
					PerformOneEvent("Get", js_node);
					s_return = "Finished";
				}
				else if (s_action == "CreateJSRevision")
				{
					WELDEBEX.cJobSpes.CreateJobSpesRevision(activeconn, jtnode.JSCode);
					s_return = "Finished";
				}
				else if (s_action == "SetCheckOutPath")
				{
					cDocForm.SetCheckOutPath(activeconn);
				}
				else if (s_action == "ShowEquip")
				{
					WELDEBEX.cNodeType equip_node = new WELDEBEX.cNodeType();
					equip_node.NodeCode = jtnode.ParentNodeCode;
					equip_node.NodeType = "UTSTYR";
					equip_node.ObjectCategory = "U";
					equip_node.ObjectCatType = "";
					equip_node.ObjectCatType2 = "";
					PerformOneEvent("Get", equip_node);
					s_return = "Finished";
				}
				else if (s_action == "New")
				{
					// The property-form code may create the object itself; if it does not, the
					// generic object window opens in "New" mode.
					if (QuadaNix.Egenskapsbilder.Egenskapsbilder.NewObject(s_event, jtnode))
					{
						s_return = "NodeUpdated";
					}
					else
					{
						s_return = "CallForm_" + s_event;
					}
				}
				else if (s_action == "NewRel")
				{
					s_return = AddRelation(jtnode, s_param);
				}
				else if (s_action == "AddArticleSpecial")
				{
					SeldaNex.Dialogbilder.AddSpecialArticle frm_article = new SeldaNex.Dialogbilder.AddSpecialArticle(jtnode.NodeCode);
					frm_article.ShowDialog();
					frm_article.Dispose();
				}
				else if (s_action == "AddPersons")
				{
					cJTSchedulerForm frm_scheduler = new cJTSchedulerForm(activeconn, "FindResources", "ALLPERS", true, jtnode.NodeDate, jtnode.NodeCode);
					frm_scheduler.ShowDialog();
					frm_scheduler.Dispose();
				}
				else if (s_action == "ResetStartPage")
				{
					// Renames the user's start-page rows (indexes 111 to 119) to the user name
					// with "_OLD" appended, so they are rebuilt after a restart.
					string s_user = SqlText(JTLib.cStartData.JTUser.ToUpper());
					s_result = JTLib.HelpClasses.RunUpdateCommand("update brukersporringer set brukerid = '" + s_user + "_OLD' where brukerid = '" + s_user + "' and indeks > 110 and indeks < 120");
					if (s_result != "OK")
					{
						throw new JTDBConn.cDBException(s_result);
					}
					JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("RESTARTAPP"));
				}
				else if (s_action == "FetchPrevUserStartPage")
				{
					// Restores the "_OLD" rows only when the user has no start-page rows of their
					// own, so current rows are never overwritten.
					if (JTLib.HelpClasses.GetDBInt("select count(*) from brukersporringer where brukerid = '" + SqlText(JTLib.cStartData.JTUser) + "' and indeks > 110 and indeks < 120") == 0)
					{
						string s_user = SqlText(JTLib.cStartData.JTUser.ToUpper());
						s_result = JTLib.HelpClasses.RunUpdateCommand("update brukersporringer set brukerid = '" + s_user + "' where brukerid = '" + s_user + "_OLD' and indeks > 110 and indeks < 120");
						if (s_result != "OK")
						{
							throw new JTDBConn.cDBException(s_result);
						}
						JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("RESTARTAPP"));
					}
				}
				else if (s_action == "ISYShowSetup")
				{
					ISYNodeSetup frm_setup = new ISYNodeSetup(jtnode);
					frm_setup.ShowDialog();
					frm_setup.Dispose();
				}
				else if (s_event == "PrintTaskProc")
				{
					string s_header = "";
					ArrayList al_print = new ArrayList();
					al_print.Add(jtnode);
					JTReports.cJTReportTemplet report = JTReports.cJTReports.GenerateReport("STDSKJBESKR", s_header, al_print, null);
					report.ExportFormat = "";
					report.ExportPath = "";
					report.Output = "Preview";
					report.ReportTextHeader = s_header;
					report.JTShowPreview();
				}
				else if (s_action == "NewWizard")
				{
					s_return = ShowWizard(jtnode, s_param);
				}
				else if (s_action == "NewFolder")
				{
					s_return = AddNewFolder(s_event, jtnode);
				}
				else if (s_action == "NewObject")
				{
					s_return = AddNewObject(s_param, jtnode);
				}
				else if (s_action == "JobEvent")
				{
					// job_node is the same object as jtnode, so turning a job spec node into a job
					// node here also changes the caller's node.
					WELDEBEX.cNodeType job_node = jtnode;
					if (jtnode != null && jtnode.ObjectCategory == "JS")
					{
						job_node.ObjectCatType2 = "B";
						job_node.ObjectCategory = "J";
					}
					if (job_node != null && job_node.ObjectCategory == "J")
					{
						// The job event runs inside a transaction that is committed or rolled back
						// below, depending on its result.
						activeconn.BeginTransaction();
						s_return = WELDEBEX.cJob.DecodeJobEvent(activeconn, ref job_node, s_param, false, false, null);
						// "Cancel" rolls back and ends quietly.
						if (s_return == "Cancel")
						{
							activeconn.Rollback();
							s_return = "Finished";
						}
						else if (s_return.IndexOf("NodeUpdated") > -1)
						{
							// These two results still commit, and they open the job package form
							// after the commit.
							string s_jobrel = "";
							if (s_return == "NodeUpdated_JobRelNotAdded" || s_return == "NodeUpdated_JobRelExists")
							{
								s_jobrel = s_return;
							}
							// With the fast-operation wizard turned on, the wizard decides:
							// "ObjectCreated" or "NoWizard" commits, and anything else rolls the
							// job event back.
							if (JTLib.cStartData.WizardForFastOp != null && JTLib.cStartData.WizardForFastOp == "J")
							{
								s_return = ShowWizard(job_node, "JobEvent_" + s_param);
								if (s_return == "ObjectCreated" || s_return == "NoWizard")
								{
									activeconn.Commit();
									s_return = "NodeUpdated";
								}
								else
								{
									activeconn.Rollback();
									s_return = "Finished";
								}
							}
							else
							{
								activeconn.Commit();
								s_return = "NodeUpdated";
							}
							if (s_jobrel.Length > 0)
							{
								cJobPackage frm_package = new cJobPackage(activeconn, job_node.NodeCode, job_node.JSCode, job_node.NodeDate, s_jobrel, s_param);
								frm_package.ShowDialog();
								frm_package.Dispose();
							}
							if (s_return == "NodeUpdated")
							{
								int i_parentid;
								// Updates the map after a committed change when the parent id
								// parses to a positive number, then checks for automatic e-mail on
								// the reloaded job.
								int.TryParse(jtnode.ParentNodeCode, out i_parentid);
								if (i_parentid > 0)
								{
									cISYWinMap.UpdateWorkOrder(i_parentid);
								}
								cObjectForm.CheckAutoSendEMail(new WELDEBEX.cJob(JTDBConn.cActiveConn.ActiveConn, job_node.NodeCode));
							}
						}
						else
						{
							// Any other job result asks PerformOneEvent to open a form, for
							// example "CallForm_Get".
							s_return = "CallForm_" + s_return;
						}
					}
				}
				else if (s_action == "ShowList")
				{
					if (jtnode != null)
					{
						jtnode.NodeEvent = s_event;
					}
					// "JOBPLANFORJOB" and nodes already shown in a list always get their own
					// window; otherwise the static ShowListInWindow decides.
					if (ShowListInWindow || s_param == "JOBPLANFORJOB" || jtnode != null && jtnode.ShownIn == "ctl_list")
					{
						WELDEBEX.cNodeType list_node = new WELDEBEX.cNodeType();
						// External data parameters carry a user query id after the 13-character
						// prefix; for example "EXTERNALDATA_42" uses query 42. A shorter parameter
						// leaves the new node's code as it was.
						if (s_param.IndexOf("EXTERNALDATA") > -1)
						{
							list_node.NodeType = "USERQUERY";
							if (s_param.Length > 13)
							{
								list_node.NodeCode = s_param.Substring(13);
							}
							if (list_node.NodeCode.Length > 0)
							{
								WELDEBEX.cUserQuery user_query = new WELDEBEX.cUserQuery(activeconn, list_node.NodeCode);
								list_node.SQLText = user_query.SQLText;
								list_node.ObjTable = user_query.ObjectTypeName;
							}
							list_node.NodeEvent = s_event;
							list_node.ShownIn = "ctl_list";
							list_node.ObjectCategory = "EXTERNAL";
							list_node.ObjectCatType = "EXTERNAL";
						}
						else
						{
							list_node = jtnode;
						}
						// A node called from the main form opens the list window modally, whatever
						// the start-data setting.
						bool b_mainform = jtnode != null && jtnode.CalledFromObject != null && jtnode.CalledFromObject == "IsMainForm";
						ISYMain frm_main = new ISYMain("List", false, b_mainform);
						frm_main.UpdateList(list_node);
						if (JTLib.cStartData.ShowAllWindowsAsDialog == "J" || b_mainform)
						{
							frm_main.ShowDialog();
							frm_main.Dispose();
						}
						else
						{
							frm_main.Show();
							frm_main.Focus();
						}
						// The condition above allows a null node when the window setting or the
						// job plan param applies.
						if (jtnode != null)
						{
							jtnode.NodeEvent = "";
						}
						s_return = "Finished";
					}
					else
					{
						s_return = "ShowListInExplorer_" + s_param;
					}
				}
				else if (s_action == "AddAsShortcut")
				{
					if (jtnode != null)
					{
						// Stores the node as a shortcut for the current user; the row count and
						// result are not read.
						activeconn.NewNonQueryCommand("insert into user_shortcuts (objectid, kategori, userid) values (" + jtnode.NodeCode + ", '" + SqlText(jtnode.ObjectCategory) + "', '" + SqlText(JTLib.cStartData.JTUser) + "')");
						int i_rows = 0;
						activeconn.ExecuteNonQuerySQL(ref i_rows);
					}
					s_return = "Finished";
				}
				else if (s_action == "RemoveAsShortcut")
				{
					if (jtnode != null)
					{
						activeconn.NewNonQueryCommand("delete from user_shortcuts where objectid = " + jtnode.NodeCode + " and kategori = '" + SqlText(jtnode.ObjectCategory) + "' and userid = '" + SqlText(JTLib.cStartData.JTUser) + "'");
						int i_rows = 0;
						activeconn.ExecuteNonQuerySQL(ref i_rows);
					}
					s_return = "Finished";
				}
				else if (s_action == "ShowEditList" || s_action == "ShowEditListForSQL")
				{
					// Without a node, only the "MOTTAK" parameter builds a substitute node; any
					// other parameter continues with a null node.
					if (jtnode != null)
					{
						jtnode.NodeEvent = s_event;
					}
					else if (s_param == "MOTTAK")
					{
						jtnode = new WELDEBEX.cNodeType();
						jtnode.NodeEvent = "ShowEditList_MOTTAK";
						jtnode.ObjectCategory = "MOTTAK";
					}
					bool b_mainform = jtnode != null && jtnode.CalledFromObject != null && jtnode.CalledFromObject == "IsMainForm";
					ISYMain frm_main = new ISYMain("ListEdit", false, b_mainform);
					if (s_action == "ShowEditListForSQL")
					{
						// The SQL comes from the decision element stored in EventTag; a failed
						// query is swallowed, and the list shows whatever the DataSet holds.
						JTLib.cDecisionElement decision = (JTLib.cDecisionElement)EventTag;
						if (decision.SQLTekst != null && decision.SQLTekst.Length > 0)
						{
							DataSet ds_list = new DataSet();
							try
							{
								activeconn.GetDataSet(ref ds_list, s_param, decision.SQLTekst);
							}
							catch
							{
							}
							frm_main.UpdateList(ds_list, s_param);
						}
					}
					else
					{
						frm_main.UpdateList(jtnode);
					}
					// The edit list opens modally when the application type starts with the action
					// name.
					if (JTLib.cStartData.ShowAllWindowsAsDialog == "J" || JTLib.cStartData.JTAppType.StartsWith(s_action))
					{
						frm_main.ShowDialog();
						frm_main.Dispose();
					}
					else
					{
						frm_main.Show();
						frm_main.Focus();
					}
					s_return = "Finished";
				}
				else if (s_action == "AddToJTDiary")
				{
					if (jtnode != null)
					{
						jtnode.NodeEvent = s_event;
						jtnode.ObjectCategory = "MOTTAK";
					}
					ISYMain frm_main = new ISYMain("ListEdit");
					frm_main.UpdateList(jtnode);
					if (JTLib.cStartData.ShowAllWindowsAsDialog == "J")
					{
						frm_main.ShowDialog();
						frm_main.Dispose();
					}
					else
					{
						frm_main.Show();
						frm_main.Focus();
					}
					s_return = "Finished";
				}
				else if (s_action == "CopyAnalysis")
				{
					if (jtnode != null)
					{
						jtnode.NodeEvent = s_event;
					}
					// The whole selection goes to the copy window, and b_stoploop makes
					// PerformEvent skip the remaining nodes.
					cCopyAnalysisWindow frm_copy = new cCopyAnalysisWindow(activeconn, s_event, al_nodes);
					b_stoploop = true;
					if (JTLib.cStartData.ShowAllWindowsAsDialog == "J")
					{
						frm_copy.ShowDialog();
						frm_copy.Dispose();
					}
					else
					{
						frm_copy.Show();
						frm_copy.Focus();
					}
					s_return = "Finished";
				}
				else if (s_action == "AddNewSystem")
				{
					WELDEBEX.cNodeType area_node = null;
					// A project node is replaced by its equipment row at the area level; lookup
					// errors leave no area node, so no form opens.
					if (jtnode.ObjectCategory == "PRO")
					{
						try
						{
							DataTable dt_equip = new DataTable("utstyr");
							s_result = activeconn.GetDataTable(ref dt_equip, "select * from utstyr where pro_code = '" + SqlText(jtnode.NodeCode) + "' and nivaa = " + JTLib.cStartData.AreaLevel.ToString());
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
							if (dt_equip.Rows.Count > 0)
							{
								area_node = new WELDEBEX.cNodeType(activeconn, dt_equip.Rows[0], dt_equip.TableName);
							}
						}
						catch
						{
							s_result = "OK";
						}
					}
					else if (jtnode.ObjectCategory == "U")
					{
						area_node = jtnode;
					}
					if (area_node != null)
					{
						cAddNewArea frm_area = new cAddNewArea(activeconn, area_node);
						frm_area.ShowDialog();
					}
				}
				else if (s_action == "ShowListInModule")
				{
					// Passed on so the caller can show the list in its own module.
					s_return = "NotHandled";
				}
				else if (s_action == "Search")
				{
					s_return = "CallForm_" + s_event;
				}
				else if (s_action == "ExportData")
				{
					s_return = ExportData(s_param);
				}
				else if (s_action == "StartOneReport")
				{
					// Only equipment nodes pass the parameter as the report name; otherwise the
					// report name stays null.
					StructRepParams rep_params = new StructRepParams();
					if (jtnode != null && jtnode.ObjectCategory == "U")
					{
						rep_params.s_repname = s_param;
					}
					StartReport(rep_params.s_repname, rep_params.s_repheader, rep_params.s_output, rep_params.b_landscape, rep_params.s_exportformat, rep_params.s_exportpath, rep_params.a_wherepanquery, rep_params.a_sortincludepanquery);
				}
				else if (s_action == "ShowReportFromWizard")
				{
					// Starts the report prepared by a wizard through EventReportParams.
					if (o_repparams != null)
					{
						StructRepParams rep_params = (StructRepParams)o_repparams;
						StartReport(rep_params.s_repname, rep_params.s_repheader, rep_params.s_output, rep_params.b_landscape, rep_params.s_exportformat, rep_params.s_exportpath, rep_params.a_wherepanquery, rep_params.a_sortincludepanquery);
					}
				}
				else if (s_action == "JTReports")
				{
					// "Favourite" runs the node's saved report, "One" does nothing here, and any
					// other parameter opens the report wizard.
					if (s_param == "Favourite")
					{
						ReportFavourites(jtnode);
					}
					else if (s_param != "One")
					{
						ReportWizard(s_param);
					}
				}
				else if (s_action == "Print")
				{
					// Returns "GetPrintSetup_<param>", or "GetPrintSetup_Selected" when there is
					// no parameter, for the caller to handle.
					if (s_param != null && s_param.Length > 0)
					{
						s_return = "GetPrintSetup_" + s_param;
					}
					else
					{
						s_return = "GetPrintSetup_Selected";
					}
				}
				else if (s_action == "SendWorkOrderEMail")
				{
					cObjectForm.SendAsWorkOrderEMail(activeconn, jtnode);
				}
				else if (s_action == "SendDefectEMail" || s_action == "SendNonConfEMail")
				{
					cObjectForm.SendAsDefectEMail(activeconn, jtnode);
				}
				else if (s_action == "ShowCad")
				{
					WELDEBEX.cISYEObject.FindRelatedCadFile(activeconn, jtnode);
				}
				else if (s_action.StartsWith("ISYWinMap"))
				{
					// Unparsable node codes become 0 and nothing is displayed.
					int i_objectid;
					int.TryParse(jtnode.NodeCode, out i_objectid);
					if (i_objectid > 0)
					{
						cISYWinMap.DisplayObject(i_objectid);
					}
				}
				else if (s_action.IndexOf("SetReceivedStatus") > -1)
				{
					// Matches any action containing "SetReceivedStatus". The status is saved
					// inside its own transaction, which is rolled back before any error is
					// rethrown; a rethrown cDBException is shown by this method's catch.
					WELDEBEX.cOrder order = new WELDEBEX.cOrder(activeconn, jtnode.NodeCode);
					activeconn.BeginTransaction();
					try
					{
						order.SetReceivedStatus(s_param);
						s_result = order.Save();
						if (s_result != "OK")
						{
							throw new JTDBConn.cDBException(s_result);
						}
						activeconn.Commit();
					}
					catch
					{
						activeconn.Rollback();
						throw;
					}
					s_return = "NodeUpdated";
				}
				else if (s_action == "UpdateDBPriv")
				{
					if (jtnode != null && jtnode.NodeType == "BRUKERE")
					{
						WELDEBEX.cUser user = new WELDEBEX.cUser(activeconn);
						user.GetData(jtnode.NodeCode);
						// Person nodes update their associated users; other user nodes rebuild
						// their own privileges.
						if (jtnode.ObjectCategory == "P")
						{
							s_result = WELDEBEX.cUser.UpdateAssociatedUsersFromObjectid(activeconn, jtnode.NodeCode);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
						}
						else
						{
							s_result = user.UpdatePrivileges(false);
							if (s_result != "OK")
							{
								throw new JTDBConn.cDBException(s_result);
							}
						}
					}
				}
				else if (s_action == "SaveCalendar")
				{
					new cJTOutLookSync(activeconn, jtnode.NodeCode);
				}
				else if (s_action == "SendCalendarRequest")
				{
					SeldaNex.Ekstern_funksjonalitet.OutlookIntegration.AddAppointment(jtnode);
				}
				else if (s_event == "OpportunitySearch")
				{
					cJTOpportunitySearch frm_search = new cJTOpportunitySearch(activeconn, "137", "OPPSEARCH", jtnode.NodeType);
					frm_search.ShowDialog();
					frm_search.Dispose();
				}
				else if (s_event == "PrintToDay")
				{
					new cJTDetailReportForm(activeconn, WELDEBEX.cCommonSQL.MyWorkOrdersToDay(activeconn), "PreviewDialog", false);
				}
				else if (s_action == "MoveIndivid")
				{
					// A successful move returns "MoveIndivid_<param>", which PerformOneEvent
					// splits again and raises to the caller.
					if (cEquipForm.MoveIndivid(activeconn, jtnode, s_param))
					{
						s_return = s_action + "_" + s_param;
					}
				}
				else if (s_action == "CostStatusChanged")
				{
					// Returned unchanged so the caller receives the action and its parameter.
					s_return = s_event;
				}
				else if (s_action == "GenQRCode")
				{
					if (jtnode != null)
					{
						JTReports.QRCodeReport qr_report = new JTReports.QRCodeReport(jtnode);
						DevExpress.XtraReports.UI.XtraReportExtensions.ShowPreview(qr_report);
					}
				}
				else if (s_action == "DistEMail")
				{
					cJTEMailDistrib frm_distrib = new cJTEMailDistrib(activeconn);
					frm_distrib.ShowDialog();
				}
				else if (s_action == "NyttKvittSkjema")
				{
					// The checklist is tied to the node it is made on (as the start mode's objid,
					// objectid and objcat): equipment by its objid, a work order by its objectid.
					WELDEBEX.cNodeType form_node = new WELDEBEX.cNodeType();
					// Equipment nodes pass their code as NodeProperty1, other nodes as
					// NodeProperty2, and the category goes into NodeProperty3.
					form_node.NodeProperty1 = jtnode != null && jtnode.ObjectCategory == "U" ? jtnode.NodeCode : "";
					form_node.NodeProperty2 = jtnode != null && jtnode.ObjectCategory != "U" ? jtnode.NodeCode : "";
					form_node.NodeProperty3 = jtnode != null ? jtnode.ObjectCategory : "";
					form_node.ObjectCategory = "KVSKJ";
					// A separate instance on the same connection runs the form event, so this
					// instance's run state (al_nodes, b_firstnode, s_dialogResult) stays
					// untouched.
					cJTEvent new_event = new cJTEvent(activeconn);
					ArrayList al_formnodes = new ArrayList();
					al_formnodes.Add(form_node);
					new_event.PerformEvent("New_RepForm", al_formnodes);
				}
				else if (s_action == "VisTest")
				{
					s_return = "Finished";
				}
				else if (s_action == "LagerUttak")
				{
					SeldaNex.Dialogbilder.LagerTransaksjon frm_transaction = new SeldaNex.Dialogbilder.LagerTransaksjon("U");
					frm_transaction.ShowDialog();
				}
				else if (s_action == "LagerMottak")
				{
					SeldaNex.Dialogbilder.LagerTransaksjon frm_transaction = new SeldaNex.Dialogbilder.LagerTransaksjon("M");
					frm_transaction.ShowDialog();
				}
				else if (s_action == "SaveAs")
				{
					SaveAs(jtnode);
				}
				else if (s_action == "ShowMap")
				{
					JTLib.cShowDocument.ShowDocument("http://maps.example/utility/?east=91485&north=228383&scale=1000");
				}
				else if (s_action == "Map")
				{
					s_return = PerformMapEvent(jtnode, s_param);
				}
				else if (s_action == "GenericAnalysisNew")
				{
					cAnalysisForm.ChooseGenericAnalysis(activeconn);
				}
				else if (s_action == "AddPersonalImage" || s_action == "AddNewImageVar" || s_action == "AddNewImage" || s_action == "ShowAndMarkInCad" || s_action == "ShowLegend" || s_action.StartsWith("ShowCadContent"))
				{
					// These image and drawing actions are passed on to the caller through
					// "NotHandled".
					s_return = "NotHandled";
				}
				else if (s_action == "SaveToFile")
				{
					SaveToFile(jtnode);
				}
				else if (s_action == "CreateDocFromTemplate")
				{
					cDocForm.CreateDocumentFromTemplate(jtnode);
				}
				else if (s_action == "CopyToClipBoard")
				{
					CopyToClipBoard(jtnode);
				}
				else if (s_action == "Copy")
				{
					Copy(jtnode);
				}
				else if (s_action == "Cut")
				{
					Cut(jtnode);
				}
				else if (s_action == "Paste")
				{
					s_return = Paste(jtnode);
				}
				else if (s_action == "Delete")
				{
					s_return = DeleteObject(jtnode);
				}
				else if (s_action == "DeleteLink")
				{
					s_return = DeleteLink(jtnode, s_param);
				}
				else if (s_action == "Rename")
				{
					// "Rename" is returned unchanged so the caller can start editing the node
					// name.
					s_return = s_action;
				}
			}
			catch (JTDBConn.cDBException db)
			{
				// Database errors show their code; the method then returns whatever s_return held
				// when the error was thrown.
				JTUserMessage.cUserMessage.ShowMessage(db.JTMessage);
			}
			return s_return;
		}

		/// <summary>
		/// Runs one event for one node and acts on the decoded result. It opens or reuses an object
		/// window for "CallForm" results, raises jteventfinished for the others, and marks the
		/// first node as done.
		/// </summary>
		private string PerformOneEvent(string s_event, WELDEBEX.cNodeType sel_node_in)
		{
			WELDEBEX.cNodeType sel_node = sel_node_in;
			WELDEBEX.cNodeType ret_node;
			// A node returned by DecodeJTEvent replaces the given node.
			string s_result = DecodeJTEvent(s_event, sel_node, out ret_node);
			if (ret_node != null)
			{
				sel_node = ret_node;
			}

			// The result is split at its first underscore, like the event; for example
			// "AddNewTreeNode_123" gives action "AddNewTreeNode" and parameter "123".
			string s_action = s_result;
			string s_param;
			int i_pos = s_result.IndexOf("_");
			if (i_pos > 0)
			{
				s_action = s_result.Substring(0, i_pos);
				s_param = s_result.Substring(i_pos + 1);
			}
			else
			{
				s_param = "";
			}

			if (s_action == "CallForm")
			{
				WELDEBEX.cNodeType form_node = sel_node;
				// A "ShowDialog" event switches this instance to modal windows; the flag stays set
				// for later calls.
				if (s_event.IndexOf("ShowDialog") > -1)
				{
					b_showdialog = true;
				}
				// Purchases open without a node, under the form parameter "New_BestOrder".
				if (s_event == "New_Innkjop")
				{
					form_node = null;
					s_param = "New_BestOrder";
				}
				else if (s_event == "New_Anmodn")
				{
					// A request keeps its node only when the node is a job.
					if (form_node != null && form_node.ObjectCategory != "J")
					{
						form_node = null;
					}
				}

				string s_category = "";
				if (form_node != null)
				{
					s_category = form_node.ObjectCategory;
				}

				// Builds the form type from the node for the window title; for example UTSTYR with
				// category "U" and type "X" gives "UTSTYRUX", and DOC with "BILDE" and "PHYSICAL"
				// gives "DOCBILDEPHYSICAL".
				string s_formtype = "";
				if (form_node != null)
				{
					if (form_node.NodeType == "UTSTYR")
					{
						s_formtype = form_node.NodeType + form_node.ObjectCategory + form_node.ObjectCatType;
					}
					else if (form_node.NodeType == "DOC")
					{
						s_formtype = form_node.NodeType + form_node.ObjectCatType2;
						if (form_node.ObjectCatType == "PHYSICAL")
						{
							s_formtype += form_node.ObjectCatType;
						}
					}
					else if (form_node.NodeType == "JOBBSPES")
					{
						s_formtype = form_node.NodeType + form_node.ObjectCatType;
					}
					else if (form_node.NodeType == "VIEW_HISTU")
					{
						// History views open as "HISTORY" for jobs and "DEFECT" for defects; other
						// categories leave the form type empty.
						if (form_node.ObjectCategory == "J")
						{
							s_formtype = "HISTORY";
						}
						else if (form_node.ObjectCategory == "F")
						{
							s_formtype = "DEFECT";
						}
					}
					else
					{
						s_formtype = form_node.NodeType;
					}
				}

				string s_objcategory = form_node != null ? form_node.ObjectCategory : null;
				// The detail form type is needed only when an existing window switches form.
				string s_detailform = cDetails.GetDetailFormType(activeconn, s_category, form_node, s_param);
				cObjectWindow frm_object;
				if (b_showdialog)
				{
					// In dialog mode "ShowDialog" becomes "Get" in the parameter; for example the
					// result "CallForm_ShowDialog_Plan" opens the window with "Get_Plan".
					frm_object = new cObjectWindow(activeconn, form_node, s_param.Replace("ShowDialog", "Get"));
					// Window events, including close, go through last_frmwindow_jtwindowupdated,
					// which disposes the window and forwards the event.
					frm_object.jtwindowupdated += new EventHandler(last_frmwindow_jtwindowupdated);
					frm_object.Text = JTLib.cFunctions.GetFormText(s_event.Replace("ShowDialog", "Get"), s_formtype, s_objcategory);
					if (!frm_object.IsDisposed)
					{
						frm_object.ShowDialog();
					}
				}
				else
				{
					// The existing window is reused only when both options are set, the window is
					// still alive and visible, and the event is not a "New" event, so new objects
					// always get a window of their own.
					if (JTLib.cStartData.UseSameWindow && usesameform && last_frmwindow != null && !last_frmwindow.IsDisposed && last_frmwindow.Visible && !s_event.StartsWith("New"))
					{
						// The cast requires the stored window to be a cObjectWindow.
						frm_object = (cObjectWindow)last_frmwindow;
						frm_object.ChangeForm(form_node, s_param, s_detailform, false);
					}
					else
					{
						frm_object = new cObjectWindow(activeconn, form_node, s_param);
						frm_object.jtwindowupdated += new EventHandler(last_frmwindow_jtwindowupdated);
					}

					// A window that disposed itself or cancelled its showing is forgotten, so the
					// next event does not try to reuse it.
					if (frm_object != null && !frm_object.IsDisposed && !frm_object.CancelShow)
					{
						last_frmwindow = frm_object;
					}
					else
					{
						last_frmwindow = null;
					}

					if (last_frmwindow != null)
					{
						// Only a window without a title gets the generated one, so a reused window
						// keeps its current title.
						if (last_frmwindow.Text == null || last_frmwindow.Text.Length == 0)
						{
							last_frmwindow.Text = JTLib.cFunctions.GetFormText(s_event, s_formtype, s_objcategory);
						}
						// Events containing "Dialog", "Execute" or "Plan" open modally unless they
						// start with "Search"; for example "Get_Plan" is modal. The window is
						// hidden first because ShowDialog cannot be called on a visible form.
						if (!s_event.StartsWith("Search") && (s_event.IndexOf("Dialog") > -1 || s_event.IndexOf("Execute") > -1 || s_event.IndexOf("Plan") > -1))
						{
							if (last_frmwindow.Visible)
							{
								last_frmwindow.Visible = false;
							}
							last_frmwindow.ShowDialog();
						}
						else if (JTLib.cStartData.ShowAllWindowsAsDialog == "J" || fromdialog)
						{
							last_frmwindow.ShowDialog();
						}
						else
						{
							last_frmwindow.Show();
						}
					}
				}
			}
			else
			{
				// "Finished" raises nothing. "NotHandled" passes the original event and node, and
				// any other result passes its split action and parameter.
				EventHandler handler = jteventfinished;
				if (s_result == "NotHandled")
				{
					if (handler != null)
					{
						handler(eventobject, new WELDEBEX.cJTEventArgs(s_event, sel_node));
					}
				}
				else if (s_result != "Finished")
				{
					if (handler != null)
					{
						handler(eventobject, new WELDEBEX.cJTEventArgs(s_action, s_param, sel_node));
					}
				}
			}
			// Cleared after every node, so only the first node of a run does the once-per-run
			// work.
			b_firstnode = false;
			return s_result;
		}

		/// <summary>
		/// Runs an event for each node of a list after resetting the per-run state. An empty or
		/// null list falls back to the node built from the bound data object. The result of the
		/// last node handled is returned.
		/// </summary>
		public string PerformEvent(string s_event, ArrayList a_n)
		{
			string s_return = null;
			if (a_n == null || a_n.Count == 0)
			{
				s_return = PerformEvent(s_event);
			}
			else
			{
				al_nodes = a_n;
				i_noofobjects = al_nodes.Count;
				s_dialogResult = "Null";
				b_firstnode = true;
				// Several jobs executed together go through ExecuteSeveral when the
				// AllowMultiExecution parameter allows it, and the result is "NodeUpdated".
				if (al_nodes.Count > 1 && (s_event == "JobEvent_Execute" || s_event.StartsWith("JobEvent_NotExecuted")) && JTLib.cStartData.GetJTParameterBool("AllowMultiExecution"))
				{
					ExecuteSeveral execute_several = new ExecuteSeveral();
					execute_several.ExecuteSeveralJobs(s_event, al_nodes);
					s_return = "NodeUpdated";
				}
				else
				{
					// Nodes are handled in list order; the first one asks any question, and its
					// answer is reused for the others.
					for (int i = 0; i < al_nodes.Count; i++)
					{
						// The explorer's selection holds the newer version's nodes (FDVSQL), which
						// convert to this version's.
						s_return = PerformOneEvent(s_event, al_nodes[i] as WELDEBEX.cNodeType ?? (FDVSQL.cNodeType)al_nodes[i]);
						// Set by CopyAnalysis, which already handled the whole selection.
						if (b_stoploop)
						{
							break;
						}
					}
				}
			}
			return s_return;
		}

		/// <summary>
		/// Runs one event on one node without resetting the run state, so the first-node flag and
		/// the stored answer stay as the previous run left them.
		/// </summary>
		public string PerformEvent(string s_event, WELDEBEX.cNodeType evnode)
		{
			return PerformOneEvent(s_event, evnode);
		}

		/// <summary>
		/// Builds a minimal node from category, code and category type, and runs the event on it.
		/// </summary>
		public string PerformEvent(string s_event, string s_cat, string s_obj, string s_objcattype)
		{
			WELDEBEX.cNodeType ev_node = new WELDEBEX.cNodeType();
			ev_node.ObjectCategory = s_cat;
			ev_node.ObjectCatType = s_objcattype;
			ev_node.NodeCode = s_obj;
			return PerformOneEvent(s_event, ev_node);
		}

		/// <summary>
		/// Runs an event on the bound data object as a one-node run; without a bound object or
		/// object rows the node is null.
		/// </summary>
		public string PerformEvent(string s_event)
		{
			i_noofobjects = 1;
			s_dialogResult = "Null";
			b_firstnode = true;
			WELDEBEX.cNodeType ev_node = null;
			// The node is built from the first row of the object's main table and remembers the
			// list it came from.
			if (dataval_object != null && dataval_object.ObjectTableName != null && dataval_object.ObjectTableName.Length > 0)
			{
				DataTable dt_object = dataval_object.DSObject.Tables[dataval_object.ObjectTableName];
				if (dt_object != null && dt_object.Rows.Count > 0)
				{
					ev_node = new WELDEBEX.cNodeType(activeconn, dt_object.Rows[0], dataval_object.ObjectTableName);
					ev_node.FromListType = s_eventlist;
				}
			}
			return PerformOneEvent(s_event, ev_node);
		}

		/// <summary>
		/// Handles updates from object windows opened by this class, disposing closed windows, and
		/// forwards every update with EventTag attached.
		/// </summary>
		private void last_frmwindow_jtwindowupdated(object sender, EventArgs e)
		{
			// The event arguments must be a cJTEventArgs, or this cast throws.
			WELDEBEX.cJTEventArgs ev_args = (WELDEBEX.cJTEventArgs)e;
			if (ev_args.EventType == "Close")
			{
				// Closing the shared window clears the static field so it is not reused; other
				// windows are only disposed.
				if (usesameform && last_frmwindow != null && object.ReferenceEquals(sender, last_frmwindow))
				{
					// A new delegate removes the existing subscription, because delegates compare
					// equal by target and method.
					last_frmwindow.jtwindowupdated -= new EventHandler(last_frmwindow_jtwindowupdated);
					last_frmwindow.Dispose();
					last_frmwindow = null;
				}
				else
				{
					cJTRibbonFormWindow frm_window = (cJTRibbonFormWindow)sender;
					frm_window.jtwindowupdated -= new EventHandler(last_frmwindow_jtwindowupdated);
					frm_window.Dispose();
				}
			}
			// The event is forwarded even after a close, so the caller can refresh.
			EventHandler handler = jteventfinished;
			if (handler != null)
			{
				ev_args.EventTag = EventTag;
				handler(sender, e);
			}
		}

		#endregion Events

		#region Dispose

		/// <summary>
		/// Releases the wait form, the worker and the shared map browser, and drops references to
		/// the connection and data object without closing or saving them.
		/// </summary>
		public void Dispose()
		{
			if (frm_wait != null)
			{
				frm_wait.Dispose();
				frm_wait = null;
			}
			activeconn = null;
			dataval_object = null;
			ds_eventobject = null;
			// The worker is disposed but the field keeps its reference.
			if (bgw_genreport != null)
			{
				bgw_genreport.Dispose();
			}
			// map_browser is static, so this closes the browser that other instances use too; the
			// next map event creates a new one.
			if (map_browser != null)
			{
				map_browser.Dispose();
				map_browser = null;
			}
		}

		#endregion Dispose
	}
}
