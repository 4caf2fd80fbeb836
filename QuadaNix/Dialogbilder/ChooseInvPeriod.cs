/*
 * Shows a small fixed dialog at the mouse pointer that asks for an invoicing year and a period
 * range, with the period granularity set by the frequency code passed in. The constructor loads
 * label rows from a database table and builds fields from them. It hides the generated period text
 * fields and lays lookup editors over them, with defaults taken from the current month. For any
 * code other than "M1" only the "to" editor is shown, and ChosenPeriodFrom returns that editor's
 * value, so the range becomes a single period. The buttons only set DialogResult, and callers then
 * read ChosenYear, ChosenPeriodFrom and ChosenPeriodTo.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using FDVLib;
using Microsoft.Win32;

using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix.Dialogbilder
{
    public class ChooseInvPeriod : DevExpress.XtraEditors.XtraForm
    {
        private cJTLookUpEdit com_period_from;
        private cJTLookUpEdit com_period_to;
        private cJTTextEdit txb_year;
        /// <summary>
        /// Frequency code, compared with "M1", "M2", "M3", "M4", "M6" and "M12". It picks the
        /// lookup table, the default period and which controls are visible.
        /// </summary>
        private string s_freqtype;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// An unrecognised code still creates the "from" editor from RESOURCE_MND with default 1
        /// and then hides it. The "to" editor is never created, so both period properties return 1.
        /// </summary>
        public ChooseInvPeriod(string s_ft)
        {
            s_freqtype = s_ft;
            InitializeComponent();

            // Manual start position is needed so that the Location set on the next line is used
            // instead of the default placement.
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Location = new System.Drawing.Point(Cursor.Position.X, Cursor.Position.Y);

            SimpleButton btnok = new SimpleButton();
            btnok.Size = new System.Drawing.Size(60, 25);
            btnok.Location = new System.Drawing.Point(50, 115);
            btnok.Text = cJTApplicationText.GetUserMessage("OK");
            btnok.Click += new System.EventHandler(btnok_Click);
            this.Controls.Add(btnok);

            SimpleButton btncancel = new SimpleButton();
            btncancel.Size = new System.Drawing.Size(60, 25);
            btncancel.Location = new System.Drawing.Point(140, 115);
            btncancel.Text = cJTApplicationText.GetUserMessage("CANCEL");
            btncancel.Click += new System.EventHandler(btncancel_Click);
            this.Controls.Add(btncancel);

            this.Size = new System.Drawing.Size(250, 150);
            // Both sizes are fixed at 250x150, which leaves room for the buttons placed at y =
            // 115.
            this.ClientSize = new System.Drawing.Size(250, 150);
            this.ShowIcon = false;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ControlBox = false;
            this.CloseBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;

            // Loads the visible label rows for category CHOOSEINVPERIOD, tab GRP_MAIN, ordered by
            // sortering, from the configured table suffix. These rows are passed to the panel,
            // which adds the fields to this form.
            cDetPanel oDetPanel = new cDetPanel(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler);
            DataSet dsLabels = new DataSet();
            string sSQL = "select * from objektledetekster" + cStartData.KonfTableSuffix +
                    " where vis = 'J' and kategori = 'CHOOSEINVPERIOD' and tabpage = 'GRP_MAIN' order by sortering";

            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(dsLabels, "objektledetekster", sSQL);
            oDetPanel.AddFieldsForGroup((Control)this, ref dsLabels);

            // For every code except "M1", one label is shown: the "to" label is renamed and the
            // "from" label is hidden. The match is on exact label text, so a changed label text in
            // the table would not be found.
            if (s_freqtype != "M1")
            {
                for (int j = 0; j < oDetPanel.Labels.Count; j++)
                {
                    if (((Control)oDetPanel.Labels[j]).Text == "Periode til:")
                    {
                        ((Control)oDetPanel.Labels[j]).Text = "Periode";
                    }
                    if (((Control)oDetPanel.Labels[j]).Text == "Periode fra:")
                    {
                        ((Control)oDetPanel.Labels[j]).Visible = false;
                    }
                }
            }

            // The generated editors are found by their upper-cased names INV_YEAR, INV_PERIOD_FROM
            // and INV_PERIOD_TO.
            for (int j = 0; j < oDetPanel.TextControlsVal.Count; j++)
            {
                if (((Control)oDetPanel.TextControlsVal[j]).Name.ToUpper() == "INV_YEAR")
                {
                    txb_year = (cJTTextEdit)oDetPanel.TextControlsVal[j];
                    txb_year.EditValue = DateTime.Now.Year;
                }
                else if (((Control)oDetPanel.TextControlsVal[j]).Name.ToUpper() == "INV_PERIOD_FROM")
                {
                    ((cJTTextEdit)oDetPanel.TextControlsVal[j]).Visible = false;
                    // This branch starts from RESOURCE_MND, unlike the "to" branch, so the "from"
                    // editor is created even for an unknown code.
                    string s_table = "RESOURCE_MND";
                    int i_def = 1;
                    if (s_freqtype == "M1")
                    {
                        s_table = "RESOURCE_MND";
                        i_def = DateTime.Now.Month;
                    }
                    else if (s_freqtype == "M2")
                    {
                        s_table = "RESOURCE_FREQTYPE_M2";
                        // Integer division maps the month to a two-month period number, for
                        // example May: 1 + 4 / 2 = 3.
                        i_def = 1 + (DateTime.Now.Month - 1) / 2;
                    }
                    else if (s_freqtype == "M3")
                    {
                        s_table = "RESOURCE_FREQTYPE_M3";
                        // For example May: 1 + 4 / 3 = 2, and December: 1 + 11 / 3 = 4.
                        i_def = 1 + (DateTime.Now.Month - 1) / 3;
                    }
                    else if (s_freqtype == "M4")
                    {
                        s_table = "RESOURCE_FREQTYPE_M4";
                        // For example May: 1 + 4 / 4 = 2, and December: 1 + 11 / 4 = 3.
                        i_def = 1 + (DateTime.Now.Month - 1) / 4;
                    }
                    else if (s_freqtype == "M6")
                    {
                        s_table = "RESOURCE_FREQTYPE_M6";
                        // For example June: 1 + 5 / 6 = 1, and July: 1 + 6 / 6 = 2.
                        i_def = 1 + (DateTime.Now.Month - 1) / 6;
                    }
                    else if (s_freqtype == "M12")
                    {
                        s_table = "RESOURCE_FREQTYPE_M12";
                        i_def = 1;
                    }

                    // s_table is never empty in this branch, so the editor is always created here.
                    if (s_table.Length > 0)
                    {
                        com_period_from = new cJTLookUpEdit(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, s_table);
                        // The lookup editor takes the hidden text field's position and size and is
                        // added to the same parent, so it appears in the field's place.
                        com_period_from.Location = ((cJTTextEdit)oDetPanel.TextControlsVal[j]).Location;
                        com_period_from.Size = ((cJTTextEdit)oDetPanel.TextControlsVal[j]).Size;
                        ((cJTTextEdit)oDetPanel.TextControlsVal[j]).Parent.Controls.Add(com_period_from);

                        // The handler is attached before the default is assigned, so that
                        // assignment already fires it. If the "to" editor does not exist yet, the
                        // handler's null check skips the work.
                        com_period_from.EditValueChanged += new System.EventHandler(this.com_period_from_EditValueChanged);

                        com_period_from.EditValue = i_def;
                    }
                    if (s_freqtype != "M1")
                    {
                        com_period_from.Visible = false;
                    }
                }
                else if (((Control)oDetPanel.TextControlsVal[j]).Name.ToUpper() == "INV_PERIOD_TO")
                {
                    ((cJTTextEdit)oDetPanel.TextControlsVal[j]).Visible = false;
                    // Starts empty, so an unknown code leaves com_period_to null.
                    string s_table = "";
                    int i_def = 1;
                    if (s_freqtype == "M1")
                    {
                        s_table = "RESOURCE_MND";
                        i_def = DateTime.Now.Month;
                    }
                    else if (s_freqtype == "M2")
                    {
                        s_table = "RESOURCE_FREQTYPE_M2";
                        i_def = 1 + (DateTime.Now.Month - 1) / 2;
                    }
                    else if (s_freqtype == "M3")
                    {
                        s_table = "RESOURCE_FREQTYPE_M3";
                        i_def = 1 + (DateTime.Now.Month - 1) / 3;
                    }
                    else if (s_freqtype == "M4")
                    {
                        s_table = "RESOURCE_FREQTYPE_M4";
                        i_def = 1 + (DateTime.Now.Month - 1) / 4;
                    }
                    else if (s_freqtype == "M6")
                    {
                        s_table = "RESOURCE_FREQTYPE_M6";
                        i_def = 1 + (DateTime.Now.Month - 1) / 6;
                    }
                    else if (s_freqtype == "M12")
                    {
                        s_table = "RESOURCE_FREQTYPE_M12";
                        i_def = 1;
                    }
                    if (s_table.Length > 0)
                    {
                        com_period_to = new cJTLookUpEdit(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, s_table);
                        com_period_to.Location = ((cJTTextEdit)oDetPanel.TextControlsVal[j]).Location;
                        com_period_to.Size = ((cJTTextEdit)oDetPanel.TextControlsVal[j]).Size;
                        ((cJTTextEdit)oDetPanel.TextControlsVal[j]).Parent.Controls.Add(com_period_to);

                        // No change handler is attached here, so lowering "to" below "from" is not
                        // corrected.
                        com_period_to.EditValue = i_def;
                    }
                }
            }
        }
        /// <summary>
        /// Keeps "to" at or above "from": if "from" becomes 5 while "to" is 3, "to" is set to 5.
        /// Values that cannot be converted to integers are ignored silently.
        /// </summary>
        private void com_period_from_EditValueChanged(object sender, System.EventArgs e)
        {
            if (com_period_to != null && com_period_from.EditValue != null && com_period_to.EditValue != null)
            {
                try
                {
                    // Hack for setting correct period!
                    if (Convert.ToInt32(com_period_to.EditValue) < Convert.ToInt32(com_period_from.EditValue))
                    {
                        com_period_to.EditValue = com_period_from.EditValue;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// For codes other than "M1" this returns the "to" value, so from equals to. It falls back
        /// to 1 when the editor or its value is missing.
        /// </summary>
        public int ChosenPeriodFrom
        {
            get
            {
                if (s_freqtype != "M1")
                {
                    if (com_period_to != null && com_period_to.EditValue != null)
                    {
                        return Convert.ToInt32(com_period_to.EditValue);
                    }
                    else return 1;
                }
                else if (com_period_from != null && com_period_from.EditValue != null)
                {
                    return Convert.ToInt32(com_period_from.EditValue);
                }
                else return 1;
            }
        }

        /// <summary>
        /// Returns 1 when the "to" editor was never created or has no value.
        /// </summary>
        public int ChosenPeriodTo
        {
            get
            {
                if (com_period_to != null && com_period_to.EditValue != null)
                {
                    return Convert.ToInt32(com_period_to.EditValue);
                }
                else return 1;
            }
        }
        /// <summary>
        /// Falls back to the current year when the year field is missing or empty.
        /// </summary>
        public int ChosenYear
        {
            get
            {
                if (txb_year != null && txb_year.EditValue != null)
                {
                    return Convert.ToInt32(txb_year.EditValue);
                }
                else return DateTime.Now.Year;
            }
        }


        /// <summary>
        /// Setting DialogResult closes a dialog that was shown with ShowDialog.
        /// </summary>
        private void btncancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void btnok_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "Velg fakturaperiode";
        }
    }
}
