/*
 * Builds a panel of radio groups, spin boxes, weekday checkboxes and date pickers in code and
 * exposes each field as a property. The constructor creates every control and ends with
 * SetFieldStates, which enables only the fields that the chosen type and end type use. Both radio
 * groups call SetFieldStates again on each change, and a type change also raises
 * RecurrenceTypeChanged. RecurrenceInfo packs the type, the checked weekdays and the four spin
 * values into one string and unpacks it back onto the same controls, with a_days as the weekday
 * order both ways.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace SeldaNex
{
    /// <summary>
    /// Recurrence pattern of a job specification. RecurrenceType is "N" (none), "D" (daily),
    /// "W" (weekly), "M" (monthly) or "Y" (yearly). EndType is "0" (no end), "1" (after
    /// NoofOccurences) or "2" (at EndDate). The weekday flags are "J" or "N".
    /// RecurrenceInfo holds the pattern as one string, type;weekdays;periodicity;weekofmonth;daynumber;month,
    /// where weekdays is "None" when no day is chosen. For a monthly or yearly pattern "None"
    /// means a fixed day number, otherwise the chosen weekdays in week WeekOfMonth.
    /// </summary>
    public class cJTRecurrenceInfo : XtraUserControl
    {
        /// <summary>
        /// Raised after the field states are refreshed, each time the selected recurrence type
        /// changes, with this control as sender.
        /// </summary>
        public event EventHandler RecurrenceTypeChanged;

        /// <summary>
        /// Fixes the weekday order used throughout: index 0 is Monday, so chk_days[i], DayFlag(i)
        /// and the names written into RecurrenceInfo all map through this array rather than through
        /// DayOfWeek's own numbering, where Sunday is 0.
        /// </summary>
        private static readonly DayOfWeek[] a_days = { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday,
            DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday };

        private RadioGroup rgr_type;
        private SpinEdit spe_period;
        /// <summary>
        /// One checkbox per entry of a_days, filled in the constructor; the loops that use it
        /// assume exactly 7 entries.
        /// </summary>
        private CheckEdit[] chk_days = new CheckEdit[7];
        private SpinEdit spe_weekofmonth;
        private SpinEdit spe_daynr;
        private SpinEdit spe_month;
        private DateEdit dte_start;
        private RadioGroup rgr_endtype;
        private SpinEdit spe_occur;
        private DateEdit dte_end;

        public cJTRecurrenceInfo()
        {
            rgr_type = new RadioGroup();
            rgr_type.Properties.Items.Add(new RadioGroupItem("N", "Ingen"));
            rgr_type.Properties.Items.Add(new RadioGroupItem("D", "Daglig"));
            rgr_type.Properties.Items.Add(new RadioGroupItem("W", "Ukentlig"));
            rgr_type.Properties.Items.Add(new RadioGroupItem("M", "Månedlig"));
            rgr_type.Properties.Items.Add(new RadioGroupItem("Y", "Årlig"));
            rgr_type.Location = new Point(10, 10);
            rgr_type.Size = new Size(110, 120);
            // Set before the handler is attached, so no RecurrenceTypeChanged fires during
            // construction.
            rgr_type.EditValue = "N";
            rgr_type.SelectedIndexChanged += new EventHandler(rgr_type_SelectedIndexChanged);
            Controls.Add(rgr_type);

            spe_period = AddSpin("Hver (perioditet)", 130, 10, 1, 999);
            for (int i = 0; i < 7; i++)
            {
                chk_days[i] = new CheckEdit();
                // Captions use the current culture's day names, but RecurrenceInfo writes the
                // culture-independent DayOfWeek names, so the UI language does not change the
                // stored string.
                chk_days[i].Text = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(a_days[i]);
                // Columns are 90 pixels apart; for example Sunday, at i = 6, sits at x 130 + 540 =
                // 670.
                chk_days[i].Location = new Point(130 + i * 90, 55);
                chk_days[i].Width = 90;
                Controls.Add(chk_days[i]);
            }
            spe_weekofmonth = AddSpin("Uke i måned", 130, 80, 1, 5);
            spe_daynr = AddSpin("Dag i måned", 230, 80, 1, 31);
            spe_month = AddSpin("Måned", 330, 80, 1, 12);

            dte_start = new DateEdit();
            AddLabel("Start", 10, 140);
            dte_start.Location = new Point(10, 158);
            dte_start.Width = 110;
            Controls.Add(dte_start);

            rgr_endtype = new RadioGroup();
            rgr_endtype.Properties.Items.Add(new RadioGroupItem("0", "Ingen slutt"));
            rgr_endtype.Properties.Items.Add(new RadioGroupItem("1", "Slutt etter antall"));
            rgr_endtype.Properties.Items.Add(new RadioGroupItem("2", "Slutt dato"));
            rgr_endtype.Location = new Point(130, 140);
            rgr_endtype.Size = new Size(140, 75);
            rgr_endtype.EditValue = "0";
            rgr_endtype.SelectedIndexChanged += new EventHandler(rgr_endtype_SelectedIndexChanged);
            Controls.Add(rgr_endtype);

            // Unlike the other spins, the occurrence count can be 0, and it starts there.
            spe_occur = AddSpin("Antall", 280, 140, 0, 9999);
            dte_end = new DateEdit();
            AddLabel("Slutt", 380, 140);
            dte_end.Location = new Point(380, 158);
            dte_end.Width = 110;
            Controls.Add(dte_end);

            // Must run after every control exists, since it reads and sets all of them.
            SetFieldStates();
        }

        /// <summary>
        /// Puts the label at (i_x, i_y) and the spin box 18 pixels below it, starting at i_min;
        /// IsFloatValue false keeps the values whole for the int properties.
        /// </summary>
        private SpinEdit AddSpin(string s_label, int i_x, int i_y, int i_min, int i_max)
        {
            AddLabel(s_label, i_x, i_y);
            SpinEdit spe = new SpinEdit();
            spe.Properties.MinValue = i_min;
            spe.Properties.MaxValue = i_max;
            spe.Properties.IsFloatValue = false;
            spe.Value = i_min;
            spe.Location = new Point(i_x, i_y + 18);
            spe.Width = 80;
            Controls.Add(spe);
            return spe;
        }

        private void AddLabel(string s_text, int i_x, int i_y)
        {
            LabelControl lab = new LabelControl();
            lab.Text = s_text;
            lab.Location = new Point(i_x, i_y);
            Controls.Add(lab);
        }

        /// <summary>
        /// Only the fields the chosen type uses are open: periodicity for daily, weekly and
        /// monthly, weekdays for all but none, week and day of month for monthly and yearly, and
        /// the month for yearly.
        /// </summary>
        private void SetFieldStates()
        {
            string s_type = RecurrenceType;
            spe_period.Enabled = s_type == "D" || s_type == "W" || s_type == "M";
            for (int i = 0; i < 7; i++)
            {
                chk_days[i].Enabled = s_type != "N";
            }
            spe_weekofmonth.Enabled = s_type == "M" || s_type == "Y";
            spe_daynr.Enabled = s_type == "M" || s_type == "Y";
            spe_month.Enabled = s_type == "Y";
            dte_start.Enabled = s_type != "N";
            rgr_endtype.Enabled = s_type != "N";
            // The count and end date open only for their own end type and never for type N; a null
            // EndType disables both.
            spe_occur.Enabled = s_type != "N" && EndType == "1";
            dte_end.Enabled = s_type != "N" && EndType == "2";
        }

        private void rgr_type_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetFieldStates();
            if (RecurrenceTypeChanged != null)
            {
                RecurrenceTypeChanged(this, EventArgs.Empty);
            }
        }

        private void rgr_endtype_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetFieldStates();
        }

        private string DayFlag(int i_day)
        {
            // "J" for a checked box, "N" otherwise; i_day follows a_days, so 0 is Monday.
            return chk_days[i_day].Checked ? "J" : "N";
        }

        public string RecurrenceType
        {
            // A null selection reads as "N". The setter turns null or empty into "N" but passes
            // any other string through unchecked.
            get { return rgr_type.EditValue == null ? "N" : rgr_type.EditValue.ToString(); }
            set { rgr_type.EditValue = (value == null || value.Length == 0) ? "N" : value; }
        }

        /// <summary>
        /// Setting it restores the pattern from the string; parts that are missing or not
        /// numbers leave the field as it is, so an unknown string never throws.
        /// </summary>
        public string RecurrenceInfo
        {
            get
            {
                string s_days = "";
                for (int i = 0; i < 7; i++)
                {
                    if (chk_days[i].Checked)
                    {
                        // Joins the checked days with commas in a_days order; for example Monday
                        // and Friday give "Monday,Friday".
                        s_days += (s_days.Length > 0 ? "," : "") + a_days[i].ToString();
                    }
                }
                if (s_days.Length == 0)
                {
                    s_days = "None";
                }
                // Example: weekly every 2 with Monday and Friday checked and the other spins at
                // their minimum gives "W;Monday,Friday;2;1;1;1". Start date, end type, end date
                // and count are not part of the string.
                return RecurrenceType + ";" + s_days + ";" + Periodicity + ";" + WeekOfMonth + ";" + DayNumber + ";" + Month;
            }
            set
            {
                string[] a_parts = (value ?? "").Split(';');
                // Only a one-character first part is taken as the type; Split always returns at
                // least one part, so an empty string leaves the type as it is.
                if (a_parts[0].Length == 1)
                {
                    RecurrenceType = a_parts[0];
                }
                if (a_parts.Length > 1)
                {
                    // Wrapping both sides in commas makes each match a whole day name, so "None"
                    // or an unknown token unchecks all seven boxes.
                    string s_days = "," + a_parts[1] + ",";
                    for (int i = 0; i < 7; i++)
                    {
                        chk_days[i].Checked = s_days.IndexOf("," + a_days[i].ToString() + ",") > -1;
                    }
                }
                int i_val;
                // Parts 2 to 5 map, in this order, onto periodicity, week of month, day number and
                // month; the loop stops at whichever list runs out first.
                SpinEdit[] a_spins = { spe_period, spe_weekofmonth, spe_daynr, spe_month };
                for (int i = 0; i < a_spins.Length && i + 2 < a_parts.Length; i++)
                {
                    if (int.TryParse(a_parts[i + 2], out i_val))
                    {
                        a_spins[i].Value = i_val;
                    }
                }
            }
        }

        public int Periodicity
        {
            get { return (int)spe_period.Value; }
            set { spe_period.Value = value; }
        }

        public int WeekOfMonth
        {
            get { return (int)spe_weekofmonth.Value; }
            set { spe_weekofmonth.Value = value; }
        }

        public int DayNumber
        {
            get { return (int)spe_daynr.Value; }
            set { spe_daynr.Value = value; }
        }

        public int Month
        {
            get { return (int)spe_month.Value; }
            set { spe_month.Value = value; }
        }

        public DateTime StartDate
        {
            get { return dte_start.DateTime; }
            set { dte_start.DateTime = value; }
        }

        public DateTime EndDate
        {
            get { return dte_end.DateTime; }
            set { dte_end.DateTime = value; }
        }

        public string EndType
        {
            // Unlike RecurrenceType, this can return null, and the setter stores whatever it is
            // given.
            get { return rgr_endtype.EditValue == null ? null : rgr_endtype.EditValue.ToString(); }
            set { rgr_endtype.EditValue = value; }
        }

        public int NoofOccurences
        {
            get { return (int)spe_occur.Value; }
            set { spe_occur.Value = value; }
        }

        /// <summary>
        /// Each flag reads one checkbox by its a_days index, Monday at 0 through Sunday at 6.
        /// </summary>
        public string OnMonday { get { return DayFlag(0); } }
        public string OnTuesday { get { return DayFlag(1); } }
        public string OnWednesday { get { return DayFlag(2); } }
        public string OnThursday { get { return DayFlag(3); } }
        public string OnFriday { get { return DayFlag(4); } }
        public string OnSaturday { get { return DayFlag(5); } }
        public string OnSunday { get { return DayFlag(6); } }
    }
}
