/*
 * Shows and edits one order record held in dbval_object, whose header is row 0 of the
 * t09bestilling table. The constructor loads or creates the record based on the event prefix.
 * SetDetPanel then lets the base class build the detail panel, finds the known grids, button edits
 * and lookup edits in it by name, and hooks their events. Toolbar clicks, the panel's data-updated
 * event and the button on the BEHOVSMELDING_REF field all lead to PerformEvent, which dispatches
 * on the event string. Handlers pass state through fields: al_deletednodes is filled before a
 * delete and read by the "Delete" event, and s_currentevent, b_behov_chg and s_behov_chg are set
 * in PerformEvent and read by newevent_jteventfinished.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraReports.UI;
using CommonLibraries.DatabaseManager;
using CommonLibraries.NorbeVo;
using WelriLix;
using FDVLib;
using DevExpress.Utils.Serializing;
using GalbeLor;
using FDVSQL;
using QuadaNix;
using ElneRel;
using DevExpress.XtraEditors.Controls;
using FDVUserMessage;
using SeldaNex;
using cJTDetailReportForm = ElneRel.cJTDetailReportForm;

namespace QuadaNix
{
    /// <summary>
    /// Builds on cForm and uses its members formactiveconn, dbval_object, pan_detpanel,
    /// FormObjectID and FormCategory throughout; every handler below assumes dbval_object already
    /// holds a loaded or new t09bestilling row at index 0.
    /// </summary>
    public class cOrderForm : QuadaNix.cForm
    {
       /// <summary>
       /// Set when a linked record has been opened or created from this form;
       /// newevent_jteventfinished reads it to decide whether to write s_behov_chg into
       /// behovsmelding_ref and save, then clears it.
       /// </summary>
       private bool b_behov_chg;
       /// <summary>
       /// Event name last run by PerformEvent (or the sub-event it started);
       /// newevent_jteventfinished compares it with "GenBestOrder" to decide whether to close the
       /// parent form.
       /// </summary>
       private string s_currentevent;
       private string s_currentobj;
       /// <summary>
       /// The grid fields below are assigned in SetDetPanel only when the panel holds a grid of the
       /// matching name, so each can stay null; ReleaseDetPanel checks each one for null before
       /// unhooking.
       /// </summary>
       private cJTDetailGridControl det_supp;
       private cJTDetailGridControl det_best;

       private cJTDetailGridControl det_bestorder;
       private cJTDetailGridControl det_bestorderlines;
       private cJTDetailGridControl det_bestlines;
       /// <summary>
       /// Button edit for the BEHOVSMELDING_REF field; its default click handler is replaced so
       /// that a button press runs PerformEvent with the button's Tag as the event name.
       /// </summary>
       private cJTCodeTextEdit txb_behov;
       /// <summary>
       /// Lookup for LEV_K, made read-only when the ANMODNING module is active.
       /// </summary>
       private cJTLookUpEdit com_lev;
       /// <summary>
       /// Lookup for REL_AVTALE; its list depends on the header's lev_k and is rebuilt by
       /// UpdateAvtaleCombo after load and after each successful Save.
       /// </summary>
       private cJTLookUpEdit com_avt;
       /// <summary>
       /// List of deletedlines values from the last pre-delete on det_bestorderlines; it is
       /// cleared, not reallocated, on each new pre-delete, and read by the "Delete" branch of
       /// PerformEvent.
       /// </summary>
       private ArrayList al_deletednodes;
       /// <summary>
       /// ID of a record created in the Get_BEHOV/NewRel_BehovsMeld branch, written into
       /// behovsmelding_ref once the opened window reports NodeAdded.
       /// </summary>
       private string s_behov_chg="";
               
       /// <summary>
       /// The base constructor runs first; after that, the first three characters of s_objevent
       /// choose between creating ("New…") and loading ("Get…"). An event shorter than three
       /// characters makes Substring throw, which ends in the general catch and disposes the form.
       /// </summary>
       public cOrderForm(CommonLibraries.DatabaseManager.DatabaseHandler conn, FDVSQL.cNodeType jtnode, string s_category, string s_objevent) 
            : base(conn, jtnode, s_category, s_objevent) 
        { 
            try
            {
                if(s_objevent.Substring(0,3) == "New") 
                { 
                    // A BESTORDER node with any "New" event other than New_Anmodn loads that
                    // existing record instead of creating one. Its bestinfo_t is then overwritten
                    // with the node name, and CopyFromAnm is run on it.
                    if (jtnode != null && jtnode.NodeType == "BESTORDER" && s_objevent != "New_Anmodn")
                    {
                        FormObjectID = jtnode.NodeCode; 
                        // GetData returning false is turned into the "DataNotFound" sentinel,
                        // which the catch below handles by disposing the form without a message.
                        if (!GetData(FormObjectID)) { throw new Exception("DataNotFound"); } 
                        dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["bestinfo_t"] = jtnode.NodeName;
                        // The cast requires dbval_object to be a cOrder; any other type throws
                        // InvalidCastException, which the general catch reports.
                        cOrder jtorder = (cOrder)dbval_object;
                        jtorder.CopyFromAnm();
                    }
                    else if (jtnode == null) 
                    {
                        // With no calling node, the new record gets the parent code "0", which
                        // NewRecord converts to the integer 0.
                        NewRecord("0", s_category);
                    } 
                    else 
                    {
                        NewRecord(jtnode.NodeCode, s_category);
                    }
                } 
                else if (s_objevent.Substring(0, 3) == "Get") 
                {
                    // This branch never assigns FormObjectID, so an ID must already be present
                    // from the base constructor; an empty or null ID is treated the same as a
                    // failed load.
                    if (FormObjectID != null && FormObjectID.Length > 0)
                    {
                        if (!GetData(FormObjectID)) { throw new Exception("DataNotFound"); }
                    }
                    else
                    {
                        throw new Exception("DataNotFound");
                    }
                }            

                // A panel that the base class could not build disposes the form without any
                // exception or message.
                if (!SetDetPanel()) { this.Dispose(); }
            }
            catch (DatabaseException dEx)
            {
                // Database errors only show the message; unlike the other failures, the form is
                // not disposed here.
                cUserMessage.ShowMessage(dEx.DatabaseMessage);
            }
            catch (Exception e)
            {
                // Failures are told apart by exception message text, so these exact strings must
                // match wherever they are thrown.
                if (e.Message == "DataNotFound")
                {
                    base.Dispose();
                }
                else if (e.Message == "NoPrivilegies")
                {
                    // This message does not come from any throw in this block but from one of the
                    // calls in it. Besides disposing, it sets CancelFormShow so the caller can
                    // skip showing the form.
                    base.Dispose();
                    CancelFormShow = true;
                }
                else
                {
                    cUserMessage.ExceptionHandling(e);
                    base.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs the base setup and, only if that succeeds, wires this form's handlers onto the
        /// named controls the base placed in pan_detpanel; the return value is the base result
        /// unchanged.
        /// </summary>
        override protected bool SetDetPanel()
        {
            bool b_returnvalue = base.SetDetPanel();

            if (b_returnvalue)
            {
                // The panel is refreshed and given its data-updated handler before it is added to
                // this form's controls, so the handler is in place before the panel is shown here.
                this.Refresh();
                pan_detpanel.jtdetpaneldataupdated += new EventHandler(pan_detpanel_jtdetpaneldataupdated);
                this.Controls.Add(this.pan_detpanel);

                // Gjenfinn verdiene i det Dynamiske panelet
                for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                {
                }

                // Grids are matched by upper-cased control name, so differences in case in the
                // panel definition still match; names not listed here are left without handlers.
                for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                {
                     if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "BESTSUPP")
                     {
                         // The supplier grid is the only grid with button-edit, cell-validating
                         // and value-changing handlers that go to the status logic in
                         // CheckStatusValue and to the print button.
                         det_supp = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                         det_supp.jtbuttoneditclicked += new EventHandler(det_supp_jtbuttoneditclicked);
                         det_supp.jtgridcellvalidating += new EventHandler(det_supp_jtgridcellvalidating);
                         det_supp.jteditvaluechangingcolumn += new EventHandler(det_supp_jteditvaluechangedcolumn);
                         // All five grids send toolbar clicks to det_best_jttoolbarclicked, so
                         // every grid toolbar event name ends up in this form's PerformEvent.
                         det_supp.jttoolbarclicked += new EventHandler(det_best_jttoolbarclicked);
                     }
                     else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "ANMODNREL")
                     {
                         det_best = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                         det_best.jttoolbarclicked += new EventHandler(det_best_jttoolbarclicked);
                     }
                     else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "BESTORDERREL")
                     {
                         det_bestorder = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                         det_bestorder.jttoolbarclicked += new EventHandler(det_best_jttoolbarclicked);
                     }
                     else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "ANMODNLINJER_DENNE")
                     {
                         det_bestorderlines = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                         det_bestorderlines.jttoolbarclicked += new EventHandler(det_best_jttoolbarclicked);
                         det_bestorderlines.jteditvaluechangingcolumn += new EventHandler(det_bestorderlines_jteditvaluechangingcolumn);
                         det_bestorderlines.jtgridcellvalidating += new EventHandler(det_bestorderlines_jtgridcellvalidating);
                         det_bestorderlines.jthyperlinkclicked += new EventHandler(det_bestorderlines_jthyperlinkclicked);
                         // The pre-delete hook stores the linked line keys of the rows about to be
                         // removed, so that the "Delete" event can later bring the matching lines
                         // back into the t10bestillings_linje_anm table.
                         det_bestorderlines.jtgridpredelete += new EventHandler(det_bestorderlines_jtgridpredelete);
                         // Multi-select is needed because SelectedRowNodes in the pre-delete
                         // handler and SelectRowsIndexes in MoveToBestOrder work on several rows
                         // at once.
                         det_bestorderlines.MultiSelect = true;
                     }
                     else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "ANMODNLINJER")
                     {
                         det_bestlines = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                         det_bestlines.jtgridcellvalidating += new EventHandler(det_bestlines_jtgridcellvalidating);
                         det_bestlines.jttoolbarclicked += new EventHandler(det_best_jttoolbarclicked);
                         det_bestlines.jthyperlinkclicked += new EventHandler(det_bestlines_jthyperlinkclicked);
                         det_bestlines.MultiSelect = true;
                     }
                }

                for (int i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "BEHOVSMELDING_REF")
                    {
                        txb_behov = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
                        // The control's own click handler is removed first; otherwise a click
                        // would run both it and txb_behov_ButtonClick.
                        txb_behov.RemoveButtonClickEventHandler();
                        txb_behov.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(txb_behov_ButtonClick);
                    }
                }

                for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "LEV_K")
                    {
                        com_lev = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        // When the ANMODNING module is active, the supplier cannot be chosen
                        // directly in this lookup.
                        if (cStartData.CheckModule("ANMODNING"))
                        {
                            com_lev.Properties.ReadOnly = true;
                        }
                    }
                    else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "REL_AVTALE")
                    {
                        com_avt = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        // The agreement list is filled as soon as the lookup is found, using the
                        // header's current supplier.
                        UpdateAvtaleCombo();

                        // Adds a zoom button just right of the agreement lookup, with a 5-pixel
                        // gap and a square size (width set to its height), placed in the lookup's
                        // own parent so it moves with it.
                        cJTButton btn_avt = new cJTButton();
                        btn_avt.Image = cFDVImageRes.GetJTImage("ZoomIn");
                        btn_avt.Top = com_avt.Top;
                        btn_avt.Left = com_avt.Left + com_avt.Width + 5;
                        btn_avt.Width = btn_avt.Height; 
                        btn_avt.Click += new EventHandler(btn_Click);
                        com_avt.Parent.Controls.Add(btn_avt);
                    }
                }
            }

            return b_returnvalue;
        }

        /// <summary>
        /// Collects the bestref_k/indeks keys from the rel_bestref_k and rel_indeks columns of the
        /// rows about to be deleted. A row is skipped if it has no NodeRow, lacks either column, or
        /// has either value empty. Example: rows with (A, 3) and (B, "") give one entry {A, 3}.
        /// </summary>
        private void det_bestorderlines_jtgridpredelete(object sender, EventArgs e)
        {
            if (al_deletednodes == null)
            {
                al_deletednodes = new ArrayList();
            }
            else
            {
                al_deletednodes.Clear();
            }

            for (int i = 0; i < det_bestorderlines.SelectedRowNodes.Count; i++)
            {
                cNodeType jtnode = (cNodeType)det_bestorderlines.SelectedRowNodes[i];
                if (jtnode.NodeRow != null && jtnode.NodeRow.Table.Columns.Contains("rel_bestref_k") && jtnode.NodeRow.Table.Columns.Contains("rel_indeks") &&
                    jtnode.NodeRow["rel_bestref_k"].ToString().Length > 0 && jtnode.NodeRow["rel_indeks"].ToString().Length > 0)
                {
                    deletedlines deletedline = new deletedlines();
                    deletedline.bestref_k = jtnode.NodeRow["rel_bestref_k"].ToString();
                    deletedline.indeks = jtnode.NodeRow["rel_indeks"].ToString();
                    al_deletednodes.Add(deletedline);
                }
            }
        }

        /// <summary>
        /// Value type holding one key pair; it is boxed into the ArrayList and unboxed again in the
        /// "Delete" branch of PerformEvent.
        /// </summary>
        private struct deletedlines
        {
            public string bestref_k;
            public string indeks;
        }

        /// <summary>
        /// Opens the agreement chosen in rel_avtale as an UTSTYR record of category K at node level
        /// 3 through a "Get" event; with no agreement set, the click does nothing.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            string avtaleid = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["rel_avtale"].ToString();
            if (avtaleid.Length > 0)
            {
                cJTEvent jtevent = new cJTEvent(formactiveconn);
                ArrayList al_nodes = new ArrayList();

                cNodeType jtnode = new cNodeType();
                jtnode.NodeType = "UTSTYR";
                jtnode.NodeCode = avtaleid;
                jtnode.ObjectCategory = "K";
                jtnode.NodeLevel = 3;
                jtnode.ObjectCatType = "STD";
                al_nodes.Add(jtnode);

                jtevent.PerformEvent("Get", al_nodes);
            }
        }

        /// <summary>
        /// Rebuilds the agreement list only when the object exists and has a supplier; otherwise
        /// the previous list stays as it is.
        /// </summary>
        private void UpdateAvtaleCombo()
        {
            if (dbval_object.ObjectFound)
            {
                string leverandor = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["lev_k"].ToString();
                string avtaleid = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["rel_avtale"].ToString();

                if (leverandor.Length > 0)
                {
                    // "0" keeps the numeric comparison valid when no agreement is chosen, so that
                    // only the supplier condition selects rows.
                    if (avtaleid.Length == 0) { avtaleid = "0"; }

                    if (com_avt != null)
                    {
                        // Lists category K rows of the supplier, plus the currently chosen
                        // agreement by ID. This keeps an agreement that belongs to another
                        // supplier visible. Example: supplier "L1" with agreement 42 gives rows
                        // where lev_k = 'L1' or objid = 42.
                        com_avt.UpdateDataFromSQL("select objid kode_skjult, navn navn, navn disp from utstyr where kategori = 'K' and (lev_k = '" + SqlText(leverandor) + "' or objid = " + SqlNumber(avtaleid) + ")"); 

                    }
                    
                }
            }
        }

        /// <summary>
        /// Expects each button to carry its event name in Tag; that string is passed to
        /// PerformEvent unchanged.
        /// </summary>
        private void txb_behov_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            PerformEvent(e.Button.Tag.ToString());
        }

        /// <summary>
        /// Handles two hyperlink events on the order-lines grid, both based on the focused row: one
        /// opens the article, the other opens the invoice found for the line.
        /// </summary>
        private void det_bestorderlines_jthyperlinkclicked(object sender, EventArgs e)
        {
            string eventtype = ((FDVSQL.cJTEventArgs)e).EventType;
            if(eventtype == "HyperLinkClick_ShowArticleStatus")
            {
                if (det_bestorderlines.MainView != null)
                {
                    DataRow multirow = ((ColumnView)det_bestorderlines.MainView).GetDataRow(((ColumnView)det_bestorderlines.MainView).FocusedRowHandle);
                    // Only rows with an article code open anything; free-text lines without
                    // resdel_k are ignored.
                    if (multirow != null && multirow["resdel_k"].ToString().Length > 0)
                    {
                        ArrayList al_nodes = new ArrayList();
                        cNodeType jtnode = new cNodeType();
                        jtnode.NodeCode = multirow["resdel_k"].ToString();
                        jtnode.NodeType = "RESDEL";
                        jtnode.ObjectCategory = "RESDEL";
                        jtnode.ObjectCatType = "STD";
                        jtnode.IsObject = false;
                        al_nodes.Add(jtnode);

                        // The event object here is built without this form's connection, unlike
                        // the one in btn_Click.
                        cJTEvent newevent = new cJTEvent();
                        newevent.PerformEvent("Get", al_nodes);
                    }
                }
            }
            else if (eventtype == "HyperLinkClick_ShowInvoice")
            {
                if (det_bestorderlines.MainView != null)
                {
                    DataRow multirow = ((ColumnView)det_bestorderlines.MainView).GetDataRow(((ColumnView)det_bestorderlines.MainView).FocusedRowHandle);
                    // Looks up the invoice by the line's order reference and index; an empty
                    // result means no invoice exists and nothing opens.
                    string s_invoice = cInvoice.GetInvoiceForOrder(formactiveconn, multirow["bestref_k"].ToString(), multirow["indeks"].ToString(), true);

                    if (s_invoice.Length > 0)
                    {
                        ArrayList al_nodes = new ArrayList();
                        cNodeType jtnode = new cNodeType();
                        jtnode.NodeCode = s_invoice;
                        jtnode.NodeType = "BILAG";
                        jtnode.ObjectCategory = "BILAG";
                        jtnode.ObjectCatType = "STD";
                        jtnode.IsObject = false;
                        al_nodes.Add(jtnode);

                        cJTEvent newevent = new cJTEvent();
                        newevent.PerformEvent("Get", al_nodes);
                    }
                }
            }
        }

        /// <summary>
        /// Only the returant column is checked: a return quantity is refused when the resource
        /// table already has rows that point to this order line.
        /// </summary>
        private void det_bestorderlines_jtgridcellvalidating(object sender, EventArgs e)
        {
            BaseContainerValidateEditorEventArgs jtevents = (BaseContainerValidateEditorEventArgs)e;
            
            cControl jtcontrol = (cControl)((ColumnView)det_bestorderlines.MainView).FocusedColumn.Tag;
            if (jtcontrol.FieldName.ToLower() == "returant")
            {
                ColumnView jtmodview = (ColumnView)det_bestorderlines.MainView;
                DataRow multirow = jtmodview.GetDataRow(jtmodview.FocusedRowHandle);
                DataSet prtSet = new DataSet();
                // Both a failed query and any found row refuse the edit. In either case the cell
                // is reset to the row's original returant value and the same user message is
                // shown.
                if (formactiveconn.GetDataSet(prtSet,"t135ressurser", "select objectid, ressnr from t135ressurser where rel_bestref_k = '"
                             + SqlText(multirow["bestref_k"].ToString()) + "' and rel_bestindeks = " + SqlNumber(multirow["indeks"].ToString())) != "OK")
                {
                    jtevents.Valid = false;
                    jtevents.Value = multirow["returant", DataRowVersion.Original];
                    jtevents.ErrorText = cJTApplicationText.GetUserMessage("ERRORCANNOTRETURNRECEIVEDORDER");
                }
                else if (prtSet.Tables.Count > 0 && prtSet.Tables[0].Rows.Count > 0)
                {
                    jtevents.Valid = false;
                    jtevents.Value = multirow["returant", DataRowVersion.Original];
                    jtevents.ErrorText = cJTApplicationText.GetUserMessage("ERRORCANNOTRETURNRECEIVEDORDER");
                }
            }
        }

        /// <summary>
        /// Same article-status link as on the order-lines grid, applied to the focused row of
        /// det_bestlines.
        /// </summary>
        private void det_bestlines_jthyperlinkclicked(object sender, EventArgs e)
        {
            string eventtype = ((FDVSQL.cJTEventArgs)e).EventType;
            if (eventtype == "HyperLinkClick_ShowArticleStatus")
            {
                if (det_bestlines.MainView != null)
                {
                    DataRow multirow = ((ColumnView)det_bestlines.MainView).GetDataRow(((ColumnView)det_bestlines.MainView).FocusedRowHandle);
                    if (multirow != null && multirow["resdel_k"].ToString().Length > 0)
                    {
                        ArrayList al_nodes = new ArrayList();
                        cNodeType jtnode = new cNodeType();
                        jtnode.NodeCode = multirow["resdel_k"].ToString();
                        jtnode.NodeType = "RESDEL";
                        jtnode.ObjectCategory = "RESDEL";
                        jtnode.ObjectCatType = "STD";
                        jtnode.IsObject = false;
                        al_nodes.Add(jtnode);

                        cJTEvent newevent = new cJTEvent();
                        newevent.PerformEvent("Get", al_nodes);
                    }
                }
            }
        }

        /// <summary>
        /// Applies only when the current object's category is ANMODN; for other categories every
        /// edit in det_bestlines passes.
        /// </summary>
        private void det_bestlines_jtgridcellvalidating(object sender, EventArgs e)
        {
            if(dbval_object.ObjectCategory == "ANMODN")
            {
                if (det_bestlines.MainView != null)
                {
                    DataRow multirow = ((ColumnView)det_bestlines.MainView).GetDataRow(((ColumnView)det_bestlines.MainView).FocusedRowHandle);
                    if (multirow != null)
                    {
                        string fieldname = ((ColumnView)det_bestlines.MainView).FocusedColumn.FieldName;

                        // A line already linked to another order (rel_bestref_k set) refuses edits
                        // in every column, and this check comes before the article check.
                        if (multirow["rel_bestref_k"].ToString().Length > 0)
                        {
                            ((BaseContainerValidateEditorEventArgs)e).Valid = false;
                            ((BaseContainerValidateEditorEventArgs)e).ErrorText = "Denne linjen er allerede knyttet mot en innkjøpsordre - endringer må gjøres der";
                        }
                        else if (fieldname.ToLower() == "resdel_k" && multirow["resdel_k"].ToString().Length > 0)
                        {
                            ((BaseContainerValidateEditorEventArgs)e).Valid = false;
                            ((BaseContainerValidateEditorEventArgs)e).ErrorText = "Denne linjen er knyttet mot en artikkel i artikkelregisteret, bruk verdiliste for å endre dette";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs while a cell value changes in det_bestorderlines and can cancel the change. Old and
        /// new values are compared as strings, with null treated as "", so a change that gives the
        /// same text passes without checks.
        /// </summary>
        private void det_bestorderlines_jteditvaluechangingcolumn(object sender, EventArgs e)
        {
            ChangingEventArgs jtevents = (ChangingEventArgs)e;
            string s_newvalue = "";
            string s_oldvalue = "";
            if (jtevents.OldValue != null) { s_oldvalue = jtevents.OldValue.ToString(); }
            if (jtevents.NewValue != null) { s_newvalue = jtevents.NewValue.ToString(); }

            if (s_oldvalue != s_newvalue)
            {
                if (((ColumnView)det_bestorderlines.MainView).FocusedColumn != null)
                {
                    ColumnView jtmodview = (ColumnView)det_bestorderlines.MainView;
                    cControl jtcontrol = (cControl)jtmodview.FocusedColumn.Tag;
                    DataRow multirow = jtmodview.GetDataRow(jtmodview.FocusedRowHandle);

                    if (jtcontrol.FieldName.ToLower() == "status")
                    {
                        // Status can only be set to M, R or D here; any other code cancels the
                        // change.
                        if (s_newvalue != "M" && s_newvalue != "R" && s_newvalue != "D")
                        {
                            jtevents.Cancel = true;
                        }
                        else if (s_newvalue == "M")
                        {
                            if (multirow["levant"].ToString().Length == 0) { multirow["levant"] = multirow["antall"]; }
                            if (multirow["levdato"].ToString().Length == 0) { multirow["levdato"] = System.DateTime.Now; }
                            if (multirow["pris"].ToString().Length == 0) { multirow["pris"] = multirow["antatt_pris"]; }
                        }
                    }
                    else
                    {
                        // For every column other than status: lines in FAKT refuse all edits, and
                        // lines in M accept only levant, levdato and pris, plus returant under the
                        // condition below. Lines in any other status accept every edit.
                        if (multirow["status"].ToString() == "FAKT")
                        {
                            jtevents.Cancel = true;
                        }
                        else if (multirow["status"].ToString() == "M" &&
                                 jtcontrol.FieldName.ToLower() != "levant" &&
                                 jtcontrol.FieldName.ToLower() != "levdato" &&
                                 jtcontrol.FieldName.ToLower() != "pris")
                        {
                            // On a line in M, a return quantity is accepted only when the query
                            // succeeds and finds no resource row for this line. Example: status M,
                            // editing antall cancels; editing pris passes.
                            if (jtcontrol.FieldName.ToLower() == "returant")
                            {
                                DataSet prtSet = new DataSet();
                                if (formactiveconn.GetDataSet(prtSet, "t135ressurser", "select objectid, ressnr from t135ressurser where rel_bestref_k = '"
                                             + SqlText(multirow["bestref_k"].ToString()) + "' and rel_bestindeks = " + SqlNumber(multirow["indeks"].ToString())) != "OK")
                                {
                                    jtevents.Cancel = true;
                                }
                                else if (prtSet.Tables.Count > 0 && prtSet.Tables[0].Rows.Count > 0)
                                {
                                    jtevents.Cancel = true;
                                }
                            }
                            else
                            {
                                jtevents.Cancel = true;
                            }
                        }
                    } // end else (m felt)
                }
            }
        }

        /// <summary>
        /// Passes the toolbar's event name straight to PerformEvent, so toolbar items work only
        /// when PerformEvent has a branch for that name.
        /// </summary>
        private void det_best_jttoolbarclicked(object sender, EventArgs e)
        {            
            PerformEvent(((FDVSQL.cJTEventArgs)e).EventType);            
        }

        /// <summary>
        /// Creates the object from a node code turned into an integer, and points FormDSIndex at
        /// the last row of the form table, which is where the new record is expected to be. Only
        /// ANMODN and BESTORDER set a form variant; other categories keep the current one.
        /// </summary>
        public override void NewRecord(string s_nodecode, string scat)
        {
            int i_nodecode = FDVLib.cFunctions.ObjectIdToInt(s_nodecode);
            dbval_object.NewObject(i_nodecode.ToString(), scat, callingnode);
            this.FormDSIndex = dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count - 1;
            if (scat == "ANMODN")
            {
                this.FormObjectVariant = "ANMODN";
            }
            else if (scat == "BESTORDER")
            {
                this.FormObjectVariant = "BESTILL";
            }
        }

        /// <summary>
        /// On PreDelete, loads each selected order in det_best by bestref_k, clears its relation
        /// for this form's category with an empty ID, and saves it; a transaction is opened before
        /// the loop.
        /// </summary>
        private void det_best_jtgridpredelete(object sender, EventArgs e)
        {
            if (((FDVSQL.cJTEventArgs)e).EventType == "PreDelete")
            {
               int[] multirows = ((ColumnView)det_best.MainView).GetSelectedRows();
               formactiveconn.BeginTransaction();
               for (int i = 0; i < multirows.Length; i++)
               {
                  DataRow multirow = ((ColumnView)det_best.MainView).GetDataRow(multirows[i]);
                  cOrder jtorder = new cOrder(formactiveconn, multirow["bestref_k"].ToString());
                  jtorder.SetRelBest("", this.FormCategory);
                  jtorder.Save();
               }
            }
        }

        /// <summary>
        /// Checks a status change on the supplier grid and, when it is allowed, moves the order
        /// header forward. It returns false and puts the old status back into s_newvalue when the
        /// order is no longer in O, F or B.
        /// </summary>
        private bool CheckStatusValue(cControl ctr, ref string s_newvalue, string s_oldvalue, ref string s_message)
        {
            bool b_returnvalue = true;
            string b_validate = ctr.ControlValidate;

            DataRow multirow = ((DevExpress.XtraGrid.Views.Grid.GridView)det_supp.MainView).GetDataRow(((DevExpress.XtraGrid.Views.Grid.GridView)det_supp.MainView).FocusedRowHandle);
            string s_ordstatus = ""; 
            s_ordstatus = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["status"].ToString();
            // Uses the header status as it was at load time if the header row has been modified,
            // so that a status set earlier in this same edit does not count as the basis.
            if (dbval_object.DSObject.Tables["t09bestilling"].Rows[0].RowState == DataRowState.Modified) { s_ordstatus = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["status", DataRowVersion.Original].ToString(); }

            string s_newstatus = s_newvalue;
            string s_oldstatus = s_oldvalue;
            // When called from validation, the old value is null, so the supplier row's original
            // status is used; the changing handler always passes a string, so this branch is not
            // used there.
            if(s_oldvalue == null && multirow.RowState == DataRowState.Modified)
            {
                s_oldstatus = multirow["status",DataRowVersion.Original].ToString();
            }

            if (s_newstatus != s_oldstatus)
            {
                if (s_ordstatus == "O" || s_ordstatus == "F" || s_ordstatus == "B")
                {
                    bool b_forespurt = false;
                    bool b_svart = false;
                    // The focused row is compared by reference and counted with its new value,
                    // because the grid has not stored it yet; every other supplier row counts with
                    // its stored status.
                    foreach (DataRow dr in dbval_object.DSObject.Tables["t10bestilling_supp"].Rows)
                    {
                        string s_supstatus = dr == multirow ? s_newvalue : dr["status"].ToString();
                        if (s_supstatus == "FOR")
                        {
                            b_forespurt = true;
                        }
                        if (s_supstatus == "BES")
                        {
                            b_svart = true;
                        }
                    }

                    // Any supplier in BES moves an O or F order to B. It also stamps the status
                    // date, the ordering user and the order date, and takes the supplier from the
                    // focused row. An order already in B is left unchanged.
                    if (b_svart)
                    {
                        if (s_ordstatus == "O" || s_ordstatus == "F")
                        {
                            dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["status"] = "B";
                            dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["statusdato"] = DateTime.Now;
                            dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["best_id"] = FDVLib.cStartData.JTUser;
                            dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["bestdato"] = System.DateTime.Now;
                            dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["lev_k"] = multirow["lev_k"];

                            dbval_object.DSObject.Tables["t09bestilling"].Rows[0].EndEdit();
                        }
                    }
                    else if (b_forespurt && s_ordstatus == "O")
                    {
                        dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["status"] = "F";
                        dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["statusdato"] = DateTime.Now;

                        dbval_object.DSObject.Tables["t09bestilling"].Rows[0].EndEdit();
                    }
                }
                else
                {
                    // Outside O, F and B, any change in supplier status is refused and the old
                    // status is handed back to the caller.
                    s_newvalue = s_oldstatus;
                    b_returnvalue = false;
                    s_message = cJTApplicationText.GetUserMessage("LEVORDER1");
                }
            }
            return b_returnvalue;
        }

        /// <summary>
        /// Runs while the status cell of the supplier grid changes. Convert.ToString turns a null
        /// old value into an empty string, so the old value is always the one taken from the event.
        /// </summary>
        private void det_supp_jteditvaluechangedcolumn(object sender, EventArgs e)
        {
            //Tilsvarende funksjon i cOrderForm.cs - CheckStatusValue
            ChangingEventArgs jtevents = (ChangingEventArgs)e;
            cControl jtcontrol = (cControl)((DevExpress.XtraGrid.Views.Grid.GridView)det_supp.MainView).FocusedColumn.Tag;
            if (jtcontrol.FieldName.ToUpper() == "STATUS")
            {
                // NewValue is cast and dereferenced directly, so a null there throws here.
                string s_newstatus = jtevents.NewValue.ToString();
                string s_message = "";
                // A refused change is cancelled and the message is shown right away in a dialog,
                // unlike validation, which puts it in the cell's error text.
                if (!CheckStatusValue(jtcontrol, ref s_newstatus, Convert.ToString(jtevents.OldValue), ref s_message))
                {
                    jtevents.Cancel = true;
                    cUserMessage.ShowMessage(s_message);
                }
            }
        }

        /// <summary>
        /// Runs when the supplier grid cell is validated. It passes null as the old value so that
        /// CheckStatusValue reads the row's original status.
        /// </summary>
        private void det_supp_jtgridcellvalidating(object sender, EventArgs e)
        {
            BaseContainerValidateEditorEventArgs jtevents = (BaseContainerValidateEditorEventArgs)e;

            cControl jtcontrol = (cControl)((DevExpress.XtraGrid.Views.Grid.GridView)det_supp.MainView).FocusedColumn.Tag;
            if (jtcontrol.FieldName.ToUpper() == "STATUS")
            {
                string s_newstatus = jtevents.Value.ToString();
                string s_message = "";
                // On refusal the reverted status is written back into the cell value, and the edit
                // is marked invalid with the returned message.
                if (!CheckStatusValue(jtcontrol, ref s_newstatus, null, ref s_message))
                {
                    jtevents.Value = s_newstatus;
                    jtevents.Valid = false;
                    jtevents.ErrorText = s_message;
                }
            }
        }

        /// <summary>
        /// Prints from the supplier grid using only the first selected row. Nothing happens unless
        /// the row status is FOR or BES; FOR prints as an inquiry, BES as a purchase order. Any
        /// exception is shown as a plain message.
        /// </summary>
        private void det_supp_jtbuttoneditclicked(object sender, EventArgs e)
        {
            try
            {
               if (((ButtonPressedEventArgs)e).Button.Tag != null)
               {
                  cControl jtcontrol = (cControl)((ButtonPressedEventArgs)e).Button.Tag;

                  string s_lager = "";
                  string s_bestref_k = "";
                  string s_lev_k = "";
                  string s_supplstatus = "";
                  
                  string s_figname = "Order";
                  string s_figfriendlyname = "Innkjøpsordre";

                  int[] multirows = ((ColumnView)det_supp.MainView).GetSelectedRows();
                  if (multirows.Length != 0)
                  {
                     DataRow multirow = ((ColumnView)det_supp.MainView).GetDataRow(multirows[0]);

                     s_lev_k = multirow["lev_k"].ToString();
                     s_lager = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["reslager_k"].ToString();
                     s_bestref_k = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["bestref_k"].ToString();
                     s_supplstatus = multirow["status"].ToString();
                     
                     if(s_supplstatus == "FOR" || s_supplstatus == "BES")
                     {
                         
                        if (s_supplstatus == "FOR") { s_figname = "Inquiry"; s_figfriendlyname = "Forespørsel"; }
                        
                        // For these two fixed customer IDs, a dedicated report is built directly,
                        // using the supplier, the header's store and the order reference.
                        if (cStartData.CustomerID == "2001" || FDVLib.cStartData.CustomerID == "1000")
                        {
                            bool b_showprice = false;
                            // Only purchase orders ask whether to include prices; an inquiry
                            // always prints without them.
                            if (s_figname != "Inquiry")
                            {
                                string s_showprice = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKINCLUDEPRICESPURCHASEORDER"), cStartData.JTAppMainName);
                                if (s_showprice == "Yes") { b_showprice = true; }
                            }

                            JTReports.cMIBEDEXOrderReport jtrpt = new JTReports.cMIBEDEXOrderReport(s_figfriendlyname, s_figname, s_lev_k, s_lager, s_bestref_k, b_showprice);
                            jtrpt.ShowPreview();
                        }
                        else
                        {
                            // All other customers go through PerformEvent, which builds a print
                            // node for the whole order with the matching NodeEvent.
                            if (s_supplstatus == "FOR")
                            {
                                this.PerformEvent("Print_Request");
                            }
                            else
                            {
                                this.PerformEvent("Print_Bestorder");
                            } 
                        
                        }
                     }                      
                  }
               }
            }
            catch (Exception e1)
            {
               FDVUserMessage.cUserMessage.ShowMessage(e1.Message);
            }
        }

        /// <summary>
        /// Looks up the person row of the ordering user (best_id), then sends or opens an order
        /// reminder to that person's address. Every failure is shown as a message and nothing is
        /// passed back to the caller.
        /// </summary>
        private void SendOrderEMail()
        {
            string s_returnvalue = "OK";
            try
            {
                //Seksjon som skal sende e-post til ordrelegger
                string s_emailaddress = "";
                string s_receiver_orderer = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["best_id"].ToString();

                // An empty best_id means the order has no ordering user yet, and only the
                // NOTORDERED message is shown.
                if (s_receiver_orderer.Length > 0)
                {
                    DataSet ds_receiver = new DataSet();
                    s_returnvalue = formactiveconn.GetDataSet(ds_receiver, "t146person", "select epost, person_t from t146person where brukerid = '" + SqlText(s_receiver_orderer) + "'");
                    if (s_returnvalue != "OK") { throw new DatabaseException(s_returnvalue); }
                    // A user with no person row makes Rows[0] throw; the general catch shows that
                    // exception's message.
                    s_emailaddress = ds_receiver.Tables[0].Rows[0][0].ToString();
                    s_receiver_orderer = ds_receiver.Tables[0].Rows[0][1].ToString();

                    // An address is accepted only when "@" appears after the first character; for
                    // example "a@b" passes, while "@b" and "ab" do not.
                    if (s_emailaddress != null && s_emailaddress.Length > 0 && s_emailaddress.IndexOf("@") > 0)
                    {
                        string s_orderinfo = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["bestinfo_t"].ToString();
                        // The order text is cut to its first 100 characters before it goes into
                        // the mail.
                        if(s_orderinfo.Length > 100){ s_orderinfo = s_orderinfo.Substring(0,100); }

                        string s_orderreference = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["bestref_k"].ToString();
                        cJTMailMessage newmail= new cJTMailMessage(s_emailaddress, s_receiver_orderer);
                        newmail.CreateOrderReminder(s_orderreference, s_orderinfo);

                        // The sending method decides the result: AUTOSEND sends over SMTP and
                        // confirms the recipient, MAILTO opens the mail link with the default
                        // handler, and any other value builds the mail without sending it.
                        if (cJTMailMessage.MailSendingMethod == "AUTOSEND")
                        {
                            cJTSmtpClient jtmail = new cJTSmtpClient();
                            jtmail.SendEMail(newmail.JTMail);
                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("EMAILSENT") + " " + s_receiver_orderer + " - " + s_emailaddress);
                        }
                        if (cJTMailMessage.MailSendingMethod == "MAILTO")
                        {
                            Process.Start(newmail.MailtoText);
                        }                    
                    }
                    else
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CANNOTFINDVALIDADDRESSFORRECIP"));
                    }
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTORDERED"));
                }               
            }
            catch (DatabaseException dEx)
            {
                cUserMessage.ShowMessage(dEx.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }            
        }

        /// <summary>
        /// Runs every event name from toolbars, the panel and buttons. Unknown names do nothing.
        /// Database and other exceptions both roll back the connection and show the message, and no
        /// exception reaches the caller.
        /// </summary>
        public override void PerformEvent(string s_event)
        {
            string s_returnvalue = "OK";
            try
            {
                // Creates a new order related to this one: the current form is saved first, and an
                // ANMODN that is not approved ("J") is stopped with the ANMIKKEGODKJ message.
                if (s_event == "GenBestOrder" || s_event == "NewRel_BestOrder" || s_event == "NewRel_Anmodn")
                {
                    this.Save();
                    string fromkat = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["kategori"].ToString();
                    string s_anmodn_godkjent = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["anmodn_godkjent"].ToString();
                    if (fromkat == "ANMODN" && s_anmodn_godkjent != "J")
                    {
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("ANMIKKEGODKJ"));
                    }

                    // GenBestOrder and NewRel_BestOrder both create a BESTORDER; only
                    // NewRel_Anmodn creates an ANMODN.
                    string s_kat = "BESTORDER";
                    if (s_event == "NewRel_Anmodn")
                    {
                        s_kat = "ANMODN";
                    }
                    else if (s_event == "NewRel_BestOrder")
                    {
                        s_kat = "BESTORDER";
                    }
                    else if (s_event == "GenBestOrder")
                    {
                        s_kat = "BESTORDER";
                    }

                    cOrder newbestorder = new cOrder(formactiveconn);
                    newbestorder.NewObject("0", s_kat, callingnode);
                    // The transaction starts after the new object is built in memory and before
                    // either save, so a failure in either save can be rolled back by the catch.
                    formactiveconn.BeginTransaction();

                    // Carries the related object, tender type, account, cost centre, cost owner,
                    // project reference and order text over from the current header to the new
                    // one.
                    newbestorder.DSObject.Tables["t09bestilling"].Rows[0]["rel_objectid"] = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["rel_objectid"];
                    newbestorder.DSObject.Tables["t09bestilling"].Rows[0]["anbudstype"] = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["anbudstype"];
                    newbestorder.DSObject.Tables["t09bestilling"].Rows[0]["konto"] = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["konto"];
                    newbestorder.DSObject.Tables["t09bestilling"].Rows[0]["kostnadssted"] = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["kostnadssted"];
                    newbestorder.DSObject.Tables["t09bestilling"].Rows[0]["kost_ansvarlig"] = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["kost_ansvarlig"];
                    newbestorder.DSObject.Tables["t09bestilling"].Rows[0]["prosj_ref"] = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["prosj_ref"];
                    newbestorder.DSObject.Tables["t09bestilling"].Rows[0]["bestinfo_t"] = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["bestinfo_t"];

                    
                    s_returnvalue = newbestorder.Save();
                    if (s_returnvalue != "OK") { throw new DatabaseException(s_returnvalue); }

                    //Oppdatere relasjonen
                    ((cOrder)dbval_object).SetRelBest(newbestorder.ObjectID, s_kat);                    

                    s_returnvalue = dbval_object.Save();
                    if (s_returnvalue != "OK") { throw new DatabaseException(s_returnvalue); }

                    this.s_currentevent = s_event;
                    cJTEvent jtevent = new cJTEvent(this.formactiveconn);

                    // The row is taken into a node before the new order object is disposed, so the
                    // window opened below loads the record again by its node.
                    DataRow newrow = newbestorder.DSObject.Tables["t09bestilling"].Rows[0];
                    cNodeType newnode = new cNodeType(this.formactiveconn, newrow, "t09bestilling");
                    newbestorder.Dispose();
                    newbestorder = null;

                    this.s_currentobj = this.dbval_object.ObjectID;
                    cObjectWindow newform;
                    newform = new cObjectWindow(formactiveconn, newnode, "Get");
                    // ShowDialog blocks until the new order window closes; the relation grid and
                    // its value list are refreshed afterwards so that they show the new link.
                    newform.ShowDialog();

                    ((cOrder)dbval_object).RefreshRelBest();
                    
                    //Refresh av lov med nye valg!
                    if (this.det_best.MainView != null && ((ColumnView)det_best.MainView).Columns["kode_2"] != null)
                    {
                         // Reads the value-list definition stored on the kode_2 column's editor
                         // and fills that editor again, so the new order can be chosen in that
                         // column.
                         string s_column_lov = ((cControl)((cJTRepositoryItemLookUpEditor)((ColumnView)det_best.MainView).Columns["kode_2"].ColumnEdit).Tag).ControlLOV;
                         ((cJTRepositoryItemLookUpEditor)((ColumnView)det_best.MainView).Columns["kode_2"].ColumnEdit).PopulateCombo(s_column_lov, true);
                    }

                 
                }
                else if (s_event == "Get_BEHOV" || s_event == "NewRel_BehovsMeld")
                {
                    string s_event_new = "New_BehovsMeld";
                    cRequirement newbehov = new cRequirement(formactiveconn);

                    //Hvis det allerede finnes er det viktig å forsikre seg i fmot synkroniseringsproblemer
                    string s_docref = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["behovsmelding_ref"].ToString();
                    if (s_docref.Length > 0)
                    {
                        newbehov.GetData(s_docref);
                        // An existing reference is opened only when exactly one row loads;
                        // otherwise the event stays New_BehovsMeld and nothing opens.
                        if (newbehov.DSObject.Tables["t09behovsmelding"].Rows.Count == 1)
                        {
                            s_event_new = "Get";                            
                        }
                    }
                    else
                    {
                        newbehov.NewObject("0", "BEHOV", callingnode);
                        // The new record points back at this order through rel_bestref_k, and
                        // EndEdit commits the edit to the row before the save.
                        newbehov.DSObject.Tables["t09behovsmelding"].Rows[0]["rel_bestref_k"] = this.FormObjectID;  // Bestilling som den er knyttet til
                        newbehov.DSObject.Tables["t09behovsmelding"].Rows[0].EndEdit();
                        
                        formactiveconn.BeginTransaction();

                        s_returnvalue = newbehov.Save();
                        if (s_returnvalue != "OK") { throw new DatabaseException(s_returnvalue); }
                        if (newbehov.DSObject.Tables["t09behovsmelding"].Rows.Count == 1)
                        {
                            s_event_new = "New_BehovsProvInDB";                                    
                        }
                        // The new ID is kept so that newevent_jteventfinished can write it into
                        // this order's behovsmelding_ref after the window reports NodeAdded.
                        this.s_behov_chg = newbehov.ObjectID;
                        this.b_behov_chg = true;
                    }

                    if (s_event_new == "Get" || s_event_new == "New_BehovsProvInDB")
                    {
                        ArrayList al_behovargs = new ArrayList();

                        DataRow newrow = newbehov.DSObject.Tables["t09behovsmelding"].Rows[0];
                        cNodeType newnode = new cNodeType(this.formactiveconn, newrow, "t09behovsmelding");
                        newnode.NodeName = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["bestinfo_t"].ToString();
                        // The node name comes from the order text and is cut to 255 characters.
                        if (newnode.NodeName.Length > 255) { newnode.NodeName = newnode.NodeName.Substring(0, 255); }
                        al_behovargs.Add(newnode);

                        cJTEvent newevent2 = new cJTEvent();
                        // Subscribing before PerformEvent ensures the finished notification
                        // reaches this form; b_behov_chg is set on both paths, and the finished
                        // handler uses it to decide whether to write s_behov_chg back.
                        newevent2.jteventfinished += new EventHandler(newevent_jteventfinished);
                        this.s_currentevent = s_event_new;
                        this.b_behov_chg = true;
                        newevent2.PerformEvent(s_event_new, al_behovargs);
                    }

                }
                else if (s_event == "EMailToOrderer")
                {
                    this.SendOrderEMail();
                }
               
                else if (s_event == "AddArticle")
                {
                    // The article list filter defaults to this form's object ID. For ANMODN and
                    // BESTORDER forms it is the header's rel_objectid, or "ALL" when that is
                    // empty.
                    string s_article = this.FormObjectID;
                    if (this.FormCategory == "ANMODN" || this.FormCategory == "BESTORDER")
                    {
                       if (dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["rel_objectid"].ToString().Length > 0)
                       {
                          s_article = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["rel_objectid"].ToString();
                       }
                       else
                       {
                          s_article = "ALL";
                       }
                    }
                    cJTObjectLOV newform = new cJTObjectLOV(formactiveconn, "133", "RESDELLOV", s_article);
                    newform.Text = cJTApplicationText.GetUserMessage("RESDELLOV");
                    newform.ShowDialog();
                    // Adds one order line per chosen article: the store comes from cArticle, the
                    // unit from the article table, and the related object, account, cost centre,
                    // person, company and project are copied from the header.
                    if (newform.DialogResult == DialogResult.OK && newform.SelectedNodes != null && newform.SelectedNodes.Count > 0 && dbval_object.DSObject.Tables["t09bestilling"].Rows.Count > 0)
                    {
                        DataRow newrow = dbval_object.DSObject.Tables["t09bestilling"].Rows[0];

                        for (int i = 0; i < newform.SelectedNodes.Count; i++)
                        {
                            DataRow addrow = dbval_object.DSObject.Tables["t10bestillings_linje"].NewRow();
                            addrow["resdel_k"] = ((cNodeType)newform.SelectedNodes[i]).NodeCode;
                            addrow["reslager_k"] = cArticle.GetArticleStore(formactiveconn,addrow["resdel_k"].ToString());
                            addrow["enh"] = HelpClasses.GetDBText("select enhet from t45reserve_del where resdel_k = '" + SqlText(addrow["resdel_k"].ToString()) + "'");

                            addrow["rel_objectid"] = newrow["rel_objectid"];
                            addrow["konto"] = newrow["konto"];
                            addrow["kostnadssted"] = newrow["kostnadssted"];
                            addrow["person_k"] = newrow["kost_ansvarlig"];
                            addrow["firma_k"] = newrow["kost_ansvarlig_firma"];
                            addrow["prosj_ref"] = newrow["prosj_ref"];

                            // The lines are only added to the in-memory table; nothing is saved
                            // until the form is saved.
                            dbval_object.DSObject.Tables["t10bestillings_linje"].Rows.Add(addrow);
                        }
                    }                    
                    newform.Dispose();
                    newform = null;
                }
                else if (s_event == "MoveToBestOrder")
                {
                    // Moves the selected request lines into the order through MoveBestLine, then
                    // removes them from det_bestlines.
                    if (det_bestlines.SelectedRowsCount > 0)
                    {
                       int[] multirows = det_bestlines.SelectRowsIndexes;
                       if (multirows != null && multirows.Length > 0)
                       {
                           int i_rows = det_bestlines.FocusedRowDSIndex; 
                           ((cOrder)dbval_object).MoveBestLine(s_event, multirows);
                           det_bestlines.ViewJTItem("DeleteRow");
                           // AcceptChanges makes the removed rows final in the
                           // t10bestillings_linje_anm table, so they are no longer tracked as
                           // pending deletions there; b_unsaveddata marks the form as having
                           // unsaved data.
                           dbval_object.DSObject.Tables["t10bestillings_linje_anm"].AcceptChanges();      
                           b_unsaveddata = true;
                       }
                    }
                }
                else if (s_event == "Delete")
                {
                    if (al_deletednodes != null && al_deletednodes.Count > 0)
                    {
                        for (int i = 0; i < al_deletednodes.Count; i++)
                        {
                            deletedlines deletedline = (deletedlines)al_deletednodes[i];

                            DataSet newset = new DataSet();
                            string s_order = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["bestref_k"].ToString();
                            // A line comes back only if it is in status GOD or DELVIS, has no
                            // rel_bestref_k, has a null or zero rel_indeks, and belongs to a
                            // request linked to this order through objekt_rel_tekst with reltype
                            // ANM_ORDER. A non-numeric indeks becomes NULL, and then no line
                            // matches.
                            string getbestlines = cRelTables.Select_t10bestillings_linje + " where status in ('GOD','DELVIS') and rel_bestref_k is null and (rel_indeks is null or rel_indeks = 0) and bestref_k = '" 
                                                              + SqlText(deletedline.bestref_k) + "' and indeks = " + SqlNumber(deletedline.indeks) + 
                                                              " and bestref_k in (select kode_1 from objekt_rel_tekst where kode_2 = '" + SqlText(s_order) + "' and reltype = 'ANM_ORDER')";
                            s_returnvalue = formactiveconn.GetDataSet(newset, "t10bestillings_linje_anm", getbestlines);
                            if (s_returnvalue != "OK") { throw new DatabaseException(s_returnvalue); }
                            if (newset.Tables["t10bestillings_linje_anm"].Rows.Count > 0)
                            {
                                foreach (DataRow lin_anm_row in newset.Tables["t10bestillings_linje_anm"].Rows)
                                {
                                    // Each column is copied by name, so every column the query
                                    // returns must also exist in the form's
                                    // t10bestillings_linje_anm table.
                                    DataRow lin_dense = dbval_object.DSObject.Tables["t10bestillings_linje_anm"].NewRow();
                                    foreach (DataColumn col in newset.Tables["t10bestillings_linje_anm"].Columns)
                                    {
                                        lin_dense[col.ColumnName] = lin_anm_row[col.ColumnName];
                                    }
                                    dbval_object.DSObject.Tables["t10bestillings_linje_anm"].Rows.Add(lin_dense);
                                }
                                
                            }
                        }
                    }
                }
                else if (s_event == "Print_Request" || s_event == "Print_Bestorder")
                {
                    // Prints the whole order from a header node; NodeEvent selects the request or
                    // the order layout, and the report form receives a preview flag when it is
                    // built.
                    DataRow newrow = dbval_object.DSObject.Tables["t09bestilling"].Rows[0];
                    cNodeType newnode = new cNodeType(this.formactiveconn, newrow, "t09bestilling");
                    if(s_event == "Print_Request"){ newnode.NodeEvent = "Request"; }
                    else if (s_event == "Print_Bestorder") { newnode.NodeEvent = "Bestorder"; }

                    ArrayList al_nodetoprint = new ArrayList();
                    al_nodetoprint.Add(newnode);

                    cJTDetailReportForm newreport = new cJTDetailReportForm(ActiveDatabase.DatabaseHandler, al_nodetoprint, "Preview", false);    
                }
                else if (s_event.IndexOf("SetReceivedStatus") > -1)
                {
                    ((cOrder)dbval_object).SetReceivedStatus("Received");
                    this.b_unsaveddata = true;
                }
            }
            catch (DatabaseException dEx)
            {
                // The rollback covers transactions started in the branches above. Errors are shown
                // as messages and not rethrown, so callers cannot tell that the event failed.
                formactiveconn.Rollback();
                cUserMessage.ShowMessage(dEx.DatabaseMessage);                
            }
            catch (Exception e)
            {
                formactiveconn.Rollback();
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Starts a transaction before the base save. On success it reloads the panel data and
        /// rebuilds the agreement list, because the save may have changed the supplier.
        /// </summary>
        public override bool Save()
        {
            formactiveconn.BeginTransaction();
            bool b_returnvalue = base.Save();
            if (b_returnvalue)
            {
                pan_detpanel.UpdatePanelData(this.FormObjectID, this.FormCategory, this.FormObjectPropType);
                UpdateAvtaleCombo();
            }   
            return b_returnvalue;
      
        }

        /// <summary>
        /// Forwards the panel's own event names to PerformEvent, so the panel can start the same
        /// actions as a toolbar button.
        /// </summary>
        private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
        {
            PerformEvent(((FDVSQL.cJTEventArgs)e).EventType);
        }

        /// <summary>
        /// Called when a window opened through newevent2 finishes an event; only NodeAdded writes
        /// the stored ID back into the order.
        /// </summary>
        private void newevent_jteventfinished(object sender, EventArgs e)
        {
            string s_returnvalue = "OK";
            try
            {
                if (((FDVSQL.cJTEventArgs)e).EventType == "NodeAdded")
                {
                    // After GenBestOrder the parent form is closed whether or not a node was
                    // added.
                    if(this.s_currentevent == "GenBestOrder" && this.ParentForm != null) { this.ParentForm.Close(); }
                    if(b_behov_chg)
                    {
                        // The stored ID is written to behovsmelding_ref and saved straight away;
                        // the flag is cleared only after a successful save, so after a failure the
                        // write runs again on the next NodeAdded.
                        dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["behovsmelding_ref"] = s_behov_chg;
                        dbval_object.DSObject.Tables["t09bestilling"].Rows[0].EndEdit();
                        s_returnvalue = dbval_object.Save();
                        if (s_returnvalue != "OK") { throw new DatabaseException(s_returnvalue); }
                        b_behov_chg = false;
                    }
                }
                else if (this.s_currentevent == "GenBestOrder" && this.ParentForm != null) { this.ParentForm.Close(); }
            }
            catch (DatabaseException dEx)
            {
                formactiveconn.Rollback();
                cUserMessage.ShowMessage(dEx.DatabaseMessage);
            }
            catch (Exception e1)
            {
                formactiveconn.Rollback();
                cUserMessage.ShowMessage(e1.Message);
            }
        }

        /// <summary>
        /// Doubles every single quote so that a value can sit inside a quoted SQL literal; null
        /// becomes an empty string. Example: a'b becomes a''b.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns a value only if it parses as a long; anything else, including an empty string,
        /// becomes the word NULL. Example: "12" gives 12, "" gives NULL, and "indeks = NULL" then
        /// matches no row in SQL.
        /// </summary>
        private static string SqlNumber(string value)
        {
            long number;
            return long.TryParse(value, out number) ? number.ToString() : "NULL";
        }

        /// <summary>
        /// Removes the handlers that SetDetPanel attached. A new delegate for the same method and
        /// instance counts as equal, so each -= removes the earlier subscription; grids that were
        /// never found are still null and are skipped.
        /// </summary>
        protected void ReleaseDetPanel()
        {
            if (this.pan_detpanel != null)
            {
                pan_detpanel.jtdetpaneldataupdated -= new EventHandler(pan_detpanel_jtdetpaneldataupdated);

                if (det_supp != null)
                {
                    det_supp.jtbuttoneditclicked -= new EventHandler(det_supp_jtbuttoneditclicked);
                    det_supp.jtgridcellvalidating -= new EventHandler(det_supp_jtgridcellvalidating);
                    det_supp.jteditvaluechangingcolumn -= new EventHandler(det_supp_jteditvaluechangedcolumn);
                    det_supp.jttoolbarclicked -= new EventHandler(det_best_jttoolbarclicked);             
                }
                if (det_best != null)
                {
                    det_best.jttoolbarclicked -= new EventHandler(det_best_jttoolbarclicked);               
                }
                if (det_bestorder != null)
                {
                    det_bestorder.jttoolbarclicked -= new EventHandler(det_best_jttoolbarclicked);
                }
                if (det_bestorderlines != null)
                {
                    det_bestorderlines.jttoolbarclicked -= new EventHandler(det_best_jttoolbarclicked);
                    det_bestorderlines.jteditvaluechangingcolumn -= new EventHandler(det_bestorderlines_jteditvaluechangingcolumn);
                    det_bestorderlines.jtgridcellvalidating -= new EventHandler(det_bestorderlines_jtgridcellvalidating);
                    det_bestorderlines.jthyperlinkclicked -= new EventHandler(det_bestorderlines_jthyperlinkclicked);
                }
                if (det_bestlines != null)
                {
                    det_bestlines.jtgridcellvalidating -= new EventHandler(det_bestlines_jtgridcellvalidating);
                    det_bestlines.jttoolbarclicked -= new EventHandler(det_best_jttoolbarclicked);                    
                    det_bestlines.jthyperlinkclicked -= new EventHandler(det_bestlines_jthyperlinkclicked);
                }
                if (txb_behov != null)
                {
                    txb_behov.ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(txb_behov_ButtonClick);
                }
                
            }
        }

        /// <summary>
        /// Handlers are removed before base disposal, while the panel and grids still exist; this
        /// also runs when the constructor disposes the form after a failed load.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ReleaseDetPanel();
            base.Dispose(disposing);
        }

    }
}
