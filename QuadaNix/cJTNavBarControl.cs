/*
 * Builds a DevExpress navigation pane with one group per module row that the database returns for
 * an application type. Each group's container holds up to three controls: a tree, tree list,
 * external module, link panel, KPI chart, shortcut list, search panel or image. They are stacked
 * in nested vertical split containers. A private containertag stored on each container records
 * which 1-based slot holds which kind of control, and FindControlInContainer uses those slots to
 * find the control again. Public methods send host commands to the control in the active or named
 * group, and events from child controls flow back out through jtnavtreechanged. All groups are
 * created in the constructor through InitializeJTModules, which calls AddOneButton or
 * AddObjectButton for each row.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using DevExpress.XtraEditors;
using CommonLibraries.DatabaseManager;
using QuadaNix.Common;
using ElneRel;
using GarnoVan;
using WelriLix;
using InitiativeModule;
using InitiativeModule.NavigatorItems;
using DevExpress.XtraNavBar;
using SeldaNex;

namespace QuadaNix {
	/// <summary>
	/// Navigation pane whose groups come from the jtmoduler table. A "SubModules" module nests
	/// another instance of this class inside one of its groups.
	/// </summary>
	public class cJTNavBarControl : DevExpress.XtraNavBar.NavBarControl {
		/// <summary>
		/// Database handler from the constructor. It runs every query here and is passed on to the
		/// search, chart, setup and nested navigation controls.
		/// </summary>
		private DatabaseHandler activeconn;
		/// <summary>
		/// Set by AddOneButton when it builds a ShortcutsList group; if several are built, it holds
		/// the last one. UpdateCurrentTree's "AddShortcut" event does nothing while it is null.
		/// </summary>
		private cSearch ctl_shortcut;
		/// <summary>
		/// Application type used to filter jtmoduler rows. It is null when the one-argument
		/// constructor is used.
		/// </summary>
		private string s_apptype;
		/// <summary>
		/// Stored on each group container's Tag by AddOneButton. Each *Index field is the 1-based
		/// slot of that kind of control in the split layout, and 0 means the group has none.
		/// NoElements is the number of filled slots (0 to 3). Name holds the start type with any
		/// "_" suffix removed.
		/// </summary>
		private struct containertag {
			public string Name;
			public int TreeIndex;
			public int TreeListIndex;
			public int SearchIndex;
			public int LinkIndex;
			public int ImageIndex;
			public int NoElements;
		}
		/// <summary>
		/// Accumulates per-module build timings during InitializeJTModules. The constructor then
		/// puts the total time in front.
		/// </summary>
		private string timemessage="";
		/// <summary>
		/// Reset at the start of each AddOneButton call and filled with part timings;
		/// InitializeJTModules appends it to timemessage after each module.
		/// </summary>
		private string onebtnmessage="";
		/// <summary>
		/// Link panel remembered by lla_search_Click for a "LinkChart" container and put back by
		/// btn_Click, which then clears it.
		/// </summary>
		private cJTPanelControl activepanel = null;
		/// <summary>
		/// KPI chart remembered and restored the same way as activepanel.
		/// </summary>
		private cJTKPIChart activechart = null;
		/// <summary>
		/// Most recently created image view. The "add image" context-menu handler always acts on
		/// this one.
		/// </summary>
		private cJTImageView userImageView;
		/// <summary>
		/// Set to the row count, then overwritten with 850 minus 26 per visible group button.
		/// </summary>
		private int no_of_modules;
		/// <summary>
		/// The single outgoing event. The handlers below pass child-control events through it with
		/// the child's sender.
		/// </summary>
		public event System.EventHandler jtnavtreechanged = null;

		public string TimeMessage
		{
			// Puts a header line in front of the accumulated timings.
			get {return "NavbarControl \n" + timemessage;}
		}

		public string ActiveModule {
			// Name of the active group (the module code set by AddOneButton), or an empty string
			// when no group is active.
			get { if (ActiveGroup != null) { return ActiveGroup.Name; } else { return ""; } }
		}

		/// <summary>
		/// Doubles single quotes so the value can sit inside a quoted SQL literal; for example
		/// O'Neil becomes O''Neil. Null becomes an empty string.
		/// </summary>
		private static string SqlText(string s_value)
		{
			return s_value == null ? "" : s_value.Replace("'", "''");
		}

		/// <summary>
		/// True only when the text parses as a 64-bit integer; null or empty gives false. Callers
		/// use it before placing an id unquoted into SQL.
		/// </summary>
		private static bool IsNumber(string s_value)
		{
			long n_value;
			return long.TryParse(s_value, out n_value);
		}

		/// <summary>
		/// Runs s_sql and appends one expandable node per returned row to nodes, with category "Q",
		/// icons 2 and 3, and the name from the navn_ column for the current language. A null s_sql
		/// adds nothing. Errors are shown to the user and swallowed, so nodes added before a
		/// failure stay in the list.
		/// </summary>
		private void AddUserQueries(ref ArrayList nodes, string s_sql)
		{
			string s_krutt = "OK";
			try 
			{
				if (s_sql != null) 
				{
					DataSet ds = new DataSet();
					// GetDataSet returns "OK" on success and otherwise the error text, which is
					// raised as a DatabaseException.
					s_krutt = activeconn.GetDataSet(ds,"objekter",s_sql);
					if (s_krutt != "OK") 
					{
						throw new DatabaseException(s_krutt);
					}
					foreach (DataRow dr1 in ds.Tables["objekter"].Rows) 
					{
						cNodeType JTnode = new cNodeType();
						JTnode.NodeName = dr1["navn_" + cStartData.LangSuffix].ToString();
						JTnode.DspName = dr1["navn_" + cStartData.LangSuffix].ToString();
						JTnode.ObjectCategory = "Q";
						JTnode.NodeCode = cFunctions.ObjectIdToString(dr1["objectid"]);
						JTnode.NodeIcon = 2;
						JTnode.NodeSelectedIcon = 3;
						JTnode.CanExpand = true;
						nodes.Add(JTnode);
					}
				}
			}
			catch (DatabaseException e) 
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}
			catch (Exception e) 
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}

		/// <summary>
		/// Returns the root nodes for a module. Known module names take their list straight from a
		/// model class. Any other module reads jtrotnoder rows for the module and variant ("Node"
		/// or "Link") ordered by indeks. For the delegated modules ds stays empty, so the row loop
		/// below is skipped and their list is returned unchanged.
		/// </summary>
		private ArrayList RootNodes(string s_newtype, string s_nodetype)
		{
			ArrayList nodes = new ArrayList();
			string s_krutt="OK";
			try 
			{
				DataSet ds = new DataSet();
				if (s_newtype == "Leiekontrakter")
				{
					nodes = FDVSQL.Objektklasser.LeieKontrakt.RootNodes();
				}
				else if (s_newtype == "Eiendommer")
				{
					nodes = FDVSQL.Objektklasser.Eiendom.RootNodes();
				}
				else if (s_newtype == "Grunneiendommer")
				{
					nodes = FDVSQL.Objektklasser.GrunnEiendom.RootNodes();
				}
				else if (s_newtype == "Kunder")
				{
					nodes = FDVSQL.Objektklasser.KundeRep.RootNodes();
				}
				else if (s_newtype == "KjopSalg")
				{
					nodes = FDVSQL.Objektklasser.ProTrans.RootNodes();
				}
				else if (s_newtype == "Utviklingssak")
				{
					nodes = FDVSQL.Objektklasser.DevelopmentCase.RootNodes();
				}
				else if (s_newtype == "Tiltak")
				{
					nodes = FDVSQL.Objektklasser.Tiltak.RootNodes((cNodeType)null);
				}
				else if (s_newtype == "ISYEAvtaler")
				{
					nodes = FDVSQL.Objektklasser.Avtale.RootNodes();
				}
				else if (s_newtype == "Paragrafeditor")
				{
					nodes = ParagraphEditor.RootNodes();
				}
				else if (s_newtype == "Renhold")
				{
					nodes = FDVSQL.Renhold.Renholdsoppgave.RootNodes();
				}
				else if (s_newtype == "Funksjoner")
				{
					nodes = FDVSQL.Objektklasser.Anlegg.RootNodes();
				}
				else
				{
					// select_stmt and source_table are selected as empty strings, so these nodes
					// get empty SQLText and ObjTable, and the source_table branch below does not
					// set ObjectFieldName.
					activeconn.GetDataSet(ds,"jtrotnoder",
						"select modul, rotnodekategori, rotnodenivaa, rotnodetype, rotnodevariant, rotnodenavn_no, rotnodenavn_en, rotnodenavn_se, rotnodenavn_de, " +
						"rotnodenavn_es, rotnodenavn_fr, rotnodekode, canexpand, userqueryid, icon1, icon2, modulrettighet, show_detail_form, '' as select_stmt, '' as source_table " +
						"from jtrotnoder where modul = '" + SqlText(s_newtype) + "' and rotnodevariant = '" + SqlText(s_nodetype) + "' order by indeks");
					if (s_krutt != "OK") 
					{
						throw new DatabaseException(s_krutt);
					}
				}
				// Only the first row that passes the module check supplies the list of user-query
				// ids.
				bool b_first = true;
				string s_user_ids = "";
				if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
				{
					foreach (DataRow dr1 in ds.Tables[0].Rows) 
					{
						// Rows whose modulrettighet fails CheckModule add no node and do not count
						// as the first row.
						if (cStartData.CheckModule(dr1["modulrettighet"].ToString()))
						{
							if (b_first) 
							{
								s_user_ids = dr1["userqueryid"].ToString();
							}
							cNodeType JTnoderot = new cNodeType();
							JTnoderot.NodeName = dr1["rotnodenavn_" + cStartData.LangSuffix].ToString();
							JTnoderot.ObjectCategory = dr1["rotnodekategori"].ToString();
							JTnoderot.ObjectCatType = dr1["rotnodevariant"].ToString();
							JTnoderot.NodeType = dr1["rotnodetype"].ToString();
							JTnoderot.NodeLevel = Convert.ToInt32(dr1["rotnodenivaa"].ToString());
							JTnoderot.NodeCode = dr1["rotnodekode"].ToString();
							JTnoderot.ShowList = true;
							JTnoderot.DspName = dr1["rotnodenavn_" + cStartData.LangSuffix].ToString();
							JTnoderot.NodeIconName = dr1["icon1"].ToString();
							JTnoderot.SQLText = dr1["select_stmt"].ToString();
							JTnoderot.ObjTable = dr1["source_table"].ToString();
							JTnoderot.IsRoot = true;
							if (dr1["source_table"].ToString().Length > 0) 
							{
								JTnoderot.ObjectFieldName = dr1["source_table"] + "_code";
							}
							// "J" in canexpand or show_detail_form means true; any other value
							// means false.
							JTnoderot.CanExpand = (dr1["canexpand"].ToString() == "J" ? true : false);
							JTnoderot.ShowDetailForm = (dr1["show_detail_form"].ToString() == "J" ? true : false);
							b_first = false;
							nodes.Add(JTnoderot);
						}
					}
					// The id list is comma-separated. Each id is turned into SQL by
					// ChildObjectsCategory for category "Q" and the current user, and
					// AddUserQueries appends the resulting nodes after the root nodes.
					if (s_user_ids.Length > 0) 
					{
						bool b_ferdig = false;
						while (!b_ferdig) 
						{
							string s_user_id = s_user_ids;
							int pos = s_user_ids.IndexOf(",");
							// Splits off one id per pass. For "12, 40", the first pass takes "12"
							// and keeps "40" (leading spaces trimmed); the next pass finds no
							// comma, uses "40" and ends. A comma at position 0 is not treated as a
							// separator.
							if (pos > 0 && s_user_ids.Length > pos) 
							{
								s_user_id = s_user_ids.Substring(0,pos);
								s_user_ids = s_user_ids.Substring(pos+1).TrimStart();
							}
							else {b_ferdig = true;}
							string s_sql = cObject.ChildObjectsCategory(s_user_id, "Q", cStartData.JTUser);
							AddUserQueries(ref nodes,s_sql);
						}
					}
				}
			}
			catch (DatabaseException e) 
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}
			catch (Exception e) 
			{
				cUserMessage.ShowMessage(e.Message);
			}

			// On any error the nodes collected so far are returned, so callers get an empty or
			// partial list rather than an exception.
			return nodes;
		}

		/// <summary>
		/// Walks the split layout built by AddOneButton to the control in slot i_index (1 to 3).
		/// With one element, slot 1 is the container's first control. With two, slots 1 and 2 are
		/// Panel1 and Panel2 of one split. With three, slot 1 is the outer Panel1, and the outer
		/// Panel2 holds an inner split whose Panel1 and Panel2 are slots 2 and 3. For example,
		/// index 2 of 3 resolves to outer.Panel2, then inner.Panel1. Index 0 or above 3 returns
		/// null.
		/// </summary>
		private Control FindControlInContainer(NavBarGroupControlContainer cont, int i_index, int i_no_of_elements)
		{
			Control ctl = null;
			containertag ctag = cont.Tag is containertag ? (containertag)cont.Tag : new containertag();
			if (i_index > 0) 
			{
				if (i_index == 1) 
				{
					if (i_no_of_elements > 1) 
					{
						ctl = ((cJTSplitContainerControl)cont.Controls[0]).Panel1.Controls[0];
					}
					else 
					{
						ctl = cont.Controls[0];
					}
				}
				else if (i_index == 2) 
				{
					if (i_no_of_elements > 2) 
					{
						ctl = ((cJTSplitContainerControl)((cJTSplitContainerControl)cont.Controls[0]).Panel2.Controls[0]).Panel1.Controls[0];
					}
					else 
					{
						ctl = ((cJTSplitContainerControl)cont.Controls[0]).Panel2.Controls[0];
					}
				}
				else if (i_index == 3) 
				{
					ctl = ((cJTSplitContainerControl)((cJTSplitContainerControl)cont.Controls[0]).Panel2.Controls[0]).Panel2.Controls[0];
				}
			}
			return ctl;
		}
		
		/// <summary>
		/// Applies a configuration event from the host. For "PanelSetup", the Search, Shortcuts and
		/// Home parameters only switch groups and return. Every other event is applied to the tree
		/// of each ordinary group that has controls, not just the active one.
		/// </summary>
		public void ChangeExplorerConfig(string sevent, string sparam, string s_param2)
		{
			if (sevent == "PanelSetup" && sparam == "Search") 
			{
				SetActiveModule("Search");
				return;
			}
			if (sevent == "PanelSetup" && sparam == "Shortcuts") 
			{
				SetActiveModule("Shortcuts");
				return;
			}
			// Home needs both parameters to be "Home". The JTMyPageSetup application type goes to
			// the "MyPageSetup" group and any other type to "Minemapper".
			if (sevent == "PanelSetup" && sparam == "Home" && s_param2 == "Home") 
			{
				if (cStartData.JTAppType == "JTMyPageSetup")
				{
					SetActiveModule("MyPageSetup");
				}
				else
				{
					SetActiveModule("Minemapper");
				}
				return;
			}
			foreach (NavBarGroup item in Groups)
			{
				if (item.ControlContainer.Controls.Count > 0)
				{
					// Groups tagged "ObjectModelGroup…" hold navigator containers without a
					// containertag layout, so they are skipped.
					if (item.Tag == null || item.Tag.ToString().StartsWith("ObjectModelGroup") == false)
					{
						containertag ctag = item.ControlContainer.Tag is containertag ? (containertag)item.ControlContainer.Tag : new containertag();
						cJTTreeView ctl_tree = null;
						Control ctl = FindControlInContainer(item.ControlContainer, ctag.TreeIndex, ctag.NoElements);
						if (ctl != null) 
						{
							// The type checks are exact, so subclasses do not match. A
							// cJTPanelControl is the wrapper from CreateSearchPanel, whose first
							// child is the tree.
							if (ctl.GetType() == typeof(cJTTreeView)) 
							{
								ctl_tree = (cJTTreeView)ctl;
							}
							else if (ctl.GetType() == typeof(cJTPanelControl)) 
							{
								ctl_tree = (cJTTreeView)ctl.Controls[0];
							}
						}
						if (ctl_tree != null)
						{
							if (sevent == "ConfigChangeRequested")
							{
								// A parameter starting with "Hide" removes folder nodes; any other
								// ConfigChangeRequested parameter refreshes the whole tree.
								if (sparam.Substring(0,4) == "Hide") 
								{
									ctl_tree.RemoveFolderNodes(sparam);
								}
								else 
								{
									ctl_tree.RefreshTree();
								}
							}
							else if (sevent == "PanelSetup")
							{
								// Only "ShowTreeDetail" turns ExpandListData on; the other three
								// detail modes turn it off.
								if (sparam == "ShowTreeListDetail")
								{
									ctl_tree.ExpandListData = false;
								}
								else if (sparam == "ShowTreeDetail")
								{
									ctl_tree.ExpandListData = true;
								}
								else if (sparam == "ShowTreeList")
								{
									ctl_tree.ExpandListData = false;
								}
								else if (sparam == "ShowEditList")
								{
									ctl_tree.ExpandListData = false;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// "JobPlanRefreshLastQuery" reruns the search only when the active group is "Jobbplan".
		/// Any other parameter goes to the search control in the "Search" group. In both cases the
		/// group's first control must be a cSearch, and any exception, such as a missing group, is
		/// ignored.
		/// </summary>
		public void PerformSearch(string s_param)
		{
			try 
			{
				if (s_param == "JobPlanRefreshLastQuery") 
				{
					if(ActiveGroup.Name == "Jobbplan")
					{
						cSearch ctl = (cSearch)ActiveGroup.ControlContainer.Controls[0];
						ctl.PerformSearch(s_param);
					}
				}
				else 
				{
					cSearch ctl = (cSearch)Groups["Search"].ControlContainer.Controls[0];
					ctl.PerformSearch(s_param);
				}
			}
			catch
			{}
		}

		/// <summary>
		/// These fields hold the controls of the most recent CreateSearchPanel call, and the button
		/// and key handlers below act on them.
		/// </summary>
		cJTTreeView treeView = null;
		string moduleName;
		cJTTextEdit searchTextEdit = null;
		cJTLabel searchResultLabel = null;
		cJTButton searchButton = null;
		cJTButton nextButton = null;
		cJTButton previousButton = null;
		/// <summary>
		/// Wraps a tree with a 70-pixel top strip that has a text box, Search, Previous and Next
		/// buttons, and a result label. Adding the tree first keeps it at Controls[0], which is
		/// where ChangeExplorerConfig, UpdateCurrentTree and the group-change handler look for it.
		/// </summary>
		private Control CreateSearchPanel(cJTTreeView treeView, string moduleName)
		{
			this.treeView = treeView;
			this.moduleName = moduleName;
			
			searchTextEdit = new cJTTextEdit();
			searchTextEdit.Location = new System.Drawing.Point(10, 10);
			searchTextEdit.Width = 150;
			searchTextEdit.EnterMoveNextControl = true;
			searchTextEdit.KeyDown += new KeyEventHandler(SearchTextEdit_KeyDown);

			searchResultLabel = new cJTLabel();
			searchResultLabel.Location = new System.Drawing.Point(10, 40);
			searchResultLabel.Width = 150;

			searchButton = new cJTButton();
			searchButton.Location = new System.Drawing.Point(170, 10);
			searchButton.Size = new System.Drawing.Size(50, 20);
			searchButton.Text = cJTApplicationText.GetUserMessage("SearchButton");
			searchButton.Click += new EventHandler(SearchButton_Click);

			nextButton = new cJTButton();
			nextButton.Location = new System.Drawing.Point(230, 40);
			nextButton.Size = new System.Drawing.Size(70, 20);
			nextButton.Text = cJTApplicationText.GetUserMessage("ShowNext");
			// Next and Previous stay hidden until a search finds more than one match.
			nextButton.Visible = false;
			nextButton.Click += new EventHandler(NextButton_Click);

			previousButton = new cJTButton();
			previousButton.Location = new System.Drawing.Point(230, 10);
			previousButton.Size = new System.Drawing.Size(70, 20);
			previousButton.Text = cJTApplicationText.GetUserMessage("ShowPrevious");
			previousButton.Visible = false;
			previousButton.Click += new EventHandler(PreviousButton_Click);

			cJTPanelControl searchPanel = new cJTPanelControl();
			searchPanel.Dock = System.Windows.Forms.DockStyle.Top;
			searchPanel.Height = 70;
			searchPanel.Controls.Add(searchTextEdit);
			searchPanel.Controls.Add(searchButton);
			searchPanel.Controls.Add(previousButton);
			searchPanel.Controls.Add(nextButton);
			searchPanel.Controls.Add(searchResultLabel);

			cJTPanelControl panel_control = new cJTPanelControl();
			panel_control.Dock = System.Windows.Forms.DockStyle.Fill;
			panel_control.Controls.Add(treeView);
			panel_control.Controls.Add(searchPanel);
			return panel_control;
		}

		/// <summary>
		/// Moves the tree to the following match and shows the tree's current FindText.
		/// </summary>
		private void NextButton_Click(object sender, EventArgs e)
		{
			treeView.FindNext();
			searchResultLabel.Text = treeView.FindText;
		}

		/// <summary>
		/// Moves the tree to the preceding match and shows the tree's current FindText.
		/// </summary>
		private void PreviousButton_Click(object sender, EventArgs e)
		{
			treeView.FindPrevious();
			searchResultLabel.Text = treeView.FindText;
		}

		/// <summary>
		/// Searches the tree within this panel's module. Empty input does nothing, and text
		/// containing the % or _ wildcard characters is rejected with a message. The label is
		/// filled when at least one node is found, and the step buttons appear only for two or more
		/// matches.
		/// </summary>
		private void SearchButton_Click(object sender, EventArgs e)
		{
			string searchString = searchTextEdit.EditValue != null ? searchTextEdit.EditValue.ToString() : null;
			if(string.IsNullOrEmpty(searchString))
			{
				return;
			}
			if(searchString.Contains("%") ||
					searchString.Contains("_"))
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("WildcardsInSearchStringIsNotAllowed"),
				                   cStartData.JTAppMainName);
                return;
			}
			int noFound = treeView.Search(searchString, moduleName);
			if(noFound > 0)
			{
				searchResultLabel.Text = treeView.FindText;
			}
			if(noFound > 1)
			{
				nextButton.Visible = true;
				previousButton.Visible = true;
			}
		}

		/// <summary>
		/// Any key press in the text box clears the result and hides the step buttons, so old
		/// matches are not stepped through after the text changes.
		/// </summary>
		private void SearchTextEdit_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			nextButton.Visible = false;
			previousButton.Visible = false;
			searchResultLabel.Text = "";
		}
		
		/// <summary>
		/// Builds a tree from the root nodes and forwards its update event. For module "Anlegg",
		/// when the UseSearchForDV parameter is set, the tree is returned inside a search panel. A
		/// null or empty list returns null, and AddOneButton then fills no slot.
		/// </summary>
		private Control AddNodesToTreeView(ArrayList al_nodes, string s_type) 
		{
			if (al_nodes != null && al_nodes.Count > 0) 
			{
				cJTTreeView treeview = new cJTTreeView(false);
				treeview.Name = "ctl_tree";
				treeview.ShowLines = false;
				treeview.Dock = System.Windows.Forms.DockStyle.Fill;
				treeview.BorderStyle = System.Windows.Forms.BorderStyle.None;
				treeview.PathSeparator = ".";
				treeview.ISYModule = s_type;
				treeview.JTImageList = new cJTImageList();
				for (int x = 0; x < al_nodes.Count; x++) 
				{
					cNodeType JTnoderot = (cNodeType)al_nodes[x];
					treeview.AddNodeToJTTreeView(JTnoderot);
				}
				treeview.jttreeupdated += new System.EventHandler(this.ctl_tree_jttreeupdated);
				if (s_type == "Anlegg" && cStartData.GetJTParameterBool("UseSearchForDV"))
				{
					return CreateSearchPanel(treeview, s_type);
				}
				else
				{
					return treeview;
				}
			}
			return null;
		}

		/// <summary>
		/// Builds a tree list from the root nodes. It is typed by the first node's NodeType, and
		/// all nodes are added as start nodes. A null or empty list returns null.
		/// </summary>
		private Control AddNodesToTreeList(ArrayList al_nodes)
		{
			if (al_nodes != null && al_nodes.Count > 0) 
			{
				// The first node's NodeType sets the type for the whole list.
				cNodeType noderoot = (cNodeType)al_nodes[0];
				cJTTreeList treelist = new cJTTreeList(noderoot.NodeType);
				treelist.Name = "ctl_tree";
				treelist.Dock = System.Windows.Forms.DockStyle.Fill;
				treelist.JTImageList = new cJTImageList();
				for (int x = 0; x < al_nodes.Count; x++) 
				{
					cNodeType JTnoderot = (cNodeType)al_nodes[x];
					treelist.AddStartNodeToJTTreeList(JTnoderot, false, null);
				}
				treelist.jttreeupdated += new System.EventHandler(this.ctl_tree_jttreeupdated);
				return treelist;
			}
			return null;
		}
		
		private void ctl_tree_jttreeupdated(object sender, System.EventArgs e)
		{
			if (jtnavtreechanged != null) 
			{
				jtnavtreechanged(sender,e);
			}
		}

		/// <summary>
		/// Only "ExternalModuleTEKOK" is known and gets a TekOkForms control built from the root
		/// nodes. Any other name returns null, so no slot is filled.
		/// </summary>
		private Control FindExternalModule(string s_module, System.Collections.ArrayList al_nodes)
		{
			if (s_module == "ExternalModuleTEKOK")
			{
				TekOkForms theform = new TekOkForms(al_nodes);
				theform.jtextobjchanged += new System.EventHandler(tekok_jtextobjchanged);
				return theform;
			}
			return null;
		}

		private void tekok_jtextobjchanged(object sender, System.EventArgs e)
		{
			if (jtnavtreechanged != null) 
			{
				jtnavtreechanged(sender,e);
			}
		}

		/// <summary>
		/// Finds or creates the "ListModule" group, expands it, and loads the node into its list
		/// grid. An existing group supplies its first control as the grid. A new group's grid uses
		/// ActiveDatabase.DatabaseHandler rather than activeconn.
		/// </summary>
		private void AddListModule(cNodeType jtnode)
		{
			NavBarGroup navbargroup = null;
			cJTListGrid listview = null;
			foreach (NavBarGroup item in this.Groups)
			{
				if (item.Name == "ListModule") 
				{
					item.Expanded = true;
					navbargroup = item;
					if (item.ControlContainer.Controls.Count > 0) 
					{
						listview = (cJTListGrid)item.ControlContainer.Controls[0];
					}
				}
			}
			if (navbargroup == null) 
			{
				NavBarGroup cgroup = new NavBarGroup();
				cgroup.GroupClientHeight = 10;
				cgroup.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
				NavBarGroupControlContainer groupcontainer = new NavBarGroupControlContainer();
				cgroup.Caption = "Valgte objekter";
				cgroup.ControlContainer = groupcontainer;
				cgroup.Tag = "ListModule";
				cgroup.Name = "ListModule";

				listview = new cJTListGrid(ActiveDatabase.DatabaseHandler);
				listview.Name = "ctl_list";
				listview.Dock = System.Windows.Forms.DockStyle.Fill;
				listview.jtlistgridupdated += new System.EventHandler(this.ctl_listgrid_jtlistgridupdated);
				groupcontainer.Controls.Add(listview);

				// The container is added to Controls before the group takes it into Groups, the
				// same order AddOneButton uses.
				this.Controls.Add(groupcontainer);
				this.Groups.Add(cgroup);
				navbargroup = cgroup;
				navbargroup.Expanded = true;
			}
			if (listview != null) 
			{
				listview.UpdateFromNode(jtnode);
			}
		}

		private void ctl_listgrid_jtlistgridupdated(object sender, System.EventArgs e)
		{
			if (jtnavtreechanged != null) 
			{
				jtnavtreechanged(sender,e);
			}
		}

		/// <summary>
		/// Passes the event on only when the active group's first control is a tree named
		/// "ctl_tree", which is the case for a group whose only element is a plain tree. Trees
		/// inside a split or a search panel are not reached.
		/// </summary>
		public void UpdateUserTree(string s_event, string s_param, string s_param2) 
		{
			if (ActiveGroup.ControlContainer.Controls.Count > 0) 
			{
				Control ctl = ActiveGroup.ControlContainer.Controls[0];
				cJTTreeView ctl_tree = null;
				if (ctl.Name == "ctl_tree" && ctl is cJTTreeView) 
				{
					ctl_tree = (cJTTreeView)ctl;
				}
				if (ctl_tree != null)
				{
					ctl_tree.UpdateUserTree(s_event, s_param, s_param2);
				}
			}
		}

		/// <summary>
		/// Applies a host event to the active group. "AddShortcut" and "AddListModule" are handled
		/// directly, and object-model groups refresh. Other groups first look for a tree, then a
		/// tree list, and otherwise hand the event to a new cJTEvent. Returns the tree's selected
		/// node afterwards, or null when there is none, when a refresh found nothing selected, or
		/// when the tree-list or cJTEvent path runs.
		/// </summary>
		public cNodeType UpdateCurrentTree(string s_inevent, cNodeType jtnode) 
		{
			bool b_status_ok = true;
			string s_event = s_inevent;
			cNodeType nodetoselect = null;
			try 
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				if (s_event == "AddShortcut") 
				{
					if (ctl_shortcut != null)
					{
						// Expands the group named "Shortcuts" and adds the node to the shortcut
						// control, even when that control sits in a group with another name.
						Groups["Shortcuts"].Expanded = true;
						ctl_shortcut.AddShortcutToTree(jtnode);
					}
				}
				else if (s_event == "AddListModule")
				{
					this.AddListModule(jtnode);
				}
				else if (this.ActiveGroup != null && this.ActiveGroup.Tag != null && this.ActiveGroup.Tag.ToString().StartsWith("ObjectModelGroup") == true)
				{
					((NavigatorControlContainerBase)this.ActiveGroup.ControlContainer).RefreshGroup();
				}
				else if (this.ActiveGroup != null && this.ActiveGroup.ControlContainer.Controls.Count > 0) 
				{
					// This direct cast expects the containertag that AddOneButton sets. A
					// container without one throws here, and the catch below reports it.
					containertag ctag = (containertag)this.ActiveGroup.ControlContainer.Tag;
					cJTTreeView ctl_tree = null;
					Control ctl = FindControlInContainer(this.ActiveGroup.ControlContainer, ctag.TreeIndex, ctag.NoElements);
					if (ctl != null) 
					{
						if (ctl.GetType() == typeof(cJTTreeView)) 
						{
							ctl_tree = (cJTTreeView)ctl;
						}
						else if (ctl.GetType() == typeof(cJTPanelControl)) 
						{
							ctl_tree = (cJTTreeView)ctl.Controls[0];
						}
					}
					if (ctl_tree != null)
					{
						// If nothing is selected, "SelectNode" selects the first root and
						// continues as "Refresh".
						if (s_event == "SelectNode" && ctl_tree.SelectedNode == null && ctl_tree.Nodes.Count > 0)
						{
							ctl_tree.SelectedNode = ctl_tree.Nodes[0];
							s_event = "Refresh";
						}
						// A refresh with no selected node sets b_status_ok false, so the method
						// returns null.
						if (s_event == "Refresh") 
						{
							if (ctl_tree.SelectedNode != null)
							{
								ctl_tree.RefreshTree();
							} 
							else 
							{
								b_status_ok = false;
							}
						}
						else if (s_event == "DetailViewSaved") 
						{
							ctl_tree.UpdateCurrentNode(activeconn);
						}
						else if (s_event == "Rename") 
						{
							ctl_tree.RenameNode();
						}
						else if (s_event == "Cancel" && jtnode != null) 
						{
							ctl_tree.GoToNode(ctl_tree.Nodes, jtnode.NodeCode); 
						}
						else if (s_event == "GoToTreeNode" && jtnode != null) 
						{
							ctl_tree.GoToNode(ctl_tree.Nodes, jtnode, "cListView"); 
						}
						else if (s_event == "FindTreeNode" && jtnode != null) 
						{
							ctl_tree.FindTreeNode(jtnode.ParentNodeCode); 
						}
						else if ((s_event == "Delete" || s_event == "ListNodeUpdated") && jtnode != null) 
						{
							// Delete and list updates pass an empty list together with the
							// affected node.
							ctl_tree.UpdateTreeFromList(new System.Collections.ArrayList(), jtnode, s_event);
						}
						else if (s_event != "SelectNode") 
						{
							ctl_tree.ViewJTItem(s_event);
						}
						if (ctl_tree.SelectedNode != null && ctl_tree.SelectedNode.Tag != null) 
						{
							nodetoselect = (cNodeType)(WELDEBEX.cNodeType)ctl_tree.SelectedNode.Tag;
						}
					}
					else 
					{
						// No tree was found, so the tree-list slot is tried. External modules are
						// also recorded in TreeListIndex, and for a TekOkForms control its first
						// child is taken as the tree list.
						cJTTreeList ctl_treelist = null;
						ctl = FindControlInContainer(this.ActiveGroup.ControlContainer, ctag.TreeListIndex, ctag.NoElements);
						if (ctl != null) 
						{
							if (ctl.GetType() == typeof(cJTTreeList)) 
							{
								ctl_treelist = (cJTTreeList)ctl;
							}
							else if (ctl.GetType() == typeof(cJTPanelControl)) 
							{
								ctl_treelist = (cJTTreeList)ctl.Controls[0];
							}
							else if (ctl.GetType() == typeof(TekOkForms)) 
							{
								ctl_treelist = (cJTTreeList)ctl.Controls[0];
							}
						}
						if (ctl_treelist != null)
						{
							if (s_event == "SelectNode" && ctl_treelist.Selection.Count == 0 && ctl_treelist.Nodes.Count > 0) 
							{
								ctl_treelist.Nodes[0].Selected = true;
								s_event = "Refresh";
							}
							if (s_event == "Refresh") 
							{
								if (ctl_treelist.Selection[0] != null)
								{
									ctl_treelist.RefreshTree();
								} 
								else 
								{
									b_status_ok = false;
								}
							}
							else if (s_event == "DetailViewSaved") 
							{
							}
							else if (s_event == "Rename") 
							{
							}
							else if (s_event == "Cancel" && jtnode != null) 
							{
							}
							else if (s_event == "GoToTreeNode" && jtnode != null) 
							{
							}
							else if ((s_event == "Delete" || s_event == "ListNodeUpdated") && jtnode != null) 
							{
							}
							else if (s_event != "SelectNode") 
							{
								ctl_treelist.ViewJTItem(s_event);
							}
						}
						else 
						{
							// Lager egen evengarg for å vise jtobjekt
							cJTEvent jte = new cJTEvent(activeconn);
							// PerformEvent runs the event by name on the new cJTEvent.
							jte.PerformEvent(s_event);
						}
					}
				}
			}
			catch (Exception e) 
			{
				// Exceptions are reported and b_status_ok stays true, so whatever node was found
				// before the failure is returned.
				cUserMessage.ExceptionHandling(e);
			}
			finally 
			{
				// Restores the cursor in every case, including after an exception.
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
			if (b_status_ok) 
			{
				return nodetoselect;
			}
			return null;
		}

		/// <summary>
		/// Expands the group with this name. Unknown names and any exception are ignored.
		/// </summary>
		public void SetActiveModule(string s_module)
		{
			try 
			{
				if (Groups[s_module] != null)
				{
					Groups[s_module].Expanded = true;
				}
			}
			catch { }
		}

		/// <summary>
		/// On group change, an object-model group raises "ObjectModelGroupChanged" with its tag and
		/// its grid control as EventObject. Any other group raises "NavGroupChanged" with its tag
		/// and the tree's selected node when there is one. The "Lager" group also sets the visible
		/// button count to 0, even when the event has no subscribers.
		/// </summary>
		private void cJTNavBarControl_ActiveGroupChanged(object sender, DevExpress.XtraNavBar.NavBarGroupEventArgs e)
		{
			if (e.Group.Tag != null && e.Group.Tag.ToString().StartsWith("ObjectModelGroup") == true)
			{
				cJTEventArgs args = new cJTEventArgs("ObjectModelGroupChanged", e.Group.Tag.ToString());
				args.EventObject = ((NavigatorControlContainerBase)e.Group.ControlContainer).BelongingGridControl;

				if (jtnavtreechanged != null) 
				{
					jtnavtreechanged(sender, args);
				}
			}
			else
			{
				if (jtnavtreechanged != null) 
				{
					cNodeType nodetoselect = null;
					containertag ctag = e.Group.ControlContainer.Tag is containertag ? (containertag)e.Group.ControlContainer.Tag : new containertag();
					cJTTreeView ctl_tree = null;
					Control ctl = FindControlInContainer(e.Group.ControlContainer, ctag.TreeIndex, ctag.NoElements);
					if (ctl != null) 
					{
						if (ctl.GetType() == typeof(cJTTreeView)) 
						{
							ctl_tree = (cJTTreeView)ctl;
						}
						else if (ctl.GetType() == typeof(cJTPanelControl)) 
						{
							ctl_tree = (cJTTreeView)ctl.Controls[0];
						}
					}
					if (ctl_tree != null)
					{
						if (ctl_tree.SelectedNode != null) 
						{
							nodetoselect = (cNodeType)(WELDEBEX.cNodeType)ctl_tree.SelectedNode.Tag;
						}
					}
					// For AddOneButton groups the tag is the detaljvisning value, or the module
					// name when detaljvisning is empty.
					string groupReference = e.Group.Tag.ToString();
					if (nodetoselect != null) 
					{
						jtnavtreechanged(sender, new cJTEventArgs("NavGroupChanged", groupReference, nodetoselect));
					}
					else 
					{
						jtnavtreechanged(sender, new cJTEventArgs("NavGroupChanged", groupReference));
					}
				}
				if (e.Group.Name == "Lager")
				{
					this.NavigationPaneMaxVisibleGroups = 0;
				}
			}
		}

		private void ctl_search_jtsavedsearchadded(object sender, System.EventArgs e)
		{
			UpdateSavedSearches();
		}

		/// <summary>
		/// Reloads the shortcut lists of the "Shortcuts" and "Jobbplan" groups, casting each
		/// group's first control to cSearch. One try covers both, so a failure in the first group
		/// skips the second.
		/// </summary>
		public void UpdateSavedSearches()
		{
			try 
			{
				if (this.Groups["Shortcuts"] != null) 
				{
					cSearch ctl = (cSearch)this.Groups["Shortcuts"].ControlContainer.Controls[0];
					ctl.UpdateShortcutsList();
				}
				if (this.Groups["Jobbplan"] != null) 
				{
					cSearch ctl = (cSearch)this.Groups["Jobbplan"].ControlContainer.Controls[0];
					ctl.UpdateShortcutsList();
				}
			}
			catch {}
		}

		/// <summary>
		/// In the "RCM" and "Grovanalyse" groups, a "ShowSearchResult" event fills the group's tree
		/// list directly and is not forwarded. If the container's tag Name is neither
		/// "ListGridAsTreeSearch" nor "ListGridAsTreeLink", the event is dropped. All other events
		/// and groups are forwarded unchanged.
		/// </summary>
		private void ctl_search_jtperformsearch(object sender, System.EventArgs e)
		{
			if (this.ActiveGroup.Name == "RCM" || this.ActiveGroup.Name == "Grovanalyse") 
			{
				if (((cJTEventArgs)e).EventType == "ShowSearchResult") 
				{
					if(!(this.ActiveGroup.ControlContainer.Tag is containertag) ||
						(((containertag)this.ActiveGroup.ControlContainer.Tag).Name != "ListGridAsTreeSearch" && 
						!(((containertag)this.ActiveGroup.ControlContainer.Tag).Name == "ListGridAsTreeLink")))
					{
						return;
					}

					// Outer Panel1 is slot 1 in both the two- and three-element layouts. For
					// "ListGridAsTree…" kinds, AddOneButton fills the tree list before the search
					// or link panel, so it lands in slot 1.
					cJTTreeList ctl_treelist = (cJTTreeList)((cJTSplitContainerControl)this.ActiveGroup.ControlContainer.Controls[0]).Panel1.Controls[0];
					ctl_treelist.PopuLateList(((cJTSearchEventArgs)e).SearchDS, "RCM", true, false);
					return;
				}
			}
			if (jtnavtreechanged != null) 
			{
				jtnavtreechanged(sender,e);
			}
		}

		/// <summary>
		/// Returns the field names for a search panel. A numeric start parameter is looked up in
		/// brukersporringer, and if its category is "SIMPLE", the fieldvalue of each query part is
		/// returned. In every other case, including non-numeric input or a failed lookup, the list
		/// holds the start parameter itself.
		/// </summary>
		private ArrayList GetSimpleSearchModules(string s_startparam)
		{
			string s_query_type = "";
			try 
			{
				if (IsNumber(s_startparam))
				{
					activeconn.GetText("select kategori from brukersporringer where indeks = " + s_startparam, ref s_query_type);
				}
			}
			catch {}
			ArrayList al_fieldnames = new ArrayList();
			if (s_query_type == "SIMPLE") 
			{
				cUserQuery ixquery = new cUserQuery (activeconn, s_startparam);
				if (ixquery != null && ixquery.QryList != null && ixquery.QryList.Count > 0) 
				{
					for (int j = 0; j < ixquery.QryList.Count; j++)
					{
						cObject.PanQuery pq = (cObject.PanQuery)ixquery.QryList[j];
						al_fieldnames.Add(pq.fieldvalue);
					}
				}
			}
			else { al_fieldnames.Add(s_startparam); }
			return al_fieldnames;
		}

        /// <summary>
        /// Builds one group from a jtmoduler row. starttype is split at its first "_" into a kind
        /// and parameters. The kind is matched by substring, so one kind can fill several slots, in
        /// the order image, tree, tree list, external module, link, chart, shortcuts and search;
        /// "TreeSearch", for example, gives a tree in slot 1 and a search in slot 2. At most three
        /// slots exist. They are laid out in nested splits, and the slot numbers are stored on the
        /// container.
        /// </summary>
        private void AddOneButton(DataRow drow, string s_apptype)
        {
            this.onebtnmessage = "";
            string s_modul = drow["modul"].ToString();
            string s_ikonnavn = drow["ikonnavn"].ToString();
            string s_starttype = drow["starttype"].ToString();
            string s_detaljvisning = drow["detaljvisning"].ToString();
            string s_startparam = drow["startparam"].ToString();
            string s_navn = drow["modulnavn_" + cStartData.LangSuffix].ToString();
            NavBarGroup cgroup = new NavBarGroup();
            if (s_ikonnavn.Length > 0)
            {
                cgroup.SmallImageIndex = cJTIconLists.GetMenuIconIndex(s_ikonnavn);
            }
            cgroup.GroupClientHeight = 10;
            cgroup.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            string s_starttype_activeobject = s_starttype;
            string s_params = "";
            // For example, "TreeSearch_Hdr" gives the kind "TreeSearch" and the parameters "Hdr".
            // With no "_", the whole value is the kind and the parameters are empty.
            int n_pos = s_starttype.IndexOf("_");
            if (n_pos > 0)
            {
                s_starttype_activeobject = s_starttype.Substring(0, n_pos);
                s_params = s_starttype.Substring(n_pos + 1);
            }

            NavBarGroupControlContainer groupcontainer = new NavBarGroupControlContainer();
            groupcontainer.Name = s_modul;
            containertag ctag;
            ctag.Name = s_starttype_activeobject;
            ctag.ImageIndex = 0;
            ctag.LinkIndex = 0;
            ctag.NoElements = 0;
            ctag.SearchIndex = 0;
            ctag.TreeIndex = 0;
            ctag.TreeListIndex = 0;

            ArrayList al_fieldnames = null;
            // "MinSide" chooses its kind from the category of user query 110. Image and
            // simple-search categories also take their field list from that query. Any other
            // category leaves the kind as "MinSide", which matches none of the checks below, so
            // the group stays empty.
            if (s_starttype_activeobject == "MinSide")
            {
                cUserQuery ixquery = new cUserQuery(activeconn, "110");

                ctag.Name = "MinSide";
                bool b_has_fields = false;
                if (ixquery.ObjectCategory == "IMAGE")
                {
                    s_starttype_activeobject = "Image";
                }
                else if (ixquery.ObjectCategory == "IMG_SSEA")
                {
                    s_starttype_activeobject = "ImageSearch";
                    b_has_fields = true;
                }
                else if (ixquery.ObjectCategory == "SIMPSEARCH")
                {
                    s_starttype_activeobject = "Search";
                    b_has_fields = true;
                }
                else if (ixquery.ObjectCategory == "SHORTCUTS")
                {
                    s_starttype_activeobject = "ShortcutsList";
                }
                if (b_has_fields && ixquery.QryList.Count > 0)
                {
                    al_fieldnames = new ArrayList();
                    for (int j = 0; j < ixquery.QryList.Count; j++)
                    {
                        cObject.PanQuery pq = (cObject.PanQuery)ixquery.QryList[j];
                        al_fieldnames.Add(pq.fieldvalue);
                    }
                }
            }
            // Room for exactly three slots. positions holds their splitter positions, where 0
            // means the slot's default is used.
            Control ctl1 = null, ctl2 = null, ctl3 = null;
            ArrayList controls = new ArrayList();
            controls.Add(ctl1);
            controls.Add(ctl2);
            controls.Add(ctl3);
            int i_ctl = 0;
            ArrayList positions = new ArrayList();
            positions.Add(0);
            positions.Add(0);
            positions.Add(0);
            // Numbers after the second "_" of the parameters are read as positions. "Hdr_300"
            // gives 300. "Hdr_300_150_100" gives 300, 150 and 100. In "Hdr_300_150" the last
            // number is not read, because position 1 needs a "_" after it. Values that are not
            // numbers leave 0.
            if (s_params.IndexOf("_") > -1)
            {
                string s_sub_param = s_params.Substring(s_params.IndexOf("_") + 1);
                if (s_sub_param.IndexOf("_") > -1)
                {
                    try
                    {
                        positions[0] = Convert.ToInt32(s_sub_param.Substring(0, s_sub_param.IndexOf("_")));
                    }
                    catch { }
                    s_sub_param = s_sub_param.Substring(s_sub_param.IndexOf("_") + 1);
                    if (s_sub_param.IndexOf("_") > -1)
                    {
                        try
                        {
                            positions[1] = Convert.ToInt32(s_sub_param.Substring(0, s_sub_param.IndexOf("_")));
                        }
                        catch { }
                        s_sub_param = s_sub_param.Substring(s_sub_param.IndexOf("_") + 1);
                        if (s_sub_param.Length > 0)
                        {
                            try
                            {
                                positions[2] = Convert.ToInt32(s_sub_param);
                            }
                            catch { }
                        }
                    }
                }
                else if (s_sub_param.Length > 0)
                {
                    try
                    {
                        positions[0] = Convert.ToInt32(s_sub_param);
                    }
                    catch { }
                }
            }

            // Setup and nested-module kinds fill a single slot with a default position of 600.
            if (s_starttype_activeobject == "MinSideSetup")
            {
                MyPageSetup mps = new MyPageSetup(activeconn);
                mps.jtmypagesetupevent += new System.EventHandler(setup_jtmypagesetupevent);
                mps.Dock = System.Windows.Forms.DockStyle.Fill;
                i_ctl++;
                controls[i_ctl - 1] = mps;
                if (positions[i_ctl - 1].ToString() == "0")
                {
                    positions[i_ctl - 1] = 600;
                }
            }
            else if (s_starttype_activeobject == "SubModules")
            {
                // The text after the first "_" of starttype is used as the nested pane's
                // application type.
                cJTNavBarControl ctl = new cJTNavBarControl(activeconn, s_params);
                ctl.Dock = System.Windows.Forms.DockStyle.Fill;
                i_ctl++;
                controls[i_ctl - 1] = ctl;
                if (positions[i_ctl - 1].ToString() == "0")
                {
                    positions[i_ctl - 1] = 600;
                }
            }
            else
            {
                // Matches "Image" and "ImageSearch". The view's context menu offers an item that
                // adds a personal image.
                if (s_starttype_activeobject.IndexOf("Image") > -1)
                {
                    System.DateTime dtt1 = System.DateTime.Now;
                    userImageView = new cJTImageView("UserImage");
                    userImageView.Dock = System.Windows.Forms.DockStyle.Fill;
                    i_ctl++;
                    controls[i_ctl - 1] = userImageView;
                    ctag.ImageIndex = i_ctl;
                    groupcontainer.ContextMenuStrip = new ContextMenuStrip();
                    ToolStripMenuItem imageitem = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("LabelAddUserImage"));
                    imageitem.Tag = "AddPersonalImage";
                    groupcontainer.ContextMenuStrip.Items.Add(imageitem);
                    groupcontainer.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.ContextMenuStrip_ItemClicked);
                    System.DateTime dtt2 = System.DateTime.Now;
                    this.onebtnmessage += "Personlig bilde : " + (dtt2 - dtt1).TotalMilliseconds.ToString() + "\r\n";
                }
                // "ListGridAsTree" also contains "Tree", so it is excluded here and handled by the
                // tree-list branch.
                if (s_starttype_activeobject.IndexOf("Tree") > -1 && s_starttype_activeobject.IndexOf("ListGridAsTree") == -1)
                {
                    System.DateTime dtt3 = System.DateTime.Now;
                    ArrayList al_rotnodes = RootNodes(s_modul, "Node");
                    Control ctl = AddNodesToTreeView(al_rotnodes, s_modul);
                    if (ctl != null)
                    {
                        ctl.Padding = new Padding(5);
                        ctl.Height = 400;
                        ctl.Dock = System.Windows.Forms.DockStyle.Fill;
                        i_ctl++;
                        controls[i_ctl - 1] = ctl;
                        if (positions[i_ctl - 1].ToString() == "0")
                        {
                            positions[i_ctl - 1] = 400;
                        }
                        ctag.TreeIndex = i_ctl;
                    }
                    System.DateTime dtt4 = System.DateTime.Now;
                    this.onebtnmessage += s_starttype_activeobject + ": " + (dtt4 - dtt3).TotalMilliseconds.ToString() + "\r\n";
                }
                if (s_starttype_activeobject.IndexOf("ListGridAsTree") > -1)
                {
                    // Slot 1 here is what ctl_search_jtperformsearch fills with search results for
                    // RCM groups.
                    ArrayList al_rotnodes = RootNodes(s_modul, "Node");
                    Control ctl = AddNodesToTreeList(al_rotnodes);
                    if (ctl != null)
                    {
                        ctl.Padding = new Padding(5);
                        ctl.Height = 400;
                        ctl.Dock = System.Windows.Forms.DockStyle.Fill;
                        i_ctl++;
                        controls[i_ctl - 1] = ctl;
                        if (positions[i_ctl - 1].ToString() == "0")
                        {
                            positions[i_ctl - 1] = 400;
                        }
                        ctag.TreeListIndex = i_ctl;
                    }
                }
                if (s_starttype_activeobject.IndexOf("ExternalModule") > -1)
                {
                    ArrayList al_rotnodes = RootNodes(s_modul, "Node");
                    Control ctl = FindExternalModule(s_starttype_activeobject, al_rotnodes);
                    if (ctl != null)
                    {
                        ctl.Padding = new Padding(5);
                        ctl.Height = 400;
                        ctl.Dock = System.Windows.Forms.DockStyle.Fill;
                        i_ctl++;
                        controls[i_ctl - 1] = ctl;
                        if (positions[i_ctl - 1].ToString() == "0")
                        {
                            positions[i_ctl - 1] = 400;
                        }
                        // The external module is recorded as a tree list so that UpdateCurrentTree
                        // looks for it there.
                        ctag.TreeListIndex = i_ctl;
                    }
                }
                // One link label per "Link" root node, spaced 30 pixels apart from a top of 20.
                // The default position is the final offset plus 50; three links, for example, give
                // 110 + 50 = 160.
                if (s_starttype_activeobject.IndexOf("Link") > -1)
                {
                    cJTPanelControl ctl = new cJTPanelControl();
                    ctl.Dock = System.Windows.Forms.DockStyle.Fill;
                    ArrayList al_rotnodes = RootNodes(s_modul, "Link");
                    int n_pos_controls = 20;
                    for (int x = 0; x < al_rotnodes.Count; x++)
                    {
                        cJTLinkLabel ll = new cJTLinkLabel();
                        ll.Properties.ImageAlignment = DevExpress.Utils.HorzAlignment.Near;
                        ll.Properties.Image = cFDVImageRes.GetJTImage(((cNodeType)al_rotnodes[x]).NodeIconName);
                        ll.AutoSize = true;
                        ll.Width = 250;
                        ll.Top = n_pos_controls;
                        ll.Left = 10;
                        ll.Text = ((cNodeType)al_rotnodes[x]).NodeName;
                        ll.Tag = (cNodeType)al_rotnodes[x];
                        ll.Click += new System.EventHandler(lla_search_Click);
                        ctl.Controls.Add(ll);
                        n_pos_controls = n_pos_controls + 30;
                    }
                    i_ctl++;
                    controls[i_ctl - 1] = ctl;
                    if (positions[i_ctl - 1].ToString() == "0")
                    {
                        positions[i_ctl - 1] = n_pos_controls + 50;
                    }
                    ctag.LinkIndex = i_ctl;
                }
                if (s_starttype_activeobject.IndexOf("Chart") > -1)
                {
                    // s_startparam inneholder både typen og kpi som vises først. Denne må splittes opp i separate verdier først
                    string s_kpi = "kpichart";
                    string s_type = s_startparam;
                    n_pos = -1;
                    // "Type_Kpi" splits into the two values. Without "_", the whole value is the
                    // type and the KPI stays "kpichart".
                    n_pos = s_startparam.IndexOf("_");
                    if (n_pos > 0)
                    {
                        s_type = s_startparam.Substring(0, n_pos);
                        s_kpi = s_startparam.Substring(n_pos + 1);
                    }
                    string s_typeheader = "";
                    try
                    {
                        activeconn.GetText("select beskrivelse_" + cStartData.LangSuffix + " from jtmaltallstyper where mttype = '" + SqlText(s_type) + "'", ref s_typeheader);
                    }
                    catch { }
                    cJTKPIChart chart = new cJTKPIChart(activeconn, s_type, s_kpi, s_typeheader);
                    chart.Name = "kpichart";
                    // The chart is placed only if it was not disposed during construction.
                    if (!chart.IsDisposed)
                    {
                        chart.Dock = System.Windows.Forms.DockStyle.Fill;
                        i_ctl++;
                        controls[i_ctl - 1] = chart;
                        if (positions[i_ctl - 1].ToString() == "0")
                        {
                            positions[i_ctl - 1] = 400;
                        }

                        chart.BindChart();
                    }
                }
                if (s_starttype_activeobject.IndexOf("ShortcutsList") > -1)
                {
                    groupcontainer.Name = "ShortcutsList";
                    this.ctl_shortcut = new cSearch(activeconn, s_apptype, "ShortcutsList", s_modul);
                    this.ctl_shortcut.Name = "ctl_shortcut";
                    if (this.ctl_shortcut != null)
                    {
                        this.ctl_shortcut.jtperformsearch += new System.EventHandler(this.ctl_shortcut_jtperformsearch);
                        this.ctl_shortcut.jtsavedsearchadded += new System.EventHandler(this.ctl_search_jtsavedsearchadded);
                        i_ctl++;
                        controls[i_ctl - 1] = ctl_shortcut;
                        // The shortcut list always uses position 400, whatever value was parsed.
                        positions[i_ctl - 1] = 400;
                    }
                }
                // Matches every kind containing "Search", including "SearchAll", "ImageSearch" and
                // "TreeSearch". A field list from MinSide is kept; otherwise it comes from the
                // start parameter.
                if (s_starttype_activeobject.IndexOf("Search") > -1)
                {
                    System.DateTime dt1 = System.DateTime.Now;
                    string startsearchindex = null;
                    string s_header = s_params;
                    string s_height = "";
                    if (s_params.Length > 0)
                    {
                        int n_paramspos = s_params.IndexOf("_");
                        if (n_paramspos > 0)
                        {
                            s_header = s_params.Substring(0, n_paramspos);
                            s_height = s_params.Substring(n_paramspos + 1);
                        }
                        // The first part of the parameters names the saved search, as "Search_"
                        // plus that part.
                        startsearchindex = "Search_" + s_header;
                    }
                    if (al_fieldnames == null && s_startparam.Length > 0)
                    {
                        al_fieldnames = GetSimpleSearchModules(s_startparam);
                    }

                    string searchPanelType = "SimpSearch";
                    bool applyListButtons = true;
                    // Only "SearchAll" uses the full search panel; every other kind uses
                    // "SimpSearch".
                    if (s_starttype_activeobject == "SearchAll")
                    {
                        searchPanelType = "Search";
                        applyListButtons = true;
                    }

                    cSearch ctl_search = new cSearch(activeconn, s_apptype, searchPanelType, s_modul, al_fieldnames, startsearchindex, applyListButtons);
                    if (ctl_search != null)
                    {
                        ctl_search.jtperformsearch += new System.EventHandler(this.ctl_search_jtperformsearch);
                        ctl_search.jtsavedsearchadded += new System.EventHandler(this.ctl_search_jtsavedsearchadded);
                        ctl_search.SearchEvent = "PerformSearch_InModule";
                        int n_height = 0;
                        if (s_height.Length > 0 && s_params.Contains("_") == false)
                        {
                            try
                            {
                                n_height = Convert.ToInt32(s_height);
                            }
                            catch { }
                        }
                        // With no positive height the search gets 200 pixels, which also becomes
                        // its splitter position.
                        if (n_height > 0) { ctl_search.Height = n_height; }
                        else { ctl_search.Height = 200; n_height = 200; }
                        if (s_startparam.Length > 0)
                        {
                            string s_searchheader = "";
                            try
                            {
                                if (IsNumber(s_startparam))
                                {
                                    // For a numeric start parameter, the query's localized name
                                    // becomes the panel header.
                                    activeconn.GetText("select navn_" + cStartData.LangSuffix + " from brukersporringer where indeks = " + s_startparam, ref s_searchheader);
                                }
                            }
                            catch { }
                            ctl_search.SearchHeader = s_searchheader;
                        }
                        ctl_search.Dock = System.Windows.Forms.DockStyle.Fill;
                        i_ctl++;
                        controls[i_ctl - 1] = ctl_search;
                        positions[i_ctl - 1] = n_height;
                        ctag.SearchIndex = i_ctl;
                    }
                    System.DateTime dt2 = System.DateTime.Now;
                    this.onebtnmessage += s_starttype_activeobject + ": " + (dt2 - dt1).TotalMilliseconds.ToString() + "\r\n";
                }
                if (s_starttype_activeobject.StartsWith("Special") && s_params == "Fakt")
                {
                    // Added straight to the container and not counted as a slot.
                    groupcontainer.Controls.Add(new FaktHistChart());
                }
            }
            cgroup.Caption = s_navn;
            cgroup.ControlContainer = groupcontainer;
            // This tag is the group reference sent in "NavGroupChanged".
            if (s_detaljvisning.Length > 0)
            {
                cgroup.Tag = s_detaljvisning;
            }
            else
            {
                cgroup.Tag = s_modul;
            }
            // With three controls, the outer split (splitcontainer2) holds slot 1 and the inner
            // split, the inner split holds slots 2 and 3, and the splitters take positions 0 and
            // 1. With two controls, one split holds both and uses position 0.
            // FindControlInContainer relies on this shape.
            if (i_ctl > 1)
            {
                cJTSplitContainerControl splitcontainer1 = new cJTSplitContainerControl();
                splitcontainer1.Horizontal = false;
                splitcontainer1.Dock = System.Windows.Forms.DockStyle.Fill;
                splitcontainer1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
                if (i_ctl > 2)
                {
                    cJTSplitContainerControl splitcontainer2 = new cJTSplitContainerControl();
                    splitcontainer2.Horizontal = false;
                    splitcontainer2.Dock = System.Windows.Forms.DockStyle.Fill;
                    splitcontainer2.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
                    splitcontainer2.SplitterPosition = Convert.ToInt32(positions[0]);
                    splitcontainer1.SplitterPosition = Convert.ToInt32(positions[1]);
                    if (controls[0] != null)
                    {
                        splitcontainer2.Panel1.Controls.Add((Control)controls[0]);
                    }
                    splitcontainer2.Panel2.Controls.Add(splitcontainer1);
                    if (controls[1] != null)
                    {
                        splitcontainer1.Panel1.Controls.Add((Control)controls[1]);
                    }
                    if (controls[2] != null)
                    {
                        splitcontainer1.Panel2.Controls.Add((Control)controls[2]);
                    }
                    groupcontainer.Controls.Add(splitcontainer2);
                }
                else
                {
                    splitcontainer1.SplitterPosition = Convert.ToInt32(positions[0]);
                    if (controls[0] != null)
                    {
                        splitcontainer1.Panel1.Controls.Add((Control)controls[0]);
                    }
                    if (controls[1] != null)
                    {
                        splitcontainer1.Panel2.Controls.Add((Control)controls[1]);
                    }
                    groupcontainer.Controls.Add(splitcontainer1);
                }
            }
            else
            {
                if (controls[0] != null)
                {
                    groupcontainer.Controls.Add((Control)controls[0]);
                }
            }
            // NoElements must match the layout built above, or FindControlInContainer will walk
            // the wrong path.
            ctag.NoElements = i_ctl;
            groupcontainer.Tag = ctag;
            cgroup.Name = s_modul;
            this.Controls.Add(groupcontainer);
            this.Groups.Add(cgroup);
        }        

		/// <summary>
		/// A shortcut event that carries a node opens that node's user query by its code; any other
		/// event is forwarded.
		/// </summary>
		private void ctl_shortcut_jtperformsearch(object sender, System.EventArgs e)
		{
			cJTEventArgs evt = (cJTEventArgs)e;
			if (evt != null && evt.EventNode != null) 
			{
				ShowUserQuery(sender, evt.EventNode.NodeCode);
			}
			else 
			{
				if (jtnavtreechanged != null) 
				{
					jtnavtreechanged(sender,e);
				}
			}
		}

		/// <summary>
		/// Handles clicks on link labels, and only when the outgoing event has subscribers. Node
		/// types containing "UpdateListGrid" are ignored. "USERQUERY" opens the query. Types
		/// starting with "Search" temporarily replace the group's content with a search panel and a
		/// cancel button. Any other type is raised with the type as the event name.
		/// </summary>
		private void lla_search_Click(object sender, System.EventArgs e)
		{
			try 
			{
				if (jtnavtreechanged != null)
				{
					cNodeType ll_node = (cNodeType)((cJTLinkLabel)sender).Tag;
					if (ll_node.NodeType.IndexOf("UpdateListGrid") == -1)
					{
						if (ll_node.NodeType == "USERQUERY")
						{
							ShowUserQuery(sender,ll_node.NodeCode);
						}
						else if (ll_node.NodeType.Length > 5 && ll_node.NodeType.Substring(0, 6) == "Search") 
						{
							NavBarGroupControlContainer groupcontainer = this.ActiveGroup.ControlContainer;
							// In a LinkChart container the chart and the link panel are kept by
							// name; every container's controls are kept on the cancel button, so
							// that cancelling puts them back.
							if (groupcontainer.Tag.ToString() == "LinkChart") 
							{
								foreach (Control ctl in groupcontainer.Controls)
								{
									if (ctl.Name == "kpichart") 
									{
										this.activechart = (cJTKPIChart)ctl;
									}
									else if (ctl.Name == "LinksPanel") 
									{
										this.activepanel = (cJTPanelControl)ctl;
									}
								}
							}
							else 
							{
								this.activepanel = null;
								this.activechart = null;
							}
							// The current controls are copied before Clear so they stay reachable
							// on the cancel button's Tag for btn_Click.
							Control[] savedcontrols = new Control[groupcontainer.Controls.Count];
							groupcontainer.Controls.CopyTo(savedcontrols, 0);
							groupcontainer.Controls.Clear();
							ArrayList ll_ussys = new ArrayList();
							ll_ussys.Add(ll_node.NodeCode);
							// Searches on the node code as the only field, and the node type is
							// passed as the start search index.
							cSearch ctl_search = new cSearch(activeconn, s_apptype, "SimpSearch", null, ll_ussys, ll_node.NodeType);
							if (ctl_search != null)
							{
								ctl_search.jtperformsearch += new System.EventHandler(this.ctl_search_jtperformsearch);
								ctl_search.jtsavedsearchadded += new System.EventHandler(this.ctl_search_jtsavedsearchadded);
								ctl_search.SearchEvent = "PerformSearch_InModule";
								ctl_search.SearchHeader = ll_node.NodeName;
								groupcontainer.Controls.Add(ctl_search);
							}
							cJTPanelControl ctl_panel = new cJTPanelControl();
							ctl_panel.Dock = DockStyle.Top;
							ctl_panel.Height = 50;
							cJTButton ctl_button = new cJTButton();
							ctl_button.Text = cJTApplicationText.GetUserMessage("MCancel");
							ctl_button.Click += new EventHandler(this.btn_Click);
							ctl_button.Location = new System.Drawing.Point(10,10);
							ctl_button.Width = 100;
							ctl_button.Tag = savedcontrols;
							ctl_panel.Controls.Add(ctl_button);
							groupcontainer.Controls.Add(ctl_panel);
						}
						else 
						{
							cJTEventArgs evt = new cJTEventArgs(ll_node.NodeType, ll_node);
							jtnavtreechanged(sender, evt);
						}
					}
				}
			}
			catch (DatabaseException de) 
			{
				cUserMessage.ShowMessage(de.DatabaseMessage);
			}
			catch (Exception ee) 
			{
				cUserMessage.ShowMessage(ee.Message);
			}
		}

		/// <summary>
		/// Opens a saved user query by numeric id; non-numeric ids return without a message. Each
		/// row found becomes a node, and a "TreeNodeSelectedFromTree" event is raised for every
		/// node whose AllowShow is true.
		/// </summary>
		private void ShowUserQuery(object sender, string s_id)
		{
			try 
			{
				if (!IsNumber(s_id))
				{
					return;
				}
				DataSet ds = new DataSet();
				string s_sql = "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, objvariant, sql_tekst, objtabell " +
					" from brukersporringer where indeks = " + s_id;
				string s_krutt = activeconn.GetDataSet(ds, "brukersporringer", s_sql);
				if (s_krutt != "OK") 
				{
					throw new DatabaseException(s_krutt);
				}
				if (ds.Tables[0] != null) 
				{
					foreach (DataRow dr1 in ds.Tables[0].Rows)
					{
						cNodeType jtnode = new cNodeType(activeconn, dr1, "brukersporringer");
						if (jtnode.AllowShow) 
						{
							jtnavtreechanged(sender, new cJTEventArgs("TreeNodeSelectedFromTree", jtnode));
						}
					}
				}
			}
			catch (DatabaseException de) 
			{
				cUserMessage.ShowMessage(de.DatabaseMessage);
			}
			catch (Exception e) 
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}

		/// <summary>
		/// Undoes a Search link: it clears the group and puts back the controls saved on the
		/// button (for LinkChart, the chart and link panel first). The saved references are always
		/// dropped afterwards.
		/// </summary>
		private void btn_Click(object sender, System.EventArgs e)
		{
			NavBarGroupControlContainer groupcontainer = this.ActiveGroup.ControlContainer;
			groupcontainer.Controls.Clear();
			if (groupcontainer.Tag.ToString() == "LinkChart") 
			{
				if (this.activechart != null) 
				{
					groupcontainer.Controls.Add(this.activechart);
				}
				if (this.activepanel != null) 
				{
					groupcontainer.Controls.Add(this.activepanel);
				}
			}
			// Puts back the array that lla_search_Click stored on this button, in its original
			// order, so lookups by Controls[0] find the same control again.
			groupcontainer.Controls.AddRange((Control[])((Control)sender).Tag);
			this.activepanel = null;
			this.activechart = null;
		}

		private void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// The menu item belongs to an image group's container, but the add always goes to the
			// most recently created image view.
			userImageView.AddPersonelImage();
		}

		/// <summary>
		/// Reads this application type's modules ordered by indeks and adds a group for each row
		/// allowed by both CheckModule and CheckShowModule. "ObjektModule" rows go through
		/// AddObjectButton and all others through AddOneButton, with timing. Database or conversion
		/// errors are shown, and groups built before the error remain.
		/// </summary>
		private void InitializeJTModules()
		{
			string s_krutt="OK";
			try 
			{
				DataSet ds = new DataSet();
				activeconn.GetDataSet(ds,"jtmoduler", "select apptype, indeks, modul, modulnavn_no, modulnavn_en, modulnavn_se, modulnavn_de, " +
					"modulnavn_es, modulnavn_fr, ikonnavn, starttype, detaljvisning, startparam, startsql, jt6modul, modulrettighet from jtmoduler where apptype = '" + SqlText(s_apptype) + "' order by indeks");
				if (s_krutt != "OK") 
				{
					throw new DatabaseException(s_krutt);
				}
				int n_splits = 0;
				if (ds.Tables[0].Rows.Count > 0) 
				{
					no_of_modules = ds.Tables[0].Rows.Count;
					int n_max_buttons = -1;
					string s_max_visible = cStartData.GetJTParameter("MaxVisibleGroupButtons");
					if (s_max_visible != null && s_max_visible.Length > 0) 
					{
						// A non-numeric MaxVisibleGroupButtons throws here, and the catch below
						// reports it before any group is built.
						n_max_buttons = Convert.ToInt32(s_max_visible);
					}
					if (n_max_buttons > -1) 
					{
						n_splits = n_max_buttons;
					}
					else 
					{
						// Without the parameter, each row with indeks below 100 counts as a
						// visible button; indeks values 10, 20 and 150, for example, give 2.
						foreach (DataRow drow in ds.Tables[0].Rows) 
						{
							if (Convert.ToInt32(drow["indeks"]) < 100) {n_splits++;}
						}
					}
					// For example, 5 visible buttons give 850 − 5 × 26 = 720.
					no_of_modules = 850 - n_splits*26;
					foreach (DataRow drow in ds.Tables[0].Rows) 
					{
						if (cStartData.CheckModule(drow["jt6modul"].ToString()) && cStartData.CheckShowModule(drow["modulrettighet"].ToString())) 
						{
							if (drow["starttype"].ToString() == "ObjektModule") 
							{
								this.AddObjectButton(drow["modul"].ToString());
							}
							else 
							{
								System.DateTime dt0 = System.DateTime.Now;
								AddOneButton(drow, s_apptype);
								System.DateTime dt1 = System.DateTime.Now;
								this.timemessage += drow["modul"].ToString() + ": " + (dt1-dt0).TotalMilliseconds.ToString() + "\r\n" + this.onebtnmessage;
							}
						}
					}
					if (this.Groups.Count > 0)
					{
						this.Groups[0].Expanded = true;
						// The height handler is attached only to the first group and changes only
						// the "Minemapper" group, so it matters only when Minemapper comes first.
						this.Groups[0].CalcGroupClientHeight +=
							new DevExpress.XtraNavBar.NavBarCalcGroupClientHeightEventHandler(this.cJTNavBarControl_CalcGroupClientHeight);
					}
					// n_splits is either the configured maximum or the count of rows with indeks
					// below 100.
					this.NavigationPaneMaxVisibleGroups = n_splits;
				}
			}
			catch (DatabaseException de) 
			{
				cUserMessage.ShowMessage(de.DatabaseMessage);
			}
			catch (Exception e) 
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}

		private void cJTNavBarControl_CalcGroupClientHeight(object sender, DevExpress.XtraNavBar.NavBarCalcGroupClientHeightEventArgs e)
		{
			if (e.Group.Name == "Minemapper")
			{
				// Fixes the Minemapper group's client height at 80 pixels.
				e.Height = 80;
			}
		}

		private void setup_jtmypagesetupevent(object sender, System.EventArgs e)
		{
			if (jtnavtreechanged != null)
			{
				jtnavtreechanged(sender,e);
            }
        }

        /// <summary>
        /// Uses a null application type.
        /// </summary>
        public cJTNavBarControl(DatabaseHandler conn) : this(conn, null)
        { }

        /// <summary>
        /// Sets up the navigation-pane look, hooks the group-change handler and builds every group
        /// while layout is suspended. The total build time is then put at the front of timemessage.
        /// </summary>
        public cJTNavBarControl(DatabaseHandler conn, string s_apptype)
        {
            System.DateTime dt1 = System.DateTime.Now;
            this.SuspendLayout();
            activeconn = conn;
            this.s_apptype = s_apptype;
            this.Dock = DockStyle.Fill;
            OptionsNavPane.ExpandedWidth = 140;
            OptionsNavPane.ShowExpandButton = false;
            PaintStyleKind = DevExpress.XtraNavBar.NavBarViewKind.NavigationPane;
            this.Size = new System.Drawing.Size(140, 435);
            SkinExplorerBarViewScrollStyle = DevExpress.XtraNavBar.SkinExplorerBarViewScrollStyle.ScrollBar;
            TabIndex = 0;
            this.Text = "navBarControl1";
            View = new DevExpress.XtraNavBar.ViewInfo.SkinNavigationPaneViewInfoRegistrator();
            ActiveGroupChanged += new NavBarGroupEventHandler(this.cJTNavBarControl_ActiveGroupChanged);
            this.Click += new EventHandler(this.cJTNavBarControl_Click);
            SmallImages = cJTIconLists.MenuIcons;
            this.InitializeJTModules();
            this.ResumeLayout();
            System.DateTime dt2 = System.DateTime.Now;
            this.timemessage = "Total : " + (dt2 - dt1).TotalMilliseconds.ToString() + "\r\n" + this.timemessage;
        }

        private void cJTNavBarControl_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only "InitiativeNEW" creates a group; other module names add nothing. The navigator's
        /// container is added before its group, and its toolbar event goes to
        /// ButtonInDocumentsAndImagesIsClicked.
        /// </summary>
        private void AddObjectButton(string modulename)
        {
            if (modulename == "InitiativeNEW")
            {
                InitiativeNavigatorGroup item = new InitiativeNavigatorGroup();
                Controls.Add(item.NavigationContainer);
                Groups.Add(item.NavigationGroup);
                item.TriggerEventInSeldaNexs += new EventHandler(this.ButtonInDocumentsAndImagesIsClicked);
            }
        }

        private void ButtonInDocumentsAndImagesIsClicked(object sender, EventArgs e)
        {
            DocumentsAndImagesHelper documentsAndImagesHelper = new DocumentsAndImagesHelper();
            // The event arguments must be DocumentAndImagesEventArgs; any other type makes this
            // cast throw.
            DocumentsAndImages.Views.DocumentAndImagesEventArgs args = (DocumentsAndImages.Views.DocumentAndImagesEventArgs)e;

            // Sends the "NewRel_Doc" toolbar action with the current dataset and initiative id.
            documentsAndImagesHelper.DocumentsToolbarClicked("NewRel_Doc", args.CurrentDataSet, args.CurrentInitiativeId);
        }
	}
}
