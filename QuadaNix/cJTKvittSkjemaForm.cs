/*
 * Builds the detail form for a kvittskjema record, either creating a new record or loading a
 * stored one depending on the first three characters of the event string. For a new record with no
 * category, it first shows cJTGetSkjemaType modally and treats a null choice as a cancel. Once the
 * record is prepared, the base SetDetPanel builds the detail panel. SetFields then puts the
 * decision tree and the risk matrix into the groups that hold the DUMMYTEKST and DUMMYTEKST2
 * fields, and locks or hides the linking fields. Save asks for confirmation when the related
 * object is closed, opens a transaction and saves through the base class, then reruns SetFields.
 */
using SeldaNex;
namespace QuadaNix
{
    using CommonLibraries.DatabaseManager;
    using FDVLib;
    using FDVSQL;
    using FDVUserMessage;
    using System;
    using System.Windows.Forms;

    public class cJTKvittSkjemaForm : cForm
    {
        private cJTCheckEdit create_def;
        private cJTCheckEdit def_corr;
        private cJTCodeTextEdit rel_obj;
        private cJTGroupControl grp_besl;
        private cJTGroupControl grp_risiko;
        private cAnalysisGraphicForm decisiontree;
        private cAnalysisRiskMatrixTabForm riskmatrix;
        /// <summary>
        /// True while the constructor runs; the finally block clears it even when construction
        /// fails.
        /// </summary>
        private bool b_init;
        /// <summary>
        /// Set only after CreateSkjema for a new record; while it is true, SetFields never hides
        /// OPPRETT_FEIL and FEIL_RETTET.
        /// </summary>
        private bool b_newform;

        public cJTKvittSkjemaForm(CommonLibraries.DatabaseManager.DatabaseHandler conn, cNodeType jtnode, string s_cat, string s_event)
            : base(conn, jtnode, s_cat, s_event)
        {
            this.b_init = true;
            try
            {
                s_db_event = s_event;
                // Substring(0, 3) needs at least three characters; a shorter event throws here and
                // ends in the general catch, which shows the message and disposes the form. "New…"
                // creates, "Get…" loads, and any other event only builds the panel for the current
                // dbval_object.
                if (s_db_event.Substring(0, 3) == "New")
                {
                    ///Choose template type before creating form
                    if (jtnode != null)
                    {
                        // Only a missing category (null, empty or "0") brings up the chooser;
                        // otherwise the node's own category is used.
                        if (jtnode.ObjectCatType == null || jtnode.ObjectCatType == "" || jtnode.ObjectCatType == "0")
                        {
#pragma warning disable CC0022 // Should dispose object
                            // The chooser gets the same event string, so an event containing "WO"
                            // lists WO categories and any other event lists REP ones.
                            cJTGetSkjemaType getskjemaform = new cJTGetSkjemaType(this.formactiveconn, s_event);
#pragma warning restore CC0022 // Should dispose object
                            getskjemaform.TopMost = true;
                            getskjemaform.ShowDialog();
                            // Null means no link was clicked; the "Cancel" DatabaseException
                            // thrown in the else branch is caught below, where the form is
                            // disposed.
                            if (getskjemaform.SkjemaChosen != null)
                            {
                                jtnode.ObjectCatType = getskjemaform.SkjemaChosen;
                                getskjemaform.Dispose();
                                getskjemaform = null;
                            }
                            else
                            {
                                getskjemaform.Dispose();
                                getskjemaform = null;
                                throw (new DatabaseException("Cancel"));
                            }
                        }
                        ((cKvittSkjema)dbval_object).CreateSkjema(jtnode.ObjectCatType, jtnode.NodeProperty1, jtnode.NodeProperty2, jtnode.NodeProperty3);
                        // Marks the form as new, which SetFields uses to keep the error check
                        // edits visible.
                        this.b_newform = true;
                    }
                }
                else if (s_db_event.Substring(0, 3) == "Get")
                {
                    if (jtnode != null)
                    {
                        ((cKvittSkjema)dbval_object).HentSkjema(jtnode.NodeCode, jtnode.ObjectCatType);
                    }
                }
                // FormObjectVariant is taken from the created or loaded record before SetDetPanel,
                // because AddDecisionTree and AddRiskMatrix later pass it on.
                this.FormObjectVariant = ((cKvittSkjema)dbval_object).SkjemaKategori;
                // A false result means the record does not fit the detail panel, so the form is
                // disposed after the message.
                if (!this.SetDetPanel())
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTVALIDSKJEMA"));
                    /// Object var ikke riktig for del av pannet, da må skjema lukkes
                    this.Dispose();
                }
            }
            catch (DatabaseException ex)
            {
#pragma warning disable CC0004 // Catch block cannot be empty
                // The form is not disposed on a database error, so it may still be shown; a
                // cancelled template choice disposes it after the message.
                cUserMessage.ShowMessage(ex.DatabaseMessage);
                if (ex.DatabaseMessage == "Cancel")
                    this.Dispose();
#pragma warning restore CC0004 // Catch block cannot be empty
            }
            catch (Exception ex)
            {
                // FileNotFound rolls back the connection before disposing; the other named
                // messages below are dropped without being shown.
                if (ex.Message == "FileNotFound")
                {
                    this.formactiveconn.Rollback();
                    this.Dispose();
                }
                else if (ex.Message == "DataNotFound")
                {
                    /// Meldingen kasseres. Meldinger om manglende data har allerede blått vist av funksjonen som har leitet etter dataene
                    /// Objektet kastes i hvert fall
                    this.Dispose();
                }
                else if (ex.Message == "NoPrivilegies")
                {
                    /// Meldingen kasseres. Meldinger om manglende tilgang har allerede blått vist av funksjonen som har sjekket tilgang
                    /// Objektet kastes i hvert fall
                    this.Dispose();
                    // Only the missing-privileges case also sets CancelFormShow, after Dispose.
                    this.CancelFormShow = true;
                }
                else if (ex.Message == "NotValidEvent")
                {
                    /// Meldingen kasseres. Meldinger om ugyldige eventtyper fortsatt ikke klare så om noen skjemaer godtar flere hendelsetyper
                    /// må de rettes opp i koden der
                    /// Objektet kastes i hvert fall
                    this.Dispose();
                }
                else if (ex.Message == "Cancel")
                {
                    /// Meldingen kasseres. Avbryter mulig manuell handling
                    /// Objektet kastes i hvert fall
                    this.Dispose();
                }
                else
                {
                    // Any unnamed message is shown before the form is disposed.
                    cUserMessage.ShowMessage(ex.Message);
                    this.Dispose();
                }
            }
            finally
            {
                // Runs on every path, including after Dispose.
                this.b_init = false;
            }
        }

        /// <summary>
        /// Adds the base panel to Controls and wires the fields only when the base build succeeds;
        /// on false, the constructor shows NOTVALIDSKJEMA and disposes the form.
        /// </summary>
        protected override bool SetDetPanel()
        {
            bool b_ok = base.SetDetPanel();
            if (b_ok)
            {
                Controls.Add(pan_detpanel);
                SetFields();
            }
            return b_ok;
        }
        private void AddRiskMatrix()
        {
            // Read-only state follows b_readonly, and FormObjectVariant must already be set.
            this.riskmatrix = new cAnalysisRiskMatrixTabForm(this.formactiveconn, dbval_object, "kvittskjema", FormObjectVariant, "A", this.b_readonly);
            this.riskmatrix.Dock = DockStyle.Fill;
            grp_risiko.Controls.Add(this.riskmatrix);
        }
        private void AddDecisionTree()
        {
            // Unlike the help form, the tree is bound to this record's dbval_object under the
            // "kvittskjema" name.
            this.decisiontree = new cAnalysisGraphicForm(this.formactiveconn, this.dbval_object, "kvittskjema", FormObjectVariant, this.b_readonly);
            this.decisiontree.Dock = DockStyle.Fill;
            this.grp_besl.Controls.Add(decisiontree);
        }

        private void SetFields()
        {
            // The parent group of each DUMMYTEKST field becomes a host. The null checks keep a
            // later call, such as the one from Save, from adding a second tree or matrix.
            for(int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
            {
                if(((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "DUMMYTEKST")
                {
                    // The cast requires the text edit to sit directly inside a cJTGroupControl.
                    grp_besl = (cJTGroupControl)((cJTTextEdit)pan_detpanel.TextControlsVal[i]).Parent;
                    if (this.decisiontree == null)
                        this.AddDecisionTree();
                }
                else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "DUMMYTEKST2")
                {
                    grp_risiko = (cJTGroupControl)((cJTTextEdit)pan_detpanel.TextControlsVal[i]).Parent;
                    if (this.riskmatrix == null)
                        this.AddRiskMatrix();
                }
            }
            // ButtonEdits may be null, in which case this loop is skipped.
            if (pan_detpanel.ButtonEdits != null)
            {
                for(int i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
                {
                    if(((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "OBJID")
                    { 
                        // Once the first kvittskjema row has an objectid, the OBJID button edit
                        // becomes read-only; nothing here sets it back to editable.
                        if(dbval_object.DSObject.Tables["kvittskjema"].Rows[0]["objectid"].ToString().Length > 0)
                        {
                            ((cJTButtonEdit)pan_detpanel.ButtonEdits[i]).Properties.ReadOnly = true;
                        }
                    }
                }
            }

            for (int i = 0; i < pan_detpanel.CheckEdits.Count; i++)
            {
                // Only the OPPRETT_FEIL and FEIL_RETTET check edits are affected.
                if (((Control)pan_detpanel.CheckEdits[i]).Name.ToUpper() == "OPPRETT_FEIL" || ((Control)pan_detpanel.CheckEdits[i]).Name.ToUpper() == "FEIL_RETTET")
                {
                    /// Cannot change these values if record is stored and linked to object
                    if (!this.b_newform)
                    {
                        // Both conditions must hold: a stored objectid and a non-empty
                        // RelatedObjectCategory. The matching label is looked up as "LABEL_" plus
                        // the control name and hidden as well when it exists.
                        if (dbval_object.DSObject.Tables["kvittskjema"].Rows[0]["objectid"].ToString().Length > 0 && ((cKvittSkjema)dbval_object).RelatedObjectCategory != "")
                        {
                            ((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Visible = false;
                            cJTLabel label;
                            label = (cJTLabel)GetControl("LABEL_" + ((Control)pan_detpanel.CheckEdits[i]).Name.ToUpper());
                            if (label != null)
                                label.Visible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves only after the user confirms that a closed related object may be linked; the
        /// result is true only when base.Save reports success.
        /// </summary>
        public override bool Save()
        {
            bool savecomplete = false;

            DialogResult rel_obj_closed_result = DialogResult.Yes;
            // Yes is the default, so a record whose related object is not closed goes straight to
            // saving.
            if (((cKvittSkjema)dbval_object).RelObjectClosed)
            {
                // The message key carries the related category, so category "J" reads key
                // ASKCLOSEDRELOBJFORM_J.
                rel_obj_closed_result = MessageBox.Show(cJTApplicationText.GetUserMessage("ASKCLOSEDRELOBJFORM_" + ((cKvittSkjema)dbval_object).RelatedObjectCategory),
                                           cStartData.JTAppMainName,
                                           MessageBoxButtons.YesNo,
                                           MessageBoxIcon.Question,
                                           MessageBoxDefaultButton.Button1);
            }
            if (rel_obj_closed_result == DialogResult.Yes)
            {
                // A transaction is opened on the form's connection just before base.Save;
                // answering No skips both.
                this.formactiveconn.BeginTransaction();
                savecomplete = base.Save();
            }
            else
            {
                savecomplete = false;
            }
            // Runs whether or not the save happened, so the OBJID lock and the hidden check edits
            // reflect a newly stored objectid.
            SetFields();
            return savecomplete;
        }
    }
}
