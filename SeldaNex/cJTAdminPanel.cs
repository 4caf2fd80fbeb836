/*
 * An administration panel that fills a detail area with an editor form chosen by the tree node the
 * user selects, and shows the node name in a header label. UpdateFromTree detaches the header and
 * detail panels, offers to save pending edits from the previously shown node, then picks, reuses
 * or rebuilds a form from the node's type and category, and finally reattaches the panels and
 * records the node. PerformEvent sends toolbar commands (delete, password change, new user or
 * profile) to the user form, and Save writes whichever form belongs to the last node. The methods
 * share state through nodeLast, s_lastForm, codeForm and b_newuser, so UpdateFromTree must run
 * before Save or AskSaveChanges have a node to act on. The nested cCodeForm edits code tables in a
 * master grid with an optional detail grid, saving inside a database transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraReports.UI;

using JTLib;
using JTUserMessage;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
    /// <summary>cJTAdminPanel
    /// 
    /// </summary>
    public class cJTAdminPanel : cJTPanelControl
    {
        // object fields
        private JTDBConn.cDBConn activeconn;

        /// <summary>jtadminpanelchanged
        /// 
        /// </summary>
        public event System.EventHandler jtadminpanelchanged;

        // worker fields
        private cUserForm userForm;
        /// <summary>
        /// These setup forms are created the first time their KONFIG node is selected and then
        /// kept, so going back to the same node shows the same instance with any unsaved edits; the
        /// mail setup form is the exception and is rebuilt on every selection.
        /// </summary>
        private cJTMailSetup mailsetupform;
        private cCustomerSetup custsetupform;
        private cJTDBSetup dbsetupform;
        private cJTMaltallSetup jtmsetupform;
        private cQualificationsForm qualsetupform;
        private cMaleDSchemaForm mdskjsetupform;
        private cDBJobsForm dbjsetupform;
        /// <summary>
        /// Node shown before the current selection; null until the first UpdateFromTree call.
        /// AskSaveChanges and Save read it to decide which form owns the pending edits, so it must
        /// only be updated after those checks.
        /// </summary>
        private WELDEBEX.cNodeType nodeLast = null;
        private cJTPanelControl pan_header;
        private cJTLabel lab_header;
        private cJTPanelControl pan_detail;
        /// <summary>
        /// Holds whichever code, condition list, ISY code, text archive, area or setup form was
        /// last placed for a KODER, ISYKODER, STD_TASKTYPE or KONFIG fallback node; it is
        /// overwritten whenever another such node needs a new form.
        /// </summary>
        private QuadaNix.cForm codeForm;
        /// <summary>
        /// ObjectCategory of the last shown node. It starts as "Init" so the first selection
        /// normally counts as a category change and clears the detail panel.
        /// </summary>
        private String s_lastForm;
        /// <summary>
        /// Set by PerformEvent when a new user or profile form is opened and cleared by every
        /// UpdateFromTree call; while true, Save writes the new user form instead of looking at
        /// nodeLast.
        /// </summary>
        private bool b_newuser;

        // constructors
        /// <summary>cJTAdminPanel
        /// 
        /// </summary>
        public cJTAdminPanel(JTDBConn.cDBConn conn)
        {
            // The same connection is handed to every form this panel creates, so they all work
            // inside one connection and its transactions.
            activeconn = conn;
            this.AutoScroll = true;

            // Fixed 60-pixel header docked to the top that holds the title label.
            pan_header = new cJTPanelControl();
            pan_header.Height = 60;
            pan_header.Dock = System.Windows.Forms.DockStyle.Top;


            lab_header = new cJTLabel();
            lab_header.Height = 60;
            lab_header.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            lab_header.Location = new Point(10, 10);
            // Header title uses the bold application font six units above the standard size.
            lab_header.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
            pan_header.Controls.Add(lab_header);

            pan_detail = new cJTPanelControl();
            pan_detail.Dock = System.Windows.Forms.DockStyle.Fill;
            pan_detail.AutoScroll = true;
            s_lastForm = "Init";

            // The fill panel is added before the top panel; WinForms docks the last-added control
            // first, so the header takes the top strip and the detail panel fills only the space
            // below it.
            this.Controls.Add(pan_detail);
            this.Controls.Add(pan_header);
        }

        // methods
        /// <summary>UpdateFromTree
        /// 
        /// </summary>
        public void UpdateFromTree(WELDEBEX.cNodeType node)
        {
            // Panels are detached while the detail content is swapped and reattached at the end in
            // the same order as in the constructor, keeping the header above the detail area.
            pan_header.Controls.Remove(lab_header);
            this.Controls.Remove(pan_detail);
            this.Controls.Remove(pan_header);

            // Any tree selection ends new-user mode, so Save goes back to writing the form of the
            // selected node.
            b_newuser = false;
            // The save prompt runs only when a different node code is chosen, so clicking the same
            // node again keeps its edits without asking; it has to run here, while nodeLast still
            // points to the previous node.
            if (nodeLast != null && node.NodeCode != nodeLast.NodeCode)
            {
                AskSaveChanges();
            }
            // A category change empties the detail panel; within the same category the branches
            // below decide whether their existing form can stay.
            if (s_lastForm != node.ObjectCategory)
            {
                pan_detail.Controls.Clear();
            }
            if (node.NodeType == "BRUKERE")
            {
                // B and P are the user and profile categories (PerformEvent maps New_User to B and
                // New_Profile to P). The user form is rebuilt when none exists or the category
                // changed; otherwise only the data is reloaded when the node code differs.
                // Example: user A then user B reuses the form and loads B; profile then user
                // builds a new form.
                if (node.ObjectCategory == "B" | node.ObjectCategory == "P")
                {
                    if (userForm == null || s_lastForm != node.ObjectCategory)
                    {
                        userForm = new cUserForm(activeconn, node, node.ObjectCategory, "Get");
                        userForm.jtuserprofilechanged += new System.EventHandler(userForm_jtuserprofilechanged);
                        userForm.Dock = System.Windows.Forms.DockStyle.Fill;
                        userForm.AutoScroll = true;
                    }
                    else if (userForm != null && node.NodeCode != nodeLast.NodeCode)
                    {
                        userForm.GetData(node.NodeCode);
                    }
                    // For a single user the first row of table t11bruker decides the layout: a
                    // non-empty profil value gives the profile-bound view, an empty one the
                    // stand-alone user view. This reads Rows[0], so the loaded table must hold at
                    // least one row.
                    if (node.ObjectCategory == "B")
                    {
                        if (userForm.FormDataSet.Tables["t11bruker"].Rows[0]["profil"].ToString() != null &&
                            userForm.FormDataSet.Tables["t11bruker"].Rows[0]["profil"].ToString() != string.Empty)
                        {
                            userForm.SetProfileUser();

                        }
                        else
                        {
                            userForm.SetSingleUser();
                        }
                    }
                    pan_detail.Controls.Clear();
                    pan_detail.Controls.Add(userForm);
                    // Object id and UpdateData are applied on every selection, including when the
                    // form was reused.
                    userForm.Objectid = node.NodeCode;
                    userForm.UpdateData();
                    lab_header.Text = "   " + node.NodeName;
                }
                else
                {
                    // Other categories under BRUKERE only clear the header; the detail panel keeps
                    // whatever the category check above left in it.
                    lab_header.Text = "";
                }
            }
            else if ((node.NodeType == "KODER" && !node.ObjectCatType.StartsWith("ISYKODE")) ||
                     (node.NodeType == "ISYKODER" && node.ObjectCatType.StartsWith("KODE")))
            {
                // These code types use a condition list instead of the generic code grid and are
                // rebuilt on every selection, unless the same node is picked again while its list
                // is shown.
                if (node.ObjectCatType == "KODE_TELL" || node.ObjectCatType == "KODE_MAL" || node.ObjectCatType == "KODE_MT" ||
                    node.ObjectCatType == "KODE_TILS" || node.ObjectCatType == "KODE_KONSEPT" || node.ObjectCatType == "KODE_TMS")
                {
                    // The condition list is rebuilt when none exists, when it is no longer in the
                    // detail panel, or when node code or type changed; reselecting the same node
                    // while its list is shown keeps the current instance.
                    if (codeForm == null || !pan_detail.Controls.Contains(codeForm) ||
                        node.NodeCode != nodeLast.NodeCode || node.ObjectCatType != nodeLast.ObjectCatType)
                    {
                        codeForm = new cConditionList(activeconn, node);
                    }
                    if (codeForm != null)
                    {
                        pan_detail.Controls.Clear();
                        codeForm.Dock = DockStyle.Fill;
                        pan_detail.Controls.Add(codeForm);
                    }

                    lab_header.Text = "   " + cJTApplicationText.GetUserMessage("CODEADMIN") + " - " + node.NodeName;
                }
                else if (node.ObjectCatType == "KODE_AREAS")
                {
                    // The areas form is created anew on every selection, replacing any earlier
                    // instance held in codeForm.
                    codeForm = new cRCMAreasForm(activeconn);
                    if (codeForm != null)
                    {
                        pan_detail.Controls.Clear();
                        codeForm.Dock = DockStyle.Fill;
                        pan_detail.Controls.Add(codeForm);
                    }
                    lab_header.Text = "   " + cJTApplicationText.GetUserMessage("CODEADMIN") + " - " + node.NodeName;
                }
                else if (node.ObjectCatType == "LEAPARAM")
                {
                    // The LEAPARAM table is used as a single row with id 1: if no such row exists
                    // one is inserted before the object form loads it. Example: count 0 inserts
                    // the row, count 1 does nothing.
                    if (HelpClasses.GetDBInt("select count(*) from leaparam where leaparam_id = 1") == 0)
                        HelpClasses.RunInsertCommand("insert into leaparam (leaparam_id) values (1)");

                    codeForm = new cObjectForm(activeconn, node, "LEAPARAM", "Get");
                    // The form is placed only if it is not already disposed after construction.
                    if (codeForm != null && !codeForm.IsDisposed)
                    {
                        pan_detail.Controls.Clear();
                        codeForm.Dock = DockStyle.Fill;
                        pan_detail.Controls.Add(codeForm);
                    }

                    lab_header.Text = "   " + cJTApplicationText.GetUserMessage("CODEADMIN") + " - " + node.NodeName;
                }
                else if (node.ObjectCategory == "KODE_TA" || node.ObjectCatType == "KODE_TA")
                {
                    // The text archive form gets the node returned by CopyNode with category
                    // forced to TA and type to KODE_TA; nodeLast and s_lastForm at the end are
                    // still taken from node.
                    WELDEBEX.cNodeType txtnode = WELDEBEX.cNodeType.CopyNode(node);
                    txtnode.ObjectCategory = "TA";
                    txtnode.ObjectCatType = "KODE_TA";

                    codeForm = new cTextArchiveForm(activeconn, txtnode);
                    if (codeForm != null)
                    {
                        pan_detail.Controls.Clear();
                        codeForm.Dock = DockStyle.Fill;
                        pan_detail.Controls.Add(codeForm);
                    }

                    lab_header.Text = "   " + cJTApplicationText.GetUserMessage("CODEADMIN") + " - " + txtnode.NodeName;
                }
                else if ((node.ObjectCatType != null && node.ObjectCatType.Length > 4 && node.ObjectCatType.Substring(0, 5) == "KODE_"))
                {
                    // Generic code grids: the form is rebuilt only when none exists or the code
                    // type differs from the last node's type, so two nodes of the same type share
                    // one instance and its loaded data. The Length > 4 check above guards
                    // Substring(0, 5), so a type of exactly "KODE" never reaches this branch.
                    if ((codeForm == null) || (codeForm != null && node.ObjectCatType != nodeLast.ObjectCatType))
                    {
                        pan_detail.Controls.Clear();
                        codeForm = new cJTAdminPanel.cCodeForm(activeconn, node, node.ObjectCatType, "Get");
                        // AskSaveChanges tests this name to recognise a cCodeForm and call its own
                        // prompt, so the name must stay in step with that check.
                        codeForm.Name = "cCodeForm";
                        codeForm.Dock = DockStyle.Fill;
                    }
                    pan_detail.Controls.Add(codeForm);
                    lab_header.Text = "   " + cJTApplicationText.GetUserMessage("CODEADMIN") + " - " + node.NodeName;
                }
                else
                {
                    // KODER or ISYKODER nodes of any other type show an empty detail area and no
                    // header.
                    pan_detail.Controls.Clear();
                    lab_header.Text = "";
                }
            }
            else if (node.NodeType == "ISYKODER" || node.ObjectCatType.StartsWith("ISYKODE"))
            {
                // Reached for ISYKODER nodes whose type does not start with KODE, and also for
                // KODER nodes whose type starts with ISYKODE, since the branch above excludes
                // those. Example: KODER with ISYKODE_X lands here and gets a new ISY code form.
                if (node.ObjectCatType != null && node.ObjectCatType.StartsWith("ISYKODE_"))
                {
                    codeForm = new cISYCodeForm(activeconn, node, node.ObjectCatType, "Get");
                    if (codeForm != null)
                    {
                        pan_detail.Controls.Clear();
                        codeForm.Dock = DockStyle.Fill;
                        pan_detail.Controls.Add(codeForm);
                    }
                    lab_header.Text = "   " + cJTApplicationText.GetUserMessage("CODEADMIN") + " - " + node.NodeName;
                }
                else
                {
                    pan_detail.Controls.Clear();
                    lab_header.Text = "";
                }
            }
            else if (node.NodeType.ToUpper() == "STD_TASKTYPE")
            {
                // Node type is compared upper-cased here; both STD_TASKTYPE and STD_TASKPROC
                // categories open the ISY code form with the fixed type ISYKODE_STDSKJ.
                if (node.ObjectCategory != null && (node.ObjectCategory.StartsWith("STD_TASKTYPE") || node.ObjectCategory.StartsWith("STD_TASKPROC")))
                {
                    codeForm = new cISYCodeForm(activeconn, node, "ISYKODE_STDSKJ", "Get");
                    if (codeForm != null)
                    {
                        pan_detail.Controls.Clear();
                        codeForm.Dock = DockStyle.Fill;
                        pan_detail.Controls.Add(codeForm);
                    }
                    lab_header.Text = "   " + cJTApplicationText.GetUserMessage("CODEADMIN") + " - " + node.NodeName;
                }
                else
                {
                    pan_detail.Controls.Clear();
                    lab_header.Text = "";
                }

            }
            else if (node.NodeType == "KONFIG")
            {
                // KONFIG categories map to their own setup forms; any unlisted category falls
                // through to the generic setup form at the end.
                if (node.ObjectCategory == "MAILSETUP")
                {
                    mailsetupform = new cJTMailSetup(activeconn);
                    mailsetupform.Dock = DockStyle.Fill;
                    mailsetupform.AutoScroll = true;
                    pan_detail.Controls.Clear();
                    pan_detail.Controls.Add(mailsetupform);
                    lab_header.Text = "   " + node.NodeName;
                }
                else if (node.ObjectCategory == "CUSTSETUP")
                {
                    if (custsetupform == null)
                    {
                        custsetupform = new cCustomerSetup(activeconn);
                        custsetupform.Dock = DockStyle.Fill;
                        custsetupform.AutoScroll = true;
                    }
                    else if (custsetupform != null)
                    {
                    }
                    pan_detail.Controls.Clear();
                    pan_detail.Controls.Add(custsetupform);
                    lab_header.Text = "   " + node.NodeName;
                }
                else if (node.ObjectCategory == "DBSETUP")
                {
                    if (dbsetupform == null)
                    {
                        dbsetupform = new cJTDBSetup();
                        dbsetupform.Dock = DockStyle.Fill;
                        dbsetupform.AutoScroll = true;
                    }
                    else if (dbsetupform != null)
                    {
                    }
                    pan_detail.Controls.Clear();
                    pan_detail.Controls.Add(dbsetupform);
                    lab_header.Text = "   " + node.NodeName;
                }
                else if (node.ObjectCategory == "JTMT")
                {
                    if (jtmsetupform == null)
                    {
                        jtmsetupform = new cJTMaltallSetup(activeconn, node, "JTMT", "Get");
                        jtmsetupform.Dock = DockStyle.Fill;
                        jtmsetupform.AutoScroll = true;
                    }
                    else if (jtmsetupform != null)
                    {
                    }
                    pan_detail.Controls.Clear();
                    pan_detail.Controls.Add(jtmsetupform);
                    lab_header.Text = "   " + node.NodeName;
                }
                else if ((node.ObjectCategory == "QUAL" ) || (node.ObjectCatType == "KONFIG_QUAL") )
                {
                    if (qualsetupform == null)
                    {
                        qualsetupform = new cQualificationsForm(activeconn, node, "QUAL", "Get");
                        qualsetupform.Dock = DockStyle.Fill;
                        qualsetupform.AutoScroll = true;
                    }
                    else if (qualsetupform != null)
                    {
                    }
                    pan_detail.Controls.Clear();
                    pan_detail.Controls.Add(qualsetupform);
                    lab_header.Text = "   " + node.NodeName;
                }
                else if (node.ObjectCategory == "MDSKJEMA")
                {
                    if (mdskjsetupform == null)
                    {
                        mdskjsetupform = new cMaleDSchemaForm(activeconn, node, node.ObjectCategory, "Get");
                        mdskjsetupform.Dock = DockStyle.Fill;
                        mdskjsetupform.AutoScroll = true;
                    }
                    else if (mdskjsetupform != null)
                    {
                    }
                    pan_detail.Controls.Clear();
                    pan_detail.Controls.Add(mdskjsetupform);
                    lab_header.Text = "   " + node.NodeName;
                }
                else if (node.ObjectCategory == "DBJOBS")
                {
                    if (dbjsetupform == null)
                    {
                        dbjsetupform = new cDBJobsForm(activeconn, node, node.ObjectCategory, "Get");
                        dbjsetupform.Dock = DockStyle.Fill;
                        dbjsetupform.AutoScroll = true;
                    }
                    else if (dbjsetupform != null)
                    {
                    }
                    pan_detail.Controls.Clear();
                    pan_detail.Controls.Add(dbjsetupform);
                    lab_header.Text = "   " + node.NodeName;
                }
                else
                {
                    // The generic setup form is built from ObjectCatType and stored in codeForm,
                    // which is what Save's KONFIG fallback writes.
                    codeForm = new cJTSetupForm(activeconn, node.ObjectCatType);
                    if (codeForm != null)
                    {
                        pan_detail.Controls.Clear();
                        codeForm.Dock = DockStyle.Fill;
                        codeForm.Location = new Point(0, 0);
                        pan_detail.Controls.Add(codeForm);
                    }
                    lab_header.Text = "   " + cJTApplicationText.GetUserMessage("CODEADMIN") + " - " + node.NodeName;

                }
            }
            // Recorded after every branch so the next call compares against this node and Save
            // knows which form to write.
            nodeLast = node;
            s_lastForm = node.ObjectCategory;
            // Reattached in the constructor's order so the docking layout is rebuilt the same way.
            pan_header.Controls.Add(lab_header);
            this.Controls.Add(pan_detail);
            this.Controls.Add(pan_header);
        }

        /// <summary>PerformEvent
        /// 
        /// </summary>
        public void PerformEvent(string s_event)
        {
            // Delete and ChangePWD act on the user form held in userForm, which stays set after
            // other node types are selected; with no user form created yet nothing happens.
            if (s_event == "Delete")
            {
                if (userForm != null)
                {
                    userForm.Delete();
                }
            }
            else if (s_event == "ChangePWD")
            {
                if (userForm != null)
                {
                    userForm.ChangePassword();
                }
            }
            else if (s_event != null && s_event.Length > 3 && s_event.Substring(0, 3) == "New")
            {
                // Only the database owner may create users or profiles; the names are compared
                // upper-cased, and anyone else gets a warning that names the owner. Events need
                // more than three characters, so a bare "New" is ignored.
                if (cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper())
                {
                    // Set before the form is built so a following Save writes the new form rather
                    // than the selected node's form.
                    b_newuser = true;
                    // Pending edits from the previously selected node are offered for saving
                    // before the detail panel is emptied.
                    AskSaveChanges();
                    pan_detail.Controls.Clear();
                    string s_newtype = string.Empty;
                    if (s_event == "New_User")
                    {
                        s_newtype = "B";
                        lab_header.Text = cJTApplicationText.GetUserMessage("NEWUSER");
                    }
                    else if (s_event == "New_Profile")
                    {
                        s_newtype = "P";
                        lab_header.Text = cJTApplicationText.GetUserMessage("NEWPROFILE");
                    }
                    // Only New_User and New_Profile set a type; any other event starting with New
                    // leaves an empty detail panel while new-user mode stays on.
                    if (s_newtype != string.Empty)
                    {
                        // A new user form has no tree node and uses the "New" job event; its
                        // profile-change event is forwarded like that of forms built from the
                        // tree.
                        userForm = new cUserForm(activeconn, null, s_newtype, "New");
                        userForm.jtuserprofilechanged += new System.EventHandler(userForm_jtuserprofilechanged);
                        userForm.Dock = DockStyle.Fill;
                        pan_detail.Controls.Add(userForm);
                    }
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("WARNINGNEWUSER", cStartData.DBOwner.ToUpper()));
                }
            }

        }

        private void userForm_jtuserprofileadded(object sender, EventArgs e)
        {
            if (jtadminpanelchanged != null)
            {
                jtadminpanelchanged(sender, e);
            }
        }

        /// <summary>
        /// Passes the child form's event on to the panel's subscribers with the original sender,
        /// and skips the call when nobody has subscribed.
        /// </summary>
        private void userForm_jtuserprofilechanged(object sender, EventArgs e)
        {
            if (jtadminpanelchanged != null)
            {
                jtadminpanelchanged(sender, e);
            }
        }

        /// <summary>AskSaveChanges
        /// 
        /// </summary>
        private void AskSaveChanges()
        {
            // Nothing is asked before any node has been shown.
            if (nodeLast != null)
            {
                string ssave;
                // For code nodes a cCodeForm answers Save, Cancel, Reset, NotChanged or Null; only
                // Save (write) and Reset (roll back and clear) act, the other answers leave the
                // data as it is. Other code forms go through SaveChanges, where every answer
                // except Save rolls back and clears the dataset.
                if ((nodeLast.NodeType == "KODER" || nodeLast.NodeType == "ISYKODER") && codeForm != null)
                {
                    if (codeForm.Name == "cCodeForm")
                    {
                        ssave = ((cCodeForm)codeForm).AskSaveChanges(true);
                        if (ssave == "Save")
                        {
                            codeForm.Save();
                        }
                        else if (ssave == "Reset")
                        {
                            activeconn.Rollback();
                            codeForm.FormDataSet.Clear();
                        }
                    }
                    else
                    {
                        string ss = codeForm.SaveChanges(true);
                        if (ss == "Save")
                        {
                            codeForm.Save();
                        }
                        else
                        {
                            activeconn.Rollback();
                            if (codeForm.FormDataSet != null)
                                codeForm.FormDataSet.Clear();
                        }
                    }
                }
                else if (nodeLast.NodeType == "BRUKERE" && userForm != null)
                {
                    // Only the database owner is asked about user changes; for anyone else pending
                    // user edits are always rolled back and cleared, matching Save, which refuses
                    // user updates from non-owners.
                    if (cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper())
                    {
                        ssave = userForm.AskSaveChanges(true);
                        if (ssave == "Save")
                        {
                            userForm.Save();

                        }
                        else
                        {
                            activeconn.Rollback();
                            userForm.FormDataSet.Clear();
                        }
                    }
                    else
                    {
                        activeconn.Rollback();
                        userForm.FormDataSet.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when a code form or user form reports success; for the dedicated
        /// KONFIG setup forms their Save is called but the result stays false. New-user mode is
        /// checked first, ahead of the last node's type.
        /// </summary>
        internal bool Save()
        {
            bool b_ok = false;
            if (b_newuser)
            {
                if (userForm != null)
                {
                    b_ok = userForm.Save();
                }
            }
            else if (nodeLast.NodeType == "KODER" || nodeLast.NodeType == "ISYKODER")
            {
                if (codeForm != null)
                    b_ok = codeForm.Save();
            }
            else if (nodeLast.NodeType == "KONFIG")
            {
                if (nodeLast.ObjectCategory == "MAILSETUP" && mailsetupform != null)
                {
                    mailsetupform.Save();
                }
                else if (nodeLast.ObjectCategory == "CUSTSETUP" && custsetupform != null)
                {
                    custsetupform.Save();
                }
                else if (nodeLast.ObjectCategory == "MDSKJEMA" && mdskjsetupform != null)
                    mdskjsetupform.Save();
                else if ((nodeLast.ObjectCategory == "QUAL" || nodeLast.ObjectCatType == "KONFIG_QUAL") && qualsetupform != null)
                    qualsetupform.Save();
                else if (nodeLast.ObjectCategory == "DBJOBS" && dbjsetupform != null)
                    dbjsetupform.Save();
                else if (nodeLast.ObjectCategory == "JTMT" && jtmsetupform != null)
                    jtmsetupform.Save();
                else if (nodeLast.ObjectCategory == "DBSETUP")
                {
                    // The database page only shows the connection: there is nothing to save.
                }
                else if (codeForm != null)
                {
                    b_ok = codeForm.Save();
                }
            }
            else if (nodeLast.NodeType == "BRUKERE")
            {
                // Same owner check as in PerformEvent: non-owners get a warning naming the owner
                // and false is returned.
                if (cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper())
                {
                    b_ok = userForm.Save();
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("WARNINGUPDUSER", cStartData.DBOwner.ToUpper()));
                }
            }
            else if (codeForm != null)
            {
                b_ok = codeForm.Save();
            }

            return b_ok;
        }

        /// <summary>
        /// Editor for one code table: a master grid and, for some categories, a detail grid in a
        /// group box, all bound to the form's dataset. Edits are flushed by PostData, saved by Save
        /// inside a transaction, and the unsaved-change prompt is handled by AskSaveChanges.
        /// </summary>
        private class cCodeForm : cForm
        {
            /// <summary>
            /// Marks deleted grid rows so they count as pending changes next to DataSet.HasChanges;
            /// cleared by a successful Save or once AskSaveChanges has found changes.
            /// </summary>
            private bool b_gridviewisdirty = false;

            private JTDBConn.cDBConn activeconn;
            private DataSet ds_object;
            /// <summary>
            /// Every grid whose pending edits PostData must flush; the master grid is always first,
            /// then the detail grid when one exists.
            /// </summary>
            private ArrayList a_detgrids;
            private string s_codetype;
            private cJTDetailGridControl gridC_master;
            private cJTDetailGridControl gridC_detail;
            private cJTGroupControl grp;

            public cCodeForm(JTDBConn.cDBConn conn, WELDEBEX.cNodeType jtnode, string s_category, string s_jobevent)
                : base(conn, jtnode, s_category, s_jobevent)
            {
                this.activeconn = conn;
                this.FormObjectID = jtnode.NodeCode;
                string f_id = jtnode.NodeCode;
                this.a_detgrids = new ArrayList();
                // Data is loaded by node type before the grids are built, since the grids receive
                // the form's dataset by reference; s_codetype keeps the type so the table can be
                // reloaded after a reset to defaults.
                dbval_object.GetData(jtnode.NodeType);
                this.s_codetype = jtnode.NodeType;
                ds_object = this.FormDataSet;
                grp = new cJTGroupControl();
                grp.Left = 10;
                grp.Top = 50;
                grp.Width = 840;
                grp.Height = 410;
                grp.Text = " " + cJTApplicationText.GetMenuText("CODESFOR") + " " + jtnode.NodeName;
                DevExpress.XtraEditors.XtraUserControl ctrl = new DevExpress.XtraEditors.XtraUserControl();
                gridC_master = new cJTDetailGridControl(activeconn, ref ds_object, f_id, s_category, "", s_category, false, 815, false, ref ctrl);
                gridC_master.Dock = DockStyle.Fill;
                gridC_master.DBValObject = dbval_object;
                gridC_master.jtgridrowchanged += new System.EventHandler(gridC_master_jtgridrowchanged);
                gridC_master.jttoolbarclicked += new EventHandler(gridC_master_jttoolbarclicked);
                ctrl.Left = 10;
                ctrl.Top = 30;
                ctrl.Width = 820;
                ctrl.Height = 370;

                a_detgrids.Add(gridC_master);

                // Some categories get a detail table: any type starting with KODE_UTYP uses
                // KODE_UTYPD, KODE_FS uses KODE_FSDET, KODE_FIRMA uses KODE_FIRMAD, KODE_KVSKJ
                // uses KODE_KVITT, and KODE_PERS and KODE_KONTO get one only for customer ids 1000
                // and 2001. Every other category shows the master grid alone.
                string s_detcategory = "";
                if (s_category.StartsWith("KODE_UTYP"))
                {
                    s_detcategory = "KODE_UTYPD";
                }
                else if (s_category == "KODE_PERS" &&
                            (cStartData.CustomerID == "1000" || cStartData.CustomerID == "2001"))
                {
                    // Qualification is missing on Persons in administration
                    s_detcategory = "PERSON_QUAL";
                }
                else if (s_category == "KODE_KONTO" &&
                        (cStartData.CustomerID == "1000" || cStartData.CustomerID == "2001"))
                {
                    // artikkel /kontonummer - 150 kontoer pr person
                    s_detcategory = "KODE_KONTOPERS";
                }
                else if (s_category == "KODE_FS")
                {
                    s_detcategory = "KODE_FSDET";
                }
                else if (s_category == "KODE_FIRMA")
                {
                    s_detcategory = "KODE_FIRMAD";
                }
                else if (s_category == "KODE_KVSKJ")
                {
                    s_detcategory = "KODE_KVITT";
                }

                // With a detail grid the master host shrinks to 345 and the detail host is placed
                // 15 below it with the same size. Example: top 30 gives detail top 30 + 345 + 15 =
                // 390 and group height 390 + 345 + 10 = 745, but the group is docked Fill, so its
                // parent sets the final size.
                if (s_detcategory.Length > 0)
                {
                    ctrl.Height = 345;
                    ctrl.Dock = DockStyle.Fill;
                    DevExpress.XtraEditors.XtraUserControl ctrldet = new DevExpress.XtraEditors.XtraUserControl();
                    // The detail grid is given the master grid's binding source and the master
                    // category in addition to its own category.
                    gridC_detail = new cJTDetailGridControl(activeconn, ref ds_object, f_id, s_detcategory, "", s_detcategory, false, 815, false, ref ctrldet, gridC_master.GridBindingSource, s_category);
                    gridC_detail.Dock = DockStyle.Fill;
                    gridC_detail.DBValObject = dbval_object;
                    ctrldet.Left = ctrl.Left;
                    ctrldet.Top = ctrl.Top + ctrl.Height + 15;
                    ctrldet.Width = ctrl.Width;
                    ctrldet.Height = ctrl.Height;
                    ctrldet.Dock = DockStyle.Bottom;
                    a_detgrids.Add(gridC_detail);
                    grp.Controls.Add(ctrl);
                    grp.Controls.Add(ctrldet);
                    grp.Dock = DockStyle.Fill;
                    grp.Height = ctrldet.Top + ctrldet.Height + 10;
                }
                else
                {
                    ctrl.Dock = DockStyle.Fill;
                    grp.Dock = DockStyle.Fill;
                    grp.Controls.Add(ctrl);
                }

                // Categories holding longer text get taller rows: 60 for KODE_BESL, KODE_RKON and
                // KODE_RSAN, 90 for KODE_KPI and KODE_DL. These casts expect the master view to be
                // a GridView.
                if (s_category == "KODE_BESL" || s_category == "KODE_RKON" || s_category == "KODE_RSAN")
                {
                    ((DevExpress.XtraGrid.Views.Grid.GridView)gridC_master.MainView).RowHeight = 60;
                }
                if (s_category == "KODE_KPI" || s_category == "KODE_DL")
                {
                    ((DevExpress.XtraGrid.Views.Grid.GridView)gridC_master.MainView).RowHeight = 90;
                }
                // Budget codes are grouped ascending by column aar; the EndGrouping handler is
                // attached first so the initial grouping and every later regroup expand all
                // groups. For KODE_PERS, column auto width is turned off so columns keep their own
                // widths instead of being squeezed to the view.
                if (s_category == "KODE_BUD")
                {
                    if (gridC_master.MainView != null)
                    {
                        ((DevExpress.XtraGrid.Views.Grid.GridView)gridC_master.MainView).EndGrouping += new System.EventHandler(this.cCodeForm_EndGrouping);
                    }
                    gridC_master.GroupByColumn("aar", DevExpress.XtraGrid.ColumnGroupInterval.Default, DevExpress.Data.ColumnSortOrder.Ascending);
                }
                else if (s_category == "KODE_PERS")
                {
                    ((DevExpress.XtraGrid.Views.Grid.GridView)gridC_master.MainView).OptionsView.ColumnAutoWidth = false;
                }
                this.Controls.Add(grp);
            }

            private void gridC_detail_jttoolbarclicked(object sender, System.EventArgs e)
            {
                WELDEBEX.cJTEventArgs evt = (WELDEBEX.cJTEventArgs)e;
                if (evt.EventType.IndexOf("EditMatrices") > -1)
                {
                    WELDEBEX.cNodeType jn = gridC_detail.FocusedRowNode;
                    if (jn.NodeRow != null && jn.NodeRow["fieldtype"].ToString() == "COMBOBOX")
                    {
                    }
                }
                else
                {
                    // Reports a warning to save the master first when any row in the first table
                    // of the data object is not Unchanged.
                    if (dbval_object.DSObject.HasChanges())
                    {
                        bool b_changes = false;
                        foreach (DataRow row in dbval_object.DSObject.Tables[0].Rows)
                        {
                            if (row.RowState != DataRowState.Unchanged)
                            {
                                b_changes = true;
                            }
                        }
                        if (b_changes)
                        {
                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SAVEMASTER"));
                        }
                    }
                }
            }

            /// <summary>
            /// Handles toolbar events named ResetToDefault_&lt;table&gt;. The table name is the
            /// text after the first underscore: "ResetToDefault_abc" gives "abc". Nothing happens
            /// unless IsNotDevelopmentDB returns true for the connection; any exception is shown as
            /// a message.
            /// </summary>
            private void gridC_master_jttoolbarclicked(object sender, System.EventArgs e)
            {
                try
                {
                    FDVSQL.cJTEventArgs evt = (FDVSQL.cJTEventArgs)e;
                    if (evt.EventType.IndexOf("ResetToDefault") > -1)
                    {
                        int i = evt.EventType.IndexOf("_");
                        if (i > 0)
                        {
                            string s_tablename = evt.EventType.Substring(i + 1);
                            if (cStartData.IsNotDevelopmentDB(activeconn))
                            {
                                string s_popupanswer;
                                // When the table has rows and the user answers Yes, all of them
                                // are deleted and saved. With no rows nobody is asked, and after a
                                // No the rows stay, but in every case the default script below
                                // still runs.
                                if (ds_object.Tables[s_tablename].Rows.Count > 0)
                                {
                                    s_popupanswer = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("RESETTODEFAULTWARNING"), cStartData.JTAppMainName);
                                    if (s_popupanswer == "Yes")
                                    {
                                        foreach (DataRow row in ds_object.Tables[s_tablename].Rows)
                                        {
                                            row.Delete();
                                        }
                                        dbval_object.Save();
                                    }
                                }

                                WELDEBEX.cJTDBUpdate dbup;
                                // A separate update object is opened with the stored user,
                                // password and database name; only when it reports OK is the text
                                // file named after the table executed and the code table reloaded.
                                dbup = new WELDEBEX.cJTDBUpdate(cStartData.JTUser, cStartData.JTPwd, cStartData.JTDBName);
                                if (dbup.DBStatus == "OK")
                                {
                                    dbup.ExecuteTextFile(s_tablename);
                                    dbval_object.GetData(this.s_codetype);
                                }
                            }
                        }
                    }
                }
                catch (Exception r)
                {
                    cUserMessage.ShowMessage(r.Message);
                }
            }

            private void gridC_master_jtgridrowchanged(object sender, System.EventArgs e)
            {
                try
                {
                    FDVSQL.cJTEventArgs evt = (FDVSQL.cJTEventArgs)e;
                    // A deleted row marks the form dirty, because AskSaveChanges must still see
                    // the deletion as a change.
                    if (evt.EventType == "RowDeleted")
                    {
                        this.b_gridviewisdirty = true;
                    }
                    QuadaNix.cDetPanel gridpnl = this.gridC_master.GridControlDetPanel;
                    if (gridpnl != null)
                    {
                        if (gridpnl.RTFEditRibbonFields != null)
                        {
                            // EventParameter holds the newly focused row handle and
                            // EventParameter2 the previous one; -1 means no row, so a step is
                            // skipped when its handle is -1.
                            int rowhandle = Convert.ToInt32(((FDVSQL.cJTEventArgs)e).EventParameter);
                            int oldrowhanle = Convert.ToInt32(((FDVSQL.cJTEventArgs)e).EventParameter2);
                            // Add text and richedit ribbon to the dataset (if not already exist)
                            for (int i = 0; i < gridpnl.RTFEditRibbonFields.Count; i++)
                            {
                                // Each field is unique, has it's own richedit ribbon
                                cJTRichEditControlRibbon redit = (cJTRichEditControlRibbon)gridpnl.RTFEditRibbonFields[i];
                                // The following methods will create the dataset, because the table
                                // is already added to the dataset.
                                // 1. Get the existing data
                                if (oldrowhanle > -1)
                                {
                                    // 1. Begin transaction for save
                                    formactiveconn.BeginTransaction();
                                    // 2. Copy data from ribbun to dataset
                                    PostRTFFormat(redit, oldrowhanle);
                                    // 3. Save the rtf field (from dataset) if changed or new row
                                    SaveRTFText(redit, oldrowhanle);
                                }
                                if (rowhandle > -1)
                                {
                                    // 4. Copy the new data to ribbon
                                    GetOneRTFFieldData(redit, rowhandle, "-1");
                                }
                            }
                        }
                    }
                }
                catch (Exception r)
                {
                    cUserMessage.ShowMessage(r.Message);
                }
            }

            /// <summary>
            /// Expands every group after a regroup so budget rows stay visible instead of
            /// collapsing under their year headers.
            /// </summary>
            private void cCodeForm_EndGrouping(object sender, EventArgs e)
            {
                ((DevExpress.XtraGrid.Views.Grid.GridView)sender).ExpandAllGroups();
            }

            private void dgr_detail_jtdatagridviewsortchanged(object sender, System.EventArgs e)
            {
                // Edits are flushed before the change check; any answer other than Save, including
                // Cancel, rolls the connection back.
                PostData();

                if (this.FormDataSet.HasChanges() || b_gridviewisdirty)
                {
                    if (AskSaveChanges(true) == "Save")
                    {
                        Save();
                    }
                    else
                    {
                        this.activeconn.Rollback();
                    }
                }

            }

            private void dgr_jtdatagridviewrowdeleted(object sender, System.EventArgs e)
            {
                this.b_gridviewisdirty = true;
            }

            public override bool Save()
            {
                bool b_ok = true;
                string ss = "OK";
                try
                {
                    // Saving needs update privilege on koder; without it the user gets a message
                    // and false is returned.
                    if (cStartData.CheckUpdatePriv("koder"))
                    {
                        // The transaction is opened before PostData and the data object's Save, so
                        // all table writes commit or roll back together.
                        this.activeconn.BeginTransaction();
                        PostData();
                        ss = dbval_object.Save();
                    }
                    else
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                        b_ok = false;
                    }
                    if (ss != "OK")
                    {
                        b_ok = false;
                        activeconn.Rollback();
                        cUserMessage.ShowMessage(ss);
                    }
                    else
                    {
                        // Commit and clearing the dirty flag happen only when the data object
                        // reports "OK". Any other result is shown to the user and the transaction
                        // is rolled back.
                        activeconn.Commit();
                        this.b_gridviewisdirty = false;
                    }
                }
                catch (JTDBConn.cDBException edb)
                {
                    // Database errors roll back and show their message; any other exception goes
                    // to the general handler and returns false.
                    activeconn.Rollback();
                    b_ok = false;
                    cUserMessage.ShowMessage(edb.JTMessage);
                }
                catch (Exception e)
                {
                    b_ok = false;
                    cUserMessage.ExceptionHandling(e);
                }
                return b_ok;
            }

            /// <summary>
            /// First each grid commits its own pending cell edits, then EndCurrentEdit is called
            /// for every table's binding, so HasChanges and Save see rows that were still being
            /// edited.
            /// </summary>
            private void PostData()
            {
                string s_tablename;
                for (int i = 0; i < a_detgrids.Count; i++)
                {
                    ((cJTDetailGridControl)a_detgrids[i]).PostDataChanges();
                }
                for (int i = 0; i < this.FormDataSet.Tables.Count; i++)
                {
                    s_tablename = this.FormDataSet.Tables[i].TableName.ToString();
                    this.BindingContext[this.FormDataSet, s_tablename].EndCurrentEdit();
                }
            }

            /// <summary>
            /// Returns Null without a dataset, NotChanged when nothing is pending, otherwise Save
            /// for Yes, Cancel for Cancel and Reset for any other answer; with b_ask false no
            /// question is asked and Save is returned. On an exception its message is returned
            /// instead.
            /// </summary>
            internal string AskSaveChanges(bool b_ask)
            {
                string savechanges;
                try
                {
                    if (FormDataSet != null)
                    {
                        PostData();
                        if (FormDataSet.HasChanges() || this.b_gridviewisdirty)
                        {
                            // The dirty flag is cleared as soon as changes are found, before the
                            // user answers, so a second call after a Cancel only reports what the
                            // dataset itself still holds.
                            b_gridviewisdirty = false;
                            string ss = "Yes";
                            if (b_ask)
                            {
                                ss = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKSAVE"), cStartData.JTFormTitle);
                            }
                            if (ss == "Yes")
                            {
                                savechanges = "Save";
                            }
                            else if (ss == "Cancel")
                            {
                                savechanges = "Cancel";
                            }
                            else
                            {
                                savechanges = "Reset";
                            }
                        }
                        else
                        {
                            savechanges = "NotChanged";
                        }
                    }
                    else
                    {
                        savechanges = "Null";
                    }
                }
                catch (Exception e)
                {
                    savechanges = e.Message;
                    cUserMessage.ExceptionHandling(e);
                }
                return savechanges;
            }

        }
    }
}
