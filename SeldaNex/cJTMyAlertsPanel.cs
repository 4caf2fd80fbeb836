/*
 * Lists alerts from the t247varsel table as labels with an icon in a home panel. Only alerts that
 * pass their own AllowShow check get a label. Each label carries its cNodeType, and a right-click
 * menu either closes the alert or opens its parent object. The alert that the menu acts on is held
 * in activenode. Hovering a label or opening the menu sets it, and b_contextOpen keeps it from
 * being cleared while the menu is showing. Every UpdatePanel call queries the table again and
 * rebuilds the labels and the menu.
 */
using System;

using System.Windows.Forms;
using DevExpress.XtraEditors;

using System.Data;

using WELDEBEX;
using JTLib;
using JTDBConn;
using JTUserMessage;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
    /// <summary>
    /// Alert list in home item
    /// </summary>
    public class cJTMyAlertsPanel : cJTHomeItem
    {
        /// <summary>
        /// Attached as the panel's menu on creation; GetMyAlerts replaces it with a newly built
        /// ContextMenuStrip whenever the query returns the table.
        /// </summary>
        private cJTPopupMenu mnu_popup_list;
        /// <summary>
        /// Alert that the context menu and ShowParentObjectForm act on; null means no target.
        /// </summary>
        private WELDEBEX.cNodeType activenode;

        /// <summary>
        /// Event on navigator items
        /// </summary>
        public event EventHandler homeitemclick;

        #region private methods

        private void CreateMyAlertsPanel()
        {
            this.homeitemheader = new cJTLabel();
            this.homeitemheader.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.homeitemheader.Height = 40;
            this.homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
            this.homeitemheader.Text = " " + usr_qry.QueryName;

            this.homeitempanel = new cJTPanelControl();
            this.homeitempanel.Tag = usr_qry.ObjectID;
            this.homeitempanel.ContextMenuStrip = this.mnu_popup_list;

            this.GetMyAlerts();
        }

        /// <summary>
        /// Selects alerts with status D, plus status A alerts whose date falls on or before today.
        /// Both sides are compared as Oracle Julian day numbers ('J'), so the time of day is
        /// ignored and an alert due later today already qualifies.
        /// </summary>
        private void GetMyAlerts()
        {
            // s_result holds the status returned by GetDataSet and is checked right after it.
            string s_result = "OK";
            string s_parentobject = usr_qry.ObjectID;
            try
            {
                DataSet myDataSet = new DataSet();
                string s_alertsql = "select rel_object, varsl_nr, navn, tekst, dato_varsel, reg_av, status, type, intervall, intervall_enh";
                s_alertsql = s_alertsql + " from t247varsel";
                s_alertsql = s_alertsql + " where status = 'D' ";
                s_alertsql = s_alertsql + " or (status in ('A') and to_number(to_char(dato_varsel,'J')) <= to_number(to_char(to_date('";
                System.DateTime dt_today = System.DateTime.Now;
                dt_today = dt_today.Date;
                // Today is written as dd.MM.yyyy to match the 'dd.mm.yyyy' mask given to to_date.
                s_alertsql = s_alertsql + dt_today.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')))";
                s_alertsql = s_alertsql + " order by dato_varsel, varsl_nr";
                // Any status other than "OK" becomes a cDBException, shown by the catch below.
                s_result = activeconn.GetDataSet(ref myDataSet, "t247varsel", s_alertsql);
                if (s_result != "OK")
                {
                    throw new JTDBConn.cDBException(s_result);
                }

                // Labels start 10 pixels down and each shown alert moves the next one 25 pixels
                // lower.
                int i_ypos = 10;

                // Without the table the current labels and menu are left as they are.
                if (myDataSet != null && myDataSet.Tables.Count > 0 && myDataSet.Tables["t247varsel"] != null)
                {
                    // remove old alert list
                    if (this.homeitempanel.Controls.Count > 0)
                    {
                        this.homeitempanel.Controls.Clear();
                    }
                    // reset Alert for context menu

                    activenode = null;

                    // genrate new alert list

                    this.homeitempanel.ContextMenuStrip = new ContextMenuStrip();
                    // Menu item tags are the keys ContextMenuStrip_ItemClicked dispatches on:
                    // "CloseAlert" and "Get".
                    ToolStripMenuItem mnu_item = new ToolStripMenuItem();
                    mnu_item = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MCloseWarning"));
                    mnu_item.Tag = "CloseAlert";
                    this.homeitempanel.ContextMenuStrip.Items.Add(mnu_item);
                    ToolStripSeparator mnu_sep = new ToolStripSeparator();
                    this.homeitempanel.ContextMenuStrip.Items.Add(mnu_sep);
                    mnu_item = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MShowAssObj"));
                    mnu_item.Tag = "Get";
                    this.homeitempanel.ContextMenuStrip.Items.Add(mnu_item);
                    // Handlers are attached to the new menu each time it is rebuilt.
                    this.homeitempanel.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
                    this.homeitempanel.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(ContextMenuStrip_Opening);
                    this.homeitempanel.ContextMenuStrip.Closing += new ToolStripDropDownClosingEventHandler(ContextMenuStrip_Closing);

                    foreach (DataRow alertdr in myDataSet.Tables[0].Rows)
                    {
                        cNodeType alert_def = new cNodeType(activeconn, alertdr, "t247varsel");
                        // Rows that fail AllowShow get no label and do not advance i_ypos, so no
                        // gap is left.
                        if (alert_def.AllowShow)
                        {
                            cJTLabel lla_lab = new cJTLabel();
                            lla_lab.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
                            lla_lab.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
                            cJTImageList imgico = new cJTImageList();
                            lla_lab.Appearance.ImageList = imgico.JTImageList;
                            lla_lab.Appearance.ImageIndex = imgico.AddImage("AlertSmall");
                            lla_lab.AutoSize = true;
                            lla_lab.Top = i_ypos;
                            lla_lab.Left = 20;
                            System.DateTime dt_alert = new DateTime();
                            try
                            {
                                // A value that cannot be cast to DateTime, such as DBNull, leaves
                                // dt_alert at DateTime's default value.
                                dt_alert = (System.DateTime)alertdr["dato_varsel"];
                            }
                            catch
                            {
                            }
                            // Type "J" alerts are labelled with the job name of rel_object; others
                            // with their date and node name.
                            if (alertdr["type"].ToString() == "J")
                            {
                                lla_lab.Text = WELDEBEX.cCommonSQL.JobName(activeconn, alertdr["rel_object"].ToString(), true, "ALERT");
                            }
                            else
                            {
                                lla_lab.Text = dt_alert.ToShortDateString() + " - " + alert_def.NodeName;
                            }
                            // The cNodeType in Tag is read back by MouseEnter and by the menu's
                            // Opening handler.
                            lla_lab.Tag = alert_def;
                            lla_lab.ToolTip = alertdr["tekst"].ToString();

                            lla_lab.MouseEnter += new EventHandler(lla_lab_MouseEnter);
                            lla_lab.MouseLeave += new EventHandler(lla_lab_MouseLeave);

                            homeitempanel.Controls.Add(lla_lab);

                            i_ypos = i_ypos + 25;
                        }
                        alert_def = null;
                    }
                }
            }
            catch (JTDBConn.cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }

        }

        #endregion

        #region private events

        private bool b_contextOpen = false;

        /// <summary>
        /// Clears the flag so that leaving a label can reset activenode again.
        /// </summary>
        private void ContextMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            b_contextOpen = false;
        }

        private void ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The child control under the cursor decides the target; the menu is cancelled unless
            // it is an alert label.
            Control ctl_hit = this.homeitempanel.GetChildAtPoint(this.homeitempanel.PointToClient(Control.MousePosition));
            this.activenode = (ctl_hit != null) ? ctl_hit.Tag as WELDEBEX.cNodeType : null;
            if (this.activenode == null)
            {
                e.Cancel = true;
            }
            else
            {
                b_contextOpen = true;
            }
        }

        /// <summary>
        /// Acts on activenode. "CloseAlert" asks for confirmation, closes the alert by its parent
        /// and node codes, and then reloads the list even if the answer was no. "Get" opens the
        /// parent object.
        /// </summary>
        private void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string sReturn = "OK";

            try
            {
                if (this.activenode != null)
                {
                    if (e.ClickedItem.Tag != null)
                    {
                        string s_tag = e.ClickedItem.Tag.ToString();
                        if (s_tag == "CloseAlert")
                        {
                            string s_answer = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("WARNCLOSE")+" \"" + activenode.NodeName + "\"?", JTLib.cStartData.JTFormTitle);
                            if (s_answer.ToLower() == "yes")
                            {
                                sReturn = cRelTables.CloseAlert(activeconn, activenode.ParentNodeCode, activenode.NodeCode);
                                if (sReturn != "OK")
                                {
                                    throw new JTDBConn.cDBException(sReturn);
                                }
                            }
                            this.GetMyAlerts();
                        }
                        else if (s_tag == "Get")
                        {
                            ShowParentObjectForm();
                        }
                    }
                }
                else
                {
                    // With no target the user gets the WARNCHOOSE message through the general
                    // catch.
                    throw new Exception(cJTApplicationText.GetUserMessage("WARNCHOOSE"));
                }
            }
            catch (JTDBConn.cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }
        
        
        /// <summary>
        /// Loads the parent object's row by ParentNodeCode, wraps it in a cNodeType, and raises a
        /// "Get" event for it through cJTEvent, with this panel as the source.
        /// </summary>
        private void ShowParentObjectForm()
        {
            try
            {
                if (this.activenode != null)
                {
                    System.Data.DataRow dr = null;
                    string sReturn = cObject.GetObjectData(activeconn, activenode.ParentNodeCode, ref dr, true, "");
                    WELDEBEX.cNodeType parentnode = new WELDEBEX.cNodeType(activeconn, dr, sReturn);
                    cJTEvent ev = new cJTEvent(activeconn, this);
                    System.Collections.ArrayList arl_nodes = new System.Collections.ArrayList();
                    arl_nodes.Add(parentnode);
                    ev.PerformEvent("Get", arl_nodes);
                }
            }
            catch (JTDBConn.cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        private void lla_lab_MouseLeave(object sender, EventArgs e)
        {
            // While the menu is open, activenode is kept, so moving the pointer off the label to
            // the menu does not lose the target.
            if (!b_contextOpen)
            {
                this.activenode = null;
            }
            ((cJTLabel)sender).Font = cJTFonts.JTFont;
        }

        private void lla_lab_MouseEnter(object sender, EventArgs e)
        {
            ((cJTLabel)sender).Font = cJTFonts.JTUnderlineFont();
            // Hovering makes the label the current target for the menu.
            this.activenode = (WELDEBEX.cNodeType)((cJTLabel)sender).Tag;
        }

        /// <summary>
        /// Opens the parent object of activenode, the same as the "Get" menu item.
        /// </summary>
        private void lla_lab_Click(object sender, EventArgs e)
        {
            ShowParentObjectForm();
        }

        # endregion

        /// <summary>
        /// Event to force rebuild of panel
        /// </summary>
        /// <param name="s_event">Event  that will trigger an update</param>
        /// <param name="s_param">Parameter defining event type</param>
        /// <param name="conn">cDBConn to database</param>
        public override void UpdatePanel(string s_event, string s_param, cDBConn conn)
        {
            // The arguments are ignored; every update queries the table again.
            this.GetMyAlerts();
        }


        #region public constructors

       /// <summary>
        /// Constructor for cJTMyAlertsPanel
        /// </summary>
        public cJTMyAlertsPanel(cDBConn conn, cUserQuery qry, string s_type)
        {
            activeconn = conn;
            // Created before CreateMyAlertsPanel, which attaches it to the panel.
            this.mnu_popup_list = new cJTPopupMenu("Alerts", this);
            this.s_paneltype = s_type;
            this.usr_qry = qry;
            this.CreateMyAlertsPanel();
        }
 
        #endregion
 
    }
}
