/*
 * Runs the detail form for one voucher and its posting lines. The form loads or creates the record
 * through the base cForm. It then finds the panel's editors by control name, wires their handlers,
 * and locks or unlocks each editor from the voucher status, category, rights flags and the
 * Bilagsoppsett parameter. Row 0 of t155konteringsbilag, the t156konteringselement lines and the
 * t183bilag_kopi copy recipients live in dbval_object, which every method reads and writes. The
 * constructor calls NewData or GetData, then SetDetPanel, which calls SetFields in Get mode; Save
 * calls DoFieldControl, base.Save and then SetFields again. The status combo enforces the
 * transition and attestation-code rules, the grid toolbar adds order or fee lines, and static
 * helpers show or print the scanned voucher file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Wizard;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraRichEdit;
using DevExpress.XtraReports.UI;
using DevExpress.XtraEditors.Repository;
using System.Diagnostics;
using JTLib;
using WELDEBEX;
using JTDBConn;
using JTCharts;
using JTWin32;
using SeldaNex;
using JTUserMessage;
using JTReports;
using System.Collections;
using QuadaNix;

namespace SeldaNex
{
	/// <summary>
	/// Builds on cForm, which supplies pan_detpanel, dbval_object, formactiveconn, FormCategory,
	/// FormObjectID and the load and save steps. This class overrides SetDetPanel, GetData, Save,
	/// PerformEvent and LOV, and casts dbval_object to cInvoice wherever it needs the voucher's
	/// category or rights flags.
	/// </summary>
	public class cInvoiceForm: cForm
	{
        /// <summary>
        /// The editor fields stay null until SetDetPanel finds a panel control whose upper-cased
        /// Name matches. SetFields checks each one for null before touching it, because a panel
        /// layout may leave any of these controls out.
        /// </summary>
        private cJTLookUpEdit com_status;
        private cJTLookUpEdit com_ga_til;
        private cJTLookUpEdit com_saksbeh;
        private cJTLookUpEdit com_konto;
        private cJTLookUpEdit com_kostnadssted;
        private cJTLookUpEdit com_kontoansvarlig;
        /// <summary>
        /// Bound to the panel controls named OKO_AAR and OKO_PERIODE. DoFieldControl fills them
        /// with the current year and period when a KOSTNAD voucher has them empty.
        /// </summary>
        private cJTTextEdit txt_busdjettaar;
        private cJTTextEdit txt_budsjettperiode;
        private cJTLookUpEdit com_avtale;
        private cJTLookUpEdit com_leverandor;
        private cJTDateEdit date_bilag;
        private cJTDateEdit date_forfall;
        private cJTDateEdit date_betalt;
        private cJTDateEdit date_status;
        /// <summary>
        /// Both copy-recipient editors bind to the control name KOPI_TIL, one found among
        /// CheckedComboBoxes and one among TextControlsVal. Either can be present, and both read
        /// and rebuild t183bilag_kopi.
        /// </summary>
        private cJTTextEdit txb_kopi_til;
        private cJTCheckedComboBoxEdit chb_kopi_til;
        /// <summary>
        /// Found on the posting grid's own detail panel, not on the main panel. It is forced
        /// read-only because SetFields computes its text.
        /// </summary>
        private cJTTextEdit txb_restbelop;
        private cJTCodeTextEdit codetxb_jobt_objectid;
        private cJTTextEdit txb_belop;
        private cJTMemoEdit txb_merk;
        /// <summary>
        /// The posting-line grid, found by the list name KONTELEM. Its toolbar events go to
        /// kontel_jttoolbarclicked, and SetFields sets its column editability.
        /// </summary>
        private cJTDetailGridControl kontel;

	    /// <summary>
	    /// Starts true so that EditValueChanged raised while the checked combo is first filled
	    /// cannot rebuild the copy table. SetFields and the combo's first Paint both clear it.
	    /// </summary>
	    private bool b_kopitil_init = true;
	    /// <summary>
	    /// Set only when the form opens in New mode. Save clears it after the first save that
	    /// passes DoFieldControl.
	    /// </summary>
	    private bool b_newcost = false;
        /// <summary>
        /// Raised when GOD is accepted from ATT and the date fields are locked. When the combo goes
        /// back to the stored ATT status, it tells com_status_jtcombochanged to unlock those dates
        /// again.
        /// </summary>
        private bool b_statuschangedtoapproved = false;
        /// <summary>
        /// Each painted flag is set by the first Paint of its control and gates that control's
        /// change handler, so values put in before the control is shown skip the checks.
        /// </summary>
        private bool b_statuspainted = false;
        /// <summary>
        /// Raised in the constructor and around GetData. While it is set,
        /// codetxb_jobt_objectid_EditValueChanged ignores changes.
        /// </summary>
        private bool b_initializing = true;
        private bool b_gatilpainted = false;
        private bool b_jtobjpainted = false;


        /// <summary>
        /// The prefix of s_objevent picks the mode: "New" creates a record, "Get" loads
        /// FormObjectID, and any other prefix loads nothing but still builds the panel. The base
        /// constructor runs first with the same arguments and sets FormCategory, FormObjectID and
        /// callingnode.
        /// </summary>
        public cInvoiceForm(cDBConn conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            try
            {
                b_initializing = true;

                // Substring(0, 3) throws on an event string shorter than three characters. That
                // exception is caught below and disposes the form.
                if (s_objevent.Substring(0, 3) == "New")
                {
                    b_newcost = true;
                    NewData(FormCategory, FormObjectID);
                }
                else if (s_objevent.Substring(0, 3) == "Get")
                {
                    // Posting lines open as their voucher, so the category is switched to BILAG
                    // before the data is loaded.
                    if (s_category == "KONTELEM")
                    {
                        FormCategory = "BILAG";
                        callingnode.ObjectCategory = "BILAG";
                    }

                    if (FormObjectID != null && FormObjectID.Length > 0)
                    {
                        // GetData, overridden below, also calls SetFields. At this point
                        // SetDetPanel has not run yet, so every editor field is still null and
                        // that SetFields call changes no lock state.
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

                // A false result from SetDetPanel disposes the form with no message. Exceptions
                // thrown from SetDetPanel or SetFields end up in the catch blocks below.
                if (!SetDetPanel())
                {
                    base.Dispose();
                }
            }
            catch (cDBException ex)
            {
                // A database error only shows its message. Unlike the other failures, it does not
                // dispose the form.
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                // Failures are told apart by message text. "NoPrivilegies" also sets
                // CancelFormShow, so the caller does not show the disposed form.
                if (ex.Message == "DataNotFound")
                {
                    base.Dispose();
                }
                else if (ex.Message == "NoPrivilegies")
                {
                    base.Dispose();
                    CancelFormShow = true;
                }
                else
                {
                    cUserMessage.ExceptionHandling(ex);
                    base.Dispose();
                }
            }

            // This runs after the catch blocks as well, so change handlers become active even when
            // loading failed.
            b_initializing = false;
        }

        /// <summary>
        /// Sets the read-only state of every editor that the panel provides and fills the derived
        /// fields (copy list, remaining amount, accounting year and period). It reads Rows[0] of
        /// t155konteringsbilag directly, so a voucher row must exist. The status codes tested are
        /// REG, FOR, BEH, ATT and GOD. GOD is the status that the handler below treats as approved,
        /// and ATT is the attested one.
        /// </summary>
        private void SetFields()
        {

            if (com_status != null)
            {
                // Length > 6 guards Substring(0, 7), so that "KOSTNAD", "KOSTNAD_V" and similar
                // names match as a prefix.
                if (((cInvoice)dbval_object).InvoiceCategory.Length > 6 && ((cInvoice)dbval_object).InvoiceCategory.Substring(0, 7) == "KOSTNAD")
                {
                    // Each editor is locked from the current status, the voucher category, the
                    // rights flags on cInvoice and the Bilagsoppsett parameter. A null field means
                    // the panel does not show that control.
                    if (dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                    {
                        com_status.Properties.ReadOnly = true;
                    }
                    else 
                    {
                        com_status.Properties.ReadOnly = false;

                    }

                    DateTime dt_tmp;

                    // If betalt_dato is empty or invalid, Convert throws and the catch leaves the
                    // accounting year, period and date unchanged. Only empty fields get a value
                    // derived from the payment date.
                    try
                    {
                        dt_tmp = Convert.ToDateTime(dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["betalt_dato"]);

                        // Only the first posting line gets these defaults, and each field is
                        // written only when its text is empty. A value already in the line is
                        // never replaced by one derived from the payment date.
                        if (dbval_object.DSObject.Tables["t156konteringselement"].Rows[0]["oko_aar"].ToString().Length == 0)
                        {
                            dbval_object.DSObject.Tables["t156konteringselement"].Rows[0]["oko_aar"] = dt_tmp.Year;
                        }

                        if (dbval_object.DSObject.Tables["t156konteringselement"].Rows[0]["oko_periode"].ToString().Length == 0)
                        {
                            dbval_object.DSObject.Tables["t156konteringselement"].Rows[0]["oko_periode"] = cFunctions.FindOkoPeriod(dt_tmp);
                        }

                        if (dbval_object.DSObject.Tables["t156konteringselement"].Rows[0]["oko_dato1"].ToString().Length == 0)
                        {
                            dbval_object.DSObject.Tables["t156konteringselement"].Rows[0]["oko_dato1"] = dt_tmp;
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // For categories without the KOSTNAD prefix, Bilag_ro locks the status combo
                    // whatever the status is. Only when Bilag_ro is false does status GOD decide.
                    if (((cInvoice)dbval_object).Bilag_ro)
                    {
                        com_status.Properties.ReadOnly = true;
                    }
                    else if (dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                    {
                        com_status.Properties.ReadOnly = true;
                    }
                    else
                    {
                        com_status.Properties.ReadOnly = false;
                    }
                }

            }

            if (txb_merk != null)
            {
                // With Bilagsoppsett "SK" the remark stays editable in every status. Otherwise the
                // GOD status or, for categories without KOSTNAD, Bilag_ro locks it.
                if (cStartData.GetJTParameter("Bilagsoppsett") != "SK")
                {
                    if (((cInvoice)dbval_object).InvoiceCategory.Length > 6 && ((cInvoice)dbval_object).InvoiceCategory.Substring(0, 7) == "KOSTNAD")
                    {
                        if (dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                        {
                            txb_merk.Properties.ReadOnly = true;
                        }
                        else
                        {
                            txb_merk.Properties.ReadOnly = false;

                        }
                    }
                    else
                    {
                        if (dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                        {
                            txb_merk.Properties.ReadOnly = true;
                        }
                        else if (!((cInvoice)dbval_object).Bilag_ro)
                        {
                            txb_merk.Properties.ReadOnly = false;
                        }
                        else
                        {
                            txb_merk.Properties.ReadOnly = true;
                        }

                    }

                }
                else
                {
                    txb_merk.Properties.ReadOnly = false;
                }
            }

            if (codetxb_jobt_objectid != null)
            {
                // For categories without the KOSTNAD prefix, this block leaves the object code
                // editor as the panel built it.
                if (((cInvoice)dbval_object).InvoiceCategory.Length > 6 && ((cInvoice)dbval_object).InvoiceCategory.Substring(0, 7) == "KOSTNAD")
                {
                    if (dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                    {
                        codetxb_jobt_objectid.Properties.ReadOnly = true;
                    }
                    else
                    {
                        codetxb_jobt_objectid.Properties.ReadOnly = false;
                    }
                }
            }

            if (com_ga_til != null)
            {
                // For KOSTNAD categories, the "ga til" person can be changed only while the
                // voucher is REG. For example, a KOSTNAD voucher in BEH gets a locked combo. Other
                // categories take the lock straight from GaTil_ro.
                if (((cInvoice)dbval_object).InvoiceCategory.Length > 6 && ((cInvoice)dbval_object).InvoiceCategory.Substring(0, 7) == "KOSTNAD")
                {
                    if (dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "REG")
                    {
                        com_ga_til.Properties.ReadOnly = false;
                    }
                    else
                    {
                        com_ga_til.Properties.ReadOnly = true;
                    }
                }
                else
                {
                    com_ga_til.Properties.ReadOnly = ((cInvoice)dbval_object).GaTil_ro;
                }
            }

            if (com_saksbeh != null)
            {
                com_saksbeh.Properties.ReadOnly = ((cInvoice)dbval_object).SaksBeh_ro;
            }

            if (date_betalt != null)
            {
                // The payment date follows Bilag_ro except with Bilagsoppsett "SK", where it is
                // always editable.
                if (cStartData.GetJTParameter("Bilagsoppsett") != "SK")
                {
                    date_betalt.Properties.ReadOnly = ((cInvoice)dbval_object).Bilag_ro;
                }
                else
                {
                    date_betalt.Properties.ReadOnly = false;
                }
            }

            if (kontel != null)
            {
                // The fee code column is locked first for users without UserGodkjenn. The
                // AvgiftAllowed branch below reopens that column only when UserGodkjenn is set, so
                // the lock holds there as well.
                ColumnView cv = (ColumnView)kontel.MainView;
                GridColumn avgiftscol = cv.Columns.ColumnByFieldName("avgifts_kode");

                if (avgiftscol != null)
                {
                    if (!((cInvoice)dbval_object).UserGodkjenn)
                    {
                        avgiftscol.OptionsColumn.ReadOnly = true;
                        avgiftscol.OptionsColumn.AllowEdit = false;
                    }
                }

                // SetReadOnly locks the whole posting grid. "Approved" then opens only the object
                // and project reference columns, and "AvgiftAllowed" opens only the fee code
                // column, and only for users with UserGodkjenn.
                if (((cInvoice)dbval_object).PrivKontelem == "ReadOnly")
                {
                    kontel.SetReadOnly();
                }
                else if (((cInvoice)dbval_object).PrivKontelem == "Approved")
                {
                    kontel.SetReadOnly();

                    // View-level editing is turned back on after the grid is locked, so that the
                    // per-column ReadOnly and AllowEdit settings in the loop decide which cells
                    // accept input.
                    cv.OptionsBehavior.Editable = true;
                    foreach (GridColumn c in cv.Columns)
                    {
                        // Columns are matched by their control Name, lower-cased, not by field
                        // name. A column named colJobt_ObjectId matches, and every other column is
                        // locked.
                        if (c.Name.ToLower() == "coljobt_objectid" ||
                            c.Name.ToLower() == "colprosj_ref")
                        {
                            c.OptionsColumn.ReadOnly = false;
                            c.OptionsColumn.AllowEdit = true;
                        }
                        else
                        {
                            c.OptionsColumn.ReadOnly = true;
                            c.OptionsColumn.AllowEdit = false;
                        }
                    }
                }
                else if (((cInvoice)dbval_object).PrivKontelem == "AvgiftAllowed")
                {
                    kontel.SetReadOnly();

                    cv.OptionsBehavior.Editable = true;
                    foreach (GridColumn c in cv.Columns)
                    {
                        if (c.Name.ToLower() != "colavgifts_kode")
                        {
                            c.OptionsColumn.ReadOnly = true;
                            c.OptionsColumn.AllowEdit = false;
                        }
                        else
                        {
                            if (((cInvoice)dbval_object).UserGodkjenn)
                            {
                                c.OptionsColumn.ReadOnly = false;
                                c.OptionsColumn.AllowEdit = true;
                            }
                        }
                    }
                }
                else
                {
                    kontel.SetReadWrite();
                }
            }

            if (chb_kopi_til != null)
            {
                // The flag is raised while the checked combo is filled from the copy table, so the
                // EditValueChanged handler does not write the copy rows back while they are being
                // read.
                b_kopitil_init = true;

                // The combo gets the names trimmed and joined with "; ". This matches the ';'
                // SeparatorChar that SetDetPanel sets, so each name shows as a checked item.
                string s_persons = "";
                DataTable dt_copies = (DataTable) dbval_object.DSObject.Tables["t183bilag_kopi"];
                if (dt_copies.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt_copies.Rows)
                    {
                        if (dr.RowState != DataRowState.Deleted)
                        {
                            s_persons = s_persons + dr["person_k"].ToString().Trim() + "; ";
                        }
                    }
                    // Every kept entry ends in "; ", so dropping only the last character leaves a
                    // trailing space, for example "ABC; DEF; " becomes "ABC; DEF;". If every row
                    // is deleted, the string stays empty.
                    if (s_persons.Length > 0)
                    {
                        s_persons = s_persons.Substring(0, s_persons.Length - 1);
                    }
                }
                chb_kopi_til.SetEditValue(s_persons);
     
                if (dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                {
                    // An approved (GOD) voucher keeps the copy list editable even when Bilag_ro is
                    // set. In every other status, Bilag_ro decides.
                    chb_kopi_til.Properties.ReadOnly = false;
                }
                else
                {
                    chb_kopi_til.Properties.ReadOnly = ((cInvoice)dbval_object).Bilag_ro;
                }
                // It is cleared again after filling, and the first Paint also clears it, so only
                // edits made after the control is shown rebuild t183bilag_kopi.
                b_kopitil_init = false;
            }

            if (txb_kopi_til != null)
            {                
                // The text-box form joins the untrimmed names with ";" and no space. For example,
                // rows ABC and DEF give "ABC;DEF;", which is cut to "ABC;DEF", the format
                // txb_kopi_til_Validating splits again.
                string s_persons = "";
                DataTable dt_copies = (DataTable) dbval_object.DSObject.Tables["t183bilag_kopi"];
                if (dt_copies.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt_copies.Rows)
                    {
                        if (dr.RowState != DataRowState.Deleted)
                        {
                            s_persons = s_persons + dr["person_k"].ToString() + ";";
                        }
                    }
                    if (s_persons.Length > 0)
                    {
                        s_persons = s_persons.Substring(0, s_persons.Length - 1);
                    }
                }
                txb_kopi_til.Text = s_persons;
                
                if (dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                {
                    txb_kopi_til.Properties.ReadOnly = false;
                }
                else
                {
                    txb_kopi_til.Properties.ReadOnly = ((cInvoice)dbval_object).Bilag_ro;
                }

            }

            if (txb_restbelop != null)
            {
                try
                {
                    // The remainder is the invoice amount minus the sum of the posting lines. For
                    // example, 1000.00 minus lines of 600 and 250 gives "150.00". A null sum or
                    // amount throws, and the text box is then cleared.
                    if (dbval_object.DSObject.Tables["t156konteringselement"].Rows.Count > 0)
                    {
                        Double d_rest = Convert.ToDouble(dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["fakturabelop"]) -
                                        Convert.ToDouble(dbval_object.DSObject.Tables["t156konteringselement"].Compute("sum(belop)", ""));
                        txb_restbelop.Text = d_rest.ToString("0.00");
                    }
                    else
                    {
                        // With no posting lines the whole invoice amount counts as remaining. For
                        // example, fakturabelop 1000 shows "1000.00".
                        Double d_rest = Convert.ToDouble(dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["fakturabelop"]);
                        txb_restbelop.Text = d_rest.ToString("0.00");
                    }
                }
                catch
                {
                    txb_restbelop.Text = "";
                }
            }

            if (txb_belop != null)
            {
                // KOSTNAD_V leaves the amount field unchanged.
                if (((cInvoice)dbval_object).InvoiceCategory == "KOSTNAD_V")
                {
                }
                else if (((cInvoice)dbval_object).InvoiceCategory == "KOSTNAD" &&
                         dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "BEH")
                {
                    txb_belop.Properties.ReadOnly = true;
                }
                else if (dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "ATT")
                {
                    txb_belop.Properties.ReadOnly = true;
                }
                else if (dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                {
                    txb_belop.Properties.ReadOnly = true;
                }
                else
                {
                    txb_belop.Properties.ReadOnly = false;
                }
            }

            if (com_konto != null)
            {
                if (((cInvoice)dbval_object).InvoiceCategory.Length > 6 && ((cInvoice)dbval_object).InvoiceCategory.Substring(0, 7) == "KOSTNAD")
                {
                    if (dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                    {
                        com_konto.Properties.ReadOnly = true;
                    }
                    else
                    {
                        com_konto.Properties.ReadOnly = false;
                    }
                }
            }

            if (com_avtale != null)
            {
                // The agreement lookup follows Bilag_ro alone. The supplier lookup below is also
                // locked whenever Bilagsoppsett is "SK".
                if (!((cInvoice)dbval_object).Bilag_ro)
                {
                    com_avtale.Properties.ReadOnly = false;
                }
                else
                {
                    com_avtale.Properties.ReadOnly = true;
                }
            }

            if (com_leverandor != null)
            {
                if (!((cInvoice)dbval_object).Bilag_ro && cStartData.GetJTParameter("Bilagsoppsett") != "SK")
                {
                    com_leverandor.Properties.ReadOnly = false;
                }
                else
                {
                    com_leverandor.Properties.ReadOnly = true;
                }
            }

            if (date_forfall != null)
            {
                // The due date is locked only in GOD. com_status_jtcombochanged also locks it as
                // soon as GOD is accepted from ATT, before any save.
                if (dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                {
                    date_forfall.Properties.ReadOnly = true;
                }
                else
                {
                    date_forfall.Properties.ReadOnly = false;
                }
            }

            if (date_bilag != null)
            {
                // For KOSTNAD categories the voucher date keeps the panel's lock. Other categories
                // lock it only in GOD.
                if (((cInvoice)dbval_object).InvoiceCategory.Length > 6 && ((cInvoice)dbval_object).InvoiceCategory.Substring(0, 7) == "KOSTNAD")
                {
                    
                }
                else
                {
                    if (dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                    {
                        date_bilag.Properties.ReadOnly = true;
                    }
                    else
                    {
                        date_bilag.Properties.ReadOnly = false;
                    }
                }
            }          
              
        }


        /// <summary>
        /// Lets the base build pan_detpanel, then finds each editor this form needs by its
        /// upper-cased Name in the panel's typed collections and wires the handlers. If two
        /// controls share a name, the later one in the loop overwrites the earlier field.
        /// </summary>
        protected override bool SetDetPanel()
        {            
            bool b2 = base.SetDetPanel();

            if (b2)
            {
                // The handler attached here has an empty body, so data updates on the panel
                // trigger nothing in this form.
                pan_detpanel.jtdetpaneldataupdated += new EventHandler(pan_detpanel_jtdetpaneldataupdated);

                // The panel must be added to the form before the named controls below are looked
                // up and wired.
                this.Controls.Add(pan_detpanel);

                int i;
                if (pan_detpanel.LookupEdits != null)
                {
                    for (i = 0; i < pan_detpanel.LookupEdits.Count; i++)
                    {
                        if (pan_detpanel.LookupEdits[i].Name.ToUpper() == "STATUS")
                        {
                            com_status = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                            com_status.DeleteKeyAllowed = false;
                            com_status.Paint +=new PaintEventHandler(com_status_Paint);
                            com_status.jtcombochanged += new EventHandler(com_status_jtcombochanged);

                            com_status.QueryPopUp +=new System.ComponentModel.CancelEventHandler(com_status_QueryPopUp);
                        }
                        else if (pan_detpanel.LookupEdits[i].Name.ToUpper() == "PERSON_K_GA_TIL")
                        {
                            com_ga_til = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                            com_ga_til.DeleteKeyAllowed = false;
                            com_ga_til.jtcombochanged += new EventHandler(com_ga_til_jtcombochanged);
                            com_ga_til.Paint += new PaintEventHandler(com_ga_til_Paint);
                        }
                        else if (pan_detpanel.LookupEdits[i].Name.ToUpper() == "PERSON_K_SAKSBEH")
                        {
                            com_saksbeh = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                            com_saksbeh.DeleteKeyAllowed = false;
                        }
                        else if (pan_detpanel.LookupEdits[i].Name.ToUpper() == "AKTIVITETS_KODE")
                        {
                            com_konto = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        }
                        else if (pan_detpanel.LookupEdits[i].Name.ToUpper() == "OBJEKT_KODE")
                        {
                            com_kostnadssted = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        }
                        else if (pan_detpanel.LookupEdits[i].Name.ToUpper() == "LEV_K")
                        {
                            com_leverandor = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        }
                        else if (pan_detpanel.LookupEdits[i].Name.ToUpper() == "AVTALE_OBJECTID")
                        {
                            com_avtale = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        }
                        else if (pan_detpanel.LookupEdits[i].Name.ToUpper() == "PERSON_K")
                        {
                            com_kontoansvarlig = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        }

                    }
                }

                // The checked combo's separator is set to ';' here. SaveCopyToNew splits the
                // checked items on this character, and SetFields joins with it.
                for (i = 0; i < pan_detpanel.CheckedComboBoxes.Count; i++)
                {
                    if (pan_detpanel.CheckedComboBoxes[i].Name.ToUpper() == "KOPI_TIL")
                    {
                        chb_kopi_til = (cJTCheckedComboBoxEdit)pan_detpanel.CheckedComboBoxes[i];
                        chb_kopi_til.EditValueChanged += new EventHandler(chb_kopi_til_EditValueChanged);
                        chb_kopi_til.Paint += new PaintEventHandler(chb_kopi_til_Paint);
                        chb_kopi_til.Properties.SeparatorChar = ';';
                    }
                }

                if (pan_detpanel.TextControlsVal != null)
                {
                    for (i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                    {
                        // MERKNAD can come from TextControlsVal or from MemoEdits. The MemoEdits
                        // loop runs later, so a match there replaces this one.
                        if (pan_detpanel.TextControlsVal[i].Name.ToUpper() == "MERKNAD")
                        {
                            txb_merk = (cJTMemoEdit)pan_detpanel.TextControlsVal[i];
                        }
                        else if (pan_detpanel.TextControlsVal[i].Name.ToUpper() == "KOPI_TIL")
                        {
                            txb_kopi_til = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                            // The text copy field starts editable here. SetFields later locks it
                            // again from Bilag_ro unless the voucher is GOD.
                            txb_kopi_til.Properties.ReadOnly = false;

                            // Typing in the field is checked on Validating against t146person.
                            // Double-clicking opens a pick list of persons who can receive copies.
                            txb_kopi_til.Validating += new System.ComponentModel.CancelEventHandler(this.txb_kopi_til_Validating);

                            txb_kopi_til.DoubleClick += new EventHandler(this.txb_kopi_til_DoubleClick);
                        }
                        else if (pan_detpanel.TextControlsVal[i].Name.ToUpper() == "NETTO_BELOP")
                        {
                            txb_belop = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                        }
                        else if (pan_detpanel.TextControlsVal[i].Name.ToUpper() == "OKO_PERIODE")
                        {
                            txt_budsjettperiode = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                        }
                        else if (pan_detpanel.TextControlsVal[i].Name.ToUpper() == "OKO_AAR")
                        {
                            txt_busdjettaar = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                        }
                    }
                }

                if (pan_detpanel.MemoEdits != null)
                {
                    for (i = 0; i < pan_detpanel.MemoEdits.Count; i++)
                    {
                        if (pan_detpanel.MemoEdits[i].Name.ToUpper() == "MERKNAD")
                        {
                            txb_merk = (cJTMemoEdit)pan_detpanel.MemoEdits[i];
                        }
                        
                    }
                }

                if (pan_detpanel.ButtonEdits != null)
                {
                    for (i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
                    {
                        if (pan_detpanel.ButtonEdits[i].Name.ToUpper() == "JOBT_OBJECTID")
                        {
                            codetxb_jobt_objectid = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
                            codetxb_jobt_objectid.EditValueChanged += new EventHandler(codetxb_jobt_objectid_EditValueChanged);
                            codetxb_jobt_objectid.Paint += new PaintEventHandler(codetxb_jobt_objectid_Paint);
                        }
                    }
                }

                if (pan_detpanel.DateEdits != null)
                {
                    for (i = 0; i < pan_detpanel.DateEdits.Count; i++)
                    {
                        if (pan_detpanel.DateEdits[i].Name.ToUpper() == "BILAGSDATO")
                        {
                            date_bilag = (cJTDateEdit)pan_detpanel.DateEdits[i];
                        }
                        else if (pan_detpanel.DateEdits[i].Name.ToUpper() == "FORFALLSDATO")
                        {
                            date_forfall = (cJTDateEdit)pan_detpanel.DateEdits[i];
                        } 
                        else if (pan_detpanel.DateEdits[i].Name.ToUpper() == "BETALT_DATO")
                        {
                            date_betalt = (cJTDateEdit)pan_detpanel.DateEdits[i];
                        }                        
                        else if (pan_detpanel.DateEdits[i].Name.ToUpper() == "DATO_FOR_STATUS")
                        {
                            date_status = (cJTDateEdit)pan_detpanel.DateEdits[i];
                        }
                    }
                }

                if (pan_detpanel.ListGrids != null)
                {
                    for (i = 0; i < pan_detpanel.ListGrids.Count; i++)
                    {
                        if (pan_detpanel.ListGrids[i].Name.ToUpper() == "KONTELEM")
                        {
                            kontel = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                            kontel.jttoolbarclicked += new EventHandler(this.kontel_jttoolbarclicked);

                            // The footer needs the grid to have columns named belop and
                            // netto_belop. Their summaries are set to Sum with two decimals, so
                            // 600 and 250 show as 850.00.
                            GridView gw = (GridView)kontel.MainView;
                            gw.OptionsView.ShowFooter = true;

                            // The footer sums belop and netto_belop across all posting lines.
                            gw.Columns["belop"].SummaryItem.FieldName = "belop";
                            gw.Columns["belop"].SummaryItem.DisplayFormat = "{0:n2}";
                            gw.Columns["belop"].SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                            
                            gw.Columns["netto_belop"].SummaryItem.FieldName = "netto_belop";
                            gw.Columns["netto_belop"].SummaryItem.DisplayFormat = "{0:n2}";
                            gw.Columns["netto_belop"].SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                            

                            if (kontel.GridControlDetPanel != null)
                            {
                                if (kontel.GridControlDetPanel.TextControlsVal != null)
                                {
                                    for (int j = 0; j < kontel.GridControlDetPanel.TextControlsVal.Count; j++)
                                    {
                                        if (((Control)kontel.GridControlDetPanel.TextControlsVal[j]).Name.ToUpper() == "REST_BELOP")
                                        {
                                            txb_restbelop = (cJTTextEdit)kontel.GridControlDetPanel.TextControlsVal[j];
                                            txb_restbelop.Properties.ReadOnly = true;
                                        }
                                    }
                                }
                            }

                            // The Validating handler is attached to the column's repository item,
                            // the editor template shared by every cell in the job code column, so
                            // it runs for whichever row is being edited.
                            for (int j = 0; j < ((GridView)kontel.MainView).Columns.Count; j++)
                            {
                                if (((GridView)kontel.MainView).Columns[j].Name.ToUpper() == "COLJOBT_KODE")
                                {
                                    GridColumn coljobcode = ((GridView)kontel.MainView).Columns[j];
                                    cJTRepositoryItemButtonEdit teste = (cJTRepositoryItemButtonEdit)coljobcode.ColumnEdit;

                                    // A job code typed in a grid cell is resolved to its object id
                                    // and stored on the focused row. An unknown code cancels the
                                    // edit.
                                    teste.Validating += new System.ComponentModel.CancelEventHandler(jobt_obj_Validating);

                                }
                            }

                        }
                    }
                }

                // The help group gets a read-only rich text viewer at a fixed position and size,
                // loaded from the file named by the ArtCodesFile parameter. When that file does
                // not exist, the group is hidden.
                for (i = 0; i < pan_detpanel.Groups.Count; i++)
                {
                    if (pan_detpanel.Groups[i].Name.ToUpper() == "GRP_HELP")
                    {
                        cJTGroupControl gc_help = (cJTGroupControl)pan_detpanel.Groups[i];

                        if (gc_help != null)
                        {
                            string s_destpath = cStartData.GetJTParameter("ArtCodesFile");
                            if (System.IO.File.Exists(s_destpath))
                            {
                                RichEditControl rec_help = new RichEditControl();
                                rec_help.Location = new Point(5, 25);
                                rec_help.Size = new Size(500, 200);
                                gc_help.Controls.Add(rec_help);
                                rec_help.ActiveViewType = RichEditViewType.Simple;
                                rec_help.ReadOnly = true;
                                rec_help.LoadDocument(s_destpath);

                            }
                            else
                            {
                                gc_help.Visible = false;
                            }
                        }
                    }
                }
            }

            // In "New" mode, SetFields is not called here, because it reads Rows[0] of a voucher
            // that has only just been created.
            if (s_formmode == "Get")
            {
                SetFields();
            }

            return b2;
        }

        /// <summary>
        /// Resolves the typed job code to an object id through cCommonSQL.GetDravoRiaObjidFromText.
        /// A non-empty result counts as found and is written to jobt_objectid on the focused data
        /// row, while the cell itself keeps the code.
        /// </summary>
        private void jobt_obj_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string s_objecid = cCommonSQL.GetDravoRiaObjidFromText(formactiveconn, ((ButtonEdit)sender).EditValue.ToString(), true);
            if (s_objecid.Length > 0)
            {
                DataRow dr = ((GridView)(kontel.MainView)).GetFocusedDataRow();
                 dr["jobt_objectid"] = s_objecid;
            }
            else
            {
                e.Cancel = true;
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JTCODENOTEXISTS"));
            }
        }

        private void chb_kopi_til_Paint(object sender, PaintEventArgs e)
        {
            b_kopitil_init = false;
        }

        /// <summary>
        /// The form is saved at once only when CustomerID equals the one value tested. For every
        /// other customer, the rebuilt copy rows wait for a normal save.
        /// </summary>
        private void chb_kopi_til_EditValueChanged(object sender, EventArgs e)
        {
            // Changes made while the control is being filled are ignored. Only user edits rebuild
            // the copy rows, and for one customer ID the form is also saved at once.
            if (!b_kopitil_init)
            {
                this.SaveCopyToNew();
                if (cStartData.CustomerID == "1006")
                {
                    this.Save();
                }
            }
        }

        /// <summary>
        /// The grid toolbar passes a cJTEventArgs whose EventType picks the action: AddOrderLines,
        /// AddExtraLine or ShowOrder. Any other event type does nothing.
        /// </summary>
        private void kontel_jttoolbarclicked(object sender, EventArgs e)
        {
            FDVSQL.cJTEventArgs jtevent = (FDVSQL.cJTEventArgs) e;

            if (jtevent.EventType == "AddOrderLines")
            {
                // The first list shows orders for this voucher's object id. Only the first
                // selected order is used, even if the list returns several.
                cJTObjectLOV orderlov = new cJTObjectLOV(formactiveconn, "135", "BESTLOV", FormObjectID);
                orderlov.Text = cJTApplicationText.GetUserMessage("BESTLOV");
                orderlov.ShowDialog();

                if (orderlov.DialogResult == DialogResult.OK)
                {
                    if (orderlov.SelectedNodes != null && orderlov.SelectedNodes.Count > 0)
                    {
                        string orderno = ((cNodeType)orderlov.SelectedNodes[0]).NodeCode;
                        // The second list shows the lines of the chosen order. The NodeCode of
                        // each selected line is the line index stored in bestref_k_indeks.
                        cJTObjectLOV bestlinelov = new cJTObjectLOV(formactiveconn, "", "BESTLINELOV", orderno);
                        bestlinelov.Text = cJTApplicationText.GetUserMessage("BESTLINELOV");
                        bestlinelov.ShowDialog();

                        if (bestlinelov.DialogResult == DialogResult.OK)
                        {
                            DataTable dt_invline = dbval_object.DSObject.Tables["t156konteringselement"];
                            bool b_alredy = false;

                            // Order lines already on the voucher, matched by order number and line
                            // index, are skipped and reported once at the end.
                            for (int i = 0; i < bestlinelov.SelectedNodes.Count; i++)
                            {
                                bool b_exist = false;
                                foreach (DataRow dr in dt_invline.Rows)
                                {
                                    if (dr["bestref_k"].ToString() == orderno &&
                                       dr["bestref_k_indeks"].ToString() == ((cNodeType)bestlinelov.SelectedNodes[i]).NodeCode)
                                    {
                                        b_exist = true;
                                        b_alredy = true;
                                    }
                                }

                                if (!b_exist)
                                {
                                    DataRow dr = dt_invline.NewRow();

                                    dr["bestref_k"] = orderno;
                                    dr["bestref_k_indeks"] = ((cNodeType)bestlinelov.SelectedNodes[i]).NodeCode;
                                    // Only for the one CustomerID tested is a fixed arts_kode
                                    // written. Other customers leave it empty on the new line.
                                    if (cStartData.CustomerID == "2001")
                                    {
                                        dr["arts_kode"] = "27";
                                    }

                                    // The line index also serves as the key that
                                    // GetRelatedCostLineInfo uses to find the cost line whose
                                    // account, cost centre, project, company, person, object and
                                    // accounting period are copied.
                                    string s_strategy = ((cNodeType)bestlinelov.SelectedNodes[i]).NodeCode;
                                    
                                    string s_err = "OK";
                                    DataTable dt_besline = new DataTable();

                                    s_err = cOrder.GetRelatedCostLineInfo(formactiveconn, orderno, s_strategy, ref dt_besline);
                                    if (s_err != "OK")
                                    {
                                        // A failed lookup throws out of the loop, so lines added
                                        // before it stay in the table.
                                        throw new cDBException(s_err);
                                    }

                                    // Only the first row of the cost-line result is used. An empty
                                    // result throws IndexOutOfRange.
                                    dr["aktivitets_kode"] = dt_besline.Rows[0]["konto"];
                                    dr["objekt_kode"] = dt_besline.Rows[0]["kostnadssted"];
                                    dr["prosj_ref"] = dt_besline.Rows[0]["prosj_ref"];
                                    dr["firma_k"] = dt_besline.Rows[0]["firma_k"];
                                    dr["person_k"] = dt_besline.Rows[0]["person_k"];
                                    dr["jobt_objectid"] = dt_besline.Rows[0]["rel_objectid"];
                                    dr["oko_aar"] = dt_besline.Rows[0]["oko_aar"];
                                    dr["oko_periode"] = dt_besline.Rows[0]["oko_periode"];

                                    dt_invline.Rows.Add(dr);
                                }
                            }

                            if (b_alredy)
                            {
                                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SOMEORDERLINESALREADYEXISTS"));
                            }
                        }

                        bestlinelov.Dispose();
                        bestlinelov = null;
                    }
                }

                orderlov.Dispose();
                orderlov = null;
            }
            else if (jtevent.EventType == "AddExtraLine")
            {
                DataTable dt_invline = dbval_object.DSObject.Tables["t156konteringselement"];
                DataRow dr = dt_invline.NewRow();

                // With no focused row, an empty line is added. Otherwise, a "GEBYR" line with
                // index 0 copies the focused line's order and accounting fields.
                if (kontel.FocusedRowDSIndex > -1)
                {
                    // FocusedRowDSIndex indexes the data table's Rows directly. For example, index
                    // 2 copies the order number and accounting fields of the third row into a new
                    // fee line with index 0.
                    DataRow drp = dt_invline.Rows[kontel.FocusedRowDSIndex];
                    dr["bestref_k"] = drp["bestref_k"];
                    dr["bestref_k_indeks"] = 0;
                    if (cStartData.CustomerID == "2001")
                    {
                        dr["arts_kode"] = "27";
                    }

                    dr["fakt_kosttype"] = "GEBYR";
                    dr["aktivitets_kode"] = drp["aktivitets_kode"];
                    dr["objekt_kode"] = drp["objekt_kode"];
                    dr["prosj_ref"] = drp["prosj_ref"];
                    dr["firma_k"] = drp["firma_k"];
                    dr["person_k"] = drp["person_k"];
                    dr["jobt_objectid"] = drp["jobt_objectid"];
                    dr["oko_aar"] = drp["oko_aar"];
                    dr["oko_periode"] = drp["oko_periode"];
                }                

                dt_invline.Rows.Add(dr);
            }
            else if (jtevent.EventType == "ShowOrder")
            {
                DataTable dt_invline = dbval_object.DSObject.Tables["t156konteringselement"];
                

                // Builds a node with category BESTORDER and the focused line's order number, and
                // raises "Get" for it through cJTEvent. With no focused row nothing happens.
                if (kontel.FocusedRowDSIndex > -1)
                {
                    DataRow dr = dt_invline.Rows[kontel.FocusedRowDSIndex];

                    cNodeType jtnode = new cNodeType();

                    jtnode.NodeCode = dr["bestref_k"].ToString();
                    jtnode.ObjectCategory = "BESTORDER";

                    ArrayList arjtnodes = new ArrayList();
                    arjtnodes.Add(jtnode);
                    
                    cJTEvent jtevent2 = new cJTEvent();
                    jtevent2.PerformEvent("Get", arjtnodes);

                }
            }

        }

        private void codetxb_jobt_objectid_Paint(object sender, PaintEventArgs e)
        {
            this.b_jtobjpainted = true;
        }

        private void com_status_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // For invoice categories without KOSTNAD, the status list cannot be opened while the
            // status is REG or FOR.
            if (((cInvoice)dbval_object).InvoiceCategory.IndexOf("KOSTNAD") == -1)
	        {
                string s_curstatus = dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString();
                if (s_curstatus == "REG" ||
                    s_curstatus == "FOR")
                {
                    e.Cancel = true;
                }	                
	        }
        }

        private void com_status_Paint(object sender, PaintEventArgs e)
        {
            this.b_statuspainted = true;
        }

        private void com_ga_til_Paint(object sender, PaintEventArgs e)
        {
            this.b_gatilpainted = true;
        }

        private void com_ga_til_jtcombochanged(object sender, EventArgs e)
        {
            if (com_saksbeh != null)
            {
                // The rule is applied only after the control has painted. The case handler can be
                // edited only when "ga til" equals the current user's initials, and an empty "ga
                // til" locks it.
                if (this.b_gatilpainted && dbval_object.DSObject.Tables["t155konteringsbilag"].Rows.Count > 0)
                {
                    if (((cJTLookUpEdit)sender).EditValue != null)
                    {
                        string s_currinitialer = ((cJTLookUpEdit)sender).EditValue.ToString();
                        // The selected initials are compared with the static
                        // cInvoice.PersonInitialer. For example, if the current user is ABC and
                        // "ga til" is set to DEF, the case handler combo is locked.
                        if (s_currinitialer != cInvoice.PersonInitialer)
                        {
                            this.com_saksbeh.Properties.ReadOnly = true;
                        }
                        else
                        {
                            this.com_saksbeh.Properties.ReadOnly = false;
                        }
                    }
                    else
                    {
                        this.com_saksbeh.Properties.ReadOnly = true;
                    }
                }
            }
        }

        /// <summary>
        /// Rules by requested status: ATT needs CheckReadyForAttest, UserGaTil, a previous status
        /// of BEH, IsGaTil under "SK" and the correct code. GOD has separate paths for KOSTNAD
        /// categories and for the rest. REG or FOR from BEH is refused, and from ATT only GOD or
        /// BEH are allowed. Any change not listed, such as REG to BEH, passes without checks.
        /// </summary>
        private void com_status_jtcombochanged(object sender, EventArgs e)
        {
            // Status changes are checked only after the combo has painted, so values set while
            // loading do not go through the transition rules.
            if (b_statuspainted && dbval_object.DSObject.Tables["t155konteringsbilag"].Rows.Count > 0)
            {
                // The stored row status is the previous value. The combo's EditValue is the
                // requested one, and every refusal writes the previous value back into the combo.
                string s_prevstatus = dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString();
                string s_currstatus = ((cJTLookUpEdit)sender).EditValue.ToString();

                if (s_prevstatus != s_currstatus)
                {
                    if (s_currstatus == "ATT")
                    {
                        // When CheckReadyForAttest returns false, the combo is reverted and this
                        // handler shows no message.
                        if (((cInvoice)dbval_object).CheckReadyForAttest())
                        {
                            if (!((cInvoice)dbval_object).UserGaTil)
                            {
                                MessageBox.Show("Du mangler rettigheter til å attestere et bilag");
                                ((cJTLookUpEdit)sender).EditValue = s_prevstatus;
                            }
                            else if (s_prevstatus != "BEH")
                            {
                                MessageBox.Show("Bilaget må være behandlet før det kan attesteres");
                                ((cJTLookUpEdit)sender).EditValue = s_prevstatus;
                            }
                            else
                            {
                                if (cStartData.GetJTParameter("Bilagsoppsett") == "SK" && !((cInvoice)dbval_object).IsGaTil)
                                {
                                    MessageBox.Show("Du må være mottaker for å attestere et bilag");
                                    ((cJTLookUpEdit)sender).EditValue = s_prevstatus;                                      
                                }
                                else
                                {
                                    // The code is typed masked and compared as a plain string with
                                    // cInvoice.AttCode. Cancelling the dialog reverts the combo
                                    // like a wrong code.
                                    cJTInputBox input = new cJTInputBox("Angi attestasjonskode");
                                    input.SetPasswordFormat();
                                    if (input.ShowDialog() == DialogResult.OK)
                                    {
                                        string pass = input.InputValue;
                                        // An empty AttCode always fails, so a missing code can
                                        // never match an empty entry.
                                        if (pass != ((cInvoice)dbval_object).AttCode || ((cInvoice)dbval_object).AttCode.Length == 0)
                                        {
                                            MessageBox.Show("Feil attestasjonskode - attestasjon ugyldig");
                                            ((cJTLookUpEdit)sender).EditValue = s_prevstatus;
                                        }
                                        else
                                        {
                                            // On a correct code, the ATT path does not write the
                                            // status into the row. It only stamps today's date and
                                            // sets InvoiceApproved, and the new status reaches the
                                            // row through the combo's binding when saved.
                                            if (date_status != null) (date_status).EditValue = System.DateTime.Today;
                                            ((cInvoice)dbval_object).InvoiceApproved = true;

                                        }
                                    }
                                    else
                                    {
                                        ((cJTLookUpEdit)sender).EditValue = s_prevstatus;
                                    }

                                    input.Dispose();
                                    input = null;
                                }
                            }

                            // When moving from GOD to ATT, the status date goes back to its
                            // earlier value instead of keeping the approval date.
                            if (s_prevstatus == "GOD")
                            {
                                if (date_status != null && date_status.OldEditValue != null)
                                {
                                    date_status.EditValue = date_status.OldEditValue;
                                }
                            }
                        }
                        else
                        {
                            ((cJTLookUpEdit)sender).EditValue = s_prevstatus;
                        }
                    }
                    else if (s_currstatus == "GOD" &&
                        (((cInvoice)dbval_object).InvoiceCategory == "KOSTNAD_V" ||
                        ((cInvoice)dbval_object).InvoiceCategory == "KOSTNAD"))
                    {
                        bool b_revert = false;
                        try
                        {
                            // For KOSTNAD categories, GOD needs Godkjenner "J", the correct code,
                            // and TransferredCostPlaced. Only then are the status and case handler
                            // written directly into the row and the cost transfer flagged for
                            // save.
                            if (cInvoice.Godkjenner == "J")
                            {
                                cJTInputBox input = new cJTInputBox("Angi attestasjonskode");
                                input.SetPasswordFormat();
                                if (input.ShowDialog() == DialogResult.OK)
                                {
                                    string pass = input.InputValue;
                                    if (pass != ((cInvoice)dbval_object).AttCode || ((cInvoice)dbval_object).AttCode.Length == 0)
                                    {
                                        MessageBox.Show("Feil attestasjonskode - endring av status avbrutt!");
                                        b_revert = true;
                                    }
                                    else
                                    {
                                        if (((cInvoice)dbval_object).TransferredCostPlaced())
                                        {
                                            // This path writes the case handler (the current user)
                                            // and the GOD status straight into the row. As a
                                            // result, a later change on the combo reads GOD as the
                                            // previous status even before a save, and
                                            // TranserCostsOnSave tells the save to transfer the
                                            // costs.
                                            dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["person_k_saksbeh"] = cStartData.JTUser;
                                            dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"] = s_currstatus;
                                            ((cInvoice)dbval_object).TranserCostsOnSave = true;
                                            if (this.codetxb_jobt_objectid != null) this.codetxb_jobt_objectid.Properties.ReadOnly = true;
                                            if (date_status != null) (date_status).EditValue = System.DateTime.Today;
                                        }
                                        else
                                        {
                                            b_revert = true;
                                        }
                                    }
                                }
                                else
                                {
                                    b_revert = true;
                                }

                                input.Dispose();
                                input = null;
                            }
                            else
                            {
                                // The message text is passed through GetUserMessage as its key.
                                // TransferredCostPlaced returning false reverts the combo with no
                                // message from this handler.
                                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("Du mangler rettigheter til å kunne sette en kostnadsføring til Godkjent!"));
                                b_revert = true;
                            }
                        }
                        catch (cDBException ex)
                        {
                            cUserMessage.ShowMessage(ex.JTMessage);
                            b_revert = true;
                        }
                        catch (Exception ex)
                        {
                            cUserMessage.ShowMessage(ex.Message);
                            b_revert = true;
                        }
                        finally
                        {
                            // The finally block reverts the combo on any refusal or exception, so
                            // a failed approval never leaves GOD selected.
                            if (b_revert)
                            {
                                ((cJTLookUpEdit)sender).EditValue = s_prevstatus;
                            }
                        }
                    }
                    else if (s_currstatus == "GOD")
                    {
                        // Apart from KOSTNAD categories, approval is allowed only straight from
                        // ATT.
                        if (s_prevstatus != "ATT")
                        {
                            // For example, REG to GOD on a non-KOSTNAD voucher shows
                            // INVCANNOTAPPROVE and puts REG back, while ATT to GOD goes on to the
                            // right and readiness checks.
                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("INVCANNOTAPPROVE"));
                            ((cJTLookUpEdit)sender).EditValue = s_prevstatus;
                        }
                        else if (cInvoice.Godkjenner == "J")
                        {
                            if (((cInvoice)dbval_object).CheckReadyForApprove())
                            {
                                ((cInvoice)dbval_object).InvoiceApproved = true;

                                // Approval locks the voucher and due dates at once, before saving.
                                // b_statuschangedtoapproved remembers this so that a return to ATT
                                // can unlock them.
                                if (this.date_bilag != null)
                                {
                                    this.date_bilag.Properties.ReadOnly = true;
                                }

                                if (this.date_forfall != null)
                                {
                                    this.date_forfall.Properties.ReadOnly = true;
                                }

                                this.b_statuschangedtoapproved = true;

                                if (date_status != null) (date_status).EditValue = System.DateTime.Today;
                            }
                            else
                            {
                                ((cJTLookUpEdit)sender).EditValue = s_prevstatus;
                            }
                        }
                        else
                        {
                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOAPPROVEPRIV"));
                            ((cJTLookUpEdit)sender).EditValue = s_prevstatus;
                        }
                    }
                    else if (s_currstatus == "REG" && s_prevstatus == "BEH")
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("INVCANNOTSTATUS1"));
                        ((cJTLookUpEdit)sender).EditValue = s_prevstatus;
                    }
                    else if (s_currstatus == "FOR" && s_prevstatus == "BEH")
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("INVCANNOTSTATUS2"));
                        ((cJTLookUpEdit)sender).EditValue = s_prevstatus;
                    }
                    else if (s_prevstatus == "ATT" &&
                            (s_currstatus != "GOD" && s_currstatus != "BEH"))
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("INVCANNOTSTATUSFROMATT"));
                        ((cJTLookUpEdit)sender).EditValue = s_prevstatus;
                    }
                    
                }
                else
                {
                    // The combo went back to the stored status. If approval had been chosen from
                    // ATT, the date fields locked at that point are unlocked again.
                    if (s_prevstatus == "ATT")
                    {
                        if (b_statuschangedtoapproved)
                        {
                            if (this.date_bilag != null)
                            {
                                this.date_bilag.Properties.ReadOnly = false;
                            }

                            if (this.date_forfall != null)
                            {
                                this.date_forfall.Properties.ReadOnly = false;
                            }

                            this.b_statuschangedtoapproved = false;
                        }
                    
                    }
                }
            }
        }

        /// <summary>
        /// Splits the typed text on ';', looks each upper-cased name up in t146person and passes
        /// all persons found to SaveCopyTo. Names not found give no row, so they are dropped from
        /// t183bilag_kopi and from the rebuilt text. Validation is never cancelled, and any error
        /// leaves the copy table unchanged.
        /// </summary>
        private void txb_kopi_til_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string s_ret = "OK";
            Boolean b_temp = true;

            try
            {
                // A null EditValue throws here. The catch blocks below swallow it, so SaveCopyTo
                // is not called.
                string s_pers = ((cJTTextEdit)sender).EditValue.ToString();
                DataSet ds_per = new DataSet();

                // An empty text skips every lookup, so ds_per has no table and an empty DataTable
                // goes to SaveCopyTo, which deletes every copy row and clears the text.
                if (s_pers.Length > 0)
                {
                    while (b_temp)
                    {
                        // For example, "abc;DEF" gives "abc" (looked up as ABC) with "DEF" left
                        // over, then no ';' is found, so DEF is the last name. "ABC;" leaves an
                        // empty rest, which ends the loop with no extra lookup.
                        int i_per = s_pers.IndexOf(";");
                        string s_person = "";
                        // A leading ';' gives i_per 0 and falls to the else branch, which treats
                        // the whole rest of the string as one name and ends the loop.
                        if (i_per > 0)
                        {
                            s_person = s_pers.Substring(0, i_per);
                            s_pers = s_pers.Substring(i_per + 1);
                        }
                        else
                        {
                            if (s_pers.Length > 0)
                            {
                                s_person = s_pers;
                            }
                            b_temp = false;
                        }

                        if (s_person.Length > 0)
                        {
                            // Each name is upper-cased and its quotes are doubled before it goes
                            // into the SQL. Every lookup loads into the same "t146person" table,
                            // so the found persons add up into one table for SaveCopyTo.
                            s_ret = formactiveconn.GetDataSet(ref ds_per, "t146person", "select person_k, firma_k from t146person where person_k = '" + s_person.ToUpper().Replace("'", "''") + "'");
                            if (s_ret != "OK")
                            {
                                throw new cDBException(s_ret);
                            }
                        }
                    }


                }

                DataTable dt_per;
                if (ds_per.Tables.Count > 0)
                {
                    dt_per = ds_per.Tables[0];
                }
                else
                {
                    dt_per = new DataTable();
                }

                SaveCopyTo(dt_per);

            }
            catch (cDBException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rebuilds t183bilag_kopi from the checked combo. GetCheckedItems is read as one
        /// ';'-separated string of checked values, which is split into a list, and rows are then
        /// deleted or added to match that list.
        /// </summary>
        private void SaveCopyToNew()
        {
            string s_kopi = chb_kopi_til.Properties.GetCheckedItems().ToString();

            List<string> listcopies = new List<string>();

            bool b_break = false;
            while (!b_break)
            {
                string s_item = "";
                // The checked items are split on ';' and trimmed, the same separator set on the
                // control. An empty item ends the parse, so an empty selection gives an empty list
                // and every existing copy row is deleted.
                int i_pos = s_kopi.IndexOf(";");
                if (i_pos > -1)
                {
                    s_item = s_kopi.Substring(0, i_pos).Trim();
                    s_kopi = s_kopi.Substring(i_pos +1);
                }
                else
                {
                    s_item = s_kopi.Trim();
                    b_break = true;
                }

                if (s_item.Length > 0)
                {
                    listcopies.Add(s_item);
                }
                else
                {
                    b_break = true;
                }
            }

            DataTable dt_copies = (DataTable)dbval_object.DSObject.Tables["t183bilag_kopi"];

            if (dt_copies.Rows.Count > 0)
            {

                // Select() returns a snapshot array, so rows can be marked deleted while looping
                // without changing the collection being enumerated.
                foreach (DataRow dr in dt_copies.Select())
                {
                    // The match is case-sensitive here, but the add loop below compares upper-case
                    // values. A name that differs only in case is deleted here and then added
                    // again as a new row.
                    if (!listcopies.Contains(dr["person_k"].ToString()))
                    {
                        dr.Delete();
                    }
                }
            }


            // Each listed name missing from the live rows, compared in upper case, gets a new row
            // with this form's object id and firma_k "INTERN".
            foreach (string s_pers in listcopies)
            {
                bool b_found = false;

                foreach (DataRow dr in dt_copies.Rows)
                {
                    if (dr.RowState != DataRowState.Deleted && dr["person_k"].ToString().ToUpper() == s_pers.ToUpper())
                    {
                        b_found = true;
                    }
                }
                if (!b_found)
                {
                    DataRow drnew = dt_copies.NewRow();
                    drnew["objectid"] = FormObjectID;
                    drnew["person_k"] = s_pers;
                    drnew["firma_k"] = "INTERN";
                    dt_copies.Rows.Add(drnew);
                }
            }
        }

        /// <summary>
        /// Makes t183bilag_kopi match dtnew, pairing rows on both person_k and firma_k. Unmatched
        /// copy rows are deleted and missing pairs are added. The text box is then rewritten from
        /// dtnew in its own row order. dtnew must have person_k and firma_k columns.
        /// </summary>
        private void SaveCopyTo(DataTable dtnew)
        {
            DataTable dt_copies = (DataTable) dbval_object.DSObject.Tables["t183bilag_kopi"];
            
            bool b_found = false;
            if (dt_copies.Rows.Count > 0)
            {

                // Rows already deleted never set b_found, so they reach Delete() again. Rows in
                // dtnew that match neither person_k nor firma_k are removed from the copy table.
                foreach (DataRow dr in dt_copies.Select())
                {
                    b_found = false;
                    if (dr.RowState != DataRowState.Deleted)
                    {
                        foreach (DataRow d_new in dtnew.Rows)
                        {
                            if (d_new["person_k"].ToString() == dr["person_k"].ToString() &&
                                d_new["firma_k"].ToString() == dr["firma_k"].ToString())
                            { 
                                b_found = true; 
                            }
                        }
                    }
                    if (!b_found)
                    {
                        dr.Delete();
                    }
                }
            }

            string s_persons = "";
            if (dtnew.Rows.Count > 0)
            {
                foreach (DataRow d_new in dtnew.Rows)
                {
                    b_found = false;
                    foreach (DataRow dr in dt_copies.Rows)
                    {
                        if (dr.RowState != DataRowState.Deleted)
                        {
                            if (d_new["person_k"].ToString() == dr["person_k"].ToString() &&
                                d_new["firma_k"].ToString() == dr["firma_k"].ToString())
                            {
                                b_found = true;
                         
                            }
                        }
                    }
                    if (!b_found)
                    {
                        DataRow drnew = dt_copies.NewRow();
                        drnew["objectid"] = FormObjectID;
                        drnew["person_k"] = d_new["person_k"];
                        drnew["firma_k"] = d_new["firma_k"];
                        dt_copies.Rows.Add(drnew);    
                    }
                    // The text is built from the names in dtnew, not from the names the user
                    // typed. For example, rows ABC and DEF give "ABC;DEF;", which the next line
                    // cuts to "ABC;DEF".
                    s_persons = s_persons + d_new["person_k"].ToString() + ";";
                }
                // Drops the trailing ';' from the joined list. This step only runs when dtnew has
                // rows, so the text box is cleared when nothing was chosen.
                s_persons = s_persons.Substring(0, s_persons.Length - 1);
            }

            if (txb_kopi_til != null)
            {
                txb_kopi_til.Text = s_persons;
            }
  
        }

        /// <summary>
        /// Opens a pick list only when the copy field is editable. The source lists active (status
        /// 'A') INTERN persons flagged 'J' as copy receiver, case handler or recipient; nvl treats
        /// a null flag as 'N'.
        /// </summary>
        private void txb_kopi_til_DoubleClick(object sender, EventArgs e)
        {
            string s_rtn = "OK";

            try
            {
                if (!this.txb_kopi_til.Properties.ReadOnly)
                {
                    DataSet ds_per = new DataSet();

                    s_rtn = formactiveconn.GetDataSet(ref ds_per, "t146person", "select person_k, person_t, firma_k from t146person where (nvl(kopi_til,'N') = 'J' or nvl(saksbeh,'N') = 'J' or nvl(mottaker,'N') = 'J') and nvl(status,'N') = 'A' and firma_k = 'INTERN'");
                    if (s_rtn != "OK")
                    {
                        throw new cDBException(s_rtn);
                    }
                    // The pick list gets the source table with person_t and person_k as its column
                    // names.
                    cJTPickList pl = new cJTPickList();
                    pl.SetSourceData(ds_per.Tables[0], "person_t", "person_k");

                    foreach (DataRow dr in dbval_object.DSObject.Tables["t183bilag_kopi"].Rows)
                    {
                        // Every existing copy recipient is loaded into a second table,
                        // "t146person_dest", which becomes Tables[1] and is shown as the pick
                        // list's preselected destination.
                        s_rtn = formactiveconn.GetDataSet(ref ds_per, "t146person_dest", "select person_k, person_t, firma_k from t146person where firma_k = 'INTERN' and person_k = '" + dr["person_k"].ToString().Replace("'", "''") +  "' and firma_k = '" + dr["firma_k"].ToString().Replace("'", "''") + "'");
                        if (s_rtn != "OK")
                        {
                            throw new cDBException(s_rtn);
                        }
                    }

                    DataTable dt_dest = null;

                    if (ds_per.Tables.Count > 1)
                    {
                        dt_dest = ds_per.Tables[1];
                    }
                    else
                    {
                        // With no copy rows there is no second table, so an empty clone of the
                        // source schema serves as the destination.
                        dt_dest = ds_per.Tables[0].Clone();
                    }

                    pl.SetDestinationData(dt_dest, "person_t", "person_k");
                    pl.ShowDialog();

                    if (pl.DialogResult == DialogResult.OK)
                    {
                        // On OK, the chosen rows go to SaveCopyTo, which syncs the copy table and
                        // rewrites the text. Cancel leaves both unchanged.
                        SaveCopyTo(pl.ChosenData);
                    }

                    pl.Dispose();
                    pl = null;
                }
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception)
            {

            }
        }

        private void codetxb_jobt_objectid_EditValueChanged(object sender, EventArgs e)
        {
            // Changes during loading or before the first paint are skipped. A KOSTNAD voucher in
            // BEH refuses the change and puts the old value back.
            if (!b_initializing && this.b_jtobjpainted &&
                dbval_object.DSObject.Tables["t155konteringsbilag"].Rows.Count > 0)
            {
                try
                {

                    Object oldval = ((cJTCodeTextEdit)sender).OldEditValue;
                    Object val = ((cJTCodeTextEdit)sender).EditValue;

                    if (cFunctions.ObjectIdToString(oldval)
                                        !=
                        cFunctions.ObjectIdToString(val))
                    {

                        string s_val = cFunctions.ObjectIdToString(val);

                        if (((cInvoice)dbval_object).InvoiceCategory.Length > 6 && ((cInvoice)dbval_object).InvoiceCategory.Substring(0, 7) == "KOSTNAD")
                        {
                            if (dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "BEH")
                            {
                                // The exception is only a signal to the catch below. There, the
                                // message text picks the user message and the old value is put
                                // back.
                                throw new Exception("ALLEREDEBEHANDLET");                               
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (ex.Message == "ALLEREDEBEHANDLET")
                    {
                        cUserMessage.ShowMessage("Kan ikke endre DravoRia-objekt for en kostandsføring som har status Behandlet!");
                    }
                    else
                    {
                        cUserMessage.ShowMessage(ex.Message);
                    }
                    // The paint flag is cleared before the old value is restored, so the restoring
                    // EditValueChanged does not check again.
                    this.b_jtobjpainted = false;
                    ((cJTCodeTextEdit)sender).EditValue = ((cJTCodeTextEdit)sender).OldEditValue;
                }

            }
        }

        #region Saving data methods

        /// <summary>
        /// Attached in SetDetPanel with an empty body, so panel data updates trigger nothing here.
        /// </summary>
        private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
        {
        }

        public override bool GetData(string s_nodecode)
        {
            b_initializing = true;

            // The initializing flag stays set while data loads and fields are locked, so change
            // handlers ignore the values being filled in.
            bool b_res = base.GetData(s_nodecode);

            // SetFields runs whether or not loading succeeded. During the constructor every editor
            // field is still null, so nothing is locked at that point.
            SetFields();

            b_initializing = false;
           
            return b_res; 
        }
        
        /// <summary>
        /// DoFieldControl returns "OK" in every path as written, so the base save always runs after
        /// the year and period defaults are set. SetFields then works out the locks again.
        /// </summary>
        public override bool Save()
        {
            bool b_ret = false;

            // A KOSTNAD voucher with an empty budget year or period gets the current year and
            // period before saving.
            string s_ret = DoFieldControl();
            
            if (s_ret == "OK")
            {
                b_ret = base.Save();
                      
                // Lock states are worked out again after saving, because the status or rights may
                // have changed.
                SetFields();

                if (((cInvoice)dbval_object).TranserCostsOnSave && !b_newcost)
                {
                    

                }

                // Cleared after every save that passed the field check, whether or not base.Save
                // returned true.
                b_newcost = false;
            }
            else
            {
                cUserMessage.ShowMessage(s_ret);
            }

            return b_ret;
        }
        #endregion Saving data methods

        /// <summary>
        /// ShowBilag and PrintBilag both need a voucher row with a non-empty bilagsdato, which
        /// Convert.ToDateTime parses. Without it, neither event does anything. Printing also passes
        /// the object id used to pick the report.
        /// </summary>
        public override void PerformEvent(string s_event)
        {
            if (s_event == "ShowBilag")
            {
                if (this.dbval_object.DSObject.Tables["t155konteringsbilag"] != null)
                {
                    DataTable dt_1 = dbval_object.DSObject.Tables["t155konteringsbilag"];
                    
                    if (dt_1.Rows.Count > 0)
                    {
                        if (dt_1.Rows[0]["bilagsdato"].ToString().Length > 0)
                        {
                            ShowInvoice(dt_1.Rows[0]["bilagsnummer"].ToString(),
                                            Convert.ToDateTime(dt_1.Rows[0]["bilagsdato"]));
                        }
                    }
                }
            }
            else if (s_event == "PrintBilag")
            {
                if (this.dbval_object.DSObject.Tables["t155konteringsbilag"] != null)
                {
                    DataTable dt_1 = dbval_object.DSObject.Tables["t155konteringsbilag"];

                    if (dt_1.Rows.Count > 0)
                    {
                        if (dt_1.Rows[0]["bilagsdato"].ToString().Length > 0)
                        {
                            PrintInvoice(dt_1.Rows[0]["objectid"].ToString(),
                                           dt_1.Rows[0]["bilagsnummer"].ToString(),
                                            Convert.ToDateTime(dt_1.Rows[0]["bilagsdato"]));
                        }
                    }
                }
            }
        }
        #region Other methods

        private string DoFieldControl()
        {
            string s_ret = "OK";

            // The defaults use today's year and period, not the payment date that SetFields uses
            // for the posting line. IndexOf matches KOSTNAD anywhere in the category.
            if (((cInvoice)dbval_object).InvoiceCategory.IndexOf("KOSTNAD") > -1)
            {
                // For KOSTNAD categories these text controls must exist on the panel, or this
                // throws.
                if (txt_busdjettaar.EditValue == null || txt_busdjettaar.EditValue.ToString().Length == 0)
                {
                    this.txt_busdjettaar.EditValue = DateTime.Now.Year;
                }

                if (txt_budsjettperiode.EditValue == null || txt_budsjettperiode.EditValue.ToString().Length == 0)
                {
                    this.txt_budsjettperiode.EditValue = cFunctions.FindOkoPeriod(DateTime.Now);
                }
            }

            return s_ret;
        }

        /// <summary>
        /// LOV is overridden with an empty body, so this form has no list-of-values action.
        /// </summary>
        public override void LOV()
        {
        }
        #endregion Other methods

        /// <summary>
        /// With Bilagsoppsett "SK", the voucher report is opened in preview. Otherwise the report
        /// wizard runs, and on OK a detail report form is built for a BILAG report node with an
        /// empty parameter table.
        /// </summary>
        public static void PrintInvoice(string s_obj, string s_invno, DateTime d_invdate)
        {
            string s_bilag = cStartData.GetJTParameter("Bilagsoppsett");
            
            if (cStartData.GetJTParameter("Bilagsoppsett") == "SK")
            {
                cInvoiceReport inv = new cInvoiceReport(s_obj);
                inv.ShowPreview();
            }
            else
            {
                System.Collections.ArrayList arjtnodes = new System.Collections.ArrayList();
                cNodeType selnode = new cNodeType();
                selnode.ObjectCategory = "BILAG";
                selnode.ObjectCatType = "REPORT";
                selnode.NodeCode = s_obj;
                arjtnodes.Add(selnode);

                // These values are read back from the node just built, so they equal BILAG, REPORT
                // and s_obj.
                string s_objectcategory = ((cNodeType)arjtnodes[0]).ObjectCategory;
                string s_objectcattype = ((cNodeType)arjtnodes[0]).ObjectCatType;
                string s_nodecode = ((cNodeType)arjtnodes[0]).NodeCode;
                string s_repcategory = "";
                string s_repurl = "";
                Hashtable repparam = new Hashtable();
                Boolean b_orientation = false;

                // The using block disposes the wizard after its dialog closes, whichever button
                // was pressed.
                using (cJTReportWizard wr = new cJTReportWizard(cActiveConn.ActiveConn, null, "PrintInvoice", s_nodecode))
                {
                    wr.ShowDialog();

                    if (wr.DialogResult == DialogResult.OK)
                    {

                        s_repcategory = wr.ReportType;
                        s_repurl = wr.ReportOutput;

                        // Only the exact text "Landscape" sets the orientation flag. Any other
                        // value passes false to the report form.
                        if (wr.RepOrientation == "Landscape")
                        {
                            b_orientation = true;
                        }

                        cJTDetailReportForm repform = new cJTDetailReportForm(cActiveConn.ActiveConn, arjtnodes, s_repurl, b_orientation, repparam);

                        // The scanned voucher file is printed as well, but only for printed output
                        // with related documents requested.
                        if (wr.ReportOutput == "Print" && wr.RepPrintRelDocs == "True")
                        {
                            PrintInvoiceFile(s_invno, d_invdate);
                        }
                    }
                }
               
            }
        }

        /// <summary>
        /// Builds the path as FakturaSti, then the voucher year, then the voucher number. For
        /// number 123 in year Y, it tries FakturaSti\Y\123.pdf first and returns the first existing
        /// file with its extension.
        /// </summary>
        private static string InvoiceFileName(string s_invno, DateTime d_invdate)
        {
            string s_year = d_invdate.Year.ToString();
            string s_invpath = cStartData.GetJTParameter("FakturaSti");
            s_invpath = Path.Combine(s_invpath, s_year);
            string s_invno2 = s_invno;
            s_invno2 = Path.Combine(s_invpath, s_invno2);

            // The file is looked up at FakturaSti\year\number, trying extensions in this order:
            // pdf, jpg, tif, gif, bmp. The first match wins, and an empty string means none was
            // found.
            if (File.Exists(s_invno2 + ".pdf"))
            {
                s_invno2 = s_invno2 + ".pdf";
            }
            else if (File.Exists(s_invno2 + ".jpg"))
            {
                s_invno2 = s_invno2 + ".jpg";
            }
            else if (File.Exists(s_invno2 + ".tif"))
            {
                s_invno2 = s_invno2 + ".tif";
            }
            else if (File.Exists(s_invno2 + ".gif"))
            {
                s_invno2 = s_invno2 + ".gif";
            }
            else if (File.Exists(s_invno2 + ".bmp"))
            {
                s_invno2 = s_invno2 + ".bmp";
            }
            else
            {
                s_invno2 = "";
            }

            return s_invno2;
        }

        /// <summary>
        /// Uses InvoiceFileName to find the scanned file and opens it. When no file exists for any
        /// of the five extensions, it shows BILAGFILENOTFOUND instead.
        /// </summary>
        public static void ShowInvoice(string s_invno, DateTime d_invdate)
        {
            // DateTime.ToString is never empty, so this check always passes.
            if (d_invdate.ToString().Length > 0)
            {
                string s_filepath = InvoiceFileName(s_invno, d_invdate);
                if (s_filepath.Length > 0)
                {
                    // Opens the file with the program that the system associates with its
                    // extension.
                    System.Diagnostics.Process.Start(s_filepath);
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("BILAGFILENOTFOUND"));
                }
            }
        }

        /// <summary>
        /// Prints the scanned file through cShowDocument.PrintDocument. Unlike ShowInvoice, it
        /// shows no message when the file is not found.
        /// </summary>
        public static void PrintInvoiceFile(string s_invno, DateTime d_invdate)
        {
            if (d_invdate.ToString().Length > 0)
            {
                string s_filepath = InvoiceFileName(s_invno, d_invdate);
                if (s_filepath.Length > 0)
                {
                    cShowDocument.PrintDocument(s_filepath);
                }
            }
        }
	}
}
