/*
 * Shows a fixed-size modal calendar dialog for choosing one date. Clicking a date or OK closes it
 * with OK, Cancel closes it with Cancel, and the caller then reads Datechosen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace QuadaNix
{
    /// <summary>
    /// A dialog that lets the user pick a date from a calendar (cWinFunctions.GetDate).
    /// </summary>
    public class cPickDate : XtraForm
    {
        private MonthCalendar calendar;

        public cPickDate()
        {
            calendar = new MonthCalendar();
            calendar.MaxSelectionCount = 1;
            calendar.Location = new Point(8, 8);
            // Setting DialogResult on a modal form closes it, so clicking a date ends the dialog
            // without pressing OK.
            calendar.DateSelected += (s, e) => { DialogResult = DialogResult.OK; };
            Button btn_ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(8, calendar.Bottom + 8) };
            Button btn_cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(88, calendar.Bottom + 8) };
            Controls.AddRange(new Control[] { calendar, btn_ok, btn_cancel });
            AcceptButton = btn_ok;
            CancelButton = btn_cancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            // The client area is sized from the calendar and button bounds, with an 8-pixel
            // margin.
            ClientSize = new Size(calendar.Right + 8, btn_ok.Bottom + 8);
        }

        public DateTime Datechosen
        {
            // With one-day selection, SelectionStart is the chosen day, and .Date drops any time
            // part. The calendar is read whatever result the dialog closed with.
            get { return calendar.SelectionStart.Date; }
        }
    }
}
