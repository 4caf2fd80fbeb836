/*
 * Applies one job event to several selected job nodes at once, then optionally shows the
 * conditions of the updated jobs for signing. ExecuteSeveralJobs scans the nodes for conditions
 * and, for the edit events, checks that every node qualifies. It then shows a dialog built from
 * objektledetekster rows and decodes the event for each job in its own transaction, writing the
 * dialog values into that job's history row. If SHOW_TILST is checked, the collected job codes
 * feed ds_tilst and a second window. That window's toolbar handler saves through oRelTables and
 * its hyperlink handler opens defects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

using DevExpress.XtraEditors;

using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex
{
    public class ExecuteSeveral
    {
        /// <summary>
        /// Holds both condition tables, _t and _s, for the second window; it is rebuilt on each
        /// call and read again by det_tstr_ItemClicked when saving.
        /// </summary>
        private DataSet ds_tilst;
        /// <summary>
        /// Panel of the condition window, kept as a field so det_tstr_ItemClicked can post its
        /// edits before saving.
        /// </summary>
        private cDetPanel pan_tilst;
        /// <summary>
        /// Supplies both the condition query text and the save routine, so loading and saving go
        /// through the same instance.
        /// </summary>
        private cRelTables oRelTables;

        /// <summary>
        /// Turns a node code into a numeric SQL literal. For example, " 0042 " gives "42" and "-5"
        /// gives "-5". Text that is not a whole number within long range, such as "abc" or "",
        /// gives "NULL", and "= NULL" matches no row in SQL.
        /// </summary>
        private static string SqlNumber(string sValue)
        {
            long lVal;
            return long.TryParse(sValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out lVal)
                ? lVal.ToString(CultureInfo.InvariantCulture)
                : "NULL";
        }

        /// <summary>
        /// Runs in three stages. The first scans all nodes and may throw before any dialog appears.
        /// The second applies the event to each job once the first dialog is confirmed. The third
        /// shows the condition window. Errors from any stage end up in the outer catch as a user
        /// message, so nothing is thrown to the caller.
        /// </summary>
        public void ExecuteSeveralJobs(string s_event, ArrayList al_nodes)
        {
            try
            {
                // The first dialog and the whole run, including the condition window, happen
                // inside this using, so the form is disposed only after everything finishes.
                using (XtraForm temp = new XtraForm())
                {
                    cNodeType oNodeType = null;
                    bool bHasTstChis = false;
                    int iJsJobber = 0;
                    int i;

                    // The first pass fixes two values before any UI is built. bHasTstChis decides
                    // which condition checkboxes appear, and iJsJobber is used by the edit-event
                    // guard below.
                    for (i = 0; i < al_nodes.Count; i++)
                    {
                        oNodeType = (cNodeType)al_nodes[i];

                        if (oNodeType != null
                             && (oNodeType.ObjectCategory == "JS" || oNodeType.NodeType == "ESTIMATEDJOB"))
                        {
                            // Estimated or JS nodes keep their conditions in t246js_tilstander,
                            // while ordinary jobs keep them in t161tilstander_verdi. The lookup
                            // is skipped once a node with any condition is found, because one hit
                            // is enough to show the condition checkboxes.
                            if (!bHasTstChis && HelpClasses.GetDBInt("select count(*) from t246js_tilstander where js_objectid = " + SqlNumber(oNodeType.NodeCode)) > 0)
                            {
                                bHasTstChis = true;
                            }
                        }
                        else
                        {
                            if (!bHasTstChis && HelpClasses.GetDBInt("select count(*) from t161tilstander_verdi where job_objectid = " + SqlNumber(oNodeType.NodeCode)) > 0)
                            {
                                bHasTstChis = true;
                            }
                        }

                        // This count is reached by every node, so iJsJobber is the number of JS
                        // nodes flagged "J".
                        if (oNodeType.ObjectCategory == "JS"
                             && oNodeType.NodeRow != null
                             && oNodeType.NodeRow.Table.Columns.Contains("ikke_gen_jobber")
                             && oNodeType.NodeRow["ikke_gen_jobber"].ToString() == "J")
                        {
                            iJsJobber++;
                        }
                    }

                    // For the two edit events, every node must be a JS node flagged "J". With 3
                    // nodes of which 2 are flagged, 2 < 3 throws, and the outer catch shows
                    // CANNOTEXGENJOBS before any dialog opens. Other events skip this guard.
                    if ((s_event == "JobEvent_ExecuteAndEdit" || s_event == "JobEvent_NotExecutedAndEdit") && iJsJobber < al_nodes.Count)
                    {
                        throw new cDBException(cJTApplicationText.GetUserMessage("CANNOTEXGENJOBS"));
                    }

                    //--- Lager panel for oppgitt info ---
                    cJTPanelControl pan_header = new cJTPanelControl();
                    pan_header.Dock = System.Windows.Forms.DockStyle.Fill;

                    cDetPanel oDetPan = new cDetPanel(cActiveConn.ActiveConn);
                    DataSet ds_grp = new DataSet();
                    // Only visible rows of the SEVERALJOBS/KVITT/GRP_KVITT group are loaded, in
                    // sortering order, so the fields of the header panel are driven by data rather
                    // than by this code.
                    cActiveConn.ActiveConn.GetDataSet(ref ds_grp, "objektledetekster",
                        "select * from objektledetekster where vis = 'J' and kategori = 'SEVERALJOBS' and variant = 'KVITT' and tabpage = 'GRP_KVITT' order by sortering");
                    // AddFieldsForGroup creates the controls and fills the DateEdits,
                    // CheckedComboBoxes, MemoEdits, CheckEdits and Labels lists that the loops
                    // below search by name.
                    oDetPan.AddFieldsForGroup(pan_header, ref ds_grp);

                    pan_header.Height = 280;

                    cJTDateEdit datEdit = null;
                    cJTCheckedComboBoxEdit chkCombo = null;
                    cJTMemoEdit memoEdit = null;
                    cJTCheckEdit chkKvittTilst = null;
                    cJTCheckEdit chkShowTilst = null;

                    if (oDetPan.DateEdits != null)
                    {
                        for (i = 0; i < oDetPan.DateEdits.Count; i++)
                        {
                            // Names are compared in upper case, so the match ignores case. If two
                            // controls share a name, the later one wins.
                            if (((System.Windows.Forms.Control)oDetPan.DateEdits[i]).Name.ToUpper() == "PABEGYNT_DATO")
                            {
                                datEdit = (cJTDateEdit)oDetPan.DateEdits[i];
                            }
                        }

                        for (i = 0; i < oDetPan.CheckedComboBoxes.Count; i++)
                        {
                            if (((System.Windows.Forms.Control)oDetPan.CheckedComboBoxes[i]).Name.ToUpper() == "UTFOR_ID")
                            {
                                chkCombo = (cJTCheckedComboBoxEdit)oDetPan.CheckedComboBoxes[i];
                            }
                        }

                        for (i = 0; i < oDetPan.MemoEdits.Count; i++)
                        {
                            if (((System.Windows.Forms.Control)oDetPan.MemoEdits[i]).Name.ToUpper() == "KVITTERT_TEKST")
                            {
                                memoEdit = (cJTMemoEdit)oDetPan.MemoEdits[i];
                            }
                        }

                        for (i = 0; i < oDetPan.CheckEdits.Count; i++)
                        {
                            if (((System.Windows.Forms.Control)oDetPan.CheckEdits[i]).Name.ToUpper() == "KVITT_TILST")
                            {
                                // KVITT_TILST is shown only when some node has conditions. It
                                // starts checked only when none have, but the signing step also
                                // requires bHasTstChis, so the hidden checked box has no effect.
                                chkKvittTilst = (cJTCheckEdit)oDetPan.CheckEdits[i];
                                chkKvittTilst.Visible = bHasTstChis;
                                chkKvittTilst.Checked = !bHasTstChis;
                            }
                            else if (((System.Windows.Forms.Control)oDetPan.CheckEdits[i]).Name.ToUpper() == "SHOW_TILST")
                            {
                                // With conditions present, SHOW_TILST is visible and starts
                                // checked, so the condition window opens unless the user clears
                                // it.
                                chkShowTilst = (cJTCheckEdit)oDetPan.CheckEdits[i];
                                chkShowTilst.Visible = bHasTstChis;
                                chkShowTilst.Checked = bHasTstChis;
                            }
                        }

                        for (i = 0; i < oDetPan.Labels.Count; i++)
                        {
                            // Labels are matched by suffix, so a label named with a prefix before
                            // KVITT_TILST or SHOW_TILST is hidden together with its control.
                            if (((System.Windows.Forms.Control)oDetPan.Labels[i]).Name.ToUpper().EndsWith("KVITT_TILST"))
                            {
                                ((System.Windows.Forms.Control)oDetPan.Labels[i]).Visible = bHasTstChis;
                            }
                            else if (((System.Windows.Forms.Control)oDetPan.Labels[i]).Name.ToUpper().EndsWith("SHOW_TILST"))
                            {
                                ((System.Windows.Forms.Control)oDetPan.Labels[i]).Visible = bHasTstChis;
                            }
                        }
                    }

                    cJTPanelControl pan_bottom = new cJTPanelControl();
                    pan_bottom.Height = 50;
                    pan_bottom.Dock = System.Windows.Forms.DockStyle.Bottom;

                    SimpleButton butOK = new SimpleButton();
                    butOK.Location = new System.Drawing.Point(100, 10);
                    butOK.Text = cJTApplicationText.GetUserMessage("BtnOK");
                    butOK.Size = new System.Drawing.Size(60, 30);
                    butOK.Parent = temp;
                    // On a modal form, a button with a DialogResult closes the form and returns
                    // that result from ShowDialog.
                    butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
                    pan_bottom.Controls.Add(butOK);

                    SimpleButton butCancel = new SimpleButton();
                    butCancel.Location = new System.Drawing.Point(380, 10);
                    butCancel.Text = cJTApplicationText.GetUserMessage("BTNCancel");
                    butCancel.Size = new System.Drawing.Size(60, 30);
                    butCancel.Parent = temp;
                    butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    pan_bottom.Controls.Add(butCancel);

                    temp.Controls.Add(pan_header);
                    temp.Controls.Add(pan_bottom);

                    temp.Size = new System.Drawing.Size(875, 380);
                    temp.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;

                    //--- Henter inn verdier ---
                    List<string> lstJobCodes = new List<string>();

                    // Only OK applies the event. After Cancel the loop is skipped, lstJobCodes
                    // stays empty, and the condition block below can still run on no jobs.
                    if (temp.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // The values are read once and written to every job. A missing or empty
                        // memo or combo gives "".
                        string sMemo = memoEdit != null && memoEdit.EditValue != null ? memoEdit.EditValue.ToString() : "";
                        string sCheckVals = chkCombo != null && chkCombo.EditValue != null ? chkCombo.EditValue.ToString() : "";
                        DateTime dtDate = datEdit.DateTime;
                        
                        // Maps the event to DecodeJobEvent's argument:
                        // "JobEvent_NotExecutedAndEdit" gives "NotExecuted", while
                        // "JobEvent_ExecuteAndEdit" and any other event give "Execute".
                        string sOldJobEvent = "Execute";
                        if (s_event.StartsWith("JobEvent_NotExecuted")) { sOldJobEvent = "NotExecuted"; }

                        for (i = 0; i < al_nodes.Count; i++)
                        {
                            oNodeType = (cNodeType)al_nodes[i];
                            //--- For estimerte jobber som skal avspeiles ---
                            if (oNodeType != null && oNodeType.ObjectCategory == "JS")
                            {
                                // JS nodes are relabelled as category "J" with ObjectCatType2 "B"
                                // so the next check handles them as jobs. The node objects in
                                // al_nodes keep this change after the call.
                                oNodeType.ObjectCatType2 = "B";
                                oNodeType.ObjectCategory = "J";
                            }

                            if (oNodeType != null && oNodeType.ObjectCategory == "J")
                            {
                                // Each job gets its own transaction. A job already committed stays
                                // committed if a later job fails, because the failure only rolls
                                // back the current one.
                                cActiveConn.ActiveConn.BeginTransaction();
                                bool bTransOpen = true;

                                try
                                {
                                    // Unread conditions don't stop the event here (no "Get"): they are
                                    // signed or shown below, as for every updated job.
                                    string sReturVal = cJob.DecodeJobEvent(cActiveConn.ActiveConn, ref oNodeType,
                                        sOldJobEvent, false, false, null, false, true);

                                    // A cancelled decode undoes this job's changes. The loop then
                                    // carries on with the next node.
                                    if (sReturVal == "Cancel")
                                    {
                                        cActiveConn.ActiveConn.Rollback();
                                        bTransOpen = false;
                                        sReturVal = "Finished";
                                    }
                                    else if (sReturVal.IndexOf("NodeUpdated") > -1)
                                    {
                                        string sSubReturVal = "";

                                        if (sReturVal == "NodeUpdated_JobRelNotAdded" || sReturVal == "NodeUpdated_JobRelExists")
                                        {
                                            sSubReturVal = sReturVal;
                                        }

                                        // Only jobs whose event updated the node are recorded.
                                        // Their codes are what the condition window loads later.
                                        lstJobCodes.Add(oNodeType.NodeCode);
                                
                                        // Signing happens only when conditions exist and the user
                                        // left KVITT_TILST checked.
                                        if (bHasTstChis && chkKvittTilst != null && chkKvittTilst.Checked)
                                        {
                                            //-------- Kvitter tilstander og sjekkpunkt ------------
                                            cJob oJob = new cJob(cActiveConn.ActiveConn, oNodeType.NodeCode);
                                            oJob.SignCondParams();
                                            oJob.Save();
                                        }

                                        //--- Oppdateres med nye verdier ----
                                        string sqlUpd = "update t24jobb_historikk set kvittert_tekst = ?, utfor_id = ?, pabegynt_dato = ? where objectid = " + SqlNumber(oNodeType.NodeCode);
                                        cActiveConn.ActiveConn.NewUpdateCommand(sqlUpd);

                                        cActiveConn.ActiveConn.NewParameterValue("Update", "kvittert_tekst", "varchar2", 4000, sMemo);
                                        cActiveConn.ActiveConn.NewParameterValue("Update", "utfor_id", "varchar2", 255, sCheckVals);
                                        cActiveConn.ActiveConn.NewParameterValue("Update", "pabegynt_dato", "date", 70, dtDate);

                                        int chgRows = -1;
                                        cActiveConn.ActiveConn.ExecuteUpdateSQL(ref chgRows);

                                        // The commit happens before the package dialog, the
                                        // work-order update and the mail check. Once bTransOpen is
                                        // false, a failure in those steps no longer rolls this job
                                        // back, but it still stops the loop.
                                        cActiveConn.ActiveConn.Commit();
                                        bTransOpen = false;
                                        sReturVal = "NodeUpdated";

                                        if (sSubReturVal.Length > 0)
                                        {
                                            cJobPackage jobPack = new cJobPackage(cActiveConn.ActiveConn,
                                                        oNodeType.NodeCode, oNodeType.JSCode, oNodeType.NodeDate, sSubReturVal, sOldJobEvent);
                                            jobPack.ShowDialog();
                                            jobPack.Dispose(); jobPack = null;
                                        }

                                        if (sReturVal == "NodeUpdated")
                                        {
                                            int iParCode;
                                            // A parent code that does not parse leaves iParCode at
                                            // 0, so no work order is updated. For example, "17"
                                            // calls UpdateWorkOrder(17), while "" or "abc" skips
                                            // it.
                                            int.TryParse(oNodeType.ParentNodeCode, out iParCode);
                                            if (iParCode > 0)
                                            {
                                                cISYWinMap.UpdateWorkOrder(iParCode);
                                            }

                                            cObjectForm.CheckAutoSendEMail(new cJob(cActiveConn.ActiveConn, oNodeType.NodeCode));
                                        }
                                    }
                                    else
                                    {
                                        // Any other decode result is rolled back, and the job is
                                        // left out of lstJobCodes.
                                        cActiveConn.ActiveConn.Rollback();
                                        bTransOpen = false;
                                    }
                                }
                                catch
                                {
                                    // The rollback runs only if this job's transaction was not
                                    // already committed or rolled back. Rethrowing ends the
                                    // remaining nodes and skips the condition window, because the
                                    // outer catch takes over.
                                    if (bTransOpen)
                                    {
                                        cActiveConn.ActiveConn.Rollback();
                                    }
                                    throw;
                                }
                            }
                        }
                    }

                    // Errors here are caught locally, so they only close the condition step. The
                    // job updates already committed are kept.
                    if (chkShowTilst != null && chkShowTilst.Checked)
                    {
                        string s_ret = "OK";

                        try
                        {
                            cObject oJob = new cObject();
                            ds_tilst = new DataSet();
                            // The dataset is attached to oJob so the panel built from oJob below
                            // shows the same tables that the save handler later writes.
                            oJob.DSObject = ds_tilst;

                            oRelTables = new cRelTables(cActiveConn.ActiveConn);
                            // Both tables are prepared before the loop, which makes them exist for
                            // the row-count checks even when lstJobCodes is empty.
                            oRelTables.t161tilstander_verdi_DataSet(ref ds_tilst, "t161tilstander_verdi_t");
                            oRelTables.t161tilstander_verdi_DataSet(ref ds_tilst, "t161tilstander_verdi_s");

                            foreach (string sJCode in lstJobCodes)
                            {
                                // For whole-number paramnr, the two filters split at -3: values of
                                // -2 and above go to the _t table, and -3 and below go to _s, so
                                // each row lands in exactly one table.
                                s_ret = cActiveConn.ActiveConn.GetDataSet(ref ds_tilst, "t161tilstander_verdi_t", 
                                        oRelTables.Select_t161tilstander_verdi_equip 
                                            + " and tv.job_objectid = " + SqlNumber(sJCode)
                                            + " and t.paramnr > -3 order by tv.sortering");

                                if (s_ret != "OK")
                                {
                                    throw new cDBException(s_ret);
                                }

                                s_ret = cActiveConn.ActiveConn.GetDataSet(ref ds_tilst, "t161tilstander_verdi_s",
                                        oRelTables.Select_t161tilstander_verdi_equip
                                            + " and tv.job_objectid = " + SqlNumber(sJCode)
                                            + " and t.paramnr < -2 order by tv.sortering");

                                if (s_ret != "OK")
                                {
                                    throw new cDBException(s_ret);
                                }
                            }

                            using (XtraForm temp_t = new XtraForm())
                            {
                                cJTDevExToolStrip oToolStrip = new cJTDevExToolStrip(cActiveConn.ActiveConn,
                                    "MANUAL", "Get", null);

                                oToolStrip.Name = "det_tstr";

                                oToolStrip.AddToolbarItem("Save", cJTApplicationText.GetUserMessage("MSave"), 
                                    "SaveSmall");

                                // The handler saves on any item click, without checking which item
                                // was clicked.
                                oToolStrip.ItemClicked += new System.EventHandler(det_tstr_ItemClicked);

                                oToolStrip.Dock = System.Windows.Forms.DockStyle.Top;

                                string so_var = "SEVERALTILST";
                                // Picks the panel variant from the row counts. Only _s rows gives
                                // SEVERALCHECKONLY, only _t rows gives SEVERALTILSTONLY, and both
                                // filled or both empty keep SEVERALTILST.
                                if (ds_tilst.Tables["t161tilstander_verdi_t"].Rows.Count == 0)
                                {
                                    if (ds_tilst.Tables["t161tilstander_verdi_s"].Rows.Count > 0)
                                    {
                                        so_var = "SEVERALCHECKONLY";
                                    }
                                }
                                else
                                {
                                    if (ds_tilst.Tables["t161tilstander_verdi_s"].Rows.Count == 0)
                                    {
                                        so_var = "SEVERALTILSTONLY";
                                    }
                                }

                                pan_tilst = new cDetPanel(cActiveConn.ActiveConn, null, oJob, so_var, "STD", null, null);
                                if (pan_tilst.ListGrids != null)
                                {
                                    for (i = 0; i < pan_tilst.ListGrids.Count; i++)
                                    {
                                        // Grids are found by a name substring. Each one routes
                                        // hyperlinks to temp_jthyperlinkclicked, switches to list
                                        // view when ShowCondInList is "J", and hides the items for
                                        // adding, deleting, reordering and defaults.
                                        if (((System.Windows.Forms.Control)pan_tilst.ListGrids[i]).Name.ToUpper().IndexOf("TILS_T_J") > -1)
                                        {
                                            cJTDetailGridControl gridJ = (cJTDetailGridControl)pan_tilst.ListGrids[i];
                                            gridJ.jthyperlinkclicked += new System.EventHandler(temp_jthyperlinkclicked);
                                            if (cStartData.GetJTParameter("ShowCondInList") == "J")
                                            {
                                                gridJ.ToggleListView();
                                            }
                                            
                                            gridJ.HideToolbarItem("NewRel_CondToJ");
                                            gridJ.HideToolbarItem("NewRel_CondOtherEquip");
                                            gridJ.HideToolbarItem("Delete");
                                            gridJ.HideToolbarItem("MoveUp");
                                            gridJ.HideToolbarItem("DefaultForCond");
                                        }
                                        else if (((System.Windows.Forms.Control)pan_tilst.ListGrids[i]).Name.ToUpper().IndexOf("TILS_S_J") > -1)
                                        {
                                            cJTDetailGridControl gridS = (cJTDetailGridControl)pan_tilst.ListGrids[i];
                                            gridS.jthyperlinkclicked += new System.EventHandler(temp_jthyperlinkclicked);
                                            if (cStartData.GetJTParameter("ShowCondInList") == "J")
                                            {
                                                gridS.ToggleListView();
                                            }

                                            gridS.HideToolbarItem("NewRel_CheckListItemJ");
                                            gridS.HideToolbarItem("NewRel_CheckListOtherEquip");
                                            gridS.HideToolbarItem("Delete");
                                            gridS.HideToolbarItem("MoveUp");
                                            gridS.HideToolbarItem("DefaultForCheck");
                                        }
                                    }
                                }

                                pan_tilst.Dock = System.Windows.Forms.DockStyle.Fill;
                                temp_t.Controls.Add(pan_tilst);
                                temp_t.Controls.Add(oToolStrip);

                                temp_t.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                                temp_t.Size = new System.Drawing.Size(1000, 900);
                                temp_t.ShowDialog();
                            }
                        }
                        catch (cDBException ex)
                        {
                            cUserMessage.ShowMessage(ex.JTMessage);
                        }
                        catch (Exception ex)
                        {
                            cUserMessage.ShowMessage(ex.Message);
                        }
                    }
                }
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }


        /// <summary>
        /// Acts only on links that carry a value and whose second parameter is nyfeil_objectid,
        /// case-insensitively. It opens that value as a defect node of category F through a "Get"
        /// event, and ignores all other links.
        /// </summary>
        private void temp_jthyperlinkclicked(object sender, EventArgs e)
        {
            FDVSQL.cJTEventArgs e_t = (FDVSQL.cJTEventArgs)e;
            if (e_t.EventParameter.Length > 0 && e_t.EventParameter2.ToLower() == "nyfeil_objectid")
            {
                cJTEvent oJTEvent = new cJTEvent(cActiveConn.ActiveConn);
                cNodeType oNode = new cNodeType();
                oNode.NodeType = "DEFECT";
                oNode.ObjectCategory = "F";
                oNode.NodeCode = e_t.EventParameter;

                ArrayList al_nodes = new ArrayList();
                al_nodes.Add(oNode);
                oJTEvent.PerformEvent("Get", al_nodes);
            }
        }



        /// <summary>
        /// PostDataChanges is called first so that HasChanges also sees edits still held in the
        /// panel. When nothing has changed, no save is attempted. A save result other than "OK" is
        /// raised as a cDBException carrying that text.
        /// </summary>
        private void det_tstr_ItemClicked(object sender, EventArgs e)
        {
            pan_tilst.PostDataChanges();
            if (ds_tilst.HasChanges())
            {
                string s_val = oRelTables.Save_t161tilstander_verdi_update(ref ds_tilst, DateTime.Now);
                if (s_val != "OK")
                {
                    throw new cDBException(s_val);
                }
            }
        }
    }
}
