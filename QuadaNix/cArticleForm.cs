/*
 * Shows and edits one t45reserve_del record. The constructor loads or creates the record through
 * the base form, checking the "lager" privileges first. SetDetPanel then finds named controls and
 * grids on the detail panel and hooks their events. The handlers open pick lists or static dialogs
 * and either add rows to tables in dbval_object's DataSet or call cArticle methods on it. obj_form
 * is shared between AddReception/AddManual and the two button handlers, which set its
 * DialogResult. Changing the equipment type clears the t234resdel_tekn rows and reloads the panel
 * for the new code.
 */
using System;
using System.Windows.Forms;

using System.Data;
using DevExpress.XtraBars;
using DevExpress.XtraLayout;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using CommonLibraries;
using CommonLibraries.DatabaseManager;
using SeldaNex;



namespace QuadaNix
{
    public class cArticleForm: cForm
    {
        /// <summary>
        /// When true after a successful base save, Save reloads the panel with FormObjectPropType.
        /// Save resets it to false on every call.
        /// </summary>
        bool b_corr_chg = false;
        /// <summary>
        /// Set by the first Paint of the equipment-type lookup. Until then txb_equiptype_jtvalidate
        /// ignores combo-changed events, so changes raised before the control has ever been drawn
        /// ask nothing and delete nothing.
        /// </summary>
        bool b_equiptypepainted = false;

        /// <summary>
        /// These four are found by control name in SetDetPanel and stay null if the panel has no
        /// control with that name.
        /// </summary>
        cJTLookUpEdit txb_equiptype;
        cJTTextEdit txb_resdel;
        cJTLookUpEdit com_status;
        cJTDateEdit date_status;

        /// <summary>
        /// The MOTTAK_ART grid; its delete is vetoed in det_mott_jtgridpredelete and its row
        /// creation opens AddReception.
        /// </summary>
        cJTDetailGridControl det_mott;

        /// <summary>
        /// The dialog opened by AddReception or AddManual. btn_Click and btn2_Click act on whatever
        /// this holds.
        /// </summary>
        cObjectWindow obj_form;


        /// <summary>
        /// Builds the panel through the base class and adds it to the form. It then walks each
        /// control collection, matching names case-insensitively by upper-casing them. If two
        /// controls share a name, the later one is kept, and both get the handlers. Nothing is
        /// hooked when the base call returns false.
        /// </summary>
        protected override bool SetDetPanel()
        {
            bool b_rtn = base.SetDetPanel();
            if (b_rtn)
            {
                pan_detpanel.jtdetpaneldataupdated += new EventHandler(pan_detpanel_jtdetpaneldataupdated);
                this.Controls.Add(pan_detpanel);

                for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                {
                    if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "RESDEL_K")
                    {
                        txb_resdel = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                        txb_resdel.KeyUp += new KeyEventHandler(txb_resdel_KeyUp);
                    }
                }

                for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "UTSTYR_K")
                    {
                        txb_equiptype = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        txb_equiptype.Paint += new PaintEventHandler(txb_equiptype_Paint);
                        txb_equiptype.jtcombochanged += new EventHandler(txb_equiptype_jtvalidate);
                    }
                    else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "STATUS")
                    {
                        com_status = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        com_status.jtcombochanged += new EventHandler(com_status_jtcombochanged);
                    }
                }

                for (int i = 0; i < pan_detpanel.DateEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.DateEdits[i]).Name.ToUpper() == "STATUSDATO")
                    {
                        date_status = (cJTDateEdit)pan_detpanel.DateEdits[i];
                    }
                }

                // These five grids get a group panel. MAN_RES and ART_EQUIP also get a handler in
                // the chain below, because the chain is a separate if.
                for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                {
                    string GridName = ((Control)pan_detpanel.ListGrids[i]).Name.ToUpper();
                    if (GridName == "RES_STORE" || GridName == "USED_RES" || GridName == "PLANNED_RES" || GridName == "MAN_RES" || GridName == "ART_EQUIP")
                    {
                        ((cJTDetailGridControl)pan_detpanel.ListGrids[i]).ShowGridGroupPanel = true;
                    }

                    if (GridName == "MOTTAK_ART")
                    {
                        det_mott = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        det_mott.jtgridpredelete += new EventHandler(det_mott_jtgridpredelete);
                        det_mott.jtcreaterowevent += new EventHandler(det_mott_jtcreaterowevent);

                    }
                    else if (GridName == "MAN_RES")
                    {
                        ((cJTDetailGridControl)pan_detpanel.ListGrids[i]).jtcreaterowevent += new EventHandler(cArticleForm_jtcreaterowevent);
                    }
                    else if (GridName == "ART_EQUIP")
                    {
                        ((cJTDetailGridControl)pan_detpanel.ListGrids[i]).jttoolbarclicked += new EventHandler(artequip_jttoolbarclicked);
                    }
                    else if (GridName == "ART_JS")
                    {
                        ((cJTDetailGridControl)pan_detpanel.ListGrids[i]).jttoolbarclicked += new EventHandler(artjs_jttoolbarclicked);
                    }
                }
            }
            return b_rtn;

        }

        /// <summary>
        /// Acts only on toolbar event RelArtJS. It shows pick list "138" and, on OK with at least
        /// one selection, adds one row per selected node to t186ant_js_ressurser_r. Each row gets
        /// objectid = node code, restype "R" and kode = resdel_k. Rows go into the in-memory table
        /// only. Cancel, an empty selection or a missing table adds nothing.
        /// </summary>
        private void artjs_jttoolbarclicked(object sender, EventArgs e)
        {
            if (((cJTEventArgs)e).EventType == "RelArtJS")
            {
                cJTObjectLOV t45res_form = new cJTObjectLOV(formactiveconn, "138"); //ant_js_ressurser
                t45res_form.ShowDialog();
                if (t45res_form.DialogResult == DialogResult.OK)
                {
                    if ((t45res_form.SelectedNodes != null) && (t45res_form.SelectedNodes.Count > 0))
                    {
                        DataTable dt = dbval_object.DSObject.Tables["t186ant_js_ressurser_r"];
                        if (dt != null)
                        {
                            for (int i = 0; i < t45res_form.SelectedNodes.Count; i++)
                            {
                                DataRow dr = dt.NewRow();
                                dr["objectid"] = ((cNodeType)t45res_form.SelectedNodes[i]).NodeCode;
                                dr["restype"] = "R";
                                // resdel_k is read from the first t45reserve_del row of
                                // FormDataSet, so that table needs at least one row or indexing
                                // Rows[0] throws.
                                dr["kode"] = FormDataSet.Tables["t45reserve_del"].Rows[0]["resdel_k"];
                                dt.Rows.Add(dr);
                            }
                        }

                    }

                }
                // Disposed whatever the dialog result was.
                t45res_form.Dispose();
                t45res_form = null;
            }
        }

        /// <summary>
        /// MAN_RES row creation opens the AddManual dialog.
        /// </summary>
        private void cArticleForm_jtcreaterowevent(object sender, EventArgs e)
        {
            AddManual();
        }

        /// <summary>
        /// Same pattern as artjs_jttoolbarclicked, but for event RelArtEquip and pick list "131".
        /// Each selected node adds a row to t15erstatnings_del with only objid set to the node
        /// code.
        /// </summary>
        private void artequip_jttoolbarclicked(object sender, EventArgs e)
        {
            if (((cJTEventArgs)e).EventType == "RelArtEquip")
            {
                cJTObjectLOV t15reserve_form = new cJTObjectLOV(formactiveconn, "131");
                t15reserve_form.ShowDialog();
                if (t15reserve_form.DialogResult == DialogResult.OK)
                {
                    if ((t15reserve_form.SelectedNodes != null) && (t15reserve_form.SelectedNodes.Count > 0))
                    {
                        DataTable dt = dbval_object.DSObject.Tables["t15erstatnings_del"];
                        if (dt != null)
                        {
                            for (int i = 0; i < t15reserve_form.SelectedNodes.Count; i++)
                            {
                                DataRow dr = dt.NewRow();
                                dr["objid"] = ((cNodeType)t15reserve_form.SelectedNodes[i]).NodeCode;
                                dt.Rows.Add(dr);
                            }
                        }

                    }

                }
                t15reserve_form.Dispose();
                t15reserve_form = null;
            }
        }

        /// <summary>
        /// Runs on every key release. If the whole field text is exactly "1" or "3", it replaces
        /// the text with the code GetNextArticleCode returns for that argument. So typing a lone 3
        /// fills in a generated code, while "13" or any other text is left as typed.
        /// </summary>
        private void txb_resdel_KeyUp(object sender, KeyEventArgs e)
        {
            if (Convert.ToString(txb_resdel.EditValue) == "1")
            {
                txb_resdel.EditValue = FDVSQL.cArticle.GetNextArticleCode(formactiveconn, "1");
            }
            else if (Convert.ToString(txb_resdel.EditValue) == "3")
            {
                txb_resdel.EditValue = FDVSQL.cArticle.GetNextArticleCode(formactiveconn, "3");
            }
        }

        /// <summary>
        /// MOTTAK_ART row creation opens the AddReception dialog.
        /// </summary>
        private void det_mott_jtcreaterowevent(object sender, EventArgs e)
        {
            AddReception();
        }

        /// <summary>
        /// Vetoes a delete by throwing DatabaseException. A row is refused if its laget_fra is not
        /// "MANUAL", or if the user's JTUser name differs from DBOwner, ignoring case. When both
        /// checks pass, the handler shows DELETEMANMOTTAK and returns without throwing.
        /// </summary>
        private void det_mott_jtgridpredelete(object sender, EventArgs e)
        {
            // A DBNull laget_fra becomes an empty string through ToString and is refused as well.
            if (((cJTEventArgs)e).EventNode.NodeRow["laget_fra"].ToString() != "MANUAL")
            {
                throw new DatabaseException(cJTApplicationText.GetUserMessage("CANNOTDELEMOTT"));
            }

            if (cStartData.JTUser.ToLower() != cStartData.DBOwner.ToLower())
            {
                throw new DatabaseException(cJTApplicationText.GetUserMessage("ONLYUSERJTDELETE"));
            }
            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DELETEMANMOTTAK"));
        }

        /// <summary>
        /// Opens static form NYMOTART, looks up its controls by name, presets them and shows the
        /// dialog modally. On OK it reads the fields and passes them to cArticle.AddReceivement
        /// with an empty fifth argument.
        /// </summary>
        public void AddReception()
        {
            obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYMOTART", "New");
            if (obj_form != null)
            {
                cJTButton b1 = (cJTButton)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("OKBTN");
                cJTButton b2 = (cJTButton)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("CANCELBTN");
                cJTTextEdit bes = (cJTTextEdit)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("NYBEST");
                cJTLookUpEdit lag = (cJTLookUpEdit)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("NYLAGER");
                cJTTextEdit ant = (cJTTextEdit)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("NYANT");
                cJTTextEdit kom = (cJTTextEdit)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("NYBESK");

                // The parameter must be the exact string "true". The order field is only hidden,
                // so the OK branch below still reads it.
                if (cStartData.GetJTParameter("AUT_MOTTAK") == "true")
                {
                    cJTLabel nybestlabel = (cJTLabel)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("LABEL_NYBEST");

                    bes.Visible = false;
                    nybestlabel.Visible = false;
                }



                if (ant != null)
                {
                    ant.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;


                }
                cJTTextEdit pris = (cJTTextEdit)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("NYPRIS");
                if (pris != null)
                {
                    pris.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                }
                if (lag != null)
                {
                    // Loads the lager lookup for the current resdel_k, taken from the first
                    // t45reserve_del row of dbval_object's DataSet.
                    lag.UpdateData(dbval_object.DSObject.Tables["t45reserve_del"].Rows[0]["resdel_k"].ToString(), null, true);
                }
                if (b1 != null)
                {
                    b1.Click += new EventHandler(btn_Click);
                }
                if (b2 != null)
                {
                    b2.Click += new EventHandler(btn2_Click);
                }

                // ShowDialog returns once btn_Click or btn2_Click sets obj_form.DialogResult.
                if (obj_form.ShowDialog() == DialogResult.OK)
                {
                    // Reading is gated only on NYBEST existing. lag, kom, ant and pris are then
                    // used without null checks, so the form must also define NYLAGER, NYBESK,
                    // NYANT and NYPRIS.
                    if (bes != null)
                    {
                        string s_bestillingsnr = "";
                        string s_kommentar = "";
                        string s_lagerkode = "";
                        double f_antall = 0;
                        double f_enhetskost = 0;

                        if (bes.EditValue != null)
                        {
                            s_bestillingsnr = bes.EditValue.ToString();
                        }
                        if (lag.EditValue != null)
                        {
                            s_lagerkode = lag.EditValue.ToString();
                        }
                        if (kom.EditValue != null)
                        {
                            s_kommentar = kom.EditValue.ToString();
                        }
                        if (ant.EditValue != null)
                        {
                            double.TryParse(ant.EditValue.ToString(), out f_antall);
                        }
                        if (pris.EditValue != null)
                        {
                            f_enhetskost = Convert.ToDouble(pris.EditValue);
                        }
                        ((FDVSQL.cArticle)dbval_object).AddReceivement(s_bestillingsnr, s_lagerkode, f_antall, f_enhetskost, "", s_kommentar);

                    }

                }
                // Disposed on OK and Cancel alike; obj_form is cleared afterwards.
                obj_form.Dispose();

                obj_form = null;
            }
        }

        /// <summary>
        /// Same pattern as AddReception, but with static form NYUTRES and fields request number,
        /// lager, quantity, date and comment. On OK it calls cArticle.AddManual only when a lager
        /// was chosen; otherwise it shows NOTLAGERUTTAK and nothing is added.
        /// </summary>
        public void AddManual()
        {
            obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYUTRES", "New");
            if (obj_form != null)
            {
                cJTButton b1 = (cJTButton)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("OKBTN");
                cJTButton b2 = (cJTButton)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("CANCELBTN");
                cJTTextEdit req = (cJTTextEdit)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("NYREQ");
                cJTLookUpEdit lag = (cJTLookUpEdit)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("NYLAGER");
                cJTTextEdit ant = (cJTTextEdit)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("NYANT");
                SeldaNex.cJTDateEdit dat = (SeldaNex.cJTDateEdit)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("NYDATO");
                cJTTextEdit kom = (cJTTextEdit)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("NYBESK");

                if (lag != null)
                {
                    // Limits the lookup to lagers linked to this article in
                    // t45reserve_del_pa_lager, shown as "code - navn". Single quotes in
                    // FormObjectID are doubled before it goes into the SQL text, and a null ID
                    // becomes an empty string.
                    lag.UpdateDataFromSQL("select reslager_k kode, reslager_k|| ' - ' ||navn from t90lager where reslager_k in (select reslager_k from t45reserve_del_pa_lager where resdel_k = '" + (this.FormObjectID ?? "").Replace("'", "''") + "') order by 1, 2");
                }

                // Exact string "true" hides the request field and its label; the field is still
                // read on OK.
                if (cStartData.GetJTParameter("AUT_REQ") == "true")
                {
                    cJTLabel nyreqlabel = (cJTLabel)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("LABEL_NYREQ");

                    req.Visible = false;
                    nyreqlabel.Visible = false;
                }



                if (ant != null)
                {
                    ant.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;

                }

                if (b1 != null)
                {
                    b1.Click += new EventHandler(btn_Click);
                }
                if (b2 != null)
                {
                    b2.Click += new EventHandler(btn2_Click);
                }


                if (obj_form.ShowDialog() == DialogResult.OK)
                {
                    if (req != null)
                    {
                        string s_bestillingsnr = "";
                        string s_lagerkode = "";
                        string s_kommentar = "";
                        double f_antall = 0;
                        // An empty date field leaves the time the OK branch ran.
                        DateTime d_dato = DateTime.Now;

                        if (req.EditValue != null)
                        {
                            s_bestillingsnr = req.EditValue.ToString();
                        }
                        if (lag.EditValue != null)
                        {
                            s_lagerkode = lag.EditValue.ToString();
                        }
                        if (kom.EditValue != null)
                        {
                            s_kommentar = kom.EditValue.ToString();
                        }
                        if (ant.EditValue != null)
                        {
                            double.TryParse(ant.EditValue.ToString(), out f_antall);
                        }
                        if (dat.EditValue != null)
                        {
                            d_dato = dat.DateTime;
                        }
                        // s_lagerkode stays empty when the lookup has no value, for example when
                        // no lager is linked to the article.
                        if (s_lagerkode.Length > 0)
                        {
                            ((FDVSQL.cArticle)dbval_object).AddManual(s_bestillingsnr, s_lagerkode, f_antall, d_dato, s_kommentar);
                        }
                        else
                        {
                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTLAGERUTTAK"));
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Ends the ShowDialog call in AddReception or AddManual with OK.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            obj_form.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Ends that ShowDialog call with Cancel.
        /// </summary>
        private void btn2_Click(object sender, EventArgs e)
        {
            obj_form.DialogResult = DialogResult.Cancel;
        }


        /// <summary>
        /// Stamps the status date with the current time, but only when t45reserve_del holds exactly
        /// one row. date_status must have been found in SetDetPanel.
        /// </summary>
        void com_status_jtcombochanged(object sender, EventArgs e)
        {
            if (dbval_object.DSObject.Tables["t45reserve_del"].Rows.Count == 1)
            {
                date_status.EditValue = DateTime.Now;
            }
        }

        /// <summary>
        /// Paint runs repeatedly, but only the first call matters for the flag.
        /// </summary>
        private void txb_equiptype_Paint(object sender, PaintEventArgs e)
        {
            b_equiptypepainted = true;
        }

        /// <summary>
        /// Empty codes on either side are mapped to "NULL", so going from empty to empty is no
        /// change. Example: stored "" to new "B" applies without asking. Stored "A" to new "B" asks
        /// ASKCHANGEEQUIPTYPE. Stored "A" to new "" asks, and on Yes only deletes the
        /// t234resdel_tekn rows; utstyr_k is not written.
        /// </summary>
        private void txb_equiptype_jtvalidate(object sender, EventArgs e)
        {
            if (b_equiptypepainted)
            {
                if (dbval_object.DSObject.Tables[this.FormObjectTableName].Rows.Count > 0)
                {
                    //Get the present code
                    string s_currkode = dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["utstyr_k"].ToString();

                    string s_newkode = "";
                    if (txb_equiptype.EditValue != null)
                    {
                        s_newkode = txb_equiptype.EditValue.ToString();
                    }

                    if (s_newkode == null || s_newkode.Length == 0)
                    {
                        s_newkode = "NULL";
                    }

                    if (s_currkode == null || s_currkode.Length == 0)
                    {
                        s_currkode = "NULL";
                    }

                    string s_answ = "No";

                    if (s_newkode != s_currkode)
                    {
                        if (s_currkode == "NULL")
                        {
                            s_answ = "Yes";
                        }
                        else
                        {
                            s_answ = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKCHANGEEQUIPTYPE"), cStartData.JTFormTitle);
                        }

                        if (s_answ == "Yes")
                        {
                            // Deletes from the last index down, because Delete on an Added row
                            // removes it from the collection and a forward loop would skip rows.
                            for (int i = dbval_object.DSObject.Tables["t234resdel_tekn"].Rows.Count - 1; i > -1; i--)
                            {
                                dbval_object.DSObject.Tables["t234resdel_tekn"].Rows[i].Delete();
                            }

                            if (s_newkode != "NULL")
                            {
                                // Stores the new code, loads its properties into the DataSet and
                                // rebuilds the panel for that code, in this order.
                                dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["utstyr_k"] = s_newkode;
                                dbval_object.NewProperties(s_newkode);

                                pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, s_newkode);
                            }
                        }
                        else
                        {
                            // Restores the displayed old code. It is never empty here, because an
                            // empty stored code skips the question.
                            txb_equiptype.Text = s_currkode;
                        }
                    }


                    // FormObjectPropType follows the lookup after every outcome; Save uses it when
                    // it reloads the panel.
                    if (txb_equiptype.EditValue != null)
                    {
                        this.FormObjectPropType = txb_equiptype.EditValue.ToString();
                    }
                    else
                    {
                        this.FormObjectPropType = "";
                    }
                }
            }
        }
        /// <summary>
        /// After a successful base load, a t45reserve_del record with a non-empty utstyr_k uses
        /// that code as FormObjectVariant. Rows[0] must exist whenever the base returns true.
        /// </summary>
        public override bool GetData(string s_nodecode)
        {
            bool b_rtn = base.GetData(s_nodecode);

            if (b_rtn)
            {
                string s_currkode = FormDataSet.Tables[this.FormObjectTableName].Rows[0]["utstyr_k"].ToString();

                if ((FormObjectTableName.ToLower() == "t45reserve_del") && (s_currkode.Length > 0))
                {
                    FormObjectVariant = s_currkode;
                }
            }

            return b_rtn;
        }

        /// <summary>
        /// Needs update privilege on "lager". It begins a transaction on formactiveconn and then
        /// delegates to base.Save. Without the privilege it shows NOTPRIV and returns false without
        /// using the connection.
        /// </summary>
        public override Boolean Save()
        {
            if (cStartData.CheckUpdatePriv("lager"))
            {
                formactiveconn.BeginTransaction();

                bool b_rtn = base.Save();

                if (b_rtn && b_corr_chg)
                {
                    pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, FormObjectPropType);
                }
                b_corr_chg = false;

                return b_rtn;
            }
            else
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                return false;
            }
        }

        void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The base always creates the record with code "0". A non-empty scode, the node code from
        /// the constructor, is then passed to AddStoreRelation; null or empty skips it.
        /// </summary>
        public override void NewData(string scat, string scode)
        {
            base.NewData(scat, "0");

            if (scode != null)
            {
                if (scode.Length > 0)
                {
                    ((FDVSQL.cArticle)dbval_object).AddStoreRelation(scode);
                }
            }
        }

        /// <summary>
        /// The first three characters of s_objevent choose "New" or "Get". Any other prefix loads
        /// nothing but still sets up the panel. A "DataNotFound" message disposes the form
        /// silently. A DatabaseException only shows its message and keeps the form. A message of
        /// exactly "NoPrivilegies" disposes it and sets CancelFormShow. Any other exception is
        /// reported and the form is disposed.
        /// </summary>
        public cArticleForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            try
            {
                string s_nodecode = "";

                if (jtnode != null)
                {
                    s_nodecode = jtnode.NodeCode;
                }

                // An s_objevent shorter than three characters makes Substring throw
                // ArgumentOutOfRangeException, which reaches the last catch branch.
                if (s_objevent.Substring(0, 3) == "New")
                {
                    if (cStartData.CheckUpdatePriv("lager"))
                    {
                        this.NewData(this.FormCategory, s_nodecode);
                    }
                    else
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                }
                else if (s_objevent.Substring(0, 3) == "Get")
                {
                    if (cStartData.CheckSelectPriv("lager"))
                    {
                        if (this.FormObjectID != null)
                        {
                            if (this.FormObjectID.Length > 0)
                            {
                                if (!this.GetData(FormObjectID))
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
                            throw new Exception("DataNotFound");
                        }

                    }
                    else
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                }

                // The panel is built only after the data is created or loaded; false disposes the
                // form.
                if (!this.SetDetPanel())
                {
                    this.Dispose();
                }
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                if (ex.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (ex.Message == "NoPrivilegies")
                {
                    this.Dispose();
                    this.CancelFormShow = true;
                }
                else
                {
                    cUserMessage.ExceptionHandling(ex);
                    this.Dispose();
                }
            }
        }
    }
}
