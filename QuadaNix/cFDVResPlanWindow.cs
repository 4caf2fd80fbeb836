/*
 * Builds a resource-planning window with two areas. A left filter panel shows the active report
 * parameters as labels and offers a date range, an estimate toggle and a checkable list of
 * personnel categories; the rest of the form holds a cFDVResourcePlan chart. The search button
 * rebuilds the chart from the checked categories and the current dates. Clicking the chart sends
 * back a resource code and a year-week string, and this form then loads completed job history
 * (plus planned jobs when the estimate box is checked) for that resource and week and opens a list
 * report on it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTab;
using FDVUserMessage;
using FDVSQL;
using FDVLib;
using SeldaNex;

namespace QuadaNix
{
    public class cFDVResPlanWindow : cJTRibbonFormWindow
    {
        private DatabaseHandler activeconn;
        private cJTPanelControl pan_sch;
        private cJTPanelControl pan_filter;
        private DevExpress.XtraEditors.CheckedListBoxControl perskat_filter;
        private cFDVResourcePlan cht;
        /// <summary>
        /// Category codes (column 0) and descriptions (column 1), loaded once in the constructor;
        /// the items of perskat_filter are created in the same row order, and btn_update_Click
        /// matches them by position.
        /// </summary>
        private DataTable dt_perskat;
        private cJTDateEdit dt_start;
        private cJTDateEdit dt_end;
        private cJTCheckEdit chb_stat;
        /// <summary>
        /// Built from the caller's where and sort lists; it supplies the filter labels and is
        /// passed unchanged to every chart this window creates.
        /// </summary>
        private cReportParams reppar;

        public cFDVResPlanWindow(DatabaseHandler conn, System.Collections.ArrayList a_where, System.Collections.ArrayList a_sort)
        {
            try
            {
                reppar = new cReportParams(a_where, a_sort);
                DataSet dset = new DataSet();
                // Loads the personnel categories with the description column for the current
                // language suffix, sorted by that description ("order by 2"); any status other
                // than "OK" aborts construction through the DatabaseException handler.
                if (ActiveDatabase.DatabaseHandler.GetDataSet(dset, "t41personell_kategori", "select perskat_k, beskrivelse_" + FDVLib.cStartData.LangSuffix + " from t41personell_kategori order by 2") != "OK")
                    throw new DatabaseException();

                dt_perskat = dset.Tables[0];
                
                InitializeRibbonForm("LOVSTD");
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                activeconn = conn;
                
                pan_sch = new cJTPanelControl();
                pan_filter = new cJTPanelControl();
                pan_filter.Width = 200;
                // Running vertical offset in pixels: each filter label that is shown adds 30, and
                // every later control is placed relative to it. For example, two hierarchy levels
                // plus an area give labels at 50, 80 and 110, and the date label moves to 140.
                int l_middle = 0;
                // Hierarchy levels 1 to 10 are read from reppar.K; a level gets a label only when
                // its value is non-empty and not "%".
                for (int l_n = 1; l_n < 11; l_n++)
                {
                    string l_where = reppar.K(l_n.ToString());
                    if (l_where.Length > 0)
                        if (l_where != "%")
                        {
                            cJTLabel l_heier = new cJTLabel();
                            l_heier.Text = cCommonSQL.EquipLevelPrompt(ActiveDatabase.DatabaseHandler, "U", l_n.ToString())
                                           + ": " + l_where;
                            l_heier.Location = new Point(10, l_middle + 50);
                            l_middle = l_middle + 30;
                            l_heier.Width = 180;
                            pan_filter.Controls.Add(l_heier);
                        }
                }

                if (reppar.Omrade != "%")
                {
                    cJTLabel l_omr = new cJTLabel();
                    l_omr.Text = cJTApplicationText.GetUserMessage("MArea") + ": "
                                 + reppar.Omrade;
                    l_omr.Location = new Point(10, l_middle + 50);
                    l_middle = l_middle + 30;
                    l_omr.Width = 180;
                    pan_filter.Controls.Add(l_omr);
                }
                
                if (reppar.OmradeListe != "%")
                {
                    cJTLabel l_omr = new cJTLabel();
                    l_omr.Text = cJTApplicationText.GetUserMessage("MArea") + ": "
                                 + reppar.OmradeListe;
                    l_omr.Location = new Point(10, l_middle + 50);
                    l_middle = l_middle + 30;
                    l_omr.Width = 180;
                    pan_filter.Controls.Add(l_omr);
                }

                if (reppar.Utstyrseier != "%")
                {
                    cJTLabel l_eier = new cJTLabel();
                    l_eier.Text = cJTApplicationText.GetUserMessage("MLabelEier") + ": "
                                  + reppar.Utstyrseier;
                    l_eier.Location = new Point(10, l_middle + 50);
                    l_middle = l_middle + 30;
                    l_eier.Width = 180;
                    pan_filter.Controls.Add(l_eier);
                }

                if (reppar.AnsvAvd != "%")
                {
                    cJTLabel l_ansvavd = new cJTLabel();
                    l_ansvavd.Text = cJTApplicationText.GetUserMessage("MRespDep") + ": "
                                  + reppar.AnsvAvd;
                    l_ansvavd.Location = new Point(10, l_middle + 50);
                    l_middle = l_middle + 30;
                    l_ansvavd.Width = 180;
                    pan_filter.Controls.Add(l_ansvavd);
                }

                if (reppar.UtfAvd != "%")
                {
                    cJTLabel l_utfavd = new cJTLabel();
                    l_utfavd.Text = cJTApplicationText.GetUserMessage("MExecDep") + ": "
                                     + reppar.UtfAvd;
                    l_utfavd.Location = new Point(10, l_middle + 50);
                    l_middle = l_middle + 30;
                    l_utfavd.Width = 180;
                    pan_filter.Controls.Add(l_utfavd);
                }

                
                // The fixed block below sits at offsets from l_middle: from-date label +50 and
                // editor +70, to-date label +100 and editor +120, category prompt +150, list +170
                // (300 high), estimate checkbox +500 and search button +530.
                cJTLabel l_start = new cJTLabel();
                l_start.Text = cJTApplicationText.GetUserMessage("FromDate");
                l_start.Location = new Point(10, l_middle + 50);
                l_start.Width = 180;
                pan_filter.Controls.Add(l_start);

                cJTLabel l_end = new cJTLabel();
                l_end.Text = cJTApplicationText.GetUserMessage("ToDate");
                l_end.Location = new Point(10, l_middle + 100);
                l_end.Width = 180;
                pan_filter.Controls.Add(l_end);
                
                dt_start = new cJTDateEdit();
                dt_start.DateTime = DateTime.Now;
                dt_start.Location = new Point(10, l_middle + 70);
                dt_start.Width = 100;
                pan_filter.Controls.Add(dt_start);
                dt_end = new cJTDateEdit();
                dt_end.Location = new Point(10, l_middle + 120);
                dt_end.Width = 100;
                // The default range runs from now to seven days later.
                dt_end.DateTime = DateTime.Now.AddDays(7);
                pan_filter.Controls.Add(dt_end);

                cJTLabel l_ptx_pc = new cJTLabel();
                l_ptx_pc.Location = new Point(10, l_middle + 150);
                l_ptx_pc.Text = cJTApplicationText.GetUserMessage("MChoosePersCat");
                l_ptx_pc.Width = 180;
                pan_filter.Controls.Add(l_ptx_pc);

                perskat_filter = new DevExpress.XtraEditors.CheckedListBoxControl();
                // The select-all menu is named "perskat_filter" through its constructor argument,
                // and ContextMenuStrip_ItemClicked compares the sender's Name with that string.
                perskat_filter.ContextMenuStrip = new cJTSelectAllMenu("perskat_filter");
                perskat_filter.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);

                perskat_filter.CheckOnClick = true;
                perskat_filter.Location = new Point(10, l_middle + 170);
                perskat_filter.Size = new Size(180, 300);
                perskat_filter.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(perskat_filter_ItemCheck);
                foreach (DataRow rad in dt_perskat.Rows)
                {
                    // Each item's value is the category code and its text is the description; all
                    // items start checked, so the first chart includes every category.
                    DevExpress.XtraEditors.Controls.CheckedListBoxItem ch_itm = new DevExpress.XtraEditors.Controls.CheckedListBoxItem((object)rad[0].ToString(), rad[1].ToString(), CheckState.Checked);
                    perskat_filter.Items.Add(ch_itm);

                }
                pan_filter.Controls.Add(perskat_filter);

                cJTButton btn_resize = new cJTButton();
                btn_resize.Location = new Point(10, l_middle + 530);
                btn_resize.Width = 100;
                btn_resize.Text = cJTApplicationText.GetUserMessage("TBMSearch");
                btn_resize.Click += new System.EventHandler(btn_update_Click);
                pan_filter.Controls.Add(btn_resize);
                
                chb_stat = new cJTCheckEdit();
                chb_stat.Width = 180;
                chb_stat.Location = new Point(10, l_middle + 500);
                chb_stat.Text = cJTApplicationText.GetUserMessage("ShowEstimated");
                chb_stat.Checked = true;
                pan_filter.Controls.Add(chb_stat);
                
                pan_filter.Dock = DockStyle.Left;

                // pan_sch is added before pan_filter because WinForms docks the last-added control
                // first. The left panel therefore takes its 200 pixels, and the Fill panel gets
                // what remains.
                pan_sch.Dock = DockStyle.Fill;
                this.Controls.Add(pan_sch);
                this.Controls.Add(pan_filter);

                // The first chart gets the unfiltered category table; later charts come from
                // btn_update_Click. The click handler must be attached to each new chart.
                cht = new cFDVResourcePlan(dt_perskat, dt_start.DateTime, dt_end.DateTime, chb_stat.Checked, reppar);
                cht.jtchartclicked += new EventHandler(cht_jtchartclicked);
                pan_sch.Controls.Add(cht);
                AddRibbon();
            }
            catch(DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch(Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Handles a chart click. e must be a cJTEventArgs whose EventParameter is a resource code,
        /// optionally prefixed "USED_". Its EventObject text holds the year in characters 0–3 and a
        /// two-digit week in characters 5–6.
        /// </summary>
        private void cht_jtchartclicked(object sender, EventArgs e)
        {
            string l_status = "OK";
            JTWaitForm l_waitform = new JTWaitForm(FDVLib.cJTApplicationText.GetUserMessage("LOADINGDATA"));
            
            try
            {
                // Refresh makes the wait form paint before the blocking queries run on this
                // thread.
                l_waitform.Show();
                l_waitform.Refresh();

                cJTEventArgs cl_event = (cJTEventArgs)e;
                string l_kode = cl_event.EventParameter;
                string l_predicate = "timer_est";
                // A "USED_" prefix is stripped. It switches the history query's hours test from
                // timer_est to timer; the estimate query always tests timer.
                if (l_kode.StartsWith("USED_")) //From Resource-Line
                {
                    l_kode = l_kode.Substring(5);
                    l_predicate = "timer";
                }
                // Single quotes are doubled because the code is concatenated into an SQL string
                // literal.
                string l_kode_sql = l_kode.Replace("'", "''");
                int l_uke = 0;
                int l_aar = 0;
                // These Substring calls are outside the inner try, so a shorter string raises an
                // error that the outer handler reports as a message.
                string l_ar = cl_event.EventObject.ToString().Substring(0,4);
                string l_uk = cl_event.EventObject.ToString().Substring(5, 2);
                DateTime dato = DateTime.Now;
                // Finds the Monday of the requested week. If parsing fails, the empty catch leaves
                // dato at the current time.
                try
                {
                    l_uke = Convert.ToInt32(l_uk);
                    l_aar = Convert.ToInt32(l_ar);
                    DateTime l_jandato;
                    
                    DateTime dt2 = DateTime.Now;
                    // Subtracting DayOfYear−1 gives 1 January of the current year; AddYears then
                    // moves that to 1 January of the requested year.
                    dt2 = dt2.AddDays(-DateTime.Now.DayOfYear + 1);
                    l_jandato = dt2.AddYears(l_aar - DateTime.Now.Year);
                    
                    DateTime l_forf_dato = l_jandato.AddDays(7 * (l_uke));
                    // Starting from 1 January plus 7×week days, for example 70 days for week 10,
                    // the date's week number under the configured rule and first day is measured.
                    // If it reports 11, the next line moves the date back 7 days into week 10.
                    int l_l_ukedag = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(l_forf_dato, FDVLib.cStartData.CalendarWeekRule,FDVLib.cStartData.DayOfWeek); 
                    l_forf_dato = l_forf_dato.AddDays((l_uke - l_l_ukedag) * 7);
                    // Sunday is 0 here, so it is taken as 7 and every day lands on the Monday of
                    // its week.
                    int l_forf_dag = l_forf_dato.DayOfWeek == DayOfWeek.Sunday ? 7 : Convert.ToInt32(l_forf_dato.DayOfWeek);
                    dato = l_forf_dato.AddDays(-(l_forf_dag - 1)); //Avstanden til mandag
                
                }catch{}
                // The history window compares plan_dato as on or after the Monday and ferdig_dato
                // as on or before it, with " + 7" appended after that second comparison.
                string l_where_uke = " (" + FDVLib.isyDBC.isyDateCompare("plan_dato", dato,">=") +  "  and " + FDVLib.isyDBC.isyDateCompare("ferdig_dato", dato, "<=")+  " + 7) ";
                // The planned-job table is filtered on forfdato instead of plan_dato.
                string l_where_uke_est = l_where_uke.Replace("plan_dato","forfdato");

                // Planned jobs with status B or F whose object has a personnel resource with this
                // code and positive hours. Columns are listed in the same order and names as the
                // history query so both row sets have one shape.
                string l_select_est =
                  "select objid, js_objectid, js_teller, jp_enabled, objectid, overskrift, prioritet, styringstype, "+
                  "tidant_forf, hvatid_forf, varighet, kategori, status_k, systemstatus, forfdato, ansvarlig, jobbkat_k, jobbspes_k, " +
                  "ansv_utf, utf_avd, prosjekt_k, arsak_k, omstendig_k1, frist_ferdig_dato,ferdig_dato, null as pabegynt_dato from t100jobbplan where (valid_objects_jp) and " +
                  l_where_uke_est + "and (status_k = 'B' or status_k = 'F') " +
                  "and objectid in (select objectid from t186ant_js_ressurser where restype = 'P' and kode = '" + l_kode_sql + "' " +
                  "and " + FDVLib.isyDBC.isyNvl("timer", "0") + " > 0)";

                // Completed jobs from history for objects whose personnel resource with this code
                // has positive hours in the chosen column. Constants and nulls (js_teller 0,
                // jp_enabled 'Y', styringstype null) fill columns that history does not have.
                string l_select_used =
                   "select objid, js_objectid, 0 as js_teller, 'Y' as jp_enabled, objectid, navn as overskrift, prioritet, null as styringstype, "+ 
                   "null as tidant_forf, null as hvatid_forf, varighet, kategori, status_k, systemstatus, ferdig_dato as forfdato, ansvarlig, " +
                   "jobbkat_k, jobbspes_k, " +
                   "ansv_utf, utf_avd, prosjekt_k, arsak_k,omstendig_k as omstendig_k1, frist_ferdig_dato, ferdig_dato, pabegynt_dato from t24jobb_historikk where (valid_objects) and " +
                   l_where_uke + "and objectid in (select objectid from t135ressurser where restype = 'P' and kode = '" + l_kode_sql + "' " +
                   "and " + FDVLib.isyDBC.isyNvl(l_predicate, "0") + " > 0)";

                l_select_used = cJTGetDataLists.ReplaceSQLText(ActiveDatabase.DatabaseHandler, l_select_used);
                l_select_est = cJTGetDataLists.ReplaceSQLText(ActiveDatabase.DatabaseHandler, l_select_est);

                DataSet dset = new DataSet();
                // Both queries load into the same DataSet under the table name "t100jobbplan"; the
                // estimate query runs only when the estimate box is checked.
                l_status = ActiveDatabase.DatabaseHandler.GetDataSet(dset, "t100jobbplan", l_select_used);
                if (l_status != "OK")
                    throw new DatabaseException(l_status);

                if (chb_stat.Checked)
                {
                    l_status = ActiveDatabase.DatabaseHandler.GetDataSet(dset, "t100jobbplan", l_select_est);
                    if (l_status != "OK")
                        throw new DatabaseException(l_status);
                }


                if (FDVLib.cStartData.ShowAllWindowsAsDialog == "J")
                    l_waitform.Close();
                // The report is created from the loaded DataSet and is not stored; the wait form
                // is closed again in finally on every path.
                cJTListReports lr = new cJTListReports(ActiveDatabase.DatabaseHandler, "JOBPLAN_JS", dset);
            }
            catch (DatabaseException de)
            {
                cUserMessage.ShowMessage(de.DatabaseMessage);
            }
            catch (Exception ce)
            {
                cUserMessage.ShowMessage(ce.Message);
            }
            finally
            {
                l_waitform.Close();
            }
        }
        /// <summary>
        /// Rebuilds the chart from the checked categories and the current date range and estimate
        /// setting.
        /// </summary>
        private void btn_update_Click(object sender, EventArgs e)
        {
            // A copy is filtered so dt_perskat keeps every category for later searches.
            DataTable l_ret_perskat = dt_perskat.Copy();

            int l_teller = 0;
            // Rows are matched to list items by position, which holds because the constructor
            // added the items in row order. For example, with three categories and the second one
            // unchecked, row 1 is marked deleted, and after AcceptChanges rows 0 and 2 remain.
            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem l_item in (System.Collections.CollectionBase)this.perskat_filter.Items)
            {
                if (l_item.CheckState != CheckState.Checked)
                {
                    l_ret_perskat.Rows[l_teller].Delete();
                }
                l_teller = l_teller + 1;
            }
            l_ret_perskat.AcceptChanges();

            // The old chart is removed and disposed before its replacement is added, so only one
            // chart is in pan_sch at a time; the click handler is attached again on the new
            // instance.
            pan_sch.Controls.Remove(cht);
            cht.Dispose();
            cht = null;
            cht = new cFDVResourcePlan(l_ret_perskat, dt_start.DateTime, dt_end.DateTime, chb_stat.Checked, reppar);
            cht.jtchartclicked += new EventHandler(cht_jtchartclicked);
            pan_sch.Controls.Add(cht);
            
        }

        private void perskat_filter_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            string val = this.perskat_filter.Items[e.Index].Value.ToString();
        }

        /// <summary>
        /// sender is the menu strip whose item was clicked, not the list box. "UnSelectAll"
        /// unchecks every category, while "SelectAll" or any other tag checks them all.
        /// </summary>
        void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

            CheckState l_chk_st = CheckState.Checked;
            if (e.ClickedItem.Tag.ToString() == "SelectAll")
                l_chk_st = CheckState.Checked;
            else if (e.ClickedItem.Tag.ToString() == "UnSelectAll")
                l_chk_st = CheckState.Unchecked;

            if (((Control)sender).Name == "perskat_filter")
            {
                foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem l_item in (System.Collections.CollectionBase)this.perskat_filter.Items)
                {
                    l_item.CheckState = l_chk_st;
                }
            }
        }
    }
}
