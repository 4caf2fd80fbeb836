/*
 * Turns a document reference into a path and a display name. On dialog OK it stores that reference
 * as a document link and connects the link to every selected node. The string constructor splits
 * the parameter at the marker "jtdokname" and turns spelled-out character words back into
 * characters, while the JTUrlInfo constructor takes name and link as given. The OK handler saves
 * the document once to get its code, then reuses that code for each node. A failure rolls back the
 * connection; committing is left to whoever showed the dialog.
 */
using System;
using System.Windows.Forms;

using JTLib;
using JTDBConn;
using WELDEBEX;

namespace SeldaNex
{
    public class cJTLinkToSharePoint : cJTObjectLOV
    {
        string s_dokpath;
        string s_dokname;
        cDBConn activeconn;
        public cJTLinkToSharePoint(cDBConn conn, string s_param)
            : base(conn, "130")
        {
            activeconn = conn;
            s_dokpath = s_param;
            // s_param must not be null, since IndexOf is called on it. Adding 9 skips the marker
            // itself, so "abcjtdoknameReport" gives path "abc" and name "Report".
            int index_dokname = s_dokpath.IndexOf("jtdokname");
            if(index_dokname > -1)
            {
                s_dokname = s_dokpath.Substring(index_dokname +9);
                s_dokpath = s_dokpath.Substring(0, index_dokname);
            }
            else
            {
                // Without the marker, the whole parameter serves as both path and name.
                s_dokname = s_dokpath;
            }
            if(s_dokpath != null && s_dokpath.Length > 0)
            {
				// Each spelled-out word is replaced by the character it names, here in the path
				// and below in the name.
				s_dokpath = s_dokpath.Replace("sporsmalstegnet", "?");
				s_dokpath = s_dokpath.Replace("ogtegnet", "&");
				s_dokpath = s_dokpath.Replace("erliktegnet", "=");
				s_dokpath = s_dokpath.Replace("plussliktegnet", "+");
				s_dokpath = s_dokpath.Replace("mellomromtegnet", " ");
				s_dokpath = s_dokpath.Replace("mindretegnet", "<");
				s_dokpath = s_dokpath.Replace("storretegnet", ">");
				s_dokpath = s_dokpath.Replace("prosenttegnet", "%");
            }
			if(s_dokname != null && s_dokname.Length >0)
			{
				s_dokname = s_dokname.Replace("sporsmalstegnet", "?");
				s_dokname = s_dokname.Replace("ogtegnet", "&");
				s_dokname = s_dokname.Replace("erliktegnet", "=");
				s_dokname = s_dokname.Replace("plussliktegnet", "+");
				s_dokname = s_dokname.Replace("mellomromtegnet", " ");
				s_dokname = s_dokname.Replace("mindretegnet", "<");
				s_dokname = s_dokname.Replace("storretegnet", ">");
				s_dokname = s_dokname.Replace("prosenttegnet", "%");

			}
            this.jtdialogok += new System.EventHandler(cJTLinkToSharePoint_jtdialogok);
        }
        public cJTLinkToSharePoint(cDBConn conn, cJTWebBrowser.JTUrlInfo urlinfo)
			: base(conn, "130")
        {
            activeconn = conn;
			s_dokname = urlinfo.name;
			s_dokpath = urlinfo.link;
			this.jtdialogok += new System.EventHandler(cJTLinkToSharePoint_jtdialogok);
        }
		private void cJTLinkToSharePoint_jtdialogok(object sender, EventArgs e)
		{
			string s_protext = "OK";
			try
			{
				if(this.SelectedNodes != null)
				{
					if(this.SelectedNodes.Count > 0)
					{
                        int i_doccode = 0;
						cJTSaveDocObject btt = new cJTSaveDocObject(activeconn);
						// Node code 0 with i_doccode 0 saves the document itself and writes its
						// new code back through ref. The loop then links that same code to each
						// selected node, passing null path and name.
						btt.SaveOneDocumentLink("STD", 0, ref i_doccode, "DOCUMENT", s_dokpath, s_dokname, "");
						for(int i=0; i< this.SelectedNodes.Count; i++)
						{
							cNodeType node = (cNodeType)this.SelectedNodes[i];
							btt.SaveOneDocumentLink("STD", System.Convert.ToInt32(node.NodeCode), ref i_doccode, "DOCUMENT", null, null, false, "");
						}
					}
				}//SelectedNodes
				this.DialogResult = DialogResult.OK;
				this.Close();
				this.Dispose();
			}
            catch(cDBException dbx)
			{
				activeconn.Rollback();
				s_protext = dbx.JTMessage;
				JTUserMessage.cUserMessage.ShowMessage(s_protext);
			}
			catch(Exception ex)
			{
				activeconn.Rollback();
				s_protext = ex.Message;
				JTUserMessage.cUserMessage.ShowMessage(s_protext);
			}
		}
    }
}
