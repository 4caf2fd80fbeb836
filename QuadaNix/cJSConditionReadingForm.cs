/*
 * Shows and saves one condition reading in a detail panel. The constructor uses the first three
 * characters of the event string to choose between a new record and loading one through
 * GetReading, then builds the panel with SetDetPanel and disposes itself on any failure.
 * GetReading fills the form's data set through the FDVSQL.cJSConditionReading data object and
 * records uts_objectid. From that value, and in both methods, the equipment code field and its
 * label are shown or hidden. Save checks update privileges and wraps the base save in a
 * transaction it commits or rolls back itself.
 */
using System;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraLayout;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVLib;
using QuadaNix;
using FDVUserMessage;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using CommonUserControls;
using DevExpress.XtraEditors.Repository;
using GarnoVan;
using DevExpress.XtraSpellChecker;
using DevExpress.XtraGrid;
using SeldaNex;

namespace QuadaNix
{
    public class cJSConditionReadingForm : cForm
    {
        /// <summary>
        /// Holds the uts_objectid of the loaded reading; an empty value hides the equipment field.
        /// </summary>
        string s_utsobj = "";
        cJTCodeTextEdit txb_equip;
        cJTLabel txb_equiplabel;

        public cJSConditionReadingForm(DatabaseHandler conn, FDVSQL.cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            try
            {
                // An event string shorter than three characters makes Substring throw, which ends
                // in the general handler below and disposes the form.
                if (s_objevent.Substring(0, 3) == "New")
                {
                    NewData(FormCategory, FormObjectID);
                }
                else if (s_objevent.Substring(0, 3) == "Get")
                {
                    // A "Get" event needs an object id; without one, or when GetReading finds
                    // nothing, the form is disposed without a message.
                    if (FormObjectID != null && FormObjectID.Length > 0)
                    {
                        if (!GetReading(jtnode.ParentNodeCode, jtnode.NodeCode))
                            throw new Exception("DataNotFound");
                    }
                    else
                        throw new Exception("DataNotFound");
                }
                // GetReading runs before this, so s_utsobj is already set when SetDetPanel decides
                // whether to show the equipment field.
                if (!SetDetPanel())
                {
                    base.Dispose();
                }
            }
            catch (DatabaseException DBex)
            {
                cUserMessage.ShowMessage(DBex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                if (ex.Message == "DataNotFound")
                {
                    base.Dispose();
                }
                else if (ex.Message == "NoPrivilegies")
                {
                    base.Dispose();
                }
                else
                {
                    cUserMessage.ExceptionHandling(ex);
                    base.Dispose();
                }
            }
        }

        protected override bool SetDetPanel() // cForm
        {
            bool returnValue = base.SetDetPanel(); // cForm
            if (returnValue)
            {
                // The panel is added to the form only after the base has built it successfully.
                this.Controls.Add(pan_detpanel);

                // Check if equip-control exist
                for (int i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
                {
                    // The equipment field and its label are cached here, so later GetReading calls
                    // can change their visibility without searching the panel again.
                    if (((Control)pan_detpanel.ButtonEdits[i]).Name == "UTS_OBJECTID")
                    {
                        txb_equip = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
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
            return returnValue;
        }

        /// <summary>
        /// Gets a condition reading
        /// </summary>
        public bool GetReading(string s_nodecode, string s_jscode)
        {
            // The node code becomes the form's object id before loading, even if the load then
            // fails.
            FormObjectID = s_nodecode;
            bool b_retval = false;
            try
            {
                if (pan_detpanel != null)
                    pan_detpanel.ClearDataBinding();

                FormParent = 0;

                if (this.FormDataSet.Tables.Count > 0)
                    this.FormDataSet.Clear();

                ((FDVSQL.cJSConditionReading)dbval_object).GetReading(s_nodecode, s_jscode);

                FormDSIndex = 0;
                // Loading succeeds when exactly one row comes back, or whenever the node code is
                // "KODER".
                if ((FormDataSet.Tables[FormObjectTableName].Rows.Count == 1) || s_nodecode == "KODER")
                {
                    b_retval = true;

                    // FormParent is taken from the parent field only if such a field is set and
                    // holds a value; otherwise it stays 0.
                    if (FormObjectParentFieldName != null &&
                        FormObjectParentFieldName.Length > 0 &&
                        FormDataSet.Tables[FormObjectTableName].Rows[0][FormObjectParentFieldName].ToString().Length > 0)
                    {
                        FormParent = cFunctions.ObjectIdToInt(FormDataSet.Tables[FormObjectTableName].Rows[0][FormObjectParentFieldName]);
                    }

                    // A "TEXT" variant gets the suffix "_S" when paramnr is negative, e.g. "TEXT"
                    // with paramnr -1 becomes "TEXT_S". The suffix is added only once.
                    if (FormObjectVariant.Length > 3 && FormObjectVariant.Substring(0, 4) == "TEXT" && !FormObjectVariant.EndsWith("_S") && Convert.ToInt32(FormDataSet.Tables[FormObjectTableName].Rows[0]["paramnr"]) < 0)
                        FormObjectVariant = FormObjectVariant + "_S";

                    s_utsobj = FormDataSet.Tables[FormObjectTableName].Rows[0]["uts_objectid"].ToString();
                    
                    // Check if equip-control exist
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
                    throw new DatabaseException("DBE_DATANOTFOUND");
                // Panel data is refreshed only after a successful load, and the bindings are
                // rebuilt either way.
                if (b_retval) 
                    UpdatePanelData();
                UpdatePanelBinding();
            }
            catch (DatabaseException DBex)
            {
                // Within a subform the database message is not shown, and only the false result
                // tells the caller.
                if (!b_subform)
                {
                    cUserMessage.ShowMessage(DBex.DatabaseMessage);
                }
            }
            return b_retval;
        }

        /// <summary>
        /// Saves changes
        /// </summary>
        public override bool Save()
        {
            bool b_retval = true;
            try
            {
                // The save goes ahead if the user may update either "jobordre" or "utstyr".
                if (cStartData.CheckUpdatePriv("jobordre") || cStartData.CheckUpdatePriv("utstyr") || (cStartData.CheckUpdatePriv("jobordre") || cStartData.CheckUpdatePriv("utstyr")))
                {
                    formactiveconn.BeginTransaction();
                    // The base save runs inside the transaction opened here, and this method
                    // commits or rolls back on its result.
                    b_retval = base.Save(false);
                    if (b_retval)
                    {
                        formactiveconn.Commit();
                        // After the commit the rows are marked unchanged, so the same edits are
                        // not seen as pending again.
                        dbval_object.DSObject.AcceptChanges();
                        if (b_retval)
                        {
                            SendEventFormUpdated("Save");
                        }
                    }
                    else
                    {
                        formactiveconn.Rollback();
                    }
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    b_retval = false;
                }
            }
            catch (DatabaseException DBex)
            {
                b_retval = false;
                // A database failure whose message is "Cancel" returns false without showing a
                // message.
                if (DBex.DatabaseMessage != "Cancel")
                {
                    cUserMessage.ShowMessage(DBex.DatabaseMessage);
                }
            }
            catch (Exception ex)
            {
                b_retval = false;
                cUserMessage.ExceptionHandling(ex);
            }
            return b_retval;
        }

    } // Slutt class
} // Slutt namespace
