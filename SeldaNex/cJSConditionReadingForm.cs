/*
 * Shows one condition reading in a detail panel and saves it within a database transaction. The
 * constructor either starts a new record or loads an existing one through GetReading, then builds
 * the panel with SetDetPanel, and disposes the form on most failures. The UTS_OBJECTID editor and
 * its label are shown only when the loaded row's uts_objectid is non-empty; the rule is applied in
 * both SetDetPanel and GetReading because either can run after the other. Save requires update
 * privilege and commits only when the base save succeeds, rolling back otherwise.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using JTLib;
using JTDBConn;
using WELDEBEX;
using JTCharts;
using JTUserMessage;


namespace SeldaNex
{
    /// <summary>
    /// Summary description for JSConditionReadingForm.
    /// </summary>
    public class cJSConditionReadingForm : cForm
    {
        private cJTCodeTextEdit txb_equip;
        private cJTLabel txb_equiplabel;
        /// <summary>
        /// Holds the uts_objectid of the loaded row. It stays empty for a new record, which hides
        /// the equipment field.
        /// </summary>
        private string s_utsobj = "";

        /// <summary>
        /// Adds the base-built panel to the form and finds the editor named UTS_OBJECTID. Because
        /// the constructor calls GetReading before this, txb_equip is still null during that first
        /// load, so the visibility is set here from s_utsobj.
        /// </summary>
        protected override bool SetDetPanel()
        {
            bool b_ret = base.SetDetPanel();
            if (b_ret)
            {
                this.Controls.Add(pan_detpanel);
                for (int i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
                {
                    if (pan_detpanel.ButtonEdits[i].Name == "UTS_OBJECTID")
                    {
                        txb_equip = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
                        // The label may be absent, so every later use checks it for null.
                        txb_equiplabel = (cJTLabel)GetControl("LABEL_UTS_OBJECTID");
                        if (s_utsobj.Length == 0)
                        {
                            txb_equip.Visible = false;
                            if (txb_equiplabel != null)
                            {
                                txb_equiplabel.Visible = false;
                            }
                        }
                        else
                        {
                            txb_equip.Visible = true;
                            if (txb_equiplabel != null)
                            {
                                txb_equiplabel.Visible = true;
                            }
                        }
                    }
                }
            }
            return b_ret;
        }

        /// <summary>
        /// The first three characters of s_objevent choose the action: "New" starts an empty
        /// record, while "Get" needs a non-empty FormObjectID and loads by the parent node code and
        /// node code. Any other value loads nothing.
        /// </summary>
        public cJSConditionReadingForm(cDBConn conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            try
            {
                // An s_objevent shorter than three characters throws here, which the general catch
                // reports before disposing the form.
                if (s_objevent.Substring(0, 3) == "New")
                {
                    NewData(FormCategory, FormObjectID);
                }
                else if (s_objevent.Substring(0, 3) == "Get")
                {
                    if (FormObjectID != null && FormObjectID.Length > 0)
                    {
                        if (!GetReading(jtnode.ParentNodeCode, jtnode.NodeCode))
                        {
                            throw new System.Exception("DataNotFound");
                        }
                    }
                    else
                    {
                        throw new System.Exception("DataNotFound");
                    }
                }
                // The panel is built after the data is loaded, and the form is disposed if it
                // cannot be built.
                if (!SetDetPanel())
                {
                    base.Dispose();
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (System.Exception e)
            {
                // "DataNotFound" and "NoPrivilegies" dispose the form without a message. Other
                // exceptions are reported before disposing, while a cDBException only shows its
                // message and keeps the form.
                if (e.Message == "DataNotFound")
                {
                    base.Dispose();
                }
                else if (e.Message == "NoPrivilegies")
                {
                    base.Dispose();
                }
                else
                {
                    cUserMessage.ExceptionHandling(e);
                    base.Dispose();
                }
            }
        }

        /// <summary>
        /// Clears the old binding and rows before loading, so nothing from an earlier reading
        /// remains. Succeeds when exactly one row is found, or whenever the node code is "KODER".
        /// Otherwise it raises DBE_DATANOTFOUND, whose message is shown unless this is a subform,
        /// and returns false.
        /// </summary>
        public bool GetReading(string s_nodecode, string s_jscode)
        // Henter data for jsscan
        {
            FormObjectID = s_nodecode;
            bool b_ret = false;

            try
            {
                if (pan_detpanel != null)
                {
                    pan_detpanel.ClearDataBinding();
                }
                FormParent = 0;
                if (FormDataSet.Tables.Count > 0)
                {
                    FormDataSet.Clear();
                }
                ((cJSConditionReading)dbval_object).GetReading(s_nodecode, s_jscode);
                FormDSIndex = 0;
                if (FormDataSet.Tables[FormObjectTableName].Rows.Count == 1 || s_nodecode == "KODER")
                {
                    b_ret = true;
                    if (FormObjectParentFieldName != null && FormObjectParentFieldName.Length > 0)
                    {
                        // FormParent stays 0 unless the parent field is configured and the row
                        // holds a non-empty value for it.
                        if (FormDataSet.Tables[FormObjectTableName].Rows[0][FormObjectParentFieldName].ToString().Length > 0)
                        {
                            FormParent = cFunctions.ObjectIdToInt(FormDataSet.Tables[FormObjectTableName].Rows[0][FormObjectParentFieldName]);
                        }
                    }

                    // Check if the Find Document Ribbon Button should be visible or not
                    if (FormObjectVariant.Length > 3 && FormObjectVariant.Substring(0, 4) == "TEXT")
                    {
                        if (System.Convert.ToInt32(FormDataSet.Tables[FormObjectTableName].Rows[0]["paramnr"]) < 0)  //tmstype
                        {
                            FormObjectVariant = FormObjectVariant + "_S";  // ClickJTBrowseDoc in cForm disabled
                        }
                    }
                    s_utsobj = FormDataSet.Tables[FormObjectTableName].Rows[0]["uts_objectid"].ToString();
                    if (txb_equip != null)
                    {
                        if (s_utsobj.Length == 0)
                        {
                            txb_equip.Visible = false;
                            if (txb_equiplabel != null)
                            {
                                txb_equiplabel.Visible = false;
                            }
                        }
                        else
                        {
                            txb_equip.Visible = true;
                            if (txb_equiplabel != null)
                            {
                                txb_equiplabel.Visible = true;
                            }
                        }
                    }
                }
                else
                {
                    throw new cDBException("DBE_DATANOTFOUND");
                }
                if (b_ret)
                {
                    UpdatePanelData();
                }
                // The panel binding is refreshed after UpdatePanelData; a not-found result skips
                // both calls because the throw comes first.
                UpdatePanelBinding();
            }
            catch (cDBException e)
            {
                if (!b_subform)
                {
                    cUserMessage.ShowMessage(e.JTMessage);
                }
            }
            return b_ret;
        }

        /// <summary>
        /// Requires update privilege on "jobordre" or "utstyr". The base save runs inside a
        /// transaction, and a false result or any exception leaves b_intrans set, which triggers
        /// the rollback at the end.
        /// </summary>
        public override bool Save()
        // Saving changed data
        {
            bool b_ret = true;  // Return value
            bool b_intrans = false;

            try
            {
                // Check if user has privilegies to save
                if (cStartData.CheckUpdatePriv("jobordre") || cStartData.CheckUpdatePriv("utstyr") || (cStartData.CheckUpdatePriv("jobordre") && cStartData.CheckUpdatePriv("utstyr")))
                {
                    formactiveconn.BeginTransaction();
                    b_intrans = true;
                    b_ret = base.Save(false);
                    if (b_ret)
                    {
                        formactiveconn.Commit();
                        b_intrans = false;
                        // Accepting changes only after the commit keeps the saved rows from being
                        // reported as changed again.
                        dbval_object.DSObject.AcceptChanges();

                        if (b_ret)
                        {
                            SendEventFormUpdated("Save");
                        }
                    }
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    b_ret = false;
                }
            }
            catch (cDBException e)
            {
                b_ret = false;
                // A cDBException carrying "Cancel" fails the save without showing a message.
                if (e.JTMessage != "Cancel")  // Cancel behover ikkje visast
                {
                    cUserMessage.ShowMessage(e.JTMessage);
                }
            }
            catch (System.Exception e)
            {
                b_ret = false;
                cUserMessage.ExceptionHandling(e);
            }
            if (b_intrans)
            {
                formactiveconn.Rollback();
            }
            return b_ret;
        }
    } // End of cJSConditionReadingForm
}
