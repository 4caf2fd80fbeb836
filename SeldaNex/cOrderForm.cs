/*
 * Edits one order-type record held in dbval_object, whose header is row 0 of the "t09bestilling"
 * table, through a detail panel of grids and editors built by the base form. The constructor loads
 * or creates the record and then calls SetDetPanel, which finds grids and editors by name and
 * attaches the handlers that check supplier status, line status and line edits. Toolbar clicks,
 * the requirement button and panel updates are forwarded to PerformEvent, which saves, creates
 * linked records, adds article lines, prints, mails or restores deleted lines. Some fields carry
 * state between calls: al_deletednodes is filled by the pre-delete handler and read by the later
 * "Delete" event, and s_currentevent, b_behov_chg and s_behov_chg are set in PerformEvent and read
 * when a launched event reports back to newevent_jteventfinished. ReleaseDetPanel, called from
 * Dispose, detaches the handlers again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using JTWin32;
using JTLib;
using JTDBConn;
using WELDEBEX;
using JTReports;
using JTCharts;
using SeldaNex;
using JTUserMessage;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraReports.UI;
using QuadaNix;

namespace SeldaNex
{
    /// <summary>
    /// Form for order records in the "t09bestilling" table and their child tables. Nearly every
    /// method reads or writes Rows[0] of that table, so it assumes the header row exists once the
    /// constructor has loaded or created the record.
    /// </summary>
    public class cOrderForm : cForm
    {
        /// <summary>
        /// Set true in PerformEvent when a requirement record is created or opened.
        /// newevent_jteventfinished checks it on "NodeAdded", writes s_behov_chg into
        /// behovsmelding_ref, saves, and then clears it.
        /// </summary>
        private bool b_behov_chg;
        /// <summary>
        /// Event name of the last linked action started from PerformEvent. newevent_jteventfinished
        /// closes the parent form when this equals "GenBestOrder".
        /// </summary>
        private string s_currentevent;
        /// <summary>
        /// Receives this record's ObjectID when a related order is created in PerformEvent.
        /// </summary>
        private string s_currentobj;
        /// <summary>
        /// ObjectID of a requirement record that was just created and saved. It stays empty until
        /// PerformEvent creates one, and newevent_jteventfinished copies it into behovsmelding_ref.
        /// </summary>
        private string s_behov_chg = "";

        /// <summary>
        /// Grids found by name in SetDetPanel. Any of them stays null when the panel has no grid of
        /// that name, which is why ReleaseDetPanel checks each one before detaching handlers.
        /// </summary>
        private cJTDetailGridControl det_supp, det_best, det_bestorder, det_bestorderlines, det_bestlines;

        /// <summary>
        /// The behovsmelding_ref button edit. Its button click is redirected to PerformEvent.
        /// </summary>
        private cJTCodeTextEdit txb_behov;
        /// <summary>
        /// The supplier (lev_k) lookup. It is made read-only when the ANMODNING module is active.
        /// </summary>
        private cJTLookUpEdit com_lev;
        /// <summary>
        /// The rel_avtale lookup. Its list is rebuilt by UpdateAvtaleCombo from the header's
        /// current lev_k.
        /// </summary>
        private cJTLookUpEdit com_avt;

        /// <summary>
        /// The first three characters of s_objevent choose the path: "New" creates or copies a
        /// record, "Get" loads FormObjectID, and any other prefix loads nothing. All paths then
        /// build the panel. A string shorter than three characters makes Substring throw, which
        /// lands in the general catch, so the form reports the error and disposes itself.
        /// </summary>
        public cOrderForm(cDBConn conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            try
            {
                // Any "New..." event lands here, for example "New_BestOrder" or "New_Anmodn".
                if (s_objevent.Substring(0, 3) == "New")
                {
                    // Example: "New_BestOrder" opened from a BESTORDER node loads that node's
                    // existing record and copies from the request, while "New_Anmodn" from the
                    // same node skips this and creates a blank record instead.
                    if (jtnode != null && jtnode.NodeType == "BESTORDER" && s_objevent != "New_Anmodn")
                    {
                        // The node's code becomes the form's object id, so GetData loads the
                        // existing record rather than creating a new one.
                        FormObjectID = jtnode.NodeCode;
                        if (!GetData(FormObjectID))
                        {
                            throw new Exception("DataNotFound");
                        }
                        // The node's name is stored as the order text before CopyFromAnm runs on
                        // the loaded object.
                        dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["bestinfo_t"] = jtnode.NodeName;
                        ((cOrder)dbval_object).CopyFromAnm();
                    }
                    else
                    {
                        // With no calling node, "0" is passed as the node code for the new record.
                        if (jtnode == null)
                        {
                            NewRecord("0", s_category);
                        }
                        else
                        {
                            NewRecord(jtnode.NodeCode, s_category);
                        }
                    }
                }
                else if (s_objevent.Substring(0, 3) == "Get")
                {
                    // "Get" needs FormObjectID to hold a value before this point. A null or empty
                    // id is treated the same as a failed load.
                    if (FormObjectID != null && FormObjectID.Length > 0)
                    {
                        if (!GetData(FormObjectID))
                        {
                            throw new Exception("DataNotFound");
                        }
                    }
                    else
                    {
                        // Reported as DataNotFound, which disposes the form without a message.
                        throw new Exception("DataNotFound");
                    }
                }
                // A panel that cannot be built also disposes the form.
                if (!SetDetPanel())
                {
                    Dispose();
                }
            }
            catch (cDBException e)
            {
                // Database errors show their message, but the form is not disposed here.
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                // Only the exact message text "DataNotFound" takes this quiet path.
                if (e.Message == "DataNotFound")
                {
                    Dispose();
                }
                else if (e.Message == "NoPrivilegies")
                {
                    // Missing privileges also sets CancelFormShow after the form has been
                    // disposed.
                    Dispose();
                    CancelFormShow = true;
                }
                else
                {
                    // Any other failure goes to the shared exception handler before the form is
                    // disposed.
                    cUserMessage.ExceptionHandling(e);
                    Dispose();
                }
            }
        }

        /// <summary>
        /// Lets the base class build pan_detpanel, then attaches this form's handlers by matching
        /// control names. Grid, button edit and lookup names are upper-cased before comparison, so
        /// the match ignores case. It returns the base result unchanged, and on false nothing is
        /// attached.
        /// </summary>
        protected override bool SetDetPanel()
        {
            bool b = base.SetDetPanel();
            if (b)
            {
                // Repaints the form after the base has built the panel.
                Refresh();

                // Panel data updates are forwarded to PerformEvent through
                // pan_detpanel_jtdetpaneldataupdated.
                pan_detpanel.jtdetpaneldataupdated += new EventHandler(pan_detpanel_jtdetpaneldataupdated);

                // The panel is only added to the form's controls after the base reports success.
                Controls.Add(pan_detpanel);
                int i;
                for (i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                {
                }

                // Each grid is matched by its upper-cased control name, and its reference is kept
                // in the matching field.
                for (i = 0; i < pan_detpanel.ListGrids.Count; i++)
                {
                    if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "BESTSUPP")
                    {
                        det_supp = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        // The supplier grid gets the button-edit print handler and both status
                        // checks, which are the changing check and the validating check.
                        det_supp.jtbuttoneditclicked += new EventHandler(det_supp_jtbuttoneditclicked);
                        det_supp.jtgridcellvalidating += new EventHandler(det_supp_jtgridcellvalidating);
                        det_supp.jteditvaluechangingcolumn += new EventHandler(det_supp_jteditvaluechangedcolumn);
                        // All grids share det_best_jttoolbarclicked, which passes the toolbar
                        // event type on to PerformEvent.
                        det_supp.jttoolbarclicked += new EventHandler(det_best_jttoolbarclicked);
                    }
                    else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "ANMODNREL")
                    {
                        det_best = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        // The grid of linked requests only forwards toolbar clicks.
                        det_best.jttoolbarclicked += new EventHandler(det_best_jttoolbarclicked);
                    }
                    else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "BESTORDERREL")
                    {
                        det_bestorder = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        // The grid of linked orders only forwards toolbar clicks.
                        det_bestorder.jttoolbarclicked += new EventHandler(det_best_jttoolbarclicked);
                    }
                    else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "ANMODNLINJER_DENNE")
                    {
                        det_bestorderlines = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        det_bestorderlines.jttoolbarclicked += new EventHandler(det_best_jttoolbarclicked);
                        // This grid holds the current order's lines. The changing handler can
                        // cancel edits while the user types, and the validating handler rejects
                        // returant values when resources are already linked.
                        det_bestorderlines.jteditvaluechangingcolumn +=new EventHandler(det_bestorderlines_jteditvaluechangingcolumn);
                        det_bestorderlines.jtgridcellvalidating += new EventHandler(det_bestorderlines_jtgridcellvalidating);
                        det_bestorderlines.jthyperlinkclicked += new EventHandler(det_bestorderlines_jthyperlinkclicked);
                        // Before rows are deleted, the links of the selected lines are recorded so
                        // that the later "Delete" event can restore the request lines they came
                        // from.
                        det_bestorderlines.jtgridpredelete += new EventHandler(det_bestorderlines_jtgridpredelete);
                        // Multi-select is needed because the pre-delete handler walks
                        // SelectedRowNodes.
                        det_bestorderlines.MultiSelect = true;
                    }
                    else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "ANMODNLINJER")
                    {
                        det_bestlines = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        det_bestlines.jtgridcellvalidating += new EventHandler(det_bestlines_jtgridcellvalidating);
                        det_bestlines.jttoolbarclicked += new EventHandler(det_best_jttoolbarclicked);
                        // Request lines can be moved in several at once (MoveToBestOrder reads the
                        // selected indexes), hence multi-select.
                        det_bestlines.jthyperlinkclicked += new EventHandler(det_bestlines_jthyperlinkclicked);
                        det_bestlines.MultiSelect = true;
                    }
                }

                for (i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "BEHOVSMELDING_REF")
                    {
                        txb_behov = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
                        // The default button behaviour is removed, so the button's Tag is used as
                        // an event name for PerformEvent instead.
                        txb_behov.RemoveButtonClickEventHandler();
                        txb_behov.ButtonClick += new ButtonPressedEventHandler(txb_behov_ButtonClick);
                    }
                }

                //  Supplier Combo
                for (i = 0; i < pan_detpanel.LookupEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "LEV_K")
                    {
                        com_lev = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        // When the ANMODNING module is active, the supplier cannot be picked
                        // directly here; it is set from the supplier grid when a status moves to
                        // order (see CheckStatusValue).
                        if (cStartData.CheckModule("ANMODNING"))
                        {
                            com_lev.Properties.ReadOnly = true;
                        }
                    }
                    else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "REL_AVTALE")
                    {
                        com_avt = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        // The list is filled before the zoom button is added, using the header's
                        // lev_k and rel_avtale.
                        UpdateAvtaleCombo();
                        // A square button placed 5 pixels to the right of the agreement lookup, in
                        // the same parent. It opens the selected agreement in btn_Click.
                        cJTButton btn = new cJTButton();
                        btn.Image = LanviZo.cLanviZo.GetJTImage("ZoomIn");
                        btn.Top = com_avt.Top;
                        btn.Left = com_avt.Left + com_avt.Width + 5;
                        btn.Width = btn.Height;
                        btn.Click += btn_Click;
                        com_avt.Parent.Controls.Add(btn);
                    }
                }

                if (pan_detpanel.SubForms.Count > 0)
                {
                }
            }

            return b;
        }

        //  Used when copying the deleted lines to details on new Anmodning
        private struct deletedlines
        {
            public string bestref_k, indeks;

        }
        /// <summary>
        /// Null until the first pre-delete, then cleared and refilled on each one.
        /// PerformEvent("Delete") reads whatever the last pre-delete recorded.
        /// </summary>
        System.Collections.ArrayList al_deletednodes;       //  List of deleted to transfer
        /// <summary>
        /// Records the request-line links of the order lines selected for deletion, before the grid
        /// deletes them.
        /// </summary>
        private void det_bestorderlines_jtgridpredelete(object sender, EventArgs e)
        {
            // The list is created once and reused, so entries from an earlier deletion never carry
            // over.
            if(al_deletednodes == null)
            {
                al_deletednodes = new System.Collections.ArrayList();
            }
            else
            {
                al_deletednodes.Clear();
            }

            for(int i = 0; i < det_bestorderlines.SelectedRowNodes.Count; i++)
            {
                cNodeType jtnode = (cNodeType)det_bestorderlines.SelectedRowNodes[i];
                // Selected nodes without a data row are skipped.
                if(jtnode.NodeRow != null)
                {
                    // A line is recorded only when its table has both link columns and both values
                    // are non-empty. Lines that never came from a request are left out.
                    if (jtnode.NodeRow.Table.Columns.Contains("rel_bestref_k") 
                        && jtnode.NodeRow.Table.Columns.Contains("rel_indeks")
                        && jtnode.NodeRow["rel_bestref_k"].ToString().Length > 0
                        && jtnode.NodeRow["rel_indeks"].ToString().Length > 0)
                    {
                        deletedlines dl = new deletedlines();
                        dl.bestref_k = jtnode.NodeRow["rel_bestref_k"].ToString();
                        dl.indeks = jtnode.NodeRow["rel_indeks"].ToString();
                        al_deletednodes.Add(dl);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the agreement chosen in rel_avtale as an object of type UTSTYR, category K,
        /// through a "Get" event. Nothing happens when no agreement is set.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            string s = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["rel_avtale"].ToString();
            if(s.Length > 0)
            {
                cJTEvent jtevent = new cJTEvent(formactiveconn);
                System.Collections.ArrayList al = new System.Collections.ArrayList();
                cNodeType jtnode = new cNodeType();
                jtnode.NodeType = "UTSTYR";
                jtnode.NodeCode = s;
                jtnode.ObjectCategory = "K";
                jtnode.NodeLevel = 3;
                jtnode.ObjectCatType = "STD";
                al.Add(jtnode);
                jtevent.PerformEvent("Get", al);
            }
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; null
        /// becomes an empty literal. Example: O'Hara becomes O''Hara.
        /// </summary>
        private static string SqlText(string s)
        {
            return s == null ? "" : s.Replace("'", "''");
        }

        /// <summary>
        /// Emits the value bare when it parses as a long, normalised by long.ToString (for example
        /// "007" becomes 7). Otherwise it emits a quoted literal escaped by SqlText (for example
        /// abc becomes 'abc'), so a numeric column is never compared with unescaped text.
        /// </summary>
        private static string SqlNumber(string s)
        {
            long l;
            if (long.TryParse(s, out l))
            {
                return l.ToString();
            }
            return "'" + SqlText(s) + "'";
        }

        /// <summary>
        /// Rebuilds the agreement list from the table "utstyr" with kategori 'K'. The list holds
        /// the agreements of the header's supplier plus the currently chosen agreement, even if
        /// that one belongs to another supplier. It does nothing when no record was found, the
        /// supplier is empty, or the lookup is missing.
        /// </summary>
        private void UpdateAvtaleCombo()
        {
            if(dbval_object.ObjectFound)
            {
                string lev_k = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["lev_k"].ToString();
                string avt = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["rel_avtale"].ToString();

                if (lev_k.Length > 0 && com_avt != null)
                {
                    // With no agreement chosen, "0" is used, so SqlNumber produces a numeric
                    // literal and the or-clause stays valid.
                    if (avt.Length == 0)
                    {
                        avt = "0";
                    }
                    // Each row gives the hidden code, the name, and the display text, which is the
                    // same name.
                    com_avt.UpdateDataFromSQL("select objid kode_skjult, navn navn, navn disp from utstyr where kategori = 'K' and (lev_k = '" + SqlText(lev_k) + "' or objid = " + SqlNumber(avt) + ")");
                }
            }
        }

        /// <summary>
        /// The pressed button's Tag text is used as the event name. PerformEvent acts on the names
        /// it knows, such as "Get_BEHOV" and "NewRel_BehovsMeld", and does nothing for others.
        /// </summary>
        private void txb_behov_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            PerformEvent(e.Button.Tag.ToString());
        }

        /// <summary>
        /// Handles hyperlinks in the order-line grid: article status opens the focused line's
        /// article (RESDEL), and invoice opens the voucher (BILAG) found for the line's bestref_k
        /// and indeks.
        /// </summary>
        private void det_bestorderlines_jthyperlinkclicked(object sender, EventArgs e)
        {
            string s = ((FDVSQL.cJTEventArgs)e).EventType;
            if (s == "HyperLinkClick_ShowArticleStatus")
            {
                if (det_bestorderlines.MainView != null)
                {
                    // The focused row is read through the grid's ColumnView; the row may be null
                    // when no data row is focused.
                    DataRow dr = ((ColumnView)det_bestorderlines.MainView).GetDataRow(((ColumnView)det_bestorderlines.MainView).FocusedRowHandle);
                    if (dr != null)
                    {
                        // Lines without an article code do not open anything.
                        if (dr["resdel_k"].ToString().Length > 0)
                        {
                            ArrayList al = new ArrayList();
                            cNodeType jtnode = new cNodeType();
                            jtnode.NodeCode = dr["resdel_k"].ToString();
                            jtnode.NodeType = "RESDEL";
                            jtnode.ObjectCategory = "RESDEL";
                            jtnode.ObjectCatType = "STD";
                            jtnode.IsObject = false;
                            al.Add(jtnode);
                            cJTEvent je = new cJTEvent();
                            je.PerformEvent("Get", al);
                        }
                    }
                }
            }
            else if (s == "HyperLinkClick_ShowInvoice")
            {
                if (det_bestorderlines.MainView != null)
                {
                    DataRow dr = ((ColumnView)det_bestorderlines.MainView).GetDataRow(((ColumnView)det_bestorderlines.MainView).FocusedRowHandle);
                    // GetInvoiceForOrder is asked for the invoice of this order line. An empty
                    // result means no invoice, and nothing is opened.
                    string s_invoice = cInvoice.GetInvoiceForOrder(formactiveconn, dr["bestref_k"].ToString(), dr["indeks"].ToString(), true);
                    if (s_invoice.Length > 0)
                    {
                        ArrayList al = new ArrayList();
                        cNodeType jtnode = new cNodeType();
                        jtnode.NodeCode = s_invoice;
                        jtnode.NodeType = "BILAG";
                        jtnode.ObjectCategory = "BILAG";
                        jtnode.ObjectCatType = "STD";
                        jtnode.IsObject = false;
                        al.Add(jtnode);
                        cJTEvent je = new cJTEvent();
                        je.PerformEvent("Get", al);
                    }
                }
            }
        }

        /// <summary>
        /// Rejects a new returant value when the focused order line already has resources in
        /// t135ressurser pointing to it by rel_bestref_k and rel_bestindeks. The value is reset to
        /// the row's original returant and the ERRORCANNOTRETURNRECEIVEDORDER text is shown. Other
        /// columns pass unchecked.
        /// </summary>
        private void det_bestorderlines_jtgridcellvalidating(object sender, EventArgs e)
        {
            BaseContainerValidateEditorEventArgs be = (BaseContainerValidateEditorEventArgs)e;
            cControl jtctr = (cControl)((ColumnView)det_bestorderlines.MainView).FocusedColumn.Tag;
            if (jtctr.FieldName.ToLower() == "returant")
            {
                ColumnView cv = (ColumnView)det_bestorderlines.MainView;
                DataRow dr = cv.GetDataRow(cv.FocusedRowHandle);
                DataSet ds = new DataSet();
                string s = formactiveconn.GetDataSet(ref ds, "t135ressurser",
                    "select objectid, ressnr from t135ressurser where rel_bestref_k = '" + SqlText(dr["bestref_k"].ToString())
                    + "' and rel_bestindeks = " + SqlNumber(dr["indeks"].ToString()));
                // A failed query is treated like a linked resource, so the return is refused
                // rather than allowed.
                if (s != "OK")
                {
                    be.Valid = false;
                    be.Value = dr["returant", DataRowVersion.Original];
                    be.ErrorText = cJTApplicationText.GetUserMessage("ERRORCANNOTRETURNRECEIVEDORDER");
                }
                else
                {
                    if (ds.Tables.Count > 0)
                    {
                        // A single matching resource row is enough to refuse the return.
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            be.Valid = false;
                            be.Value = dr["returant", DataRowVersion.Original];
                            be.ErrorText = cJTApplicationText.GetUserMessage("ERRORCANNOTRETURNRECEIVEDORDER");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same article-status link as the order-line grid, but for request lines. No invoice link
        /// is handled here.
        /// </summary>
        private void det_bestlines_jthyperlinkclicked(object sender, EventArgs e)
        {
            string s = ((FDVSQL.cJTEventArgs)e).EventType;
            if (s == "HyperLinkClick_ShowArticleStatus")
            {
                if (det_bestlines.MainView != null)
                {
                    DataRow dr = ((ColumnView)det_bestlines.MainView).GetDataRow(((ColumnView)det_bestlines.MainView).FocusedRowHandle);
                    if (dr != null)
                    {
                        if (dr["resdel_k"].ToString().Length > 0)
                        {
                            ArrayList al = new ArrayList();
                            cNodeType jtnode = new cNodeType();
                            jtnode.NodeCode = dr["resdel_k"].ToString();
                            jtnode.NodeType = "RESDEL";
                            jtnode.ObjectCategory = "RESDEL";
                            jtnode.ObjectCatType = "STD";
                            jtnode.IsObject = false;
                            al.Add(jtnode);
                            cJTEvent je = new cJTEvent();
                            je.PerformEvent("Get", al);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Guards request lines, only when the record's category is ANMODN. Lines already tied to
        /// an order (non-empty rel_bestref_k) reject every edit. Otherwise the resdel_k column
        /// rejects typed changes once it holds an article code, so the article must be chosen from
        /// the value list. Both error texts are fixed strings set here.
        /// </summary>
        private void det_bestlines_jtgridcellvalidating(object sender, EventArgs e)
        {
            if (dbval_object.ObjectCategory == "ANMODN")
            {
                if (det_bestlines.MainView != null)
                {
                    DataRow dr = ((ColumnView)det_bestlines.MainView).GetDataRow(((ColumnView)det_bestlines.MainView).FocusedRowHandle);
                    if (dr != null)
                    {
                        // Name of the column being edited, compared case-insensitively below.
                        string s = ((ColumnView)det_bestlines.MainView).FocusedColumn.FieldName;
                        if (dr["rel_bestref_k"].ToString().Length > 0)
                        {
                            ((BaseContainerValidateEditorEventArgs)e).Valid = false;
                            ((BaseContainerValidateEditorEventArgs)e).ErrorText = "Denne linjen er allerede knyttet mot en innkjøpsordre - endringer må gjøres der";
                        }
                        else
                        {
                            // The check reads the row's stored resdel_k, so a line whose article
                            // code is still empty accepts a typed value once.
                            if (s.ToLower() == "resdel_k" && dr["resdel_k"].ToString().Length > 0)
                            {
                                ((BaseContainerValidateEditorEventArgs)e).Valid = false;
                                ((BaseContainerValidateEditorEventArgs)e).ErrorText = "Denne linjen er knyttet mot en artikkel i artikkelregisteret, bruk verdiliste for å endre dette";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs while an order-line cell changes and cancels edits the line's state does not allow.
        /// Status may only become M, R or D. Becoming M fills levant, levdato and pris when they
        /// are empty. Lines in status FAKT are locked for every other column, and lines in status M
        /// open only levant, levdato, pris and, when no resources are linked, returant. Lines in
        /// other statuses are not restricted here.
        /// </summary>
        private void det_bestorderlines_jteditvaluechangingcolumn(object sender, EventArgs e)
        {
            ChangingEventArgs ce = (ChangingEventArgs)e;
            string s_new = "";
            string s_old = "";
            // Old and new values are compared as strings; a null value counts as an empty string.
            if (ce.OldValue != null)
            {
                s_old = ce.OldValue.ToString();
            }
            if (ce.NewValue != null)
            {
                s_new = ce.NewValue.ToString();
            }

            //  Only events in endringer
            if (s_old != s_new)
            {
                // Without a focused column there is no field to check, so the change passes.
                if(((ColumnView)det_bestorderlines.MainView).FocusedColumn != null)
                {
                    ColumnView cv = (ColumnView)det_bestorderlines.MainView;
                    cControl jtctr = (cControl)cv.FocusedColumn.Tag;
                    DataRow dr = cv.GetDataRow(cv.FocusedRowHandle);
                    if(jtctr.FieldName.ToLower() == "status")
                    {
                        //  Change status event
                        if (ce.NewValue == null || (s_new != "M" && s_new != "R" && s_new != "D"))
                        {
                            ce.Cancel = true;
                        }
                        else if (s_new == "M")
                        {
                            //  Copies from the antall and antatt_pris if received - user may change afterwards
                            if (dr["levant"].ToString().Length == 0)
                            {
                                // Example: antall 5 with an empty levant gives levant 5. An
                                // antatt_pris of 120 with an empty pris gives pris 120. levdato
                                // gets the current time. Values already filled are kept.
                                dr["levant"] = dr["antall"];
                            }
                            if (dr["levdato"].ToString().Length == 0)
                            {
                                dr["levdato"] = DateTime.Now;
                            }
                            if (dr["pris"].ToString().Length == 0)
                            {
                                dr["pris"] = dr["antatt_pris"];
                            }
                        }
                    }
                    else
                    {
                        //  Fields - user may only change status
                        if(dr["status"].ToString() == "FAKT")
                        {
                            // Lines in status FAKT cannot be changed in any column other than
                            // status.
                            ce.Cancel = true;
                        }
                        else if (dr["status"].ToString() == "M")
                        {
                            //  When made to receive user may:
                            //  1. Change any thing concerning the received
                            //  2. Reverse the receiving with check (no resourcematter)
                            //  3. Change prices, vat codes, item account etc. (if no invoice line yet)
                            if (jtctr.FieldName.ToLower() == "levant" ||
                                jtctr.FieldName.ToLower() == "levdato" ||
                                jtctr.FieldName.ToLower() == "pris")
                            {
                                //  Do nothing = fields open for editing
                            }
                            else if (jtctr.FieldName.ToLower() == "returant")
                            {
                                //  Return check if any resource matters link to this line
                                DataSet ds = new DataSet();
                                // Same resource lookup as in
                                // det_bestorderlines_jtgridcellvalidating. A failed query or any
                                // matching row cancels the returant change.
                                string s = formactiveconn.GetDataSet(ref ds, "t135ressurser",
                                    "select objectid, ressnr from t135ressurser where rel_bestref_k = '" + SqlText(dr["bestref_k"].ToString())
                                    + "' and rel_bestindeks = " + SqlNumber(dr["indeks"].ToString()));
                                if (s != "OK")
                                {
                                    ce.Cancel = true;
                                }
                                else
                                {
                                    if (ds.Tables.Count > 0)
                                    {
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            ce.Cancel = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Every other column of a line in status M is locked.
                                ce.Cancel = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shared by every grid's toolbar. The event type of the clicked item is passed straight to
        /// PerformEvent, so toolbar item event names must match the names PerformEvent checks.
        /// </summary>
        private void det_best_jttoolbarclicked(object sender, EventArgs e)
        {
            PerformEvent(((FDVSQL.cJTEventArgs)e).EventType);


        }

        /// <summary>
        /// Creates the new object with the node code turned into an int by ObjectIdToInt, then
        /// points FormDSIndex at the last header row. ANMODN maps to variant "ANMODN" and BESTORDER
        /// to "BESTILL"; other categories leave FormObjectVariant as it was.
        /// </summary>
        public override void NewRecord(string s_nodecode, string scat)
        {
            int i_obj = cFunctions.ObjectIdToInt(s_nodecode);
            dbval_object.NewObject(i_obj.ToString(), scat, callingnode);
            FormDSIndex = dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count - 1;
            if(scat == "ANMODN")
            {
                FormObjectVariant = "ANMODN";
            }
            else if(scat == "BESTORDER")
            {
                FormObjectVariant = "BESTILL";
            }
        }

        /// <summary>
        /// On a "PreDelete" event, clears the relation on each order selected in the linked-order
        /// grid by calling SetRelBest("", FormCategory) and saving that order. A transaction is
        /// started first, so the saves go through the form's active connection.
        /// </summary>
        private void det_best_jtgridpredelete(object sender, EventArgs e)
        {
            cJTEventArgs ce = (cJTEventArgs)e;
            if (ce.EventType == "PreDelete")
            {
                int[] i_rowh = ((ColumnView)det_best.MainView).GetSelectedRows();
                formactiveconn.BeginTransaction();
                for (int i = 0; i < i_rowh.Length; i++)
                {
                    DataRow dr = ((ColumnView)det_best.MainView).GetDataRow(i_rowh[i]);

                    //  Remove this link - decide wether to give a message about links on bottom of list here
                    cOrder ord = new cOrder(formactiveconn, dr["bestref_k"].ToString());
                    ord.SetRelBest("", FormCategory);
                    ord.Save();
                }
            }
        }

        /// <summary>
        /// Checks a status change on the focused supplier row against the header's stored status,
        /// and updates the header when it is allowed. Header statuses O, F and B allow the change.
        /// If any supplier row is BES the header becomes B, taking that row's lev_k; otherwise, if
        /// any row is FOR, an O header becomes F. For any other header status the new value is set
        /// back to the old one, false is returned, and LEVORDER1 is put in s_message.
        /// </summary>
        private bool CheckStatusValue(cControl ctr, ref string s_newvalue, string s_oldvalue, ref string s_message)
        {
            bool b_ok = true;
            string s_settings = ctr.ControlValidate;
            DataRow dr = ((GridView)det_supp.MainView).GetDataRow(((GridView)det_supp.MainView).FocusedRowHandle);
            string curstatus = "";
            // When the header row is already modified, its original version is used, so header
            // changes made earlier in the same edit do not decide which rule applies.
            curstatus = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["status"].ToString();
            if (dbval_object.DSObject.Tables["t09bestilling"].Rows[0].RowState == DataRowState.Modified)
            {
                curstatus = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["status", DataRowVersion.Original].ToString();
            }
            string s_dbnew = s_newvalue;
            string s_dbold = s_oldvalue;
            // A null old value comes from the validating path; in that case the supplier row's
            // original status is used when the row has been modified.
            if (s_oldvalue == null && dr.RowState == DataRowState.Modified)
            {
                s_dbold = dr["status", DataRowVersion.Original].ToString();
            }

            // No change in value means nothing to check, and the result stays true.
            if (s_dbnew != s_dbold)
            {
                //  1. One of these must be placed for supplier - each to be on same: inquiry, order
                //  2. Reverting to original values if not ok for current status
                //  3. Alter status of the supplier chosen as supplier if check went ok

                //  Requirements for changing:
                //      NY     One orderer must be set for "Request" copy text from anmodning - probably can't be already existing inquiry
                //      FOR    Supplier must be set for inquiry - can't be already set as inquiry as supplier
                //      BES    Supplier must be set for order - can't be already set as order as supplier
                //      LEV    Impossible - set through delivery
                if (curstatus == "O" || curstatus == "F" || curstatus == "B")
                {
                    bool b_request = false, b_order = false;
                    foreach (DataRow drt in dbval_object.DSObject.Tables["t10bestilling_supp"].Rows)
                    {
                        // The row being edited does not hold the new value yet, so it is counted
                        // with s_newvalue instead of its stored status.
                        string s_drtstatus = drt == dr ? s_newvalue : drt["status"].ToString();
                        if (s_drtstatus == "FOR")
                        {
                            b_request = true;
                        }
                        if (s_drtstatus == "BES")
                        {
                            b_order = true;
                        }
                    }
                    // An order outranks an inquiry. Example: header O with one row set to BES
                    // gives header B, with statusdato, best_id, bestdato and lev_k filled, even if
                    // another row is FOR.
                    if (b_order)
                    {
                        // A header already at B keeps its date and orderer fields unchanged.
                        if (curstatus == "O" || curstatus == "F")
                        {
                            dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["status"] = "B";
                            dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["statusdato"] = DateTime.Now;
                            dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["best_id"] = cStartData.JTUser;
                            dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["bestdato"] = DateTime.Now;
                            dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["lev_k"] = dr["lev_k"];
                            // EndEdit commits the header changes so the bound panel shows them.
                            dbval_object.DSObject.Tables["t09bestilling"].Rows[0].EndEdit();

                        }
                    }
                    else if (b_request)
                    {
                        if (curstatus == "O")      // F original is already this status
                        {
                            dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["status"] = "F";
                            dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["statusdato"] = DateTime.Now;
                            dbval_object.DSObject.Tables["t09bestilling"].Rows[0].EndEdit();
                        }
                    }
                }
                else
                {
                    s_newvalue = s_dbold;
                    b_ok = false;
                    s_message = cJTApplicationText.GetUserMessage("LEVORDER1");
                }
            }


            return b_ok;
        }

        /// <summary>
        /// Checks supplier-status changes while the user types. A refused change is cancelled and
        /// the message is shown in a dialog. A null old value becomes an empty string through
        /// Convert.ToString.
        /// </summary>
        private void det_supp_jteditvaluechangedcolumn(object sender, EventArgs e)
        {
            ChangingEventArgs ce = (ChangingEventArgs)e;
            cControl jtctr = (cControl)((GridView)det_supp.MainView).FocusedColumn.Tag;
            if(jtctr.FieldName.ToUpper()=="STATUS")
            {
                string s_newvalue = ce.NewValue.ToString();
                string s_message = "";
                if (!CheckStatusValue(jtctr, ref s_newvalue, Convert.ToString(ce.OldValue), ref s_message))
                {
                    ce.Cancel = true;
                    cUserMessage.ShowMessage(s_message);
                }
            }
        }

        /// <summary>
        /// Checks the supplier status on cell validation. The null old value makes CheckStatusValue
        /// compare with the row's original status. On failure the editor value is reset to that
        /// original and the message becomes the cell error.
        /// </summary>
        private void det_supp_jtgridcellvalidating(object sender, EventArgs e)
        {
            BaseContainerValidateEditorEventArgs be = (BaseContainerValidateEditorEventArgs)e;
            cControl jtctr = (cControl)((GridView)det_supp.MainView).FocusedColumn.Tag;
            if (jtctr.FieldName.ToUpper() == "STATUS")
            {
                string s_newvalue = be.Value.ToString();
                string s_message = "";
                if (!CheckStatusValue(jtctr, ref s_newvalue, null, ref s_message))
                {
                    be.Value = s_newvalue;
                    be.Valid = false;
                    be.ErrorText = s_message;
                }
            }
        }

        /// <summary>
        /// Prints the inquiry or order for the first selected supplier row, but only when its
        /// status is FOR or BES. For two specific CustomerID values a cMIBEDEXOrderReport preview
        /// is built directly, asking about prices only for orders. Every other customer goes
        /// through PerformEvent's Print_Request or Print_Bestorder. Any exception is shown as a
        /// message.
        /// </summary>
        private void det_supp_jtbuttoneditclicked(object sender, EventArgs e)
        {
            try
            {
                if (((ButtonPressedEventArgs)e).Button.Tag != null)
                {
                    cControl jtctr = (cControl)((ButtonPressedEventArgs)e).Button.Tag;
                    // The defaults describe an order; they are switched to the inquiry values
                    // below when the status is FOR.
                    string s_reslager_k, s_bestref_k, s_lev_id, ss, s_kategori = "Order", s_kategori_t = "Innkjøpsordre";
                    GridView gv = (GridView)det_supp.MainView;
                    int[] irow = gv.GetSelectedRows();
                    if (irow.Length > 0)
                    {
                        // Only the first selected row is used, even when several are selected.
                        DataRow dr = ((ColumnView)det_supp.MainView).GetDataRow(irow[0]);
                        s_lev_id = dr["lev_k"].ToString();
                        s_reslager_k = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["reslager_k"].ToString();
                        s_bestref_k = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["bestref_k"].ToString();
                        ss = dr["status"].ToString();
                        if (ss == "FOR" || ss == "BES")
                        {
                            if (ss == "FOR")
                            {
                                s_kategori = "Inquiry";
                                s_kategori_t = "Forespørsel";
                            }
                            if (cStartData.CustomerID == "2001" || cStartData.CustomerID == "1000")
                            {
                                string sr;
                                bool b = false;
                                if (s_kategori != "Inquiry")
                                {
                                    // Only an order asks whether to include prices; an inquiry
                                    // always prints without them (b stays false).
                                    sr = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKINCLUDEPRICESPURCHASEORDER"), cStartData.JTAppMainName);
                                    if (sr == "Yes")
                                    {
                                        b = true;
                                    }
                                }
                                cMIBEDEXOrderReport rep = new cMIBEDEXOrderReport(s_kategori_t, s_kategori, s_lev_id, s_reslager_k, s_bestref_k, b);
                                rep.ShowPreview();
                            }
                            else
                            {
                                if (ss == "FOR")
                                {
                                    PerformEvent("Print_Request");
                                }
                                else
                                {
                                    PerformEvent("Print_Bestorder");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                cUserMessage.ShowMessage(ee.Message);
            }
        }

        /// <summary>
        /// Mails a reminder about this record to the user stored in best_id. The address and name
        /// come from t146person by brukerid. An address counts as usable only if it contains "@"
        /// after its first character. The order text is cut to 100 characters. The mail is sent by
        /// SMTP for AUTOSEND, opened as a mailto link for MAILTO, and otherwise not sent. A lookup
        /// with no rows throws on Rows[0] and is reported by the general catch.
        /// </summary>
        private void SendOrderEMail()
        {
            string s = "OK";
            try
            {
                string bestid = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["best_id"].ToString();
                if (bestid.Length > 0)
                {
                    
                    DataSet ds = new DataSet();
                    s = formactiveconn.GetDataSet(ref ds, "t146person", "select epost, person_t from t146person where brukerid = '" + SqlText(bestid) + "'");
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                    string ss = ds.Tables[0].Rows[0][0].ToString();
                    // bestid is reused from here on to hold the person's name, which is used for
                    // the mail and the confirmation text.
                    bestid = ds.Tables[0].Rows[0][1].ToString();
                    if (ss != null && ss.Length > 0 && ss.IndexOf("@") > 0)
                    {
                        string s_rem = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["bestinfo_t"].ToString();
                        if (s_rem.Length > 100)
                        {
                            // Example: a 250-character bestinfo_t is cut to its first 100
                            // characters before going into the reminder.
                            s_rem = s_rem.Substring(0, 100);
                        }
                        string s_bestref = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["bestref_k"].ToString();
                        cJTMailMessage mm = new cJTMailMessage(ss, bestid);
                        mm.CreateOrderReminder(s_bestref, s_rem);
                        if (cJTMailMessage.MailSendingMethod == "AUTOSEND")
                        {
                            cJTSmtpClient sc = new cJTSmtpClient();
                            sc.SendEMail(mm.JTMail);
                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("EMAILSENT") + " " + bestid + " - " + ss);
                        }
                        else if(cJTMailMessage.MailSendingMethod == "MAILTO")
                        {
                            System.Diagnostics.Process.Start(mm.MailtoText);
                        }
                    }
                    else
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CANNOTFINDVALIDADDRESSFORRECIP"));
                    }
                    
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("Notordered"));
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);

            }
        }

        /// <summary>
        /// Dispatches event names from toolbars, buttons and panel updates. Each branch handles one
        /// name or one group of names, and names that match no branch do nothing. Any exception
        /// rolls back the form connection and shows the message, so work from a failed branch is
        /// not committed through this connection.
        /// </summary>
        public override void PerformEvent(string s_event)
        {
            string s = "OK";
            try
            {
                if(s_event == "GenBestOrder" || s_event == "NewRel_BestOrder" || s_event == "NewRel_Anmodn")
                {
                    // The current record is saved first, so the values copied below and the
                    // relation set later refer to the stored record.
                    Save();
                    //  Check for Bestilling OK
                    string s_bestillings = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["kategori"].ToString();
                    string s_godk = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["anmodn_godkjent"].ToString();
                    // A request (kategori ANMODN) must be approved with anmodn_godkjent "J" before
                    // an order or request can be made from it.
                    if(s_bestillings == "ANMODN" && s_godk != "J")
                    {
                        throw new cDBException(cJTApplicationText.GetUserMessage("ANMIKKEGODKJ"));
                    }

                    // Request events create an ANMODN record; both order events create a BESTORDER
                    // record.
                    string s_order_cat = "BESTORDER";
                    string s_evt = s_event;
                    if (s_event == "NewRel_Anmodn")
                    {
                        s_order_cat = "ANMODN";
                        s_evt = "New_Anmodn";
                    }
                    else if (s_event == "NewRel_BestOrder")
                    {
                        s_order_cat = "BESTORDER";
                        s_evt = "New_BestOrder";
                    }
                    else if (s_event == "GenBestOrder")
                    {
                        s_order_cat = "BESTORDER";
                        s_evt = "New_BestOrder";
                    }
                    cOrder ord = new cOrder(formactiveconn);          //  So object isnt linked
                    ord.NewObject("0", s_order_cat, callingnode);
                    // The transaction starts before both saves, so a failure in either save is
                    // rolled back in the catch.
                    formactiveconn.BeginTransaction();

                    // The new record inherits the linked object, tender type, account, cost
                    // centre, cost owner, project and order text from this one.
                    ord.DSObject.Tables["t09bestilling"].Rows[0]["rel_objectid"] = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["rel_objectid"];
                    ord.DSObject.Tables["t09bestilling"].Rows[0]["anbudstype"] = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["anbudstype"];
                    ord.DSObject.Tables["t09bestilling"].Rows[0]["konto"] = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["konto"];
                    ord.DSObject.Tables["t09bestilling"].Rows[0]["kostnadssted"] = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["kostnadssted"];
                    ord.DSObject.Tables["t09bestilling"].Rows[0]["kost_ansvarlig"] = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["kost_ansvarlig"];
                    ord.DSObject.Tables["t09bestilling"].Rows[0]["prosj_ref"] = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["prosj_ref"];
                    ord.DSObject.Tables["t09bestilling"].Rows[0]["bestinfo_t"] = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["bestinfo_t"];
                    s = ord.Save();
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }

                    ((cOrder)dbval_object).SetRelBest(ord.ObjectID, s_order_cat);
                    s = dbval_object.Save();
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                    s_currentevent = s_event;
                    cJTEvent jte = new cJTEvent(formactiveconn);
                    DataRow dr = ord.DSObject.Tables["t09bestilling"].Rows[0];
                    // The node is built from the new record's row before ord is disposed, so the
                    // window below can open that record.
                    cNodeType jtnode = new cNodeType(formactiveconn, dr, "t09bestilling");
                    ord.Dispose();
                    ord = null;

                    s_currentobj = dbval_object.ObjectID;

                    // The new record is edited in a modal window; the dialog result does not
                    // change what follows.
                    cObjectWindow jtfrm = new cObjectWindow(formactiveconn, jtnode, "Get");
                    if (jtfrm.ShowDialog() == DialogResult.OK)
                    {
                    }

                    ((cOrder)dbval_object).RefreshRelBest();
                    if (det_best.MainView != null)
                    {
                        if (((ColumnView)det_best.MainView).Columns["kode_2"] != null)
                        {
                            string s_lov = ((cControl)((cJTRepositoryItemLookUpEditor)((ColumnView)det_best.MainView).Columns["kode_2"].ColumnEdit).Tag).ControlLOV;
                            ((cJTRepositoryItemLookUpEditor)((ColumnView)det_best.MainView).Columns["kode_2"].ColumnEdit).PopulateCombo(s_lov, true);
                        }
                    }
                    Visible = true;
                }
                else if (s_event == "Get_BEHOV" || s_event == "NewRel_BehovsMeld")
                {
                    // With an existing reference that loads exactly one row, the requirement is
                    // opened with "Get". With no reference, a new requirement pointing back at
                    // FormObjectID is saved first and opened with "New_BehovsProvInDB". An
                    // existing reference that does not load leaves "New_BehovsMeld", and nothing
                    // is opened.
                    string s_evt = "New_BehovsMeld";

                    cRequirement behov = new cRequirement(formactiveconn);

                    string s_behovsref = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["behovsmelding_ref"].ToString();
                    if (s_behovsref.Length > 0)
                    {
                        behov.GetData(s_behovsref);
                        if (behov.DSObject.Tables["t09behovsmelding"].Rows.Count == 1)
                        {
                            s_evt = "Get";
                        }
                    }
                    else
                    {
                        behov.NewObject("0", "BEHOV", callingnode);
                        // The new requirement points back to this record through rel_bestref_k,
                        // using FormObjectID.
                        behov.DSObject.Tables["t09behovsmelding"].Rows[0]["rel_bestref_k"] = FormObjectID;
                        behov.DSObject.Tables["t09behovsmelding"].Rows[0].EndEdit();
                        formactiveconn.BeginTransaction();

                        s = behov.Save();
                        if (s != "OK")
                        {
                            throw new cDBException(s);
                        }
                        if (behov.DSObject.Tables["t09behovsmelding"].Rows.Count == 1)
                        {
                            s_evt = "New_BehovsProvInDB";
                        }
                        // The new requirement's id is kept so newevent_jteventfinished can store
                        // it in behovsmelding_ref when the node is added.
                        s_behov_chg = behov.ObjectID;
                        b_behov_chg = true;

                    }

                    if (s_evt == "Get" || s_evt == "New_BehovsProvInDB")
                    {
                        ArrayList al = new ArrayList();
                        DataRow dr = behov.DSObject.Tables["t09behovsmelding"].Rows[0];
                        cNodeType jtnode = new cNodeType(formactiveconn, dr, "t09behovsmelding");
                        // The node name is the order text, cut to 255 characters.
                        jtnode.NodeName = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["bestinfo_t"].ToString();
                        if (jtnode.NodeName.Length > 255)
                        {
                            jtnode.NodeName = jtnode.NodeName.Substring(0, 255);
                        }
                        al.Add(jtnode);
                        cJTEvent jte = new cJTEvent();
                        // The finished handler writes the requirement reference back and closes
                        // the parent form when the event was GenBestOrder.
                        jte.jteventfinished += new EventHandler(newevent_jteventfinished);
                        s_currentevent = s_evt;
                        b_behov_chg = true;
                        jte.PerformEvent(s_evt, al);
                    }
                }
                else if (s_event == "EMailToOrderer")
                {
                    SendOrderEMail();
                }
                else if (s_event == "AddArticle")
                {
                    // Opens the article value list filtered by the record's linked object for
                    // ANMODN and BESTORDER ("ALL" when there is none). For any other category it
                    // is filtered by FormObjectID. Each chosen article becomes a new line with its
                    // store, unit and the header's cost fields. Example: choosing three articles
                    // adds three lines.
                    string s_use = FormObjectID;
                    if (FormCategory == "ANMODN" || FormCategory == "BESTORDER")
                    {
                        //  Use book the delivery is linked to
                        if (dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["rel_objectid"].ToString().Length > 0)
                        {
                            s_use = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["rel_objectid"].ToString();
                        }
                        else
                        {
                            s_use = "ALL";
                        }
                    }
                    cJTObjectLOV jtform = new cJTObjectLOV(formactiveconn, "133", "RESDELLOV", s_use);
                    jtform.Text = cJTApplicationText.GetUserMessage("RESDELLOV");
                    jtform.ShowDialog();
                    if (jtform.DialogResult == DialogResult.OK)
                    {
                        if (jtform.SelectedNodes != null)
                        {
                            if (jtform.SelectedNodes.Count > 0)
                            {
                                if (dbval_object.DSObject.Tables["t09bestilling"].Rows.Count > 0)
                                {
                                    DataRow dr = dbval_object.DSObject.Tables["t09bestilling"].Rows[0];

                                    for (int i = 0; i < jtform.SelectedNodes.Count; i++)
                                    {
                                        DataRow drl = dbval_object.DSObject.Tables["t10bestillings_linje"].NewRow();
                                        drl["resdel_k"] = ((cNodeType)jtform.SelectedNodes[i]).NodeCode;
                                        drl["reslager_k"] = cArticle.GetArticleStore(formactiveconn, drl["resdel_k"].ToString());
                                        // The unit is read from t45reserve_del for the chosen
                                        // article code.
                                        drl["enh"] = HelpClasses.GetDBText("select enhet from t45reserve_del where resdel_k = '" + SqlText(drl["resdel_k"].ToString()) + "'");
                                        //  Copy from order line
                                        drl["rel_objectid"] = dr["rel_objectid"];
                                        drl["konto"] = dr["konto"];
                                        drl["kostnadssted"] = dr["kostnadssted"];
                                        // The header's kost_ansvarlig and kost_ansvarlig_firma go
                                        // into the line's person_k and firma_k.
                                        drl["person_k"] = dr["kost_ansvarlig"];
                                        drl["firma_k"] = dr["kost_ansvarlig_firma"];
                                        drl["prosj_ref"] = dr["prosj_ref"];
                                        dbval_object.DSObject.Tables["t10bestillings_linje"].Rows.Add(drl);
                                    }
                                }
                            }
                        }
                    }
                    jtform.Dispose();
                    jtform = null;
                }
                else if (s_event == "MoveToBestOrder")
                {
                    // Moves the selected request lines with MoveBestLine, then deletes them from
                    // the grid. AcceptChanges drops the pending deletions from
                    // t10bestillings_linje_anm, and b_unsaveddata marks the form as changed.
                    if (det_bestlines.SelectedRowsCount > 0)
                    {
                        int[] i_sel = det_bestlines.SelectRowsIndexes;
                        if (i_sel != null && i_sel.Length > 0)
                        {
                            int i_fdsind = det_bestlines.FocusedRowDSIndex;
                            ((cOrder)dbval_object).MoveBestLine(s_event, i_sel);
                            det_bestlines.ViewJTItem("DeleteRow");
                            dbval_object.DSObject.Tables["t10bestillings_linje_anm"].AcceptChanges();
                            b_unsaveddata = true;
                        }
                    }
                }
                else if (s_event == "Delete")
                {
                    // After order lines are deleted, each recorded link is looked up again among
                    // request lines. A match must be in status GOD or DELVIS, have no
                    // rel_bestref_k and no rel_indeks (or 0), match the recorded key, and belong
                    // to a request tied to this order through objekt_rel_tekst with reltype
                    // ANM_ORDER. Matches are copied into the local request-line table.
                    if (al_deletednodes != null && al_deletednodes.Count > 0)
                    {
                        for (int i = 0; i < al_deletednodes.Count; i++)
                        {
                            deletedlines dl = (deletedlines)al_deletednodes[i];
                            DataSet ds = new DataSet();
                            string s_bestref = dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["bestref_k"].ToString();
                            s = cRelTables.Select_t10bestillings_linje +
                                " where status in ('GOD','DELVIS') and rel_bestref_k is null and ("
                                + "rel_indeks is null or rel_indeks = 0) and bestref_k = '" + SqlText(dl.bestref_k)
                                + "' and indeks = " + SqlNumber(dl.indeks)
                                +" and bestref_k in (select kode_1 from objekt_rel_tekst where kode_2 = '"
                                + SqlText(s_bestref) + "' and reltype = 'ANM_ORDER')";
                            s = formactiveconn.GetDataSet(ref ds, "t10bestillings_linje_anm", s);
                            if (s != "OK")
                            {
                                throw new cDBException(s);
                            }
                            if(ds.Tables["t10bestillings_linje_anm"].Rows.Count > 0)
                            {
                                foreach(DataRow dr in ds.Tables["t10bestillings_linje_anm"].Rows)
                                {
                                    //  Copies to the deleted lines - the deleted lines sets the relation to null
                                    DataRow drnew = dbval_object.DSObject.Tables["t10bestillings_linje_anm"].NewRow();
                                    foreach (DataColumn dc in ds.Tables["t10bestillings_linje_anm"].Columns)
                                    {
                                        // Each column is copied by name, so the fetched table and
                                        // the local table must share column names.
                                        drnew[dc.ColumnName] = dr[dc.ColumnName];
                                    }
                                    dbval_object.DSObject.Tables["t10bestillings_linje_anm"].Rows.Add(drnew);
                                }
                            }
                        }
                    }
                }
                else if (s_event == "Print_Request" || s_event == "Print_Bestorder")
                {
                    // Builds a report node for the header, with NodeEvent "Request" or
                    // "Bestorder", and hands it to cJTDetailReportForm in Preview mode on the
                    // shared active connection.
                    DataRow dr = dbval_object.DSObject.Tables["t09bestilling"].Rows[0];
                    cNodeType jtnode = new cNodeType(formactiveconn, dr, "t09bestilling");
                    if (s_event == "Print_Request")
                    {
                        jtnode.NodeEvent = "Request";
                    }
                    else if (s_event == "Print_Bestorder")
                    {
                        jtnode.NodeEvent = "Bestorder";
                    }
                    ArrayList al = new ArrayList();
                    al.Add(jtnode);
                    cJTDetailReportForm jtrf = new cJTDetailReportForm(JTDBConn.cActiveConn.ActiveConn, al, "Preview", false);
                }
                else if (s_event.IndexOf("SetReceivedStatus") > -1)
                {
                    ((cOrder)dbval_object).SetReceivedStatus("Received");
                    b_unsaveddata = true;
                }
            }
            catch (cDBException e)
            {
                formactiveconn.Rollback();
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                formactiveconn.Rollback();
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Starts a transaction on the form connection before the base save. On success, the panel
        /// is reloaded and the agreement list is rebuilt, because lev_k or rel_avtale may have
        /// changed.
        /// </summary>
        public override bool Save()
        {
            formactiveconn.BeginTransaction();
            bool b = base.Save();
            if (b)
            {
                pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, FormObjectPropType);
                UpdateAvtaleCombo();
            }
            return b;
        }

        /// <summary>
        /// Panel updates carry an event type that is run through PerformEvent like a toolbar click.
        /// </summary>
        private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
        {
            PerformEvent(((cJTEventArgs)e).EventType);
        }

        /// <summary>
        /// Called when an event launched from the requirement branch of PerformEvent finishes. For
        /// any event type, the parent form is closed when the current event is GenBestOrder. On
        /// "NodeAdded", a pending requirement change is written into behovsmelding_ref, saved, and
        /// b_behov_chg is cleared. A failed save rolls back and shows the message.
        /// </summary>
        void newevent_jteventfinished(object sender, EventArgs e)
        {
            string s = "OK";
            try
            {
                cJTEventArgs je = (cJTEventArgs)e;
                if (je.EventType == "NodeAdded")
                {
                    if (s_currentevent == "GenBestOrder")
                    {
                        if (ParentForm != null)
                        {
                            ParentForm.Close();
                        }
                    }
                    if (b_behov_chg)
                    {
                        // This stores s_behov_chg, which holds the id of the requirement created
                        // in PerformEvent.
                        dbval_object.DSObject.Tables["t09bestilling"].Rows[0]["behovsmelding_ref"] = s_behov_chg;
                        dbval_object.DSObject.Tables["t09bestilling"].Rows[0].EndEdit();
                        s = dbval_object.Save();
                        if (s != "OK")
                        {
                            throw new cDBException(s);
                        }
                        b_behov_chg = false;
                    }
                }
                else
                {
                    if (s_currentevent == "GenBestOrder")
                    {
                        if (ParentForm != null)
                        {
                            ParentForm.Close();
                        }
                    }

                }
            }
            catch (cDBException ex)
            {
                formactiveconn.Rollback();
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                formactiveconn.Rollback();
                cUserMessage.ShowMessage(ex.Message);
            }

        }

        #region Dispose

        /// <summary>
        /// Detaches the handlers that SetDetPanel attached, checking each control for null, since
        /// grids missing from the panel were never assigned.
        /// </summary>
        protected void ReleaseDetPanel()
        {
            if (pan_detpanel != null)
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
                    txb_behov.ButtonClick -= new ButtonPressedEventHandler(txb_behov_ButtonClick);
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Detaches the handlers first, then lets the base class dispose the form.
            ReleaseDetPanel();
            base.Dispose(disposing);
        }

        #endregion
    }

}
