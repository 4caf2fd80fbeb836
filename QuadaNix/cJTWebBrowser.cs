/*
 * Extends the WinForms WebBrowser so that links in loaded pages act as commands. Navigating
 * inspects each URL: relate and show-related links are cancelled and parsed into a JTUrlInfo name
 * and link, recorded in chosen_files, and then either offered to a cJTLinkToSharePoint dialog or
 * looked up as an existing document; map links are let through and reported via jtwebnavigate with
 * one event type per marker. ExecScript calls functions in the loaded page, JTNavigate loads a URL
 * or HTML while skipping a repeat of the last address, and sendWarrentlist answers a map's list
 * request through page script.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using SeldaNex;

namespace QuadaNix
{
    public class cJTWebBrowser : WebBrowser
    {
        /// <summary>
        /// Collects JTUrlInfo values from intercepted relate links; ChosenFiles may also add the
        /// current address as a string.
        /// </summary>
        ArrayList chosen_files;

        public event EventHandler jtwebnavigate;
        /// <summary>
        /// Last address given to JTNavigate, used to skip loading the same one twice in a row.
        /// </summary>
        string s_oldurl = "";
        public cJTWebBrowser(): this(false) { }

        /// <summary>
        /// An empty list gets the current page address added, so the result is never empty; later
        /// calls then return that same list with the address still in it.
        /// </summary>
        public ArrayList ChosenFiles
        {
            get
            {
                if (chosen_files != null)
                {
                    if (chosen_files.Count > 0)
                    {
                        return chosen_files;
                    }
                    else
                    {
                        chosen_files.Add(this.Url.AbsoluteUri);
                        return chosen_files; 
                    }

                }
                else
                {
                    chosen_files = new ArrayList();
                    chosen_files.Add(this.Url.AbsoluteUri);
                    return chosen_files; 

                }
            }
        }
        /// <summary>
        /// When true a relate link is only recorded; when false a link dialog is also opened
        /// against the active database.
        /// </summary>
        private bool b_showinwindow;

        public cJTWebBrowser(bool b_fromwindow)
        {
            this.b_showinwindow = b_fromwindow;
            this.Navigating += new WebBrowserNavigatingEventHandler(cJTWebBrowser_Navigating);

            chosen_files = new ArrayList();
        }

        public struct JTUrlInfo
        {
            public string name;
            public string link;
        }

        /// <summary>
        /// Markers are tested in order and only the first match acts; the two relate markers are
        /// matched case-insensitively, the map markers exactly. Any exception is reported through
        /// the MAPINTERROR message.
        /// </summary>
        private void cJTWebBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            try
            {
                // s is the address as written; s1 is Uri.ToString, which unescapes percent-encoded
                // characters, so the display name is read from s1 while the link keeps its
                // original escaping.
                string s = e.Url.OriginalString;
                string s1 = e.Url.ToString();

                if (s.ToLower().IndexOf("relatetodravoria") > -1)
                {
                    JTUrlInfo j_cur = new JTUrlInfo();

                    int i_title = s.IndexOf("DravoRiaTitleIs");
                    if (i_title > -1)
                    {
                        // The name starts after the 15 characters of "DravoRiaTitleIs".
                        if (s.Length > i_title + 14)
                        {
                            j_cur.name = s1.Substring(s1.IndexOf("DravoRiaTitleIs")+15);
                            if (j_cur.name.IndexOf("<") > -1)
                            {
                                j_cur.name = j_cur.name.Substring(0, j_cur.name.IndexOf("<"));
                            }
                            // The link is the text between a fixed 15-character prefix and the
                            // title marker: 15 prefix characters, then "abc", then
                            // "DravoRiaTitleIsMy doc<x" put the marker at 18, giving link "abc"
                            // and name "My doc", cut at the first "<".
                            j_cur.link = s.Substring(15, i_title - 15);
                        }
                        else
                        {
                            j_cur.name = s.Substring(15);
                            j_cur.link = s.Substring(15);
                        }
                    }
                    else
                    {
                        // Without a title marker the name and the link are both everything after
                        // the first 15 characters.
                        j_cur.name = s.Substring(15);
                        j_cur.link = s.Substring(15);
                    }

                    chosen_files.Add(j_cur);

                    // Cancelling keeps the browser on the current page; the link is handled by the
                    // application instead.
                    e.Cancel = true;
                    // ova kod kog omoguciv da direkttn u sistem, gore u cJTsharepointweindow se blokira
                    if (!this.b_showinwindow)
                    {
                        cJTLinkToSharePoint dialog_link = new cJTLinkToSharePoint(ActiveDatabase.DatabaseHandler, j_cur);

                        if (dialog_link.ShowDialog() == DialogResult.OK)
                        {
                            // The active connection is committed once more after the dialog
                            // reports OK.
                            ActiveDatabase.DatabaseHandler.Commit();
                        }
                        dialog_link.Dispose();
                    }// end kodot koj da go forsiram da se otvori
                }
                else if (s.ToLower().IndexOf("showrelateddravoria") > -1)
                {
                    JTUrlInfo j_cur = new JTUrlInfo();

                    // Parsed like the relate case, but with an 18-character prefix.
                    int i_title = s.IndexOf("DravoRiaTitleIs");
                    if (i_title > -1)
                    {
                        if (s.Length > i_title + 14)
                        {
                            j_cur.name = s1.Substring(s1.IndexOf("DravoRiaTitleIs") + 15);
                            if (j_cur.name.IndexOf("<") > -1)
                            {
                                j_cur.name = j_cur.name.Substring(0, j_cur.name.IndexOf("<"));
                            }
                            j_cur.link = s.Substring(18, i_title - 18);
                        }
                        else
                        {
                            j_cur.name = s.Substring(18);
                            j_cur.link = s.Substring(18);
                        }
                    }
                    else
                    {
                        j_cur.name = s.Substring(18);
                        j_cur.link = s.Substring(18);
                    }

                    chosen_files.Add(j_cur);

                    e.Cancel = true;

                    DataRow dr_find = null;

                    // Looks up an existing document by link; on a hit the row becomes a node whose
                    // NodeCode is replaced by its ParentNodeCode, so Get_ShowDialog receives the
                    // parent's code. Without a hit the NOTRELATEDTOJT message is shown.
                    if (cDocument.CheckExistingDocObject(ActiveDatabase.DatabaseHandler, j_cur.link, ref dr_find, "DOCUMENT", false, null, null))
                    {
                        cJTEvent evt_show = new cJTEvent(ActiveDatabase.DatabaseHandler);

                        ArrayList tobj = new ArrayList();
                        cNodeType nt = new cNodeType(ActiveDatabase.DatabaseHandler, dr_find, dr_find.Table.TableName);
                        nt.NodeCode = nt.ParentNodeCode;
                        tobj.Add(nt);
                        evt_show.PerformEvent("Get_ShowDialog", tobj); 
                    }
                    else
                    {
                        FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTRELATEDTOJT"));
                    }
                }
                else if (e.Url.ToString().IndexOf("warrentmapint") > -1)
                {
                    if (this.jtwebnavigate != null)
                    {
                        this.jtwebnavigate(sender, new cJTEventArgs("WebNavigate", s1));
                    }
                }
                else if (e.Url.ToString().IndexOf("listhjemmelsforhold:") > -1)
                {
                    if (this.jtwebnavigate != null)
                    {
                        this.jtwebnavigate(sender, new cJTEventArgs("WebNavigateFromMap", s1));
                    }
                }
                else if (e.Url.ToString().IndexOf("warrentid:") > -1)
                {
                    if (this.jtwebnavigate != null)
                    {
                        this.jtwebnavigate(sender, new cJTEventArgs("ShowWarrentFromMap", s1));
                    }
                }
            }
            catch (Exception ex)
            {
                FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MAPINTERROR", ex.Message));
            }
        }





        /// <summary>
        /// Invokes a named script function of the loaded document; it returns without effect on a
        /// null browser, an empty name or no document, and passes no arguments when args is null.
        /// </summary>
        public void ExecScript(WebBrowser browser, string s, object[] args)
        {
            if (browser == null || String.IsNullOrEmpty(s))
                return;

            if (browser.Document != null)
            {
                if (args != null)
                    browser.Document.InvokeScript(s, args);
                else
                    browser.Document.InvokeScript(s);
            }
        }   

        /// <summary>
        /// Null or empty addresses are ignored and an address equal to the previous one is skipped;
        /// the address is remembered before loading, even if loading then fails.
        /// </summary>
        public void JTNavigate(string s_newurl)
        { 
            try
            {
                if (s_newurl != null && s_newurl.Length > 0)
                {
                    bool b_nav = true;

                    if (s_oldurl.Length > 0)
                    {
                        if (this.s_oldurl == s_newurl)
                        {
                            b_nav = false;
                        }
                        else
                        {
                            this.s_oldurl = s_newurl;
                        }
                    }
                    else
                    {
                        this.s_oldurl = s_newurl;
                    }

                    if (b_nav)
                    {
                        if (s_newurl.StartsWith("www")
                            || s_newurl.StartsWith("http"))
                        {
                            this.Url = new Uri(s_newurl.StartsWith("www") ? "http://" + s_newurl : s_newurl);
                        }
                        else if (s_newurl.StartsWith("<"))
                        {
                            this.DocumentText = s_newurl;
                        }
                        else
                        {
                            // Strings that are not absolute URIs make the Uri constructor throw,
                            // which the empty catch swallows, leaving the page unchanged.
                            this.Url = new Uri(s_newurl);
                        }
                    }
                }
            }
            catch
            {
            }
        }   
        /// <summary>
        /// Takes the text between "listhjemmelsforhold:" (20 characters) and the first "end", e.g.
        /// "listhjemmelsforhold:12;13end" gives "12;13", lets cEquipment.GetWarrents fill s_wids
        /// from it and hands s_wids to the page's SendHjemmelsforhold function. Errors are shown in
        /// a message box.
        /// </summary>
        public void sendWarrentlist(WebBrowser browser, string s_url)
        {
            string s_out = "";
            string s_wids = "";
            int i_start = 0;
            int i_end = 0;

            try
            {
                i_start = s_url.IndexOf("listhjemmelsforhold:");
                if (i_start > -1)
                {
                    i_end = s_url.IndexOf("end");
                    if (i_end > -1)
                    {
                        s_out = s_url.Substring(i_start + 20, i_end - (i_start + 20));

                        // Empty text between the markers sends nothing back to the page.
                        if (!String.IsNullOrEmpty(s_out))
                        {
                            WELDEBEX.cEquipment.GetWarrents(ActiveDatabase.DatabaseHandler, s_out, ref s_wids);
                            this.ExecScript(browser, "SendHjemmelsforhold", new object[] { s_wids});
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            catch (System.Exception err)
            {
                System.Windows.Forms.MessageBox.Show(err.Message);
            }
        }    






   }
}
