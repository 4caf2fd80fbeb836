/*
 * Builds a window that shows a resource plan chart for personnel categories, with a filter panel
 * on the left and a drill-down from the chart into job lists. The constructor loads the category
 * table and shows each active report filter as a label. It then adds a date range, an estimate
 * checkbox and a checked list of categories, and builds the chart from these values. The search
 * button rebuilds the chart from the checked categories, which relies on the list items being in
 * the same order as the rows of dt_perskat. A chart click turns the clicked resource code and
 * year/week into a Monday-based week. It then collects history jobs for that week, and planned
 * jobs too when estimates are shown, and hands the rows to a cJTListReports for JOBPLAN_JS.
 */
using System;
using System.Data;
using System.Collections;
using DevExpress.XtraEditors.Controls;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex
{
    /// <summary>
    /// Viser ressursplan for valgte avdeling
    /// </summary>
	public class cJTResPlanWindow : cJTRibbonFormWindow
	{
        /// <summary>
        /// Stored from the constructor argument; the queries in this class go through
        /// cActiveConn.ActiveConn instead.
        /// </summary>
        private JTDBConn.cDBConn activeconn;
        private cJTPanelControl pan_sch;
        private cJTPanelControl pan_filter;
        private DevExpress.XtraEditors.CheckedListBoxControl perskat_filter;
        /// <summary>
        /// The chart currently shown in pan_sch; each search replaces it rather than updating it,
        /// so its click handler is wired again on every new instance.
        /// </summary>
        private cJTResourcePlan cht;
        /// <summary>
        /// All personnel categories as loaded (code, localized description), where row i matches
        /// item i of perskat_filter, which btn_update_Click relies on.
        /// </summary>
        DataTable dt_perskat;
        cJTDateEdit dt_start, dt_end;
        cJTCheckEdit chb_stat;
        /// <summary>
        /// Report parameters built from the caller's where and sort lists; they supply the filter
        /// labels and are passed unchanged to every chart.
        /// </summary>
        cReportParams reppar;
        public cJTResPlanWindow(JTDBConn.cDBConn conn, ArrayList a_where, ArrayList a_sort)
        {
            string reply = "OK";
            
            try
            {
                reppar = new cReportParams(a_where, a_sort);
                DataSet dt = new DataSet();
                // The description column is chosen by cStartData.LangSuffix, and "order by 2"
                // sorts by that description, which also sets the order of the checkbox items.
                reply = cActiveConn.ActiveConn.GetDataSet(ref dt, "t41personell_kategori"
                    , "select perskat_k, beskrivelse_" + cStartData.LangSuffix + " from t41personell_kategori order by 2");
                // A failure is caught below and shown to the user, so the window is still
                // returned, but without panels or chart.
                if (reply != "OK")
                {
                    throw new cDBException();
                }
                dt_perskat = dt.Tables[0];

                InitializeRibbonForm("LOVSTD");
                this.StartPosition = FormStartPosition.CenterScreen; 
                
                //Database
                this.activeconn = conn;
                pan_sch = new SeldaNex.cJTPanelControl();
                pan_filter = new cJTPanelControl();
                pan_filter.Width = 200;
                // y is the vertical offset added to every control below; each filter label pushes
                // the rest of the panel down 30 pixels.
                int y = 0;
                cJTLabel l_req;
                string sok;
                // Checks ten equipment levels, keys "1" to "10"; an empty value or "%" means that
                // level is not filtered and gets no label. Example: if only levels 1 and 3 are
                // set, labels appear at 50 and 80, and y ends at 60.
                for (int i = 1; i < 11; i++)
                {
                    sok = reppar.K(i.ToString());
                    if (sok.Length > 0 && sok != "%")
                    {
                        l_req = new cJTLabel();
                        l_req.Text = cCommonSQL.EquipLevelPrompt(JTDBConn.cActiveConn.ActiveConn, "U", i.ToString()) + ": " + sok;
                        l_req.Location = new Point(10, y + 50);
                        y = y + 30;
                        l_req.Width = 180;
                        pan_filter.Controls.Add(l_req);
                    }
                }
                // Area, area list, owner and the two departments follow the same pattern: "%"
                // means no filter, otherwise a label shows the prompt and the value.
                if (reppar.Omrade != "%")
                {
                    l_req = new cJTLabel();
                    l_req.Text = cJTApplicationText.GetUserMessage("MArea") + ": " + reppar.Omrade;
                    l_req.Location = new Point(10, y + 50);
                    y = y + 30;
                    l_req.Width = 180;
                    pan_filter.Controls.Add(l_req);
                }

                if (reppar.OmradeListe != "%")
                {
                    l_req = new cJTLabel();
                    l_req.Text = cJTApplicationText.GetUserMessage("MArea") + ": " + reppar.OmradeListe;
                    l_req.Location = new Point(10, y + 50);
                    y = y + 30;
                    l_req.Width = 180;
                    pan_filter.Controls.Add(l_req);
                }

                if (reppar.Utstyrseier != "%")
                {
                    l_req = new cJTLabel();
                    l_req.Text = cJTApplicationText.GetUserMessage("MLabelEier") + ": " + reppar.Utstyrseier;
                    l_req.Location = new Point(10, y + 50);
                    y = y + 30;
                    l_req.Width = 180;
                    pan_filter.Controls.Add(l_req);
                }

                if (reppar.AnsvAvd != "%")
                {
                    cJTLabel l_req2 = new cJTLabel();
                    l_req2.Text = cJTApplicationText.GetUserMessage("MRespDep") + ": " + reppar.AnsvAvd;
                    l_req2.Location = new Point(10, y + 50);
                    y = y + 30;
                    l_req2.Width = 180;
                    pan_filter.Controls.Add(l_req2);
                }

                if (reppar.UtfAvd != "%")
                {
                    cJTLabel l_req3 = new cJTLabel();
                    l_req3.Text = cJTApplicationText.GetUserMessage("MExecDep") + ": " + reppar.UtfAvd;
                    l_req3.Location = new Point(10, y + 50);
                    y = y + 30;
                    l_req3.Width = 180;
                    pan_filter.Controls.Add(l_req3);
                }

                // From here positions are fixed offsets from y: date labels at +50 and +100, date
                // editors at +70 and +120, the category list from +170 to +470, the checkbox at
                // +500 and the button at +530.
                cJTLabel l_start = new cJTLabel();
                l_start.Text = cJTApplicationText.GetUserMessage("FromDate");
                l_start.Location = new Point(10, y + 50);
                l_start.Width = 180;
                pan_filter.Controls.Add(l_start);

                cJTLabel l_end = new cJTLabel();
                l_end.Text = cJTApplicationText.GetUserMessage("ToDate");
                l_end.Location = new Point(10, y + 100);
                l_end.Width = 180;
                pan_filter.Controls.Add(l_end);

              

                dt_start = new cJTDateEdit();
                dt_start.DateTime = System.DateTime.Now;
                dt_start.Location = new Point(10, y + 70);
                dt_start.Width = 100;
                pan_filter.Controls.Add(dt_start);
                dt_end = new cJTDateEdit();
                dt_end.Location = new Point(10, y + 120);
                dt_end.Width = 100;
                // The default range runs from now to one week ahead.
                dt_end.DateTime = System.DateTime.Now.AddDays(7.0d);
                pan_filter.Controls.Add(dt_end);

                //Personalkategori
                cJTLabel l_perskat = new cJTLabel();
                l_perskat.Location = new Point(10,y+150);
                l_perskat.Text = cJTApplicationText.GetUserMessage("MChoosePersCat");
                l_perskat.Width = 180;
                pan_filter.Controls.Add(l_perskat);

                
                
                //personalkategori
                perskat_filter = new DevExpress.XtraEditors.CheckedListBoxControl();
                // The menu is given the name "perskat_filter", which ContextMenuStrip_ItemClicked
                // compares with the sender's Name before changing any item.
                perskat_filter.ContextMenuStrip = new cJTSelectAllMenu("perskat_filter");
                perskat_filter.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
                perskat_filter.CheckOnClick = true;
                perskat_filter.Location = new Point(10, y + 170);
                perskat_filter.Size = new Size(180, 300);
                perskat_filter.ItemCheck+=new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(perskat_filter_ItemCheck);
                foreach (DataRow row in dt_perskat.Rows)
                {
                    // Value is the category code and the text is its description; every item
                    // starts checked, so the first chart covers all categories.
                    DevExpress.XtraEditors.Controls.CheckedListBoxItem item = new DevExpress.XtraEditors.Controls.CheckedListBoxItem(row[0].ToString(),row[1].ToString(),CheckState.Checked);
                    perskat_filter.Items.Add(item);
                }
                pan_filter.Controls.Add(perskat_filter);

                cJTButton btn_update = new cJTButton();
                btn_update.Location = new Point(10, y + 530);
                btn_update.Width = 100;
                btn_update.Text = cJTApplicationText.GetUserMessage("TBMSearch");
                btn_update.Click += new EventHandler(btn_update_Click);
                pan_filter.Controls.Add(btn_update);

                chb_stat = new cJTCheckEdit();
                chb_stat.Width = 180;
                chb_stat.Location = new Point(10, y + 500);
                chb_stat.Text = cJTApplicationText.GetUserMessage("ShowEstimated");
                chb_stat.Checked = true;
                pan_filter.Controls.Add(chb_stat);

                // Docking is laid out in reverse order of adding, so pan_filter, added last, takes
                // its 200 pixels on the left first and pan_sch fills what remains.
                pan_filter.Dock = DockStyle.Left;
                pan_sch.Dock = DockStyle.Fill;
                this.Controls.Add(pan_sch);
                this.Controls.Add(pan_filter);

                // The first chart gets the full category table rather than the checked items,
                // which agrees because every item starts checked.
                cht = new cJTResourcePlan(dt_perskat,dt_start.DateTime,dt_end.DateTime,chb_stat.Checked,reppar);
                cht.jtchartclicked += new EventHandler(cht_jtchartclicked);
                pan_sch.Controls.Add(cht);
                AddRibbon();
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }


        /// <summary>
        /// Drill-down for a chart click: EventParameter carries the resource code and EventObject a
        /// year and week, from which the jobs of that week that use the resource are collected.
        /// </summary>
        void cht_jtchartclicked(object sender, EventArgs e)
        {
            string reply = "OK";
            JTWaitForm waitform = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));
            try
            {
                waitform.Show();
                waitform.Refresh();
                cJTEventArgs e1 = (cJTEventArgs)e;
                string kode = e1.EventParameter; //Ressurskode (f.eks. 3600 elektriker)
                string field_sum = "timer_est"; //Tidfelt fra TIMER_EST (Feltarbeidere)
                // Example: "USED_3600" becomes code 3600, and history resources are then filtered
                // on timer instead of timer_est.
                if (kode.StartsWith("USED_")) //Bruker fra TIMER (Verksted)
                {
                    kode = kode.Substring(5);
                    field_sum = "timer";
                }
                // Single quotes are doubled because the code is placed straight into the SQL text.
                string kode_sql = kode.Replace("'", "''");
                int ukeNr = 0;
                int aar = 0;
                // The first four characters go into s_ukeNr and index 5–6 into s_aar; below, the
                // first is parsed into aar and the second into ukeNr, so "2024-07" gives year 2024
                // and week 7. A string shorter than seven characters throws here and is reported
                // by the outer catch.
                string s_ukeNr = e1.EventObject.ToString().Substring(0, 4);
                string s_aar = e1.EventObject.ToString().Substring(5, 2);
                DateTime startDag = System.DateTime.Now; ;
                try
                {
                    ukeNr = Convert.ToInt32(s_aar);
                    aar = Convert.ToInt32(s_ukeNr);
                    //Konvertere tilbake
                    DateTime dat_nyttaar = System.DateTime.Now;
                    // Steps back to 1 January of the current year, then shifts to 1 January of
                    // year aar.
                    dat_nyttaar = dat_nyttaar.AddDays(-System.DateTime.Now.DayOfYear + 1);
                    DateTime nyttaar = dat_nyttaar.AddYears(aar - System.DateTime.Now.Year);
                    // Adding 7 × ukeNr days only approximates the week, so the date's calendar
                    // week under the configured rule and first weekday is compared and the date
                    // moved by the difference. Example: 1 Jan 2024 + 49 days is 19 Feb; if the
                    // calendar calls that week 8, the date moves back 7 days to 12 Feb.
                    DateTime dato = nyttaar.AddDays(7 * ukeNr);
                    int ukenr1 = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(dato, cStartData.CalendarWeekRule, cStartData.DayOfWeek);
                    dato = dato.AddDays((ukeNr - ukenr1) * 7);
                    int intdag = dato.DayOfWeek == DayOfWeek.Sunday ? 7 : Convert.ToInt32(dato.DayOfWeek);
                    // DayOfWeek counts Sunday as 0, so Sunday is taken as 7 and every day steps
                    // back to the Monday of its week.
                    startDag = dato.AddDays(-(intdag - 1));
                }
                catch
                {
                }
                // Compares Oracle Julian day numbers ('J'), so time of day is ignored: a job
                // counts when it starts on or after startDag and finishes no later than seven days
                // after it.
                string inv_timer = " (to_number(to_char(plan_dato,'J')) >= to_number(to_char(to_date('" + startDag.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) and to_number(to_char(ferdig_dato,'J')) <= to_number(to_char(to_date('" + startDag.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) + 7) ";
                // The planned-job query tests forfdato in place of plan_dato.
                string inv_timer_hist = inv_timer.Replace("plan_dato", "forfdato");
                // Planned jobs with status B or F that have a t186ant_js_ressurser row for this
                // personnel code with hours above zero.
                string my_pointsql = "select objid, js_objectid, js_teller, jp_enabled, objectid, overskrift, prioritet, styringstype, tidant_forf, hvatid_forf, varighet, kategori, status_k, systemstatus, forfdato, ansvarlig, jobbkat_k, jobbspes_k, ansv_utf, utf_avd, prosjekt_k, arsak_k, omstendig_k1, frist_ferdig_dato,ferdig_dato, null as pabegynt_dato from t100jobbplan where (objid > 0 or valid_areas) and " + inv_timer_hist + "and (status_k = 'B' or status_k = 'F') and objectid in (select objectid from t186ant_js_ressurser where restype = 'P' and kode = '" + kode_sql + "' and nvl(timer,0) > 0)";
                // History jobs with this personnel code where field_sum (timer or timer_est) is
                // above zero; columns are aliased or filled with constants so they line up with
                // the planned-job query column for column.
                string st_pointsql = "select objid, js_objectid, 0 as js_teller, 'Y' as jp_enabled, objectid, navn as overskrift, prioritet, null as styringstype, null as tidant_forf, null as hvatid_forf, varighet, kategori, status_k, systemstatus, ferdig_dato as forfdato, ansvarlig, jobbkat_k, jobbspes_k, ansv_utf, utf_avd, prosjekt_k, arsak_k, omstendig_k as omstendig_k1, frist_ferdig_dato, ferdig_dato, pabegynt_dato from t24jobb_historikk where (objid > 0 or objid in (select objid from utstyr where valid_areas)) and " + inv_timer + "and objectid in (select objectid from t135ressurser where restype = 'P' and kode = '" + kode_sql + "' and nvl(" + field_sum + ",0) > 0)";
                my_pointsql = cJTGetDataLists.ReplaceSQLText(cActiveConn.ActiveConn, my_pointsql, "", "", "", default(cNodeType));
                st_pointsql = cJTGetDataLists.ReplaceSQLText(cActiveConn.ActiveConn, st_pointsql, "", "", "", default(cNodeType));

                DataSet dt_jobs = new DataSet();
                // History rows are loaded first; planned rows are loaded into the same dataset
                // under the same table name only if the estimate checkbox is checked at click
                // time, not when the chart was built.
                reply = cActiveConn.ActiveConn.GetDataSet(ref dt_jobs, "t100jobbplan", st_pointsql);
                if (reply != "OK")
                {
                    throw new cDBException(reply);
                }
                if (chb_stat.Checked)
                {
                    reply = cActiveConn.ActiveConn.GetDataSet(ref dt_jobs, "t100jobbplan", my_pointsql);
                    if (reply != "OK")
                    {
                        throw new cDBException(reply);
                    }
                }
                // In dialog mode the wait form is closed before the report list is created;
                // finally closes it again in every case.
                if (cStartData.ShowAllWindowsAsDialog == "J")
                {
                    waitform.Close();
                }


                // The report list receives the collected rows with the JOBPLAN_JS layout; no
                // reference to it is kept.
                cJTListReports lr_jobb = new cJTListReports(cActiveConn.ActiveConn, "JOBPLAN_JS", dt_jobs);
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            finally
            {
                waitform.Close();
            }
        }

        /// <summary>
        /// Rebuilds the chart from the checked categories and the current dates and estimate
        /// checkbox.
        /// </summary>
        void btn_update_Click(object sender, EventArgs e)
        {
            // Works on a copy, so dt_perskat keeps every category for later searches and its row
            // indexes keep matching the list items.
            DataTable dt_new = dt_perskat.Copy();
            int j = 0;
            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in perskat_filter.Items)
            {
                if (item.CheckState != CheckState.Checked)
                {
                    // Delete only marks an unchanged row, which stays in Rows until AcceptChanges,
                    // so j still points at the row for the current item.
                    dt_new.Rows[j].Delete();
                }
                j++;
            }
            dt_new.AcceptChanges();
            // The old chart is removed and disposed; the new instance needs its click event
            // subscribed again, because the old handler belonged to the old object.
            pan_sch.Controls.Remove(cht);
            cht.Dispose();
            cht = null;
            cht = new cJTResourcePlan(dt_new,dt_start.DateTime,dt_end.DateTime,chb_stat.Checked,reppar);
            cht.jtchartclicked += new EventHandler(cht_jtchartclicked);
            pan_sch.Controls.Add(cht);

        }

        void perskat_filter_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            string kode = perskat_filter.Items[e.Index].Value.ToString();
        }
        /// <summary>
        /// Handles the select-all menu: tag "SelectAll" checks every category, "UnSelectAll" clears
        /// every one, and any other tag also checks them all, since Checked is the starting value.
        /// </summary>
        void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            CheckState new_check_state = CheckState.Checked;
            
            if (e.ClickedItem.Tag.ToString() == "SelectAll")
            {
                new_check_state = CheckState.Checked;
            }
            else if (e.ClickedItem.Tag.ToString() == "UnSelectAll")
            {
                new_check_state = CheckState.Unchecked;
            }
            
            // Items change only when the sender's Name is "perskat_filter".
            if (((System.Windows.Forms.Control)sender).Name == "perskat_filter")
            {
                foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in this.perskat_filter.Items)
                {
                    item.CheckState = new_check_state;
                }
            }
        }

       
    }


}
