/*
 * A test form for the cJTRecurrenceInfo control. The public constructor maximizes the form, docks
 * the recurrence control to fill it, and docks a 100-pixel red panel across the top. That panel
 * holds seven weekday check boxes, an update button, and five labelled text boxes. Clicking the
 * button reads the control's day flags and its week, day, month, periodicity and type values into
 * those editors. The two other public methods each call InitializeComponent themselves: one hosts
 * a detail grid in clientPanel, and the other opens the shared database connection and loads the
 * start data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using JTWin32;
using JTDBConn;
using System.Data;
using JTLib;
using QuadaNix;

namespace SeldaNex
{
    /// <summary>
    /// Editors created in the constructor stay on the form so that btn_Click can write into them
    /// after the user edits rec.
    /// </summary>
    public class cJTTestForm : XtraForm
    {
        /// <summary>
        /// Only cJTTestFormOld5 assigns this field, and the FormClosing handler disposes it.
        /// </summary>
        private GridControl det_grid;
        private CheckEdit monday;
        private CheckEdit tuesday;
        private CheckEdit wednesday;
        private CheckEdit thursday;
        private CheckEdit friday;
        private CheckEdit saturday;
        private CheckEdit sunday;
        /// <summary>
        /// The recurrence control filling the form, whose current values btn_Click reads.
        /// </summary>
        private cJTRecurrenceInfo rec;
        private TextEdit txb_ukeimnd;
        private TextEdit txb_mnd;
        private TextEdit txb_dagnr;
        private TextEdit txb_perioditet;
        private TextEdit txb_type;
        /// <summary>
        /// Designer controls that exist only after InitializeComponent runs; the public constructor
        /// does not call it.
        /// </summary>
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
        private DevExpress.XtraEditors.PanelControl clientPanel;
        /// <summary>
        /// InitializeComponent must run first, because clientPanel is null until then and Obj is
        /// added to it; dss_Data and Obj are passed by ref to the grid constructor.
        /// </summary>
        public void cJTTestFormOld5()
        {
            InitializeComponent();
            XtraUserControl Obj = new XtraUserControl();
            DataSet dss_Data = new DataSet();
            det_grid = new cJTDetailGridControl(cActiveConn.ActiveConn, ref dss_Data, "0",
                                                "J", "STD", "TEST",false, 100,false,ref Obj);
            clientPanel.Controls.Add(Obj);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(cJTTestForm_FormClosing);
        }
        private void cJTTestForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The null check is needed because det_grid stays null on every path except
            // cJTTestFormOld5.
            if (det_grid != null)
                det_grid.Dispose();
        }
        /// <summary>
        /// The connection is stored in the static cActiveConn.ActiveConn, so it is shared with any
        /// code reading that property.
        /// </summary>
        public void cJTTestFormOld()
        {
            InitializeComponent();
            DataSet dss_data = new DataSet();

            cActiveConn.ActiveConn = new cDBConn("<db-user>", "<db-password>", "<db-source>", "OLEDB", "OraOLEDB.Oracle");
            string s_user = "";
            // GetText returns a status string and writes the query result into s_user by ref; any
            // status other than "OK" throws cDBException, so cStartData.JTUser is set only on
            // success.
            string s_retval = cActiveConn.ActiveConn.GetText("select user from dual", ref s_user);
            if (s_retval == "OK")
                cStartData.JTUser = s_user;
            else
                throw new cDBException("Could not find DBUser");
            cStartData CompStartData;
            // This relies on cStartData.JTUser having been set just above, which is why the user
            // query must come first.
            CompStartData = new cStartData(cActiveConn.ActiveConn, cStartData.JTUser);
            cJTApplicationText ApplicationText = new cJTApplicationText();
            DataSet JTExecSql = new System.Data.DataSet();
            cActiveConn.ActiveConn.Commit();
        }
        /// <summary>
        /// Nothing in this class assigns components, so Dispose skips it while it stays null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public cJTTestForm()
        {
            this.WindowState = FormWindowState.Maximized;
            cJTPanelControl pan_menu = new cJTPanelControl();
            pan_menu.Height = 100;
            pan_menu.BackColor = Color.Red;
            pan_menu.Dock = DockStyle.Top;

            // The Fill control is added before the Top panel so that the panel, added later, docks
            // first and takes the top 100 pixels while rec fills the remainder.
            rec = new cJTRecurrenceInfo();
            rec.Dock = DockStyle.Fill;
            this.Controls.Add(rec);

            this.Controls.Add(pan_menu);

            // The check boxes sit at y=10, one every 100 pixels from x=10, so Sunday lands at
            // x=610.
            monday = new CheckEdit();
            monday.Location = new Point(10, 10);
            monday.Text = "Mandag";
            pan_menu.Controls.Add(monday);

            tuesday = new CheckEdit();
            tuesday.Location = new Point(110, 10);
            tuesday.Text = "Tirsdag";
            pan_menu.Controls.Add(tuesday);

            wednesday = new CheckEdit();
            wednesday.Location = new Point(210, 10);
            wednesday.Text = "Onsdag";
            pan_menu.Controls.Add(wednesday);

            thursday = new CheckEdit();
            thursday.Location = new Point(310, 10);
            thursday.Text = "Torsdag";
            pan_menu.Controls.Add(thursday);

            friday = new CheckEdit();
            friday.Location = new Point(410, 10);
            friday.Text = "Fredag";
            pan_menu.Controls.Add(friday);

            saturday = new CheckEdit();
            saturday.Location = new Point(510, 10);
            saturday.Text = "Lørdag";
            pan_menu.Controls.Add(saturday);

            sunday = new CheckEdit();
            sunday.Location = new Point(610, 10);
            sunday.Text = "Søndag";
            pan_menu.Controls.Add(sunday);

            // The button sits below the check boxes at y=40; its Click handler copies rec's values
            // into the editors.
            SimpleButton btn = new SimpleButton();
            btn.Location = new Point(10,40);
            btn.Click += new EventHandler(btn_Click);
            btn.Text = "Oppdater";
            pan_menu.Controls.Add(btn);
            
            // The label and text box pairs continue the 100-pixel columns from x=710, with labels
            // at y=10 and 80-pixel text boxes at y=30 under them.
            cJTLabel lba_ukeimnd = new cJTLabel();
            lba_ukeimnd.Text = "Uke i måned (ukeimnd)";
            lba_ukeimnd.Location = new System.Drawing.Point(710, 10);
            pan_menu.Controls.Add(lba_ukeimnd);
            txb_ukeimnd = new DevExpress.XtraEditors.TextEdit();
            txb_ukeimnd.Location = new System.Drawing.Point(710, 30);
            txb_ukeimnd.Width = 80;
            pan_menu.Controls.Add(txb_ukeimnd);
            cJTLabel lba_dagnr = new cJTLabel();
            lba_dagnr.Text = "Dag i måned (dagnr)";
            lba_dagnr.Location = new System.Drawing.Point(810, 10);
            pan_menu.Controls.Add(lba_dagnr);
            txb_dagnr = new DevExpress.XtraEditors.TextEdit();
            txb_dagnr.Location = new System.Drawing.Point(810, 30);
            txb_dagnr.Width = 80;
            pan_menu.Controls.Add(txb_dagnr);
            cJTLabel lba_mnd = new cJTLabel();
            lba_mnd.Text = "Måned (mnd)";
            lba_mnd.Location = new System.Drawing.Point(910, 10);
            pan_menu.Controls.Add(lba_mnd);
            txb_mnd = new DevExpress.XtraEditors.TextEdit();
            txb_mnd.Location = new System.Drawing.Point(910, 30);
            txb_mnd.Width = 80;
            pan_menu.Controls.Add(txb_mnd);
            cJTLabel lba_perioditet = new cJTLabel();
            lba_perioditet.Text = "Perioditet (perioditet)";
            lba_perioditet.Location = new System.Drawing.Point(1010, 10);
            pan_menu.Controls.Add(lba_perioditet);
            txb_perioditet = new DevExpress.XtraEditors.TextEdit();
            txb_perioditet.Location = new System.Drawing.Point(1010,30);
            txb_perioditet.Width = 80;
            pan_menu.Controls.Add(txb_perioditet);
            cJTLabel lba_type = new cJTLabel();
            lba_type.Text = "Type (recurr_type)";
            lba_type.Location = new System.Drawing.Point(1110, 10);
            pan_menu.Controls.Add(lba_type);
            txb_type = new DevExpress.XtraEditors.TextEdit();
            txb_type.Location = new System.Drawing.Point(1110,30);
            txb_type.Width = 80;
            pan_menu.Controls.Add(txb_type);
        }
        void btn_Click(object sender, EventArgs e)
        {
            // A day is checked only when its flag equals "J"; any other value leaves the box
            // unchecked.
            monday.Checked = rec.OnMonday == "J";
            tuesday.Checked = rec.OnTuesday == "J";
            wednesday.Checked = rec.OnWednesday == "J";
            thursday.Checked = rec.OnThursday == "J";
            friday.Checked = rec.OnFriday == "J";
            saturday.Checked = rec.OnSaturday == "J";
            sunday.Checked = rec.OnSunday == "J";
            // WeekOfMonth goes through Convert.ToInt32 before display, while the other four values
            // are assigned unchanged.
            txb_ukeimnd.EditValue = Convert.ToInt32(rec.WeekOfMonth);
            txb_dagnr.EditValue = rec.DayNumber;
            txb_mnd.EditValue = rec.Month;
            txb_perioditet.EditValue = rec.Periodicity;
            txb_type.EditValue = rec.RecurrenceType;
        }
        public void cJTTestForm6()
        {
        }
        /// <summary>
        /// The components container is disposed only when called with disposing true, and before
        /// the base class releases the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.clientPanel = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.clientPanel)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbon
            // 
            this.ribbon.ApplicationButtonText = null;
            this.ribbon.Location = new System.Drawing.Point(0, 0);
            this.ribbon.Name = "ribbon";
            this.ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage1});
            this.ribbon.SelectedPage = this.ribbonPage1;
            this.ribbon.Size = new System.Drawing.Size(896, 143);
            this.ribbon.StatusBar = this.ribbonStatusBar;
            // 
            // ribbonPage1
            // 
            this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1});
            this.ribbonPage1.Name = "ribbonPage1";
            this.ribbonPage1.Text = "ribbonPage1";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.Text = "ribbonPageGroup1";
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.Location = new System.Drawing.Point(0, 547);
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbon;
            this.ribbonStatusBar.Size = new System.Drawing.Size(896, 25);
            this.clientPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.clientPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clientPanel.Location = new System.Drawing.Point(0, 143);
            this.clientPanel.Name = "clientPanel";
            this.clientPanel.Size = new System.Drawing.Size(896, 404);
            this.clientPanel.TabIndex = 2;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(896, 572);
            this.Controls.Add(this.clientPanel);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbon);
            this.Name = "cJTTestForm";
            this.Text = "cJTTestForm";
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.clientPanel)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
