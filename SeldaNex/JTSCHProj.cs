/*
 * Builds pick-from-tree dialogs and a scheduler window on the shared ribbon form, plus a
 * property-grid editor for one node and a wrapper around an external document browser. TekOkLOV
 * reads root-node rows for one module and variant and keeps those the user's module rights allow.
 * It passes the resulting cNodeType list to TekOkForms, which builds a searchable tree. When the
 * tree reports an update, TekOkForms re-raises it and TekOkLOV keeps that event's node as the
 * single chosen node, which callers read after OK sets DialogResult. cJTSchedulerForm hosts a
 * cJTScheduler, closes with OK when a person is selected or added, and rebuilds the scheduler when
 * the ribbon asks to show resources.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraScheduler;
using System.Resources;

using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using JTWin32;
using QuadaNix;

namespace SeldaNex
{
	/// <summary>
	/// Summary description for TekOkLOV.
	/// </summary>
	public class TekOkLOV: cJTRibbonFormWindow
	{
		/// <summary>
		/// Used by RootNodes, so the constructor assigns it before loading the root nodes.
		/// </summary>
		protected cDBConn activeconn;
        
		/// <summary>
		/// Holds at most one node, the last one the tree reported; it stays null until the first
		/// tree event, and both ChosenNodes and SelectedNodes return this same list.
		/// </summary>
		private ArrayList al_nodes;
		private System.EventHandler br;
		public  event System.EventHandler jtdialogok
		{
			// Each add wraps the handler in a new delegate; remove still finds it because
			// delegates with the same target and method compare equal.
			add {br += new System.EventHandler(value);}
			remove{br -= new System.EventHandler(value);}
		}

		private TekOkForms tekokfrm;
		private bool b_islistofvalues;
		
		public ArrayList ChosenNodes
		{
			get{return al_nodes;}
		}
		public ArrayList SelectedNodes
		{
			get{return al_nodes;}
		}
		

		
		/// <summary>
		/// Selects jtrotnoder rows whose modul and rotnodevariant match the arguments, ordered by
		/// indeks, and turns each row that passes cStartData.CheckModule into a root cNodeType. Any
		/// exception is shown to the user, and the nodes built so far are returned.
		/// </summary>
		private ArrayList RootNodes(string s_newtype, string s_nodetype)
		{
			ArrayList jtnodes = new ArrayList();

			string s_msg;
			s_msg = "OK";
			try
			{
				DataSet ds;
				ds = new DataSet();
				// select_stmt and source_table come back as empty literals, so SQLText and
				// ObjTable are empty and the ObjectFieldName branch below is skipped for these
				// rows.
				activeconn.GetDataSet(ref ds ,"jtrotnoder", "select modul, rotnodekategori, rotnodenivaa, rotnodetype, rotnodevariant, rotnodenavn_no, rotnodenavn_en, rotnodenavn_se, rotnodenavn_de, rotnodenavn_es, rotnodenavn_fr, rotnodekode, " +
					" canexpand, userqueryid, icon1, icon2, modulrettighet, '' as select_stmt, '' as source_table from jtrotnoder where modul = '" + s_newtype + "'" +
					" and rotnodevariant = '" + s_nodetype + "' order by indeks");

				if (s_msg != "OK")
				{
					throw (new cDBException(s_msg));
				}

				bool bfirst;
				bfirst = true;
				string s_qid;
				s_qid = "";

				if ((ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
				{
					cNodeType jtnode;
					foreach(DataRow dr in ds.Tables[0].Rows)
					{
						if (cStartData.CheckModule(dr["modulrettighet"].ToString()))
						{
							if (bfirst)
							{
								s_qid = dr["userqueryid"].ToString();
							}
							jtnode = new cNodeType();
							// The column name is built from the language suffix; for example,
							// suffix "en" reads rotnodenavn_en. The query selects only the no, en,
							// se, de, es and fr variants.
							jtnode.NodeName = dr["rotnodenavn_"+ cStartData.LangSuffix].ToString(); 
							jtnode.ObjectCategory = dr["rotnodekategori"].ToString();
							jtnode.ObjectCatType = dr["rotnodevariant"].ToString();
							jtnode.NodeType = dr["rotnodetype"].ToString();
							// An empty or non-numeric level throws here and ends the loop through
							// the generic catch, keeping the nodes added before that row.
							jtnode.NodeLevel = Convert.ToInt32(dr["rotnodenivaa"].ToString());
							jtnode.NodeCode = dr["rotnodekode"].ToString();
							jtnode.ShowList = true;
							jtnode.DspName = dr["rotnodenavn_"+ cStartData.LangSuffix].ToString();
							jtnode.NodeIconName = dr["icon1"].ToString();
							jtnode.SQLText = dr["select_stmt"].ToString();
							jtnode.ObjTable = dr["source_table"].ToString();
							jtnode.IsRoot = true;
							if (dr["source_table"].ToString().Length > 0)
							{
								jtnode.ObjectFieldName = dr["source_table"].ToString() +"_code";
							}
							// Only an exact "J" makes the node expandable; an empty, lowercase or
							// other value gives false.
							if (dr["canexpand"].ToString() == "J")
							{
								jtnode.CanExpand = true;
							}
							else
							{
								jtnode.CanExpand = false;
							}
							bfirst = false;
							jtnodes.Add(jtnode);
						}
					}
				}
			}
			catch(cDBException ex)
			{
				cUserMessage.ShowMessage(ex.JTMessage);
			}
			catch(Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
			// Empty when there are no rows, no permitted rows, or a failure before the first node
			// is added.
			return jtnodes;
		}




		/// <summary>
		/// Shows a wait form while the root nodes load and the layout is built; the finally block
		/// closes it whether or not construction succeeds.
		/// </summary>
		public TekOkLOV(cDBConn conn)
		{
			JTWaitForm jtw = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));
			try
			{
				b_islistofvalues = true;

				jtw.Show();
				jtw.Refresh();
				activeconn = conn;
				
				
				
				this.StartPosition = FormStartPosition.CenterParent;
				ArrayList al_nodes;
				// Loads the roots for module "TekOk", variant "Node". An empty list makes
				// TekOkForms build no tree or search bar.
				al_nodes = RootNodes("TekOk", "Node");
			
				this.Text = cStartData.JTFormTitle;

				InitializeRibbonForm("LOVSTD");
			
				// Passing true builds the tree in list-of-values mode.
				tekokfrm = new TekOkForms(al_nodes, b_islistofvalues);
				tekokfrm.jtextobjchanged +=new EventHandler(tekokfrm_jtextobjchanged);
				this.Controls.Add(tekokfrm);
			
				cJTPanelControl panel2 = new cJTPanelControl();
				panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
				panel2.Height = 60;

				cJTButton btn_ok = new cJTButton();
				btn_ok.Text = cJTApplicationText.GetUserMessage("OK");
				btn_ok.Click += new System.EventHandler(btn_ok_Click);
				btn_ok.Location = new Point(10, 10);
				btn_ok.Width = 100;
				panel2.Controls.Add(btn_ok);
				cJTButton btn_cancel = new cJTButton();
				btn_cancel.Text = cJTApplicationText.GetUserMessage("MCancel");
				btn_cancel.Click += new System.EventHandler(btn_cancel_Click);
				btn_cancel.Location = new Point(200, 10);
				btn_cancel.Width = 100;

				panel2.Controls.Add(btn_cancel);
			
				// The bottom panel is added after the fill-docked tree panel, so it claims its
				// strip first and the tree fills the rest.
				this.Controls.Add(panel2);
				AddRibbon();
				this.ClientSize = new System.Drawing.Size(400, 600);
				
			}
			catch
			{
			}
			finally
			{
				((Form)jtw).Close();
			}
		}
		private void btn_cancel_Click(object sender, EventArgs e)
		{
			// Setting DialogResult closes a form shown with ShowDialog; the caller then reads the
			// result.
			this.DialogResult = DialogResult.Cancel;
		}
		private void btn_ok_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
		private void tekokfrm_jtextobjchanged(object sender, EventArgs e)
		{
			// The cast assumes the tree always raises cJTEventArgs; events without a node leave
			// the current choice unchanged.
			cJTEventArgs jtarg = (cJTEventArgs)e;
			if(jtarg.EventNode != null)
			{
				if(this.al_nodes == null)
				{
					this.al_nodes = new ArrayList();
				}
				// Clearing first keeps only the latest node, so ChosenNodes never holds more than
				// one entry.
				al_nodes.Clear();
				al_nodes.Add(jtarg.EventNode);
			}
			

		}

	}
	



	public class TekOkForms : cJTPanelControl
	{
		#region jtextobjchanged
		private EventHandler bs;
		public  event System.EventHandler jtextobjchanged
		{
			add {bs += new System.EventHandler(value);}
			remove{bs -= new System.EventHandler(value);}
		}
		#endregion jtextobjchanged
		/// <summary>
		/// Defaults to normal tree mode rather than list-of-values mode.
		/// </summary>
		public TekOkForms(ArrayList al_nodes): this(al_nodes, false)
		{
		}
		private bool b_islistofvalues = false;
		public TekOkForms(ArrayList al_nodes, bool b_islov)
		{
			// With a null or empty list the panel stays empty and is not docked.
			if ((al_nodes != null) && (al_nodes.Count > 0))
			{
				b_islistofvalues = b_islov;
				string s_newtype;
				// The tree type comes from the first node only, and every node is added under that
				// type.
				s_newtype = ((cNodeType)al_nodes[0]).NodeType;
				cJTTreeList tree1 = new cJTTreeList(s_newtype, b_islistofvalues);
				tree1.Name = "ctl_tree";
				tree1.Dock = DockStyle.Fill;
				tree1.JTImageList = new cJTImageList();
				for (int i = 0; i < al_nodes.Count; i++)
				{
					tree1.AddStartNodeToJTTreeList((cNodeType)al_nodes[i], false, null);
				}
				tree1.jttreeupdated +=new EventHandler(ctl_tree_jttreeupdated);
				tree1.OptionsBehavior.Editable = false;
				this.Dock = DockStyle.Fill;
				cJTPanelControl panel1 = new cJTPanelControl();
				panel1.Dock = System.Windows.Forms.DockStyle.Top;
				panel1.Height = 40;

				cJTTextEdit txt_name = new cJTTextEdit();
				txt_name.Location = new System.Drawing.Point(10, 10);
				txt_name.Width = 150;
				panel1.Controls.Add(txt_name);
				cJTButton btn_search = new cJTButton();
				btn_search.Location = new System.Drawing.Point(170, 10);
				btn_search.Size = new System.Drawing.Size(50, 20);
				btn_search.Click +=new EventHandler(btn_sok_Click);
				btn_search.Text = cJTApplicationText.GetUserMessage("SearchButton");
				cJTButton btn_next = new cJTButton();
				btn_next.Location = new System.Drawing.Point(230, 10);
				btn_next.Size = new System.Drawing.Size(50, 20);
				btn_next.Click +=new EventHandler(btn_neste_Click);
				btn_next.Text  = cJTApplicationText.GetUserMessage("SHOWNEXT");
				// Hidden until a search reports more than one hit.
				btn_next.Visible= false;

				// Both click handlers read this list by position: 0 is the tree, 1 the text box
				// and 2 the next button. Changing the order breaks their casts.
				ArrayList arrfields = new ArrayList();
				arrfields.Add(tree1);
				arrfields.Add(txt_name);
				arrfields.Add(btn_next);

				btn_search.Tag = arrfields;
				btn_next.Tag = arrfields;
				

				panel1.Controls.Add(btn_search);
				panel1.Controls.Add(btn_next);
				this.Controls.Add(tree1);
				// The tree is added before the top panel, so the panel docks first and the tree
				// fills the remaining space.
				this.Controls.Add(panel1);
			}
		}

		private void btn_neste_Click(object sender, EventArgs e)
		{
			//Searches for the rest of the nodes
			if (((Control)sender).Tag != null)
			{
				ArrayList arr = (ArrayList)((Control)sender).Tag;
				cJTTreeList tree1 = (cJTTreeList)arr[0];
				tree1.FindNext();
			}
		}

		private void btn_sok_Click(object sender, EventArgs e)
		{
			if (((Control)sender).Tag != null)
			{
				ArrayList arr = (ArrayList)((Control)sender).Tag;
				cJTTreeList tree1 = (cJTTreeList)arr[0];
				cJTTextEdit txt_name =  (cJTTextEdit)arr[1];
				cJTButton btn_next = (cJTButton)arr[2];
				// Convert.ToString turns a null EditValue into an empty string. For example, three
				// hits make the next button visible, while one hit leaves it hidden.
				if (tree1.Search(Convert.ToString(txt_name.EditValue)) > 1)
				{
					btn_next.Visible = true;
				}
				
			}
		}

		/// <summary>
		/// Re-raises the tree update with the tree as sender. TekOkLOV expects e to be a
		/// cJTEventArgs.
		/// </summary>
		private void ctl_tree_jttreeupdated(object sender, EventArgs e)
		{
			if(bs !=null)
			{
				bs(sender, e);
			}
		}
		
	}
	public class ISYNodeSetup : DevExpress.XtraEditors.XtraForm
	{
		private System.Windows.Forms.PropertyGrid propertyGrid1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The grid edits the passed node in place, so changes apply to the caller's object.
		/// </summary>
		public ISYNodeSetup(cNodeType jtnode)
		{
			InitializeComponent();
			propertyGrid1.SelectedObject = jtnode;
		}

		

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size(882, 548);
			this.propertyGrid1.TabIndex = 6;
			// 
			// ISYNodeSetup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(882, 548);
			this.Controls.Add(this.propertyGrid1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ISYNodeSetup";
			this.ShowIcon = false;
			this.Text = "ISY DravoRia - Node Setup";
			this.ResumeLayout(false);

		}
		
		
	}
}
namespace  SeldaNex
{
	/// <summary>
	/// Summary description for eDOCS.
	/// </summary>
	public class eDOCS
	{
		/// <summary>
		/// Filled by Browse from the viewer's selection; on cancel or error, the number and name
		/// keep their previous values.
		/// </summary>
		public string s_eDocNo = string.Empty;
		public string s_eDocName = string.Empty;
		/// <summary>
		/// Starts true, so it reads as not canceled until Browse runs.
		/// </summary>
		public bool bNotCanceled = true;

		private eDOCSQuickViewer.QuickViewer q_QuickViewer = null;
	
		public eDOCS()
		{
			
		}
		
		public void Browse()
		{
			try
			{
				q_QuickViewer = new eDOCSQuickViewer.QuickViewer();
				// A non-null result is read as number at index 0 and name at index 1; null means
				// the user canceled.
				string[] resulting_userselection = q_QuickViewer.ShowQuickViewer();
			
				if(resulting_userselection!=null)
				{
					s_eDocNo = resulting_userselection[0].ToString();
					s_eDocName = resulting_userselection[1].ToString();
					bNotCanceled = true;
				}
				else
					bNotCanceled = false;
			}
			catch(Exception ex)
			{
				bNotCanceled = false;
				cUserMessage.ShowMessage("Problemer med å starte eDOCS QuickViewer: " + ex.Message, cStartData.JTFormTitle); 
			}
		}
	}
}

namespace SeldaNex
{
	/// <summary>
	/// Summary description for SchedulerForm.
	/// </summary>
	public class cJTSchedulerForm: cJTRibbonFormWindow
	{
		private cDBConn activeconn;
		///<summary>
		///The object instance for the scheduler used in this form
		///</summary>
		private cJTScheduler sch;
		/// <summary>
		/// Set only when the scheduler reports PersonSelected or PersonAdded.
		/// </summary>
		private cNodeType selectednode;

		public cNodeType SelectedNode
		{
			get{return selectednode;}
		}
		private cJTPanelControl pan_sch;

		/// <summary>
		/// Constructor for viewing a view.
		/// </summary>
		public cJTSchedulerForm(cDBConn conn, string s_event, string s_param):this(conn, s_event, s_param, false, DateTime.Now, null)
		{
		}
		private bool b_lov = false;
		/// <summary>
		/// A non-null s_parent opens the object-bound layout under ribbon key s_event + "ForObject"
		/// and shows the parent's info. Otherwise the key is s_event + "_" + s_param; for example,
		/// "A" and "B" give "A_B".
		/// </summary>
		public cJTSchedulerForm(cDBConn conn, string s_event, string s_param, bool b_lovview, DateTime d_start, string s_parent)
		{
			if (s_parent != null)
			{
				//Open as dialog
				InitializeRibbonForm(s_event + "ForObject");
				cNodeType jtn = new cNodeType();
				jtn.NodeCode = s_parent;
				// The toolbar gets a node that carries only the parent's code.
				UpdateRibbonToolbar(this, new cJTEventArgs("ShowObjectInfo", jtn));
			}
			else
			{
				//Open fullform
				InitializeRibbonForm(s_event + "_" + s_param);
			}
			base.StartPosition = FormStartPosition.CenterScreen;
		
			activeconn = conn;
			b_lov = b_lovview;
			pan_sch = new cJTPanelControl();
			pan_sch.Dock = DockStyle.Fill;
			
			this.Controls.Add(pan_sch);

			AddScheduler(s_event, s_param, d_start, s_parent);

			// AddScheduler disposes the form when the scheduler disposed itself while being built.
			// The ribbon and its handler are attached only if the form survived.
			if(! base.IsDisposed)
			{
				AddRibbon();
				jtribbonclicked+=new EventHandler(cJTSchedulerForm_jtribbonclicked);

				// Maximized unless the ResourceViewShowCallingJobInfo parameter is true.
				if (! cStartData.GetJTParameterBool("ResourceViewShowCallingJobInfo"))
				{
					this.WindowState = FormWindowState.Maximized;
				}
			}
		}

		
		private void AddScheduler(string s_event, string s_param, DateTime d_start, string s_parent)
		{
			sch = new cJTScheduler(activeconn, s_event, s_param, d_start, s_parent);
			// Set after construction, so the scheduler sees LOV mode only from this point on.
			sch.LOVView = b_lov;
			if (sch.IsDisposed)
			{
				base.Dispose();
			}
			else
			{
				sch.Dock = DockStyle.Fill;
				pan_sch.Controls.Add(sch);
				sch.jtresselected+=new EventHandler(sch_jtresselected);
				
			}
		}


		private void sch_jtresselected(object sender, EventArgs e)
		{
			//Object selected...
			cJTEventArgs jte;
			jte = (cJTEventArgs)e;
			// A selected or added person ends the dialog with OK, and NodeEvent records which of
			// the two happened.
			if (jte.EventType == "PersonSelected" || jte.EventType == "PersonAdded")
			{
				selectednode = jte.EventNode;
				selectednode.NodeEvent = jte.EventType;
				DialogResult = DialogResult.OK;
			}
			else if (jte.EventType == "ActiveNodeChanged")
			{
				UpdateRibbonToolbar(sender, e);
			}
			else
			{
				// Any event other than person selected, person added or active node changed closes
				// the dialog with Cancel.
				DialogResult = DialogResult.Cancel;
			
			}
		}

		
		#region cJTSchedulerForm_jtribbonclicked

		/// <summary>
		/// Check what the object's event has changed to, and take appropriate action
		/// </summary>
		private void cJTSchedulerForm_jtribbonclicked(object sender, EventArgs e)
		{
			
			cJTEventArgs jte;
			jte = (cJTEventArgs)e;
			if (jte.EventType == "ResourcePlan_ShowResources")
			{
				// The form is hidden and layout suspended while the old scheduler is swapped out,
				// so the swap does not redraw piece by piece.
				this.SuspendLayout();
				this.Visible = false;
				// The current view is saved before disposal so the new scheduler opens in the same
				// view.
				SchedulerViewType svt = this.sch.CurrentView;
				pan_sch.Controls.Remove(this.sch);
				sch.Dispose();
				sch = null;
				// The parameter joins both event parameters; for example, "R" and "7" give "R_7".
				AddScheduler("ShowResources", jte.EventParameter + "_" + jte.EventParameter2, DateTime.Now, null);
				// A failed rebuild disposes the form, so the method returns before touching the
				// null scheduler.
				if (this.IsDisposed)
				{
					return;
				}
				sch.CurrentView = svt;
				this.ResumeLayout();
				this.Visible = true;
			}
			else if(jte.EventType =="Close")
			{
				base.Close();
			}
			else if (jte.EventType == "Print")
			{
				sch.Print();
			}
			else
			{
				// Ribbon events not handled here are passed on to the scheduler.
				sch.PerformEvent(e);
			}

		}
		#endregion cJTSchedulerForm_jtribbonclicked

	}
}
