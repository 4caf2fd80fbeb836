using FDVLib;
using SeldaNex;

namespace QuadaNix
{
    public partial class cJTSpecialReportWizard : cJTRibbonFormWindow
    {
        #region " Vars "

        private DevExpress.XtraWizard.WizardControl wizardControl1;
        private DevExpress.XtraWizard.WelcomeWizardPage welcomeWizardPage1;
        private DevExpress.XtraWizard.WizardPage wizardPage1;
        private DevExpress.XtraWizard.WizardPage wizardPage2;
        private DevExpress.XtraWizard.CompletionWizardPage completionWizardPage1;
        private DevExpress.XtraEditors.RadioGroup rg_repType;
        private bool b_showfinishpage = false;
        private System.ComponentModel.IContainer components = null;

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitOutputGroup()
        {
            this.groupRadio = new cJTGroupControl();
            this.grouporientation = new cJTGroupControl();
            this.rg_output = new DevExpress.XtraEditors.RadioGroup();
            this.rg_orientation = new DevExpress.XtraEditors.RadioGroup();
            this.cb_exptype = new cJTComboBox();
            this.lbl_exppath = new cJTLabel();
            this.txt_exppath = new cJTTextEdit();

            //output type
            this.groupRadio.Location = new System.Drawing.Point(435, 335);
            this.groupRadio.Name = "groupRadio";
            this.groupRadio.Size = new System.Drawing.Size(445, 159);
            this.groupRadio.TabIndex = 1;
            this.groupRadio.Text = cJTApplicationText.GetUserMessage("WizSpecialRepOutput");
            this.groupRadio.Controls.Add(this.rg_output);
            this.groupRadio.Controls.Add(this.lbl_exppath);
            this.groupRadio.Controls.Add(this.cb_exptype);
            this.groupRadio.Controls.Add(this.txt_exppath);
            
            //orientation
            this.grouporientation.Location = new System.Drawing.Point(435, 505);
            this.grouporientation.Name = "grouporientation";
            this.grouporientation.Size = new System.Drawing.Size(445, 80);
            this.grouporientation.TabIndex = 1;
            this.grouporientation.Text = cJTApplicationText.GetUserMessage("ORIENTATION");
            this.grouporientation.Controls.Add(this.rg_orientation);

            //rg_output
            this.rg_output.Location = new System.Drawing.Point(10, 25);
            this.rg_output.Name = "rg_output";
            this.rg_output.Size = new System.Drawing.Size(425, 90);
            this.rg_output.TabIndex = 0;
            this.rg_output.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                new DevExpress.XtraEditors.Controls.RadioGroupItem("Print", cJTApplicationText.GetUserMessage("WizSpecialRepFilePrint")),
                new DevExpress.XtraEditors.Controls.RadioGroupItem("Export", cJTApplicationText.GetUserMessage("WizSpecialRepFileExport")),
                new DevExpress.XtraEditors.Controls.RadioGroupItem("Preview", cJTApplicationText.GetUserMessage("WizSpecialRepFilePreview"))            });
            this.rg_output.EditValue = "Preview";
            this.rg_output.EditValueChanged += new System.EventHandler(this.rg_output_EditValueChanged);

            //rg_orientation
            this.rg_orientation.Location = new System.Drawing.Point(10, 25);
            this.rg_orientation.Name = "rg_orientation";
            this.rg_orientation.Size = new System.Drawing.Size(425, 45);
            this.rg_orientation.TabIndex = 0;
            this.rg_orientation.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                new DevExpress.XtraEditors.Controls.RadioGroupItem("Portrait", cJTApplicationText.GetUserMessage("PORTRAIT")),
                new DevExpress.XtraEditors.Controls.RadioGroupItem("Landscape", cJTApplicationText.GetUserMessage("LANDSCAPE"))
                });
            this.rg_orientation.EditValue = "Portrait";
            
            //lbl_exppath
            this.lbl_exppath.Text = cJTApplicationText.GetUserMessage("WizSpecialRepFileType");
            this.lbl_exppath.Location = new System.Drawing.Point(15, 125);
            this.lbl_exppath.Size = new System.Drawing.Size(75, 20);
            this.lbl_exppath.Visible = false;

            //cb_exptype
            cb_exptype.Location = new System.Drawing.Point(90, 125);
            cb_exptype.Size = new System.Drawing.Size(80, 20);
            cb_exptype.Visible = false;
            cb_exptype.Items.AddRange(new object[]{
                "HTML",
                "JPEG",
                "PDF",
                "RTF",
                "TIFF",
                "XLS"});
            cb_exptype.SelectedItem = cStartData.JTReportFileType;
            cb_exptype.SelectedValueChanged += new System.EventHandler(cb_exptype_SelectedValueChanged);

            //txt_exppath
            this.txt_exppath.Location = new System.Drawing.Point(175, 125);
            this.txt_exppath.Size = new System.Drawing.Size(260, 20);
            this.txt_exppath.Visible = false;
            this.txt_exppath.EditValue = cStartData.JTReportPath + "\\" + cJTApplicationText.GetUserMessage("Report") + "." + cStartData.JTReportFileType;

            //Show Button
            cJTButton button_show = new cJTButton();
            button_show.Location = new System.Drawing.Point(735, 600);
            button_show.Size = new System.Drawing.Size(145, 30);
            button_show.Text = cJTApplicationText.GetUserMessage("PREVIEWREPORT");
            button_show.Click += new System.EventHandler(this.btn_show_Click);
            this.tab_page1WizPage2.Controls.Add(button_show);
        }

        private void btn_show_Click(object sender, System.EventArgs e)
        {

            a_sortincludeparams = ctl_sort.GetQuery();
            s_repheader = this.lbl_repname.Text;

            if (ctl_sort.FormObjectVariant.StartsWith("LS_"))
            {
                s_repname = ctl_sort.FormObjectVariant.Substring(3);
            }
            else
            {
                s_repname = ctl_sort.FormObjectVariant;
            }

            s_output = this.rg_output.EditValue.ToString();
            if (this.cb_exptype.SelectedItem != null)
            {
                s_expformat = this.cb_exptype.SelectedItem.ToString();
            }
            else
            {
                s_expformat = "";
            }
            s_exppath = this.txt_exppath.EditValue.ToString();

            cJTEvent.StructRepParams jtrepparams = new cJTEvent.StructRepParams();
            jtrepparams.a_sortincludepanquery = this.SortIncludeQuery;
            jtrepparams.a_wherepanquery = this.WhereQuery;
            jtrepparams.b_landscape = (this.RepOrientation == "Landscape");
            jtrepparams.s_exportformat = this.ExportFormat;
            jtrepparams.s_exportpath = this.ExportPath;
            jtrepparams.s_output = this.Output;
            jtrepparams.s_repheader = this.ReportHeader;
            jtrepparams.s_repname = this.ReportName;

            cJTEvent evt = new cJTEvent(activeconn);
            evt.EventReportParams = jtrepparams;
            evt.PerformEvent("ShowReportFromWizard");
            evt.Dispose();
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cJTSpecialReportWizard));
            wizardControl1 = new DevExpress.XtraWizard.WizardControl();
            welcomeWizardPage1 = new DevExpress.XtraWizard.WelcomeWizardPage();
            wizardPage1 = new DevExpress.XtraWizard.WizardPage();
            wizardPage2 = new DevExpress.XtraWizard.WizardPage();
            completionWizardPage1 = new DevExpress.XtraWizard.CompletionWizardPage();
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
            ((System.ComponentModel.ISupportInitialize)(wizardControl1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            wizardControl1.SuspendLayout();
            wizardPage1.SuspendLayout();
            wizardPage2.SuspendLayout();
            this.SuspendLayout();
            wizardControl1.HeaderImage = WelriLix.cFDVImageRes.GetJTImage("AppIcon1");
            completionWizardPage1.Name = "completionWizardPage1";
            completionWizardPage1.Size = new System.Drawing.Size(299, 167);
            wizardControl1.Controls.Add(this.welcomeWizardPage1);
            wizardControl1.Controls.Add(this.wizardPage1);
            wizardControl1.Controls.Add(this.wizardPage2);
            wizardControl1.Name = "wizardControl1";
            wizardControl1.Text = cStartData.JTAppMainName;
            wizardControl1.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            this.welcomeWizardPage1,
            this.wizardPage1,
            this.wizardPage2});

            //Pan_control1
            this.tab_control.TabPages.Add(this.tab_page1);
            this.tab_control.TabPages.Add(this.tab_page2);
            this.tab_control.Location = new System.Drawing.Point(0, 0);
            this.tab_control.Size = new System.Drawing.Size(900, 675);
            this.tab_control.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tab_control_SelectedPageChanged);

            //Pan_control2
            this.tab_controlWizPage2.TabPages.Add(this.tab_page1WizPage2);
            this.tab_controlWizPage2.TabPages.Add(this.tab_page2WizPage2);
            this.tab_controlWizPage2.Location = new System.Drawing.Point(0, 0);
            this.tab_controlWizPage2.Size = new System.Drawing.Size(900, 675);
            this.tab_controlWizPage2.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tab_control_SelectedPageChanged);

            //Tab_Page1
            this.tab_page1.Text = cJTApplicationText.GetUserMessage("TNewReport");
            this.tab_page1.Controls.Add(this.groupBox1);
            this.tab_page1.Controls.Add(this.groupBox2);

            //Tab_Page2
            this.tab_page2.Text = cJTApplicationText.GetUserMessage("TFavourite");
            this.tab_page2.Controls.Add(this.groupFav);

            //Tab_Page3
            this.tab_page1WizPage2.Text = cJTApplicationText.GetUserMessage("TNewReport");
            this.tab_page1WizPage2.Controls.Add(this.lbl_repname);
            this.tab_page1WizPage2.Controls.Add(this.groupRepParam);
            this.tab_page1WizPage2.Controls.Add(this.groupSaveRep);

            //page4
            this.tab_page2WizPage2.Text = cJTApplicationText.GetUserMessage("TFavourite");
            this.tab_page2WizPage2.Controls.Add(this.groupFavPage2);
            
            this.pan_fav.AutoScroll = true;
            this.pan_fav.Dock = System.Windows.Forms.DockStyle.Fill;

            wizardPage1.Controls.Add(this.tab_control);
            wizardPage1.DescriptionText = cJTApplicationText.GetUserMessage("WizSpecialRepPage1");
            wizardPage1.Location = new System.Drawing.Point(0, 0);
            wizardPage1.Name = "wizardPage1";
            wizardPage1.Size = new System.Drawing.Size(920, 755);
            wizardPage1.TabIndex = 10;
            wizardPage1.Text = cJTApplicationText.GetUserMessage("WizSpecialRepTitle");
            
            //parameter columns
            this.groupBox2.Controls.Add(this.pan_search);
            this.groupBox2.Location = new System.Drawing.Point(450, 10);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(430, 620);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = cJTApplicationText.GetUserMessage("WizSpecialRepParam");
            
            this.groupBox1.Controls.Add(this.pan_treeview);
            this.groupBox1.Location = new System.Drawing.Point(10, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(430, 620);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = cJTApplicationText.GetUserMessage("WizSpecialRepChooseRep");

            this.groupFav.Controls.Add(this.pan_fav);
            this.groupFav.Location = new System.Drawing.Point(10, 10);
            this.groupFav.Size = new System.Drawing.Size(870, 485);
            this.groupFav.TabIndex = 0;
            this.groupFav.TabStop = false;
            this.groupFav.Text = cJTApplicationText.GetUserMessage("GStoredReports");

            this.groupRepParam.Controls.Add(this.pan_param);
            this.groupRepParam.Location = new System.Drawing.Point(10, 35);
            this.groupRepParam.Size = new System.Drawing.Size(870, 290);
            this.groupRepParam.TabIndex = 0;
            this.groupRepParam.TabStop = false;
            this.groupRepParam.Text = cJTApplicationText.GetUserMessage("GRepParam");

            //Web browser                        
            this.rep_info.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupInfo.Controls.Add(this.rep_info);
            this.groupInfo.Location = new System.Drawing.Point(10, 420);
            this.groupInfo.Size = new System.Drawing.Size(430, 210);
            this.groupInfo.TabIndex = 0;
            this.groupInfo.TabStop = false;
            this.groupInfo.Text = cJTApplicationText.GetUserMessage("REPDESC");

            //page 4
            this.groupFavPage2.Location = new System.Drawing.Point(10, 10);
            this.groupFavPage2.Size = new System.Drawing.Size(870, 485);
            this.groupFavPage2.TabIndex = 0;
            this.groupFavPage2.TabStop = false;
            this.groupFavPage2.Text = cJTApplicationText.GetUserMessage("GStoredReports");

            this.pan_treeview.Location = new System.Drawing.Point(10, 30);
            this.pan_treeview.Name = "pan_treeView";
            this.pan_treeview.Size = new System.Drawing.Size(410, 445);
            this.pan_treeview.TabIndex = 0;
            this.pan_treeview.Dock = System.Windows.Forms.DockStyle.Fill;

            //search
            this.pan_search.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pan_search.Name = "pan_search";
            this.pan_search.TabIndex = 1;

            wizardPage2.Controls.Add(this.tab_controlWizPage2);
            wizardPage2.DescriptionText = cJTApplicationText.GetUserMessage("WizSpecialRepPage2");
            wizardPage2.Location = new System.Drawing.Point(0, 0);
            wizardPage2.Name = "wizardPage2";
            wizardPage2.Size = new System.Drawing.Size(920, 755);
            wizardPage2.TabIndex = 11;
            wizardPage2.AllowBack = true;
            wizardPage2.Text = cJTApplicationText.GetUserMessage("WizSpecialRepTitle");

            //Param
            this.pan_param.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pan_param.Name = "pan_param";
            this.pan_param.TabIndex = 0;
            this.pan_param.AutoScroll = true;

            InitOutputGroup();
            this.tab_page1WizPage2.Controls.Add(this.groupRadio);
            this.tab_page1WizPage2.Controls.Add(this.grouporientation);
            
            //page
            this.groupSaveRep.Location = new System.Drawing.Point(10, 335);
            this.groupSaveRep.Size = new System.Drawing.Size(415, 159);
            this.groupSaveRep.TabIndex = 2;
            this.groupSaveRep.Text = cJTApplicationText.GetUserMessage("GSaveRepToFav");
            this.groupSaveRep.Controls.Add(this.button_save);
            this.groupSaveRep.Controls.Add(this.lbl_saveRep);
            this.groupSaveRep.Controls.Add(this.lbl_saveRep2);

            this.button_save.Location = new System.Drawing.Point(10, 80);
            this.button_save.Width = 100;
            this.button_save.Height = 25;
            this.button_save.Text = cJTApplicationText.GetUserMessage("BSaveReport");
            this.button_save.Click += new System.EventHandler(this.button_save_Click);

            this.lbl_saveRep.Location = new System.Drawing.Point(10, 30);
            this.lbl_saveRep.Width = 395;
            this.lbl_saveRep.Text = cJTApplicationText.GetUserMessage("LBLSaveReportInfo1");

            this.lbl_saveRep2.Location = new System.Drawing.Point(10, 50);
            this.lbl_saveRep2.Width = 395;
            this.lbl_saveRep2.Text = cJTApplicationText.GetUserMessage("LBLSaveReportInfo2");

            this.lbl_repname.Location = new System.Drawing.Point(20, 5);
            this.lbl_repname.Font = new System.Drawing.Font("Arial", 14, System.Drawing.FontStyle.Bold);
            this.lbl_repname.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lbl_repname.Width = 778;
            this.lbl_repname.Height = 25;

            this.lbl_favourites.Location = new System.Drawing.Point(20, 75);
            this.lbl_favourites.Font = new System.Drawing.Font("Arial", 14, System.Drawing.FontStyle.Bold);
            this.lbl_favourites.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lbl_favourites.Width = 778;
            this.lbl_favourites.Text = cJTApplicationText.GetUserMessage("MStoredReports");

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(920, 880);
            this.Name = "cJTSpecialReportsWiz";
            this.Text = cJTApplicationText.GetUserMessage("WizSpecialRepTitle"); ;
            welcomeWizardPage1.Visible = false;
            wizardPage1.AllowBack = false;
            wizardControl1.SelectedPageChanging += new DevExpress.XtraWizard.WizardPageChangingEventHandler(this.wizardControl1_SelectedPageChanging);

            wizardControl1.NextClick += new DevExpress.XtraWizard.WizardCommandButtonClickEventHandler(this.wizardControl1_NextClick);
            wizardControl1.PrevClick += new DevExpress.XtraWizard.WizardCommandButtonClickEventHandler(this.wizardControl1_PrevClick);
            wizardControl1.FinishClick += new System.ComponentModel.CancelEventHandler(this.wizardControl1_FinishClick);
            this.AddTree();

            this.Controls.Add(wizardControl1);
            ((System.ComponentModel.ISupportInitialize)(wizardControl1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            wizardControl1.ResumeLayout(false);
            wizardPage1.ResumeLayout(false);
            wizardPage2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region " Properties "

        public System.Collections.ArrayList WhereQuery
        {
            get { return a_wherequeries; }
        }

        public System.Collections.ArrayList SortIncludeQuery
        {
            get { return a_sortincludeparams; }
        }

        public string ReportName
        {
            get { return s_repname; }
        }

        public string ExportPath
        {
            get { return s_exppath; }
        }

        public string ExportFormat
        {
            get { return s_expformat; }
        }

        public string Output
        {
            get { return s_output; }
        }

        public string ReportHeader
        {
            get { return s_repheader; }
        }

        public string RepOrientation
        {
            get { return this.rg_orientation.EditValue.ToString(); }
        }

        public string ReportType
        {
            get { if (this.rg_repType != null && this.rg_repType.EditValue != null)
                return this.rg_repType.EditValue.ToString();
                return ""; }
        }
        #endregion

        private void AddTree()
        {
            try
            {

                string s_retcode = "OK";
                System.Data.DataSet ds = new System.Data.DataSet();

                
                string modul = "Rapporter";
                if (cStartData.JTAppType == "ISYPark")
                    modul = "Rapporter_P";
                 
                this.activeconn.GetDataSet(ds, "jtrotnoder",
                        "select modul, rotnodekategori, rotnodenivaa, rotnodetype, " +
                        "rotnodevariant, rotnodenavn_no, rotnodenavn_en, " +
                        "rotnodenavn_se, rotnodenavn_de, rotnodenavn_es, " +
                        "rotnodenavn_fr, rotnodekode, canexpand, userqueryid," +
                        " icon1, icon2 " +
                        "from jtrotnoder " +
                        "where modul = '" + modul + "' " +
                        "order by indeks");

                if (s_retcode != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_retcode);
                }

                System.Data.DataRow row = ds.Tables[0].Rows[0];
                FDVSQL.cNodeType root = new FDVSQL.cNodeType();
                root.NodeName = row["rotnodenavn_" + cStartData.LangSuffix].ToString();
                root.ObjectCategory = row["rotnodekategori"].ToString();
                root.NodeType = row["rotnodetype"].ToString();
                root.ObjectCatType = row["rotnodevariant"].ToString();
                root.NodeLevel = System.Convert.ToInt32(row["rotnodenivaa"].ToString());
                root.NodeCode = row["rotnodekode"].ToString();
                root.ShowList = true;
                root.DspName = row["rotnodenavn_" + cStartData.LangSuffix].ToString();
                root.NodeIconName = row["icon1"].ToString();

                if (row["canexpand"].ToString() == "J")
                    root.CanExpand = true;
                else
                    root.CanExpand = false;

                cTree = new cJTTreeView();
                cTree.Name = "cTree";
                cTree.ShowLines = false;
                cTree.Dock = System.Windows.Forms.DockStyle.Fill;
                cTree.BorderStyle = System.Windows.Forms.BorderStyle.None;
                cTree.PathSeparator = ".";
                cTree.JTImageList = new cJTImageList();
                cTree.AddNodeToJTTreeView(root);
                cTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(cTree_AfterSelect);
                pan_treeview.Controls.Add(cTree);
                cTree.Dock = System.Windows.Forms.DockStyle.Fill;

                this.b_reportSelected = false;
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException err)
            {
                FDVUserMessage.cUserMessage.ShowMessage(err.DatabaseMessage);
            }
            catch (System.Exception err)
            {
                FDVUserMessage.cUserMessage.ShowMessage(err.Message);
            }
        }

        public cJTSpecialReportWizard()
        {
            this.activeconn = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler;
            InitializeRibbonForm("LOVSTD");
            InitializeComponent();
            this.Text = cStartData.JTAppMainName;
            AddRibbon();
        }
    }
}
