/*
 * A modal date chooser built in code, with a calendar, an optional HH:mm up-down time picker, and
 * OK, no-date and Cancel buttons. Callers read ChosenDate, ChosenTime and NullValueChosen after it
 * closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace QuadaNix
{
    /// <summary>
    /// A dialog that lets the user choose a date and, when the caller gives a start time, a
    /// time of day. "No date" closes it with OK and NullValueChosen set.
    /// </summary>
    public class cJTChooseDate : XtraForm
    {
        private MonthCalendar calendar;
        private DateTimePicker timepicker;
        private Button btn_ok;
        private Button btn_cancel;
        private Button btn_nodate;
        private bool b_nullvalue = false;

        public cJTChooseDate() : this(DateTime.Today)
        {
        }

        public cJTChooseDate(DateTime date)
        {
            InitializeComponent(date, false);
            timepicker.Value = date.Date;
        }

        /// <summary>Date and a start time of day (hour, minute).</summary>
        public cJTChooseDate(DateTime date, int i_hour, int i_minute)
        {
            InitializeComponent(date, true);
            // date.Date drops any time of day in the caller's value, so i_hour 7 and i_minute 30
            // give that day at 07:30.
            timepicker.Value = date.Date.AddHours(i_hour).AddMinutes(i_minute);
        }

        private void InitializeComponent(DateTime date, bool b_time)
        {
            calendar = new MonthCalendar();
            calendar.MaxSelectionCount = 1;
            calendar.SetDate(date);
            calendar.Location = new Point(8, 8);
            calendar.DateSelected += (s, e) => { DialogResult = DialogResult.OK; };

            timepicker = new DateTimePicker();
            timepicker.Format = DateTimePickerFormat.Custom;
            timepicker.CustomFormat = "HH:mm";
            timepicker.ShowUpDown = true;
            timepicker.Visible = b_time;
            timepicker.Location = new Point(8, calendar.Bottom + 8);

            int y = calendar.Bottom + (b_time ? 40 : 8);
            btn_ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(8, y) };
            btn_nodate = new Button { Text = "-", Location = new Point(88, y), Visible = !b_time };
            btn_nodate.Click += (s, e) => { b_nullvalue = true; DialogResult = DialogResult.OK; };
            btn_cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(168, y) };

            Controls.AddRange(new Control[] { calendar, timepicker, btn_ok, btn_nodate, btn_cancel });
            AcceptButton = btn_ok;
            CancelButton = btn_cancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(Math.Max(calendar.Right, btn_cancel.Right) + 8, btn_ok.Bottom + 8);
        }

        public DateTime ChosenDate
        {
            get { return calendar.SelectionStart.Date; }
        }

        public DateTime ChosenTime
        {
            get { return timepicker.Value; }
        }

        public bool NullValueChosen
        {
            get { return b_nullvalue; }
        }
    }
}
