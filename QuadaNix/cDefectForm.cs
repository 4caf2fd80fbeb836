using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using System.Runtime.InteropServices;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors;

using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using SeldaNex;

namespace QuadaNix
{
    // *******************************************************************
    // This form is intended to be the defect form.
    // This handles both the DEFECT and NONCONF categories.
    // *******************************************************************
    public class cDefectForm : cForm
    {
        #region variables

        private cJTCheckEdit cb_def_corrected;
        private cJTCheckEdit cb_def_closed;

        private cJTCodeTextEdit txb_equip;
        private cJTCodeTextEdit txb_status;
        private cJTCodeTextEdit txb_reldef;

        private bool b_corr_chg = false; // For suppressing messages under special conditions

        private int i_jobsubform_index = -1;   // Index to the job form if any

        public static string cFunction { get; set; }   // For later functions, to bypass initial checks on changing the form object

        #endregion

        #region construction and initializing procedures

        // *******************************************************************************
        // Sets the Detail panel. Called after the object onto dbval_object is retrieved.
        // *******************************************************************************
        protected override bool SetDetPanel()
        {
            bool b_sts = base.SetDetPanel();
            if (b_sts)
            {
                pan_detpanel.jtdetpaneldataupdated += new EventHandler(pan_detpanel_jtdetpaneldataupdated);
                this.Controls.Add(pan_detpanel);

                for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                {

                }

                for (int i = 0; i < pan_detpanel.CheckEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.CheckEdits[i]).Name.ToUpper() == "RETTET")
                    {
                        cb_def_corrected = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
                        cb_def_corrected.CheckedChanged += new EventHandler(cb_def_corrected_CheckedChanged);
                    }
                    if (((Control)pan_detpanel.CheckEdits[i]).Name.ToUpper() == "LUKKET")
                    {
                        cb_def_closed = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
                        cb_def_closed.CheckedChanged += new EventHandler(cb_def_closed_CheckedChanged);
                    }
                }
                for (int i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "OBJID")
                    {
                        txb_equip = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
                    }
                    else if (((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "STATUS")
                    {
                        txb_status = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
                    }
                    else if (((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "REL_AVVIK_FEIL")
                    {
                        txb_reldef = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
                        txb_reldef.AddButton("ZoomIn", "Get_F");
                        txb_reldef.jtbuttoneditclick += new EventHandler(txb_reldef_jtbuttoneditclick);
                    }
                    else if (((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "REL_UTS_AVVIK")
                    {
                        ((cJTButtonEdit)pan_detpanel.ButtonEdits[i]).EditValueChanged += new EventHandler(cDefectForm_EditValueChanged);
                        // Only checked when exactly one t119feil row is loaded. With zero or
                        // several rows the field stays editable.
                        if (dbval_object != null && dbval_object.DSObject != null && dbval_object.DSObject.Tables["t119feil"] != null &&
                            dbval_object.DSObject.Tables["t119feil"].Rows.Count == 1)
                        {
                            string s_unh_corrcase = dbval_object.DSObject.Tables["t119feil"].Rows[0]["rel_avvik_feil"].ToString();
                            // A related defect is already set ("0" and empty count as none), so
                            // the nonconformance link is locked: it becomes read-only and loses
                            // its buttons.
                            if (s_unh_corrcase.Length > 0 && s_unh_corrcase != "0")
                            {
                               ((cJTButtonEdit)pan_detpanel.ButtonEdits[i]).Properties.ReadOnly = true;
                               ((cJTButtonEdit)pan_detpanel.ButtonEdits[i]).Properties.Buttons.Clear();
                            }
                        }
                    }
               }

                for (int i = 0; i < pan_detpanel.SpecialComboBoxes.Count; i++)
                {
                    ((cJTPopupContainerEdit)pan_detpanel.SpecialComboBoxes[i]).jtpopupeditpopup += new EventHandler(cDefectForm_jtpopupeditpopup);
                }

                if (pan_detpanel.SubForms.Count > 0)
                {
                    for (int i = 0; i < pan_detpanel.SubForms.Count; i++)
                    {
                        // If both J_DEF and J_NC are present, the later one in SubForms wins.
                        if (((cForm)pan_detpanel.SubForms[i]).Name == "J_DEF" || ((cForm)pan_detpanel.SubForms[i]).Name == "J_NC")
                        {
                            i_jobsubform_index = i;
                        }
                    }

                    // -1 means there is no job subform. Every later UpdateOneSubForm call is
                    // guarded by this index.
                    if (i_jobsubform_index > -1)
                    {
                        cNodeType jboj = pan_detpanel.GetActiveGridNode(i_jobsubform_index);
                        if (jboj != null && jboj.ObjectCatType.Length > 1)
                        {
                            string s_objcat = "DEF";
                            if (((cDefect)dbval_object).DefType == "A")
                            {
                                s_objcat = "NC";
                            }
                            // Keeps only the last character of the incoming category type and
                            // prefixes DEF or NC, so "XYZ1" becomes "DEF1" on a defect or "NC1" on
                            // a nonconformance (DefType "A").
                            jboj.ObjectCatType = s_objcat + jboj.ObjectCatType.Substring(jboj.ObjectCatType.Length - 1, 1);   // Replaces the object category to avoid ForeignKeys on a non existent CATEGORY
                        }
                        pan_detpanel.UpdateOneSubForm(i_jobsubform_index, jboj);
                    }
                }

                // Set up the data viewer on the details side panel
                InitEquipmentFields();
                // Equipment fields are filled only for an existing object. A new, not yet found
                // object leaves them as initialised.
                if (dbval_object.ObjectFound)
                    SetEquipmentFields(s_db_event);
                
            }

            return b_sts;
        }

        // *******************************************************************
        // Reads the value of the related nonconformance edit.
        // *******************************************************************
        void cDefectForm_EditValueChanged(object sender, EventArgs e)
        {
            object oj_val = ((cJTCodeTextEdit)sender).EditValue;
            if (oj_val != null)
            {
                if (oj_val.GetType() == typeof(cNodeType))
                {
                    cNodeType jtnod = (cNodeType)oj_val;
                    DataRow row = jtnod.NodeRow;
                }
                else
                {
                    string s_code = ((cJTCodeTextEdit)sender).EditValue.ToString();
                }
            }
        }

        // *******************************************************************
        // Get the related defect on the rel avvik feil edit.
        // *******************************************************************
        void txb_reldef_jtbuttoneditclick(object sender, EventArgs e)
        {
            cNodeType jtnod = new cNodeType();
            // Throws if the edit holds no value. The outer cJTEvent then opens the related defect
            // as a "Get" of node type DEFECT, category "F".
            jtnod.NodeCode = ((cJTCodeTextEdit)txb_reldef).EditValue.ToString();
            jtnod.ObjectCategory = "F";
            jtnod.NodeType = "DEFECT";

            cJTEvent evnt = new cJTEvent(formactiveconn);
            ArrayList jtnodlst = new ArrayList();
            jtnodlst.Add(jtnod);
            evnt.PerformEvent("Get", jtnodlst);
        }

        // *******************************************************************
        // The event handler for the corrective case drop down
        // *******************************************************************
        private void cDefectForm_jtpopupeditpopup(object sender, EventArgs e)
        {
            ((cJTPopupContainerEdit)sender).SetDataSet(dbval_object.DSObject);
        }

        // *******************************************************************
        // Saves the nodetype (as usual). This one saves the Defect
        // Since this form can only be opened from the Open command, no rows will be deleted.
        // Saves the list control first if the active form, since the defect list may have changed.
        // *******************************************************************
        public override bool Save()
        {
            bool b_priv = false;

            // Category "F" is a defect report and needs the feilrapp right. Every other category
            // is treated as a nonconformance and needs avvik.
            if (FormCategory == "F")
                b_priv = cStartData.CheckUpdatePriv("feilrapp");
            else
                b_priv = cStartData.CheckUpdatePriv("avvik");

            if (b_priv == true)
            {
                // The transaction is opened here. base.Save() and the code it calls decide how it
                // is committed or rolled back.
                formactiveconn.BeginTransaction();   // start a db transaction

                bool b_sts = base.Save();

                // Update linkform data since corrected status has been changed somewhere in subforms localy
                if (b_sts && b_corr_chg)
                {
                    // Messages are turned off only around the panel refresh. If UpdatePanelData
                    // throws, they stay off, because nothing restores the flag on an exception.
                    cUserMessage.SuppressMessages = true;
                    pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, FormObjectPropType);
                    cUserMessage.SuppressMessages = false;
                }
                // Cleared even when the save failed, so a later save will not repeat the panel
                // refresh.
                b_corr_chg = false;

                if (dbval_object.ObjectFound)
                    SetEquipmentFields(s_db_event, "SAVEFROMDEFECTFORM");

                // Auto mail
                cObjectForm.CheckAutoSendEMail(dbval_object);

                return b_sts;
            }
            else
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                return false;
            }
        }

        // *******************************************************************
        // Handles updating the status when the closed check box is changed
        // ******************************************************************* 
        void cb_def_closed_CheckedChanged(object sender, EventArgs e)
        {
            if (dbval_object.DSObject.Tables["t119feil"].Rows.Count > 0)
            {
                string s_sts = "OK";
                try
                {
                    // Pushes the pending check box value into the t119feil row before the cDefect
                    // logic reads it. Without this, the status would be computed from the old
                    // value.
                    this.BindingContext[dbval_object.DSObject, dbval_object.DSObject.Tables["t119feil"].TableName].EndCurrentEdit();       // To make sure things are updated

                    s_sts = ((cDefect)dbval_object).DefectClosedChanged();
                    if (s_sts != "OK")
                    {
                        // Unticks the box before reporting the failure, so the closed flag never
                        // stays set when the status change was refused. This raises CheckedChanged
                        // again, and the handler runs a second time with the box cleared.
                        cb_def_closed.Checked = false;
                        throw new DatabaseException(s_sts);
                    }
                }
                catch (DatabaseException e_edb)
                {
                    cUserMessage.ShowMessage(e_edb.DatabaseMessage, cStartData.JTFormTitle);
                }
                catch (Exception e_ex)
                {
                    cUserMessage.ExceptionHandling(e_ex);
                }
            }
        }

        // *******************************************************************
        // Handles updating the status when the defect corrected check box is changed
        // ******************************************************************* 
        void cb_def_corrected_CheckedChanged(object sender, EventArgs e)
        {
            if (dbval_object.DSObject.Tables["t119feil"].Rows.Count > 0)
            {
                string s_sts = "OK";
                try
                {
                    this.BindingContext[dbval_object.DSObject, dbval_object.DSObject.Tables["t119feil"].TableName].EndCurrentEdit();       // To make sure things are updated

                    s_sts = ((cDefect)dbval_object).DefectCorrectedChanged();
                    if (s_sts != "OK")
                    {
                        // Unlike the closed handler, the corrected box keeps its new value when
                        // the status change fails.
                        throw new DatabaseException(s_sts);
                    }
                }
                catch (DatabaseException e_edb)
                {
                    cUserMessage.ShowMessage(e_edb.DatabaseMessage, cStartData.JTFormTitle);
                }
                catch (Exception e_ex)
                {
                    cUserMessage.ExceptionHandling(e_ex);
                }

                // This is set even when DefectCorrectedChanged reported an error. Save() then
                // re-reads the panel data once with messages suppressed and clears the flag again.
                b_corr_chg = true;  // Needed to synch databound data on subforms which i have to deal with manually
            }
        }

        // *******************************************************************
        // The event handler for handling the child forms on the detail panel
        // Fixes up the category type for  the job for avvik/feilrapport subform. 
        // Also handles updating the status.
        // ******************************************************************* 
        private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
        {
            if (((Control)sender).Name == "DEF_JOBB" || ((Control)sender).Name == "NC_JOBB")
            {
                string s_objcat = "DEF";
                if (((Control)sender).Name == "NC_JOBB")
                {
                    s_objcat = "NC";
                }
                FDVSQL.cJTEventArgs jevent = (FDVSQL.cJTEventArgs)e;
                if (jevent.EventType == "ListSelectionChanged" || jevent.EventType == "ListNodeDeleted" || jevent.EventType == "NodeUpdated" || jevent.EventType == "ListNodeUpdated")
                {
                    if (i_jobsubform_index > -1)
                    {
                        if (jevent.EventNode != null)
                        {
                            if (jevent.EventNode.ObjectCatType != null && jevent.EventNode.ObjectCatType.Length > 1)
                            {
                                // Same rewrite as in SetDetPanel: the last character is kept and
                                // DEF or NC goes in front, chosen from the sender name, so "JOBB2"
                                // from NC_JOBB becomes "NC2". Types of length 0 or 1 are left
                                // untouched.
                                jevent.EventNode.ObjectCatType = s_objcat + jevent.EventNode.ObjectCatType.Substring(jevent.EventNode.ObjectCatType.Length - 1, 1);   // Replaces the object category to avoid ForeignKeys on a non existent CATEGORY
                            }
                            pan_detpanel.UpdateOneSubForm(i_jobsubform_index, jevent.EventNode);
                        }
                        else
                            pan_detpanel.UpdateOneSubForm(i_jobsubform_index, (cNodeType)null);
                    }
                    // Only real changes to the job list recompute the status and save. A plain
                    // selection change only refreshes the subform, so browsing the list never
                    // writes to the database.
                    if (jevent.EventType != "ListSelectionChanged")
                    {
                        ((cDefect)dbval_object).SetStatus();
                        // Save() also checks privileges and opens its own transaction, so a user
                        // without update rights gets the NOTPRIV message here as well.
                        Save();
                    }
                }

                if (jevent.EventType == "ListNodeDeleted")
                {
                    ((Control)cb_def_corrected).DataBindings[0].ReadValue();    // To update status on this form, since nonconf to equip can cause it
                }

                if (jevent.EventType == "ListNodeDeleted")   
                {
                    // Reloads the whole defect after a deletion, then marks the form as unsaved so
                    // the reloaded state is offered for saving.
                    GetData(FormObjectID);
                    b_unsaveddata = true;
                }

                // Update status if changed in listcontrol or other subforms
                if (((Control)txb_status).DataBindings.Count == 1)
                    ((Control)txb_status).DataBindings[0].ReadValue();
            }
            else if (((Control)sender).Name == "J_DEF" || ((Control)sender).Name == "J_NC") // Fra jobbform til spesifikasjon
            {
                // Runs when a change comes from the job form: the first list grid row is refreshed
                // to match.
                if (pan_detpanel.ListGridControls.Count > 0) // Nedover
                {
                    ((cJTDetailListGrid)pan_detpanel.ListGridControls[0]).UpdateCurrentRow();
                }
            }
        }

        // *******************************************************************
        // Gets the data for the form. Fetches the record from the Database and places it into the component.
        // Sets up the Details Panel. (The data must be placed into the compontynt before the panel is designed)
        // *******************************************************************
        public override bool GetData(string s_nodecode)
        {
            this.SuspendLayout();

            bool b_sts = base.GetData(s_nodecode);

            if (dbval_object.ObjectFound)
                SetEquipmentFields(s_db_event);
            
            this.ResumeLayout();

            return b_sts;
        }

        // **********************************************
        // Constructor which takes the details of the node requested, in a cNodeType object.
        // Handles gettng the data required.
        // **********************************************
        public cDefectForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            try
            {
                s_db_event = s_objevent;

                // s_objevent must be at least three characters long, or Substring throws and the
                // general catch below disposes the form. Events that start with neither "New" nor
                // "Get" load no data, but the panel is still built.
                if (s_objevent.Substring(0,3) == "New")
                {
                    if (s_objevent == "New_Defect" && !cStartData.CheckUpdatePriv("feilrapp"))
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                        throw new Exception("NoPrivilegies");
                    }
                    if (s_objevent == "New_NonConf" && !cStartData.CheckUpdatePriv("avvik"))
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                        throw new Exception("NoPrivilegies");
                    }
   
                    // For a new form, FormObjectID holds the parent category type, not an object
                    // id.
                    NewData(FormCategory, FormObjectID);  // If we have a new form, the nodecode is used as the parent categorytype for the new form. In this case it is always "SN", and we get NodeCode input as CategoryType. If we later in CreateDefect methods assign a FDV-code we replace CategoryType with a categorytype derived from the FDV-code "D1" or "D2" asf. 
                }
                else if (s_objevent.Substring(0, 3) == "Get")
                {
                    if (FormObjectID != null && FormObjectID.Length > 0)
                    {
                        if (!GetData(FormObjectID))
                        {
                            throw new Exception("DataNotFound");
                        }
                    }
                    else
                    {
                        // Both an empty id and a failed lookup end in the same "DataNotFound"
                        // path, which disposes the form without a message.
                        throw new Exception("DataNotFound");
                    }
                }

                // Detpanel
                if (!SetDetPanel())
                {
                    // A failed panel setup disposes the form from inside its own constructor. The
                    // caller receives a disposed instance.
                    this.Dispose();
                }
            }
            catch (DatabaseException e_edb)
            {
                cUserMessage.ShowMessage(e_edb.DatabaseMessage);
            }

            catch (Exception e)
            {
                if (e.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (e.Message == "NoPrivilegies")
                {
                    // Only the privilege case sets CancelFormShow. After the other failures the
                    // form is disposed, and the flag is left as it was.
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
        #endregion

        // **********************************************
        // A lov which checks if it is meningsfullt to assign a def jobb really has job spec available
        // **********************************************
        public static cNodeType ChooseJobSpec(DatabaseHandler conn, string s_obj)
        {
            string s_sts = "OK";
            cNodeType jb_spec = null;
            try
            {
                long l_obj;
                // A non-numeric id returns null without asking anything. Parsing to long also
                // means only digits go into the SQL text below.
                if (!long.TryParse(s_obj, out l_obj))
                {
                    return jb_spec;
                }

                DataSet ds = new DataSet();

                // Offers job specifications that belong to the same equipment (objid) as the
                // defect and have control type '8'.
                string s_sql = "select js.objectid, js.ovskrift from t29jobb_spesifikasjon js, t119feil f where js.objid = f.objid and js.styringstype = '8' and f.objectid = " + l_obj.ToString();
                
                s_sts = conn.GetDataSet(ds, "t29jobb_spesifikasjon", s_sql);
                if (s_sts != "OK")
                {
                    throw new DatabaseException(s_sts); 
                }
                // The user is asked only when at least one specification matches. Otherwise null
                // is returned silently.
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKJSFORDEFECT"), cStartData.JTAppMainName) == "Yes")
                    {
                        cLOV jblov = new cLOV(conn, s_sql, "LOV1");

                        DialogResult res = jblov.ShowDialog();
                        if (res == DialogResult.OK) // Click on OK button.
                        {
                            ArrayList jtnodelst = jblov.ChosenNodes;

                            if (jtnodelst.Count > 0)
                            {
                                // Only the first chosen node is used, even if several were picked.
                                // It is marked as a JS node with the current time.
                                jb_spec = (cNodeType)jtnodelst[0];
                                
                                jb_spec.ObjectCategory = "JS";
                                jb_spec.NodeDate = DateTime.Now;
                            }
                        }
                        else
                        {
                            jb_spec = null;
                        }

                        jblov.Dispose();
                        jblov = null;
                    }
                }
            }
            catch (DatabaseException e_edb)
            {
                cUserMessage.ShowMessage(e_edb.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }

            return jb_spec;
        }

    }
}
