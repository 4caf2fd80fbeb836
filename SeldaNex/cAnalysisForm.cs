/*
 * Drives a form for one analysis record held in row 0 of the t163rcm_analyse table of
 * dbval_object. The constructor first creates or loads the record, so the GetData overrides run
 * before any control is known. SetDetPanel then finds the generated controls by name, wires their
 * handlers, embeds the decision tree and risk matrix forms, and refreshes the lookup lists and
 * equipment fields once more. Handlers add codes, relate jobs and equipment, open related objects,
 * and write to the dataset or run SQL through formactiveconn. Save stores the embedded risk
 * settings and the record, and Dispose detaches every handler through ReleaseDetPanel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


using System.Data;

using DevExpress.Utils;
using DevExpress.Data;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraEditors.Controls;

using JTLib;
using JTDBConn;
using WELDEBEX;

using JTUserMessage;
using QuadaNix;


namespace SeldaNex
{
    /// <summary>
    /// Most control fields stay null until SetDetPanel finds a control of that name in
    /// pan_detpanel, and ReleaseDetPanel sets them back to null. Any method that can run before or
    /// after that window must therefore check them for null, as UpdateLOVs and the Set... helpers
    /// do.
    /// </summary>
    public class cAnalysisForm : cForm
    {
        #region Private data

        /// <summary>
        /// Lookup edits found by upper-cased name in SetDetPanel. com_funk, com_funkfeil,
        /// com_feilmode and com_feilaarsak get an Enter handler that reloads their list and an
        /// add-code context menu. com_opertilst gets the menu only, and com_ledeord gets neither.
        /// </summary>
        private cJTLookUpEdit com_funk;
        private cJTLookUpEdit com_funkfeil;
        private cJTLookUpEdit com_feilmode;
        private cJTLookUpEdit com_feilaarsak;
        private cJTLookUpEdit com_opertilst;
        private cJTLookUpEdit com_ledeord;
        /// <summary>
        /// Button edits named DSP_OBJ and DSP_OTHEREQUIP. The first opens the equipment picker; the
        /// second lists the other equipment related to this analysis.
        /// </summary>
        private cJTCodeTextEdit txb_equip;
        private cJTCodeTextEdit txb_otherequip;
        /// <summary>
        /// memo_anb, memo_innf and memo_spm show the rcm_anb, rcm_innf and rcm_spm columns of the
        /// linked utstyr row, filled by SetEquipmentComments. memo_kommentar is resized for ROSNEW
        /// analyses.
        /// </summary>
        private cJTMemoEdit memo_anb;
        private cJTMemoEdit memo_innf;
        private cJTMemoEdit memo_spm;
        private cJTMemoEdit memo_kommentar;
        /// <summary>
        /// Holds the read-only memo that SetAnalysisObjectName creates, so that a later call can
        /// remove and dispose it before adding a new one.
        /// </summary>
        private cJTMemoEdit memo_analobj = null;
        private cJTLabel lab_otherequip;
        /// <summary>
        /// txb_mdt and com_mdt are read by UpdateDownTimeCosts. high_risk shows the text from
        /// RCMHighestRisk and is coloured by SetHighRisk.
        /// </summary>
        private cJTTextEdit txb_mdt;
        private cJTTextEdit high_risk;
        /// <summary>
        /// grp_besl and grp_risiko are found through the parents of the hidden DUMMYTEKST fields
        /// and host the embedded forms. grp_info, grp_main and grp_summary are repositioned for
        /// ROSNEW analyses.
        /// </summary>
        private cJTGroupControl grp_besl;
        private cJTGroupControl grp_risiko;
        private cJTGroupControl grp_info;
        private cJTGroupControl grp_summary;
        private cJTGroupControl grp_main;
        /// <summary>
        /// com_kategori carries an EditValueChanged handler that can save the analysis and reopen
        /// it under another category. com_mdt and com_gjelderfor are only looked up and later
        /// cleared.
        /// </summary>
        private cJTLookUpEdit com_mdt;
        private cJTLookUpEdit com_gjelderfor;
        private cJTLookUpEdit com_kategori;
        /// <summary>
        /// Buttons found by name: KOSTANALYSE, NYREVISJON and LEVET_KURVE. The BTN_EDITCOMM button
        /// is not stored, and ReleaseDetPanel finds it again by name.
        /// </summary>
        private cJTButton btn_costs;
        private cJTButton btn_newrev;
        private cJTButton btn_lt;

        /// <summary>
        /// Set by the constructor when the category is "GROV". It changes how GetData(string)
        /// resolves the node code and lets Save copy anb_vedltype to the equipment's rcmstatus.
        /// </summary>
        private bool b_coarse = false;

        /// <summary>
        /// The code most recently created by AddCode. It is set before the insert runs, so it can
        /// hold a code whose insert failed.
        /// </summary>
        private string s_newcode = "";
        /// <summary>
        /// Shared by AddCode and ShowCost for the modal window they open. btn_Click and btn2_Click
        /// set its DialogResult, so those handlers depend on this field holding the open window.
        /// </summary>
        private cObjectWindow obj_form = null;

        /// <summary>
        /// Detail grids RCMREV, JS_RCM and RCM_VEDLTILT. det_js rows carry an objectid that is
        /// opened as a job specification or a job.
        /// </summary>
        private cJTDetailGridControl det_rev;
        private cJTDetailGridControl det_js;
        private cJTDetailGridControl det_vedl;

        /// <summary>
        /// Created while SetDetPanel runs (AddDecisionTree, AddRiskMatrix). UpdateGraphicForms
        /// refreshes them after each load, and ReleaseDetPanel disposes them.
        /// </summary>
        private cAnalysisGraphicForm decisiontree;
        private cAnalysisRiskMatrixTabForm riskmatrix;

        #endregion

        #region Private methods

        /// <summary>
        /// A new code for function, function failure, failure mode or failure reason can be created.
        /// </summary>
        private void AddCode(string s_codename)
        {
            // A failure at any step stops the remaining steps through cDBException and shows only
            // a message. Rows already inserted stay, because no transaction is opened here.
            string EV = "OK";
            try
            {
                //--------------create code--------
                obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "ADDNEWCODE", "New");
                if (obj_form != null)
                {
                    // The OK and Cancel buttons of this window close it only through btn_Click and
                    // btn2_Click. Those handlers set DialogResult on obj_form, which is why
                    // obj_form must stay assigned until the dialog returns.
                    cJTButton btn_ok = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                    cJTButton btn_cancel = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
                    cJTTextEdit txb_newtext = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYTEKST");
                    if (btn_ok != null)
                        btn_ok.Click += new EventHandler(btn_Click);
                    if (btn_cancel != null)
                        btn_cancel.Click += new EventHandler(btn2_Click);
                    // ShowDialog blocks until a button handler sets the result. Only an OK result
                    // goes on to number and insert a code. Cancel, or closing the window, skips
                    // straight to the handler cleanup and disposal.
                    if (obj_form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {

                        // Without a NYTEKST control nothing is inserted, even after OK, because
                        // there is no text to store.
                        if (txb_newtext != null)
                        {
                            // Default table when s_codename matches none of the branches below.
                            // LEDEORD has no table branch of its own, so it inserts into
                            // t169funksjoner.
                            string s_table = "t169funksjoner";
                            if (s_codename == "FUNKSJON")
                                s_table = "t169funksjoner";
                            else if (s_codename == "FUNKFEIL")
                            {
                                s_table = "t170funksjonsfeil";
                                // A function failure hangs under a function, so a function must be
                                // chosen first. The same value is later passed as the parent in
                                // NewRelCodes.
                                if (com_funk.EditValue.ToString().Length == 0)
                                    throw new cDBException(cJTApplicationText.GetUserMessage("FUNCMISSING"));
                            }
                            else if (s_codename == "OPERTILST")
                                s_table = "t255opertilst";
                            else if (s_codename == "FEILMODE")
                                s_table = "t116feilmode";
                            else if (s_codename == "FEILAARSAK")
                            {
                                s_table = "t117feilaarsak";
                                // A failure reason hangs under a failure mode, so a failure mode
                                // must be chosen first. It is passed as the parent code for the
                                // new relation.
                                if (com_feilmode.EditValue.ToString().Length == 0)
                                    throw new cDBException(cJTApplicationText.GetUserMessage("FMMISSING"));
                            }

                            // New codes are numbered in the five-digit 2xxxx range: the highest
                            // numeric code matching '2____' plus one, or 20001 when the table has
                            // none. Codes outside that pattern never affect the result, so
                            // hand-made codes in other ranges cannot collide with this series.
                            string s_sql = "select nvl(max(to_number(kode)),'20000') + 1 from " + s_table + " where jobt_dbpk.is_number(kode) = 1 and kode like '2____'";
                            int i_new = 0;
                            // GetInteger fills i_new and returns "OK" or an error text. For
                            // example, with codes 20003 and 20017 in the table the query gives
                            // 20018. With a table holding only codes such as 1050 it gives 20001.
                            EV = formactiveconn.GetInteger(s_sql, ref i_new);
                            if (EV != "OK")
                                throw new cDBException(EV);
                            // The code is stored as text, and the same string is used in the
                            // insert and in the later EditValue and relation calls.
                            s_newcode = i_new.ToString();

                            // The new code is stored with godkjent 'R' and rcmkat set to the form
                            // variant, so it belongs to the current analysis variant. Single
                            // quotes in the user's text are doubled before being built into the
                            // SQL literal.
                            s_sql = "insert into " + s_table + " (kode, beskrivelse_" + cStartData.LangSuffix + ", godkjent, rcmkat) " +
                                             "values ('" + s_newcode + "', '" + txb_newtext.EditValue.ToString().Replace("'", "''") + "', 'R', '" + FormObjectVariant + "')";
                            // The insert is prepared and then run as a separate step. A non-"OK"
                            // result is turned into a cDBException so the relation and lookup
                            // updates below are skipped.
                            formactiveconn.NewNonQueryCommand(s_sql);
                            int i_rows = 0;
                            EV = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
                            if (EV != "OK")
                                throw new cDBException(EV);


                            // objid of the analysis row becomes the object of the new code
                            // relation. It is empty when the analysis is linked through
                            // parent_objectid instead.
                            string s_objid = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();

                            // Row 0 of t163rcm_analyse is passed to UpdateData so each lookup
                            // reloads its list for the current analysis values, such as the chosen
                            // parent code.
                            DataRow dr_today = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0];
                            if (s_codename == "FUNKSJON")
                            {
                                // UpdateData reloads the lookup list for the current analysis row,
                                // so the new code is in the list before EditValue is set to it.
                                com_funk.UpdateData(dr_today);
                                com_funk.EditValue = s_newcode;
                                // Codes without a parent level are related with "%" as the parent
                                // value, while FF and FA codes get the chosen function or failure
                                // mode.
                                cCodeEquipRelations.NewRelCodes(formactiveconn, "FU", s_newcode, "%", s_objid);
                            }
                            else if (s_codename == "FUNKFEIL")
                            {
                                com_funkfeil.UpdateData(dr_today);
                                com_funkfeil.EditValue = s_newcode;
                                // The chosen com_funk value is passed as the parent. The check at
                                // the top of this method makes sure it is not empty.
                                cCodeEquipRelations.NewRelCodes(formactiveconn, "FF", s_newcode, com_funk.EditValue.ToString(), s_objid);
                            }
                            else if (s_codename == "FEILMODE")
                            {
                                com_feilmode.UpdateData(dr_today);
                                com_feilmode.EditValue = s_newcode;
                                cCodeEquipRelations.NewRelCodes(formactiveconn, "FM", s_newcode, "%", s_objid);
                            }
                            else if (s_codename == "FEILAARSAK")
                            {
                                com_feilaarsak.UpdateData(dr_today);
                                com_feilaarsak.EditValue = s_newcode;
                                // The chosen com_feilmode value becomes the parent of the new
                                // relation, and the check at the top makes sure one is set.
                                cCodeEquipRelations.NewRelCodes(formactiveconn, "FA", s_newcode, com_feilmode.EditValue.ToString(), s_objid);
                            }
                            else if (s_codename == "OPERTILST")
                            {
                                com_opertilst.UpdateData(dr_today);
                                com_opertilst.EditValue = s_newcode;
                                // OPERTILST codes have no parent level, so "%" is passed like the
                                // FU and FM branches.
                                cCodeEquipRelations.NewRelCodes(formactiveconn, "OT", s_newcode, "%", s_objid);

                            }
                            else if (s_codename == "LEDEORD")
                            {
                                com_ledeord.UpdateData(dr_today);
                                com_ledeord.EditValue = s_newcode;
                                // The LEDEORD branch stores the new code in t169funksjoner, the
                                // default table chosen above, and relates it with type "GW" and
                                // parent "%".
                                cCodeEquipRelations.NewRelCodes(formactiveconn, "GW", s_newcode, "%", s_objid);
                            }
                        }
                    }
                    // The handlers were attached to a dialog created for this call only. They are
                    // detached before disposal so the dialog is not kept alive through this form.
                    if (btn_ok != null)
                        btn_ok.Click -= new EventHandler(btn_Click);
                    if (btn_cancel != null)
                        btn_cancel.Click -= new EventHandler(btn2_Click);
                    // obj_form is disposed and cleared only on the path without an exception. A
                    // cDBException thrown after the dialog goes straight to the catch below.
                    obj_form.Dispose();
                    obj_form = null;
                }
            }
            catch (cDBException e)
            {
                // JTMessage holds the user message text carried by the exception, such as
                // FUNCMISSING or FMMISSING when the parent code is not chosen.
                cUserMessage.ShowMessage(e.JTMessage);
            }
        }

        /// <summary>
        /// Closes the add-code dialog through obj_form. This only works while AddCode holds
        /// obj_form open.
        /// </summary>
        private void btn2_Click(object sender, EventArgs e)
        {
            obj_form.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// OK handler attached by AddCode. Setting DialogResult to OK closes the modal obj_form and
        /// lets AddCode go on to insert the new code.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            obj_form.DialogResult = DialogResult.OK;
        }


        #endregion

        #region protected methods

        /// <summary>
        /// Finds the generated controls by name and wires handlers to them, then fills the LOVs and
        /// equipment fields. Control names are compared in upper case. Any control not present
        /// leaves its field null, so later code checks for null.
        /// </summary>
        protected override bool SetDetPanel()
        {
            // base.SetDetPanel builds pan_detpanel. A false result skips all wiring, and the
            // constructor then disposes the form and marks it "EMPTY".
            bool b_no = base.SetDetPanel();
            if (b_no)
            {
                pan_detpanel.jtdetpaneldataupdated += new EventHandler(pan_detpanel_jtdetpaneldataupdated);
                // The panel is added to this form before the lookups below, so controls such as
                // LABEL_DSP_OTHEREQUIP can be found through GetControl.
                Controls.Add(pan_detpanel);
                // Each generated lookup edit is matched against the known names. A name can match
                // at most one branch, and controls with other names are left alone.
                for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "FUNKSJON")
                    {
                        com_funk = (cJTLookUpEdit)(Control)pan_detpanel.LookupEdits[i];
                        com_funk.Enter += new EventHandler(com_funk_Enter);
                        // The add-code menu is created per field with the code name.
                        // cAnalysisForm_jtaddcodemenuclicked compares the event parameter with
                        // these same names, so the strings must stay in step with AddCode.
                        com_funk.ContextMenuStrip = new cJTAddCodeMenu(formactiveconn, "FUNKSJON");
                        ((cJTAddCodeMenu)com_funk.ContextMenuStrip).jtaddcodemenuclicked += new EventHandler(cAnalysisForm_jtaddcodemenuclicked);
                    }
                    else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "FUNKFEIL")
                    {
                        com_funkfeil = (cJTLookUpEdit)(Control)pan_detpanel.LookupEdits[i];
                        com_funkfeil.Enter += new EventHandler(com_funkfeil_Enter);
                        com_funkfeil.ContextMenuStrip = new cJTAddCodeMenu(formactiveconn, "FUNKFEIL");
                        ((cJTAddCodeMenu)com_funkfeil.ContextMenuStrip).jtaddcodemenuclicked += new EventHandler(cAnalysisForm_jtaddcodemenuclicked);
                    }
                    else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "FEILMODE")
                    {
                        com_feilmode = (cJTLookUpEdit)(Control)pan_detpanel.LookupEdits[i];
                        com_feilmode.Enter += new EventHandler(com_feilmode_Enter);
                        com_feilmode.ContextMenuStrip = new cJTAddCodeMenu(formactiveconn, "FEILMODE");
                        ((cJTAddCodeMenu)com_feilmode.ContextMenuStrip).jtaddcodemenuclicked += new EventHandler(cAnalysisForm_jtaddcodemenuclicked);
                    }
                    else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "FEILAARSAK")
                    {
                        com_feilaarsak = (cJTLookUpEdit)(Control)pan_detpanel.LookupEdits[i];
                        com_feilaarsak.Enter += new EventHandler(com_feilaarsak_Enter);
                        com_feilaarsak.ContextMenuStrip = new cJTAddCodeMenu(formactiveconn, "FEILAARSAK");
                        ((cJTAddCodeMenu)com_feilaarsak.ContextMenuStrip).jtaddcodemenuclicked += new EventHandler(cAnalysisForm_jtaddcodemenuclicked);
                    }
                    else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "OPERTILST")
                    {
                        // com_opertilst has no Enter handler, so its list is refreshed only by
                        // UpdateLOVs and by AddCode.
                        com_opertilst = (cJTLookUpEdit)(Control)pan_detpanel.LookupEdits[i];
                        com_opertilst.ContextMenuStrip = new cJTAddCodeMenu(formactiveconn, "OPERTILST");
                        ((cJTAddCodeMenu)com_opertilst.ContextMenuStrip).jtaddcodemenuclicked += new EventHandler(cAnalysisForm_jtaddcodemenuclicked);
                    }
                    else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "LEDEORD")
                    {
                        // com_ledeord gets no context menu here, so its AddCode branch is not
                        // reached from its own field.
                        com_ledeord = (cJTLookUpEdit)(Control)pan_detpanel.LookupEdits[i];
                    }
                    else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "MDT_ENH")
                    {
                        com_mdt = (cJTLookUpEdit)(Control)pan_detpanel.LookupEdits[i];
                    }
                    else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "GJELDER_FOR")
                    {
                        com_gjelderfor = (cJTLookUpEdit)(Control)pan_detpanel.LookupEdits[i];
                    }
                    else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "KATEGORI")
                    {
                        com_kategori = (cJTLookUpEdit)(Control)pan_detpanel.LookupEdits[i];
                        // EditValueChanged fires both on user edits and when code sets EditValue.
                        // The handler itself unhooks and rehooks around its own reset for that
                        // reason.
                        com_kategori.EditValueChanged += new EventHandler(com_kategori_EditValueChanged);
                    }
                }

                // fields connected to equipment lookup window
                for (int i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "DSP_OBJ")
                    {
                        txb_equip = (cJTCodeTextEdit)(Control)pan_detpanel.ButtonEdits[i];
                        // The panel's default button handler is removed so a click runs only the
                        // equipment LOV in txb_equip_ButtonClick.
                        pan_detpanel.RemoveButtonClickHandler_txb_detfield(txb_equip);
                        txb_equip.ButtonClick += new ButtonPressedEventHandler(txb_equip_ButtonClick);
                    }
                    // This is a separate if, not an else if, so both names are tested for each
                    // button edit.
                    if (((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "DSP_OTHEREQUIP")
                    {
                        txb_otherequip = (cJTCodeTextEdit)(Control)pan_detpanel.ButtonEdits[i];
                        // The default button is replaced by a glyph button tagged
                        // "ShowOtherRCMEquip". Its click lists the other equipment related to this
                        // analysis.
                        txb_otherequip.RemoveButtonClickEventHandler();
                        txb_otherequip.Properties.Buttons.Add(new EditorButton());
                        txb_otherequip.Properties.Buttons[txb_otherequip.Properties.Buttons.Count - 1].Kind = ButtonPredefines.Glyph;
                        txb_otherequip.Properties.Buttons[txb_otherequip.Properties.Buttons.Count - 1].Image = LanviZo.cLanviZo.GetJTImage("ZoomIn");
                        txb_otherequip.Properties.Buttons[txb_otherequip.Properties.Buttons.Count - 1].Tag = "ShowOtherRCMEquip";
                        // A click on any button of txb_otherequip, not just the new glyph, reaches
                        // txb_otherequip_ButtonClick, because the handler does not look at the
                        // button.
                        txb_otherequip.ButtonClick += new ButtonPressedEventHandler(txb_otherequip_ButtonClick);

                        // The label is shown and hidden together with txb_otherequip in
                        // SetRelatedEquipmentField.
                        lab_otherequip = (cJTLabel)GetControl("LABEL_DSP_OTHEREQUIP");

                    }
                }
                // TextControlsVal holds the plain text fields. Two of them are hidden markers
                // whose parent group boxes host the embedded forms.
                for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                {
                    if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "MDT")
                    {
                        // txb_mdt supplies the antall value for KV rows in UpdateDownTimeCosts.
                        txb_mdt = (cJTTextEdit)(Control)pan_detpanel.TextControlsVal[i];
                    }
                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "DUMMYTEKST")
                    {
                        // The hidden DUMMYTEKST field only marks the group box that hosts the
                        // decision tree. The tree needs dbval_object, so the data must be loaded
                        // before this point.
                        grp_besl = (cJTGroupControl)((cJTTextEdit)pan_detpanel.TextControlsVal[i]).Parent;
                        AddDecisionTree();
                    }
                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "DUMMYTEKST2")
                    {
                        // The hidden DUMMYTEKST2 field marks the group box that hosts the risk
                        // matrix control.
                        grp_risiko = (cJTGroupControl)((cJTTextEdit)pan_detpanel.TextControlsVal[i]).Parent;
                        AddRiskMatrix();
                    }
                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "HIGH_RISK")
                    {
                        // high_risk is coloured by SetHighRisk, which runs both here and when the
                        // risk matrix reports "RiskUpdated".
                        high_risk = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                    }
                }

                // Each named button gets one click handler. BTN_EDITCOMM is wired without storing
                // it, and ReleaseDetPanel finds it again by the same name.
                for (int i = 0; i < pan_detpanel.Buttons.Count; i++)
                {
                    // buttons
                    if (((Control)pan_detpanel.Buttons[i]).Name.ToUpper() == "KOSTANALYSE")
                    {
                        btn_costs = (cJTButton)pan_detpanel.Buttons[i];
                        // The cost button saves first and then opens the cost analysis window
                        // through ShowCost.
                        btn_costs.Click += new EventHandler(btn_costs_Click);
                    }
                    else if (((Control)pan_detpanel.Buttons[i]).Name.ToUpper() == "NYREVISJON")
                    {
                        btn_newrev = (cJTButton)pan_detpanel.Buttons[i];
                        // The revision button runs NewRevision, which saves, creates a revision,
                        // opens it and sets this form to read-only.
                        btn_newrev.Click += new EventHandler(btn_newrev_Click);
                    }
                    else if (((Control)pan_detpanel.Buttons[i]).Name.ToUpper() == "LEVET_KURVE")
                    {
                        btn_lt = (cJTButton)pan_detpanel.Buttons[i];
                        btn_lt.Click += new EventHandler(btn_lt_Click);
                    }
                    else if (((Control)pan_detpanel.Buttons[i]).Name.ToUpper() == "BTN_EDITCOMM")
                    {
                        ((cJTButton)pan_detpanel.Buttons[i]).Click += new EventHandler(cAnalysisForm_Click);
                    }
                }

                // detaljgrids
                for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                {
                    if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "RCMREV")
                    {
                        // det_rev's toolbar is forwarded to PerformEvent, so its items reach the
                        // same dispatcher as menu events. Its button edit opens the revision of
                        // the selected row.
                        det_rev = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        det_rev.jtbuttoneditclicked += new EventHandler(det_rev_jtbuttoneditclicked);
                        det_rev.jttoolbarclicked += new EventHandler(det_rev_jttoolbarclicked);
                    }
                    if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "JS_RCM")
                    {
                        det_js = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        // The job specification grid shares the revision grid's button handler.
                        // That handler tells the two apart by the tag's ControlValidate value.
                        det_js.jtbuttoneditclicked += new EventHandler(det_rev_jtbuttoneditclicked);
                        det_js.jttoolbarclicked += new EventHandler(det_js_jttoolbarclicked);
                        // The default double-click is replaced so the focused row opens as either
                        // a job specification or a job.
                        det_js.RemoveDoubleClickEvent();
                        det_js.DoubleClick += new EventHandler(det_js_DoubleClick);
                    }
                    if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "RCM_VEDLTILT")
                    {
                        // det_vedl gets a pre-delete hook that can cancel deletion, a toolbar for
                        // job packing and relating, and an editor check that protects vedltype on
                        // rows with valgtype "B".
                        det_vedl = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        det_vedl.jtgridpredelete += new EventHandler(det_vedl_jtgridpredelete);
                        det_vedl.jttoolbarclicked += new EventHandler(det_vedl_jttoolbarclicked);
                        ((ColumnView)det_vedl.MainView).ValidatingEditor += new BaseContainerValidateEditorEventHandler(cAnalysisForm_ValidatingEditor);
                        
                    }
                }


                // The group boxes found here are used only for the ROSNEW layout in
                // SetEquipmentFieldsA.
                for (int i = 0; i < pan_detpanel.Groups.Count; i++)
                {
                    if (((Control)pan_detpanel.Groups[i]).Name.ToUpper() == "GRP_INFO")
                    {
                        grp_info = (cJTGroupControl)pan_detpanel.Groups[i];
                    }
                    else if(((Control)pan_detpanel.Groups[i]).Name.ToUpper() == "GRP_MAIN")
                    {
                        grp_main = (cJTGroupControl)pan_detpanel.Groups[i];
                    }
                    else if(((Control)pan_detpanel.Groups[i]).Name.ToUpper() == "GRP_SUMMARY")
                    {
                        grp_summary = (cJTGroupControl)pan_detpanel.Groups[i];
                    }
                }

                // The first three memos show equipment data, while KOMMENTAR belongs to the
                // analysis row and is only resized here.
                for (int i = 0; i < pan_detpanel.MemoEdits.Count; i++)
                {
                    // from equipment
                    if (((Control)pan_detpanel.MemoEdits[i]).Name.ToUpper() == "DSP_RCM_ANB")
                    {
                        memo_anb = (cJTMemoEdit)pan_detpanel.MemoEdits[i];
                    }
                    else if (((Control)pan_detpanel.MemoEdits[i]).Name.ToUpper() == "DSP_RCM_INNF")
                    {
                        memo_innf = (cJTMemoEdit)pan_detpanel.MemoEdits[i];
                    }
                    else if (((Control)pan_detpanel.MemoEdits[i]).Name.ToUpper() == "DSP_RCM_SPM")
                    {
                        memo_spm = (cJTMemoEdit)pan_detpanel.MemoEdits[i];
                    }
                    // analysis field
                    else if (((Control)pan_detpanel.MemoEdits[i]).Name.ToUpper() == "KOMMENTAR")
                    {
                        memo_kommentar = (cJTMemoEdit)pan_detpanel.MemoEdits[i];
                    }

                }
                // UpdateLOVs and InitEquipmentFields run after all controls are known. The
                // constructor's earlier GetData ran the same refreshes while most control fields
                // were still null, so this call fills them.
                UpdateLOVs();
                InitEquipmentFields();
                // The equipment refresh order matches the GetData overrides. The object name
                // fallback runs only when SetEquipmentFieldsA reports "NotFound".
                if (dbval_object.ObjectFound)
                {
                    // set fields connected to equipment
                    if (SetEquipmentFieldsA(s_db_event) == "NotFound")
                        SetAnalysisObjectName();
                    SetHighRisk();
                    SetRelatedEquipmentField();
                    SetEquipmentComments();
                }

                // connect buttonclick to lov buttons
                if (txb_lov != null)
                {
                    // The LOV button is taken over by the same equipment picker used for
                    // txb_equip.
                    RemoveLOVButtonClickHandle();
                    txb_lov.ButtonClick += new ButtonPressedEventHandler(txb_equip_ButtonClick);
                }
            }
            // True when the base panel was built, whether or not any of the named controls were
            // found.
            return b_no;
        }

        /// <summary>
        /// Detaches every handler added in SetDetPanel and disposes the add-code menus and embedded
        /// graphic forms. All checks are for null because SetDetPanel may have found only some
        /// controls.
        /// </summary>
        protected void ReleaseDetPanel()
        {
            // Without a panel nothing was wired, so nothing is released. This also covers a form
            // disposed before SetDetPanel ran.
            if (pan_detpanel != null)
            {
                // Removing with a new delegate instance works because delegates of the same method
                // and target compare equal.
                pan_detpanel.jtdetpaneldataupdated -= new EventHandler(pan_detpanel_jtdetpaneldataupdated);
                // Each menu is detached, disposed and cleared before the Enter handler is removed,
                // and only when SetDetPanel actually set both the field and the menu.
                if (com_funk != null && com_funk.ContextMenuStrip != null)
                {
                    ((cJTAddCodeMenu)com_funk.ContextMenuStrip).jtaddcodemenuclicked -= new EventHandler(cAnalysisForm_jtaddcodemenuclicked);
                    ((cJTAddCodeMenu)com_funk.ContextMenuStrip).Dispose();
                    com_funk.ContextMenuStrip = null;
                    com_funk.Enter -= new EventHandler(com_funk_Enter);
                }
                if (com_funkfeil != null && com_funkfeil.ContextMenuStrip != null)
                {
                    ((cJTAddCodeMenu)com_funkfeil.ContextMenuStrip).jtaddcodemenuclicked -= new EventHandler(cAnalysisForm_jtaddcodemenuclicked);
                    ((cJTAddCodeMenu)com_funkfeil.ContextMenuStrip).Dispose();
                    com_funkfeil.ContextMenuStrip = null;
                    com_funkfeil.Enter -= new EventHandler(com_funkfeil_Enter);
                }
                if (com_feilmode != null && com_feilmode.ContextMenuStrip != null)
                {
                    ((cJTAddCodeMenu)com_feilmode.ContextMenuStrip).jtaddcodemenuclicked -= new EventHandler(cAnalysisForm_jtaddcodemenuclicked);
                    ((cJTAddCodeMenu)com_feilmode.ContextMenuStrip).Dispose();
                    com_feilmode.ContextMenuStrip = null;
                    com_feilmode.Enter -= new EventHandler(com_feilmode_Enter);
                }
        
                if (com_feilaarsak != null && com_feilaarsak.ContextMenuStrip != null)
                {
                    ((cJTAddCodeMenu)com_feilaarsak.ContextMenuStrip).jtaddcodemenuclicked -= new EventHandler(cAnalysisForm_jtaddcodemenuclicked);
                    ((cJTAddCodeMenu)com_feilaarsak.ContextMenuStrip).Dispose();
                    com_feilaarsak.ContextMenuStrip = null;
                    com_feilaarsak.Enter -= new EventHandler(com_feilaarsak_Enter);
                }
                if (com_opertilst != null && com_opertilst.ContextMenuStrip != null)
                {
                    ((cJTAddCodeMenu)com_opertilst.ContextMenuStrip).jtaddcodemenuclicked -= new EventHandler(cAnalysisForm_jtaddcodemenuclicked);
                    ((cJTAddCodeMenu)com_opertilst.ContextMenuStrip).Dispose();
                    // com_opertilst had no Enter handler attached, so only its menu is released.
                    com_opertilst.ContextMenuStrip = null;
                }

                // The lookup fields are cleared after their menus are released, so a second call
                // to ReleaseDetPanel finds nothing left to detach.
                com_feilaarsak = null;
                com_feilmode = null;
                com_funk = null;
                com_funkfeil = null;
                com_gjelderfor = null;
                com_ledeord = null;
                com_mdt = null;
                com_opertilst = null;
                if (txb_equip != null)
                {
                    txb_equip.ButtonClick -= new ButtonPressedEventHandler(txb_equip_ButtonClick);
                }
                if (txb_otherequip != null)
                {
                    txb_otherequip.ButtonClick -= new ButtonPressedEventHandler(txb_otherequip_ButtonClick);
                }

                if (btn_costs != null)
                {
                    btn_costs.Click -= new EventHandler(btn_costs_Click);
                    btn_costs = null;
                }
                if (btn_newrev != null)
                {
                    btn_newrev.Click -= new EventHandler(btn_newrev_Click);
                    btn_newrev = null;
                }
                if (btn_lt != null)
                {
                    btn_lt.Click -= new EventHandler(btn_lt_Click);
                    btn_lt = null;
                }
                // BTN_EDITCOMM was never stored in a field, so it is found again by upper-cased
                // name to remove its handler.
                for (int i = 0; i < pan_detpanel.Buttons.Count; i++)
                {
                    if (((Control)pan_detpanel.Buttons[i]).Name.ToUpper() == "BTN_EDITCOMM")
                    {
                        ((cJTButton)pan_detpanel.Buttons[i]).Click -= new EventHandler(cAnalysisForm_Click);
                    }
                }
                // Detaching uses the same method instance that SetDetPanel attached.
                if (det_rev != null)
                {
                    det_rev.jtbuttoneditclicked -= new EventHandler(det_rev_jtbuttoneditclicked);
                    det_rev = null;
                }
                if (det_js != null)
                {
                    // det_js shares det_rev's button handler, so that handler is removed from
                    // det_js as well.
                    det_js.jtbuttoneditclicked -= new EventHandler(det_rev_jtbuttoneditclicked);
                    det_js.jttoolbarclicked -= new EventHandler(det_js_jttoolbarclicked);
                    det_js = null;
                }
                if (det_vedl != null)
                {
                    det_vedl.jtgridpredelete -= new EventHandler(det_vedl_jtgridpredelete);
                    det_vedl.jttoolbarclicked -= new EventHandler(det_vedl_jttoolbarclicked);
                    // MainView is checked before the cast, because the grid may have no view left
                    // at this point.
                    if(det_vedl.MainView != null)
                        ((ColumnView)det_vedl.MainView).ValidatingEditor -= new BaseContainerValidateEditorEventHandler(cAnalysisForm_ValidatingEditor);
                    det_vedl = null;
                }
                if (txb_lov != null)
                {
                    txb_lov.ButtonClick -= new ButtonPressedEventHandler(txb_equip_ButtonClick);
                }



                // The edit fields and memos are only cleared. They belong to the panel, which
                // disposes them.
                txb_equip = null;
                txb_mdt = null;
                txb_otherequip = null;
                high_risk = null;


                memo_anb = null;
                memo_innf = null;
                memo_spm = null;
                lab_otherequip = null;



                // grp_besl is cleared whether or not the tree exists, and removal must happen
                // before the tree is disposed below.
                if (grp_besl != null)
                {
                    if (decisiontree != null)
                    {
                        // The embedded forms are removed from their group boxes before disposal so
                        // the group controls do not dispose them a second time.
                        grp_besl.Controls.Remove(decisiontree);
                    }
                    grp_besl = null;
                }
                if (grp_risiko != null)
                {
                    if (riskmatrix != null)
                    {
                        grp_risiko.Controls.Remove(riskmatrix);
                    }
                    grp_risiko = null;
                }
                // The risk matrix's update event is detached before disposal so a late
                // "RiskUpdated" cannot reach SetHighRisk on a released form.
                if (riskmatrix != null)
                {
                    riskmatrix.jtformupdated -= new EventHandler(riskmatrix_jtformupdated);
                    riskmatrix.Dispose();
                    riskmatrix = null;
                }
                if(decisiontree != null)
                {
                    
                    decisiontree.Dispose();
                    decisiontree = null;
                }
            }
        }

        private void com_kategori_EditValueChanged(object sender, EventArgs e)
        {
            // Only a change from one non-empty category to another asks the user. The first
            // assignment, or clearing the field, passes without a prompt. The values are compared
            // as object references.
            if (com_kategori.OldEditValue != null && com_kategori.OldEditValue.ToString().Length > 0
                && com_kategori.EditValue != null && com_kategori.EditValue.ToString().Length > 0
                && com_kategori.OldEditValue != com_kategori.EditValue)
            {
                // AskMessageYesNo returns the answer as text, and only "Yes" goes ahead with the
                // change.
                if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKCHANGEANALYSEKATEGORI"),"ISY DravoRia") == "Yes")
                {

                    // After saving, this window is closed and the analysis is reopened under the
                    // new category. The ID is read beforehand because the form is closed at that
                    // point.
                    string s_id = ((cAnalysis)dbval_object).ObjectID;
                    // The new category is written to row 0 before Save, so the saved record
                    // carries it when it is reopened.
                    dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["kategori"] = com_kategori.EditValue.ToString();
                    Save();                    
                    ((cObjectWindow)base.Parent).Close();
                    // The Get event reopens the saved analysis by its ID, with the new category as
                    // its type.
                    cJTEvent ev = new cJTEvent();
                    ev.PerformEvent("Get", "ANALYSE", s_id, com_kategori.EditValue.ToString());
                }
                else
                {
                    // When the user declines, the previous category is restored.
                    com_kategori.EditValueChanged -= new EventHandler(com_kategori_EditValueChanged);
                    // OldEditValue is put back while the handler is unhooked, so the reset does
                    // not prompt again.
                    com_kategori.EditValue = com_kategori.OldEditValue;
                    com_kategori.EditValueChanged += new EventHandler(com_kategori_EditValueChanged);
                }

            }
        }


        private void det_js_DoubleClick(object sender, EventArgs e)
        {
            // GetDataRow returns null when the focused handle has no data row, for example when no
            // row is focused, and then nothing opens.
            DataRow row_sel = ((ColumnView)det_js.MainView).GetDataRow(((ColumnView)det_js.MainView).FocusedRowHandle);
            if (row_sel != null)
            {
                cNodeType jtnode = new cNodeType();
                jtnode.NodeCode = row_sel["objectid"].ToString();
                // The count decides how to open the ID: as a job specification when exactly one
                // t29 row matches, otherwise as a job.
                if (HelpClasses.GetDBInt("select count(*) from t29jobb_spesifikasjon where objectid = " + row_sel["objectid"].ToString()) == 1)
                    jtnode.ObjectCategory = "JS";
                else

                    jtnode.ObjectCategory = "J";
                // The node is sent as a one-item list to a Get event, which opens it in its own
                // window.
                cJTEvent ev = new cJTEvent();
                ArrayList al_nodes = new ArrayList();
                al_nodes.Add(jtnode);
                ev.PerformEvent("Get", al_nodes);
            }
        }


        /// <summary>
        /// The toolbar event type is passed to PerformEvent unchanged, so only names PerformEvent
        /// knows have any effect.
        /// </summary>
        private void det_rev_jttoolbarclicked(object sender, EventArgs e)
        {
            FDVSQL.cJTEventArgs eva = (FDVSQL.cJTEventArgs)e;
            PerformEvent(eva.EventType);
        }

        private void com_feilaarsak_Enter(object sender, EventArgs e)
        {
            // Each time the field is entered, its lookup list is reloaded from the current
            // analysis row so it follows the parent codes chosen above it.
            DataRow dr_today = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0];
            com_feilaarsak.UpdateData(dr_today);
        }

        /// <summary>
        /// Same reload as com_feilaarsak_Enter, for com_feilmode.
        /// </summary>
        private void com_feilmode_Enter(object sender, EventArgs e)
        {
            DataRow dr_today = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0];
            com_feilmode.UpdateData(dr_today);
        }

        private void com_funk_Enter(object sender, EventArgs e)
        {
            // Reloading on Enter keeps the list in step with row 0 even after other fields changed
            // it since the last load.
            DataRow dr_today = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0];
            com_funk.UpdateData(dr_today);
        }

        private void com_funkfeil_Enter(object sender, EventArgs e)
        {
            DataRow dr_today = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0];
            com_funkfeil.UpdateData(dr_today);
        }

        /// <summary>
        /// Handles BTN_EDITCOMM. It opens the linked equipment (objid) with category "U" and type
        /// "RCMKOMM", then reloads the equipment memos so edits made there show here.
        /// </summary>
        private void cAnalysisForm_Click(object sender, EventArgs e)
        {
            if (dbval_object.ObjectFound)
            {
                cNodeType jtnode = new cNodeType();
                jtnode.ObjectCategory = "U";
                jtnode.NodeCode = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();
                jtnode.ObjectCatType = "RCMKOMM";
                cObjectWindow f = new cObjectWindow(formactiveconn, jtnode, "Get");
                // The window's constructor may already have disposed it, so IsDisposed is checked
                // before it is shown.
                if (f != null && f.IsDisposed == false)
                {
                    f.ShowDialog();
                    f.Dispose();
                    f = null;
                }

                // SetEquipmentComments runs even if the window did not open, which simply
                // refreshes the memos from the database.
                SetEquipmentComments();
            }
        }

        private void cAnalysisForm_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            // Rows with valgtype "B" may not have their vedltype changed in the grid.
            if (((ColumnView)det_vedl.MainView).FocusedColumn.Name == "colvedltype")
            {
                // The row is read from the focused handle, so the check applies to the row being
                // edited.
                DataRow dr_vedl = ((ColumnView)det_vedl.MainView).GetDataRow(((ColumnView)det_vedl.MainView).FocusedRowHandle);
                if (dr_vedl["valgtype"].ToString() == "B")
                    e.Valid = false;
            }
        }

        /// <summary>
        /// Handles two det_vedl toolbar events. Both use the first selected row's node, and both
        /// refresh the job relations through UpdateJSRel afterwards.
        /// </summary>
        private void det_vedl_jttoolbarclicked(object sender, EventArgs e)
        {
            try{
                FDVSQL.cJTEventArgs eva = (FDVSQL.cJTEventArgs)e;
                if (eva.EventType == "RCM_PackOneJob")
                {
                    if (det_vedl != null)
                    {
                        // FirstSelectedRowNode is null when no row is selected, and then nothing
                        // happens.
                        cNodeType jtnode = det_vedl.FirstSelectedRowNode;
                        if (jtnode != null)
                        {
                            ArrayList al_nodes = new ArrayList();
                            al_nodes.Add(jtnode);
                            // The analysis is saved first so that the job packing receives stored
                            // data.
                            dbval_object.Save();
                            // RCMPerformEvent opens a new job specification window with this node
                            // added. The call blocks until that window closes, so UpdateJSRel then
                            // reads any relation saved there.
                            RCMPerformEvent(formactiveconn, "RCM_PackJobs", al_nodes, null);
                            ((cAnalysis)dbval_object).UpdateJSRel();
                        }
                    }
                }
                else if (eva.EventType == "RCM_RelateToJob")
                {
                    if (det_vedl != null)
                    {
                        cNodeType jtnode = det_vedl.FirstSelectedRowNode;
                        if (jtnode != null)
                        {
                            // NodeCode is the default analysis ID. It is replaced below from the
                            // row columns or from the dash-separated code.
                            string analyse_id = jtnode.NodeCode;
                            string vedltilt_id = null;
                            int i_point;
                            // Rows from rcm_vedltilt carry both IDs as columns. Other nodes encode
                            // them as "analyse-vedltilt" in NodeCode, for example "123-4" gives
                            // analysis 123 and vedltilt 4. Without a dash, vedltilt_id stays null
                            // and the job is related to the analysis itself (vedltilt_id -1).
                            if(jtnode.NodeRow.Table.TableName.ToLower() == "rcm_vedltilt")
                            {
                                analyse_id = jtnode.NodeRow["analyse_id"].ToString();
                                vedltilt_id = jtnode.NodeRow["vedltilt_id"].ToString();
                            }
                            else
                            {
                                i_point = jtnode.NodeCode.IndexOf("-");
                                // The test is i_point > 0, so a dash at the start does not count.
                                // For example "-5" keeps the whole text as analyse_id, while
                                // "123-" gives analyse_id 123 and an empty vedltilt_id that is
                                // later written as -1.
                                if (i_point > 0)
                                {
                                    analyse_id = jtnode.NodeCode.Substring(0, i_point);
                                    vedltilt_id = jtnode.NodeCode.Substring(i_point + 1);
                                }
                                else
                                {
                                    analyse_id = jtnode.NodeCode;
                                }
                            }

                            ArrayList al_nodes = null;
                            // The LOV searches job specifications. Its result is read only when it
                            // closes with OK.
                            cJTObjectLOV lov = new cJTObjectLOV(formactiveconn, "138", "LOVSearch", "JOBSPEC");
                            lov.ShowDialog();
                            if(lov.DialogResult == DialogResult.OK)
                            {
                                if (lov.SelectedNodes != null && lov.SelectedNodes.Count > 0)
                                {
                                    // The loop runs once per selected node but assigns the whole
                                    // list each time, so al_nodes ends as the full selection.
                                    for (int i = 0; i < lov.SelectedNodes.Count; i++)
                                    {
                                        // Only the last assignment counts, and each one takes the
                                        // whole selection list.
                                        al_nodes = lov.SelectedNodes;
                                    }
                                }
                            }

                            // The LOV is disposed before the inserts, and al_nodes still holds the
                            // references that were read from it.
                            lov.Dispose();
                            lov = null;
                            if (al_nodes != null && al_nodes.Count > 0)
                            {
                                for (int i = 0; i < al_nodes.Count; i++)
                                {
                                    cNodeType jobspecnode = (cNodeType)al_nodes[i];
                                    if (jobspecnode != null)
                                    {
                                        // Only job specification nodes are related. Nodes of other
                                        // categories in the selection are skipped.
                                        if (jobspecnode.ObjectCategory == "JS") //js
                                        {
                                            // The IDs are written unquoted into the SQL, so they
                                            // must be numeric text. An empty vedltilt_id becomes
                                            // -1, the same marker used for a job related to the
                                            // analysis itself.
                                            string s_sql = "insert into t168rcm_jobb (objectid, analyse_id, vedltilt_id) values (" + jobspecnode.NodeCode + "," + analyse_id + "," + (string.IsNullOrEmpty(vedltilt_id) ? "-1" : vedltilt_id) + ")";
                                            formactiveconn.NewNonQueryCommand(s_sql);
                                            int i_rows = 0;
                                            string EV = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
                                            // A failed insert stops the loop with a cDBException.
                                            // Rows inserted before it stay, and UpdateJSRel is
                                            // skipped.
                                            if (EV != "OK")
                                                throw new cDBException(EV);
                                        }
                                    }
                                }
                            }
                            ((cAnalysis)dbval_object).UpdateJSRel();
                        }
                    }
                }
            }
            catch(cDBException excDB)
            {
                cUserMessage.ShowMessage(excDB.JTMessage);
            }
            catch (System.Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
        }

        private void det_vedl_jtgridpredelete(object sender, EventArgs e)
        {
            // The row to be deleted arrives as the event node's row.
            DataRow dr_det = ((FDVSQL.cJTEventArgs)e).EventNode.NodeRow;
            // A vedltilt_id of "0" asks for confirmation before deletion. Throwing cDBException on
            // refusal is the way this code signals that the grid delete should not go ahead.
            if (dr_det["vedltilt_id"].ToString() == "0")
            {
                // The prompt is asked only when vedltilt_id is "0". Other rows are deleted without
                // asking.
                string s_ask = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKDELVEDLTILT"), cStartData.JTAppMainName);
                if (s_ask != "Yes")
                {
                    throw new cDBException(cJTApplicationText.GetUserMessage("Cancel"));
                }
            }
        }

        private void txb_otherequip_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            string EV = "OK";
            try
            {
                DataSet ds_eq = new DataSet();
                // Lists the equipment related to this analysis through rel_rcm_objekt. With no
                // related rows, no window opens.
                EV = formactiveconn.GetDataSet(ref ds_eq, "utstyr", cEquipment.EquipmentSelect + " where objid in (select objectid from rel_rcm_objekt where analyse_id = " + FormObjectID + ")");
                if (EV != "OK")
                    throw new cDBException(EV);
                if (ds_eq.Tables[0].Rows.Count > 0)
                {
                    // ISYMain in "List" mode shows the dataset as a modal list, and it is disposed
                    // once closed.
                    ISYMain showform = new ISYMain("List", false);
                    showform.UpdateList(ds_eq, "U");
                    showform.ShowDialog();
                    showform.Dispose();
                    showform = null;
                }
            }
            catch (cDBException excDB)
            {
                cUserMessage.ShowMessage(excDB.JTMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
        }

        private void txb_equip_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The button edit's Tag is a cControl whose ControlLOVType and ControlLOV give the
            // category and folder for the picker. txb_lov uses this handler too, but it still
            // reads txb_equip's Tag.
            string s_category = ((cControl)txb_equip.Tag).ControlLOVType.ToString();
            string s_foldercat = ((cControl)txb_equip.Tag).ControlLOV.ToString();

            cNodeType jtnode = null;
            // Only the first chosen node is used, and a cancelled or empty choice leaves the
            // analysis unchanged.
            ArrayList al_nodes = cWinFunctions.ShowLOV(formactiveconn, s_foldercat, s_category);
            if (al_nodes != null && al_nodes.Count > 0)
            {
                jtnode = (cNodeType)al_nodes[0];
            }
            if (jtnode != null)
            {
                if (dbval_object.ObjectFound)
                {
                    // Equipment ("U") and RCM nodes are stored as objid. Any other node type goes
                    // into parent_objectid. Exactly one of the two columns is set at a time.
                    if (jtnode.ObjectCategory == "U" || jtnode.ObjectCategory == "RCM")
                    {
                        // Example: picking equipment node 4711 of category "U" sets objid to 4711
                        // and clears parent_objectid. Picking a node of another category fills
                        // parent_objectid and clears objid.
                        dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"] = jtnode.NodeCode;
                        dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["parent_objectid"] = DBNull.Value;
                    }
                    else
                    {
                        dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["parent_objectid"] = jtnode.NodeCode;
                        dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"] = DBNull.Value;
                    }
                    // EndEdit commits the pending edit on the row, so the change is seen by the
                    // save and by the field refresh that follows.
                    dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0].EndEdit();
                    // The equipment fields are refreshed for the new link. When no equipment is
                    // found, the analysis object name is shown instead.
                    if (SetEquipmentFieldsA(s_db_event) == "NotFound")
                        SetAnalysisObjectName();
                }
            }
        }

        private void btn_lt_Click(object sender, EventArgs e)
        {
            // Same action as the RCM_ShowLifetime event in PerformEvent.
            ShowLifeTime();
        }

        private void det_js_jttoolbarclicked(object sender, EventArgs e)
        {
            string EV = "OK";
            try
            {
                FDVSQL.cJTEventArgs eva = (FDVSQL.cJTEventArgs)e;
                // Dispatches det_js toolbar events by type. Types that no branch matches are
                // ignored.
                if (eva.EventType == "NewJobSpes")
                {
                    ((cAnalysis)dbval_object).AddNewJobSpes();
                }
                else if (eva.EventType == "Analysis_CreateWorkOrder")
                {
                    // The work order and job specification actions both save changes first and
                    // relate the new job back through ev2_jteventfinished.
                    CreateRelatedWorkOrder();
                }
                else if (eva.EventType == "Analysis_CreateWorkOrderSpec")
                {
                    CreateRelatedWorkOrderSpec();
                }
                else if (eva.EventType == "ShowJob")
                {
                    // Same selection and JS-or-J decision as det_js_DoubleClick, but for the
                    // toolbar's ShowJob item.
                    DataRow dr_job = ((ColumnView)det_js.MainView).GetDataRow(((ColumnView)det_js.MainView).FocusedRowHandle);
                    if (dr_job != null)
                    {
                        cNodeType jtnode = new cNodeType();
                        jtnode.NodeCode = dr_job["objectid"].ToString();
                        if (HelpClasses.GetDBInt("select count(*) from t29jobb_spesifikasjon where objectid = " + dr_job["objectid"].ToString()) == 1)
                            jtnode.ObjectCategory = "JS";
                        else
                            
                            jtnode.ObjectCategory = "J";
                        cJTEvent ev = new cJTEvent();
                        ArrayList al_nodes = new ArrayList();
                        al_nodes.Add(jtnode);
                        ev.PerformEvent("Get", al_nodes);
                    }
                }
                else if (eva.EventType == "DeleteJobSpes")
                {
                    // "Yes" also deletes the job specifications themselves. "No" removes only the
                    // relations from the grid. "Cancel" does nothing.
                    string s_ask = cUserMessage.AskMessageYesNoCancel(cJTApplicationText.GetUserMessage("ASKDELJOBSPESRCM"), cStartData.JTFormTitle);
                    // Both "Yes" and "No" remove the selected relation rows. Only "Yes" also
                    // deletes the job specifications through cJobSpes.
                    if (s_ask == "Yes" || s_ask == "No")
                    {
                        DevExpress.XtraGrid.Views.Base.ColumnView view = (DevExpress.XtraGrid.Views.Base.ColumnView)det_js.MainView;

                        //Delete each relation between analysis and job, if s_ask = yes
                        formactiveconn.BeginTransaction();
                        // The transaction is begun before both the job specification deletes and
                        // the analysis save, so they run on the same connection transaction.
                        if (s_ask == "Yes")
                        {
                            int[] rowHandles = view.GetSelectedRows();
                            for (int i = 0; i < rowHandles.Length; i++)
                            {
                                DataRow dr_js = view.GetDataRow(rowHandles[i]);
                                // Each selected row's objectid loads its job specification, which
                                // is then marked for deletion and saved in turn.
                                cJobSpes jobspes = new cJobSpes(formactiveconn, dr_js["objectid"].ToString());
                                // DeleteRCMRel is false so the job specification delete leaves the
                                // relation rows alone. The relation rows are removed below through
                                // the grid and the analysis save.
                                jobspes.DeleteRCMRel = false;

                                EV = jobspes.DeleteData();
                                if (EV != "OK")
                                    throw new cDBException(EV);
                                // DeleteData marks the job specification deleted, and Save writes
                                // that deletion. A failure at either step stops the loop with a
                                // cDBException.
                                EV = jobspes.Save();
                                if (EV != "OK")
                                    throw new cDBException(EV);

                            }
                        }

                        // The selected rows are read again and their DataRows kept, because
                        // DeleteSelectedRows leaves no handles to find them by afterwards.
                        int[] delHandles = view.GetSelectedRows();
                        List<DataRow> dr_deleted = new List<DataRow>();
                        for (int i = 0; i < delHandles.Length; i++)
                        {
                            DataRow dr_del = view.GetDataRow(delHandles[i]);
                            if (dr_del != null)
                                dr_deleted.Add(dr_del);
                        }
                        // Deleting in the view marks the rows Deleted in the analysis dataset, and
                        // the analysis Save below writes the removal of those relation rows.
                        view.DeleteSelectedRows();
                        EV = dbval_object.Save();
                        if (EV != "OK")
                        {
                            // When the save fails, the pending grid deletions are rolled back in
                            // the dataset.
                            foreach (DataRow dr_del in dr_deleted)
                            {
                                if (dr_del.RowState == DataRowState.Deleted)
                                    dr_del.RejectChanges();
                            }
                            throw new cDBException(EV);
                        }
                        // AcceptChanges runs only after a successful save, so the deleted rows
                        // leave the dataset for good.
                        dbval_object.DSObject.AcceptChanges();
                    }
                }
            }
            catch (cDBException excDB)
            {
                cUserMessage.ShowMessage(excDB.JTMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
        }

        private void riskmatrix_jtformupdated(object sender, EventArgs e)
        {
            // Only the "RiskUpdated" event type recolours the field. Other updates from the risk
            // matrix are ignored.
            if(((cJTEventArgs)e).EventType == "RiskUpdated")
            {
                SetHighRisk();
            }
        }

        private void det_rev_jtbuttoneditclicked(object sender, EventArgs e)
        {
            // Only buttons that carry a cControl tag are handled. The tag's ControlValidate value
            // selects which grid and which object type to open.
            if (((ButtonPressedEventArgs)(e)).Button.Tag != null)
            {
                cControl ctl = (cControl)((ButtonPressedEventArgs)(e)).Button.Tag;
                // ShowRevision opens the revision named in rev_analyse_id of the first selected
                // det_rev row, through a Get_Revision event.
                if (ctl.ControlValidate == "ShowRevision")
                {
                    ColumnView view = (ColumnView)det_rev.MainView;
                    int[] rowHandles = view.GetSelectedRows();
                    if (rowHandles.Length > 0)
                    {
                        // Only the first selected row is used when more than one is selected.
                        DataRow drrev = view.GetDataRow(rowHandles[0]);
                        cJTEvent ev_rev = new cJTEvent(formactiveconn);
                        cNodeType jtrev = new cNodeType();
                        jtrev.NodeCode = drrev["rev_analyse_id"].ToString();
                        jtrev.NodeType = "ANALYSE";
                        jtrev.ObjectCategory = "ANALYSE";
                        ArrayList al_rev = new ArrayList();
                        al_rev.Add(jtrev);
                        ev_rev.PerformEvent("Get_Revision", al_rev);
                    }
                }
                else if (ctl.ControlValidate == "Get_JobSpes")
                {
                    // Get_JobSpes reads det_js, not det_rev, which is why both grids share this
                    // handler.
                    ColumnView view = (ColumnView)det_js.MainView;
                    int[] rowHandles = view.GetSelectedRows();
                    if (rowHandles.Length > 0)
                    {
                        DataRow dr_js = view.GetDataRow(rowHandles[0]);
                        cJTEvent ev_js = new cJTEvent(formactiveconn);
                        cNodeType jtjs = new cNodeType();
                        jtjs.NodeCode = dr_js["objectid"].ToString();
                        jtjs.NodeType = "JOBSPES";
                        jtjs.ObjectCategory = "JS";
                        ArrayList al_js = new ArrayList();
                        al_js.Add(jtjs);
                        ev_js.PerformEvent("Get", al_js);
                    }
                }
                
            }

        }

        private void btn_newrev_Click(object sender, EventArgs e)
        {
            NewRevision();
        }

        private void cAnalysisForm_jtaddcodemenuclicked(object sender, EventArgs e)
        {
            cJTEventArgs eva = (cJTEventArgs)e;
            if (eva.EventType == "AddNewCode")
            {
                // EventParameter holds the code name given when the menu was created, such as
                // "FUNKSJON" or "FEILAARSAK", and AddCode chooses its table and relation type from
                // it.
                AddCode(eva.EventParameter);
            }
            else if (eva.EventType == "ShowOtherForCode")
            {
                // The list window is created before the node is known. It is disposed at once when
                // there is nothing to show, and it is disposed after a modal show, but a modeless
                // window stays open.
                ISYMain ListWindow = new ISYMain("ListDetail");
                {
                    ListWindow.WindowState = FormWindowState.Normal;
                    ListWindow.StartPosition = FormStartPosition.CenterScreen;
                    ListWindow.Size = new Size(1000, 800);
                    cNodeType jtnode = new cNodeType();
                    jtnode.NodeType = "OBJEKTER";
                    // The list is built from LevelCode and ObjectCategory. NodeCode "0" is a fixed
                    // value passed with every request here.
                    jtnode.NodeCode = "0";
                    if (eva.EventParameter == "FUNKSJON")
                    {
                        jtnode.LevelCode = com_funk.EditValue.ToString();
                        jtnode.ObjectCategory = "RCMFUNK";
                    }
                    else if (eva.EventParameter == "FUNKFEIL")
                    {
                        jtnode.LevelCode = com_funkfeil.EditValue.ToString();
                        jtnode.ObjectCategory = "RCMFUFEIL";
                    }
                    else if (eva.EventParameter == "FEILMODE")
                    {
                        jtnode.LevelCode = com_feilmode.EditValue.ToString();
                        jtnode.ObjectCategory = "RCMFMOD";
                    }
                    else if (eva.EventParameter == "FEILAARSAK")
                    {
                        jtnode.LevelCode = com_feilaarsak.EditValue.ToString();
                        jtnode.ObjectCategory = "RCMFAAR";
                    }
                    // LevelCode is empty when the chosen field has no value or the parameter is
                    // not one of the four code types. In that case no list is shown.
                    if (jtnode.LevelCode.Length > 0)
                    {
                        ListWindow.UpdateList(jtnode);
                        // ShowAllWindowsAsDialog "J" opens the window modally. Otherwise it opens
                        // modeless and stays open after this method returns.
                        if (cStartData.ShowAllWindowsAsDialog == "J")
                        {
                            ListWindow.ShowDialog();
                            ListWindow.Dispose();
                        }
                        else
                        {
                            ListWindow.Show();
                        }
                    }
                    else
                    {
                        ListWindow.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Attached by CreateRelatedWorkOrder and CreateRelatedWorkOrderSpec. Only the "NodeAdded"
        /// event changes anything, and other event types pass through.
        /// </summary>
        private void ev2_jteventfinished(object sender, EventArgs e)
        {
            cJTEventArgs eva = (cJTEventArgs)e;
            if (eva.EventType == "NodeAdded")
            {
                // Called once a new job or job specification has been created from this analysis.
                // It relates that job to the analysis with vedltilt_id -1 and saves at once.
                DataTable dt_rcm = dbval_object.DSObject.Tables["t168rcm_jobb"];
                DataRow dr_rcm = dt_rcm.NewRow();
                // The relation row takes analyse_id from the analysis row and objectid from the
                // new node's code.
                dr_rcm["analyse_id"] = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["analyse_id"];
                dr_rcm["objectid"] = eva.EventNode.NodeCode;
                dr_rcm["vedltilt_id"] = -1;
                dt_rcm.Rows.Add(dr_rcm);
                // The relation is saved right away, and UpdateJSRel then refreshes the job
                // relation data of the analysis.
                dbval_object.Save();
                ((cAnalysis)dbval_object).UpdateJSRel();
            }
        }

        private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
        {
            cJTEventArgs eve = (cJTEventArgs)e;
        }

        private void btn_costs_Click(object sender, EventArgs e)
        {
            // Same action as the RCM_CostAnalysis event in PerformEvent.
            ShowCost();
        }

        #endregion

        #region public methods
        /// <summary>
        /// Dispatches toolbar and menu events. Unknown events are ignored. Events containing
        /// "ShowList_" are passed on as equipment list events.
        /// </summary>
        public override void PerformEvent(string s_event)
        {
            // The exact names are tested first. Any other event whose name contains "ShowList_"
            // anywhere goes to ShowList, for example "ShowList_Jobs" or "X_ShowList_Y".
            if (s_event == "RCM_CostAnalysis")
            {
                ShowCost();
            }
            else if (s_event == "RCM_ShowLifetime")
            {
                // ShowLifeTime opens a window only when the lifetime graph returns at least one
                // table.
                ShowLifeTime();
            }
            else if (s_event == "RCM_NewRevision")
            {
                NewRevision();
            }
            else if (s_event == "RCM_NewEquipRel")
            {
                // AddEquipRel lets the user choose several objects and relates each of them to
                // this analysis.
                AddEquipRel();
            }
            else if (s_event == "RCM_PackOneJob")
            {
                MessageBox.Show("Jobbpakking");
            }
            else if (s_event.IndexOf("ShowList_") > -1)
            {
                // The full event name is passed on as the node event for the linked equipment.
                ShowList(s_event);
            }
            else if (s_event == "Analysis_CreateWorkOrder")
            {
                CreateRelatedWorkOrder();
            }
            else if (s_event == "Analysis_CreateWorkOrderSpec")
            {
                CreateRelatedWorkOrderSpec();
            }
        }

        #region Equipment related methods
        /// <summary>
        /// Set fields connected with equipment, registrated in arrays
        /// </summary>
        private void SetEquipmentComments()
        {
            string EV = "OK";
            try
            {
                // Comment fields are filled only when all three equipment memos exist and the
                // analysis has an objid.
                if (memo_anb != null && memo_innf != null && memo_spm != null)
                {
                    if (dbval_object.ObjectFound)
                    {
                        string s_objectid = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();
                        if (s_objectid.Length > 0)
                        {
                            DataSet ds = new DataSet();
                            // The objid is built unquoted into the SQL, so it must be numeric
                            // text. The query reads the three comment columns of the linked
                            // equipment.
                            EV = formactiveconn.GetDataSet(ref ds, "utstyr", "select rcm_anb, rcm_innf, rcm_spm from utstyr where objid = " + s_objectid);
                            if (EV != "OK")
                                throw new cDBException(EV);
                            // When no utstyr row matches, the memos keep their previous text.
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                memo_anb.EditValue = ds.Tables[0].Rows[0]["rcm_anb"].ToString();
                                memo_innf.EditValue = ds.Tables[0].Rows[0]["rcm_innf"].ToString();
                                memo_spm.EditValue = ds.Tables[0].Rows[0]["rcm_spm"].ToString();
                            }
                        }
                    }
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                // Any other exception is shown as its message, and the memos are left as they
                // were.
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Shows or hides the other-equipment field and its label depending on whether
        /// OtherEquipRel returns any text.
        /// </summary>
        private void SetRelatedEquipmentField()
        {
            if (txb_otherequip != null)
            {
                // OtherEquipRel is asked on every call, so the field follows relations added by
                // AddEquipRel.
                string s_others = ((cAnalysis)dbval_object).OtherEquipRel();
                if (s_others.Length > 0)
                {
                    txb_otherequip.Visible = true;
                    txb_otherequip.EditValue = s_others;
                    if (lab_otherequip != null)
                        lab_otherequip.Visible = true;
                }
                else
                {
                    txb_otherequip.Visible = false;
                    if (lab_otherequip != null)
                        lab_otherequip.Visible = false;
                }
            }
        }

        private void SetHighRisk()
        {
            if (high_risk != null)
            {
                string s_risklevel = "";
                // The risk level text sets the colour. Values other than Green, Yellow or Red
                // leave the current colour unchanged.
                high_risk.EditValue = ((cAnalysis)dbval_object).RCMHighestRisk(ref s_risklevel);
                // Example: a returned level of "Yellow" sets a yellow background, while an empty
                // level keeps whatever colour the field already had.
                if (s_risklevel == "Green") high_risk.BackColor = Color.LightGreen;
                else if (s_risklevel == "Yellow") high_risk.BackColor = Color.Yellow;
                else if (s_risklevel == "Red") high_risk.BackColor = Color.Red;
            }
        }
        #endregion

        #region Serve events and buttons
        private void ShowLifeTime()
        {
            // MakeLifetimeGraph builds the dataset that the lifetime form draws from.
            DataSet ds_lt = ((cAnalysis)dbval_object).MakeLifetimeGraph();
            // A lifetime graph with no tables means there is nothing to draw, so no window opens.
            if (ds_lt.Tables.Count > 0)
            {
                cRCMLifetimeForm fr = new cRCMLifetimeForm(ds_lt);
                // The lifetime form is modal and disposed once it closes.
                fr.ShowDialog();
                fr.Dispose();
                fr = null;
            }
        }

        #endregion

        #region Add tabpanels
        private void AddRiskMatrix()
        {
            // The "RCM" variant is narrowed by the row's analysetype when one is set. Other
            // variants are used as they are. The same rule appears in AddDecisionTree and
            // ShowCost.
            string s_variant = FormObjectVariant;
            if (s_variant == "RCM")
            {
                if (dbval_object.ObjectFound)
                {
                    if (dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["analysetype"].ToString().Length > 0)
                        s_variant = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["analysetype"].ToString();
                }
            }
            // The risk matrix gets the analysis object, its table name, the variant and the
            // read-only flag, so it follows the form's read-only state at creation time.
            riskmatrix = new cAnalysisRiskMatrixTabForm(formactiveconn, dbval_object, "t163rcm_analyse", s_variant, "A", b_readonly);
            riskmatrix.Dock = DockStyle.Fill;
            // The matrix raises jtformupdated with "RiskUpdated" when risks change, which
            // recolours high_risk.
            riskmatrix.jtformupdated += new EventHandler(riskmatrix_jtformupdated);
            // grp_risiko must already be set. SetDetPanel assigns it from the marker field's
            // parent just before this call.
            grp_risiko.Controls.Add(riskmatrix);
           
        }

        private void AddDecisionTree()
        {
            string s_variant = FormObjectVariant;
            if (s_variant == "RCM")
            {
                if (dbval_object.ObjectFound)
                {
                    if (dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["analysetype"].ToString().Length > 0)
                        s_variant = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["analysetype"].ToString();
                }
            }
            // Same variant rule as AddRiskMatrix. The tree is built from the analysis object in
            // read-only or editable mode.
            decisiontree = new cAnalysisGraphicForm(formactiveconn, dbval_object, "t163rcm_analyse", s_variant, b_readonly);
            decisiontree.Dock = DockStyle.Fill;
            // grp_besl must already be set. SetDetPanel assigns it just before this call.
            grp_besl.Controls.Add(decisiontree);
        }

        private void NewRevision()
        {
            string EV = "OK";
            try
            {
                // The input box asks for the revision description, and any result other than OK
                // leaves the analysis untouched.
                cJTInputBox ib = new cJTInputBox(cJTApplicationText.GetUserMessage("RCMADDREV"), "");
                ib.ShowDialog();
                if (ib.DialogResult == DialogResult.OK)
                {
                    string s_revbeskr = ib.InputValue;
                    // Saving before CreateRevision gives the revision the current data. The new
                    // revision is then opened, and this form switches to read-only.
                    Save();
                    string s_newid = "";
                    // CreateRevision returns the new revision's ID through s_newid, or a non-"OK"
                    // error text that stops the sequence.
                    EV = ((cAnalysis)dbval_object).CreateRevision(ref s_newid, s_revbeskr);
                    if (EV != "OK")
                        throw new cDBException(EV);

                    // Save runs again after CreateRevision, so changes made to this form's data by
                    // creating the revision are stored before the new revision opens.
                    Save();

                    cJTEvent ev = new cJTEvent(formactiveconn);
                    cNodeType jtnode = new cNodeType();
                    jtnode.NodeCode = s_newid;
                    jtnode.NodeType = "ANALYSE";
                    jtnode.ObjectCategory = "ANALYSE";
                    // The new revision opens with the same category as this analysis.
                    jtnode.ObjectCatType = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["kategori"].ToString();
                    ArrayList al = new ArrayList();
                    al.Add(jtnode);

                    ev.PerformEvent("Get", al);
                    // Read-only mode applies after the new revision is opened, so further edits go
                    // to the revision's own window.
                    pan_detpanel.ChangeFormMode("ReadOnly");
                }
                ib.Dispose();
                ib = null;
            }
            catch (cDBException excDB)
            {
                cUserMessage.ShowMessage(excDB.JTMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
        }


        #endregion

        private void UpdateDownTimeCosts()
        {
            string s_gjelderfor = "E";
            string s_objid = "";
            if (dbval_object.ObjectFound)
            {
                s_gjelderfor = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["gjelder_for"].ToString();
                s_objid = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();
            }

            foreach (DataRow dr_rader in dbval_object.DSObject.Tables["t165rcm_kost_rader"].Rows)
            {
                if (dr_rader["kosttype"].ToString() == "N")
                {
                    string s_vedltype = dr_rader["vedltype"].ToString();
                    string s_antall = "";
                    string s_antall_enh = "";
                    // KV takes its data from the equipment fields
                    if (s_vedltype == "KV")
                    {
                        if (txb_mdt != null && txb_mdt.EditValue != null)
                        {
                            s_antall = txb_mdt.EditValue.ToString();
                            dr_rader["antall"] = s_antall;
                        }
                        if (com_mdt != null && com_mdt.EditValue != null)
                        {
                            s_antall_enh = com_mdt.EditValue.ToString();
                            dr_rader["antall_enh"] = s_antall_enh;
                        }
                    }
                    else
                    {
                        s_antall = dr_rader["antall"].ToString();
                        s_antall_enh = dr_rader["antall_enh"].ToString();
                    }
                    if (s_antall.Length > 0 && s_antall_enh.Length > 0)
                    {
                        dr_rader["pris"] = cAnalysis.FindDownTimeCosts(formactiveconn, s_vedltype, s_gjelderfor, Convert.ToDouble(s_antall), s_antall_enh, s_objid);
                    }
                    else
                        dr_rader["pris"] = DBNull.Value;

                    dr_rader.EndEdit();
                }
            }
        }

        private void ShowCost()
        {
            // Cost analysis runs only after a successful save, because the cost form works on
            // dbval_object directly.
            if (Save())
            {
                // A cost window for this analysis, typed "KOST", opened only after Save succeeds.
                obj_form = new cObjectWindow(formactiveconn, "0", "FORM", "ANALYSE", "KOST", "New");
                if (obj_form != null)
                {
                    // The window's ObjectForm must be a cCostAnalysis for this cast to hold.
                    cCostAnalysis costform = (cCostAnalysis)obj_form.ObjectForm;
                    string s_variant = FormObjectVariant;
                    if (s_variant == "RCM")
                    {
                        if (dbval_object.ObjectFound)
                        {
                            if (dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["analysetype"].ToString().Length > 0)
                                s_variant = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["analysetype"].ToString();
                        }
                    }
                    // SetData gets dbval_object by reference together with the variant, narrowed
                    // by analysetype when it is "RCM", so the cost form works on the same object
                    // as this form.
                    costform.SetData(ref dbval_object, s_variant);
                    // The width is fixed in pixels before the window is shown.
                    obj_form.Width = 1550;
                    if (obj_form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                    }
                    // ClearForm runs before Dispose. obj_form is then cleared so the shared field
                    // is free for AddCode.
                    obj_form.ClearForm();
                    obj_form.Dispose();
                    obj_form = null;
                }
            }
        }


        private void UpdateLOVs()
        {
            if (dbval_object.ObjectFound)
            {
                // Reads row 0 of FormObjectTableName, while most methods in this class read
                // t163rcm_analyse by name.
                DataRow dr_2 = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0];
                // Each lookup that was found is reloaded from the same row. Missing controls, as
                // before SetDetPanel has run, are skipped.
                if (com_funk != null)
                {
                    com_funk.UpdateData(dr_2);
                }
                if (com_funkfeil != null)
                {
                    com_funkfeil.UpdateData(dr_2);
                }
                if (com_feilmode != null)
                {
                    com_feilmode.UpdateData(dr_2);
                }
                if (com_feilaarsak != null)
                {
                    com_feilaarsak.UpdateData(dr_2);
                }
                if (com_opertilst != null)
                {
                    com_opertilst.UpdateData(dr_2);
                }
                if (com_ledeord != null)
                {
                    com_ledeord.UpdateData(dr_2);
                }
            }
        }

        private void ShowList(string s_event)
        {
            if (dbval_object.ObjectFound)
            {
                // Lists are shown only for an analysis linked to equipment through objid. An empty
                // objid shows nothing.
                string s_objid = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["objid"].ToString();
                if (s_objid.Length > 0)
                {
                    cNodeType jtnode = new cNodeType();
                    jtnode.NodeType = "UTSTYR";

                    jtnode.NodeCode = s_objid;
                    jtnode.NodeEvent = s_event;
                    jtnode.ObjectCategory = "U"; 
                    jtnode.ObjectCatType = "U";
                    // ShownIn "ctl_list" is passed with the event, along with the full event name
                    // as NodeEvent.
                    jtnode.ShownIn = "ctl_list";

                    ArrayList al_event = new ArrayList();
                    al_event.Add(jtnode);
                    cJTEvent ev = new cJTEvent(formactiveconn);
                    ev.PerformEvent(s_event, al_event);
                }
            }
        }


        private void CreateRelatedWorkOrderSpec()
        {
            // SaveChanges returning "Save" stops the job creation and tells the user to save
            // first.
            string EV = SaveChanges(false);

            if (EV == "Save")
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SAVEBEFORENEWJOB"));
            }
            else
            {
                cJTEvent ev2 = new cJTEvent(formactiveconn);
                // The handler stays attached to ev2 so the new job or job specification can be
                // related back to this analysis with vedltilt_id -1.
                ev2.jteventfinished += new EventHandler(ev2_jteventfinished);

                ArrayList al_event = new ArrayList();
                cNodeType jtnode = new cNodeType();
                jtnode.ObjectCategory = "U";
                // The new job specification is created for the linked equipment, so its node
                // carries objid with category "U".
                jtnode.NodeCode = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();
                al_event.Add(jtnode);
                ev2.PerformEvent("New_JobSpec", al_event);
            }
        }

        private void CreateRelatedWorkOrder()
        {
            // Same save check as CreateRelatedWorkOrderSpec, before a New_WorkOrder event is
            // raised for the linked equipment.
            string EV = SaveChanges(false);

            if (EV == "Save")
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SAVEBEFORENEWJOB"));
            }
            else
            {
                cJTEvent ev2 = new cJTEvent(formactiveconn);
                ev2.jteventfinished += new EventHandler(ev2_jteventfinished);
                ArrayList al_event = new ArrayList();
                cNodeType jtnode = new cNodeType();
                jtnode.ObjectCategory = "U";
                jtnode.NodeCode = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();
                al_event.Add(jtnode);
                ev2.PerformEvent("New_WorkOrder", al_event);
            }
        }


        private void AddEquipRel()
        {
            // The picker uses this folder name and no category, and it can return several nodes.
            string s_folder = "FOLDER_U_ANALYSE_RCMObjekter";
            string s_category = "";

            cNodeType jtnode = null;
            ArrayList al_nodes = cWinFunctions.ShowLOV(formactiveconn, s_category, s_folder, null,null,true);
            if (al_nodes != null && al_nodes.Count > 0)
            {
                for (int i = 0; i < al_nodes.Count; i++)
                {
                    // Each chosen node is related through AddEquipRel. The other-equipment field
                    // is refreshed after each one, so it is up to date after the last.
                    jtnode = (cNodeType)al_nodes[i];
                    if (jtnode != null)
                    {
                        ((cAnalysis)dbval_object).AddEquipRel(jtnode);
                        SetRelatedEquipmentField();
                    }
                }

            }

        }




        private string SetEquipmentFieldsA(string s_event)
        {
            // SetEquipmentFields returns "NotFound" when the analysis is not linked to known
            // equipment. This wrapper passes that result back, and the callers then show the
            // analysis object name instead.
            string EV = SetEquipmentFields(s_event);

            // add tree gridcontrols and their events if G&R analysis
            if (FormDataSet != null && FormDataSet.Tables["t163rcm_analyse"].Rows.Count > 0)
            {
                // ROSNEW analyses stack the group boxes under the equipment group and resize the
                // upper panel to fit them.
                if (FormDataSet.Tables["t163rcm_analyse"].Rows[0]["kategori"].ToString() == "ROSNEW")
                {
                    if (grp_maineq != null)
                    {
                        if (grp_info != null)
                        {
                            // Example: with grp_maineq at Top 10 and Height 200, grp_info gets
                            // Height 200 and memo_kommentar 140. grp_main and grp_summary move to
                            // Top 220, and with grp_main Height 300 the upper panel becomes 530
                            // high.
                            grp_info.Height = grp_maineq.Height;
                            if (memo_kommentar != null)
                                memo_kommentar.Height = grp_info.Height - 60;
                        }
                        if (grp_main != null)
                        {
                            grp_main.Top = grp_maineq.Height + grp_maineq.Top + 10;
                        }
                        if (grp_summary != null)
                        {
                            grp_summary.Top = grp_maineq.Height + grp_maineq.Top + 10;
                        }
                        // This line reads grp_main without a null check, while the lines above
                        // check it.
                        if (pan_detpanel.UpperPanelControl != null)
                            pan_detpanel.UpperPanelControl.Height = grp_main.Top + grp_main.Height + 10;
                    }
                }
            }
            return EV;
        }



        /// <summary>
        /// Set fields connected with equipment, registrated in arrays
        /// </summary>
        private void SetAnalysisObjectName()
        {

            // The object ID comes from objid when set, otherwise from parent_objectid. The
            // standard equipment fields are replaced with one read-only memo showing the analysis
            // object name.
            string s_objid = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();
            // Example: objid empty and parent_objectid 815 gives s_objid 815. With both empty, the
            // else branch clears the fields.
            if (s_objid.Length == 0)
                s_objid = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["parent_objectid"].ToString();
            if (s_objid.Length > 0)
            {
                if (txb_equip != null)
                {
                    if (txb_equip.Visible == true)
                    {
                        txb_equip.EditValue = s_objid;
                    }
                }
                if (txb_uts != null)
                {
                    // The original Top of txb_uts is kept so the memo's height can be extended by
                    // the distance txb_uts moves up.
                    int top = txb_uts.Top;
                    int left = txb_uts.Left;
                    int width = txb_uts.Width;
                    if (txb_fabr != null)
                        width = txb_fabr.Left + txb_fabr.Width - txb_uts.Left;
                    txb_uts.Width = width;
                    txb_uts.Top = txb_grp.Top;
                    cJTMemoEdit txb_analyse = new cJTMemoEdit();
                    txb_analyse.Properties.ScrollBars = ScrollBars.None;
                    txb_analyse.Properties.ReadOnly = true;
                    txb_analyse.Location = txb_uts.Location;
                    // The memo takes the moved txb_uts's location and size, so its Top is
                    // txb_grp.Top. Example: original top 80, txb_grp.Top 40, height 20 gives a
                    // memo height of 60.
                    txb_analyse.Size = txb_uts.Size;
                    // The memo is stretched upward so it also covers the space the group field
                    // used, since txb_uts was moved to txb_grp's top.
                    txb_analyse.Height = txb_analyse.Height + (top - txb_analyse.Top);
                    if (lab_uts != null)
                    {
                        lab_uts.Top = txb_uts.Top;
                        lab_uts.Text = cJTApplicationText.GetUserMessage("ANALYSISOBJ") + ":";
                    }
                    txb_uts.Visible = false;
                    // The memo of an earlier run is replaced, so no stale name stays on top.
                    if (memo_analobj != null)
                    {
                        // When a memo already exists, the new one takes over its exact bounds
                        // rather than the ones just computed, since txb_uts has already been moved
                        // by the earlier run.
                        txb_analyse.Bounds = memo_analobj.Bounds;
                        txb_uts.Parent.Controls.Remove(memo_analobj);
                        memo_analobj.Dispose();
                    }
                    memo_analobj = txb_analyse;
                    txb_uts.Parent.Controls.Add(txb_analyse);
                    // AnalysisObjectName looks up the display name for the object ID, whether it
                    // came from objid or parent_objectid.
                    string s_un = cAnalysis.AnalysisObjectName(formactiveconn,s_objid);
                    txb_analyse.EditValue = s_un;
                }
                // The remaining equipment fields and labels are hidden, so only the object name
                // memo stays visible in their area.
                if (txb_lov != null)
                    txb_lov.Visible = false;
                if (txb_grp != null)
                    txb_grp.Visible = false;
                if (txb_omr != null)
                    txb_omr.Visible = false;
                if (lab_grp != null)
                    lab_grp.Visible = false;
                if (lab_omr != null)
                    lab_omr.Visible = false;
                if (txb_fabr != null)
                    txb_fabr.Visible = false;
                if (lab_fabr != null)
                    lab_fabr.Visible = false;
                if (txb_typ != null)
                    txb_typ.Visible = false;
                if (lab_typ != null)
                    lab_typ.Visible = false;
                if (txb_ser != null)
                    txb_ser.Visible = false;
                if (lab_ser != null)
                    lab_ser.Visible = false;
            }
            else
            {
                if (txb_equip != null)
                {
                    if (txb_equip.Visible == true)
                    {
                        // With no object ID, only visible equipment fields are cleared. The memo
                        // and hidden fields from an earlier call stay as they are.
                        txb_equip.EditValue = "";
                    }
                }
                if (txb_uts != null)
                {
                    txb_uts.EditValue = "";
                }
            }

        }

        private void UpdateGraphicForms()
        {
            if (decisiontree != null)
            {
                // Both forms reload from dbval_object after each GetData, given FormObjectVariant
                // as it stands.
                decisiontree.UpdateData(dbval_object, FormObjectVariant);
            }
            if (riskmatrix != null)
            {
                riskmatrix.UpdateData(dbval_object, FormObjectVariant);
            }
        }

        private void SaveGraphicForms()
        {
            if (decisiontree != null)
            {

            }
            if (riskmatrix != null)
            {
                // The risk matrix settings are saved before the analysis record, because Save
                // calls this first.
                riskmatrix.SaveRiskSettings();
            }
        }

        /// <summary>
        /// Prefills the code fields from the chosen node's parent codes. Empty codes leave the
        /// existing values in place.
        /// </summary>
        private void SetStartData(cNodeType jtnode)
        {
            string s_funk = "";
            string s_funkfeil = "";
            string s_feilmode = "";
            string s_feilaarsak = "";
            string s_parentcode = "";
            // GetRCMParentCodes fills the code strings by reference from the node. Only non-empty
            // results are copied into row 0.
            cObject.GetRCMParentCodes(formactiveconn, jtnode, ref s_funk, ref s_funkfeil, ref s_feilmode
                  , ref s_feilaarsak, ref s_parentcode);
            if (s_funk.Length > 0)
                dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["funksjon"] = s_funk;
            if (s_funkfeil.Length > 0)
                dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["funkfeil"] = s_funkfeil;
            if (s_feilmode.Length > 0)
                dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["feilmode"] = s_feilmode;
            if (s_feilaarsak.Length > 0)
                dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["feilaarsak"] = s_feilaarsak;
            if (s_parentcode.Length > 0)
                dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["parent_objectid"] = s_parentcode;
        }

        #region Public overrides
        /// <summary>
        /// Creates a new data row in t163rcm_analyse with parameters
        /// </summary>
        /// <param name="scat">category NodeType</param>
        /// <param name="s_fromcat"></param>
        /// <param name="scode">id for mainobject</param>
        /// <param name="s_objtype"></param>
        public void NewAnalysisData(string scat, string s_fromcat, string scode, string s_objtype)
        {
            ((cAnalysis)dbval_object).NewAnalysisObject(cFunctions.ObjectIdToInt(scode), scat, s_fromcat, s_objtype);
            // NewAnalysisObject fills a new record with the equipment ID taken from scode, and the
            // lookups then reload for that new row.
            UpdateLOVs();
        }



        public override bool GetData(ref DataSet ds, int i_dsindex)
        {
            // The base loads the dataset. LOVs and the graphic forms are refreshed before the
            // equipment fields, the same order as GetData(string).
            bool BNO = base.GetData(ref ds, i_dsindex);
            UpdateLOVs();
            UpdateGraphicForms();

            if (dbval_object.ObjectFound)
            {
                // set fields connected to equipment
                if (SetEquipmentFieldsA(s_db_event) == "NotFound")
                    SetAnalysisObjectName();
                SetHighRisk();
                SetRelatedEquipmentField();
                SetEquipmentComments();
            }
            return BNO;
        }

        public override bool GetData(string s_nodecode)
        {
            // s_code starts as the given node code and is swapped for an analysis ID only in
            // coarse mode.
            string s_code = s_nodecode;

            // data must be converted here, s_nodecode as equipmentid must be registrated in t163rcm_analyse
            if (b_coarse)
            {
                // A coarse ("GROV") analysis opened on equipment is looked up by objid. One is
                // created and saved when none exists. Errors here are swallowed, and the equipment
                // ID is then used as it is.
                if (cObject.GetObjectTable(formactiveconn, s_nodecode).IndexOf("utstyr") > -1) // must be equipment
                {
                    string EV = "OK";
                    try
                    {
                        int i_analysis = 0;
                        // i_analysis stays 0 unless the query returns an analysis, and 0 leads to
                        // a new GROV analysis for that equipment.
                        EV = formactiveconn.GetInteger("select analyse_id from t163rcm_analyse where kategori = 'GROV' and objid = " + s_nodecode, ref i_analysis);
                        if (EV != "OK")
                            throw new cDBException(EV);
            
                        if (i_analysis != 0)
                        {
                            s_code = i_analysis.ToString();
                        }
                        else
                        { //make new GR
                            // A separate cAnalysis is created and saved here, and its ObjectID is
                            // then loaded by base.GetData below.
                            cAnalysis analysis = new cAnalysis(formactiveconn);
                            analysis.NewAnalysisObject(cFunctions.ObjectIdToInt(s_nodecode), "GROV", "", "UTSTYR");
                            analysis.Save();
                            s_code = analysis.ObjectID;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            //get data -go to base getdata
            bool bno = base.GetData(s_code);
            
            // Same refresh sequence as the other GetData override.
            UpdateLOVs();
            UpdateGraphicForms();

            if (dbval_object.ObjectFound)
            {
                // set fields connected to equipment
                if (SetEquipmentFieldsA(s_db_event) == "NotFound")
                    SetAnalysisObjectName();
                SetHighRisk();
                SetRelatedEquipmentField();
                SetEquipmentComments();
            }
            return bno;
        }


        public override bool Save()
        {
            // Risk settings are stored before the transaction begins and before base.Save runs.
            SaveGraphicForms();

            bool b_vedltype = false;
            // In coarse mode, a modified dataset triggers a copy of anb_vedltype to the
            // equipment's rcmstatus after the save.
            if (b_coarse)
            {
                // HasChanges(Modified) is true only for modified rows, so a dataset that only
                // gained or lost rows does not update rcmstatus.
                if (dbval_object.DSObject.HasChanges(DataRowState.Modified))
                    b_vedltype = true;
            }
            // The transaction is opened before base.Save. The rcmstatus update is committed here
            // only when its branch runs.
            formactiveconn.BeginTransaction();
            bool i_com = base.Save();

            if (i_com == true)
            {
                // After a successful save the panel reloads its data for the saved object,
                // category and property type.
                pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, FormObjectPropType);
            }

            if (b_vedltype && i_com)
            {
                // update t30utstyr rcmstatus
                string s_rcmstatus = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["anb_vedltype"].ToString();
                string s_objid = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();
                // The update needs an objid. An analysis linked only through parent_objectid skips
                // it.
                if (s_objid.Length > 0)
                {
                    // Single quotes in anb_vedltype are doubled so the value stays a valid SQL
                    // literal.
                    string s_updat = "update utstyr set rcmstatus = '" + s_rcmstatus.Replace("'", "''") + "' where objid = " + s_objid;
                    formactiveconn.NewNonQueryCommand(s_updat);
                    int i_rows = 0;
                    // do not throw errorpostings due to rcmstatus
                    string EV = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
                    formactiveconn.Commit();
                }
            }
            // The result is base.Save's result. The rcmstatus update does not change it.
            return i_com;
        }

        protected override void Dispose(bool disposing)
        {
            // ReleaseDetPanel runs before base.Dispose, while the panel controls still exist. The
            // constructor also calls Dispose on a failed setup, which is why ReleaseDetPanel
            // checks every field for null.
            ReleaseDetPanel();
            base.Dispose(disposing);
        }

        #endregion
        #endregion

        public cAnalysisForm(cDBConn conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            try
            {
                // A user whose privilege is only "Select" gets a read-only form, and that flag is
                // passed on to the embedded forms.
                if (dbval_object.ObjectUserPriv == "Select")
                {
                    b_readonly = true;
                }

                // GROV forms run in coarse mode but use the ANALYSE form category.
                if (s_category == "GROV")
                {
                    b_coarse = true;
                    FormCategory = "ANALYSE";
                }

                // s_objevent must be at least three characters long, or Substring throws.
                if ( s_objevent.Substring(0, 3) == "New")
                {
                    if (s_objevent.IndexOf("New_Analysis") > -1)
                    {
                        if (s_objevent == "New_Analysis_RCMGeneric")
                        {
                            // The chosen generic analysis gives the variant; Cancel leaves it as
                            // it is.
                            cNodeType jtt = ChooseGenericAnalysis(formactiveconn);
                            if (jtt != null)
                                FormObjectVariant = jtt.ObjectCatType;
                        }
                        else
                        {
                            // Variant names follow the 13-character "New_Analysis_" prefix, for
                            // example "New_Analysis_ROS" gives "ROS". Without a suffix the variant
                            // is "STD".
                            if (s_objevent.Length > 13)
                                FormObjectVariant = s_objevent.Substring(13);
                            else
                                FormObjectVariant = "STD";
                        }
                    }
                    else if (s_objevent == "New_RCM")
                    {
                        FormObjectVariant = "RCM";
                    }
                    else if (s_objevent == "New_ROS")
                    {
                        FormObjectVariant = "ROS";
                    }
                    // Without a node, the new analysis is created with an empty source category
                    // and the type "UTSTYR".
                    if(jtnode != null)
                        NewAnalysisData(FormObjectVariant, jtnode.ObjectCategory, FormObjectID, jtnode.NodeType);
                    else
                        NewAnalysisData(FormObjectVariant, "", FormObjectID, "UTSTYR");
                    // Only OBJEKTER nodes carry parent codes to prefill.
                    if (jtnode != null && jtnode.NodeType == "OBJEKTER")
                    {
                        SetStartData(jtnode);
                    }
                }
                else if(s_objevent.Substring(0, 3) == "Get")
                {
                    // Get_Revision sets GetLastRevision to false and read-only before GetData, so
                    // the load sees both settings.
                    if (s_objevent == "Get_Revision")
                    {
                        ((cAnalysis)dbval_object).GetLastRevision = false;
                        b_readonly = true;
                    }

                    // A missing or empty object ID counts the same as a failed load and ends in
                    // the DataNotFound handling.
                    if (FormObjectID != null && FormObjectID.Length > 0)
                    {
                        if (GetData(FormObjectID) == false)
                            throw new Exception("DataNotFound");
                    }
                    else
                    {
                        throw new Exception("DataNotFound");
                    }
                }
                // When no detail panel is found, the form is disposed and marked "EMPTY".
                if (SetDetPanel() == false)
                {
                    Dispose();
                    DetailType = "EMPTY";
                }
            }
            catch (cDBException excDB)
            {
                // A cDBException only shows its message. The form is not disposed on this path.
                cUserMessage.ShowMessage(excDB.JTMessage);
            }
            catch (Exception exc)
            {
                // DataNotFound disposes the form without a message.
                if (exc.Message == "DataNotFound")
                {
                    Dispose();
                }
                else if (exc.Message == "NoPrivilegies")
                {
                    // NoPrivilegies also sets CancelFormShow, so the caller does not show the
                    // form.
                    Dispose();
                    CancelFormShow = true;
                }
                else
                {
                    // Any other exception is reported through ExceptionHandling before the form is
                    // disposed.
                    cUserMessage.ExceptionHandling(exc);
                    Dispose();
                }
            }
        }

        /// <summary>
        /// A static entry point that needs no form instance. RCM_PackJobs opens a new job
        /// specification window, adds the given analysis nodes, and blocks until that window
        /// closes.
        /// </summary>
        public static void RCMPerformEvent(cDBConn conn, string s_event, ArrayList al_nodes, string selectedcode)
        {
            if (s_event == "RCM_PackJobs")
            {
                //select jobspec and add al_nodes(previously saved analyses)
                cNodeType jtnode = new cNodeType();

                jtnode.ObjectCategory = "JS";
                cObjectWindow obj_form = new cObjectWindow(conn, jtnode, "New_JobSpec");
                ((cJobSpecificationForm)obj_form.ObjectForm).AddRCMAnalysis(al_nodes, selectedcode);
                obj_form.ShowDialog();
                obj_form.Dispose();
                obj_form = null;
            }
            else if (s_event == "RCM_RelateToJob")
            {

            }
        }
        /// <summary>
        /// Returns the first chosen node, or null on Cancel, on an empty choice or after an error,
        /// which is shown to the user.
        /// </summary>
        public static cNodeType ChooseGenericAnalysis(cDBConn conn)
        {
            cNodeType jtnode = null;            
            try
            {
                // The LOV lists the FOLDER_ANALYSE_RCMGeneric folder. The constructor uses the
                // returned node's ObjectCatType as the form variant.
                cLOV jtl = new cLOV(conn, "", "FOLDER_ANALYSE_RCMGeneric");
                if (jtl.ShowDialog() == DialogResult.OK)
                {
                    ArrayList alnodes = jtl.ChosenNodes;
                    if (alnodes.Count > 0)
                    {
                        jtnode = (cNodeType)alnodes[0];
                        // The chosen generic node is marked as a job specification and stamped
                        // with the current time.
                        jtnode.ObjectCategory = "JS";
                        jtnode.NodeDate = DateTime.Now;
                    }
                }
                else
                    jtnode = null;
                // The LOV is disposed after its result is read, but not when an exception is
                // thrown.
                jtl.Dispose();
                jtl = null;

            }
            catch (cDBException excDB)
            {
                cUserMessage.ShowMessage(excDB.JTMessage);
            }
            catch (System.Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
            return jtnode;
        }
    }
}
