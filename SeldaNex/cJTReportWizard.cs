/*
 * Builds a step-by-step report wizard and exposes the user's choices as read-only properties. The
 * constructor reads the event string to decide which pages appear. Page 1 picks a List or Detail
 * report type. Page 2 lists a checkbox for each grid column and toggles that column's visibility
 * directly. Page 3 holds the output and orientation choices, plus extra work-order options. The
 * event handlers share the control fields and the stored event string to show or hide input
 * controls and to rebuild the export file path. InitOutputGroup must run before its two groups are
 * added to page 3, and the page-3 rows above them decide its vertical offset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraWizard;
using JTLib;
using JTUserMessage;
using WELDEBEX;
using JTDBConn;
using QuadaNix;

namespace SeldaNex
{
    /// <summary>
    /// Ribbon-based wizard form: InitializeRibbonForm runs before any control is built and
    /// AddRibbon runs last, after every page is filled.
    /// </summary>
    public class cJTReportWizard : cJTRibbonFormWindow
    {

        private WizardControl wizardControl1;
        private WelcomeWizardPage welcomeWizardPage1;
        private WizardPage wizardPage1;
        private WizardPage wizardPage2;
        private WizardPage wizardPage3;
        private RadioGroup rg_repType;
        private cJTGroupControl groupRadio;
        private cJTGroupControl grouporientation;
        private RadioGroup rg_output;
        private RadioGroup rg_orientation;
        private cJTComboBox cb_exptype;
        private cJTLabel lbl_exppath;
        private cJTLabel lbl_printdoc;
        private cJTCheckEdit chk_printdoc;
        private cJTTextEdit txt_exppath;
        private cJTCheckEdit chk_hours;
        private cJTCheckEdit chk_printreljobs;
        private cJTCheckEdit chk_printcondread;
        /// <summary>
        /// Event string from the constructor, compared against "SelectedWorkOrder", "All",
        /// "Selected", "Print" and "PrintInvoice"; any other value gets a Detail-only report type
        /// with pages 1 and 2 left visible.
        /// </summary>
        private string s_event;
        /// <summary>
        /// Filled only for "SelectedWorkOrder" when the job is found and reports related jobs;
        /// otherwise it stays null, so RepRelJobs returns null.
        /// </summary>
        private System.Collections.ArrayList al_reljobs;
        private bool b_showfinishpage = false;

        public System.Collections.ArrayList RepRelJobs
        {
            get
            {
                return al_reljobs;
            }
        }

        /// <summary>
        /// Boolean.ToString gives "True" or "False"; chk_printdoc is created in InitOutputGroup,
        /// which the constructor always calls.
        /// </summary>
        public string RepPrintRelDocs
        {
            get
            {
                if (chk_printdoc != null)
                    return chk_printdoc.Checked.ToString();
                else
                    return "False";
            }
        }

        /// <summary>
        /// chk_hours exists only for the "SelectedWorkOrder" event, so every other event reports
        /// "True" here.
        /// </summary>
        public string RepShowHours
        {
            get
            {
                if (chk_hours != null)
                    return chk_hours.Checked.ToString();
                else
                    return "True";
            }
        }

        /// <summary>
        /// The related-jobs checkbox is created only when the related-jobs list has at least one
        /// entry; otherwise the result is false.
        /// </summary>
        public bool RepPrintRelated
        {
            get
            {
                if (chk_printreljobs != null)
                    return chk_printreljobs.Checked;
                else
                    return false;
            }
        }

        /// <summary>
        /// Lower-cased, so callers get "true" or "false", unlike the capitalised strings returned
        /// by RepPrintRelDocs and RepShowHours.
        /// </summary>
        public string RepPrintConditionReadings
        {
            get
            {
                if (chk_printcondread != null)
                    return chk_printcondread.Checked.ToString().ToLower();
                else
                    return "false";
            }
        }

        /// <summary>
        /// Yields the item value "Portrait" or "Landscape" added in InitOutputGroup; the default is
        /// "Portrait".
        /// </summary>
        public string RepOrientation
        {
            get
            {
                return rg_orientation.EditValue.ToString();
            }
        }

        /// <summary>
        /// Encodes the target in one string: "Print", "Preview", "File" followed by the path, or
        /// "Email" followed by the text entered. For example, Export with the path X:\r.pdf gives
        /// "FileX:\r.pdf". An empty text box falls back to "Preview", and so does a null selection.
        /// </summary>
        public string ReportOutput
        {
            get
            {
                if (rg_output.EditValue != null)
                {
                    string s_output = rg_output.EditValue.ToString();
                    if (s_output == "Export")
                    {
                        if (txt_exppath.EditValue != null && txt_exppath.EditValue.ToString().Length > 0)
                        {
                            s_output = "File" + txt_exppath.EditValue.ToString();
                        }
                        else
                        {
                            s_output = "Preview";
                        }

                    }
                    else if (s_output == "SendEmail")
                    {
                        if (txt_exppath.EditValue != null && txt_exppath.EditValue.ToString().Length > 0)
                        {
                            s_output = "Email" + txt_exppath.EditValue.ToString();
                        }
                        else
                        {
                            s_output = "Preview";
                        }
                    }
                    return s_output;
                }
                else
                {
                    return "Preview";
                }
            }
        }

        /// <summary>
        /// Returns "List" or "Detail", or "" while nothing is selected, which can happen only for
        /// the "All" and "Selected" events because they preselect nothing.
        /// </summary>
        public string ReportType
        {
            get
            {
                if (rg_repType.EditValue != null)
                {
                    return rg_repType.EditValue.ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Builds the output-target and orientation groups. i_ystartpos pushes both groups down
        /// below any work-order rows already on page 3. For example, i_ystartpos 50 places
        /// groupRadio at y 60 and grouporientation at y 230.
        /// </summary>
        private void InitOutputGroup(int i_ystartpos)
        {
            groupRadio = new cJTGroupControl();
            grouporientation = new cJTGroupControl();
            rg_output = new RadioGroup();
            rg_orientation = new RadioGroup();
            cb_exptype = new cJTComboBox();
            lbl_exppath = new cJTLabel();
            txt_exppath = new cJTTextEdit();
            lbl_printdoc = new cJTLabel();
            chk_printdoc = new cJTCheckEdit();

            //
            // groupRadio
            // 
            groupRadio.Location = new System.Drawing.Point(10, 10 + i_ystartpos);
            groupRadio.Name = "groupRadio";
            groupRadio.Size = new System.Drawing.Size(445, 159);
            groupRadio.TabIndex = 1;
            groupRadio.Text = cJTApplicationText.GetUserMessage("CHOOSEOUTPUT");
            groupRadio.Controls.Add(rg_output);
            groupRadio.Controls.Add(lbl_exppath);
            groupRadio.Controls.Add(cb_exptype);
            groupRadio.Controls.Add(txt_exppath);
            groupRadio.Controls.Add(lbl_printdoc);
            groupRadio.Controls.Add(chk_printdoc);

            // Offset 180 leaves an 11-pixel gap below groupRadio, which starts at 10 and is 159
            // high.
            grouporientation.Location = new System.Drawing.Point(10, 180 + i_ystartpos);
            grouporientation.Name = "grouporientation";
            grouporientation.Size = new System.Drawing.Size(445, 80);
            grouporientation.TabIndex = 1;
            grouporientation.Text = cJTApplicationText.GetUserMessage("ORIENTATION");
            grouporientation.Controls.Add(rg_orientation);

            // 
            // rg_output
            // 

            rg_output.Location = new System.Drawing.Point(10, 25);
            rg_output.Name = "rg_output";
            rg_output.Size = new System.Drawing.Size(425, 90);
            rg_output.TabIndex = 0;
            rg_output.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                new DevExpress.XtraEditors.Controls.RadioGroupItem("Print", cJTApplicationText.GetUserMessage("WizSpecialRepFilePrint")),
                new DevExpress.XtraEditors.Controls.RadioGroupItem("Export",cJTApplicationText.GetUserMessage("WizSpecialRepFileExport")),
                new DevExpress.XtraEditors.Controls.RadioGroupItem("Preview",cJTApplicationText.GetUserMessage("WizSpecialRepFilePreview"))});
            // The value is set before the handler is attached, so the export and print-doc
            // controls stay hidden at start instead of being toggled by
            // rg_output_EditValueChanged.
            rg_output.EditValue = "Preview";
            rg_output.EditValueChanged += new EventHandler(rg_output_EditValueChanged);

            rg_orientation.Location = new System.Drawing.Point(10, 25);
            rg_orientation.Name = "rg_orientation";
            rg_orientation.Size = new System.Drawing.Size(425, 45);
            rg_orientation.TabIndex = 0;
            rg_orientation.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                new DevExpress.XtraEditors.Controls.RadioGroupItem("Portrait", cJTApplicationText.GetUserMessage("PORTRAIT")),
                new DevExpress.XtraEditors.Controls.RadioGroupItem("Landscape", cJTApplicationText.GetUserMessage("LANDSCAPE"))
            });
            rg_orientation.EditValue = "Portrait";

            //
            // lbl_exppath
            // 
            lbl_exppath.Text = cJTApplicationText.GetUserMessage("WizSpecialRepFileType");
            // lbl_exppath and lbl_printdoc share the same position; rg_output_EditValueChanged
            // keeps at most one of them visible.
            lbl_exppath.Location = new System.Drawing.Point(15, 125);
            lbl_exppath.Size = new System.Drawing.Size(75, 20);
            lbl_exppath.Visible = false;
            
            lbl_printdoc.Text = cJTApplicationText.GetUserMessage("LABELPRINTRELDOCS");
            lbl_printdoc.Location = new System.Drawing.Point(15, 125);
            lbl_printdoc.Size = new System.Drawing.Size(350, 20);
            lbl_printdoc.Visible = false;

            cb_exptype.Location = new System.Drawing.Point(90, 125);
            cb_exptype.Size = new System.Drawing.Size(80, 20);
            cb_exptype.Visible = false;
            cb_exptype.Items.AddRange(new object[] {
                        "HTML",
                        "JPEG",
                        "PDF",
                        "RTF",
                        "TIFF",
                                "XLS"});
            
            cb_exptype.SelectedItem = "PDF";
            cb_exptype.SelectedValueChanged += new EventHandler(cb_exptype_SelectedValueChanged);
            // 
            // txt_exppath
            // 
            txt_exppath.Location = new System.Drawing.Point(175, 125);
            txt_exppath.Size = new System.Drawing.Size(260, 20);
            txt_exppath.Visible = false;
            // Starting export path: the temp path plus the localized "Report" text with a PDF
            // extension, kept until Export is chosen and SetReportPath rebuilds it.
            txt_exppath.EditValue = cStartData.JTTempPath + cJTApplicationText.GetUserMessage("Report") + ".PDF";

            chk_printdoc.Location = new System.Drawing.Point(380, 125);
            chk_printdoc.Visible = false;
            // Checked by default; it is shown only when Print is chosen for the
            // "SelectedWorkOrder" or "PrintInvoice" events.
            chk_printdoc.Checked = true;
            chk_printdoc.Text = " ";
        }

        /// <summary>
        /// activeconn and s_printobj are used only in the "SelectedWorkOrder" branch to load the
        /// job. grid_cols drives the column checkboxes on page 2, and a null or empty collection
        /// leaves page 2 empty.
        /// </summary>
        public cJTReportWizard(cDBConn activeconn, DevExpress.XtraGrid.Columns.GridColumnCollection grid_cols, string s_in_event, string s_printobj)
        {
            s_event = s_in_event;
            InitializeRibbonForm("LOVSTD");
            wizardControl1 = new DevExpress.XtraWizard.WizardControl();
            welcomeWizardPage1 = new DevExpress.XtraWizard.WelcomeWizardPage();
            wizardPage1 = new DevExpress.XtraWizard.WizardPage();
            wizardPage2 = new DevExpress.XtraWizard.WizardPage();
            wizardPage3 = new DevExpress.XtraWizard.WizardPage();
            // 
            // wizardControl1
            // 
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).BeginInit();
            this.wizardControl1.SuspendLayout();
            this.wizardPage1.SuspendLayout();
            this.SuspendLayout();
            this.wizardControl1.Controls.Add(this.welcomeWizardPage1);
            this.wizardControl1.Controls.Add(this.wizardPage1);
            this.wizardControl1.Controls.Add(this.wizardPage2);
            this.wizardControl1.Name = "wizardControl1";
            this.wizardControl1.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
                        this.welcomeWizardPage1,
                        this.wizardPage1,
                        this.wizardPage2,
                        this.wizardPage3});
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

            // Tracks the y position of the next row on page 3; it is later reset and reused for
            // the checkbox rows on page 2.
            int ypos = 0;

            // Adds work-order rows to page 3, each 30 pixels below the last. Trace: the hours row
            // sits at y 10 and ypos becomes 50. The related-jobs row then goes at y 40 and ypos
            // becomes 80, and the condition row at y 70 makes ypos 110. InitOutputGroup(110) then
            // places the output group at y 120.
            if (s_event == "SelectedWorkOrder")
            {
                cJTLabel hourslabel = new cJTLabel();
                hourslabel.Location = new Point (10, 10);
                hourslabel.Width = 230;
                hourslabel.Text = cJTApplicationText.GetUserMessage("SHOWESTHOURS") + ":";
                wizardPage3.Controls.Add(hourslabel);
                this.chk_hours = new cJTCheckEdit("JN");
                chk_hours.Checked = true;
                this.chk_hours.Location = new System.Drawing.Point(250, 10);
                this.chk_hours.Text = "";
                wizardPage3.Controls.Add(this.chk_hours);

                ypos = 50;

                // The job is looked up with the connection and the print object string; neither
                // optional row is added unless ObjectFound is true.
                cJob j_obj = new cJob(activeconn, s_printobj);
                if (j_obj.ObjectFound)
                {
                    if (j_obj.RelJobsExists())
                    {
                        al_reljobs = j_obj.RelJobs();
                        // al_reljobs keeps the returned list even when it is empty, but the
                        // checkbox is added only for a non-empty list.
                        if (al_reljobs.Count > 0)
                        {
                            hourslabel = null;
                            hourslabel = new cJTLabel();
                            hourslabel.Location = new Point(10, ypos - 10);
                            hourslabel.Width = 230;
                            hourslabel.Text = cJTApplicationText.GetUserMessage("PRINTRELJOBS") + ":";
                            wizardPage3.Controls.Add(hourslabel);
                            this.chk_printreljobs = new cJTCheckEdit("JN");
                            chk_printreljobs.Checked = true;
                            this.chk_printreljobs.Location = new System.Drawing.Point(250, ypos - 10);
                            this.chk_printreljobs.Text = "";
                            wizardPage3.Controls.Add(this.chk_printreljobs);
                            ypos += 30;
                        }

                    }
                    // Requires both ConditionExists to equal this exact string and the parameter
                    // to be non-null; unlike the other two options, this checkbox starts
                    // unchecked.
                    if (j_obj.ConditionExists == "t161tilstander_verdi_t" && cStartData.GetJTParameter("NoOfOldCondValuesReport") != null)
                    {
                        hourslabel = new cJTLabel();
                        hourslabel.Location = new Point(10, ypos - 10);
                        hourslabel.Width = 230;
                        hourslabel.Text = cJTApplicationText.GetUserMessage("ShowOldCondValues") + ":";
                        wizardPage3.Controls.Add(hourslabel);
                        this.chk_printcondread = new cJTCheckEdit("JN");
                        chk_printcondread.Checked = false;
                        this.chk_printcondread.Location = new System.Drawing.Point(250, ypos - 10);
                        this.chk_printcondread.Text = "";
                        wizardPage3.Controls.Add(this.chk_printcondread);
                        ypos += 30;
                    }
                }
            }

            // Must come after the work-order branch so the groups start below whatever rows it
            // added.
            InitOutputGroup(ypos);

            this.wizardPage3.Controls.Add(this.groupRadio);
            this.wizardPage3.Controls.Add(this.grouporientation);

            this.wizardPage2.AllowBack = true;
            this.wizardPage3.AllowBack = true;

            rg_repType = new RadioGroup();
            rg_repType.Location = new System.Drawing.Point(10, 10);
            rg_repType.Width = 300;
            rg_repType.Name = "rg_repType";
            rg_repType.EditValueChanged += new EventHandler(rg_repType_EditValueChanged);
            
            this.wizardPage1.Controls.Add(rg_repType);

            // "All" and "Selected" offer both types with nothing preselected, so
            // wizardControl1_NextClick holds the user on page 1 until one is chosen.
            if (s_event == "All" || s_event == "Selected")
            {
                rg_repType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                    new DevExpress.XtraEditors.Controls.RadioGroupItem("List", cJTApplicationText.GetUserMessage("REPListReport")), 
                    new DevExpress.XtraEditors.Controls.RadioGroupItem("Detail", cJTApplicationText.GetUserMessage("REPDetailReport"))});
            }
            else if (s_event == "SelectedWorkOrder" || s_event == "Print" || s_event == "PrintInvoice")
            {
                // Pages 1 and 2 are hidden so the user goes straight to the output page; setting
                // EditValue to "Detail" below also runs rg_repType_EditValueChanged, which hides
                // page 2.
                wizardPage1.Visible = false;
                wizardPage2.Visible = false;
                rg_repType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                   new DevExpress.XtraEditors.Controls.RadioGroupItem("Detail", cJTApplicationText.GetUserMessage("REPDetailReport"))});
                rg_repType.EditValue = "Detail";
            }
            else
            {
                rg_repType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                   new DevExpress.XtraEditors.Controls.RadioGroupItem("Detail", cJTApplicationText.GetUserMessage("REPDetailReport"))});
                // Page 1 stays visible with the single Detail choice preselected; the change
                // handler hides page 2.
                rg_repType.EditValue = "Detail";
            }

            // The welcome page is hidden so navigation skips it.
            this.welcomeWizardPage1.Visible = false;
            this.wizardPage1.AllowBack = false;

            // The SelectedPageChanging handler has an empty body; only NextClick affects
            // navigation.
            this.wizardControl1.SelectedPageChanging += new DevExpress.XtraWizard.WizardPageChangingEventHandler(wizardControl1_SelectedPageChanging);
            this.wizardControl1.NextClick += new DevExpress.XtraWizard.WizardCommandButtonClickEventHandler(wizardControl1_NextClick);

            SetPrompts();
            
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(516, 600);
            this.Controls.Add(this.wizardControl1);
            this.Name = "XtraForm1";

            // Set after SetPrompts, so this text replaces the title that SetPrompts assigned.
            this.Text = cJTApplicationText.GetUserMessage("REPWIZARD");

            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).EndInit();
            this.wizardControl1.ResumeLayout(false);
            this.wizardPage1.ResumeLayout(false);
            this.ResumeLayout(false);

            // 
            // addPages
            //

            if (grid_cols != null && grid_cols.Count > 0)
            {
                cJTPanelControl pcontrol = new cJTPanelControl();
                pcontrol.Dock = DockStyle.Fill;

                // The button's text is the unselect-all message, and its click handler clears
                // every column checkbox.
                cJTButton btn_selectall = new cJTButton();
                btn_selectall.Text = cJTApplicationText.GetUserMessage("BTN_UNSELECTALL");
                btn_selectall.Click += new EventHandler(btn_selectall_Click);

                btn_selectall.Location = new Point(10, 20);
                btn_selectall.Size = new Size(100, 30);
                pcontrol.Controls.Add(btn_selectall);
                // Column rows start at y 50, below the button, and move down 30 pixels each.
                ypos = 50;
                foreach (GridColumn col in grid_cols)
                {
                    // The "foldericon" column is hidden on the grid and gets no checkbox, so the
                    // user cannot turn it back on here.
                    if (col.FieldName == "foldericon")
                    {
                        col.Visible = false;
                        continue;
                    }
                    cJTCheckEdit chb = new cJTCheckEdit();
                    // Every column checkbox shares this Name; btn_selectall_Click relies on it to
                    // find them.
                    chb.Name = "chb_box";
                    chb.Checked = col.Visible;
                    // The Tag holds the grid column itself, so toggling a checkbox changes that
                    // column's visibility at once, not on Finish.
                    chb.Tag = col;
                    chb.CheckedChanged += new EventHandler(chb_box_CheckedChanged);
                    chb.Width = 300;
                    chb.Location = new System.Drawing.Point(10, ypos);
                    chb.Text = col.Caption;
                    pcontrol.Controls.Add(chb);
                    ypos += 30;
                }

                wizardPage2.Controls.Add(pcontrol);
            }
            AddRibbon();

        }

        /// <summary>
        /// Shows the controls that fit the chosen output. Export shows the file type and path.
        /// SendEmail shows an address box. Print may show the related-document option, and any
        /// other value hides everything.
        /// </summary>
        private void rg_output_EditValueChanged(object sender, EventArgs e)
        {
            string s_output = rg_output.EditValue.ToString();
            if (s_output == "Export")
            {
                // The path is rebuilt from the current file type, since it may still hold the
                // starting PDF path or an email text.
                SetReportPath();
                lbl_exppath.Text = cJTApplicationText.GetUserMessage("WizSpecialRepFileType");
                lbl_exppath.Width = 75;
                lbl_exppath.Visible = true;
                cb_exptype.Visible = true;
                txt_exppath.Visible = true;
                lbl_printdoc.Visible = false;
                chk_printdoc.Visible = false;
            }
            else if (s_output == "SendEmail")
            {
                lbl_exppath.Text = cJTApplicationText.GetUserMessage("LBLEnterEMailAdd");
                lbl_exppath.Width = 155;
                // The box is cleared so an earlier file path is not taken as the address.
                txt_exppath.Text = "";
                lbl_exppath.Visible = true;
                cb_exptype.Visible = false;
                txt_exppath.Visible = true;
                lbl_printdoc.Visible = false;
                chk_printdoc.Visible = false;
            }
            else if (s_output == "Print")
            {
                if (ReportType == "List")
                {
                    // A List report cannot go to Print: index 2 is the third item, "Preview".
                    // Setting it runs this handler again for Preview, and the outer call then
                    // finishes the Print branch below.
                    rg_output.SelectedIndex = 2;
                }
                lbl_exppath.Visible = false;
                cb_exptype.Visible = false;
                txt_exppath.Visible = false;
                // The related-document checkbox is offered only for the single work-order report.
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

                // For invoices, the same label and checkbox are reused with different text, and
                // that text stays for the rest of the dialog.
                if (s_event == "PrintInvoice")
                {
                    lbl_printdoc.Text = cJTApplicationText.GetUserMessage("PRINTBILAGSCAN");
                    lbl_printdoc.Visible = true;
                    chk_printdoc.Visible = true;
                }

            }
            else
            {
                lbl_exppath.Visible = false;
                cb_exptype.Visible = false;
                txt_exppath.Visible = false;
                lbl_printdoc.Visible = false;
                chk_printdoc.Visible = false;

            }
            

        }

        private void cb_exptype_SelectedValueChanged(object sender, EventArgs e)
        {
            SetReportPath();
        }

        /// <summary>
        /// Builds the export path from the temp path, a backslash, the localized "Report" text and
        /// the extension for the chosen type. A null selection falls back to PDF. Detail reports
        /// cannot use TIFF or JPEG: the user is told so and the type is reset to PDF. That reset
        /// runs the change handler, and so this method, again with PDF. For example, List with TIFF
        /// gives the temp path plus "\", the Report text and ".tif". An unlisted type gives just
        /// the temp path.
        /// </summary>
        private void SetReportPath()
        {
            string s_filename = "";

            if (cb_exptype.SelectedItem == null)
            {
                cb_exptype.SelectedItem = "PDF";
            }

            switch (cb_exptype.SelectedItem.ToString())
            {
                case "XLS":
                    s_filename = @"\" + cJTApplicationText.GetUserMessage("Report") + ".xls";
                    break;
                case "TIFF":
                    if (ReportType == "Detail")
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("UNVALIDExportFormat"));
                        cb_exptype.SelectedItem = "PDF";
                        s_filename = @"\" + cJTApplicationText.GetUserMessage("Report") + ".pdf";
                    }
                    else
                    {
                        s_filename = @"\" + cJTApplicationText.GetUserMessage("Report") + ".tif";
                    }
                    break;
                case "JPEG":
                    if (ReportType == "Detail")
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("UNVALIDExportFormat"));
                        cb_exptype.SelectedItem = "PDF";
                        s_filename = @"\" + cJTApplicationText.GetUserMessage("Report") + ".pdf";
                    }
                    else
                    {
                        s_filename = @"\" + cJTApplicationText.GetUserMessage("Report") + ".jpeg";
                    }
                    break;
                case "PDF":
                    s_filename = @"\" + cJTApplicationText.GetUserMessage("Report") + ".pdf";
                    break;
                case "HTML":
                    s_filename = @"\" + cJTApplicationText.GetUserMessage("Report") + ".html";
                    break;
                case "RTF":
                    s_filename = @"\" + cJTApplicationText.GetUserMessage("Report") + ".rtf";
                    break;
                default:
                    break;
            }
            s_filename = cStartData.JTTempPath + s_filename;
            txt_exppath.EditValue = s_filename;
        }

        /// <summary>
        /// Setting Handled cancels the move off page 1 while no report type is chosen. Only "All"
        /// and "Selected" leave it unchosen.
        /// </summary>
        private void wizardControl1_NextClick(object sender, WizardCommandButtonClickEventArgs e)
        {
            if (e.Page == wizardPage1 && rg_repType.EditValue == null)
            {
               e.Handled = true;
            }
        }

        /// <summary>
        /// Expects page 2 to hold exactly the one panel built in the constructor and does nothing
        /// otherwise. Unchecking each box also runs chb_box_CheckedChanged, which hides its grid
        /// column.
        /// </summary>
        private void btn_selectall_Click(object sender, EventArgs e)
        {
            if (wizardPage2.Controls.Count == 1)
            { 
                foreach (Control c in wizardPage2.Controls[0].Controls)
                {
                    if (c.Name == "chb_box")
                    {
                        ((cJTCheckEdit)c).Checked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the checkbox state straight onto the GridColumn stored in Tag by the constructor.
        /// </summary>
        private void chb_box_CheckedChanged(object sender, EventArgs e)
        {
            ((GridColumn)((Control)sender).Tag).Visible = ((cJTCheckEdit)sender).Checked;
        }

        /// <summary>
        /// Detail reports skip the column page; List reports show it so the user can choose which
        /// columns to print.
        /// </summary>
        private void rg_repType_EditValueChanged(object sender, EventArgs e)
        {
            if (rg_repType.EditValue.ToString() == "Detail")
            {
                this.wizardPage2.Visible = false;
            }
            else
            {
                this.wizardPage2.Visible = true;
            }
        }

        private void wizardControl1_SelectedPageChanging(object sender, DevExpress.XtraWizard.WizardPageChangingEventArgs e)
        {
        }

        /// <summary>
        /// Pages 1 and 2 share the same description and title; page 3 gets its own output and
        /// orientation prompts. The navigation button texts are localized here as well.
        /// </summary>
        private void SetPrompts()
        {
            this.wizardPage1.DescriptionText = cJTApplicationText.GetUserMessage("REPChooseType");
            this.wizardPage1.Text = cJTApplicationText.GetUserMessage("REPWizTitle");

            this.wizardPage2.DescriptionText = cJTApplicationText.GetUserMessage("REPChooseType");
            this.wizardPage2.Text = cJTApplicationText.GetUserMessage("REPWizTitle");

            wizardPage3.DescriptionText = cJTApplicationText.GetUserMessage("WizSpecialRepPage3");
            wizardPage3.Text = cJTApplicationText.GetUserMessage("WizSpecialRepOutputOrientation");

            this.Text = cJTApplicationText.GetUserMessage("REPWizHeadline");

            this.wizardControl1.NextText = cJTApplicationText.GetUserMessage("MNext");
            this.wizardControl1.PreviousText = cJTApplicationText.GetUserMessage("MPrev");
            this.wizardControl1.CancelText = cJTApplicationText.GetUserMessage("MCancel");
            this.wizardControl1.FinishText = cJTApplicationText.GetUserMessage("MFinish");
        }
    }
}
