/*
 * Presents a modal list-of-values picker whose content depends on the type string given to the
 * full constructor. "MDB", "JTMediaS" and "JTDocS" get an explorer control, types starting with
 * "FOLDER" and longer than six characters get a cLOVTree, and other types get a list box filled
 * from a SELECT query or from built-in rows, except "OBJECT_LOV", which gets neither. Callers read
 * ChosenNode, ChosenNodes and Chosenrow after the dialog closes. OK, double-click and Return run
 * SetChosenRow, while explorer exits arrive through jtexpl_closes. Every path that closes the
 * dialog first writes back the cObjectWindow.AlwaysOnTop value saved at construction.
 */
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using QuadaNix;

namespace SeldaNex
{
	public class cLOV : cJTRibbonFormWindow
	{
		private cJTButton btnOK;

		/// <summary>
		/// Inverse of btnAdd.Checked as read in btnAdd_Click, passed to the tree as its ControlDown
		/// state.
		/// </summary>
		private bool b_addclickedmanually;

		private cJTButton btnCancel;

		private DevExpress.XtraEditors.CheckButton btnAdd;

		private cJTButton btnRemove;

		private DevExpress.XtraEditors.ListBoxControl jtlist;

		private cLOVTree jttreeview;

		private DataRow chosenrow;

		private cNodeType chosennode;

		/// <summary>
		/// In list mode this holds just the one node built from the selection; in tree and explorer
		/// mode it holds the nodes those views reported.
		/// </summary>
		private ArrayList chosennodes;

		private string lovtype;

		private cJTPanelControl thispanel;

		private cJTExplorerTL jtexplorer;

		private cDBConn activeconn;

		/// <summary>
		/// The shared cObjectWindow.AlwaysOnTop value from when the dialog was built, written back
		/// before the dialog closes or forwards an exit to the explorer.
		/// </summary>
		private string alwaysontop_old;

		public ArrayList ChosenNodes
		{
			get
			{
				return this.chosennodes;
			}
		}

		public cNodeType ChosenNode
		{
			get
			{
				return this.chosennode;
			}
		}
        
		public DataRow Chosenrow
		{
			get
			{
				return this.chosenrow;
			}
		}
        
		/// <summary>
		/// Puts OK and Cancel on the panel at y=560. In multiselect mode it also adds the Add
		/// toggle at y=600 and raises the client height from 690 to 730. It reads b_multiselect, so
		/// the full constructor sets that field first. It also runs after the constructor's first
		/// ClientSize assignment, so its 440-wide size is the one the list and tree dialogs keep.
		/// </summary>
		private void InitializeComponent()
		{
			this.thispanel = new cJTPanelControl();
			this.thispanel.Dock = DockStyle.Fill;
			this.thispanel.Height = 600;
			base.Icon = cJTIconLists.getFormIcon();
			this.btnOK = new cJTButton();
			this.btnCancel = new cJTButton();
			base.SuspendLayout();
			this.btnOK.Location = new Point(40, 560);
			this.btnOK.AllowFocus = false;
			this.btnOK.Name = "ok";
			this.btnOK.Size = new Size(100, 30);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = cJTApplicationText.GetUserMessage("OK");
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Location = new Point(300, 560);
			this.btnCancel.AllowFocus = false;
			this.btnCancel.Name = "avbryt";
			this.btnCancel.Size = new Size(100, 30);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = cJTApplicationText.GetUserMessage("CANCEL");
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			int height = 690;
			if (this.b_multiselect)
			{
				this.btnAdd = new DevExpress.XtraEditors.CheckButton();
				this.btnAdd.Location = new Point(40, 600);
				this.btnAdd.AllowFocus = false;
				this.btnAdd.Name = "add";
				this.btnAdd.Size = new Size(100, 30);
				this.btnAdd.TabIndex = 2;
				this.btnAdd.Text = cJTApplicationText.GetUserMessage("ADDToLOV");
				this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
				height = 730;
				this.thispanel.Controls.Add(this.btnAdd);
			}
			base.AutoScaleBaseSize = new Size(6, 15);
			base.ClientSize = new Size(440, height);
			this.thispanel.Controls.Add(this.btnCancel);
			this.thispanel.Controls.Add(this.btnOK);
			base.Name = "JTVerdiliste";
			this.Text = cJTApplicationText.GetUserMessage("LabelValidValues");
			base.ResumeLayout(false);
		}
        
		private void btnRemove_Click(object sender, EventArgs e)
		{
			if (this.jttreeview != null)
			{
				this.jttreeview.RemoveChosenRow();
			}
		}
        
		/// <summary>
		/// Sets the tree's ControlDown to the inverse of Checked as seen here. This is the same
		/// state that jttreeview_jtlovtreekcontroldown mirrors back onto the button.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			if (this.btnAdd.Checked)
			{
				this.b_addclickedmanually = false;
			}
			else
			{
				this.b_addclickedmanually = true;
			}
			if (this.jttreeview != null)
			{
				this.jttreeview.ControlDown = this.b_addclickedmanually;
			}
		}
        
		public cLOV()
		{
			this.InitializeComponent();
		}
        
		/// <summary>
		/// Each shorter constructor ends in the eight-argument one, with single selection and null
		/// existing ids and object id. Only the parameterless one skips it and calls
		/// InitializeComponent directly.
		/// </summary>
		public cLOV(cDBConn conn, string sSQL) : this(conn, sSQL, null)
		{
		}
        
		public cLOV(cDBConn conn, string sSQL, string sLOVType) : this(conn, sSQL, sLOVType, null)
		{
		}
        
		public cLOV(cDBConn conn, string sSQL, string sLOVType, string s_table) : this(conn, sSQL, sLOVType, s_table, null)
		{
		}
        
		public cLOV(cDBConn conn, string sSQL, string sLOVType, string s_table, string s_topelement) : this(conn, sSQL, sLOVType, s_table, s_topelement, false, null, null)
		{
		}
		public cLOV(cDBConn conn, string sSQL, string sLOVType, string s_table, string s_topelement, bool b_ms) : this(conn, sSQL, sLOVType, s_table, s_topelement, b_ms, null, null)
		{
		}
		/// <summary>
		/// Field initializers run before any constructor body, so this stays false until the full
		/// constructor copies b_ms into it, ahead of InitializeComponent.
		/// </summary>
		private bool b_multiselect = false;
        
		/// <summary>
		/// Picks the ribbon layout, then a content view, from sLOVType. The explorer branches
		/// replace the ClientSize set here with twice the detail width, and InitializeComponent
		/// replaces it in the list and tree branches. An exception goes to
		/// cUserMessage.ExceptionHandling, and the form is left as far as it got, without
		/// AddRibbon.
		/// </summary>
		public cLOV(cDBConn conn, string sSQL, string sLOVType, string s_table, string s_topelement, bool b_ms, List<int> existing, string s_objid)
		{
			this.b_multiselect = b_ms;
			try
			{
				this.alwaysontop_old = cObjectWindow.AlwaysOnTop;
				if (sLOVType == "MDB" || sLOVType == "JTMediaS")
				{
					base.InitializeRibbonForm("JTMediaS");
				}
				else
				{
					if (sLOVType == "JTDocS")
					{
						base.InitializeRibbonForm("JTDocS");
					}
					else
					{
						base.InitializeRibbonForm("LOVSTD");
					}
				}
				this.activeconn = conn;
				this.lovtype = sLOVType;
				base.ClientSize = new Size(cJTWinLayout.DetailWidth / 2, cJTWinLayout.DetailHeight / 2);
				base.StartPosition = FormStartPosition.CenterParent;
				base.KeyDown += new KeyEventHandler(this.cLOV_KeyDown);
				if (sLOVType == "MDB" || sLOVType == "JTMediaS")
				{
					base.Icon = cJTIconLists.getFormIcon();
					base.AutoScaleBaseSize = new Size(6, 15);
					base.ClientSize = new Size(2 * cJTWinLayout.DetailWidth, cJTWinLayout.DetailHeight);
					base.Name = "JTVerdiliste";
					this.Text = cJTApplicationText.GetUserMessage("LabelImageLOV");
					base.jtdialogenter += new EventHandler(this.cLOV_jtdialogenter);
					this.jtexplorer = new cJTExplorerTL();
					this.jtexplorer.Dock = DockStyle.Fill;
					this.jtexplorer.BeginInit();
					this.jtexplorer.SuspendLayout();
					this.jtexplorer.InitializeJTExplorer(this, "JTMediaS");
					this.jtexplorer.jtexpl_closes += new EventHandler(this.jtexplorer_jtexpl_closes);
					base.Controls.Add(this.jtexplorer);
					this.jtexplorer.EndInit();
					this.jtexplorer.ResumeLayout(false);
				}
				else
				{
					if (sLOVType == "JTDocS")
					{
						base.Icon = cJTIconLists.getFormIcon();
						base.AutoScaleBaseSize = new Size(6, 15);
						base.ClientSize = new Size(2 * cJTWinLayout.DetailWidth, cJTWinLayout.DetailHeight);
						base.Name = "JTVerdiliste";
						this.Text = cJTApplicationText.GetUserMessage("LabelDocLOV");
						base.jtdialogenter += new EventHandler(this.cLOV_jtdialogenter);
						this.jtexplorer = new cJTExplorerTL();
						this.jtexplorer.Dock = DockStyle.Fill;
						this.jtexplorer.BeginInit();
						this.jtexplorer.SuspendLayout();
						this.jtexplorer.InitializeJTExplorer(this, "JTDocS");
						this.jtexplorer.jtexpl_closes += new EventHandler(this.jtexplorer_jtexpl_closes);
						base.Controls.Add(this.jtexplorer);
						this.jtexplorer.EndInit();
						this.jtexplorer.ResumeLayout(false);
					}
					else
					{
						// The length check guards Substring and sends a bare "FOLDER" to the list
						// branch. "FOLDER_J", with eight characters, gets the tree, which also
						// receives the existing ids and object id.
						if (sLOVType != null && sLOVType.Length > 6 && sLOVType.Substring(0, 6) == "FOLDER")
						{
							this.InitializeComponent();
							this.jttreeview = new cLOVTree(conn, sLOVType, true, existing, s_objid);
							this.jttreeview.Location = new Point(0, 0);
							this.jttreeview.Dock = DockStyle.Top;
							this.jttreeview.Height = 530;
							this.jttreeview.TabIndex = 3;
							this.jttreeview.jtlovtreedoubleclick += new EventHandler(this.jttreeview_DoubleClick);
							this.jttreeview.jtlovtreekeydown += new EventHandler(this.jttreeview_KeyDown);
							this.jttreeview.jtlovtreekcontroldown += new EventHandler(this.jttreeview_jtlovtreekcontroldown);
							this.thispanel.Controls.Add(this.jttreeview);
							base.Controls.Add(this.thispanel);
							base.ActiveControl = this.jttreeview;
							this.jttreeview.Focus();
						}
						else
						{
							// For "OBJECT_LOV" no panel or list is built, so only the ribbon is
							// added.
							if (!(sLOVType == "OBJECT_LOV"))
							{
								this.InitializeComponent();
								DataSet listData = this.GetListData(sSQL, s_table);
								// An optional first row is placed ahead of the query results. For
								// LOV2, "A.Alpha" splits at its first dot into code "A" in column
								// 0 and text "Alpha" in column 1; a value without a dot adds
								// nothing. For LOV1, a non-empty value goes whole into column 0.
								if (s_topelement != null)
								{
									if (sLOVType == "LOV2")
									{
										int dotIndex = s_topelement.IndexOf('.');
										if (dotIndex != -1)
										{
											listData.Tables[0].Rows.InsertAt(listData.Tables[0].NewRow(), 0);
											listData.Tables[0].Rows[0][0] = s_topelement.Substring(0, dotIndex);
											listData.Tables[0].Rows[0][1] = s_topelement.Substring(dotIndex + 1);
										}
									}
									else
									{
										if (sLOVType == "LOV1" && s_topelement.Length > 0)
										{
											listData.Tables[0].Rows.InsertAt(listData.Tables[0].NewRow(), 0);
											listData.Tables[0].Rows[0][0] = s_topelement;
										}
									}
								}
								this.jtlist = new DevExpress.XtraEditors.ListBoxControl();
								this.jtlist.DataSource = listData.Tables[0];
								// With two or more columns the second is displayed and the first
								// is the value; a one-column result displays and returns the same
								// column.
								if (listData.Tables[0].Columns.Count > 1)
								{
									this.jtlist.DisplayMember = listData.Tables[0].Columns[1].ColumnName;
								}
								else
								{
									this.jtlist.DisplayMember = listData.Tables[0].Columns[0].ColumnName;
								}
								this.jtlist.ValueMember = listData.Tables[0].Columns[0].ColumnName;
								this.jtlist.DoubleClick += new EventHandler(this.list_DoubleClick);
								this.jtlist.Location = new Point(0, 0);
								this.jtlist.Dock = DockStyle.Top;
								this.jtlist.Height = 530;
								this.jtlist.TabIndex = 3;
								this.jtlist.KeyDown += new KeyEventHandler(this.jtlist_KeyDown);
								this.thispanel.Controls.Add(this.jtlist);
								base.Controls.Add(this.thispanel);
							}
						}
					}
				}
				this.AddRibbon();
			}
			catch (Exception exc)
			{
				cUserMessage.ExceptionHandling(exc);
			}
		}
        
		/// <summary>
		/// Keeps the Add toggle in step with the tree's "ControlDown" and "ControlUp" events. Other
		/// event types change nothing, and so does single-select mode, where btnAdd is null.
		/// </summary>
		private void jttreeview_jtlovtreekcontroldown(object sender, EventArgs e)
		{
			if (this.btnAdd != null)
			{
				if (((cJTEventArgs)e).EventType == "ControlDown")
				{
					this.btnAdd.Checked = true;
				}
				else
				{
					if (((cJTEventArgs)e).EventType == "ControlUp")
					{
						this.btnAdd.Checked = false;
					}
				}
			}
		}
        
		private void cLOV_KeyDown(object sender, KeyEventArgs e)
		{
		}
        
		private void jtlist_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				this.DoubleClickEvent();
			}
		}
        
		private void list_DoubleClick(object sender, EventArgs e)
		{
			this.DoubleClickEvent();
		}
        
		/// <summary>
		/// An "Exit" with a non-empty object list replaces ChosenNodes with those nodes, converted
		/// to this namespace's cNodeType, and leaves ChosenNode unchanged. An "Exit" with an empty
		/// list clears the selection but still returns OK. Any other event, or a null list, clears
		/// it and returns Cancel.
		/// </summary>
		private void jtexplorer_jtexpl_closes(object sender, EventArgs e)
		{
			// The explorer (QuadaNix) closes with FDVSQL's event arguments and nodes.
			if (((FDVSQL.cJTEventArgs)e).EventType == "Exit" && ((FDVSQL.cJTEventArgs)e).EventObjects != null)
			{
				if (((FDVSQL.cJTEventArgs)e).EventObjects.Count > 0)
				{
					if (this.chosennodes == null)
					{
						this.chosennodes = new ArrayList();
					}
					this.chosennodes.Clear();
					for (int i = 0; i < ((FDVSQL.cJTEventArgs)e).EventObjects.Count; i++)
					{
						this.chosennodes.Add((cNodeType)(FDVSQL.cNodeType)((FDVSQL.cJTEventArgs)e).EventObjects[i]);
					}
				}
				else
				{
					this.chosennode = null;
					this.chosenrow = null;
					if (this.chosennodes != null)
					{
						this.chosennodes.Clear();
					}
				}
				cObjectWindow.AlwaysOnTop = this.alwaysontop_old;
				base.DialogResult = DialogResult.OK;
			}
			else
			{
				this.chosennode = null;
				this.chosenrow = null;
				if (this.chosennodes != null)
				{
					this.chosennodes.Clear();
				}
				cObjectWindow.AlwaysOnTop = this.alwaysontop_old;
				base.DialogResult = DialogResult.Cancel;
			}
			base.Close();
		}
        
		/// <summary>
		/// Turns a dialog-enter event into an explorer exit request. "Return" becomes
		/// "Exit_Return", "Return_Revisions" becomes "Exit_Return_Revisions", and anything else
		/// becomes plain "Exit".
		/// </summary>
		private void cLOV_jtdialogenter(object sender, EventArgs e)
		{
			string eventType = ((cJTEventArgs)e).EventType;
			cJTEventArgs args = new cJTEventArgs();
			args.EventType = "Exit";
			if (eventType == "Return" || eventType == "Return_Revisions")
			{
				args.EventType = "Exit_" + eventType;
			}
			cObjectWindow.AlwaysOnTop = this.alwaysontop_old;
			this.jtexplorer.ExplorerEvent(sender, args);
		}
        
		/// <summary>
		/// Does the same translation for ribbon clicks: only an item tagged "RegisterRel" sends
		/// "Exit_Return". The clicked item must carry a non-null Tag.
		/// </summary>
		private void det_toolstrip_ItemClicked(object sender, EventArgs e)
		{
			string tag = ((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag.ToString();
			cJTEventArgs args = new cJTEventArgs();
			args.EventType = "Exit";
			if (tag == "RegisterRel")
			{
				args.EventType = "Exit_Return";
			}
			cObjectWindow.AlwaysOnTop = this.alwaysontop_old;
			this.jtexplorer.ExplorerEvent(sender, args);
		}
        
		/// <summary>
		/// Supplies fixed rows for non-SQL keys. For "JobbStatusJP" it creates a kode/beskrivelse
		/// table when the set has none, then appends five rows coded B, F, C, A and R in that
		/// order. Other keys add nothing.
		/// </summary>
		private void GetLOVData(ref DataSet ds, string sSQL)
		{
			if (sSQL == "JobbStatusJP")
			{
				if (ds.Tables.Count == 0)
				{
					DataTable table = ds.Tables.Add();
					table.Columns.Add("kode");
					table.Columns.Add("beskrivelse");
				}
				DataRow dataRow = ds.Tables[0].NewRow();
				dataRow["kode"] = "B";
				dataRow["beskrivelse"] = "Beregnet";
				ds.Tables[0].Rows.Add(dataRow);
				dataRow = ds.Tables[0].NewRow();
				dataRow["kode"] = "F";
				dataRow["beskrivelse"] = "Forfalt";
				ds.Tables[0].Rows.Add(dataRow);
				dataRow = ds.Tables[0].NewRow();
				dataRow["kode"] = "C";
				dataRow["beskrivelse"] = "Bestilt";
				ds.Tables[0].Rows.Add(dataRow);
				dataRow = ds.Tables[0].NewRow();
				dataRow["kode"] = "A";
				dataRow["beskrivelse"] = "Planlagt";
				ds.Tables[0].Rows.Add(dataRow);
				dataRow = ds.Tables[0].NewRow();
				dataRow["kode"] = "R";
				dataRow["beskrivelse"] = "Rest";
				ds.Tables[0].Rows.Add(dataRow);
			}
		}
        
		/// <summary>
		/// Text counts as SQL only when its first six characters match "SELECT" in any case, and
		/// the length check guards Substring. The query passes through ReplaceSQLText and loads
		/// into s_tab, or into "Koder" when s_tab is null. A reply other than "OK" is shown as a
		/// message, and the data set is returned as far as it was filled.
		/// </summary>
		private DataSet GetListData(string sSQL, string s_tab)
		{
			string errmess = "OK";
			DataSet ds = new DataSet();
			try
			{
				string tablename = s_tab;
				if (tablename == null)
				{
					tablename = "Koder";
				}
				if (sSQL != null && sSQL.Length > 5 && sSQL.Substring(0, 6).ToUpper() == "SELECT")
				{
					errmess = this.activeconn.GetDataSet(ref ds, tablename, cJTGetDataLists.ReplaceSQLText(this.activeconn, sSQL, "", "", "LOV", null));
					if (errmess != "OK")
					{
						throw new cDBException(errmess);
					}
				}
				else
				{
					this.GetLOVData(ref ds, sSQL);
				}
			}
			catch (cDBException ex)
			{
				cUserMessage.ShowMessage(ex.JTMessage);
			}
			return ds;
		}
        
		/// <summary>
		/// List mode always succeeds: it builds a "KODER" node from the selected value and
		/// displayed text, makes it the only entry of ChosenNodes, and leaves Chosenrow unchanged.
		/// Tree mode copies the tree's results on success and clears them on failure, with sError
		/// coming from the tree. With neither view, as in explorer mode, it returns true and
		/// changes nothing.
		/// </summary>
		private bool SetChosenRow(ref string sError)
		{
			bool result = true;
			if (this.jtlist != null)
			{
				this.chosennode = new cNodeType();
				this.chosennode.NodeCode = this.jtlist.SelectedValue.ToString();
				this.chosennode.NodeType = "KODER";
				this.chosennode.ObjectCategory = "";
				this.chosennode.NodeName = ((DataRowView)this.jtlist.SelectedItem)[this.jtlist.DisplayMember].ToString();
				if (this.chosennodes == null)
				{
					this.chosennodes = new ArrayList();
				}
				this.chosennodes.Clear();
				this.chosennodes.Add(this.chosennode);
			}
			else
			{
				if (this.jttreeview != null)
				{
					result = this.jttreeview.SetChosenRow(ref sError);
					if (result)
					{
						this.chosennode = this.jttreeview.ChosenNode;
						this.chosenrow = this.jttreeview.Chosenrow;
						this.chosennodes = this.jttreeview.ChosenNodes;
					}
					else
					{
						this.chosennode = null;
						this.chosenrow = null;
						if (this.chosennodes != null)
						{
							this.chosennodes.Clear();
						}
						result = false;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Serves double-click and Return in both the list and the tree. It closes with OK only
		/// after a successful selection; otherwise the dialog stays open without a message.
		/// </summary>
		private void DoubleClickEvent()
		{
			string error = "";
			if (this.SetChosenRow(ref error))
			{
				cObjectWindow.AlwaysOnTop = this.alwaysontop_old;
				base.DialogResult = DialogResult.OK;
				base.Close();
			}
		}
        
		private void jttreeview_DoubleClick(object sender, EventArgs e)
		{
			this.DoubleClickEvent();
		}
        
		private void jttreeview_KeyDown(object sender, EventArgs e)
		{
			KeyEventArgs keyEventArgs = (KeyEventArgs)e;
			if (keyEventArgs.KeyCode == Keys.Return)
			{
				this.DoubleClickEvent();
			}
		}
        
		private void jtlistview_DoubleClick(object sender, EventArgs e)
		{
			this.DoubleClickEvent();
		}
        
		private void jtlistview_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				this.DoubleClickEvent();
			}
		}
        
		/// <summary>
		/// On failure the message key depends on lovtype. "FOLDER_U_C" uses the tree's error text
		/// itself as the key, and any type not listed gets "LOVNOTCHOSEN".
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			string error = "";
			if (this.SetChosenRow(ref error))
			{
				cObjectWindow.AlwaysOnTop = this.alwaysontop_old;
				base.DialogResult = DialogResult.OK;
				base.Close();
			}
			else
			{
				if (this.lovtype == "FOLDER_J")
				{
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("LOVJOBNOTCHOSEN"));
				}
				else
				{
					if (this.lovtype == "FOLDER_U")
					{
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("LOVROOTNODECHOSEN"));
					}
					else
					{
						if (this.lovtype == "FOLDER_U_C")
						{
							cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage(error));
						}
						else
						{
							if (this.lovtype == "FOLDER_T")
							{
								cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("LOVTEMPLETNOTCHOSEN"));
							}
							else
							{
								if (this.lovtype == "FOLDER_U_SPKT")
								{
									cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("LOVCHECKLISTITEMNOTCHOSEN"));
								}
								else
								{
									if (this.lovtype == "FOLDER_U_COND")
									{
										cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("LOVCONDPARAMNOTCHOSEN"));
									}
									else
									{
										if (this.lovtype == "FOLDER_U_COUN")
										{
											cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("LOVCOUNTERNOTCHOSEN"));
										}
										else
										{
											if (this.lovtype == "FOLDER_U_METE")
											{
												cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("LOVMETERNOTCHOSEN"));
											}
											else
											{
												if (this.lovtype == "FOLDER_DAM")
												{
													cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("LOVDAMPARTNOTCHOSEN"));
												}
												else
												{
													if (this.lovtype == "FOLDER_EIE")
													{
														cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("LOVEIENOTCHOSEN"));
													}
													else
													{
														cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("LOVNOTCHOSEN"));
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
        
		/// <summary>
		/// Clears ChosenNode and Chosenrow but leaves ChosenNodes untouched, so only the Cancel
		/// result marks the dialog as abandoned.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.chosennode = null;
			this.chosenrow = null;
			cObjectWindow.AlwaysOnTop = this.alwaysontop_old;
			base.DialogResult = DialogResult.Cancel;
			base.Close();
		}
	}
}
