/*
 * This form checks rights, loads an existing object on a "Get" event, then builds the detail panel
 * and keeps the PROSJ_REF text control and the PROSJ_BUD grid. Save opens a transaction, pushes
 * pending edits through PostData, and commits only when the data object's Save returns "OK". The
 * constructor catches its own failures and disposes the form. Because SetFields is empty, neither
 * the Get path nor a successful save changes the layout.
 */
using System;
using System.Windows.Forms;

using JTWin32;
using JTDBConn;
using WELDEBEX;
using JTLib;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex
{
    /// <summary>
    /// Detail form for viewing a person. Reading needs select rights on "koder", and saving needs
    /// update rights on "prosjekt".
    /// </summary>
    public class cPersonDetailForm:cForm
    {
        private cJTTextEdit txt_projectRef;
        private cJTDetailGridControl budget;

        /// <summary>
        /// The first three characters of s_event pick the path; an event shorter than three
        /// characters makes Substring throw, which reaches the last catch branch, so the message is
        /// shown and the form disposed.
        /// </summary>
        public cPersonDetailForm(cDBConn conn, cNodeType jtnode, string s_cat, string s_event) : 
            base(conn, jtnode, s_cat, s_event)
        {
            try
            {
                s_db_event = s_event;


                // A "New" event loads nothing. The form is built with its panel only.
                if (s_db_event.Substring(0, 3) == "New")
                {
                } 
                else if (s_db_event.Substring(0,3) == "Get")
                {
                    // The thrown text is the localized NOTPRIV message, which matches none of the
                    // named branches below, so it is shown before the form is disposed.
                    if (cStartData.CheckSelectPriv("koder") == true)
                    { 
                        // A null or empty object id is handled the same way as a row that was not
                        // found.
                        if (FormObjectID != null && FormObjectID.Length > 0)
                        {
                            if (!GetData(FormObjectID))
                            {
                                throw new Exception("DataNotFound");
                            }
                        }
                        else
                        {
                            throw new Exception("DataNotFound");
                        }
                    }
                    else
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                }

                // Runs for every event, including "New"; a false result disposes the form without
                // raising an error.
                if (!SetDetPanel())
                {
                    this.Dispose();
                }
            }
            catch (cDBException EX)
            {
                // A database error shows its message but leaves the form undisposed, unlike every
                // other failure here.
                cUserMessage.ShowMessage(EX.JTMessage);
            }
            catch (Exception ex)
            {
                // Branches match on the exact message text, so only exceptions thrown with these
                // literal strings close the form silently.
                if (ex.Message == "FileNotFound")
                {
                    formactiveconn.Rollback();
                    this.Dispose();
                }
                else if (ex.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (ex.Message == "NoPrivilegies")
                {
                    // Unlike the other forms, CancelFormShow is not set here, so the caller is not
                    // told to skip showing the form.
                    this.Dispose();
                }
                else if (ex.Message == "NotValidEvent")
                {
                    this.Dispose();
                }
                else
                {
                    cUserMessage.ShowMessage(ex.Message);
                    this.Dispose();
                }
            }
        }

        protected override bool SetDetPanel()
        {
            // The base call builds pan_detpanel; controls are only added and searched when it
            // succeeds.
            bool b = base.SetDetPanel();
            if (b == true)
            {
                this.Controls.Add(this.pan_detpanel);

                int c;
                if (this.pan_detpanel.TextControlsVal != null)
                {
                    for (c = 0; c < this.pan_detpanel.TextControlsVal.Count; c++)
                    {
                        // This name match is case-sensitive, unlike the ToUpper comparisons used
                        // elsewhere.
                        if (((Control)this.pan_detpanel.TextControlsVal[c]).Name == "PROSJ_REF")
                        {
                            // If several text controls share the name, the last one found is kept.
                            txt_projectRef = (cJTTextEdit)this.pan_detpanel.TextControlsVal[c];
                        }
                    }
                }

                if (this.pan_detpanel.ListGrids != null)
                {
                    for (c = 0; c < this.pan_detpanel.ListGrids.Count; c++)
                    {
                        // Upper-casing means "prosj_bud" or any other casing also matches.
                        if (((Control)this.pan_detpanel.ListGrids[c]).Name.ToUpper() == "PROSJ_BUD")
                        {
                            budget = (cJTDetailGridControl)this.pan_detpanel.ListGrids[c];
                        }

                    }
                }
            }
            // This check sits outside the success branch, so SetFields also runs when the panel
            // failed to build.
            if (s_formmode == "Get")
            {
                SetFields();
            }
            return b;
        }


        private void SetFields()
        {
        }

        public override bool Save()
        {
            bool b = true;
            string strem = "OK";
            // Tracks whether the generic catch must roll back; the cDBException catch rolls back
            // whether or not a transaction was opened.
            bool inTransaction = false;

            try
            {
                if (cStartData.CheckUpdatePriv("prosjekt") == true)
                {
                    this.formactiveconn.BeginTransaction();
                    inTransaction = true;
                    this.PostData();
                    // dbval_object.Save returns "OK" on success. Any other text is shown to the
                    // user as the error.
                    strem = this.dbval_object.Save();
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    // strem stays "OK" on this path, so the code below neither rolls back nor
                    // commits, and Save returns false.
                    b = false;
                }
                // A non-OK result is rolled back and shown here.
                if (strem != "OK")
                {
                    this.formactiveconn.Rollback();
                    inTransaction = false;
                    b = false;
                    cUserMessage.ShowMessage(strem);
                } 
                else if (b)
                {
                    this.formactiveconn.Commit();
                    inTransaction = false;
                    // Runs only after a commit and never runs when the privilege is missing.
                    this.SetFields();
                }
            }
            catch (cDBException dbe)
            {
                this.formactiveconn.Rollback();
                b = false;
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception ex)
            {
                if (inTransaction)
                {
                    this.formactiveconn.Rollback();
                }
                b = false;
                cUserMessage.ExceptionHandling(ex);
            }
            return b;
        }
        /// <summary>
        /// The same posting order as in the tool form: grids first, then every table's current
        /// edit, all before the save inside the transaction.
        /// </summary>
        private void PostData()
        {
            string stableName;
            BindingManagerBase cm;
            int i;

            // ListGrids is used without a null check here, unlike in SetDetPanel.
            for (i = 0; i < this.pan_detpanel.ListGrids.Count; i++)
            {
                ((cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).PostDataChanges();
            }
            for (i = 0; i < this.FormDataSet.Tables.Count; i++)
            {
                stableName = this.FormDataSet.Tables[i].TableName.ToString();
                // EndCurrentEdit pushes the current row's pending control edits into its table, so
                // the save sees them.
                cm = this.BindingContext[this.FormDataSet, stableName];
                cm.EndCurrentEdit();
            }
        }

    }
}
