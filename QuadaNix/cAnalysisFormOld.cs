/*
 * Serves as the detail form for one analysis record, whose data sits in the t163rcm_analyse table
 * of dbval_object. The constructor picks a variant from the event name and either creates new
 * analysis data or loads an existing record. SetDetPanel then finds named controls on the detail
 * panel, wires their events, and embeds a decision-tree form and a risk-matrix form in placeholder
 * groups. Each GetData overload refreshes the lookup edits, the embedded forms, the equipment
 * fields, the highest risk, the related equipment and the comments stored in utstyr. Toolbar, menu
 * and grid events lead to dialogs for costs, lifetime, revisions, new codes and job links.
 * ReleaseDetPanel, run from Dispose, undoes the wiring.
 */
using System;
using System.Collections.Generic; //List<>
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Resources;
using System.Collections; //Arraylist

using CommonLibraries.DatabaseManager;
using FDVSQL;
using FDVLib;
using FDVUserMessage;
using WelriLix;
using SeldaNex;




namespace QuadaNix
{
    public class cAnalysisFormOld : cForm
    {
        /// <summary>
        /// Lookup edits that SetDetPanel finds by upper-cased control name. Each one stays null
        /// when the panel has no control with that name, so every later use checks for null first.
        /// ReleaseDetPanel sets them back to null.
        /// </summary>
        private cJTLookUpEdit com_funk;
        private cJTLookUpEdit com_funkfeil;
        private cJTLookUpEdit com_feilmode;
        private cJTLookUpEdit com_feilaarsak;
        private cJTLookUpEdit com_opertilst;
        private cJTLookUpEdit com_ledeord;
        private cJTCodeTextEdit txb_equip;
        private cJTCodeTextEdit txb_otherequip;
        private cJTMemoEdit memo_anb;
        private cJTMemoEdit memo_innf;
        private cJTMemoEdit memo_spm;
        private cJTMemoEdit memo_kommentar;
        /// <summary>
        /// Holds the read-only memo that SetAnalysisObjectName places where txb_uts was. The next
        /// call reads its bounds and then removes and disposes it.
        /// </summary>
        private cJTMemoEdit memo_analobj = null;
        private cJTLabel lab_otherequip;
        private cJTTextEdit txb_mdt;
        private cJTTextEdit high_risk;
        private cJTGroupControl grp_besl;
        private cJTGroupControl grp_risiko;
        private cJTGroupControl grp_info;
        private cJTGroupControl grp_main;
        private cJTLookUpEdit com_mdt;
        private cJTLookUpEdit com_gjelderfor;
        private cJTButton btn_costs;
        private cJTButton btn_newrev;
        private cJTButton btn_lt;
        /// <summary>
        /// Set by the constructor when the category is "GROV". It makes GetData(string) turn an
        /// equipment id into its GROV analysis, and it makes Save also update utstyr.rcmstatus.
        /// </summary>
        private Boolean b_coarse = false;
        /// <summary>
        /// Holds the code produced by the last successful AddCode. It is also written into the
        /// matching lookup edit.
        /// </summary>
        private string s_newcode;
        /// <summary>
        /// AddCode and ShowCost both keep their open dialog here, so that btn_Click and btn2_Click
        /// can set its DialogResult. It is null whenever neither dialog is open.
        /// </summary>
        private cObjectWindow obj_form = null;
        private cJTDetailGridControl det_rev;
        private cJTDetailGridControl det_js;
        private cJTDetailGridControl det_vedl;
        /// <summary>
        /// Created in SetDetPanel only when the DUMMYTEKST or DUMMYTEKST2 placeholder exists.
        /// UpdateGraphicForms, SaveGraphicForms and ReleaseDetPanel all check them for null.
        /// </summary>
        private cAnalysisGraphicForm decisiontree;
        private cAnalysisRiskMatrixTabForm riskmatrix;

        /// <summary>
        /// Opens the ADDNEWCODE dialog. On OK it takes the next free code in the table chosen by
        /// s_codename, inserts the dialog text as its description, puts the code into the matching
        /// lookup edit and records an equipment relation for it. Any DatabaseException, including
        /// the two precondition checks, ends the method with a message to the user.
        /// </summary>
        private void AddCode(string s_codename)
        {
            string s_status = "OK";

            try
            {
                // obj_form must be set before ShowDialog, because the OK and Cancel handlers
                // attached below end the dialog by setting obj_form.DialogResult.
                obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "ADDNEWCODE", "New");

                if (obj_form != null)
                {
                    cJTButton ok_btn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                    cJTButton close_btn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
                    cJTTextEdit newcodedesc = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYTEKST");

                    if (ok_btn != null)
                    {
                        ok_btn.Click += new EventHandler(btn_Click);
                    }
                    if (close_btn != null)
                    {
                        close_btn.Click += new EventHandler(btn2_Click);
                    }

                    // Nothing is written unless the dialog returns OK and the NYTEKST control was
                    // found.
                    if (obj_form.ShowDialog() == DialogResult.OK)
                    {
                        if (newcodedesc != null)
                        {
                            // The table starts as t169funksjoner, and the branches below replace
                            // it for the other code names.
                            string s_tblname = "t169funksjoner";

                            if (s_codename == "FUNKSJON")
                            {
                                s_tblname = "t169funksjoner";
                            }
                            else if (s_codename == "FUNKFEIL")
                            {
                                s_tblname = "t170funksjonsfeil";

                                // A FUNKFEIL code is related to the selected com_funk value, so a
                                // value must be chosen first. The exception goes to the catch
                                // below before anything is inserted.
                                if (com_funk.EditValue.ToString().Length == 0)
                                {
                                    throw new DatabaseException(cJTApplicationText.GetUserMessage("FUNCMISSING"));
                                }
                            }
                            else if (s_codename == "OPERTILST")
                            {
                                s_tblname = "t255opertilst";
                            }
                            else if (s_codename == "FEILMODE")
                            {
                                s_tblname = "t116feilmode";
                            }
                            else if (s_codename == "FEILAARSAK")
                            {
                                s_tblname = "t117feilaarsak";

                                // A FEILAARSAK code is related to the selected com_feilmode value,
                                // so the same check applies here before the insert.
                                if (com_feilmode.EditValue.ToString().Length == 0)
                                {
                                    throw new DatabaseException(cJTApplicationText.GetUserMessage("FMMISSING"));
                                }
                            }


                            // Only numeric codes matching '2____' (a 2 plus exactly four more
                            // characters) are counted, and the highest one is raised by one. When
                            // no code matches, the nvl gives 20000, so the first new code is
                            // 20001. For example, existing codes 20004 and 20017 give 20018.
                            string s_sql = "select " + isyDBC.isyNvl("max(" + isyDBC.isyToNum("kode") + ")", "'20000'") + " + 1 from " + s_tblname + " where jobt_dbpk.is_number(kode) = 1 and kode like '2____'";

                            int i_maxcode = 0;

                            // GetInteger fills i_maxcode by ref. Any status other than OK is
                            // thrown, so no insert is tried with a code of 0.
                            s_status = formactiveconn.GetInteger(s_sql, ref i_maxcode);

                            if (s_status != cGlobalStatusCodes.OK)
                            {
                                throw new DatabaseException(s_status);
                            }
                            s_newcode = i_maxcode.ToString();
                            // Quotes in the description are doubled for the SQL literal, and the
                            // column name takes cStartData.LangSuffix. godkjent is fixed to 'R',
                            // and rcmkat records the form variant.
                            s_sql = "insert into " + s_tblname + " (kode, beskrivelse_" + cStartData.LangSuffix + ", godkjent, rcmkat) " +
                                    "values ('" + s_newcode + "', '" + newcodedesc.EditValue.ToString().Replace("'", "''") + "', 'R', '" + FormObjectVariant + "')";

                            formactiveconn.NewNonQueryCommand(s_sql);
                            int i_rc = 0;
                            s_status = formactiveconn.ExecuteNonQuerySQL(ref i_rc);

                            if (s_status != cGlobalStatusCodes.OK)
                            {
                                throw new DatabaseException(s_status);
                            }
                            // The objid of the analysis row is the equipment that the new code is
                            // related to.
                            string s_objid = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();

                            DataRow r_anal = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0];

                            // Each branch passes the analysis row to UpdateData before setting the
                            // new code as the value, which is the same order the Enter handlers
                            // use.
                            if (s_codename == "FUNKSJON")
                            {
                                com_funk.UpdateData(r_anal);
                                com_funk.EditValue = s_newcode;

                                // The relation type matches the code name. FUNKSJON, FEILMODE,
                                // OPERTILST and LEDEORD use "%" as the parent code, while FUNKFEIL
                                // and FEILAARSAK pass the selected parent value.
                                cCodeEquipRelations.NewRelCodes(formactiveconn, "FU", s_newcode, "%", s_objid);
                            }

                            else if (s_codename == "FUNKFEIL")
                            {
                                com_funkfeil.UpdateData(r_anal);
                                com_funkfeil.EditValue = s_newcode;

                                cCodeEquipRelations.NewRelCodes(formactiveconn, "FF", s_newcode, com_funk.EditValue.ToString(), s_objid);
                            }
                            else if (s_codename == "FEILMODE")
                            {
                                com_feilmode.UpdateData(r_anal);
                                com_feilmode.EditValue = s_newcode;

                                cCodeEquipRelations.NewRelCodes(formactiveconn, "FM", s_newcode, "%", s_objid);
                            }
                            else if (s_codename == "FEILAARSAK")
                            {
                                com_feilaarsak.UpdateData(r_anal);
                                com_feilaarsak.EditValue = s_newcode;

                                cCodeEquipRelations.NewRelCodes(formactiveconn, "FA", s_newcode, com_feilmode.EditValue.ToString(), s_objid);
                            }

                            else if (s_codename == "OPERTILST")
                            {
                                com_opertilst.UpdateData(r_anal);
                                com_opertilst.EditValue = s_newcode;

                                cCodeEquipRelations.NewRelCodes(formactiveconn, "OT", s_newcode, "%", s_objid);
                            }

                            else if (s_codename == "LEDEORD")
                            {
                                com_ledeord.UpdateData(r_anal);
                                com_ledeord.EditValue = s_newcode;

                                cCodeEquipRelations.NewRelCodes(formactiveconn, "GW", s_newcode, "%", s_objid);
                            }
                        }

                    }
                    // After a normal run, OK or Cancel alike, the button handlers are detached and
                    // the dialog is disposed, and obj_form goes back to null for the next AddCode
                    // or ShowCost.
                    if (ok_btn != null)
                    {
                        ok_btn.Click -= new EventHandler(btn_Click);
                    }
                    if (close_btn != null)
                    {
                        close_btn.Click -= new EventHandler(btn2_Click);
                    }

                    obj_form.Dispose();
                    obj_form = null;
                }
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }


        }

        /// <summary>
        /// The Cancel button of the AddCode dialog. It depends on obj_form still pointing at that
        /// dialog.
        /// </summary>
        private void btn2_Click(object sender, EventArgs e)
        {
            obj_form.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// The OK button of the AddCode dialog. Setting DialogResult to OK is what ends ShowDialog
        /// in AddCode with OK.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            obj_form.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Calls base.SetDetPanel first. Only when that succeeds does it add the panel to the form
        /// and scan the panel's lookup, button-edit, text, button, grid, group and memo lists by
        /// upper-cased name to pick up and wire the controls this form drives. It then refreshes
        /// the lookups and, for a found object, fills the equipment, risk, related-equipment and
        /// comment fields. It returns the base result, and the constructor disposes the form when
        /// that result is false.
        /// </summary>
        protected override bool SetDetPanel()
        {
            bool ok = base.SetDetPanel();

            if (ok)
            {
                pan_detpanel.jtdetpaneldataupdated += new EventHandler(pan_detpanel_jtdetpaneldataupdated);
                this.Controls.Add(pan_detpanel);

                // Names are compared upper-cased, so case does not matter. FUNKSJON, FUNKFEIL,
                // FEILMODE and FEILAARSAK get both an Enter handler and an add-code menu.
                // OPERTILST gets only the menu, and LEDEORD, MDT_ENH and GJELDER_FOR are only
                // stored.
                for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "FUNKSJON")
                    {
                        com_funk = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];

                        com_funk.Enter += new EventHandler(com_funk_Enter);

                        // The menu is built with the code name. When it raises
                        // jtaddcodemenuclicked, cAnalysisForm_jtaddcodemenuclicked receives that
                        // name as EventParameter and uses it to pick the table and the lookup.
                        com_funk.ContextMenuStrip = new cJTAddCodeMenuOld(formactiveconn, "FUNKSJON");
                        ((cJTAddCodeMenuOld)com_funk.ContextMenuStrip).jtaddcodemenuclicked += new EventHandler(cAnalysisForm_jtaddcodemenuclicked);
                    }
                    if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "FUNKFEIL")
                    {
                        com_funkfeil = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];

                        com_funkfeil.Enter += new EventHandler(com_funkfeil_Enter);

                        com_funkfeil.ContextMenuStrip = new cJTAddCodeMenuOld(formactiveconn, "FUNKFEIL");
                        ((cJTAddCodeMenuOld)com_funkfeil.ContextMenuStrip).jtaddcodemenuclicked += new EventHandler(cAnalysisForm_jtaddcodemenuclicked);

                    }
                    if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "FEILMODE")
                    {
                        com_feilmode = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];

                        com_feilmode.Enter += new EventHandler(com_feilmode_Enter);


                        com_feilmode.ContextMenuStrip = new cJTAddCodeMenuOld(formactiveconn, "FEILMODE");
                        ((cJTAddCodeMenuOld)com_feilmode.ContextMenuStrip).jtaddcodemenuclicked += new EventHandler(cAnalysisForm_jtaddcodemenuclicked);
                    }
                    if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "FEILAARSAK")
                    {
                        com_feilaarsak = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];

                        com_feilaarsak.Enter += new EventHandler(com_feilaarsak_Enter);

                        com_feilaarsak.ContextMenuStrip = new cJTAddCodeMenuOld(formactiveconn, "FEILAARSAK");
                        ((cJTAddCodeMenuOld)com_feilaarsak.ContextMenuStrip).jtaddcodemenuclicked += new EventHandler(cAnalysisForm_jtaddcodemenuclicked);

                    }
                    if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "OPERTILST")
                    {
                        com_opertilst = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];

                        com_opertilst.ContextMenuStrip = new cJTAddCodeMenuOld(formactiveconn, "OPERTILST");
                        ((cJTAddCodeMenuOld)com_opertilst.ContextMenuStrip).jtaddcodemenuclicked += new EventHandler(cAnalysisForm_jtaddcodemenuclicked);

                    }

                    if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "LEDEORD")
                    {
                        com_ledeord = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                    }

                    if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "MDT_ENH")
                    {
                        com_mdt = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                    }

                    if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "GJELDER_FOR")
                    {
                        com_gjelderfor = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                    }
                }

                for (int i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "DSP_OBJ")
                    {
                        txb_equip = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];

                        // The panel's own button-click handler for this field is removed, and
                        // txb_equip_ButtonClick is attached in its place.
                        pan_detpanel.RemoveButtonClickHandler_txb_detfield(txb_equip);

                        txb_equip.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(txb_equip_ButtonClick);
                    }
                    // StartsWith matches any name that begins with DSP_OTHEREQUIP. If several
                    // controls match, the last one found is the one kept.
                    if (((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper().StartsWith("DSP_OTHEREQUIP"))
                    {
                        txb_otherequip = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
                        txb_otherequip.RemoveButtonClickEventHandler();

                        // An extra glyph button tagged "ShowOtherRCMEquip" is appended. The last
                        // index is read after the Add, so these settings reach the new button and
                        // not an existing one.
                        txb_otherequip.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton());
                        txb_otherequip.Properties.Buttons[txb_otherequip.Properties.Buttons.Count - 1].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
                        txb_otherequip.Properties.Buttons[txb_otherequip.Properties.Buttons.Count - 1].Image = cFDVImageRes.GetJTImage("ZoomIn");
                        txb_otherequip.Properties.Buttons[txb_otherequip.Properties.Buttons.Count - 1].Tag = "ShowOtherRCMEquip";

                        txb_otherequip.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(txb_otherequip_ButtonClick);

                        // The label is looked up as "LABEL_" plus the field name. It can be null,
                        // and SetRelatedEquipmentField checks for that.
                        lab_otherequip = (cJTLabel)GetControl("LABEL_" + ((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper());

                    }

                }

                for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                {
                    if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "MDT")
                    {
                        txb_mdt = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                    }
                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "DUMMYTEKST")
                    {
                        // DUMMYTEKST and DUMMYTEKST2 serve only as placeholders. Their parent
                        // groups host the decision tree and the risk matrix, which are created at
                        // once so they exist before UpdateGraphicForms runs during later loads.
                        grp_besl = (cJTGroupControl) ((Control)( pan_detpanel.TextControlsVal[i])).Parent;

                        AddDecisionTree();
                    }
                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "DUMMYTEKST2")
                    {
                        grp_risiko = (cJTGroupControl)((Control)(pan_detpanel.TextControlsVal[i])).Parent;

                        AddRiskMatrix();
                    }
                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "HIGH_RISK")
                    {
                        high_risk = (cJTTextEdit)pan_detpanel.TextControlsVal[i];

                    }
                }

                // Each command button is matched by name and given its own click handler.
                // BTN_EDITCOMM has no field, so ReleaseDetPanel has to find it again by name.
                for (int i = 0; i < pan_detpanel.Buttons.Count; i++)
                {
                    if (((Control)pan_detpanel.Buttons[i]).Name.ToUpper() == "KOSTANALYSE")
                    {
                        btn_costs = (cJTButton)pan_detpanel.Buttons[i];

                        btn_costs.Click += new EventHandler(btn_costs_Click);
                    }
                    else if (((Control)pan_detpanel.Buttons[i]).Name.ToUpper() == "NYREVISJON")
                    {
                        btn_newrev = (cJTButton)pan_detpanel.Buttons[i];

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

                for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                {
                    // The RCMREV toolbar forwards its events to PerformEvent. Both this grid and
                    // JS_RCM send button-edit clicks to det_rev_jtbuttoneditclicked, which decides
                    // by the button's tag.
                    if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "RCMREV")
                    {
                        det_rev = (cJTDetailGridControl)pan_detpanel.ListGrids[i];

                        det_rev.jtbuttoneditclicked += new EventHandler(det_rev_jtbuttoneditclicked);
                        det_rev.jttoolbarclicked += new EventHandler(det_rev_jttoolbarclicked);

                    }
                    if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "JS_RCM")
                    {
                        det_js = (cJTDetailGridControl)pan_detpanel.ListGrids[i];

                        det_js.jtbuttoneditclicked += new EventHandler(det_rev_jtbuttoneditclicked);
                        det_js.jttoolbarclicked += new EventHandler(det_js_jttoolbarclicked);
    
                        // The grid's usual double-click handling is removed, so that a
                        // double-click opens the job through det_js_DoubleClick.
                        det_js.RemoveDoubleClickEvent();
                        det_js.DoubleClick += new EventHandler(det_js_DoubleClick);
                       

                    }
                    if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "RCM_VEDLTILT")
                    {
                        det_vedl = (cJTDetailGridControl)pan_detpanel.ListGrids[i];

                        det_vedl.jtgridpredelete += new EventHandler(det_vedl_jtgridpredelete);
                        det_vedl.jttoolbarclicked += new EventHandler(det_vedl_jttoolbarclicked);

                        // Edits in the attachment grid are checked by
                        // cAnalysisForm_ValidatingEditor before they are accepted.
                        det_vedl.MainView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(cAnalysisForm_ValidatingEditor);
    
                    }
                }

                for (int i = 0; i < pan_detpanel.Groups.Count; i++)
                {
                    if (((Control)pan_detpanel.Groups[i]).Name.ToUpper() == "GRP_INFO")
                    {
                        grp_info = (cJTGroupControl)pan_detpanel.Groups[i];
                    }
                    else if (((Control)pan_detpanel.Groups[i]).Name.ToUpper() == "GRP_MAIN")
                    {
                        grp_main = (cJTGroupControl)pan_detpanel.Groups[i];
                    }
                }

                for (int i = 0; i < pan_detpanel.MemoEdits.Count; i++)
                {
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
                    else if (((Control)pan_detpanel.MemoEdits[i]).Name.ToUpper() == "KOMMENTAR")
                    {
                        memo_kommentar = (cJTMemoEdit)pan_detpanel.MemoEdits[i];
                    }
                }

                // The lookups are refreshed first. InitEquipmentFields runs before
                // SetEquipmentFieldsA. When SetEquipmentFieldsA reports NotFound,
                // SetAnalysisObjectName shows the analysis object in place of the equipment
                // fields.
                UpdateLOVs();

                InitEquipmentFields();

                if (dbval_object.ObjectFound)
                {
                    if (SetEquipmentFieldsA(s_db_event) == cGlobalStatusCodes.NotFound)
                    {
                        SetAnalysisObjectName();
                    }

                    SetHighRisk();

                    SetRelatedEquipmentField();

                    SetEquipmentComments();
                }

                // txb_lov's LOV handler is removed, and its button is sent to
                // txb_equip_ButtonClick as well.
                if (txb_lov != null)
                {
                    RemoveLOVButtonClickHandle();
                    txb_lov.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(txb_equip_ButtonClick);
                }

            }

            return ok;
        }

        /// <summary>
        /// Opens the job on the focused row. If exactly one t29jobb_spesifikasjon row has this
        /// objectid, the node's category is "JS", and otherwise it is "J". For example, a count of
        /// 0 opens the objectid as "J". The node is then sent as a "Get" event, the same way as the
        /// ShowJob toolbar branch.
        /// </summary>
        private void det_js_DoubleClick(object sender, EventArgs e)
        {

            DataRow row = det_js.MainView.GetDataRow(det_js.MainView.FocusedRowHandle);

            if (row != null)
            {
                cNodeType jtnode = new cNodeType();
                jtnode.NodeCode = row["objectid"].ToString();

                if (HelpClasses.GetDBInt("select count(*) from t29jobb_spesifikasjon where objectid = " + row["objectid"].ToString()) == 1)
                {
                    jtnode.ObjectCategory = "JS";
                }
                else
                {
                    jtnode.ObjectCategory = "J";
                }
                cJTEvent ev = new cJTEvent();

                ArrayList alnodes = new ArrayList();
                alnodes.Add(jtnode);

                ev.PerformEvent("Get", alnodes);


            }
        }
        /// <summary>
        /// Every toolbar click on the revision grid is forwarded to PerformEvent, using the event
        /// type as the event name.
        /// </summary>
        private void det_rev_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs ev = (cJTEventArgs)e;

            this.PerformEvent(ev.EventType);

        }
        /// <summary>
        /// Each time one of these lookups gets focus, UpdateData receives the analysis row as it
        /// stands at that moment. The row is always taken as Rows[0] of t163rcm_analyse.
        /// </summary>
        private void com_feilaarsak_Enter(object sender, EventArgs e)
        {
            DataRow r_anal = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0];

            com_feilaarsak.UpdateData(r_anal);
        }

        private void com_feilmode_Enter(object sender, EventArgs e)
        {
            DataRow r_anal = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0];

            com_feilmode.UpdateData(r_anal);
        }
        private void com_funk_Enter(object sender, EventArgs e)
        {
            DataRow r_anal = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0];

            com_funk.UpdateData(r_anal);
        }

        private void com_funkfeil_Enter(object sender, EventArgs e)
        {
            DataRow r_anal = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0];

            com_funkfeil.UpdateData(r_anal);
        }


        /// <summary>
        /// Undoes the wiring done in SetDetPanel. It detaches handlers, disposes the add-code
        /// menus, takes the embedded forms out of their groups and disposes them, and clears the
        /// control references. It does nothing when pan_detpanel is null, and Dispose calls it
        /// before base.Dispose.
        /// </summary>
        protected void ReleaseDetPanel()
        {
            if (pan_detpanel != null)
            {
                pan_detpanel.jtdetpaneldataupdated -= new EventHandler(pan_detpanel_jtdetpaneldataupdated);

                // A menu exists only when its lookup was found, so both are checked. The click
                // handler is detached before the menu is disposed and the reference is cleared.
                if (com_funk != null && com_funk.ContextMenuStrip != null)
                {
                    ((cJTAddCodeMenuOld)com_funk.ContextMenuStrip).jtaddcodemenuclicked -= new EventHandler(cAnalysisForm_jtaddcodemenuclicked);
                    ((cJTAddCodeMenuOld)com_funk.ContextMenuStrip).Dispose();
                    com_funk.ContextMenuStrip = null;
                    com_funk.Enter -= new EventHandler(com_funk_Enter);
                }
                if (com_funkfeil != null && com_funkfeil.ContextMenuStrip != null)
                {
                    ((cJTAddCodeMenuOld)com_funkfeil.ContextMenuStrip).jtaddcodemenuclicked -= new EventHandler(cAnalysisForm_jtaddcodemenuclicked);
                    ((cJTAddCodeMenuOld)com_funkfeil.ContextMenuStrip).Dispose();
                    com_funkfeil.ContextMenuStrip = null;
                    com_funkfeil.Enter -= new EventHandler(com_funkfeil_Enter);
                }
                if (com_feilmode != null && com_feilmode.ContextMenuStrip != null)
                {
                    ((cJTAddCodeMenuOld)com_feilmode.ContextMenuStrip).jtaddcodemenuclicked -= new EventHandler(cAnalysisForm_jtaddcodemenuclicked);
                    ((cJTAddCodeMenuOld)com_feilmode.ContextMenuStrip).Dispose();
                    com_feilmode.ContextMenuStrip = null;
                    com_feilmode.Enter -= new EventHandler(com_feilmode_Enter);
                }
                if (com_feilaarsak != null && com_feilaarsak.ContextMenuStrip != null)
                {
                    ((cJTAddCodeMenuOld)com_feilaarsak.ContextMenuStrip).jtaddcodemenuclicked -= new EventHandler(cAnalysisForm_jtaddcodemenuclicked);
                    ((cJTAddCodeMenuOld)com_feilaarsak.ContextMenuStrip).Dispose();
                    com_feilaarsak.ContextMenuStrip = null;
                    com_feilaarsak.Enter -= new EventHandler(com_feilaarsak_Enter);
                }
                if (com_opertilst != null && com_opertilst.ContextMenuStrip != null)
                {
                    ((cJTAddCodeMenuOld)com_opertilst.ContextMenuStrip).jtaddcodemenuclicked -= new EventHandler(cAnalysisForm_jtaddcodemenuclicked);
                    ((cJTAddCodeMenuOld)com_opertilst.ContextMenuStrip).Dispose();
                    com_opertilst.ContextMenuStrip = null;
                }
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
                    txb_equip.ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(txb_equip_ButtonClick);
                }
                if (txb_otherequip != null)
                {
                    txb_otherequip.ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(txb_otherequip_ButtonClick);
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

                // BTN_EDITCOMM was never stored in a field, so the panel's buttons are scanned
                // again to detach cAnalysisForm_Click.
                for (int i = 0; i < pan_detpanel.Buttons.Count; i++)
                {
                    if (((Control)pan_detpanel.Buttons[i]).Name.ToUpper() == "BTN_EDITCOMM")
                    {
                        ((cJTButton)pan_detpanel.Buttons[i]).Click -= new EventHandler(cAnalysisForm_Click);
                    }
                }

                if (det_rev != null)
                {
                    det_rev.jtbuttoneditclicked -= new EventHandler(det_rev_jtbuttoneditclicked);
                    det_rev = null;
                }
                if (det_js != null)
                {
                    det_js.jtbuttoneditclicked -= new EventHandler(det_rev_jtbuttoneditclicked);
                    det_js.jttoolbarclicked -= new EventHandler(det_js_jttoolbarclicked);
                    det_js = null;
                }
                if (det_vedl != null)
                {
                    det_vedl.jtgridpredelete -= new EventHandler(det_vedl_jtgridpredelete);
                    det_vedl.jttoolbarclicked -= new EventHandler(det_vedl_jttoolbarclicked);
                    if (det_vedl.MainView != null)
                    {
                        det_vedl.MainView.ValidatingEditor -= new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(cAnalysisForm_ValidatingEditor);
                    }
                    det_vedl = null;
                }
                if (txb_lov != null)
                {
                    txb_lov.ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(txb_equip_ButtonClick);
                }
                txb_equip = null;
                txb_mdt = null;
                txb_otherequip = null;
                high_risk = null;
                memo_anb = null;
                memo_innf = null;
                memo_spm = null;
                lab_otherequip = null;

                // Each embedded form is first removed from its group. Further down, the risk
                // matrix's jtformupdated handler is detached before both forms are disposed.
                if (grp_besl != null)
                {
                    if (decisiontree != null)
                    {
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
                if (riskmatrix != null)
                {
                    riskmatrix.jtformupdated -= new EventHandler(riskmatrix_jtformupdated);
                    riskmatrix.Dispose();
                    riskmatrix = null;
                }
                if (decisiontree != null)
                {
                    decisiontree.Dispose();
                    decisiontree = null;
                }
            }
        }

        /// <summary>
        /// Opens the "RCMKOMM" comment window for the analysed equipment (category "U", code =
        /// objid) as a modal dialog. It then reloads the three comment memos from utstyr so that
        /// any edits show up. Nothing happens if no object is loaded.
        /// </summary>
        private void cAnalysisForm_Click(object sender, EventArgs e)
        {
            if (dbval_object.ObjectFound)
            {
                cNodeType commjtnode = new cNodeType();
                commjtnode.ObjectCategory = "U";
                commjtnode.NodeCode = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();
                commjtnode.ObjectCatType = "RCMKOMM";

                cObjectWindow objform = new cObjectWindow(formactiveconn, commjtnode, cObjectEvents.Get);
                if (objform != null)
                {
                    if (!objform.IsDisposed)
                    {
                        objform.ShowDialog();
                        objform.Dispose();
                        objform = null;
                    }
                }
                SetEquipmentComments();
            }
        }

        /// <summary>
        /// In the colvedltype column, any edit on a row whose valgtype is "B" is marked invalid, so
        /// that column cannot be changed for those rows.
        /// </summary>
        private void cAnalysisForm_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            if (det_vedl.MainView.FocusedColumn.Name == "colvedltype")
            {
                DataRow row = det_vedl.MainView.GetDataRow(det_vedl.MainView.FocusedRowHandle);
                if (row["valgtype"].ToString() == "B")
                {
                    e.Valid = false;
                }
            }
        }

        /// <summary>
        /// Reads rcm_anb, rcm_innf and rcm_spm from utstyr for the analysis objid and puts them
        /// into the three memos. All three memos must exist, and the objid must not be empty. If no
        /// utstyr row is found, the memos keep their values, and any error is shown as a message.
        /// </summary>
        private void SetEquipmentComments()
        {
            string s_status = cGlobalStatusCodes.OK;

            try
            {

                if (memo_anb != null && memo_innf != null && memo_spm != null && dbval_object.ObjectFound)
                {
                    string s_objid = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();
                    if (s_objid.Length > 0)
                    {
                        DataSet ds_comments = new DataSet();
                        s_status = formactiveconn.GetDataSet(ds_comments, "utstyr", "select rcm_anb, rcm_innf, rcm_spm from utstyr where objid = " + s_objid);

                        if (s_status != cGlobalStatusCodes.OK)
                        {
                            throw new DatabaseException(s_status);
                        }
                        if (ds_comments.Tables[0].Rows.Count > 0)
                        {
                            memo_anb.EditValue = ds_comments.Tables[0].Rows[0]["rcm_anb"].ToString();
                            memo_innf.EditValue = ds_comments.Tables[0].Rows[0]["rcm_innf"].ToString();
                            memo_spm.EditValue = ds_comments.Tables[0].Rows[0]["rcm_spm"].ToString();
                        }
                    }
                }

            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }

        }
        /// <summary>
        /// Handles the attachment-grid toolbar. RCM_PackOneJob saves the analysis, opens the
        /// job-packing dialog for the first selected row and then refreshes the job relations.
        /// RCM_RelateToJob lets the user pick job specifications and writes a t168rcm_jobb link for
        /// each one.
        /// </summary>
        private void det_vedl_jttoolbarclicked(object sender, EventArgs e)
        {
            try
            {
                cJTEventArgs jteq = (cJTEventArgs)e;

                if (jteq.EventType == ObjectEvent.RCM_PackOneJob)
                {
                    if (det_vedl != null)
                    {
                        cNodeType packnode = det_vedl.FirstSelectedRowNode;
                        if (packnode != null)
                        {
                            ArrayList alpack = new ArrayList();
                            alpack.Add(packnode);

                            dbval_object.Save();

                            RCMPerformEvent(formactiveconn, ObjectEvent.RCM_PackJobs, alpack, null);

                            ((cAnalysis)dbval_object).UpdateJSRel();
                        }
                    }
                }

                else if (jteq.EventType == ObjectEvent.RCM_RelateToJob)
                {
                    if (det_vedl != null)
                    {
                        cNodeType vedlnode = det_vedl.FirstSelectedRowNode;
                        if (vedlnode != null)
                        {
                            string analyse_id = vedlnode.NodeCode;
                            string vedltilt_id = null;

                            // A node backed by an rcm_vedltilt row carries both ids in its
                            // columns. Any other node encodes them in NodeCode, as the comment
                            // below explains.
                            if (vedlnode.NodeRow.Table.TableName.ToLower() == "rcm_vedltilt")
                            {
                                analyse_id = vedlnode.NodeRow["analyse_id"].ToString();
                                vedltilt_id = vedlnode.NodeRow["vedltilt_id"].ToString();
                            }
                            else
                            {
                                // "12-3" gives analyse_id 12 and vedltilt_id 3. Without a dash, or
                                // with a dash in the first position, the whole code is taken as
                                // the analyse id and the job is related to the analysis itself
                                // (vedltilt_id -1).
                                int i_mark = vedlnode.NodeCode.IndexOf("-");
                                if (i_mark > 0)
                                {
                                    analyse_id = vedlnode.NodeCode.Substring(0, i_mark);
                                    vedltilt_id = vedlnode.NodeCode.Substring(i_mark + 1);
                                }
                                else
                                {
                                    analyse_id = vedlnode.NodeCode;
                                }
                            }
                            ArrayList alall = null;

                            // Only an OK result from the LOV supplies nodes. After Cancel, alall
                            // stays null and only UpdateJSRel runs.
                            cJTObjectLOV obj_lov = new cJTObjectLOV(formactiveconn, "138", cLOVSelectMethod.LOVSearch, "JOBSPEC");
                            obj_lov.ShowDialog();

                            if (obj_lov.DialogResult == DialogResult.OK)
                            {
                                if (obj_lov.SelectedNodes != null && obj_lov.SelectedNodes.Count > 0)
                                {
                                    for (int i = 0; i < obj_lov.SelectedNodes.Count; i++)
                                    {
                                        alall = obj_lov.SelectedNodes;
                                    }
                                }
                            }

                            obj_lov.Dispose();
                            obj_lov = null;

                            if (alall != null)
                            {
                                if (alall.Count > 0)
                                {
                                    for (int i = 0; i < alall.Count; i++)
                                    {
                                        cNodeType jtnode = (cNodeType)alall[i];
                                        if (jtnode != null)
                                        {
                                            // Only nodes of category "JS" are inserted. An empty
                                            // vedltilt_id is stored as -1. For example, code "12"
                                            // with selected job 40 gives the row (40, 12, -1), and
                                            // code "12-3" gives (40, 12, 3).
                                            if (jtnode.ObjectCategory == "JS")
                                            {
                                                string sql = "insert into t168rcm_jobb (objectid, analyse_id, vedltilt_id) values (" +
                                                             jtnode.NodeCode + "," + analyse_id + "," + (string.IsNullOrEmpty(vedltilt_id) ? "-1" : vedltilt_id) + ")";
                                                formactiveconn.NewNonQueryCommand(sql);
                                                int rc = 0;
                                                string s_status = formactiveconn.ExecuteNonQuerySQL(ref rc);
                                                if (s_status != cGlobalStatusCodes.OK)
                                                {
                                                    // When an insert fails, the loop stops, the message
                                                    // is shown by the catch below, and UpdateJSRel does
                                                    // not run.
                                                    throw new DatabaseException(s_status);

                                                }

                                            }
                                        }
                                    }
                                }
                            }
                            ((cAnalysis)dbval_object).UpdateJSRel();


                        }


                    }
                }
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }

        }

        /// <summary>
        /// Runs before a row is deleted from the attachment grid. For a row whose vedltilt_id is
        /// "0", the user is asked to confirm. Any answer other than "Yes" throws a
        /// DatabaseException with the "Cancel" text out of this handler.
        /// </summary>
        private void det_vedl_jtgridpredelete(object sender, EventArgs e)
        {
            cJTEventArgs jteq = (cJTEventArgs)e;

            if (jteq.EventNode.NodeRow["vedltilt_id"].ToString() == "0")
            {
                if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKDELVEDLTILT"), cStartData.JTAppMainName) != "Yes")
                {
                    throw new DatabaseException(cJTApplicationText.GetUserMessage("Cancel"));
                }
            }

        }

        /// <summary>
        /// OtherEquipRel returns the text for other related equipment. Non-empty text is shown in
        /// the field and makes the field and its label visible, while empty text hides both.
        /// Nothing happens when the field was not found.
        /// </summary>
        private void SetRelatedEquipmentField()
        {
            if (txb_otherequip != null)
            {
                string s_otherequip = ((cAnalysis)dbval_object).OtherEquipRel();
                if (s_otherequip.Length > 0)
                {
                    txb_otherequip.Visible = true;
                    txb_otherequip.EditValue = s_otherequip;
                    if (lab_otherequip != null)
                    {
                        lab_otherequip.Visible = true;
                    }
                }
                else
                {
                    txb_otherequip.Visible = false;
                    if (lab_otherequip != null)
                    {
                        lab_otherequip.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Lists the equipment linked to this analysis through rel_rcm_objekt, keyed by
        /// FormObjectID, in a modal ISYMain list. If there are no rows, no window opens.
        /// </summary>
        private void txb_otherequip_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            string s_status = cGlobalStatusCodes.OK;

            try
            {
                DataSet ds_equip = new DataSet();
                s_status = formactiveconn.GetDataSet(ds_equip, "utstyr", WELDEBEX.cEquipment.EquipmentSelect + " where objid in (select objectid from rel_rcm_objekt where analyse_id = " + FormObjectID + ")");

                if (s_status != cGlobalStatusCodes.OK)
                {
                    throw new DatabaseException(s_status);
                }

                if (ds_equip.Tables[0].Rows.Count > 0)
                {
                    ISYMain isymain = new ISYMain("List", false);
                    isymain.UpdateList(ds_equip, "U");
                    isymain.ShowDialog();
                    isymain.Dispose();
                }
             
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// RCMHighestRisk returns the displayed value and sets a colour name by ref. "Green" maps
        /// to LightGreen, while "Yellow" and "Red" map to those colours. Any other name, including
        /// an empty one, leaves the back colour as it was.
        /// </summary>
        private void SetHighRisk()
        {
            if (high_risk != null)
            {
                string s_color = "";
                high_risk.EditValue = ((cAnalysis)dbval_object).RCMHighestRisk(ref s_color);

                if (s_color == "Green")
                {
                    high_risk.BackColor = Color.LightGreen;
                }
                else if (s_color == "Yellow")
                {
                    high_risk.BackColor = Color.Yellow;
                }
                else if (s_color == "Red")
                {
                    high_risk.BackColor = Color.Red;
                }
            }
        }

        /// <summary>
        /// The LOV name and category come from the cControl stored in txb_equip.Tag, and only the
        /// first chosen node is used. A "U" or "RCM" node goes into objid, and any other category
        /// goes into parent_objectid. The other column is set to DBNull, so only one of them holds
        /// a value at a time.
        /// </summary>
        private void txb_equip_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            string category = ((cControl)txb_equip.Tag).ControlLOVType.ToString();
            string tmpLov = ((cControl)txb_equip.Tag).ControlLOV.ToString();

            cNodeType jtnode = null;

            ArrayList al_EquipJTNodes = cWinFunctions.ShowLOV(formactiveconn, tmpLov, category);

            if (al_EquipJTNodes != null && al_EquipJTNodes.Count > 0)
            {
                jtnode = (cNodeType)al_EquipJTNodes[0];
            }

            if (jtnode != null && dbval_object.ObjectFound)
            {

                if (jtnode.ObjectCategory == "U" || jtnode.ObjectCategory == "RCM")
                {
                    dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"] = jtnode.NodeCode;
                    dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["parent_objectid"] = DBNull.Value;
                }
                else
                {
                    dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["parent_objectid"] = jtnode.NodeCode;
                    dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"] = DBNull.Value;

                }
                // EndEdit commits the change to the row before SetEquipmentFieldsA reads the
                // equipment back.
                dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0].EndEdit();

                if (SetEquipmentFieldsA(s_db_event) == cGlobalStatusCodes.NotFound)
                {
                    SetAnalysisObjectName();
                }
            }
        }

        private void btn_lt_Click(object sender, EventArgs e)
        {
            ShowLifeTime();
        }
        /// <summary>
        /// MakeLifetimeGraph supplies the curve data. If the returned DataSet has no tables, no
        /// window opens.
        /// </summary>
        private void ShowLifeTime()
        {
            DataSet ds_lifetime = ((cAnalysis)dbval_object).MakeLifetimeGraph();
            if (ds_lifetime.Tables.Count > 0)
            {
                cRCMLifetimeForm lform = new cRCMLifetimeForm(ds_lifetime);
                lform.ShowDialog();
                lform.Dispose();
            }
        }
        /// <summary>
        /// Sends the job-grid toolbar events to their actions. Only the delete branch changes data
        /// directly, and any exception is shown as a message.
        /// </summary>
        private void det_js_jttoolbarclicked(object sender, EventArgs e)
        {
            string s_status = cGlobalStatusCodes.OK;

            try
            {
                cJTEventArgs jteq = (cJTEventArgs)e;

                if (jteq.EventType == "NewJobSpes")
                {
                    ((cAnalysis)dbval_object).AddNewJobSpes();
                }
                else if (jteq.EventType == "Analysis_CreateWorkOrder")
                {
                    CreateRelatedWorkOrder();
                }
                else if (jteq.EventType == "Analysis_CreateWorkOrderSpec")
                {
                    CreateRelatedWorkOrderSpec();
                }
                else if (jteq.EventType == ObjectEvent.ShowJob)
                {
                    DataRow row = det_js.MainView.GetDataRow(det_js.MainView.FocusedRowHandle);

                    if (row != null)
                    {
                        cNodeType jtnode = new cNodeType();
                        jtnode.NodeCode = row["objectid"].ToString();

                        if (HelpClasses.GetDBInt("select count(*) from t29jobb_spesifikasjon where objectid = " + row["objectid"].ToString()) == 1)
                        {
                            jtnode.ObjectCategory = "JS";
                        }
                        else
                        {
                            jtnode.ObjectCategory = "J";
                        }
                        cJTEvent ev = new cJTEvent();

                        ArrayList alnodes = new ArrayList();
                        alnodes.Add(jtnode);

                        ev.PerformEvent("Get", alnodes);


                    }
                }
                else if (jteq.EventType == cJTEventType.DeleteJobSpes)
                {

                    // "Yes" deletes the selected job specifications themselves as well as removing
                    // them from the grid, while "No" only removes the grid rows. "Cancel" leaves
                    // everything unchanged. DeleteRCMRel is false because the link rows go through
                    // the grid deletion and dbval_object.Save.
                    string s_answer = cUserMessage.AskMessageYesNoCancel(cJTApplicationText.GetUserMessage("ASKDELJOBSPESRCM"), cStartData.JTFormTitle);
                    if (s_answer == "Yes" || s_answer == "No")
                    {
                        DevExpress.XtraGrid.Views.Base.ColumnView gv = (DevExpress.XtraGrid.Views.Base.ColumnView)det_js.MainView;

                        // A transaction is begun on formactiveconn before any job specification is
                        // deleted.
                        formactiveconn.BeginTransaction();

                        if (s_answer == "Yes")
                        {
                            int[] i_selectedrows = gv.GetSelectedRows();
                            for (int i = 0; i < i_selectedrows.Length; i++)
                            {
                                DataRow row = gv.GetDataRow(i_selectedrows[i]);
                                cJobSpes jtobj = new cJobSpes(formactiveconn, row["objectid"].ToString()) { DeleteRCMRel = false };

                                s_status = jtobj.DeleteData();

                                if (s_status != cGlobalStatusCodes.OK)
                                {
                                    throw new DatabaseException(s_status);
                                }
                                s_status = jtobj.Save();

                                if (s_status != cGlobalStatusCodes.OK)
                                {
                                    throw new DatabaseException(s_status);
                                }
                            }
                        }
                        // The selected DataRows are collected before DeleteSelectedRows. If the
                        // save then fails, rows still in the Deleted state are restored with
                        // RejectChanges, so the grid shows them again.
                        List<DataRow> deletedrows = new List<DataRow>();
                        foreach (int handle in gv.GetSelectedRows())
                        {
                            if (gv.GetDataRow(handle) != null)
                                deletedrows.Add(gv.GetDataRow(handle));
                        }
                        gv.DeleteSelectedRows();

                        s_status = dbval_object.Save();

                        if (s_status != cGlobalStatusCodes.OK)
                        {
                            foreach (DataRow deleted in deletedrows)
                            {
                                if (deleted.RowState == DataRowState.Deleted)
                                    deleted.RejectChanges();
                            }
                            throw new DatabaseException(s_status);
                        }
                        // AcceptChanges runs only after a successful save and clears the Deleted
                        // state of the removed rows.
                        dbval_object.DSObject.AcceptChanges();


                    }
                }
            }
            catch (DatabaseException be)
            {
                cUserMessage.ShowMessage(be.DatabaseMessage);
            }
            catch (Exception e1)
            {
                cUserMessage.ShowMessage(e1.Message);
            }
        }

        /// <summary>
        /// For the "RCM" variant, a non-empty analysetype in the loaded row replaces the variant;
        /// every other variant is used as it is. For example, variant "RCM" with an empty
        /// analysetype stays "RCM". grp_risiko must already be set, which SetDetPanel makes sure of
        /// before calling this.
        /// </summary>
        private void AddRiskMatrix()
        {
            string s_formcat = FormObjectVariant;
            if (s_formcat == "RCM")
            {
                if (dbval_object.ObjectFound)
                {
                    if (dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["analysetype"].ToString().Length > 0)
                    {
                        s_formcat = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["analysetype"].ToString();
                    }
                }
            }
            riskmatrix = new cAnalysisRiskMatrixTabForm(formactiveconn, dbval_object, "t163rcm_analyse", s_formcat, "A", b_readonly);
            riskmatrix.Dock = DockStyle.Fill;

            // When the matrix reports RiskUpdated, the highest-risk field is recalculated.
            riskmatrix.jtformupdated += new EventHandler(riskmatrix_jtformupdated);

            grp_risiko.Controls.Add(riskmatrix);
        }

        private void riskmatrix_jtformupdated(object sender, EventArgs e)
        {
            cJTEventArgs jteq = (cJTEventArgs)e;
            if (jteq.EventType == cJTEventType.RiskUpdated)
            {
                SetHighRisk();
            }
    
        }

        /// <summary>
        /// Chooses the variant the same way as AddRiskMatrix and docks the decision tree into
        /// grp_besl. That group must already be set.
        /// </summary>
        private void AddDecisionTree()
        {
            string s_formcat = FormObjectVariant;
            if (s_formcat == "RCM")
            {
                if (dbval_object.ObjectFound)
                {
                    if (dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["analysetype"].ToString().Length > 0)
                    {
                        s_formcat = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["analysetype"].ToString();
                    }
                }
            }
            decisiontree = new cAnalysisGraphicForm(formactiveconn, dbval_object, "t163rcm_analyse", s_formcat, b_readonly);
            decisiontree.Dock = DockStyle.Fill;
 
            grp_besl.Controls.Add(decisiontree);
        }

        /// <summary>
        /// Shared by the revision grid and the job grid, and the button tag's ControlValidate
        /// decides what happens. "ShowRevision" opens the first selected row of det_rev as an
        /// analysis revision. "Get_JobSpes" opens the first selected row of det_js as a job
        /// specification. With no selected row, nothing happens.
        /// </summary>
        private void det_rev_jtbuttoneditclicked(object sender, EventArgs e)
        {
            if (((DevExpress.XtraEditors.Controls.ButtonPressedEventArgs)e).Button.Tag != null)
            {
                cControl btn_ctr = (cControl)((DevExpress.XtraEditors.Controls.ButtonPressedEventArgs)e).Button.Tag;

                if (btn_ctr.ControlValidate == "ShowRevision")
                {
                    DevExpress.XtraGrid.Views.Base.ColumnView gv = (DevExpress.XtraGrid.Views.Base.ColumnView)det_rev.MainView;
                    int[] i_selectedrows = gv.GetSelectedRows();
                    if (i_selectedrows.Length != 0)
                    {
                        DataRow row = gv.GetDataRow(i_selectedrows[0]);

                        cJTEvent analEv = new cJTEvent(formactiveconn);

                        cNodeType jtanalnode = new cNodeType();
                        jtanalnode.NodeCode = row["rev_analyse_id"].ToString();
                        jtanalnode.NodeType = "ANALYSE";
                        jtanalnode.ObjectCategory = "ANALYSE";
                        ArrayList al = new ArrayList();
                        al.Add(jtanalnode);

                        analEv.PerformEvent(ObjectEvent.Get_Revision, al);
                    }
                }
                else if (btn_ctr.ControlValidate == "Get_JobSpes")
                {
                    DevExpress.XtraGrid.Views.Base.ColumnView gv = (DevExpress.XtraGrid.Views.Base.ColumnView)det_js.MainView;
                    int[] i_selectedrows = gv.GetSelectedRows();
                    if (i_selectedrows.Length != 0)
                    {
                        DataRow row = gv.GetDataRow(i_selectedrows[0]);

                        cJTEvent analEv = new cJTEvent(formactiveconn);

                        cNodeType jtnode = new cNodeType();
                        jtnode.NodeCode = row["objectid"].ToString();
                        jtnode.NodeType = "JOBSPES";
                        jtnode.ObjectCategory = "JS";
                        ArrayList al = new ArrayList();
                        al.Add(jtnode);

                        analEv.PerformEvent(cObjectEvents.Get, al);
                    }


                }

            }
        }

        private void btn_newrev_Click(object sender, EventArgs e)
        {
            NewRevision();
        }
        /// <summary>
        /// Asks for a revision text. On OK, the form is saved, CreateRevision is called, and the
        /// form is saved again. The new revision is then opened through a Get event, and this panel
        /// is made read-only. Cancel leaves the form unchanged.
        /// </summary>
        private void NewRevision()
        {
            string s_status = cGlobalStatusCodes.OK;

            try
            {

                cJTInputBox inpform = new cJTInputBox(cJTApplicationText.GetUserMessage("RCMADDREV"), "");
                inpform.ShowDialog();
                if (inpform.DialogResult == DialogResult.OK)
                {
                    string s_revtext = inpform.InputValue;
                    Save();
                    string s_newanalyseid = "";
                    // CreateRevision fills s_newanalyseid by ref. That id becomes the NodeCode of
                    // the node opened below, and kategori is passed on as its ObjectCatType.
                    s_status = ((cAnalysis)dbval_object).CreateRevision(ref s_newanalyseid, s_revtext);
                    if (s_status != cGlobalStatusCodes.OK)
                    {
                        throw new DatabaseException(s_status);
                    }
                    Save();

                    cJTEvent analEv = new cJTEvent(formactiveconn);

                    cNodeType jtanalnode = new cNodeType();
                    jtanalnode.NodeCode = s_newanalyseid;
                    jtanalnode.NodeType = "ANALYSE";
                    jtanalnode.ObjectCategory = "ANALYSE";
                    jtanalnode.ObjectCatType = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["kategori"].ToString();
                    ArrayList al = new ArrayList();
                    al.Add(jtanalnode);

                    analEv.PerformEvent(cObjectEvents.Get, al);
                    pan_detpanel.DisableOrEnableControls(cEditReadOnly.ReadOnly);

                }
                inpform.Dispose();
                inpform = null;


            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Recalculates the price of every t165rcm_kost_rader row whose kosttype is "N".
        /// gjelder_for falls back to "E" and objid to empty when no object is loaded.
        /// </summary>
        private void UpdateDownTimeCosts()
        {
            string s_gjelderfor = "E";
            string s_objid = "";
            if (dbval_object.ObjectFound)
            {
                s_gjelderfor = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["gjelder_for"].ToString();
                s_objid = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();
  
        
 
            }
            foreach (DataRow row in dbval_object.DSObject.Tables["t165rcm_kost_rader"].Rows)
            {

                if (row["kosttype"].ToString() == "N")
                {
                    string s_vedltype = row["vedltype"].ToString();
                    string s_antall = "";
                    string s_enh = "";

                    if (s_vedltype == "KV")
                    {
                        if (txb_mdt != null)
                        {
                            if (txb_mdt.EditValue != null)
                            {
                                s_antall = txb_mdt.EditValue.ToString();
                                row["antall"] = s_antall;
                            }
                        }
                        if (com_mdt != null)
                        {
                            if (com_mdt.EditValue != null)
                            {
                                s_enh = com_mdt.EditValue.ToString();
                                row["antall_enh"] = s_enh;
                            }
                        }
                    }
                    else
                    {
                        s_antall = row["antall"].ToString();
                        s_enh = row["antall_enh"].ToString();
                    }

                    if (s_antall.Length > 0 && s_enh.Length > 0)
                    {
                        row["pris"] = cAnalysis.FindDownTimeCosts(formactiveconn, s_vedltype, s_gjelderfor, Convert.ToDouble(s_antall), s_enh, s_objid);
                    }
                    else
                    {
                        row["pris"] = DBNull.Value;
                    }

                    row.EndEdit();
                }

            }
        }

        private void btn_costs_Click(object sender, EventArgs e)
        {
            ShowCost();
        }
        /// <summary>
        /// Opens the cost analysis only after Save succeeds. The variant is chosen as in
        /// AddRiskMatrix, and the dialog is 1550 wide.
        /// </summary>
        private void ShowCost()
        {

            if (Save())
            {


                obj_form = new cObjectWindow(formactiveconn, "0", "FORM", "ANALYSE", "KOST", "New");

                if (obj_form != null)
                {
                    cCostAnalysis ca_form = (cCostAnalysis)obj_form.ObjectForm;

                    string s_formcat = FormObjectVariant;
                    if (s_formcat == "RCM")
                    {
                        if (dbval_object.ObjectFound)
                        {
                            if (dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["analysetype"].ToString().Length > 0)
                            {
                                s_formcat = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["analysetype"].ToString();
                            }
                        }

                    }
                    // SetData receives the analysis object by ref through a local variable, and
                    // whatever it leaves there becomes dbval_object again.
                    WELDEBEX.cObject dbval_analysis = dbval_object;
                    ca_form.SetData(ref dbval_analysis, s_formcat);
                    dbval_object = dbval_analysis;


                    obj_form.Width = 1550;
                    obj_form.ShowDialog();
                    obj_form.ClearForm();
                    obj_form.Dispose();
                    obj_form = null;
                }
            }
        }


        /// <summary>
        /// "AddNewCode" runs AddCode for the code name in EventParameter. "ShowOtherForCode" lists
        /// other objects that use the selected code of that lookup. When the lookup is empty,
        /// nothing is shown and the window is disposed.
        /// </summary>
        private void cAnalysisForm_jtaddcodemenuclicked(object sender, EventArgs e)
        {
            cJTEventArgs jteq = (cJTEventArgs)e;

            if (jteq.EventType == ObjectEvent.AddNewCode)
            {
                AddCode(jteq.EventParameter);
            }
            else if (jteq.EventType == "ShowOtherForCode")
            {
                ISYMain isymain = new ISYMain("ListDetail");
                {
                    isymain.WindowState = FormWindowState.Normal;
                    isymain.StartPosition = FormStartPosition.CenterScreen;
                    isymain.Size = new Size(1000, 800);

                    cNodeType jtnode = new cNodeType();
                    jtnode.NodeType = "OBJEKTER";
                    jtnode.NodeCode = "0";
                    if (jteq.EventParameter == "FUNKSJON")
                    {
                        jtnode.LevelCode = com_funk.EditValue.ToString();
                        jtnode.ObjectCategory = "RCMFUNK";
                    }
                    else if (jteq.EventParameter == "FUNKFEIL")
                    {
                        jtnode.LevelCode = com_funkfeil.EditValue.ToString();
                        jtnode.ObjectCategory = "RCMFUFEIL";
                    }
                    else if (jteq.EventParameter == "FEILMODE")
                    {
                        jtnode.LevelCode = com_feilmode.EditValue.ToString();
                        jtnode.ObjectCategory = "RCMFMOD";
                    }
                    else if (jteq.EventParameter == "FEILAARSAK")
                    {
                        jtnode.LevelCode = com_feilaarsak.EditValue.ToString();
                        jtnode.ObjectCategory = "RCMFAAR";
                    }

                    if (jtnode.LevelCode.Length > 0)
                    {

                        isymain.UpdateList(jtnode);
                        // When ShowAllWindowsAsDialog is "J", the list is shown modally and then
                        // disposed. Otherwise it opens modeless and is not disposed here.
                        if (cStartData.ShowAllWindowsAsDialog == "J")
                        {
                            isymain.ShowDialog();
                            isymain.Dispose();
                        }
                        else
                        {
                            isymain.Show();
                        }
                    }
                    else
                    {
                        isymain.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Passes the first row of FormObjectTableName to every lookup that was found. Nothing
        /// happens when no object is loaded.
        /// </summary>
        private void UpdateLOVs()
        {
            if (dbval_object.ObjectFound)
            {
                DataRow r = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0];

                if (com_funk != null)
                {
                    com_funk.UpdateData(r);
                }
                if (com_funkfeil != null)
                {
                    com_funkfeil.UpdateData(r);
                }
                if (com_feilmode != null)
                {
                    com_feilmode.UpdateData(r);
                }
                if (com_feilaarsak != null)
                {
                    com_feilaarsak.UpdateData(r);
                }
                if (com_opertilst != null)
                {
                    com_opertilst.UpdateData(r);
                }
                if (com_ledeord != null)
                {
                    com_ledeord.UpdateData(r);
                }
            }
        }

        /// <summary>
        /// scode is converted with cFunctions.ObjectIdToInt before the new analysis object is
        /// created. The lookups are then refreshed from the new row.
        /// </summary>
        public void NewAnalysisData(string scat, string s_fromcat, string scode, string s_objtype)
        {
            ((cAnalysis)dbval_object).NewAnalysisObject(cFunctions.ObjectIdToInt(scode), scat, s_fromcat, s_objtype);
            UpdateLOVs();
        }

        /// <summary>
        /// Opens a list for the analysed equipment, category "U", and passes the event name in the
        /// node as well. Nothing happens when objid is empty.
        /// </summary>
        private void ShowList(string s_event)
        {
            if (dbval_object.ObjectFound)
            {
                string s_objid = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["objid"].ToString();

                if (s_objid.Length > 0)
                {
                    
                    cNodeType jtnode = new cNodeType();
                    jtnode.NodeType = "UTSTYR";
                    jtnode.NodeCode = s_objid;
                    jtnode.NodeEvent = s_event;
                    jtnode.ObjectCategory = "U";
                    jtnode.ObjectCatType = "U";
                    jtnode.ShownIn = "ctl_list";

                    ArrayList jtnodes = new ArrayList();
                    jtnodes.Add(jtnode);

                    cJTEvent jte = new cJTEvent(formactiveconn);
                    jte.PerformEvent(s_event, jtnodes);
                }
            }

        }

        /// <summary>
        /// Handles the events this form knows by name, and any other event is ignored. Any event
        /// whose name contains "ShowList_" goes to ShowList. RCM_PackOneJob only shows a fixed
        /// message box.
        /// </summary>
        public override void PerformEvent(string s_event)
        {
            if (s_event == ObjectEvent.RCM_CostAnalysis)
            {
                ShowCost();
            }

            else if (s_event == ObjectEvent.RCM_ShowLifetime)
            {
                ShowLifeTime();
            }

            else if (s_event == ObjectEvent.RCM_NewRevision)
            {
                NewRevision();
            }

            else if (s_event == ObjectEvent.RCM_NewEquipRel)
            {
                AddEquipRel();
            }

            else if (s_event == ObjectEvent.RCM_PackOneJob)
            {
                MessageBox.Show("Jobbpakking");
            }

            else if (s_event.IndexOf("ShowList_") > -1)
            {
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

        /// <summary>
        /// When SaveChanges(false) returns cObjectEvents.Save, a message asks the user to save
        /// first and nothing is created. Otherwise a new job specification is started for the
        /// analysed equipment, and ev2_jteventfinished links it when it is added.
        /// </summary>
        private void CreateRelatedWorkOrderSpec()
        {
            if (SaveChanges(false) == cObjectEvents.Save)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SAVEBEFORENEWJOB"));
            }
            else
            {

                cJTEvent neweq = new cJTEvent(formactiveconn);

                neweq.jteventfinished += new EventHandler(ev2_jteventfinished);

                ArrayList alnodes = new ArrayList();
                cNodeType jtnode = new cNodeType();
                jtnode.ObjectCategory = "U";
                jtnode.NodeCode = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();

                alnodes.Add(jtnode);

                neweq.PerformEvent(ObjectEvent.New_JobSpec, alnodes);
            }
        }      

        /// <summary>
        /// Works the same way as CreateRelatedWorkOrderSpec but raises New_WorkOrder. The same
        /// finished handler links the result to the analysis.
        /// </summary>
        private void CreateRelatedWorkOrder()
        {
            if (SaveChanges(false) == cObjectEvents.Save)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SAVEBEFORENEWJOB"));
            }
            else
            {

                cJTEvent neweq = new cJTEvent(formactiveconn);

                neweq.jteventfinished += new EventHandler(ev2_jteventfinished);

                ArrayList alnodes = new ArrayList();
                cNodeType jtnode = new cNodeType();
                jtnode.ObjectCategory = "U";
                jtnode.NodeCode = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();

                alnodes.Add(jtnode);

                neweq.PerformEvent(cObjectEvents.New_WorkOrder, alnodes);
            }
        }

        /// <summary>
        /// On NodeAdded, the new job is linked to the analysis itself through a t168rcm_jobb row
        /// with vedltilt_id -1. The analysis is saved and the job relations are refreshed. Other
        /// event types are ignored.
        /// </summary>
        void ev2_jteventfinished(object sender, EventArgs e)
        {
            cJTEventArgs jteq = (cJTEventArgs)e;
            if (jteq.EventType == ObjectEvent.NodeAdded)
            {
                DataTable rcm_jobb = dbval_object.DSObject.Tables["t168rcm_jobb"];

                DataRow row = rcm_jobb.NewRow();
                row["analyse_id"] = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["analyse_id"];
                row["objectid"] = jteq.EventNode.NodeCode;
                row["vedltilt_id"] = -1;
                rcm_jobb.Rows.Add(row);

                dbval_object.Save();

                ((cAnalysis)dbval_object).UpdateJSRel();
            }
        }

        /// <summary>
        /// Offers the RCM object LOV. Each non-null chosen node is added as an equipment relation,
        /// and the related-equipment field is refreshed after each one.
        /// </summary>
        private void AddEquipRel()
        {
            string category = "FOLDER_U_ANALYSE_RCMObjekter";
            string tmpLov = "";
            cNodeType jtnode = null;

            ArrayList al_LOVJTNodes = cWinFunctions.ShowLOV(formactiveconn, tmpLov, category,null,null,true);

            if (al_LOVJTNodes != null && al_LOVJTNodes.Count > 0)
            {
                for (int i = 0; i < al_LOVJTNodes.Count; i++)
                {
                    jtnode = (cNodeType)al_LOVJTNodes[i];

                    if (jtnode != null)
                    {

                        ((cAnalysis)dbval_object).AddEquipRel(jtnode);

                        SetRelatedEquipmentField();

                    }
                }
            }
        }

        /// <summary>
        /// Loads through the base class and then refreshes the lookups, the embedded forms and, for
        /// a found object, the equipment, risk, related-equipment and comment fields. It returns
        /// the base result.
        /// </summary>
        public override Boolean GetData(ref DataSet ds, int i_dsindex)
        {
            Boolean ok = base.GetData(ref ds, i_dsindex);

            UpdateLOVs();

            UpdateGraphicForms();

            if (dbval_object.ObjectFound)
            {
                if (SetEquipmentFieldsA(s_db_event) == cGlobalStatusCodes.NotFound)
                {
                    SetAnalysisObjectName();
                }

                SetHighRisk();

                SetRelatedEquipmentField();

                SetEquipmentComments();
            
            }


            return ok;
        }

        /// <summary>
        /// Calls SetEquipmentFields and passes its status back unchanged. For kategori "ROSNEW" it
        /// also stacks the layout. For example, with grp_maineq at Top 10 and Height 200, grp_info
        /// becomes 200 high with its comment memo at 140, grp_main moves to Top 220, and the upper
        /// panel ends 10 below grp_main.
        /// </summary>
        string SetEquipmentFieldsA(string s_event)
        {
            string s_status = SetEquipmentFields(s_event);

            if (FormDataSet != null)
            {
                if (FormDataSet.Tables["t163rcm_analyse"].Rows.Count > 0)
                {
                    if (FormDataSet.Tables["t163rcm_analyse"].Rows[0]["kategori"].ToString() == "ROSNEW")
                    {
                        if (grp_maineq != null)
                        {

                            if (grp_info != null)
                            {
                                grp_info.Height = grp_maineq.Height;
                                if (memo_kommentar != null)
                                {
                                    memo_kommentar.Height = grp_info.Height - 60;
                                }
                            }

                            if (grp_main != null)
                            {
                                grp_main.Top = grp_maineq.Height + grp_maineq.Top + 10;
                            }

                            if (pan_detpanel.UpperPanelControl != null)
                            {
                                pan_detpanel.UpperPanelControl.Height = grp_main.Top + grp_main.Height + 10;
                            }
 
                        }
                    }
                }
            }
            return s_status;
        }
        


        /// <summary>
        /// Uses objid, or parent_objectid when objid is empty. With an id, it puts a read-only memo
        /// holding the analysis object name where txb_uts was and hides the other equipment fields.
        /// Without one, it clears the equipment text.
        /// </summary>
        private void SetAnalysisObjectName()
        {
            string s_objid = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();

            if (s_objid.Length == 0)
            {
                s_objid = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["parent_objectid"].ToString();
            }

            if (s_objid.Length > 0)
            {
                if (txb_equip != null)
                {
                    if (txb_equip.Visible)
                    {
                        txb_equip.EditValue = s_objid;
                    }
                }
                if (txb_uts != null)
                {
                    int i_top = txb_uts.Top;
                    int i_left = txb_uts.Left;
                    int i_width = txb_uts.Width;

                    if (txb_fabr != null)
                    {
                        // The memo stretches to the right edge of txb_fabr. For example, txb_uts
                        // at Left 100 and txb_fabr at Left 300 with Width 150 give a width of 350.
                        i_width = txb_fabr.Left + txb_fabr.Width - txb_uts.Left;
                    }
                    txb_uts.Width = i_width;
                    txb_uts.Top = txb_grp.Top;

                    cJTMemoEdit memo_uts = new cJTMemoEdit();
                    memo_uts.Properties.ScrollBars = ScrollBars.None;
                    memo_uts.Properties.ReadOnly = true;

                    memo_uts.Location = txb_uts.Location;
                    memo_uts.Size = txb_uts.Size;

                    // The memo moves up to the top of txb_grp and grows by the distance it moved.
                    // For example, an old Top of 100 and a txb_grp.Top of 60 add 40 to the height.
                    memo_uts.Height += (i_top - memo_uts.Top);

                    if (lab_uts != null)
                    {
                        lab_uts.Top = txb_uts.Top;
                        lab_uts.Text = cJTApplicationText.GetUserMessage("ANALYSISOBJ") + ":";
                    }

                    txb_uts.Visible = false;
                    // A new memo replaces any earlier one each time this runs, and the original
                    // field is only hidden.
                    if (memo_analobj != null)
                    {
                        // On later calls txb_uts has already been moved, so the computed height
                        // would lose that extension. Taking the bounds from the previous memo
                        // keeps the size set on the first call.
                        memo_uts.Bounds = memo_analobj.Bounds;
                        txb_uts.Parent.Controls.Remove(memo_analobj);
                        memo_analobj.Dispose();
                    }
                    memo_analobj = memo_uts;
                    txb_uts.Parent.Controls.Add(memo_uts);


                    string s_uts = cAnalysis.AnalysisObjectName(formactiveconn, s_objid, null);

                    memo_uts.EditValue = s_uts;
                }
                if (txb_lov != null)
                {
                    txb_lov.Visible = false;
                }
                if (txb_grp != null)
                {
                    txb_grp.Visible = false;
                }
                if (txb_omr != null)
                {
                    txb_omr.Visible = false;
                }
                if (lab_grp != null)
                {
                    lab_grp.Visible = false;
                }
                if (lab_omr != null)
                {
                    lab_omr.Visible = false;
                }
                if (txb_fabr != null)
                {
                    txb_fabr.Visible = false;
                }
                if (lab_fabr != null)
                {
                    lab_fabr.Visible = false;
                }

                if (txb_typ != null)
                {
                    txb_typ.Visible = false;
                }
                if (lab_typ != null)
                {
                    lab_typ.Visible = false;
                }

                if (txb_ser != null)
                {
                    txb_ser.Visible = false;
                }
                if (lab_ser != null)
                {
                    lab_ser.Visible = false;
                }

            }
            else
            {
                if (txb_equip != null)
                {
                    if (txb_equip.Visible)
                    {
                        txb_equip.EditValue = "";
                    }
                }
                if (txb_uts != null)
                {
                    txb_uts.EditValue = "";
                }

            }
        }

        /// <summary>
        /// In coarse mode, a node code that points to utstyr is replaced by the id of that
        /// equipment's GROV analysis. For example, objid 500 with GROV analysis 42 loads 42, and
        /// when the id is 0 a new GROV analysis is created, saved and loaded. Errors are ignored,
        /// and the node code is then loaded unchanged.
        /// </summary>
        public override Boolean GetData(string s_nodecode)
        {
            string s_code = s_nodecode;

            if (b_coarse)
            {
                if (cObject.GetObjectTable(formactiveconn, s_nodecode).IndexOf("utstyr") > -1)
                {
                    string s_status = cGlobalStatusCodes.OK;
                    try
                    {
                        int i_analyse_id = 0;
                        s_status = formactiveconn.GetInteger("select analyse_id from t163rcm_analyse where kategori = 'GROV' and objid = " + s_nodecode, ref i_analyse_id);
                        if (s_status != cGlobalStatusCodes.OK)
                        {
                            throw new DatabaseException(s_status);
                        }
                        if (i_analyse_id != 0)
                        {
                            s_code = i_analyse_id.ToString();
                        }
                        else
                        {
                            cAnalysis newanal = new cAnalysis(formactiveconn);
                            newanal.NewAnalysisObject(cFunctions.ObjectIdToInt(s_nodecode), "GROV", "", "UTSTYR");
                            newanal.Save();
                            s_code = newanal.ObjectID;
                        }
                    }
                    catch { }


                }
            }

            Boolean b_ok = base.GetData(s_code);

            UpdateLOVs();
            UpdateGraphicForms();

            if (dbval_object.ObjectFound)
            {
                if (SetEquipmentFieldsA(s_db_event) == cGlobalStatusCodes.NotFound)
                {
                    SetAnalysisObjectName();
                }

                SetHighRisk();

                SetRelatedEquipmentField();

                SetEquipmentComments();
            }

            return b_ok;
        }

        /// <summary>
        /// Both embedded forms are given the current object and FormObjectVariant, but only when
        /// they were created.
        /// </summary>
        private void UpdateGraphicForms()
        {
            if (decisiontree != null)
            {
                decisiontree.UpdateData(dbval_object, FormObjectVariant);
            }
            if (riskmatrix != null)
            {
                riskmatrix.UpdateData(dbval_object, FormObjectVariant);
            }
        }

        /// <summary>
        /// The risk-matrix settings are saved first. In coarse mode, HasChanges is checked before
        /// base.Save, and on success the utstyr row gets its rcmstatus. The detail panel is
        /// refreshed whenever the save succeeds.
        /// </summary>
        public override Boolean Save()
        {
            SaveGraphicForms();

            Boolean change_obj = false;

            if (b_coarse)
            {
                if (dbval_object.DSObject.HasChanges(DataRowState.Modified))
                {
                    change_obj = true;
                }
            }

            formactiveconn.BeginTransaction();

            Boolean ok = base.Save();

            if (ok)
            {
                pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, FormObjectPropType);
            }
            if (change_obj && ok)
            {
                string s_objid = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();

                if (s_objid.Length > 0)
                {

                    // In coarse mode the equipment's rcmstatus follows the analysis's
                    // anb_vedltype, with quotes doubled for the SQL literal. It is only written
                    // when the analysis had modified rows, saved, and objid is set.
                    string sql = "update utstyr set rcmstatus = '" + dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["anb_vedltype"].ToString().Replace("'", "''") + "' where objid = " + s_objid;

                    formactiveconn.NewNonQueryCommand(sql);
                    int rc = 0;
                    formactiveconn.ExecuteNonQuerySQL(ref rc);

                    formactiveconn.Commit();
                }
            }
            return ok;
        }

        private void SaveGraphicForms()
        {
            if (riskmatrix != null)
            {
                riskmatrix.SaveRiskSettings();
            }
        }

        /// <summary>
        /// Casts the event arguments and does nothing else.
        /// </summary>
        private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
        {
            cJTEventArgs jte = (cJTEventArgs)e;
        }

        /// <summary>
        /// GetRCMParentCodes fills the four codes and the objid by ref. Only non-empty values
        /// overwrite the matching columns of the new analysis row, and the objid goes into
        /// parent_objectid.
        /// </summary>
        private void SetStartData(cNodeType jtnode)
        {
            string s_funk = "";
            string s_funkfeil = "";
            string s_feilmode = "";
            string s_feilaarsak = "";
            string s_objid = "";

            cObject.GetRCMParentCodes(formactiveconn, jtnode, ref s_funk, ref s_funkfeil, ref s_feilmode, ref s_feilaarsak, ref s_objid);

            if (s_funk.Length > 0)
            {
                dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["funksjon"] = s_funk;

            }
            if (s_funkfeil.Length > 0)
            {
                dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["funkfeil"] = s_funkfeil;
            }
            if (s_feilmode.Length > 0)
            {
                dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["feilmode"] = s_feilmode;
            }
            if (s_feilaarsak.Length > 0)
            {
                dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["feilaarsak"] = s_feilaarsak;
            }
            if (s_objid.Length > 0)
            {
                dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["parent_objectid"] = s_objid;
            }

        }

        /// <summary>
        /// The form becomes read-only when the user's privilege is Select only, and a "GROV"
        /// category turns on coarse mode under FormCategory "ANALYSE". The first three letters of
        /// s_objevent choose between creating ("New") and loading ("Get"), and either path ends in
        /// SetDetPanel.
        /// </summary>
        public cAnalysisFormOld(DatabaseHandler conn, cNodeType jtnode, String s_category, String s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {

            try
            {
                if (dbval_object.ObjectUserPriv == cDatabasePrivelegies.Select)
                {
                    b_readonly = true;
                }
                if (s_category == "GROV")
                {
                    b_coarse = true;
                    FormCategory = "ANALYSE";
                }
                if (s_objevent.Substring(0, 3) == "New")
                {
                    // For a New_Analysis event that is not the generic one, everything after the
                    // first 13 characters becomes the variant. For example, a 16-character event
                    // name gives its last three characters, and a name of 13 characters or fewer
                    // gives "STD".
                    if (s_objevent.IndexOf(ObjectEvent.New_Analysis) > -1)
                    {
                        if (s_objevent == ObjectEvent.New_Analysis_RCMGeneric)
                        {
                            // The chosen generic analysis gives the variant; Cancel leaves it as
                            // it is.
                            cNodeType generic = ChooseGenericAnalysis(formactiveconn);
                            if (generic != null)
                            {
                                FormObjectVariant = generic.ObjectCatType;
                            }
                        }
                        else if (s_objevent.Length > 13)
                        {
                            FormObjectVariant = s_objevent.Substring(13);
                        }
                        else
                        {
                            FormObjectVariant = "STD";
                        }
                    }
                    else if (s_objevent == ObjectEvent.New_RCM)
                    {
                        FormObjectVariant = "RCM";
                    }
                    else if (s_objevent == ObjectEvent.New_ROS)
                    {
                        FormObjectVariant = "ROS";
                    }

                    // With a node, its category and node type go to NewAnalysisData. Without one,
                    // "" and "UTSTYR" are used. "OBJEKTER" nodes also have their parent codes
                    // copied into the new row.
                    if (jtnode != null)
                    {
                        NewAnalysisData(FormObjectVariant, jtnode.ObjectCategory, FormObjectID, jtnode.NodeType);
                    }
                    else
                    {
                        NewAnalysisData(FormObjectVariant, "", FormObjectID, "UTSTYR");
                    }
                    if (jtnode != null)
                    {
                        if (jtnode.NodeType == "OBJEKTER")
                        {
                            SetStartData(jtnode);
                        }
                    }
                }
                else if (s_objevent.Substring(0, 3) == "Get")
                {
                    // Opening a revision turns off GetLastRevision before loading and keeps the
                    // form read-only.
                    if (s_objevent == ObjectEvent.Get_Revision)
                    {
                        ((cAnalysis)dbval_object).GetLastRevision = false;
                        b_readonly = true;
                    }
                    // A missing id, or a load that returns false, throws DataNotFound, and the
                    // catch below then disposes the form without a message.
                    if (FormObjectID != null && FormObjectID.Length > 0)
                    {
                        if (!GetData(FormObjectID))
                        {
                            throw new Exception(cGlobalStatusCodes.DataNotFound);
                        }
                    }
                    else
                    {
                        throw new Exception(cGlobalStatusCodes.DataNotFound);
                    }
                }

                if (!SetDetPanel())
                {
                    this.Dispose();
                    DetailType = "EMPTY";

                }

            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception e)
            {
                // DataNotFound disposes the form silently. NoPrivilegies also sets CancelFormShow.
                // Any other exception goes to ExceptionHandling and then disposes the form, while
                // a DatabaseException only shows its message.
                if (e.Message == cGlobalStatusCodes.DataNotFound)
                {
                    this.Dispose();
                }
                else if (e.Message == cGlobalStatusCodes.NoPrivilegies)
                {
                    this.Dispose();
                    this.CancelFormShow = true;
                }
                else
                {
                    cUserMessage.ExceptionHandling(e);
                    this.Dispose();
                }
            }
        }

        /// <summary>
        /// ReleaseDetPanel runs before base.Dispose, so the handlers and embedded forms are
        /// released first.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ReleaseDetPanel();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Handles only RCM_PackJobs. It opens a new job-specification window, passes the nodes and
        /// selectedcode to AddRCMAnalysis and shows the window modally. Any other event does
        /// nothing.
        /// </summary>
        public static void RCMPerformEvent(DatabaseHandler conn, string s_event, ArrayList al_nodes, string selectedcode)
        {
            if (s_event == ObjectEvent.RCM_PackJobs)
            {
                cNodeType jtnode = new cNodeType();
                jtnode.ObjectCategory = "JS";

                cObjectWindow objform = new cObjectWindow(conn, jtnode, cObjectEvents.New_JobSpec);

                // The job specification (SeldaNex's) takes WELDEBEX's version of the nodes.
                ArrayList al_pack = new ArrayList();
                foreach (cNodeType node in al_nodes)
                    al_pack.Add((WELDEBEX.cNodeType)node);
                ((cJobSpecificationForm)objform.ObjectForm).AddRCMAnalysis(al_pack, selectedcode);

                objform.ShowDialog();
                objform.Dispose();
            }

        }

        /// <summary>
        /// Shows the FOLDER_ANALYSE_RCMGeneric LOV. The first chosen node is returned with
        /// ObjectCategory set to "JS" and NodeDate set to now, and its ObjectCatType is what the
        /// constructor uses as the variant. Cancel, an empty choice or an error returns null, and
        /// errors are shown as messages.
        /// </summary>
        public static cNodeType ChooseGenericAnalysis(DatabaseHandler conn)
        {
            cNodeType jtnode = null;

            try
            {
                // Velg LOV
                cLOV Loventry = new cLOV(conn, "", "FOLDER_ANALYSE_RCMGeneric");
                if (Loventry.ShowDialog() == DialogResult.OK)
                {
                    ArrayList newjtobjects = Loventry.ChosenNodes;

                    if (newjtobjects.Count > 0)
                    {
                        // Velg den første noden: 
                        jtnode = (cNodeType)(WELDEBEX.cNodeType)newjtobjects[0];
                        jtnode.ObjectCategory = "JS";
                        jtnode.NodeDate = DateTime.Now;
                    }
                }
                else
                {
                    jtnode = null;
                }
                Loventry.Dispose();
                Loventry = null;
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }

            return jtnode;

        }
    }
}
