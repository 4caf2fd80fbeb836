/*
 * Builds a DevExpress report wizard inside a ribbon form and exposes the user's choices through
 * read-only properties that the caller reads afterwards. The constructor uses the event string to
 * decide which pages and options appear. The pages are a report-type page, a column page and an
 * output page with output kind, export path and orientation. The column page's checkboxes switch
 * Visible on the caller's grid columns as soon as they are clicked. Change handlers on the output
 * and export-type selectors keep the visible controls and the suggested temp-folder file path in
 * step with the user's choices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using FDVLib;
using FDVSQL;
using FDVUserMessage;

using CommonLibraries.DatabaseManager;

using DevExpress.XtraGrid.Columns;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// The public properties are the wizard's result. The caller supplies a database connection,
    /// the grid's columns, an event string, and a print-object string that is only used to load a
    /// cJob.
    /// </summary>
    public class cJTReportWizard : cJTRibbonFormWindow
    {
        private DevExpress.XtraWizard.WizardControl wizardControl1;
        private DevExpress.XtraWizard.WelcomeWizardPage welcomeWizardPage1;
        private DevExpress.XtraWizard.WizardPage wizardPage1;
        private DevExpress.XtraWizard.WizardPage wizardPage2;
        private DevExpress.XtraWizard.WizardPage wizardPage3;
        private DevExpress.XtraEditors.RadioGroup rg_repType;
        private bool b_showfinishpage = false;
        private cJTGroupControl groupRadio;
        private cJTGroupControl grouporientation;
        private DevExpress.XtraEditors.RadioGroup rg_output;
        private DevExpress.XtraEditors.RadioGroup rg_orientation;
        /// <summary>
        /// Export file types; the selected type sets the extension that SetReportPath writes into
        /// txt_exppath.
        /// </summary>
        private cJTComboBox cb_exptype;
        private cJTLabel lbl_exppath;
        private cJTLabel lbl_printdoc;
        private cJTCheckEdit chk_printdoc;
        /// <summary>
        /// Holds the export file path, or an e-mail address in the SendEmail case; ReportOutput
        /// appends its text to the output code.
        /// </summary>
        private cJTTextEdit txt_exppath;
        /// <summary>
        /// chk_hours, chk_printreljobs and chk_printcondread are only created for the
        /// SelectedWorkOrder event, so they stay null otherwise and the properties below fall back
        /// to defaults.
        /// </summary>
        private cJTCheckEdit chk_hours;
        private cJTCheckEdit chk_printreljobs;
        private cJTCheckEdit chk_printcondread;
        /// <summary>
        /// Event string from the caller; it picks the report types offered, which pages show, and
        /// which extra print options appear.
        /// </summary>
        private string s_event;
        /// <summary>
        /// Related jobs of the printed job; stays null unless the job was found and has related
        /// jobs, so RepRelJobs can return null.
        /// </summary>
        private ArrayList al_reljobs;

        public ArrayList RepRelJobs
        {
            get { return al_reljobs; }
        }

        /// <summary>
        /// Returns bool.ToString text, "True" or "False"; it is "False" only if the checkbox does
        /// not exist.
        /// </summary>
        public string RepPrintRelDocs
        {
            get { return chk_printdoc != null ? chk_printdoc.Checked.ToString() : "False"; }
        }

        /// <summary>
        /// Defaults to "True" when chk_hours was not created, that is for every event except
        /// SelectedWorkOrder.
        /// </summary>
        public string RepShowHours
        {
            get { return chk_hours != null ? chk_hours.Checked.ToString() : "True"; }
        }

        public bool RepPrintRelated
        {
            get { return chk_printreljobs != null && chk_printreljobs.Checked; }
        }

        /// <summary>
        /// Unlike the other string properties this one is lowercased, giving "true" or "false".
        /// </summary>
        public string RepPrintConditionReadings
        {
            get { return chk_printcondread != null ? chk_printcondread.Checked.ToString().ToLower() : "false"; }
        }

        /// <summary>
        /// rg_orientation is preset to "Portrait" in InitOutputGroup, so this yields "Portrait" or
        /// "Landscape" as long as the value is not cleared.
        /// </summary>
        public string RepOrientation
        {
            get { return rg_orientation.EditValue.ToString(); }
        }

        /// <summary>
        /// Encodes the output choice as one string. Export becomes "File" plus the path and
        /// SendEmail becomes "Email" plus the address; either falls back to "Preview" when the text
        /// box is empty. For example, Export with path T\Report.pdf returns "FileT\Report.pdf",
        /// while Print returns "Print".
        /// </summary>
        public string ReportOutput
        {
            get
            {
                if (rg_output.EditValue != null)
                {
                    string s_out = rg_output.EditValue.ToString();

                    if (s_out == "Export")
                    {
                        if (txt_exppath.EditValue != null && txt_exppath.EditValue.ToString().Length > 0)
                            s_out = "File" + txt_exppath.EditValue.ToString();
                        else
                            s_out = "Preview";
                    }
                    else if (s_out == "SendEmail")
                    {
                        if (txt_exppath.EditValue != null && txt_exppath.EditValue.ToString().Length > 0)
                            s_out = "Email" + txt_exppath.EditValue.ToString();
                        else
                            s_out = "Preview";
                    }

                    return s_out;
                }
                else
                    return "Preview";
            }
        }

        /// <summary>
        /// Empty string when no type is chosen, which can only happen for the All and Selected
        /// events where no type is preset.
        /// </summary>
        public string ReportType
        {
            get { return rg_repType.EditValue != null ? rg_repType.EditValue.ToString() : ""; }
        }

        /// <summary>
        /// Creates the output and orientation groups for the last page; i_ystartpos pushes both
        /// down past any work-order option rows placed above them.
        /// </summary>
        private void InitOutputGroup(int i_ystartpos)
        {
            this.groupRadio = new QuadaNix.cJTGroupControl();
            this.grouporientation = new QuadaNix.cJTGroupControl();
            this.rg_output = new DevExpress.XtraEditors.RadioGroup();
            this.rg_orientation = new DevExpress.XtraEditors.RadioGroup();
            this.cb_exptype = new SeldaNex.cJTComboBox();
            this.lbl_exppath = new SeldaNex.cJTLabel();
            this.txt_exppath = new SeldaNex.cJTTextEdit();
            this.lbl_printdoc = new SeldaNex.cJTLabel();
            this.chk_printdoc = new SeldaNex.cJTCheckEdit();

            // The orientation group sits 170 pixels below this one, just under this group's
            // 159-pixel height, and both move by the same offset.
            this.groupRadio.Location = new System.Drawing.Point(10, 10 + i_ystartpos);
            this.groupRadio.Name = "groupRadio";
            this.groupRadio.Size = new System.Drawing.Size(445, 159);
            this.groupRadio.TabIndex = 1;
            this.groupRadio.Text = FDVLib.cJTApplicationText.GetUserMessage("CHOOSEOUTPUT");

            this.groupRadio.Controls.Add(this.rg_output);
            this.groupRadio.Controls.Add(this.lbl_exppath);
            this.groupRadio.Controls.Add(this.cb_exptype);
            this.groupRadio.Controls.Add(this.txt_exppath);
            this.groupRadio.Controls.Add(this.lbl_printdoc);
            this.groupRadio.Controls.Add(this.chk_printdoc);

            this.grouporientation.Location = new System.Drawing.Point(10, 180 + i_ystartpos);
            this.grouporientation.Name = "grouporientation";
            this.grouporientation.Size = new System.Drawing.Size(445, 80);
            this.grouporientation.TabIndex = 1;
            this.grouporientation.Text = FDVLib.cJTApplicationText.GetUserMessage("ORIENTATION");
            this.grouporientation.Controls.Add(this.rg_orientation);
            
            this.rg_output.Location = new System.Drawing.Point(10, 25);
            this.rg_output.Name = "rg_output";
            this.rg_output.Size = new System.Drawing.Size(425, 90);
            this.rg_output.TabIndex = 0;
            // Item values, not captions, are what ReportOutput and the change handler compare;
            // index 2 is Preview, which rg_output_EditValueChanged relies on.
            this.rg_output.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                                                                                new DevExpress.XtraEditors.Controls.RadioGroupItem("Print",FDVLib.cJTApplicationText.GetUserMessage("WizSpecialRepFilePrint")),  
                                                                                new DevExpress.XtraEditors.Controls.RadioGroupItem("Export",FDVLib.cJTApplicationText.GetUserMessage("WizSpecialRepFileExport")),
                                                                                new DevExpress.XtraEditors.Controls.RadioGroupItem("Preview",FDVLib.cJTApplicationText.GetUserMessage("WizSpecialRepFilePreview"))});
            // Preset before the handler is attached, so the handler does not run during
            // construction and the export row starts hidden.
            rg_output.EditValue = "Preview";
            rg_output.EditValueChanged += new EventHandler(rg_output_EditValueChanged);

            this.rg_orientation.Location = new System.Drawing.Point(10, 25);
            this.rg_orientation.Name = "rg_orientation";
            this.rg_orientation.Size = new System.Drawing.Size(425, 45);
            this.rg_orientation.TabIndex = 0;
            this.rg_orientation.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                                                                                new DevExpress.XtraEditors.Controls.RadioGroupItem("Portrait",FDVLib.cJTApplicationText.GetUserMessage("PORTRAIT")),
                                                                                new DevExpress.XtraEditors.Controls.RadioGroupItem("Landscape",FDVLib.cJTApplicationText.GetUserMessage("LANDSCAPE"))});
            rg_orientation.EditValue = "Portrait";

            // The label, combo and path box share the row at y 125 with lbl_printdoc and
            // chk_printdoc; rg_output_EditValueChanged shows at most one of these two sets at a
            // time.
            lbl_exppath.Text = FDVLib.cJTApplicationText.GetUserMessage("WizSpecialRepFileType");
            lbl_exppath.Location = new System.Drawing.Point(15, 125);
            lbl_exppath.Size = new System.Drawing.Size(75, 20);
            lbl_exppath.Visible = false;

            lbl_printdoc.Text = FDVLib.cJTApplicationText.GetUserMessage("LABELPRINTRELDOCS");
            lbl_printdoc.Location = new System.Drawing.Point(15, 125);
            lbl_printdoc.Size = new System.Drawing.Size(350, 20);
            lbl_printdoc.Visible = false;

            this.cb_exptype.Location = new System.Drawing.Point(90, 125);
            this.cb_exptype.Size = new System.Drawing.Size(80, 20);
            this.cb_exptype.Visible = false;
            this.cb_exptype.Items.AddRange(new object[] { "HTML", "JPEG", "PDF", "RTF", "TIFF", "XLS" });
            // PDF is selected before SelectedValueChanged is attached, so SetReportPath is not
            // called here.
            this.cb_exptype.SelectedItem = "PDF";
            this.cb_exptype.SelectedValueChanged += new EventHandler(cb_exptype_SelectedValueChanged);

            this.txt_exppath.Location = new System.Drawing.Point(175, 125);
            this.txt_exppath.Size = new System.Drawing.Size(260, 20);
            this.txt_exppath.Visible = false;
            // The initial path uses an uppercase .PDF and adds no separator of its own;
            // SetReportPath replaces it with a backslash-joined, lowercase-extension path when
            // Export is chosen.
            this.txt_exppath.EditValue = FDVLib.cStartData.JTTempPath + FDVLib.cJTApplicationText.GetUserMessage("Report") + ".PDF";

            this.chk_printdoc.Location = new System.Drawing.Point(380, 125);
            this.chk_printdoc.Visible = false;
            // This checkbox is always created here and starts checked, so RepPrintRelDocs reports
            // "True" even for events where it is never shown.
            this.chk_printdoc.Checked = true;
            this.chk_printdoc.Text = " ";
        }
        /// <summary>
        /// Builds the wizard in one pass. It adds work-order options, the output group, the
        /// report-type page, prompts and the layout resume. It then adds the optional column page
        /// and the ribbon.
        /// </summary>
        public cJTReportWizard(DatabaseHandler activeconn,GridColumnCollection grid_cols,string s_in_event, string s_printobj)
        {
            // Stored first because the output handler reads it later to decide which print options
            // to show.
            this.s_event = s_in_event;

            InitializeRibbonForm("LOVSTD");


            this.wizardControl1 = new DevExpress.XtraWizard.WizardControl();
            this.welcomeWizardPage1 = new DevExpress.XtraWizard.WelcomeWizardPage();
            this.wizardPage1 = new DevExpress.XtraWizard.WizardPage();
            this.wizardPage2 = new DevExpress.XtraWizard.WizardPage();
            this.wizardPage3 = new DevExpress.XtraWizard.WizardPage();

            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).BeginInit();
            // Layout stays suspended while the pages are filled and is resumed once the form is
            // sized.
            this.wizardControl1.SuspendLayout();

            this.wizardPage1.SuspendLayout();
            this.SuspendLayout();

            // 
            // wizardControl1
            // 
            this.wizardControl1.Controls.Add(this.welcomeWizardPage1);
            this.wizardControl1.Controls.Add(this.wizardPage1);
            this.wizardControl1.Controls.Add(this.wizardPage2);
            this.wizardControl1.Name = "wizardControl1";
 
            // Pages holds all four pages and the welcome page is hidden further down, so the user
            // steps through type, columns and output unless some are hidden.
            this.wizardControl1.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
                this.welcomeWizardPage1,this.wizardPage1,this.wizardPage2,this.wizardPage3});
            // 
            // welcomeWizardPage1
            // 
            this.welcomeWizardPage1.Name = "welcomeWizardPage1";
            this.welcomeWizardPage1.Size = new System.Drawing.Size(299, 167);
 
            // 
            // wizardPage1
            // 
            this.wizardPage1.Name = "wizardPage1";
            this.wizardPage1.Size = new System.Drawing.Size(484, 155);

            // Vertical offset for the output groups, increased by each work-order option row. With
            // hours (+50), related jobs (+30) and condition readings (+30) the offset is 110. That
            // puts the output group at y 120 and the orientation group at y 290.
            int i_ystartpos = 0;
            if (s_event == "SelectedWorkOrder")
            {
                cJTLabel label = new cJTLabel();
                label.Location = new System.Drawing.Point(10, 10);
                label.Width = 230;
                label.Text = FDVLib.cJTApplicationText.GetUserMessage("SHOWESTHOURS") + ":";
                this.wizardPage3.Controls.Add(label);

                chk_hours = new cJTCheckEdit("JN");
                chk_hours.Checked = true;
                chk_hours.Location = new System.Drawing.Point(250, 10);
                chk_hours.Text = "";
                this.wizardPage3.Controls.Add(chk_hours);

                i_ystartpos += 50;

                // The job is loaded to decide whether the related-jobs and condition-readings
                // options apply.
                cJob job = new cJob(activeconn,s_printobj);
                if (job.ObjectFound && job.RelJobsExists())
                {
                    al_reljobs = new ArrayList();
                    // Each related job is copied into al_reljobs so the caller can read them
                    // through RepRelJobs.
                    foreach (WELDEBEX.cNodeType reljob in job.RelJobs())
                        al_reljobs.Add((cNodeType)reljob);

                    if (al_reljobs.Count > 0)
                    {
                        label = null;
                        label = new cJTLabel();
                        // Placed 10 pixels above the current offset, so after only the hours row
                        // it lands at y 40, 30 pixels under that row.
                        label.Location = new System.Drawing.Point(10, i_ystartpos - 10);
                        label.Width = 230;
                        label.Text = FDVLib.cJTApplicationText.GetUserMessage("PRINTRELJOBS") + ":";
                        this.wizardPage3.Controls.Add(label);

                        chk_printreljobs = new cJTCheckEdit("JN");
                        chk_printreljobs.Checked = true;
                        chk_printreljobs.Location = new System.Drawing.Point(250, i_ystartpos - 10);
                        chk_printreljobs.Text = "";
                        this.wizardPage3.Controls.Add(chk_printreljobs);

                        i_ystartpos += 30;
                    }
                }

                // The condition option needs a found job whose ConditionExists equals this exact
                // string and a non-null NoOfOldCondValuesReport parameter; the option starts
                // unchecked.
                if (job.ObjectFound && job.ConditionExists == "t161tilstander_verdi_t" && FDVLib.cStartData.GetJTParameter("NoOfOldCondValuesReport") != null)
                {
                    label = null;
                    label = new cJTLabel();
                    label.Location = new System.Drawing.Point(10, i_ystartpos - 10);
                    label.Width = 230;
                    label.Text = FDVLib.cJTApplicationText.GetUserMessage("ShowOldCondValues") + ":";
                    this.wizardPage3.Controls.Add(label);

                    chk_printcondread = new cJTCheckEdit("JN");
                    chk_printcondread.Checked = false;
                    chk_printcondread.Location = new System.Drawing.Point(250, i_ystartpos - 10);
                    chk_printcondread.Text = "";
                    this.wizardPage3.Controls.Add(chk_printcondread);

                    i_ystartpos += 30;
                }
            }

            // Must follow the option rows so the final offset is known; the two groups are then
            // added to the output page.
            InitOutputGroup(i_ystartpos);
            this.wizardPage3.Controls.Add(this.groupRadio);
            this.wizardPage3.Controls.Add(this.grouporientation);
            
            this.wizardPage2.AllowBack = true;
            this.wizardPage3.AllowBack = true;

            rg_repType = new DevExpress.XtraEditors.RadioGroup();

            this.rg_repType.Location = new System.Drawing.Point(10, 10);
            this.rg_repType.Width = 300;
            this.rg_repType.Name = "rg_repType";
            // Attached before the type is preset below, so presetting Detail also runs
            // rg_repType_EditValueChanged and hides the column page.
            this.rg_repType.EditValueChanged += new System.EventHandler(this.rg_repType_EditValueChanged);
            this.wizardPage1.Controls.Add(this.rg_repType);

            // All and Selected offer only List with nothing preselected; wizardControl1_NextClick
            // keeps the user on this page until List is picked.
            if (s_event == "All" || s_event == "Selected")
            {
                this.rg_repType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                                                                                new DevExpress.XtraEditors.Controls.RadioGroupItem("List",FDVLib.cJTApplicationText.GetUserMessage("REPListReport"))});
                
            }
            else if (s_event == "SelectedWorkOrder" || s_event == "Print" || s_event == "PrintInvoice")
            {
                // The single-object print events go straight to the output page: the type and
                // column pages are hidden and the type is fixed to Detail.
                this.wizardPage1.Visible = false;
                this.wizardPage2.Visible = false;

                this.rg_repType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                                                                                new DevExpress.XtraEditors.Controls.RadioGroupItem("Detail",FDVLib.cJTApplicationText.GetUserMessage("REPDetailReport"))});
                rg_repType.EditValue = "Detail";
                
            }
            else
            {
                // Any other event also fixes the type to Detail, but the type page stays visible.
                this.rg_repType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                                                                                new DevExpress.XtraEditors.Controls.RadioGroupItem("Detail",FDVLib.cJTApplicationText.GetUserMessage("REPDetailReport"))});
                rg_repType.EditValue = "Detail";
            }            

            // 
            // welcomeWizardPage1
            // 
            this.welcomeWizardPage1.Visible = false; 
            wizardPage1.AllowBack = false;

            // 
            // XtraForm1
            // 
            this.wizardControl1.SelectedPageChanging += new DevExpress.XtraWizard.WizardPageChangingEventHandler(this.wizardControl1_SelectedPageChanging);
            this.wizardControl1.NextClick += new DevExpress.XtraWizard.WizardCommandButtonClickEventHandler(this.wizardControl1_NextClick);
            
            this.SetPrompts();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(516, 600);
            this.Controls.Add(this.wizardControl1);
            this.Name = "XtraForm1";
            // Runs after SetPrompts, so this caption replaces the REPWizHeadline text set there.
            this.Text = FDVLib.cJTApplicationText.GetUserMessage("REPWIZARD");
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).EndInit();
            this.wizardControl1.ResumeLayout(false);
            this.wizardPage1.ResumeLayout(false);
            this.ResumeLayout(false);

            // The column page is filled only when grid columns are passed; otherwise it stays
            // empty.
            if (null != grid_cols && grid_cols.Count > 0)
            {
                cJTPanelControl panel = new cJTPanelControl();
                panel.Dock = DockStyle.Fill;
                cJTButton btn = new cJTButton();
                btn.Text = FDVLib.cJTApplicationText.GetUserMessage("BTN_UNSELECTALL");
                // The button clears every column checkbox, and each cleared box hides its column
                // through chb_box_CheckedChanged.
                btn.Click += new System.EventHandler(this.btn_selectall_Click);
                btn.Location = new Point(10, 20);
                btn.Size = new Size(100, 30);
                panel.Controls.Add(btn);

                int i_ypos = 50;
                foreach (GridColumn col in grid_cols)
                {
                    // This column is always hidden and gets no checkbox, so it cannot be shown
                    // again from this page.
                    if (col.FieldName == "foldericon")
                    {
                        col.Visible = false;
                        continue;
                    }

                    // Each checkbox starts from its column's current visibility and carries the
                    // column in Tag for chb_box_CheckedChanged. Rows start at y 50 and step by 30,
                    // so the third column's box sits at y 110.
                    cJTCheckEdit box = new cJTCheckEdit();
                    // The shared name is how btn_selectall_Click tells these boxes apart from the
                    // button.
                    box.Name = "chb_box";
                    box.Checked = col.Visible;
                    box.Tag = col;
                    box.CheckedChanged += new System.EventHandler(this.chb_box_CheckedChanged);
                    box.Width = 300;
                    box.Location = new Point(10, i_ypos);
                    box.Text = col.Caption;
                    panel.Controls.Add(box);
                    i_ypos += 30;
                }
                this.wizardPage2.Controls.Add(panel);
            }

            AddRibbon();
        }
        /// <summary>
        /// Keeps the controls on the output row in step with the chosen output kind.
        /// </summary>
        private void rg_output_EditValueChanged(object sender, EventArgs e)
        {
            string s_val = this.rg_output.EditValue.ToString();

            if (s_val == "Export")
            {
                // Rebuilds the path from the current export type so the box matches the selected
                // format.
                SetReportPath();
                lbl_exppath.Text = FDVLib.cJTApplicationText.GetUserMessage("WizSpecialRepFileType");
                lbl_exppath.Width = 75;
                lbl_exppath.Visible = true;
                this.cb_exptype.Visible = true;
                this.txt_exppath.Visible = true;

                lbl_printdoc.Visible = false;
                chk_printdoc.Visible = false;
            }
            else if (s_val == "SendEmail")
            {
                // For e-mail, the label asks for an address and the path box is cleared and reused
                // for it; ReportOutput then returns "Email" plus that text.
                lbl_exppath.Text = FDVLib.cJTApplicationText.GetUserMessage("LBLEnterEMailAdd");
                lbl_exppath.Width = 155;
                this.txt_exppath.Text = "";

                lbl_exppath.Visible = true;
                this.cb_exptype.Visible = false;
                this.txt_exppath.Visible = true;

                lbl_printdoc.Visible = false;
                chk_printdoc.Visible = false;
            }
            else if (s_val == "Print")
            {
                // Printing is not offered for list reports. Selecting index 2 switches to Preview,
                // which re-enters this handler and hides the row, and then the rest of this branch
                // still runs.
                if (ReportType == "List")
                    this.rg_output.SelectedIndex = 2;
                
                this.lbl_exppath.Visible = false;
                this.cb_exptype.Visible = false;
                this.txt_exppath.Visible = false;
                // The related-documents checkbox is shown only for work-order printing.
                if (s_event == "SelectedWorkOrder")
                {
                    lbl_printdoc.Visible = true;
                    chk_printdoc.Visible = true;

                }
                else
                {
                    lbl_printdoc.Visible = false;
                    chk_printdoc.Visible = false;
                }
                // For invoices, the same checkbox is relabelled with the PRINTBILAGSCAN text and
                // shown; the new label text remains for later selections.
                if (s_event == "PrintInvoice")
                {
                    lbl_printdoc.Text = FDVLib.cJTApplicationText.GetUserMessage("PRINTBILAGSCAN");
                    lbl_printdoc.Visible = true;
                    chk_printdoc.Visible = true;
                }

            }
            else
            {
                // Preview, and any other value, hides the whole row.
                this.lbl_exppath.Visible = false;
                this.cb_exptype.Visible = false;
                this.txt_exppath.Visible = false;

                lbl_printdoc.Visible = false;
                chk_printdoc.Visible = false;
            }
        }
        private void cb_exptype_SelectedValueChanged(object sender, System.EventArgs e)
        {
            SetReportPath();
        }
        /// <summary>
        /// Builds the export path as JTTempPath, a backslash, the localized Report text and an
        /// extension that matches cb_exptype. For example, XLS gives JTTempPath plus \Report.xls
        /// when that text is Report.
        /// </summary>
        private void SetReportPath()
        {
            string s_path = "";

            // A missing selection falls back to PDF; setting it fires SelectedValueChanged, which
            // runs this method once more before the switch.
            if (cb_exptype.SelectedItem == null)
                cb_exptype.SelectedItem = "PDF";

            switch (cb_exptype.SelectedItem.ToString())
            {
                case "XLS":
                    s_path = "\\" + FDVLib.cJTApplicationText.GetUserMessage("Report") + ".xls";
                    break;

                case "TIFF":
                    // TIFF and JPEG are refused for detail reports. The user gets a message and
                    // the choice reverts to PDF, which re-enters this method through
                    // SelectedValueChanged. A .pdf path is then written.
                    if (ReportType == "Detail")
                    {
                        cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("UNVALIDExportFormat"));
                        cb_exptype.SelectedItem = "PDF";
                        s_path = "\\" + FDVLib.cJTApplicationText.GetUserMessage("Report") + ".pdf";
                    }
                    else
                        s_path = "\\" + FDVLib.cJTApplicationText.GetUserMessage("Report") + ".tif";
                    break;
                    
                case "JPEG":
                    if (ReportType == "Detail")
                    {
                        cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("UNVALIDExportFormat"));
                        cb_exptype.SelectedItem = "PDF";
                        s_path = "\\" + FDVLib.cJTApplicationText.GetUserMessage("Report") + ".pdf";
                    }
                    else
                        s_path = "\\" + FDVLib.cJTApplicationText.GetUserMessage("Report") + ".jpeg";
                    break;

                case "PDF":
                    s_path = "\\" + FDVLib.cJTApplicationText.GetUserMessage("Report") + ".pdf";
                    break;
                    
                case "HTML":
                    s_path = "\\" + FDVLib.cJTApplicationText.GetUserMessage("Report") + ".html";
                    break;
                    
                case "RTF":
                    s_path = "\\" + FDVLib.cJTApplicationText.GetUserMessage("Report") + ".rtf";
                    break;
            }

            // This EditValue is the text ReportOutput later reads and prefixes with "File".
            s_path = FDVLib.cStartData.JTTempPath + s_path;
            txt_exppath.EditValue = s_path;
      
        }

        /// <summary>
        /// Blocks Next on the type page while no type is chosen, which only arises for the All and
        /// Selected events.
        /// </summary>
        private void wizardControl1_NextClick(object sender, DevExpress.XtraWizard.WizardCommandButtonClickEventArgs e)
        {
            if (e.Page == wizardPage1 && rg_repType.EditValue == null)
                e.Handled = true;
                
        }
        private void btn_selectall_Click(object sender, EventArgs args)
        {
            // Expects the page's only child to be the panel built in the constructor; when no
            // columns were passed the page is empty and nothing happens.
            if (this.wizardPage2.Controls.Count == 1)
            {
                foreach (Control ctrl in this.wizardPage2.Controls[0].Controls)
                {
                    if (ctrl.Name == "chb_box")
                    {
                        ((cJTCheckEdit)ctrl).Checked = false;
                    }
                }
            }
        }
        private void chb_box_CheckedChanged(object sender, EventArgs e)
        {
            // Changes the caller's GridColumn at once, not when the wizard finishes.
            GridColumn col = (GridColumn)((cJTCheckEdit)sender).Tag;
            col.Visible = ((cJTCheckEdit)sender).Checked;

        }

        /// <summary>
        /// Detail reports skip the column page; List reports show it.
        /// </summary>
        private void rg_repType_EditValueChanged(object sender, EventArgs e)
        {
            if (rg_repType.EditValue.ToString() == "Detail")
            {
                wizardPage2.Visible = false;
                
            }
            else
            {
                wizardPage2.Visible = true;
            }

        }
        private void wizardControl1_SelectedPageChanging(object sender, DevExpress.XtraWizard.WizardPageChangingEventArgs e)
        {
           
        }
       /// <summary>
       /// Sets the localized page prompts and button captions; the type and column pages share the
       /// same title and description.
       /// </summary>
       private void SetPrompts()
        {
            wizardPage1.DescriptionText = FDVLib.cJTApplicationText.GetUserMessage("REPChooseType");
            wizardPage1.Text = FDVLib.cJTApplicationText.GetUserMessage("REPWizTitle");

            wizardPage2.DescriptionText = FDVLib.cJTApplicationText.GetUserMessage("REPChooseType");
            wizardPage2.Text = FDVLib.cJTApplicationText.GetUserMessage("REPWizTitle");
            
            wizardPage3.DescriptionText = FDVLib.cJTApplicationText.GetUserMessage("WizSpecialRepPage3");
            wizardPage3.Text = FDVLib.cJTApplicationText.GetUserMessage("WizSpecialRepOutputOrientation");

            this.Text = FDVLib.cJTApplicationText.GetUserMessage("REPWizHeadline");

            wizardControl1.NextText = FDVLib.cJTApplicationText.GetUserMessage("MNext");
            wizardControl1.PreviousText = FDVLib.cJTApplicationText.GetUserMessage("MPrev");
            wizardControl1.CancelText = FDVLib.cJTApplicationText.GetUserMessage("MCancel");
            wizardControl1.FinishText = FDVLib.cJTApplicationText.GetUserMessage("MFinish");
        }
    }
}
