/*
 * Shows one user's registered hours in a grid with one column per day over a chosen span of weeks.
 * Four combo boxes pick the start and end week and year, and any change re-runs GenHours. GenHours
 * first calls SetDates to turn the selection into a Monday-to-Sunday range held in fradato and
 * tildato. It then loads the matching t219person_timer records for the logged-in resource and
 * pivots them, so that each record becomes one row with its hours spread across the day columns.
 */
using System;
using System.Data;
using System.Windows.Forms;

using FDVSQL;
using CommonLibraries.DatabaseManager;
using System.Drawing;
using FDVLib;
using FDVUserMessage;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using System.Globalization;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraSpellChecker;
using DevExpress.XtraWizard;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraReports.UI;
using DevExpress.XtraScheduler;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraPrinting;
using QuadaNix;
using SeldaNex;

namespace QuadaNix
{
    public class cJTTimeListe : XtraUserControl
    {
        private ComboBoxEdit weekfrom;
        private ComboBoxEdit weekto;
        private ComboBoxEdit yearfrom;
        private ComboBoxEdit yearto;
        /// <summary>
        /// Holds the raw t219person_timer rows loaded by each GenHours run. It is cleared and
        /// refilled every time the selection changes.
        /// </summary>
        private DataSet ds_hours;
        /// <summary>
        /// Monday of the start week, written by SetDates and read by GenHours. It keeps the time of
        /// day taken from DateTime.Now.
        /// </summary>
        private DateTime fradato;
        /// <summary>
        /// Sunday of the end week, written by SetDates. GenHours only builds the grid when it is
        /// later than fradato.
        /// </summary>
        private DateTime tildato;

        /// <summary>
        /// Shared connection, passed to cRelTables and used for the hours query and for looking up
        /// object names.
        /// </summary>
        private DatabaseHandler activeconn;
        private cRelTables reltab;

        DevExpress.XtraGrid.GridControl grid;

        /// <summary>
        /// Builds a grid filling the control, with a 250-pixel selector panel docked on the left.
        /// The s_persid argument is not used here, because the query filters on
        /// cStartData.MyResourceID.
        /// </summary>
        public cJTTimeListe(DatabaseHandler conn, string s_persid)
        {
            activeconn = conn;

            reltab = new cRelTables(activeconn);

            // Initialize controls
            //
            grid = new DevExpress.XtraGrid.GridControl();
            grid.Dock=DockStyle.Fill;
            Controls.Add(grid);

            cJTPanelControl plcontr = new cJTPanelControl();
            plcontr.Width = 250;
            plcontr.Dock = System.Windows.Forms.DockStyle.Left;
           
            cJTLabel flabel = new cJTLabel();
            flabel.Location = new System.Drawing.Point(10, 30);
            flabel.Text = cJTApplicationText.GetUserMessage("WEEKFROM");
                plcontr.Controls.Add(flabel);

            weekfrom = new DevExpress.XtraEditors.ComboBoxEdit();
                // Week items run from "01" to "53", padded to two digits so they match the default
                // set below.
                for (int i = 1; i < 54; i++)
                {
                    weekfrom.Properties.Items.Add(i.ToString("00"));
                }
            weekfrom.Location = new System.Drawing.Point(10, 50);
            weekfrom.Width = 60;
            // The default is the current week under the calendar rule and first weekday set in
            // cStartData. The handler is hooked only after this, so setting the default does not
            // trigger a reload.
            weekfrom.EditValue = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(DateTime.Now, cStartData.CalendarWeekRule, cStartData.DayOfWeek).ToString("00");
            weekfrom.EditValueChanged += new EventHandler(week_EditValueChanged);           
               
            plcontr.Controls.Add(weekfrom);

            yearfrom = new DevExpress.XtraEditors.ComboBoxEdit();
                // Year items run from 2008 to 2013, because the bound is exclusive.
                for (int i = 2008; i < 2014; i++)
                {
                    yearfrom.Properties.Items.Add(i.ToString("0000"));
                }

            yearfrom.Location = new System.Drawing.Point(10, 90);
            yearfrom.Width = 60;
            yearfrom.EditValue = System.DateTime.Now.Year.ToString("0000");
            yearfrom.EditValueChanged += new EventHandler(week_EditValueChanged);            

                plcontr.Controls.Add(yearfrom);


            cJTLabel tilabel = new cJTLabel();
            tilabel.Location = new System.Drawing.Point(10, 130);
            tilabel.Text = cJTApplicationText.GetUserMessage("WEEKTO");
                plcontr.Controls.Add(tilabel);

            weekto = new DevExpress.XtraEditors.ComboBoxEdit();
                for (int i = 1; i < 54; i++)
                {
                    weekto.Properties.Items.Add(i.ToString("00"));
                }

            weekto.Location = new System.Drawing.Point(10, 150);
            weekto.Width = 60;
            weekto.EditValue = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(DateTime.Now, cStartData.CalendarWeekRule, cStartData.DayOfWeek).ToString("00");
            weekto.EditValueChanged += new EventHandler(week_EditValueChanged);            

                plcontr.Controls.Add(weekto);

            yearto = new DevExpress.XtraEditors.ComboBoxEdit();
                for (int i = 2008; i < 2014; i++)
                {
                    yearto.Properties.Items.Add(i.ToString("0000"));
                }

            yearto.Location = new System.Drawing.Point(10, 180);
            yearto.Width = 60;
            yearto.EditValue = System.DateTime.Now.Year.ToString("0000");
            yearto.EditValueChanged += new EventHandler(week_EditValueChanged);

                plcontr.Controls.Add(yearto);


            this.Controls.Add(plcontr);

            // ds_hours must exist before GenHours runs, because GenHours clears its tables first.
            ds_hours = new DataSet();
            GenHours();
        }

        /// <summary>
        /// Parses the four selections into fradato and tildato. If a value does not parse, the
        /// empty catch leaves that field as the previous call set it, or at DateTime's default
        /// value on the first call.
        /// </summary>
        private void SetDates()
        {
            string s_fromyear = yearfrom.EditValue.ToString();
            string s_toyear = yearto.EditValue.ToString();

            string s_fromweek = weekfrom.EditValue.ToString();
            string s_toweek = weekto.EditValue.ToString();

            if (s_fromyear != null && s_fromyear.Length > 0 && s_fromweek != null && s_fromweek.Length > 0)
            {
                int i_fromweek = 0;
                int i_fromyear = 0;

                try
                {
                    i_fromweek = Convert.ToInt32(s_fromweek);
                    i_fromyear = Convert.ToInt32(s_fromyear);

                    DateTime d_looper = DateTime.Now;
                    // Starts from 1 January of the current year, moves to the selected year, and
                    // then adds seven days per week as a first guess at the week's date.
                    d_looper = d_looper.AddDays((-DateTime.Now.DayOfYear) + 1);
                    d_looper = d_looper.AddYears(i_fromyear - DateTime.Now.Year);
                    d_looper = d_looper.AddDays(7 * i_fromweek);

                    // The guess can land in a neighbouring week. If the calendar reports week 11
                    // when week 10 was asked for, the date is moved back 7 days. Then it steps
                    // back to Monday: for a Wednesday (3), (3+6)%7 is 2, so it goes back two days.
                    int i_weekofyear = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(d_looper, cStartData.CalendarWeekRule, cStartData.DayOfWeek);
                    d_looper = d_looper.AddDays((i_fromweek - i_weekofyear) * 7);

                    int i_dayofweek = Convert.ToInt32(d_looper.DayOfWeek);
                    // DayOfWeek puts Sunday at 0 and Monday at 1, so this lands on the Monday of
                    // the week, with Sunday taken as its last day.
                    fradato = d_looper.AddDays(-((i_dayofweek + 6) % 7));

                }
                catch
                {
                }
            }

            if (s_toyear != null && s_toyear.Length > 0 && s_toweek != null && s_toweek.Length > 0)
            {
                int i_toweek = 0;
                int i_toyear = 0;

                try
                {
                    i_toweek = Convert.ToInt32(s_toweek);
                    i_toyear = Convert.ToInt32(s_toyear);

                    DateTime d_looper = DateTime.Now;
                    d_looper = d_looper.AddDays((-DateTime.Now.DayOfYear) + 1);
                    d_looper = d_looper.AddYears(i_toyear - DateTime.Now.Year);
                    d_looper = d_looper.AddDays(7 * i_toweek);
                    int i_weekofyear = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(d_looper, cStartData.CalendarWeekRule, cStartData.DayOfWeek);
                    d_looper = d_looper.AddDays((i_toweek - i_weekofyear) * 7);
                    // The end date goes through the same first guess and week correction as the
                    // start date. For a Wednesday (3), the step below adds (7-3)%7, which is 4
                    // days, landing on Sunday.
                    int dayofdate = Convert.ToInt32(d_looper.DayOfWeek);

                    // Lands on the Sunday that ends the week; a Sunday (0) already in place stays.
                    tildato = d_looper.AddDays((7 - dayofdate) % 7);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Shared by all four combo boxes, so any edit rebuilds the whole grid.
        /// </summary>
        private void week_EditValueChanged(object sender, EventArgs e)
        {            
            GenHours();
        }

        private void GenHours()
        {
            // GenHours does nothing until all four selectors have a value. That also keeps the
            // ToString calls in SetDates from meeting a null value.
            if (weekfrom.EditValue != null && weekto.EditValue != null &&
                yearfrom.EditValue != null && yearto.EditValue != null)
            {
                string s_return = "OK";
                try
                {
                    ds_hours.Tables.Clear();
                    // ds_hours is refilled through reltab before the range is computed, so that
                    // the hours query has the t219person_timer table to load into.
                    reltab.t219person_timer_DataSet(ref ds_hours, "t219person_timer");

                    SetDates();

                    // Equal or reversed dates show a message instead of querying. Choosing the
                    // same week for start and end still passes, because Monday to Sunday is
                    // increasing.
                    if (tildato > fradato)
                    {
                        // A record is picked when it starts or ends on or after fradato and starts
                        // on or before tildato, and only for the logged-in user's resource.
                        string sqltimer = "select 'HOUR' as fratype, resid, firma_k, person_k, startdate, enddate, remdate, allday, status, cost_type, objectid, 0 as teller, 0 as objid," +
                            "subject, description, private, reg_av, reg_dato, timer_est, timer, type, statusid, labelid, resourceid, resourceids, recurrenceinfo, reminderinfo, outlookentryid " +
                            " from t219person_timer where (" +
                            isyDBC.isyDateCompare("startdate", fradato, ">=") + "  or " +
                            isyDBC.isyDateCompare("enddate", fradato, ">=") + ") and " + isyDBC.isyDateCompare("startdate", tildato, "<=") + "  and resourceid = " + cStartData.MyResourceID;

                        // GetDataSet returns "OK" on success and the error text otherwise. That
                        // text is turned into a DatabaseException, and the catch below shows it.
                        s_return = activeconn.GetDataSet(ds_hours, "t219person_timer", sqltimer);
                        if (s_return != "OK")
                        {
                            throw new DatabaseException(s_return);
                        }

                        // Adds one Double column per day from fradato to tildato inclusive, named
                        // in ddMMyyyy form, so 5 March 2012 becomes "05032012". A single week
                        // gives 7 day columns after objectid and navn. The loop ends because
                        // tildato is later than fradato.
                        bool b_loop = true;
                        DateTime d_tmp = fradato.Date;

                        DataTable dt_hours = new DataTable("timer");
                        dt_hours.Columns.Add("objectid", typeof(Int32));
                        dt_hours.Columns.Add("navn", typeof(string));

                        while (b_loop)
                        {
                            if (!dt_hours.Columns.Contains(d_tmp.ToString("ddMMyyyy")))
                            {
                                dt_hours.Columns.Add(d_tmp.ToString("ddMMyyyy"), typeof(Double));
                            }

                            if (d_tmp.Date == tildato.Date)
                            {
                                b_loop = false;
                            }
                            d_tmp = d_tmp.AddDays(1);
                        }



                        // Each record becomes its own row, so two records on the same object give
                        // two rows rather than a sum.
                        foreach (DataRow row in ds_hours.Tables["t219person_timer"].Rows)
                        {
                            DateTime d_from = Convert.ToDateTime(row["startdate"]);
                            DateTime d_to = Convert.ToDateTime(row["enddate"]);
                            double d_hours = 0.0;
                            // Recorded hours take priority and estimated hours are the fallback. A
                            // database null converts to an empty string, so a record with neither
                            // value counts as 0.
                            if (row["timer"].ToString().Length > 0)
                            {
                                d_hours = Convert.ToDouble(row["timer"]);

                            }
                            else if (row["timer_est"].ToString().Length > 0)
                            {
                                d_hours = Convert.ToDouble(row["timer_est"]);
                            }

                            // Hours are spread evenly over the record's calendar days, counting
                            // both ends. A record from Monday to Wednesday with 6 hours gives 3
                            // days and 2 hours per day; a record that starts and ends on the same
                            // day keeps its full value.
                            int ds = d_to.Date.Subtract(d_from.Date).Days;
                            ds++;
                            if (ds > 1 && d_hours > 0.0)
                            {
                                d_hours = d_hours / ds;
                            }

                            DataRow tabrow = dt_hours.NewRow();
                            tabrow["objectid"] = row["objectid"];
                            tabrow["navn"] = cCommonSQL.ObjectNameFullTag(activeconn, row["objectid"].ToString());

                            // Walks every day of the record and writes the daily share only into
                            // days that have a column. Days outside the selected weeks are
                            // skipped, and those days stay null.
                            DateTime d_tmp1 = d_from.Date;
                            b_loop = true;
                            while (b_loop)
                            {
                                if (tabrow.Table.Columns.Contains(d_tmp1.ToString("ddMMyyyy")))
                                {
                                    tabrow[d_tmp1.ToString("ddMMyyyy")] = d_hours;
                                }

                                if (d_tmp1.Date == d_to.Date)
                                {
                                    b_loop = false;
                                }
                                d_tmp1 = d_tmp1.AddDays(1);
                            }

                            dt_hours.Rows.Add(tabrow);
                        }
                        // The data source is cleared first and then set to the newly built table,
                        // whose day columns change with the selection.
                        grid.DataSource = null;
                        grid.DataSource = dt_hours;

                    }
                    else
                    {
                        // Shown when the start is not earlier than the end. The grid keeps
                        // whatever it showed before.
                        cUserMessage.ShowMessage("Fra periode kan ikke være større enn til periode");
                    }

                }
                catch (DatabaseException dbexc)
                {
                    cUserMessage.ShowMessage(dbexc.DatabaseMessage);
                }
                catch (Exception exc)
                {
                    cUserMessage.ShowMessage(exc.Message);
                }
            }
        }
    }
}
