/*
 * Drives a form that creates, loads, edits, saves and checks out document and image records. It
 * works on the base form's dataset, reached both as FormDataSet and as dbval_object.DSObject, and
 * on the detail panel that the base class builds. The constructor reads the event string's prefix:
 * "New" checks privileges, picks a metatype and creates a row; "Get" loads an existing object;
 * "Search" only sets the metatype. It then calls SetDetPanel, which finds named controls on the
 * panel, wires their handlers and fills them through SetFields. Save wraps the base save in a
 * privilege check and a transaction, then reloads new objects and may send notification mail.
 * PerformEvent handles check-out, check-in and undo check-out against a file on disk and the
 * revision table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;
using DevExpress.XtraTab;

using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex {
    /// <summary>
    /// The form keeps references to controls that SetDetPanel finds on the generated detail panel
    /// by name. A field stays null when the panel has no control with that name, so most handlers
    /// test for null before use. The string and flag fields carry state between the constructor,
    /// Save, GetData and the check-out code.
    /// </summary>
    public class cDocForm : SeldaNex.cForm {
        /// <summary>
        /// Context menu for the form. mnu_doc_Popup clears it and rebuilds its items each time it
        /// opens.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip mnu_doc;
        private System.Windows.Forms.ToolStripMenuItem mnu_savetofile;
        /// <summary>
        /// Text box for interested parties, matched by the name INTERESSE. It shows person codes
        /// joined with ';' and is kept in step with the t251dokument_interessent table.
        /// </summary>
        private SeldaNex.cJTTextEdit txb_interessenter;
        private SeldaNex.cJTTextEdit txb_kopitil;
        /// <summary>
        /// Second copy-to box, matched by the name KOPI_TIL_INN. SaveCopyTo and SetFields write the
        /// same joined text into it as into txb_kopitil, and it shares txb_kopitil's handlers.
        /// </summary>
        private SeldaNex.cJTTextEdit txb_kopitil_mirr;
        private SeldaNex.cJTTextEdit txb_eksternref;
        private SeldaNex.cJTTextEdit txb_dokref;
        /// <summary>
        /// File name editor, found only when cStartData.eDOCS is "J". The EDOCS check box makes it
        /// read-only.
        /// </summary>
        private SeldaNex.cJTCodeTextEdit txb_dok_filnavn;
        /// <summary>
        /// Group that gets a direction radio group added in SetFields. grp_inn and grp_utg are
        /// shown or hidden from that direction value.
        /// </summary>
        private QuadaNix.cJTGroupControl grp_distident;
        private QuadaNix.cJTGroupControl grp_inn;
        private QuadaNix.cJTGroupControl grp_utg;
        private SeldaNex.cJTCheckEdit cb_checkout;
        /// <summary>
        /// Cached dok_filnavn of the loaded document row, set in GetData and GetOneRow. DocFileName
        /// exposes it.
        /// </summary>
        private string s_filename;
        /// <summary>
        /// Metatype of the current object. The constructor chooses it for new objects, GetData
        /// reads it from the row's metatype column, and SetDetPanel fills in a default when it is
        /// empty. It is copied into FormObjectVariant before the base panel and new-row calls.
        /// </summary>
        private string s_metatype;
        /// <summary>
        /// Category passed to the constructor. "D" is checked against the dokument update
        /// privilege, and every other value against the media privilege.
        /// </summary>
        private string s_cat;
        /// <summary>
        /// Event string that selected the constructor path. Save sets it to "Finished" after a
        /// template-based document has been checked out, so that branch does not run again.
        /// </summary>
        private string s_docevent;
        /// <summary>
        /// Revision tab page. When it is set, SetFields removes it or puts it back depending on
        /// whether the document has a stored file id.
        /// </summary>
        private SeldaNex.cJTXtraTabPage tabpage_revision;
        private SeldaNex.cJTXtraTabControl tab_control;
        /// <summary>
        /// Revision grid, matched by the name REVISIONS or REVISIONS_PHYSICAL. Its COLSTATUS column
        /// editor is hooked to track status edits.
        /// </summary>
        private QuadaNix.cJTDetailGridControl dgc_revisions;
        private QuadaNix.cJTDetailGridControl dgc_imagevar;
        /// <summary>
        /// Lookup editor of the revision status column. A changed value sets b_revisionHasChanged,
        /// which is one of the triggers for notification mail in Save.
        /// </summary>
        private SeldaNex.cJTRepositoryItemLookUpEditor comboboxStatus;
        private SeldaNex.cJTCheckEdit cb_edocs;
        /// <summary>
        /// Hent bildets ID
        /// </summary>
        public String ImageID {
            // Returns an empty string rather than null when no image id has been loaded, so
            // callers can test Length without a null check.
            get {
                if (s_image_id == null) {
                    return "";
                } else {
                    return s_image_id;
                }
            }
        }
        /// <summary>
        /// Hent filnavn fra database
        /// </summary>
        public String DocFileName {
            // Returns an empty string when no file name has been loaded yet.
            get {
                if (s_filename == null) {
                    return "";
                } else {
                    return s_filename;
                }
            }
        }
        /// <summary>
        /// Designer component container. Dispose releases it when it has been created.
        /// </summary>
        private System.ComponentModel.Container components = null;
        
        //variable som holder rede på et midlertidig objekt som brukes til å lage et nytt dokument
        private string s_fromtempobj = "";
        /// <summary>
        /// True from the moment the constructor has created a new object until a save succeeds.
        /// AddNewVariant refuses to add image variants while it is true.
        /// </summary>
        private bool b_newobjectNotSaved = false;
        /// <summary>
        /// Set when a revision status value is edited, and reset by the constructor and by GetData.
        /// Save combines it with the changed-object result to decide on notification mail.
        /// </summary>
        private bool b_revisionHasChanged = false;
        /// <summary>
        /// Position used to put the revision tab back. The value -1, or any value outside the
        /// current page count, makes SetFields append the tab at the end.
        /// </summary>
        private int i_revtab_index = -1; 

        /// <summary>
        /// Constructor that runs no setup of its own; controls, data, panel and menu are set up
        /// only by the four-argument constructor.
        /// </summary>
        public cDocForm(JTDBConn.cDBConn conn) {
        }

        /// <summary>
        ///       public constructor
        /// </summary>
        public cDocForm(JTDBConn.cDBConn conn, WELDEBEX.cNodeType jtnode, string s_category, string s_doce)
            : base(conn, jtnode, s_category, s_doce) {

            string s_msg = "OK";
            try {
                // The event and category are stored before InitializeComponent, because the
                // branches below and SetDetPanel read them.
                s_docevent = s_doce;
                b_revisionHasChanged = false;
                s_cat = s_category;
                InitializeComponent();

                // An event string shorter than three characters makes Substring throw here. The
                // general catch then reports the exception and disposes the form.
                if (s_docevent.Substring(0, 3) == "New") {
                    // New objects need update privilege: "D" is checked against dokument and every
                    // other category against media. A missing privilege shows NOTPRIV and throws
                    // NoPrivilegies, which the catch turns into a rollback, disposal and
                    // CancelFormShow.
                    if (s_cat == "D") {
                        if (!cStartData.CheckUpdatePriv("dokument")) {
                            cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
                            throw new Exception("NoPrivilegies");
                        }
                    } else {
                        if (!cStartData.CheckUpdatePriv("media")) {
                            cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
                            throw new Exception("NoPrivilegies");
                        }
                    }
                    // Object type and metatype come from the event. The four plain document events
                    // give STD/DOCUMENT and New_DocDBNonE gives PHYSICAL/DOCUMENT. Any other New
                    // event is treated as an image, with the configured default metatype or BILDE
                    // when none is configured.
                    string s_objecttype = "IMAGE";
                    if (s_docevent == "New_Doc" || s_docevent == "New_DocDB" || s_docevent == "New_DocLink" || s_docevent == "New_DocFromTemplate") {
                        s_metatype = "STD";
                        s_objecttype = "DOCUMENT";
                    } else if (s_docevent == "New_DocDBNonE") {
                        s_metatype = "PHYSICAL";
                        s_objecttype = "DOCUMENT";
                    } else {
                        if (cStartData.DefaultMetatype != null && cStartData.DefaultMetatype.Length > 0) {
                            s_metatype = cStartData.DefaultMetatype;
                        } else {
                            s_metatype = "BILDE";
                        }
                    }

                    string s_newobj = "OK";
                    // Physical documents and template-based documents are created only in the
                    // local dataset. NewData adds the row, and AddNewNonEDoc opens a transaction
                    // and presets fields, so nothing is written until Save.
                    if (s_metatype == "PHYSICAL") {
                        NewData(FormCategory, FormObjectID);
                        s_newobj = AddNewNonEDoc(s_docevent);
                    }else if(s_docevent == "New_DocFromTemplate") {
                        // The template's node code is kept only when the node has one. Save then
                        // checks the new document out from it.
                        if(jtnode.NodeCode != null && jtnode.NodeCode.Length > 0) {
                            s_fromtempobj = jtnode.NodeCode;
                        }
                        NewData(FormCategory, FormObjectID);
                        s_newobj = AddNewNonEDoc(s_docevent);
                        
                    } else {
                        // Other new objects are written at once by cJTSaveDocObject, which returns
                        // the saved nodes. The first node's code is then loaded with GetData.
                        // b_unsaveddata is set beforehand, so a failed load shows DATANOTINSERTED.
                        cJTSaveDocObject savedoc = new cJTSaveDocObject(conn, true);
                        int i_objkode = 0;
                        s_msg = savedoc.SaveNewDocObject(s_metatype, 0, ref i_objkode, s_objecttype, s_docevent);
                        // A non-OK save message becomes a cDBException, which the first catch
                        // shows while leaving the form alive.
                        if (s_msg != "OK") {
                            throw new cDBException(s_msg);
                        }
                        System.Collections.ArrayList al = savedoc.SavedDocObjects;
                        // An empty or null list of saved objects throws "Cancel", which rolls back
                        // and stops the form from showing.
                        if (al != null && al.Count > 0) {
                            b_unsaveddata = true;
                            if (!GetData(((cNodeType)al[0]).NodeCode)) {
                                throw new Exception("DataNotFound");
                            }
                        } else {
                            throw new Exception("Cancel");
                        }
                    }
                    // A non-OK result from AddNewNonEDoc is rethrown so the catch below can match
                    // its text.
                    if (s_newobj != "OK") {
                        throw new Exception(s_newobj);
                    }
                    // Every New path that gets this far leaves an object that has not yet been
                    // saved through this form.
                    b_newobjectNotSaved = true;

                } else if (s_docevent.Substring(0, 3) == "Get") {
                    // GetUnSaved loads the object but flags its data as unsaved; every other Get
                    // event loads it as clean data.
                    if (s_docevent == "GetUnSaved") {
                        b_unsaveddata = true;
                    } else {
                        b_unsaveddata = false;
                    }
                    // A failed load throws DataNotFound, which the catch handles by marking the
                    // detail type EMPTY and disposing the form.
                    if (!GetData(FormObjectID)) {
                        throw new Exception("DataNotFound");
                    }
                } else if (s_docevent.Length > 5 && s_docevent.Substring(0, 6) == "Search") {
                    s_metatype = "SEARCH";
                }
                // If the panel cannot be built the form is disposed, but the menu below is still
                // created.
                if (!SetDetPanel()) {
                    this.Dispose();
                }
                // The menu is created after the panel. Its Opening handler decides its items each
                // time it is shown.
                mnu_doc = new System.Windows.Forms.ContextMenuStrip();
                this.ContextMenuStrip = mnu_doc;
                mnu_doc.Opening += new System.ComponentModel.CancelEventHandler(mnu_doc_Popup);
            } catch (cDBException objexp) {
                cUserMessage.ShowMessage(objexp.JTMessage);
            } catch (Exception errexp) {
                // Exceptions are routed by their message text. FileNotFound rolls back and
                // disposes. NoPrivilegies and Cancel also set CancelFormShow so the caller does
                // not show the form.
                if (errexp.Message == "FileNotFound") {
                    formactiveconn.Rollback();
                    this.Dispose();
                } else if (errexp.Message == "DataNotFound") {
                    DetailType = "EMPTY";
                    // The DATANOTINSERTED message appears only when b_unsaveddata is true, that is
                    // after the new-object path or a GetUnSaved load.
                    if (b_unsaveddata) {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DATANOTINSERTED"), cStartData.JTFormTitle);
                    }
                    this.Dispose();
                } else if (errexp.Message == "ExistingFile") {
                } else if (errexp.Message == "NoPrivilegies" || errexp.Message == "Cancel") {
                    formactiveconn.Rollback();
                    this.Dispose();
                    CancelFormShow = true;
                } else if (errexp.Message == "NOVALUE") {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOVALUEINFIELD"), cStartData.JTFormTitle);
                    this.Dispose();
                    CancelFormShow = true;
                } else if (errexp.Message == "EXISTS") {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DOCEXISTS"), cStartData.JTFormTitle);
                    this.Dispose();
                    CancelFormShow = true;
                } else {
                    cUserMessage.ExceptionHandling(errexp);
                    this.Dispose();
                }
            }
        }

        private void mnu_savetofile_Click(object sender, EventArgs e) {
            // The "save image variant" menu item goes through the same path as the image-variant
            // toolbar button.
            AddNewVariant();
        }

        /// <summary>
        /// Lag et nytt dokumentobjekt
        /// </summary>
        /// <param name="scat">Objektkategori</param>
        /// <param name="scode">Objektkode</param>
        public override void NewData(string scat, string scode) {
            try {
                // The row count is taken before and after base.NewData to find out whether a row
                // was added. For example, 0 before and 1 after passes, and the metatype is written
                // to row 0. An unchanged count means the base call added nothing, and
                // DBE_NEWOBJECTFAILED is shown.
                int i_count = FormDataSet.Tables["t110dok_dokument"].Rows.Count;
                base.NewData(scat, scode);
                // FormObjectVariant is set after the base call, so the new row and the panel both
                // use the metatype chosen by the constructor.
                FormObjectVariant = s_metatype;
                int i_ncount = FormDataSet.Tables["t110dok_dokument"].Rows.Count;
                if (i_ncount == i_count) {
                    throw new cDBException("DBE_NEWOBJECTFAILED");
                }
                // The new row is taken to be the last row of the object table.
                FormDataSet.Tables["t110dok_dokument"].Rows[i_ncount - 1]["metatype"] = s_metatype;
            } catch (cDBException jte) {
                cUserMessage.ShowMessage(jte.JTMessage);
            }
        }

        /// <summary>
        /// Metadata er endret
        /// </summary>
        /// <param name="s_event">Hendelse</param>
        public void MetaData(string s_event) {
            // Copies values between unbound panel controls and the doc_variant table. Each
            // control's Tag is a cControl: DetValue names the metatype to match, and FieldName
            // names the column. The "Save" event writes control text into every matching row.
            // Events that do not start with "Get" read the rows back into the control. Get events
            // leave controls as they are.
            try {
                System.Collections.ArrayList ar_rows = new System.Collections.ArrayList();
                // The text NULL starts the previous-metatype comparison, so the first tagged
                // control triggers a scan unless its DetValue is literally NULL.
                string s_metadatavar = "NULL";
                if (pan_detpanel.PanTabControl != null) {
                    // Only the first child of each tab page is searched, so controls are expected
                    // to sit inside one container per page.
                    foreach (System.Windows.Forms.Control oc in pan_detpanel.PanTabControl.Controls) {
                        if (oc.Controls.Count > 0) {
                            int i_nocon = oc.Controls[0].Controls.Count;
                            for (int i_k = 0; i_k < i_nocon; i_k++) {

                                // Bound controls are skipped because data binding already keeps
                                // them in step with the dataset.
                                if (oc.Controls[0].Controls[i_k].DataBindings.Count == 0) {
                                    if (oc.Controls[0].Controls[i_k].Tag != null) {
                                        // A control with the same metatype as the one before skips
                                        // the scan and reuses the rows found for that metatype.
                                        if (s_metadatavar != ((cControl)oc.Controls[0].Controls[i_k].Tag).DetValue.ToString()) {
                                            // The list of matching row indexes is rebuilt whenever
                                            // the metatype changes. For example, if rows 2 and 5
                                            // of doc_variant have the control's metatype, the list
                                            // holds 2 and 5.
                                            ar_rows.Clear();
                                            s_metadatavar = ((cControl)oc.Controls[0].Controls[i_k].Tag).DetValue.ToString();
                                            int i_index = 0;
                                            foreach (System.Data.DataRow dr in FormDataSet.Tables["doc_variant"].Rows) {
                                                if (dr["metatype"].ToString() == ((cControl)oc.Controls[0].Controls[i_k].Tag).DetValue.ToString()) {
                                                    s_metadatavar = ((cControl)oc.Controls[0].Controls[i_k].Tag).DetValue.ToString();
                                                    ar_rows.Add(i_index);
                                                }
                                                i_index++;
                                            }
                                        }
                                        if (ar_rows.Count > 0) {
                                            // When saving, a value is assigned only where the text
                                            // differs from the stored value, so rows that already
                                            // match are not touched.
                                            if (s_event == "Save") {
                                                for (int i_cntrow = 0; i_cntrow < ar_rows.Count; i_cntrow++) {
                                                    if (FormDataSet.Tables["doc_variant"].Rows[Convert.ToInt32(ar_rows[i_cntrow])][((cControl)oc.Controls[0].Controls[i_k].Tag).FieldName.ToString()].ToString() != oc.Controls[0].Controls[i_k].Text) {
                                                        FormDataSet.Tables["doc_variant"].Rows[Convert.ToInt32(ar_rows[i_cntrow])][((cControl)oc.Controls[0].Controls[i_k].Tag).FieldName.ToString()] = oc.Controls[0].Controls[i_k].Text;
                                                    }
                                                }
                                            } else {
                                                // When loading, each matching row is written into
                                                // the control in turn. With rows 2 and 5 matching,
                                                // the control ends up showing row 5's value. An
                                                // event shorter than three characters throws in
                                                // Substring, and the catch reports it.
                                                if (s_event.Substring(0, 3) != "Get") {
                                                    for (int i_cntrow = 0; i_cntrow < ar_rows.Count; i_cntrow++) {
                                                        oc.Controls[0].Controls[i_k].Text = FormDataSet.Tables["doc_variant"].Rows[Convert.ToInt32(ar_rows[i_cntrow])][((cControl)oc.Controls[0].Controls[i_k].Tag).FieldName.ToString()].ToString();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            } catch (Exception errexp) {
                cUserMessage.ExceptionHandling(errexp);
            }
        }

        /// <summary>
        /// CheckOutDocument and PerformEvent call this override to find out whether pending edits
        /// should be saved. They act on the returned "Save", "Cancel" or "Reset".
        /// </summary>
        public override string SaveChanges() {
            return base.SaveChanges(); //IMPORTANT: Must have this one instead of base.SaveChanges(false) for GetUnsaved event...
        }

        /// <summary>
        /// Save the object
        /// </summary>
        /// <returns>True if save is successfull</returns>
        public override bool Save() {            
            // Image objects ("I") need the media privilege, and "D" and "DOKMAL" need the dokument
            // privilege. Any other category, or a missing privilege, shows NOTPRIV and returns
            // false without starting a transaction.
            if ((cStartData.CheckUpdatePriv("media") && FormCategory == "I") || (cStartData.CheckUpdatePriv("dokument") && (FormCategory == "D" || FormCategory == "DOKMAL"))) {
                formactiveconn.BeginTransaction();
                // The form mode is read before SaveChanges(false) and again before base.Save. Both
                // reads happen before the base save runs, so a new object is still recognised as
                // new afterwards.
                string s_currstatus = s_formmode;
                bool b_objchanged = false;
                // SaveChanges(false) returning "Save" means the object had edits. This is recorded
                // before base.Save, which is what stores those edits.
                if (base.SaveChanges(false) == "Save") {
                    b_objchanged = true;
                }
                bool b_new = false;
                if (s_formmode == "New") {
                    b_new = true;
                }
                bool b_result = base.Save();
                if (b_result) {
                    // Notification mail is offered only after a successful save that changed the
                    // object or a revision status, and only for the two customer IDs listed.
                    if ((b_objchanged || b_revisionHasChanged) && (cStartData.CustomerID == "2001" || cStartData.CustomerID == "1000")) {
                        SendNotificationEmail();
                    }
                    // A new object is reloaded from the database after saving, so the form holds
                    // the stored row rather than the locally created one.
                    if (b_new) {
                        ClearDataSet();
                        GetData(FormObjectID);
                    }
                    if (s_currstatus == "New") {
                        pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, FormObjectPropType);
                    }
                    b_newobjectNotSaved = false;
                }
                // Only after the first successful save of a template-based document: s_docevent
                // becomes "Finished" before CheckOutDocument runs. CheckOutDocument calls Save
                // itself, and the nested calls then skip this branch instead of checking out
                // again.
                if (b_result && s_docevent == "New_DocFromTemplate" && s_fromtempobj.Length > 0) {
                    System.Data.DataRow dr_current = null;
                    if (dbval_object.DSObject.Tables["t110dok_dokument"].Rows.Count > 0) {
                        dr_current = dbval_object.DSObject.Tables["t110dok_dokument"].Rows[0];
                    }
                    if (dr_current != null) {
                        s_docevent = "Finished";
                        CheckOutDocument(dr_current, s_fromtempobj);
                    }
                }

                return b_result;
            } else {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
            }
            return false;
        }

        /// <summary>
        /// Bygg detaljpanelet
        /// </summary>
        /// <returns>True hvis operasjonen er vellykket</returns>
        protected override bool SetDetPanel() {
            // With no metatype known, images use the configured default metatype and every other
            // category uses STD. The value becomes FormObjectVariant before the base class builds
            // the panel.
            if (s_metatype == null || s_metatype.Length == 0) {
                if (FormCategory == "I") {
                    s_metatype = cStartData.DefaultMetatype;
                } else {
                    s_metatype = "STD";
                }
            }
            FormObjectVariant = s_metatype;
            // Controls are looked up and handlers attached only when the base class built the
            // panel. SetFields still runs when it did not.
            bool b_setpanel = base.SetDetPanel();
            if (b_setpanel) {
                pan_detpanel.jtdetpaneldataupdated += new System.EventHandler(pan_detpanel_jtdetpaneldataupdated);
                this.Controls.Add(pan_detpanel);

                if (pan_detpanel.PanTabControl != null) {
                    // The panel's tab count is refreshed from its tab control, and that control is
                    // kept so SetFields can remove or insert the revision page.
                    pan_detpanel.NoOfTabs = pan_detpanel.PanTabControl.Controls.Count;
                    tab_control = (cJTXtraTabControl)pan_detpanel.PanTabControl;
                    for (int i_tabpage = 0; i_tabpage < tab_control.TabPages.Count; i_tabpage++) {
                        cJTXtraTabPage tabpage = (cJTXtraTabPage)tab_control.TabPages[i_tabpage];
                        if (tabpage.Name.ToUpper() == "TAB_REV") {
                        }
                    }
                }

                // Groups are matched by upper-cased name, so the names in the panel definition are
                // not case-sensitive. Groups that are not present leave their fields null.
                if (pan_detpanel.Groups != null) {
                    for (int i_k = 0; i_k < pan_detpanel.Groups.Count; i_k++) {
                        if (pan_detpanel.Groups[i_k].Name.ToUpper() == "GRP_DISTIDENT") {
                            grp_distident = (cJTGroupControl)pan_detpanel.Groups[i_k];
                        } else if (pan_detpanel.Groups[i_k].Name.ToUpper() == "GRP_DIST_UT") {
                            grp_utg = (cJTGroupControl)pan_detpanel.Groups[i_k];
                        } else if (pan_detpanel.Groups[i_k].Name.ToUpper() == "GRP_DIST_INN") {
                            grp_inn = (cJTGroupControl)pan_detpanel.Groups[i_k];
                        }
                    }
                }

                // The EDOCS check box controls the read-only state of the file fields. UTSJEKKET
                // gets check-out handlers attached.
                if (pan_detpanel.CheckEdits != null) {
                    for (int i_k = 0; i_k < pan_detpanel.CheckEdits.Count; i_k++) {
                        if (pan_detpanel.CheckEdits[i_k].Name.ToUpper() == "EDOCS") {
                            cb_edocs = (cJTCheckEdit)pan_detpanel.CheckEdits[i_k];
                            cb_edocs.CheckedChanged +=new EventHandler(cb_edocs_CheckedChanged);
                        }
                        if (pan_detpanel.CheckEdits[i_k].Name.ToUpper() == "UTSJEKKET") {
                            cb_checkout = (cJTCheckEdit)pan_detpanel.CheckEdits[i_k];
                            cb_checkout.CheckedChanged += new System.EventHandler(cb_checkout_CheckedChanged);
                            cb_checkout.EditValueChanging +=new ChangingEventHandler(cb_checkout_EditValueChanging);
                        }
                    }
                }

                // The interested-party and copy-to boxes are made editable and given Validating
                // and DoubleClick handlers. KOPI_TIL and KOPI_TIL_INN share handlers, so editing
                // either one rewrites both.
                if (pan_detpanel.TextControlsVal != null) {
                    for (int i_k = 0; i_k < pan_detpanel.TextControlsVal.Count; i_k++) {
                        if (pan_detpanel.TextControlsVal[i_k].Name.ToUpper() == "INTERESSE") {
                            txb_interessenter = (cJTTextEdit)pan_detpanel.TextControlsVal[i_k];
                            txb_interessenter.Properties.ReadOnly = false;
                            txb_interessenter.Validating += new System.ComponentModel.CancelEventHandler(txb_interessenter_Validating);
                            txb_interessenter.DoubleClick += new System.EventHandler(txb_interessenter_DoubleClick);
                        } else if (pan_detpanel.TextControlsVal[i_k].Name.ToUpper() == "KOPI_TIL") {
                            txb_kopitil = (cJTTextEdit)pan_detpanel.TextControlsVal[i_k];
                            txb_kopitil.Properties.ReadOnly = false;
                            txb_kopitil.Validating += new System.ComponentModel.CancelEventHandler(txb_kopitil_Validating);
                            txb_kopitil.DoubleClick += new System.EventHandler(txb_kopitil_DoubleClick);
                        } else if (pan_detpanel.TextControlsVal[i_k].Name.ToUpper() == "KOPI_TIL_INN") {
                            txb_kopitil_mirr = (cJTTextEdit)pan_detpanel.TextControlsVal[i_k];
                            txb_kopitil_mirr.Properties.ReadOnly = false;
                            txb_kopitil_mirr.Validating += new System.ComponentModel.CancelEventHandler(txb_kopitil_Validating);
                            txb_kopitil_mirr.DoubleClick += new System.EventHandler(txb_kopitil_DoubleClick);
                        } else if (pan_detpanel.TextControlsVal[i_k].Name.ToUpper() == "DOK_REF") {
                            txb_dokref = (cJTTextEdit)pan_detpanel.TextControlsVal[i_k];
                        }

                        // The external reference box is taken only when cStartData.eDOCS is "J".
                        // Without that setting it stays null.
                        if (cStartData.eDOCS == "J") {
                            if (pan_detpanel.TextControlsVal[i_k].Name.ToUpper() == "EKSTERN_REF") {
                                txb_eksternref = (cJTTextEdit)pan_detpanel.TextControlsVal[i_k];
                            }

                        }
                    }
                }

                if (pan_detpanel.ButtonEdits != null) {
                    for (int i_k = 0; i_k < pan_detpanel.ButtonEdits.Count; i_k++) {
                        if (cStartData.eDOCS == "J") {
                            if (pan_detpanel.ButtonEdits[i_k].Name.ToUpper() == "DOK_FILNAVN") {
                                txb_dok_filnavn = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i_k];
                            }

                        }
                    }
                }
                if (pan_detpanel.ListGrids != null) {
                    for (int i_k = 0; i_k < pan_detpanel.ListGrids.Count; i_k++) {
                        // Both names select the revision grid. Its COLSTATUS column editor is
                        // hooked so that status edits mark the revision as changed.
                        if (pan_detpanel.ListGrids[i_k].Name.ToUpper() == "REVISIONS" || pan_detpanel.ListGrids[i_k].Name.ToUpper() == "REVISIONS_PHYSICAL") {
                            dgc_revisions = (cJTDetailGridControl)pan_detpanel.ListGrids[i_k];
                            for (int i_gc = 0; i_gc < ((DevExpress.XtraGrid.Views.Grid.GridView)dgc_revisions.MainView).Columns.Count; i_gc++) {
                                if (((DevExpress.XtraGrid.Views.Grid.GridView)dgc_revisions.MainView).Columns[i_gc].Name.ToUpper() == "COLSTATUS") {
                                    GridColumn gc = ((DevExpress.XtraGrid.Views.Grid.GridView)dgc_revisions.MainView).Columns[i_gc];
                                    comboboxStatus = (cJTRepositoryItemLookUpEditor)gc.ColumnEdit;
                                    comboboxStatus.EditValueChanged += new EventHandler(comboboxStatus_EditValueChanged);
                                }
                            }
                        } else if (pan_detpanel.ListGrids[i_k].Name.ToUpper() == "IMAGE_VAR") {
                            dgc_imagevar = (cJTDetailGridControl)pan_detpanel.ListGrids[i_k];
                            dgc_imagevar.jttoolbarclicked += new System.EventHandler(dgc_imagevar_jttoolbarclicked);
                        } else if (pan_detpanel.ListGrids[i_k].Name.ToUpper().EndsWith("MOTTAKERE")) {
                            ((cJTDetailGridControl)pan_detpanel.ListGrids[i_k]).jttoolbarclicked += new System.EventHandler(cDocForm_jttoolbarclicked);
                        }
                    }
                }
            }
            // SetFields fills the found controls from the dataset. Each of its sections checks the
            // control it needs, so a panel without those controls is left unchanged.
            SetFields();
            return b_setpanel;
        }

        /// <summary>
        /// Checks out the loaded document to the user's check-out folder. Write privilege ("skriv")
        /// on the object is required, and pending edits are saved first. For a template-based
        /// document the single temporary revision is deleted. The file is then written and the row
        /// is marked CO with path, user and time. The result is "OK" or an error message.
        /// </summary>
        private string CheckOutDocument(DataRow dr, string s_fromtemplate) {
            string s_result = "OK";
            try {
                // The privilege check uses the first document row's objectid, while the check-out
                // fields below are written to the row passed in.
                string s_objectid = dbval_object.DSObject.Tables["t110dok_dokument"].Rows[0]["objectid"].ToString();
                bool b_result = cDocument.CheckDocPriv(formactiveconn, s_objectid, "skriv");
                if (b_result) {
                    //save data first
                    string s_event = SaveChanges();
                    // "Save" saves first and "Cancel" or "Reset" aborts. Any other answer carries
                    // on without saving.
                    if (s_event == "Save") {
                        Save();
                    } else if (s_event == "Cancel" || s_event == "Reset") {
                        throw new cDBException(s_event);
                    }
                    //delete temporary revision 0 if created template
                    if (s_fromtemplate != null && s_fromtemplate.Length > 0) {
                        // The revision row is deleted only when exactly one exists. A
                        // template-based document has just the temporary revision 0 at this point.
                        if(dbval_object.DSObject.Tables["t250dok_revisjon"] != null && dbval_object.DSObject.Tables["t250dok_revisjon"].Rows.Count == 1) {
                            dbval_object.DSObject.Tables["t250dok_revisjon"].Rows[0].Delete();
                            Save();
                        }
                        
                    }
                    // A document already marked CO only gets a message, and the method still
                    // returns "OK".
                    if (dr["statuskode"].ToString() == "CO") {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ALREADYCHECKEDOUT"));
                        
                    } else {
                        string s_chkoutpath = "";
                        // The user id is embedded in the SQL with its single quotes doubled, so a
                        // name containing an apostrophe stays inside the string literal.
                        s_result = formactiveconn.GetText("select dok_sjekkut_sti from t11bruker where brukerid = '" + cStartData.JTUser.Replace("'", "''") + "'", ref s_chkoutpath);
                        if (s_result != "OK") {
                            throw new cDBException(s_result);
                        }
                        // With no stored folder, the user picks one, and it is saved on the user's
                        // row for next time. Cancelling the dialog leaves the path empty, so
                        // nothing is checked out and "OK" is returned.
                        if (s_chkoutpath.Length == 0) {
                            //fant ingen eksisterende sjekk-ut-sti på brukeren!
                            
                            System.Windows.Forms.FolderBrowserDialog dialog = new FolderBrowserDialog();
                            if (dialog.ShowDialog() == DialogResult.OK) {
                                s_chkoutpath = dialog.SelectedPath;
                            }
                            if (s_chkoutpath.Length > 0) {
                                //Lagre valgt direktory som sjekk ut sti på bruker!
                                string updstm = "update t11bruker set dok_sjekkut_sti = '" + s_chkoutpath.Replace("'", "''") + "' where brukerid = '" + cStartData.JTUser.Replace("'", "''") + "'";
                                int i_result = 0;
                                formactiveconn.NewNonQueryCommand(updstm);
                                s_result = formactiveconn.ExecuteNonQuerySQL(ref i_result);
                                if (s_result != "OK") {
                                    throw new cDBException(s_result);
                                }
                            }
                        }
                        if (s_chkoutpath.Length > 0) {
                            string s_rowobjectid = dr["objectid"].ToString();
                            // The written file's full path is stored in utsjekket_til. CheckIn and
                            // UndoCheckOut later read that path back to find the file.
                            string fullName =cShowDocument.SaveAndShowDocObject(formactiveconn, s_rowobjectid, true, true, false, s_chkoutpath, s_fromtemplate, false, 0);
                            dr["statuskode"] = "CO";
                            dr["utsjekket_til"] = fullName;
                            dr["utsjekket_av"] = cStartData.JTUser;
                            dr["utsjekket_dato"] = System.DateTime.Now;
                            // This save stores the CO marking so the document shows as checked
                            // out.
                            Save(); //save to update and show readonly
                        }
                    }
                    
                } else {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                }
               
            } catch (cDBException dbe) {
                // Errors are returned as text. PerformEvent compares that text with "Cancel" to
                // stay silent when the user cancelled the save prompt.
                s_result = dbe.JTMessage;
            } catch (Exception exe) {
                s_result = exe.Message;
            }
            return s_result;
        }

        /// <summary>
        /// Runs CheckOut, CheckIn or UndoCheckOut against the first row of t110dok_dokument. Other
        /// event names, or an empty table, do nothing.
        /// </summary>
        public override void PerformEvent(string s_event) {
            string s_msg = "OK";
            try {
                System.Data.DataRow dr_current = null;
                if (dbval_object.DSObject.Tables["t110dok_dokument"].Rows.Count > 0) {
                    dr_current = dbval_object.DSObject.Tables["t110dok_dokument"].Rows[0];
                }
                if (dr_current != null) {
                    if (s_event == "CheckOut") {
                       s_msg = CheckOutDocument(dr_current, "");
                        if (s_msg != "OK") {
                            throw new cDBException(s_msg);
                        }
                    } else if (s_event == "CheckIn") {
                        // Check-in requires the row to be CO and checked out by the current user,
                        // and the file must still exist at utsjekket_til. The file's content is
                        // stored as new database text, and a new approved revision is added. The
                        // check-out fields are then cleared, the form is saved and the local file
                        // is made read-only.
                        if (dr_current["statuskode"].ToString() == "CO") {
                             string s_chkoutfil = dr_current["utsjekket_til"].ToString();
                            string s_chkoutav = dr_current["utsjekket_av"].ToString();
                            
                            if(s_chkoutav != cStartData.JTUser) {
                                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CHECKEDOUTOTHER"));
                                return;
                            }
                            if (s_chkoutfil.Length > 0 && System.IO.File.Exists(s_chkoutfil)) {
                                //Lagre først endringer i arkivet?
                                string s_savefirst = SaveChanges();
                                if (s_savefirst == "Save") {
                                    Save();
                                } else if (s_savefirst == "Cancel" || s_savefirst == "Reset") {
                                    throw new cDBException(s_savefirst);
                                }
                                int i_dbtextid = -1;
                                // InsertDBText returns the new text id through i_dbtextid, and
                                // that id becomes the revision's doc_id.
                                s_msg = cDBDoc.InsertDBText(formactiveconn, ref i_dbtextid, s_chkoutfil);
                                if (s_msg != "OK") {
                                    throw new cDBException(s_msg);
                                }

                                System.Data.DataTable dtrev = dbval_object.DSObject.Tables["t250dok_revisjon"]; //Få tak i de andre revisjonene som eksisterer hittil
                                // The new revision number is the highest existing rev plus one,
                                // with empty rev values skipped. For example, revisions 1 and 3
                                // give 4, and no revisions give 1.
                                int i_revmax = 0;
                                foreach(System.Data.DataRow dr_rev in dtrev.Rows) {
                                    if(dr_rev["rev"].ToString().Length > 0) {
                                        int i_revno = Convert.ToInt32(dr_rev["rev"]);
                                        if(i_revno > i_revmax) {
                                            i_revmax = i_revno;
                                        }
                                    }
                                }
                                i_revmax = i_revmax + 1;
                                System.Data.DataRow dr_new = dtrev.NewRow();
                                dr_new["dok_objectid"] = dr_current["objectid"];
                                dr_new["rev"] = i_revmax;
                                dr_new["dok_filnavn"] = s_chkoutfil;
                                dr_new["doc_id"] = i_dbtextid;
                                dr_new["reg_dato"] = System.DateTime.Today;
                                dr_new["reg_av"] = cStartData.JTUser;
                                // The new revision is registered and approved by the current user
                                // on today's date with status "O". AddDocumentRevision requires
                                // that status on the latest revision before it adds another.
                                dr_new["godkjent_dato"] = System.DateTime.Today;
                                dr_new["godkjent_av"] = cStartData.JTUser;
                                dr_new["status"] = "O";

                                dtrev.Rows.Add(dr_new);

                                // Clearing all four check-out fields to DBNull returns the
                                // document to the checked-in state.
                                dr_current["statuskode"] = System.DBNull.Value;
                                dr_current["utsjekket_til"] = System.DBNull.Value;
                                dr_current["utsjekket_av"] = System.DBNull.Value;
                                dr_current["utsjekket_dato"] = System.DBNull.Value;
                                
                                Save(); //save again to update and show readonly
                                // The read-only flag is OR'ed into the file's existing attributes,
                                // so its other attributes are kept.
                                System.IO.File.SetAttributes(s_chkoutfil, System.IO.File.GetAttributes(s_chkoutfil) | System.IO.FileAttributes.ReadOnly);
                            } else {
                                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CANNOTFINDCHECKEDOUTFILE"));
                            }
                        } else {
                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTCHECKEDOUT"));
                        }
                    } else if (s_event == "UndoCheckOut") {
                        // Undo check-out has the same CO and owner checks as check-in and also
                        // saves pending edits. It then clears the check-out fields without adding
                        // a revision. The local file is kept and set read-only when it exists.
                        if (dr_current["statuskode"].ToString() == "CO") {
                            string s_chkoutfil = dr_current["utsjekket_til"].ToString();
                            string s_chkoutav = dr_current["utsjekket_av"].ToString();

                            if (s_chkoutav != cStartData.JTUser) {
                                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CHECKEDOUTOTHER"));
                                return;
                            } else {
                                string s_savefirst = SaveChanges();
                                if (s_savefirst == "Save") {
                                    Save();
                                } else if (s_savefirst == "Cancel" || s_savefirst == "Reset") {
                                    throw new cDBException(s_savefirst);
                                }

                                dr_current["statuskode"] = System.DBNull.Value;
                                dr_current["utsjekket_til"] = System.DBNull.Value;
                                dr_current["utsjekket_av"] = System.DBNull.Value;
                                dr_current["utsjekket_dato"] = System.DBNull.Value;

                                Save(); //save again to update and show readonly
                                if (s_chkoutfil.Length > 0 && System.IO.File.Exists(s_chkoutfil)) {
                                    System.IO.File.SetAttributes(s_chkoutfil, System.IO.File.GetAttributes(s_chkoutfil) | System.IO.FileAttributes.ReadOnly);
                                }
                            }
                        } else {
                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTCHECKEDOUT"));
                        }
                    }
                }
            } catch (cDBException dbe) {
                // A "Cancel" message is ignored so that cancelling the save prompt shows nothing.
                // Other database messages are shown.
                if (dbe.JTMessage == "Cancel") {
                    //Cancel from checkout
                } else {
                    cUserMessage.ShowMessage(dbe.JTMessage);
                }
            } catch (Exception err) {
                cUserMessage.ShowMessage(err.Message);
            }
           
        }

        private void cb_checkout_EditValueChanging(object sender, ChangingEventArgs e) {
        }

        private void cb_checkout_CheckedChanged(object sender, EventArgs e) {
        }
        
        private void cDocForm_jttoolbarclicked(object sender, EventArgs e) {
            // An AddNewReceiver toolbar click adds an empty receiver row, but only when the
            // receiver table exists in the dataset.
            if (((FDVSQL.cJTEventArgs)e).EventType == "AddNewReceiver") {
                if (dbval_object.DSObject.Tables["t153dok_mottaker"] != null) {
                    dbval_object.DSObject.Tables["t153dok_mottaker"].Rows.Add(dbval_object.DSObject.Tables["t153dok_mottaker"].NewRow());
                }
            }
        }

        /// <summary>
        /// Opens a pick list of persons whose firma_k is INTERN. Each existing copy-to row is
        /// queried into the t146person_dest table of the same dataset. That table, when present, is
        /// the list of persons already chosen; otherwise an empty clone of the source is used.
        /// Confirming passes the chosen rows to SaveCopyTo, and other exceptions end the handler
        /// without a message.
        /// </summary>
        private void txb_kopitil_DoubleClick(object sender, EventArgs e) {
            string s_msg = "OK";
            try {
                System.Data.DataSet ds = new DataSet();
                s_msg = formactiveconn.GetDataSet(ref ds, "t146person", "select person_k, person_t, firma_k from t146person where firma_k = 'INTERN'");
                if (s_msg != "OK") {
                    throw new cDBException(s_msg);
                }
                cJTPickList pl = new cJTPickList();
                pl.SetSourceData(ds.Tables[0], "person_t", "person_k");
                foreach (System.Data.DataRow dr in dbval_object.DSObject.Tables["t150dok_kopi"].Rows) {
                    s_msg = formactiveconn.GetDataSet(ref ds, "t146person_dest", "select person_k, person_t, firma_k from t146person where firma_k = 'INTERN' and person_k = '" + dr["person_k"].ToString().Replace("'", "''") + "' and firma_k = '" + dr["firma_k"].ToString().Replace("'", "''") + "'");
                    if (s_msg != "OK") {
                        throw new cDBException(s_msg);
                    }
                }
                System.Data.DataTable dtdest = null;
                if (ds.Tables.Count > 1) {
                    dtdest = ds.Tables[1];
                } else {
                    dtdest = ds.Tables[0].Clone();
                }
                pl.SetDestinationData(dtdest, "person_t", "person_k");
                pl.ShowDialog();
                if (pl.DialogResult == System.Windows.Forms.DialogResult.OK) {
                    SaveCopyTo(pl.ChosenData);
                }
                pl.Dispose();
                pl = null;
            } catch (cDBException jtdbe) {
                cUserMessage.ShowMessage(jtdbe.JTMessage);
            } catch (Exception) { }
        }

        /// <summary>
        /// Brings t150dok_kopi in line with dtnew, matching rows on person_k and firma_k. Rows
        /// missing from dtnew are deleted, and entries missing from the table are added for
        /// FormObjectID. Both copy-to boxes then show the chosen person codes joined with ';'. For
        /// example, P1 and P2 give "P1;P2", and an empty dtnew deletes every copy row and blanks
        /// the boxes.
        /// </summary>
        private void SaveCopyTo(System.Data.DataTable dtnew) {
            System.Data.DataTable dtc = dbval_object.DSObject.Tables["t150dok_kopi"];
            //sjekk rows mot dtnew og slette rows som mangler
            bool b_find = false;
            if (dtc.Rows.Count > 0) {
                // Select() returns a separate array, so rows can be deleted while the loop runs
                // without changing the collection it enumerates.
                foreach (object o in dtc.Select()) {
                    DataRow dr = (DataRow)o;
                    b_find = false;
                    if (dr.RowState != DataRowState.Deleted) {
                        foreach (object o1 in dtnew.Rows) {
                            DataRow dr1 = (DataRow)o1;
                            if (dr1["person_k"].ToString() == dr["person_k"].ToString() && dr1["firma_k"].ToString() == dr["firma_k"].ToString()) {
                                b_find = true;
                            }
                        }
                    }
                    if (!b_find) {
                        dr.Delete();
                    }
                }
            }

            string s_valtxttmp = "";
            if (dtnew.Rows.Count > 0) {
                foreach (object o in dtnew.Rows) {
                    DataRow dr = (DataRow)o;
                    b_find = false;
                    foreach (object o1 in dtc.Rows) {
                        DataRow dr1 = (DataRow)o1;
                        // Deleted rows are skipped, because a person removed above and chosen
                        // again must get a new row.
                        if (dr1.RowState != DataRowState.Deleted) {
                            if (dr["person_k"].ToString() == dr1["person_k"].ToString() && dr["firma_k"].ToString() == dr1["firma_k"].ToString()) {
                                b_find = true;
                            }
                        }
                    }
                    if (!b_find) {
                        DataRow newdr = dtc.NewRow();
                        newdr["objectid"] = FormObjectID;
                        newdr["person_k"] = dr["person_k"];
                        newdr["firma_k"] = dr["firma_k"];
                        dtc.Rows.Add(newdr);
                    }
                    s_valtxttmp = s_valtxttmp + dr["person_k"].ToString() + ";";
                }
                // The trailing separator is cut off; this runs only when at least one person was
                // added to the text.
                s_valtxttmp = s_valtxttmp.Substring(0, s_valtxttmp.Length - 1);
            }
            if (txb_kopitil != null) {
                txb_kopitil.Text = s_valtxttmp;
            }
            if (txb_kopitil_mirr != null) {
                txb_kopitil_mirr.Text = s_valtxttmp;
            }
        }

        /// <summary>
        /// Splits the typed text on ';' and looks up each non-empty part, upper-cased, by person_k.
        /// The matches are handed to SaveCopyTo, which rewrites the copy rows and the box text. For
        /// example, "ab;cd" queries AB and then CD, and empty text deletes all copy rows. A ';' at
        /// position 0 is not treated as a separator, so ";AB" is looked up as a whole. Errors end
        /// the handler without a message.
        /// </summary>
        private void txb_kopitil_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            string s_msg = "OK";
            bool b_loop = true;
            try {
                string s_val = ((DevExpress.XtraEditors.TextEdit)sender).EditValue.ToString();
                System.Data.DataSet ds = new System.Data.DataSet();
                if (s_val.Length > 0) {
                    while (b_loop) {
                        int i_r = s_val.IndexOf(";");
                        string s_enteredperson = "";
                        if (i_r > 0) {
                            s_enteredperson = s_val.Substring(0, i_r);
                            s_val = s_val.Substring(i_r + 1);
                        } else {
                            if (s_val.Length > 0) {
                                s_enteredperson = s_val;
                            }
                            b_loop = false;
                        }

                        if (s_enteredperson.Length > 0) {
                            s_msg = formactiveconn.GetDataSet(ref ds, "t146person", "select person_k, firma_k from t146person where person_k = '" + s_enteredperson.ToUpper().Replace("'", "''") + "'");
                            if (s_msg != "OK") {
                                throw new cDBException(s_msg);
                            } 
                        }
                    }
                }
                System.Data.DataTable dt;
                if (ds.Tables.Count > 0) {
                    dt = ds.Tables[0];
                } else {
                    dt = new System.Data.DataTable();
                }
                SaveCopyTo(dt);
            } catch (cDBException) { 
            } catch (Exception) { }
        }

        //** custom functions for control events **
        private void cb_edocs_CheckedChanged(object sender, EventArgs e) {
            // Checking EDOCS with eDOCS set to "J" makes the file name and external reference
            // fields read-only.
            if (cStartData.eDOCS == "J" && cb_edocs.Checked) {
                txb_dok_filnavn.Properties.ReadOnly = true;
                txb_eksternref.Properties.ReadOnly = true;
            }
        }

        private void dgc_imagevar_jttoolbarclicked(object sender, EventArgs e) {
            // The image-variant grid's toolbar adds a variant only for the AddNewImageVar event
            // type.
            if (((FDVSQL.cJTEventArgs)e).EventType == "AddNewImageVar") {
                AddNewVariant();
            }
        }

        private void comboboxStatus_EditValueChanged(object sender, EventArgs e) {
            LookUpEdit comboBoxEdit = (LookUpEdit)sender;
            string currValue = Convert.ToString(comboBoxEdit.EditValue);
            string oldValue = Convert.ToString(comboBoxEdit.OldEditValue);
            // The flag is set only when the new status text differs from the old one. Nothing here
            // clears it, so it stays set until GetData or a new form resets it.
            if (currValue != oldValue) {
                b_revisionHasChanged = true;
            }
        }

        /// <summary>
        /// Fills controls from the dataset: interested parties and copy-to codes as ';'-joined
        /// text, the revision tab's presence, and the direction radio group that decides which
        /// distribution group is visible. Each section runs only when its control was found.
        /// </summary>
        private void SetFields() {
            //panel Interessent
            if (txb_interessenter != null) {
                string s_valtxttmp = "";
                // Person codes are joined with ';' and the last separator removed. For example,
                // rows A and B give "A;B", and no rows give an empty box.
                System.Data.DataTable dtinteressent = dbval_object.DSObject.Tables["t251dokument_interessent"];
                if (dtinteressent.Rows.Count > 0) {
                    foreach (object o in dtinteressent.Rows) {
                        DataRow dr = (DataRow)o;
                        s_valtxttmp = s_valtxttmp + dr["person_k"].ToString() + ";";
                    }
                    s_valtxttmp = s_valtxttmp.Substring(0, s_valtxttmp.Length - 1);
                }
                txb_interessenter.Text = s_valtxttmp;
            }
            //panel Kopi i produksjonsdata
            if (txb_kopitil != null) {
                string s_valtxttmp = "";
                System.Data.DataTable dt = dbval_object.DSObject.Tables["t150dok_kopi"];
                if (dt.Rows.Count > 0) {
                    foreach (object o in dt.Rows) {
                        DataRow dr = (DataRow)o;
                        s_valtxttmp = s_valtxttmp + dr["person_k"].ToString() + ";";
                    }
                    s_valtxttmp = s_valtxttmp.Substring(0, s_valtxttmp.Length - 1);
                }
                txb_kopitil.Text = s_valtxttmp;
                if (txb_kopitil_mirr != null) {
                    txb_kopitil_mirr.Text = s_valtxttmp;
                }
            }

            //panel Dokumentreferanse
            if (txb_dokref != null) {
            }

            //panel Revisjoner
            if (tabpage_revision != null) {
                System.Data.DataTable dt = dbval_object.DSObject.Tables["t110dok_dokument"];
                if (dt.Rows.Count > 0) {
                    string s_doc_id = dt.Rows[0]["doc_id"].ToString();
                    // Non-physical documents without a stored file (doc_id empty or "0") lose the
                    // revision tab. Otherwise the tab is inserted at i_revtab_index when that
                    // index is within the page count, or appended.
                    if (FormObjectVariant != "PHYSICAL" && (s_doc_id == null || s_doc_id.Length == 0 || s_doc_id == "0")) {
                        if(tabpage_revision != null) {
                            tab_control.TabPages.Remove(tabpage_revision);
                        }
                        
                    } else {
                        if (i_revtab_index > -1 && i_revtab_index < tab_control.TabPages.Count) {
                            tab_control.TabPages.Insert(i_revtab_index, tabpage_revision);
                        } else {
                            tab_control.TabPages.Add(tabpage_revision);
                        }
                        
                    }
                }
            }
            //panel Distribusjonsident
            if (grp_distident != null && FormCategory != "DOKMAL") {
                RadioGroup rgr = new RadioGroup();
                rgr.Location = new System.Drawing.Point(10, 40);
                rgr.Size = new System.Drawing.Size(200, 60);
                rgr.DataBindings.Add("EditValue", dbval_object.DSObject, "t110dok_dokument.RETNING");
                rgr.EditValueChanged += new System.EventHandler(this.rgr_EditValueChanged);

                DevExpress.XtraEditors.Controls.RadioGroupItem gitem = new DevExpress.XtraEditors.Controls.RadioGroupItem("I", cJTApplicationText.GetUserMessage("INNK_KORR"), true);
                rgr.Properties.Items.Add(gitem);
                gitem = new DevExpress.XtraEditors.Controls.RadioGroupItem("U", cJTApplicationText.GetUserMessage("UTG_KORR"), true);
                rgr.Properties.Items.Add(gitem);

                grp_distident.Controls.Add(rgr);

                System.Data.DataTable dt = dbval_object.DSObject.Tables["t110dok_dokument"];
                if (dt.Rows.Count > 0) {
                    string s_retning = dt.Rows[0]["retning"].ToString();
                    if (s_retning == "I") {
                        if (grp_inn != null) {
                            grp_inn.Visible = true;
                        }
                        if (grp_utg != null) {
                            grp_utg.Visible = false;
                        }
                    } else if (s_retning == "U") {
                        if (grp_inn != null) {
                            grp_inn.Visible = false;
                        }
                        if (grp_utg != null) {
                            grp_utg.Visible = true;
                        }
                    } else {
                        if (grp_inn != null) {
                            grp_inn.Visible = false;
                        }
                        if (grp_utg != null) {
                            grp_utg.Visible = false;
                        }
                    }
                }
            }
        }

        private void rgr_EditValueChanged(object sender, System.EventArgs e) {
            // Applies the same visibility rule as SetFields whenever the user changes the
            // direction.
            string s_rgv = ((DevExpress.XtraEditors.RadioGroup)sender).EditValue.ToString();
            if (s_rgv == "I") {
                if (grp_inn != null) {
                    grp_inn.Visible = true;
                }
                if (grp_utg != null) {
                    grp_utg.Visible = false;
                }
            } else if (s_rgv == "U") {
                if (grp_inn != null) {
                    grp_inn.Visible = false;
                }
                if (grp_utg != null) {
                    grp_utg.Visible = true;
                }
            } else {
                if (grp_inn != null) {
                    grp_inn.Visible = false;
                }
                if (grp_utg != null) {
                    grp_utg.Visible = false;
                }
            }
        }

        /// <summary>
        /// Sends mail only when interested parties exist and the user answers Yes. An input box
        /// pre-filled with a default message lets the user edit the body. OK sends through
        /// GenerateEmail under a wait cursor and shows its summary. Cancelling shows that sending
        /// was aborted.
        /// </summary>
        private void SendNotificationEmail() {
            System.Data.DataTable dt_interested = dbval_object.DSObject.Tables["t251dokument_interessent"];
            if (dt_interested != null && dt_interested.Rows.Count > 0) {
                if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKSENDEMAILDOCUMENTNOTIFICATION"), cStartData.JTAppMainName) == "Yes") {
                    //Get user message text
                    cJTInputBox jtbox = new cJTInputBox(formactiveconn, "Beskjed til interessenter", "Hei, \r\n\r\nDu står oppført som interessent for et dokument som er blitt endret. For å se nærmere på endringene kan du benytte vedlagte link. Under arkfanen \"Revisjoner\" får du tilgang til siste versjon av dokumentet.", null, 100);
                    jtbox.ShowDialog();
                    string s_emailbody = jtbox.MemoInputValue;
                    if (jtbox.Result == System.Windows.Forms.DialogResult.OK) {
                        this.Cursor =System.Windows.Forms.Cursors.WaitCursor;
                        string s_result = GenerateEmail(s_emailbody, dt_interested);
                        this.Cursor = System.Windows.Forms.Cursors.Default;
                        // "Exception" means GenerateEmail has already shown the error, so no
                        // summary is shown.
                        if (s_result != "Exception") {
                            cUserMessage.ShowMessage(s_result);
                        }
                    } else {
                        cUserMessage.ShowMessage("Sending av E-post avbrutt!");
                    }
                    jtbox.Dispose();
                    jtbox = null;

                }
            }
        }

        /// <summary>
        /// Sends one mail per interested person and returns one status line per person, joined with
        /// CRLF. Each mail carries the document properties attachment, the title in the subject,
        /// the user's text and a footer naming the application. A person without a usable address
        /// gets a "no valid address" line instead. An exception shows its message and returns
        /// "Exception", which drops the lines collected so far.
        /// </summary>
        private string GenerateEmail(string s_emailBody, DataTable dt_interested) {
            string s_result = "";
            string s_tempText = "";
            try {
                bool b_first = true;
                foreach (System.Data.DataRow dr in dt_interested.Rows) {
                    string s_personid = dr["person_k"].ToString();
                    string s_firmaid = dr["firma_k"].ToString();
                    string s_personname = cCommonSQL.GetPersonName(formactiveconn, s_personid, s_firmaid).ToString();
                    string s_email = cCommonSQL.GetPersonEmailAdd(formactiveconn, s_personid, s_firmaid);
                    // An address counts as usable only if it contains '@' after its first
                    // character. An address that starts with '@' is treated as missing.
                    if (s_email != null && s_email.Length > 0 && s_email.IndexOf("@") > 0) {
                        string s_doctitle = dbval_object.DSObject.Tables["t110dok_dokument"].Rows[0]["dok_tittel"].ToString();

                        cJTMailMessage mlmessage = new cJTMailMessage(s_email, s_personname);
                        mlmessage.AddDocPropertiesAttatchment(FormObjectID);
                        mlmessage.SetSubject("Endret dokument: " + s_doctitle);
                        mlmessage.AddNewLineToBody(s_emailBody);
                        mlmessage.AddNewLineToBody("");
                        mlmessage.AddNewLineToBody("(Dette er en e-post automatisk generert fra " + cStartData.JTAppMainName + ")");
                        mlmessage.AddNewLineToBody("");
                        mlmessage.SetBody();

                        cJTSmtpClient cjtsm = new cJTSmtpClient();
                        cjtsm.SendEMail(mlmessage.JTMail);
                        
                        s_tempText = "E-post er sendt til interessent " + s_personname + " (" + s_email + ").";
                    } else {
                        s_tempText = "Fant ingen gyldig e-postadresse for interessent " + s_personname + ".";
                    }
                    // The first status line starts the result and later lines are appended after a
                    // CRLF. For example, two persons give "line1\r\nline2" with no leading break.
                    if (b_first) {
                        b_first = false;
                        s_result = s_tempText;
                        s_tempText = "";
                    } else {
                        s_result = s_result + "\r\n" + s_tempText;
                        s_tempText = "";
                    }
                } //loop persons
            } catch (cDBException jtdbe) {
                cUserMessage.ShowMessage(jtdbe.JTMessage);
                s_result = "Exception";
            } catch (Exception err) {
                cUserMessage.ShowMessage(err.Message);
                s_result = "Exception";
            }
            return s_result;
        }

        //endring på panel
        private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e) {
            // The event arguments are cast to WELDEBEX.cJTEventArgs, and the sender's type name is
            // compared with the detail list view type.
            WELDEBEX.cJTEventArgs ev1 = (WELDEBEX.cJTEventArgs)e;
            if (sender.GetType().ToString() == "SeldaNex.cJTDetailListView") {
            }
        }

        /*******************************************************
         * interessenter
         * *****************************************************/
        private void txb_interessenter_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            // Works like the copy-to validation but feeds SaveInterestedParties. Each
            // ';'-separated, upper-cased code is looked up by person_k, and empty text removes
            // every interested party. Errors end the handler silently.
            string s_msg = "OK";
            bool b_loop = true;
            try {
                string s_val = ((DevExpress.XtraEditors.TextEdit)sender).EditValue.ToString();
                System.Data.DataSet ds = new System.Data.DataSet();
                if (s_val.Length > 0) {
                    while (b_loop) {
                        int i_r = s_val.IndexOf(";");
                        string s_enteredperson = "";
                        if (i_r > 0) {
                            s_enteredperson = s_val.Substring(0, i_r);
                            s_val = s_val.Substring(i_r + 1);
                        } else {
                            if (s_val.Length > 0) {
                                s_enteredperson = s_val;
                            }
                            b_loop = false;
                        }

                        if (s_enteredperson.Length > 0) {
                            s_msg = formactiveconn.GetDataSet(ref ds, "t146person", "select person_k, firma_k from t146person where person_k = '" + s_enteredperson.ToUpper().Replace("'", "''") + "'");
                            if (s_msg != "OK") {
                                throw new cDBException(s_msg);
                            } 
                        }
                    }
                }
                System.Data.DataTable dt;
                if (ds.Tables.Count > 0) {
                    dt = ds.Tables[0];
                } else {
                    dt = new System.Data.DataTable();
                }
                SaveInterestedParties(dt);
            } catch (cDBException) {
            } catch (Exception) { }
        }

        /// <summary>
        /// Does the same add/delete sync as SaveCopyTo, on t251dokument_interessent, and writes the
        /// joined person codes only to the interested-party box. SendNotificationEmail later reads
        /// these rows.
        /// </summary>
        private void SaveInterestedParties(System.Data.DataTable dtnew) {
            System.Data.DataTable dtlink = dbval_object.DSObject.Tables["t251dokument_interessent"];
            //sjekk rows mot dtnew og slette rows som mangler
            bool b_find = false;
            if (dtlink.Rows.Count > 0) {
                foreach (object o in dtlink.Select()) {
                    DataRow dr = (DataRow)o;
                    b_find = false;
                    if (dr.RowState != DataRowState.Deleted) {
                        foreach (object o1 in dtnew.Rows) {
                            DataRow dr1 = (DataRow)o1;
                            if (dr1["person_k"].ToString() == dr["person_k"].ToString() && dr1["firma_k"].ToString() == dr["firma_k"].ToString()) {
                                b_find = true;
                            }
                        }
                    }
                    if (!b_find) {
                        dr.Delete();
                    }
                }
            }

            string s_valtxttmp = "";
            if (dtnew.Rows.Count > 0) {
                foreach (object o in dtnew.Rows) {
                    DataRow dr = (DataRow)o;
                    b_find = false;
                    foreach (object o1 in dtlink.Rows) {
                        DataRow dr1 = (DataRow)o1;
                        if (dr1.RowState != DataRowState.Deleted) {
                            if (dr["person_k"].ToString() == dr1["person_k"].ToString() && dr["firma_k"].ToString() == dr1["firma_k"].ToString()) {
                                b_find = true;
                            }
                        }
                    }
                    if (!b_find) {
                        DataRow newdr = dtlink.NewRow();
                        newdr["objectid"] = FormObjectID;
                        newdr["person_k"] = dr["person_k"];
                        newdr["firma_k"] = dr["firma_k"];
                        dtlink.Rows.Add(newdr);
                    }
                    s_valtxttmp = s_valtxttmp + dr["person_k"].ToString() + ";";
                }
                s_valtxttmp = s_valtxttmp.Substring(0, s_valtxttmp.Length - 1);
            }
            if (txb_interessenter != null) {
                txb_interessenter.Text = s_valtxttmp;
            }
        }

        /// <summary>
        /// Opens the same INTERN person pick list as the copy-to box, seeded from the current
        /// interested-party rows. Confirming passes the chosen rows to SaveInterestedParties.
        /// </summary>
        private void txb_interessenter_DoubleClick(object sender, EventArgs e) {
            string s_msg = "OK";
            try {
                System.Data.DataSet ds = new DataSet();
                s_msg = formactiveconn.GetDataSet(ref ds, "t146person", "select person_k, person_t, firma_k from t146person where firma_k = 'INTERN'");
                if (s_msg != "OK") {
                    throw new cDBException(s_msg);
                }
                cJTPickList plist = new cJTPickList();
                plist.SetSourceData(ds.Tables[0], "person_t", "person_k");
                foreach (System.Data.DataRow dr in dbval_object.DSObject.Tables["t251dokument_interessent"].Rows) {
                    s_msg = formactiveconn.GetDataSet(ref ds, "t146person_dest", "select person_k, person_t, firma_k from t146person where firma_k = 'INTERN' and person_k = '" + dr["person_k"].ToString().Replace("'", "''") + "' and firma_k = '" + dr["firma_k"].ToString().Replace("'", "''") + "'");
                    if (s_msg != "OK") {
                        throw new cDBException(s_msg);
                    }
                }
                System.Data.DataTable dtdest = null;
                if (ds.Tables.Count > 1) {
                    dtdest = ds.Tables[1];
                } else {
                    dtdest = ds.Tables[0].Clone();
                }
                plist.SetDestinationData(dtdest, "person_t", "person_k");
                plist.ShowDialog();
                if (plist.DialogResult == System.Windows.Forms.DialogResult.OK) {
                    SaveInterestedParties(plist.ChosenData);
                }
                plist.Dispose();
                plist = null;
            } catch (cDBException jtdbe) {
                cUserMessage.ShowMessage(jtdbe.JTMessage);
            } catch (Exception) { }
        }

        /// <summary>
        /// Get one document
        ///       
        /// </summary>
        /// <param name="s_nodecode">The node code string</param>
        /// <returns>True if successful</returns>
        private bool GetOneRow(string s_nodecode) {
            // Loads through the base GetData and succeeds only if the object table then holds
            // exactly one row. It caches the image id, file name and metatype from the document
            // row. Any other row count shows DBE_DATANOTFOUND and returns false. If doc_variant
            // has rows, b_standard is cleared.
            bool b_getdata = false;
            try {
                base.GetData(s_nodecode);
                if (FormDataSet.Tables[FormObjectTableName].Rows.Count == 1) {
                    b_getdata = true;
                    s_image_id = FormDataSet.Tables["t110dok_dokument"].Rows[0]["image_id"].ToString();
                    s_filename = FormDataSet.Tables["t110dok_dokument"].Rows[0]["dok_filnavn"].ToString();
                    s_metatype = FormDataSet.Tables["t110dok_dokument"].Rows[0]["metatype"].ToString();
                    FormObjectVariant = s_metatype;
                } else {
                    throw new cDBException("DBE_DATANOTFOUND");
                }

                if (FormDataSet.Tables["doc_variant"].Rows.Count > 0) {
                    b_standard = false;
                }
            } catch (cDBException jtdbe) {
                cUserMessage.ShowMessage(jtdbe.JTMessage);
            }
            return b_getdata;
        }

        /// <summary>
        /// Get the document
        /// </summary>
        /// <param name="s_nodecode">The node code string</param>
        /// <returns>True if successful</returns>
        public override bool GetData(string s_nodecode) {
            // The revision-change flag is reset so notification mail reflects only edits made
            // after this load.
            b_revisionHasChanged = false;
            bool b_getdata = false;
            try {
                b_getdata = base.GetData(s_nodecode);
                // SetFields runs before the cached fields are refreshed and even when the base
                // load failed; it reads the dataset directly.
                SetFields();
                if (b_getdata) {
                    s_image_id = FormDataSet.Tables["t110dok_dokument"].Rows[0]["image_id"].ToString();
                    s_filename = FormDataSet.Tables["t110dok_dokument"].Rows[0]["dok_filnavn"].ToString();
                    s_metatype = FormDataSet.Tables["t110dok_dokument"].Rows[0]["metatype"].ToString();
                    FormObjectVariant = s_metatype;
                }

                // Any doc_variant row marks the object as non-standard. This check runs whether or
                // not the load succeeded.
                if (FormDataSet.Tables["doc_variant"].Rows.Count > 0) {
                    b_standard = false;
                }

                if (b_getdata) {
                    if (pan_detpanel != null) {
                        // After a successful load the panel's picture controls are pointed at the
                        // new image id.
                        pan_detpanel.UpdatePicture(s_image_id); //update the image in controls
                    }
                }
            } catch (Exception errexp) {
                cUserMessage.ShowMessage(errexp.Message);
            }
            return b_getdata;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Designer components are released only on an explicit dispose, and the base class
            // then disposes the rest.
            if (disposing) {
                if (components != null) {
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
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // DocForm
            // 
            this.Name = "cDocForm";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Lagre dokument til fil
        /// </summary>
        public void SaveToFile() {
            // Needs a loaded image id other than "0". The save dialog is pre-filled with the
            // original file name. The image is written to the path the user picks, which
            // SaveImageToFile receives by reference.
            if (s_image_id != null && s_image_id != "0") {
                string s_orgfile = ((cDocument)dbval_object).GetOrgFileName(s_image_id);
                System.Windows.Forms.SaveFileDialog f_save = new System.Windows.Forms.SaveFileDialog();
                f_save.FileName = s_orgfile;
                if (f_save.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    System.Drawing.Image img = cImages.GetImageFromDB(formactiveconn, s_image_id);
                    s_orgfile = f_save.FileName;
                    cImages.SaveImageToFile(formactiveconn, s_image_id, ref s_orgfile);
                }
                f_save.Dispose();
                f_save = null;
            }
        }

        //Metoden legger til et nytt status_ikke_reelt_doc hvis riktig event er valgt
        private string AddNewNonEDoc(string s_docevent) {
            string s_result = "OK";

            formactiveconn.BeginTransaction();
            ((WELDEBEX.cDocument)dbval_object).ImageSerie = false; //Sørg for at ikke det blir lagt til en imageserie i databasen
            ((WELDEBEX.cDocument)dbval_object).MultiSave = false;
            FormDataSet.Tables[FormObjectTableName].Rows[0]["reg_som"] = "Dokument";
            FormDataSet.Tables[FormObjectTableName].Rows[0]["deling"] = "S";
            return s_result;
        }

        /// <summary>
        /// Åpne skjemaet for å sette inn en bildevariant
        /// </summary>
        private void AddNewVariant() {
            bool b_result = false;
            string s_result = "OK";
            bool b_intrans = false;
            try {
                //sjekk om det har vært lagret en endring på formen. Hvis ikke vis melding og be bruker lagre i headerformen
                if (!b_newobjectNotSaved) {
                    System.Windows.Forms.OpenFileDialog f_bilde = new System.Windows.Forms.OpenFileDialog();
                    // Filter pairs are "description|patterns"; the first entry lists every
                    // supported image extension.
                    string s_filter = "Alle filer (*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff)|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff|Windows-punktgrafikk (*.bmp)|*.bmp|Graphics Interchange Format (*.gif)|*.gif|JPEG-format (*.jpg;*.jpeg)|*.jpg;*.jpeg|Portable Network Graphics (*.png)|*.png|Tag Image File (*.tif;*.tiff)|*.tif;*.tiff";
                    f_bilde.Filter = s_filter;
                    f_bilde.Multiselect = false;
                    if (f_bilde.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                        cJTInputBox inpforvar = new cJTInputBox(cJTApplicationText.GetUserMessage("LabelNewImageVariant"));
                        if (inpforvar.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                            formactiveconn.BeginTransaction();
                            b_intrans = true;
                            //lagre til image-katalog
                            int i_docid = 0;
                            s_result = cImages.SaveImageToDB(formactiveconn, ref i_docid, f_bilde.FileName);
                            if (s_result != "OK") {
                                throw new cDBException(s_result, "DBE_SAVEIMAGE");
                            } else if (i_docid == 0) {
                                throw new cDBException("Image ID = 0", "DBE_SAVEIMAGE");
                            }
                            if (i_docid != 0) {
                                if (((WELDEBEX.cDocument)dbval_object).SaveImageVariant(inpforvar.InputValue, i_docid) == "OK") {
                                    formactiveconn.Commit();
                                    b_result = true;
                                } else {
                                    formactiveconn.Rollback();
                                }
                            } else {
                                formactiveconn.Rollback();
                            }
                            // The flag is cleared once the transaction has been committed or
                            // rolled back, so the catch does not roll back a second time.
                            b_intrans = false;
                        }
                        inpforvar.Dispose();
                        inpforvar = null;
                    }
                    f_bilde.Dispose();
                    f_bilde = null;
                    if (b_result) {
                        pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, FormObjectPropType); //oppdater panelet med et nytt objekt
                    }
                } else {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SAVEIMGVAR"));
                }
            } catch (Exception errexp) {
                // The catch rolls back only if a transaction is still open.
                if (b_intrans) {
                    formactiveconn.Rollback();
                }
                cUserMessage.ExceptionHandling(errexp);
            }
        }

        /// <summary>
        /// Adds a revision to a document inside a transaction. s_id must parse as an integer and is
        /// written back out in invariant form, so only digits reach the SQL. The latest revision
        /// must have status "O". The new row's file and doc_id come from that revision, or from the
        /// document row when none exists. Errors roll back and are shown.
        /// </summary>
        public static void AddDocumentRevision(cDBConn conn, object ev_obj, ref cObject dbval_object, string s_table, string s_id, string s_gridtype) {
            string s_result = "OK";
            try {
                System.Data.DataSet ds = new System.Data.DataSet();
                if (dbval_object != null) {
                    ds = dbval_object.DSObject;
                    conn.BeginTransaction();
                    long l_id;
                    if (s_id == null || !long.TryParse(s_id, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out l_id)) {
                        throw new cDBException("DBE_DATANOTFOUND");
                    }
                    string s_idval = l_id.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    // The subquery selects the highest rev for the document. If several rows share
                    // that rev, the first one is used.
                    string stmnt = "select rev, dok_filnavn, doc_id, status from t250dok_revisjon where dok_objectid = " + s_idval + " and rev in (select max(rev) from t250dok_revisjon where dok_objectid = " + s_idval + ")";
                    System.Data.DataTable dtrev = new System.Data.DataTable();
                    conn.GetDataTable(ref dtrev, stmnt);
                    if (s_result != "OK") {
                        throw new cDBException(s_result);
                    }
                    string s_filename = "";
                    string s_filenamedb = "";
                    string s_docidref = "";
                    int i_rev = 0;
                    // With a previous revision the new number is its rev plus one, for example 3
                    // gives 4. With none, i_rev stays 0 and the document row supplies the file
                    // name and doc_id.
                    if (dtrev.Rows.Count > 0) {
                        string s_status = dtrev.Rows[0]["status"].ToString();
                        if (s_status != "O") {
                            string usermsg = cJTApplicationText.GetUserMessage("CANNOTREGNEWREVISIONOLDNOTAPPROVED");
                            throw new cDBException(usermsg);
                        }
                        string s_rev = dtrev.Rows[0]["rev"].ToString();
                        i_rev = Convert.ToInt32(s_rev);
                        i_rev++;
                        s_filename = dtrev.Rows[0]["dok_filnavn"].ToString();
                        s_filenamedb = s_filename;
                        s_docidref = dtrev.Rows[0]["doc_id"].ToString();
                        // When files are kept by database path, the stored name is the configured
                        // path, the doc id and the original extension. For example, doc id 42 and
                        // "plan.pdf" give the path followed by "42.pdf".
                        if (cStartData.DocumentFilePathInDB) {
                            s_filenamedb = cStartData.DocumentDBPath + s_docidref + System.IO.Path.GetExtension(s_filenamedb);
                        }
                    } else {
                        s_filename = ds.Tables["t110dok_dokument"].Rows[0]["dok_filnavn"].ToString();
                        s_filenamedb = s_filename;
                        s_docidref = ds.Tables["t110dok_dokument"].Rows[0]["doc_id"].ToString();
                        if (cStartData.DocumentFilePathInDB) {
                            s_filenamedb = cStartData.DocumentDBPath + s_docidref + System.IO.Path.GetExtension(s_filenamedb);
                        }
                    }
                    int i_doc_id = 0;
                    // Grids whose type contains PHYSICAL copy no stored text. They mark the
                    // document as physical (fysiskdok "J") and leave the new doc_id at 0.
                    if (s_gridtype.IndexOf("PHYSICAL") == -1) {
                        s_result = cDBDoc.CopyDBText(conn, s_docidref, ref i_doc_id, s_filenamedb);
                        // A "NotFound" result is replaced with the DOCNOTFOUNDINDB user message
                        // before it is thrown.
                        if (s_result == "NotFound") {
                            s_result = cJTApplicationText.GetUserMessage("DOCNOTFOUNDINDB");
                        }
                        if (s_result != "OK") {
                            throw new Exception(s_result);
                        }
                    } else {
                        ds.Tables["t110dok_dokument"].Rows[0]["fysiskdok"] = "J";
                    }

                    cRelTables rt = new cRelTables(conn);
                    s_result = rt.InsertNewRow_t250dok_revisjon(conn, ref ds, s_id, s_filename, i_rev.ToString(), i_doc_id.ToString());
                    if (s_result != "OK") {
                        throw new Exception(s_result);
                    }
                    conn.Commit();
                }
            } catch (cDBException dbe) {
                conn.Rollback();
                cUserMessage.ShowMessage(dbe.JTMessage);
            } catch (Exception err) {
                conn.Rollback();
                cUserMessage.ShowMessage(err.Message);
            }
        }

        private void txbParent_objid_DoubleClick(object sender, EventArgs e) {
            // Double-clicking the parent-object box opens the list of values through LOV.
            LOV();
        }

        //Nodemeny start her
        private void mnu_doc_Popup(object sender, EventArgs e) {
            // The menu is rebuilt on each opening, so the variant item has one fresh Click
            // handler. The item appears only when the panel reports image variants.
            mnu_doc.Items.Clear();
            
            if (pan_detpanel.HasDocVar) {
                mnu_savetofile = new System.Windows.Forms.ToolStripMenuItem(cJTApplicationText.GetUserMessage("MSaveImageVariant"));
                mnu_savetofile.Click += new System.EventHandler(this.mnu_savetofile_Click);
                mnu_savetofile.ImageIndex = cJTIconLists.GetMenuIconIndex("NewSmall");
                mnu_doc.Items.Add(mnu_savetofile);
            }
        }

        //Nodemeny
        public static void CreateDocumentFromTemplate(WELDEBEX.cNodeType jtnode) {
            // Only shows a message box naming the template node; no document is created here.
            System.Windows.Forms.MessageBox.Show("Skal opprette dokument fra " + jtnode.NodeName);
        }

        /// <summary>
        /// Lets the user pick a folder and stores it as the current user's check-out path, with
        /// single quotes doubled in the SQL. Cancelling changes nothing, and errors are ignored
        /// without a message.
        /// </summary>
        public static void SetCheckOutPath(JTDBConn.cDBConn conn) {
            string s_result = "OK";
            try {
                string s_chkoutpath = "";
                System.Windows.Forms.FolderBrowserDialog dialog = new FolderBrowserDialog();
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    s_chkoutpath = dialog.SelectedPath;
                }
                if (s_chkoutpath.Length > 0) {
                    string updstm = "update t11bruker set dok_sjekkut_sti = '" + s_chkoutpath.Replace("'", "''") + "' where brukerid = '" + cStartData.JTUser.Replace("'", "''") + "'";
                    int i_result = 0;
                    conn.NewNonQueryCommand(updstm);
                    s_result = conn.ExecuteNonQuerySQL(ref i_result);
                    if (s_result != "OK") {
                        throw new cDBException(s_result);
                    }
                }
            } catch (cDBException) {
            } catch (Exception) { }
        }
    }
}
