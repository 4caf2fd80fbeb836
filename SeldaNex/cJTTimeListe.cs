/*
 * Lists one resource's time entries in a grid with one numeric column per day, covering the days
 * between a chosen start week and year and a chosen end week and year. Four combo boxes in a
 * left-docked panel hold the week and year bounds; each starts at the current week and year, and
 * any change reruns GenHours. GenHours calls SetDates to turn the combo values into the fields
 * fradato and tildato, queries t219person_timer for entries of cStartData.MyResourceID in that
 * span, and spreads each entry's hours evenly over its days. It then binds the resulting table to
 * the grid and records each day column's date in the dates table. SetColumns reads the dates table
 * to caption the day columns, so it depends on GenHours having built a table first.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using System.Globalization;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.Data;
using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;

namespace SeldaNex
{
    public class cJTTimeListe : DevExpress.XtraEditors.XtraUserControl 
    {
        private ComboBoxEdit weekfrom;
        private ComboBoxEdit weekto,yearfrom,yearto;
        /// <summary>
        /// The same DataSet is reused for every refresh; GenHours clears its tables before loading
        /// again.
        /// </summary>
        private DataSet ds_hours;
        /// <summary>
        /// SetDates sets fradato to the Monday of the start week and tildato to the Sunday of the
        /// end week; if parsing fails, they keep their previous values.
        /// </summary>
        DateTime fradato, tildato;
        private JTDBConn.cDBConn activeconn;
        WELDEBEX.cRelTables reltab = null;
        GridControl grid = new DevExpress.XtraGrid.GridControl();
        /// <summary>
        /// Maps each day column name in ddMMyyyy form to its DateTime; it stays null until GenHours
        /// has built a table at least once.
        /// </summary>
        Hashtable dates = null;
        public cJTTimeListe(JTDBConn.cDBConn conn, string s_persid)
		{
            activeconn = conn;
            reltab = new WELDEBEX.cRelTables(activeconn);
            // The grid is added before the left-docked panel, so the panel takes its strip first
            // and the grid fills the remaining space.
            grid.Dock = DockStyle.Fill;

            this.Controls.Add(grid);
            
            cJTPanelControl p1 = new cJTPanelControl();
            p1.Width = 250;
            p1.Dock = System.Windows.Forms.DockStyle.Left;

            cJTLabel l1 = new cJTLabel();
            l1.Location = new System.Drawing.Point(10,30);
            l1.Text = cJTApplicationText.GetUserMessage("WEEKFROM");
            p1.Controls.Add(l1);

            weekfrom = new ComboBoxEdit();
            // Weeks 01 to 53 are offered as two-digit text, which SetDates converts back with
            // Convert.ToInt32.
            for(int i=1;i<54;i++)
            {
                weekfrom.Properties.Items.Add(i.ToString("00"));
            }
            weekfrom.Location = new System.Drawing.Point(10, 50);
            weekfrom.Width = 60;
            weekfrom.EditValue = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(System.DateTime.Now, cStartData.CalendarWeekRule, cStartData.DayOfWeek).ToString("00");
            // The handler is attached only after EditValue is set, so it does not fire while
            // weekto and the year boxes are still null; GenHours reads all four of them.
            weekfrom.EditValueChanged += new EventHandler(week_EditValueChanged);
            p1.Controls.Add(weekfrom);
            yearfrom = new ComboBoxEdit();
            // Only the years 2008 through 2013 are offered in the list.
            for (int i = 2008; i < 2014; i++)
            {
                yearfrom.Properties.Items.Add(i.ToString("0000"));
            }
            yearfrom.Location = new System.Drawing.Point(10, 90);
            yearfrom.Width = 60;
            yearfrom.EditValue = System.DateTime.Now.Year.ToString("0000");
            yearfrom.EditValueChanged += new EventHandler(week_EditValueChanged);
            p1.Controls.Add(yearfrom);


            cJTLabel l2 = new cJTLabel();
            l2.Location = new System.Drawing.Point(10, 130);
            l2.Text = cJTApplicationText.GetUserMessage("WEEKTO");
            p1.Controls.Add(l2);


            weekto = new ComboBoxEdit();
            for (int i = 1; i < 54; i++)
            {
                weekto.Properties.Items.Add(i.ToString("00"));
            }
            weekto.Location = new System.Drawing.Point(10, 150);
            weekto.Width = 60;
            weekto.EditValue = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(System.DateTime.Now, cStartData.CalendarWeekRule, cStartData.DayOfWeek).ToString("00");
            weekto.EditValueChanged += new EventHandler(week_EditValueChanged);
            p1.Controls.Add(weekto);
            yearto = new ComboBoxEdit();
            for (int i = 2008; i < 2014; i++)
            {
                yearto.Properties.Items.Add(i.ToString("0000"));
            }
            yearto.Location = new System.Drawing.Point(10, 180);
            yearto.Width = 60;
            yearto.EditValue = System.DateTime.Now.Year.ToString("0000");
            yearto.EditValueChanged += new EventHandler(week_EditValueChanged);
            p1.Controls.Add(yearto);

            this.Controls.Add(p1);

            // The DataSet must exist before GenHours runs, because GenHours clears its tables
            // first.
            ds_hours = new DataSet();

            GenHours();
		}
		/// <summary>
		/// Finds a week by estimating its date, checking which calendar week that date falls in,
		/// and shifting by the difference. For example, for week 10 of 2010: January 1 plus 70 days
		/// is Friday, March 12. If the cStartData rule puts that date in week 10, no shift is made,
		/// and fradato becomes Monday, March 8. The time of day carried over from Now is later
		/// dropped through .Date.
		/// </summary>
		private void SetDates()
		{
			String s_year = yearfrom.EditValue.ToString();
			String t_year = yearto.EditValue.ToString();
			String s_week = weekfrom.EditValue.ToString();
			String t_week = weekto.EditValue.ToString();
			if(s_year != null && s_year.Length > 0 && s_week != null && s_week.Length > 0)
			{
				int i_week = 0;
				int i_year = 0;
				try
				{
					i_week = Convert.ToInt32(s_week);
					i_year = Convert.ToInt32(s_year);
					DateTime vdato = System.DateTime.Now;
					// Subtracting DayOfYear minus one days from today gives January 1 of the
					// current year, with the current time of day kept.
					vdato=vdato.AddDays(-System.DateTime.Now.DayOfYear+1);
					// Adding the year difference to January 1 stays on January 1 of the chosen
					// year.
					DateTime ydato = vdato.AddYears(i_year - System.DateTime.Now.Year);
					DateTime xdato = ydato.AddDays(7*i_week);
					int actcalweek = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(xdato,  cStartData.CalendarWeekRule, cStartData.DayOfWeek);
					// This corrects the estimate when the calendar week rule counts weeks
					// differently; for example, if the date landed in week 11 while week 10 was
					// asked for, it moves back seven days.
					xdato = xdato.AddDays((i_week- actcalweek)*7);
					int i_dow = Convert.ToInt32(xdato.DayOfWeek);
					// DayOfWeek counts Sunday as 0, so this moves back to the Monday of the week,
					// with Sunday treated as its last day.
					fradato = xdato.AddDays(-((i_dow + 6) % 7));
				}
				catch
				{
				}
			}
			// The end date uses the same week search; for week 10 of 2010, Friday, March 12 has
			// DayOfWeek 5, so (7 - 5) % 7 = 2 days forward gives Sunday, March 14.
			if(t_year != null && t_year.Length > 0 && t_week != null && t_week.Length > 0)
			{
				int i_week = 0;
				int i_year = 0;
				try
				{
					i_week = Convert.ToInt32(t_week);
					i_year = Convert.ToInt32(t_year);
					DateTime vdato = System.DateTime.Now;
					vdato=vdato.AddDays(-System.DateTime.Now.DayOfYear+1);
					DateTime ydato = vdato.AddYears(i_year - System.DateTime.Now.Year);
					DateTime xdato = ydato.AddDays(7*i_week);
					int actcalweek = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(xdato, cStartData.CalendarWeekRule, cStartData.DayOfWeek);
					xdato = xdato.AddDays((i_week- actcalweek)*7);
					int i_dow = Convert.ToInt32(xdato.DayOfWeek);
					// Moves forward to the Sunday ending the week; a Sunday already in place stays.
					tildato = xdato.AddDays((7-i_dow) % 7);
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Each of the four combo boxes triggers a full reload from the database.
		/// </summary>
		private void week_EditValueChanged(object sender, EventArgs e)
		{
			GenHours();
		}
        /// <summary>
        /// Captions each day column as the English day name plus day and month; for example, column
        /// 08032010 becomes "Monday 8.3". The objectid and navn columns get fixed captions, and
        /// navn is made read-only.
        /// </summary>
        public void SetColumns()
        {
            if (grid.MainView != null)
            {
                foreach (GridColumn gc in ((DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView).Columns)
                {
                    if (gc.FieldName.ToLower() == "objectid")
                    {
                        gc.Caption = "ISY DravoRia objekt";
                    }
                    else if (gc.FieldName.ToLower() == "navn")
                    {
                        gc.OptionsColumn.AllowEdit = false;
                        gc.Caption = "Navn";
                    }
                    else
                    {
                    }
                }
                foreach (object o in dates.Keys)
                {
                    GridColumn gc = ((DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView).Columns[o.ToString()];
                    DateTime dt = System.Convert.ToDateTime(dates[o]);
                    gc.Caption = dt.DayOfWeek.ToString() + " " + dt.Day.ToString() + "." + dt.Month.ToString();
                }
            }
        }
        /// <summary>
        /// Runs only when all four combo boxes hold a value. It then reloads the entries, rebuilds
        /// the per-day table and rebinds the grid.
        /// </summary>
        private void GenHours()
        {
            if (weekfrom.EditValue != null && weekto.EditValue != null && yearfrom.EditValue != null && yearto.EditValue != null)
            {
                String ret = "OK";
                try
                {
                    ds_hours.Tables.Clear();
                    reltab.t219person_timer_DataSet(ref ds_hours, "t219person_timer");
                    DataTable dt = ds_hours.Tables["t219person_timer"];
                    SetDates();
                    // An equal start and end week still passes this check, because the Monday
                    // comes before the Sunday; a message is shown only when the end week falls
                    // before the start week.
                    if (tildato > fradato)
                    {

                        // Dates are compared as Julian day numbers, so the time of day is ignored.
                        // A row is taken if it starts or ends on or after fradato and starts
                        // on or before tildato.
                        string esql = "select 'HOUR' as fratype, resid, firma_k, person_k, startdate, enddate, remdate, allday, status, cost_type, objectid, 0 as teller, 0 as objid, subject, description, private, reg_av, reg_dato, timer_est, timer, type, statusid, labelid, resourceid, resourceids, recurrenceinfo, reminderinfo, outlookentryid from t219person_timer where (to_number(to_char(startdate,'J')) >= to_number(to_char(to_date('" +
                        fradato.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) or to_number(to_char(enddate,'J')) >= to_number(to_char(to_date('" +
                        fradato.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J'))) and to_number(to_char(startdate,'J')) <= to_number(to_char(to_date('" +
                        tildato.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) and resourceid = " + cStartData.MyResourceID;

                        // Any return value other than "OK" is treated as error text and raised as
                        // a cDBException, which the catch below shows to the user.
                        ret = activeconn.GetDataSet(ref ds_hours, "t219person_timer", esql);
                        if (ret != "OK")
                            throw new cDBException(ret);
                        bool b_contin = true;
                        DataTable mq = new DataTable("timer");
                        DataColumn dc = new DataColumn("objectid", Type.GetType("System.Int32"));
                        mq.Columns.Add(dc);
                        dc = new DataColumn("navn", Type.GetType("System.String"));
                        mq.Columns.Add(dc);
                        DateTime vdt = fradato.Date;
                        dates = new Hashtable();
                        // Adds one double column per day from fradato to tildato inclusive, named
                        // day, month and year; for example, 8 March 2010 gives "08032010". The
                        // Contains check keeps a date from being added twice.
                        while (b_contin == true)
                        {
                            String s = vdt.Day.ToString("00") +
                                vdt.Month.ToString("00") +
                                vdt.Year.ToString();
                            if (mq.Columns.Contains(s) == false)
                            {
                                dc = new DataColumn(s, typeof(double));
                                dc.Caption = vdt.ToShortDateString();
                                mq.Columns.Add(dc);
                                dates.Add(s, vdt);
                            }
                            if (vdt.Date >= (tildato.Date))
                            {
                                b_contin = false;
                            }
                            vdt = vdt.AddDays(1);
                        }
                        // Each entry becomes its own grid row, so two entries for the same object
                        // show up as two rows.
                        foreach (DataRow dr in ds_hours.Tables["t219person_timer"].Rows)
                        {
                            DateTime dt1 = System.Convert.ToDateTime(dr["startdate"]);
                            DateTime dt2 = System.Convert.ToDateTime(dr["enddate"]);
                            double d_hours = 0;
                            // The actual hours in timer are used when present; otherwise the
                            // estimate in timer_est is used, and otherwise the value is 0.
                            if (dr["timer"].ToString().Length > 0)
                            {
                                d_hours = System.Convert.ToDouble(dr["timer"]);
                            }
                            else if (dr["timer_est"].ToString().Length > 0)
                            {
                                d_hours = System.Convert.ToDouble(dr["timer_est"]);
                            }
                            // Counts both end days, so an entry from Monday to Wednesday covers 3
                            // days, and 6 hours become 2 hours per day; a single-day entry keeps
                            // its full hours.
                            int days = dt2.Date.Subtract(dt1.Date).Days;
                            days++;
                            if (days > 1 && d_hours > 0)
                            {
                                d_hours = d_hours / days;
                            }
                            DataRow rw = mq.NewRow();
                            rw["objectid"] = dr["objectid"];
                            rw["navn"] = cCommonSQL.ObjectNameFullTag(activeconn, dr["objectid"].ToString());
                            DateTime vd = dt1.Date;
                            b_contin = true;
                            // Walks every day of the entry, but only days inside the shown range
                            // have a column; days outside it are skipped and left empty.
                            while (b_contin == true)
                            {
                                String s = vd.Day.ToString("00") +
                                    vd.Month.ToString("00") +
                                    vd.Year.ToString();
                                if (rw.Table.Columns.Contains(s) == true)
                                {
                                    rw[s] = d_hours;
                                }
                                if (vd.Date >= (dt2.Date))
                                {
                                    b_contin = false;
                                }
                                vd = vd.AddDays(1);
                            }
                            mq.Rows.Add(rw);
							
                        }
                        
                        // A fresh GridView and a reset to a null data source make the grid build
                        // its columns for the new table rather than keep the previous ones.
                        grid.MainView = new GridView();
                        grid.DataSource = null;
                        grid.DataSource = mq;
                    }
                    else
                    {
                        cUserMessage.ShowMessage("Fra periode kan ikke være større enn til periode");

                    }
                }
                catch (JTDBConn.cDBException eb)
                {
                    cUserMessage.ShowMessage(eb.JTMessage);
                }
                catch (Exception e)
                {
                    cUserMessage.ShowMessage(e.Message);
                }
            }
        }
	}
}
