/*
 * Builds a home panel of clickable shortcut labels from the user query rows that apply to the
 * current user. The constructor stores the connection, panel type and query, then creates the
 * header label and content panel and fills the panel. The content panel's Tag carries the query's
 * object id, and GetMyShortcuts reads it back. Each shown row becomes a label whose Tag holds its
 * node. Clicking a label raises homeitemclick with an event name chosen from the node's type and
 * category. UpdatePanel removes the labels and loads them again.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using FDVLib;
using FDVSQL;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
    public class cJTMyShortCutsPanel : cJTHomeItem
    {
        public event System.EventHandler homeitemclick;

        /*ÐÐÐ  methods ÐÐÐÐÐÐÐÐ*/
        private void GetMyShortcuts() {
            string p_user = homeitempanel.Tag.ToString();
            // Top of the next label: labels start at 10 and step down by 25, so the third one sits
            // at 60.
            int y = 10;
            string result = "OK";

            try
            {
                DataSet ds = new DataSet();
                string s_appname = "SHORTCUT";
                // The default app type FENRIVIO maps to "SHORTCUT"; any other app type uses its own
                // name.
                if (cStartData.JTAppType != "FENRIVIO") s_appname = cStartData.JTAppType;
                // A row matches when its user is the current user (upper-cased, quotes doubled) or
                // '%'; or its department is one of the user's job categories, or the user has the
                // '%' category; or the department is '%'. The row must also have the chosen
                // toolbar value, and rows are ordered by name.
                string sqltext = "select brukerid, indeks, kategori, navn, navn_no, navn_en, " +
                        "navn_se, navn_de, navn_es, navn_fr, xml_id," +
                        " parent_objectid, objvariant, sql_tekst, objtabell" +
                        " from brukersporringer where ((upper(brukerid) = '" + FDVLib.cStartData.JTUser.ToUpper().Replace("'", "''") + "' or brukerid = '%') or " +
                        "(avdeling is not null and(avdeling in (select a1.jobbkat_k from t122bruk_a a1 where a1.brukerid = '" + cStartData.JTUser.ToUpper().Replace("'", "''") + "') " +
                        "or exists (select a2.jobbkat_k from t122bruk_a a2 where a2.brukerid = '" + FDVLib.cStartData.JTUser.ToUpper().Replace("'", "''") + "' and a2.jobbkat_k = '%'))) " +
                        "or avdeling = '%') and vistoolbar = '" + s_appname + "' order by navn";
                result = this.activeconn.GetDataSet(ds, "brukersporringer", sqltext);
                // A non-OK result is thrown so that its message is shown by the first catch.
                if (result != "OK") throw new DatabaseException(result);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables["brukersporringer"] != null) {
                    foreach (DataRow dr in ds.Tables[0].Rows) {
                        cNodeType node = new cNodeType(this.activeconn, dr, "brukersporringer");
                        // Rows whose node may not be shown get no label and do not move y.
                        if (node.AllowShow) {
                            cJTLabel lla_lab = new cJTLabel();
                            lla_lab.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
                            lla_lab.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
                            // Each label gets its own image list holding only this node's icon.
                            cJTImageList mypics = new cJTImageList();
                            lla_lab.Appearance.ImageList = mypics.JTImageList;
                            lla_lab.Appearance.ImageIndex = mypics.AddImage(node.NodeIconName);
                            lla_lab.AutoSize = true;
                            lla_lab.Top = y;
                            lla_lab.Left = 20;
                            lla_lab.Text = node.NodeName;
                            // The node is kept in Tag so the click handler can cast it back.
                            lla_lab.Tag = node;
                            lla_lab.MouseEnter += new EventHandler(this.lla_lab_MouseEnter);
                            lla_lab.MouseLeave += new EventHandler(this.lla_lab_MouseLeave);
                            lla_lab.Click += new EventHandler(this.lla_lab_Click);
                            this.homeitempanel.Controls.Add(lla_lab);
                            y = y + 25;
                        }
                        node = null;
                    }
                }
            }
            catch (DatabaseException dbe) {
                // Labels added before the failure stay on the panel.
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception ex) {
                cUserMessage.ShowMessage(ex.Message);
            }
        }
		#region CREATE LAYOUT
		private void CreateMyShortcutsPanel() {
			homeitemheader = new cJTLabel();
			homeitemheader.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			homeitemheader.Height = 40;
			homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
			homeitemheader.Text = " " + this.usr_qry.QueryName;

			homeitempanel = new cJTPanelControl();		
			// The Tag must be set before GetMyShortcuts runs, because that method calls ToString
			// on it.
			homeitempanel.Tag = this.usr_qry.ObjectID;

			GetMyShortcuts();
		}
		#endregion
		#region events
		private void lla_lab_Click(object sender, System.EventArgs e) {
			// Nothing happens when no handler is attached.
			if (this.homeitemclick != null) {
				cNodeType node = (cNodeType)((cJTLabel)sender).Tag;
                cJTEventArgs ev;
                // Nodes that are not user queries raise "Get". User queries raise ShowUserQuery,
                // or ShowUserQueryInHome on a "shortcutsforhome" panel. The RAPPARAM category is
                // checked last, so it overrides both.
                if (node.NodeType != "USERQUERY") {
					ev = new cJTEventArgs("Get", node);
					this.homeitemclick(sender, ev);
				}
				else {
					string s_evname = "ShowUserQuery";
					if (this.s_paneltype == "shortcutsforhome") 
						s_evname = "ShowUserQueryInHome";
                    if (node.ObjectCategory == "RAPPARAM")
                        s_evname = "ElneRel_Favourite";
					ev = new cJTEventArgs(s_evname, node);
					this.homeitemclick(sender, ev);
				}
			}
		}
		/// <summary>
		/// Restores the normal font when the pointer leaves, undoing the underline set on enter.
		/// </summary>
		private void lla_lab_MouseLeave(object sender, System.EventArgs e) {
			((cJTLabel)sender).Font = cJTFonts.JTFont;
		}
		private void lla_lab_MouseEnter(object sender, System.EventArgs e) {
			((cJTLabel)sender).Font = cJTFonts.JTUnderlineFont();
		}
		#endregion
		#region performevents
		public override void UpdatePanel(string s_event, string s_param, DatabaseHandler conn) {
			// Clearing first keeps reloaded labels from stacking on old ones. The parameters are
			// ignored and the stored connection is used.
			this.homeitempanel.Controls.Clear();
			GetMyShortcuts();
		}
		#endregion
		#region properties
		public override string Name {
			// Only the getter is overridden, so a value set through the inherited setter is stored
			// but never returned.
			get { return "Shortcuts"; }
		}
		#endregion
		/// <summary>
		/// The fields are assigned before CreateMyShortcutsPanel, which reads the query and the
		/// connection.
		/// </summary>
		public cJTMyShortCutsPanel(DatabaseHandler conn, cUserQuery qry, string s_type) {
			this.activeconn = conn;
			this.s_paneltype = s_type;
			this.usr_qry = qry;
			CreateMyShortcutsPanel();
		}
	}
}
