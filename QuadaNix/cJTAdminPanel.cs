/*
 * Hosts the administration pages that are picked from a navigation tree. UpdateFromTree reads the
 * chosen node's NodeType, ObjectCategory and ObjectCatType. It first offers to save edits on the
 * previously shown node, then builds or reuses the matching form and docks it under a header
 * label. The panel keeps shared state for the calls that follow: nodeLast, s_lastForm, b_newuser
 * and the form fields. PerformEvent sends toolbar actions to the user form and starts new users or
 * profiles. Save uses that state to pick which form to save. The nested cCodeForm edits code
 * tables in a master grid with an optional detail grid, saving inside a database transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using FDVLib;
using FDVSQL;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using QuadaNix.PeriodicTask.View;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// Holds a fixed 60-pixel header with a bold title label above a scrolling detail panel, and
    /// swaps the detail content each time the tree selection changes.
    /// </summary>
    public class cJTAdminPanel : cJTPanelControl
    {     
        /// <summary>
        /// Database handler shared with every form built here; AskSaveChanges rolls it back when
        /// edits are thrown away.
        /// </summary>
        private DatabaseHandler activeconn;
        private cUserForm userForm;
        private cJTMailSetup mailsetupform;
        private cCustomerSetup custsetupform;
        private cJTDBSetup dbsetupform;        
        private cJTMaltallSetup jtmsetupform;
        private cQualificationsForm qualsetupform;
        private cMaleDSchemaForm mdskjsetupform;
        private cDBJobsForm dbjsetupform;
        /// <summary>
        /// The form fields below are created on first use and kept, so most pages keep their state
        /// between visits; mailsetupform and codeForm are mostly rebuilt each time.
        /// </summary>
        private TabPriv tabprivform;
        private UserAccessForObjects userAccessForObjects;
        private WorkOrderSetup workOrderSetup;
        /// <summary>
        /// The node shown last; AskSaveChanges and Save both work on this node, not on the one
        /// being selected.
        /// </summary>
        private cNodeType nodeLast;
        private cJTPanelControl pan_header;
        private cJTLabel lab_header;
        private cJTPanelControl pan_detail;
        /// <summary>
        /// Current code, setup or archive form. Several branches of UpdateFromTree put different
        /// cForm subclasses here, and AskSaveChanges and Save act on whichever one was set last.
        /// </summary>
        private cForm codeForm;
        private ParagraphEditor paragraphEditor;
        private ZenriVel.View.RentalPriceListView priceListControl;
        /// <summary>
        /// True only between a "New..." event in PerformEvent and the next UpdateFromTree; while it
        /// is set, Save writes through userForm whatever nodeLast says.
        /// </summary>
        private bool b_newuser;
        /// <summary>
        /// ObjectCategory of the last shown node; it starts as "Init" so that the first call always
        /// counts as a change of category.
        /// </summary>
        private string s_lastForm;
        /// <summary>
        /// Raised again, with the original sender, whenever the user form reports a changed user or
        /// profile.
        /// </summary>
        public event EventHandler jtadminpanelchanged;

        public cJTAdminPanel(DatabaseHandler conn)
        {
            // Stores the connection for every form the panel builds later; the panel itself never
            // opens or closes it.
            activeconn = conn;
            this.AutoScroll = true;
            pan_header = new cJTPanelControl();
            pan_header.Height = 60;
            pan_header.Dock = DockStyle.Top;
            lab_header = new cJTLabel();
            lab_header.Height = 60;
            lab_header.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            lab_header.Location = new Point(10, 10);
            lab_header.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
            pan_header.Controls.Add(lab_header);
            pan_detail = new cJTPanelControl();
            pan_detail.Dock = DockStyle.Fill;
            pan_detail.AutoScroll = true;
            // The placeholder never equals a real category, so the first UpdateFromTree clears
            // pan_detail and builds a fresh user form.
            s_lastForm = "Init";
            // Detail is added before header: under WinForms docking order, the top-docked header
            // then claims its strip and the fill-docked detail takes the rest.
            this.Controls.Add(pan_detail);
            this.Controls.Add(pan_header);
        }

        /// <summary>
        /// Shows the page for node. Header and detail are detached during the swap and re-added at
        /// the end in the same order the constructor uses.
        /// </summary>
        public void UpdateFromTree(cNodeType node)
        {
            pan_header.Controls.Remove(lab_header);
            this.Controls.Remove(pan_detail);
            this.Controls.Remove(pan_header);

            // Any pending new-user state is dropped, so after this call Save follows nodeLast
            // again.
            b_newuser = false;
            // Unsaved edits are checked only when a different node code is chosen; picking the
            // same node again keeps edits pending. On the first call nodeLast is null and nothing
            // is asked.
            if (nodeLast != null && node.NodeCode != nodeLast.NodeCode)
            {
                AskSaveChanges();
            }

            // Example: going from a user ("B") to a profile ("P") clears the panel, while going
            // between two users keeps the current content until the branch below replaces it.
            if (s_lastForm != node.ObjectCategory)
            {
                pan_detail.Controls.Clear();
            }
            if (node.NodeType == "BRUKERE")
            {
                if (node.ObjectCategory == "B" || node.ObjectCategory == "P")
                {
                    // The user form is rebuilt when its category changes, for example from "B" to
                    // "P"; for another node of the same category it only reloads that node's data.
                    if (userForm == null || s_lastForm != node.ObjectCategory)
                    {
                        userForm = new cUserForm(activeconn, node, node.ObjectCategory, "Get");
                        userForm.jtuserprofilechanged += userForm_jtuserprofilechanged;
                        userForm.Dock = DockStyle.Fill;
                        userForm.AutoScroll = true;
                    }
                    else if (userForm != null && node.NodeCode != nodeLast.NodeCode)
                    {
                        userForm.GetData(node.NodeCode);
                    }
                    // update profile or user
                    if (node.ObjectCategory == "B")
                    {
                        // A user whose first t11bruker row has a value in profil is shown as tied
                        // to a profile; an empty value shows a single user. The data set must hold
                        // at least one row.
                        if (userForm.FormDataSet.Tables["t11bruker"].Rows[0]["profil"].ToString() != null &&
                            userForm.FormDataSet.Tables["t11bruker"].Rows[0]["profil"].ToString() != String.Empty)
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
                    // The object id is set again after the add so that UpdateData works on the
                    // selected node, including when the form was only reloaded.
                    userForm.Objectid = node.NodeCode;
                    userForm.UpdateData();
                    lab_header.Text = "   " + node.NodeName;
                }
                else
                {
                    lab_header.Text = "";
                }
            }
            // Koder
            else if (((node.NodeType == "KODER") && !node.ObjectCatType.StartsWith("ISYKODE")) ||
                        ((node.NodeType == "ISYKODER") && node.ObjectCatType.StartsWith("KODE")))
            {
                // These condition-style code types get a fresh cConditionList, and codeForm is
                // replaced; a later AskSaveChanges therefore sees only this new instance. The same
                // node picked again while its list is shown keeps the list and its pending edits.
                if (node.ObjectCatType == "KODE_TELL" || node.ObjectCatType == "KODE_MAL" || node.ObjectCatType == "KODE_MT" ||
                    node.ObjectCatType == "KODE_TILS" || node.ObjectCatType == "KODE_KONSEPT" || node.ObjectCatType == "KODE_TMS")
                {
                    // nodeLast is read only after codeForm is known to sit in pan_detail. That can
                    // only happen after an earlier UpdateFromTree, and every such call ends by
                    // setting nodeLast.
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
                    // Areas are reloaded from the database on every visit; unsaved edits on the
                    // old form were already handled by AskSaveChanges above.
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
                    // cObjectForm edits the single leaparam row with id 1, so that row is inserted
                    // first if the table lacks it.
                    if (HelpClasses.GetDBInt("select count(*) from leaparam where leaparam_id = 1") == 0)
                        HelpClasses.RunInsertCommand("insert into leaparam (leaparam_id) values (1)");

                    codeForm = new cObjectForm(activeconn, node, "LEAPARAM", "Get");
                    // The IsDisposed check keeps a form that disposed itself during construction
                    // out of the panel.
                    if (codeForm != null && !codeForm.IsDisposed)
                    {
                        pan_detail.Controls.Clear();
                        codeForm.Dock = DockStyle.Fill;
                        pan_detail.Controls.Add(codeForm);
                    }
                    lab_header.Text = "   " + cJTApplicationText.GetUserMessage("CODEADMIN") + " - " + node.NodeName;
                }
                else if ((node.ObjectCategory == "KODE_PRISLISTE") || (node.ObjectCatType == "KODE_PRISLISTE"))
                {
                    // The rental price list is built once and kept. Later visits show the same
                    // instance with a fixed "Prisliste" title.
                    if (priceListControl == null)
                    {
                        priceListControl = new ZenriVel.View.RentalPriceListView();
                    }
                    if (priceListControl != null && !priceListControl.IsDisposed)
                    {
                        pan_detail.Controls.Clear();
                        priceListControl.Dock = DockStyle.Fill;
                        pan_detail.Controls.Add(priceListControl);
                    }
                    lab_header.Text = "Prisliste";
                }
                else if ((node.ObjectCategory == "KODE_TA") || (node.ObjectCatType == "KODE_TA"))
                {
                    // The TA overrides go on node_ta, the value returned by CopyNode; node itself
                    // is what is stored in nodeLast at the end.
                    cNodeType node_ta = cNodeType.CopyNode(node);
                    node_ta.ObjectCategory = "TA";
                    node_ta.ObjectCatType = "KODE_TA";
                    codeForm = new cTextArchiveForm(activeconn, node_ta);
                    if (codeForm != null)
                    {
                        pan_detail.Controls.Clear();
                        codeForm.Dock = DockStyle.Fill;
                        pan_detail.Controls.Add(codeForm);
                    }
                    lab_header.Text = "   " + cJTApplicationText.GetUserMessage("CODEADMIN") + " - " + node_ta.NodeName;
                }
                else if ((node.ObjectCatType != null) && (node.ObjectCatType.Length > 4) && (node.ObjectCatType.Substring(0, 5) == "KODE_"))
                {

                    // Generic KODE_ tables reuse the form while the table type stays the same.
                    // Example: going from one KODE_FS node to another only calls GetData with the
                    // new code; going to KODE_FIRMA builds a new cCodeForm.
                    if (codeForm == null || (codeForm != null && node.ObjectCatType != nodeLast?.ObjectCatType))
                    {
                        pan_detail.Controls.Clear();
                        codeForm = new cCodeForm(activeconn, node, node.ObjectCatType, "Get");
                        // AskSaveChanges relies on this name to recognise a cCodeForm and cast to
                        // it.
                        codeForm.Name = "cCodeForm";
                        codeForm.Dock = DockStyle.Fill;
                    }
                    else
                    {
                        codeForm.GetData(node.NodeCode);
                    }
                    pan_detail.Controls.Add(codeForm);
                    lab_header.Text = "   " + cJTApplicationText.GetUserMessage("CODEADMIN") + " - " + node.NodeName;
                }
                else
                {
                    pan_detail.Controls.Clear();
                    lab_header.Text = "";
                }
            }
            else if ((node.NodeType == "ISYKODER") || node.ObjectCatType.StartsWith("ISYKODE"))
            {
                // This branch also catches KODER nodes whose ObjectCatType starts with "ISYKODE",
                // since the branch above excludes them. Example: KODER with "ISYKODE_X" opens a
                // cISYCodeForm here.
                if ((node.ObjectCatType != null) && (node.ObjectCatType.StartsWith("ISYKODE_")))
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
                // Both standard task types and task procedures open the same ISY code form under
                // the fixed category "ISYKODE_STDSKJ", whatever their own cat type is.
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
                if (node.ObjectCategory == "MAILSETUP")
                {
                    // Mail setup is the one KONFIG page rebuilt on every visit; the pages below
                    // are created once and reused.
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
                    pan_detail.Controls.Clear();
                    pan_detail.Controls.Add(jtmsetupform);
                    lab_header.Text = "   " + node.NodeName;
                }
                else if (node.ObjectCategory == "QUAL" || node.ObjectCatType == "KONFIG_QUAL")
                {
                    if (qualsetupform == null)
                    {
                        qualsetupform = new cQualificationsForm(activeconn, node, "QUAL", "Get");
                        qualsetupform.Dock = DockStyle.Fill;
                        qualsetupform.AutoScroll = true;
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
                    pan_detail.Controls.Clear();
                    pan_detail.Controls.Add(dbjsetupform);
                    lab_header.Text = "   " + node.NodeName;
                }
                else if (node.ObjectCategory == "RELUSEROBJECTS")
                {
                    if (userAccessForObjects == null)
                    {
                        userAccessForObjects = new UserAccessForObjects();
                    }
                    pan_detail.Controls.Clear();
                    pan_detail.Controls.Add(userAccessForObjects);
                    lab_header.Text = "   " + node.NodeName;
                }
                else if (node.ObjectCategory == "WORKORDERSETUP")
                {
                    if (workOrderSetup == null)
                    {
                        workOrderSetup = new WorkOrderSetup();
                    }
                    else if (workOrderSetup != null)
                    {
                        // On later visits the work order page reloads its data instead of being
                        // rebuilt.
                        workOrderSetup.RefreshData();
                    }
                    pan_detail.Controls.Clear();
                    pan_detail.Controls.Add(workOrderSetup);
                    lab_header.Text = "   " + node.NodeName;
                }
                else if (node.ObjectCategory == "TABPRIV")
                {
                    if (tabprivform == null)
                    {
                        tabprivform = new TabPriv();
                        tabprivform.Dock = DockStyle.Fill;
                        tabprivform.AutoScroll = true;
                    }
                    else if (tabprivform != null)
                    {
                        tabprivform.UpdateData();
                    }
                    pan_detail.Controls.Clear();
                    pan_detail.Controls.Add(tabprivform);
                    lab_header.Text = "   " + node.NodeName;
                }
                else
                {
                    // Any other KONFIG category falls back to a generic setup form, built from
                    // ObjectCatType on every visit.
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
            else if (node.NodeType == "PARA_LEATYPE") {
                if (paragraphEditor == null) {
                    // The paragraph editor is created once; each visit only points it at the
                    // contract type in the node code.
                    paragraphEditor = new ParagraphEditor();
                }
                paragraphEditor.SetContractType(node.NodeCode);
                pan_detail.Controls.Clear();
                pan_detail.Controls.Add(paragraphEditor);
            }
            // Both values are recorded after the page is built, so the checks at the top of the
            // next call compare against this node.
            nodeLast = node;
            s_lastForm = node.ObjectCategory;
            pan_header.Controls.Add(lab_header);            
            this.Controls.Add(pan_detail);
            this.Controls.Add(pan_header);
        }

        /// <summary>
        /// Handles toolbar events by name. Delete and ChangePWD act on the current userForm, if
        /// any; names starting with "New" start a new user or profile.
        /// </summary>
        public void PerformEvent(string s_event)
        {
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
                // Only the database owner, compared without regard to case, may create users or
                // profiles; anyone else gets a warning and nothing changes.
                if (cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper())
                {
                    // The flag is set before AskSaveChanges so that a later Save goes to the new
                    // form, not to nodeLast's form.
                    b_newuser = true;
                    AskSaveChanges();
                    pan_detail.Controls.Clear();
                    string s_cat = String.Empty;
                    if (s_event == "New_User")
                    {
                        s_cat = "B";
                        lab_header.Text = cJTApplicationText.GetUserMessage("NEWUSER");
                    }
                    else if (s_event == "New_Profile")
                    {
                        s_cat = "P";
                        lab_header.Text = cJTApplicationText.GetUserMessage("NEWPROFILE"); 
                    }
                    // Other "New..." events leave the panel cleared with no form in it.
                    if (s_cat != String.Empty)
                    {
                        userForm = new cUserForm(activeconn, null, s_cat, "New");
                        userForm.jtuserprofilechanged += userForm_jtuserprofilechanged;
                        userForm.Dock = DockStyle.Fill;
                        pan_detail.Controls.Add(userForm);
                        return;
                    }
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("WARNINGNEWUSER", cStartData.DBOwner.ToUpper()));
                }
            }
        }

        void userForm_jtuserprofileadded(object sender, EventArgs e)
        {
            if (jtadminpanelchanged != null)
            {
                jtadminpanelchanged(sender, e);
            }
        }

        /// <summary>
        /// Forwards the user form's change notice so that listeners on the panel, such as the tree,
        /// can update.
        /// </summary>
        void userForm_jtuserprofilechanged(object sender, EventArgs e)
        {
            if (jtadminpanelchanged != null)
            {
                jtadminpanelchanged(sender, e);
            }
        }

        /// <summary>
        /// Offers to save edits on nodeLast's form before the display changes. It is used only for
        /// code nodes (KODER, ISYKODER) and user nodes (BRUKERE).
        /// </summary>
        private void AskSaveChanges()
        {
            if (nodeLast != null)
            {
                if (nodeLast.NodeType == "KODER" || nodeLast.NodeType == "ISYKODER")
                {
                    if (codeForm != null)
                    {
                        // For a cCodeForm only "Save" and "Reset" act; "Cancel", "NotChanged",
                        // "Null" or an error message leave the data as it is.
                        if (codeForm.Name == "cCodeForm")
                        {
                            string s_answer = ((cCodeForm)codeForm).AskSaveChanges(true);
                            if (s_answer == "Save")
                            {
                                codeForm.Save();
                            }
                            else if (s_answer == "Reset")
                            {
                                activeconn.Rollback();
                                codeForm.FormDataSet.Clear();
                            }
                        }
                        else
                        {
                            // Other code forms answer through SaveChanges; any answer other than
                            // "Save" rolls back and clears their data set.
                            if (codeForm.SaveChanges(true) == "Save")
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
                }
                else if (nodeLast.NodeType == "BRUKERE")
                {
                    if (userForm != null)
                    {
                        // Only the database owner is offered a save. For anyone else, user edits
                        // are rolled back and cleared without asking.
                        if (cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper())
                        {
                            if (userForm.AskSaveChanges(true) == "Save")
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
        }

        /// <summary>
        /// Saves the page in view and reports success. Except in new-user mode, it needs nodeLast,
        /// so UpdateFromTree must have run at least once.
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
                // Only the JTMT page and the generic setup form pass their result into b_ok; for
                // the other named KONFIG pages this method returns false.
                if (nodeLast.ObjectCategory == "MAILSETUP" && mailsetupform != null)
                {
                    mailsetupform.Save();
                }
                else if (nodeLast.ObjectCategory == "CUSTSETUP" && custsetupform != null)
                {
                    custsetupform.Save();
                }
                else if (nodeLast.ObjectCategory == "TABPRIV" && tabprivform != null)
                {
                    tabprivform.Save();
                }
                else if (nodeLast.ObjectCategory == "RELUSEROBJECTS" && userAccessForObjects != null)
                {
                    userAccessForObjects.Save();
                }
                else if (nodeLast.ObjectCategory == "WORKORDERSETUP" && workOrderSetup != null)
                {
                    workOrderSetup.Save();
                }
                else if (nodeLast.ObjectCategory == "MDSKJEMA" && mdskjsetupform != null)
                {
                    mdskjsetupform.Save();
                }
                else if ((nodeLast.ObjectCategory == "QUAL" || nodeLast.ObjectCatType == "KONFIG_QUAL") && qualsetupform != null)
                {
                    qualsetupform.Save();
                }
                else if (nodeLast.ObjectCategory == "DBJOBS" && dbjsetupform != null)
                {
                    dbjsetupform.Save();
                }
                else if (nodeLast.ObjectCategory == "JTMT" && jtmsetupform != null)
                {
                    b_ok = jtmsetupform.Save();
                }
                else if (nodeLast.ObjectCategory == "DBSETUP")
                {
                    // The database page only shows the connection: there is nothing to save.
                }
                else
                {
                    if (codeForm != null)
                    {
                        b_ok = codeForm.Save();
                    }
                }
            }
            else if (nodeLast.NodeType == "BRUKERE")
            {
                // As in AskSaveChanges, only the database owner may save users or profiles; others
                // get a warning naming the owner.
                if (cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper())
                {
                    b_ok = userForm.Save();
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("WARNINGUPDUSER", cStartData.DBOwner.ToUpper()));
                }
            }
            else
            {
                // Other node types, such as STD_TASKTYPE, save through codeForm.
                if (codeForm != null)
                {
                    b_ok = codeForm.Save();
                }
            }
            return b_ok;
        }

        /// <summary>
        /// Edits one code table in a master grid, with a linked detail grid for some categories;
        /// data loads by the node type and saves in a transaction.
        /// </summary>
        private class cCodeForm : cForm
        {
            private DatabaseHandler activeconn;
            /// <summary>
            /// Points to FormDataSet and is passed by ref to the grids; the toolbar handler looks
            /// up tables in it by name.
            /// </summary>
            private DataSet ds_object;
            /// <summary>
            /// Every grid whose pending edits PostData must flush, master first.
            /// </summary>
            private ArrayList a_detgrids;
            /// <summary>
            /// Set when a master row is deleted so that AskSaveChanges still offers a save; cleared
            /// after a commit or once the user has been asked.
            /// </summary>
            private bool b_gridviewisdirty;
            /// <summary>
            /// Node type used to reload the data after a reset to defaults.
            /// </summary>
            private string s_codetype;
            private cJTDetailGridControl gridC_master;
            private cJTDetailGridControl gridC_detail;
            private cJTGroupControl grp;

            /// <summary>
            /// After the base reload, ds_object is pointed at FormDataSet again so that table
            /// lookups by name read the current data set.
            /// </summary>
            public override bool GetData(string s_nodecode)
            {
                bool ok = base.GetData(s_nodecode);
                this.ds_object = FormDataSet;
                return ok;
            }

            public cCodeForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_jobevent)
                : base(conn, jtnode, s_category, s_jobevent)
            {
                activeconn = conn;
                FormObjectID = jtnode.NodeCode;
                string s_objectid = jtnode.NodeCode;
                a_detgrids = new ArrayList();
                // Loads by the node's NodeType, while the grids are set up by s_category; the same
                // type is kept in s_codetype for reloads.
                dbval_object.GetData(jtnode.NodeType);
                s_codetype = jtnode.NodeType;
                ds_object = FormDataSet;
                grp = new cJTGroupControl();
                grp.Left = 10;
                grp.Top = 50;
                grp.Width = 840;
                grp.Height = 410;
                grp.Text = " " + cJTApplicationText.GetMenuText("CODESFOR") + " " + jtnode.NodeName;
                DevExpress.XtraEditors.XtraUserControl grp_member = new DevExpress.XtraEditors.XtraUserControl();
                gridC_master = new cJTDetailGridControl(activeconn, ref ds_object, s_objectid, s_category, "", s_category, false, 815, false, ref grp_member);

                gridC_master.Dock = DockStyle.Fill;
                gridC_master.DBValObject = dbval_object;
                gridC_master.jtgridrowchanged += new EventHandler(gridC_master_jtgridrowchanged);
                gridC_master.jttoolbarclicked += new EventHandler(gridC_master_jttoolbarclicked);
                grp_member.Left = 10;
                grp_member.Top = 30;
                grp_member.Width = 820;
                grp_member.Height = 370;
                a_detgrids.Add(gridC_master);
                string s_detail_category = "";
                bool b_qual = false;
                // Chooses the detail table. KODE_PERS and KODE_KONTO get one only for CustomerID
                // "1000" or "2001"; an empty name means master only.
                if (s_category.StartsWith("KODE_UTYP"))
                {
                    s_detail_category = "KODE_UTYPD";
                }
                else if (s_category == "KODE_PERS")
                {
                    if (cStartData.CustomerID == "1000" || cStartData.CustomerID == "2001")
                    {
                        b_qual = true;
                        s_detail_category = "PERSON_QUAL";
                    }
                }
                else if (s_category == "KODE_KONTO")
                {
                    if (cStartData.CustomerID == "1000" || cStartData.CustomerID == "2001")
                    {   
                        s_detail_category = "KODE_KONTOPERS";
                    }
                }
                else if (s_category == "KODE_FS")
                {
                    s_detail_category = "KODE_FSDET";
                }
                else if (s_category == "KODE_FIRMA")
                {
                    s_detail_category = "KODE_FIRMAD";
                }
                else if (s_category == "KODE_KVSKJ")
                {
                    s_detail_category = "KODE_KVITT";
                }

                if (s_detail_category.Length > 0)
                {
                    grp_member.Height = 345;
                    grp_member.Dock = DockStyle.Fill;                    
                    DevExpress.XtraEditors.XtraUserControl grp_member2 = new DevExpress.XtraEditors.XtraUserControl();
                    // The detail grid follows the master's binding source, so it shows the rows
                    // that belong to the focused master row.
                    gridC_detail = new cJTDetailGridControl(activeconn, ref ds_object, s_objectid, s_detail_category, "", s_detail_category,
                                    b_qual, 815, false, ref grp_member2, gridC_master.GridBindingSource, s_category);

                    gridC_detail.Dock = DockStyle.Fill;
                    gridC_detail.DBValObject = dbval_object;
                    grp_member2.Left = grp_member.Left;
                    // Worked layout: the master area is 345 high at top 30, so the detail goes to
                    // top 30 + 345 + 15 = 390, and the group height becomes 390 + 345 + 10 = 745.
                    grp_member2.Top = grp_member.Top + grp_member.Height + 15;
                    grp_member2.Width = grp_member.Width;
                    grp_member2.Height = grp_member.Height;
                    grp_member2.Dock = DockStyle.Bottom;
                    a_detgrids.Add(gridC_detail);
                    grp.Controls.Add(grp_member);
                    grp.Controls.Add(grp_member2);
                    grp.Dock = DockStyle.Fill;
                    grp.Height = grp_member2.Top + grp_member2.Height + 10;
                }
                else
                {
                    grp_member.Dock = DockStyle.Fill;
                    grp.Dock = DockStyle.Fill;
                    grp.Controls.Add(grp_member);
                }
                // Categories whose rows hold longer text get taller rows: 60 pixels here, 90 for
                // KODE_KPI and KODE_DL.
                if (s_category == "KODE_BESL" || s_category == "KODE_RKON" || s_category == "KODE_RSAN")
                {
                    ((GridView)gridC_master.MainView).RowHeight = 60;
                }
                if (s_category == "KODE_KPI" || s_category == "KODE_DL")
                {
                    ((GridView)gridC_master.MainView).RowHeight = 90;
                }
                // The EndGrouping handler is attached before the grid is grouped by year ("aar"),
                // so the first grouping already ends with every group expanded.
                if (s_category == "KODE_BUD")
                {
                    if (gridC_master.MainView != null)
                    {
                        ((GridView)gridC_master.MainView).EndGrouping += new EventHandler(cCodeForm_EndGrouping);
                    }

                    gridC_master.GroupByColumn("aar", DevExpress.XtraGrid.ColumnGroupInterval.Default, DevExpress.Data.ColumnSortOrder.Ascending);
                }
                else if (s_category == "KODE_PERS")
                {
                    ((GridView)gridC_master.MainView).OptionsView.ColumnAutoWidth = false;
                }
                else if (s_category == "KODE_UTYPM")
                {
                    ((GridView)(gridC_master.MainView as GridView)).ShowingEditor += new System.ComponentModel.CancelEventHandler(GridView_ShowingEditor_FirstColumnReadOnly);
                }

                this.Controls.Add(grp);
            }
            /// <summary>
            /// The focused cell IS read only when the current focused row is an existing row.
            /// It's NOT read only when the current focused row is the new item row.
            /// </summary>
            private void GridView_ShowingEditor_FirstColumnReadOnly(object sender, System.ComponentModel.CancelEventArgs e)
            {
                // Only existing rows are locked, so a new code can still be typed into the first
                // column of the new item row.
                GridView view = sender as GridView;
                if (view.FocusedRowHandle == GridControl.NewItemRowHandle)
                {
                    e.Cancel = false;
                    return;
                }
                // Prevent editing of cells in the first column.   
                if (view.FocusedColumn == view.Columns[0])
                {
                    e.Cancel = true;
                }
            }

            private void gridC_detail_jttoolbarclicked(object sender, EventArgs e)
            {

                if (((cJTEventArgs)e).EventType.IndexOf("EditMatrices") > -1)
                {
                    cNodeType node = gridC_detail.FocusedRowNode;                    
                    if (node.NodeRow != null)
                    {
                        bool b_Matrice = (node.NodeRow["fieldtype"].ToString() == "COMBOBOX" ? true : false);
                        return;
                    }
                    else
                    {
                        return;
                    }
                }
                else if (dbval_object.DSObject.HasChanges())
                {
                    bool b_haschanges = false;
                    foreach (DataRow dr in dbval_object.DSObject.Tables[0].Rows)
                    {
                        if (dr.RowState != DataRowState.Unchanged)
                        {
                            b_haschanges = true;
                        }
                    }
                    if (b_haschanges)
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SAVEMASTER"));
                    }
                }
            }

            /// <summary>
            /// Handles "ResetToDefault_&lt;table&gt;" from the master toolbar. Example:
            /// "ResetToDefault_t_kode" splits at the first underscore (index 14), giving table
            /// "t_kode".
            /// </summary>
            private void gridC_master_jttoolbarclicked(object sender, EventArgs e)
            {
                try
                {
                    cJTEventArgs jtea = (cJTEventArgs)e;
                    if (jtea.EventType.IndexOf("ResetToDefault") > -1)
                    {
                        int i_p = jtea.EventType.IndexOf("_");
                        if (i_p > 0)
                        {
                            string s_tablename = jtea.EventType.Substring(i_p + 1);
                            // The reset runs only when IsNotDevelopmentDB is true for this
                            // connection.
                            if (cStartData.IsNotDevelopmentDB(activeconn))
                            {
                                if (ds_object.Tables[s_tablename].Rows.Count > 0)
                                {
                                    // After a Yes every row of the table is marked deleted and
                                    // saved. The default script below runs whatever the answer
                                    // was, and then the data is reloaded.
                                    if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("RESETTODEFAULTWARNING"), cStartData.JTAppMainName) == "Yes")
                                    {
                                        foreach (DataRow dr in ds_object.Tables[s_tablename].Rows)
                                        {
                                            dr.Delete();
                                        }
                                        dbval_object.Save();
                                    }
                                }
                                cJTDBUpdate jdb = new cJTDBUpdate(cStartData.JTUser, cStartData.JTPwd, cStartData.JTDBName);
                                if (jdb.DBStatus == "OK")
                                {
                                    jdb.ExecuteTextFile(s_tablename);
                                    dbval_object.GetData(s_codetype);
                                }
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    // Any failure, including a table name not found in ds_object, is shown as a
                    // message instead of being thrown.
                    cUserMessage.ShowMessage(ex.Message);
                }
            }            
            /// <summary>
            /// When the focused master row changes, any rich-text fields are saved for the row
            /// being left and loaded for the new row.
            /// </summary>
            private void gridC_master_jtgridrowchanged(object sender, EventArgs e)
            {
                try
                {
                    if (((cJTEventArgs)e).EventType == "RowDeleted")
                    {
                        b_gridviewisdirty = true;
                    }
                    cDetPanel dp = this.gridC_master.GridControlDetPanel;
                    if (dp != null && dp.RTFEditRibbonFields != null)
                    {
                        // EventParameter is the new row's key position and EventParameter2 the
                        // previous one; -1 in either skips that step.
                        int i_PKPosition = Convert.ToInt32(((cJTEventArgs)e).EventParameter);
                        int i_PKPosition_last = Convert.ToInt32(((cJTEventArgs)e).EventParameter2);
                        for (int i = 0; i < dp.RTFEditRibbonFields.Count; i++)
                        {
                            cJTRichEditControlRibbon rtf = (cJTRichEditControlRibbon)dp.RTFEditRibbonFields[i];
                            if (i_PKPosition_last > -1)
                            {
                                // The text of the row being left is posted and saved on
                                // formactiveconn inside a transaction that opens here.
                                formactiveconn.BeginTransaction();
                                this.PostRTFFormat(rtf, i_PKPosition_last);
                                this.SaveRTFText(rtf, i_PKPosition_last);
                            }
                            if (i_PKPosition > -1)
                            {
                                GetOneRTFFieldData(rtf, i_PKPosition, "-1");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    cUserMessage.ShowMessage(ex.Message);
                }
            }

            private void cCodeForm_EndGrouping(object sender, EventArgs e)
            {
                GridView view = sender as GridView;
                view.ExpandAllGroups();
            }

            /// <summary>
            /// Saves only with update rights on "koder". Grid edits are flushed, dbval_object saves
            /// them, and the result decides commit or rollback.
            /// </summary>
            public override bool Save()
            {
                bool b_ok = true;
                string s_status = "OK";
                try
                {
                    if (cStartData.CheckUpdatePriv("koder"))
                    {
                        activeconn.BeginTransaction();
                        PostData();
                        s_status = dbval_object.Save();
                    }
                    else
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                        b_ok = false;
                    }
                    // Any status other than "OK" from dbval_object is rolled back and shown to the
                    // user as is.
                    if (s_status != "OK")
                    {
                        activeconn.Rollback();
                        b_ok = false;
                        cUserMessage.ShowMessage(s_status);
                    }
                    else
                    {
                        activeconn.Commit();
                        b_gridviewisdirty = false;
                    }
                }
                catch (DatabaseException e)
                {
                    activeconn.Rollback();
                    b_ok = false;
                    cUserMessage.ShowMessage(e.DatabaseMessage);
                }
                catch (Exception e)
                {
                    b_ok = false;
                    cUserMessage.ExceptionHandling(e);
                }
                return b_ok;
            }

            /// <summary>
            /// Pushes pending grid cell edits into the data set, then ends the current edit on
            /// every table's binding. HasChanges and Save see edits only after this step.
            /// </summary>
            private void PostData()
            {
                for (int i = 0; i < a_detgrids.Count; i++)
                {
                    ((cJTDetailGridControl)a_detgrids[i]).PostDataChanges();
                }
                for (int i = 0; i < FormDataSet.Tables.Count; i++)
                {
                    string s_tablename = FormDataSet.Tables[i].TableName.ToString();
                    BindingContext[FormDataSet, s_tablename].EndCurrentEdit();
                }
            }

            /// <summary>
            /// Returns "Save", "Cancel", "Reset", "NotChanged", "Null", or an exception's message.
            /// With b_ask false, pending changes count as a Yes and give "Save".
            /// </summary>
            internal string AskSaveChanges(bool b_ask)
            {
                string s_status;
                try
                {
                    if (FormDataSet != null)
                    {
                        PostData();
                        if (FormDataSet.HasChanges() || b_gridviewisdirty)
                        {
                            // The dirty flag is cleared as soon as the question is reached,
                            // whatever the answer.
                            b_gridviewisdirty = false;
                            string s_answer = "Yes";
                            if (b_ask)
                            {
                                s_answer = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKSAVE"), cStartData.JTFormTitle);
                            }
                            if (s_answer == "Yes")
                            {
                                s_status = "Save";
                            }
                            else if (s_answer == "Cancel")
                            {
                                s_status = "Cancel";
                            }
                            else
                            {
                                // Any answer other than Yes or Cancel, including No, means the
                                // edits are to be thrown away.
                                s_status = "Reset";
                            }
                        }
                        else
                        {
                            s_status = "NotChanged";
                        }
                    }
                    else
                    {
                        s_status = "Null";
                    }
                }
                catch (Exception e)
                {
                    s_status = e.Message;
                    cUserMessage.ExceptionHandling(e);
                }
                return s_status;
            }


        }
    }
}
