/*
 * Runs a two-page wizard for choosing, configuring and outputting a special report. Page 1 shows a
 * report tree built from the database, and picking a runnable node rebuilds the search form beside
 * it. Next captures that form's where-criteria, names the report and rebuilds the sort form on
 * page 2, where output type, export path and orientation are also set. Finish and the preview
 * button copy these choices into fields that the read-only properties expose, and preview also
 * runs the report. The favourites tabs list the user's saved criteria as labels, which can be run,
 * pinned, edited or deleted. Edit goes back through the tree selection so the saved criteria land
 * in freshly built forms.
 */
using System;
using System.Data;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using System.Data.SqlClient;
using DevExpress.XtraScheduler;

using JTLib;
using JTDBConn;
using WELDEBEX;
using JTUserMessage;
using LanviZo;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
    /// <summary>
    /// A caller reads the result through the properties after the wizard ends. They stay null until
    /// Next, Finish or the preview button fills them, so a caller that cancels on page 1 gets
    /// nulls.
    /// </summary>
    public class cJTSpecialReportWizard : cJTRibbonFormWindow
    {
        // Panels
        private DevExpress.XtraWizard.WizardControl wizardControl1;
        private DevExpress.XtraWizard.WelcomeWizardPage welcomeWizardPage1;
        private DevExpress.XtraWizard.WizardPage wizardPage1;
        private DevExpress.XtraWizard.WizardPage wizardPage2;
        private DevExpress.XtraWizard.CompletionWizardPage completionWizardPage1;
        private RadioGroup rg_repType;

        private cJTTreeView cTree;
        /// <summary>
        /// Set by each tree selection and read on Next, where it supplies the page 2 heading and
        /// the node that the sort form is built for.
        /// </summary>
        private cNodeType selectedNode = null;
        /// <summary>
        /// True only while the tree selection is a runnable report variant. NextClick reads it to
        /// decide whether to move on or show the none-chosen message.
        /// </summary>
        private bool b_reportSelected = false;
        private bool b_showfinishpage = false;

        private cDBConn activeconn;
        /// <summary>
        /// The sort and include form shown on page 2. It is null until the first Next on a report,
        /// and Finish, preview and save all read from it.
        /// </summary>
        private cReportSortParamForm ctl_sort;
        /// <summary>
        /// The search form on page 1 for the current report. It is null, or disposed and set to
        /// null, whenever the selected tree node is not a report.
        /// </summary>
        private cReportSearchParamForm ctl_paramform;

        /// <summary>
        /// The where-criteria taken from ctl_paramform on Next. They are not re-read on Finish, so
        /// they reflect the page 1 form as it was when the user left it.
        /// </summary>
        private ArrayList a_wherequeries;
        /// <summary>
        /// The sort and include criteria. Finish and the preview button read them fresh from
        /// ctl_sort each time.
        /// </summary>
        private ArrayList a_sortincludeparams;

        /// <summary>
        /// This field and the four below are filled together by Finish and by the preview button,
        /// and they are returned unchanged by the matching properties.
        /// </summary>
        private string s_repheader;
        private string s_repname;
        private string s_exppath;
        private string s_expformat;
        private string s_output;

        private cJTPanelControl pan_treeview;
        private cJTGroupControl groupBox1;
        private cJTGroupControl groupBox2;
        private cJTGroupControl groupRadio;
        private cJTGroupControl grouporientation;
        private cJTGroupControl groupSaveRep;

        /// <summary>
        /// Scrollable host for the sort form on page 2, just as pan_search hosts the search form on
        /// page 1. Each holds at most one form at a time.
        /// </summary>
        private XtraScrollableControl pan_param;
        private XtraScrollableControl pan_search;
        private cJTLabel lbl_repname;
        private cJTLabel lbl_favourites;
        private RadioGroup rg_output;
        private RadioGroup rg_orientation;
        private cJTComboBox cb_exptype;
        private cJTLabel lbl_exppath;
        private cJTTextEdit txt_exppath;

        private cJTXtraTabControl tab_control;
        private cJTXtraTabControl tab_controlWizPage2;
        private cJTXtraTabPage tab_page1;
        private cJTXtraTabPage tab_page2;
        private cJTXtraTabPage tab_page1WizPage2;
        private cJTXtraTabPage tab_page2WizPage2;
        private cJTButton button_save;
        
        /// <summary>
        /// One favourites panel shared by both wizard pages. tab_control_SelectedPageChanged moves
        /// it into whichever favourites group is being shown.
        /// </summary>
        private XtraScrollableControl pan_fav;
        private cJTGroupControl groupFav;
        private cJTGroupControl groupFavPage2;
        private cJTGroupControl groupRepParam;
        private cJTGroupControl groupInfo;
        /// <summary>
        /// Embedded browser that shows the description page of the selected report on page 1.
        /// </summary>
        private WebBrowser rep_info;
        
        private cJTLabel lbl_saveRep;
        private cJTLabel lbl_saveRep2;

        private cJTButton button_secret;

        
        // Brukerdefinerte uttrykk
        private ArrayList editinprogress;
        /// <summary>
        /// The favourites label whose criteria are being edited. Its Tag is the saved node. While
        /// it is non-null, saving overwrites that favourite instead of creating a new one.
        /// </summary>
        private cJTLabel editreport;

        #region Dettes initializeComponent:
        /// <summary>
        /// Gjør brukerrapportgrensesnittet til en wizard.
        /// På første side (Velg rapport) ser det lite annerledes ut, men logisk
        /// sett ligner det bare på andre side av brukerrapportgrensesnittet.
        /// På andre side gjelder de samme reglene som på brukerrapportgrensesnittet.
        /// </summary>       
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container only when one exists, then lets the base ribbon form
        /// release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the wizard with a hidden welcome page and two working pages, each holding a tab
        /// control with a new-report tab and a favourites tab. InitOutputGroup must run before
        /// groupRadio and grouporientation are added, because it creates them. AddTree runs here,
        /// so activeconn must already be set.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = 
                new System.ComponentModel.ComponentResourceManager(typeof(cJTSpecialReportWizard));

            this.wizardControl1 = new DevExpress.XtraWizard.WizardControl();
            this.welcomeWizardPage1 = new DevExpress.XtraWizard.WelcomeWizardPage();
            this.wizardPage1 = new DevExpress.XtraWizard.WizardPage();
            this.wizardPage2 = new DevExpress.XtraWizard.WizardPage();
            this.completionWizardPage1 = new DevExpress.XtraWizard.CompletionWizardPage();

            this.groupBox2 = new cJTGroupControl();
            this.groupBox1 = new cJTGroupControl();
            this.groupSaveRep = new cJTGroupControl();
            this.button_save = new cJTButton();
            this.pan_treeview = new cJTPanelControl();
            this.pan_param = new DevExpress.XtraEditors.XtraScrollableControl();
            this.pan_search = new DevExpress.XtraEditors.XtraScrollableControl();
            this.lbl_repname = new cJTLabel();    
            this.lbl_favourites = new cJTLabel();
            this.tab_control = new cJTXtraTabControl();
            this.tab_page1 = new cJTXtraTabPage();
            this.tab_page2 = new cJTXtraTabPage();
            this.tab_controlWizPage2 = new cJTXtraTabControl();
            this.tab_page1WizPage2 = new cJTXtraTabPage();
            this.tab_page2WizPage2 = new cJTXtraTabPage();
            this.pan_fav = new DevExpress.XtraEditors.XtraScrollableControl();
            this.groupFav = new cJTGroupControl();
            this.groupFavPage2 = new cJTGroupControl();
            this.groupInfo = new cJTGroupControl();
            this.rep_info = new System.Windows.Forms.WebBrowser();
            this.groupRepParam = new cJTGroupControl();
            this.lbl_saveRep = new cJTLabel();
            this.lbl_saveRep2 = new cJTLabel();
            this.button_secret = new cJTButton();

            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.wizardControl1.SuspendLayout();
            this.wizardPage1.SuspendLayout();
            this.wizardPage2.SuspendLayout();
            this.SuspendLayout();

            // 
            // wizardControl1
            // 
            this.wizardControl1.HeaderImage = global::LanviZo.cLanviZo.GetJTImage("AppIcon1");

            // 
            // completionWizardPage1
            // 
            this.completionWizardPage1.Name = "completionWizardPage1";
            this.completionWizardPage1.Size = new System.Drawing.Size(299, 167);

            this.wizardControl1.Controls.Add(this.welcomeWizardPage1);
            this.wizardControl1.Controls.Add(this.wizardPage1);
            this.wizardControl1.Controls.Add(this.wizardPage2);

            this.wizardControl1.Name = "wizardControl1";

            this.wizardControl1.Text = cStartData.JTAppMainName;

            this.wizardControl1.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] 
            { this.welcomeWizardPage1, 
              this.wizardPage1, 
              this.wizardPage2 });
        
            tab_control.TabPages.Add(tab_page1);
            tab_control.TabPages.Add(tab_page2);
            tab_control.Location = new System.Drawing.Point(0, 0);
            tab_control.Size = new System.Drawing.Size(900, 675);
            tab_control.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(tab_control_SelectedPageChanged);

            tab_controlWizPage2.TabPages.Add(tab_page1WizPage2);
            tab_controlWizPage2.TabPages.Add(tab_page2WizPage2);
            tab_controlWizPage2.Location = new System.Drawing.Point(0, 0);
            tab_controlWizPage2.Size = new System.Drawing.Size(900, 675);
            tab_controlWizPage2.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(tab_control_SelectedPageChanged);
            // 
            // tab_page1
            // 
            this.tab_page1.Text = cJTApplicationText.GetUserMessage("TNewReport");
            this.tab_page1.Controls.Add(groupBox1);
            this.tab_page1.Controls.Add(groupBox2);
            this.tab_page1.Controls.Add(this.groupInfo);
            // 
            // tab_page2
            // 
            this.tab_page2.Text = cJTApplicationText.GetUserMessage("TFavourite");
            this.tab_page2.Controls.Add(this.groupFav);
            // 
            // tab_page1WizPage2
            // 
            this.tab_page1WizPage2.Text = cJTApplicationText.GetUserMessage("TNewReport");
            this.tab_page1WizPage2.Controls.Add(this.lbl_repname);
            this.tab_page1WizPage2.Controls.Add(this.groupRepParam);
            this.tab_page1WizPage2.Controls.Add(this.groupSaveRep);
            // 
            // tab_page2WizPage2
            // 
            this.tab_page2WizPage2.Text = cJTApplicationText.GetUserMessage("TFavourite");
            this.tab_page2WizPage2.Controls.Add(this.groupFavPage2);

            this.pan_fav.AutoScroll = true;
            this.pan_fav.Dock = System.Windows.Forms.DockStyle.Fill;

            // 
            // wizardPage1
            // 
            this.wizardPage1.Controls.Add(tab_control);
            this.wizardPage1.DescriptionText = cJTApplicationText.GetUserMessage("WizSpecialRepPage1");
            this.wizardPage1.Location = new System.Drawing.Point(0, 0);
            this.wizardPage1.Name = "wizardPage1";
            this.wizardPage1.Size = new System.Drawing.Size(920, 755);
            this.wizardPage1.TabIndex = 10;
            this.wizardPage1.Text = cJTApplicationText.GetUserMessage("WizSpecialRepTitle");

            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.pan_search);
            this.groupBox2.Location = new System.Drawing.Point(450, 10);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(430, 620);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = cJTApplicationText.GetUserMessage("WizSpecialRepParam");

            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pan_treeview);
            this.groupBox1.Location = new System.Drawing.Point(10, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(430, 400);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = cJTApplicationText.GetUserMessage("WizSpecialRepChooseRep");

            //
            // groupFav
            //
            this.groupFav.Controls.Add(this.pan_fav);
            this.groupFav.Location = new System.Drawing.Point(10, 10);
            this.groupFav.Size = new System.Drawing.Size(870, 485);
            this.groupFav.TabIndex = 0;
            this.groupFav.TabStop = false;
            this.groupFav.Text = cJTApplicationText.GetUserMessage("GStoredReports");

            //
            // groupRepParam
            //
            this.groupRepParam.Controls.Add(this.pan_param);
            this.groupRepParam.Location = new System.Drawing.Point(10, 35);
            this.groupRepParam.Size = new System.Drawing.Size(870, 290);
            this.groupRepParam.TabIndex = 0;
            this.groupRepParam.TabStop = false;
            this.groupRepParam.Text = cJTApplicationText.GetUserMessage("GRepParam");

            //
            // rep_info
            //
            this.rep_info.Dock = System.Windows.Forms.DockStyle.Fill;

            // 
            // groupInfo
            // 
            this.groupInfo.Controls.Add(this.rep_info);
            this.groupInfo.Location = new System.Drawing.Point(10, 420);
            this.groupInfo.Size = new System.Drawing.Size(430, 210);
            this.groupInfo.TabIndex = 0;
            this.groupInfo.TabStop = false;
            this.groupInfo.Text = cJTApplicationText.GetUserMessage("REPDESC");

            // 
            // groupFavPage2
            // 
            this.groupFavPage2.Location = new System.Drawing.Point(10, 10);
            this.groupFavPage2.Size = new System.Drawing.Size(870, 485);
            this.groupFavPage2.TabIndex = 0;
            this.groupFavPage2.TabStop = false;
            this.groupFavPage2.Text = cJTApplicationText.GetUserMessage("GStoredReports");

            // 
            // pan_treeView
            // 
            this.pan_treeview.Location = new System.Drawing.Point(10, 30);
            this.pan_treeview.Name = "pan_treeView";
            this.pan_treeview.Size = new System.Drawing.Size(410, 445);
            this.pan_treeview.TabIndex = 0;
            this.pan_treeview.Dock = System.Windows.Forms.DockStyle.Fill;

            // 
            // pan_search
            // 
            this.pan_search.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pan_search.Name = "pan_search";
            this.pan_search.TabIndex = 1;
           
            // 
            // wizardPage2
            // 
            this.wizardPage2.Controls.Add(tab_controlWizPage2);
            this.wizardPage2.DescriptionText = cJTApplicationText.GetUserMessage("WizSpecialRepPage2");
            this.wizardPage2.Location = new System.Drawing.Point(0, 0);
            this.wizardPage2.Name = "wizardPage2";
            this.wizardPage2.Size = new System.Drawing.Size(920, 755);
            this.wizardPage2.TabIndex = 11;
            this.wizardPage2.AllowBack = true;
            this.wizardPage2.Text = cJTApplicationText.GetUserMessage("WizSpecialRepTitle");
                 
            // 
            // pan_param
            // 
            this.pan_param.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pan_param.Name = "pan_param";
            this.pan_param.TabIndex = 0;
            this.pan_param.AutoScroll = true;

            InitOutputGroup();

            this.tab_page1WizPage2.Controls.Add(this.groupRadio);
            this.tab_page1WizPage2.Controls.Add(this.grouporientation);

            // 
            // groupSaveRep
            // 
            this.groupSaveRep.Location = new System.Drawing.Point(10, 335);
            this.groupSaveRep.Size = new System.Drawing.Size(415, 159);
            this.groupSaveRep.TabIndex = 2;
            this.groupSaveRep.Text = cJTApplicationText.GetUserMessage("GSaveRepToFav");
            this.groupSaveRep.Controls.Add(this.button_save);
            this.groupSaveRep.Controls.Add(this.lbl_saveRep);
            this.groupSaveRep.Controls.Add(this.lbl_saveRep2);

            // 
            // button_save
            // 
            this.button_save.Location = new System.Drawing.Point(10, 80);
            this.button_save.Width = 100;
            this.button_save.Height = 25;
            this.button_save.Text = cJTApplicationText.GetUserMessage("BSaveReport");
            this.button_save.Click += new EventHandler(button_save_Click);

            // 
            // groupSaveRepText1
            // 
            this.lbl_saveRep.Location = new System.Drawing.Point(10, 30);
            this.lbl_saveRep.Width = 395;
            this.lbl_saveRep.Text = cJTApplicationText.GetUserMessage("LBLSaveReportInfo1");

            // 
            // groupSaveRepText2
            // 
            this.lbl_saveRep2.Location = new System.Drawing.Point(10, 50);
            this.lbl_saveRep2.Width = 395;
            this.lbl_saveRep2.Text = cJTApplicationText.GetUserMessage("LBLSaveReportInfo2");

            // 
            // labelRepName
            // 
            this.lbl_repname.Location = new System.Drawing.Point(20, 5);
            this.lbl_repname.Font = new System.Drawing.Font("Arial", 14, System.Drawing.FontStyle.Bold);
            this.lbl_repname.AutoSizeMode = LabelAutoSizeMode.None;
            this.lbl_repname.Width = 778;
            this.lbl_repname.Height = 25;

            this.lbl_favourites.Location = new System.Drawing.Point(20, 75);
            this.lbl_favourites.Font = new System.Drawing.Font("Arial", 14, System.Drawing.FontStyle.Bold);
            this.lbl_favourites.AutoSizeMode = LabelAutoSizeMode.None;
            this.lbl_favourites.Width = 778;
            this.lbl_favourites.Text = cJTApplicationText.GetUserMessage("MStoredReports");

            // 
            // cJTSpecialReportWiz
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(920, 880);
            this.Name = "cJTSpecialReportsWiz";
            this.Text = cJTApplicationText.GetUserMessage("WizSpecialRepTitle");

            this.welcomeWizardPage1.Visible = false;
            this.wizardPage1.AllowBack = false;

            wizardControl1.SelectedPageChanging += new DevExpress.XtraWizard.WizardPageChangingEventHandler(wizardControl1_SelectedPageChanging);
            wizardControl1.NextClick += new DevExpress.XtraWizard.WizardCommandButtonClickEventHandler(wizardControl1_NextClick);
            wizardControl1.PrevClick += new DevExpress.XtraWizard.WizardCommandButtonClickEventHandler(wizardControl1_PrevClick);
            wizardControl1.FinishClick += new System.ComponentModel.CancelEventHandler(wizardControl1_FinishClick);
            AddTree();
            this.Controls.Add(this.wizardControl1);
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.wizardControl1.ResumeLayout(false);
            this.wizardPage1.ResumeLayout(false);
            this.wizardPage2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Creates the output and orientation groups, their radio groups, the export type and path
        /// controls, and the preview button on page 2. All of these are created here rather than
        /// with the other controls, so nothing may use them before this call.
        /// </summary>
        private void InitOutputGroup()
        {
            groupRadio = new cJTGroupControl();
            grouporientation = new cJTGroupControl();

            rg_output = new RadioGroup();
            rg_orientation = new RadioGroup();
            cb_exptype = new cJTComboBox();
            lbl_exppath = new cJTLabel();
            txt_exppath = new cJTTextEdit();

            // 
            // groupRadio
            // 
            this.groupRadio.Location = new System.Drawing.Point(435, 335);
            this.groupRadio.Name = "groupRadio";
            this.groupRadio.Size = new System.Drawing.Size(445, 159);
            this.groupRadio.TabIndex = 1;
            this.groupRadio.Text = cJTApplicationText.GetUserMessage("WizSpecialRepOutput");
            this.groupRadio.Controls.Add(this.rg_output);
            this.groupRadio.Controls.Add(lbl_exppath);
            this.groupRadio.Controls.Add(cb_exptype);
            this.groupRadio.Controls.Add(txt_exppath);

            // 
            // grouporientation
            // 
            this.grouporientation.Location = new System.Drawing.Point(435, 505);
            this.grouporientation.Name = "grouporientation";
            this.grouporientation.Size = new System.Drawing.Size(445, 80);
            this.grouporientation.TabIndex = 1;
            this.grouporientation.Text = cJTApplicationText.GetUserMessage("ORIENTATION");
            this.grouporientation.Controls.Add(this.rg_orientation);

            // 
            // rg_output
            // 
            this.rg_output.Location = new System.Drawing.Point(10, 25);
            this.rg_output.Name = "rg_output";
            this.rg_output.Size = new System.Drawing.Size(425, 90);
            this.rg_output.TabIndex = 0;
            // The item values Print, Export and Preview are the strings that Output later returns
            // and that rg_output_EditValueChanged compares against.
            this.rg_output.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] 
            { new DevExpress.XtraEditors.Controls.RadioGroupItem("Print", cJTApplicationText.GetUserMessage("WizSpecialRepFilePrint")),
              new DevExpress.XtraEditors.Controls.RadioGroupItem("Export", cJTApplicationText.GetUserMessage("WizSpecialRepFileExport")),
              new DevExpress.XtraEditors.Controls.RadioGroupItem("Preview", cJTApplicationText.GetUserMessage("WizSpecialRepFilePreview")) });
            // Preview is the default output, so the export controls start out hidden.
            this.rg_output.EditValue = "Preview";
            this.rg_output.EditValueChanged += new EventHandler(rg_output_EditValueChanged);
            // 
            // rg_orientation
            // 
            this.rg_orientation.Location = new System.Drawing.Point(10, 25);
            this.rg_orientation.Name = "rg_orientation";
            this.rg_orientation.Size = new System.Drawing.Size(425, 45);
            this.rg_orientation.TabIndex = 0;
            this.rg_orientation.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] 
            { new DevExpress.XtraEditors.Controls.RadioGroupItem("Portrait", cJTApplicationText.GetUserMessage("PORTRAIT")),
              new DevExpress.XtraEditors.Controls.RadioGroupItem("Landscape", cJTApplicationText.GetUserMessage("LANDSCAPE"))});
            // Portrait is the starting value, but selecting a tree node whose variant starts with
            // LS_ switches it to Landscape.
            this.rg_orientation.EditValue = "Portrait";

            // 
            // lbl_exppath
            // 
            this.lbl_exppath.Text = cJTApplicationText.GetUserMessage("WizSpecialRepFileType");
            this.lbl_exppath.Location = new System.Drawing.Point(15, 125);
            this.lbl_exppath.Size = new System.Drawing.Size(75, 20);
            // The label, type box and path box stay hidden until Export is chosen in rg_output.
            this.lbl_exppath.Visible = false;
            // 
            // cb_exptype
            // 
            this.cb_exptype.Location = new System.Drawing.Point(90, 125);
            this.cb_exptype.Size = new System.Drawing.Size(80, 20);
            this.cb_exptype.Visible = false;
            // These item strings are the ones SetReportPath switches on; any new type must be
            // added in both places.
            this.cb_exptype.Items.AddRange(new object[] { "HTML", "JPEG", "PDF", "RTF", "TIFF", "XLS" });
            // Preselects the file type saved by the last Finish, so a user who exported before
            // sees the same type again.
            this.cb_exptype.SelectedItem = cStartData.JTReportFileType;
            // Every change of file type rewrites the path box through SetReportPath, so the
            // extension follows the chosen type.
            this.cb_exptype.SelectedValueChanged += new EventHandler(cb_exptype_SelectedValueChanged);
            // 
            // txt_exppath
            // 
            this.txt_exppath.Location = new System.Drawing.Point(175, 125);
            this.txt_exppath.Size = new System.Drawing.Size(260, 20);
            this.txt_exppath.Visible = false;
            // This initial path uses the stored file type string as the extension, while
            // SetReportPath maps it to an extension such as .tif or .jpeg.
            this.txt_exppath.EditValue = cStartData.JTReportPath + "\\" + cJTApplicationText.GetUserMessage("Report") + "." + cStartData.JTReportFileType;
            // 
            // button_show
            // 
            cJTButton btn_show = new cJTButton();
            // The preview button sits on page 2's new-report tab. It runs the report through the
            // same values Finish would collect, without closing the wizard.
            btn_show.Location = new System.Drawing.Point(735, 600);
            btn_show.Size = new System.Drawing.Size(145, 30);
            btn_show.Text = cJTApplicationText.GetUserMessage("PREVIEWREPORT");
            btn_show.Click += new EventHandler(btn_show_Click);
            this.tab_page1WizPage2.Controls.Add(btn_show);
        }

        #endregion

        #region Detts set/get-funksjoner:

        /// <summary>
        /// Null until Next has been clicked on a report, because only NextClick assigns the list.
        /// </summary>
        public ArrayList WhereQuery
        {
            get { return this.a_wherequeries; }
        }

        public ArrayList SortIncludeQuery
        {
            get { return this.a_sortincludeparams; }
        }

        public string ReportName
        {
            get { return this.s_repname; }
        }

        public string ExportPath
        {
            get { return this.s_exppath; }
        }

        public string ExportFormat
        {
            get { return this.s_expformat; }
        }

        public string Output
        {
            get { return this.s_output; }
        }

        public string ReportHeader
        {
            get { return this.s_repheader; }
        }

        /// <summary>
        /// Reads the radio value directly, so the orientation is current even before Finish is
        /// clicked.
        /// </summary>
        public string RepOrientation
        {
            get { return this.rg_orientation.EditValue.ToString(); }
        }
        /// <summary>
        /// Returns an empty string when no value has been set.
        /// </summary>
        public string ReportType
        {
            get
            {
                if (this.rg_repType.EditValue != null)
                {
                    return this.rg_repType.EditValue.ToString();
                                    
                }
                else
                {
                    return "";
                }
            }
        }
        #endregion        
 
        /// <summary>
        /// The connection is taken before InitializeComponent because that method builds the report
        /// tree from the database.
        /// </summary>
        public cJTSpecialReportWizard()
        {
            this.activeconn = cActiveConn.ActiveConn;
            // The ribbon is set up before the controls are built, and AddRibbon runs afterwards,
            // so the ribbon is added once the wizard already exists.
            InitializeRibbonForm("LOVSTD");
            InitializeComponent();
            this.Text = cStartData.JTAppMainName;
            AddRibbon();
        }
                
        #region Select a different report
        /// <summary>
        /// Loads the root row for the report module and puts only that node into a new tree.
        /// AfterSelect is hooked so every later selection drives the search form and the Next
        /// button.
        /// </summary>
        private void AddTree()
        {
            try
            {
                string sError = "OK";
                System.Data.DataSet ds = new System.Data.DataSet();
                // The ISYPark application loads its report tree from a separate module.
                string s_module = "Rapporter";
                if (cStartData.JTAppType == "ISYPark")
                {
                    s_module = "Rapporter_P";
                }
                // Rows are ordered by indeks, and only the first row is used as the tree root.
                activeconn.GetDataSet(ref ds, "jtrotnoder", "select modul, rotnodekategori, rotnodenivaa, rotnodetype, rotnodevariant, rotnodenavn_no, rotnodenavn_en, rotnodenavn_se, rotnodenavn_de, rotnodenavn_es, rotnodenavn_fr, rotnodekode, canexpand, userqueryid, icon1, icon2 from jtrotnoder where modul = '" + s_module + "' order by indeks");
                if (sError != "OK")
                {
                    throw new cDBException(sError);
                }

                // An empty result throws here, and the catch below reports it as a message instead
                // of building a tree.
                DataRow r = ds.Tables[0].Rows[0];
                cNodeType rootnode = new cNodeType();
                // The display name column is chosen by language suffix, for example
                // rotnodenavn_en.
                rootnode.NodeName = r["rotnodenavn_" + cStartData.LangSuffix].ToString();
                rootnode.ObjectCategory = r["rotnodekategori"].ToString();
                rootnode.NodeType = r["rotnodetype"].ToString();
                rootnode.ObjectCatType = r["rotnodevariant"].ToString();
                // A level that is not a whole number makes Convert throw, and the general catch
                // below shows that message instead of a tree.
                rootnode.NodeLevel = Convert.ToInt32(r["rotnodenivaa"].ToString());
                rootnode.NodeCode = r["rotnodekode"].ToString();
                rootnode.ShowList = true;
                rootnode.DspName = r["rotnodenavn_" + cStartData.LangSuffix].ToString();
                rootnode.NodeIconName = r["icon1"].ToString();
                // Only the value J allows the node to expand.
                if (r["canexpand"].ToString() == "J")
                {
                    rootnode.CanExpand = true;
                }
                else
                {
                    rootnode.CanExpand = false;
                }

                cTree = new cJTTreeView();
                cTree.Name = "cTree";
                cTree.ShowLines = false;
                cTree.Dock = DockStyle.Fill;
                cTree.BorderStyle = BorderStyle.None;
                // Node paths in this tree are joined with dots, for example Root.Child, instead of
                // the default backslash.
                cTree.PathSeparator = ".";
                cTree.JTImageList = new cJTImageList();
                cTree.AddNodeToJTTreeView(rootnode);
                cTree.AfterSelect += new TreeViewEventHandler(cTree_AfterSelect);
                pan_treeview.Controls.Add(cTree);
                cTree.Dock = DockStyle.Fill;

                // A freshly built tree has no report chosen, so Next shows the none-chosen message
                // until a report node is picked.
                b_reportSelected = false;
            }
            catch (cDBException exp)
            {
                cUserMessage.ShowMessage(exp.JTMessage);
            }
            catch (Exception exp)
            {
                cUserMessage.ShowMessage(exp.Message);
            }
        }

        /// <summary>
        /// Each selection decides whether the node is a report, rebuilds or clears the search form,
        /// and resets edit mode. For example, the variant LS_DET_X counts as a report because it
        /// starts with LS_DET_, and it also switches the orientation to Landscape.
        /// </summary>
        private void cTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // The node's Tag must be a cNodeType. A failed cast lands in the catch below,
                // which shows the message, any inner message and the stack trace.
                selectedNode = (cNodeType)this.cTree.SelectedNode.Tag;
                string tempVariant = selectedNode.ObjectCatType;
                // Variants containing RAP_, LR_ or FILE_, or starting with DET_ or LS_DET_, count
                // as runnable reports; any other node clears the search form.
                if (tempVariant != null && tempVariant.IndexOf("RAP_") > -1)
                {
                    UpdateParameterGroupBox(selectedNode);
                    b_reportSelected = true;
                    wizardPage1.AllowNext = true;

                    // The node code selects which description page the browser loads.
                    GetReportInfo(selectedNode.NodeCode);
                }
                else if (tempVariant != null && (tempVariant.IndexOf("LR_") > -1 ||
                                                 tempVariant.IndexOf("FILE_") > -1 ||
                                                 tempVariant.StartsWith("DET_") ||
                                                 tempVariant.StartsWith("LS_DET_")))
                {
                    UpdateParameterGroupBox(selectedNode);
                    b_reportSelected = true;
                    wizardPage1.AllowNext = true;

                    GetReportInfo(selectedNode.NodeCode);
                }
                else
                {
                    ClearParameterGroupBox();
                    b_reportSelected = false;
                    // Next stays enabled even for non-report nodes, so that NextClick can show the
                    // none-chosen message instead of the button simply staying greyed out.
                    wizardPage1.AllowNext = true;
                }

                // Report variants that start with LS_ open with landscape as the default; other
                // variants leave the previous orientation as it was.
                if (tempVariant != null && tempVariant.StartsWith("LS_"))
                {
                    rg_orientation.EditValue = "Landscape";
                }

                // Choosing a report in the tree always leaves edit mode. The Edit action sets
                // editreport again only after it has selected the node.
                editreport = null;
                button_save.Text = cJTApplicationText.GetUserMessage("BSaveReport");
                button_save.Width = 100;
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);

                if (ex.InnerException != null)
                {
                    cUserMessage.ShowMessage(ex.InnerException.Message);
                }
                cUserMessage.ShowMessage(ex.StackTrace);
            }
        }

        #region Parameter group box handling

        /// <summary>
        /// Removes the current search form from pan_search and disposes it. Nothing happens when no
        /// form exists, so it can be called before any report has been picked.
        /// </summary>
        private void ClearParameterGroupBox()
        {
            if (ctl_paramform != null)
            {
                if (pan_search.Controls.Contains(ctl_paramform))
                {
                    pan_search.Controls.Remove(ctl_paramform);
                }
                ctl_paramform.Dispose();
                ctl_paramform = null;
            }            
        }

        /// <summary>
        /// The parameter hides the field of the same name but receives the same node from
        /// AfterSelect. The RAPPARAM category passed below is also the category that the favourites
        /// query filters on.
        /// </summary>
        private void UpdateParameterGroupBox(cNodeType selectedNode)
        {
            //Clear previous parametrbox if any exists
            ClearParameterGroupBox();

            // The search form is rebuilt for each selected report because its fields depend on
            // that node.
            ctl_paramform = new cReportSearchParamForm(cActiveConn.ActiveConn, selectedNode, "RAPPARAM", "Search", null);

            // The form fills the whole search panel and has no border, so it blends into
            // groupBox2.
            ctl_paramform.Dock = DockStyle.Fill;
            ctl_paramform.BorderStyle = BorderStyle.None;

            // The form is added only if it was not disposed while it was being built.
            if (!ctl_paramform.IsDisposed)
            {
                // Clearing first ensures that only one search form is ever shown.
                pan_search.Controls.Clear();
                pan_search.Controls.Add(ctl_paramform);
            }
        }

        #endregion

        #endregion

        #region Wizard event procedures
        /// <summary>
        /// Collects the output settings when the wizard finishes. ctl_sort is read without a check,
        /// and it exists here because page 2 can only be reached through NextClick, which builds
        /// it. The where-criteria used are the ones captured on Next.
        /// </summary>
        private void wizardControl1_FinishClick(object sender, System.ComponentModel.CancelEventArgs e)
        {
            a_sortincludeparams = ctl_sort.GetQuery();

            s_repheader = lbl_repname.Text;
            // The LS_ prefix only selects the default orientation. It is removed to get the report
            // name, so LS_ABC becomes ABC.
            if (ctl_sort.FormObjectVariant.StartsWith("LS_"))
            {
                s_repname = ctl_sort.FormObjectVariant.Substring(3);
            }
            else
            {
                s_repname = ctl_sort.FormObjectVariant;
            }

            // One of the rg_output item values, for example Preview when the user left the
            // default.
            s_output = rg_output.EditValue.ToString();
            if (cb_exptype.SelectedItem != null)
            {
                s_expformat = cb_exptype.SelectedItem.ToString();
            }
            else
            {
                // An empty format is stored when no type is chosen, and that empty value also
                // becomes the saved default type below.
                s_expformat = "";
            }

            // txt_exppath holds a value even when output is not Export, because InitOutputGroup
            // fills it with a default path.
            s_exppath = txt_exppath.EditValue.ToString();
            // The chosen format and folder become the defaults for the next wizard.
            // Path.GetDirectoryName keeps only the folder, for example C:\Rep\Report.pdf gives
            // C:\Rep.
            cStartData.JTReportFileType = s_expformat;
            cStartData.JTReportPath = Path.GetDirectoryName(s_exppath);
            
        }
        private void wizardControl1_PrevClick(object sender, DevExpress.XtraWizard.WizardCommandButtonClickEventArgs e)
        {

        }

        /// <summary>
        /// Guards the move from page 1 to page 2. Setting e.Handled keeps the wizard on page 1.
        /// Otherwise the where-criteria, heading and sort form are prepared for page 2.
        /// </summary>
        private void wizardControl1_NextClick(object sender, DevExpress.XtraWizard.WizardCommandButtonClickEventArgs e)
        {
            if (e.Page == this.wizardPage1)
            {
                // Hvis brukeren trykker 'Neste' uten å velge en rapport:
                if (!b_reportSelected)
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("WizSpecialRepNoneChosen"));
                    // Cancels the page change, so the user stays on the report tree after the
                    // message.
                    e.Handled = true;
                }
                // Hvis brukeren er i ferd med å lage en rapport:
                else
                {
                    // These are the where-criteria from page 1, taken when leaving the page;
                    // search changes made after this are not picked up until Next is clicked
                    // again.
                    a_wherequeries = new ArrayList();
                    a_wherequeries = ctl_paramform.GetQuery();

                    // This heading is shown on page 2, and Finish and preview later read it back
                    // as the report header.
                    lbl_repname.Text = selectedNode.NodeName;

                    // The sort form is rebuilt on every Next, so going back and choosing another
                    // report does not leave a stale sort form.
                    if (ctl_sort != null)
                    {
                        if (pan_param.Controls.Contains(ctl_sort))
                        {
                            pan_param.Controls.Remove(ctl_sort);
                        }
                        ctl_sort.Dispose();
                        ctl_sort = null;
                    }

                    // Built for the same node as the search form, but with the RAPSORT category,
                    // so it offers sort and include choices instead of where fields.
                    ctl_sort = new cReportSortParamForm(cActiveConn.ActiveConn, selectedNode, "RAPSORT", "Search", null);

                    ctl_sort.Dock = DockStyle.Fill;
                    ctl_sort.BorderStyle = BorderStyle.None;

                    // As with the search form, the sort form is added only if it was not disposed
                    // while it was being built.
                    if (!ctl_sort.IsDisposed)
                    {
                        pan_param.Controls.Add(ctl_sort);

                    }

                    // Edit-handling - gi kontrollen tidligere satte kriterier
                    if (editinprogress != null)
                    {
                        // Applied once and then cleared, so a later Next click does not reapply
                        // the old favourite's criteria.
                        ctl_sort.SetQuery(editinprogress);
                        editinprogress = null;
                    }
                }
            }
        }

        private void SetPrompts()
        {
        }
        #endregion

        #region Brukerrapportgrensesnitt-avledet rutiner

        /// <summary>
        /// Viser beskrivelsen av den gitte rapporten
        /// i rep_info-kontrollen.
        /// </summary>
        /// <param name="s_repid">Nøkkel til faktisk rapport.</param>
        /// <remarks>
        /// Hardkoder måten å hente rapporten på, dette er ikke perfekt.
        /// </remarks>
        private void GetReportInfo(string s_repid)
        {
            // Does nothing while the browser control is null.
            if (rep_info != null)
            {
                string s_url;

                // The description page address depends on the language suffix and the report's
                // node code.
                s_url = "http://docs.example/www/fdv/ISYDravoRia/Rapporter/" + cStartData.LangSuffix + "/" + s_repid + ".htm";

                // Gå til de nevnte linken
                rep_info.Navigate(new System.Uri(s_url, UriKind.Absolute));
            }
        }
        #endregion

        #region Wizard video ordèr
        private void wizardControl1_SelectedPageChanging(object sender, DevExpress.XtraWizard.WizardPageChangingEventArgs e)
        {
        }

        private void wizard1_BeforeSwitchPages(object sender, LanmeVia.Controls.Wizard.BeforeSwitchPagesEventArgs e)
        {   
        }

        private void wizard1_AfterSwitchPages(object sender, LanmeVia.Controls.Wizard.AfterSwitchPagesEventArgs e)
        {      
        }

        private void wizard1_Finish(object sender, EventArgs e)
        {
        }

        #endregion

        #region Event-procedures (gamle)

        #region Save report in Toolbar
       /// <summary>
       /// Saves the current criteria as a favourite. The where-criteria from Next, one separator
       /// entry and the sort criteria read now are joined into one list. For example, 2 where
       /// entries and 3 sort entries give 6 entries, with the separator at index 2.
       /// </summary>
       private void button_save_Click(object sender, EventArgs e)
        {
           ArrayList querylist = new ArrayList();

            for (int i = 0; i < a_wherequeries.Count; i++)
           {
               querylist.Add(a_wherequeries[i]);
           }
           // Add seperator between where and orderby
               cObject.PanQuery pq = new cObject.PanQuery();
               // Every field except fieldtype holds a filler value. Only the SEPERATOR type marks
               // where the where-part ends and the sort part begins.
               pq.fieldname = "DUMMY";
               pq.fieldtype = "SEPERATOR";
               pq.fieldvalue = "DUMMY";
               pq.tablename = "DUMMY";
               pq.validatetype = "DUMMY";
               pq.validatesql = "DUMMY";

               querylist.Add(pq);

           // Unlike the where-criteria, the sort criteria are read from the form at save time, so
           // recent changes on page 2 are included.
           ArrayList a_sortinclude = ctl_sort.GetQuery();

           for (int i = 0; i < a_sortinclude.Count; i++) 
           {
               querylist.Add(a_sortinclude[i]);
           }

           string s_editfornavn = null;
           string s_nyttsqltext = null;

               // Only a label left by the Edit action supplies a node code, and that node code
               // picks the favourite to overwrite.
               if (editreport != null && editreport.Tag != null)
               {
                   s_editfornavn = ((cNodeType)editreport.Tag).NodeCode;
               }

               // When s_editfornavn is null the criteria are saved as a new favourite; otherwise
               // the favourite with that node code is overwritten.
               ctl_paramform.SaveRepDef(querylist, s_editfornavn, ref s_nyttsqltext);

               // When the save returns new SQL, the edited label's node is updated to match, so
               // its cached SQL agrees with what was saved.
               if (s_nyttsqltext != null)
               {
                   ((cNodeType)editreport.Tag).SQLText = s_nyttsqltext;
               }

               // Leaves edit mode, so the next save creates a new favourite unless Edit is chosen
               // again.
               editreport = null;
               editinprogress = null;
               button_save.Text = cJTApplicationText.GetUserMessage("BSaveReport");
               button_save.Width = 100;

               // Rebuilds the favourites list, so a new or renamed favourite appears at once.
               UpdateMyReportShortcuts();
        }
        #endregion

        #region Export output

        /// <summary>
        /// Gathers the same values as Finish and starts the report through a report event, while
        /// the wizard stays open. Unlike Finish, it does not store the format and folder as
        /// defaults for next time.
        /// </summary>
        private void btn_show_Click(object sender, EventArgs e)
        {
            a_sortincludeparams = ctl_sort.GetQuery();

            s_repheader = lbl_repname.Text;
            // Same name derivation as on Finish, so preview and finish pass the same report name.
            if (ctl_sort.FormObjectVariant.StartsWith("LS_"))
            {
                s_repname = ctl_sort.FormObjectVariant.Substring(3);
            }
            else
            {
                s_repname = ctl_sort.FormObjectVariant;
            }

            s_output = rg_output.EditValue.ToString();
            if (cb_exptype.SelectedItem != null)
            {
                s_expformat = cb_exptype.SelectedItem.ToString();
            }
            else
            {
                s_expformat = "";
            }

            s_exppath = txt_exppath.EditValue.ToString();

            // The parameter struct is filled through the public properties, so the report receives
            // exactly what a caller would read after Finish.
            cJTEvent.StructRepParams repparams = new cJTEvent.StructRepParams();
            repparams.a_sortincludepanquery = SortIncludeQuery;
            repparams.a_wherepanquery = WhereQuery;
            // Any orientation value other than Landscape is treated as portrait.
            repparams.b_landscape = RepOrientation == "Landscape";
            repparams.s_exportformat = ExportFormat;
            repparams.s_exportpath = ExportPath;
            repparams.s_output = Output;
            repparams.s_repheader = ReportHeader;
            repparams.s_repname = ReportName;

            // The event object is created with the wizard's connection, runs the named report
            // action, and is then disposed.
            cJTEvent exe = new cJTEvent(activeconn);
            exe.EventReportParams = repparams;
            exe.PerformEvent("ShowReportFromWizard");
            exe.Dispose();
        }

        /// <summary>
        /// Keeps the path box's extension in step with the chosen type.
        /// </summary>
        private void cb_exptype_SelectedValueChanged(object sender, EventArgs e)
        {
            this.SetReportPath();
        }

        /// <summary>
        /// Switches which output controls are visible each time the output choice changes. Choosing
        /// Export first rebuilds the path from the current type, so the box never shows a stale
        /// extension.
        /// </summary>
        private void rg_output_EditValueChanged(object sender, EventArgs e)
        {
            // Export shows type and path; SendEmail reuses the same label and text box for an
            // address; any other value hides all three.
            string type = this.rg_output.EditValue.ToString();
            if (type == "Export")
            {
                this.SetReportPath();
                this.lbl_exppath.Text = cJTApplicationText.GetUserMessage("WizSpecialRepFileType");
                this.lbl_exppath.Width = 75;
                this.lbl_exppath.Visible = true;
                this.cb_exptype.Visible = true;
                this.txt_exppath.Visible = true;
            }
            else if (type == "SendEmail")
            {
                this.lbl_exppath.Text = cJTApplicationText.GetUserMessage("LBLEnterEMailAdd");
                this.lbl_exppath.Width = 155;
                // Clears the box so an e-mail address is not typed after an old file path.
                this.txt_exppath.Text = "";
                this.lbl_exppath.Visible = true;
                this.cb_exptype.Visible = false;
                this.txt_exppath.Visible = true;
            }
            else
            {
                this.lbl_exppath.Visible = false;
                this.cb_exptype.Visible = false;
                this.txt_exppath.Visible = false;
            }
        }

        /// <summary>
        /// Builds the default export path from the report folder, the localized word for report and
        /// an extension that matches the type. If no type is chosen, PDF is selected first.
        /// </summary>
        private void SetReportPath()
        {
            // For example, a report folder of C:\Rep with type XLS gives C:\Rep\Report.xls, using
            // the localized word for report. A type not listed in the switch leaves rep_name
            // empty, so only the folder is written.
            string rep_name = "";
            if (this.cb_exptype.SelectedItem == null)
            {
                this.cb_exptype.SelectedItem = "PDF";
            }
            string rep_type = this.cb_exptype.SelectedItem.ToString();
            switch (rep_type)
            {
                case "XLS":
                    rep_name = "\\" + cJTApplicationText.GetUserMessage("Report") + ".xls";
                    break;
                case "TIFF":
                    rep_name = "\\" + cJTApplicationText.GetUserMessage("Report") + ".tif";
                    break;
                case "JPEG":
                    rep_name = "\\" + cJTApplicationText.GetUserMessage("Report") + ".jpeg";
                    break;
                case "PDF":
                    rep_name = "\\" + cJTApplicationText.GetUserMessage("Report") + ".pdf";
                    break;
                case "HTML":
                    rep_name = "\\" + cJTApplicationText.GetUserMessage("Report") + ".html";
                    break;
                case "RTF":
                    rep_name = "\\" + cJTApplicationText.GetUserMessage("Report") + ".rtf";
                    break;
            }
            rep_name = cStartData.JTReportPath + rep_name;
            this.txt_exppath.EditValue = rep_name;
        }
        #endregion

        #region Tab control events
        /// <summary>
        /// Both tab controls share this handler. Only the two favourites tabs react to it, and
        /// choosing either reloads the list.
        /// </summary>
        private void tab_control_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            // pan_fav is one shared panel that is moved between the favourites tab on page 1 and
            // the one on page 2; a control can have only one parent, so the other group is emptied
            // first.
            if (e.Page == tab_page2)
            {
                groupFavPage2.Controls.Clear();
                groupFav.Controls.Add(this.pan_fav);

                UpdateMyReportShortcuts();
            }
            else if (e.Page == tab_page2WizPage2)
            {
                groupFav.Controls.Clear();
                groupFavPage2.Controls.Add(this.pan_fav);

                UpdateMyReportShortcuts();
            }
        }
        #endregion

        #region Edit saved shortcut / makeshort shortcut
        /// <summary>
        /// The list is rebuilt from the database each time, so that saves, edits and deletes show
        /// up at once.
        /// </summary>
        private void UpdateMyReportShortcuts()
        {
            // Old labels are cleared first, so a reload does not stack a second copy of every
            // favourite.
            pan_fav.Controls.Clear();

            GetMyReportShortcuts();
        }

        /// <summary>
        /// Adds one clickable label per visible favourite, each with its own context menu. Labels
        /// start at Top 10 and step by 25, so three shown favourites sit at 10, 35 and 60.
        /// </summary>
        private void GetMyReportShortcuts()
        {
            int iMyTop = 10;

            try
            {
                string sError = "OK";
                System.Data.DataSet ds = new System.Data.DataSet();
                // The user name is upper-cased to match upper(brukerid), and single quotes are
                // doubled because the value is placed inside string literals in the SQL.
                string s_user = cStartData.JTUser.ToUpper().Replace("'", "''");
                // A favourite is listed if it belongs to the user, to all users (brukerid '%'), to
                // a department of the user, or to all departments; only RAPPARAM entries are
                // included.
                string sql = "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, objvariant, sql_tekst, objtabell from brukersporringer where ((upper(brukerid) = '" + s_user + "' or brukerid = '%')  or (avdeling is not null and (avdeling in (select a1.jobbkat_k from t122bruk_a a1 where a1.brukerid = '" + s_user + "') or exists (select a2.jobbkat_k from t122bruk_a a2 where a2.brukerid = '" + s_user + "' and a2.jobbkat_k = '%'))) or avdeling = '%') and kategori = 'RAPPARAM' order by navn";
                activeconn.GetDataSet(ref ds, "brukersporringer", sql);
                if (sError != "OK")
                {
                    throw new cDBException(sError);
                }
                if (ds != null && ds.Tables.Count > 0 && ds.Tables["brukersporringer"] != null)
                {
                    foreach (DataRow r in ds.Tables[0].Rows)
                    {
                        // The node is built from the row, and its AllowShow decides whether this
                        // favourite is listed at all.
                        cNodeType nt = new cNodeType(activeconn, r, "brukersporringer");
                        // Rows that fail AllowShow get no label and do not move the layout down,
                        // so the labels stay 25 px apart with no gaps.
                        if (nt.AllowShow)
                        {
                            cJTLabel lla_lab = new cJTLabel();
                            lla_lab.AutoSizeMode = LabelAutoSizeMode.Horizontal;
                            lla_lab.ImageAlignToText = ImageAlignToText.LeftCenter;
                            // Each label gets its own image list holding only the favourite's
                            // icon, and the returned index selects that icon.
                            cJTImageList JTimages = new cJTImageList();
                            lla_lab.Appearance.ImageList = JTimages.JTImageList;
                            lla_lab.Appearance.ImageIndex = JTimages.AddImage(nt.NodeIconName);

                            lla_lab.Top = iMyTop;
                            lla_lab.Left = 20;
                            lla_lab.Width = 600;
                            lla_lab.Text = nt.NodeName;
                            lla_lab.Tag = nt;
                            lla_lab.MouseEnter += new EventHandler(lla_lab_MouseEnter);
                            lla_lab.MouseLeave += new EventHandler(lla_lab_MouseLeave);
                            lla_lab.Click += new EventHandler(lla_lab_Click);

                            // Each menu item's Tag holds a fixed key that
                            // ContextMenuStrip_ItemClicked switches on, while the visible text is
                            // localized.
                            lla_lab.ContextMenuStrip = new ContextMenuStrip();
                            
                            ToolStripMenuItem tsmi;
                            tsmi = new ToolStripMenuItem();

                            // Run preview
                            tsmi = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MRunPreview"));
                            tsmi.Tag = "RunPreview";
                            lla_lab.ContextMenuStrip.Items.Add(tsmi);
                            tsmi = null;

                            ToolStripSeparator tss = new ToolStripSeparator();
                            lla_lab.ContextMenuStrip.Items.Add(tss);

                            // On Shortcutbar:
                            tsmi = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MShowOnHome"));
                            tsmi.Tag = "ShowAsShortcut";
                            lla_lab.ContextMenuStrip.Items.Add(tsmi);
                            tsmi = null;

                            // Not on Shortcutbar:
                            tsmi = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MRemFromHome"));
                            tsmi.Tag = "RemoveFromShortcut";
                            lla_lab.ContextMenuStrip.Items.Add(tsmi);
                            tsmi = null;

                            tss = new ToolStripSeparator();
                            lla_lab.ContextMenuStrip.Items.Add(tss);

                            tsmi = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MEditSavedReport"));
                            tsmi.Tag = "Edit";
                            lla_lab.ContextMenuStrip.Items.Add(tsmi);
                            tsmi = null;
                                                        
                            tss = new ToolStripSeparator();
                            lla_lab.ContextMenuStrip.Items.Add(tss);

                            // Delete
                            tsmi = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("TBMDeleteSavedReport"));
                            tsmi.Tag = "Delete";
                            tsmi.Image = LanviZo.cLanviZo.GetJTImage("DeleteSmall");
                            lla_lab.ContextMenuStrip.Items.Add(tsmi);

                            // Every label's menu feeds the same handler, which finds the favourite
                            // through the menu's SourceControl.
                            lla_lab.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);

                            this.pan_fav.Controls.Add(lla_lab);

                            iMyTop += 25;
                        }
                        nt = null;
                    }
                }
            }
            catch (cDBException exp)
            {
                cUserMessage.ShowMessage(exp.JTMessage);
            }
            catch (Exception exp)
            {
                cUserMessage.ShowMessage(exp.Message);
            }
        }

        /// <summary>
        /// Carries out a favourites menu command on the label that was right-clicked. The command
        /// is chosen by the clicked item's Tag, and the favourite's node code identifies the saved
        /// query for each database action.
        /// </summary>
        private void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ContextMenuStrip clicked = (ContextMenuStrip)sender;
            if (clicked.SourceControl != null)
            {
                // SourceControl is the label that was right-clicked; its Tag holds the favourite's
                // node definition.
                cNodeType temp = (cNodeType)((cJTLabel)clicked.SourceControl).Tag;
                if (temp != null)
                {
                    string item;
                    // The Tag strings match the ones set in GetMyReportShortcuts, so a new menu
                    // entry needs a matching case here.
                    item = e.ClickedItem.Tag.ToString();
                    switch (item)
                    {
                        case "ShowAsShortcut":

                            // The app type decides which toolbar receives the favourite, and one
                            // app type is mapped to the SHORTCUT toolbar.
                            cUserQuery ucShow = new cUserQuery(this.activeconn, temp.NodeCode);
                            // Add queries to shortcutbar and jtdatamenu
                            if (cStartData.JTAppType == "FENRIVIO")
                            {
                                ucShow.ViewInToolbar("SHORTCUT");
                            }
                            else
                            {
                                ucShow.ViewInToolbar(cStartData.JTAppType);
                            }
                            ucShow.Dispose();

                            break;

                        case "RemoveFromShortcut":

                            cUserQuery ucDel = new cUserQuery(this.activeconn, temp.NodeCode);
                            ucDel.RemoveFromToolbar();
                            ucDel.Dispose();


                            break;

                        case "RunPreview":

                            // Runs the favourite the same way a left click on the label does.
                            cJTEvent exe = new cJTEvent();
                            ArrayList param = new ArrayList();
                            param.Add(temp);
                            exe.PerformEvent("JTReports_Favourite", param);

                            break;

                        case "Edit":

                            // The edit flow is ordered: the wizard is moved back to the first
                            // page, the report is selected in the tree (which rebuilds the search
                            // form through AfterSelect), and only then are the saved criteria
                            // pushed into the fresh form.
                            this.wizardControl1.SelectedPage = wizardPage1;
                            this.tab_control.SelectedTabPage = tab_page1;

                            cUserQuery edit = new cUserQuery(this.activeconn, temp.NodeCode);
                            TreeNode tn = this.cTree.Nodes[0];

                            // Searches from the tree's root for the node whose code matches the
                            // favourite's parent ID, and gets null when there is none.
                            TreeNode selnode = this.cTree.JTGoToCode(tn, edit.ParentID.ToString());
                            if (selnode != null)
                            {
                                this.cTree.SelectedNode = selnode;
                                this.cTree.Select();

                                // ctl_paramform was just recreated by the tree selection, so the
                                // saved criteria go into the new form and are not lost when it is
                                // replaced.
                                this.ctl_paramform.SetQuery(edit.QryList);
                                
                                // The sort form is rebuilt on every Next, so the criteria are
                                // always parked in editinprogress and applied when the sort form
                                // is built.
                                if (this.ctl_sort != null)
                                {
                                    this.ctl_sort.SetQuery(edit.QryList);
                                }
                                // Parks the criteria here as well, so NextClick applies them to
                                // the sort form it builds.
                                editinprogress = edit.QryList;
                            }

                            // Set even when the report node was not found in the tree, so the save
                            // button still switches to saving changes.
                            editreport = (cJTLabel)clicked.SourceControl;

                            button_save.Text = cJTApplicationText.GetUserMessage("BSaveReportChanges");
                            button_save.Width = 250;

                          
                            break;

                        // Removes the saved favourite from the database by its node code.
                        case "Delete":

                            cUserQuery ucdel = new cUserQuery(this.activeconn, temp.NodeCode);
                            ucdel.DeleteFromDatabase();
                            ucdel.Dispose();

                            // Refreshes the list so the deleted favourite's label goes away.
                            UpdateMyReportShortcuts();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// A left click on a favourite runs it directly, just as Run preview does from the menu.
        /// </summary>
        private void lla_lab_Click(object sender, EventArgs e)
        {
            // The label's Tag is the favourite node, and it is passed as the only parameter of the
            // favourite report event.
            cJTEvent exe = new cJTEvent();
            cNodeType nodedef = (cNodeType)((cJTLabel)sender).Tag;

            ArrayList param = new ArrayList();
            param.Add(nodedef);
            exe.PerformEvent("JTReports_Favourite", param);
        }

        /// <summary>
        /// Restores the normal font when the pointer leaves, undoing the underline from MouseEnter.
        /// </summary>
        private void lla_lab_MouseLeave(object sender, EventArgs e)
        {
            ((cJTLabel)sender).Font = cJTFonts.JTFont;
        }

        /// <summary>
        /// Underlines the label while the pointer is over it, so it reads as a link.
        /// </summary>
        private void lla_lab_MouseEnter(object sender, EventArgs e)
        {
            ((cJTLabel)sender).Font = cJTFonts.JTUnderlineFont();
        }
        #endregion

        #endregion
    }
}
