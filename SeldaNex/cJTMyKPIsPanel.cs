/*
 * Shows a list of KPI values as clickable labels on a home panel, and lets a label open a related
 * user query. The constructor stores the connection, type and user query, then CreateMyKPIPanel
 * builds a header from the query name, puts the query's QryList in the panel's Tag and calls
 * GetMyKPI. GetMyKPI reads that list, loads the matching KPI definitions from brukersporringer for
 * the current user, evaluates each one and adds a label per visible KPI. UpdatePanel repeats this
 * to refresh. Clicking a label that carries a parent index looks up that entry and raises
 * homeitemclick with a "ShowUserQuery" argument.
 */
using System.Windows.Forms;
using System;
using System.Drawing;
using System.Collections;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.Utils;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraPrinting;
using DevExpress.XtraPivotGrid.Services;
using System.Data;
using JTLib;
using Isy.Nis.WinMapLink;
using JTCharts;
using WELDEBEX;
using JTDBConn;
using JTReports;
using JTUserMessage;
using eDOCSQuickViewer;
using LanviZo;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
    public class cJTMyKPIsPanel : cJTHomeItem
    {
        /// <summary>
        /// Backing delegate for homeitemclick; lla_lab_Click invokes it directly.
        /// </summary>
        private EventHandler homeitemclickhandler;
        public event EventHandler homeitemclick
        {
            // Lock-free subscribe: combine the handler with a snapshot of the field and store the
            // result only if the field still holds that snapshot. Otherwise the loop retries with
            // the value CompareExchange returned.
            add
            {
                EventHandler oldeventhandler, curreventhandler, newEventHandler;

                curreventhandler = this.homeitemclickhandler;
                do
                {
                    oldeventhandler = curreventhandler;
                    newEventHandler = (EventHandler)EventHandler.Combine(oldeventhandler, value);
                    curreventhandler = System.Threading.Interlocked.CompareExchange<
                              EventHandler>(ref homeitemclickhandler, newEventHandler, oldeventhandler);
                } while (curreventhandler != oldeventhandler);
            }
            // Same retry loop as add, but removes the handler.
            remove
            {
                EventHandler oldeventhandler, curreventhandler, newEventHandler;

                curreventhandler = this.homeitemclickhandler;
                do
                {
                    oldeventhandler = curreventhandler;
                    newEventHandler = (EventHandler)EventHandler.Remove(oldeventhandler, value);
                    curreventhandler = System.Threading.Interlocked.CompareExchange<
                              EventHandler>(ref homeitemclickhandler, newEventHandler, oldeventhandler);
                } while (curreventhandler != oldeventhandler);
            }
        }

        /// <summary>
        /// Rebuilds every KPI label from the list in homeitempanel.Tag, so the Tag must already
        /// hold an ArrayList of PanQuery items. Any other object there fails the cast, and the
        /// outer catch reports it.
        /// </summary>
        private void GetMyKPI()
        {
            string s_temp = "OK";
            System.Collections.ArrayList al_ind;
            // i_top is the y position of the next label. It starts at 10 and grows by 25 per
            // label, so three labels sit at 10, 35 and 60.
            int i,i_top = 10;
            cJTLabel cjtla;
            DataSet ds_indik;
            
            try
            {
                al_ind = ((System.Collections.ArrayList)this.homeitempanel.Tag);
                // Old labels are removed first so that a refresh through UpdatePanel does not
                // stack a second set.
                if (this.homeitempanel.Controls.Count > 0)
                {
                    this.homeitempanel.Controls.Clear();
                }

                for (i = 0; i < al_ind.Count; i++)
                {
                    // Only entries whose field type is KPI, in any letter case, are used;
                    // fieldvalue is the indeks of the KPI definition to load.
                    if (((WELDEBEX.cObject.PanQuery) (al_ind[i])).fieldtype.ToUpper() == "KPI"  )
                    {
                        ds_indik = new System.Data.DataSet();
                        // Selects KPI definitions with this indeks that belong to the current
                        // user, to all users ('%'), to a department the user is in, to every
                        // department ('%'), or to any department when the user has the '%'
                        // department. The user name is upper-cased and its quotes are doubled.
                        string s_select = "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, objvariant,  sql_tekst, objtabell, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr " +
                                        "from brukersporringer where ((upper(brukerid) = '" + cStartData.JTUser.ToUpper().Replace("'", "''") + "' or brukerid = '%') or (avdeling is not null and(avdeling in (select a1.jobbkat_k from t122bruk_a a1 where a1.brukerid = '" + cStartData.JTUser.ToUpper().Replace("'", "''") + "') or exists (select a2.jobbkat_k from t122bruk_a a2 where a2.brukerid = '" + cStartData.JTUser.ToUpper().Replace("'", "''") + "' and a2.jobbkat_k = '%'))) or avdeling = '%') and kategori = 'KPI' " +
                                        "and indeks = " + ((WELDEBEX.cObject.PanQuery)al_ind[i]).fieldvalue + " order by navn";
                        this.activeconn.GetDataSet(ref ds_indik, "brukersporringer", s_select);
                        if (s_temp != "OK")
                        {
                            throw new cDBException(s_temp);
                        }

                        if (ds_indik != null && ds_indik.Tables.Count > 0 && ds_indik.Tables["brukersporringer"] != null)
                        {
                            //legger inn en label for hver KPI som er spesifisert
                            foreach (System.Data.DataRow row in ds_indik.Tables[0].Rows)
                            {
                                // Each row becomes a cNodeType; rows whose AllowShow is false get
                                // no label and take no vertical space.
                                WELDEBEX.cNodeType cjtsp_kpi = new WELDEBEX.cNodeType(this.activeconn, row, "brukersporringer");
                                if (cjtsp_kpi.AllowShow)
                                {
                                    double d_temp = 0;
                                    int temp = 0;
                                    string kpitext = "";
                                    // The SQL text's case-sensitive prefix picks how the value is
                                    // found. "select" runs a query for one integer, while
                                    // "Function" and "DBFunction" pass the text after the prefix
                                    // plus one more character to cKPI. Any other text leaves
                                    // kpitext empty.
                                    if (cjtsp_kpi.SQLText.Substring(0,6) == "select")
                                    {
                                        try
                                        {
                                            // Placeholders in the query are resolved before it
                                            // runs. If GetInteger reports an error, the message is
                                            // shown and the value stays 0, so the label reads
                                            // "Name: 0".
                                            cjtsp_kpi.SQLText = WELDEBEX.cJTGetDataLists.ReplaceSQLText(this.activeconn, cjtsp_kpi.SQLText, "", "", "", null);
                                            s_temp = this.activeconn.GetInteger(cjtsp_kpi.SQLText, ref temp);
                                            if (s_temp != "OK")
                                            {
                                                throw new cDBException(s_temp);
                                            }
                                            d_temp = temp;
                                        }
                                        catch (cDBException exp)
                                        {
                                            cUserMessage.ShowMessage(exp.JTMessage);
                                        }
                                        kpitext = d_temp.ToString();
                                    }
                                    else if (cjtsp_kpi.SQLText.Substring(0, 8) == "Function")
                                    {
                                        kpitext = cKPI.GetKPI(this.activeconn, cjtsp_kpi.SQLText.Substring(9));
                                    }
                                    else if (cjtsp_kpi.SQLText.Substring(0, 10) == "DBFunction")
                                    {
                                            kpitext = cKPI.GetDBKPI(this.activeconn, cjtsp_kpi.SQLText.Substring(11));
                                    }

                                    // Labels size horizontally to their text and are placed at a
                                    // fixed left offset of 20 below the previous label.
                                    cjtla = new cJTLabel();
                                    cjtla.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
                                    cjtla.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;

                                    // Each label gets the "chart" image, shown to the left of the
                                    // text.
                                    cJTImageList cjt_images = new cJTImageList();
                                    cjtla.Appearance.ImageList = cjt_images.JTImageList;
                                    cjtla.Appearance.ImageIndex = cjt_images.AddImage("chart");
                                    cjtla.AutoSize = true;
                                    cjtla.Top = i_top;
                                    cjtla.Left = 20;
                                    // Label text is the KPI name, a colon and the value, e.g.
                                    // "Orders: 12".
                                    cjtla.Text = cjtsp_kpi.NodeName + ": " + kpitext; 
                                    cjtla.ToolTip = cjtsp_kpi.ToolTip;
                                    // ParentNodeCode is stored in Tag only when it parses as a
                                    // positive integer. A non-numeric code is ignored and leaves
                                    // Tag null, so clicking that label does nothing.
                                    if (cjtsp_kpi.ParentNodeCode.Length > 0)
                                    {
                                        try
                                        {
                                            int i_kpi_ind = System.Convert.ToInt32(cjtsp_kpi.ParentNodeCode);
                                            if (i_kpi_ind > 0)
                                            {
                                                cjtla.Tag = i_kpi_ind.ToString();
                                            }
                                        }
                                        catch
                                        {}
                                    }
                                    // Every label gets the click handler, but lla_lab_Click acts
                                    // only on labels that have a Tag.
                                    cjtla.Click += new EventHandler(lla_lab_Click);
                                    this.homeitempanel.Controls.Add(cjtla);
                                    i_top += 25;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                    }
                }
            }
            catch (cDBException exp)
            {
                // Any failure stops the remaining KPIs, and labels already added stay on the
                // panel.
                JTUserMessage.cUserMessage.ShowMessage(exp.JTMessage);
            }
            catch (Exception exp)
            {
                JTUserMessage.cUserMessage.ShowMessage(exp.Message);
            }
        }

        /// <summary>
        /// Looks up the entry whose indeks is the label's Tag, using the same user and department
        /// visibility as GetMyKPI but without the KPI category filter. The first row is passed as a
        /// cNodeType to homeitemclick subscribers.
        /// </summary>
        private void lla_lab_Click(object sender, EventArgs e)
        {
            if (((cJTLabel)sender).Tag != null)
            {
                string s_temp = "OK";
                try
                {
                    System.Data.DataSet ds_userqry = new System.Data.DataSet();
                    string s_select = "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, objvariant, sql_tekst, objtabell " +
                                            "from brukersporringer where ((upper(brukerid) = '" + JTLib.cStartData.JTUser.ToUpper().Replace("'", "''") + "' or brukerid = '%') or (avdeling is not null and(avdeling in (select a1.jobbkat_k from t122bruk_a a1 where a1.brukerid = '" + JTLib.cStartData.JTUser.ToUpper().Replace("'", "''") + "') or exists (select a2.jobbkat_k from t122bruk_a a2 where a2.brukerid = '" + JTLib.cStartData.JTUser.ToUpper().Replace("'", "''") + "' and a2.jobbkat_k = '%'))) or avdeling = '%') and indeks = " + ((cJTLabel)sender).Tag.ToString() + " order by navn";
                    activeconn.GetDataSet(ref ds_userqry, "brukersporringer", s_select);
                    if (s_temp != "OK")
                    {
                        throw new cDBException(s_temp);
                    }
                    if (ds_userqry != null && ds_userqry.Tables.Count > 0 &&
                        ds_userqry.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr = ds_userqry.Tables[0].Rows[0];
                        cNodeType cnt = new cNodeType(activeconn, dr, "brukersporringer");
                        // With no subscriber the lookup still runs, but nothing else happens.
                        if (homeitemclickhandler != null)
                        {
                            cJTEventArgs cea = new cJTEventArgs("ShowUserQuery", cnt);
                            homeitemclickhandler(sender, cea);
                        }
                    }
                }
                catch (cDBException exp)
                {
                    cUserMessage.ShowMessage(exp.JTMessage);
                }
                catch (Exception exp)
                {
                    cUserMessage.ShowMessage(exp.Message);
                }
            }
        }

        /// <summary>
        /// Tag must be set before GetMyKPI, because GetMyKPI reads the KPI list from it.
        /// </summary>
        private void CreateMyKPIPanel()
        {
            //legger til overskrift
            this.homeitemheader = new cJTLabel();
            this.homeitemheader.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.homeitemheader.Height = 40;
            // The header uses the bold application font at six above the base size, in a label
            // fixed at 40 pixels high.
            this.homeitemheader.Font = FDVLib.cJTFonts.JTBoldFont(FDVLib.cJTFonts.JTFontSize + 6);
            this.homeitemheader.Text = " " + this.usr_qry.QueryName;
            
            //legger til panelet for presentasjon av indikatorene 
            this.homeitempanel = new cJTPanelControl();
            this.homeitempanel.Tag = this.usr_qry.QryList;
            GetMyKPI();
        }

        /// <summary>
        /// Refreshes by rereading and re-evaluating every KPI; the event, parameter and passed
        /// connection are not used.
        /// </summary>
        public override void UpdatePanel(string s_event, string s_param, cDBConn conn)
        {
            this.GetMyKPI();
        }

        public override string Name
        {
            get { return "Kpi"; }
        }

        /// <summary>
        /// Fields are set before CreateMyKPIPanel, which reads the query and connection.
        /// </summary>
        public cJTMyKPIsPanel(cDBConn conn, cUserQuery qry, string s_type)
        {
            this.activeconn = conn;
            this.s_paneltype = s_type;
            this.usr_qry = qry;
            this.CreateMyKPIPanel();
        }
  }
}
