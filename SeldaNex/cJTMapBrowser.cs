/*
 * Hosts a map page in a cJTWebBrowser and relays the browser's navigation events to jtmapevent
 * subscribers, attaching the current node. A "WebNavigateFromMap" event makes the browser send
 * warrant data back to the page and raises "Finished". Every other event type raises
 * "AfterMapNavigate" and hides the form with OK. Closing a non-modal form only hides it, so one
 * instance can be shown again. GoToMapObject calls a script in the loaded page, so NavigateToMap
 * must have finished first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using JTLib;
using JTDBConn;
using JTWin32;
using WELDEBEX;
using JTUserMessage;

namespace SeldaNex
{
	public class cJTMapBrowser : cJTRibbonFormWindow
	{
		public bool b_navigated = false;
        public cNodeType jtnode;
		private EventHandler ch;
		//one browser.
		cJTWebBrowser web;
		cJTPanelControl pan;
		cJTPanelControl pan_top;
		cJTTextEdit txb_url;
		/// <summary>
		/// Handlers are added and removed without a lock. The combined delegate is swapped in only
		/// if ch still holds the value that was read; otherwise the loop retries with the newer
		/// value.
		/// </summary>
		public event EventHandler jtmapevent
		{
			add
			{
				EventHandler current;
				EventHandler previous;
				current =ch;
				do
				{
					previous = current;
					EventHandler combined;
					combined = (EventHandler)Delegate.Combine(current, value);
					current = System.Threading.Interlocked.CompareExchange(ref ch, combined, current);
				}
					while((current != previous));
			} 
			remove
			{
				EventHandler current;
				EventHandler previous;
				current  = ch;
				do
				{
					previous = current;
					EventHandler combined;
					combined  = (EventHandler)Delegate.Remove(current, value);
					current = System.Threading.Interlocked.CompareExchange(ref ch, combined, current);
				}
					while((current != previous));
			}
		}// end event jtmapevent
		/// <summary>
		/// The URL panel is shown by adding it to pan_top and hidden by removing it. The Contains
		/// checks keep repeated calls from adding it twice.
		/// </summary>
		public void ShowConnectPanel(Boolean b_show)
		{
			if(b_show)
			{
				if(!pan_top.Controls.Contains(pan))
				{
					pan_top.Controls.Add(pan);
				}
			}
			else
			{
				if(pan_top.Controls.Contains(pan))
				{
					pan_top.Controls.Remove(pan);
				}
			}
		}
		public cJTMapBrowser(cNodeType innode, string s_eventpar)
		{
			InitializeRibbonForm("LOVSTD");
			jtnode = innode;
			web = new cJTWebBrowser(true);
			web.Dock = DockStyle.Fill;
			web.jtwebnavigate += new System.EventHandler(web_jtwebnavigate);
			this.Controls.Add(web);
			this.FormClosing += new FormClosingEventHandler(cJTMapBrowser_FormClosing);
			pan = new cJTPanelControl();
			pan.Height = 50;
			pan.Dock = DockStyle.Fill;
			pan_top = new cJTPanelControl();
			pan_top.Height = 50;
			pan_top.Dock = DockStyle.Top;
			cJTLabel lbl_url = new cJTLabel();
			lbl_url.Text = "URL:";
			lbl_url.Location = new Point(150, 10);
			pan.Controls.Add(lbl_url);
			txb_url = new cJTTextEdit();
			txb_url.Location = new Point(250, 10);
			txb_url.Width = 200;
			pan.Controls.Add(txb_url);
			this.Controls.Add(pan_top);
			if(innode != null)
			{
                // The connect panel appears only for nodes whose category starts with "PARK" and
                // whose event is "ConnectToMapObject".
                if(innode.ObjectCategory.StartsWith("PARK") && innode.NodeEvent == "ConnectToMapObject")
				{
					pan_top.Controls.Add(pan);
				}
				else
				{
				}
			}
			AddRibbon();
		}
		public Boolean MapNavigated
		{
			get
			{
				return b_navigated;
			}
		}
		private void btn_connect_Click(object sender, EventArgs e)
		{
			// Raises "ConnectedToMap" with the typed URL as parameter and the form's node
			// attached.
			string s_url = txb_url.EditValue.ToString();
			if(ch != null)
			{
				cJTEventArgs y = new cJTEventArgs("ConnectedToMap", s_url);
				y.EventNode = jtnode;
				ch(this, y);
			}
		}
		public cNodeType MapNode
		{
			get
			{
				return jtnode;
			}
			set
			{
				jtnode = value;
			}
		}
		private void web_jtwebnavigate(object sender, EventArgs e)
		{
			if(((cJTEventArgs)e).EventType == "WebNavigateFromMap")
			{
				web.sendWarrentlist(web, ((cJTEventArgs)e).EventParameter); 
				if(ch != null)
				{
					// The map's parameter is passed on unchanged, and the form stays open.
					ch(sender, new cJTEventArgs("Finished", ((cJTEventArgs)e).EventParameter, jtnode));
				}
			}
			else
			{
				if(ch != null)
				{
					// Any other event type lands here, including "WebNavigate" and
					// "ShowWarrentFromMap", and jtnode must be set. The node code is wrapped in
					// markers, so parameter "abc" with code 42 becomes
					// "abcJTCODESTART:42JTCODESTARTEND".
					ch(sender, new cJTEventArgs("AfterMapNavigate", ((cJTEventArgs)e).EventParameter + "JTCODESTART:" + jtnode.NodeCode.ToString() + "JTCODESTARTEND", jtnode));
				}
				this.DialogResult = DialogResult.OK;
				this.Hide();
			}
		}
		private void cJTMapBrowser_FormClosing(object sender, FormClosingEventArgs e)
		{
			//Avbryt da det bare skal skjules. (A dialog closes: it is kept, and Mono enables its owner only then.)
			if (this.Modal)
				return;
			e.Cancel = true;
			((Form)sender).Hide();
		}
		public void NavigateToMap(string s_URL)
		{
			try
			{
				b_navigated = true;
				// b_navigated is set before navigating, even if the call then throws. Text
				// starting with "www" or "http" is loaded as an address, and anything else is
				// shown as HTML.
				if(s_URL.StartsWith("www") || s_URL.StartsWith("http"))
				{
					web.Navigate(s_URL);
				}
				else
				{
					web.DocumentText = s_URL;
				}
			}
			catch(Exception ex)
			{
				cUserMessage.ShowMessage(ex.Message);
			}
		}
		//Will have an effect only onece navigation is done
		public void GoToMapObject(string s_gis_db, string s_gis_table, string s_gisid_field, string s_gis_id)
		{
			try
			{
				// ExecScript does nothing when the page has no document yet, so a call made before
				// navigation is silently dropped.
				web.ExecScript(web, "LocateInMap", new string[] {s_gis_db, s_gis_table, s_gisid_field, s_gis_id});
			}
			catch(Exception ex)
			{
				cUserMessage.ShowMessage(ex.Message);
			}
		}
	}//end public class cJTMapBrowser : cJTRibbonFormWindow
}//namespace
