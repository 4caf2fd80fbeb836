/*
 * Lists the user's due alerts as labels in a home panel and lets the user close an alert or open
 * the object it belongs to. GetMyAlerts queries t247varsel and rebuilds both the labels and a
 * fresh context menu each time it runs. It runs at construction, on every UpdatePanel and after an
 * alert is closed. The alert under the mouse is held in activenode, which the mouse enter and
 * mouse leave handlers and the menu's opening handler set. b_contextOpen keeps mouse leave from
 * clearing activenode while the menu is shown, so the click handler can act on that node.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.Data;

using System.Data;

using FDVSQL;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix
{
	public class cJTMyAlertsPanel : cJTHomeItem
	{
		public event EventHandler homeitemclick;
		private cJTPopupMenu mnu_popup_list;
		/// <summary>
		/// The alert whose label the mouse is on, or the one the menu was opened for; null when
		/// there is none.
		/// </summary>
		private cNodeType activenode;
		/// <summary>
		/// True from a menu opening that was not cancelled until the menu closes.
		/// </summary>
		private bool b_contextOpen;


		public cJTMyAlertsPanel(DatabaseHandler conn, cUserQuery qry, string s_type)
		{
            activeconn = conn;
			mnu_popup_list = new cJTPopupMenu("Alerts", this);
			s_paneltype = s_type;
			usr_qry = qry;
			CreateMyAlertsPanel();
		}

		private void CreateMyAlertsPanel()
		{
			this.homeitemheader = new cJTLabel();
			this.homeitemheader.AutoSizeMode = LabelAutoSizeMode.None;
			this.homeitemheader.Height = 40;
			this.homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
			this.homeitemheader.Text = " " + this.usr_qry.QueryName;

			this.homeitempanel = new cJTPanelControl();
            this.homeitempanel.Tag = usr_qry.ObjectID;
			// This first menu is replaced by a new ContextMenuStrip inside GetMyAlerts once the
			// query returns the t247varsel table.
			this.homeitempanel.ContextMenuStrip = mnu_popup_list;
			
			GetMyAlerts();
		}

		private void GetMyAlerts()
		{
			string ret = "OK";
			string s_objectid = usr_qry.ObjectID;
	
			try 
			{
				DataSet ds_local = new DataSet();
                // Selects rows with status 'D', plus rows with status 'A' whose alert date is at
                // or before the current time, ordered by date and then by number. The date
                // comparison text comes from isyDBC.
                string s_sql = "select rel_object, varsl_nr, navn, tekst, dato_varsel, reg_av, status, type, intervall, intervall_enh from t247varsel where " +  
                    "status = 'D' or (status in ('A') and " +
                    isyDBC.isyDateCompare("dato_varsel", DateTime.Now, "<=") + ") order by dato_varsel, varsl_nr";
				// ret holds the status returned by GetDataSet and is checked right after it.
				ret = activeconn.GetDataSet(ds_local, "t247varsel", s_sql);
				if (ret != "OK") 
				{
					throw new CommonLibraries.DatabaseManager.DatabaseException(ret);
				}
		
				// Labels start 10 pixels down and each shown alert adds 25, so the third shown
				// label sits at 60.
				int i_ypos = 10;
								
				if (ds_local != null && ds_local.Tables.Count > 0 && ds_local.Tables["t247varsel"] != null) 
				{
					// Old labels are cleared first, so each run shows only the current result.
					if (this.homeitempanel.Controls.Count > 0)
					{
						this.homeitempanel.Controls.Clear();
					}

					// activenode is reset because the labels it came from are gone. A new menu
					// with its own handlers takes the place of the previous one.
					this.activenode = null;
					this.homeitempanel.ContextMenuStrip = new ContextMenuStrip();
					
					ToolStripMenuItem mnu_item1 = new ToolStripMenuItem();
					mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MCloseWarning"));
					mnu_item1.Tag = "CloseAlert";
					this.homeitempanel.ContextMenuStrip.Items.Add(mnu_item1);

					ToolStripSeparator mnu_item2 = new ToolStripSeparator();
					this.homeitempanel.ContextMenuStrip.Items.Add(mnu_item2);

					mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MShowAssObj"));
					mnu_item1.Tag = "Get";
					this.homeitempanel.ContextMenuStrip.Items.Add(mnu_item1);

					this.homeitempanel.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
					this.homeitempanel.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(ContextMenuStrip_Opening);
					this.homeitempanel.ContextMenuStrip.Closing += new ToolStripDropDownClosingEventHandler(ContextMenuStrip_Closing);

					foreach (DataRow dr_alert in ds_local.Tables[0].Rows) 
					{

						// Each row becomes a node. Only nodes whose AllowShow is true get a label,
						// so hidden rows take no vertical space.
						cNodeType alert = new cNodeType(activeconn, dr_alert, "t247varsel");
						
						if (alert.AllowShow) 
						{
							cJTLabel lbl_newalert = new cJTLabel();
							lbl_newalert.ImageAlignToText = ImageAlignToText.LeftCenter;
							lbl_newalert.AutoSizeMode = LabelAutoSizeMode.Horizontal;
							cJTImageList imagelist = new cJTImageList();
							lbl_newalert.Appearance.ImageList = imagelist.JTImageList;
                            lbl_newalert.Appearance.ImageIndex = imagelist.AddImage("AlertSmall");
						
							lbl_newalert.AutoSize = true;
							lbl_newalert.Top = i_ypos;
							lbl_newalert.Left = 20;
							DateTime dt_varsel = new DateTime();
							// A dato_varsel that is DBNull or not a DateTime leaves dt_varsel at
							// DateTime's default value, and the label text then shows that value.
							try 
							{
								dt_varsel = (DateTime)dr_alert["dato_varsel"];
							}
							catch{}
                            // Rows of type "J" take their text from cCommonSQL.JobName for
                            // rel_object. Other rows show the short date and the node name.
                            if (dr_alert["type"].ToString() == "J")
                            {
                                lbl_newalert.Text = cCommonSQL.JobName(activeconn, dr_alert["rel_object"].ToString(), true, "ALERT");
                            }
                            else
                            {
                                lbl_newalert.Text = dt_varsel.ToShortDateString() + " - " + alert.NodeName;
                            }
							// The node stored in Tag is what the mouse and menu handlers read back
							// as activenode.
							lbl_newalert.Tag = alert;
							lbl_newalert.ToolTip = dr_alert["tekst"].ToString();

							lbl_newalert.MouseEnter += new EventHandler(lla_lab_MouseEnter);
							lbl_newalert.MouseLeave += new EventHandler(lla_lab_MouseLeave);
					
							this.homeitempanel.Controls.Add(lbl_newalert);
							i_ypos = i_ypos + 25;
						}

						alert = null;
					}

				}

			}
			catch (CommonLibraries.DatabaseManager.DatabaseException er_db) 
			{
				cUserMessage.ShowMessage(er_db.DatabaseMessage);
			}
			catch (Exception e) 
			{
				cUserMessage.ShowMessage(e.Message);
			}	
		}

		private void ContextMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
		{
			b_contextOpen = false;
		}

		private void ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The menu opens only while the mouse rests on an alert label, since activenode is taken
			// from the label under the mouse.
			Control ctl_hit = this.homeitempanel.GetChildAtPoint(this.homeitempanel.PointToClient(Control.MousePosition));
			this.activenode = (ctl_hit != null) ? ctl_hit.Tag as cNodeType : null;
			if (this.activenode == null) 
			{
				// Cancelling leaves b_contextOpen false, so a later mouse leave still clears
				// activenode.
				e.Cancel = true;
			}
			else 
			{
				b_contextOpen = true;
			}
		}

		private void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			string ret = "OK";
			try 
			{
				if (this.activenode != null) 
				{
					if (e.ClickedItem.Tag != null) 
					{
						string s_tag = e.ClickedItem.Tag.ToString();
						if (s_tag == "CloseAlert")
						{
							// Only a "yes" answer, compared case-insensitively, closes the alert,
							// using the node's parent code and code. The list is reloaded after
							// either answer.
							string s_ans = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("WARNCLOSE") + " \"" + this.activenode.NodeName + "\"?", cStartData.JTFormTitle);
							if (s_ans.ToLower() == "yes") 
							{
								ret = cRelTables.CloseAlert(this.activeconn, this.activenode.ParentNodeCode, this.activenode.NodeCode);
								if (ret != "OK") 
								{
									// A failed close is raised as a DatabaseException and caught
									// below, so in that case the list is not reloaded.
									throw new CommonLibraries.DatabaseManager.DatabaseException(ret);
								}
							}

							this.GetMyAlerts();
						}
						else if (s_tag == "Get")
						{
							this.ShowParentObjectForm();
						}
					}
				}
				else 
				{
					// With no active node, the WARNCHOOSE text is shown through the generic catch.
					throw new Exception(cJTApplicationText.GetUserMessage("WARNCHOOSE"));
				}
			}
			catch (CommonLibraries.DatabaseManager.DatabaseException er_db) 
			{
				cUserMessage.ShowMessage(er_db.DatabaseMessage);
			}
			catch (Exception er) 
			{
				cUserMessage.ShowMessage(er.Message);
			}
		}

		private void ShowParentObjectForm()
		{
			
			try 
			{
				if (this.activenode != null) 
				{
					DataRow dr_activeobject = null;
					// GetObjectData fills dr_activeobject by ref and returns the object type.
					// Together they build the node that the "Get" event opens.
					string s_activetype = cObject.GetObjectData(this.activeconn, this.activenode.ParentNodeCode, ref dr_activeobject, true, "");

					cNodeType node = new cNodeType(this.activeconn, dr_activeobject, s_activetype);
					cJTEvent panelEvent = new cJTEvent(this.activeconn, this);

					// The node is wrapped in an ArrayList, which serves as the parameter of "Get".
					System.Collections.ArrayList al_param = new System.Collections.ArrayList();
					al_param.Add(node);
					panelEvent.PerformEvent("Get", al_param);
				}
			}
			catch (CommonLibraries.DatabaseManager.DatabaseException er_db) 
			{
				cUserMessage.ShowMessage(er_db.DatabaseMessage);
			}
			catch (Exception er) 
			{
				cUserMessage.ShowMessage(er.Message);
			}
		}

		private void lla_lab_MouseLeave(object sender, EventArgs e)
		{
			// While the menu is open the node is kept, because the mouse leaves the label on its
			// way to the menu before an item is clicked.
			if (!this.b_contextOpen)
			{
				this.activenode = null;
			}

			((cJTLabel)sender).Font = cJTFonts.JTFont;

		}

		private void lla_lab_MouseEnter(object sender, EventArgs e)
		{

			((cJTLabel)sender).Font = cJTFonts.JTUnderlineFont();

			this.activenode = (cNodeType)((cJTLabel)sender).Tag;
		}

		private void lla_lab_Click(object sender, EventArgs e)
		{
			ShowParentObjectForm();
		}

		public override void UpdatePanel(string s_event, string s_param, DatabaseHandler conn)
		{
			// Every update rebuilds the whole list; the arguments are not used.
			this.GetMyAlerts();
		}

	}
}
