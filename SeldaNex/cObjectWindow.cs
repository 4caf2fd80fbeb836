/*
 * Hosts one detail form in a ribbon window, along with a toolbar when the window is not a dialog.
 * Every constructor goes through ShowForm. ShowForm commits pending changes on the connection,
 * gets the form from cDetails.DetailType, sizes the window and wires the handlers. ChangeForm
 * either reloads data into the current form or removes it and runs ShowForm again. Toolbar and
 * ribbon clicks both lead to PerformToolBarEvent, which handles some events itself and passes the
 * rest to the form. Results go upward through JTWindowUpdated, and list navigation goes through
 * the jtnavigate delegate.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraBars;

using JTLib;
using WELDEBEX;
using JTDBConn;
using SeldaNex;
using LanviZo;
using JTUserMessage;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
	public class cObjectWindow : cJTRibbonFormWindow
	{
		/// <summary>
		/// Toolbar built only for LOVSTD windows that are not dialogs; it stays null otherwise, so
		/// uses outside that branch check for null.
		/// </summary>
		private cJTDevExToolStrip det_tstr; 
		private cForm ctl_form;
		/// <summary>
		/// Shared by every window and resolved once by the first ShowForm; the value "J" makes each
		/// later window TopMost.
		/// </summary>
		public static string AlwaysOnTop = "";
		/// <summary>
		/// Event kept for validation at Load; ShowForm stores "GetUnSaved" here as "Get".
		/// </summary>
		private string sevent;
		/// <summary>
		/// Node given to ShowForm; it is passed back in JTWindowUpdated calls, reloads and cJTEvent
		/// calls.
		/// </summary>
		private WELDEBEX.cNodeType objnode;
		private JTDBConn.cDBConn activeconn;
		private string formstatus = "OK";
		private bool b_showasdialog = false;
		/// <summary>
		/// Backing delegate for jtnavigate; Navigate can hand the whole invocation list over to
		/// another window and clear it here.
		/// </summary>
		private EventHandler ek;
		private bool b_confirmSaveIconIsVisible = false;

		/// <summary>
		/// Count of open detail windows across the process. It goes up in ShowForm and down in
		/// Closing, or in ChangeForm when a form is replaced. When it reaches zero in the
		/// JTShowImageProperties app type, the application
		/// exits.
		/// </summary>
		private static int i_noforms = 0;

		/// <summary>
		/// One-shot timer that hides the save-confirmation icon.
		/// </summary>
		private System.Threading.Timer timer;

	    private bool b_static = false;

		/// <summary>
		/// The explicit add and remove keep subscribers in ek, so that Navigate can move them to
		/// another window as one delegate.
		/// </summary>
		public event EventHandler jtnavigate
		{
			add{ ek = (EventHandler)System.Delegate.Combine(ek, value);}
			remove{ ek = (EventHandler)System.Delegate.Remove(ek, value);}
		}

		/// <summary>
		/// The list shows its next or previous row in this window, whichever window opened last; when it
		/// shows it in a new window (its windows not reused), the list goes on from there.
		/// </summary>
		private void Navigate(string s_event)
		{
			// FormWindow is set to this before the handlers run, so the comparison afterwards
			// shows whether a handler opened the row in a different window.
			cJTEvent.FormWindow = this;
			if (ek == null)
				return;
			ek(this, new cJTEventArgs(s_event));
			if (cJTEvent.FormWindow != this && cJTEvent.FormWindow is cObjectWindow)
			{
				((cObjectWindow)cJTEvent.FormWindow).jtnavigate += ek;
				ek = null;
			}
		}
		
		public string FormStatus
		{
			get{return formstatus;}
		}

		/// <summary>
		/// Reports true when there is no form, for example after ShowForm disposed the window,
		/// because Dispose sets ctl_form to null.
		/// </summary>
		public bool CancelShow
		{
			get{
				if (ctl_form != null)
					return ctl_form.CancelFormShow;
				else
					return true;
			}
		}

		/// <summary>
		/// Matches the exact runtime type name, so only cSearchForm receives the query and any
		/// other form ignores it.
		/// </summary>
		public void SetQuery(ArrayList qrylist)
		{
			if(ctl_form.GetType().ToString() == "SeldaNex.cSearchForm")
				((cSearchForm)ctl_form).SetQuery(qrylist);
		}

		public cObjectWindow()
		{
		}

		/// <summary>
		/// Constructor for statics, variants ++
		/// </summary>
		/// <param name="conn">DB-connection</param>
		/// <param name="s_objid">Object code</param>
		/// <param name="snodetype">JTNode type (responsible form)</param>
		/// <param name="s_objcat">Object category</param>
		/// <param name="s_objvar">Object variant</param>
		/// <param name="s_event">Event. For instance Get or New</param>
		public cObjectWindow(JTDBConn.cDBConn conn, string s_objid, string snodetype, string s_objcat, string s_objvar, string s_event):this()
		{
			activeconn = conn;
			WELDEBEX.cNodeType jtnode = new WELDEBEX.cNodeType();
			jtnode.NodeName = "NodeNavn";
			jtnode.NodeType = snodetype;
			jtnode.NodeCode = s_objid;
			jtnode.ObjectCategory = s_objcat;
			jtnode.ObjectCatType = s_objvar;
		    // Only the exact node type "STATIC" sets the flag.
		    b_static = snodetype == "STATIC";
			ShowForm(jtnode, s_event, false);
		}

		/// <summary>
		/// Constructor for all objects (which not have variants)
		/// </summary>
		public cObjectWindow(JTDBConn.cDBConn conn, string s_objid, string snodetype, string s_objcat, string s_event) : this()
		{
			activeconn = conn;
			WELDEBEX.cNodeType jtnode = new WELDEBEX.cNodeType();
			jtnode.NodeName = "NodeNavn";
			jtnode.NodeType = snodetype;
			jtnode.NodeCode = s_objid;
			jtnode.ObjectCategory = s_objcat;

		    b_static = snodetype == "STATIC";
			ShowForm(jtnode, s_event, false);
		}

		/// <summary>
		/// Same as the four-argument overload with b_dialog false, so the window gets a toolbar and
		/// a Closing handler.
		/// </summary>
		public cObjectWindow(JTDBConn.cDBConn conn, WELDEBEX.cNodeType jtnode, string s_event) : this(conn, jtnode, s_event, false){}

		public cObjectWindow(JTDBConn.cDBConn conn, WELDEBEX.cNodeType jtnode, string s_event, bool b_dialog) : this()
		{
			activeconn = conn;
			ShowForm(jtnode, s_event, b_dialog);
		}
		
		/// <summary>
		/// Errors anywhere in the build are shown to the user and swallowed; the wait form closes
		/// in finally on both paths.
		/// </summary>
		private void ShowForm(WELDEBEX.cNodeType jtnode, string s_event, bool b_dialog)
		{
			this.SuspendLayout();

			JTWaitForm awaitForm = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));

			try
			{
				awaitForm.Show();
				awaitForm.Refresh();

				// Pending changes are committed before loading, except for event GetUnSaved or a
				// node whose CalledFromObject is SaveDocObject; a null node or null
				// CalledFromObject takes the commit branch.
				if (activeconn.NeedsCommit())
				{
				    if (jtnode != null)
                    {
                        if (jtnode.CalledFromObject != null)
                        {
                            if (jtnode.CalledFromObject == "SaveDocObject")
                            {
                                // Ingen commit ved kald fra SaveDoc
                            }
                            else
                            {
                                if (s_event != "GetUnSaved")
                                    activeconn.Commit();
                            }
                        }
                        else
                        {
                            if (s_event != "GetUnSaved")
                                activeconn.Commit();
                        }
                    }
                    else
                    {
                        if (s_event != "GetUnSaved")
                            activeconn.Commit();
                    }
				}

				string s_windowtype = "LOVSTD";
				string s_ext = "";

				// Search events add a suffix to the ribbon layout name, e.g. "Search" gives
				// "LOVSTD_Search"; any other event, or null, keeps "LOVSTD".
				if (s_event != null)
				{
					if (s_event.StartsWith("Search"))
						s_ext = "_" + s_event;
				}

				b_showasdialog = b_dialog;

				InitializeRibbonForm(s_windowtype + s_ext);

				InitializeComponent();

				objnode = jtnode;
				this.Text = cStartData.JTFormTitle;
				this.StartPosition = FormStartPosition.CenterScreen;
				this.AutoScroll = true;
				this.AutoScaleMode = AutoScaleMode.None;
				this.BackColor = System.Drawing.SystemColors.AppWorkspace;
				this.Font = cJTFonts.JTFont;

				// Removing before adding keeps a single subscription when ChangeForm runs ShowForm
				// again on the same window.
				jtribbonclicked -= new EventHandler(cObjectWindow_jtribbonclicked);
				jtribbonclicked += new EventHandler(cObjectWindow_jtribbonclicked);

				if (s_event == "GetUnSaved")
					sevent = "Get";
				else
					sevent = s_event;

				// Receives the original event, so the form still sees "GetUnSaved" even though
				// sevent holds "Get".
				ctl_form = cDetails.DetailType(activeconn, objnode, s_event);
					
				if (ctl_form != null)
				{
					s_windowmode = ctl_form.FormMode;
				}

				// Without a usable form the window disposes itself, and Dispose sets ctl_form to
				// null.
				if (ctl_form == null || ctl_form.IsDisposed || !ctl_form.DetPanelExists || ctl_form.GetType().ToString() == "SeldaNex.cEmptyForm")
				{
					this.Dispose();
				}
				else
				{
					s_currentformtype = ctl_form.DetailType;

					det_tstr = null;

					this.Text = ctl_form.FormTitle;
					ctl_form.Dock = DockStyle.Fill;

					ctl_form.jtformupdated += new EventHandler(ctl_form_jtformupdated);
					
					this.Controls.Add(ctl_form);

					if (s_windowtype == "LOVSTD" && !b_showasdialog)
					{
						det_tstr = new cJTDevExToolStrip(activeconn, "FORM", s_event, jtnode);
						det_tstr.ItemClicked += new EventHandler(det_tstr_ItemClicked);
				
						det_tstr.Dock = DockStyle.Top;
						
						this.Controls.Add(det_tstr);

						this.ClientSize = new Size(ctl_form.FormWidth + 50, ctl_form.FormHeight + 25 + det_tstr.Height);
					}

					// Counted only when a form was built; ChangeForm decrements before rebuilding,
					// so a rebuild leaves the count unchanged.
					i_noforms ++;

					AddRibbon();

					// A cap of zero or less leaves the height uncapped.
					int i_maxpropheight = cFunctions.ObjectIdToInt(cStartData.GetJTParameter("MaxFormHeight"));
					
					if (s_windowtype == "LOVSTD" && !b_showasdialog)
					{
						// Example: FormHeight 700 and toolbar height 30 give 855, which a
						// MaxFormHeight of 800 lowers to 800.
						int i_height = ctl_form.FormHeight + det_tstr.Height + 125;

						if (i_maxpropheight > 0)
						{
							if (i_height > i_maxpropheight)
								i_height = i_maxpropheight;
						}

						this.Size = new System.Drawing.Size(ctl_form.FormWidth + 50, i_height);
					}
					else
					{
						// Example: FormHeight 400 and a ribbon height of 150 give 775 before the
						// cap.
						int i_height = ctl_form.FormHeight + 25 + Ribbon.Height + 200;

						if (i_maxpropheight > 0)
						{
							if (i_height > i_maxpropheight)
								i_height = i_maxpropheight;
						}

						this.Size = new System.Drawing.Size(ctl_form.FormWidth + 50, i_height);
					}

					// Skal ikke resette hash code på dataset dersom det kommer fra en gridpopup
					if (s_event == "GetUnSaved")
						ctl_form.UnsavedData = true;
					else
					{
						// Apart from GetUnSaved, only a node coming from SaveDocObject marks the
						// data unsaved; otherwise UnsavedData keeps the form's own value.
						if (jtnode != null)
						{
							if (jtnode.CalledFromObject!=null)
							{
								if (jtnode.CalledFromObject == "SaveDocObject")
									ctl_form.UnsavedData = true;
							}
						}
					}
				}

				this.Closing -= new CancelEventHandler(cObjectWindow_Closing);
				// Dialog windows get no Closing handler, so closing one skips the save prompt and
				// leaves i_noforms unchanged.
				if (!b_showasdialog)
				{
					this.Closing += new CancelEventHandler(cObjectWindow_Closing);
				}

				this.Load -= new EventHandler(cObjectWindow_Load);
				this.Load += new EventHandler(cObjectWindow_Load);

				// An empty or null value means the setting has not been resolved yet; debug mode
				// "J" forces "N".
				if (AlwaysOnTop == null || AlwaysOnTop.Length == 0)
				{
					if (cStartData.JTDebugMode == "J")
						AlwaysOnTop = "N";
					else
					{
						AlwaysOnTop = cStartData.GetJTParameter("PropertyWindowAlwaysOnTop");
						if (AlwaysOnTop == null)
							AlwaysOnTop = "N";
					}
				}

				if (AlwaysOnTop == "J")
				{
					this.TopMost = true;
				}

				if (jtnode != null)
				{
					// Rows opened from a list grid show NodeProperty3 on the status bar.
					if (jtnode.NodeProperty1 == "FromListGrid")
					{
						UpdateStatusBar(jtnode.NodeProperty3);
					}
				}
			}
			catch (System.Exception er)
			{
				cUserMessage.ShowMessage(er.Message);
			}
			finally
			{
				awaitForm.Close();
			}
			this.ResumeLayout();
		}

		/// <summary>
		/// Nodes of type OBJFOLDERS are ignored completely. A ReLoad passes an empty s_newdet,
		/// which takes the rebuild path unless the current form type is also empty.
		/// </summary>
		public void ChangeForm(WELDEBEX.cNodeType jtnode, string s_event, string s_newdet, bool b_dialog)
		{ 
			// Feilmelding på oversiktsbilde for tegningsdetaljer, så lenge det ikke rettes (frigjøres til standard) hopper vi over oppdatering av oversiktsbilde
			if (jtnode.NodeType != "OBJFOLDERS")
			{
				if (this.WindowState == FormWindowState.Minimized)
					this.WindowState = FormWindowState.Normal;

				// With caching on and the same form type, only data is reloaded; forms whose type
				// starts with New or Search keep their current contents.
				if (cStartData.UseCache && s_newdet == s_currentformtype)
				{
					if (!s_newdet.ToLower().StartsWith("new") && !s_newdet.ToLower().StartsWith("search"))
						GetWindowData(jtnode);
				}
				else
				{
					// Clearing the controls also drops the old toolbar. The old form is detached
					// and disposed and the count decremented before ShowForm builds new ones.
					this.Controls.Clear();
                    if (ctl_form != null)
                    {
                        ctl_form.jtformupdated -= new System.EventHandler(ctl_form_jtformupdated);
                        ctl_form.Dispose();
                        ctl_form = null;
                        i_noforms--;
                    }

					ShowForm(jtnode, s_event, b_dialog);
					
					if (jtnode.NodeProperty3 != null)
						if (jtnode.NodeProperty3.Length > 0)
							UpdateStatusBar(jtnode.NodeProperty3);

					// Any exception from showing the window is ignored.
					try
					{
						this.Visible = true;						
					}
					catch{}
				}
			}
		}

		/// <summary>
		/// s_cat starts as the node's category, and GetNewCategory can replace it through ref
		/// depending on the event; s_pd is not used afterwards.
		/// </summary>
		public void NewWindowData(string s_event, WELDEBEX.cNodeType jtnode)
		{
			string s_cat = "";

			if (jtnode != null)
				s_cat = jtnode.ObjectCategory;

			string s_pd = "";

			cDetails.GetNewCategory(s_event, ref s_cat, ref s_pd);

			this.SuspendLayout();

			ctl_form.ClearDataSet();
			ctl_form.NewData(s_cat, jtnode.NodeCode);
			
			if (det_tstr != null)
				det_tstr.SetNavigateButtons(jtnode);

			this.ResumeLayout();
		}

		/// <summary>
		/// Clears the form's dataset before loading NodeCode into it, then sets the toolbar's
		/// navigation buttons for the node.
		/// </summary>
		public void GetWindowData(WELDEBEX.cNodeType jtnode)
		{
			this.SuspendLayout();
			ctl_form.ClearDataSet();
			
			ctl_form.GetData(jtnode.NodeCode);
	
			if (det_tstr != null)
				det_tstr.SetNavigateButtons(jtnode);

			this.ResumeLayout();
		}

		public cForm ObjectForm
		{
			get{return ctl_form;}
		}

		/// <summary>
		/// Only detaches the form from the window. It does not dispose it, unhook jtformupdated or
		/// change i_noforms.
		/// </summary>
		public void ClearForm()
		{
			if (ctl_form != null)
			{
				this.Controls.Remove(ctl_form);
				ctl_form = null;
			}
		}

		public bool UnsavedDate
		{
			get
			{
				if (ctl_form != null)
					return ctl_form.UnsavedData;
				else
					return false;
			}
		}

		public void TestTemp()
		{
			cUserMessage.ShowMessage(ctl_form.FormDataSet.HasChanges().ToString());
		}

		/// <summary>
		/// ReLoad rebuilds the window through ChangeForm with "Get". OK and CANCEL set
		/// DialogResult, which closes a window shown with ShowDialog. Every type except ReLoad is
		/// forwarded to JTWindowUpdated.
		/// </summary>
		private void ctl_form_jtformupdated(object sender, EventArgs e)
		{
			WELDEBEX.cJTEventArgs je = (WELDEBEX.cJTEventArgs)e;
	
			if (je.EventType == "ReLoad")
				ChangeForm(objnode, "Get", "", b_showasdialog);
			else
			{
				if (je.EventType == "OK")
				{
                    DialogResult = DialogResult.OK;
				}
				else if (je.EventType == "CANCEL")
				{
                    DialogResult = DialogResult.Cancel;
				}

				JTWindowUpdated(je.EventType, null, je.EventNode);
			}
		}

		private void cObjectWindow_jtribbonclicked(object sender, EventArgs e)
		{
			string s_event = ((WELDEBEX.cJTEventArgs)e).EventType;
			PerformToolBarEvent(s_event);
		
		}

		private void det_tstr_ItemClicked(object sender, System.EventArgs e)
		{
			// Toolbar items carry their event name in Tag.
			string s_event = ((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag.ToString();

			PerformToolBarEvent(s_event);
		}

		/// <summary>
		/// Example: "Print" on a BESTORDER form becomes "Print_Bestorder", which no case matches,
		/// so it goes to ctl_form.PerformEvent. Events starting with ShowWorkFlow reach their case,
		/// but the original name is what gets passed on.
		/// </summary>
		private void PerformToolBarEvent(string s_inevent)
		{
			string s_event = s_inevent;

			if (s_event == "Print")
			{
				if (ctl_form.FormCategory == "BESTORDER")
					s_event = "Print_Bestorder";
			}

			if (s_inevent.StartsWith("ShowWorkFlow"))
			{
				s_event = "ShowWorkFlow";
			}

			switch(s_event)
			{
				case "New":
					// Ikke aktuell for LOV...
					cUserMessage.ShowMessage("New");
					return;
				case "SaveFormGraphics":
					// Lagre graks informasjon på detaljskjema
					if (ctl_form.SaveFormGraphics())
						ShowSaveIconOnStatusBar();

					return;
				case "Save":
					if (ctl_form.Save())
						ShowSaveIconOnStatusBar();

					return;
				case "LOV":
					// Applisert på kommandogrid
					ctl_form.LOV();
					return;
				case "ChangePWD":
                    ((cUserForm)ctl_form).ChangePassword();
					return;
				case "Print":
					ctl_form.Print(s_event);
					return;
				// A node carrying the form's category, level and variant goes out with the search
				// result to the window's listeners.
				case "Search":
					ctl_form.UQSearch();

					WELDEBEX.cNodeType jtnode = new cNodeType();
					jtnode.ObjectCategory = ctl_form.FormCategory;
					jtnode.NodeLevel = ctl_form.FormLevel;
					jtnode.ObjectCatType = ctl_form.FormObjectVariant;

					JTWindowUpdated("Search", ctl_form.UQSearch(), jtnode);

					return;
				// The navigation listener hears Exit before the window closes.
				case "Exit":
					if (ek != null)
						ek(this, new cJTEventArgs("Exit"));
					Close();
					return;
				// SaveChanges decides the step: "Save" saves then moves, "Cancel" stays, and any
				// other answer moves without saving.
				case "Next":
					string s_sc1 = ctl_form.SaveChanges(true);
					if (s_sc1 == "Save")
					{
						ctl_form.Save();
					}

					if (s_sc1 != "Cancel")
					{
						Navigate("Next");
					}
					return;
				case "Previous":
					string s_sc2 = ctl_form.SaveChanges(true);
					if (s_sc2 == "Save")
					{
						ctl_form.Save();
					}

					if (s_sc2 != "Cancel")
					{
						Navigate("Previous");
					}
					return;
				// These events wrap objnode in a one-item list for cJTEvent.PerformEvent.
				case "New_Anmodn":
					cJTEvent newevent = new cJTEvent(activeconn);
					System.Collections.ArrayList intable = new System.Collections.ArrayList();
					intable.Add(objnode);
					newevent.PerformEvent(s_event, intable);
					return;
            
				case "ShowObject":
					cJTEvent obev = new cJTEvent(activeconn);
					System.Collections.ArrayList obtable = new System.Collections.ArrayList();
					obtable.Add(this.objnode);
					obev.PerformEvent(s_event, obtable);
					return;

				case "ShowWorkFlow":
					cJTEvent wfev = new cJTEvent(activeconn);
					System.Collections.ArrayList wftable = new System.Collections.ArrayList();
					wftable.Add(this.objnode);
					wfev.PerformEvent(s_inevent, wftable);
					return;
				default:
					ctl_form.PerformEvent(s_event);
					break;
			}
		}

		/// <summary>
		/// Hiding an icon that is already visible disposes the pending timer first, so only one
		/// timer is live when the new one starts.
		/// </summary>
		private void ShowSaveIconOnStatusBar()
		{
			if (b_confirmSaveIconIsVisible)
				this.HideSaveConfirmIcon(new object());	// Avbryt eventuelt allerede forekommende timer

			this.SaveIconVisibility = BarItemVisibility.Always;
			this.b_confirmSaveIconIsVisible = true;

			System.Threading.TimerCallback tcb = this.HideSaveConfirmIcon;

			// Vent 1250 ms og så skjul bildet, restart ikke
			this.timer = new System.Threading.Timer(tcb, null, 1250, System.Threading.Timeout.Infinite);
		}

		/// <summary>
		/// When the timer fires this is called on a thread-pool thread and posts itself to the UI
		/// thread. It is also called directly from ShowSaveIconOnStatusBar.
		/// </summary>
		private void HideSaveConfirmIcon(Object stateInfo)
		{
			if (this.InvokeRequired)
			{
				try
				{
					// BeginInvoke throws InvalidOperationException when the window has no handle;
					// the tick is then dropped.
					this.BeginInvoke(new System.Threading.TimerCallback(this.HideSaveConfirmIcon), stateInfo);
				}
				catch (InvalidOperationException)
				{
				}
				return;
			}

			// The timer can fire after the window has closed.
			if (this.IsDisposed || !this.IsHandleCreated)
				return;
			this.SaveIconVisibility = BarItemVisibility.Never;
			this.b_confirmSaveIconIsVisible = false;

			if (timer != null)
				this.timer.Dispose();
		}

		/// <summary>
		/// Example: "NewOrder" skips validation and "Get" validates; the length check keeps
		/// Substring from failing on events shorter than three characters.
		/// </summary>
		private void cObjectWindow_Load(object sender, EventArgs e)
		{
			if (sevent.Length > 2 && sevent.Substring(0,3) == "New")
			{
				// Needs no validation
			}
			else
			{
				if (ctl_form != null)
					ctl_form.ValidateForm(sevent);
			}
		}

        /// <summary>
        /// The handlers are removed before disposing so the toolbar and form no longer hold a
        /// reference back to this window. On the finalizer's thread (disposing false) the form is
        /// left to its own finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (timer != null)
                timer.Dispose();

            if (det_tstr != null)
                det_tstr.ItemClicked -= new System.EventHandler(this.det_tstr_ItemClicked);

            if (disposing && ctl_form != null)
            {
                ctl_form.jtformupdated -= new System.EventHandler(this.ctl_form_jtformupdated);
                ctl_form.Dispose();
                ctl_form = null;
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Base sizes only; ShowForm sets the real size afterwards.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(762, 218);
			this.Name = "cObjectWindow";
			this.Text = "cObjectWindow";

		}

		/// <summary>
		/// Only non-dialog windows reach this handler. i_noforms drops unless the close is
		/// cancelled at the save prompt (a window that caching hides is not shown again).
		/// </summary>
		private void cObjectWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// In read-only mode no save prompt runs and the action stays "Close".
			string s_action = "Close";

			if (!cStartData.JTReadOnly)
			{
				if (ctl_form != null)
				{
					// The navigation owner is told to drop its handler before the save prompt.
					if (ek != null)
						ek(this, new cJTEventArgs("RemoveNavigateHandler"));

					s_action = ctl_form.CloseForm("SaveAndClose");
				}
			}

			if (s_action == "SaveAndClose")
			{
				JTWindowUpdated("Save", null, objnode);
				JTWindowUpdated("Close", null, objnode);
			}
			else if (s_action == "StaticFormClosed")
			{
				JTWindowUpdated(DialogResult.ToString(), null, objnode);
				JTWindowUpdated("Close", null, objnode);
			}
			else if (s_action == "Cancel")
			{
				e.Cancel = true;
			}
			else
			{
				// With caching on, an ordinary close only hides the window, so ChangeForm can
				// reuse it later.
				if (cStartData.UseCache)
				{
					this.Visible = false;
					e.Cancel = true;
				}
				else
				{
					e.Cancel = false;
					JTWindowUpdated("Close", null, objnode);
				}
			}

			if (s_action != "Cancel")
				i_noforms--;

			// Exit follows only Close or SaveAndClose, once the count reaches zero; e.g. with two
			// windows open, the second close takes it from 1 to 0.
			if ((s_action == "Close" || s_action == "SaveAndClose"))
			{
				if (cStartData.JTAppType == "JTShowImageProperties" && i_noforms == 0)
				{
					Application.Exit();
				}
			}

			// Raised on every pass through this handler, including a cancelled close.
			if (ek != null)
				ek(this, new cJTEventArgs("Exit"));
		}

		#region Static methods

		/// <summary>
		/// Walks up the Parent chain recursively and returns the first control whose exact type
		/// name is cObjectWindow or cLOV, or null when none is found; subclasses do not match.
		/// </summary>
		public static cJTRibbonFormWindow GetParentWindow(Control ctl)
		{
			cJTRibbonFormWindow parentwnd = null;

			string form_type = ctl.GetType().ToString();

			if (form_type == "SeldaNex.cObjectWindow" || form_type == "SeldaNex.cLOV")
				parentwnd = (cJTRibbonFormWindow)ctl;

			if (parentwnd == null && ctl.Parent != null)
				parentwnd = GetParentWindow(ctl.Parent);

			return parentwnd;
		}
	
		#endregion Static methods
	}
}
