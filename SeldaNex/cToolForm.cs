/*
 * Shows and edits a tool record held in table t51spesial_verktoy and registers lending and return
 * of the tool. The constructor checks the "lager" privileges, loads or creates the record, and
 * then SetDetPanel finds the panel's buttons, text fields, reservation grid and picture box by
 * name and wires them up. Lending and return each open a modal static form (UTLAN or INNLEV) kept
 * in obj_form, copy its values into the first row of the dataset, and call Save. Save runs
 * PostData and base.Save inside one transaction. SetFields reads utldato to show the tool as lent
 * or in store and enables only the matching button; it runs after loading and after each
 * successful save.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using JTReports;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using System.Data;

using JTWin32;
using JTDBConn;
using WELDEBEX;
using JTLib;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex
{
    public class cToolForm:cForm
    {
        /// <summary>
        /// These four text fields and the two buttons below are found by name in SetDetPanel and
        /// stay null when the panel has no such control; SetFields uses them to show the lending
        /// state.
        /// </summary>
        private cJTTextEdit txt_lagerstatus;
        private cJTTextEdit txt_utlanttil;
        private cJTTextEdit txt_forr_bruker;
        private cJTTextEdit txt_kode;
        private cJTButton btn_utlan;
        private cJTButton btn_innlevering;

        /// <summary>
        /// Holds whichever dialog the lend or return button has open, so the shared btn_ok_Click
        /// and btn_cancel_Click can set its DialogResult; each click handler disposes it in its
        /// finally block.
        /// </summary>
        private cObjectWindow obj_form;

        public cToolForm(cDBConn conn, cNodeType jtnode, string s_cat, string s_event):
            base(conn, jtnode, s_cat, s_event)
        {
            try
            {
                s_db_event = s_event;
                
                // Creating a record needs update privilege on "lager" and loading one needs select
                // privilege. An event string shorter than three characters makes Substring throw,
                // which the last catch branch shows and then disposes the form.
                if (s_db_event.Substring(0, 3) == "New")
                {
                    if (cStartData.CheckUpdatePriv("lager") == true)
                    { 
                        NewData(this.FormCategory, this.FormObjectID);
                    }
                    else
                    {
                        // The NOTPRIV text is a user message rather than one of the markers tested
                        // below, so it normally ends in the last branch, which shows it and
                        // disposes the form.
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                } 
                else if (s_db_event.Substring(0,3) == "Get")
                {
                    if (cStartData.CheckSelectPriv("lager") == true)
                    {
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

                if (!SetDetPanel())
                {
                    this.Dispose();
                }
            }
            catch (cDBException EX)
            {
                // A database error only shows its message; the form is not disposed on this path.
                cUserMessage.ShowMessage(EX.JTMessage);
            }
            catch (Exception ex)
            {
                if (ex.Message == "FileNotFound")
                {
                    // This is the only branch that rolls back formactiveconn before disposing.
                    formactiveconn.Rollback();
                    this.Dispose();
                }
                else if (ex.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (ex.Message == "NoPrivilegies")
                {
                    this.Dispose();
                    this.CancelFormShow = true;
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

        /// <summary>
        /// A new tool always starts from code "0". A non-empty scode (the constructor passes
        /// FormObjectID) is then handed to AddStoreRelation, which requires dbval_object to be a
        /// cTool.
        /// </summary>
        public override void NewData(string scat, string scode)
        {
            base.NewData(scat, "0");
            if (scode != null && scode.Length > 0)
            {
                ((cTool)dbval_object).AddStoreRelation(scode);
            }
        }
        
        /// <summary>
        /// Unlike a plain panel setup, each control list is null-checked, so a panel lacking
        /// buttons, text fields or grids is still accepted.
        /// </summary>
        protected override bool SetDetPanel()
        {
            bool b = base.SetDetPanel();
            if (b == true)
            {
                this.Controls.Add(this.pan_detpanel);

                int c;
                if (this.pan_detpanel.Buttons != null)
                {
                    for (c = 0; c < this.pan_detpanel.Buttons.Count; c++)
                    {
                        if (((Control)this.pan_detpanel.Buttons[c]).Name.ToUpper() == "UTBTN")
                        {
                            btn_utlan = (cJTButton)this.pan_detpanel.Buttons[c];

                            btn_utlan.Click += new EventHandler(btn_utlan_Click);
                        }
                        else if (((Control)this.pan_detpanel.Buttons[c]).Name.ToUpper() == "INNBTN")
                        {
                            btn_innlevering = (cJTButton)this.pan_detpanel.Buttons[c];

                            btn_innlevering.Click += new EventHandler(btn_innlevering_Click);
                        }
                    }
                }

                if (this.pan_detpanel.TextControlsVal != null)
                {
                    for (c = 0; c < this.pan_detpanel.TextControlsVal.Count; c++)
                    {
                        // The status, borrower and previous-user fields are display-only;
                        // SetFields fills them from the record.
                        if (((Control)this.pan_detpanel.TextControlsVal[c]).Name.ToUpper() == "LAGERSTATUS")
                        {
                            txt_lagerstatus = (cJTTextEdit)this.pan_detpanel.TextControlsVal[c];
                            txt_lagerstatus.Properties.ReadOnly = true;
                        }
                        else if (((Control)this.pan_detpanel.TextControlsVal[c]).Name.ToUpper() == "UTLANT_TIL")
                        {
                            txt_utlanttil = (cJTTextEdit)this.pan_detpanel.TextControlsVal[c];
                            txt_utlanttil.Properties.ReadOnly = true;
                        }
                        else if (((Control)this.pan_detpanel.TextControlsVal[c]).Name.ToUpper() == "FORR_BRUKER")
                        {
                            txt_forr_bruker = (cJTTextEdit)this.pan_detpanel.TextControlsVal[c];
                            txt_forr_bruker.Properties.ReadOnly = true;
                        }
                        else if (((Control)this.pan_detpanel.TextControlsVal[c]).Name.ToUpper() == "SVERK_K")
                        {
                            // The code field is editable and forced to upper case while a record
                            // is new; SetFields makes it read-only once a record is loaded or
                            // saved.
                            txt_kode = (cJTTextEdit)this.pan_detpanel.TextControlsVal[c];
                            txt_kode.Properties.ReadOnly = false;
                            txt_kode.Properties.CharacterCasing = CharacterCasing.Upper;
                        }
                    }
                }


                if (this.pan_detpanel.ListGridControls != null)
                {
                    for (c = 0; c < this.pan_detpanel.ListGridControls.Count; c++)
                    {
                        // Only the grid named RESERVATIONS has its group panel hidden; other list
                        // grids keep theirs.
                        if (((Control)this.pan_detpanel.ListGridControls[c]).Name.ToUpper() == "RESERVATIONS")
                        {
                            cJTDetailListGrid l4 = (cJTDetailListGrid)this.pan_detpanel.ListGridControls[c];
                            l4.HideGroupPanel();
                        }
                    }
                }

                // The picture box gets a two-item context menu, one to link an image from the
                // media list and one to remove the current image.
                if (this.pan_detpanel.THB != null)
                {
                    ContextMenu thbConMenu = new System.Windows.Forms.ContextMenu();

                    MenuItem mnuImage = new MenuItem();
                    mnuImage.Text = cJTApplicationText.GetUserMessage("CONNIMAGE");
                    mnuImage.Click += new EventHandler(mnu_image_Click);
                    mnuImage.Index = 0;
                    thbConMenu.MenuItems.Add(0, mnuImage);

                    MenuItem mnuDelImage = new MenuItem();
                    mnuDelImage.Text = cJTApplicationText.GetUserMessage("DELETEIMAGE");
                    mnuDelImage.Click += new EventHandler(mnu_imagedel_Click);
                    mnuDelImage.Index = 0;
                    thbConMenu.MenuItems.Add(1, mnuDelImage);

                    this.pan_detpanel.THB.ContextMenu = thbConMenu;
                }
            }
            // This runs even when the base panel setup failed. SetFields catches its own errors,
            // so controls left null do not throw here.
            if (s_formmode == "Get")
            {
                SetFields();
            }
            return b;
        }

        /// <summary>
        /// Resets image_id to 0 and redraws the picture for "0"; the change reaches the database
        /// only at the next Save. Nothing happens unless the table exists and holds exactly one
        /// row.
        /// </summary>
        private void mnu_imagedel_Click(object sender, System.EventArgs e)
        {
            if  (this.dbval_object.DSObject.Tables[FormObjectTableName] != null && 
                this.dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count == 1)
            { 
                int s_img_id = 0;
                this.dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["image_id"] = s_img_id;
                this.pan_detpanel.UpdatePicture(s_img_id.ToString());
            } 
        }

        private void mnu_image_Click(object sender, System.EventArgs e)
        {
            string strem = "OK";

            try
            {
                // The user must pick exactly one entry from the JTMediaS list; no selection or
                // several selections leave the image unchanged.
                ArrayList bildearray = cWinFunctions.ShowLOV(this.formactiveconn, "", "JTMediaS");
                if (bildearray != null && bildearray.Count == 1)
                {
                    cNodeType bildes = (cNodeType)bildearray[0];
                    if (bildes != null)
                    {
                        int s_img_id = 0;
                        // A null NodeCode becomes an empty string, and single quotes are doubled
                        // before the code is placed in the SQL literal.
                        string s_objid = (bildes.NodeCode ?? "").Replace("'", "''");
                        // GetInteger returns "OK" on success; any other return value is a message
                        // that is raised as a cDBException and shown by the catch below. The
                        // image_id is written into s_img_id through the ref argument.
                        strem = this.formactiveconn.GetInteger("select image_id from t110dok_dokument where objectid = '" + s_objid + "'", ref s_img_id);
                        if (strem != "OK")
                        {
                            throw  new cDBException(strem);
                        }
                        // Like the delete item, this only changes the single row in memory; Save
                        // writes it.
                        if (this.dbval_object.DSObject.Tables[FormObjectTableName] != null && 
                            this.dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count == 1)
                        { 
                            this.dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["image_id"] = s_img_id;
                            this.pan_detpanel.UpdatePicture(s_img_id.ToString());
                        }
                    }
                }
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }

        private void btn_utlan_Click(object sender, EventArgs e)
        {
            // The UTLAN static form is created in New mode with code "0"; its controls are looked
            // up by name right after construction.
            obj_form = new cObjectWindow(this.formactiveconn, "0", "STATIC", "UTLAN", "New");

            try
            {
                cJTButton btncancel = (cJTButton)((cStaticForm)this.obj_form.ObjectForm).GetControl("CANCELBTN");
                cJTButton btnok = (cJTButton)((cStaticForm)this.obj_form.ObjectForm).GetControl("OKBTN");
                cJTDateEdit cx1 = (cJTDateEdit)((cStaticForm)this.obj_form.ObjectForm).GetControl("UTLDATO");
                cJTDateEdit cx2 = (cJTDateEdit)((cStaticForm)this.obj_form.ObjectForm).GetControl("RETDATO");
                cJTLookUpEdit cxlook = (cJTLookUpEdit)((cStaticForm)this.obj_form.ObjectForm).GetControl("UTL_PERS");
                cJTCodeTextEdit t1 = (cJTCodeTextEdit)((cStaticForm)this.obj_form.ObjectForm).GetControl("LAN_OBJID");
                cJTTextEdit tx1 = (cJTTextEdit)((cStaticForm)this.obj_form.ObjectForm).GetControl("UTL_TIL");

                // The OK and Cancel handlers set DialogResult, which in WinForms closes a modal
                // dialog.
                btncancel.Click += new EventHandler(btn_cancel_Click);
                btnok.Click += new EventHandler(btn_ok_Click);

                // The loan date cannot be later than today, and the return date starts empty.
                cx1.Properties.MaxValue = DateTime.Today;
                cx2.EditValue = null;

                obj_form.Text = cJTApplicationText.GetUserMessage("REGUTLAN");

                // This blocks until the dialog closes. The controls are read afterwards, so the
                // form is disposed only in the finally block.
                obj_form.ShowDialog();

                if (obj_form.DialogResult == DialogResult.OK)
                {
                    // Empty dates get defaults: a loan registered on day D with both dates left
                    // empty gets utldato D and retdato D + 1.
                    if (cx1.EditValue == null || cx1.EditValue.ToString().Length == 0)
                    {
                        cx1.EditValue = DateTime.Today;
                    }
                    if (cx2.EditValue == null || cx2.EditValue.ToString().Length == 0)
                    {
                        cx2.EditValue = DateTime.Today.AddDays(1);
                    }
                    // With no borrower chosen, the logged-in user cStartData.JTUser is stored as
                    // utl_pers.
                    if (cxlook.EditValue == null || cxlook.EditValue.ToString().Length == 0)
                    {
                        this.dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["utl_pers"] = cStartData.JTUser;
                    }
                    else
                    {
                        this.dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["utl_pers"] = cxlook.EditValue;
                    }

                    // Only null is mapped to DBNull; any other value, including an empty one, is
                    // stored as it is.
                    if (t1.EditValue == null)
                    {
                        this.dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["lan_objid"] = System.DBNull.Value;
                    }
                    else
                    {
                        this.dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["lan_objid"] = t1.EditValue;
                    }

                    this.dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["utldato"] = cx1.EditValue;
                    this.dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["retdato"] = cx2.EditValue;
                    this.dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["lan_id"] = cStartData.JTUser;
                    // lan_dato is cleared and lan_id is set to the logged-in user. Because utldato
                    // is now filled, SetFields will show the tool as lent after Save succeeds.
                    this.dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["lan_dato"] = System.DBNull.Value;

                    if (tx1.EditValue != null)
                        this.dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["ext_utlan"] = tx1.EditValue.ToString();
                    else
                        this.dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["ext_utlan"] = "";

                    // Save checks the privilege, writes the row in a transaction and refreshes the
                    // status. If the user lacks update privilege, the row changes stay in memory
                    // unsaved.
                    Save();
                }
            }
            finally
            {
                if (obj_form != null)
                    obj_form.Dispose();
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
            // The INNLEV form is built the same way as the lending dialog and shares the same OK
            // and Cancel handlers through obj_form.
            obj_form = new cObjectWindow(this.formactiveconn, "0", "STATIC", "INNLEV", "New");
            try
            {
                cJTButton btncancel = (cJTButton)((cStaticForm)this.obj_form.ObjectForm).GetControl("CANCELBTN");
                cJTButton btnok = (cJTButton)((cStaticForm)this.obj_form.ObjectForm).GetControl("OKBTN");
                cJTDateEdit cx2 = (cJTDateEdit)((cStaticForm)this.obj_form.ObjectForm).GetControl("RETDATO");
                cJTDateEdit cxlan = (cJTDateEdit)((cStaticForm)this.obj_form.ObjectForm).GetControl("LAN_DATO");

                btncancel.Click += new EventHandler(btn_cancel_Click);
                btnok.Click += new EventHandler(btn_ok_Click);

                // The cast requires retdato to hold a date. A DBNull value throws
                // InvalidCastException before the dialog opens; the finally block still disposes
                // the form.
                cx2.EditValue = (DateTime)this.dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["retdato"];
                obj_form.Text = cJTApplicationText.GetUserMessage("REGINNLEV");

                obj_form.ShowDialog();

                if (obj_form.DialogResult == DialogResult.OK)
                {
                    // The return date defaults to today when left empty.
                    if (cxlan.EditValue == null || cxlan.EditValue.ToString().Length == 0)
                    {
                        cxlan.EditValue = DateTime.Today;
                    }
                    this.dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["lan_dato"] = cxlan.EditValue;
                    // Clearing utldato is what SetFields reads as "in store"; the loan object and
                    // the return date are cleared along with it.
                    this.dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["utldato"] = System.DBNull.Value;
                    this.dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["lan_objid"] = System.DBNull.Value;
                    this.dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["retdato"] = System.DBNull.Value;
                    this.dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["lan_id"] = cStartData.JTUser;

                    Save();
                }
            }
            finally
            {
                if (obj_form != null)
                    obj_form.Dispose();
            }

        }

        /// <summary>
        /// Switches the status text and the two buttons according to whether the tool is lent. It
        /// fills the borrower fields and locks the code field.
        /// </summary>
        private void SetFields()
        {
            // Any error, such as no row in t51spesial_verktoy or a missing button, is swallowed,
            // and the controls not yet reached keep their old values.
            try
            { 
                // DBNull.ToString() gives an empty string, so a null utldato counts as in store.
                string estr = this.dbval_object.DSObject.Tables["t51spesial_verktoy"].Rows[0]["utldato"].ToString();

                if (estr.Length > 0)
                {
                    txt_lagerstatus.Text = cJTApplicationText.GetUserMessage("UTLANT");
                    this.btn_utlan.Enabled = false;
                    this.btn_innlevering.Enabled = true;
                }
                else
                {
                    txt_lagerstatus.Text = cJTApplicationText.GetUserMessage("PALAGER");
                    this.btn_innlevering.Enabled = false;
                    this.btn_utlan.Enabled = true;
                }

                if (this.txt_utlanttil != null)
                {
                    // The same lookup is called with false for the UTLANT_TIL field and with true
                    // for the FORR_BRUKER field.
                    this.txt_utlanttil.EditValue = ((cTool)this.dbval_object).GetToolUtlantTil(false);
                }
                if (this.txt_forr_bruker != null)
                {
                    this.txt_forr_bruker.EditValue = ((cTool)this.dbval_object).GetToolUtlantTil(true);
                }

                if (this.txt_kode != null)
                {
                    this.txt_kode.Properties.ReadOnly = true;
                }

            }
            catch
            { 
            }
        }

        /// <summary>
        /// Writes the record only for users with update privilege on "lager"; otherwise it shows
        /// NOTPRIV and returns false without touching the database.
        /// </summary>
        public override bool Save()
        {
            bool b = true;


            if (cStartData.CheckUpdatePriv("lager") == true)
            { 
                try
                {
                    // PostData must run inside the transaction and before base.Save, so that
                    // values still held in controls and grids are in the dataset when it is
                    // written.
                    this.formactiveconn.BeginTransaction();
                    this.PostData();
                    b = base.Save();
                    if (b)
                    {
                        this.formactiveconn.Commit();
                        // SetFields runs only after a commit, so the status and buttons always
                        // reflect saved data.
                        this.SetFields();
                    }
                    else
                    {
                        // A base.Save that returns false without throwing is rolled back here.
                        this.formactiveconn.Rollback();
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
                    // On a general exception and on a failed base.Save the transaction is rolled
                    // back, as on the cDBException path.
                    this.formactiveconn.Rollback();
                    b = false;
                    cUserMessage.ExceptionHandling(ex);
                }
                return b;
            }
            else
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                return false;
            }
        }

        /// <summary>
        /// After the base load, stores the record's image_id and refreshes the picture.
        /// </summary>
        public override bool GetData(string s_nodecode)
        {
            bool b = base.GetData(s_nodecode);
            if (dbval_object.ObjectFound == true)
            {
                // s_image_id is taken from the row as text; a DBNull image_id gives an empty
                // string.
                s_image_id = FormDataSet.Tables[FormObjectTableName].Rows[0]["image_id"].ToString();

                // The panel may not exist yet, because the constructor calls GetData before
                // SetDetPanel.
                if (this.pan_detpanel != null)
                {
                    this.pan_detpanel.UpdatePicture(this.dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["image_id"].ToString());
                }
            }
            return b;
        }

        /// <summary>
        /// Pushes pending edits into FormDataSet. Grids post their cell edits first, then each
        /// table's binding manager ends its current edit.
        /// </summary>
        private void PostData()
        {
            string stableName;
            BindingManagerBase cm;
            int i;

            for (i = 0; i < this.pan_detpanel.ListGrids.Count; i++)
            {
                ((cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).PostDataChanges();
            }
            for (i = 0; i < this.FormDataSet.Tables.Count; i++)
            {
                stableName = this.FormDataSet.Tables[i].TableName.ToString();
                // EndCurrentEdit copies a value still being typed into a bound control into the
                // current row; without it that value would not be part of the save.
                cm = this.BindingContext[this.FormDataSet, stableName];
                cm.EndCurrentEdit();
            }
        }
    }
}
