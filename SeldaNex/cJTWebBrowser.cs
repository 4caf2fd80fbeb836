/*
 * Extends WebBrowser to intercept navigations to special links instead of loading them. Links
 * containing "relatetodravoria" or "showrelateddravoria" are parsed into a JTUrlInfo name and
 * link, added to chosen_files and cancelled. The first kind opens cJTLinkToSharePoint unless the
 * browser sits in a window, and commits on OK; the second kind is looked up as an existing
 * document and shown. Links with "warrentmapint", "listhjemmelsforhold:" or "warrentid:" are
 * passed to jtwebnavigate subscribers, and sendWarrentlist answers the page through a script call.
 * JTNavigate skips a repeat of the last address.
 */
using System;
using System.Collections;
using System.Data;
using WELDEBEX;
using System.Windows.Forms;

using JTWin32;
using JTLib;

namespace SeldaNex
{
	public class cJTWebBrowser: WebBrowser
	{
		private EventHandler cg;
		/// <summary>
		/// Uses the same lock-free compare-exchange accessors as the map form, here over cg.
		/// </summary>
		public event EventHandler jtwebnavigate
		{
			add
			{
				EventHandler current;
				EventHandler previous;
				current =cg;
				do
				{
					previous = current;
					EventHandler combined;
					combined = (EventHandler)Delegate.Combine(current, value);
					current = System.Threading.Interlocked.CompareExchange(ref cg, combined, current);
				}
					while((current != previous));
			} 
			remove
			{
				EventHandler current;
				EventHandler previous;
				current  = cg;
				do
				{
					previous = current;
					EventHandler combined;
					combined  = (EventHandler)Delegate.Remove(current, value);
					current = System.Threading.Interlocked.CompareExchange(ref cg, combined, current);
				}
					while((current != previous));
			}
		}// end event jtwebnavigate
		ArrayList chosen_files;
		bool b_showinwindow;
		/// <summary>
		/// When nothing was collected, the current page address is added as a string. The list can
		/// therefore mix strings with JTUrlInfo values, so readers must check each element's type.
		/// </summary>
		public ArrayList ChosenFiles 
		{
			get
			{
				if(chosen_files != null)
				{
					if(chosen_files.Count > 0)
					{
						return chosen_files;
					}
					else
					{
						chosen_files.Add(Url.AbsoluteUri);
						return chosen_files;
					}
				}
				else
				{
					chosen_files = new ArrayList();
					chosen_files.Add(Url.AbsoluteUri);
					return chosen_files;
				}
			}
		}//end public ArrayList ChosenFiles 
		public void JTNavigate(string s_newurl)
		{
			try
			{
				if(s_newurl != null && s_newurl.Length > 0)
				{
					bool ok = true;
					if(s_oldurl.Length > 0)
					{
						if(s_oldurl == s_newurl)
						{
							ok = false;
						}
						else
						{
							s_oldurl = s_newurl;
						}
					}
					else
					{
						s_oldurl = s_newurl;
					}
					if(ok)
					{
						if(s_newurl.StartsWith("www") || s_newurl.StartsWith("http"))
						{
							Url = new Uri(s_newurl.StartsWith("www") ? "http://" + s_newurl : s_newurl);
						}
						else if(s_newurl.StartsWith("<"))
						{
							DocumentText = s_newurl;
						}
						else
						{
							Url = new Uri(s_newurl);
						}
					}
				}
			}
			catch
			{
			}
		}//JTNavigate(string url)
		/// <summary>
		/// Starts empty, so the first JTNavigate call always loads.
		/// </summary>
		string s_oldurl = "";
		public cJTWebBrowser()
			: this(false)
		{
		}
		public cJTWebBrowser(Boolean b_fromwindow)
		{
			// b_showinwindow decides below whether a relate-link opens the link dialog.
			b_showinwindow = b_fromwindow;
			Navigating += new WebBrowserNavigatingEventHandler(cJTWebBrowser_Navigating);
			chosen_files = new ArrayList();
		}
		private void cJTWebBrowser_Navigating(object sender, System.Windows.Forms.WebBrowserNavigatingEventArgs e)
		{
			try
			{
				string old_url = e.Url.OriginalString;
				string new_url = e.Url.ToString();
				if(old_url.ToLower().IndexOf("relatetodravoria") > -1)
				{
					JTUrlInfo url = new JTUrlInfo();
					// The link is the text between the first 15 characters and the title marker.
					// The name is the unescaped text after the marker, up to any "<". Example: 15
					// prefix characters, then "LINK", the marker and "Name" give i_firstpart 19,
					// link "LINK" and name "Name".
					int i_firstpart = old_url.IndexOf("DravoRiaTitleIs");
					if(i_firstpart> -1)
					{
						// The name starts after the 15 characters in "DravoRiaTitleIs".
						if(old_url.Length > i_firstpart + 14)
						{
							url.name = new_url.Substring(new_url.IndexOf("DravoRiaTitleIs") + 15);
							if(url.name.IndexOf("<") > -1)
							{
								url.name = url.name.Substring(0, url.name.IndexOf("<"));
							}
							url.link = old_url.Substring(15, i_firstpart - 15);
						}
						else
						{
							url.name = old_url.Substring(15);
							url.link = old_url.Substring(15);
						}
					}
					else
					{
						url.name = old_url.Substring(15);
						url.link = old_url.Substring(15);
					}
					chosen_files.Add(url);
					//Avbryt videre behandling
					e.Cancel = true;
					// Only a browser not hosted in a window opens the link dialog. Commit runs
					// only on OK, since the dialog rolls back on failure.
					if(!b_showinwindow)
					{
						cJTLinkToSharePoint wind = new cJTLinkToSharePoint(JTDBConn.cActiveConn.ActiveConn, url);
						if(wind.ShowDialog() == DialogResult.OK)
						{
							JTDBConn.cActiveConn.ActiveConn.Commit();
						}
						wind.Dispose();
						wind = null;
					}
				}//dravoria
				else if(old_url.ToLower().IndexOf("showrelateddravoria") > -1)
				{
					JTUrlInfo url = new JTUrlInfo();
					int i_firstpart = old_url.IndexOf("DravoRiaTitleIs");
					if(i_firstpart>-1)
					{
						if(old_url.Length > i_firstpart + 14)
						{
							url.name = new_url.Substring(new_url.IndexOf("DravoRiaTitleIs") + 15);
							if(url.name.IndexOf("<") > -1)
							{
								url.name = url.name.Substring(0, url.name.IndexOf("<"));
							}
							// Uses the same parsing as above, with an 18-character prefix.
							url.link = old_url.Substring(18, i_firstpart - 18);
						}
						else
						{
							url.name = old_url.Substring(18);
							url.link = old_url.Substring(18);
						}
					}
					else
					{
						url.name = old_url.Substring(18);
						url.link = old_url.Substring(18);
					}
					chosen_files.Add(url);
					//Avbryt videre behandling
					e.Cancel = true;
					DataRow doc_row = null;
					// The link is looked up as an existing document. If found, a node is built
					// from its row with NodeCode set to the row's parent code and shown through
					// "Get_ShowDialog"; otherwise the user is told it is not related.
					bool b_teknorap = WELDEBEX.cDocument.CheckExistingDocObject(JTDBConn.cActiveConn.ActiveConn, url.link, ref doc_row, "DOCUMENT", false);
					if(b_teknorap)
					{
						SeldaNex.cJTEvent jt_event = new cJTEvent(JTDBConn.cActiveConn.ActiveConn);
						ArrayList p = new ArrayList();
						cNodeType node = new cNodeType(JTDBConn.cActiveConn.ActiveConn, doc_row, doc_row.Table.TableName);
						node.NodeCode = node.ParentNodeCode;
						p.Add(node);
						jt_event.PerformEvent("Get_ShowDialog", p);
					}
					else
					{
						JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOTRELATEDTOJT"));
					}
				}//END IF showrelateddravoria
				else
				{
					// These navigations are not cancelled, and only "WebNavigateFromMap" gets
					// special handling in cJTMapBrowser.
					if(new_url.IndexOf("warrentmapint") > -1)
					{
						if(cg != null)
						{
							cg.Invoke(sender, new cJTEventArgs("WebNavigate", new_url));
						}
					}
					else if(new_url.IndexOf("listhjemmelsforhold:") > -1)
					{
						if(cg != null)
						{
							cg.Invoke(sender, new cJTEventArgs("WebNavigateFromMap", new_url));
						}
					}
					else if(new_url.IndexOf("warrentid:") > -1)
					{
						if(cg != null)
						{
							cg.Invoke(sender, new cJTEventArgs("ShowWarrentFromMap", new_url));
						}
					}

				}
			}//try
			catch(Exception ex)
			{
				JTUserMessage.cUserMessage.ShowMessage("Det oppstod en feil i integrasjonen med kart: " + ex.Message);
			}//catch
			finally
			{
				
			}
		}//cJTWebBrowser_Navigating
		public struct JTUrlInfo
		{
			public string name;
			public string link;
		}
		//scripting
		public void ExecScript(WebBrowser browser, string s, Object[] args)
		{
			// Returns without effect when the browser, the function name or the loaded document is
			// missing. Null args call the script with no arguments.
			if(browser == null || string.IsNullOrEmpty(s)) return ;
			if(browser.Document == null) return ;
			{
				
				if(args != null)
				{
					browser.Document.InvokeScript(s, args); 
				}
				else
				{
					browser.Document.InvokeScript(s); 
				}
			}
		}
		///Sender warrent til kart.
		public void sendWarrentlist(WebBrowser browser, string s_url)
		{
			string s_eqpcodes = "";
			string s_warrents = "";
			int i_pos = 0;
			int i_lenpos = 0;
			string s_protext = "OK";
			try
			{
				// The codes are the text after the 20-character "listhjemmelsforhold:" up to the
				// first "end" in the string, so "listhjemmelsforhold:12,13end" gives "12,13". An
				// empty code list sends nothing.
				i_pos = s_url.IndexOf("listhjemmelsforhold:");
				if(i_pos > -1)
				{
					i_lenpos  = s_url.IndexOf("end");
					if(i_lenpos> -1)
					{
						//Ta med 20 siden listhjemmelsforhold: er 20 tegn
						s_eqpcodes = s_url.Substring(i_pos + 20, i_lenpos -(i_pos +20));
						if(String.IsNullOrEmpty(s_eqpcodes))
						{
						}
						else
						{
							// GetWarrents fills s_warrents through ref, and the result is passed
							// to the page's SendHjemmelsforhold as its single argument.
							s_protext = cEquipment.GetWarrents(JTDBConn.cActiveConn.ActiveConn, s_eqpcodes, ref s_warrents);
							ExecScript(browser, "SendHjemmelsforhold", new string[] {s_warrents});
						}
					}
				}
			}
			catch(JTDBConn.cDBException dbx)
			{
				MessageBox.Show(dbx.Message);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}//catch
		}
	}//end public class cJTWebBrowser : WebBrowser
}//namespace SeldaNex
