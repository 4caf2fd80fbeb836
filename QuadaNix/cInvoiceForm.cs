/*
 * Shows and edits one invoice record held in a cInvoice data object: its header is row 0 of
 * t155konteringsbilag, its posting lines are in t156konteringselement and its copy-to persons are
 * in t183bilag_kopi. The constructor creates or loads the data and then calls SetDetPanel.
 * SetDetPanel finds the generated editors by their upper-cased control names, keeps references to
 * them and attaches handlers. SetFields then sets each editor's read-only state from the header
 * status, whether InvoiceCategory starts with KOSTNAD, privilege flags and the Bilagsoppsett
 * parameter. The status handler enforces the REG/FOR/BEH/ATT/GOD transitions and asks for an
 * attestation code where needed, and the copy-to handlers keep t183bilag_kopi in step with the two
 * copy-to editors. Flags set on first paint or during loading keep the handlers inactive while
 * values are filled in by code rather than typed by the user.
 */
using System;
using System.IO;
using System.Data;
using System.Collections;
using System.ComponentModel;
using CommonLibraries.DatabaseManager;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

using FDVSQL;
using ElneRel;
using FDVLib;
using FDVUserMessage;
using DevExpress.XtraGrid.Views.Base;
using SeldaNex;
using cJTDetailReportForm = ElneRel.cJTDetailReportForm;

namespace QuadaNix
{
	/// <summary>
	/// Summary description for cInvoiceForm.
	/// </summary>
    public class cInvoiceForm : cForm
    {

        // Variables used for dissabling event handlers during field updates
        bool b_kopitil_init = true;

        //Internal variables to decide column read only due to initilazing of values in fields
        bool b_initializing = true;

        // Kontoteringselement fields
        cJTDetailGridControl kontel;

        // Internal variables - status fields
        bool b_statuschangedtoapproved = false;

        // Flag  whether new kostenfeste is created
        bool b_newcost = false;

        //Flag for determining if form in state of shown
        bool b_statuspainted = false;

        /// <summary>
        /// Set on the first paint of com_ga_til. Until then com_ga_til_jtcombochanged leaves
        /// com_saksbeh alone.
        /// </summary>
        bool b_gatilpainted = false;

        /// <summary>
        /// Set on each paint of codetxb_jobt_objectid. It is cleared when a rejected object id
        /// change is rolled back, so the rollback's own change event is ignored until the box is
        /// drawn again.
        /// </summary>
        bool b_jtobjpainted = false;

        // Local control detailpanel fields

        cJTLookUpEdit com_status = null;    // Dropdownlist tilstand
        /// <summary>
        /// Each editor field stays null unless SetDetPanel finds a panel control with the matching
        /// name. SetFields checks every one for null before use, so a layout without a given field
        /// simply skips its rules.
        /// </summary>
        cJTLookUpEdit com_ga_til = null;    // Dropdownlist ga_til person/ansvarlig
        cJTLookUpEdit com_saksbeh = null;   // Dropdownlist saksbehandler
        cJTLookUpEdit com_konto = null;     // Dropdownlist aktivitetskode
        cJTLookUpEdit com_kostnadssted = null;  // Dropdownlist objektkode
        /// <summary>
        /// Found by the control name PERSON_K. No rule in this class reads or changes it after
        /// lookup.
        /// </summary>
        cJTLookUpEdit com_kontoansvarlig = null;  // Dropdownlist ansvarlig (person) kostnadssted
        /// <summary>
        /// DoFieldControl fills this with the current year when it is empty on a cost registration.
        /// Its control name is OKO_AAR.
        /// </summary>
        cJTTextEdit txt_busdjettaar = null;     // Tekstboks Økonomiske år
        /// <summary>
        /// DoFieldControl fills this from cFunctions.FindOkoPeriod(DateTime.Now) when it is empty.
        /// Its control name is OKO_PERIODE.
        /// </summary>
        cJTTextEdit txt_budsjettperiode = null; // Tekstboks Økonomisk periode
        cJTLookUpEdit com_avtale = null;         // Dropdownlist avtale
        cJTLookUpEdit com_leverandor = null;     // Dropdownlist leverandør
		cJTDateEdit date_bilag = null;    // Datofelt bilagsdato
		cJTDateEdit date_forfall = null;  // Datofelt forfallsdato
		cJTDateEdit date_betalt = null;     // Datofelt betalt_dato
        /// <summary>
        /// Set to today when an attestation or approval is accepted. It is put back to its
        /// OldEditValue when the status leaves GOD through the ATT path.
        /// </summary>
        cJTDateEdit date_status = null; // Datofelt statusendring evt. til Godkjent
        /// <summary>
        /// Free-text copy-to list separated by ';'. Its Validating handler looks each name up and
        /// turns the result into t183bilag_kopi rows, and a double click opens a pick list instead.
        /// </summary>
        cJTTextEdit txb_kopi_til = null;     // Tekstboks Person(er) som er/blir gitt kopi, avkrysninger i chb_kopi_til
        /// <summary>
        /// Its separator is forced to ';' in SetDetPanel. That matches the "AB; CD;" text SetFields
        /// builds and the split in SaveCopyToNew.
        /// </summary>
        cJTCheckedComboBoxEdit chb_kopi_til = null;  // Dropdownlist personlist gitt kopi
        /// <summary>
        /// Found in the grid's own detail panel rather than the main panel, and made read-only
        /// there. SetFields writes the remaining amount into it.
        /// </summary>
        cJTTextEdit txb_restbelop = null;   // Tekstboks Restbeløp for konteringsbilag
        /// <summary>
        /// Found among the panel's ButtonEdits under the control name JOBT_OBJECTID. Changes to it
        /// are checked in codetxb_jobt_objectid_EditValueChanged.
        /// </summary>
        cJTCodeTextEdit codetxb_jobt_objectid = null; // Kodeboks DravoRia-objektid
        cJTTextEdit txb_belop = null;       // Tekstboks Netto beløp kun til lesing
        /// <summary>
        /// May come from TextControlsVal or from MemoEdits. MemoEdits are scanned later, so a memo
        /// named MERKNAD replaces an earlier text match.
        /// </summary>
        cJTMemoEdit txb_merk = null;         // Tekstboks Merknaden til bilaget

        // Invoice data object of the form
        private new cInvoice dbval_object
        {
            // The new keyword hides the base property with a typed view of it. The cast fails with
            // an InvalidCastException if the base object is not a cInvoice.
            get { return (cInvoice)base.dbval_object; }
        }

        /// <summary>
        /// Recomputes the read-only state of every editor that was found, and refills the copy-to
        /// texts and the remaining amount from the DataSet. Most rules read row 0 of
        /// t155konteringsbilag, so a header row must exist. Fields that no branch sets keep their
        /// previous state. GetData and Save call it, and SetDetPanel calls it in Get mode.
        /// </summary>
        private void SetFields()
        {

            //Status field
            if (com_status != null)
            {

                // Check for cost feste - allow all states without rest of invoice privileges
                if (this.dbval_object.InvoiceCategory.Length > 6 &&
                    this.dbval_object.InvoiceCategory.Substring(0, 7) == "KOSTNAD")
                {
                    // When invoice is Godkjent by attest then kostnadsteste is also accepted
                    if (this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                    {
                        // On cost registrations the status editor locks only at GOD; Bilag_ro is
                        // not consulted in this branch.
                        com_status.Properties.ReadOnly = true;
                    }
                    else
                    {
                        com_status.Properties.ReadOnly = false;
                    }

                    // Verify that Åpen og Periode contains data and fill them if not
                    // Extra safety code ....

                    try
                    {
                        // An empty paid date fails to convert, and Rows[0] fails when there are no
                        // posting lines. The empty catch then leaves all three fields unchanged.
                        // Each field is filled only when its text is empty, so values already
                        // stored are kept.
                        DateTime t_temp = Convert.ToDateTime(dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["betalt_dato"]);
                        if (dbval_object.DSObject.Tables["t156konteringselement"].Rows[0]["oko_aar"].ToString().Length == 0)
                        {
                            // The financial year comes from the paid date's calendar year.
                            dbval_object.DSObject.Tables["t156konteringselement"].Rows[0]["oko_aar"] = t_temp.Year;
                        }
                        if (dbval_object.DSObject.Tables["t156konteringselement"].Rows[0]["oko_periode"].ToString().Length == 0)
                        {
                            // The period is whatever cFunctions.FindOkoPeriod returns for the paid
                            // date.
                            dbval_object.DSObject.Tables["t156konteringselement"].Rows[0]["oko_periode"] = cFunctions.FindOkoPeriod(t_temp);
                        }
                        if (dbval_object.DSObject.Tables["t156konteringselement"].Rows[0]["oko_dato1"].ToString().Length == 0)
                        {
                            // Also stores the paid date itself as oko_dato1.
                            dbval_object.DSObject.Tables["t156konteringselement"].Rows[0]["oko_dato1"] = t_temp;
                        }
                    }
                    catch
                    {
                    }
                }
                else if (this.dbval_object.Bilag_ro)
                {
                    // Outside cost registrations, Bilag_ro locks the status editor whatever the
                    // status is.
                    com_status.Properties.ReadOnly = true;
                }
                else
                {
                    // When Bilag_ro is false, the status editor still locks once the invoice is
                    // GOD.
                    if (dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                    {
                        com_status.Properties.ReadOnly = true;
                    }
                    else
                    {
                        com_status.Properties.ReadOnly = false;
                    }
                }
            }

            //Bemerkningsfelt settes redonly hvis status=GOD og ikke kostn.fest
            if (this.txb_merk != null)
            {
                // With Bilagsoppsett set to SK the remark box is always editable; only other
                // setups apply the status rules below.
                if (FDVLib.cStartData.GetJTParameter("Bilagsoppsett") != "SK")
                {
                    if (this.dbval_object.InvoiceCategory.Length > 6 &&
                        this.dbval_object.InvoiceCategory.Substring(0, 7) == "KOSTNAD")
                    {
                        // When invoice is Godkjent by attest then kostnadsteste is also accepted
                        if (this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                        {
                            // Cost registration remarks lock only at GOD.
                            txb_merk.Properties.ReadOnly = true;
                        }
                        else
                        {
                            txb_merk.Properties.ReadOnly = false;
                        }
                    }
                    else if (this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                    {
                        // For other categories GOD is tested before Bilag_ro, so a GOD invoice
                        // locks the remark even when Bilag_ro is false.
                        txb_merk.Properties.ReadOnly = true;
                    }
                    else if (!this.dbval_object.Bilag_ro)
                    {
                        // Below GOD, the remark follows Bilag_ro.
                        txb_merk.Properties.ReadOnly = false;
                    }
                    else
                    {
                        txb_merk.Properties.ReadOnly = true;
                    }
                }
                else
                {
                    txb_merk.Properties.ReadOnly = false;
                }
            }

            //Edit objekt field if cost register
            if (this.codetxb_jobt_objectid != null)
            {
                // Only cost registrations change the object id box. For other categories it keeps
                // whatever state the panel gave it.
                if (this.dbval_object.InvoiceCategory.Length > 6 &&
                        this.dbval_object.InvoiceCategory.Substring(0, 7) == "KOSTNAD")
                {
                    // When invoice is Godkjent by attest then kostnadsteste is also accepted
                    if (this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                    {
                        // The same lock is set again in the status handler when a cost
                        // registration is accepted as GOD.
                        codetxb_jobt_objectid.Properties.ReadOnly = true;
                    }
                    else
                    {
                        codetxb_jobt_objectid.Properties.ReadOnly = false;
                    }
                }
            }

            //Saksbehandler field
            if (this.com_ga_til != null)
            {
                // Set Ga til to read/write if status equals REG - only for cost feste forms
                if (this.dbval_object.InvoiceCategory.Length > 6 &&
                        this.dbval_object.InvoiceCategory.Substring(0, 7) == "KOSTNAD")
                {
                    // For cost registrations the recipient can be changed only while the status is
                    // REG.
                    if (this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "REG")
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
                    // Other categories take the privilege flag from the data object.
                    // com_ga_til_jtcombochanged can still toggle com_saksbeh later.
                    com_ga_til.Properties.ReadOnly = dbval_object.GaTil_ro;
                }
            }

            if (this.com_saksbeh != null)
            {
                // The case handler's editor lock comes from the data object's privilege flag.
                // com_ga_til_jtcombochanged may change it again when the recipient changes.
                com_saksbeh.Properties.ReadOnly = dbval_object.SaksBeh_ro;
            }


            //Betalt dato settes redonly hvis ikke bilagoppsett=SK
            if (this.date_betalt != null)
            {
                // Outside the SK setup the paid date follows Bilag_ro; under SK it is always
                // editable.
                if (FDVLib.cStartData.GetJTParameter("Bilagsoppsett") != "SK")
                {
                    date_betalt.Properties.ReadOnly = dbval_object.Bilag_ro;
                }
                else
                {
                    date_betalt.Properties.ReadOnly = false;
                }
            }

            //Kontoteringselementer
            if (this.kontel != null)
            {
                // Column rules use the ColumnView base type, so they work for any view kind the
                // grid holds.
                ColumnView mainview = (ColumnView)kontel.MainView;

                GridColumn avgifts_kode_col = mainview.Columns.ColumnByFieldName("avgifts_kode");
                // Without UserGodkjenn the VAT-code column is locked first. The privilege branches
                // below can change that column again.
                if (avgifts_kode_col != null && !dbval_object.UserGodkjenn)
                {
                    avgifts_kode_col.OptionsColumn.ReadOnly = true;
                    avgifts_kode_col.OptionsColumn.AllowEdit = false;
                }

                // PrivKontelem selects one of four grid modes: "ReadOnly", "Approved",
                // "AvgiftAllowed", and any other value, which makes the whole grid read-write.
                if (dbval_object.PrivKontelem == "ReadOnly")
                {
                    kontel.SetReadOnly();
                }
                else if (dbval_object.PrivKontelem == "Approved")
                {
                    // In "Approved" the grid is locked as a whole and view editing is switched
                    // back on. Then only the columns whose control names are coljobt_objectid or
                    // colprosj_ref become editable. Names are compared in lower case.
                    kontel.SetReadOnly();
                    mainview.OptionsBehavior.Editable = true;
                    foreach (GridColumn col in mainview.Columns)
                    {
                        if (col.Name.ToLower() == "coljobt_objectid" ||
                            col.Name.ToLower() == "colprosj_ref")
                        {
                            col.OptionsColumn.ReadOnly = false;
                            col.OptionsColumn.AllowEdit = true;
                        }
                        else
                        {
                            col.OptionsColumn.ReadOnly = true;
                            col.OptionsColumn.AllowEdit = false;
                        }
                    }
                }
                else if (dbval_object.PrivKontelem == "AvgiftAllowed")
                {
                    // In "AvgiftAllowed" every column except colavgifts_kode is locked. That
                    // column opens only for users with UserGodkjenn; otherwise it keeps the state
                    // set earlier.
                    kontel.SetReadOnly();
                    mainview.OptionsBehavior.Editable = true;
                    foreach (GridColumn col in mainview.Columns)
                    {
                        if (col.Name.ToLower() != "colavgifts_kode")
                        {
                            col.OptionsColumn.ReadOnly = true;
                            col.OptionsColumn.AllowEdit = false;
                        }
                        else
                        {
                            if (dbval_object.UserGodkjenn)
                            {
                                col.OptionsColumn.ReadOnly = false;
                                col.OptionsColumn.AllowEdit = true;
                            }
                        }
                    }
                }
                else
                {
                    // Reached for any other PrivKontelem value, an empty one included.
                    kontel.SetReadWrite();
                }
            }

            //Kopi til
            if (this.chb_kopi_til != null)
            {
                // Raised before SetEditValue so the refill does not run SaveCopyToNew and rewrite
                // t183bilag_kopi; it is lowered again at the end of this block.
                b_kopitil_init = true;
                string s_values = "";
                // Deleted rows are skipped below because reading person_k on a deleted row throws.
                DataTable copycheckValues = dbval_object.DSObject.Tables["t183bilag_kopi"];
                if (copycheckValues.Rows.Count > 0)
                {
                    foreach (DataRow rw in copycheckValues.Rows)
                    {
                        if (rw.RowState != DataRowState.Deleted)
                            s_values = s_values + rw["person_k"].ToString().Trim() + "; ";
                    }
                    // Removes only the trailing space, so the text keeps a final ';'. Example:
                    // "AB; CD; " becomes "AB; CD;". If every row is deleted, the string stays
                    // empty.
                    if (s_values.Length > 0)
                        s_values = s_values.Substring(0, s_values.Length - 1);
                }
                // With rows AB and CD the check list receives "AB; CD;". An empty string clears
                // every check.
                chb_kopi_til.SetEditValue(s_values);
                // A GOD invoice keeps the copy-to list editable, so copies can still be added
                // after approval. Below GOD the list follows Bilag_ro.
                if (this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                {
                    chb_kopi_til.Properties.ReadOnly = false;
                }
                else
                {
                    chb_kopi_til.Properties.ReadOnly = this.dbval_object.Bilag_ro;
                }
                b_kopitil_init = false;
            }

            // The plain text form uses ';' without a space and drops the final separator. For
            // example, rows AB and CD give "AB;CD".
            if (this.txb_kopi_til != null)
            {
                string s_values = "";
                DataTable dt_copyPersonsKopiTil = dbval_object.DSObject.Tables["t183bilag_kopi"];
                if (dt_copyPersonsKopiTil.Rows.Count > 0)
                {
                    foreach (DataRow rw in dt_copyPersonsKopiTil.Rows)
                    {
                        // As in the check list above, deleted rows are skipped because reading
                        // person_k on one throws.
                        if (rw.RowState != DataRowState.Deleted)
                            s_values = s_values + rw["person_k"].ToString() + ";";
                    }
                    // Removes the trailing ';' from the joined text. It is skipped when every row
                    // is deleted and the text is empty.
                    if (s_values.Length > 0)
                        s_values = s_values.Substring(0, s_values.Length - 1);
                }
                txb_kopi_til.Text = s_values;
                // As for the check list, GOD leaves the text editable; otherwise it follows
                // Bilag_ro.
                if (this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                {
                    txb_kopi_til.Properties.ReadOnly = false;
                }
                else
                {
                    txb_kopi_til.Properties.ReadOnly = this.dbval_object.Bilag_ro;
                }
            }

            // Rest beløp
            if (this.txb_restbelop != null)
            {
                try
                {
                    // The remaining amount is fakturabelop minus the sum of belop over the posting
                    // lines. For example, 1000 minus (400 + 250) gives "350.00".
                    if (this.dbval_object.DSObject.Tables["t156konteringselement"].Rows.Count > 0)
                    {
                        double d_restamt = Convert.ToDouble(this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["fakturabelop"]) -
                            Convert.ToDouble(this.dbval_object.DSObject.Tables["t156konteringselement"].Compute("sum(belop)", ""));
                        txb_restbelop.Text = d_restamt.ToString("0.00");
                    }
                    else
                    {
                        // With no posting lines the full invoice amount is still to be
                        // distributed.
                        double d_restamt = Convert.ToDouble(this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["fakturabelop"]);
                        txb_restbelop.Text = d_restamt.ToString("0.00");
                    }
                }
                catch
                {
                    // A missing or non-numeric invoice amount leaves the box empty instead of
                    // showing an error.
                    txb_restbelop.Text = "";
                }
            }

            // Netto beløp
            if (this.txb_belop!=null && this.dbval_object.InvoiceCategory != "KOSTNAD_V")
                {
                // KOSTNAD_V is excluded above, so its net amount state is left alone. Exactly
                // "KOSTNAD" locks in BEH, and every other category locks in ATT and GOD. Any other
                // status leaves the amount editable.
                if (this.dbval_object.InvoiceCategory == "KOSTNAD" &&
                    this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "BEH")
                {
                    txb_belop.Properties.ReadOnly = true;
                }
                else if (this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "ATT")
                {
                    txb_belop.Properties.ReadOnly = true;
                }
                else if (this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                {
                    txb_belop.Properties.ReadOnly = true;
                }
                else
                {
                    txb_belop.Properties.ReadOnly = false;
                }
            }

            //Check if kost fest and then set Konto field read/write if attest_state equals REG - LS25349
            if (this.com_konto != null && 
                this.dbval_object.InvoiceCategory.Length > 6 &&
                        this.dbval_object.InvoiceCategory.Substring(0, 7) == "KOSTNAD")
            {
                // When invoice is Godkjent by attest then kostnadsteste is also accepted
                if (this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                {
                    // Only cost registrations reach here; their account stays editable until GOD.
                    // Other categories keep the account editor's panel state.
                    com_konto.Properties.ReadOnly = true;
                }
                else
                {
                    com_konto.Properties.ReadOnly = false;
                }
            }

            // Avtale
            if (this.com_avtale != null)
            {
                // The agreement editor simply mirrors Bilag_ro.
                if (!this.dbval_object.Bilag_ro)
                {
                    com_avtale.Properties.ReadOnly = false;
                }
                else
                {
                    com_avtale.Properties.ReadOnly = true;
                }
            }

            // Leverandør
            if (this.com_leverandor != null)
            {
                // The supplier can be changed only when the voucher is not read-only and the setup
                // is not SK.
                if (!this.dbval_object.Bilag_ro && FDVLib.cStartData.GetJTParameter("Bilagsoppsett") != "SK")
                {
                    com_leverandor.Properties.ReadOnly = false;
                }
                else
                {
                    com_leverandor.Properties.ReadOnly = true;
                }
            }

            //Forfallsdato editor
            if (this.date_forfall != null)
            {
                // The due date locks at GOD for all categories. The status handler also locks it
                // as soon as GOD is picked on a non-cost invoice.
                if (dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "GOD")
                {
                    date_forfall.Properties.ReadOnly = true;
                }
                else
                {
                    date_forfall.Properties.ReadOnly = false;
                }
            }

            //bilagsdato editor
            if (this.date_bilag != null)
            {
                // The voucher date rule applies only outside cost registrations, which keep the
                // panel's state.
                if (!(this.dbval_object.InvoiceCategory.Length > 6 &&
                    this.dbval_object.InvoiceCategory.Substring(0, 7) == "KOSTNAD"))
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
        /// Lets the base class build the detail panel first. Only when that succeeds does it add
        /// the panel to the form, find the known editors by upper-cased control name and attach
        /// their handlers. SetFields runs only in Get mode; in New mode the editors keep the
        /// panel's own state. The base result is returned unchanged.
        /// </summary>
        protected override bool SetDetPanel()
        {
            bool ret = base.SetDetPanel();
            if (ret)
            {
                // Event handling for posting yellow marking - changed data
                this.pan_detpanel.jtdetpaneldataupdated += new System.EventHandler(this.pan_detpanel_jtdetpaneldataupdated);

                // The panel built by the base class is not shown until it is added to this form's
                // controls.
                this.Controls.Add(this.pan_detpanel);

                if (this.pan_detpanel.LookupEdits != null)
                {
                    for (int i = 0; i < this.pan_detpanel.LookupEdits.Count; i++)
                    {
                        // Names are upper-cased before the comparison, so the case of the layout's
                        // control names does not matter.
                        if (((Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "STATUS")
                        {
                            this.com_status = (cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
                            // The Paint handler turns on the status change checks only after the
                            // editor is first drawn.
                            com_status.Paint += this.com_status_Paint;
                            com_status.jtcombochanged += this.com_status_jtcombochanged;
                            // QueryPopUp can cancel the drop-down, which blocks status changes for
                            // non-cost invoices in REG or FOR.
                            com_status.QueryPopUp += com_status_QueryPopUp;
                        }
                        else if (((Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "PERSON_K_GA_TIL")
                        {
                            this.com_ga_til = (cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
                            // Changing the recipient toggles whether the case handler can be
                            // edited.
                            this.com_ga_til.jtcombochanged += this.com_ga_til_jtcombochanged;
                            com_ga_til.Paint += this.com_ga_til_Paint;
                        }
                        else if (((Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "PERSON_K_SAKSBEH")
                        {
                            this.com_saksbeh = (cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
                        }
                        else if (((Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "AKTIVITETS_KODE")
                        {
                            this.com_konto = (cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
                        }
                        else if (((Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "OBJEKT_KODE")
                        {
                            this.com_kostnadssted = (cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
                        }
                        else if (((Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "LEV_K")
                        {
                            this.com_leverandor = (cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
                        }
                        else if (((Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "AVTALE_OBJECTID")
                        {
                            this.com_avtale = (cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
                        }
                        else if (((Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "PERSON_K")
                        {
                            this.com_kontoansvarlig = (cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
                        }
                    }
                }

                for (int i = 0; i < this.pan_detpanel.CheckedComboBoxes.Count; i++)
                {
                    // A text box and a checked list may both be named KOPI_TIL; each kind is
                    // picked up in its own loop.
                    if (((Control)this.pan_detpanel.CheckedComboBoxes[i]).Name.ToUpper() == "KOPI_TIL")
                    {
                        this.chb_kopi_til = (cJTCheckedComboBoxEdit)this.pan_detpanel.CheckedComboBoxes[i];
                        chb_kopi_til.EditValueChanged += this.chb_kopi_til_EditValueChanged;
                        chb_kopi_til.Paint += this.chb_kopi_til_Paint;
                        // This separator must match the '; ' text SetFields writes and the ';'
                        // split in SaveCopyToNew.
                        chb_kopi_til.Properties.SeparatorChar = ';';
                    }
                }

                if (this.pan_detpanel.TextControlsVal != null)
                {
                    for (int i = 0; i < this.pan_detpanel.TextControlsVal.Count; i++)
                    {
                        if (((Control)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "MERKNAD")
                        {
                            this.txb_merk = (cJTMemoEdit)this.pan_detpanel.TextControlsVal[i];
                        }

                        else if (((Control)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "KOPI_TIL")
                        {
                            this.txb_kopi_til = (cJTTextEdit)this.pan_detpanel.TextControlsVal[i];
                            // Forced editable here. SetFields later applies the status and
                            // Bilag_ro rules to it.
                            txb_kopi_til.Properties.ReadOnly = false;
                            // Validating turns typed names into copy rows; DoubleClick offers a
                            // pick list of allowed persons.
                            this.txb_kopi_til.Validating += this.txb_kopi_til_Validating;
                            this.txb_kopi_til.DoubleClick += this.txb_kopi_til_DoubleClick;
                        }

                        else if (((Control)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "NETTO_BELOP")
                        {
                            this.txb_belop = (cJTTextEdit)this.pan_detpanel.TextControlsVal[i];
                        }

                        else if (((Control)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "OKO_PERIODE")
                        {
                            this.txt_budsjettperiode = (cJTTextEdit)this.pan_detpanel.TextControlsVal[i];
                        }

                        else if (((Control)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "OKO_AAR")
                        {
                            this.txt_busdjettaar = (cJTTextEdit)this.pan_detpanel.TextControlsVal[i];
                        }

                    }
                }

                // Scanned after TextControlsVal, so a memo named MERKNAD wins over a text control
                // of the same name.
                if (this.pan_detpanel.MemoEdits != null)
                {
                    for (int i = 0; i < this.pan_detpanel.MemoEdits.Count; i++)
                    {
                        if (((Control)this.pan_detpanel.MemoEdits[i]).Name.ToUpper() == "MERKNAD")
                        {
                            this.txb_merk = (cJTMemoEdit)this.pan_detpanel.MemoEdits[i];
                        }
                    }
                }

                if (this.pan_detpanel.ButtonEdits != null)
                {
                    for (int i = 0; i < this.pan_detpanel.ButtonEdits.Count; i++)
                    {
                        if (((Control)this.pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "JOBT_OBJECTID")
                        {
                            this.codetxb_jobt_objectid = (cJTCodeTextEdit)this.pan_detpanel.ButtonEdits[i];
                            // Value changes are checked against the cost registration status. The
                            // Paint handler arms that check.
                            this.codetxb_jobt_objectid.EditValueChanged += this.codetxb_jobt_objectid_EditValueChanged;
                            codetxb_jobt_objectid.Paint += this.codetxb_jobt_objectid_Paint;
                        }
                    }
                }

                if (this.pan_detpanel.DateEdits != null)
                {
                    for (int i = 0; i < this.pan_detpanel.DateEdits.Count; i++)
                    {
                        // Date editors are matched by column-style control names; only these four
                        // names are kept.
                        if (((Control)this.pan_detpanel.DateEdits[i]).Name.ToUpper() == "BILAGSDATO")
                        {
                            this.date_bilag = (cJTDateEdit)this.pan_detpanel.DateEdits[i];
                        }
                        else if (((Control)this.pan_detpanel.DateEdits[i]).Name.ToUpper() == "FORFALLSDATO")
                        {
                            this.date_forfall = (cJTDateEdit)this.pan_detpanel.DateEdits[i];
                        }
                        else if (((Control)this.pan_detpanel.DateEdits[i]).Name.ToUpper() == "BETALT_DATO")
                        {
                            this.date_betalt = (cJTDateEdit)this.pan_detpanel.DateEdits[i];
                        }
                        else if (((Control)this.pan_detpanel.DateEdits[i]).Name.ToUpper() == "DATO_FOR_STATUS")
                        {
                            this.date_status = (cJTDateEdit)this.pan_detpanel.DateEdits[i];
                        }
                    }
                }

                if (this.pan_detpanel.ListGrids != null)
                {
                    for (int i = 0; i < this.pan_detpanel.ListGrids.Count; i++)
                    {
                        if (((Control)this.pan_detpanel.ListGrids[i]).Name.ToUpper() == "KONTELEM")
                        {
                            // Only the grid named KONTELEM is wired. Its toolbar drives the
                            // order-line actions in kontel_jttoolbarclicked.
                            this.kontel = (cJTDetailGridControl)this.pan_detpanel.ListGrids[i];
                            kontel.jttoolbarclicked += this.kontel_jttoolbarclicked;

                            DevExpress.XtraGrid.Views.Grid.GridView gv = (DevExpress.XtraGrid.Views.Grid.GridView)kontel.MainView;
                            // Footer sums of belop and netto_belop are shown with two decimals and
                            // the current culture's group separators.
                            gv.OptionsView.ShowFooter = true;
                            gv.Columns["belop"].SummaryItem.FieldName = "belop";
                            gv.Columns["belop"].SummaryItem.DisplayFormat = "{0:n2}";
                            gv.Columns["belop"].SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                            gv.Columns["netto_belop"].SummaryItem.FieldName = "netto_belop";
                            gv.Columns["netto_belop"].SummaryItem.DisplayFormat = "{0:n2}";
                            gv.Columns["netto_belop"].SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;


                            // The remaining-amount box lives in the grid's own detail panel, so it
                            // is searched there rather than on the main panel.
                            if (this.kontel.GridControlDetPanel != null)
                            {
                                if (this.kontel.GridControlDetPanel.TextControlsVal != null)
                                {
                                    for (int j = 0; j < this.kontel.GridControlDetPanel.TextControlsVal.Count; j++)
                                    {
                                        if (((Control)this.kontel.GridControlDetPanel.TextControlsVal[j]).Name.ToUpper() == "REST_BELOP")
                                        {
                                            this.txb_restbelop = (cJTTextEdit)this.kontel.GridControlDetPanel.TextControlsVal[j];
                                            txb_restbelop.Properties.ReadOnly = true;
                                        }
                                    }
                                }
                            }
                            for (int k = 0; k < gv.Columns.Count; k++)
                            {
                                if (gv.Columns[k].Name.ToUpper() == "COLJOBT_KODE")
                                {
                                    // The validating handler is attached to the column's
                                    // repository item, which is shared by every cell of that
                                    // column. The cast assumes that column uses a
                                    // cJTRepositoryItemButtonEdit.
                                    cJTRepositoryItemButtonEdit rep = (cJTRepositoryItemButtonEdit)gv.Columns[k].ColumnEdit;
                                    rep.Validating += this.jobt_obj_Validating;
                                }
                            }
                        }
                    }
                }

                //Help box proccessing

                for (int i = 0; i < this.pan_detpanel.Groups.Count; i++)
                {
                    // A group named GRP_HELP shows the file named by the ArtCodesFile parameter in
                    // a read-only rich text box at a fixed position and size.
                    if (((Control)this.pan_detpanel.Groups[i]).Name.ToUpper() == "GRP_HELP")
                    {
                        cJTGroupControl grp = (cJTGroupControl)this.pan_detpanel.Groups[i];
                        if (grp != null)
                        {
                            string s_artcodes = cStartData.GetJTParameter("ArtCodesFile");
                            if (File.Exists(s_artcodes))
                            {
                                DevExpress.XtraRichEdit.RichEditControl richedit = new DevExpress.XtraRichEdit.RichEditControl();
                                richedit.Location = new System.Drawing.Point(5, 25);
                                richedit.Size = new System.Drawing.Size(500, 200);
                                grp.Controls.Add(richedit);
                                richedit.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
                                richedit.ReadOnly = true;
                                richedit.LoadDocument(s_artcodes);
                            }
                            else
                            {
                                // File.Exists is false for a missing or empty path, so without
                                // that file the help group is hidden.
                                grp.Visible = false;
                            }
                        }
                    }
                }

            }
            // In the constructor, GetData runs before this method, when every editor reference is
            // still null, so that SetFields call changes nothing. This call is the one that
            // applies the rules when the form opens.
            if (s_formmode == "Get")
            {
                SetFields();
            }
            return ret;
        }

        /// <summary>
        /// Runs for the object code cell of the posting grid. The typed text is resolved to an
        /// object id through cCommonSQL, and a match is written into jobt_objectid of the focused
        /// data row. No match cancels validation, so the cell keeps focus, and the user gets the
        /// JTCODENOTEXISTS message.
        /// </summary>
        void jobt_obj_Validating(object sender, CancelEventArgs e)
        {
            string t_objecid = cCommonSQL.GetDravoRiaObjidFromText(formactiveconn,  ((sender as DevExpress.XtraEditors.ButtonEdit).EditValue).ToString(), true);
            if (t_objecid.Length > 0)
            {
                ((ColumnView)this.kontel.MainView).GetFocusedDataRow()["jobt_objectid"] = t_objecid;
            }
            else
            {
                e.Cancel = true;
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JTCODENOTEXISTS"));
            }
        }

        void chb_kopi_til_Paint(object sender, PaintEventArgs e)
        {
            // The first draw marks the end of code-driven filling, so later check changes are
            // treated as user edits.
            b_kopitil_init = false;
        }

        /// <summary>
        /// Each user change to the checks rewrites t183bilag_kopi through SaveCopyToNew.
        /// </summary>
        void chb_kopi_til_EditValueChanged(object sender, EventArgs e)
        {
            if (!b_kopitil_init)
            {
                SaveCopyToNew();

                // For customer id 1006 the change is also saved at once. Save runs DoFieldControl
                // and then SetFields, which refills the list with b_kopitil_init held true.
                if (FDVLib.cStartData.CustomerID == "1006")
                    Save();
            }
        }

        private void kontel_jttoolbarclicked(object sender, EventArgs e)
        {
           
            // The cast assumes the grid raises cJTEventArgs. EventType selects one of three
            // actions; any other type does nothing.
            FDVSQL.cJTEventArgs cEventArgs = (FDVSQL.cJTEventArgs)e;

            if (cEventArgs.EventType == "AddOrderLines")
            {
                
                // First dialog: choose an order. Only the first selected node is used, and its
                // code becomes bestref_k for every line added.
                cJTObjectLOV tf_list = new cJTObjectLOV(formactiveconn, "135", "BESTLOV", FormObjectID);
                tf_list.Text = cJTApplicationText.GetUserMessage("BESTLOV");
                tf_list.ShowDialog();
                if (tf_list.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                  
                    if (tf_list.SelectedNodes != null && tf_list.SelectedNodes.Count > 0)
                    {
                       
                        string t_order_valg = ((cNodeType)tf_list.SelectedNodes[0]).NodeCode;
                       
                        // Second dialog: choose lines of that order. Each selected node code
                        // becomes bestref_k_indeks.
                        cJTObjectLOV orderlines_list = new cJTObjectLOV(formactiveconn, "", "BESTLINELOV", t_order_valg);
                        orderlines_list.Text = cJTApplicationText.GetUserMessage("BESTLINELOV");
                        orderlines_list.ShowDialog();
                        if (orderlines_list.DialogResult == System.Windows.Forms.DialogResult.OK)
                        {
                            
                            DataTable dt_konteringselement=this.dbval_object.DSObject.Tables["t156konteringselement"];
                            bool b_variousrowsnotadded=false;
                            // A selected line is skipped when a posting row already has the same
                            // order and line index. The duplicate flag makes one message appear
                            // after the loop, however many lines were skipped.
                            for (int k = 0; k < orderlines_list.SelectedNodes.Count; k++)
                            {
                                bool b_added = false;
                                foreach (DataRow rw in dt_konteringselement.Rows)
                                {
                                    if (rw["bestref_k"].ToString() == t_order_valg && rw["bestref_k_indeks"].ToString() == ((cNodeType)orderlines_list.SelectedNodes[k]).NodeCode)
                                    {
                                        b_added = true;
                                        b_variousrowsnotadded = true;
                                    }
                                }
                                if (!b_added)
                                {
                                    DataRow rwnew = dt_konteringselement.NewRow();

                                    rwnew["bestref_k"] = t_order_valg;
                                    rwnew["bestref_k_indeks"] = ((cNodeType)orderlines_list.SelectedNodes[k]).NodeCode;
                                    
                                    // For customer id 2001 every new order line gets arts_kode
                                    // "27".
                                    if(FDVLib.cStartData.CustomerID == "2001")
                                        rwnew["arts_kode"] = "27";

                                    string t_indeks = ((cNodeType)orderlines_list.SelectedNodes[k]).NodeCode;
                                    string s_err = "OK";
                                    DataTable dt_costinfo = new DataTable();

                                    // cOrder.GetRelatedCostLineInfo fills dt_costinfo for the
                                    // chosen order line. Any result other than "OK" throws out of
                                    // this handler, and rows added for earlier selections stay in
                                    // the table.
                                    s_err = cOrder.GetRelatedCostLineInfo(formactiveconn, t_order_valg, t_indeks, ref dt_costinfo);
                                   
                                    if (s_err != "OK")
                                    {
                                        throw new DatabaseException(s_err);
                                    }

                                    // Only the first cost info row is read. The account, cost
                                    // centre, project, company, person, related object and
                                    // financial year and period come from the order line.
                                    rwnew["aktivitets_kode"] = dt_costinfo.Rows[0]["konto"];
                                    rwnew["objekt_kode"] = dt_costinfo.Rows[0]["kostnadssted"];
                                    rwnew["prosj_ref"] = dt_costinfo.Rows[0]["prosj_ref"];
                                    rwnew["firma_k"] = dt_costinfo.Rows[0]["firma_k"];
                                    rwnew["person_k"] = dt_costinfo.Rows[0]["person_k"];
                                    rwnew["jobt_objectid"] = dt_costinfo.Rows[0]["rel_objectid"];
                                    rwnew["oko_aar"] = dt_costinfo.Rows[0]["oko_aar"];
                                    rwnew["oko_periode"] = dt_costinfo.Rows[0]["oko_periode"];
                                    dt_konteringselement.Rows.Add(rwnew);
                                }
                            }

                            if (b_variousrowsnotadded)
                            {
                                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SOMEORDERLINESALREADYEXISTS"));
                            }
                        }

                        // Both dialogs are disposed when the flow finishes normally, whatever the
                        // user chose.
                        orderlines_list.Dispose();
                        orderlines_list = null;
                    }
                }

                tf_list.Dispose();
                tf_list = null;
            }
            else if (cEventArgs.EventType == "AddExtraLine")
            {
                // Adds a fee line: when a row is focused, the new row copies its order reference
                // and posting codes. The line index is set to 0 and the cost type to GEBYR. With
                // no focused row an empty row is added.
                DataTable dt_konteringselement = this.dbval_object.DSObject.Tables["t156konteringselement"];
                DataRow rwnew = dt_konteringselement.NewRow();

                if (kontel.FocusedRowDSIndex > -1)
                {
                    // FocusedRowDSIndex is used directly as a position in the table's Rows
                    // collection.
                    DataRow rw = dt_konteringselement.Rows[kontel.FocusedRowDSIndex];
                    rwnew["bestref_k"] = rw["bestref_k"];
                    rwnew["bestref_k_indeks"] = 0;
                    
                    if(FDVLib.cStartData.CustomerID == "2001")
                        rwnew["arts_kode"] = "27";

                    rwnew["fakt_kosttype"] = "GEBYR";
                    rwnew["aktivitets_kode"] = rw["aktivitets_kode"];
                    rwnew["objekt_kode"] = rw["objekt_kode"];
                    rwnew["prosj_ref"] = rw["prosj_ref"];
                    rwnew["firma_k"] = rw["firma_k"];
                    rwnew["person_k"] = rw["person_k"];
                    rwnew["jobt_objectid"] = rw["jobt_objectid"];
                    rwnew["oko_aar"] = rw["oko_aar"];
                    rwnew["oko_periode"] = rw["oko_periode"];
                }

                dt_konteringselement.Rows.Add(rwnew);
            }
            else if (cEventArgs.EventType == "ShowOrder")
            {
                DataTable dt_konteringselement = this.dbval_object.DSObject.Tables["t156konteringselement"];
                DataRow rwnew = dt_konteringselement.NewRow();
                if (kontel.FocusedRowDSIndex > -1)
                {
                    DataRow rw = dt_konteringselement.Rows[kontel.FocusedRowDSIndex];
                    // Opens the focused line's order: a BESTORDER node with the line's order
                    // reference is passed to a new cJTEvent as a Get event.
                    cNodeType t_cnode = new cNodeType();
                    t_cnode.NodeCode = rw["bestref_k"].ToString();
                    t_cnode.ObjectCategory = "BESTORDER";
                    ArrayList nodes = new ArrayList();
                    nodes.Add(t_cnode);

                    cJTEvent objevent = new cJTEvent();
                    objevent.PerformEvent("Get", nodes);
                }
            }
        }

        /// <summary>
        /// Arms the object id change check once the box has been drawn.
        /// </summary>
        void codetxb_jobt_objectid_Paint(object sender, PaintEventArgs e)
        {
            b_jtobjpainted = true;
        }

        void com_status_QueryPopUp(object sender, CancelEventArgs e)
        {
            // Applies to categories that do not contain KOSTNAD anywhere. Such invoices cannot
            // have their status list opened while in REG or FOR.
            if (this.dbval_object.InvoiceCategory.IndexOf("KOSTNAD") == -1)
            {
                string s_invoicestat = this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString();
                if (s_invoicestat == "REG" || s_invoicestat == "FOR")
                {
                    e.Cancel = true;
                }
            }
        }

        void com_status_Paint(object sender, PaintEventArgs e)
        {
            // Marks the status editor as shown so its change handler starts checking transitions.
            b_statuspainted = true;
        }

        void com_ga_til_Paint(object sender, PaintEventArgs e)
        {
            // Marks the recipient editor as shown so its change handler may start toggling
            // com_saksbeh.
            b_gatilpainted = true;
        }

        /// <summary>
        /// Lets the case handler be edited only when the chosen recipient equals
        /// cInvoice.PersonInitialer. An empty recipient locks it. Nothing happens before the
        /// recipient editor is drawn or when there is no header row.
        /// </summary>
        private void com_ga_til_jtcombochanged(object sender, EventArgs e)
        {
            if (this.com_saksbeh != null && b_gatilpainted && this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows.Count > 0)
            {
				if (((DevExpress.XtraEditors.BaseEdit)sender).EditValue != null)
				{
					if(((DevExpress.XtraEditors.BaseEdit)sender).EditValue.ToString() != cInvoice.PersonInitialer)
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

        /// <summary>
        /// Checks a status picked by the user against the status still stored in row 0. A rejected
        /// choice is undone by putting the stored value back into the editor. When the new value
        /// equals the stored one, only the ATT and b_statuschangedtoapproved branch at the end
        /// applies.
        /// </summary>
        private void com_status_jtcombochanged(object sender, EventArgs e)
        {
            if (b_statuspainted &&
                this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows.Count > 0)
            {
                //Verify that status is set to ATT, only valid in BEH status
                string s_oldval = this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString();
                // s_oldval is read from the data row, not from the editor's previous value. The
                // row may not change as the editor changes, so later events still compare against
                // the stored status.
                string s_newval = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue.ToString();
                if (s_oldval != s_newval)
                {
                    // To ATT, CheckReadyForAttest must pass first. Then the checks run in order:
                    // the user needs UserGaTil, the stored status must be BEH, and under the SK
                    // setup the user must also be the recipient. Only then is the attestation code
                    // asked for.
                    if (s_newval == "ATT")
                    {
                        //Check for approval limit also check for cost fests
                        if (this.dbval_object.CheckReadyForAttest())
                        {
                            if (!this.dbval_object.UserGaTil)
                            {
                                MessageBox.Show("Du mangler rettigheter til å attestere et bilag");
                                ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = s_oldval;
                            }
                            else if (s_oldval != "BEH")
                            {
                                MessageBox.Show("Bilaget må være behandlet før det kan attesteres");
                                ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = s_oldval;
                            }
                            else if (FDVLib.cStartData.GetJTParameter("Bilagsoppsett") == "SK" &&
                                !this.dbval_object.IsGaTil)
                            {
                                MessageBox.Show("Du må være mottaker for å attestere et bilag");
                                ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = s_oldval;
                            }
                            else
                            {
                                // The typed code is compared with dbval_object.AttCode. An empty
                                // AttCode rejects every entry, so attesting needs a stored code.
                                cJTInputBox err = new cJTInputBox("Angi attestasjonskode");
                                err.SetPasswordFormat();
                                err.ShowDialog();
                                if (err.DialogResult == DialogResult.OK)
                                {
                                    if (err.InputValue != dbval_object.AttCode ||
                                        dbval_object.AttCode.Length == 0)
                                    {
                                        MessageBox.Show("Feil attestasjonskode - attestasjon ugyldig");
                                        ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = s_oldval;
                                    }
                                    else
                                    {
                                        //When ATT set current date in status
                                        if (date_status != null)
                                        {
                                            // A valid code stamps today's date as the status date
                                            // and marks the invoice approved.
                                            date_status.EditValue = DateTime.Today;
                                        }

                                        //Set invoice approved - valid when att, yellow background and attest in privileges
                                        dbval_object.InvoiceApproved = true;

                                    }
                                }
                                else
                                {
                                    ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = s_oldval;
                                }
                                // The input box is disposed whether the code was accepted,
                                // rejected or cancelled.
                                err.Dispose();
                                err = null;

                            }

                            // After any branch above, leaving GOD restores the status date to the
                            // value the editor had before this edit.
                            if (s_oldval == "GOD")
                            {
                                if (date_status != null && date_status.OldEditValue != null)
                                {
                                    date_status.EditValue = date_status.OldEditValue;
                                }
                            }

                            // The ATT path ends here whatever happened, so none of the rules below
                            // run for it.
                            return;
                        }
                        else
                        {
                            ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = s_oldval;
                        }


                    }
                    else if (s_newval == "GOD")
                    {
                        //Special processing for cost fests
                        if (this.dbval_object.InvoiceCategory == "KOSTNAD_V" || this.dbval_object.InvoiceCategory == "KOSTNAD")
                        {
                            // Cost registrations, KOSTNAD or KOSTNAD_V exactly, take their own GOD
                            // path. Every route through it returns, so the general rules below
                            // never see them. The error flag is read in finally to put the old
                            // status back.
                            bool error = false;
                            try
                            {

                                // Setting GOD needs the Godkjenner privilege "J" and the
                                // attestation code. TransferredCostPlaced must then succeed.
                                if (cInvoice.Godkjenner == "J")
                                {
                                    cJTInputBox err = new cJTInputBox("Angi attestasjonskode");
                                    err.SetPasswordFormat();
                                    err.ShowDialog();
                                    if (err.DialogResult == DialogResult.OK)
                                    {
                                        if (err.InputValue != dbval_object.AttCode || dbval_object.AttCode.Length == 0)
                                        {
                                            MessageBox.Show("Feil attestasjonskode - endring av status avbrutt!");
                                            error = true;
                                        }
                                        else
                                        {
                                            if (this.dbval_object.TransferredCostPlaced())
                                            {
                                                // On success the current user is stored as case
                                                // handler, and GOD is written into the row directly.
                                                // The cost transfer is also flagged to run on save.
                                                this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["person_k_saksbeh"] = FDVLib.cStartData.JTUser;
                                                this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"] = "GOD";
                                                this.dbval_object.TranserCostsOnSave = true;
                                                // The object code box is locked only when it
                                                // exists on the panel.
                                                if (this.codetxb_jobt_objectid != null)
                                                    this.codetxb_jobt_objectid.Properties.ReadOnly = true;
                                                if (date_status != null)
                                                {
                                                    date_status.EditValue = DateTime.Today;
                                                }
                                            }
                                            else
                                            {
                                                error = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        error = true;
                                    }
                                    
                                    err.Dispose();
                                    err = null;
                                    
                                }
                                else
                                {
                                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("Du mangler rettigheter til å kunne sette en kostnadsføring til Godkjent!"));
                                    error = true;
                                }
                                // The return still runs finally; with error false the editor keeps
                                // GOD.
                                return;
                            }
                            catch (DatabaseException err)
                            {
                                // Database errors show their database message, and finally reverts
                                // the status.
                                cUserMessage.ShowMessage(err.DatabaseMessage);
                                error = true;
                                return;
                            }
                            catch (Exception err)
                            {
                                // Any other failure shows its message, and finally reverts the
                                // status.
                                cUserMessage.ShowMessage(err.Message);
                                error=true;
                                return;
                            }
                            finally 
                            {
                                if (error)
                                {
                                    ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = s_oldval;
                                }
                            }
                        }

                        //For other invoice types
                        if (s_newval == "GOD")
                        {
                            // For other invoices GOD is allowed only from ATT.
                            if (s_oldval != "ATT")
                            {
                                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("INVCANNOTAPPROVE"));
                                ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = s_oldval;
                                return;
                            }
                            else
                            {
                                if (cInvoice.Godkjenner == "J")
                                {
                                    // With the Godkjenner privilege and CheckReadyForApprove
                                    // passing, the invoice is marked approved. The voucher and due
                                    // dates are locked and the status date is set to today.
                                    // b_statuschangedtoapproved records the lock so a change back
                                    // to ATT can undo it.
                                    if (this.dbval_object.CheckReadyForApprove())
                                    {
                                        //Set invoice approved - valid when att and no privileges for att
                                        dbval_object.InvoiceApproved = true;
                                        if (date_bilag != null)
                                        {
                                            this.date_bilag.Properties.ReadOnly = true;
                                        }
                                        if (date_forfall != null)
                                        {
                                            this.date_forfall.Properties.ReadOnly = true;
                                        }
                                        b_statuschangedtoapproved = true;
                                        if (date_status != null)
                                        {
                                            date_status.EditValue = DateTime.Today;
                                        }
                                        return;
                                    }
                                    else
                                    {
                                        ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = s_oldval;
                                        return;
                                    }
                                }
                                else
                                {
                                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOAPPROVEPRIV"));
                                    ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = s_oldval;
                                    return;
                                }
                            }

                        }
                    }
                    else if (s_newval == "REG" && s_oldval == "BEH")
                    {
                        // A processed invoice cannot go back to REG.
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("INVCANNOTSTATUS1"));
                        ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = s_oldval;
                        return;
                    }
                    else if (s_newval == "FOR" && s_oldval == "BEH")
                    {
                        // A processed invoice cannot go back to FOR.
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("INVCANNOTSTATUS2"));
                        ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = s_oldval;
                        return;
                    }
                    else if (s_oldval == "ATT" && s_newval != "GOD" && s_newval != "BEH")
                    {
                        // From ATT only GOD or BEH is allowed. GOD and ATT were handled above, so
                        // this rejects every other target. Transitions not named here, such as REG
                        // to BEH, pass unchanged.
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("INVCANNOTSTATUSFROMATT"));
                        ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = s_oldval;
                        return;
                    }
                }
                else if(s_oldval == "ATT" && b_statuschangedtoapproved)
                {
                    // Reached when the editor and the row both read ATT after GOD had been picked;
                    // the date locks set then are lifted again.
                    if (this.date_bilag != null)
                    {
                        this.date_bilag.Properties.ReadOnly = false;
                    }
                    if (this.date_forfall != null)
                    {
                        this.date_forfall.Properties.ReadOnly = false;
                    }
                    b_statuschangedtoapproved = false;
                }
            }
        }

        /// <summary>
        /// Splits the typed copy-to text on ';' and queries t146person for each upper-cased name.
        /// Every query fills the same table in ds_namedata, and that table becomes the new copy
        /// list. For example, "ab;cd" queries AB and CD; a name with no match adds no row and so
        /// drops out of the list. Validation is never cancelled, and errors are swallowed.
        /// </summary>
        void txb_kopi_til_Validating(object sender, CancelEventArgs e)
        {

            string s_err="OK";
            bool b_continue=true;
            
            //Validate all persons in the entry field
            try
            {
                string s_orignames = ((DevExpress.XtraEditors.BaseEdit)(cJTTextEdit)sender).EditValue.ToString();
                DataSet ds_namedata = new DataSet();
                if (s_orignames.Length > 0)
                {
                    while (b_continue)
                    {
                        int i_pos = s_orignames.IndexOf(";");
                        string s_name = "";
                        // The test is i_pos > 0, so text that starts with ';' is taken whole as
                        // one name. A trailing ';' leaves an empty remainder, which ends the loop
                        // without a query.
                        if (i_pos > 0)
                        {
                            s_name = s_orignames.Substring(0, i_pos);
                            s_orignames = s_orignames.Substring(i_pos + 1);
                        }
                        else 
                        {
                            if (s_orignames.Length > 0)
                            {
                                s_name= s_orignames;
                            }
                            b_continue = false;
                        }

                        if (s_name.Length > 0)
                        {
                            //Validate person
                            s_err = formactiveconn.GetDataSet(ds_namedata, "t146person", "select person_k, firma_k from t146person where person_k = '" +
                                s_name.ToUpper().Replace("'", "''") + "'");
                            if (s_err != "OK")
                            {
                                throw new DatabaseException(s_err);
                            }
                        }

                    }
                }

                DataTable dt_newbilag_kopi;
                if (ds_namedata.Tables.Count > 0)
                {
                    dt_newbilag_kopi = ds_namedata.Tables[0];
                }
                else
                {
                    // With empty text no query runs, so an empty table is passed. SaveCopyTo then
                    // deletes every copy row and clears the text box.
                    dt_newbilag_kopi = new DataTable();
                }
                //If sucessfull then transfer to data object for save at later point in time
                this.SaveCopyTo(dt_newbilag_kopi);

            }
            catch (DatabaseException)
            {
            }
            catch (Exception)
            {
            }
            
        }

        /// <summary>
        /// Makes t183bilag_kopi match the checked items. Rows for persons no longer checked are
        /// deleted, and a row with firma_k INTERN is added for each newly checked person. For
        /// example, checked text "AB; CD" with stored rows AB and EF deletes EF and adds CD.
        /// </summary>
        void SaveCopyToNew()
        {
            // Read sentence from chb_kopi_til
            string s_newkopytil = chb_kopi_til.Properties.GetCheckedItems().ToString();
            List<string> persons = new List<string>();
            bool b_ready = false;

            while (!b_ready)
            {
                string s_persk = "";
                int i_pos = s_newkopytil.IndexOf(";");
                if (i_pos > -1)
                {
                    // Each piece is trimmed, so the space after '; ' does not end up in the person
                    // code.
                    s_persk = s_newkopytil.Substring(0, i_pos).Trim();
                    s_newkopytil = s_newkopytil.Substring(i_pos + 1);
                }
                else
                {
                    s_persk = s_newkopytil.Trim();
                    b_ready = true;
                }
                if (s_persk.Length > 0)
                {
                    persons.Add(s_persk);
                }
                else
                {
                    // The loop stops at the first empty piece, so names after a ';;' are not read.
                    b_ready = true;
                }
            }

            DataTable dt_t183bilag_kopi;
            dt_t183bilag_kopi = dbval_object.DSObject.Tables["t183bilag_kopi"];

            if (dt_t183bilag_kopi.Rows.Count > 0)
            {
                //Check if person removed
                foreach (DataRow rw in dt_t183bilag_kopi.Rows)
                {
                    // Removal compares person_k exactly, while the existence check below ignores
                    // case.
                    if (rw.RowState != DataRowState.Deleted &&
                        !persons.Contains(rw["person_k"].ToString()))
                    {
                        rw.Delete();
                    }
                }

            }

            foreach (string s_person in persons)
            {
                bool b_already_existing = false;
                // Check if already existing
                foreach (DataRow rw in dt_t183bilag_kopi.Rows)
                {
                    if (rw.RowState != DataRowState.Deleted &&
                        rw["person_k"].ToString().ToUpper() == s_person.ToUpper())
                    {
                        b_already_existing = true;
                    }
                }

                if (!b_already_existing)
                {
                    DataRow rwnew = dt_t183bilag_kopi.NewRow();
                    // New rows are tied to this form's object id; all persons picked here are
                    // stored under company INTERN.
                    rwnew["objectid"] = FormObjectID;
                    rwnew["person_k"] = s_person;
                    rwnew["firma_k"] = "INTERN";
                    dt_t183bilag_kopi.Rows.Add(rwnew);
                }
            }
            
        }

        /// <summary>
        /// Makes t183bilag_kopi match dtnew by person_k and firma_k pairs. Missing pairs are
        /// deleted and new ones added, and txb_kopi_til is rewritten in dtnew's order. For example,
        /// dtnew AB/INTERN and CD/INTERN against stored AB/INTERN and EF/INTERN deletes EF, adds CD
        /// and shows "AB;CD". The checked list is not refreshed here.
        /// </summary>
        void SaveCopyTo(DataTable dtnew)
        {
            DataTable dt_t183bilag_kopi;
            dt_t183bilag_kopi = dbval_object.DSObject.Tables["t183bilag_kopi"];

            bool b_exist = false;
            if (dt_t183bilag_kopi.Rows.Count > 0)
            {
                //Check if person removed
                foreach (DataRow rw in dt_t183bilag_kopi.Rows)
                {
                    b_exist = false;
                    if (rw.RowState != DataRowState.Deleted)
                    {
                        foreach (DataRow rw1 in dtnew.Rows)
                        {
                            if (rw1["person_k"].ToString() == rw["person_k"].ToString() &&
                                rw1["firma_k"].ToString() == rw["firma_k"].ToString())
                            {
                                b_exist = true;
                            }
                        }
                    }
                    // Deleted rows are skipped both in the match and here, so they are not deleted
                    // twice.
                    if (!b_exist && rw.RowState != DataRowState.Deleted)
                    {
                        rw.Delete();
                    }
                }

            }

            // update furter copy-til templates properties
            string s_copytopers = "";
            if (dtnew.Rows.Count > 0)
            {
                foreach (DataRow rw_new_copy in dtnew.Rows)
                {
                    b_exist = false;
                    foreach (DataRow rw_curr_copy in dt_t183bilag_kopi.Rows)
                    {
                        if (rw_curr_copy.RowState != DataRowState.Deleted &&
                            rw_new_copy["person_k"].ToString() == rw_curr_copy["person_k"].ToString() &&
                            rw_new_copy["firma_k"].ToString() == rw_curr_copy["firma_k"].ToString())
                        {
                            b_exist = true;
                        }
                    }

                    if (!b_exist)
                    {
                        DataRow rwnew = dt_t183bilag_kopi.NewRow();
                        rwnew["objectid"] = FormObjectID;
                        rwnew["person_k"] = rw_new_copy["person_k"];
                        rwnew["firma_k"] = rw_new_copy["firma_k"];
                        dt_t183bilag_kopi.Rows.Add(rwnew);
                    }

                    // The display text lists every dtnew person, including those already stored.
                    s_copytopers = s_copytopers + rw_new_copy["person_k"].ToString() + ";";
                }

                // Drops the final ';'. This only runs when dtnew has rows, so the text is never
                // empty here.
                s_copytopers = s_copytopers.Substring(0, s_copytopers.Length - 1);
            }

            if (this.txb_kopi_til != null)
            {
                txb_kopi_til.Text = s_copytopers;
            }
        }

        /// <summary>
        /// Opens a pick list of active INTERN persons who have the copy, case handler or recipient
        /// flag set, treating NULL flags as 'N'. The current copy rows are preselected. On OK the
        /// chosen rows go through SaveCopyTo. Nothing happens while the text box is read-only.
        /// </summary>
        void txb_kopi_til_DoubleClick(object sender, EventArgs e)
        {
            //Show list of users and update to copy list
            string s_err = "OK";
            try
            {
                if (!txb_kopi_til.Properties.ReadOnly)
                {
                    DataSet ds_data = new DataSet();
                    s_err = formactiveconn.GetDataSet(ds_data, "t146person", "select person_k, person_t, firma_k from t146person" +
                        " where (" + isyDBC.isyNvl("kopi_til","'N'") + " = 'J' or " + isyDBC.isyNvl("saksbeh","'N'") + 
                        " = 'J' or " + isyDBC.isyNvl("mottaker","'N'") + " = 'J') and " + isyDBC.isyNvl("status","'N'") + 
                        " = 'A' and firma_k = 'INTERN'");
                    if (s_err != "OK")
                    {
                        throw new DatabaseException(s_err);
                    }

                    cJTPickList plist = new cJTPickList();
                    plist.SetSourceData(ds_data.Tables[0], "person_t", "person_k");

                    foreach (DataRow rw in dbval_object.DSObject.Tables["t183bilag_kopi"].Rows)
                    {
                        // Each current copy row is looked up into t146person_dest, so that table
                        // collects the preselected persons.
                        s_err = formactiveconn.GetDataSet(ds_data, "t146person_dest", "select person_k, person_t, firma_k from t146person" +
                            " where firma_k = 'INTERN' and " + "person_k = '" + rw["person_k"].ToString().Replace("'", "''") + "' and firma_k = '" + rw["firma_k"].ToString().Replace("'", "''") + "'");
                        if (s_err != "OK")
                        {
                            throw new DatabaseException(s_err);
                        }
                    }
                    DataTable dt_default = null;
                    // A second table exists only if at least one copy row was queried. Otherwise
                    // an empty table with the source columns serves as the empty selection.
                    if (ds_data.Tables.Count > 1)
                    {
                        dt_default = ds_data.Tables[1];
                    }
                    else
                    {
                        dt_default = ds_data.Tables[0].Clone();   // Clone structure for an empyt default table
                    }
                    plist.SetDestinationData(dt_default, "person_t", "person_k");

                    plist.ShowDialog();

                    if (plist.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        SaveCopyTo(plist.ChosenData);
                    }

                    plist.Dispose();
                    plist = null;

                }
            }
            catch (DatabaseException err)
            {
                cUserMessage.ShowMessage(err.DatabaseMessage);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rejects a change of the object id on a cost registration with status BEH. The change is
        /// undone by writing OldEditValue back. Nothing is checked while loading, before the box is
        /// drawn, or without a header row.
        /// </summary>
        private void codetxb_jobt_objectid_EditValueChanged(object sender, EventArgs e)
        {
            // Ensure mechansims to prevent clearing of objectid if costfest determined by jtobject - do not allow changes if already transferred costs
            if (!b_initializing && b_jtobjpainted && this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows.Count > 0)
            {
                try
                {
                    object oldval = ((DevExpress.XtraEditors.BaseEdit)(cJTCodeTextEdit)sender).OldEditValue;
                    object newval = ((DevExpress.XtraEditors.BaseEdit)(cJTCodeTextEdit)sender).EditValue;
                    // Both values go through cFunctions.ObjectIdToString, so values that differ
                    // only in type but give the same string are not treated as a change.
                    if (cFunctions.ObjectIdToString(oldval) != cFunctions.ObjectIdToString(newval))
                    {
                        string s_newval = cFunctions.ObjectIdToString(newval);
                        if (this.dbval_object.InvoiceCategory.Length > 6 &&
                            this.dbval_object.InvoiceCategory.Substring(0, 7) == "KOSTNAD" &&
                            this.dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["status"].ToString() == "BEH")
                        {
                            // A sentinel message is thrown so the catch below can tell this rule
                            // apart from other failures.
                            throw new Exception("ALLEREDEBEHANDLET");
                        }
                    }
                }
                catch (Exception err)
                {
                    if (err.Message == "ALLEREDEBEHANDLET")
                    {
                        cUserMessage.ShowMessage("Kan ikke endre DravoRia-objekt for en kostandsføring som har status Behandlet!");
                    }
                    else
                    {
                        cUserMessage.ShowMessage(err.Message);
                    }
                    // Clearing the painted flag first makes the rollback's own change event skip
                    // the check. The next paint arms it again.
                    this.b_jtobjpainted = false;
                    ((DevExpress.XtraEditors.BaseEdit)(cJTCodeTextEdit)sender).EditValue = ((DevExpress.XtraEditors.BaseEdit)(cJTCodeTextEdit)sender).OldEditValue;
                }
            }
        }


        /// <summary>
        /// The base list-of-values action is overridden with no action for this form.
        /// </summary>
        public override void LOV()
        {
        }

        /// <summary>
        /// Attached in SetDetPanel to the panel's data-updated event; it takes no action.
        /// </summary>
        private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The loading flag is held across the base load and SetFields, so object id changes caused
        /// by loading are not checked as edits.
        /// </summary>
        public override bool GetData(string s_nodecode)
        {
            b_initializing = true;
            bool b_ok = base.GetData(s_nodecode);
            SetFields();
            b_initializing = false;
            return b_ok;
        }

        /// <summary>
        /// Process fields for remembrance, then do original
        /// </summary>
        /// <returns></returns>
        public override bool Save()
        {
            // DoFieldControl as shown always returns "OK". Base.Save runs only on "OK", and
            // SetFields then reapplies the read-only rules for the saved status. On any other
            // result the message is shown and false is returned.
            bool b_ok = false;
            string s_ok = DoFieldControl();

            if (s_ok == "OK")
            {
                b_ok = base.Save();
                SetFields();

                b_newcost = false;
            }
            else
            {
                cUserMessage.ShowMessage(s_ok);
            }
            return b_ok;
        }

        public override void PerformEvent(string s_event)
        {
            // ShowBilag and PrintBilag act only when a header row with a non-empty voucher date
            // exists; any other event name is ignored.
            if (s_event == "ShowBilag")
            {
                if (dbval_object.DSObject.Tables["t155konteringsbilag"] != null)
                {
                    if (dbval_object.DSObject.Tables["t155konteringsbilag"].Rows.Count > 0 &&
                        dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["bilagsdato"].ToString().Length > 0)
                    {
                        // The scanned file is found from the voucher number and the year of the
                        // voucher date.
                        ShowInvoice(dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["bilagsnummer"].ToString(),
                            Convert.ToDateTime(dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["bilagsdato"]));
                    }
                }
            }
            else if (s_event == "PrintBilag")
            {
                if (dbval_object.DSObject.Tables["t155konteringsbilag"] != null)
                {
                    if (dbval_object.DSObject.Tables["t155konteringsbilag"].Rows.Count > 0 &&
                        dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["bilagsdato"].ToString().Length > 0)
                    {
                        // The report is keyed by the header object id; the number and date locate
                        // the scanned file for optional printing.
                        PrintInvoice( dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["objectid"].ToString(),
                            dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["bilagsnummer"].ToString(),
                            Convert.ToDateTime(dbval_object.DSObject.Tables["t155konteringsbilag"].Rows[0]["bilagsdato"]));
                    }
                }

            }
            
        }

        /// <summary>
        /// Default values hanlded
        /// </summary>
        /// <param name="s_category">Object category to create</param>
        public cInvoiceForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent) //call base construction form data object
        {

			// New mode creates empty data. Get mode needs a non-empty object id and loads it, and
			// a form opened from a posting line (KONTELEM) is switched to its invoice (BILAG).
			// SetDetPanel then builds the panel, and the form is disposed if that fails.
			// DataNotFound and other errors dispose the form, and NoPrivilegies also sets
			// CancelFormShow. A DatabaseException is reported without disposing.
			try
			{
                    b_initializing = true;
					// Substring(0, 3) throws for events shorter than three characters; the general
					// catch then reports the error and disposes the form.
					if(s_objevent.Substring(0, 3) == "New")
					{
						this.b_newcost = true;
						NewData(this.FormCategory, this.FormObjectID);
					}
					else if (s_objevent.Substring(0, 3) == "Get")
					{
						if (s_category == "KONTELEM")
						{
							this.FormCategory = "BILAG";
							this.callingnode.ObjectCategory = "BILAG";
						}
						if(FormObjectID != null && FormObjectID.Length > 0)
						{
							if(!GetData(this.FormObjectID))
							{
								throw new System.Exception("DataNotFound");
							}
						}
						else
						{
							throw new System.Exception("DataNotFound");
						}
					}

					if(!SetDetPanel())
					{
						this.Dispose();
					}


            }
            catch (DatabaseException err)
            {
                cUserMessage.ShowMessage(err.DatabaseMessage);
            }
            catch (Exception err)
            {
                if (err.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (err.Message == "NoPrivilegies")
                {
                    this.Dispose();
                    CancelFormShow = true;
                }
                else
                {
                    cUserMessage.ExceptionHandling(err);
                    this.Dispose();
                }
            }

            // GetData lowers this flag itself, so this final reset also covers New mode and failed
            // loads.
            b_initializing = false;
        }

        /// <summary>
        /// Method for varius field evaluations or update to form components
        /// </summary>
        /// <returns>"OK" or error message</returns>
        private string DoFieldControl()
        {
            // For categories containing KOSTNAD anywhere, empty financial year and period editors
            // are filled from the current date before saving. Nothing here turns s_ok into an
            // error.
            string s_ok = "OK";

            //Default budget year and period for cost registrations
            if (this.dbval_object.InvoiceCategory.IndexOf("KOSTNAD") > -1)
            {
                if (txt_busdjettaar.EditValue == null || txt_busdjettaar.EditValue.ToString().Length == 0)
                {
                    txt_busdjettaar.EditValue = DateTime.Now.Year;
                }
                if (txt_budsjettperiode.EditValue == null || txt_budsjettperiode.EditValue.ToString().Length == 0)
                {
                    txt_budsjettperiode.EditValue = cFunctions.FindOkoPeriod(DateTime.Now);
                }
            }

            return s_ok;
        }

        /// <summary>
        /// Does nothing under the SK setup. Otherwise the report wizard is offered for the invoice
        /// object id, and on OK a detail report form is created with the chosen output and
        /// orientation. When the output is Print and related documents are requested, the scanned
        /// invoice file is printed as well.
        /// </summary>
        public static void PrintInvoice(string s_obj, string s_invno, DateTime d_invdate)
        {
            string bilagsoppsettParam = FDVLib.cStartData.GetJTParameter("Bilagsoppsett");

            if (bilagsoppsettParam != "SK")
            {
                System.Collections.ArrayList nodes = new ArrayList();
                FDVSQL.cNodeType t_node = new FDVSQL.cNodeType();
                t_node.ObjectCategory = "BILAG";
                t_node.ObjectCatType = "REPORT";

                t_node.NodeCode = s_obj;
                nodes.Add(t_node);

                string s_namekey = ((cNodeType)nodes[0]).NodeCode;
                string s_repout = "";

                System.Collections.Hashtable ht_repinitparam = new System.Collections.Hashtable();
                bool b_horisontal = false;

                    //Check for report selection
                    using (cJTReportWizard frm = new cJTReportWizard(ActiveDatabase.DatabaseHandler, null, "PrintInvoice", s_namekey))
                    {
                        frm.ShowDialog();

                        if (frm.DialogResult == DialogResult.OK)
                        {
                            s_repout = frm.ReportOutput;

                            // Only the exact value "Landscape" selects horizontal layout.
                            if (frm.RepOrientation == "Landscape")
                            {
                                b_horisontal = true;
                            }

                            new cJTDetailReportForm(ActiveDatabase.DatabaseHandler, nodes, s_repout, b_horisontal, ht_repinitparam);

                            if (frm.ReportOutput == "Print")
	                        {
                                if (frm.RepPrintRelDocs == "True")
                                {
                                    PrintInvoiceFile(s_invno, d_invdate);
                                }
                            }
                        }
                    }
            }
        }

        /// <summary>
        /// Builds the path from the FakturaSti parameter, the year of the voucher date and the
        /// voucher number. It returns the first existing file in the order pdf, jpg, tif, gif and
        /// bmp, or an empty string. For example, number 1234 gives
        /// &lt;FakturaSti&gt;/&lt;year&gt;/1234.pdf when that file exists.
        /// </summary>
        private static string InvoiceFileName(string s_invno, DateTime d_invdate)
        {
            string s_year = d_invdate.Year.ToString();
            string s_path = Path.Combine(FDVLib.cStartData.GetJTParameter("FakturaSti"), s_year);

            string s_filepath = s_invno;
            s_filepath = Path.Combine(s_path, s_filepath);

            if (File.Exists(s_filepath + ".pdf"))
            {
                s_filepath = s_filepath + ".pdf";
            }

            else if (File.Exists(s_filepath + ".jpg"))
            {
                s_filepath = s_filepath + ".jpg";
            }

            else if (File.Exists(s_filepath + ".tif"))
            {
                s_filepath = s_filepath + ".tif";
            }

            else if (File.Exists(s_filepath + ".gif"))
            {
                s_filepath = s_filepath + ".gif";
            }

            else if (File.Exists(s_filepath + ".bmp"))
            {
                s_filepath = s_filepath + ".bmp";
            }

            else
            {
                s_filepath = "";
            }

            return s_filepath;
        }

        /// <summary>
        /// Opens the scanned invoice through Process.Start with the file's associated program, or
        /// shows BILAGFILENOTFOUND when no file with a known extension exists.
        /// </summary>
        public static void ShowInvoice(string s_invno, DateTime d_invdate)
        {
            if (d_invdate.ToString().Length > 0)
            {
                string s_filepath = InvoiceFileName(s_invno, d_invdate);
                if (s_filepath.Length > 0)
                {
                    Process.Start(s_filepath);
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("BILAGFILENOTFOUND"));
                }
            }
        }

        /// <summary>
        /// Sends the scanned invoice file to cShowDocument.PrintDocument. When no file is found it
        /// does nothing and shows no message.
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
