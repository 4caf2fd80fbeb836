/*
 * Runs a configurable wizard for creating or updating one business object on a ribbon form. The
 * constructor picks the object for the mode, then GetPages reads page rows from configuration, and
 * AddOnePage builds each page with a detail panel bound to the object's DataSet and keeps
 * references to the named controls it finds. Wizard_BeforeSwitchPages drives all navigation: it
 * ends pending edits and validates the page being left through ValidateForm. It loops the
 * condition page once per condition row, with NextCondParam swapping the reading editor, and
 * attaches the defect panel for readings over their limit. It also handles the chart and import
 * steps through HideFields, CheckListBox and the import calls. Wizard_Finish ends edits, adds
 * chart details or imports data, saves and commits dbval_object, and then fires the configured
 * follow-up events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using JTLib;
using JTUserMessage;

using LanmeVia.Controls;
using WELDEBEX;
using JTDBConn;
using QuadaNix;

namespace SeldaNex
{
    /// <summary>
    /// Multi-page wizard form whose mode is the type string passed to the constructor (DEFECT,
    /// NONCONF, EXECUTEJOB, JOBEVENT_EXECUTE, TILST_FEIL, CHARTDP, CHARTDPMIN, IMPORTONE,
    /// IMPMINSIDE). Pages are read from configuration, each page holds one cDetPanel bound to
    /// dbval_object.DSObject, and the whole object is saved when the wizard finishes.
    /// </summary>
    public class cJTWizard : cJTRibbonFormWindow
    {
        /// <summary>
        /// Connection given to the constructor. It is used for configuration reads, object
        /// creation, condition lookups and the single Commit in Wizard_Finish.
        /// </summary>
        private cDBConn activeconn;
        /// <summary>
        /// The only Wizard on the form. AddOnePage appends pages in configuration order, so page
        /// indexes follow the configured sorting, minus any condition pages it skipped.
        /// </summary>
        private Wizard historyWizard;

        /// <summary>
        /// The object being edited. Every page panel binds to its DSObject, and Wizard_Finish saves
        /// it. The constructor replaces it for most modes; TILST_FEIL and any unlisted mode keep
        /// the object the caller passed in.
        /// </summary>
        private cObject dbval_object;
        /// <summary>
        /// Set when any page has a check box named KVITTER_SJEKK. If it is checked at finish and
        /// the node is a job, the job signs its condition parameters with "DefaultForCheck". Every
        /// use tests it for null first, so a wizard without this box skips the step.
        /// </summary>
        private cJTCheckEdit cb_kvitter_check;
        /// <summary>
        /// Same pattern as the KVITTER_SJEKK box, for KVITTER_TILST, which signs with
        /// "DefaultForCond" at finish.
        /// </summary>
        private cJTCheckEdit cb_kvitter_tilst;

        /// <summary>
        /// The RETTET box. Its CheckStateChanged handler shows or hides the execute-job box and its
        /// label.
        /// </summary>
        private cJTCheckEdit cb_opprett_korrAO;
        /// <summary>
        /// The CB_EXECJOB box. Its state is copied into b_kvitter_korrAO by
        /// cb_kvitter_korrAO_CheckStateChanged, and the copy is what Wizard_Finish reads.
        /// </summary>
        private cJTCheckEdit cb_kvitter_korrAO;
        /// <summary>
        /// Label LABEL_CB_EXECJOB. It is hidden when found and is shown or hidden together with
        /// cb_kvitter_korrAO.
        /// </summary>
        private cJTLabel lbl_kvitter_korrAO;

        // fields for chart wizard
        private cJTCheckEdit cb_setning;
        /// <summary>
        /// Holds the check box named RADIELL; cb_parallell holds TANGENTIELL and cb_setning holds
        /// SETNING. CheckListBox and InsertAllChartDetails read all three for TRDF charts.
        /// </summary>
        private cJTCheckEdit cb_normal;
        private cJTCheckEdit cb_parallell;

        /// <summary>
        /// AUTOGENERATE and REPLACEMEASUREVALUE boxes on TAB1_IMPORTONE. Their values become the
        /// "J" or "N" flags passed to SetImportDS.
        /// </summary>
        private cJTCheckEdit cb_autogen;
        private cJTCheckEdit cb_replace;

        private cJTCodeTextEdit be_equip;
        /// <summary>
        /// The configured VERDI text box on the TILST_AVL page. NextCondParam uses it as the
        /// template for the Tag, location and size of the type-specific editors. ValidateForm
        /// copies the reading into it before the limit check, so it is the one place the reading is
        /// read from.
        /// </summary>
        private cJTTextEdit txb_condreading;
        private cJTTextEdit txb_chartname; 
        /// <summary>
        /// OBJID on the import page. Its value replaces wiznode.NodeCode when TAB1_IMPORTONE is
        /// left.
        /// </summary>
        private cJTCodeTextEdit txb_objid;
        /// <summary>
        /// UTS_OBJECTID on TAB1_CHARTDP. In CHARTDPMIN mode its value becomes wiznode.NodeCode, and
        /// the chart object is created for that code.
        /// </summary>
        private cJTCodeTextEdit txb_u_objid;        
        /// <summary>
        /// num_cond and chr_cond never come from configuration. NextCondParam creates them the
        /// first time a row of type N or C is shown, so they stay null until then.
        /// </summary>
        private cJTTextEdit num_cond;
        private cJTTextEdit chr_cond;
        /// <summary>
        /// AVLEST_DATO on TILST_AVL. ValidateForm fills it with the current time when a reading is
        /// entered without a date.
        /// </summary>
        private cJTDateEdit dt_cond;
        /// <summary>
        /// PABEGYNT_DATO. In EXECUTEJOB mode its value is written to startet_dato when TAB1 is
        /// left.
        /// </summary>
        private cJTDateEdit dt_exeDate;
        /// <summary>
        /// DATO. For DEFECT and NONCONF its value must not lie in the future when TAB1 is left.
        /// </summary>
        private cJTDateEdit dt_defectDate;
        /// <summary>
        /// VERDI_STRING lookup on TILST_AVL. If none is configured, NextCondParam creates one for
        /// the first row of type D and reuses it.
        /// </summary>
        private cJTLookUpEdit com_cond;
        /// <summary>
        /// Assigned from the TYPE lookup on TAB1_CHARTDP and on TAB2_POINTS, and again by
        /// HideFields to each lookup it keeps visible. Which control it points to therefore depends
        /// on page order and on whether HideFields has run. BeforeSwitchPages reads the chart type
        /// from it when TAB1_CHARTDP is left.
        /// </summary>
        private cJTLookUpEdit com_chart;
        /// <summary>
        /// com_nedbor, com_vannst, com_pore, com_lekk and com_bolt come from the NEDBOR, VANNSTAND,
        /// PORE, LEKKASJE and BOLT lookups on TAB2_POINTS. InsertAllChartDetails converts their
        /// EditValues to integer ids.
        /// </summary>
        private cJTLookUpEdit com_nedbor;
        private cJTLookUpEdit com_vannst;
        private cJTLookUpEdit com_pore;
        private cJTLookUpEdit com_lekk;
        private cJTLookUpEdit com_bolt;
        /// <summary>
        /// PARAMNR on the import page. Its value is passed to SetImportDS and, at finish, to
        /// ImportMeasuringData.
        /// </summary>
        private cJTLookUpEdit com_typetoimport;
        /// <summary>
        /// BOLTER list on TAB2_POINTS. For bolt chart types its SelectedItems decide which details
        /// are added, and column 1 of each selected row is read as the object id.
        /// </summary>
        private cJTListBox lob_bolter;
        /// <summary>
        /// Set by HideFields to the visible BOLTER list after filling it for wiznode.NodeCode.
        /// </summary>
        private cJTListBox lob_chart;
        /// <summary>
        /// IMPORTFILE on the import page. Its value is read as the file to import when
        /// TAB1_IMPORTONE is left.
        /// </summary>
        private cJTCodeTextEdit txb_importfile;

        //Panel that contains the defect properties
        private cDetPanel pan_defect = null;
        /// <summary>
        /// Copy of the CB_EXECJOB state. At finish, for a defect or nonconformity, a true value
        /// opens the execute-job wizard.
        /// </summary>
        private bool b_kvitter_korrAO = false;
        /// <summary>
        /// Mode string. The constructor rewrites JOBEVENT_EXECUTE to EXECUTEJOB, so every later
        /// check sees EXECUTEJOB for both.
        /// </summary>
        private string s_wizardtype;
        /// <summary>
        /// Index of the current row in s_condtable. The condition loop in BeforeSwitchPages moves
        /// it, and in TILST_FEIL mode it starts at the row the caller passed.
        /// </summary>
        private int i_cond_ind = 0;
        /// <summary>
        /// Page indexes of TILST_AVL and TILST_FEIL, recorded by AddOnePage. They stay 0 when those
        /// pages were not added.
        /// </summary>
        private int i_cond_page = 0;
        private int i_conddef_page = 0;
        /// <summary>
        /// Largest page height and width seen by AddOnePage. The constructor sizes the form and
        /// stretches every page panel to them.
        /// </summary>
        private int i_height = 0;
        private int i_width = 0;
        /// <summary>
        /// Form size remembered after construction. The import preview page enlarges the form, and
        /// every other import page restores this size.
        /// </summary>
        private int i_default_form_height = 0;
        private int i_default_form_width = 0;
        /// <summary>
        /// Context node. Depending on mode its NodeCode is replaced by UTS_OBJECTID, by OBJID, and
        /// at finish by the saved object's id.
        /// </summary>
        private cNodeType wiznode;
        /// <summary>
        /// Condition table name. It stays empty for modes without conditions. Only the _t and _s
        /// tables enable the condition pages and the removal of the defect panel on other pages.
        /// </summary>
        private string s_condtable = "";

        /// <summary>
        /// The STATIC_IMP_GRID found on the next page. It is cleared and looked up again each time
        /// TAB1_IMPORTONE is left.
        /// </summary>
        private cJTDetailGridControl grid_excel = null;
        
        /// <summary>
        /// "OK" unless the constructor found no configured pages, in which case it becomes
        /// "NoWizard".
        /// </summary>
        private string s_status = "OK";

        /// <summary>
        /// Set to false by InsertAllChartDetails when adding a detail fails. Wizard_Finish then
        /// returns without saving.
        /// </summary>
        private bool b_chartdetails_ok = true;

        /// <summary>
        /// Chart type and name, read when TAB1_CHARTDP is left. They are used by HideFields,
        /// CheckListBox and InsertAllChartDetails.
        /// </summary>
        private string s_charttype = string.Empty;
        private string s_chartname = string.Empty;
        /// <summary>
        /// Text copies of the import file, object id and UTS object id, taken from their editors
        /// when the first page is left.
        /// </summary>
        private string s_importfile = string.Empty;
        private string s_objid = string.Empty;
        private string s_u_objid = string.Empty;

        /// <summary>
        /// Import options. s_autogen and s_replace are normalised to "J" or "N" before SetImportDS.
        /// </summary>
        private string s_typetoimport = string.Empty;
        private string s_autogen = string.Empty;
        private string s_replace = string.Empty;

        /// <summary>
        /// Dates read on leaving TAB1. An unconvertible value falls back to DateTime.Now.
        /// </summary>
        private DateTime d_exeDate;
        private DateTime d_defectDate;

        /// <summary>
        /// Lets the caller tell a wizard with no configured pages, reported as "NoWizard", apart
        /// from one the user cancelled.
        /// </summary>
        public string WizardStatus
        {
            get
            {
                return s_status;
            }
        }


        /// <summary>
        /// Builds one wizard page from the configuration row and its detail panel, and keeps
        /// references to the controls other handlers use, matched by upper-cased control name. If
        /// several controls share a name, the last one wins. Also grows i_width and i_height to the
        /// largest page seen so far.
        /// </summary>
        private void AddOnePage(string s_type, string s_fieldname, string s_title, string s_desc)
        {
            // Example: in DEFECT mode s_condtable is empty, so TILST_AVL and TILST_FEIL pages are
            // skipped, and i_cond_page and i_conddef_page stay 0.
            bool b_add = true;
            // condition registration page is only used on conditions of numeric or chararacter type
            if ((s_fieldname == "TILST_AVL" || s_fieldname == "TILST_FEIL") && s_wizardtype != "TILST_FEIL")
            {
                if (s_condtable != "t161tilstander_verdi_t" && s_condtable != "t161tilstander_verdi_s")
                {
                    b_add = false;
                }
            }

            if (b_add)
            {
                // The page is added to both the control tree and the Pages list, so the new page's
                // index is Pages.Count - 1.
                WizardPage page2 = new WizardPage();
                historyWizard.Controls.Add(page2);
                historyWizard.Pages.Add(page2);

                if (s_fieldname == "TILST_AVL")
                {
                    // The page index is recorded so BeforeSwitchPages can jump back to this page
                    // for each condition row.
                    i_cond_page = historyWizard.Pages.Count - 1;
                }
                if (s_fieldname == "TILST_FEIL")
                {
                    // The defect page index is used both for over-limit jumps and, plus one, as
                    // the page after the condition loop.
                    i_conddef_page = historyWizard.Pages.Count - 1;
                }

                // The base size 444 x 300 is replaced below by the size of the panel.
                page2.Description = s_desc;
                page2.Location = new System.Drawing.Point(0, 0);
                page2.Name = s_fieldname;
                page2.Size = new System.Drawing.Size(444, 300);
                page2.Title = s_title;

                // Only the defect page limits its panel to the condition table.
                string s_limit_table = "";
                if (s_fieldname == "TILST_FEIL")
                {
                    s_limit_table = s_condtable;
                }

                // The panel receives the variant as its type, so pages pulled in through a WIZ_
                // row are built with that row's variant.
                cDetPanel pan_new = new cDetPanel(activeconn, "SeldaNex.cJTWizard", dbval_object, "WIZARD", s_type, s_fieldname, s_limit_table);
                
                    // Each loop below scans one control list of the new panel by upper-cased Name
                    // and overwrites the matching field. A name that appears on a later page
                    // replaces the earlier reference.
                    int i = 0;
                    for (i = 0; i < pan_new.TextControlsVal.Count; i++)
                    {
                        if (s_fieldname == "TILST_AVL" && ((Control)pan_new.TextControlsVal[i]).Name.ToUpper() == "VERDI")
                        {
                            txb_condreading = (cJTTextEdit)pan_new.TextControlsVal[i];
                        }
                    }
                    // Every special combo box gets the popup handler, which hands it the object's
                    // DataSet when it opens.
                    for (i = 0; i < pan_new.SpecialComboBoxes.Count; i++)
                    {
                        ((cJTPopupContainerEdit)pan_new.SpecialComboBoxes[i]).jtpopupeditpopup += new EventHandler(cDefectForm_jtpopupeditpopup);
                    }
                    for (i = 0; i < pan_new.ButtonEdits.Count; i++)
                    {
                        if (((Control)(cJTCodeTextEdit)pan_new.ButtonEdits[i]).Name.ToUpper() == "OBJID")
                        {
                            be_equip = (cJTCodeTextEdit)pan_new.ButtonEdits[i];
                        }
                    }
                    for (i = 0; i < pan_new.CheckEdits.Count; i++)
                    {
                        if (((Control)(cJTCheckEdit)pan_new.CheckEdits[i]).Name.ToUpper() == "KVITTER_SJEKK")
                        {
                            cb_kvitter_check = (cJTCheckEdit)pan_new.CheckEdits[i];
                        }
                        if (((Control)(cJTCheckEdit)pan_new.CheckEdits[i]).Name.ToUpper() == "KVITTER_TILST")
                        {
                            cb_kvitter_tilst = (cJTCheckEdit)pan_new.CheckEdits[i];
                        }
                        if (((Control)(cJTCheckEdit)pan_new.CheckEdits[i]).Name.ToUpper() == "RETTET")
                        {
                            cb_opprett_korrAO = (cJTCheckEdit)pan_new.CheckEdits[i];
                            cb_opprett_korrAO.CheckStateChanged += new EventHandler(cb_opprett_korrAO_CheckStateChanged);
                        }
                        if (((Control)(cJTCheckEdit)pan_new.CheckEdits[i]).Name.ToUpper() == "CB_EXECJOB")
                        {
                            cb_kvitter_korrAO = (cJTCheckEdit)pan_new.CheckEdits[i];
                            cb_kvitter_korrAO.CheckStateChanged += new EventHandler(cb_kvitter_korrAO_CheckStateChanged);
                            // Hidden until RETTET is checked; see
                            // cb_opprett_korrAO_CheckStateChanged.
                            cb_kvitter_korrAO.Visible = false;
                        }
                    }
                    // The Labels list can hold null entries, so each entry is tested before its
                    // Name is read.
                    for (i = 0; i < pan_new.Labels.Count; i++)
                    {
                        if (pan_new.Labels[i] != null && ((Control)(cJTLabel)pan_new.Labels[i]).Name.ToUpper() == "LABEL_CB_EXECJOB")
                        {
                            lbl_kvitter_korrAO = (cJTLabel)pan_new.Labels[i];
                            lbl_kvitter_korrAO.Visible = false;
                        }
                    }
                    for (i = 0; i < pan_new.DateEdits.Count; i++)
                    {
                        if (((Control)pan_new.DateEdits[i]).Name.ToUpper() == "PABEGYNT_DATO")
                        {
                            dt_exeDate = (cJTDateEdit)pan_new.DateEdits[i];
                        }
                        if (((Control)pan_new.DateEdits[i]).Name.ToUpper() == "DATO")
                        {
                            dt_defectDate = (cJTDateEdit)pan_new.DateEdits[i];
                        }
                    }
                    // The condition editors are captured only from the TILST_AVL page, so controls
                    // with the same names on other pages are ignored.
                    if (s_fieldname == "TILST_AVL")
                    {
                        if (pan_new.LookupEdits != null)
                        {
                            for (i = 0; i < pan_new.LookupEdits.Count; i++)
                            {
                                if (((Control)pan_new.LookupEdits[i]).Name.ToUpper() == "VERDI_STRING")
                                {
                                    com_cond = (cJTLookUpEdit)pan_new.LookupEdits[i];
                                }
                            }
                        }
                        if (pan_new.DateEdits != null)
                        {
                            for (i = 0; i < pan_new.DateEdits.Count; i++)
                            {
                                if (((Control)pan_new.DateEdits[i]).Name.ToUpper() == "AVLEST_DATO")
                                {
                                    dt_cond = (cJTDateEdit)pan_new.DateEdits[i];
                                }
                            }
                        }
                    }

                    // First chart page: chart type lookup, chart name box and the UTS_OBJECTID
                    // button edit.
                    if (s_fieldname == "TAB1_CHARTDP")
                {
                    if (pan_new.LookupEdits != null)
                    {
                        for (i = 0; i < pan_new.LookupEdits.Count; i++)
                        {
                            if (((Control)pan_new.LookupEdits[i]).Name.ToUpper() == "TYPE")
                            {
                                com_chart = (cJTLookUpEdit)pan_new.LookupEdits[i];
                            }
                        }
                    }
                    if (pan_new.TextControlsVal != null)
                    {
                        for (i = 0; i < pan_new.TextControlsVal.Count; i++)
                        {
                            if (((Control)pan_new.TextControlsVal[i]).Name.ToUpper() == "KURVENAVN")
                            {
                                txb_chartname = (cJTTextEdit)pan_new.TextControlsVal[i];
                            }
                        }
                    }
                    if (pan_new.ButtonEdits != null)
                    {
                        for (i = 0; i < pan_new.ButtonEdits.Count; i++)
                        {
                            if (((Control)(cJTCodeTextEdit)pan_new.ButtonEdits[i]).Name.ToUpper() == "UTS_OBJECTID")
                            {
                                txb_u_objid = (cJTCodeTextEdit)pan_new.ButtonEdits[i];
                            }
                            
                        }
                   }
                }

                // Points page. A TYPE lookup here also overwrites com_chart, replacing the
                // reference taken from TAB1_CHARTDP.
                if (s_fieldname == "TAB2_POINTS")
                {
                    if (pan_new.LookupEdits != null)
                    {
                        for (i = 0; i < pan_new.LookupEdits.Count; i++)
                        {
                            if (((Control)pan_new.LookupEdits[i]).Name.ToUpper() == "TYPE")
                            {
                                com_chart = (cJTLookUpEdit)pan_new.LookupEdits[i];
                            }

                            if (((Control)pan_new.LookupEdits[i]).Name.ToUpper() == "BOLT")
                            {
                                com_bolt = (cJTLookUpEdit)pan_new.LookupEdits[i];
                            }
                            if (((Control)pan_new.LookupEdits[i]).Name.ToUpper() == "LEKKASJE")
                            {
                                com_lekk = (cJTLookUpEdit)pan_new.LookupEdits[i];
                            }
                            if (((Control)pan_new.LookupEdits[i]).Name.ToUpper() == "PORE")
                            {
                                com_pore = (cJTLookUpEdit)pan_new.LookupEdits[i];
                            }
                            if (((Control)pan_new.LookupEdits[i]).Name.ToUpper() == "VANNSTAND")
                            {
                                com_vannst = (cJTLookUpEdit)pan_new.LookupEdits[i];
                            }
                            if (((Control)pan_new.LookupEdits[i]).Name.ToUpper() == "NEDBOR")
                            {
                                com_nedbor = (cJTLookUpEdit)pan_new.LookupEdits[i];
                            }
                        }
                    }
                    if (pan_new.ListBoxes != null)
                    {
                        for (i = 0; i < pan_new.ListBoxes.Count; i++)
                        {
                            if (((Control)pan_new.ListBoxes[i]).Name.ToUpper() == "BOLTER")
                            {
                                lob_bolter = (cJTListBox)pan_new.ListBoxes[i];
                            }
                        }
                    }
                    if (pan_new.CheckEdits != null)
                    {
                        for (i = 0; i < pan_new.CheckEdits.Count; i++)
                        {
                            if (((Control)pan_new.CheckEdits[i]).Name.ToUpper() == "SETNING")
                            {
                                cb_setning = (cJTCheckEdit)pan_new.CheckEdits[i];
                            }
                            if (((Control)pan_new.CheckEdits[i]).Name.ToUpper() == "RADIELL")
                            {
                                cb_normal = (cJTCheckEdit)pan_new.CheckEdits[i];
                            }
                            if (((Control)pan_new.CheckEdits[i]).Name.ToUpper() == "TANGENTIELL")
                            {
                                cb_parallell = (cJTCheckEdit)pan_new.CheckEdits[i];
                            }
                        }
                    }
                }

                // Import page. IMPDAMPART is prefilled with wiznode.NodeCode, so wiznode must
                // already be set when GetPages runs.
                if (s_fieldname == "TAB1_IMPORTONE")
                {
                    if (pan_new.ButtonEdits != null)
                    {
                        for (i = 0; i < pan_new.ButtonEdits.Count; i++)
                        {
                            if (((Control)pan_new.ButtonEdits[i]).Name.ToUpper() == "IMPORTFILE")
                            {
                                txb_importfile = (cJTCodeTextEdit)pan_new.ButtonEdits[i];
                            }
                            if (((Control)pan_new.ButtonEdits[i]).Name.ToUpper() == "IMPDAMPART")
                            {
                                ((cJTCodeTextEdit)pan_new.ButtonEdits[i]).EditValue = wiznode.NodeCode;
                            }
                        }
                    }

                    // Unlike the scan above, this scan of ButtonEdits has no null check around it.
                    for (i = 0; i < pan_new.ButtonEdits.Count; i++)
                    {
                        if (((Control)(cJTCodeTextEdit)pan_new.ButtonEdits[i]).Name.ToUpper() == "OBJID")
                        {
                            txb_objid = (cJTCodeTextEdit)pan_new.ButtonEdits[i];
                        }
                    }

                    if (pan_new.LookupEdits != null)
                    {                        
                        for (i = 0; i < pan_new.LookupEdits.Count; i++)
                        {
                            if (((Control)pan_new.LookupEdits[i]).Name.ToUpper() == "PARAMNR")
                            {
                                com_typetoimport = (cJTLookUpEdit)pan_new.LookupEdits[i];
                            }
                        }
                    }
                    if (pan_new.CheckEdits != null)
                    {
                        for (i = 0; i < pan_new.CheckEdits.Count; i++)
                        {
                            if (((Control)pan_new.CheckEdits[i]).Name.ToUpper() == "AUTOGENERATE")
                            {
                                cb_autogen = (cJTCheckEdit)pan_new.CheckEdits[i];
                            }
                        }
                        for (i = 0; i < pan_new.CheckEdits.Count; i++)
                        {
                            if (((Control)pan_new.CheckEdits[i]).Name.ToUpper() == "REPLACEMEASUREVALUE")
                            {
                                cb_replace = (cJTCheckEdit)pan_new.CheckEdits[i];
                            }
                        }
                    }                    
                }

                ((Control)pan_new).Location = new System.Drawing.Point(0, 100);
                ((Control)pan_new).Size = new System.Drawing.Size(pan_new.WorkWidth, pan_new.WorkHeight + 10);

                // The panel sits at y = 100 and is WorkHeight + 10 tall, so the page is WorkHeight
                // + 110. For example, a WorkHeight of 250 gives a 260 px panel and a 360 px page.
                page2.Height = pan_new.WorkHeight + 110;
                page2.Width = ((Control)pan_new).Width;
                // Only growing values are kept, so the form fits the tallest and widest page,
                // which may come from different pages.
                if (page2.Width > i_width)
                {
                    i_width = page2.Width;
                }
                if (page2.Height > i_height)
                {
                    i_height = page2.Height;                 
                }
                // A panel with no controls is never attached. Its page stays empty, and
                // BeforeSwitchPages skips validation for it because that page has no single panel.
                if (((Control)pan_new).Controls.Count > 0)
                {
                    // In every mode except TILST_FEIL, the defect panel is kept apart instead of
                    // being put on its page. It is attached only when a reading needs a defect, so
                    // the page stays empty otherwise.
                    if (s_fieldname == "TILST_FEIL" && s_fieldname != s_wizardtype)
                    {
                        // Kept only in pan_defect. BeforeSwitchPages adds it to the TILST_FEIL
                        // page when a reading goes over its limit, and removes it again.
                        pan_defect = pan_new;                                            
                    }
                    else
                    {
                        page2.Controls.Add(pan_new);
                    }
                }
                // Binding runs even for a panel that is not attached, so a later attach shows data
                // that is already bound.
                pan_new.UpdatePanelBinding(dbval_object.DSObject);
            }
        }

        /// <summary>
        /// Mirrors the box into b_kvitter_korrAO. Wizard_Finish reads the flag rather than the
        /// control.
        /// </summary>
        private void cb_kvitter_korrAO_CheckStateChanged(object sender, EventArgs e)
        {
            if (cb_kvitter_korrAO.Checked)
            {
                b_kvitter_korrAO = true;
            }
            else
            {
                b_kvitter_korrAO = false;
            }
        }

        /// <summary>
        /// The execute-job option is shown only without the TEKOK module. Unchecking RETTET also
        /// clears it, which resets b_kvitter_korrAO through its own handler.
        /// </summary>
        private void cb_opprett_korrAO_CheckStateChanged(object sender, EventArgs e)
        {
            // Without the TEKOK module nothing is toggled, so the execute-job box and its label
            // stay hidden.
            if (!cStartData.CheckModule("TEKOK"))
            {
                if (cb_opprett_korrAO.Checked)
                {
                    cb_kvitter_korrAO.Visible = true;
                    lbl_kvitter_korrAO.Visible = true;
                }
                else
                {
                    cb_kvitter_korrAO.Checked = false;
                    cb_kvitter_korrAO.Visible = false;
                    lbl_kvitter_korrAO.Visible = false;
                }
            }
        }

        /// <summary>
        /// Adds the TABPAGE rows for variant s_var in their configured order. A failure ends the
        /// lookup and leaves the pages added so far.
        /// </summary>
        private void GetPages(string s_var)
        {
            // Stays "OK" unless the configuration read fails. Failures are caught below and do not
            // reach the caller.
            string s_msg = "OK";
            try
            {
                // Reads the labels in all six languages, the tooltips, field name, type and sort
                // key for each configured page row.
                System.Data.DataSet ds_obj_labels = new System.Data.DataSet();
                string vals_obj_labels = "select ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, feltnavn, felttype, sortering from objektledetekster";
                // The variant is inserted into SQL text, so single quotes are doubled.
                string where_obj_labels = "  brukerid = '" + cStartData.DBOwner.ToUpper()  + "' and felttype = 'TABPAGE' and vis <> 'N' and kategori = 'WIZARD' and nivaa = 1 and variant = '" + (s_var ?? "").Replace("'", "''") + "' and skjermopplosning = 'DEFAULT'";
                string order_obj_labels = " order by sortering";
                // Any reply other than "OK" is turned into a cDBException, so no rows are
                // processed after a failed read.
                s_msg = activeconn.GetConfigDataSet(ref ds_obj_labels, "objektledetekster", "objektledetekster", vals_obj_labels, where_obj_labels, order_obj_labels, cStartData.ConfigType);
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }

                // The rows arrive ordered by sortering, and the view is walked in that order,
                // which becomes the page order.
                if (ds_obj_labels.Tables["objektledetekster"].Rows.Count > 0)
                {
                    foreach (System.Data.DataRowView drv_obj in ds_obj_labels.Tables["objektledetekster"].DefaultView)
                    {
                        System.Data.DataRow dr_current = drv_obj.Row;
                        // For example, a feltnavn of "WIZ_CHARTDP" adds the CHARTDP variant's
                        // pages at this point through a recursive call, and no page is built for
                        // the row itself. A value of exactly "WIZ_" fails the length test and is
                        // built as a normal page.
                        string feltnavn = dr_current["feltnavn"].ToString();

                        //Special case: Multiple wizard tree
                        if (feltnavn.Length > 4 && feltnavn.Substring(0, 4) == "WIZ_")
                        {
                            GetPages(feltnavn.Substring(4));
                            feltnavn = null;
                        }

                        if (feltnavn != null)
                        {
                            // The label and tooltip columns are chosen by the user's language
                            // suffix, for example ledetekst_en.
                            AddOnePage(s_var, feltnavn, dr_current["ledetekst_" + cStartData.LangSuffix].ToString(),
                                dr_current["tooltip_" + cStartData.LangSuffix].ToString());
                        }
                    }
                }
            }
            catch (cDBException jtdb_err)
            {
                s_msg = jtdb_err.JTMessage;
            }
            catch (Exception err)
            {
                s_msg = err.Message;
            }

            return;
        }

        /// <summary>
        /// For an existing object with no node. Modes that read jtnode.NodeCode need the node
        /// overload instead.
        /// </summary>
        public cJTWizard(cDBConn conn, string s_t, cObject dbval)
            : this(conn, s_t, null, dbval, 0)
        {
        }

        /// <summary>
        /// For a node with no object. The mode must create dbval_object itself.
        /// </summary>
        public cJTWizard(cDBConn conn, string s_t,
                        cNodeType jtnode)
            : this(conn, s_t, jtnode, null, 0)
        {
        }

        /// <summary>
        /// Passes a starting condition row index with the default condition table.
        /// </summary>
        public cJTWizard(cDBConn conn, string s_t,
            cNodeType jtnode, cObject dbval, int i_dsindex)
            : this(conn, s_t, jtnode, dbval, i_dsindex, null)
        {
        }

        /// <summary>
        /// s_intablename matters only in TILST_FEIL mode, where it picks the condition table.
        /// i_dsindex is the starting row of that table.
        /// </summary>
        public cJTWizard(cDBConn conn, string s_t,
            cNodeType jtnode, cObject dbval, int i_dsindex, string s_intablename)
        {
            string s_RetMsg = "OK";
            activeconn = conn;
            string s_FormTitle = s_t;

            s_wizardtype = s_t;

            // With a passed-in object, wiznode starts empty. Modes further down may replace both.
            if (dbval != null)
            {
                dbval_object = dbval;
                wiznode = new cNodeType();
            }

            try
            {
                // DEFECT and NONCONF both create a new cDefect. Only the category passed to
                // NewObject and set on wiznode differs: F for DEFECT, A for NONCONF.
                if (s_wizardtype == "DEFECT")
                {
                    dbval_object = new cDefect(activeconn);
                    dbval_object.NewObject("0", "F", null);
                    wiznode = new cNodeType();
                    wiznode.NodeType = "DEFECT";
                    wiznode.ObjectCategory = "F";
                    Text = cJTApplicationText.GetUserMessage("REGDEFECT");
                }
                else if (s_wizardtype == "NONCONF")
                {
                    dbval_object = new cDefect(activeconn);
                    dbval_object.NewObject("0", "A", null);
                    wiznode = new cNodeType();
                    wiznode.NodeType = "NONCONF";
                    wiznode.ObjectCategory = "A";
                    Text = cJTApplicationText.GetUserMessage("REGNONCONF");
                }
                else if (s_wizardtype == "EXECUTEJOB")
                {
                    // The job is loaded by the node code, so jtnode must not be null in this mode.
                    dbval_object = new cJob(activeconn, jtnode.NodeCode);
                    // The job must be executed before ConditionExists is read, since the condition
                    // table name is taken from the job after that call.
                    s_RetMsg = ((cJob)dbval_object).ExecuteJob();
					if (s_RetMsg != "OK")
                    {
                        throw new cDBException(s_RetMsg);
                    }

                    s_condtable = ((cJob)dbval_object).ConditionExists;
                    wiznode = jtnode;
                    Text = cJTApplicationText.GetUserMessage("EXECUTEJOB");

                }
                else if (s_wizardtype == "JOBEVENT_EXECUTE")
                {
                    dbval_object = new cJob(activeconn, jtnode.NodeCode);
                    s_condtable = ((cJob)dbval_object).ConditionExists;
                    wiznode = jtnode;
                    Text = cJTApplicationText.GetUserMessage("EXECUTEJOB");
                    // From here on this mode behaves exactly like EXECUTEJOB. The difference is
                    // that ExecuteJob is not called.
                    s_wizardtype = "EXECUTEJOB";
                }
                else if (s_wizardtype == "TILST_FEIL")
                {                          
                    // A null table name falls back to t161tilstander_verdi. That table is not one
                    // of the _t or _s tables, so condition page handling then depends only on this
                    // mode being TILST_FEIL.
                    if (s_intablename != null)
                    {
                        s_condtable = s_intablename;
                    }
                    else
                    {
                        s_condtable = "t161tilstander_verdi";
                    }
                    i_cond_ind = i_dsindex;
                    // TILST_FEIL works on the caller's object and starts at the given row of the
                    // given condition table.
                    BindingContext[dbval_object.DSObject, s_condtable].Position = i_cond_ind;                    
                }
                else if (s_wizardtype == "CHARTDP")
                {
                    // CHARTDP creates the chart object right away for the node's code, unlike
                    // CHARTDPMIN.
                    dbval_object = new cMDChartProperty(activeconn);
                    dbval_object.NewObject(jtnode.NodeCode, "", jtnode);
                    wiznode = jtnode;
                    Text = cJTApplicationText.GetUserMessage("NEWCHART");
                }
                else if (s_wizardtype == "CHARTDPMIN")
                {
                    dbval_object = new cMDChartProperty(activeconn);
                    // CHARTDPMIN creates its chart object only after the first page, once the
                    // object id is known (see BeforeSwitchPages).
                    wiznode = jtnode;
                    Text = cJTApplicationText.GetUserMessage("NEWCHART");
                }

                else if (s_wizardtype == "IMPORTONE")
                {
                    // IMPORTONE and IMPMINSIDE differ only in mode name here. No NewObject call is
                    // made; the import data is set up later through SetImportDS.
                    dbval_object = new cCondition(activeconn);
                    wiznode = jtnode;
                    Text = cJTApplicationText.GetUserMessage("IMPORTONE");
                }
                else if (s_wizardtype == "IMPMINSIDE")
                {
                    dbval_object = new cCondition(activeconn);
                    wiznode = jtnode;
                    Text = cJTApplicationText.GetUserMessage("IMPORTONE");
                }              

                // The ribbon form is initialised before the wizard is built. AddRibbon is called
                // further down only when pages exist.
                InitializeRibbonForm("LOVSTD");

                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cHistoryWizard));

                historyWizard = new Wizard();
                SuspendLayout();
                historyWizard.SuspendLayout();
                // 
                // Wizard
                // 
                historyWizard.Size = new System.Drawing.Size(444, 400);
                historyWizard.TabIndex = 0;
                // The three wizard events drive the form: BeforeSwitchPages for navigation and
                // validation, Finish for saving, Cancel for the dialog result.
                historyWizard.Finish += new System.EventHandler(Wizard_Finish);
                historyWizard.BeforeSwitchPages += new Wizard.BeforeSwitchPagesEventHandler(Wizard_BeforeSwitchPages);
                historyWizard.Cancel += new System.ComponentModel.CancelEventHandler(Wizard_Cancel);
                historyWizard.HeaderImage = LanviZo.cLanviZo.GetJTImage("isyJTSmall");
                // 
                // Form
                // 
                AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                // Starting size only. It is replaced once the page sizes are known.
                ClientSize = new System.Drawing.Size(444, 400);
                Controls.Add(this.historyWizard);
                Name = "cJTWizard";
                StartPosition = FormStartPosition.CenterScreen;
                historyWizard.ResumeLayout(false);
                ResumeLayout(false);


                // Pages are built after the form and wizard are set up, since AddOnePage adds
                // pages straight into historyWizard.
                GetPages(s_wizardtype);

                // The form is sized to the largest page plus 200 px for the wizard header and
                // buttons.
                this.ClientSize = new System.Drawing.Size(i_width, i_height+200);
                
                // Stretches the first control of every page to the largest page size. pan_defect
                // gets the same size even though it is not on any page yet.
                int i = 0;
                cJTPanelControl ctl_panel;
                for (i = 0; i < historyWizard.Pages.Count; i++)
                {
                    if (historyWizard.Pages[i].Controls.Count > 0)
                    {
                        ctl_panel = (cJTPanelControl)historyWizard.Pages[i].Controls[0];
                        ctl_panel.Height = i_height;
                        ctl_panel.Width = i_width;
                    }
                    if (pan_defect != null)
                    {
                        pan_defect.Height = i_height;
                        pan_defect.Width = i_width;
                    }
                }

                // With at least one page, the last one becomes the finish page, whatever its name.
                if (historyWizard.Pages.Count > 0)
                {
                    // The last configured page always becomes the finish page.
                    historyWizard.Pages[historyWizard.Pages.Count - 1].Style = WizardPageStyle.Finish;

                    // The final-page checks run only when that page holds exactly one panel.
                    // Wizard_Finish walks the same panel for its checkbox events.
                    if (historyWizard.Pages[historyWizard.Pages.Count - 1].Controls.Count == 1)
                    {
                        ctl_panel = (cJTPanelControl)historyWizard.Pages[historyWizard.Pages.Count - 1].Controls[0];
                        if (ctl_panel.Controls.Count > 0)
                        {
                            foreach (Control ctl_page1 in ctl_panel.Controls)
                            {
                                // Checkboxes named cb_ on the final page get the check handler;
                                // Wizard_Finish later runs their configured events.
                                if (ctl_page1.Name.Length > 3 && ctl_page1.Name.ToLower().Substring(0, 3) == "cb_")
                                {
                                    ((cJTCheckEdit)ctl_page1).CheckedChanged += new EventHandler(cJTWizard_CheckedChanged);
                                }
                            }
                            // In TILST_FEIL mode the final panel is loaded for the condition of
                            // the starting row, with type "T".
                            if (s_wizardtype == "TILST_FEIL")
                            {
                                ((cDetPanel)ctl_panel).UpdatePanelData(dbval_object.DSObject.Tables[s_condtable].Rows[i_cond_ind]["tilst_objectid"].ToString(), "T", "");
                            }
                        }
                    }

                    AddRibbon();
                    historyWizard.Pages[0].Focus();
                }
                else
                {
                    // With no configured pages the form closes itself. Callers can tell this case
                    // apart through WizardStatus "NoWizard".
                    s_status = "NoWizard";
                    // The form closes itself from the constructor. Showing it afterwards therefore
                    // has nothing to present, and WizardStatus reports the case.
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    Close();
                }

                // Import modes use a fixed size instead of the computed one.
                if (s_wizardtype == "IMPORTONE" || s_wizardtype == "IMPMINSIDE")
                {
                    // Import modes ignore the size computed from their pages.
                    ClientSize = new System.Drawing.Size(400, 550);
                }
                // The size is remembered so the form can shrink back after the enlarged
                // TAB2_IMPORTONE page.
                i_default_form_height = Height;
                // This size is restored by BeforeSwitchPages on every import page except
                // TAB2_IMPORTONE.
                i_default_form_width = Width;
            }
            catch (cDBException dbex)
            {
                // A failed construction shows the message, empties the form and sets DialogResult
                // to Cancel. s_status stays "OK" in this case.
                cUserMessage.ShowMessage(dbex.JTMessage, cStartData.JTFormTitle);
                Controls.Clear();
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
                Controls.Clear();
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }

        }


        /// <summary>
        /// Gives each special combo box the whole DataSet when it opens, so it can read values from
        /// any table of the object.
        /// </summary>
        private void cDefectForm_jtpopupeditpopup(object sender, EventArgs e)
        {
            //Set context. Well it is not really context we are sending there only the dataset...
            ((cJTPopupContainerEdit)sender).SetDataSet(dbval_object.DSObject);
        }

        /// <summary>
        /// The execute-job box may only stay checked when the defect row's rettet value is "J".
        /// </summary>
        private void cJTWizard_CheckedChanged(object sender, EventArgs e)
        {
            // Only final-page check boxes whose names start with cb_ get this handler, and only
            // cb_execjob is checked here.
            if (((Control)sender).Name.ToLower() == "cb_execjob")
            {
                // Reads rettet from the first t119feil row of the defect's DataSet. Checking the
                // box with any value other than "J" shows JOBNOTEXIST and unchecks it.
                if (((cJTCheckEdit)sender).Checked && ((cDefect)dbval_object).DSObject.Tables["t119feil"].Rows[0]["rettet"].ToString() != "J")
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JOBNOTEXIST"), cStartData.JTFormTitle);
					((cJTCheckEdit)sender).Checked = false;
                }
            }
        }

        private void UpdateConditionData(cDetPanel pan_det)
        {
            foreach (Control ctl in pan_det.Controls)
            {
                if (ctl.Name == "DEFECTACTION")
                {
                    //Nothing here, jtpopupeditpopup-event takes care of this
                }
            }
        }

        /// <summary>
        /// Validates the detail panel of a wizard page
        /// </summary>
        /// <returns>"OK" if validation succeeded</returns>
        public string ValidateForm(cDetPanel pan_detpanel, string s_page)
        {
            // A null panel is not validated and yields "OK".
            string s_retmsg = "OK";
            try
            {
                if (pan_detpanel != null)
                {
                    // A failed panel check is turned into cValidateFormException, and the text
                    // returned is the one GetJTEventMessage("New") builds from it.
                    s_retmsg = pan_detpanel.ValidateDetPanel();
                    if (s_retmsg != "OK")
                    {
                        throw new cValidateFormException(s_retmsg);
                    }
                        // Only the condition page runs the extra reading steps. The defect page
                        // calls UpdateConditionData instead.
                        if (s_page == "TILST_AVL")
                        {
                            // Copies the value from whichever type-specific editor is on the panel
                            // into the configured VERDI box, so CheckValue always reads from one
                            // place.
                            if (com_cond != null && pan_detpanel.Controls.Contains(com_cond))
                            {
                                txb_condreading.EditValue = com_cond.EditValue;
                            }
                            else if (num_cond != null && pan_detpanel.Controls.Contains(num_cond))
                                {
                                txb_condreading.EditValue = num_cond.EditValue;
                            }
                            else if (chr_cond != null && pan_detpanel.Controls.Contains(chr_cond))
                            {
                                txb_condreading.EditValue = chr_cond.EditValue;
                            }
                            // An empty reading needs no date. Such a row still goes through
                            // CheckValue below.
                            if (txb_condreading.EditValue.ToString().Length > 0)
                            {
                                // A reading without a date gets the current time, which is written
                                // straight into the binding. The step is still refused, so the
                                // user sees the filled-in date before moving on.
                                if (dt_cond.EditValue.ToString().Length == 0)
                                {
                                    dt_cond.EditValue = System.DateTime.Now;
                                    dt_cond.DataBindings[0].WriteValue();

                                    throw new cValidateFieldException(cJTApplicationText.GetUserMessage("MISSINGDATE"));
                                }
                                
                            }

                            // The limit status is stored on the row. Backward navigation later
                            // reads it to decide whether this row goes back to the defect page.
                            dbval_object.DSObject.Tables[s_condtable].Rows[i_cond_ind]["verdi"] = txb_condreading.EditValue;
                            // The condition id and reading are passed as strings. The result is
                            // both stored on the row and returned, and BeforeSwitchPages treats
                            // "OVERLIMIT" as a jump to the defect page and any other non-OK text
                            // as an error.
                            s_retmsg = cCondition.CheckValue(activeconn, JTLib.cFunctions.ObjectIdToString(dbval_object.DSObject.Tables[s_condtable].Rows[i_cond_ind]["tilst_objectid"]), JTLib.cFunctions.ObjectIdToString(dbval_object.DSObject.Tables[s_condtable].Rows[i_cond_ind]["verdi"]));
                            dbval_object.DSObject.Tables[s_condtable].Rows[i_cond_ind]["limitstatus"] = s_retmsg;
                        }
                        else if (s_page == "TILST_FEIL")
                        {
                            UpdateConditionData(pan_detpanel);
                        }
                    }
            }
            catch (cValidateFormException vfex)
            {
                // Each exception type is turned into a return text, so callers see only a string
                // and never an exception.
                s_retmsg = vfex.GetJTEventMessage("New");
            }
            catch (cValidateFieldException vfe)
            {
                s_retmsg = vfe.JTMessage;
            }
            catch (Exception ex)
            {
                s_retmsg = ex.Message;
            }
            finally 
            {
            }
            return s_retmsg;
        }

        /// <summary>
        /// Returns true when the chart type needs bolts and none is selected in BOLTER, or when a
        /// TRDF chart has none of the three direction boxes checked. The panel checked is the last
        /// control on the page.
        /// </summary>
        private bool CheckListBox(WizardPage wiz_page, string s_charttype)
        {
            // Returns false for chart types that are not bolt types, and for any type when the
            // page has no panel.
            string ctrlname = string.Empty;
            cDetPanel pan = null;
            bool b_empty = false;

            try
            {
                // Each control on the page is cast to cDetPanel, and only the last one is kept.
                for (int y = 0; y < wiz_page.Controls.Count; y++)
                {
                    pan = (cDetPanel)wiz_page.Controls[y];
                }

                if (pan != null)
                {
                    if (s_charttype == "PLAN" || s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "RELS"  || s_charttype == "TRDF")
                    {
                        for (int i = 0; i < pan.ListBoxes.Count; i++)
                        {
                            ctrlname = ((cJTListBox)pan.ListBoxes[i]).Name.ToString();
                            if (ctrlname == "BOLTER")
                            {
                                // SelectedIndex -1 means no bolt is selected, which returns true
                                // at once.
                                if (((cJTListBox)pan.ListBoxes[i]).SelectedIndex == -1)
                                {
                                    b_empty = true;
                                    return b_empty;
                                }

                            }
                        }
                        // TRDF additionally needs at least one direction: SETNING, TANGENTIELL or
                        // RADIELL.
                        if (s_charttype == "TRDF")
                        {
                            // The direction check is reached only when the panel has at least one
                            // list box. Without one, TRDF returns false.
                            if (pan.ListBoxes.Count > 0)
                            {
                                if (cb_setning != null && cb_setning.Checked)
                                {
                                    b_empty = false;
                                    return b_empty;
                                }
                                else if (cb_parallell != null && cb_parallell.Checked)
                                {
                                    b_empty = false;
                                    return b_empty;
                                }
                                else if (cb_normal != null && cb_normal.Checked)
                                {
                                    b_empty = false;
                                    return b_empty;
                                }
                                else
                                {
                                    b_empty = true;
                                    return b_empty;
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // On an error the message is shown and the value reached so far is returned, so
                // the switch is not blocked.
                cUserMessage.ShowMessage(ex.Message, cStartData.JTFormTitle);
            }
            return b_empty;
        }


        /// <summary>
        /// Shows only the inputs the chosen chart type uses. Visible list boxes and lookups are
        /// filled for wiznode.NodeCode and marked with the mandatory colour. Each hidden control
        /// also hides its label, named "LABEL_" plus the control name.
        /// </summary>
        private void HideFields(WizardPage wiz_page, string s_charttype)
        {
            cDetPanel pan = null;
            string ctrlname = string.Empty;
            string lblname = string.Empty;
            // Every control kept visible gets this mandatory background colour.
            Color bgcolour = cJTWinLayout.Mandatory_BackColor;

            for (int y = 0; y < wiz_page.Controls.Count; y++)
            {
                pan = (cDetPanel)wiz_page.Controls[y];

            }
            if (pan != null)
            {
                // For any type other than TRDF, the three direction boxes and their labels are
                // hidden. For TRDF all check boxes keep their state.
                for (int i = 0; i < pan.CheckEdits.Count; i++)
                {
                    // The three direction checkboxes belong to TRDF only.
                    if (s_charttype != "TRDF")
                    {
                        ctrlname = ((cJTCheckEdit)pan.CheckEdits[i]).Name.ToString();
                        if (ctrlname == "SETNING" || ctrlname == "RADIELL" || ctrlname == "TANGENTIELL")
                        {
                            ((cJTCheckEdit)pan.CheckEdits[i]).Visible = false;
                            for (int j = 0; j < pan.Labels.Count; j++)
                            {
                                lblname = ((cJTLabel)pan.Labels[j]).Name.ToString();
                                if (lblname == "LABEL_" + ctrlname)
                                {
                                    ((cJTLabel)pan.Labels[j]).Visible = false;
                                }
                            }
                        }

                    }

                }
                // For bolt types every list except BOLTER is hidden and BOLTER is filled. For any
                // other type only BOLTER is hidden and the other lists stay as they are.
                for (int i = 0; i < pan.ListBoxes.Count; i++)
                {
                    // Bolt-based chart types keep only the BOLTER list; all others hide it.
                    if (s_charttype == "PLAN" || s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "RELS" || s_charttype == "TRDF")
                    {
                        ctrlname = ((cJTListBox)pan.ListBoxes[i]).Name.ToString();
                        if (ctrlname != "BOLTER")
                        {
                            ((cJTListBox)pan.ListBoxes[i]).Visible = false;
                            for (int j = 0; j < pan.Labels.Count; j++)
                            {
                                lblname = ((cJTLabel)pan.Labels[j]).Name.ToString();
                                if (lblname == "LABEL_" + ctrlname)
                                {
                                    ((cJTLabel)pan.Labels[j]).Visible = false;
                                }
                            }
                        }
                        else
                        {
                            lob_chart = ((cJTListBox)pan.ListBoxes[i]);
                            lob_chart.UpdateData(wiznode.NodeCode);
                            lob_chart.BackColor = bgcolour;
                        }
                                
                    }
                    else
                    {
                        ctrlname = ((cJTListBox)pan.ListBoxes[i]).Name.ToString();
                        if (ctrlname == "BOLTER")
                        {
                            ((cJTListBox)pan.ListBoxes[i]).Visible = false;
                            for (int j = 0; j < pan.Labels.Count; j++)
                            {
                                lblname = ((cJTLabel)pan.Labels[j]).Name.ToString();
                                if (lblname == "LABEL_" + ctrlname)
                                {
                                    ((cJTLabel)pan.Labels[j]).Visible = false;
                                }
                            }
                        }
                    }
                }
                // Lookups kept per type: PORE keeps PORE; VANN keeps VANNSTAND; LEKK keeps
                // LEKKASJE; LOGN keeps LEKKASJE and NEDBOR; VOGP keeps PORE and VANNSTAND; VOGL
                // and VMOL keep VANNSTAND and LEKKASJE; SMOV keeps BOLT and VANNSTAND; VLON keeps
                // VANNSTAND, LEKKASJE and NEDBOR. Bolt types leave every lookup untouched. After
                // the loop, com_chart points to the last lookup kept.
                for (int i = 0; i < pan.LookupEdits.Count; i++)
                {
                    if (s_charttype == "PORE")
                    {
                        ctrlname = ((cJTLookUpEdit)pan.LookupEdits[i]).Name.ToString();
                        if (ctrlname != "PORE")
                        {
                            ((cJTLookUpEdit)pan.LookupEdits[i]).Visible = false;
                            for (int j = 0; j < pan.Labels.Count; j++)
                            {
                                lblname = ((cJTLabel)pan.Labels[j]).Name.ToString();
                                if (lblname == "LABEL_" + ctrlname)
                                {
                                    ((cJTLabel)pan.Labels[j]).Visible = false;
                                }
                            }                            
                        }
                        else
                        {
                            // Each kept lookup is filled for the node, coloured, and marked
                            // mandatory so that the panel validation requires it.
                            com_chart = ((cJTLookUpEdit)pan.LookupEdits[i]);
                            com_chart.UpdateData(wiznode.NodeCode);
                            com_chart.BackColor = bgcolour;
                            com_chart.Mandatory = true;
                        }

                    }
                    else if (s_charttype == "VANN")
                    {
                        ctrlname = ((cJTLookUpEdit)pan.LookupEdits[i]).Name.ToString();
                        if (ctrlname != "VANNSTAND")
                        {
                            ((cJTLookUpEdit)pan.LookupEdits[i]).Visible = false;
                            for (int j = 0; j < pan.Labels.Count; j++)
                            {
                                lblname = ((cJTLabel)pan.Labels[j]).Name.ToString();
                                if (lblname == "LABEL_" + ctrlname)
                                {
                                    ((cJTLabel)pan.Labels[j]).Visible = false;
                                }
                            }
                        }
                        else
                        {
                            com_chart = ((cJTLookUpEdit)pan.LookupEdits[i]);
                            com_chart.UpdateData(wiznode.NodeCode);
                            com_chart.BackColor = bgcolour;
                            com_chart.Mandatory = true;
                        }
                    }
                    else if (s_charttype == "LEKK")
                    {
                        ctrlname = ((cJTLookUpEdit)pan.LookupEdits[i]).Name.ToString();
                        if (ctrlname != "LEKKASJE")
                        {
                            ((cJTLookUpEdit)pan.LookupEdits[i]).Visible = false;
                            for (int j = 0; j < pan.Labels.Count; j++)
                            {
                                lblname = ((cJTLabel)pan.Labels[j]).Name.ToString();
                                if (lblname == "LABEL_" + ctrlname)
                                {
                                    ((cJTLabel)pan.Labels[j]).Visible = false;
                                }
                            }
                        }
                        else
                        {
                            com_chart = ((cJTLookUpEdit)pan.LookupEdits[i]);
                            com_chart.UpdateData(wiznode.NodeCode);
                            com_chart.BackColor = bgcolour;
                            com_chart.Mandatory = true;
                        }
                    }
                    else if (s_charttype == "LOGN")
                    {
                        ctrlname = ((cJTLookUpEdit)pan.LookupEdits[i]).Name.ToString();
                        if ((ctrlname != "LEKKASJE") && (ctrlname != "NEDBOR"))
                        {
                            ((cJTLookUpEdit)pan.LookupEdits[i]).Visible = false;
                            for (int j = 0; j < pan.Labels.Count; j++)
                            {
                                lblname = ((cJTLabel)pan.Labels[j]).Name.ToString();
                                if (lblname == "LABEL_" + ctrlname)
                                {
                                    ((cJTLabel)pan.Labels[j]).Visible = false;
                                }
                            }
                        }
                        else
                        {
                            com_chart = ((cJTLookUpEdit)pan.LookupEdits[i]);
                            com_chart.UpdateData(wiznode.NodeCode);
                            com_chart.BackColor = bgcolour;
                            com_chart.Mandatory = true;
                        }
                    }
                    else if (s_charttype == "VOGP")
                    {
                        ctrlname = ((cJTLookUpEdit)pan.LookupEdits[i]).Name.ToString();
                        if ((ctrlname != "PORE") && (ctrlname != "VANNSTAND"))
                        {
                            ((cJTLookUpEdit)pan.LookupEdits[i]).Visible = false;
                            for (int j = 0; j < pan.Labels.Count; j++)
                            {
                                lblname = ((cJTLabel)pan.Labels[j]).Name.ToString();
                                if (lblname == "LABEL_" + ctrlname)
                                {
                                    ((cJTLabel)pan.Labels[j]).Visible = false;
                                }
                            }
                        }
                        else
                        {
                            com_chart = ((cJTLookUpEdit)pan.LookupEdits[i]);
                            com_chart.UpdateData(wiznode.NodeCode);
                            com_chart.BackColor = bgcolour;
                            com_chart.Mandatory = true;
                        }
                    }
                    else if (s_charttype == "VOGL" || s_charttype == "VMOL")
                    {
                        ctrlname = ((cJTLookUpEdit)pan.LookupEdits[i]).Name.ToString();
                        if ((ctrlname != "VANNSTAND") && (ctrlname != "LEKKASJE"))
                        {
                            ((cJTLookUpEdit)pan.LookupEdits[i]).Visible = false;
                            for (int j = 0; j < pan.Labels.Count; j++)
                            {
                                lblname = ((cJTLabel)pan.Labels[j]).Name.ToString();
                                if (lblname == "LABEL_" + ctrlname)
                                {
                                    ((cJTLabel)pan.Labels[j]).Visible = false;
                                }
                            }
                        }
                        else
                        {
                            com_chart = ((cJTLookUpEdit)pan.LookupEdits[i]);
                            com_chart.UpdateData(wiznode.NodeCode);
                            com_chart.BackColor = bgcolour;
                            com_chart.Mandatory = true;
                        }
                    }
                    else if (s_charttype == "SMOV")
                    {
                        ctrlname = ((cJTLookUpEdit)pan.LookupEdits[i]).Name.ToString();
                        if ((ctrlname != "BOLT") && (ctrlname != "VANNSTAND"))
                        {
                            ((cJTLookUpEdit)pan.LookupEdits[i]).Visible = false;
                            for (int j = 0; j < pan.Labels.Count; j++)
                            {
                                lblname = ((cJTLabel)pan.Labels[j]).Name.ToString();
                                if (lblname == "LABEL_" + ctrlname)
                                {
                                    ((cJTLabel)pan.Labels[j]).Visible = false;
                                }
                            }
                        }
                        else
                        {
                            com_chart = ((cJTLookUpEdit)pan.LookupEdits[i]);
                            com_chart.UpdateData(wiznode.NodeCode);
                            com_chart.BackColor = bgcolour;
                            com_chart.Mandatory = true;
                        }
                    }
                    else if (s_charttype == "VLON")
                    {
                        ctrlname = ((cJTLookUpEdit)pan.LookupEdits[i]).Name.ToString();
                        if ((ctrlname != "VANNSTAND") && (ctrlname != "LEKKASJE") && (ctrlname != "NEDBOR"))
                        {
                            ((cJTLookUpEdit)pan.LookupEdits[i]).Visible = false;
                            for (int j = 0; j < pan.Labels.Count; j++)
                            {
                                lblname = ((cJTLabel)pan.Labels[j]).Name.ToString();
                                if (lblname == "LABEL_" + ctrlname)
                                {
                                    ((cJTLabel)pan.Labels[j]).Visible = false;
                                }
                            }
                        }
                        else
                        {
                            com_chart = ((cJTLookUpEdit)pan.LookupEdits[i]);
                            com_chart.UpdateData(wiznode.NodeCode);
                            com_chart.BackColor = bgcolour;
                            com_chart.Mandatory = true;
                        }
                    }

                }
            }

        }

        /// <summary>
        /// Runs on every page change, both forward and back. Several branches cancel the switch and
        /// set SelectedIndex themselves; this is how the condition pages loop once per condition
        /// row. Errors are shown to the user and never rethrown, so a cancelled switch together
        /// with a message is the only sign of failure.
        /// </summary>
        private void Wizard_BeforeSwitchPages(object sender, Wizard.BeforeSwitchPagesEventArgs e)
        {
            // Holds the validation or import result. Any non-OK value other than "OVERLIMIT" is
            // raised as an error.
            string s_tmp = "OK";
            try
            {
                // Both indexes are the ones the wizard requested. The branches below may replace
                // the target page by cancelling and setting SelectedIndex.
                string s_newPageName = historyWizard.Pages[e.NewIndex].Name;
                string s_oldPageName = historyWizard.Pages[e.OldIndex].Name;

                //Special case for static automation charts
                if (s_wizardtype == "CHARTDPMIN")
                {
                    // Runs before the shared TAB1_CHARTDP step, so the new node code is in place
                    // when the chart object is created further down.
                    if (s_oldPageName == "TAB1_CHARTDP")
                    {
                        if (txb_u_objid != null)
                        {
                            s_u_objid = ((cJTCodeTextEdit)txb_u_objid).EditValue.ToString();
                            wiznode.NodeCode = s_u_objid;
                        }
                    }
                }

                
                // Chart type and name are read when leaving the first chart page. They decide
                // which fields HideFields shows on the next page.
                if (s_oldPageName == "TAB1_CHARTDP")
                {
                    // Both editors must hold a value. A null EditValue throws here, and the catch
                    // shows the message.
                    s_charttype = ((cJTLookUpEdit)com_chart).EditValue.ToString();
                    s_chartname = ((cJTTextEdit)txb_chartname).EditValue.ToString();    
                    HideFields(historyWizard.Pages[e.NewIndex], s_charttype);
                }
                else if (s_oldPageName == "TAB2_POINTS" && s_newPageName == "TAB7")
                {
                    // The bolt check runs only for the step from TAB2_POINTS to TAB7. Other steps
                    // off the points page are not checked.
                    if (CheckListBox(historyWizard.Pages[e.OldIndex], s_charttype))
                    {
                        e.Cancel = true;
                        throw new Exception(cJTApplicationText.GetUserMessage("NoChosenBolt"));
                    }
                }
                //If DEFECT OR NONCONF wizard, check if chosen date is not a future date
                if (s_wizardtype == "DEFECT" || s_wizardtype=="NONCONF")
                {
                    if (s_oldPageName == "TAB1")
                    {
                        try
                        {
                            // A date that cannot be converted counts as now, so it passes the
                            // future-date check.
                            d_defectDate = Convert.ToDateTime(dt_defectDate.EditValue);
                        }
                        catch
                        {
                            // An unconvertible date counts as now and so passes the check below.
                            d_defectDate = DateTime.Now;
                        }
                        // A future date cancels the switch, and the DATENOTFUT message is shown
                        // through the catch.
                        if (d_defectDate > DateTime.Now)
                        {
                            e.Cancel = true;
                            throw new Exception(cJTApplicationText.GetUserMessage("DATENOTFUT"));
                        }
                    }
                }

                if (s_wizardtype == "EXECUTEJOB")
                {
                    if (s_oldPageName == "TAB1")
                    {
                        try
                        {
                            // The start date goes into the first job history row. An unconvertible
                            // value becomes the current time.
                            d_exeDate = Convert.ToDateTime(dt_exeDate.EditValue);
                        }
                        catch
                        {
                            d_exeDate = DateTime.Now;
                        }
                        dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["startet_dato"] = d_exeDate;
                    } 
                }
                // Returning to the first chart page is blocked, since the type chosen there has
                // already shaped the next page.
                if (s_newPageName == "TAB1_CHARTDP")
                {
                    // Only the switch itself is cancelled. The rest of this handler still runs for
                    // this step.
                    e.Cancel = true;
                }

                // Set when stepping back lands on the defect page for an over-limit row, so the
                // defect panel is attached further down.
                bool b_selected = false;
                int i = e.NewIndex;
                // EndCurrentEdit pushes pending values from the bound editors into the DataSet
                // before validation and the row index logic read them. Without it the last typed
                // value could be missed.
                if (s_condtable == "t161tilstander_verdi_t")
                {
                    BindingContext[dbval_object.DSObject, "t161tilstander_verdi_t"].EndCurrentEdit();
                }
                if (s_condtable == "t161tilstander_verdi_s")
                {
                    BindingContext[dbval_object.DSObject, "t161tilstander_verdi_s"].EndCurrentEdit();
                }
                // Ends the edit on the object's main table as well, whatever the condition table
                // is.
                BindingContext[dbval_object.DSObject, dbval_object.ObjectTableName].EndCurrentEdit();
                // Validation and the condition loop apply only to pages that hold exactly one
                // panel with controls.
                if (historyWizard.Pages[e.OldIndex].Controls.Count == 1)
                {
                    cDetPanel pan = (cDetPanel)historyWizard.Pages[e.OldIndex].Controls[0];
                    if (pan.Controls.Count > 0)
                    {
                        // Validation runs only when moving forward, so going back never stops on
                        // invalid input.
                        if (e.NewIndex > e.OldIndex)
                        {
                            s_tmp = ValidateForm(pan, s_oldPageName);
                        }
                        // On backward steps no validation runs and s_tmp is still "OK", so the
                        // branch for previous steps is used.
                        if (s_tmp == "OK")
                        {
                            if (e.NewIndex > e.OldIndex)
                            {
                                // if next step
                                if (s_oldPageName == "TILST_AVL" || s_oldPageName == "TILST_FEIL")
                                {
                                    // Condition loop: the same TILST_AVL page is shown once for
                                    // each row of s_condtable. With 3 rows, i_cond_ind goes 0 to 1
                                    // to 2, and after the last row the wizard jumps to
                                    // i_conddef_page + 1. That jump assumes the defect page sits
                                    // directly after the condition page and is followed by at
                                    // least one more page.
                                    if (i_cond_ind < dbval_object.DSObject.Tables[s_condtable].Rows.Count - 1)
                                    {
                                        i_cond_ind += 1;

                                            // The switch is cancelled and the wizard is sent to
                                            // the condition page for the next row. s_newPageName
                                            // is updated so the attach and detach logic below sees
                                            // the real target.
                                            e.Cancel = true;
                                            historyWizard.SelectedIndex = i_cond_page;
                                            s_newPageName = historyWizard.Pages[historyWizard.SelectedIndex].Name;
                                    }
                                    else
                                    {
                                        e.Cancel = true;
                                        // After the last row, the defect page is stepped over by
                                        // index. The page at i_conddef_page + 1 must exist.
                                        historyWizard.SelectedIndex = i_conddef_page + 1;
                                        s_newPageName = historyWizard.Pages[historyWizard.SelectedIndex].Name;
                                    }

                                }
                            }
                            else
                            {
                                // if previous step
                                if (s_oldPageName == "TILST_AVL" || s_newPageName == "TILST_FEIL")
                                {
                                    // Example: stepping back from TILST_AVL on row 2 moves to row
                                    // 1. If row 1's limitstatus is not "OK", the defect page opens
                                    // for row 1; otherwise the condition page shows row 1 again.
                                    // At row 0 the normal back step runs.
                                    if (i_cond_ind > 0)
                                    {
                                        if (s_oldPageName == "TILST_AVL")
                                        {
                                            i_cond_ind -= 1;
                                        }
                                        e.Cancel = true;
                                        // limitstatus was stored by ValidateForm on the forward
                                        // pass. A row never validated has no "OK" here and leads
                                        // to the defect page.
                                        if (dbval_object.DSObject.Tables[s_condtable].Rows[i_cond_ind]["limitstatus"].ToString() != "OK")
                                        {
                                            historyWizard.SelectedIndex = i_conddef_page;
                                            this.BindingContext[dbval_object.DSObject, s_condtable].Position = i_cond_ind;
                                            b_selected = true;
                                        }
                                        else
                                        {
                                            historyWizard.SelectedIndex = i_cond_page;
                                        }
                                        s_newPageName = historyWizard.Pages[historyWizard.SelectedIndex].Name;
                                    }
                                }
                            }
                        }
                        else
                        {
                            //Show defects
                            if (s_tmp == "OVERLIMIT")
                            {
                                // An over-limit reading does not move to the next row. The defect
                                // page opens for the same row, with the panel loaded for that
                                // condition.
                                e.Cancel = true;
                                historyWizard.SelectedIndex = i_conddef_page;
                                s_newPageName = historyWizard.Pages[historyWizard.SelectedIndex].Name;
                                if (pan_defect != null)
                                {
                                    pan_defect.UpdatePanelData(dbval_object.DSObject.Tables[s_condtable].Rows[i_cond_ind]["tilst_objectid"].ToString(), "T", "");
                                    // The panel is added only to an empty page, so it is never
                                    // attached twice.
                                    if (historyWizard.Pages[i_conddef_page].Controls.Count == 0)
                                    {
                                        historyWizard.Pages[i_conddef_page].Controls.Add(pan_defect);
                                    }
                                }
                            }
                            else
                            {
                                // Any other failed validation text cancels the switch and is shown
                                // through the cDBException catch.
                                e.Cancel = true;
                                throw new cDBException(s_tmp);
                            }
                        }
                        // For the _t and _s condition tables the defect panel is attached only
                        // while TILST_FEIL is showing. It is removed on every other page, so it is
                        // shown again only for a row that went over its limit.
                        if (s_condtable == "t161tilstander_verdi_t" || s_condtable == "t161tilstander_verdi_s")
                        {
                            // Entering the condition page swaps in the editor that matches the
                            // current row's type.
                            if (s_newPageName == "TILST_AVL")
                            {
                                NextCondParam();
                            }
                            if (s_newPageName != "TILST_FEIL")
                            {
                                if (pan_defect != null)
                                {
                                    // Removing the panel when it is not on the page does nothing,
                                    // so this runs on every step that does not target TILST_FEIL.
                                    historyWizard.Pages[i_conddef_page].Controls.Remove(pan_defect);
                                }

                            }
                            else
                            {
                                // On a forward over-limit jump the panel was attached above, so
                                // b_selected is needed only for the backward path.
                                if (b_selected)
                                {
                                    if (pan_defect != null)
                                    {
                                        pan_defect.UpdatePanelData(dbval_object.DSObject.Tables[s_condtable].Rows[i_cond_ind]["tilst_objectid"].ToString(), "T", "");
                                        if (historyWizard.Pages[i_conddef_page].Controls.Count == 0)
                                        {
                                            historyWizard.Pages[i_conddef_page].Controls.Add(pan_defect);
                                        }
                                    }
                                }                                
                            }
                        }
                    }
                }
                // Runs after validation, so the chart object is created only once the first page's
                // values have been committed to the DataSet.
                if (s_wizardtype == "CHARTDPMIN")
                {
                    if (s_oldPageName == "TAB1_CHARTDP")
                    {
                        // Creating the chart object here uses the node code taken from
                        // UTS_OBJECTID above.
                        dbval_object.NewObject(wiznode.NodeCode, "", wiznode);
                    }
                }
                //IMPORTONE
                if (s_wizardtype == "IMPORTONE" || s_wizardtype == "IMPMINSIDE")
                {
                    // pan ends up as the last control of the new page. The grid lookup further
                    // down uses it.
                    cDetPanel pan = null;
                    // Each import page panel fills the page, so the preview grid can grow with the
                    // form.
                    for (int y = 0; y < historyWizard.Pages[e.NewIndex].Controls.Count; y++)
                    {
                        pan = (cDetPanel)historyWizard.Pages[e.NewIndex].Controls[y];
                        pan.Dock = DockStyle.Fill;
                    }



                    // Going back from the preview discards the loaded import data, so the next
                    // forward step loads it again with the current settings.
                    if (s_newPageName == "TAB1_IMPORTONE" && s_oldPageName == "TAB2_IMPORTONE")
                    {
                        // A failed removal cancels the step back and shows the message.
                        s_tmp = ((cCondition)dbval_object).RemoveImportDS();
                        if (s_tmp != "OK")
                        {
                            e.Cancel = true;
                            throw new cDBException(s_tmp);
                        }
                    }
                    // Leaving the import settings page, going forward or back, reloads the import
                    // data with the current settings.
                    if (s_oldPageName == "TAB1_IMPORTONE")
                    {
                        System.Data.DataTable res = null;
                        grid_excel = null;

                        // The file, object id and parameter editors are each read only when they
                        // have a value. Empty ones keep their previous text.
                        if (txb_importfile.EditValue != null)
                        {
                            s_importfile = txb_importfile.EditValue.ToString();
                        }
                        if (txb_objid != null)
                        {
                            s_objid = txb_objid.EditValue.ToString();
                            wiznode.NodeCode = s_objid;
                        }
                        if (com_typetoimport.EditValue != null)
                        {
                            s_typetoimport = com_typetoimport.EditValue.ToString();
                        }

                        // cb_autogen is read without a null check, so the AUTOGENERATE box must be
                        // on the page.
                        s_autogen = cb_autogen.EditValue.ToString();
                        if (cb_replace != null)
                        {
                            s_replace = cb_replace.EditValue.ToString();
                        }
                        else
                        {
                            s_replace = "N";
                        }

                        // Any value other than "J" is treated as "N".
                        if (s_autogen != "J")
                        {
                            s_autogen = "N";
                        }
                        if (s_replace != "J")
                        {
                            s_replace = "N";
                        }

                        // SetImportDS fills res with the rows to import. A non-OK reply cancels
                        // the step.
                        s_tmp = ((cCondition)dbval_object).SetImportDS(wiznode, s_importfile, s_typetoimport, s_autogen, s_replace, ref res);
                        if (s_tmp != "OK")
                        {
                            e.Cancel = true;
                            throw new cDBException(s_tmp);
                        }

                        // The event column is taken out of the returned table before it is shown
                        // in the preview grid.
                        res.Columns.Remove("event");

                        //Update static grid control on page, if it exists
                        for (int y = 0; y < pan.ListGrids.Count; y++)
                        {
                            // The preview grid on the new page shows the import rows read-only and
                            // fills the page.
                            if (((Control)pan.ListGrids[y]).Name == "STATIC_IMP_GRID")
                            {
                                grid_excel = (cJTDetailGridControl)pan.ListGrids[y];
                                grid_excel.DataSource = res;
                                grid_excel.Dock = DockStyle.Fill;
                                grid_excel.SetReadOnly();
                            }
                        }
                    }
                    //Set wizard to higher resolution due to sheet name value
                    if (s_newPageName == "TAB2_IMPORTONE")
                    {
                        // The preview page needs a larger form; every other page goes back to the
                        // remembered size.
                        this.Height = 710;
                        // Preview page size 770 x 710. Leaving it restores the size remembered in
                        // the constructor.
                        this.Width = 770;
                    }
                    else
                    {
                        this.Width = i_default_form_width; ;
                        this.Height = i_default_form_height;
                    }
                }
            }
            catch (cDBException dbe)
            {
                // Both catches only show the message. When the error came after e.Cancel was set,
                // the wizard stays on the current page.
                cUserMessage.ShowMessage(dbe.JTMessage, cStartData.JTFormTitle);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message, cStartData.JTFormTitle);
            }
        }

        private void Wizard_Cancel(object sender, CancelEventArgs e)
        {
            // Only the dialog result is set, so the caller sees Cancel. Nothing is saved or rolled
            // back here.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Swaps the reading editor on the condition page to match the type of the current row: D
        /// uses a lookup, N a numeric text box, C a taller text box. Each editor is created once,
        /// takes the place and size of the configured VERDI box, and is reused for later rows. The
        /// C editor binds to verdi_tekst, while the others bind to verdi.
        /// </summary>
        private void NextCondParam()
        {
            // Does nothing when the index is outside the table, for example when it has no rows.
            if (i_cond_ind < dbval_object.DSObject.Tables[s_condtable].Rows.Count && i_cond_ind >= 0)
            {
                // Assumes the condition page holds its panel as its first control.
                cDetPanel pan = (cDetPanel)historyWizard.Pages[i_cond_page].Controls[0];

                // The panel is taken off the page while its editors are swapped and is added back
                // at the end. Every path leaves it on the page again.
                historyWizard.Pages[i_cond_page].Controls.Remove(pan);
                System.Data.DataRow dr_var = dbval_object.DSObject.Tables[s_condtable].Rows[i_cond_ind];
                // The type is looked up from the database for the row's condition id. Any type
                // other than D, N or C leaves the panel without a reading editor.
                string s_type = WELDEBEX.cCondition.GetCondType(activeconn, JTLib.cFunctions.ObjectIdToString(dr_var["tilst_objectid"]));
                // Every reading editor is removed, including the configured VERDI box, so after
                // the first call only the editor for the row type is shown.
                if (txb_condreading != null && pan.Controls.Contains(txb_condreading))
                {
                    pan.Controls.Remove(txb_condreading);
                }
                if (com_cond != null && pan.Controls.Contains(com_cond))
                {
                    pan.Controls.Remove(com_cond);
                }
                if (num_cond != null && pan.Controls.Contains(num_cond))
                {
                    pan.Controls.Remove(num_cond);
                }
                if (chr_cond != null && pan.Controls.Contains(chr_cond))
                {
                    pan.Controls.Remove(chr_cond);
                }

                if (s_type == "D")
                {

                    if (com_cond == null)
                    {
                        // The lookup is built from the VERDI box's Tag, so it uses the same
                        // control configuration. It is bound to verdi of the condition table.
                        com_cond = new cJTLookUpEdit(activeconn, (JTLib.cControl)txb_condreading.Tag, "", dbval_object.DSObject);
                        com_cond.Tag = txb_condreading.Tag;
                        com_cond.Location = txb_condreading.Location;
                        com_cond.Size = txb_condreading.Size;
                        com_cond.DataBindings.Add("EditValue", dbval_object.DSObject, s_condtable + ".verdi");
                    }
                    if (com_cond != null)
                    {
                        // Reloaded for each row, since the allowed values can differ between
                        // conditions.
                        com_cond.UpdateData(dr_var);
                        if (!pan.Controls.Contains(com_cond))
                        {
                            pan.Controls.Add(com_cond);
                        }
                    }
                }
                else if (s_type == "N")
                {
                    if (num_cond == null)
                    {
                        num_cond = new cJTTextEdit();
                        num_cond.Tag = txb_condreading.Tag;
                        num_cond.Location = txb_condreading.Location;
                        num_cond.Size = txb_condreading.Size;
                        num_cond.DataBindings.Add("EditValue", dbval_object.DSObject, s_condtable + ".verdi");
                    }
                    if (num_cond != null)
                    {
                        if (!pan.Controls.Contains(num_cond))
                        {
                            pan.Controls.Add(num_cond);
                        }
                    }
                }
                else if (s_type == "C")
                {
                    if (chr_cond == null)
                    {
                        chr_cond = new cJTTextEdit();
                        chr_cond.Tag = txb_condreading.Tag;
                        chr_cond.Location = txb_condreading.Location;
                        chr_cond.Size = txb_condreading.Size;
                        // A taller box for text readings, bound to verdi_tekst instead of verdi.
                        chr_cond.Height = 60;
                        chr_cond.DataBindings.Add("EditValue", dbval_object.DSObject, s_condtable + ".verdi_tekst");
                    }
                    if (chr_cond != null)
                    {
                        if (!pan.Controls.Contains(chr_cond))
                        {
                            pan.Controls.Add(chr_cond);
                        }
                    }
                }
                // Moving the binding position is what makes the shared editors show and edit the
                // current row's values.
                BindingContext[dbval_object.DSObject, s_condtable].Position = i_cond_ind;

                // The panel goes back on the page after the swap, with the binding already on the
                // current row.
                historyWizard.Pages[i_cond_page].Controls.Add(pan);
            }
        }

        /// <summary>
        /// Adds the chart detail rows for the chosen measuring points. For bolt charts, axis1 is
        /// the mean angle from vinkel over the selected bolts, rounded. For example, 10, 20 and 31
        /// give 61 / 3 = 20.33, which rounds to 20. Math.Round rounds a .5 to the even number, so
        /// 20.5 gives 20.
        /// </summary>
        private void InsertAllChartDetails(string s_chart_type, string s_chartname)
        {
            // Reused for each coordinate query. A non-OK reply stops the method through the catch.
            string s_RetMsg = "OK";
            // Reset on each call, so a failure from an earlier finish does not block this one.
            b_chartdetails_ok = true;
            try
            {
                // Condition id for single-point charts. It stays 0 when no type sets it.
                int dtfilter = 0;
                double axis1 = 0;
                // The angle is computed only for bolt types. Every other type passes axis1 as 0 or
                // does not use it.
                if (s_charttype == "PLAN" || s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "RELS" || s_charttype == "TRDF")
                {
                    int count = 0;
                    System.Data.DataSet ds = new System.Data.DataSet();
                    cCalculateValues calVal = new cCalculateValues(activeconn);

                    foreach (System.Data.DataRowView datarowView in lob_bolter.SelectedItems)
                    {
                        // Reads the initial coordinates and paramnr of one selected condition.
                        // Nulls become 0, and the same DataSet is passed on to vinkel.
                        s_RetMsg = activeconn.GetDataSet(ref ds, "t160_initcoord", "select nvl(init_x,0) init_x, nvl(init_y,0) init_y, nvl(init_z,0) init_z, paramnr from t160tilstander where objectid = "  + Convert.ToInt64(datarowView[1]).ToString());
                        if (s_RetMsg != "OK")
                        {
                            throw new Exception(s_RetMsg);
                        }
                        // The node code must parse as an integer, since vinkel receives it as int.
                        axis1 = axis1 + calVal.vinkel(ref ds, Convert.ToInt32(wiznode.NodeCode), datarowView[1].ToString());
                        count++;
                    }
                    // With no bolts selected, count is 0 and axis1 stays 0.
                    if (count > 0) axis1 = Math.Round(axis1 / count, 0);
                }


                if (s_charttype == "PORE" || s_charttype == "VANN" || s_charttype == "LEKK")
                {

                    if (s_charttype == "PORE")
                    {
                        // The lookups hold condition ids as text. An empty or non-numeric value
                        // throws, the catch below sets b_chartdetails_ok to false, and Finish
                        // stops before saving.
                        dtfilter = Convert.ToInt32(((cJTLookUpEdit)com_pore).EditValue.ToString());
                    }
                    else if (s_charttype == "VANN")
                    {
                        dtfilter = Convert.ToInt32(((cJTLookUpEdit)com_vannst).EditValue.ToString());
                    }
                    else if (s_charttype == "LEKK")
                    {
                        dtfilter = Convert.ToInt32(((cJTLookUpEdit)com_lekk).EditValue.ToString());
                    }
                    // A value of 0 means nothing was picked, and no detail is added.
                    if (dtfilter != 0)
                    {
                        ((cMDChartProperty)dbval_object).InsertOneNewDetail(dtfilter, 1, "Y", 0, s_charttype, s_chartname);
                    }
                }
                else if (s_charttype == "VLON")
                {
                    ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(((cJTLookUpEdit)com_lekk).EditValue.ToString()), 1, "Y", 0, s_charttype, s_chartname);
                    ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(((cJTLookUpEdit)com_nedbor).EditValue.ToString()), 2, "Y", 0, s_charttype, s_chartname);
                    ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(((cJTLookUpEdit)com_vannst).EditValue.ToString()), 3, "Y", 0, s_charttype, s_chartname);
                }
                else if (s_charttype == "LOGN" || s_charttype == "VOGP" || s_charttype == "VOGL" || s_charttype == "VMOL" || s_charttype == "SMOV")
                {
                    // The combined types add two details, at positions 1 and 2. The axis is "Y"
                    // for both, except VMOL, which puts its LEKKASJE point on "X", and SMOV, which
                    // puts its bolt on "Setning".
                    if (s_charttype == "LOGN")
                    {
                        ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(((cJTLookUpEdit)com_lekk).EditValue.ToString()), 1, "Y", 0, s_charttype, s_chartname);
                        ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(((cJTLookUpEdit)com_nedbor).EditValue.ToString()), 2, "Y", 0, s_charttype, s_chartname);
                    }
                    else if (s_charttype == "VOGP")
                    {
                        ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(((cJTLookUpEdit)com_pore).EditValue.ToString()), 1, "Y", 0, s_charttype, s_chartname);
                        ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(((cJTLookUpEdit)com_vannst).EditValue.ToString()), 2, "Y", 0, s_charttype, s_chartname);
                    }
                    else if (s_charttype == "VOGL")
                    {
                        ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(((cJTLookUpEdit)com_lekk).EditValue.ToString()), 1, "Y", 0, s_charttype, s_chartname);
                        ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(((cJTLookUpEdit)com_vannst).EditValue.ToString()), 2, "Y", 0, s_charttype, s_chartname);
                    }
                    else if (s_charttype == "VMOL")
                    {
                        ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(((cJTLookUpEdit)com_vannst).EditValue.ToString()), 1, "Y", 0, s_charttype, s_chartname);
                        ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(((cJTLookUpEdit)com_lekk).EditValue.ToString()), 2, "X", 0, s_charttype, s_chartname);
                    }
                    else if (s_charttype == "SMOV")
                    {
                        ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(((cJTLookUpEdit)com_vannst).EditValue.ToString()), 1, "Y", 0, s_charttype, s_chartname);
                        ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(((cJTLookUpEdit)com_bolt).EditValue.ToString()), 2, "Setning", 0, s_charttype, s_chartname);
                    }
                }
                else if (s_charttype == "PLAN" || s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "RELS")
                {
                    // Reached only by PLAN, SNIT, OPPR and RELS. TRDF has its own branch below.
                    string s_boltid = string.Empty;
                    string s_chaxis1 = string.Empty; ;
                    // Positions are numbered from 1 in the order of the selected bolts. RELS plots
                    // against "Setning"; the other types use "K".
                    int posid = 1;
                    foreach (System.Data.DataRowView datarowView in lob_bolter.SelectedItems)
                    {
                        if (s_charttype == "RELS")
                            s_chaxis1 = "Setning";
                        else
                            s_chaxis1 = "K";

                        // Column 1 of the selected row is the bolt's condition id. It is used both
                        // here and in the coordinate query above.
                        s_boltid = datarowView[1].ToString();
                        ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(s_boltid), posid, s_chaxis1, axis1, s_charttype, s_chartname);
                        posid = posid + 1;

                    }
                }
                else if (s_charttype == "TRDF")
                {
                    // Holds the running position shared by all bolts and directions.
                    string s_boltid = string.Empty;
                    int posid = 1;
                    // TRDF adds up to three details per bolt, in the order Normal, Parallell,
                    // Setning, all sharing one running position. For example, 2 bolts with Normal
                    // and Setning checked give positions 1 to 4.
                    foreach (System.Data.DataRowView datarowView in lob_bolter.SelectedItems)
                    {
                            s_boltid = datarowView[1].ToString();
                            if (cb_normal != null && cb_normal.Checked)
                            {
                                ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(s_boltid), posid, "Normal", axis1, s_charttype, s_chartname);
                                posid = posid + 1;
                            }
                            if (cb_parallell != null && cb_parallell.Checked)
                            {
                                ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(s_boltid), posid, "Parallell", axis1, s_charttype, s_chartname);
                                posid = posid + 1;
                            }
                            if (cb_setning != null && cb_setning.Checked)
                            {
                                ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(s_boltid), posid, "Setning", axis1, s_charttype, s_chartname);
                                posid = posid + 1;
                            }
                        
                    }
                }
            }
            catch (cDBException dbe)
            {
                // Either failure clears the flag and shows the message, which makes Wizard_Finish
                // return without saving.
                b_chartdetails_ok = false;
                cUserMessage.ShowMessage(dbe.JTMessage, cStartData.JTFormTitle);
            }
            catch (Exception err)
            {
                b_chartdetails_ok = false;
                cUserMessage.ShowMessage(err.Message, cStartData.JTFormTitle);
            }
        }


        /// <summary>
        /// Finish order: end all edits, sign condition parameters, add chart details or import,
        /// save, commit, send the automatic e-mail, then run the checkbox events and an optional
        /// execute-job wizard. A failing step shows its message and skips the steps after it.
        /// </summary>
        private void Wizard_Finish(object sender, EventArgs e)
        {
            // Any non-OK reply from import or save is raised as cDBException and shown by the
            // catch below.
            string s_RetMsg = "OK";
            try
            {
                // Every table's pending edit is ended first, so values still in the editors reach
                // the DataSet before signing, saving or importing.
                foreach (System.Data.DataTable dbtbl in dbval_object.DSObject.Tables)
                {
                    BindingContext[dbval_object.DSObject, dbtbl.TableName].EndCurrentEdit();
                }

                // The signing calls cast the object to cJob, so they run only for job nodes with
                // category J.
                if (cb_kvitter_check != null && cb_kvitter_check.Checked)
                {
                    // Signing applies only when the node is a job (category "J").
                    if (wiznode.ObjectCategory == "J")
                    {
                        ((cJob)dbval_object).SignCondParams("DefaultForCheck");
                    }
                }
                if (cb_kvitter_tilst != null && cb_kvitter_tilst.Checked)
                {
                    if (wiznode.ObjectCategory == "J")
                    {
                        ((cJob)dbval_object).SignCondParams("DefaultForCond");
                    }
                }
                if (s_wizardtype == "CHARTDP" || s_wizardtype == "CHARTDPMIN")
                {
                    InsertAllChartDetails(s_charttype, s_chartname);
                    if (!b_chartdetails_ok)
                    {
                        // The error was already shown by InsertAllChartDetails, so the method
                        // returns quietly, with nothing saved or committed.
                        return;
                    }
                }
                if (s_wizardtype == "IMPORTONE" || s_wizardtype == "IMPMINSIDE")
                {
                    // The import runs before Save, so the saved object includes the imported data.
                    s_RetMsg = ((cCondition)dbval_object).ImportMeasuringData(wiznode, com_typetoimport.EditValue.ToString());
                    if (s_RetMsg != "OK")
                    {
                        throw new cDBException(s_RetMsg);
                    }
                }

                // A failed save skips the commit, the e-mail and all events.
                s_RetMsg = dbval_object.Save();
                if (s_RetMsg != "OK")
                {
                    throw new cDBException(s_RetMsg);
                }
                // Commit runs only after Save has returned "OK".
                activeconn.Commit();

                // Runs only after a successful commit, for the saved object.
                cObjectForm.CheckAutoSendEMail(dbval_object);

                // check checkbox event on details page
                cJTPanelControl ctrl_detailpanel = null;
                // Both the checkbox events and the execute-job follow-up sit inside this check, so
                // they run only when the final page holds exactly one panel.
                if (historyWizard.Pages[historyWizard.Pages.Count - 1].Controls.Count == 1)
                {
                    ctrl_detailpanel = (cJTPanelControl)historyWizard.Pages[historyWizard.Pages.Count - 1].Controls[0];
                    if (ctrl_detailpanel.Controls.Count > 0)
                    {
                        foreach (Control ctrl in ctrl_detailpanel.Controls)
                        {
                            // Only check boxes named cb_ with a Tag carrying a non-empty
                            // ControlLOV are used. The ControlLOV text is the event name passed to
                            // PerformEvent.
                            if (ctrl.Name.Length > 3 && ctrl.Name.ToLower().Substring(0, 3) == "cb_")
                            {
                                cJTCheckEdit ctrl_cb = (cJTCheckEdit)ctrl;
                                if (ctrl.Tag != null)
                                {
                                    cControl jt_cnt = ((cControl)ctrl.Tag);
                                    if (jt_cnt.ControlLOV.Length > 0)
                                    {
                                        if (ctrl_cb != null && ctrl_cb.Checked)
                                        {
                                            // Each checked box fires its own event, one after
                                            // another, and all share the same context node.
                                            if (wiznode != null)
                                            {
                                                // The event context points to the object that was
                                                // just saved, not to the node the wizard started
                                                // from.
                                                wiznode.NodeCode = dbval_object.ObjectID;
                                                wiznode.ObjectCategory = dbval_object.ObjectCategory;
                                                cJTEvent ev_event = new cJTEvent(activeconn);
                                                System.Collections.ArrayList contextlist = new System.Collections.ArrayList();
                                                contextlist.Add(wiznode);
                                                ev_event.PerformEvent(jt_cnt.ControlLOV, contextlist);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }


                    //Continue with execute job if wizard and defect selected:
                    wiznode.ObjectCategory = dbval_object.ObjectCategory;

                    // For a defect or nonconformity with the execute-job box checked, a follow-up
                    // wizard opens. It targets the linked job when the defect has one, and the
                    // defect itself otherwise.
                    if ((wiznode.ObjectCategory == "F" ||  wiznode.ObjectCategory == "A") && b_kvitter_korrAO)
                    {
                        // The follow-up starts from the saved defect's id. A linked job id
                        // replaces it below.
                        wiznode.NodeCode = dbval_object.ObjectID;

                        // A non-empty JobID switches the context to that job, with category J and
                        // node type WORKORDER.
                        if (((cDefect)dbval_object).JobID != null && ((cDefect)dbval_object).JobID.Length > 0)
                        {
                            wiznode.ObjectCategory = "J";
                            wiznode.NodeCode = ((cDefect)dbval_object).JobID;
                            wiznode.NodeType = "WORKORDER";
                        }

                        // Opens the execute-job wizard through the event system, after this
                        // wizard's data has already been committed.
                        cJTEvent ev_event = new cJTEvent(activeconn);
                        System.Collections.ArrayList contextlist = new System.Collections.ArrayList();
                        contextlist.Add(wiznode);
                        ev_event.PerformEvent("NewWizard_ExecuteJob", contextlist);


                    }
                }

            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage, cStartData.JTFormTitle);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message, cStartData.JTFormTitle);
            }
        }


    }
}
