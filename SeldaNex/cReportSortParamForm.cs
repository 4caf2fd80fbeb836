/*
 * Hosts a detail panel of parameter editors for a report node, fills those editors with values,
 * and hands the entries the user edits back as a query list. The constructor builds the panel
 * through SetDetPanel, which also calls SetFields to fill the editors. SetFields takes each value
 * from the default stored in the control's Tag when the node has no SQL text; otherwise it takes
 * the value from the parameter details read from the node. The constructor then either loads a
 * supplied dataset into the query object or starts a new record. GetQuery returns whatever the
 * panel builds, and SetQuery passes a subset of a query list back to the panel.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using DevExpress.XtraGrid;

using JTLib;
using LanviZo;
using JTCharts;
using WELDEBEX;
using JTUserMessage;
using System.Data.SqlClient;

using DevExpress.XtraBars;
using DevExpress.XtraScheduler;
using JTDBConn;
using JTReports;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using System.Net.Mail;
using QuadaNix;


namespace SeldaNex
{
    /// <summary>
    /// Summary description for cReportSortParamForm.
    /// </summary>
    public class cReportSortParamForm : cForm
    {
        /// <summary>
        /// Created empty in the full constructor and assigned as the form's context menu, so the
        /// form shows a menu with no items.
        /// </summary>
        System.Windows.Forms.ContextMenu mnu_doc;

        /// <summary>
        /// Only read by Dispose; nothing in this class assigns it, so it stays null unless set
        /// elsewhere.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Report node from the constructor; SetFields reads its SQLText to choose between default
        /// values and saved parameter values.
        /// </summary>
        private cNodeType currentRep;

        /// <summary>
        /// Does no setup: InitializeComponent is not called, currentRep stays null and no panel is
        /// built.
        /// </summary>
        public cReportSortParamForm(cDBConn conn)
        {
        }

        public cReportSortParamForm(cDBConn conn, cNodeType jtnode, string s_category, string s_event, DataSet ds_query) : base(conn, jtnode, s_category, s_event)
        {
            try
            {
                InitializeComponent();
                this.FormObjectVariant = jtnode.ObjectCatType;
                // Must be assigned before SetDetPanel runs, because SetDetPanel calls SetFields,
                // which reads currentRep.SQLText.
                currentRep = jtnode;
                // A failed panel setup disposes the form, but the constructor does not return
                // here; the dataset branch and the menu setup below still run.
                if (!SetDetPanel())
                {
                    this.Dispose();
                }

                // Only the first table is checked. A null dataset or an empty first table leads to
                // a new record. A dataset with no tables throws here and reaches the general
                // handler below.
                if (ds_query != null && ds_query.Tables[0].Rows.Count > 0)
                {
                    ((cUserQuery)dbval_object).SetDataSet(ds_query);
                }
                else
                {
                    // NewRecord ignores a null or empty node code, so the query object is then
                    // left as the base setup made it.
                    NewRecord(jtnode.NodeCode, s_category);
                }
                mnu_doc = new ContextMenu();
                this.ContextMenu = mnu_doc;

            }

            catch (cDBException e)
            {
                // Database errors only show a message; the form is not disposed and stays open.
                cUserMessage.ShowMessage(e.JTMessage);

            }
            catch (System.Exception e)
            {
                // These cases are told apart by exact message text. Only "FileNotFound" rolls back
                // the form's connection before disposing. Any other message goes to the generic
                // handler and the form is not disposed.
                if (e.Message == "FileNotFound")
                {
                    formactiveconn.Rollback();
                    this.Dispose();
                }
                else if (e.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (e.Message == "NoPrivilegies")
                {
                    this.Dispose();
                }
                else
                {
                    cUserMessage.ExceptionHandling(e);
                }
            }
        }

        /// <summary>
        /// Adds nothing; it returns the base result unchanged.
        /// </summary>
        public override string SaveChanges()
        {
            return base.SaveChanges();
        }

        /// <summary>
        /// Splits the list at a "SEPERATOR" entry. For [A, B, SEPERATOR, C, D], A and B go to
        /// arr_srch and C and D go to arr_disp. Separator entries are never added, and a list
        /// without one leaves arr_disp empty.
        /// </summary>
        public void SetQuery(ArrayList qrylist)
        {

            ArrayList arr_srch = new ArrayList();           // includes all fields that will be used in the SQL
            ArrayList arr_disp = new ArrayList();           // includes fields that will only be displayed
            cObject.PanQuery panquery4;

            Boolean sep_found = false;
            for (int i = 0; i < qrylist.Count; i++)
            {
                panquery4 = (cObject.PanQuery)qrylist[i];
                if (panquery4.fieldtype == "SEPERATOR")
                {
                    sep_found = true;
                }
                else
                {
                    if (sep_found) { arr_disp.Add(panquery4); } else { arr_srch.Add(panquery4); }
                }
            }

            // Only the entries after the separator are passed to the panel, with the flag set to
            // true.
            pan_detpanel.SetQuery(arr_disp, true);
        }

        /// <summary>
        /// Reports success without writing anything; btn_save_Click relies on this before disposing
        /// the parent.
        /// </summary>
        public override bool Save()
        {
            return true;
        }

        public override void NewRecord(String s_nodecode, String scat)
        {
            // The new object is created with the form's callingnode alongside the code and
            // category.
            if (s_nodecode != null && s_nodecode.Length > 0) dbval_object.NewObject(s_nodecode, scat, callingnode);
        }

        protected override bool SetDetPanel()
        {
            s_image_id = null;
            bool ok = base.SetDetPanel();

            if (ok)
            {

                pan_detpanel.BorderStyle = BorderStyles.NoBorder;
                // The attached handler is empty, so panel data updates currently trigger nothing
                // in this form.
                pan_detpanel.jtdetpaneldataupdated += new System.EventHandler(this.pan_detpanel_jtdetpaneldataupdated);
                this.Controls.Add(pan_detpanel);

                if (pan_detpanel.TextControlsVal != null)
                {

                }
            }

            // Runs even when the base setup failed. If the panel was not created, the resulting
            // exception is swallowed by the catch-all in SetFields.
            SetFields();

            return ok;
        }

        /// <summary>
        /// Fills four editor collections (text, check, date, lookup). It reads either each
        /// control's cControl Tag default or the parameter list from the node. Any exception not
        /// caught locally ends the whole fill silently, so editors after the failure keep their
        /// current values.
        /// </summary>
        private void SetFields()
        {
            try
            {
                int x;
                cControl cntrl;

                // A node without SQL text uses the defaults stored on each control; otherwise the
                // values come from the node's parameter details.
                if (currentRep.SQLText == null)
                {
                    if (pan_detpanel.TextControlsVal != null)
                    {
                        for (x = 0; x < pan_detpanel.TextControlsVal.Count; x++)
                        {
                            if (((Control)pan_detpanel.TextControlsVal[x]).Tag != null)
                            {
                                cntrl = (cControl)((Control)pan_detpanel.TextControlsVal[x]).Tag;

                                // This is a substring match, so any field type that contains
                                // "DATO" is treated as a date editor and cast to cJTDateEdit.
                                if (cntrl.FieldType.IndexOf("DATO") > -1)
                                {
                                    try
                                    {
                                        // A date that cannot be parsed, or a failed cast, is
                                        // swallowed by the empty catch below, leaving that editor
                                        // unchanged.
                                        if (cntrl.DefaultValue.Length > 0)
                                        {
                                            ((cJTDateEdit)pan_detpanel.TextControlsVal[x]).EditValue = Convert.ToDateTime(cntrl.DefaultValue);
                                        }
                                        else
                                        {
                                            ((cJTDateEdit)pan_detpanel.TextControlsVal[x]).EditValue = null;
                                        }
                                    }
                                    catch { }
                                }
                                else if (cntrl.FieldType.IndexOf("CHECKBOX") > -1)
                                {
                                    // Only the exact value "J" checks the box; an empty string or
                                    // any other value clears it.
                                    if (cntrl.DefaultValue == "J")
                                    {
                                        ((cJTCheckEdit)pan_detpanel.TextControlsVal[x]).Checked = true;
                                    }
                                    else
                                    {
                                        ((cJTCheckEdit)pan_detpanel.TextControlsVal[x]).Checked = false;
                                    }
                                }
                                else
                                {
                                    // An empty default leaves the text editor's current value in
                                    // place instead of clearing it.
                                    if (cntrl.DefaultValue.Length > 0)
                                    {
                                        ((cJTTextEdit)pan_detpanel.TextControlsVal[x]).EditValue = cntrl.DefaultValue;
                                    }
                                }
                            }
                        }
                    }

                    if (pan_detpanel.CheckEdits != null)
                    {
                        for (x = 0; x < pan_detpanel.CheckEdits.Count; x++)
                        {
                            if (((Control)pan_detpanel.CheckEdits[x]).Tag != null)
                            {
                                cntrl = (cControl)((Control)pan_detpanel.CheckEdits[x]).Tag;
                                if (cntrl.DefaultValue == "J")
                                {
                                    ((cJTCheckEdit)pan_detpanel.CheckEdits[x]).Checked = true;
                                }
                                else
                                {
                                    ((cJTCheckEdit)pan_detpanel.CheckEdits[x]).Checked = false;
                                }
                            }
                        }
                    }

                    if (pan_detpanel.DateEdits != null)
                    {
                        for (x = 0; x < pan_detpanel.DateEdits.Count; x++)
                        {
                            if (((Control)pan_detpanel.DateEdits[x]).Tag != null)
                            {
                                cntrl = (cControl)((Control)pan_detpanel.DateEdits[x]).Tag;

                                try
                                {

                                    // Unlike the text-control date case, a parse failure here
                                    // clears the editor instead of leaving it unchanged.
                                    if (cntrl.DefaultValue.Length > 0)
                                    {
                                        ((cJTDateEdit)pan_detpanel.DateEdits[x]).EditValue = Convert.ToDateTime(cntrl.DefaultValue);
                                    }
                                    else
                                    {
                                        ((cJTDateEdit)pan_detpanel.DateEdits[x]).EditValue = null;
                                    }
                                }
                                catch
                                {
                                    ((cJTDateEdit)pan_detpanel.DateEdits[x]).EditValue = null;
                                }
                            }
                        }
                    }

                    if (pan_detpanel.LookupEdits != null)
                    {
                        for (x = 0; x < pan_detpanel.LookupEdits.Count; x++)
                        {
                            if (((Control)pan_detpanel.LookupEdits[x]).Tag != null)
                            {
                                cntrl = (cControl)((Control)pan_detpanel.LookupEdits[x]).Tag;

                                // An empty default leaves the lookup's current selection
                                // untouched.
                                if (cntrl.DefaultValue.Length > 0)
                                {
                                    ((cJTLookUpEdit)pan_detpanel.LookupEdits[x]).EditValue = cntrl.DefaultValue;
                                }
                            }
                        }
                    }
                }
                else
                {
                    ArrayList panquery = new ArrayList();
                    ArrayList arr_disp = new ArrayList();

                    // Fills both lists by reference; only arr_disp is used to set the editors
                    // below.
                    cJTReports.GetParamDetailsFromNode(currentRep, ref panquery, ref arr_disp);

                    if (pan_detpanel.TextControlsVal != null)
                    {
                        for (x = 0; x < pan_detpanel.TextControlsVal.Count; x++)
                        {
                            if (((Control)pan_detpanel.TextControlsVal[x]).Tag != null)
                            {
                                cntrl = (cControl)((Control)pan_detpanel.TextControlsVal[x]).Tag;

                                // Every entry is scanned without stopping at the first match, so
                                // if two entries share a field name, the later one wins.
                                for (int i = 0; i < arr_disp.Count; i++)
                                {
                                    cObject.PanQuery panquery4 = (cObject.PanQuery)arr_disp[i];

                                    if (panquery4.fieldname == cntrl.FieldName)
                                    {
                                        ((cJTTextEdit)pan_detpanel.TextControlsVal[x]).EditValue = panquery4.fieldvalue;
                                    }
                                }
                            }
                        }
                    }

                    if (pan_detpanel.CheckEdits != null)
                    {
                        for (x = 0; x < pan_detpanel.CheckEdits.Count; x++)
                        {
                            if (((Control)pan_detpanel.CheckEdits[x]).Tag != null)
                            {
                                cntrl = (cControl)((Control)pan_detpanel.CheckEdits[x]).Tag;

                                for (int i = 0; i < arr_disp.Count; i++)
                                {
                                    cObject.PanQuery panquery4 = (cObject.PanQuery)arr_disp[i];

                                    if (panquery4.fieldname == cntrl.FieldName)
                                    {
                                        // As with defaults, only "J" counts as checked.
                                        if (panquery4.fieldvalue == "J")
                                        {
                                            ((cJTCheckEdit)pan_detpanel.CheckEdits[x]).Checked = true;
                                        }
                                        else
                                        {
                                            ((cJTCheckEdit)pan_detpanel.CheckEdits[x]).Checked = false;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (pan_detpanel.DateEdits != null)
                    {
                        for (x = 0; x < pan_detpanel.DateEdits.Count; x++)
                        {
                            if (((Control)pan_detpanel.DateEdits[x]).Tag != null)
                            {
                                cntrl = (cControl)((Control)pan_detpanel.DateEdits[x]).Tag;
                                // Tracks whether any entry matched this editor, so date editors
                                // with no saved value are cleared instead of keeping old input.
                                Boolean bset = false;

                                for (int i = 0; i < arr_disp.Count; i++)
                                {
                                    cObject.PanQuery panquery4 = (cObject.PanQuery)arr_disp[i];

                                    if (panquery4.fieldname == cntrl.FieldName)
                                    {
                                        // No local catch here: a value that is not a valid date
                                        // stops SetFields at the outer catch, and the editors
                                        // after it are not filled.
                                        if (panquery4.fieldvalue.Length > 0)
                                        {
                                            ((cJTDateEdit)pan_detpanel.DateEdits[x]).EditValue = Convert.ToDateTime(panquery4.fieldvalue);
                                        }
                                        else
                                        {
                                            ((cJTDateEdit)pan_detpanel.DateEdits[x]).EditValue = null;
                                        }

                                        bset = true;
                                    }
                                }

                                if (!bset) ((cJTDateEdit)pan_detpanel.DateEdits[x]).EditValue = null;
                            }
                        }
                    }

                    if (pan_detpanel.LookupEdits != null)
                    {
                        for (x = 0; x < pan_detpanel.LookupEdits.Count; x++)
                        {
                            if (((Control)pan_detpanel.LookupEdits[x]).Tag != null)
                            {
                                cntrl = (cControl)((Control)pan_detpanel.LookupEdits[x]).Tag;

                                for (int i = 0; i < arr_disp.Count; i++)
                                {
                                    cObject.PanQuery panquery4 = (cObject.PanQuery)arr_disp[i];

                                    if (panquery4.fieldname == cntrl.FieldName)
                                    {
                                        ((cJTLookUpEdit)pan_detpanel.LookupEdits[x]).EditValue = panquery4.fieldvalue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Subscribed in SetDetPanel but does nothing.
        /// </summary>
        private void pan_detpanel_jtdetpaneldataupdated(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose, not during
            // finalization; the base class is disposed in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "cSearchForm";
        }

        #endregion

        #region Button events

        /// <summary>
        /// Closes by disposing the parent control, not this form. A form without a parent throws a
        /// NullReferenceException here.
        /// </summary>
        private void btn_save_Click(object sender, System.EventArgs e)
        {
            Save();

            this.Parent.Dispose();
        }

        private void btn_cancel_Click(object sender, System.EventArgs e)
        {
            this.Parent.Dispose();
        }

        #endregion

        /// <summary>
        /// Returns the panel's query list, or null if building it throws; the error is shown to the
        /// user rather than passed to the caller.
        /// </summary>
        internal ArrayList GetQuery()
        {
            ArrayList retarr = null;
            string s_return = "OK";

            try
            {
                retarr = pan_detpanel.BuildQuery();

                // s_return is never changed from "OK", so this throw is not reached; only
                // exceptions from BuildQuery reach the handlers below.
                if (s_return != "OK")
                    throw new cDBException(s_return);
            }
            catch (cDBException c)
            {
                cUserMessage.ShowMessage(c.JTMessage);
            }
            catch (System.Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            return retarr;
        }
    }
}
