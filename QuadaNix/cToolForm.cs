/*
 * Edits a special tool record held in table t51spesial_verktoy and records its lending and return.
 * The constructor checks the "lager" privilege, creates or loads the record, and then calls
 * SetDetPanel. SetDetPanel wires the lend and return buttons and the fields, and calls SetFields
 * in Get mode to show the stock status. Each lend or return button opens a modal static dialog,
 * copies its values into the first row and calls Save. Save posts pending edits, saves inside one
 * transaction and refreshes the fields on success. The dialog in obj_form is shared with the
 * shared OK and Cancel handlers.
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
    /// Inneholder brukergrensesnitt for skjema for verktoy
    /// </summary>
    public class cToolForm : cForm
    {
        private cJTTextEdit txt_lagerstatus;
        private cJTTextEdit txt_utlanttil;
        private cJTTextEdit txt_forr_bruker;
        private cJTTextEdit txt_kode;
        private cJTButton btn_utlan;
        private cJTButton btn_innlevering;
        /// <summary>
        /// Holds the dialog that is currently open, so that btn_ok_Click and btn_cancel_Click can
        /// set its DialogResult. It is replaced on each lend or return click.
        /// </summary>
        private cObjectWindow obj_form = null;

        public cToolForm(DatabaseHandler conn, cNodeType jtnode, string s_cat, string s_event)
            : base(conn, jtnode, s_cat, s_event)
        {
            try
            {
                s_db_event = s_event;

                // "New" requires the update privilege and "Get" the select privilege. A failed
                // check throws the localized NOTPRIV text, which the catch below shows unless it
                // equals one of the named markers.
                if (s_db_event.Substring(0, 3) == "New")
                {
                    if (cStartData.CheckUpdatePriv("lager"))
                    {
                        // FormObjectID is passed as the store code, and NewData attaches it as a
                        // store relation.
                        NewData(FormCategory, FormObjectID);
                    }
                    else
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                }
                else if (s_db_event.Substring(0, 3) == "Get")
                {
                    if (cStartData.CheckSelectPriv("lager"))
                    {
                        if (FormObjectID != null && FormObjectID.Length > 0)
                        {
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
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                }
                if (!SetDetPanel())
                {
                    this.Dispose();
                }
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                // Each branch disposes the form. Only "FileNotFound" also rolls back the active
                // connection, and only "NoPrivilegies" also sets CancelFormShow.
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
                    this.CancelFormShow = true;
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

        public override void NewData(string scat, string scode)
        {
            base.NewData(scat, "0");  // skaffet først et tomt datasett for verktøy lager

            // A null or empty code leaves the new tool without any store relation.
            if(scode != null && scode.Length > 0)
                ((cTool)dbval_object).AddStoreRelation(scode);
        }

        protected override bool SetDetPanel()
        {
            bool result = base.SetDetPanel();
            if (result)
            {
                // legg til detaljpanel på vindu
                Controls.Add(pan_detpanel);
                // Each control group is checked for null before it is scanned, so a panel without
                // buttons, text fields or grids is skipped.
                if (pan_detpanel.Buttons != null)
                {
                    for (int i = 0; i < pan_detpanel.Buttons.Count; i++)
                    {
                        if (((Control)pan_detpanel.Buttons[i]).Name.ToUpper() == "UTBTN")
                        {
                            btn_utlan = (cJTButton)pan_detpanel.Buttons[i];
                            btn_utlan.Click += new EventHandler(btn_utlan_Click);
                        }
                        else if (((Control)pan_detpanel.Buttons[i]).Name.ToUpper() == "INNBTN")
                        {
                            btn_innlevering = (cJTButton)pan_detpanel.Buttons[i];
                            btn_innlevering.Click += new EventHandler(btn_innlevering_Click);
                        }
                    }
                }
                if (pan_detpanel.TextControlsVal != null)
                {
                    for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                    {
                        // Status, lent-to and previous-user fields are read-only because SetFields
                        // fills them from the data.
                        if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "LAGERSTATUS")
                        {
                            txt_lagerstatus = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                            txt_lagerstatus.Properties.ReadOnly = true;
                        }
                        else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "UTLANT_TIL")
                        {
                            txt_utlanttil = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                            txt_utlanttil.Properties.ReadOnly = true;
                        }
                        else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "FORR_BRUKER")
                        {
                            txt_forr_bruker = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                            txt_forr_bruker.Properties.ReadOnly = true;
                        }
                        else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "SVERK_K")
                        {
                            txt_kode = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                            txt_kode.Properties.ReadOnly = false;
                            txt_kode.Properties.CharacterCasing = CharacterCasing.Upper;
                        }
                    }
                }
                if (pan_detpanel.ListGridControls != null)
                {
                    for (int i = 0; i < pan_detpanel.ListGridControls.Count; i++)
                    {
                        // Only the grid named RESERVATIONS has its group panel hidden.
                        if (((Control)pan_detpanel.ListGridControls[i]).Name.ToUpper() == "RESERVATIONS")
                        {
                            ((cJTDetailListGrid)pan_detpanel.ListGridControls[i]).HideGroupPanel();
                        }
                    }
                }
            }
            // Status and button state are set only for a loaded record, because a new record has
            // no lending data yet.
            if (s_formmode == "Get")
            {
                SetFields();
            }
            return result;
        }
        private void btn_utlan_Click(object sender, EventArgs e)
        {
            // The local copy is kept for the finally block, so this dialog is disposed even if the
            // handlers run.
            cObjectWindow form = obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "UTLAN", "New");
            try
            {
                cJTButton btn_cancel = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
                cJTButton btn_ok = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                SeldaNex.cJTDateEdit utldat = (SeldaNex.cJTDateEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("UTLDATO");
                SeldaNex.cJTDateEdit retdat = (SeldaNex.cJTDateEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("RETDATO");
                cJTLookUpEdit utlpers = (cJTLookUpEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("UTL_PERS");
                cJTCodeTextEdit lanid = (cJTCodeTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("LAN_OBJID");
                cJTTextEdit exttext = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("UTL_TIL");
                btn_cancel.Click += new EventHandler(btn_cancel_Click);
                btn_ok.Click += new EventHandler(btn_ok_Click);
                // The lending date cannot be later than today, and the return date starts empty.
                utldat.Properties.MaxValue = DateTime.Today;
                retdat.EditValue = null;
                obj_form.Text = cJTApplicationText.GetUserMessage("REGUTLAN");
                obj_form.ShowDialog();
                // The dialog result comes from btn_ok_Click or btn_cancel_Click. Closing the
                // dialog any other way skips the save.
                if (obj_form.DialogResult == DialogResult.OK)
                {
                    // Empty dates get defaults: the lending date becomes today and the return date
                    // tomorrow, so a loan entered with no dates runs from today to today + 1.
                    if (utldat.EditValue == null || utldat.EditValue.ToString().Length == 0)
                    {
                        utldat.EditValue = DateTime.Today;
                    }
                    if (retdat.EditValue == null || retdat.EditValue.ToString().Length == 0)
                    {
                        retdat.EditValue = DateTime.Today.AddDays(1);
                    }
                    // With no borrower chosen, the current user is recorded as the borrower.
                    if (utlpers.EditValue == null || utlpers.EditValue.ToString().Length == 0)
                    {
                        dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["utl_pers"] = cStartData.JTUser;
                    }
                    else
                    {
                        dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["utl_pers"] = utlpers.EditValue;
                    }

                    // Only a null value is written as DBNull, so an empty string is stored as it
                    // is.
                    if (lanid.EditValue == null)
                    {
                        dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["lan_objid"] = System.DBNull.Value;
                    }
                    else
                    {
                        dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["lan_objid"] = lanid.EditValue;
                    }
                    // Setting utldato is what SetFields later reads as "lent out". lan_dato is
                    // cleared so that no earlier return date remains.
                    dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["utldato"] = utldat.EditValue;
                    dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["retdato"] = retdat.EditValue;
                    dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["lan_id"] = cStartData.JTUser;
                    dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["lan_dato"] = DBNull.Value;

                    // The external borrower text is stored as an empty string rather than DBNull
                    // when it is not filled in.
                    if (exttext.EditValue != null)
                        dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["ext_utlan"] = exttext.EditValue.ToString();
                    else
                        dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["ext_utlan"] = "";
                    // On success, Save commits and then calls SetFields, which flips the status
                    // text and the two buttons.
                    Save();
                }
            }
            finally
            {
                if (form != null) form.Dispose();
            }
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            obj_form.DialogResult = DialogResult.OK;
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            obj_form.DialogResult = DialogResult.Cancel;
        }

        private void btn_innlevering_Click(object sender, EventArgs e)
        {
            cObjectWindow form = obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "INNLEV", "New");
            try
            {
                cJTButton btn_cancel = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
                cJTButton btn_ok = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                SeldaNex.cJTDateEdit retdat = (SeldaNex.cJTDateEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("RETDATO");
                SeldaNex.cJTDateEdit lan_dato = (SeldaNex.cJTDateEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("LAN_DATO");
                btn_cancel.Click += new EventHandler(btn_cancel_Click);
                btn_ok.Click += new EventHandler(btn_ok_Click);
                // The dialog opens with the return date already stored on the record.
                retdat.EditValue = (DateTime)dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["retdato"];
                obj_form.Text = cJTApplicationText.GetUserMessage("REGINNLEV");
                obj_form.ShowDialog();
                if (obj_form.DialogResult == DialogResult.OK)
                {
                    // An empty return date defaults to today.
                    if (lan_dato.EditValue == null || lan_dato.EditValue.ToString().Length == 0)
                    {
                        lan_dato.EditValue = System.DateTime.Today;
                    }

                    // Clearing utldato marks the tool as back in store for SetFields. The loan
                    // object and the return date are cleared with it.
                    dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["lan_dato"] = lan_dato.EditValue;
                    dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["utldato"] = System.DBNull.Value;
                    dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["lan_objid"] = System.DBNull.Value;
                    dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["retdato"] = System.DBNull.Value;
                    // lan_id records the current user as the one who handled the return, just as
                    // it does on lending.
                    dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["lan_id"] = cStartData.JTUser;
                    Save();
                }
            }
            finally
            {
                if (form != null) form.Dispose();
            }
        }

        /// <summary>
        /// Derives the display state from the first row and enables exactly one of the lend and
        /// return buttons. Any exception, such as a missing row or control, is swallowed, so a
        /// failure leaves the fields unchanged.
        /// </summary>
        private void SetFields()
        {
            try
            {
                // DBNull.ToString() yields "", so a cleared utldato shows PALAGER and enables only
                // lending. A set date shows UTLANT and enables only return.
                if (dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["utldato"].ToString().Length > 0)
                {
                    txt_lagerstatus.Text = cJTApplicationText.GetUserMessage("UTLANT");
                    btn_utlan.Enabled = false;
                    btn_innlevering.Enabled = true;
                }
                else
                {
                    txt_lagerstatus.Text = cJTApplicationText.GetUserMessage("PALAGER");
                    btn_innlevering.Enabled = false;
                    btn_utlan.Enabled = true;
                }

                if (txt_utlanttil != null)
                {
                    // The same lookup fills the current borrower with false and the previous user
                    // with true.
                    txt_utlanttil.EditValue = ((cTool)dbval_object).GetToolUtlantTil(false);
                }
                if (txt_forr_bruker != null)
                {
                    txt_forr_bruker.EditValue = ((cTool)dbval_object).GetToolUtlantTil(true);
                }
                if (txt_kode != null)
                {
                    // Once a record is shown, its code can no longer be edited.
                    txt_kode.Properties.ReadOnly = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Wraps PostData and the base save in one transaction, committed only when the base save
        /// returns true. A false result and any exception roll it back.
        /// </summary>
        public override bool Save()
        {
            // Every branch below overwrites this value before it is returned.
            bool result = true;

            // Without the update privilege, no transaction is opened and false is returned after
            // the message.
            if (cStartData.CheckUpdatePriv("lager"))
            {
                try
                {
                    formactiveconn.BeginTransaction();
                    // Pending grid and control edits must reach the DataSet before base.Save reads
                    // it; otherwise the last typed values would not be saved.
                    PostData();
                    result = base.Save();
                    if (result)
                    {
                        formactiveconn.Commit();
                        // The fields are refreshed only after a successful commit, so a failed
                        // save keeps the old status.
                        SetFields();
                    }
                    else
                    {
                        formactiveconn.Rollback();
                    }
                }
                catch (DatabaseException e)
                {
                    // A database error is shown with its database message, while any other error
                    // goes to the general exception handler. Both roll back and return false.
                    formactiveconn.Rollback();
                    result = false;
                    cUserMessage.ShowMessage(e.DatabaseMessage);
                }
                catch (Exception ex)
                {
                    formactiveconn.Rollback();
                    result = false;
                    cUserMessage.ExceptionHandling(ex);
                }
                return result;
            }
            else
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                return false;
            }
        }

        /// <summary>
        /// First commits pending edits in each list grid, then ends the current edit on every table
        /// in the form's DataSet.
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
                // BindingContext returns the currency manager for that table. EndCurrentEdit
                // pushes any value still held in a bound editor into the current row.
                BindingContext[FormDataSet, s_tablename].EndCurrentEdit();
            }
        }
    }
}
