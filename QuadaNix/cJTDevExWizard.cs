/*
 * Runs a configurable wizard form: the wizard type picks the business object, and configuration
 * rows for that type decide which pages exist, most of them holding a generated detail panel bound
 * to the object's DataSet. The constructor creates the object and calls GetPages, which expands
 * nested variants and calls AddOnePage per row; AddOnePage stores the controls that later steps
 * need in fields. SelectedPageChanging commits edits, validates through ValidateForm, steps the
 * reading page through condition rows by i_cond_ind and loads import previews. FinishClick adds
 * chart details or imported data, saves, commits and then runs the events chosen on the last page.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using FDVLib;
using CommonLibraries.DatabaseManager;
using FDVSQL;
using WelriLix;
using DevExpress.XtraWizard;
using QuadaNix;
using SeldaNex;
using cComboValues = FDVLib.cComboValues;

namespace QuadaNix
{
    /// <summary>
    /// The fields below are filled while pages are built and read again by the navigation and
    /// Finish handlers. Page order in the configuration therefore decides which controls are found,
    /// and a field stays null when its page or control is not configured.
    /// </summary>
    public class cJTDevExWizard : cJTRibbonFormWindow
    {
        private DevExpress.XtraWizard.WizardControl wizardControl1;
        private DevExpress.XtraWizard.WelcomeWizardPage welcomeWizardPage1;
        private DevExpress.XtraWizard.WizardPage wizardPage1;
        private DevExpress.XtraWizard.WizardPage wizardPage2;
        private DevExpress.XtraWizard.CompletionWizardPage completionWizardPage1;
        /// <summary>
        /// Connection used for configuration queries, lookups, the standard execution text, chart
        /// coordinates and the final Commit.
        /// </summary>
        private DatabaseHandler activeconn;
        /// <summary>
        /// Business object whose DSObject every panel binds to. The type switch in the constructor
        /// replaces it for most types, so a passed object survives only for types that create none,
        /// such as TILST_FEIL.
        /// </summary>
        private cObject dbval_object;
        /// <summary>
        /// Common page size. Both values start at 200 and only grow: GetPages keeps the largest
        /// configured hoyde and bredde, and the plant chooser sets 700.
        /// </summary>
        private int i_height = 200;
        private int i_width = 200;
        /// <summary>
        /// Name of the table whose rows the reading page steps through. It stays empty unless a job
        /// reports one or TILST_FEIL sets it, and AddOnePage keeps the reading and defect pages
        /// only for the _t and _s tables.
        /// </summary>
        private string s_condtable = string.Empty;
        /// <summary>
        /// Value behind WizardStatus. GetPages and the constructor declare locals with the same
        /// name, so the only change to this field is the "NoWizard" assignment.
        /// </summary>
        private string s_status = "OK";
        /// <summary>
        /// Chart type and name are read when the first chart page is left, and are then used by
        /// HideFields, CheckListBox and InsertAllChartDetails.
        /// </summary>
        private string s_charttype = string.Empty;
        private string s_chartname = string.Empty;
        /// <summary>
        /// Import settings are copied from the import page when it is left and passed to
        /// SetImportDS; autogen and replace end up as "J" or "N".
        /// </summary>
        private string s_importfile = string.Empty;
        private string s_objid = string.Empty;
        private string s_u_objid = string.Empty;
        private string s_typetoimport = string.Empty;
        private string s_autogen = string.Empty;
        private string s_replace = string.Empty;
        /// <summary>
        /// Found by name on any page. At Finish, a checked box signs condition parameters on the
        /// job, but only when the node category is "J".
        /// </summary>
        private cJTCheckEdit cb_kvitter_check;
        private cJTCheckEdit cb_kvitter_tilst;
        /// <summary>
        /// The RETTET box decides whether the CB_EXECJOB box and its label are shown; the
        /// CB_EXECJOB box feeds b_kvitter_korrAO.
        /// </summary>
        private cJTCheckEdit cb_opprett_korrAO, cb_kvitter_korrAO;
        private cJTLabel lbl_kvitter_korrAO;
        /// <summary>
        /// Mirrors the CB_EXECJOB box. It is read only at Finish, where it starts job execution for
        /// a saved defect or nonconformance.
        /// </summary>
        private bool b_kvitter_korrAO;
        /// <summary>
        /// Direction boxes (SETNING, RADIELL, TANGENTIELL) of the points page, plus the
        /// autogenerate and replace boxes of the import page.
        /// </summary>
        private cJTCheckEdit cb_setning, cb_normal, cb_parallell, cb_autogen, cb_replace;
        private cJTCodeTextEdit be_equip;
        /// <summary>
        /// txb_condreading is the configured VERDI box; its tag, position and size are copied to
        /// each type-specific editor, and ValidateForm copies the editor's value into it before the
        /// row is updated.
        /// </summary>
        private cJTTextEdit txb_condreading, txb_chartname;
        private cJTCodeTextEdit txb_objid, txb_u_objid;
        /// <summary>
        /// Created on demand by NextCondParam for rows of type "N" and "C", and reused for every
        /// later row of the same type.
        /// </summary>
        private cJTTextEdit num_cond, chr_cond;
        /// <summary>
        /// dt_cond is the reading date, dt_exeDate the job start date read when TAB1 is left, and
        /// dt_defectDate the date checked against the current time for defects.
        /// </summary>
        private cJTDateEdit dt_cond, dt_exeDate, dt_defectDate;
        /// <summary>
        /// Lookups of the reading, chart and import pages. com_chart is reassigned by AddOnePage
        /// and again by HideFields, so it holds the last matching lookup.
        /// </summary>
        private cJTLookUpEdit com_cond, com_chart, com_nedbor, com_vannst, com_pore, com_lekk, com_bolt, com_typetoimport;
        /// <summary>
        /// lob_bolter comes from the points page and supplies the selected bolts at Finish;
        /// lob_chart is the same BOLTER box as found by HideFields.
        /// </summary>
        private cJTListBox lob_bolter, lob_chart;
        private cJTCodeTextEdit txb_importfile;
        /// <summary>
        /// Preview grid on the import page; it is reset to null every time the first import page is
        /// left and set again only when a grid named with IMP_GRID is found.
        /// </summary>
        private cJTDetailGridControl grid_excel;
        /// <summary>
        /// Dates parsed from the date controls; an unreadable value becomes the current time.
        /// </summary>
        private DateTime d_exeDate;
        private DateTime d_defectDate;
        /// <summary>
        /// Defect panel held back from its page. Navigation attaches it to page i_conddef_page when
        /// a reading is over its limit and removes it again on other moves.
        /// </summary>
        private cDetPanel pan_defect;
        /// <summary>
        /// Wizard type as passed in, except that JOBEVENT_EXECUTE is rewritten to EXECUTEJOB before
        /// GetPages runs.
        /// </summary>
        private string s_wizardtype;

        /// <summary>
        /// Reads "OK" unless no page was configured, in which case the constructor sets "NoWizard".
        /// </summary>
        public string WizardStatus
        {
            get
            {
                return s_status;
            }
        }

        /// <summary>
        /// Page indexes are set in AddOnePage only when the reading and defect pages are actually
        /// added; otherwise they stay at 0.
        /// </summary>
        private int i_cond_page;
        private int i_conddef_page;
        /// <summary>
        /// Node the wizard works on. Its NodeCode is overwritten by the object id typed on the
        /// CHARTDPMIN and import pages and by the saved object's id at Finish.
        /// </summary>
        private cNodeType wiznode;
        /// <summary>
        /// Index of the current condition row, shared by ValidateForm, NextCondParam, the
        /// navigation handler and the TILST_FEIL setup. It starts at 0, or at i_dsindex for
        /// TILST_FEIL.
        /// </summary>
        private int i_cond_ind = 0;
        /// <summary>
        /// Builds one wizard page from a configuration row. Reading and defect pages are kept only
        /// for the _t and _s condition tables unless the wizard itself is TILST_FEIL. Controls that
        /// later steps depend on are picked out of the generated panel by their configured names
        /// and kept in fields.
        /// </summary>
        private void AddOnePage(string s_type, string s_fieldname, string s_title, string s_desc)
        {
            // A page is added unless the condition-table rule below drops it; all other field
            // names always get a page.
            bool b_add = true;
            if (s_fieldname == "TILST_AVL" || s_fieldname == "TILST_FEIL")
            {
                if (s_wizardtype != "TILST_FEIL")
                {
                    if (s_condtable != "t161tilstander_verdi_t" &&
                        s_condtable != "t161tilstander_verdi_s")
                    {
                        // Skipped pages do not move the page indexes, so i_cond_page and
                        // i_conddef_page only refer to pages that were really added.
                        b_add = false; // skal ikke sjekkes i avlesing
                    }
                }
            }
            if (b_add)
            {
                // The page is added to the wizard before its content is built, so the page count
                // at this moment gives its index.
                DevExpress.XtraWizard.WizardPage tempPage = new DevExpress.XtraWizard.WizardPage();
                this.wizardControl1.Pages.Add(tempPage);
                // The index is taken straight after Add, so it is the position of this page in the
                // wizard.
                if (s_fieldname == "TILST_AVL") i_cond_page = this.wizardControl1.Pages.Count - 1;
                if (s_fieldname == "TILST_FEIL") i_conddef_page = this.wizardControl1.Pages.Count - 1;
                tempPage.DescriptionText = s_desc;
                tempPage.Location = new System.Drawing.Point(0, 0);
                tempPage.Name = s_fieldname;
                tempPage.Size = new System.Drawing.Size(444, 300);
                tempPage.Text = s_title;

                string s_cond_type = "";
                // Only the defect page gets the condition table as its panel type; other pages
                // pass an empty string.
                if (s_fieldname == "TILST_FEIL") s_cond_type = this.s_condtable;
                // The plant page of PLANTCARD holds a plant chooser instead of a generated panel;
                // FinishClick later reads the chosen plants from the first page.
                if (this.s_wizardtype == "PLANTCARD" && s_fieldname == "PLANT")
                {
                    // Selecting a plant row moves the wizard on through temp_jtrowselected.
                    cChooseOutDoorPlant cChooseOutDoorPlant1 = new cChooseOutDoorPlant(activeconn);
                    cChooseOutDoorPlant1.jtrowselected += new System.EventHandler(temp_jtrowselected);
                    cChooseOutDoorPlant1.Dock = DockStyle.Fill;
                    tempPage.Controls.Add(cChooseOutDoorPlant1);
                    // Raising i_width and i_height here makes GetPages and the constructor size
                    // every page at least 700 by 700.
                    tempPage.Height = 700;
                    tempPage.Width = 700;
                    this.i_width = 700;
                    this.i_height = 700;
                    // The wizard is widened to keep a 50-pixel margin around the page.
                    if (tempPage.Width > this.wizardControl1.Width - 50)
                    {
                        this.wizardControl1.Width = tempPage.Width + 50;
                    }
                    // Columns are adjusted only after the chooser is docked and the page is sized.
                    cChooseOutDoorPlant1.AdjustColumns();
                }
                else
                {
                    // The panel is generated from configuration for category WIZARD, variant
                    // s_type and this field name; its typed collections (text boxes, memos, check
                    // boxes and so on) are searched below by upper-cased control name.
                    cDetPanel tempPanel = new cDetPanel(activeconn, "QuadaNix.cJTWizard", dbval_object, "WIZARD", s_type, s_fieldname, s_cond_type);

                    // The VERDI box is stored only from the reading page; if several boxes match,
                    // the last one wins.
                    for (int i = 0; i < tempPanel.TextControlsVal.Count; i++)
                    {
                        if (s_fieldname == "TILST_AVL" && ((cJTTextEdit)tempPanel.TextControlsVal[i]).Name.ToUpper() == "VERDI")
                        {
                            this.txb_condreading = (cJTTextEdit)tempPanel.TextControlsVal[i];
                        }
                    }
                    // A KVITTERT_TEKST memo on any page gets its own context menu with one item
                    // that inserts the standard execution text.
                    for (int i = 0; i < tempPanel.MemoEdits.Count; i++)
                    {
                        if (((cJTMemoEdit)tempPanel.MemoEdits[i]).Name.ToUpper() == "KVITTERT_TEKST")
                        {
                            this.txb_exe_txt = (cJTMemoEdit)tempPanel.MemoEdits[i];
                            // A new menu is created for each match, and the handler reads the memo
                            // through txb_exe_txt, which always points to the last match.
                            exe_txt_men = new ContextMenuStrip();
                            this.txb_exe_txt.ContextMenuStrip = exe_txt_men;
                            System.Windows.Forms.ToolStripMenuItem temp_men = new
                                System.Windows.Forms.ToolStripMenuItem(FDVLib.cJTApplicationText.GetUserMessage("InsertSTDTxt"));
                            temp_men.Tag = "StdExeTxt";
                            this.exe_txt_men.Items.Add(temp_men);
                            temp_men = null;
                            exe_txt_men.ItemClicked += new ToolStripItemClickedEventHandler(exe_txt_men_ItemClicked);
                        }
                    }
                    // When this start flag is set, the STATIC_RESS_UTF grid is made read-only on
                    // every page that has one.
                    if (cStartData.NISOko)
                    {
                        for (int i = 0; i < tempPanel.ListGrids.Count; i++)
                        {
                            if (((cJTDetailGridControl)tempPanel.ListGrids[i]).Name.ToUpper() == "STATIC_RESS_UTF")
                            {
                                ((cJTDetailGridControl)tempPanel.ListGrids[i]).SetReadOnly();
                            }
                        }
                    }

                    // Every special popup edit gets the object's DataSet each time it opens,
                    // through cDefectForm_jtpopupeditpopup.
                    for (int i = 0; i < tempPanel.SpecialComboBoxes.Count; i++)
                    {
                        ((cJTPopupContainerEdit)tempPanel.SpecialComboBoxes[i]).jtpopupeditpopup += new System.EventHandler(this.cDefectForm_jtpopupeditpopup);
                    }
                    for (int i = 0; i < tempPanel.ButtonEdits.Count; i++)
                    {
                        if (((cJTCodeTextEdit)tempPanel.ButtonEdits[i]).Name.ToUpper() == "OBJID")
                        {
                            this.be_equip = (cJTCodeTextEdit)tempPanel.ButtonEdits[i];
                        }
                    }
                    // The four names are checked independently, so one panel can supply several of
                    // these fields.
                    for (int i = 0; i < tempPanel.CheckEdits.Count; i++)
                    {
                        if (((cJTCheckEdit)tempPanel.CheckEdits[i]).Name.ToUpper() == "KVITTER_SJEKK")
                        {
                            this.cb_kvitter_check = (cJTCheckEdit)tempPanel.CheckEdits[i];
                        }
                        if (((cJTCheckEdit)tempPanel.CheckEdits[i]).Name.ToUpper() == "KVITTER_TILST")
                        {
                            this.cb_kvitter_tilst = (cJTCheckEdit)tempPanel.CheckEdits[i];
                        }
                        // Checking or unchecking RETTET shows or hides the confirm box, as handled
                        // in cb_opprett_korrAO_CheckStateChanged.
                        if (((cJTCheckEdit)tempPanel.CheckEdits[i]).Name.ToUpper() == "RETTET")
                        {
                            this.cb_opprett_korrAO = (cJTCheckEdit)tempPanel.CheckEdits[i];
                            cb_opprett_korrAO.CheckStateChanged += new System.EventHandler(this.cb_opprett_korrAO_CheckStateChanged);
                        }
                        // The confirm box starts hidden and is only shown when RETTET is checked.
                        if (((cJTCheckEdit)tempPanel.CheckEdits[i]).Name.ToUpper() == "CB_EXECJOB")
                        {
                            this.cb_kvitter_korrAO = (cJTCheckEdit)tempPanel.CheckEdits[i];
                            cb_kvitter_korrAO.CheckStateChanged += new System.EventHandler(this.cb_kvitter_korrAO_CheckStateChanged);
                            this.cb_kvitter_korrAO.Visible = false;
                        }
                    }
                    // Null entries in the label collection are skipped before the cast.
                    for (int i = 0; i < tempPanel.Labels.Count; i++)
                    {
                        if (tempPanel.Labels[i] != null && ((cJTLabel)tempPanel.Labels[i]).Name.ToUpper() == "LABEL_CB_EXECJOB")
                        {
                            lbl_kvitter_korrAO = (cJTLabel)tempPanel.Labels[i];
                            this.lbl_kvitter_korrAO.Visible = false;
                        }
                    }
                    // PABEGYNT_DATO is read when TAB1 is left in an EXECUTEJOB wizard, and DATO
                    // when TAB1 is left in a DEFECT or NONCONF wizard.
                    for (int i = 0; i < tempPanel.DateEdits.Count; i++)
                    {
                        if (((cJTDateEdit)tempPanel.DateEdits[i]).Name.ToUpper() == "PABEGYNT_DATO")
                        {
                            this.dt_exeDate = (cJTDateEdit)tempPanel.DateEdits[i];
                        }
                        if (((cJTDateEdit)tempPanel.DateEdits[i]).Name.ToUpper() == "DATO")
                        {
                            this.dt_defectDate = (cJTDateEdit)tempPanel.DateEdits[i];
                        }
                    }
                    // The reading lookup and reading date are taken only from the reading page;
                    // ValidateForm and NextCondParam depend on them.
                    if (s_fieldname == "TILST_AVL")
                    {
                        if (tempPanel.LookupEdits != null)
                        {
                            for (int i = 0; i < tempPanel.LookupEdits.Count; i++)
                            {
                                if (((cJTLookUpEdit)tempPanel.LookupEdits[i]).Name.ToUpper() == "VERDI_STRING")
                                {
                                    this.com_cond = (cJTLookUpEdit)tempPanel.LookupEdits[i];
                                }
                            }
                        }
                        if (tempPanel.DateEdits != null)
                        {
                            for (int i = 0; i < tempPanel.DateEdits.Count; i++)
                            {
                                if (((cJTDateEdit)tempPanel.DateEdits[i]).Name.ToUpper() == "AVLEST_DATO")
                                {
                                    this.dt_cond = (cJTDateEdit)tempPanel.DateEdits[i];
                                }
                            }
                        }
                    }

                    // The first chart page supplies the chart type lookup, chart name and object
                    // id that navigation reads when this page is left.
                    if (s_fieldname == "TAB1_CHARTDP")
                    {
                        if (tempPanel.LookupEdits != null)
                        {
                            for (int i = 0; i < tempPanel.LookupEdits.Count; i++)
                            {
                                if (((cJTLookUpEdit)tempPanel.LookupEdits[i]).Name.ToUpper() == "TYPE")
                                {
                                    this.com_chart = (cJTLookUpEdit)tempPanel.LookupEdits[i];
                                }
                            }
                        }
                        if (tempPanel.TextControlsVal != null)
                        {
                            for (int i = 0; i < tempPanel.TextControlsVal.Count; i++)
                            {
                                if (((cJTTextEdit)tempPanel.TextControlsVal[i]).Name.ToUpper() == "KURVENAVN")
                                {
                                    this.txb_chartname = (cJTTextEdit)tempPanel.TextControlsVal[i];
                                }
                            }
                        }
                        if (tempPanel.ButtonEdits != null)
                        {
                            for (int i = 0; i < tempPanel.ButtonEdits.Count; i++)
                            {
                                if (((cJTCodeTextEdit)tempPanel.ButtonEdits[i]).Name.ToUpper() == "UTS_OBJECTID")
                                {
                                    this.txb_u_objid = (cJTCodeTextEdit)tempPanel.ButtonEdits[i];
                                }
                            }
                        }
                    }
                    // If this page also has a TYPE lookup it replaces the one stored from the
                    // first chart page, because pages are built in sort order. The other lookups
                    // feed the series inserted at Finish.
                    if (s_fieldname == "TAB2_POINTS")
                    {
                        if (tempPanel.LookupEdits != null)
                        {
                            for (int i = 0; i < tempPanel.LookupEdits.Count; i++)
                            {
                                if (((cJTLookUpEdit)tempPanel.LookupEdits[i]).Name.ToUpper() == "TYPE")
                                {
                                    this.com_chart = (cJTLookUpEdit)tempPanel.LookupEdits[i];
                                }
                                if (((cJTLookUpEdit)tempPanel.LookupEdits[i]).Name.ToUpper() == "BOLT")
                                {
                                    this.com_bolt = (cJTLookUpEdit)tempPanel.LookupEdits[i];
                                }
                                if (((cJTLookUpEdit)tempPanel.LookupEdits[i]).Name.ToUpper() == "LEKKASJE")
                                {
                                    this.com_lekk = (cJTLookUpEdit)tempPanel.LookupEdits[i];
                                }
                                if (((cJTLookUpEdit)tempPanel.LookupEdits[i]).Name.ToUpper() == "PORE")
                                {
                                    this.com_pore = (cJTLookUpEdit)tempPanel.LookupEdits[i];
                                }
                                if (((cJTLookUpEdit)tempPanel.LookupEdits[i]).Name.ToUpper() == "VANNSTAND")
                                {
                                    this.com_vannst = (cJTLookUpEdit)tempPanel.LookupEdits[i];
                                }
                                if (((cJTLookUpEdit)tempPanel.LookupEdits[i]).Name.ToUpper() == "NEDBOR")
                                {
                                    this.com_nedbor = (cJTLookUpEdit)tempPanel.LookupEdits[i];
                                }
                            }
                        }
                        if (tempPanel.ListBoxes != null)
                        {
                            for (int i = 0; i < tempPanel.ListBoxes.Count; i++)
                            {
                                if (((cJTListBox)tempPanel.ListBoxes[i]).Name.ToUpper() == "BOLTER")
                                {
                                    this.lob_bolter = (cJTListBox)tempPanel.ListBoxes[i];
                                }
                            }
                        }
                        if (tempPanel.CheckEdits != null)
                        {
                            for (int i = 0; i < tempPanel.CheckEdits.Count; i++)
                            {
                                if (((cJTCheckEdit)tempPanel.CheckEdits[i]).Name.ToUpper() == "SETNING")
                                {
                                    this.cb_setning = (cJTCheckEdit)tempPanel.CheckEdits[i];
                                }
                                if (((cJTCheckEdit)tempPanel.CheckEdits[i]).Name.ToUpper() == "RADIELL")
                                {
                                    this.cb_normal = (cJTCheckEdit)tempPanel.CheckEdits[i];
                                }
                                if (((cJTCheckEdit)tempPanel.CheckEdits[i]).Name.ToUpper() == "TANGENTIELL")
                                {
                                    this.cb_parallell = (cJTCheckEdit)tempPanel.CheckEdits[i];
                                }
                            }
                        }
                    }

                    // The import page supplies the file, the object id, the type to import and the
                    // two option boxes that are read when the page is left.
                    if (s_fieldname == "TAB1_IMPORTONE")
                    {
                        if (tempPanel.ButtonEdits != null)
                        {
                            for (int i = 0; i < tempPanel.ButtonEdits.Count; i++)
                            {
                                if (((cJTCodeTextEdit)tempPanel.ButtonEdits[i]).Name.ToUpper() == "IMPORTFILE")
                                {
                                    this.txb_importfile = (cJTCodeTextEdit)tempPanel.ButtonEdits[i];
                                }
                                // The import page is preset with the node code of the node the
                                // wizard was opened from.
                                if (((cJTCodeTextEdit)tempPanel.ButtonEdits[i]).Name.ToUpper() == "IMPDAMPART")
                                {
                                    ((cJTCodeTextEdit)tempPanel.ButtonEdits[i]).EditValue = this.wiznode.NodeCode;
                                }
                            }
                        }
                        // This loop has no null check on ButtonEdits, unlike the loop above it.
                        for (int i = 0; i < tempPanel.ButtonEdits.Count; i++)
                        {
                            if (((cJTCodeTextEdit)tempPanel.ButtonEdits[i]).Name.ToUpper() == "OBJID")
                            {
                                this.txb_objid = (cJTCodeTextEdit)tempPanel.ButtonEdits[i];
                            }
                        }
                        if (tempPanel.LookupEdits != null)
                        {
                            for (int i = 0; i < tempPanel.LookupEdits.Count; i++)
                            {
                                if (((cJTLookUpEdit)tempPanel.LookupEdits[i]).Name.ToUpper() == "PARAMNR")
                                {
                                    this.com_typetoimport = (cJTLookUpEdit)tempPanel.LookupEdits[i];
                                }
                            }
                        }
                        // The two option boxes are searched in separate passes; if a box is
                        // missing its field stays null.
                        if (tempPanel.CheckEdits != null)
                        {
                            for (int i = 0; i < tempPanel.CheckEdits.Count; i++)
                            {
                                if (((cJTCheckEdit)tempPanel.CheckEdits[i]).Name.ToUpper() == "AUTOGENERATE")
                                {
                                    this.cb_autogen = (cJTCheckEdit)tempPanel.CheckEdits[i];
                                }
                            }
                            for (int i = 0; i < tempPanel.CheckEdits.Count; i++)
                            {
                                if (((cJTCheckEdit)tempPanel.CheckEdits[i]).Name.ToUpper() == "REPLACEMEASUREVALUE")
                                {
                                    this.cb_replace = (cJTCheckEdit)tempPanel.CheckEdits[i];
                                }
                            }
                        }
                    }

                    // Controls named with the DYNAMIC_ or DYNAMICHEIGHT_ prefix fill their panel.
                    // The length checks keep Substring from going past the end of shorter names.
                    foreach (Control temp_panel_cont in tempPanel.Controls)
                    {
                        // For example a control named DYNAMIC_GRID is docked to fill, while one
                        // named DYNAMIC of length 7 is left alone.
                        if (temp_panel_cont.Name.Length > 8 && temp_panel_cont.Name.Substring(0, 8) == "DYNAMIC_")
                        {
                            temp_panel_cont.Dock = DockStyle.Fill;
                        }
                        else if (temp_panel_cont.Name.Length > 14 && temp_panel_cont.Name.Substring(0, 14) == "DYNAMICHEIGHT_")
                        {
                            temp_panel_cont.Dock = DockStyle.Fill;
                        }
                    }

                    // The panel is first sized from its own work area, with 10 extra pixels of
                    // height, and then docked to fill the page.
                    tempPanel.Location = new System.Drawing.Point(0, 0);
                    tempPanel.Size = new System.Drawing.Size(tempPanel.WorkWidth, tempPanel.WorkHeight + 10);
                    tempPanel.Dock = DockStyle.Fill;
                    // Height is set from the panel width and width from the panel height. Later
                    // code compares page width to the wizard width and the constructor resizes
                    // panels again, so any change here affects the whole layout.
                    tempPage.Height = tempPanel.Width;
                    tempPage.Width = tempPanel.Height;

                    if (tempPage.Width > this.wizardControl1.Width - 50)
                    {
                        this.wizardControl1.Width = tempPage.Width + 50;
                    }

                    // The size and margin check above runs for held-back and empty panels as well.
                    if (tempPanel.Controls.Count > 0)
                    {
                        // A defect panel in a wizard that is not itself TILST_FEIL is held back
                        // and only attached to its page when a reading goes over its limit. Panels
                        // with no controls are never attached.
                        if (s_fieldname == "TILST_FEIL" && s_fieldname != this.s_wizardtype)
                        {
                            this.pan_defect = tempPanel;
                        }
                        else
                        {
                            tempPage.Controls.Add(tempPanel);
                        }
                    }
                    // Binding is done on every panel, including the held-back defect panel and
                    // empty panels.
                    tempPanel.UpdatePanelBinding(dbval_object.DSObject);
                }
            }
        }

        /// <summary>
        /// Picking a plant moves straight on to the next page.
        /// </summary>
        private void temp_jtrowselected(object sender, EventArgs e)
        {
            // The index is raised by one from the current page.
            this.wizardControl1.SelectedPageIndex++;
        }
        private void cb_kvitter_korrAO_CheckStateChanged(object sender, EventArgs e)
        {
            // The flag follows the box on every change, including the forced uncheck done when
            // RETTET is cleared.
            if (this.cb_kvitter_korrAO.Checked)
            {
                this.b_kvitter_korrAO = true;
            }
            else
            {
                this.b_kvitter_korrAO = false;
            }
        }
        /// <summary>
        /// The option to confirm the corrective work order is shown only when module TEKOK is not
        /// active. Unchecking the create box also clears the confirm box so that no hidden
        /// selection stays in effect.
        /// </summary>
        private void cb_opprett_korrAO_CheckStateChanged(object sender, EventArgs e)
        {
            // With module TEKOK active the confirm box stays hidden and b_kvitter_korrAO keeps its
            // last value.
            if (!cStartData.CheckModule("TEKOK"))
            {
                if (this.cb_opprett_korrAO.Checked)
                {
                    this.cb_kvitter_korrAO.Visible = true;
                    this.lbl_kvitter_korrAO.Visible = true;
                }
                else
                {
                    // Clearing Checked fires cb_kvitter_korrAO_CheckStateChanged, which resets
                    // b_kvitter_korrAO to false.
                    this.cb_kvitter_korrAO.Checked = false;
                    this.cb_kvitter_korrAO.Visible = false;
                    this.lbl_kvitter_korrAO.Visible = false;
                }
            }
        }

        /// <summary>
        /// Reads the TABPAGE rows for variant s_var, sorted by sortering, and adds a page for each
        /// row whose module is active. A field named WIZ_&lt;x&gt; expands in place into the pages
        /// of variant &lt;x&gt;, so nested variants keep their position in the sort order. The
        /// largest hoyde and bredde seen become the common page size.
        /// </summary>
        private void GetPages(string s_var)
        {
            // This local hides the field of the same name; errors end up here and are not shown or
            // passed back, so a failing query simply leaves fewer pages.
            string s_status = "OK";
            try
            {

                // A new DataSet per call, so nested calls for WIZ_ rows do not share rows with the
                // caller.
                DataSet temp_ds = new DataSet();
                // Titles and tooltips are fetched for every language; the one used is picked later
                // by LangSuffix.
                string s_tabfield = "ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, feltnavn, felttype, sortering, modul, hoyde, bredde";
                // KonfTableSuffix selects which copy of the configuration table is read.
                string s_tab = "select " + s_tabfield + " from objektledetekster" + cStartData.KonfTableSuffix;
                // Quotes in the owner and variant are doubled so that they stay inside the SQL
                // string literals.
                string s_filter = " brukerid = '" + cStartData.DBOwner.ToUpper().Replace("'", "''") + "'" +
                                  " and felttype = 'TABPAGE'  and vis <> 'N'" +
                                  " and kategori = 'WIZARD' and nivaa = 1" +
                                  " and variant = '" + s_var.Replace("'", "''") + "'" +
                                  " and skjermopplosning = 'DEFAULT'";
                // Rows come back sorted by sortering, and the DefaultView below keeps that order,
                // so pages are added in that order.
                string s_sort = " order by sortering";
                // The configuration query returns a status string; anything other than "OK" is
                // turned into a DatabaseException and ends the whole call.
                s_status = this.activeconn.GetConfigDataSet(temp_ds, "objektledetekster", s_tab, s_filter, s_sort);
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                // No rows for the variant means no pages are added; the constructor then reports
                // NoWizard if no other variant added any.
                if (temp_ds.Tables["objektledetekster"].Rows.Count > 0)
                {
                    // Rows are walked in order, and a WIZ_ row is expanded at its own position
                    // before the next row is read.
                    foreach (DataRowView temp_rowview in temp_ds.Tables["objektledetekster"].DefaultView)
                    {
                        DataRow temprow = temp_rowview.Row;
                        // A row whose module is not active is skipped entirely, and for a WIZ_ row
                        // that drops the whole nested variant.
                        if (cStartData.CheckModule(temprow["modul"].ToString()))
                        {
                            string s_fieldname = temprow["feltnavn"].ToString();
                            try
                            {
                                // A size value that is not a number is ignored and the defaults
                                // stay in place.
                                if (temprow["hoyde"].ToString().Length > 0)
                                {
                                    // For example hoyde values 300 and 450 across all rows leave
                                    // i_height at 450; a smaller value never lowers it.
                                    int i_h = System.Convert.ToInt32(temprow["hoyde"]);
                                    if (i_h > this.i_height) this.i_height = i_h;
                                }
                                if (temprow["bredde"].ToString().Length > 0)
                                {
                                    int i_w = System.Convert.ToInt32(temprow["bredde"]);
                                    if (i_w > this.i_width) this.i_width = i_w;
                                }

                            }
                            catch
                            {
                            }
                            // The Length test keeps a field name of exactly "WIZ_" from being
                            // expanded; it becomes a page of that name.
                            if (s_fieldname.Length > 4 && s_fieldname.Substring(0, 4) == "WIZ_")
                            {
                                // For example WIZ_ABC reads the pages of variant ABC, and each of
                                // those pages is built with ABC as its panel variant.
                                this.GetPages(s_fieldname.Substring(4));
                                // A null field name marks an expanded WIZ_ row so that it does not
                                // also become a page of its own.
                                s_fieldname = null;
                            }
                            if (s_fieldname != null)
                            {
                                // The title and description columns are chosen by the language
                                // suffix, so the suffix must match one of the six columns listed
                                // in s_tabfield.
                                this.AddOnePage(s_var, s_fieldname, temprow["ledetekst_" + cStartData.LangSuffix].ToString(), temprow["tooltip_" + cStartData.LangSuffix].ToString());
                            }
                        }
                    }
                }
            }
            catch (DatabaseException excep)
            {
                // The message goes to the local status only and is not shown.
                s_status = excep.DatabaseMessage;
            }
            catch (Exception excep)
            {
                s_status = excep.Message;
            }
        }

        /// <summary>
        /// All constructors lead to the last overload, with row index 0 and no table name when none
        /// is given.
        /// </summary>
        public cJTDevExWizard(DatabaseHandler conn, string s_t, cObject dbval)
            : this(conn, s_t, null, dbval, 0)
        {
        }
        /// <summary>
        /// The node-based constructor passes no object, so the type switch must create one.
        /// </summary>
        public cJTDevExWizard(DatabaseHandler conn, string s_t, cNodeType jtnode)
            : this(conn, s_t, jtnode, null, 0)
        {
        }
        /// <summary>
        /// This overload adds a null table name, which TILST_FEIL replaces with the base condition
        /// table.
        /// </summary>
        public cJTDevExWizard(DatabaseHandler conn, string s_t, cNodeType jtnode, cObject dbval, int i_dsindex)
            : this(conn, s_t, jtnode, dbval, i_dsindex, null)
        {
        }
        /// <summary>
        /// Creates the business object for the wizard type, builds the wizard control, adds the
        /// configured pages and sizes the form. On error the message is shown, the controls are
        /// cleared and DialogResult is set to Cancel; the form itself is not closed here.
        /// </summary>
        public cJTDevExWizard(DatabaseHandler conn, string s_t, cNodeType jtnode, cObject dbval, int i_dsindex, string s_intablename)
        {
            // Local status used for the ExecuteJob result; it does not change WizardStatus.
            string s_status = "OK";
            // Set only for the generic ISY type, whose NewObject call waits until pages and ribbon
            // exist.
            bool b_defaultDialog = false;
            this.activeconn = conn;
            this.s_wizardtype = s_t;
            // The passed object is used only by types that do not replace it below, such as
            // TILST_FEIL.
            if (dbval != null)
            {
                this.dbval_object = dbval;
                this.wiznode = new cNodeType();
            }
            try
            {
                // The type decides the object, the node, the window title and, for job types, the
                // condition table that controls the reading pages.
                switch (s_wizardtype)
                {
                    case "DEFECT":
                        this.dbval_object = new cDefect(activeconn);
                        // DEFECT and NONCONF create a new defect object that differs only in
                        // category, "F" or "A", which FinishClick later checks before starting job
                        // execution.
                        this.dbval_object.NewObject("0", "F", null);
                        this.wiznode = new cNodeType();
                        this.wiznode.NodeType = "DEFECT";
                        this.wiznode.ObjectCategory = "F";
                        this.Text = cJTApplicationText.GetUserMessage("REGDEFECT");
                        break;
                    case "NONCONF":
                        this.dbval_object = new cDefect(activeconn);
                        this.dbval_object.NewObject("0", "A", null);
                        this.wiznode = new cNodeType();
                        this.wiznode.NodeType = "NONCONF";
                        this.wiznode.ObjectCategory = "A";
                        this.Text = cJTApplicationText.GetUserMessage("REGNONCONF");
                        break;
                    // Utfør jobb fra objekt (jobordre)
                    case "EXECUTEJOB":
                        // Both job types need update rights on jobordre and the user flag for
                        // closing jobs; otherwise the wizard fails with NOPRIVTASK.
                        if (cStartData.CheckUpdatePriv("jobordre") && cStartData.UserCloseJob)
                        {
                            // The job is loaded from the node code of the passed node.
                            this.dbval_object = new cJob(this.activeconn, jtnode.NodeCode, false);
                            // EXECUTEJOB starts execution of the job at once, before any page is
                            // shown; JOBEVENT_EXECUTE skips this call but from then on behaves as
                            // EXECUTEJOB.
                            s_status = ((cJob)this.dbval_object).ExecuteJob();
                            if (s_status != "OK") { throw new DatabaseException(s_status); }
                            // The job's condition table name decides in AddOnePage whether the
                            // reading and defect pages are kept.
                            this.s_condtable = ((cJob)this.dbval_object).ConditionExists;
                            this.wiznode = jtnode;
                            this.Text = cJTApplicationText.GetUserMessage("EXECUTEJOB");
                        }
                        else
                        {
                            throw new DatabaseException(cJTApplicationText.GetUserMessage("NOPRIVTASK"));
                        }
                        break;
                    // Utfør jobb fra hendelse
                    case "JOBEVENT_EXECUTE":
                        if (cStartData.CheckUpdatePriv("jobordre") && cStartData.UserCloseJob)
                        {
                            // Same setup as EXECUTEJOB without the ExecuteJob call.
                            this.dbval_object = new cJob(this.activeconn, jtnode.NodeCode, false);
                            this.s_condtable = ((cJob)this.dbval_object).ConditionExists;
                            this.wiznode = jtnode;
                            this.Text = cJTApplicationText.GetUserMessage("EXECUTEJOB");
                            // The type is rewritten so that page configuration and later checks
                            // treat this as EXECUTEJOB.
                            this.s_wizardtype = "EXECUTEJOB";
                        }
                        else
                        {
                            throw new DatabaseException(cJTApplicationText.GetUserMessage("NOPRIVTASK"));
                        }
                        break;
                    case "TILST_FEIL":
                        // Without a given table name the base condition table is used. The
                        // position is set before the pages are built, so the panels open on row
                        // i_dsindex.
                        if (s_intablename != null) { s_condtable = s_intablename; }
                        else
                            s_condtable = "t161tilstander_verdi";
                        this.i_cond_ind = i_dsindex;
                        // The binding position uses the passed object's DataSet, so TILST_FEIL
                        // needs a non-null object.
                        this.BindingContext[this.dbval_object.DSObject, this.s_condtable].Position = this.i_cond_ind;
                        break;
                    case "CHARTDP":
                        this.dbval_object = new cMDChartProperty(activeconn);
                        // CHARTDP creates the chart object at once for the passed node.
                        this.dbval_object.NewObject(jtnode.NodeCode, "", jtnode);
                        this.wiznode = jtnode;
                        this.Text = cJTApplicationText.GetUserMessage("NEWCHART");
                        break;
                    case "CHARTDPMIN":
                        // CHARTDPMIN creates the chart object without NewObject; that call waits
                        // until the first page gives the node id.
                        this.dbval_object = new cMDChartProperty(activeconn);
                        this.wiznode = jtnode;
                        this.Text = cJTApplicationText.GetUserMessage("NEWCHART");
                        break;
                    case "IMPORTONE":
                        // Both import types use a condition object and differ here only in the
                        // variant of pages read.
                        this.dbval_object = new cCondition(activeconn);
                        this.wiznode = jtnode;
                        this.Text = cJTApplicationText.GetUserMessage("IMPORTONE");
                        break;
                    case "PLANTCARD":
                        // PLANTCARD sets no node and no title; FinishClick builds its own nodes
                        // from the selected plants.
                        this.dbval_object = new cObject(activeconn);
                        break;
                    case "IMPMINSIDE":
                        this.dbval_object = new cCondition(activeconn);
                        this.wiznode = jtnode;
                        this.Text = cJTApplicationText.GetUserMessage("IMPORTONE");
                        break;
                    default:
                        {
                            // Types that start with ISYE get an ISYE object. Any other unknown
                            // type gets an ISY object whose NewObject is called only after the
                            // pages exist.
                            if (s_wizardtype.StartsWith("ISYE")) //ISY Equipment
                            {
                                // The type name is passed on, so the object knows which ISYE
                                // variant it serves.
                                this.dbval_object = new cISYEObject(activeconn, null, null, s_wizardtype);
                            }
                            else
                            {
                                this.dbval_object = new cISYObject(activeconn, s_wizardtype);
                                // NewObject is deferred to after page building for this type.
                                b_defaultDialog = true;
                            }
                            break;
                        }
                }
                // The ribbon form is set up before the wizard control is added.
                InitializeRibbonForm("LOVSTD");

                System.ComponentModel.ComponentResourceManager cJTHistoryWizard = new System.ComponentModel.ComponentResourceManager(typeof(cHistoryWizard));
                this.wizardControl1 = new DevExpress.XtraWizard.WizardControl();
                this.welcomeWizardPage1 = new DevExpress.XtraWizard.WelcomeWizardPage();
                this.completionWizardPage1 = new DevExpress.XtraWizard.CompletionWizardPage();

                // The wizard shows the application icon and main name in its header.
                this.wizardControl1.HeaderImage = cFDVImageRes.GetJTImage("AppIcon1");
                this.wizardControl1.Controls.Add(this.welcomeWizardPage1);
                this.wizardControl1.Name = "wizardControl1";
                this.wizardControl1.Text = cStartData.JTAppMainName;
                // FinishClick saves; SelectedPageChanging carries out all per-step checks and
                // loading.
                this.wizardControl1.FinishClick += new System.ComponentModel.CancelEventHandler(this.wizardControl1_FinishClick);
                // Page-change handling is attached before pages are added.
                this.wizardControl1.SelectedPageChanging += new DevExpress.XtraWizard.WizardPageChangingEventHandler(this.wizardControl1_SelectedPageChanging);

                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                // This starting size is replaced after GetPages from the largest configured page
                // size.
                this.ClientSize = new System.Drawing.Size(600, 400);
                this.Controls.Add(this.wizardControl1);
                this.Name = "cJTWizard";
                this.StartPosition = FormStartPosition.CenterScreen;
                // Layout is resumed before GetPages adds the pages.
                this.ResumeLayout(false);


                // GetPages uses s_wizardtype after the JOBEVENT_EXECUTE rewrite, so both job types
                // read the EXECUTEJOB pages.
                GetPages(s_wizardtype);
                // The form gets a 100-pixel margin beyond the largest configured page size.
                this.ClientSize = new System.Drawing.Size(this.i_width+100, this.i_height + 100);

                // Each non-empty page's first control is sized to the common page size; the
                // held-back defect panel gets the same size inside the loop.
                for (int i = 0; i < this.wizardControl1.Pages.Count; i++)
                {
                    if (this.wizardControl1.Pages[i].Controls.Count > 0)
                    {
                        // Assumes the first control of every non-empty page is a cJTPanelControl.
                        cJTPanelControl tempCont = (cJTPanelControl)this.wizardControl1.Pages[i].Controls[0];
                        tempCont.Height = this.i_height;
                        tempCont.Width = this.i_width;
                    }
                    if (this.pan_defect != null)
                    {
                        this.pan_defect.Height = this.i_height;
                        this.pan_defect.Width = this.i_width;
                    }
                }
                // A wizard with at least one page gets its last-page handlers, the ribbon and, for
                // generic ISY types, a new object.
                if (this.wizardControl1.Pages.Count > 0)
                {
                    // On the last page every check box whose name starts with cb_ gets the same
                    // handler, so its choice can be checked during input and acted on at Finish.
                    if (this.wizardControl1.Pages[this.wizardControl1.Pages.Count - 1].Controls.Count == 1)
                    {
                        // Only a last page with exactly one control is handled here; FinishClick
                        // applies the same test before running events.
                        cJTPanelControl temp = (cJTPanelControl)this.wizardControl1.Pages[this.wizardControl1.Pages.Count - 1].Controls[0];
                        if (temp.Controls.Count > 0)
                        {
                            foreach (Control temp_con in temp.Controls)
                            {
                                if (temp_con.Name.Length > 3 && temp_con.Name.ToLower().Substring(0, 3) == "cb_")
                                {
                                    ((cJTCheckEdit)temp_con).CheckedChanged += new System.EventHandler(this.cJTWizard_CheckedChanged);
                                }
                            }
                            // The TILST_FEIL wizard loads its last panel for the condition row
                            // picked by i_dsindex.
                            if (s_wizardtype == "TILST_FEIL")
                            {
                                ((cDetPanel)temp).UpdatePanelData(this.dbval_object.DSObject.Tables[this.s_condtable].Rows[this.i_cond_ind]["tilst_objectid"].ToString(), "T", "");
                            }

                        }
                    }
                    // The ribbon is added only when the wizard has pages.
                    AddRibbon();
                    if (b_defaultDialog)
                    {
                        // The generic ISY object is created only after the panels are bound.
                        this.dbval_object.NewObject(null, s_wizardtype, null);
                    }
                }
                else
                {
                    // When no page is configured the wizard reports NoWizard through WizardStatus
                    // and closes as Cancel.
                    this.s_status = "NoWizard";
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    this.Close();
                }
                // Import wizards always open at 400x550, whatever the configured page size.
                if (this.s_wizardtype == "IMPORTONE" || this.s_wizardtype == "IMPMINSIDE")
                {
                    this.ClientSize = new System.Drawing.Size(400, 550);
                }
                // The size is stored only after all resizing, including the fixed 400x550 for
                // import, so the import steps can return to it.
                this.i_default_form_height = this.Height;
                this.i_default_form_width = this.Width;
            }
            catch (DatabaseException excep)
            {
                // Database errors are shown with their database text; other errors go through the
                // general exception handling below.
                FDVUserMessage.cUserMessage.ShowMessage(excep.DatabaseMessage, cStartData.JTFormTitle);
                // Removing all controls leaves an empty form, and the caller has to check
                // DialogResult before showing it.
                this.Controls.Clear();
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
            catch (Exception excep)
            {
                FDVUserMessage.cUserMessage.ExceptionHandling(excep);
                this.Controls.Clear();
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }
        /// <summary>
        /// The popup gets the whole DataSet each time it opens, so it sees current, unsaved rows.
        /// </summary>
        private void cDefectForm_jtpopupeditpopup(object sender, EventArgs e)
        {
            ((cJTPopupContainerEdit)sender).SetDataSet(this.dbval_object.DSObject);
        }
        private void cJTWizard_CheckedChanged(object sender, EventArgs e)
        {
            // Only the cb_execjob box is checked; the other cb_ boxes on the last page pass
            // through unchanged.
            if (((Control)sender).Name.ToLower() == "cb_execjob" && ((cJTCheckEdit)sender).Checked)
            {
                // Confirming the job is refused unless the defect's rettet flag is "J"; the box is
                // unchecked again with a message.
                if (((cDefect)this.dbval_object).DSObject.Tables["t119feil"].Rows[0]["rettet"].ToString() != "J")
                {
                    // The message is shown first, then the box is unchecked, which fires this
                    // handler again with Checked false and does nothing.
                    FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JOBNOTEXIST"), cStartData.JTFormTitle);
                    ((cJTCheckEdit)sender).Checked = false;
                }
            }
        }

        private void UpdateConditionData(cDetPanel pan_det)
        {
            foreach (Control temp_cont in pan_det.Controls)
            {
                if (temp_cont.Name == "DEFECTACTION")
                {
                }
            }
        }

        /// <summary>
        /// Returns "OK", a validation or error message, or a limit status from CheckValue such as
        /// "OVERLIMIT", which the caller handles apart from errors.
        /// </summary>
        public string ValidateForm(cDetPanel pan_detpanel, string s_page)
        {
            // Starts as "OK", so a null panel or a page other than the two condition pages passes
            // after the panel check.
            string s_result = "OK";
            try
            {
                if (pan_detpanel != null)
                {
                    // Panel validation runs first; any failure is thrown and turned into the "New"
                    // event message below.
                    s_result = pan_detpanel.ValidateDetPanel();
                    if (s_result != "OK")
                    {
                        throw new cValidateFormException(s_result);
                    }
                    // On the reading page the current row gets its value and limit status, which
                    // decides whether navigation shows the defect page.
                    if (s_page == "TILST_AVL")
                    {
                        // Whichever type-specific editor is on the panel supplies the value for
                        // the hidden VERDI box.
                        if (this.com_cond != null && pan_detpanel.Controls.Contains(this.com_cond))
                        {
                            // Only one editor is on the panel at a time, so at most one branch
                            // applies; with none, VERDI keeps its own value.
                            this.txb_condreading.EditValue = this.com_cond.EditValue;
                        }
                        else if (this.num_cond != null && pan_detpanel.Controls.Contains(this.num_cond))
                        {
                            this.txb_condreading.EditValue = this.num_cond.EditValue;
                        }
                        else if (this.chr_cond != null && pan_detpanel.Controls.Contains(this.chr_cond))
                        {
                            this.txb_condreading.EditValue = this.chr_cond.EditValue;
                        }
                        // A reading without a date gets the current time, written back at once,
                        // but the page still fails once so the user sees the date that was filled
                        // in.
                        if (this.txb_condreading.EditValue.ToString().Length > 0 && this.dt_cond.EditValue.ToString().Length == 0)
                        {
                            this.dt_cond.EditValue = DateTime.Now;
                            this.dt_cond.DataBindings[0].WriteValue();
                            throw new cValidateFieldException(cJTApplicationText.GetUserMessage("MISSINGDATE"));
                        }

                        // Writing straight to the DataRow keeps the value on row i_cond_ind even
                        // when the binding position is elsewhere.
                        this.dbval_object.DSObject.Tables[this.s_condtable].Rows[this.i_cond_ind]["verdi"] =
                            this.txb_condreading.EditValue;
                        // The limit check result is stored on the row so that backward navigation
                        // can tell whether a defect page belongs to it.
                        s_result = cCondition.CheckValue(this.activeconn,
                            cFunctions.ObjectIdToString(this.dbval_object.DSObject.Tables[this.s_condtable].Rows[this.i_cond_ind]["tilst_objectid"]),
                            cFunctions.ObjectIdToString(this.dbval_object.DSObject.Tables[this.s_condtable].Rows[this.i_cond_ind]["verdi"]));
                        this.dbval_object.DSObject.Tables[this.s_condtable].Rows[this.i_cond_ind]["limitstatus"] = s_result;

                    }
                    else if (s_page == "TILST_FEIL")
                    {
                        UpdateConditionData(pan_detpanel);
                    }
                }
            }
            catch (cValidateFormException exp)
            {
                // cValidateFormException comes from panel validation; cValidateFieldException
                // covers the missing-date case, and any other exception returns its message.
                s_result = exp.GetJTEventMessage("New");
            }
            catch (cValidateFieldException exp)
            {
                s_result = exp.DatabaseMessage;
            }
            catch (Exception exp)
            {
                s_result = exp.Message;
            }
            return s_result;
        }
        private cJTMemoEdit txb_exe_txt;
        private ContextMenuStrip exe_txt_men;

        /// <summary>
        /// Fills the execution text with the standard text from jt_kunde, replacing what was typed;
        /// null in the column becomes an empty string.
        /// </summary>
        private void exe_txt_men_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Nothing happens if no KVITTERT_TEKST memo was found.
            if (this.txb_exe_txt != null)
            {
                string s_strvalue = "";
                // The NVL wrapper makes a null column come back as an empty string. The query has
                // no filter, so the value comes from whatever row jt_kunde returns.
                this.activeconn.GetText("select " + isyDBC.isyNvl("STDEXECUTIONTXT", "''") + " from jt_kunde", ref s_strvalue);
                this.txb_exe_txt.EditValue = s_strvalue;
            }
        }

        private int i_default_form_height;
        private int i_default_form_width;

        /// <summary>
        /// Returns true when the points page is missing a required choice: no bolt selected for the
        /// bolt-based chart types, or none of the three direction boxes checked for TRDF. The last
        /// cDetPanel on the page is the one checked.
        /// </summary>
        private bool CheckListBox(WizardPage wiz_page, string s_charttype)
        {
            // The last cDetPanel found on the page is the one checked, as in HideFields.
            string s_value = string.Empty;
            cDetPanel pan_page = null;
            bool b_result = false;

            try
            {
                // Every control of the page is cast to cDetPanel; a control of another type throws
                // and ends in the catch, which shows the message and returns false.
                for (int i = 0; i < wiz_page.Controls.Count; i++)
                {
                    pan_page = (cDetPanel)wiz_page.Controls[i];
                }
                if (pan_page != null)
                {
                    // Only the bolt-based chart types need a bolt; for other types the method
                    // returns false.
                    if (s_charttype == "PLAN" || s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "RELS" || s_charttype == "TRDF")
                    {
                        for (int i = 0; i < pan_page.ListBoxes.Count; i++)
                        {
                            if (((cJTListBox)pan_page.ListBoxes[i]).Name.ToString() == "BOLTER")
                            {
                                // SelectedIndex -1 means no bolt is selected, which blocks leaving
                                // the points page.
                                if (((cJTListBox)pan_page.ListBoxes[i]).SelectedIndex == -1)
                                {
                                    b_result = true;
                                    return b_result;
                                }
                            }
                        }
                        // For TRDF one checked direction is enough; the order of the checks makes
                        // no difference.
                        if (s_charttype == "TRDF" && pan_page.ListBoxes.Count > 0)
                        {
                            bool b_check_checked = false;
                            if (this.cb_setning != null && this.cb_setning.Checked)
                            {
                                b_result = false;
                                b_check_checked = true;
                                return b_result;
                            }
                            if (this.cb_parallell != null && this.cb_parallell.Checked)
                            {
                                b_result = false;
                                b_check_checked = true;
                                return b_result;
                            }
                            if (this.cb_normal != null && this.cb_normal.Checked)
                            {
                                b_result = false;
                                b_check_checked = true;
                                return b_result;
                            }
                            if (!b_check_checked)
                            {
                                b_result = true; return b_result;
                            }

                        }
                    }
                }

            }
            catch (Exception exp)
            {
                FDVUserMessage.cUserMessage.ShowMessage(exp.Message, cStartData.JTFormTitle);
            }
            // false means the page may be left, also after an exception was shown.
            return b_result;
        }

        /// <summary>
        /// Shows on the points page only the inputs that the chosen chart type uses and hides the
        /// labels of everything else. Each visible input is marked mandatory and loaded for the
        /// current node. Only the last visible lookup is kept in com_chart.
        /// </summary>
        private void HideFields(WizardPage wiz_page, string s_charttype)
        {
            // The last control of the page is used as its panel.
            cDetPanel pan_page = null;
            string s_value = string.Empty;
            string s_name = string.Empty;

            // Visible inputs are given the mandatory back color, and most also get the Mandatory
            // flag.
            System.Drawing.Color mandatory_color = cJTWinLayout.Mandatory_BackColor;

            for (int i = 0; i < wiz_page.Controls.Count; i++)
            {
                pan_page = (cDetPanel)wiz_page.Controls[i];
            }
            if (pan_page != null)
            {
                // The three direction boxes and their labels are hidden for every chart type
                // except TRDF.
                for (int i = 0; i < pan_page.CheckEdits.Count; i++)
                {
                    if (s_charttype != "TRDF")
                    {
                        s_name = ((cJTCheckEdit)pan_page.CheckEdits[i]).Name.ToString();
                        if (s_name == "SETNING" || s_name == "RADIELL" || s_name == "TANGENTIELL")
                        {
                            ((cJTCheckEdit)pan_page.CheckEdits[i]).Visible = false;
                            // Labels are paired with inputs by the name LABEL_ followed by the
                            // input's name.
                            for (int j = 0; j < pan_page.Labels.Count; j++)
                            {
                                if (((cJTLabel)pan_page.Labels[j]).Name.ToString() == "LABEL_" + s_name)
                                {
                                    ((cJTLabel)pan_page.Labels[j]).Visible = false;
                                }
                            }
                        }
                    }
                }
                // For the bolt-based types the BOLTER list is the only visible list; for every
                // other type BOLTER is hidden and the other lists stay.
                for (int i = 0; i < pan_page.ListBoxes.Count; i++)
                {
                    if (s_charttype == "PLAN" || s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "RELS" || s_charttype == "TRDF")
                    {
                        s_name = ((cJTListBox)pan_page.ListBoxes[i]).Name.ToString();
                        if (s_name != "BOLTER")
                        {
                            ((cJTListBox)pan_page.ListBoxes[i]).Visible = false;
                            for (int j = 0; j < pan_page.Labels.Count; j++)
                            {
                                if (((cJTLabel)pan_page.Labels[j]).Name.ToString() == "LABEL_" + s_name)
                                {
                                    ((cJTLabel)pan_page.Labels[j]).Visible = false;
                                }
                            }
                        }
                        else
                        {
                            // The bolt list is reloaded for the current node, so with CHARTDPMIN
                            // it shows the bolts of the object id typed on the first page.
                            lob_chart = (cJTListBox)pan_page.ListBoxes[i];
                            lob_chart.UpdateData(this.wiznode.NodeCode);

                            // The list only gets the mandatory color; its required choice is
                            // enforced by CheckListBox instead of the Mandatory flag.
                            lob_chart.BackColor = mandatory_color;
                        }
                    }
                    else
                    {
                        s_name = ((cJTListBox)pan_page.ListBoxes[i]).Name.ToString();
                        if (s_name == "BOLTER")
                        {
                            ((cJTListBox)pan_page.ListBoxes[i]).Visible = false;
                            for (int j = 0; j < pan_page.Labels.Count; j++)
                            {
                                if (((cJTLabel)pan_page.Labels[j]).Name.ToString() == "LABEL_" + s_name)
                                {
                                    ((cJTLabel)pan_page.Labels[j]).Visible = false;
                                }
                            }
                        }

                    }
                }
                // Lookups kept per type: PORE keeps PORE, VANN keeps VANNSTAND, LEKK keeps
                // LEKKASJE, LOGN keeps LEKKASJE and NEDBOR, VOGP keeps PORE and VANNSTAND, VOGL
                // and VMOL keep VANNSTAND and LEKKASJE, SMOV keeps BOLT and VANNSTAND, VLON keeps
                // VANNSTAND, LEKKASJE and NEDBOR; other types leave all lookups as they are.
                for (int i = 0; i < pan_page.LookupEdits.Count; i++)
                {
                    // These kept lookups are the ones InsertAllChartDetails reads through
                    // com_pore, com_vannst, com_lekk, com_nedbor and com_bolt.
                    if (s_charttype == "PORE")
                    {
                        s_name = ((cJTLookUpEdit)pan_page.LookupEdits[i]).Name.ToString();
                        if (s_name != "PORE")
                        {
                            ((cJTLookUpEdit)pan_page.LookupEdits[i]).Visible = false;
                            for (int j = 0; j < pan_page.Labels.Count; j++)
                            {
                                if (((cJTLabel)pan_page.Labels[j]).Name.ToString() == "LABEL_" + s_name)
                                {
                                    ((cJTLabel)pan_page.Labels[j]).Visible = false;
                                }
                            }
                        }
                        else
                        {
                            // Each kept lookup is loaded for the node and marked mandatory; with
                            // two or three kept lookups com_chart ends on the last one in panel
                            // order.
                            com_chart = (cJTLookUpEdit)pan_page.LookupEdits[i];
                            com_chart.UpdateData(this.wiznode.NodeCode);
                            com_chart.BackColor = mandatory_color;
                            com_chart.Mandatory = true;
                        }
                    }
                    else if (s_charttype == "VANN")
                    {
                        s_name = ((cJTLookUpEdit)pan_page.LookupEdits[i]).Name.ToString();
                        if (s_name != "VANNSTAND")
                        {
                            ((cJTLookUpEdit)pan_page.LookupEdits[i]).Visible = false;
                            for (int j = 0; j < pan_page.Labels.Count; j++)
                            {
                                if (((cJTLabel)pan_page.Labels[j]).Name.ToString() == "LABEL_" + s_name)
                                {
                                    ((cJTLabel)pan_page.Labels[j]).Visible = false;
                                }
                            }
                        }
                        else
                        {
                            com_chart = (cJTLookUpEdit)pan_page.LookupEdits[i];
                            com_chart.UpdateData(this.wiznode.NodeCode);
                            com_chart.BackColor = mandatory_color;
                            com_chart.Mandatory = true;
                        }
                    }
                    else if (s_charttype == "LEKK")
                    {
                        s_name = ((cJTLookUpEdit)pan_page.LookupEdits[i]).Name.ToString();
                        if (s_name != "LEKKASJE")
                        {
                            ((cJTLookUpEdit)pan_page.LookupEdits[i]).Visible = false;
                            for (int j = 0; j < pan_page.Labels.Count; j++)
                            {
                                if (((cJTLabel)pan_page.Labels[j]).Name.ToString() == "LABEL_" + s_name)
                                {
                                    ((cJTLabel)pan_page.Labels[j]).Visible = false;
                                }
                            }
                        }
                        else
                        {
                            com_chart = (cJTLookUpEdit)pan_page.LookupEdits[i];
                            com_chart.UpdateData(this.wiznode.NodeCode);
                            com_chart.BackColor = mandatory_color;
                            com_chart.Mandatory = true;
                        }
                    }
                    else if (s_charttype == "LOGN")
                    {
                        // LOGN keeps two lookups, which InsertAllChartDetails turns into series 1
                        // and 2.
                        s_name = ((cJTLookUpEdit)pan_page.LookupEdits[i]).Name.ToString();
                        if (s_name != "LEKKASJE" && s_name != "NEDBOR")
                        {
                            ((cJTLookUpEdit)pan_page.LookupEdits[i]).Visible = false;
                            for (int j = 0; j < pan_page.Labels.Count; j++)
                            {
                                if (((cJTLabel)pan_page.Labels[j]).Name.ToString() == "LABEL_" + s_name)
                                {
                                    ((cJTLabel)pan_page.Labels[j]).Visible = false;
                                }
                            }
                        }
                        else
                        {
                            com_chart = (cJTLookUpEdit)pan_page.LookupEdits[i];
                            com_chart.UpdateData(this.wiznode.NodeCode);
                            com_chart.BackColor = mandatory_color;
                            com_chart.Mandatory = true;
                        }
                    }
                    else if (s_charttype == "VOGP")
                    {
                        s_name = ((cJTLookUpEdit)pan_page.LookupEdits[i]).Name.ToString();
                        if (s_name != "PORE" && s_name != "VANNSTAND")
                        {
                            ((cJTLookUpEdit)pan_page.LookupEdits[i]).Visible = false;
                            for (int j = 0; j < pan_page.Labels.Count; j++)
                            {
                                if (((cJTLabel)pan_page.Labels[j]).Name.ToString() == "LABEL_" + s_name)
                                {
                                    ((cJTLabel)pan_page.Labels[j]).Visible = false;
                                }
                            }
                        }
                        else
                        {
                            com_chart = (cJTLookUpEdit)pan_page.LookupEdits[i];
                            com_chart.UpdateData(this.wiznode.NodeCode);
                            com_chart.BackColor = mandatory_color;
                            com_chart.Mandatory = true;
                        }
                    }
                    else if (s_charttype == "VOGL" || s_charttype == "VMOL")
                    {
                        // VOGL and VMOL keep the same two lookups; they differ only in the axes
                        // written at Finish.
                        s_name = ((cJTLookUpEdit)pan_page.LookupEdits[i]).Name.ToString();
                        if (s_name != "VANNSTAND" && s_name != "LEKKASJE")
                        {
                            ((cJTLookUpEdit)pan_page.LookupEdits[i]).Visible = false;
                            for (int j = 0; j < pan_page.Labels.Count; j++)
                            {
                                if (((cJTLabel)pan_page.Labels[j]).Name.ToString() == "LABEL_" + s_name)
                                {
                                    ((cJTLabel)pan_page.Labels[j]).Visible = false;
                                }
                            }
                        }
                        else
                        {
                            com_chart = (cJTLookUpEdit)pan_page.LookupEdits[i];
                            com_chart.UpdateData(this.wiznode.NodeCode);
                            com_chart.BackColor = mandatory_color;
                            com_chart.Mandatory = true;
                        }
                    }
                    else if (s_charttype == "SMOV")
                    {
                        // SMOV keeps the single-bolt lookup, not the BOLTER list, together with
                        // water level.
                        s_name = ((cJTLookUpEdit)pan_page.LookupEdits[i]).Name.ToString();
                        if (s_name != "BOLT" && s_name != "VANNSTAND")
                        {
                            ((cJTLookUpEdit)pan_page.LookupEdits[i]).Visible = false;
                            for (int j = 0; j < pan_page.Labels.Count; j++)
                            {
                                if (((cJTLabel)pan_page.Labels[j]).Name.ToString() == "LABEL_" + s_name)
                                {
                                    ((cJTLabel)pan_page.Labels[j]).Visible = false;
                                }
                            }
                        }
                        else
                        {
                            com_chart = (cJTLookUpEdit)pan_page.LookupEdits[i];
                            com_chart.UpdateData(this.wiznode.NodeCode);
                            com_chart.BackColor = mandatory_color;
                            com_chart.Mandatory = true;
                        }
                    }
                    else if (s_charttype == "VLON")
                    {
                        // VLON is the only type that keeps three lookups, matching its three
                        // series at Finish.
                        s_name = ((cJTLookUpEdit)pan_page.LookupEdits[i]).Name.ToString();
                        if (s_name != "VANNSTAND" && s_name != "LEKKASJE" && s_name != "NEDBOR")
                        {
                            ((cJTLookUpEdit)pan_page.LookupEdits[i]).Visible = false;
                            for (int j = 0; j < pan_page.Labels.Count; j++)
                            {
                                if (((cJTLabel)pan_page.Labels[j]).Name.ToString() == "LABEL_" + s_name)
                                {
                                    ((cJTLabel)pan_page.Labels[j]).Visible = false;
                                }
                            }
                        }
                        else
                        {
                            com_chart = (cJTLookUpEdit)pan_page.LookupEdits[i];
                            com_chart.UpdateData(this.wiznode.NodeCode);
                            com_chart.BackColor = mandatory_color;
                            com_chart.Mandatory = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles checks, saving of edits, condition row stepping and import loading whenever the
        /// page changes. Errors are shown here and not passed on; a check that has to block the
        /// move sets e.Cancel before it throws.
        /// </summary>
        private void wizardControl1_SelectedPageChanging(object sender, DevExpress.XtraWizard.WizardPageChangingEventArgs e)
        {
            // Any result other than "OK" or "OVERLIMIT" from ValidateForm is thrown and shown
            // below.
            string s_result = "OK";
            try
            {
                // Page names are the configured field names, so every check in this handler
                // compares against configuration values.
                string s_newpage = e.Page.Name;
                string s_prevpage = e.PrevPage.Name;

                // For CHARTDPMIN the object id typed on the first page becomes the node that the
                // chart is created for.
                if (this.s_wizardtype == "CHARTDPMIN" && s_prevpage == "TAB1_CHARTDP" && this.txb_u_objid != null)
                {
                    s_u_objid = this.txb_u_objid.EditValue.ToString();
                    this.wiznode.NodeCode = s_u_objid;
                }

                if (s_prevpage == "TAB1_CHARTDP")
                {
                    // Type and name are read when the first chart page is left; HideFields then
                    // arranges the target page for that type.
                    s_charttype = this.com_chart.EditValue.ToString();
                    s_chartname = this.txb_chartname.EditValue.ToString();
                    HideFields(e.Page, s_charttype);
                }
                else if (s_prevpage == "TAB2_POINTS" && s_newpage == "TAB7")
                {
                    // The bolt check runs only on the move from TAB2_POINTS to TAB7, so other
                    // paths away from the points page are not checked.
                    if (CheckListBox(e.PrevPage, s_charttype))
                    {
                        e.Cancel = true;
                        throw new Exception(cJTApplicationText.GetUserMessage("NoChosenBolt"));
                    }
                }

                //Ikke teste sjekktoner for feil og avvik om defekt-dato er ugyldig
                if (this.s_wizardtype == "DEFECT" || this.s_wizardtype == "NONCONF")
                {
                    // For defects the date on TAB1 may not lie in the future; the move is
                    // cancelled and DATENOTFUT is shown.
                    if (s_prevpage == "TAB1")
                    {
                        try
                        {
                            // An empty or unreadable date becomes the current time and so passes
                            // the future-date test.
                            this.d_defectDate = System.Convert.ToDateTime(this.dt_defectDate.EditValue);
                        }
                        catch
                        {
                            this.d_defectDate = DateTime.Now;
                        }
                        if (this.d_defectDate > DateTime.Now)
                        {
                            e.Cancel = true;
                            throw new Exception(cJTApplicationText.GetUserMessage("DATENOTFUT"));

                        }
                    }
                }

                // For job execution the start date from TAB1 is written to the first history row;
                // an unreadable date becomes the current time.
                if (this.s_wizardtype == "EXECUTEJOB")
                {
                    if (s_prevpage == "TAB1")
                    {
                        try
                        {
                            this.d_exeDate = System.Convert.ToDateTime(this.dt_exeDate.EditValue);
                        }
                        catch
                        {
                            this.d_exeDate = DateTime.Now;
                        }
                        // This assumes the job's DataSet holds a t24jobb_historikk table with at
                        // least one row.
                        this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["startet_dato"] = this.d_exeDate;
                    }
                }

                // The first chart page cannot be entered again, so the chart type and node chosen
                // there stay fixed.
                if (s_newpage == "TAB1_CHARTDP")
                {
                    e.Cancel = true;
                }

                // Pending edits are written to the DataSet before validation reads the row values.
                bool b_cond_status = false;
                if (this.s_condtable == "t161tilstander_verdi_t")
                {
                    this.BindingContext[this.dbval_object.DSObject, "t161tilstander_verdi_t"].EndCurrentEdit();
                }
                if (this.s_condtable == "t161tilstander_verdi_s")
                {
                    this.BindingContext[this.dbval_object.DSObject, "t161tilstander_verdi_s"].EndCurrentEdit();
                }
                if (this.dbval_object.DSObject != null && this.dbval_object.ObjectTableName != null)
                {
                    this.BindingContext[this.dbval_object.DSObject, this.dbval_object.ObjectTableName].EndCurrentEdit();
                }
                // Validation and row stepping run only when the page being left holds exactly one
                // control of type cDetPanel; pages like the plant chooser skip this part.
                if (e.PrevPage.Controls.Count == 1 && e.PrevPage.Controls[0].GetType() == typeof(cDetPanel))
                {
                    cDetPanel temp_pan = (cDetPanel)e.PrevPage.Controls[0];
                    if (temp_pan.Controls.Count > 0)
                    {

                        // Going back skips validation, so s_result stays "OK" and the backward
                        // branch below runs.
                        if (e.Direction == DevExpress.XtraWizard.Direction.Forward)
                        {
                            // ValidateForm may return "OVERLIMIT" instead of "OK"; this decides
                            // which of the three branches below is taken.
                            s_result = ValidateForm(temp_pan, s_prevpage);
                        }
                        if (s_result == "OK")
                        {
                            if (e.Direction == DevExpress.XtraWizard.Direction.Forward)
                            {
                                // With 3 condition rows, the first two forward moves raise the
                                // index to 1 and 2 and keep the page; the third lets the wizard
                                // leave.
                                if (s_prevpage == "TILST_AVL" || s_prevpage == "TILST_FEIL")
                                {
                                    // While more condition rows remain, forward navigation stays
                                    // on the same page and moves to the next row instead of
                                    // leaving; on the last row the page change goes ahead.
                                    if (this.i_cond_ind < this.dbval_object.DSObject.Tables[this.s_condtable].Rows.Count - 1)
                                    {
                                        // Cancelling keeps the wizard on the current page, now
                                        // working on the next row.
                                        this.i_cond_ind++;
                                        e.Cancel = true;
                                    }
                                    else
                                    {
                                        e.Cancel = false;
                                    }
                                }
                            }
                            else
                            {
                                // Going back steps to the previous condition row rather than the
                                // previous page, as long as the index is above zero; a row whose
                                // stored limit status is not "OK" marks that its defect page must
                                // be shown again.
                                if ((s_prevpage == "TILST_AVL" || s_newpage == "TILST_FEIL") && this.i_cond_ind > 0)
                                {
                                    // Only going back from the reading page lowers the index;
                                    // going back into the defect page keeps it.
                                    if (s_prevpage == "TILST_AVL")
                                    {
                                        this.i_cond_ind--;
                                    }
                                    e.Cancel = true;
                                    // A limit status other than "OK" stored by ValidateForm marks
                                    // that the defect panel should be reattached for this row
                                    // below.
                                    if (this.dbval_object.DSObject.Tables[this.s_condtable].Rows[this.i_cond_ind]["limitstatus"].ToString() != "OK")
                                    {
                                        b_cond_status = true;
                                    }
                                }
                            }
                        }
                        else if (s_result == "OVERLIMIT")
                        {
                            // An over-limit reading keeps the user on the current page while the
                            // defect panel is prepared.
                            e.Cancel = true;
                            if (this.pan_defect != null)
                            {
                                // The defect panel is loaded for the condition of the current row,
                                // with category "T".
                                this.pan_defect.UpdatePanelData(this.dbval_object.DSObject.Tables[this.s_condtable].Rows[this.i_cond_ind]["tilst_objectid"].ToString(), "T", "");
                                // The panel is added only when the defect page is empty, so it is
                                // never added twice.
                                if (this.wizardControl1.Pages[this.i_conddef_page].Controls.Count == 0)
                                {
                                    this.wizardControl1.Pages[this.i_conddef_page].Controls.Add(this.pan_defect);
                                }
                            }
                        }
                        else
                        {
                            // The validation message is shown through the DatabaseException catch
                            // below.
                            e.Cancel = true;
                            throw new DatabaseException(s_result);
                        }
                        // For the _t and _s condition tables the defect panel is only present
                        // while the defect page is the target, so it is detached on any other move
                        // and reattached only when the row's limit status was not "OK".
                        if (this.s_condtable == "t161tilstander_verdi_t" || this.s_condtable == "t161tilstander_verdi_s")
                        {
                            // Entering the reading page rebuilds its editor for the current row,
                            // because each condition row can have a different value type.
                            if (s_newpage == "TILST_AVL")
                            {
                                // NextCondParam reads i_cond_ind, so it uses the index as changed
                                // above.
                                NextCondParam();
                            }
                            if (s_newpage != "TILST_FEIL")
                            {
                                if (this.pan_defect != null)
                                {
                                    // Removing from the page keeps the panel itself in pan_defect
                                    // for later use.
                                    this.wizardControl1.Pages[this.i_conddef_page].Controls.Remove(this.pan_defect);
                                }
                            }
                            else if (b_cond_status == true)
                            {
                                if (this.pan_defect != null)
                                {
                                    // Reattaching reloads the panel for the row that was stepped
                                    // back to.
                                    this.pan_defect.UpdatePanelData(this.dbval_object.DSObject.Tables[this.s_condtable].Rows[this.i_cond_ind]["tilst_objectid"].ToString(), "T", "");
                                    if (this.wizardControl1.Pages[this.i_conddef_page].Controls.Count == 0)
                                    {
                                        this.wizardControl1.Pages[this.i_conddef_page].Controls.Add(this.pan_defect);
                                    }
                                }
                            }
                        }
                    }
                }
                // The chart object is created only after the node id is known from the first page.
                if (this.s_wizardtype == "CHARTDPMIN" && s_prevpage == "TAB1_CHARTDP")
                {
                    // NewObject runs after the validation above, with the node code copied from
                    // the object id field earlier in this call.
                    this.dbval_object.NewObject(this.wiznode.NodeCode, "", this.wiznode);
                }

                if (s_wizardtype == "IMPORTONE" || s_wizardtype == "IMPMINSIDE")
                {
                    cDetPanel pan_page = null;
                    // The last control on the target page is taken as its panel and used for the
                    // import grid below.
                    for (int i = 0; i < e.Page.Controls.Count; i++)
                    {
                        // Each control on the target page is cast to cDetPanel and docked; a
                        // control of another type throws and is shown by the catch.
                        pan_page = (cDetPanel)e.Page.Controls[i];
                        pan_page.Dock = DockStyle.Fill;
                    }

                    // Bakover tilbake til importfilen fra kontrollen
                    if (s_newpage == "TAB1_IMPORTONE" && s_prevpage == "TAB2_IMPORTONE")
                    {
                        // Going back from the preview drops the loaded import data so that the
                        // file can be loaded again.
                        s_result = ((cCondition)this.dbval_object).RemoveImportDS();
                        if (s_result != "OK") 
                        {
                            e.Cancel = true;
                            throw new DatabaseException(s_result);
                        }
                    }

                    // Leaving the first import page reads the file and options, loads the import
                    // and fills the preview grid.
                    if (s_prevpage == "TAB1_IMPORTONE")
                    {
                        DataTable importDT = null;
                        grid_excel = null;

                        // A null file value keeps the path from the previous attempt.
                        if (this.txb_importfile.EditValue != null)
                        {
                            this.s_importfile = this.txb_importfile.EditValue.ToString();
                        }
                        if (this.txb_objid != null)
                        {
                            // The object id typed here becomes the node that the import and Finish
                            // work on.
                            this.s_objid = this.txb_objid.EditValue.ToString();
                            this.wiznode.NodeCode = this.s_objid;
                        }
                        if (this.com_typetoimport.EditValue != null)
                        {
                            this.s_typetoimport = this.com_typetoimport.EditValue.ToString();
                        }
                        // The autogenerate box is read without a null check, unlike the replace
                        // box.
                        this.s_autogen = this.cb_autogen.EditValue.ToString();
                        if (this.cb_replace != null)
                        {
                            this.s_replace = this.cb_replace.EditValue.ToString();
                        }
                        else
                        {
                            this.s_replace = "N";
                        }
                        // Anything other than "J", including an empty value, is passed on as "N".
                        if (this.s_autogen != "J") { this.s_autogen = "N"; }
                        if (this.s_replace != "J") { this.s_replace = "N"; }

                        // SetImportDS returns the loaded rows in importDT; any failing status
                        // cancels the move.
                        s_result = ((cCondition)this.dbval_object).SetImportDS(this.wiznode, this.s_importfile, this.s_typetoimport, this.s_autogen, this.s_replace, ref importDT);
                        if (s_result != "OK")
                        {
                            e.Cancel = true;
                            throw new DatabaseException(s_result);
                        }
                        // The event column is taken out of the table before it is shown in the
                        // preview.
                        importDT.Columns.Remove("event");
                        // Every grid whose name contains IMP_GRID gets the table, is docked and
                        // made read-only; grid_excel keeps the last one.
                        for (int i = 0; i < pan_page.ListGrids.Count; i++)
                        {
                            // IndexOf matches IMP_GRID anywhere in the name, not only as a prefix.
                            if (((cJTDetailGridControl)pan_page.ListGrids[i]).Name.IndexOf("IMP_GRID") > -1)
                            {
                                grid_excel = (cJTDetailGridControl)pan_page.ListGrids[i];
                                grid_excel.DataSource = importDT;
                                grid_excel.Dock = DockStyle.Fill;
                                grid_excel.SetReadOnly();
                            }
                        }
                    }
                    // The preview step is shown at 770x710; every other import step goes back to
                    // the size stored at construction.
                    if (s_newpage == "TAB2_IMPORTONE")
                    {
                        // Only Height and Width are set, not ClientSize, unlike the constructor.
                        this.Height = 710;
                        this.Width = 770;
                    }
                    else
                    {
                        // The stored size is the outer form size measured at the end of the
                        // constructor.
                        this.Width = this.i_default_form_width;
                        this.Height = this.i_default_form_height;
                    }
                }
            }
            catch (DatabaseException exp)
            {
                // Only the message is shown here; whether the page changes depends on whether
                // e.Cancel was set before the throw.
                FDVUserMessage.cUserMessage.ShowMessage(exp.DatabaseMessage, cStartData.JTFormTitle);
            }
            catch (Exception exp)
            {
                FDVUserMessage.cUserMessage.ShowMessage(exp.Message, cStartData.JTFormTitle);
            }
        }

        /// <summary>
        /// Swaps the reading editor on the condition page to match the type of the current row: "D"
        /// uses a lookup, "N" a numeric text box and "C" a taller text box bound to verdi_tekst.
        /// The panel is taken off the page while its children change and put back at the end. Does
        /// nothing when the index is outside the rows.
        /// </summary>
        private void NextCondParam()
        {
            // For example with 3 rows, indexes 0 to 2 rebuild the editor and 3 or -1 do nothing.
            if (this.i_cond_ind < this.dbval_object.DSObject.Tables[this.s_condtable].Rows.Count &&
                this.i_cond_ind >= 0)
            {
                // Assumes the condition page holds exactly one cDetPanel as its first control; it
                // is removed here and re-added at the end of the method.
                cDetPanel temp = (cDetPanel)this.wizardControl1.Pages[this.i_cond_page].Controls[0];
                this.wizardControl1.Pages[this.i_cond_page].Controls.Remove(temp);
                // The row is read by index from the table, not from the binding position, which is
                // moved only at the end.
                DataRow condrow = this.dbval_object.DSObject.Tables[this.s_condtable].Rows[this.i_cond_ind];
                // GetCondType returns the type code of the row's condition; codes other than "D",
                // "N" and "C" add no editor, so the page then shows none.
                string s_ctype = cCondition.GetCondType(this.activeconn, cFunctions.ObjectIdToString(condrow["tilst_objectid"]));

                // All type-specific editors are removed first so that only the one matching this
                // row is left on the panel.
                if (this.txb_condreading != null && temp.Controls.Contains(this.txb_condreading))
                {
                    temp.Controls.Remove(this.txb_condreading);
                }
                if (this.com_cond != null && temp.Controls.Contains(this.com_cond))
                {
                    temp.Controls.Remove(this.com_cond);
                }
                if (this.num_cond != null && temp.Controls.Contains(this.num_cond))
                {
                    temp.Controls.Remove(this.num_cond);
                }
                if (this.chr_cond != null && temp.Controls.Contains(this.chr_cond))
                {
                    temp.Controls.Remove(this.chr_cond);
                }

                // Each editor is created once, takes over the tag, position and size of the
                // configured VERDI box, and is reused for later rows of the same type.
                if (s_ctype == "D")
                {
                    // The lookup is built from the control definition stored in the VERDI box's
                    // Tag and bound to the object's DataSet.
                    if (this.com_cond == null)
                    {
                        this.com_cond = new cJTLookUpEdit(this.activeconn,
                            (cControl)this.txb_condreading.Tag,
                            "",
                            this.dbval_object.DSObject);
                        this.com_cond.Tag = this.txb_condreading.Tag;
                        this.com_cond.Location = this.txb_condreading.Location;
                        this.com_cond.Size = this.txb_condreading.Size;
                        // Binding to table.verdi makes the editor follow whatever row the binding
                        // position points to.
                        this.com_cond.DataBindings.Add("EditValue", this.dbval_object.DSObject, this.s_condtable + ".verdi");
                    }
                    if (this.com_cond != null)
                    {
                        // The lookup is refreshed with the current row on every visit, while the
                        // text boxes need no refresh.
                        this.com_cond.UpdateData(condrow);
                        if (!temp.Controls.Contains(this.com_cond))
                        {
                            temp.Controls.Add(this.com_cond);
                        }
                    }

                }
                else if (s_ctype == "N")
                {
                    if (this.num_cond == null)
                    {
                        // A numeric row gets a plain text box bound to verdi, the same column as
                        // the lookup.
                        this.num_cond = new cJTTextEdit();
                        this.num_cond.Tag = this.txb_condreading.Tag;
                        this.num_cond.Location = this.txb_condreading.Location;
                        this.num_cond.Size = this.txb_condreading.Size;
                        this.num_cond.DataBindings.Add("EditValue", this.dbval_object.DSObject, this.s_condtable + ".verdi");
                    }
                    if (this.num_cond != null && !temp.Controls.Contains(this.num_cond))
                    {
                        temp.Controls.Add(this.num_cond);

                    }
                }
                else if (s_ctype == "C")
                {
                    if (this.chr_cond == null)
                    {
                        this.chr_cond = new cJTTextEdit();
                        this.chr_cond.Tag = this.txb_condreading.Tag;
                        this.chr_cond.Location = this.txb_condreading.Location;
                        this.chr_cond.Size = this.txb_condreading.Size;
                        // Text readings get a 60-pixel tall box and write verdi_tekst instead of
                        // verdi, so ValidateForm copies that value into VERDI for the limit check.
                        this.chr_cond.Height = 60;
                        this.chr_cond.DataBindings.Add("EditValue", this.dbval_object.DSObject, this.s_condtable + ".verdi_tekst");
                    }
                    if (this.chr_cond != null && !temp.Controls.Contains(this.chr_cond))
                    {
                        temp.Controls.Add(this.chr_cond);
                    }

                }
                // Moving the binding position makes the reused editors show and write the current
                // row's values.
                this.BindingContext[this.dbval_object.DSObject, this.s_condtable].Position = this.i_cond_ind;
                // The panel goes back at the end of the page's control list.
                this.wizardControl1.Pages[this.i_cond_page].Controls.Add(temp);
            }
        }

        /// <summary>
        /// Adds the detail rows for the new chart. The series number starts at 1 and counts up.
        /// Bolt-based types use the average of the angles of the selected bolts, rounded to whole
        /// degrees; for example angles 10 and 13 give 11.5, which rounds to 12.
        /// </summary>
        private void InsertAllChartDetails(string s_chart_type, string s_chartname)
        {
            string s_result = "OK";
            try
            {
                // Lookup value for the single-series types; 0 means no series is added.
                int i_insert = 0;
                double d_angle = 0;
                if (s_charttype == "PLAN" || s_charttype == "SNIT" ||
                    s_charttype == "OPPR" || s_charttype == "RELS" || s_charttype == "TRDF")
                {
                    // Calculate all angles
                    int i_number = 0;
                    // Angles are only computed for the bolt-based types; d_angle stays 0 for every
                    // other type.
                    cCalculateValues calcValues = new cCalculateValues(this.activeconn);
                    DataSet _wDS = new DataSet();
                    // Column 1 of each selected list row is used as the object id of the bolt.
                    foreach (DataRowView templistrow in this.lob_bolter.SelectedItems)
                    {
                        // The same DataSet is passed for every bolt and filled into table
                        // t160_initcoord, with nulls in the start coordinates read as 0.
                        s_result = this.activeconn.GetDataSet(_wDS, "t160_initcoord",
                            "select " + isyDBC.isyNvl("init_x", "0") + " init_x, " +
                            isyDBC.isyNvl("init_y", "0") + " init_y, " +
                            isyDBC.isyNvl("init_z", "0") + " init_z, paramnr from t160tilstander " +
                            "where objectid = " + System.Convert.ToInt64(templistrow[1]).ToString());
                        if (s_result != "OK")
                        {
                            throw new Exception(s_result);
                        }
                        // Each bolt's angle is computed for the current node and added to the
                        // running sum.
                        d_angle += calcValues.vinkel(ref _wDS,
                                            System.Convert.ToInt32(this.wiznode.NodeCode), templistrow[1].ToString());
                        i_number++;
                    }
                    // With no bolt selected the angle stays 0 and nothing is divided by zero.
                    if (i_number > 0)
                    {
                        // Math.Round rounds halves to the even number, so angles 10 and 15 give
                        // 12.5, which rounds to 12, not 13.
                        d_angle = System.Math.Round((d_angle / i_number), 0);
                    }

                }

                // PORE, VANN and LEKK add one series from their lookup; VLON adds lekkasje, nedbor
                // and vannstand as series 1 to 3, all on axis "Y".
                if (s_charttype == "PORE" || s_charttype == "VANN" ||
                    s_charttype == "LEKK")
                {
                    if (s_charttype == "PORE")
                    {
                        // The lookup value is parsed as an integer; an empty value throws and is
                        // passed on to FinishClick.
                        i_insert = System.Convert.ToInt32(this.com_pore.EditValue.ToString());
                    }
                    else if (s_charttype == "VANN")
                    {
                        i_insert = System.Convert.ToInt32(this.com_vannst.EditValue.ToString());
                    }
                    else if (s_charttype == "LEKK")
                    {
                        i_insert = System.Convert.ToInt32(this.com_lekk.EditValue.ToString());
                    }
                    // A value of 0 from the lookup means nothing was chosen, and no detail row is
                    // added.
                    if (i_insert != 0)
                    {
                        ((cMDChartProperty)this.dbval_object).InsertOneNewDetail(i_insert, 1, "Y", 0, s_charttype, s_chartname);
                    }
                }
                else if (s_charttype == "VLON")
                {
                    ((cMDChartProperty)this.dbval_object).InsertOneNewDetail(System.Convert.ToInt32(this.com_lekk.EditValue.ToString()),
                                                                1, "Y", 0, s_charttype, s_chartname);
                    ((cMDChartProperty)this.dbval_object).InsertOneNewDetail(System.Convert.ToInt32(this.com_nedbor.EditValue.ToString()),
                                                                2, "Y", 0, s_charttype, s_chartname);
                    ((cMDChartProperty)this.dbval_object).InsertOneNewDetail(System.Convert.ToInt32(this.com_vannst.EditValue.ToString()),
                                                                3, "Y", 0, s_charttype, s_chartname);
                }
                else if (s_charttype == "LOGN" || s_charttype == "VOGP" || s_charttype == "VOGL" || s_charttype == "VMOL" || s_charttype == "SMOV")
                {
                    // These types add two series numbered 1 and 2; VMOL puts its second series on
                    // axis "X" and SMOV puts the bolt on axis "Setning".
                    if (s_charttype == "LOGN")
                    {
                        ((cMDChartProperty)this.dbval_object).InsertOneNewDetail(System.Convert.ToInt32(this.com_lekk.EditValue.ToString()),
                                                                   1, "Y", 0, s_charttype, s_chartname);
                        ((cMDChartProperty)this.dbval_object).InsertOneNewDetail(System.Convert.ToInt32(this.com_nedbor.EditValue.ToString()),
                                                                   2, "Y", 0, s_charttype, s_chartname);
                    }
                    else if (s_charttype == "VOGP")
                    {
                        ((cMDChartProperty)this.dbval_object).InsertOneNewDetail(System.Convert.ToInt32(this.com_pore.EditValue.ToString()),
                                                                   1, "Y", 0, s_charttype, s_chartname);
                        ((cMDChartProperty)this.dbval_object).InsertOneNewDetail(System.Convert.ToInt32(this.com_vannst.EditValue.ToString()),
                                                                   2, "Y", 0, s_charttype, s_chartname);
                    }
                    else if (s_charttype == "VOGL")
                    {
                        ((cMDChartProperty)this.dbval_object).InsertOneNewDetail(System.Convert.ToInt32(this.com_lekk.EditValue.ToString()),
                                                                   1, "Y", 0, s_charttype, s_chartname);
                        ((cMDChartProperty)this.dbval_object).InsertOneNewDetail(System.Convert.ToInt32(this.com_vannst.EditValue.ToString()),
                                                                   2, "Y", 0, s_charttype, s_chartname);
                    }
                    else if (s_charttype == "VMOL")
                    {
                        ((cMDChartProperty)this.dbval_object).InsertOneNewDetail(System.Convert.ToInt32(this.com_vannst.EditValue.ToString()),
                                                                   1, "Y", 0, s_charttype, s_chartname);
                        ((cMDChartProperty)this.dbval_object).InsertOneNewDetail(System.Convert.ToInt32(this.com_lekk.EditValue.ToString()),
                                                                   2, "X", 0, s_charttype, s_chartname);
                    }
                    else if (s_charttype == "SMOV")
                    {
                        ((cMDChartProperty)this.dbval_object).InsertOneNewDetail(System.Convert.ToInt32(this.com_vannst.EditValue.ToString()),
                                                                   1, "Y", 0, s_charttype, s_chartname);
                        ((cMDChartProperty)this.dbval_object).InsertOneNewDetail(System.Convert.ToInt32(this.com_bolt.EditValue.ToString()),
                                                                   2, "Setning", 0, s_charttype, s_chartname);
                    }
                }
                else
                {
                    // Each selected bolt gets one row with the same averaged angle; for example 3
                    // bolts give series 1, 2 and 3.
                    if (s_charttype == "PLAN" || s_charttype == "SNIT"
                    || s_charttype == "OPPR" || s_charttype == "RELS")
                    {
                        string s_paramnr = string.Empty; string s_axis = string.Empty;
                        int s_orderid = 1;
                        foreach (DataRowView temprow in this.lob_bolter.SelectedItems)
                        {
                            // RELS bolts go on axis "Setning"; the other three types use axis "K".
                            if (s_charttype == "RELS")
                            {
                                s_axis = "Setning";
                            }
                            else
                            {
                                s_axis = "K";
                            }
                            s_paramnr = temprow[1].ToString();
                            ((cMDChartProperty)this.dbval_object).InsertOneNewDetail(System.Convert.ToInt32(s_paramnr),
                                                                      s_orderid, s_axis, d_angle, s_charttype, s_chartname);
                            s_orderid++;
                        }
                    }
                    else if (s_charttype == "TRDF")
                    {
                        string s_paramnr = string.Empty;
                        int s_orderid = 1;
                        // The directions are written in the order Normal, Parallell, Setning for
                        // each bolt.
                        foreach (DataRowView temprow in this.lob_bolter.SelectedItems)
                        {
                            s_paramnr = temprow[1].ToString();
                            // Each selected TRDF bolt gets one row for each checked direction,
                            // with the order number running on across bolts; for example 2 bolts
                            // with 2 directions give orders 1 to 4.
                            if (this.cb_normal != null && this.cb_normal.Checked)
                            {
                                ((cMDChartProperty)this.dbval_object).InsertOneNewDetail(System.Convert.ToInt32(s_paramnr),
                                                                      s_orderid, "Normal", d_angle, s_charttype, s_chartname);
                                s_orderid++;
                            }
                            if (this.cb_parallell != null && this.cb_parallell.Checked)
                            {
                                ((cMDChartProperty)this.dbval_object).InsertOneNewDetail(System.Convert.ToInt32(s_paramnr),
                                                                      s_orderid, "Parallell", d_angle, s_charttype, s_chartname);
                                s_orderid++;
                            }
                            if (this.cb_setning != null && this.cb_setning.Checked)
                            {
                                ((cMDChartProperty)this.dbval_object).InsertOneNewDetail(System.Convert.ToInt32(s_paramnr),
                                                                      s_orderid, "Setning", d_angle, s_charttype, s_chartname);
                                s_orderid++;
                            }
                        }
                    }
                }
            }
            catch (DatabaseException)
            {
                // Errors are passed on unchanged so FinishClick shows them and, before Commit,
                // keeps the wizard open.
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Finish saves and commits the object, then runs the event linked to each checked cb_ box
        /// on the last page. For defects and nonconformances it then starts job execution when
        /// confirmation was chosen. PLANTCARD only opens a report preview and saves nothing.
        /// </summary>
        private void wizardControl1_FinishClick(object sender, CancelEventArgs e)
        {
            // Status from the import, save and other calls; any value other than "OK" is thrown.
            string s_result = "OK";
            // Set right after Commit, so errors in later steps no longer keep the wizard open.
            bool b_committed = false;
            try
            {
                // PLANTCARD builds a report for the chosen plants and does not save or commit
                // anything.
                if (this.s_wizardtype == "PLANTCARD")
                {
                    // PLANTCARD expects the plant list on the first page and the report choice in
                    // the first list box on the second page.
                    string[] s_plants = ((cChooseOutDoorPlant)this.wizardControl1.Pages[0].Controls[0]).SelectedPlant;
                    // The report choice comes from the first list box of the panel on the second
                    // page.
                    cJTListBox temp_list = (cJTListBox)((cDetPanel)this.wizardControl1.Pages[1].Controls[0]).ListBoxes[0];
                    // The selected value is the report code and the selected item's LongName is
                    // the report title.
                    string s_lovkode = temp_list.SelectedValue.ToString();
                    string s_title = ((cComboValues)temp_list.SelectedItem).LongName;
                    System.Collections.ArrayList al_noderows = new System.Collections.ArrayList();
                    // One node per selected plant, each with category UTEANL, the report code and
                    // the SHOWREPORT marker.
                    foreach (string s in s_plants)
                    {
                        cNodeType nt = new cNodeType();
                        nt.ObjectCategory = "UTEANL";
                        nt.NodeCode = s;
                        nt.ObjectCatType = s_lovkode;
                        nt.NodeProperty1 = "SHOWREPORT";
                        al_noderows.Add(nt);
                    }
                    // No selected plant means no report is opened.
                    if (al_noderows.Count > 0)
                    {
                        // This report code goes through a generated report template; every other
                        // code opens the detail report form.
                        if (s_lovkode == "SKJBESKR")
                        {
                            JTReports.cJTReportTemplet t = ElneRel.cElneRel.GenerateReport(s_lovkode, s_title, al_noderows, null);
                            t.ExportFormat = "";
                            t.ExportPath = "";
                            t.Output = "Preview";
                            t.ReportTextHeader = s_title;
                            t.JTShowPreview();
                        }
                        else
                        {
                            new ElneRel.cJTDetailReportForm(this.activeconn, al_noderows, "Preview", false, null, s_title, null, null, null);
                        }
                    }
                }
                else if (this.dbval_object.DSObject != null)
                {
                    // Edits still open in any table are written to the DataSet before it is saved.
                    foreach (DataTable temp in dbval_object.DSObject.Tables)
                    {
                        // Every table of the DataSet has its pending edit written before Save
                        // reads the rows.
                        this.BindingContext[this.dbval_object.DSObject, temp.TableName].EndCurrentEdit();
                    }
                    if (this.cb_kvitter_check != null)
                    {
                        // Signing runs only for a job node; the wiznode category is "J" only when
                        // it was passed in that way, as for the job types.
                        if (this.cb_kvitter_check.Checked && this.wiznode.ObjectCategory == "J")
                        {
                            ((cJob)this.dbval_object).SignCondParams("DefaultForCheck");
                        }
                    }
                    if (this.cb_kvitter_tilst != null)
                    {
                        if (this.cb_kvitter_tilst.Checked && this.wiznode.ObjectCategory == "J")
                        {
                            ((cJob)this.dbval_object).SignCondParams("DefaultForCond");
                        }

                    }
                    if (s_wizardtype == "CHARTDP" || s_wizardtype == "CHARTDPMIN")
                    {
                        // Chart details are added to the object before Save so that they are saved
                        // with it.
                        this.InsertAllChartDetails(this.s_charttype, this.s_chartname);
                    }

                    if (s_wizardtype == "IMPORTONE" || s_wizardtype == "IMPMINSIDE")
                    {
                        // Imported measurements are added before Save, so they are committed
                        // together with the object.
                        s_result = ((cCondition)this.dbval_object).ImportMeasuringData(this.wiznode, this.com_typetoimport.EditValue.ToString());
                        if (s_result != "OK")
                        {
                            throw new DatabaseException(s_result);
                        }
                    }

                    // Save runs on the object, and only its "OK" result allows the Commit.
                    s_result = this.dbval_object.Save();
                    if (s_result != "OK")
                    {
                        throw new DatabaseException(s_result);
                    }
                    // After Commit the wizard closes even if sending e-mail, running events or job
                    // execution fails afterwards.
                    this.activeconn.Commit();
                    b_committed = true;
                    // The e-mail check runs on the object that was just committed.
                    cObjectForm.CheckAutoSendEMail(this.dbval_object);
                    // The same last-page test as in the constructor; if the last page does not
                    // hold exactly one control, no events or job execution follow.
                    if (this.wizardControl1.Pages[this.wizardControl1.Pages.Count - 1].Controls.Count == 1)
                    {
                        cJTPanelControl temp = (cJTPanelControl)this.wizardControl1.Pages[this.wizardControl1.Pages.Count - 1].Controls[0];
                        if (temp.Controls.Count > 0)
                        {
                            foreach (Control temp_con in temp.Controls)
                            {
                                if (temp_con.Name.Length > 3 && temp_con.Name.ToLower().Substring(0, 3) == "cb_")
                                {
                                    cJTCheckEdit temp_check = (cJTCheckEdit)temp_con;
                                    if (temp_con.Tag != null)
                                    {
                                        cControl cjtcont = (cControl)temp_con.Tag;
                                        // ControlLOV holds the name of the event to run; a checked
                                        // box without one, or without a Tag, runs nothing.
                                        if (cjtcont.ControlLOV.Length > 0 && temp_check != null && temp_check.Checked && this.wiznode != null)
                                        {
                                            // The event acts on the saved object, so the node
                                            // takes the id and category produced by Save.
                                            this.wiznode.NodeCode = this.dbval_object.ObjectID;
                                            this.wiznode.ObjectCategory = this.dbval_object.ObjectCategory;
                                            // Each checked box runs its own event with a one-node
                                            // list.
                                            cJTEvent tempevent = new cJTEvent(this.activeconn);
                                            System.Collections.ArrayList noderow = new System.Collections.ArrayList();
                                            noderow.Add(this.wiznode);
                                            tempevent.PerformEvent(cjtcont.ControlLOV, noderow);
                                        }
                                    }
                                }
                            }
                        }

                        if (this.wiznode != null)
                        {
                            // The category is taken from the saved object, so only saved defects
                            // ("F") and nonconformances ("A") can start job execution below.
                            this.wiznode.ObjectCategory = this.dbval_object.ObjectCategory;
                            if (this.wiznode.ObjectCategory == "F" ||
                                this.wiznode.ObjectCategory == "A")
                            {
                                // b_kvitter_korrAO is true only when the confirm box was left
                                // checked, which cJTWizard_CheckedChanged allows only when rettet
                                // is "J".
                                if (b_kvitter_korrAO)
                                {
                                    // The node first points at the saved defect and is redirected
                                    // to its job if one exists.
                                    this.wiznode.NodeCode = this.dbval_object.ObjectID;
                                    // When the defect has a job, execution is started on that work
                                    // order rather than on the defect itself.
                                    if (((cDefect)this.dbval_object).JobID != null &&
                                        ((cDefect)this.dbval_object).JobID.Length > 0)
                                    {
                                        this.wiznode.ObjectCategory = "J";
                                        this.wiznode.NodeCode = ((cDefect)this.dbval_object).JobID;
                                        this.wiznode.NodeType = "WORKORDER";
                                    }

                                    cJTEvent tempevent = new cJTEvent(this.activeconn);
                                    System.Collections.ArrayList noderow = new System.Collections.ArrayList();
                                    noderow.Add(this.wiznode);
                                    // The execution event gets the single node set up above.
                                    tempevent.PerformEvent("NewWizard_ExecuteJob", noderow);
                                }
                            }
                        }
                    }
                }
            }
            catch (DatabaseException exp)
            {
                // Database errors show the database text; other errors show their own message.
                FDVUserMessage.cUserMessage.ShowMessage(exp.DatabaseMessage, cStartData.JTFormTitle);
                // Before Commit the Finish is cancelled so the user can correct input and try
                // again; after Commit the wizard is allowed to close.
                e.Cancel = !b_committed;
            }
            catch (Exception exp)
            {
                FDVUserMessage.cUserMessage.ShowMessage(exp.Message, cStartData.JTFormTitle);
                e.Cancel = !b_committed;
            }

        }

    }
}
