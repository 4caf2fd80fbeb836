/*
 * Runs one execute or not-executed event over a list of job nodes as a batch. First it checks
 * whether any node has stored condition or checkpoint rows. Then it shows a modal form whose
 * fields come from the SEVERALJOBS/KVITT field definitions, with OK and Cancel buttons. On OK,
 * each job is decoded and updated in its own transaction, and the entered text, performer and
 * start date are written to its history row. Afterwards it can open a second window listing the
 * conditions and checkpoints of the jobs that were updated. That window's Save toolbar item writes
 * them back through the shared dataset, panel and rel-tables fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.Globalization;
using FDVSQL;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using FDVLib;
using System.Drawing;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix {
/*!
 * \addtogroup QuadaNix
 * @{
 * \class ExecuteSeveral
 *
 *
 * \brief Klassen handler utfor og ikke utfor av flere arbeidsordre samtidig.
 *
 */
    
    public class ExecuteSeveral {
        /// <summary>
        /// Holds the condition and checkpoint rows for the second window; it is created inside
        /// ExecuteSeveralJobs and read again by the Save handler.
        /// </summary>
        private DataSet ds_tilst = null;
        /// <summary>
        /// Detail panel built over ds_tilst; the Save handler posts its pending edits into the
        /// dataset before saving.
        /// </summary>
        private cDetPanel pan_tilst;
        /// <summary>
        /// Builds the condition table layouts and the select text, and later saves ds_tilst; the
        /// select, load and save steps must all use the same instance.
        /// </summary>
        private FDVSQL.cRelTables oRelTables;
        
        /// <summary>
        /// s_event picks the job event: a name starting with "JobEvent_NotExecuted" gives
        /// "NotExecuted", and anything else gives "Execute"; al_nodes holds cNodeType entries.
        /// </summary>
        public void ExecuteSeveralJobs(string s_event, System.Collections.ArrayList al_nodes) {
            using (XtraForm xf = new DevExpress.XtraEditors.XtraForm()) {
                // Set when at least one node has condition rows; it decides whether the sign and
                // show checkboxes and their labels are visible.
                bool b_missing_conditions = false;
                for (int i=0;i<al_nodes.Count;i++) {
                    FDVSQL.cNodeType sJS = (FDVSQL.cNodeType) al_nodes[i];
                    // Job estimates (category JS or node type ESTIMATEDJOB) keep their conditions
                    // in t246js_tilstander, keyed by js_objectid; all other nodes are looked up in
                    // t161tilstander_verdi by job_objectid.
                    if (sJS != null && (sJS.ObjectCategory == "JS" ||  sJS.NodeType == "ESTIMATEDJOB")) {
                        // The loop stops at the first node with a nonzero count, because one match
                        // is enough to set the flag.
                        if (FDVLib.HelpClasses.GetDBInt("select count(*) from t246js_tilstander where js_objectid = " + SqlNumber(sJS.NodeCode)) > 0) {
                            b_missing_conditions = true;
                            break;
                        }
                    } else {
                        if (FDVLib.HelpClasses.GetDBInt("select count(*) from t161tilstander_verdi where job_objectid = " + SqlNumber(sJS.NodeCode)) > 0) {
                            b_missing_conditions = true;
                            break;
                        }
                    }
                }  

                // Container for the generated receipt fields; it fills the form, and the button
                // panel is docked at the bottom.
                cJTPanelControl jtp = new cJTPanelControl();
                jtp.Dock = DockStyle.Fill;
                cDetPanel det = new cDetPanel(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler);
                DataSet ds_detlist = new DataSet();
                // Loads the visible field definitions for the several-jobs receipt group, sorted
                // by sortering; the configuration suffix picks the table variant that is queried.
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_detlist,"objektledetekster","select * from objektledetekster" + FDVLib.cStartData.KonfTableSuffix + " where vis = 'J' and kategori = 'SEVERALJOBS' and variant = 'KVITT' and tabpage = 'GRP_KVITT' order by sortering");
                // Creates the editor controls for those definitions inside jtp and collects them
                // in det's typed lists, which the loops below search by name.
                det.AddFieldsForGroup(jtp, ref ds_detlist);
                jtp.Height = 280;
                cJTDateEdit date_edit = null;
                cJTCheckedComboBoxEdit checked_box = null;
                cJTMemoEdit memo_edit = null;
                cJTCheckEdit check_edit = null;
                cJTCheckEdit check_edit_showtilst = null;
                DevExpress.XtraEditors.SimpleButton but;
                DevExpress.XtraEditors.SimpleButton but2;
                
                if (det.DateEdits != null) {
                    for (int i=0;i<det.DateEdits.Count;i++) {
                        // Names are compared in upper case, so case in the field definitions does
                        // not matter; if two editors share a name, the last one found is kept.
                        if (((DevExpress.XtraEditors.DateEdit)det.DateEdits[i]).Name.ToUpper() == "PABEGYNT_DATO") {
                            date_edit = (cJTDateEdit)det.DateEdits[i];
                        } 
                    }
                    for (int i=0;i<det.CheckedComboBoxes.Count;i++) {
                        if (((DevExpress.XtraEditors.CheckedComboBoxEdit)det.CheckedComboBoxes[i]).Name.ToUpper() == "UTFOR_ID") {
                            checked_box = (cJTCheckedComboBoxEdit)det.CheckedComboBoxes[i];
                        } 
                    }
                    for (int i=0;i<det.MemoEdits.Count;i++) {
                        if (((DevExpress.XtraEditors.MemoEdit)det.MemoEdits[i]).Name.ToUpper() == "KVITTERT_TEKST") {
                            memo_edit = (cJTMemoEdit)det.MemoEdits[i];
                        } 
                    }
                    for (int i=0;i<det.CheckEdits.Count;i++) {
                        if (((DevExpress.XtraEditors.CheckEdit)det.CheckEdits[i]).Name.ToUpper() == "KVITT_TILST") {
                            check_edit = (cJTCheckEdit)det.CheckEdits[i];
                            // Signing conditions is only offered when there is something to sign:
                            // the box is visible when conditions exist and is pre-checked when
                            // none exist.
                            check_edit.Visible = b_missing_conditions;
                            check_edit.Checked = !b_missing_conditions;
                            if (!b_missing_conditions) {
                                for (int j=0; j<det.Labels.Count;j++) {     //Labelen til checkboksen skal også skjules
                                    if (((DevExpress.XtraEditors.LabelControl)det.Labels[j]).Name.ToUpper() == "LABEL_KVITT_TILST") {
                                        ((DevExpress.XtraEditors.LabelControl)det.Labels[j]).Visible = false;
                                    } 
                                }
                            }
                    } else if (((DevExpress.XtraEditors.CheckEdit)det.CheckEdits[i]).Name.ToUpper() == "SHOW_TILST") {
                        check_edit_showtilst = (cJTCheckEdit)det.CheckEdits[i];
                        // The show-conditions box is visible and checked only when conditions
                        // exist, so by default the second window opens whenever conditions exist.
                        check_edit_showtilst.Visible = b_missing_conditions;
                        check_edit_showtilst.Checked = b_missing_conditions;                                                           //Hvis det er mangler tilstander eller kontrollpunkter, skal de vises
                    }

                }
                    // With no conditions, both checkbox labels are hidden along with their boxes,
                    // which keeps captions from standing alone on the form.
                    if (!b_missing_conditions) {                                                        
                            for (int j=0; j<det.Labels.Count;j++) {     //Labelen til checkboksen skal også skjules
                                if (((DevExpress.XtraEditors.LabelControl)det.Labels[j]).Name.ToUpper() == "LABEL_KVITT_TILST") {
                                    ((DevExpress.XtraEditors.LabelControl)det.Labels[j]).Visible = false;
                                } else if (((DevExpress.XtraEditors.LabelControl)det.Labels[j]).Name.ToUpper() == "LABEL_SHOW_TILST") {     //Labelen til checkboksen skal også skjules
                                    ((DevExpress.XtraEditors.LabelControl)det.Labels[j]).Visible = false;
                            }
                        }
                    }
                }
            
                cJTPanelControl but_panel = new cJTPanelControl();
                but_panel.Height = 50;
                but_panel.Dock = DockStyle.Bottom;
                but = new DevExpress.XtraEditors.SimpleButton();
                but.Location = new System.Drawing.Point(100,10);
                but.Text = cJTApplicationText.GetUserMessage("BtnOK");
                but.Size = new Size(60,30);
                but.Parent = xf;
                // Setting DialogResult on each button makes a click close the modal form and
                // return that result from ShowDialog.
                but.DialogResult = System.Windows.Forms.DialogResult.OK;
                but_panel.Controls.Add(but);
                but2 = new DevExpress.XtraEditors.SimpleButton();
                but2.Location = new System.Drawing.Point(380,10);
                but2.Text = cJTApplicationText.GetUserMessage("BTNCancel");
                but2.Size = new Size(60,30);
                but2.Parent = xf;
                but2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                but_panel.Controls.Add(but2);
                
                xf.Controls.Add(jtp);
                xf.Controls.Add(but_panel);
                xf.Size = new System.Drawing.Size(875,380);
                xf.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                
                List<string> ls_jobid_execute = new List<string>();
                // Cancel skips the whole update loop, so ls_jobid_execute stays empty; the
                // conditions window below is still considered.
                if (xf.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    JTWaitForm waitform = new JTWaitForm(cJTApplicationText.GetUserMessage("SAVINGDATA")); 
                    try {
                        waitform.Show();
                        waitform.Refresh();
                        // Empty strings are used when an editor is missing or has no value, so the
                        // history update never receives a null text or performer.
                        String s_mess = (memo_edit != null && memo_edit.EditValue != null)? memo_edit.EditValue.ToString() : "";
                        String s_utfor = (checked_box != null && checked_box.EditValue != null)? checked_box.EditValue.ToString() : "";
                        // The start date is read from the PABEGYNT_DATO editor with no null check,
                        // so that field must exist among the definitions.
                        DateTime dt_pab = date_edit.DateTime;
                        string s_cond = "Execute";
                        // Example: "JobEvent_NotExecuted_X" gives "NotExecuted", while
                        // "JobEvent_Execute" keeps "Execute"; the value is passed to
                        // DecodeJobEvent and cJobPackage.
                        if (s_event.StartsWith("JobEvent_NotExecuted")) {
                            s_cond = "NotExecuted";
                        }
                        for (int i=0;i<al_nodes.Count;i++) {        
                            FDVSQL.cNodeType sJob = (FDVSQL.cNodeType) al_nodes[i];
                            //Setter objektkategori hvis sJob er et jobbestimat
                            if (sJob != null && (sJob.ObjectCategory == "JS")) {
                                // A job estimate is turned into a regular job with secondary type
                                // B, so the next check lets it through; this changes the node
                                // object held in al_nodes.
                                sJob.ObjectCatType2 = "B";
                                sJob.ObjectCategory = "J";
                            }
                            // Only nodes whose category is J are processed, so null nodes and
                            // other categories are skipped without a message.
                            if (sJob != null && (sJob.ObjectCategory == "J")) {
                                 // Each job gets its own transaction, so jobs committed earlier
                                 // stay saved if a later one is rolled back or throws.
                                 CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.BeginTransaction();
                                 String s_ret = FDVSQL.cJob.DecodeJobEvent(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref sJob, s_cond, false, false, null, false, false);
                                 // "Cancel" from decoding undoes this job only, and the loop moves
                                 // on to the next node.
                                 if (s_ret == "Cancel") {
                                    CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback();
                                    s_ret = "Finished";
                                 } else if (s_ret.IndexOf("NodeUpdated") > -1) {
                                    String s_eve = "";
                                    if (s_ret == "NodeUpdated_JobRelNotAdded" || s_ret == "NodeUpdated_JobRelExists") {		//Hvis utføre jobb, skal det kjøres JobPackage på nytt...
                                        s_eve = s_ret;
                                    }
                                     // Only successfully updated jobs are recorded, and the
                                     // conditions window later loads rows for exactly these IDs.
                                     ls_jobid_execute.Add(sJob.NodeCode);
                                     // Condition parameters are signed only when conditions exist
                                     // and the user left the sign box checked; this runs inside
                                     // the job's open transaction.
                                     if (b_missing_conditions && check_edit != null && check_edit.Checked) {
                                         cJob job1 = new cJob(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, sJob.NodeCode);
                                         job1.SignCondParams();
                                         job1.Save();
                                     }
                                      // Text, performer and date go in as bound parameters, in the
                                      // same order as the ? placeholders; the object ID is inlined
                                      // only after SqlNumber has normalised it.
                                      string ssql1 = "update t24jobb_historikk set kvittert_tekst = ?, utfor_id = ?, pabegynt_dato = ? where objectid = " + SqlNumber(sJob.NodeCode);
                                      CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewUpdateCommand(ssql1);
                                      CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "kvittert_tekst", "varchar2", 4000, s_mess); 
                                      CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "utfor_id", "varchar2", 255, s_utfor); 
                                      CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "pabegynt_dato", "date", 70, dt_pab); 
                                      Int32 ii_rows = -1;
                                      CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref ii_rows);
                                      // The history update and any signing are committed together
                                      // with the decoded event as one unit for this job.
                                      CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.Commit();
                                      s_ret = "NodeUpdated";
                                     // The job package dialog opens only after the commit, so it
                                     // sees the saved job and does not run inside the job's
                                     // transaction.
                                     if (s_eve.Length > 0) {      //Hvis utføre jobb, skal det kjøres JobPackage på nytt...
                                        cJobPackage jodias = new cJobPackage(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, sJob.NodeCode, sJob.JSCode, sJob.NodeDate, s_eve, s_cond);
                                         jodias.ShowDialog();
                                         jodias.Dispose();
                                     }

                                     // This is always true at this point, because s_ret was just
                                     // set to "NodeUpdated", so every updated job goes through the
                                     // auto e-mail check.
                                     if (s_ret == "NodeUpdated") {
                                        cObjectForm.CheckAutoSendEMail(new FDVSQL.cJob(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, sJob.NodeCode));
                                    }

                                 } else {
                                    // Any other decode result undoes this job's changes, and the
                                    // loop goes on with the next node.
                                    CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback();
                                 }
                            }
                        }
                    } catch (CommonLibraries.DatabaseManager.DatabaseException dbe) {
                        // A database error stops the loop at the failing job; jobs already
                        // committed are kept, and the message is shown to the user.
                        cUserMessage.ShowMessage(dbe.DatabaseMessage);
                    } catch (Exception e2) {
                        cUserMessage.ExceptionHandling(e2);
                    } finally {
                        waitform.Close();
                        // A job's transaction still open after a failure is rolled back;
                        // Rollback does nothing when none is open.
                        CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback();
                    }
                }
                //Må sjekke om det er tilstander/kontrollpunkter å vise og Vis tilstand/kontrollpunkter er checket
                if (check_edit_showtilst != null && check_edit_showtilst.Checked) {
                    // Holds the status of each load; anything other than "OK" is turned into an
                    // exception.
                    string s_ret = "OK";
                    try {
                        FDVSQL.cObject oObj = new FDVSQL.cObject();
                        // A new dataset is made for each run, and it is assigned to both the
                        // object and the field, so the Save handler works on the same instance the
                        // panel shows.
                        ds_tilst = new DataSet();
                        oObj.DSObject = ds_tilst;
                        oRelTables = new FDVSQL.cRelTables(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler);
                        // Prepares two tables with the same layout: _t for conditions and _s for
                        // checkpoints.
                        oRelTables.t161tilstander_verdi_DataSet(ref ds_tilst, "t161tilstander_verdi_t");
                        oRelTables.t161tilstander_verdi_DataSet(ref ds_tilst, "t161tilstander_verdi_s");
                        // Each executed job's rows are requested into the same pair of tables, one
                        // query for each table.
                        foreach (string s_jid in ls_jobid_execute) {
                            // The paramnr filters split the rows: -2 and above go to conditions
                            // and -3 and below go to checkpoints. For example, paramnr -2 lands in
                            // _t and -3 lands in _s.
                            s_ret = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_tilst, "t161tilstander_verdi_t", oRelTables.Select_t161tilstander_verdi_equip + " and tv.job_objectid = " + SqlNumber(s_jid) + " and t.paramnr > -3 order by tv.sortering");
                            if (s_ret != "OK") {
                                throw new CommonLibraries.DatabaseManager.DatabaseException(s_ret);
                            }
                            s_ret = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_tilst, "t161tilstander_verdi_s", oRelTables.Select_t161tilstander_verdi_equip + " and tv.job_objectid = " + SqlNumber(s_jid) + " and t.paramnr < -2 order by tv.sortering");
                            if (s_ret != "OK") {
                                throw new CommonLibraries.DatabaseManager.DatabaseException(s_ret);
                            }
                        }
                        using (XtraForm xf_tilst = new DevExpress.XtraEditors.XtraForm()) {
                            cJTDevExToolStrip jtt = new cJTDevExToolStrip(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "MANUAL", "Get");
				            jtt.Name="det_tstr";
					        jtt.AddToolbarItem("Save", cJTApplicationText.GetUserMessage("MSave"),"SaveSmall");
                            // The toolbar only has the Save item, so any item click is handled as
                            // a save.
                            jtt.ItemClicked +=new EventHandler(det_tstr_ItemClicked);
                            jtt.Dock = DockStyle.Top;

                            // Example: 0 condition rows and 4 checkpoint rows give
                            // SEVERALCHECKONLY; 3 and 0 give SEVERALTILSTONLY; both empty or both
                            // filled keep SEVERALTILST.
                            string s_var = "SEVERALTILST";
                            if (ds_tilst.Tables["t161tilstander_verdi_t"].Rows.Count == 0) {
                                if (ds_tilst.Tables["t161tilstander_verdi_s"].Rows.Count > 0) {
                                    s_var = "SEVERALCHECKONLY";
                                }
                            } else if (ds_tilst.Tables["t161tilstander_verdi_s"].Rows.Count == 0) {
                                s_var = "SEVERALTILSTONLY";
                            }
                            // The chosen variant decides which layout the panel builds over oObj,
                            // and so over ds_tilst.
                            pan_tilst = new cDetPanel(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, null, oObj, s_var, "STD", null, null);
                            if (pan_tilst.ListGrids != null) {
                                for (int i=0;i<pan_tilst.ListGrids.Count;i++) {
                                    // Grids are matched by name fragment: TILS_T_J for conditions
                                    // and TILS_S_J for checkpoints. Each one loses its add,
                                    // delete, reorder and default items, so only existing rows can
                                    // be edited.
                                    if (((cJTDetailGridControl)pan_tilst.ListGrids[i]).Name.ToUpper().IndexOf("TILS_T_J") > -1) {
                                        cJTDetailGridControl grid = (cJTDetailGridControl) pan_tilst.ListGrids[i];
                                        // Hyperlinks in both grids go to one handler, which opens
                                        // linked defects.
                                        grid.jthyperlinkclicked +=new EventHandler(temp_jthyperlinkclicked);
                                        grid.HideToolbarItem("NewRel_CondToJ");
                                        grid.HideToolbarItem("NewRel_CondOtherEquip");
                                        grid.HideToolbarItem("Delete");
                                        grid.HideToolbarItem("MoveUp");
                                        grid.HideToolbarItem("DefaultForCond");
                                    } else if (((cJTDetailGridControl)pan_tilst.ListGrids[i]).Name.ToUpper().IndexOf("TILS_S_J") > -1) {
                                        cJTDetailGridControl grid = (cJTDetailGridControl) pan_tilst.ListGrids[i];
                                        grid.jthyperlinkclicked +=new EventHandler(temp_jthyperlinkclicked);
                                        grid.HideToolbarItem("NewRel_CheckListItemJ");
                                        grid.HideToolbarItem("NewRel_CheckListOtherEquip");
                                        grid.HideToolbarItem("Delete");
                                        grid.HideToolbarItem("MoveUp");
                                        grid.HideToolbarItem("DefaultForCheck");
                                    }
                                }
                            }
                            pan_tilst.Dock = DockStyle.Fill;
					        xf_tilst.Controls.Add(pan_tilst);
                            xf_tilst.Controls.Add(jtt);
                            xf_tilst.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                            xf_tilst.Size = new System.Drawing.Size(1000,900);
                            // Modal; any saving happens through the Save toolbar while the window
                            // is open.
                            xf_tilst.ShowDialog();
                        }
                    } catch (CommonLibraries.DatabaseManager.DatabaseException) {
                        // Any failure while loading or showing the conditions window ends the
                        // method without a message.
                        return;
                    } catch (Exception) {
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Opens the defect named by a clicked link, by sending a "Get" event for a single node of
        /// type DEFECT and category F. Clicks on other columns, or on links with an empty
        /// parameter, are ignored.
        /// </summary>
        private void temp_jthyperlinkclicked(object sender, EventArgs e) {
            FDVSQL.cJTEventArgs ev = (FDVSQL.cJTEventArgs) e;
            // EventParameter holds the defect ID; EventParameter2 names the column and is compared
            // in lower case.
            if (ev.EventParameter.Length > 0 && ev.EventParameter2.ToLower() == "nyfeil_objectid") {
				cJTEvent jtevent = new cJTEvent(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler);
				FDVSQL.cNodeType sNode = new FDVSQL.cNodeType();
				sNode.NodeType = "DEFECT";
				sNode.ObjectCategory = "F";
				sNode.NodeCode = ev.EventParameter;
				System.Collections.ArrayList al_nodes = new System.Collections.ArrayList();
				al_nodes.Add(sNode);
				jtevent.PerformEvent("Get", al_nodes);
            }
        }

        /// <summary>
        /// Saves the edited conditions and checkpoints; it relies on pan_tilst, ds_tilst and
        /// oRelTables having been set up by ExecuteSeveralJobs.
        /// </summary>
        private void det_tstr_ItemClicked(object sender, EventArgs e) {
            // Pending grid edits must be posted first, otherwise HasChanges would not see the row
            // being edited.
            pan_tilst.PostDataChanges();
            if (ds_tilst.HasChanges()) {
                // Rows are saved with the current time; nothing is written when there are no
                // changes, and a status other than "OK" is thrown to the caller of the event.
                string s_ret = oRelTables.Save_t161tilstander_verdi_update(ref ds_tilst, System.DateTime.Now);
                if (s_ret != "OK") {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_ret);
                }
            }
        }

        /// <summary>
        /// Turns a node code into an SQL number literal for the inlined queries; any text that is
        /// not an integer becomes the SQL keyword null.
        /// </summary>
        private static string SqlNumber(string s_value) {
            long l_value;
            // NumberStyles.Integer allows surrounding whitespace and a leading sign. For example,
            // " 42" gives "42" and "-7" gives "-7", while "12a" and "" fail.
            if (Int64.TryParse(s_value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l_value)) {
                return l_value.ToString(CultureInfo.InvariantCulture);
            }
            // With null, a "col = null" condition matches no rows, so a bad code finds nothing and
            // updates nothing.
            return "null";
        }
    }
    /*! @} */
}
