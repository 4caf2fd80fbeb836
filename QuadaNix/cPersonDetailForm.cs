/*
 * Builds the person detail window on the shared form base and saves it under the "koder"
 * privileges. For a "Get" event the constructor checks select rights and loads the record.
 * SetDetPanel then adds the detail panel and picks out a text field and a budget grid by name.
 * Most failures end in Dispose. Save opens a transaction and has PostData push pending grid and
 * binding edits into the DataSet. It then calls dbval_object.Save and commits only when that
 * returns "OK".
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using FDVSQL;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// Inneholder brukergrensesnitt for skjema for personell
    /// </summary>
    public class cPersonDetailForm : cForm
    {
        private cJTTextEdit txt_projectRef;
        private cJTDetailGridControl budget;

        public cPersonDetailForm(DatabaseHandler conn, cNodeType jtnode, string s_cat, string s_event)
            : base(conn, jtnode, s_cat, s_event)
        {
            try
            {
                // Only the first three characters of the event choose the branch, so the event
                // string needs at least three characters.
                s_db_event = s_event;
                // New does no data setup here. SetDetPanel still runs afterwards.
                if (s_db_event.Substring(0, 3) == "New")
                { 
                }
                else if (s_db_event.Substring(0, 3) == "Get")
                {
                    if (cStartData.CheckSelectPriv("koder"))
                    {
                        if (FormObjectID != null && FormObjectID.Length > 0)
                        {
                            // A false GetData result and a null or empty FormObjectID both end in
                            // "DataNotFound", which the catch below turns into a silent Dispose.
                            if (!GetData(FormObjectID))
                            {
                                throw new Exception("DataNotFound");	// skal fanges opp nedenfor
                            }
                        }
                        else
                        {
                            throw new Exception("DataNotFound");	// skal fanges opp nedenfor
                        }
                    }
                    else
                    {
                        // The thrown text is the user message for "NOTPRIV", not "NoPrivilegies",
                        // so it falls to the last catch branch, which shows it and disposes the
                        // form.
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                }
                // Runs for New, Get and any other event, and a false result disposes the form.
                if (!SetDetPanel())
                {
                    this.Dispose();
                }
            }
            catch (DatabaseException e)
            {
                // A database error is shown here, but the form is not disposed.
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                // Unlike the tool form, "NoPrivilegies" only disposes and does not set
                // CancelFormShow.
                if (e.Message == "FileNotFound")
                {
                    // This is the only branch that rolls back the connection before disposing.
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
                else if (e.Message == "NotValidEvent")
                {
                    Dispose();
                }
                else
                {
                    cUserMessage.ShowMessage(e.Message);
                    this.Dispose();
                }
            }
        }

        protected override bool SetDetPanel()
        {
            bool result = base.SetDetPanel();
            if (result)
            {
                // legg til detaljpanel på vindu
                Controls.Add(pan_detpanel);

                // If several controls share the name, the last match is kept.
                if (pan_detpanel.TextControlsVal != null)
                {
                    for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                    {
                        // This name match is case-sensitive, unlike the other lookups.
                        if (((Control)pan_detpanel.TextControlsVal[i]).Name == "PROSJ_REF")
                            txt_projectRef = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                    }
                }
                if (pan_detpanel.ListGrids != null)
                {
                    for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                    {
                        // Grid names are upper-cased before comparing, so "prosj_bud" in any
                        // letter case matches.
                        if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PROSJ_BUD")
                        {
                            budget = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        }
                    }
                }
            }
            // This check runs even when base.SetDetPanel returned false.
            if (s_formmode == "Get")
            {
                SetFields();
            }
            return result;
        }

        private void SetFields()
        {
        }
 
        /// <summary>
        /// Commits only when dbval_object.Save returns "OK", and any other string is shown as the
        /// message. Without rights nothing is committed.
        /// </summary>
        public override bool Save()
        {
            bool result = true;
            string s_return = "OK";
            bool b_intransaction = false;

            try
            {
                // Without update rights no transaction is opened. s_return stays "OK" but result
                // is false, so neither the rollback nor the commit below runs.
                if (cStartData.CheckUpdatePriv("koder"))
                {
                    formactiveconn.BeginTransaction();
                    b_intransaction = true;
                    PostData();
                    s_return = dbval_object.Save();
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    result = false;
                }
                // When dbval_object.Save returns an error text, the code rolls back and clears
                // b_intransaction so the catch cannot roll back a second time, then shows the
                // text.
                if (s_return != "OK")
                {
                    formactiveconn.Rollback();
                    b_intransaction = false;
                    result = false;
                    cUserMessage.ShowMessage(s_return);
                }
                else if (result)
                {
                    formactiveconn.Commit();
                    b_intransaction = false;
                    SetFields();
                }
            }
            catch (DatabaseException e)
            {
                formactiveconn.Rollback();
                result = false;
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception ex)
            {
                // Rolls back only when a transaction is open and not yet ended, for example when
                // PostData throws after BeginTransaction.
                if (b_intransaction)
                    formactiveconn.Rollback();
                result = false;
                cUserMessage.ExceptionHandling(ex);
            }
            return result;
        }
        
        /// <summary>
        /// Needs pan_detpanel.ListGrids to be non-null. Grid edits are posted before each table's
        /// current binding edit is ended, so values still held in editors reach FormDataSet before
        /// dbval_object.Save is called.
        /// </summary>
        private void PostData()
        {
            string s_tablename;

            for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
            {
                ((cJTDetailGridControl)pan_detpanel.ListGrids[i]).PostDataChanges();
            }
            for (int i = 0; i < FormDataSet.Tables.Count; i++)
            {
                s_tablename = FormDataSet.Tables[i].TableName.ToString();
                BindingContext[FormDataSet, s_tablename].EndCurrentEdit();
            }
        }
    }
}
