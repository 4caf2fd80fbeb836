/*
 * Shows database rows or tree-node objects in a DevExpress grid or layout view, and routes the
 * user's actions on them. UpdateFromNode fetches a node's child data through cJTGetDataLists, maps
 * some list types to VIEW_ types, and hands the DataSet to PopulateList. PopulateList replaces the
 * view, builds columns from stored setup or from the data, binds the source and restores a saved
 * layout. Keys, clicks and host commands go through ViewJTItem, which either edits rows locally or
 * passes nodes to a shared cJTEvent whose callbacks come back through newevent_jteventfinished.
 * The layout of the list being left is saved before a new list or view replaces it, keyed by
 * s_layoutlisttype, s_lastlayoutid or the list type, and layoutsaved prevents a second save.
 * Results reach the host through the four public events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CommonLibraries.DatabaseManager;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraLayout;
using FDVLib;
using FDVSQL;
using ElneRel;
using System.Data.Common;
using FDVUserMessage;
using GalbeLor;
using InitiativeModule.Views;
using DatabaseManager;
using WelriLix;
using SeldaNex;
using cJTDetailReportForm = ElneRel.cJTDetailReportForm;

namespace QuadaNix
{
	public class cJTListGrid : cJTGridControl, IJTHasPopUp
	{
		/// <summary>
		/// Connection given to the constructor; every view built here, the edit-row rollback and
		/// most lookups use it, while some queries go through ActiveDatabase.DatabaseHandler
		/// instead.
		/// </summary>
		protected DatabaseHandler activeconn;
		/// <summary>
		/// Current list type. PopulateList rewrites it (USERL_ prefix removed, image and document
		/// types mapped to M or MD, or replaced by cFunctions.GetListType), and UpdateFromNode
		/// takes it back from getdlists.
		/// </summary>
		private string s_listtype;
		/// <summary>
		/// Set only when the populated type starts with USERL_; it then holds that full type and
		/// becomes the layout key in SaveLayout and in the default-layout lookup, in place of
		/// s_listtype.
		/// </summary>
		private string s_layoutlisttype;
		/// <summary>
		/// Null after each PopulateList; holds the node code of a USERTABLE node whose auto-saved
		/// layout was looked up, and then makes SaveLayout store under "USRQRY_" plus that code.
		/// </summary>
		private string s_lastlayoutid;
		private string s_listsql;
		private string s_listobjectid = null;
		/// <summary>
		/// When true, a double-click raises jtlistgridselected, or runs ViewJTItem("Get") when
		/// nobody is subscribed, instead of opening the object with "ShowObject".
		/// </summary>
		private bool b_selectlist = false;
		/// <summary>
		/// Set when FireUpdateFromFocusedRow has reported a row and reset by PopulateList; while
		/// false, a click on focused row handle 0 reports that row itself.
		/// </summary>
		private bool b_foucsedRowHasChanged = false;
		/// <summary>
		/// Copied from UpdateFromNode's b_fromtree and passed to each new view; it also picks
		/// NodeName over NodeFullName for the name column, and PopulateList's non-VIEW branch
		/// resets it to false afterwards.
		/// </summary>
		private bool b_updatefromtree = false;
		private bool b_usecheckbox = false;
		/// <summary>
		/// Arguments of the last PopulateList call; its S_type is passed to SaveLayout when the
		/// next populate or SetViewType replaces the view.
		/// </summary>
		private LastPopulate lastpop = null;
		/// <summary>
		/// Checked rows keyed by NodeCode, so a node is held once. Created on the first checkbox
		/// change, cleared on every PopulateList and by RCM_ClearSelection, and used in place of
		/// the selection for other RCM_ events.
		/// </summary>
		private Hashtable chosen_nodes = null;
		/// <summary>
		/// Created on the first ViewJTItem call that reaches it and reused afterwards; its
		/// jteventfinished is handled by newevent_jteventfinished.
		/// </summary>
		private cJTEvent listgridevent = null;
		/// <summary>
		/// True while cJTListGrid_jtnavigate is subscribed to the form window's jtnavigate, so
		/// ViewJTItem adds it only once.
		/// </summary>
		private bool b_navigateadded = false;
		/// <summary>
		/// Set by the first click; from then on focus-change events carry the status text in
		/// EventParameter3.
		/// </summary>
		private bool b_clickedonce = false;
		/// <summary>
		/// True between a multi-node Delete being sent and its completion; meanwhile NodeDeleted
		/// callbacks don't remove single rows, since a "Refresh" event follows instead.
		/// </summary>
		private bool b_deleteseveral = false;
		/// <summary>
		/// When true, ViewJTItem first asks the parent cForm to save, and the first cJTEvent is not
		/// set to reuse the same form.
		/// </summary>
		private bool b_shownindetform = false;
		private cJTGetDataLists getdlists;
		/// <summary>
		/// Node last reported by FireUpdateFromFocusedRow, exposed as CurrentNewNode.
		/// </summary>
		private cNodeType currentnewnode = null;

		/// <summary>
		/// Carries most notifications to the host: ListSelectionChanged,
		/// ListSelectedUpdateStatusBar, GetFromListGrid, QuerySaved, Refresh and the events
		/// forwarded by ListUpdated.
		/// </summary>
		public event EventHandler jtlistgridupdated = null;
		public event EventHandler jtlistgridselected = null;
		/// <summary>
		/// Raised by ViewJTItem before it handles an event, with the first selected node when there
		/// is one.
		/// </summary>
		public event EventHandler jtlistgridperformevent = null;
		/// <summary>
		/// Raised when a row's checkbox changes, with its data-source row index and checked state.
		/// </summary>
		public event EventHandler jtmarkedobjectschanged = null;

		/// <summary>
		/// Static, so they hold the type and table last shown by any instance of this grid; both
		/// are set when columns are built.
		/// </summary>
		static string lastshownlisttype;
		static string lastshowntablename;

		public static string LastShownListType { get { return lastshownlisttype; } }
		public static string LastShownTableName { get { return lastshowntablename; } }

		public cNodeType CurrentNewNode { get { return currentnewnode; } }
		/// <summary>
		/// Row count as text, the #y# of the status text. The non-VIEW branch of PopulateList sets
		/// it after sorting; handlers recount when it is "0" or empty.
		/// </summary>
		string s_noofrows = "0";
		/// <summary>
		/// UpdateFromNode sets it to the database-query time; PopulateList then prepends its own
		/// time, giving e.g. "PopulateList - X: 40, Databasespørring: 120".
		/// </summary>
		string timemessage = "";
		public string TimeMessage
		{
			get { return timemessage; }
		}

		public LastPopulate LastPop
		{
			get { return lastpop; }
		}

		/// <summary>
		/// Builds an initial grid view before any list type is known (s_listtype is still null) and
		/// wires the key, click and double-click handlers; a non-empty ISYParentColumns parameter
		/// sets checkisyecolumns for later lists.
		/// </summary>
		public cJTListGrid(DatabaseHandler conn) : base(conn, false)
		{
			this.Name = "cJTListGrid";
			activeconn = conn;
			getdlists = new cJTGetDataLists();
			this.KeyDown += new KeyEventHandler(cJTListGrid_KeyDown);
			this.DoubleClick += new EventHandler(cJTListGrid_DoubleClick);
			this.Click += new EventHandler(cJTListGrid_Click);

			MainView = new cJTGridView(activeconn, this, s_listtype, null, null, b_folderview, s_listmode);
			if (MainView != null)
				((GridView)MainView).GroupPanelText = cJTApplicationText.GetUserMessage("LabelDragColumn");

			string s_parentcolumns = cStartData.GetJTParameter("ISYParentColumns");
			if (s_parentcolumns != null && s_parentcolumns.Length > 0)
				checkisyecolumns = s_parentcolumns;
		}

		#region properties

		public bool ShownInDetPanel
		{
			get { return indetpanel; }
			set { indetpanel = value; }
		}

		public bool ShownInDetailForm
		{
			get { return b_shownindetform; }
			set { b_shownindetform = value; }
		}

		public bool UseCheckBox
		{
			get { return b_usecheckbox; }
			set { b_usecheckbox = value; }
		}

		public bool SelectObjectList
		{
			get { return b_selectlist; }
			set { b_selectlist = value; }

		}

		#endregion

		#region methods
		public override string ToString()
		{
			return "cJTListGrid";
		}

		/// <summary>
		/// Doubles every single quote so the value fits inside a single-quoted SQL literal, e.g.
		/// a'b becomes a''b; null stays null.
		/// </summary>
		private static string SqlText(string s_value)
		{
			return s_value == null ? null : s_value.Replace("'", "''");
		}

		/// <summary>
		/// "All" copies the first RowsCount entries of NodeItems; any other value copies the
		/// selected nodes, or none when nothing is selected. An exception is shown as a message and
		/// whatever was collected is returned.
		/// </summary>
		private ArrayList GetItemsForPrintNew(string s_event)
		{
			ArrayList nodeitems = new ArrayList();
			try
			{
				if (s_event == "All")
				{
					ArrayList nodes = NodeItems;
					for (int i = 0; i < RowsCount; i++)
					{
						nodeitems.Add((cNodeType)nodes[i]);
					}
				}
				else
				{
					if (SelectedRowsCount > 0)
					{
						ArrayList nodes = SelectedRowNodes;
						for (int i = 0; i < SelectedRowsCount; i++)
						{
							nodeitems.Add((cNodeType)nodes[i]);
						}
					}
				}
			}
			catch (Exception ex)
			{
				cUserMessage.ShowMessage(ex.Message);
			}

			return nodeitems;
		}

		/// <summary>
		/// Wraps each non-deleted row of the matching tables in a cNodeType; the name comparison
		/// ignores case and a null table name matches every table. With a tree node selected, its
		/// ObjectCategory is passed on. Folder views and node lists bind to this list.
		/// </summary>
		public ArrayList GetListItems(DataSet ds, string s_listtable)
		{
			ArrayList rows = new ArrayList();
			if (ds != null && ds.Tables.Count > 0)
			{
				foreach (DataTable dt in ds.Tables)
				{
					if (s_listtable == null || dt.TableName.ToUpper() == s_listtable.ToUpper())
					{
						foreach (DataRow dr in dt.Rows)
						{
							if (dr.RowState != DataRowState.Deleted)
							{
								cNodeType node = null;
								if (selectedTreeNode != null)
								{
									node = new cNodeType(activeconn, dr, dt.TableName, "cJTListGrid", null, selectedTreeNode.ObjectCategory);
								}
								else
								{
									node = new cNodeType(activeconn, dr, dt.TableName, "cJTListGrid");
								}
                                rows.Add(node);
							}
						}
					}
				}
			}
			return rows;
		}

		/// <summary>
		/// The shorter overloads fill in no table name, no edit mode, no list parameter and no
		/// checkbox column.
		/// </summary>
		public void PopulateList(string s_type, DataSet ds)
		{
			PopulateList(s_type, ds, null);
		}

		public void PopulateList(string s_type, DataSet ds, string s_listtable)
		{
			PopulateList(s_type, ds, s_listtable, false);
		}

		public void PopulateList(string s_type, DataSet ds, string s_listtable, bool b_edit)
		{
			PopulateList(s_type, ds, s_listtable, b_edit, null, false);
		}

		/// <summary>
		/// Rebuilds the whole view for a new DataSet. Normal types get a fresh grid or layout view
		/// with columns from stored setup, the data or node fields; VIEW_ types take the last
		/// branch, where listledetekster rows set captions, widths, formats and sorting. Both paths
		/// then restore a saved layout and group summaries and record the elapsed time.
		/// </summary>
		public void PopulateList(string s_type, DataSet ds, string s_listtable, bool b_edit, string s_listparam, bool b_usecb)
		{
            // Runs on every populate, so for ISYPark the "P" setting replaces whatever the
            // constructor or UpdateFromNode set.
            if(cStartData.JTAppType == "ISYPark")
            {
                checkisyecolumns = "P";
            }
			// User-defined edit mode is recognised only for a single-table DataSet, by an "edit_"
			// prefix on the table name or on any column name, ignoring case; with several tables
			// the earlier value of b_userdefinededit stays.
			if (ds.Tables.Count == 1)
			{
				b_userdefinededit = false;
				if (ds.Tables[0].TableName.ToLower().StartsWith("edit_"))
				{ b_userdefinededit = true; }
				else
				{
					foreach (DataColumn dc in ds.Tables[0].Columns)
					{
						if (dc.ColumnName.ToLower().StartsWith("edit_"))
						{ b_userdefinededit = true; }
					}
				}
			}
			
			// Cleared for VIEW_ types, which skip view replacement and build their columns from
			// listledetekster instead.
			bool b_popview = true;
			
			//saves old setup
			if(lastpop != null && !layoutsaved)
				SaveLayout(lastpop.S_type);

			// Reset so the layout of the list now shown is saved by the next populate, view switch
			// or dispose.
			layoutsaved = false;
			s_lastlayoutid = null;

			s_listtype = s_type;

			s_layoutlisttype = null;

			//porblem if sonekode = 'USERL_' for layout ´for users
			if (s_type != null && s_type.ToUpper().StartsWith("USERL_"))
			{
				// "USERL_" is six characters, so "USERL_ABC" becomes list type "ABC" while the
				// full name is kept as the layout key.
				s_listtype = s_listtype.Substring(6);
				s_layoutlisttype = s_type;
			}

			// Unlike the USERL_ test, this prefix test is case-sensitive.
			if(s_type != null && s_type.StartsWith("VIEW_"))
				b_popview = false;

			// Start time for the timing added to timemessage at the end.
			DateTime now = DateTime.Now;
			b_usecheckbox = b_usecb;
			lastpop = new LastPopulate();
			lastpop.S_type = s_listtype;
			lastpop.Ds = ds;
			lastpop.S_listtable = s_listtable;
			lastpop.B_edit = b_edit | b_userdefinededit;

			// Checkbox marks belong to the rows of the old list, so they are dropped here.
			if (chosen_nodes != null) { chosen_nodes.Clear(); }
			// This line only switches to EDIT; a later call without edit flags leaves an earlier
			// EDIT mode in place.
			if (b_edit | b_userdefinededit) {s_listmode = "EDIT"; }

			b_foucsedRowHasChanged = false;

			// The data is unbound and the current view disposed before any new view is made.
			this.DataSource = null;

			if(MainView != null)
			{
				MainView.Dispose();
			}

			if (b_popview)
			{
				// Details builds a multi-select grid with a group panel and no detail buttons;
				// Thumbnails builds a layout view.
				if (s_activeview == "Details")
				{
					layouted = false;
					cJTGridView listview = new cJTGridView(activeconn, this, s_listtype, null, null, b_folderview, s_listmode);
					grided = true;
					listview.UpdatedFromTree = b_updatefromtree;
					listview.OptionsSelection.MultiSelect = true;
					listview.OptionsView.ColumnAutoWidth = false;
					listview.OptionsView.ShowGroupPanel = true;
					listview.OptionsView.ShowDetailButtons = false;
					listview.OptionsDetail.EnableMasterViewMode = false;
					listview.OptionsView.EnableAppearanceOddRow = true;
					listview.OptionsSelection.EnableAppearanceFocusedCell = false;
					listview.FocusRectStyle = DrawFocusRectStyle.CellFocus;
					MainView = listview;


				}
				else if (s_activeview == "Thumbnails")
				{
					layouted = true;
					grided = false;

					// Image and document lists are shown as thumbnails under the M and MD types,
					// e.g. "IMG_U2" or "IMAGES" becomes "M" and "DOC_U" becomes "MD".
					if (s_listtype.StartsWith("IMG_U") || s_listtype == "IMAGES_ACC" || s_listtype == "IMAGES")
						s_listtype = "M";
					else if (s_listtype == "DOC_U" || s_listtype.StartsWith("DOCS_ACC"))
						s_listtype = "MD";

					cJTLayoutView lview = new cJTLayoutView(activeconn, this, s_listtype, null, null, b_folderview);
					lview.UpdatedFromTree = b_updatefromtree;
					lview.OptionsSelection.MultiSelect = true;
					MainView = lview;
				}

				bool b_relation = false;
				if (ds.Relations.Count > 0)
				{ b_relation = true; }

				bool b_foldermulti = false;

				string s_firsttablename = "";
				if (ds.Tables.Count > 0)
				{
					s_firsttablename = ds.Tables[0].TableName;
				}

				// A single table, a given table name or any relation means one bound table.
				// Otherwise the list is a multi-table folder and the first-table name is replaced
				// by the last table with rows, e.g. tables A (3 rows), B (0), C (2) give C.
				if ((ds.Tables.Count == 1 || s_listtable != null) | b_relation)
				{
					b_foldermulti = false;
				}
				else
				{
					int itel = 0;
					foreach (DataTable dt in ds.Tables)
					{
						if (dt.Rows.Count > 0)
						{
							itel++;
							s_firsttablename = dt.TableName;
						}
					}

					b_foldermulti = true;
				}

				if (!b_foldermulti)
				{
					if (s_listtable == null)
					{
						s_tablename = s_firsttablename;
						// GetListType either answers "cNodeTypes", which turns the rows into node
						// objects, or gives the list type the columns are set up for.
						string s_gettype = cFunctions.GetListType(s_listmode, s_listtype, s_listparam, ds.Tables[s_tablename], false);
						if (s_gettype == "cNodeTypes")
							s_tablename = "cNodeTypes";
						else
							s_listtype = s_gettype;
					}
					else
						s_tablename = s_listtable;
				}
				else
				{
					// These types keep their own name as table name and are shown as a folder view
					// in layout mode; any other multi-table list is shown as node objects.
					if (s_listtype == "IQ" || s_listtype == "DQ" || s_listtype == "M" || s_listtype == "MD" || s_listtype == "DOKMAL" || s_listtype == "AVDM" || s_listtype == "AVDMD")
					{
						s_tablename = s_listtype;
						b_folderview = true;
						layouted = true;
					}
					else
						s_tablename = "cNodeTypes";
				}

				// s_showedlisttype is the key the default page layout is looked up under near the
				// end.
				s_showedlisttype = s_listtype;

				// Next free visible index; the checkbox column takes 0 and pushes the folder
				// columns one place right.
				int ipos = 0;

				// Added only in grid mode. The CHECKBOX DataColumn goes into the table only when
				// that table is bound directly, not for node lists or folder views.
				if (b_usecheckbox && !layouted)
				{
					if(s_tablename != "cNodeTypes" && !b_folderview)
						ds.Tables[s_tablename].Columns.Add(new DataColumn("CHECKBOX", typeof(string)));
					GridColumn ch = new GridColumn();
					ch.FieldName = "CHECKBOX";
					ch.Caption = " ";
					ch.Width = 30;
					ch.VisibleIndex = ipos;
					ipos++;
					RepositoryItemCheckEdit reCheckBox = new RepositoryItemCheckEdit();
					// The column holds strings, so the two query handlers convert between stored
					// value and check state; RCM_ClearSelection writes "N" into it.
					reCheckBox.QueryCheckStateByValue += new QueryCheckStateByValueEventHandler(reCheckBox_QueryCheckStateByValue);
					reCheckBox.QueryValueByCheckState += new QueryValueByCheckStateEventHandler(reCheckBox_QueryValueByCheckState);
					ch.ColumnEdit = reCheckBox;
					reCheckBox.CheckedChanged += new EventHandler(reCheckBox_CheckedChanged);
					ch.Tag = new cControl("checkbox", "checkbox");
					((ColumnView)Views[0]).Columns.Add(ch);
				}

				if (s_tablename != "cNodeTypes")
				{
					// True when the first column name is already upper case, e.g. "OBJID" but not
					// "objid"; the comparison is case-sensitive.
					bool b_colsuc = false;
					if (ds.Tables[s_tablename] != null && ds.Tables[s_tablename].Columns.Count > 0)
					{
						string s = ds.Tables[s_tablename].Columns[0].ColumnName;
						if (string.Compare(s, s.ToUpper(), false) == 0)
							b_colsuc = true;
					}

					//Takler situasjoner med overgang fra access til microsoft
					if (s_listmode == "FOLDER" && s_listtype.IndexOf("LRAP") == -1)
						b_colsuc = true;

					// Column names of the first table are upper-cased to match the upper-case
					// FieldName values given to the grid columns built from them.
					if (b_colsuc && ds.Tables.Count > 0)
					{
						// The lower-case names the code reads (nivaa) find these columns only where the
						// culture takes "AA" for "aa" ignoring case; Mono's Norwegian collation doesn't.
						if (string.Compare("AA", "aa", ds.Locale, System.Globalization.CompareOptions.IgnoreCase) != 0)
							ds.Locale = System.Globalization.CultureInfo.InvariantCulture;
						foreach (DataColumn dc in ds.Tables[0].Columns)
						{
							dc.ColumnName = dc.ColumnName.ToUpper();
						}
					}

					string s_deskcol = "";
					string s_caption = "";
					bool b_soneview = true;
					// Stored column setup for the list; when it comes back empty, the columns are
					// derived from the DataTable below, unless this is a folder view.
					ArrayList cols = GetColumnSetup(s_listmode, s_listtype, b_colsuc, ref s_deskcol, ref s_caption, null, out b_soneview);
                    lastshownlisttype = s_listtype;
                    lastshowntablename = s_tablename;
                    if (cols.Count > 0)
						AddColumms((ColumnView)this.MainView, cols, layouted, b_usecheckbox);
					else
					{
						if (!b_folderview)
						{
							int igridindex = 0;

							foreach (DataColumn dc in ds.Tables[s_tablename].Columns)
							{
								// Layout views get one field per data column, with the raw name as
								// caption.
								if (layouted)  // layoutviews
								{

									LayoutViewColumn newCol = new LayoutViewColumn();
									newCol.FieldName = dc.ColumnName.ToUpper();
									newCol.Caption = dc.ColumnName;
									igridindex++;
									((ColumnView)MainView).Columns.Add(newCol);
								}
								else  // grids
								{
									GridColumn newCol = new GridColumn();
									// In a table not prefixed edit_, the objid column is shown as
									// the unbound, read-only objid_dsp column, 400 wide, instead
									// of the raw id.
									if (!s_tablename.ToLower().StartsWith("edit_") && dc.ColumnName.ToLower() == "objid")
									{
										newCol.FieldName = "objid_dsp";
										newCol.Caption = cJTApplicationText.GetUserMessage("REPFUNC");
										newCol.Width = 400;
										newCol.VisibleIndex = igridindex;
										igridindex++;

										cControl ctl = new cControl("utstyr", "objid_dsp", false, "DSP", "", "", "", "", "", null, "UTSTYR_NAVNF", null);
										ctl.FieldCaption = newCol.Caption;
										newCol.Tag = ctl;

										newCol.UnboundType = DevExpress.Data.UnboundColumnType.String;
										newCol.OptionsColumn.ReadOnly = true;
										((ColumnView)MainView).Columns.Add(newCol);
									}
									else
									{
										bool b_objidsuc = false;
										// In user-defined edit lists only edit_ columns stay
										// editable, unless the table itself is an edit_ table;
										// parentfield_ columns keep no field name and are hidden.
										if (b_userdefinededit)
										{
											if (dc.ColumnName.ToLower().StartsWith("edit_"))
											{
												newCol.FieldName = dc.ColumnName.ToUpper();
											}
											else if (dc.ColumnName.ToLower().StartsWith("parentfield_"))
											{
												b_objidsuc = true;
											}
											else
											{
												newCol.FieldName = dc.ColumnName.ToUpper();
												if (!dc.Table.TableName.ToLower().StartsWith("edit_"))
													newCol.OptionsColumn.AllowEdit = false;
											}
										}
										else
										{
											newCol.FieldName = dc.ColumnName.ToUpper();
										}

										// Such lists hide their showfield_ columns.
										if (s_listtype.StartsWith("USERDEFHIDEFIELDS") && dc.ColumnName.ToLower().StartsWith("showfield_"))
											b_objidsuc = true;

										// Captions drop an upper-case EDIT_ prefix and anything up
										// to _CAP_, then get sentence case: "EDIT_X_CAP_UNIT
										// PRICE" gives "UNIT PRICE", shown as "Unit price".
										// One-letter captions stay as they are.
										string caption = dc.ColumnName;
										if (caption.StartsWith("EDIT_"))
										{
											caption = caption.Substring(5);
											if (caption.Contains("_CAP_"))
												caption = caption.Substring(caption.IndexOf("_CAP_") + 5);
										}

										if (caption.Length > 1)
										{
											caption = caption.Substring(0, 1).ToUpper() + caption.Substring(1).ToLower();
										}

										newCol.Caption = caption;

										// Hidden columns still use up an index, so visible indexes
										// can skip numbers.
										if (!b_objidsuc)
										{
											newCol.Width = 200;
											newCol.VisibleIndex = igridindex;
										}
										else
										{
											newCol.Width = 0;
											newCol.Visible = false;
										}

										igridindex++;

										((ColumnView)MainView).Columns.Add(newCol);
									}
								}
							}
						}
					}

					// Rows are 60 high when images are on and GetColumnSetup reports b_soneview
					// false.
					if (!b_soneview && cStartData.UseImagesInList)
					{
						GridView grv = (GridView)this.MainView;
						grv.RowHeight = 60;
					}


					// A table-bound list records its table in s_datasourcetablename; a folder view
					// binds the node list from GetListItems.
					if (!b_folderview)
					{
						this.DataSource = ds.Tables[s_tablename];
						s_datasourcetablename = s_tablename;
					}
					else
						this.DataSource = GetListItems(ds, s_listtable);
				}
				else
				{
					// Node lists get three columns, an unbound folder icon, the name and the node
					// type, bound to the node list from GetListItems.
					if (s_tablename.Length > 0 && s_listtype != null && s_listtype.Length > 0 && ds.Tables.Count > 0)
					{
						GridColumn ch = new GridColumn();
						ch.FieldName = "foldericon";
						ch.Caption = " ";
						ch.Width = 50;
						ch.VisibleIndex = ipos;
						RepositoryItemPictureEdit reimedit = new RepositoryItemPictureEdit();
						ch.ColumnEdit = reimedit;
						ch.Tag = new cControl("foldericon", "pictureedit");
						ch.UnboundType = DevExpress.Data.UnboundColumnType.Object;
						((ColumnView)Views[0]).Columns.Add(ch);

						ch = new GridColumn();
						// Lists opened from the tree show NodeName; others show NodeFullName.
						if (b_updatefromtree)
							ch.FieldName = "NodeName";
						else
							ch.FieldName = "NodeFullName";

						ch.Caption = cJTApplicationText.GetUserMessage("NAME");
						ch.Width = 400;
						ch.VisibleIndex = ipos + 1;
						ch.Tag = new cControl("NodeFullName", "TEKST");
						((ColumnView)Views[0]).Columns.Add(ch);

						ch = new GridColumn();
						ch.FieldName = "NodeTypeName";
						ch.Caption = cJTApplicationText.GetUserMessage("TYPE");
						ch.Width = 400;
						ch.VisibleIndex = ipos + 2;
						ch.UnboundType = DevExpress.Data.UnboundColumnType.String;
						ch.Tag = new cControl("NodeTypeName", "TEKST");
						((ColumnView)Views[0]).Columns.Add(ch);
						this.DataSource = GetListItems(ds, s_listtable);

					}
				}

				if (MainView != null)
				{
					// Cells are editable only in EDIT mode or when the checkbox column is used;
					// each new view gets the focus handler that reports the selected node.
					if (s_listmode == "EDIT" || b_usecheckbox)
						((ColumnView)MainView).OptionsBehavior.Editable = true;
					else
						((ColumnView)MainView).OptionsBehavior.Editable = false;
					((ColumnView)MainView).FocusedRowChanged += new FocusedRowChangedEventHandler(cJTListGrid_FocusedRowChanged);
				}

				if (!b_usecheckbox)
				{
					GridColumn risicocol = ((ColumnView)MainView).Columns["RISIKO"];
					bool b_coveredrisk = false;

					if (risicocol != null && b_coveredrisk)
					{
						int i_unacceptedrisk = cFunctions.ObjectIdToInt(cAnalysis.UnAcceptedRisk(activeconn, s_listtype));
						int i_acceptedrisk = cFunctions.ObjectIdToInt(cAnalysis.AcceptedRisk(activeconn, s_listtype));

						if (i_acceptedrisk > 0)
						{
							StyleFormatCondition condition1 = new StyleFormatCondition();
							((ColumnView)MainView).FormatConditions.Add(condition1);
							condition1.Column = risicocol;
							condition1.Value1 = i_acceptedrisk;
							condition1.Appearance.BackColor = Color.LightGreen;
							condition1.Condition = FormatConditionEnum.LessOrEqual;
							condition1.ApplyToRow = false;
						}

						if (i_acceptedrisk > 0)
						{
							StyleFormatCondition condition2 = new StyleFormatCondition();
							((ColumnView)MainView).FormatConditions.Add(condition2);
							condition2.Column = risicocol;
							condition2.Value1 = i_acceptedrisk;
							condition2.Appearance.BackColor = Color.Yellow;
							condition2.Condition = FormatConditionEnum.Greater;
							condition2.ApplyToRow = false;
						}

						if (i_unacceptedrisk > 0)
						{
							StyleFormatCondition condition3 = new StyleFormatCondition();
							((ColumnView)MainView).FormatConditions.Add(condition3);
							condition3.Column = risicocol;
							condition3.Value1 = i_unacceptedrisk;
							condition3.Appearance.BackColor = Color.Red;
							condition3.Condition = FormatConditionEnum.GreaterOrEqual;
							condition3.ApplyToRow = false;
						}
					}

					// For TILTAK lists a cost cell turns red when it exceeds ENTR_KOST, e.g.
					// ENTR_KOST 100 and KOSTNAD_BRUKT 120.
					if(s_listtype.StartsWith("TILTAK"))
					{
						GridColumn entrcol = ((ColumnView)MainView).Columns["KOSTNAD_BRUKT"];

						if(entrcol != null)
						{
							StyleFormatCondition condition1 = new StyleFormatCondition();
							condition1.Appearance.BackColor = Color.Red;
							condition1.Appearance.Options.UseBackColor = true;
							condition1.Appearance.Options.HighPriority = true;
							condition1.Column = entrcol;
							condition1.Condition = FormatConditionEnum.Expression;
							condition1.Expression = "[ENTR_KOST] < [KOSTNAD_BRUKT]";
							((ColumnView)MainView).FormatConditions.Add(condition1);
						}

						entrcol = ((ColumnView)MainView).Columns["KOSTNAD"];

						if(entrcol != null)
						{
							StyleFormatCondition condition1 = new StyleFormatCondition();
							condition1.Appearance.BackColor = Color.Red;
							condition1.Appearance.Options.UseBackColor = true;
							condition1.Appearance.Options.HighPriority = true;
							condition1.Column = entrcol;
							condition1.Condition = FormatConditionEnum.Expression;
							condition1.Expression = "[ENTR_KOST] < [KOSTNAD]";
							((ColumnView)MainView).FormatConditions.Add(condition1);
						}
					}

					// For LEALEASE lists the warning date turns red once it is set and is today or
					// earlier.
					if (s_listtype.StartsWith("LEALEASE"))
					{
						GridColumn dategrcol = ((ColumnView)MainView).Columns["VARSEL418_DATO"];
						if (dategrcol != null)
						{
							StyleFormatCondition condition1 = new StyleFormatCondition();
							condition1.Appearance.BackColor = Color.Red;
							condition1.Appearance.Options.UseBackColor = true;
							condition1.Appearance.Options.HighPriority = true;
							condition1.Column = dategrcol;
							condition1.Condition = FormatConditionEnum.Expression;
							condition1.Expression = "[VARSEL418_DATO] is not null and [VARSEL418_DATO] <= Today()";
							((ColumnView)MainView).FormatConditions.Add(condition1);
						}
					}

}

				// Relations turn the view into a master-detail grid: each relation gets a
				// read-only child grid, keyed in LevelTree by relation name, captioned by the user
				// message "REL_" plus that name, with its own column setup and no folder icon
				// column.
				if (b_relation)
				{
					ViewCollection.Add(MainView);
					ShowOnlyPredefinedDetails = true;
					((GridView)MainView).OptionsView.ShowDetailButtons = true;
					((GridView)MainView).OptionsDetail.EnableMasterViewMode = true;
					((GridView)MainView).OptionsDetail.AllowExpandEmptyDetails = true;

					foreach (DataRelation dr in ds.Relations)
					{
						DataTable dtchild = dr.ChildTable;
						string s_childtype = dtchild.TableName.ToUpper();

						//porblem them disse typene szones med defvalue feltene
						if (s_listtype == "LRAP_BUDGE")
							s_childtype = "LRAP_KONTO";

						cJTGridView gvChild = new cJTGridView(activeconn, this, s_childtype, null, null, b_folderview, s_listmode);
						gvChild.UpdatedFromTree = b_updatefromtree;
						gvChild.OptionsSelection.MultiSelect = true;
						gvChild.ViewCaption = cJTApplicationText.GetUserMessage("REL_" + dr.RelationName);
						gvChild.OptionsView.ColumnAutoWidth = false;
						gvChild.OptionsView.ShowGroupPanel = true;
						gvChild.OptionsView.ShowDetailButtons = false;
						gvChild.OptionsDetail.EnableMasterViewMode = false;
						gvChild.OptionsView.EnableAppearanceOddRow = true;
						gvChild.OptionsSelection.EnableAppearanceFocusedCell = false;
						gvChild.FocusRectStyle = DrawFocusRectStyle.CellFocus;
						gvChild.OptionsBehavior.Editable = false;

						// Same upper-case test as for the main table, made per child table.
						bool b_colsuc = false;
						if (dtchild != null && dtchild.Columns.Count > 0)
						{
							string s = dtchild.Columns[0].ColumnName;
							if (string.Compare(s, s.ToUpper(), false) == 0)
								b_colsuc = true;
						}

						ArrayList cols = GetColumnSetup(s_listmode, s_childtype, b_colsuc);

						AddColumms(gvChild, cols, false, false);
						if (gvChild.Columns["foldericon"] != null)
						{
							gvChild.Columns.Remove(gvChild.Columns["foldericon"]);
						}
                        
						LevelTree.Nodes.Add(dr.RelationName, gvChild);
						ViewCollection.Add(gvChild);

					}
				}

				// Reset so only the populate that UpdateFromNode marked uses the tree setting.
				b_updatefromtree = false;

				SortList();
				// Counted after sorting and binding, for the status text's #y#.
				s_noofrows = RowsCount.ToString();

				// A new list ends any earlier search state.
				al_searchparams = null;
				s_searchtype = null;
			}
			else
			{
				// With several tables, s_tablename keeps its earlier value.
				if (ds.Tables.Count == 1)
				{
					this.s_tablename = ds.Tables[0].TableName;
				}
				s_showedlisttype = s_listtype;

				// Layout is suspended while columns are changed and resumed at the end of this
				// branch.
				this.SuspendLayout();


				if (MainView == null)
				{
					cJTGridView listview = new cJTGridView(activeconn, this, s_listtype, null, null, b_folderview, "VIEW");
					grided = true;
					listview.UpdatedFromTree = b_updatefromtree;
					listview.OptionsSelection.MultiSelect = true;
					listview.OptionsView.ColumnAutoWidth = false;
					listview.OptionsView.ShowGroupPanel = true;
					listview.OptionsView.ShowDetailButtons = false;
					listview.OptionsDetail.EnableMasterViewMode = false;
					listview.OptionsView.EnableAppearanceOddRow = true;
					listview.OptionsSelection.EnableAppearanceFocusedCell = false;
					listview.FocusRectStyle = DrawFocusRectStyle.CellFocus;
					MainView = listview;
					// A row clicked here selects its node, as in the other lists' view.
					listview.FocusedRowChanged += new FocusedRowChangedEventHandler(cJTListGrid_FocusedRowChanged);
				}

				((ColumnView)MainView).OptionsBehavior.Editable = false;
				((GridView)MainView).FocusRectStyle = DrawFocusRectStyle.CellFocus;
				((GridView)MainView).OptionsView.ColumnAutoWidth = false;

				DataSource = ds.Tables[s_tablename];
				s_datasourcetablename = s_tablename;

				DataTable dt = new System.Data.DataTable();
				lastshownlisttype = s_listtype;
				lastshowntablename = s_tablename;

                // One row per field of this list, ordered by indeks; the caption column depends on
                // the language suffix, and bredde becomes "0" when vis is 'N', which hides the
                // column below.
                ActiveDatabase.DatabaseHandler.GetDataTable(dt, "select feltnavn, overskrift_" + cStartData.LangSuffix + ", case when vis = 'N' then '0' else " + isyDBC.isyNumberToString("bredde") + " end as bredde, felttype from listledetekster where listtype = 'FOLDER' and listnavn = '" + SqlText(s_listtype) + "' order by indeks");

                // These maps are keyed by feltnavn and read with lower-cased FieldName, so only
                // lower-case feltnavn match; ToDictionary throws if a list names the same field
                // twice.
                var fieldcaptions = (from listledetekster in dt.AsEnumerable()
									     select new { 
                                         feltnavn = listledetekster.Field<string>("feltnavn"), 
                                         ledetekst = listledetekster.Field<string>("overskrift_" + cStartData.LangSuffix) }).ToDictionary(k => k.feltnavn, v => v.ledetekst);

                var fieldwidths = (from listledetekster in dt.AsEnumerable()
                                     select new { 
                                         feltnavn = listledetekster.Field<string>("feltnavn"), 
                                         bredde = listledetekster.Field<string>("bredde") }).ToDictionary(k => k.feltnavn, v => v.bredde);

                var fieldtypes = (from listledetekster in dt.AsEnumerable()
                                     select new
                                     {
                                         feltnavn = listledetekster.Field<string>("feltnavn"),
                                         felttype = listledetekster.Field<string>("felttype")
                                     }).ToDictionary(k => k.feltnavn, v => v.felttype);

                DataTable dt2 = new System.Data.DataTable();

                // Sort fields come in sorteringsindeks order, and that order becomes SortIndex 0,
                // 1, 2 and so on after the column loop below.
                ActiveDatabase.DatabaseHandler.GetDataTable(dt2, "select feltnavn, sorteringsretning from listledetekster where listtype = 'FOLDER' and listnavn = '" + SqlText(s_listtype) + "' and sorteringsindeks is not null order by sorteringsindeks");

                var fieldsorting = (from listledetekster in dt2.AsEnumerable()
                                  select new
                                  {
                                      feltnavn = listledetekster.Field<string>("feltnavn"),
                                      sorteringsretning = listledetekster.Field<string>("sorteringsretning")
                                  }).ToDictionary(k => k.feltnavn, v => v.sorteringsretning);

                // Fixed here to U and false, so the equipment-caption step below shows a column
                // only when it is marked visible and is of type U or a component.
                string s_sortsonetype = "U";
				bool b_soneview = false;

				GridColumn fictol = null;
				bool b_foldercol = false;

				// A foldericon column in the data yields an unbound picture column dsp_foldericon
				// at index 0, filled by cJTListGrid_CustomUnboundColumnData.
				if (ds.Tables[s_tablename].Columns.Contains("foldericon"))
				{
					fictol = new GridColumn();
					fictol.FieldName = "dsp_foldericon";
					RepositoryItemPictureEdit reimedit = new RepositoryItemPictureEdit();
					fictol.ColumnEdit = reimedit;
					fictol.Caption = " ";
					fictol.Width = 50;
					fictol.UnboundType = DevExpress.Data.UnboundColumnType.Object;
					b_foldercol = true;
				}

				if (b_foldercol)
				{
					((ColumnView)this.MainView).Columns.Add(fictol);
					((GridView)MainView).CustomUnboundColumnData += new CustomColumnDataEventHandler(cJTListGrid_CustomUnboundColumnData);
					fictol.VisibleIndex = 0;
				}

				int ipos = 0;
				// Technical columns are hidden. image_id is hidden but, with images on, widens the
				// icon column to 100 and rows to 60; columns ending in _image show clipped
				// pictures when images are on and are hidden otherwise.
				foreach (GridColumn col in ((ColumnView)MainView).Columns)
				{
					if (col.FieldName.ToLower() == "foldericon")
						col.Visible = false;
					else if (col.FieldName.ToLower() == "isykategori")
						col.Visible = false;
					else if (col.FieldName.ToLower() == "isykode")
						col.Visible = false;
					else if (col.FieldName.ToLower() == "isynavn")
						col.Visible = false;
					else if (col.FieldName.ToLower() == "searchtype")
						col.Visible = false;
					else if (col.FieldName.ToLower() == "searchdato")
						col.Visible = false;
					else if (col.FieldName.ToLower() == "searchkategori")
						col.Visible = false;
					else if (col.FieldName.ToLower() == "image_id")
					{
						if (fictol != null && cStartData.UseImagesInList)
						{
							((GridView)MainView).RowHeight = 60;
							fictol.Width = 100;
						}

						col.Visible = false;
					}
					else if (col.FieldName.ToLower().EndsWith("_image"))
					{
						if (cStartData.UseImagesInList)
						{
							RepositoryItemPictureEdit reedit = new RepositoryItemPictureEdit();
							reedit.SizeMode = PictureSizeMode.Clip;

							if (layouted)
								((LayoutViewColumn)col).LayoutViewField.TextVisible = false;

							col.ColumnEdit = reedit;
							((GridView)MainView).RowHeight = 60;
							col.Width = 100;
						}
						else
						{
							col.Visible = false;
						}
					}

					// Set when this setup hides the column, which also stops the equipment-caption
					// step from showing it again.
					bool b_colshow = false;
					if (fieldcaptions.ContainsKey(col.FieldName.ToLower()))
					{
						col.Caption = fieldcaptions[col.FieldName.ToLower()];
						// A null or empty width gives 50 and "0" hides the column, e.g. "120"
						// gives 120; any other text that isn't a number makes Convert.ToInt32
						// throw.
						int i_width = fieldwidths[col.FieldName.ToLower()] != null && fieldwidths[col.FieldName.ToLower()].Length > 0 ? Convert.ToInt32(fieldwidths[col.FieldName.ToLower()]) : 50;
						col.Width = i_width;
						if (i_width == 0)
						{
							col.Visible = false;
							b_colshow = true;
						}

                        // Number, currency and decimal field types get a right-aligned numeric
                        // editor and display format. "_RO" is dropped first, and for DESIMAL or
                        // DEC types the last character sets the decimals: "DESIMAL3_RO" gives n3,
                        // "CURRENCY" keeps n2, and a non-digit last character also keeps 2.
                        if (fieldtypes[col.FieldName.ToLower()].StartsWith("NUMBER") || fieldtypes[col.FieldName.ToLower()].StartsWith("CURRENCY") || fieldtypes[col.FieldName.ToLower()].StartsWith("DESIMAL"))
                        {
                            string s_column_format = fieldtypes[col.FieldName.ToLower()];

                            if (s_column_format.EndsWith("_RO"))
                                s_column_format = s_column_format.Substring(0, s_column_format.Length - 3);

                            int i_number_decimal = 2;

                            if (s_column_format.Contains("DESIMAL") || s_column_format.Contains("DEC"))
                            {
                                try
                                {
                                    i_number_decimal = Convert.ToInt32(s_column_format.Substring(s_column_format.Length - 1));
                                }
                                catch { }
                            }

                            RepositoryItemTextEdit numberedit = new RepositoryItemTextEdit();
                            numberedit.Appearance.Options.UseTextOptions = true;
                            numberedit.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                            numberedit.Mask.MaskType = MaskType.Numeric;
                            string s_edit_format = "n" + i_number_decimal.ToString();
                            numberedit.Mask.EditMask = s_edit_format;
                            numberedit.DisplayFormat.FormatType = FormatType.Numeric;
                            numberedit.DisplayFormat.FormatString = s_edit_format;

                            col.DisplayFormat.FormatType = FormatType.Numeric;
                            col.DisplayFormat.FormatString = s_edit_format;

                            col.ColumnEdit = numberedit;
                        }
					}
					else if (col.FieldName.ToLower() != "dsp_foldericon")
					{
						col.Visible = false;
						b_colshow = true;
					}

					// Sort columns are numbered in column order and sort ascending unless the
					// direction is DESC in any case; the loop after this one renumbers them.
					if (fieldsorting.ContainsKey(col.FieldName.ToLower()))
					{
						col.SortIndex = ipos;
						if (fieldsorting[col.FieldName.ToLower()] != null)
						{
							col.SortOrder = fieldsorting[col.FieldName.ToLower()].ToUpper() == "DESC" ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
						}
						else
						{
							col.SortOrder = ColumnSortOrder.Ascending;
						}

						ipos++;
					}

					// Equipment captions are looked up by lower-case field name, with "_equiplist"
					// appended for EQUIPACC. b_ext picks ExtCaption over Caption, and empty
					// captions are ignored.
					if (!b_colshow && ht_equipcaptions.ContainsKey(col.FieldName.ToLower()))
					{
						string s_ext = "";
						if (s_listtype == "EQUIPACC")
							s_ext = "_equiplist";

						colinfo colcap = (colinfo)ht_equipcaptions[col.FieldName.ToLower() + s_ext];

						if (b_ext)
						{
							if (colcap.ExtCaption.Length > 0)
								col.Caption = colcap.ExtCaption;
						}
						else
						{
							if (colcap.Caption.Length > 0)
								col.Caption = colcap.Caption;
						}

						if (b_soneview)
							col.Visible = false;
						else
						{
							// With s_sortsonetype "U": Visible true and ObjectType "U" shows the
							// column, as does Visible true with Component true; ObjectType "E"
							// without Component hides it.
							col.Visible = (colcap.Visible && ((s_sortsonetype == "E" && colcap.ObjectType == "E") | (s_sortsonetype == "U" && colcap.ObjectType == "U") | (s_sortsonetype == "P" && colcap.ObjectType == "P") | (s_sortsonetype != "P" && colcap.Component)));
						}
					}
				}
				// Where several columns have the same lower-case field name, the last one gets the
				// sort index.
				int isortpos = 0;
				foreach (DataRow sortrow in dt2.Rows)
				{
					GridColumn sortcol = null;
					foreach (GridColumn scol in ((ColumnView)MainView).Columns)
					{
						if (scol.FieldName.ToLower() == sortrow.Field<string>("feltnavn"))
							sortcol = scol;
					}
					if (sortcol != null)
					{
						sortcol.SortIndex = isortpos;
						isortpos++;
					}
				}
				this.ResumeLayout();
			}

			//Default page layout
			int pagelayoutid = i_layoutxmlid;
			// With no layout id from a user query, the stored grid view setup for the list is
			// used; failing that and with SaveGridViewLayoutAuto on, the user's auto-saved
			// GRIDVIEW_ layout for that key that no user query refers to.
			if (pagelayoutid == 0)
			{
				cUserQuery usepack = new cUserQuery(activeconn);
				string s_usep = s_showedlisttype;
				if (s_layoutlisttype != null)
					s_usep = s_layoutlisttype;
                usepack.GetGridViewSetup(s_usep, true);
				if (usepack.ObjectFound)
					pagelayoutid = Convert.ToInt32(((DataSet)usepack.DSObject).Tables["brukersporringer"].Rows[0]["xml_id"]);
				if(pagelayoutid == 0 && cStartData.GetJTParameterBool("SaveGridViewLayoutAuto"))
				{
					string s_layout = s_listtype;
					if (s_layoutlisttype != null)
						s_layout = s_layoutlisttype;
					// A USERTABLE layout is stored per node, e.g. node code 12 gives USRQRY_12,
					// and s_lastlayoutid makes SaveLayout write it back under that key.
					if (s_layout.ToUpper() == "USERTABLE" && this.selectedTreeNode != null)
					{
						s_lastlayoutid = selectedTreeNode.NodeCode;
						s_layout = "USRQRY_" + selectedTreeNode.NodeCode;
					}
					pagelayoutid = HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_" + SqlText(s_layout) + "' and brukerid = '" + SqlText(cStartData.JTUser) + "' and not exists (select 1 from brukersporringer where xml_id = bruker_xml.document)");
				}
			}

			// Only grid views restore saved layouts; the stream is rewound after loading because
			// restore reads from its current position.
			if (pagelayoutid != 0 && MainView is GridView)
			{
				MemoryStream str = new MemoryStream();
				cDBDoc.GetTextFromDB(activeconn, ref str, pagelayoutid, "BRUKER_XML");
				if (str.Length > 0)
				{
					str.Position = 0;
					((GridView)MainView).RestoreLayoutFromStream(str);
					cJTGridView.AddSavedSummaries((GridView)MainView, pagelayoutid);
				}
				// grpsum holds entries such as "{Sum;KOSTNAD}{Max;DATO}". The first pass finds }
				// at 12, adds a Sum of KOSTNAD and keeps "{Max;DATO}"; the second adds a Max of
				// DATO and empties the text, ending the loop. Each field is added once; a later
				// entry for the same field is skipped.
				string s_groupsum = HelpClasses.GetDBText("select grpsum from bruker_xml where document = " + pagelayoutid.ToString()).ToString();
				if (s_groupsum.Length > 0)
				{
					bool bnoneleft = false;
					List<string> addedcolumns = new List<string>();
					while (!bnoneleft)
					{
						int i_endpos = s_groupsum.IndexOf("}");
						if (i_endpos > 0)
						{
							string s_part = s_groupsum.Substring(1, i_endpos - 1);
							string s_summarytype = s_part.Substring(0, s_part.IndexOf(";"));
							string s_sumfield = s_part.Substring(s_part.IndexOf(";") + 1);
							if (!addedcolumns.Contains(s_sumfield))
							{
								GridGroupSummaryItem item1 = new GridGroupSummaryItem();
								item1.FieldName = s_sumfield;
								addedcolumns.Add(s_sumfield);
								// An unknown summary type leaves the item's default SummaryType.
								if (s_summarytype == "Max")
									item1.SummaryType = SummaryItemType.Max;
								else if (s_summarytype == "Min")
									item1.SummaryType = SummaryItemType.Min;
								else if (s_summarytype == "Average")
									item1.SummaryType = SummaryItemType.Average;
								else if (s_summarytype == "Count")
									item1.SummaryType = SummaryItemType.Count;
								else if (s_summarytype == "Sum")
									item1.SummaryType = SummaryItemType.Sum;

								// The footer column is looked up by field name and is null when
								// the view has no such column.
								item1.ShowInGroupColumnFooter = ((GridView)MainView).Columns[s_sumfield];
								((GridView)MainView).GroupSummary.Add(item1);
							}

							if (s_groupsum.Length > i_endpos + 2)
								s_groupsum = s_groupsum.Substring(i_endpos + 1);
							else
								s_groupsum = "";
						}
						else
							bnoneleft = true;
					}
				}
			}

			DateTime endtime = DateTime.Now;

			// Prepended, so the query time from UpdateFromNode stays at the end.
			timemessage = "PopulateList - " + s_listtype + ": " + (endtime - now).TotalMilliseconds.ToString() + timemessage;
		}
        
		/// <summary>
		/// Matches the column Name, not FieldName, ignoring case: "KOSTNAD" groups the column named
		/// "colKOSTNAD".
		/// </summary>
		public void GroupByColumn(string s_colname, ColumnGroupInterval groupInterval, ColumnSortOrder sortOrder)
		{
			if (this.MainView != null)
			{
				foreach (GridColumn col in ((ColumnView)MainView).Columns)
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

		public void GetWorkOrders(string s_LOVType)
		{
			GetWorkOrders(s_LOVType, null);
		}

		/// <summary>
		/// Builds a query for the given list-of-values type, loads it into a table and shows it
		/// with PopulateList. Only the WO_ types set list type JOBPLAN; the others pass an empty
		/// type. An unknown type, a WO_ type other than WO_SHOWALL with no MyName, or RESDELLOV
		/// with no parameter leaves the SQL empty and changes nothing. Exceptions end the call with
		/// no message.
		/// </summary>
		public void GetWorkOrders(string s_LOVType, string s_LOVParam)
		{
			string s = "OK";
			try
			{
				string s_sql = "";
				string s_listtable = "";
				string s_listtype = "";

				if(s_LOVType == "WO_SHOWALL")
				{
                    s_sql = cJobPlanRow.JobPlanSelect + " where (valid_objects_jp) and systemstatus = 'P' ";
					s_listtable = "t100jobbplan";
					s_listtype = "JOBPLAN";
				}
				else if(s_LOVType == "WO_SHOWMY")
				{
					if(cStartData.MyName != null)
					{
                        s_sql = cJobPlanRow.JobPlanSelect + " where (valid_objects_jp) and systemstatus = 'P' and (ansvarlig = '" + SqlText(cStartData.MyName) + "' or ansv_utf = '" + SqlText(cStartData.MyName) + "')";
						s_listtable = "t100jobbplan";
						s_listtype = "JOBPLAN";
					}
				}
				else if(s_LOVType == "WO_SHOWMYTODAY")
				{
					if(cStartData.MyName != null)
					{
                        // Due date and today are both compared as integers made by the isyDBC
                        // helpers.
                        s_sql = cJobPlanRow.JobPlanSelect + " where (valid_objects_jp) and " + isyDBC.isyDateToInt("forfdato") + " = " + isyDBC.isyDateToIntNow() + " and systemstatus = 'P' and ansv_utf = '" + SqlText(cStartData.MyName) + "'";
						s_listtable = "t100jobbplan";
						s_listtype = "JOBPLAN";
					}
				}
				else if(s_LOVType == "WO_SHOWDEP")
				{
					if(cStartData.MyName != null)
					{
                        s_sql = cJobPlanRow.JobPlanSelect + " where (valid_objects_jp) and systemstatus = 'P' and (jobbkat_k in (select avd from t146person where brukerid = '" + SqlText(cStartData.JTUser) + "') or utf_avd in (select avd from t146person where brukerid = '" + SqlText(cStartData.JTUser) + "'))";
						s_listtable = "t100jobbplan";
						s_listtype = "JOBPLAN";
					}
				}
				else if(s_LOVType == "RESDELLOV")
				{
					if(s_LOVParam != null)
					{
						// The Replace adds searchtype, searchdato and searchkategori columns just
						// before the from clause.
						s_sql = cRelTables.Select_t45reserve_del.Replace("from t45reserve_del", ", 'RESDEL' as searchtype, null as searchdato, 'RESDEL' as searchkategori from t45reserve_del");
						// "ALL" gets no filter; a parameter that ObjectIdToInt turns into a
						// non-zero id lists parts tied to that object or its job history; any
						// other value is treated as a reslager_k.
						if (s_LOVParam != "ALL")
						{
							int i_objid = cFunctions.ObjectIdToInt(s_LOVParam);
							if(i_objid != 0)
							{
								string s_filter = "resdel_k in (select resdel_k from t15erstatnings_del where objid = " + i_objid.ToString() + " or objid in (select objid from t24jobb_historikk where objectid = " + i_objid.ToString() + "))";
								s_sql = cFunctions.AddWhereAnd(s_sql, s_filter);
							}
							else
							{
								string s_filter = "resdel_k in (select resdel_k from t45reserve_del_pa_lager where reslager_k = '" + SqlText(s_LOVParam) + "')";
								s_sql = cFunctions.AddWhereAnd(s_sql, s_filter);
							}
						}
						
						s_sql += " order by resdel_k";
						s_listtable = "t45reserve_del";
					}
				}
				else if(s_LOVType == "BESTLINELOV")
				{
					s_sql = cRelTables.Select_t10bestillings_linje + " where bestref_k = '" + SqlText(s_LOVParam) + "' order by indeks";
					s_listtable = "t10bestillings_linje";
				}
				else if (s_LOVType == "TOOLLOV")
				{
					s_sql = cRelTables.Select_t51spesial_verktoy.Replace("from t51spesial_verktoy", ", 'TOOL' as searchtype, null as searchdato, 'TOOL' as searchkategori from t51spesial_verktoy");
					s_sql += " order by sverk_k";
					s_listtable = "t51spesial_verktoy";
				}
				else if (s_LOVType == "BESTLOV")
				{
					s_sql = cRelTables.Select_t09bestilling.Replace("from t09bestilling", ", 'BESTORDER' as searchtype, null as searchdato, 'BESTORDER' as searchkategori from t09bestilling");
					string s_filter = "kategori = 'BESTORDER' and status in ('M', 'D', 'R')";
					s_sql = cFunctions.AddWhereAnd(s_sql, s_filter);
					s_sql += " order by bestref_k";
					s_listtable = "t09bestilling";
				}
        
				if (s_sql.Length > 0)
				{
					s_sql = cJTGetDataLists.ReplaceSQLText(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, s_sql, "", "", "", null);
					DataSet ds = new DataSet();
					s = activeconn.GetDataSet(ds, s_listtable, s_sql);
					// A failed query comes back as text other than "OK" and is turned into an
					// exception, which the catch below drops.
					if (s != "OK")
						throw new DatabaseException(s);
					if (ds.Tables.Count > 0)
						PopulateList(s_listtype, ds);
				}
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}

		}

		/// <summary>
		/// Switching view saves the current layout once, marks it saved so the next PopulateList
		/// doesn't save again, and puts an empty view of the new kind in place.
		/// </summary>
		public void SetViewType(string s_viewtype)
		{
			if (this.s_activeview != s_viewtype)
			{
				if(lastpop != null && !layoutsaved)
				{
					SaveLayout(lastpop.S_type);
					layoutsaved = true;
				}

				MainView.Dispose();

				switch (s_viewtype)
				{
					case "Details":
						MainView = new cJTGridView(activeconn, this, s_listtype, null, null, b_folderview, s_listmode);
						if(MainView != null)
							((GridView)MainView).GroupPanelText = cJTApplicationText.GetUserMessage("LabelDragColumn");
						break;
					case "Thumbnails":
						MainView = new cJTLayoutView(activeconn, this, s_listtype, null, null, b_folderview);
						break;
				}

				s_activeview = s_viewtype;
                
			}
		}

		public void UpdateFromNode(cNodeType SelectedNode)
		{
			if (SelectedNode != null)
			{
				UpdateFromNode(SelectedNode, false, false);
			}
		}

		/// <summary>
		/// Loads a node's child data and shows it. A USERQUERY node supplies its layout id in
		/// NodeProperty1 (non-numeric gives 0, empty keeps the earlier id) and leaves the tree flag
		/// as it was; any other node clears the layout id.
		/// </summary>
		public void UpdateFromNode(cNodeType SelectedNode, bool b_fromtree, bool b_usecb)
		{
			DateTime starttime = DateTime.Now;

			if(SelectedNode.NodeType != "USERQUERY")
			{
				b_updatefromtree = b_fromtree;
				i_layoutxmlid = 0;
			}
			else
			{
				if(SelectedNode.NodeProperty1 != null && SelectedNode.NodeProperty1.Length > 0)
				{
					try
					{
						i_layoutxmlid = Convert.ToInt32(SelectedNode.NodeProperty1);
					}
					catch
					{
						i_layoutxmlid = 0;
					}
				}
			}
        
			this.Cursor = Cursors.WaitCursor;

			string s_param = null;

			// An EDIT node switches the list to edit mode before the data is requested.
			if(SelectedNode.ObjectCatType == "EDIT")
				s_listmode = "EDIT";


			// The grid's list state goes into getdlists, ChilddataForList may change it while
			// loading, and it is copied back afterwards; the list parameter starts as null every
			// call.
			getdlists.ListListType = s_listtype;
			getdlists.ListMode = s_listmode;
			getdlists.ListTableName = s_tablename;
			getdlists.ListParamUsrQuery = s_param;
			getdlists.ListListSQL = s_listsql;
			getdlists.ListObjectid = s_listobjectid;
			getdlists.ListGridType = s_gridtype;
			getdlists.FromGrid = true;
			DataSet ds = getdlists.ChilddataForList(SelectedNode);

			s_listtype = getdlists.ListListType;
			s_listmode = getdlists.ListMode;
			s_tablename = getdlists.ListTableName;
			s_param = getdlists.ListParamUsrQuery;
			s_listsql = getdlists.ListListSQL;
			s_listobjectid = getdlists.ListObjectid;
			s_gridtype = getdlists.ListGridType;

			b_ext = false;

			selectedTreeNode = SelectedNode;

            string ppp = cStartData.GetJTParameter("ISYParentColumns");

            // ISYPark uses P; otherwise ISYParentColumns wins; otherwise the node category
            // decides: UTEANL or PROLAND give P, other PRO categories (own or parent) give E, and
            // a category starting with U gives U. A node matching none keeps the earlier value.
            if(cStartData.JTAppType == "ISYPark")
            {
                checkisyecolumns = "P";
            }
            else
                if(ppp != null && ppp.Length > 0)
            {
                checkisyecolumns = ppp;
            }
            else
            {
                if (selectedTreeNode != null)
                {
                    if ((selectedTreeNode.ObjectCategory.StartsWith("PRO")) || (selectedTreeNode.ParentCategory != null && selectedTreeNode.ParentCategory.StartsWith("PRO")) || (selectedTreeNode.ObjectCategory.StartsWith("UTEANL")))
                    {
                        if ((selectedTreeNode.ObjectCategory.StartsWith("UTEANL")) || (selectedTreeNode.ObjectCategory.StartsWith("PROLAND")))
                        {
                            checkisyecolumns = "P";
                        }
                        else
                        {
                            checkisyecolumns = "E";
                        }
                    }
                    else
                    {
                        if (selectedTreeNode.ObjectCategory.StartsWith("U"))
                        {
                            checkisyecolumns = "U";
                        }
                    }
                }
            }

			DateTime now = DateTime.Now;
			timemessage = ", Databasespørring: " + (now - starttime).TotalMilliseconds.ToString();

			// Some list types are shown through listledetekster-based VIEW_ types: JH and JA as
			// VIEW_HISTU, JS as VIEW_JS, F and A as VIEW_DEFECTS and VIEW_NONCONF when the first
			// table has foldericon, and T as VIEW_T160 or CONDITIONS.
			string s_type2 = s_listtype;
            if (s_listtype == "JH")
            {
                s_type2 = "VIEW_HISTU";
            }
            else if (s_listtype == "JA")
            {
                s_type2 = "VIEW_HISTU";
            }
            else if (s_listtype == "F")
            {
                if (ds != null && ds.Tables[0] != null)
                {
                    if (ds.Tables[0].Columns.Contains("foldericon"))
                    {
                        s_type2 = "VIEW_DEFECTS";
                    }
                }
            }
            else if (s_listtype == "A")
            {
                if (ds != null && ds.Tables[0] != null)
                {
                    if (ds.Tables[0].Columns.Contains("foldericon"))
                    {
                        s_type2 = "VIEW_NONCONF";
                    }
                }
            }
            else if (s_listtype == "JS")
            {
                s_type2 = "VIEW_JS";
			}
            else if (s_listtype == "PROCUREMENT")
            {
                // These open their own view for the node's object id and still populate the list
                // with the unchanged type.
                if (selectedTreeNode != null && selectedTreeNode.NodeObjectId != null)
                {
					InitiativeHandler.ShowProcurement(selectedTreeNode.NodeObjectId.ToInt());
                }
            }
			else if (s_listtype == "INITIATIVE")
			{
				if (selectedTreeNode != null && selectedTreeNode.NodeObjectId != null)
				{
					InitiativeHandler.ShowInitiative(selectedTreeNode.NodeObjectId.ToInt());
				}
			}
			else if (s_listtype == "T")
			{
				if (ds.Tables.Contains("view_t160"))
				{
					s_type2 = "VIEW_T160";
				}
				else
				{
					s_type2 = "CONDITIONS";
				}
			}

			PopulateList(s_type2, ds, null, false, s_param, b_usecb);
        
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Set after SetViewType or Dispose saved the layout and cleared by PopulateList, so one
		/// layout is saved once.
		/// </summary>
		bool layoutsaved = false;

		/// <summary>
		/// Key order: the passed type, replaced by s_layoutlisttype when set, falling back to
		/// s_listtype when still null, and finally overridden by "USRQRY_" plus s_lastlayoutid.
		/// Saving needs SaveGridViewLayoutAuto and a view whose exact type is cJTGridView.
		/// </summary>
		public void SaveLayout(string in_s_savedlist)
		{
			string s_type = in_s_savedlist;

			if(s_layoutlisttype != null)
				s_type = s_layoutlisttype;

			
			if(s_type == null)
				s_type = s_listtype;

			if(s_lastlayoutid != null)
				s_type = "USRQRY_" + s_lastlayoutid;

			if (cStartData.GetJTParameterBool("SaveGridViewLayoutAuto") && this.MainView != null && MainView.GetType() == typeof (cJTGridView))
				((cJTGridView)MainView).SaveGridViewLayoutAuto(s_type);
		}

        /// <summary>
        /// Works only in EDIT mode. Selected handles become data-source indexes sorted by the
        /// SortedDictionary, and rows are deleted from the highest index down, so for rows 2 and 5,
        /// 5 goes first and row 2's position holds even when an added row is removed outright. A
        /// duplicate index throws in Add, and any exception rolls back the connection with the
        /// message dropped.
        /// </summary>
        public void DeleteRow()
        {
            try
            {
                if (s_listmode == "EDIT")
                {

                    int[] rows = this.SelectRowsIndexes;
                    SortedDictionary<int, int> indexer = new SortedDictionary<int, int>();
                    for (int i = 0; i < rows.Length; i++)
                    {
                        int i_datarow = ((ColumnView)MainView).GetDataSourceRowIndex(rows[i]);
                        indexer.Add(i_datarow, i_datarow);
                    }

                    ArrayList list1 = new ArrayList();

                    foreach (KeyValuePair<int, int> entry in indexer)
                    {
                        list1.Add(entry.Key);
                    }

                    for (int i = list1.Count - 1; i > -1; i--)
                    {
                        ((DataTable)DataSource).Rows[(int)list1[i]].Delete();
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                activeconn.Rollback();
                string s = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                activeconn.Rollback();
                string s = ex.Message;
            }
        }

		/// <summary>
		/// Only asks; saving is left to the caller. Returns "Save" on Yes, "Cancel" on Cancel and
		/// "Reset" on any other answer, and "Cancel" when not in EDIT mode or when the DataSet has
		/// no added, modified or deleted rows. Needs a DataTable as data source.
		/// </summary>
		public string SaveChanges()
		{
			string s_return = "Cancel";
			if (s_listmode == "EDIT" && this.MainView != null && DataSource != null)
			{
				if(((DataTable)DataSource).DataSet.HasChanges(DataRowState.Modified)
					|| ((DataTable)DataSource).DataSet.HasChanges(DataRowState.Added)
					|| ((DataTable)DataSource).DataSet.HasChanges(DataRowState.Deleted))
				{
					string s_save = "Yes";
					s_save = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKSAVE"), cStartData.JTFormTitle);
					if(s_save == "Yes")
					{
						s_return = "Save";
					}
					else if(s_save == "Cancel")
					{
						s_return = "Cancel";
					}
					else
						s_return = "Reset";
				}
			}
			return s_return;
		}

		public void Rename()
		{
		}

		/// <summary>
		/// A ListIndex of -1 means the node isn't in this list, and nothing happens.
		/// </summary>
		private void DeleteSelectedListNode(cNodeType jtnode)
		{
			if (jtnode.ListIndex > -1)
			{
				((ColumnView)MainView).DeleteRow(jtnode.ListIndex);
				ListUpdated(new cJTEventArgs("ListNodeDeleted", jtnode));
				RefreshDataSource();
			}
		}

		/// <summary>
		/// Only node lists and folder views take the node into their list; a table-bound list just
		/// refreshes.
		/// </summary>
		public void AddOneItem(cNodeType newnode)
		{
			if (s_tablename == "cNodeTypes" || b_folderview)
			{
				((ArrayList)DataSource).Add(newnode);
			}
            
			RefreshDataSource();
		}

		/// <summary>
		/// Only "QuerySaved" is passed on to the host.
		/// </summary>
		public void UpdateParents(string s_event)
		{
			if (s_event == "QuerySaved")
			{
				if(this.jtlistgridupdated != null)
					jtlistgridupdated(this, new cJTEventArgs(s_event));
			}
		}

		private void cJTListGrid_Click(object sender, EventArgs e)
		{
			b_clickedonce = true;
			// Before any focus change is reported, a click with handle 0 focused reports row 0 as
			// the selection; otherwise the status text goes out. With ListGridShowText "#x# of
			// #y#", visible index 4 and 20 rows, it reads "5 of 20".
			if (!b_foucsedRowHasChanged && ((ColumnView)MainView).FocusedRowHandle == 0)
			{
				FireUpdateFromFocusedRow(0);
			}
			else
			{
				if (s_noofrows == "0" || s_noofrows == "")
					s_noofrows = RowsCount.ToString();

				string s_text = cStartData.ListGridShowText.Replace("#x#", (((ColumnView)MainView).GetVisibleIndex(((ColumnView)MainView).FocusedRowHandle) + 1).ToString()).Replace("#y#", s_noofrows);

				cJTEventArgs item = new cJTEventArgs("ListSelectedUpdateStatusBar");
				item.EventParameter3 = s_text;
				if (this.jtlistgridupdated != null)
					this.jtlistgridupdated(this, item);
			}
		}

		private void cJTListGrid_DoubleClick(object sender, EventArgs e)
		{
			DoubleClickEvent();
		}

		/// <summary>
		/// With HandleListGridDoubleClickEvent set, a single selected row is opened, or chosen in
		/// select-list mode; several or no selected rows do nothing. Otherwise the host gets
		/// GetFromListGrid with the node, null unless exactly one row is selected.
		/// </summary>
		public override void DoubleClickEvent()
		{
			if (cStartData.HandleListGridDoubleClickEvent)
			{
				this.Cursor = Cursors.WaitCursor;
				try
				{
					if (this.SelectedRowsCount == 1)
					{
						cNodeType node = this.FirstSelectedRowNode;

						if (!b_selectlist)
						{
							ViewJTItem("ShowObject");
						}
						else
						{
							if (this.jtlistgridselected != null)
								this.jtlistgridselected(this, new cJTEventArgs(s_listobjectid));
							else
								ViewJTItem("Get");
						}
					}
				}
				catch (Exception ex)
				{
					cUserMessage.ShowMessage(ex.Message);
				}
				finally
				{
					this.Cursor = Cursors.Default;
				}
			}
			else
			{
				if (this.jtlistgridupdated != null)
				{
					cJTEventArgs ceventargs = new cJTEventArgs();
					ceventargs.EventType = "GetFromListGrid";
					cNodeType founditem = null;
					if (this.SelectedRowsCount == 1)
						founditem = this.FirstSelectedRowNode;

					ceventargs.EventNode = founditem;
					this.jtlistgridupdated(this, ceventargs);
				}
			}

		}


		/// <summary>
		/// NodeUpdated first refreshes that row and goes out as ListNodeUpdated; any event
		/// containing MoveIndivid goes out as RefreshListFromTree. The same args object is changed
		/// and forwarded.
		/// </summary>
		private void ListUpdated(EventArgs e)
		{
			cJTEventArgs eventargs = (cJTEventArgs)e;
			if (eventargs.EventType == "NodeUpdated")
			{
				UpdateOneRow(eventargs.EventNode);
				eventargs.EventType = "ListNodeUpdated";
			}
			else
				if (eventargs.EventType.IndexOf("MoveIndivid") > -1)
				eventargs.EventType = "RefreshListFromTree";

			if (this.jtlistgridupdated != null)
				this.jtlistgridupdated(this, e);
		}

		/// <summary>
		/// Copy, paste, cut, delete and rename need b_readonly false; Enter acts as a double-click.
		/// </summary>
		private void cJTListGrid_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.C && e.Control) //Copy
			{
				if (!b_readonly)
				{
					ViewJTItem("Copy");
				}
			}
			else if (e.KeyCode == Keys.V && e.Control) //Paste
			{
				if (!b_readonly)
				{
					ViewJTItem("Paste");
				}
			}
			else if (e.KeyCode == Keys.X && e.Control) //Cut
			{
				if (!b_readonly)
				{
					ViewJTItem("Cut");
				}
			}
			else if (e.KeyCode == Keys.Delete) //Delete
			{
				if (!b_readonly)
				{
					// Image links in IMG_VAR lists are unlinked rather than deleted.
					if (s_listtype == "IMG_VAR")
						ViewJTItem("DeleteLink");
					else
						ViewJTItem("Delete");
				}
			}
			else if (e.KeyCode == Keys.F2) //Rename
			{
				if (!b_readonly)
				{
					Rename();
				}
			}  
			else if (e.KeyCode == Keys.Return) //Double click
			{
				DoubleClickEvent();
			}
            else if (e.KeyCode == Keys.P && e.Control && cStartData.CustomerID == "1000")
            {
                // This preview applies only when CustomerID is "1000".
                base.ShowPrintPreview();
            }
		}

		/// <summary>
		/// Callbacks from listgridevent once a form or action ends: print setup leads to Print,
		/// pasted and new nodes ask the host to reload from the tree, NodeDeleted removes the row
		/// unless several were deleted, and everything else goes through ListUpdated.
		/// </summary>
		private void newevent_jteventfinished(object sender, EventArgs e)
		{
			cJTEventArgs eventargs;
			switch ((eventargs = (cJTEventArgs)e).EventType)
			{
				case "GetPrintSetup":
					Print(eventargs.EventParameter);
					break;
				case "AddPastedNode":
					ListUpdated(new cJTEventArgs("RefreshListFromTree"));
					break;
				case "AddNewTreeNode":
					ListUpdated(new cJTEventArgs("RefreshListFromTree"));
					break;
				case "NodeDeleted":
					if (!b_deleteseveral)
						DeleteSelectedListNode(eventargs.EventNode);
					break;
				default:
					ListUpdated(e);
					break;
			}
		}

		private void cJTListGrid_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			FireUpdateFromFocusedRow(e.FocusedRowHandle);
		}

		/// <summary>
		/// Reports only when a host is subscribed and the handle maps to a node; the status text is
		/// attached only after the first click.
		/// </summary>
		private void FireUpdateFromFocusedRow(int i_focusedRowHandle)
		{
			cNodeType node = this.GetNode(i_focusedRowHandle);
			if (this.jtlistgridupdated != null)
			{
				if (node != null)
				{
					b_foucsedRowHasChanged = true;
					currentnewnode = node;
					if (s_noofrows == "0" || s_noofrows == "")
						s_noofrows = RowsCount.ToString();

					string s_text = cStartData.ListGridShowText.Replace("#x#", (((ColumnView)MainView).GetVisibleIndex(i_focusedRowHandle) + 1).ToString()).Replace("#y#", s_noofrows);

					cJTEventArgs item = new cJTEventArgs("ListSelectionChanged", node);

					if (b_clickedonce)
						item.EventParameter3 = s_text;

					this.jtlistgridupdated(this, item);
				}
			}
		}

		/// <summary>
		/// Runs a user or host command on the selected rows. The host's jtlistgridperformevent sees
		/// it first, and a Delete of a USERQUERY node stops there. Editing commands act on the grid
		/// itself; Next and Previous move the focus and become "Get" when the focus moved and a
		/// form window is still open. The rest go to the shared cJTEvent, which opens forms, prints
		/// or deletes.
		/// </summary>
		public void ViewJTItem(string s_event_in)
		{
			try
			{
				if (b_shownindetform)
				{
					cForm parentform = cForm.GetParentForm(this);
					// When the parent form's unsaved changes come back as "Save", the command
					// stops and the message is shown through the DatabaseException catch.
					if (parentform != null && parentform.SaveChanges(false) == "Save")
						throw new DatabaseException(cJTApplicationText.GetUserMessage("SAVEBEFORENEWFORM"));
				}

				this.SuspendLayout();
				this.Cursor = Cursors.WaitCursor;

				string s_event = s_event_in;

				bool b_doevent = false;
				bool b_cachenoevent = false;

				ArrayList nodeitems = this.SelectedRowNodes;


				if (this.jtlistgridperformevent != null)
				{
					if (nodeitems.Count > 0)
					{
						this.jtlistgridperformevent(this, new cJTEventArgs(s_event, (cNodeType)nodeitems[0]));
						if(((cNodeType)nodeitems[0]).NodeType == "USERQUERY" && s_event == "Delete")
							b_cachenoevent = true;
					}
					else
					{
						this.jtlistgridperformevent(this, new cJTEventArgs(s_event));
					}
				}

				if (!b_cachenoevent)
				{
					if (s_event == "Paste" && this.s_listmode == "EDIT")
					{
						this.PasteRows();
					}
					else if (s_event == "InsertRow")
					{
						this.PerformKeyEvents("InsertRow");
					}
					else if (s_event == "DeleteRow")
					{
						this.DeleteRow();
					}
					else if (s_event == "CopyRow")
					{
						this.PerformKeyEvents("CopyRow");
					}
					else if (s_event == "CopyField")
					{
						this.PerformKeyEvents("CopyField");
					}
					else if (s_event == "Delete" && this.s_listmode == "EDIT")
					{
						this.DeleteRow();
					}
					else if (s_event == "Next" || s_event == "Previous")
					{
						if (this.SelectedRowsCount == 1)
						{
							// The handle is compared after the move; when the move leaves the
							// focus where it was, no "Get" is sent.
							int i_before = ((ColumnView)MainView).FocusedRowHandle;
							if (s_event == "Next")
                            {
								((ColumnView)MainView).MoveNext();
								nodeitems.Clear();
                            }
							else
                            {
								((ColumnView)MainView).MovePrev();
								nodeitems.Clear();
                            }

							// The selection is read again so "Get" gets the newly focused node.
							nodeitems = SelectedRowNodes;

							if (i_before != ((ColumnView)MainView).FocusedRowHandle && this.listgridevent != null
								&& cJTEvent.FormWindow != null
								&& !cJTEvent.FormWindow.IsDisposed)
							{
								b_doevent = true;
								s_event = "Get";
							}
						}
					}
					else if(s_event == "AddGroupFooter")
					{
						if (grided && MainView != null)
						{
							GridView gv = (GridView)MainView;
							gv.GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;
						}
					}
					else
					{
						b_doevent = true;
					}
				}

				if (b_doevent)
				{
					// Nodes in document and image lists are given the selected tree node as parent
					// before the event.
					if (s_listtype == "DOKMAL" || s_listtype == "MD" || s_listtype == "M" || s_listtype == "AVDMD" || s_listtype == "AVDM")
					{
						if (selectedTreeNode != null && nodeitems.Count > 0)
						{
							for (int i = 0; i < nodeitems.Count; i++)
							{
								((cNodeType)nodeitems[i]).ParentNodeCode = this.selectedTreeNode.NodeCode;
							}
						}
					}

					// Marks a multi-node delete so the per-node NodeDeleted callbacks leave the
					// rows and the "Refresh" below rebuilds the list.
					if (s_event == "Delete" && nodeitems.Count > 1)
						b_deleteseveral = true;

					if (this.listgridevent == null)
					{
						// Made once per grid. Reusing a form applies when not in a detail form;
						// inside a modal window the event is marked as from a dialog and opens new
						// forms. The general branch below sets UseSameForm again on each call.
						this.listgridevent = new cJTEvent();
						SeldaNex.cJTRibbonFormWindow window = cObjectWindow.GetParentWindow(this);
						if (!b_shownindetform)
							this.listgridevent.UseSameForm = true;
						if (window != null && window.Modal)
						{
							this.listgridevent.FromDialog = true;
							this.listgridevent.UseSameForm = false;
						}
						this.listgridevent.jteventfinished += new EventHandler(newevent_jteventfinished);
					}

					if (s_event.IndexOf("Print") > -1)
					{
						this.listgridevent.PerformEvent(s_event);
					}
					else if (s_event.IndexOf("ExportExcel") > -1)
					{
						base.PrintGridToExcel();
					}
					else if (s_event.IndexOf("ShowListInWindow") > -1)
					{
						// Moves this grid and then every sibling into a dialog 60 pixels smaller
						// than the primary screen's working area, titled after the parent; once
						// the dialog closes, they go back in the same order.
						XtraForm winform = new XtraForm();
						winform.Size = new Size(Screen.PrimaryScreen.WorkingArea.Width - 60, Screen.PrimaryScreen.WorkingArea.Height - 60);
						winform.StartPosition = FormStartPosition.CenterScreen;
						Control parentControl = this.Parent;
						winform.Text = parentControl.Text;
						winform.Icon = null;

						parentControl.Controls.Remove(this);
						ArrayList controls = new ArrayList();
						foreach (Control c in parentControl.Controls)
						{
							controls.Add(c);
						}
						parentControl.Controls.Clear();
						winform.Controls.Add(this);
						for (int jj = 0; jj < controls.Count; jj++)
						{
							winform.Controls.Add((Control)controls[jj]);
						}
						winform.ShowDialog();
						winform.Controls.Clear();
						parentControl.Controls.Add(this);
						for (int jj = 0; jj < controls.Count; jj++)
						{
							parentControl.Controls.Add((Control)controls[jj]);
						}
					}
					else if (s_event.IndexOf("RCM_") > -1)
					{
						// Unchecks each chosen row by writing "N" at the node's ListIndex, then
						// forgets all of them.
						if (s_event == "RCM_ClearSelection")
						{
							if (chosen_nodes != null)
							{
								foreach (object key in chosen_nodes.Keys)
								{
									int i = ((cNodeType)chosen_nodes[key]).ListIndex;
									((ColumnView)MainView).SetRowCellValue(i, "CHECKBOX", "N");
								}

								chosen_nodes.Clear();
							}
						}
						else
						{
							// Checked rows, when any exist, replace the selection; the first
							// selected node's code is passed too.
							ArrayList oneitem = this.SelectedRowNodes;
							string s_nodecode = null;

							if (oneitem != null && oneitem.Count > 0)
								s_nodecode = ((cNodeType)oneitem[0]).NodeCode;
							if (chosen_nodes != null && chosen_nodes.Count > 0)
							{
								nodeitems.Clear();
								foreach (object key in chosen_nodes.Keys)
								{
									nodeitems.Add(chosen_nodes[key]);
								}
							}
							cAnalysisFormOld.RCMPerformEvent(activeconn, s_event, nodeitems, s_nodecode);
						}
					}
					else if (s_event == "RemoveNavigateHandler")
					{
						if (this.listgridevent != null && cJTEvent.FormWindow != null && !cJTEvent.FormWindow.IsDisposed && b_navigateadded)
						{
							((cObjectWindow)cJTEvent.FormWindow).jtnavigate -= new System.EventHandler(this.cJTListGrid_jtnavigate);
							b_navigateadded = false;
						}
					}
					else
					{
						// The length check guards the ten-character Substring. A bare "DeleteLink"
						// gets the grid type appended, e.g. s_gridtype "DOC" gives
						// "DeleteLink_DOC", and the nodes get the tree node as parent.
						if (s_event.Length > 9 && s_event.Substring(0, 10) == "DeleteLink")
						{
							if (s_event == "DeleteLink")
							{
								s_event = s_event + "_" + s_gridtype;
							}
							if (selectedTreeNode != null)
							{
								for (int i = 0; i < nodeitems.Count; i++)
								{
									((cNodeType)nodeitems[i]).ParentNodeCode = this.selectedTreeNode.NodeCode;
								}
							}
						}

						// Each node is tagged as coming from the list and carries the status text
						// of the focused row, the same text for every node.
						for (int i = 0; i < nodeitems.Count; i++)
						{
							if (nodeitems[i] != null)
							{
								((cNodeType)nodeitems[i]).NodeProperty1 = "FromListGrid";

								string s_text = cStartData.ListGridShowText.Replace("#x#", (((ColumnView)MainView).GetVisibleIndex(((ColumnView)MainView).FocusedRowHandle) + 1).ToString()).Replace("#y#", s_noofrows);

								((cNodeType)nodeitems[i]).NodeProperty3 = s_text;
							}
						}

						// Next and Previous reuse the open form; every other event opens its own.
						if (s_event_in == "Next" || s_event_in == "Previous")
						{
							this.listgridevent.UseSameForm = true;
						}
						else
						{
							this.listgridevent.UseSameForm = false;
						}

                        

						this.listgridevent.PerformEvent(s_event, nodeitems);


						// After a delete the host is told to refresh, which stands in for the
						// per-node row removal skipped while b_deleteseveral was set.
						if (s_event == "Delete")
						{
							if (this.jtlistgridupdated != null)
								this.jtlistgridupdated(this, new cJTEventArgs("Refresh"));
							b_deleteseveral = false;
						}

						// The navigate handler is added only once, and b_navigateadded tracks
						// that. "Exit" and RemoveNavigateHandler reset it, so it goes only to a
						// window still shown (a closed one, or a dialog done, sends no "Exit").
						if (cJTEvent.FormWindow != null && cJTEvent.FormWindow.Visible && !b_navigateadded)
						{
							((cObjectWindow)cJTEvent.FormWindow).jtnavigate += new EventHandler(this.cJTListGrid_jtnavigate);
							b_navigateadded = true;
						}
					}
				}
				this.Cursor = Cursors.Default;
				this.ResumeLayout();
			}
			catch (DatabaseException ex)
			{
				cUserMessage.ShowMessage(ex.DatabaseMessage, cStartData.JTFormTitle);
			}
			catch (Exception ex)
			{
				cUserMessage.ShowMessage(ex.Message, cStartData.JTFormTitle);
			}
		}

		/// <summary>
		/// Navigation from the form window. Exit only clears the flag so the next event subscribes
		/// again; Next, Previous and RemoveNavigateHandler run through ViewJTItem.
		/// </summary>
		private void cJTListGrid_jtnavigate(object sender, EventArgs e)
		{
			string s_event = ((cJTEventArgs)e).EventType;
			switch (s_event)
			{
				case "Exit":
					b_navigateadded = false;
					break;
				case "Next":
					ViewJTItem("Next");
					break;
				case "Previous":
					ViewJTItem("Previous");
					break;
				case "RemoveNavigateHandler":
					ViewJTItem("RemoveNavigateHandler");
					break;
				default:
					break;
			}

		}

		/// <summary>
		/// Cache entry: the icon name and its index in listImages.
		/// </summary>
		protected struct IconNames
		{
			public int Indeks;
			public string Alias;
		}

		/// <summary>
		/// Gives the index of an icon in the static listImages, shared by all grids and created on
		/// first use. A new icon is appended and cached, e.g. the first two icons get 0 and 1. When
		/// the image isn't found, 0 is returned and nothing is cached, so the next call looks
		/// again.
		/// </summary>
		private int GetNodeIndex(string sIcon)
		{
			int i = 0;
			if (ht_listIcons == null)
			{
				ht_listIcons = new Hashtable();

				listImages = new ImageList();
				listImages.ColorDepth = ColorDepth.Depth32Bit;
			}

			if (ht_listIcons.ContainsKey(sIcon))
			{
				i = ((IconNames)ht_listIcons[sIcon]).Indeks;
			}
			else
			{
				bool b_new = false;
				Image ii;

				ii = cFDVImageRes.GetJTImage(sIcon);
				if(ii == null)
				{
					Image retDots = cFDVImageRes.GetJTImage(sIcon);

					//store in handler
					if (retDots != null)

					{
						listImages.Images.Add(retDots);
						b_new = true;

					}
				}
				else
				{
					listImages.Images.Add(ii);
					b_new = true;
				}

				if (b_new)
				{
					i = listImages.Images.Count - 1;
					IconNames newname = new IconNames();
					newname.Alias = sIcon;
					newname.Indeks = i;
					ht_listIcons.Add(newname.Alias, newname);
				}
			}

			return i;
		}

		public static ImageList listImages;

		public static Hashtable ht_listIcons;

		/// <summary>
		/// Supplies the picture for dsp_foldericon when the grid asks for a value. With images on
		/// and an image_id, the stored thumbnail is used; otherwise foldericon names the icon:
		/// "I_X" loads icon "X" directly and any other name goes through the listImages cache.
		/// </summary>
		private void cJTListGrid_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
		{
			DataRow dr = ((DataRowView)e.Row).Row;
			if (e.IsGetData)
			{
				if (cStartData.UseImagesInList && dr.Table.Columns.Contains("image_id") && dr["image_id"].ToString().Length > 0)
				{
					string ss = "";
					e.Value = cImages.GetThumbnailToByte(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, dr["image_id"].ToString(), out ss);
				}
				else
				{
					string sicon = dr["foldericon"].ToString();
					if (sicon.StartsWith("I_"))
					{
						e.Value = cFDVImageRes.GetJTIcon(sicon.Substring(2));
					}
					else
					{
						int i = GetNodeIndex(sicon);
						// When nothing is cached, index 0 is past the end and the cell gets null.
						e.Value = i < listImages.Images.Count ? listImages.Images[i] : null;
					}
				}
			} 
		}

		/// <summary>
		/// Tracks checked rows by the first selected row's node: a check adds it once by NodeCode,
		/// an uncheck removes it, and subscribers get the row's data-source index and the new
		/// state. With no selected row nothing changes.
		/// </summary>
		private void reCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (this.chosen_nodes == null)
				this.chosen_nodes = new Hashtable();
			cNodeType nd = this.FirstSelectedRowNode;
			if (nd != null)
			{
				CheckEdit reCB = (CheckEdit)sender;
				if (reCB.Checked)
				{
					if (!this.chosen_nodes.ContainsKey(nd.NodeCode))
						this.chosen_nodes.Add(nd.NodeCode, nd);
				}
				else
				{
					if (this.chosen_nodes.ContainsKey(nd.NodeCode))
						this.chosen_nodes.Remove(nd.NodeCode);
				}
				if (this.jtmarkedobjectschanged != null)
				{
					this.jtmarkedobjectschanged(sender, new MarkedObjectsChangedEventArgs(((ColumnView)MainView).GetDataSourceRowIndex(this.FirstSelectedRowIndex), reCB.Checked, null));
				}
			}
		}

		/// <summary>
		/// Excel exports the grid when it has rows. Other events collect All or the selected nodes;
		/// Selected, All and SelectedWorkOrder go through the report wizard, which picks a detail
		/// report or a list print and its output, while any other event becomes a detail report
		/// with NodeEvent set to that event.
		/// </summary>
		public void Print(string s_event)
		{
			try
			{
				if (s_event == "Excel")
				{
					if (RowsCount > 0)
					{
						base.PrintGridToExcel();
					}
				}
				else
				{
					ArrayList nodeitems = this.GetItemsForPrintNew(s_event);

					if (nodeitems.Count > 0)
					{
						string ss_objcat = ((cNodeType)nodeitems[0]).ObjectCategory;
						string ss_objcat2 = ((cNodeType)nodeitems[0]).ObjectCatType;
						string ss_nodecode = ((cNodeType)nodeitems[0]).NodeCode;

						string s_type = "";
						string s_out = "";
						Hashtable printvalues = new Hashtable();

						bool b_landscape = false;

						if (s_event == "Selected" || s_event == "All" || s_event == "SelectedWorkOrder")
						{
							cNodeType oNode = (cNodeType)nodeitems[0];
							// Job nodes of type B or F are decoded to their plan node first, so
							// the wizard gets the plan's code.
							if (oNode.ObjectCatType2 == "B" || oNode.ObjectCatType2 == "F")
							{
								cJob.DecodeJobEvent(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref oNode, "Plan", false, false);
								ss_nodecode = oNode.NodeCode;
							}

							using (cJTReportWizard base1 = new cJTReportWizard(activeconn, ((ColumnView)this.MainView).Columns, s_event, ss_nodecode))
							{
								if (s_event != "Detail")
									base1.ShowDialog();
								if (base1.DialogResult == DialogResult.OK)
								{
									s_type = base1.ReportType;
									s_out = base1.ReportOutput;
									if (base1.RepOrientation == "Landscape")
										b_landscape = true;

									if (s_event == "SelectedWorkOrder")
									{
										printvalues.Add("RepShowHours", base1.RepShowHours);
										printvalues.Add("RepPrintConditionReadings", base1.RepPrintConditionReadings);
										printvalues.Add("RepPrintRelatedDocuments", base1.RepPrintRelDocs);
										if (base1.RepPrintRelated && base1.RepRelJobs.Count > 0)
										{
											// Related jobs are inserted at 1 from last to first,
											// so they follow the first node in their own order:
											// J1, J2, J3 go in as J3, J2, J1 and end up as n0, J1,
											// J2, J3.
											for (int i = base1.RepRelJobs.Count - 1; i > -1; i--)
											{
												nodeitems.Insert(1, base1.RepRelJobs[i]);
											}
										}
									}
								}
							}

						}
						else
						{
							for (int i = 0; i < nodeitems.Count; i++)
							{
								((cNodeType)nodeitems[i]).NodeEvent = s_event;
							}
							s_type = "Detail";
						}


						if (s_type == "Detail")
						{
							cJTDetailReportForm frm = new cJTDetailReportForm(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, nodeitems, s_out, b_landscape, printvalues);
							// After the detail report form is made, a foldericon column is shown
							// again.
							if (((ColumnView)MainView).Columns["foldericon"] != null)
							{
								((ColumnView)MainView).Columns["foldericon"].Visible = true;
							}
						}
						else if (s_type == "List")
						{
							((GridView)MainView).OptionsPrint.UsePrintStyles = true;
							((GridView)MainView).OptionsPrint.AutoWidth = false;
							if (s_event == "Selected")
							{
								((GridView)MainView).OptionsPrint.PrintSelectedRowsOnly = true;
							}
							else
							{
								((GridView)MainView).OptionsPrint.PrintSelectedRowsOnly = false;
							}

							if (s_out == "Preview")
							{
                                // Landscape preview uses its own link on this grid; portrait uses
                                // the base preview.
                                if (b_landscape)
                                {
									PrintableComponentLink printablelink = new PrintableComponentLink(new PrintingSystem());
									printablelink.Component = this;
									printablelink.Landscape = true;
									printablelink.ShowPreview();
								}
                                else
									base.ShowPrintPreview();
							}
							else if (s_out == "Print")
							{
							}
							else if (s_out.StartsWith("Email"))
							{
								string s_email = s_out.Substring(5);
								cUserMessage.ShowMessage("Not implemented - email to" + s_email);
							}
							else if (s_out.StartsWith("File"))
							{
								string s_file = s_out.Substring(4);
								// The file's extension picks the export format, ignoring case; any
								// other extension shows an error message.
								string s_extension = System.IO.Path.GetExtension(s_file).ToLower();
								if (s_extension == ".pdf")
								{
									base.PrintGridToFile(s_file, "PDF");
								}
								else if (s_extension == ".html" | s_extension == ".htm")
								{
									base.PrintGridToFile(s_file, "HTML");
								}
								else if (s_extension == ".rtf")
								{
									base.PrintGridToFile(s_file, "RTF");
								}
								else if (s_extension == ".xls")
								{
									base.PrintGridToFile(s_file, "XLS");
								}
								else if (s_extension == ".xlsx")
								{
									base.PrintGridToFile(s_file, "XLSX");
								}
								else
								{
									cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("UNVALIDExportFormat"));
								}
							}

							// Every hidden column is made visible after list output.
							for (int i = ((ColumnView)this.MainView).Columns.Count - 1; i > -1; i--)
							{
								if (((ColumnView)MainView).Columns[i].Visible == false)
									((ColumnView)MainView).Columns[i].Visible = true;
							}
						}
						else if (s_type == "File")
						{
							if (s_event == "Selected")
							{
								((GridView)MainView).OptionsPrint.PrintSelectedRowsOnly = true;
							}
							else
							{
								((GridView)MainView).OptionsPrint.PrintSelectedRowsOnly = false;
							}
							base.PrintGridToExcel();
						}
					}
				}
			}

			catch (Exception exc)
			{
				cUserMessage.ShowMessage(exc.Message);
			}
		}

		/// <summary>
		/// Also unhooks the event callbacks, so the shared cJTEvent and the form window stop
		/// calling this grid once it is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The layout is saved on dispose (not by the finalizer's thread, beside the window's use
			// of the connection) only when the database still answers "OK" and it has not already
			// been saved. The focus handler is removed either way.
			if (disposing && MainView != null && !layoutsaved)
			{
				if (CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.DatabaseStatus() == "OK")
				{
					SaveLayout(null);
					layoutsaved = true;
				}
				((ColumnView)this.MainView).FocusedRowChanged -= new FocusedRowChangedEventHandler(this.cJTListGrid_FocusedRowChanged);
			}
			if (this.listgridevent != null)
			{
				this.listgridevent.jteventfinished -= new System.EventHandler(this.newevent_jteventfinished);
				if (cJTEvent.FormWindow != null)
					((cObjectWindow)cJTEvent.FormWindow).jtnavigate -= new System.EventHandler(this.cJTListGrid_jtnavigate);
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}
