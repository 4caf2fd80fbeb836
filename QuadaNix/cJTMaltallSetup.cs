/*
 * Serves as a setup form built on cForm: the constructor either creates new data or loads the
 * "KODER" data depending on the event string, then builds the detail panel. SetDetPanel places
 * that panel on the form and hooks the grid named "JTMT", whose row changes load the matching
 * record through cMaltall.GetMaltall. Save writes the data object inside a transaction on the
 * form's connection, and only when the user holds update privilege on "koder". Errors are reported
 * through cUserMessage, and most constructor failures dispose the form.
 */
using System;
using QuadaNix;
using FDVLib;
using FDVSQL;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using FDVLib.ImageFunctions;
using DevExpress.XtraEditors;
using FDVUserMessage;

namespace QuadaNix
{
    public class cJTMaltallSetup : cForm
    {
        cJTDetailGridControl grid_jobs;


        public cJTMaltallSetup(DatabaseHandler conn, cNodeType jtnode, String s_cat, String s_event) : base(conn, jtnode, s_cat, s_event)
        {
            try
            {
                s_db_event = s_event;
                // An event string shorter than three characters makes Substring throw, and that
                // lands in the general catch below, which shows the message and disposes the form.
                // An event starting with neither "New" nor "Get" loads nothing and goes straight
                // on to SetDetPanel.
                if (s_db_event.Substring(0, 3) == "New")
                {
                    NewData(FormCategory, FormObjectID);
                }
                else if (s_db_event.Substring(0, 3) == "Get")
                {
                    if (!GetData("KODER"))
                        throw new Exception("DataNotFound");
                }
                // A failed panel build disposes the form without showing any message.
                if (!SetDetPanel())
                {
                    this.Dispose();
                }
            }
            catch (DatabaseException de)
            {
                // A database error shows its message but leaves the form undisposed.
                cUserMessage.ShowMessage(de.DatabaseMessage);
            }
            catch (Exception e)
            {
                // The known marker messages dispose the form silently; only "FileNotFound" also
                // rolls back the form connection first.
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
                else if (e.Message == "NotValidEvent")
                {
                    this.Dispose();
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
            bool bret;
            
            bret = base.SetDetPanel();

            // The panel is added and the grid event hooked only when the base build succeeded.
            if(bret)
            {
                this.Controls.Add(pan_detpanel);
                if (pan_detpanel.TextControlsVal != null)
                {
                    for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                    {
                        if (((TextEdit)pan_detpanel.TextControlsVal[i]).Name == "FAILURES")
                        {
                            ;
                        }
                    }
                }
                if (pan_detpanel.DateEdits != null)
                {
                    for (int i = 0; i < pan_detpanel.DateEdits.Count; i++)
                    {
                        if (((DateEdit)pan_detpanel.DateEdits[i]).Name == "LAST_DATE")
                        {
                            ;
                        }
                    }
                }
                if (pan_detpanel.ListGrids != null)
                {
                    for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                    {
                        // Only the grid named "JTMT" gets the row-change handler; other list grids
                        // are left as they are.
                        if (((cJTDetailGridControl)pan_detpanel.ListGrids[i]).Name == "JTMT")
                        {
                            ((cJTDetailGridControl)pan_detpanel.ListGrids[i]).jtgridrowchanged += new EventHandler(cJTMaltallSetup_jtgridrowchanged);
                        }
                    }
                }
            }

            return bret;
        }

        void cJTMaltallSetup_jtgridrowchanged(object sender, EventArgs e)
        {
            cJTEventArgs jte = (cJTEventArgs)e;
            // Any other grid event type is ignored.
            if (jte.EventType == "FocusedRowChanged")
            {
                Int32 i_row = Convert.ToInt32(jte.EventParameter);
                if (i_row > -1)    // -1 is before the first row
                {
                    // Guards the row index against the table size, so a focused row 5 with only 3
                    // rows in "jtmaltallstyper" loads nothing.
                    if (dbval_object.DSObject.Tables["jtmaltallstyper"].Rows.Count > i_row)
                    {
                        ((cMaltall)dbval_object).GetMaltall(dbval_object.DSObject.Tables["jtmaltallstyper"].Rows[i_row]["mttype"].ToString());
                    }
                    
                }
            }
        }
        /// <summary>
        /// Returns true only when the data object saved with "OK" and the transaction was
        /// committed; every failure path sets bret to false and shows a message.
        /// </summary>
        public override bool Save()
        {
            bool bret = true;
            string s_backmess = "OK";

            try
            {
                if (FDVLib.cStartData.CheckUpdatePriv("koder"))
                {
                    formactiveconn.BeginTransaction();
                    // Any result other than "OK" is treated as an error text and shown to the user
                    // after the rollback.
                    s_backmess = dbval_object.Save();
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    bret = false;
                }
                if (s_backmess != "OK")
                {
                    formactiveconn.Rollback();
                    bret = false;
                    cUserMessage.ShowMessage(s_backmess);
                }
                else
                {
                    formactiveconn.Commit();
                }
            }
            catch (DatabaseException dbe)
            {
                formactiveconn.Rollback();
                bret = false;
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception e)
            {
                // Non-database exceptions go to cUserMessage.ExceptionHandling instead of the
                // rollback used for DatabaseException.
                bret = false;
                cUserMessage.ExceptionHandling(e);
            }
            return bret;
        }

    }
}
