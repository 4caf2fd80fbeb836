/*
 * Edits one job, kept as row 0 of t24jobb_historikk in dbval_object.DSObject together with its
 * relation, resource, condition and SJA tables, on top of cJobForm. The constructor loads the job
 * according to the prefix of the event name (New, Get or ShowEstimatedJob). SetDetPanel then finds
 * the configured controls by name, wires their handlers and ends with SetTabPages and SetFields.
 * Save runs the base save and the condition limit checks in one transaction, hands a partly
 * executed job in status D to CreateRestJob, may show the job package dialog, and updates the map
 * and the relation grids. Status values kept at load and after each save, b_duringget and
 * b_executepartly carry state between these steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
    public class cWorkOrderForm : cJobForm
    {
        /// <summary>
        /// Holds the SJA_GODKJENT checkbox found by SetDetPanel. Its handler clears a check that
        /// was made without the GODKJENN job privilege, while unchecking is always accepted.
        /// </summary>
        private cJTCheckEdit chb_godkjent;
        /// <summary>
        /// The KATEGORI code field. SetDetPanel and GetData lock it for certain categories and job
        /// specification codes. Its button handler writes a changed, non-empty category back to the
        /// job row and may rebuild the panel.
        /// </summary>
        private cJTCodeTextEdit txb_jscategory;
        /// <summary>
        /// Set to the PABEGYNT_DATO date edit when the panel has one; it stays null otherwise.
        /// </summary>
        private cJTDateEdit utf_dato;
        /// <summary>
        /// True only when the form was opened with the exact event Get_WorkOrderAndExecutePartly.
        /// Save then calls CreateRestJob for a job in status D instead of committing, and
        /// CreateRestJob clears the flag once the rest job is committed.
        /// </summary>
        private bool b_executepartly = false;
        /// <summary>
        /// The rest job dialog built by CreateRestJob. The OK and Cancel button handlers set its
        /// DialogResult, which ends its ShowDialog call.
        /// </summary>
        private cObjectWindow obj_form;
        /// <summary>
        /// Link to the first linked defect or nonconformity. UpdateLinks shows it only when
        /// s_defobj is not empty.
        /// </summary>
        private cJTLinkLabel defectlink;
        /// <summary>
        /// Link to the rest job. It is visible only when t231jobb_rel holds a row with reltype
        /// RESTJOBB.
        /// </summary>
        private cJTLinkLabel restjoblink;
        /// <summary>
        /// Link to the main job. It is visible only when t231jobb_rel_overordnede holds a row with
        /// reltype RESTJOBB.
        /// </summary>
        private cJTLinkLabel mainjoblink;
        /// <summary>
        /// Copied from cStartData.UserMoveJob in the constructor.
        /// </summary>
        private bool b_canmovejobs = true;
        /// <summary>
        /// Set when the constructor adds a parent relation for a job created from a planned related
        /// job. While it is set, each Save reloads the parent relation grid after saving.
        /// </summary>
        private bool b_supreladded = false;
        /// <summary>
        /// Object id of the first defect linked in t121feiljob, read in GetData. It is empty when
        /// no link exists, which hides the defect link.
        /// </summary>
        private string s_defobj = "";
        /// <summary>
        /// status_k as last loaded or saved. Save compares the current value with it to find a
        /// status transition for the job package dialog.
        /// </summary>
        private string s_orgstatus = "";
        /// <summary>
        /// systemstatus as last loaded or saved, used by Save the same way as s_orgstatus.
        /// </summary>
        private string s_orgsystemstatus = "";
        /// <summary>
        /// True while GetData runs, so that chb_CheckedChanged leaves the tab pages alone while
        /// bound values are loaded.
        /// </summary>
        private bool b_duringget = false;
        /// <summary>
        /// Date controls (FORF_DATO and FRIST_FERDIG_DATO) that SetFields locks for jobs bound to
        /// an ordinary job specification code. The list is rebuilt on each SetDetPanel call.
        /// </summary>
        private System.Collections.ArrayList al_readonlyforjs;

        //gyldig for denne
        private cJTCheckEdit chb_sja;
        /// <summary>
        /// The TILSTKONTR checkbox. Its state decides whether TAB_TILST is visible while the user
        /// edits.
        /// </summary>
        private cJTCheckEdit chb_tilst;
        /// <summary>
        /// The OPPGLISTE checkbox, which controls TAB_SJEKK the same way.
        /// </summary>
        private cJTCheckEdit chb_oppg;

        /// <summary>
        /// The SYSTEMSTATUS lookup. Its change handler restores the old value when the job's state
        /// does not allow the chosen one, and SetFields sets its read-only state from user rights.
        /// </summary>
        private cJTLookUpEdit com_sysstatus;
        /// <summary>
        /// The SIKKERHET_K lookup. A change writes the matching priority from the database into
        /// com_prior.
        /// </summary>
        private cJTLookUpEdit com_sikkerhet;
        /// <summary>
        /// The PRIORITET lookup that the safety handler writes to.
        /// </summary>
        private cJTLookUpEdit com_prior;
        /// <summary>
        /// The PROSJEKT_K lookup, made read-only under NISOko once the job is executed and its
        /// system status is L.
        /// </summary>
        private cJTLookUpEdit com_prosjekt;
        /// <summary>
        /// Filled from the lookup named JOBBKAT_K. AnsvOrUtfPersonChanged writes the department of
        /// a chosen ansvarlig person into it, and SetFields can lock it.
        /// </summary>
        private cJTLookUpEdit com_ansvavd;
        /// <summary>
        /// The UTF_AVD lookup that receives the department of a chosen ansv_utf person.
        /// </summary>
        private cJTLookUpEdit com_utfavd;
        /// <summary>
        /// The EGENSKAP1 lookup, locked together with the project under NISOko for closed jobs.
        /// </summary>
        private cJTLookUpEdit com_akttype;
        /// <summary>
        /// The GRP_HOVED group. SetFields and ValidateForm lock dates, duration, project and
        /// department fields among its direct children.
        /// </summary>
        private cJTGroupControl grp_hoved;
        /// <summary>
        /// The GRP_DEF group, hidden by UpdateLinks when none of the three links is shown.
        /// </summary>
        private cJTGroupControl grp_def;
        private cJTGroupControl grp_kvitt;
        /// <summary>
        /// The NAVN text field that SetFields moves and widens when the job specification code is
        /// hidden.
        /// </summary>
        private cJTTextEdit txb_name;
        private cJTTextEdit txb_jscode;
        private cJTTextEdit txb_jobord;
        /// <summary>
        /// Replaces the ARSAK_K lookup when UseHelpFormForArsak is "J". It is bound to
        /// t24jobb_historikk.arsak_k and is filled from the HELP_ARSAK dialog.
        /// </summary>
        private cJTCodeTextEdit cte_arsak;
        /// <summary>
        /// Context menu of the STATUS_K field. Item order is fixed because the Opening handler
        /// enables item 1 by index.
        /// </summary>
        private ContextMenuStrip stat_con_men;
        private ContextMenuStrip exe_txt_men;
        /// <summary>
        /// The grid whose name contains RESS_. It handles article and tool links and SJA-style
        /// toolbar events, and it can be locked when the job is closed.
        /// </summary>
        private cJTDetailGridControl grid_jobresources;
        /// <summary>
        /// Resource grids told apart by their RESSURSERU_ suffix. SetFields makes them read-only
        /// under NISOko for closed jobs.
        /// </summary>
        private cJTDetailGridControl grid_resource_articles;
        private cJTDetailGridControl grid_resource_personnell;
        /// <summary>
        /// The PERSON_JOBB grid, locked under NISOko for executed jobs with system status L.
        /// </summary>
        private cJTDetailGridControl grid_persons;
        private cJTDetailGridControl grid_resource_tools;
        private cJTDetailGridControl grid_resource_misc;
        /// <summary>
        /// The REL_JOBB grid. Its toolbar starts a new related job, and Save reloads it by the
        /// job's objectid after relation changes.
        /// </summary>
        private cJTDetailListGrid grid_reljob;
        /// <summary>
        /// The REL_JOBBOV grid holding parent relations. Save reloads it while b_supreladded is
        /// set.
        /// </summary>
        private cJTDetailListGrid grid_reljob_ov;
        /// <summary>
        /// The KVITTERT_TEKST memo. SetFields gives it a context menu that inserts the standard
        /// execution text.
        /// </summary>
        private cJTMemoEdit txb_exe_txt;
        /// <summary>
        /// True from the constructor for the exact event New_WorkOrder until the first save that
        /// inserts the job into the map. Every later save then sends an update instead.
        /// </summary>
        private bool b_firsttimesaveWO;

        /// <summary>
        /// Sets only the form name and a default size of 770 by 880. The constructor calls it after
        /// the event name has been stored on the form and the job.
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "cWorkOrderForm";
            this.Size = new System.Drawing.Size(770, 880);
        }

        /// <summary>
        /// Builds no job data. The body is empty, so none of the loading, panel building or handler
        /// wiring of the other constructor takes place.
        /// </summary>
        public cWorkOrderForm(cDBConn conn)
        {
        }

        /// <summary>
        /// Klassekonstruktør
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="jtnode"></param>
        /// <param name="s_category"></param>
        /// <param name="s_jobevent"></param>
        /// <returns></returns>
        public cWorkOrderForm(cDBConn conn, cNodeType jtnode, string s_category, string s_jobevent)
            : base(conn, jtnode, s_category, s_jobevent)
        {
            // Layout stays suspended for the whole build and is resumed at the end. That line also
            // runs after either catch below, since neither catch rethrows.
            this.SuspendLayout();

            // Calls here return the text "OK" on success and an error text otherwise. An error
            // text is thrown as an exception message and ends up in the catch blocks at the end.
            string s_feil = "OK";

            try
            {
                // The event name is stored both on the form and on the job object. Save later
                // reads JobEventType to decide between inserting and updating the job in the map.
                s_db_event = s_jobevent;
                (dbval_object as cJob).JobEventType = s_jobevent;

                // Only the exact event New_WorkOrder marks the first save. Longer New_ events,
                // such as New_WorkOrderFromExec, start with the flag false and only ever send map
                // updates.
                if (s_db_event == "New_WorkOrder")
                {
                    b_firsttimesaveWO = true;
                }

                this.InitializeComponent();

                if (cStartData.UserMoveJob)
                {
                    b_canmovejobs = true;
                }
                else
                {
                    b_canmovejobs = false;
                }

                // rs is passed by reference to CreateJob and set to null before and after each
                // call, so no result set is kept by the constructor.
                System.Data.DataSet rs;

                // The event name must have at least three characters; Substring throws otherwise.
                // The prefix New, Get or Search selects how the form is filled.
                if (s_db_event.Substring(0, 3) == "New")
                {
                    // Creating any job needs update rights on jobordre. The message is shown here,
                    // so the thrown NoPrivilegies text is swallowed silently by the general catch.
                    if (!cStartData.CheckUpdatePriv("jobordre"))
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                        throw new Exception("NoPrivilegies");
                    }

                    // The length guard keeps Substring(0, 20) from throwing on short event names.
                    // The same pattern is used for the 24-character prefix below.
                    if (s_db_event.Length > 19 && s_db_event.Substring(0, 20) == "New_OrderFromJobSpes")
                    {
                        rs = null;

                        // The transaction opened for a job created from a job specification stays
                        // open. It is rolled back in the catch below on failure and committed on
                        // save.
                        this.formactiveconn.BeginTransaction();
                        // CreateJob builds the job from the calling node inside the transaction
                        // just opened. Any return other than OK aborts construction through the
                        // general catch, which rolls back.
                        s_feil = (this.dbval_object as cJob).CreateJob(jtnode, null, ref rs, false, s_db_event);
                        if (s_feil != "OK")
                        {
                            // The error text from CreateJob becomes the exception message. The
                            // general catch shows it, rolls back the transaction opened above and
                            // cancels showing the form.
                            throw new Exception(s_feil);
                        }
                        rs = null;
                    }
                    else if (s_db_event.Length > 23 && s_db_event.Substring(0, 24) == "New_WorkOrderFromJobSpes")
                    {
                        rs = null;

                        // The longer prefix is handled exactly like the shorter one, including the
                        // transaction that stays open until save or failure.
                        this.formactiveconn.BeginTransaction();
                        s_feil = (this.dbval_object as cJob).CreateJob(jtnode, null, ref rs, false, s_db_event);
                        if (s_feil != "OK")
                        {
                            throw new Exception(s_feil);
                        }
                        rs = null;
                    }
                    else if (s_db_event.StartsWith("New_WorkOrderFromExec"))
                    {
                        // Both FromExec and FromPlannedRelated create the job under the calling
                        // node's ParentNodeCode. For FromExec, PerformEvent sets that to this
                        // job's objid before raising the event.
                        this.NewData(this.FormCategory, jtnode.ParentNodeCode);
                    }
                    else if (s_db_event.StartsWith("New_WorkOrderFromPlannedRelated"))
                    {
                        this.NewData(this.FormCategory, jtnode.ParentNodeCode);
                    }
                    else
                    {
                        // Any other New event creates the job under FormObjectID.
                        this.NewData(this.FormCategory, this.FormObjectID);
                    }
                }
                else if (s_db_event.Substring(0, 3) == "Get")
                {
                    // GetData loads the existing job and refreshes links, tabs and locks. A false
                    // result throws DataNotFound, which the catch handles without a message.
                    if (!this.GetData(this.FormObjectID))
                    {
                        throw new Exception("DataNotFound");
                    }
                }
                else if (s_db_event == "ShowEstimatedJob")
                {
                    // The read-only flag also makes Save return true without touching the
                    // database.
                    this.b_readonly = true;

                    rs = null;

                    // An estimated job is built in a transaction but with SaveData off and the
                    // form read-only, so it is only shown.
                    this.formactiveconn.BeginTransaction();
                    (this.dbval_object as cJob).SaveData = false;
                    // CreateJob receives the ShowEstimatedJob event with SaveData already switched
                    // off on the job.
                    s_feil = (this.dbval_object as cJob).CreateJob(jtnode, null, ref rs, false, s_db_event);
                    if (s_feil != "OK")
                    {
                        throw new Exception(s_feil);
                    }
                    rs = null;
                }
                else if (s_jobevent.Length > 5 && s_jobevent.Substring(0, 6) == "Search")
                {
                }

                // The status and system status at load are kept to detect status transitions in
                // Save.
                if (this.dbval_object.ObjectFound)
                {
                    // Row 0 of t24jobb_historikk is treated as the job row here and throughout the
                    // form.
                    this.s_orgstatus = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["status_k"].ToString();
                    this.s_orgsystemstatus = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["systemstatus"].ToString();
                }

                // JobEvent runs for every event after loading, with the original event name. Its
                // error text is thrown and shown by the general catch, which disposes the form.
                string s_returndesc = (this.dbval_object as cJob).JobEvent(s_jobevent);
                if (s_returndesc != "OK")
                {
                    throw new Exception(s_returndesc);
                }

                // The variant is derived from the loaded data without rebuilding a panel, because
                // the panel is only built further down.
                this.SetFormCategory(false);

                // Variants starting with DEF or NC from the calling node override the category
                // variant. The length checks keep Substring from throwing.
                if ((jtnode != null) && jtnode.ObjectCatType != null && ((jtnode.ObjectCatType.Length > 3 && jtnode.ObjectCatType.Substring(0, 3) == "DEF") || (jtnode.ObjectCatType.Length > 2 && jtnode.ObjectCatType.Substring(0, 2) == "NC")))
                {
                    // Worked cases: ObjectCatType "DEFX" (length 4, starting with DEF) and "NC1"
                    // (length 3, starting with NC) both become the variant. "DEF" and "NC" alone
                    // are too short for the > 3 and > 2 checks and are ignored.
                    this.FormObjectVariant = jtnode.ObjectCatType;
                }
                

                // Only this exact event enables partial execution. Save then turns a save that
                // leaves status D into rest job creation.
                if (s_db_event == "Get_WorkOrderAndExecutePartly")
                {
                    this.b_executepartly = true;
                }

                // Jobs created from execution or from a planned related job always use variant
                // OHA, whatever was set above.
                if (s_db_event.StartsWith("New_WorkOrderFromExec"))
                {
                    // This overrides any DEF or NC variant taken from the calling node above.
                    this.FormObjectVariant = "OHA";
                }
                else if (s_db_event.StartsWith("New_WorkOrderFromPlannedRelated"))
                {
                    this.FormObjectVariant = "OHA";
                }

                //Fill detail panel
                if (!this.SetDetPanel())
                {
                    // When SetDetPanel returns false, the form gets only a label in the header
                    // font at 30, 100 with this text, and no fields. The later steps in this
                    // branch are skipped.
                    cJTLabel lbl_temp = new cJTLabel();
                    lbl_temp.Font = FDVLib.cJTFonts.HeaderFont();
                    lbl_temp.Left = 30;
                    lbl_temp.Top = 100;
                    lbl_temp.AutoSize = true;
                    lbl_temp.Text = "Configuration does not exist";
                    this.Controls.Add(lbl_temp);
                }
                else
                {
                    // Only Get events check CanBeShown, and only once the panel has been built.
                    if (s_db_event.Substring(0, 3) == "Get")
                    {
                        // CanBeShown is checked for every variant except those starting with DEF.
                        if (FormObjectVariant.IndexOf("DEF") != 0)
                        {
                            // The job itself decides whether it may be shown. A refusal text is
                            // thrown, shown to the user, and the form is disposed and not shown.
                            s_feil = (this.dbval_object as cJob).CanBeShown();
                            if (s_feil != "OK")
                            {
                                throw new Exception(s_feil);
                            }
                        }
                    }

                    if (s_db_event.StartsWith("New_WorkOrderFromExec"))
                    {
                        string s_txb_object_id = "";
                        string s_txt = "";
                        string s_jobbkat = "";
                        string s_ansvarlig = "";
                        // rs2 is local to this block and holds a single row of the source job.
                        DataSet rs2 = new DataSet();
                        s_feil = "OK";
                        // Copying name, category, responsible person and execution text from the
                        // source job is best effort. Any failure here is swallowed and the new job
                        // opens without them.
                        try
                        {
                            // Reads navn, kvittert_tekst, jobbkat_k and ansvarlig of the job whose
                            // object id is jtnode.NodeCode. The columns are read below by
                            // position, in this select order.
                            s_feil = this.formactiveconn.GetDataSet(ref rs2, "t24jobb_historikk", "select navn, kvittert_tekst, jobbkat_k, ansvarlig from t24jobb_historikk where objectid = " + jtnode.NodeCode);
                            if (s_feil != "OK") throw new cDBException(s_feil);
                            if (rs2.Tables[0].Rows.Count > 0)
                            {
                                s_txb_object_id = rs2.Tables[0].Rows[0][0].ToString();
                                s_txt = rs2.Tables[0].Rows[0][1].ToString();
                                s_jobbkat = rs2.Tables[0].Rows[0][2].ToString();
                                s_ansvarlig = rs2.Tables[0].Rows[0][3].ToString();

                                // Name, jobbkat_k and ansvarlig go straight into the new job row.
                                // kvittert_tekst is not written to a column but appended to the
                                // TEKST rich text field.
                                this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["navn"] = s_txb_object_id;
                                this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["jobbkat_k"] = s_jobbkat;
                                this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["ansvarlig"] = s_ansvarlig;

                                // Every rich text field bound to TEKST receives the text, so a
                                // panel with two such fields would get it in both.
                                for (int i = 0; i < pan_detpanel.RTFEditRibbonFields.Count; i++)
                                {
                                    if (((cJTRichEditControlRibbon)pan_detpanel.RTFEditRibbonFields[i]).DataFieldName == "TEKST")
                                    {
                                        cJTRichEditControlRibbon tempjtrich = (cJTRichEditControlRibbon)pan_detpanel.RTFEditRibbonFields[i];

                                        if (tempjtrich != null)
                                        {
                                            // The source job's execution text is appended to the
                                            // TEKST rich text field and flagged as changed so it
                                            // is saved.
                                            tempjtrich.AppendPlainText(s_txt);
                                            tempjtrich.RTFTextChanged = true;
                                        }
                                    }
                                }
                            }
                        }
                        catch { }
                    }

                    if (s_db_event.StartsWith("New_WorkOrderFromPlannedRelated"))
                    {
                        // Adds the calling job as parent relation. b_supreladded makes Save reload
                        // the parent grid afterwards.
                        DataRow dr = this.dbval_object.DSObject.Tables["t231jobb_rel_overordnede"].NewRow();
                        // Only a_objectid is filled, with the calling job's node code. The other
                        // relation columns keep the defaults of the new row.
                        dr["a_objectid"] = jtnode.NodeCode;
                        this.dbval_object.DSObject.Tables["t231jobb_rel_overordnede"].Rows.Add(dr);

                        this.b_supreladded = true;
                    }
                }

                this.Name = "cWorkOrderForm";
            }
            catch (cDBException ex)
            {
                // A database error shows its JTMessage, rolls back the connection's transaction,
                // disposes the form and cancels showing it.
                cUserMessage.ShowMessage(ex.JTMessage);

                this.formactiveconn.Rollback();
                // The form is disposed before CancelFormShow is set, so the caller must check the
                // flag rather than use the form.
                this.Dispose();

                this.CancelFormShow = true;
            }
            catch (Exception ex)
            {
                // FileNotFound, DataNotFound, NoPrivilegies and NotValidEvent are handled
                // silently; all other messages are shown.
                if (ex.Message == "FileNotFound")
                {
                    //ignore
                }
                else if (ex.Message == "DataNotFound" || ex.Message == "NoPrivilegies" || ex.Message == "NotValidEvent")
                {
                    //ignore
                }
                else
                {
                    cUserMessage.ShowMessage(ex.Message);
                }

                // Any failure rolls back, disposes the form and sets CancelFormShow so the caller
                // does not show a half-built form.
                this.formactiveconn.Rollback();
                this.Dispose();

                this.CancelFormShow = true;
            }

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Oppdater detaljskjermen. Kalles fra linken enten fra klassestart eller for å synkronisere ny objectid med t24jobb_historikk
        /// </summary>
        /// <returns></returns>
        protected override bool SetDetPanel()
        {
            // The base builds pan_detpanel from the configuration of FormObjectVariant. Everything
            // below runs only on success and works on the controls it created.
            bool b_ret = base.SetDetPanel();

            if (b_ret)
            {
                // A fresh list is made on each call, so a rebuild after a category change does not
                // keep date controls of the disposed panel.
                this.al_readonlyforjs = new System.Collections.ArrayList();

                // Variants ending in D get room at the top of the main tab. Every control moves
                // down 30 px, for example Top 10 becomes 40. The GRP_KVITT group instead moves its
                // children 30 down, grows 30 and adds 30 to the form height.
                if ((FormObjectVariant != null) && FormObjectVariant.Length > 1 && FormObjectVariant.Substring(FormObjectVariant.Length - 1) == "D")
                {
                    //det er gyldig skjerm - nå justere oppsettet slik at de ekstra feltene får plass til legges på toppen
                    if (this.pan_detpanel.Controls.Count > 0 && this.pan_detpanel.Controls[0].Name == "JTTABCONTROL")
                    {
                        for (int i = 0; i < (this.pan_detpanel.Controls[0] as cJTXtraTabControl).TabPages.Count; i++)
                        {
                            if ((this.pan_detpanel.Controls[0] as cJTXtraTabControl).TabPages[i].Name == "TAB_HOVED")
                            {
                                //hovedskjerm - her skal alminnelig grunnlagsinformasjon vises
                                if ((this.pan_detpanel.Controls[0] as cJTXtraTabControl).TabPages[i].Controls[0].Controls.Count > 0)
                                {
                                    for (int k = 0; k < (this.pan_detpanel.Controls[0] as cJTXtraTabControl).TabPages[i].Controls[0].Controls.Count; k++)
                                    {
                                        //undergrupper skal motta ett "skift"
                                        if ((this.pan_detpanel.Controls[0] as cJTXtraTabControl).TabPages[i].Controls[0].Controls[k].Name == "GRP_KVITT")
                                        {
                                            //kvitteringsfanen skal forskyves 30
                                            cJTGroupControl tempgrp = (cJTGroupControl)(this.pan_detpanel.Controls[0] as cJTXtraTabControl).TabPages[i].Controls[0].Controls[k];
                                            for (int c = 0; c < tempgrp.Controls.Count; c++)
                                            {
                                                tempgrp.Controls[c].Top = tempgrp.Controls[c].Top + 30;
                                            }
                                            //resize the group frame
                                            tempgrp.Height = tempgrp.Height + 30;
                                            // iformheight grows by 30 for each GRP_KVITT group
                                            // found, so the form height matches the taller group.
                                            this.iformheight += 30;
                                        }
                                        else // default
                                        {
                                            //all other content
                                            (this.pan_detpanel.Controls[0] as cJTXtraTabControl).TabPages[i].Controls[0].Controls[k].Top = (this.pan_detpanel.Controls[0] as cJTXtraTabControl).TabPages[i].Controls[0].Controls[k].Top + 30;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Data updates from the panel reach pan_detpanel_jtdetpaneldataupdated.
                this.pan_detpanel.jtdetpaneldataupdated += new EventHandler(pan_detpanel_jtdetpaneldataupdated);

                // The panel is added to the form here. SetFormCategory removes and disposes it
                // before calling this method again, so only one panel is present at a time.
                this.Controls.Add(pan_detpanel);

                for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                {
                    if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "ALTJOBB_K")
                    {
                        // The ALTJOBB_K field is stored in txb_altjobb before UpdateAgressoField
                        // is called.
                        this.txb_altjobb = (cJTTextEdit)pan_detpanel.TextControlsVal[i];

                        // The Agresso-linked field is filled only when the parameter is "J" and
                        // the job already exists.
                        if (cStartData.GetJTParameter("AgressoArbeidsordreKobling") == "J")
                        {
                            if (this.dbval_object.ObjectFound)
                            {
                                this.UpdateAgressoField();
                            }
                        }
                    }
                }

                // Both person fields share one handler, which tells them apart by the FieldName of
                // their cControl tag.
                for (int i = 0; i < pan_detpanel.MRUEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.MRUEdits[i]).Name.ToUpper() == "ANSVARLIG" ||
                        ((Control)pan_detpanel.MRUEdits[i]).Name.ToUpper() == "ANSV_UTF")
                    {
                        ((cJTMRUEdit)pan_detpanel.MRUEdits[i]).EditValueChanged += new EventHandler(AnsvOrUtfPersonChanged);
                    }
                }

                // Each lookup is picked by its upper-cased name. A lookup with any other name is
                // left as the panel built it.
                for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "SYSTEMSTATUS")
                    {
                        this.com_sysstatus = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        this.com_sysstatus.EditValueChanged += new EventHandler(com_sysstatus_EditValueChanged);
                    }
                    else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "SIKKERHET_K")
                    {
                        this.com_sikkerhet = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        this.com_sikkerhet.EditValueChanged += new EventHandler(com_sikkerhet_EditValueChanged);
                    }
                    else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "PRIORITET")
                    {
                        this.com_prior = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                    }
                    else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "PROSJEKT_K")
                    {
                        this.com_prosjekt = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                    }
                    else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "EGENSKAP1")
                    {
                        this.com_akttype = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                    }
                    else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "UTF_AVD")
                    {
                        this.com_utfavd = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                    }
                    else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "JOBBKAT_K")
                    {
                        // The JOBBKAT_K lookup is what com_ansvavd refers to in the person handler
                        // and in the locks in SetFields.
                        this.com_ansvavd = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                    }
                    else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "ARSAK_K")
                    {
                        // With the help form parameter on, the lookup is replaced by a code text
                        // field in the same place. Its binding moves to arsak_k, and the button
                        // opens the HELP_ARSAK dialog.
                        if (cStartData.GetJTParameter("UseHelpFormForArsak") == "J")
                        {
                            cJTLookUpEdit temp = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                            // The old lookup loses its binding first, so it no longer writes
                            // arsak_k once the code field takes over the column.
                            temp.DataBindings.Clear();

                            // The lookup's Tag must hold its cControl definition. That definition
                            // is reused, with LOV type HELPFORM and validate type ARSAK, to build
                            // the code field.
                            cControl cntrl = (cControl)temp.Tag;
                            cntrl.ControlLOVType = "HELPFORM";
                            cntrl.ControlValidateType = "ARSAK";

                            this.cte_arsak = new cJTCodeTextEdit(this.formactiveconn, cntrl);
                            this.cte_arsak.Size = temp.Size;
                            this.cte_arsak.Location = temp.Location;
                            this.cte_arsak.DataBindings.Add("EditValue", this.dbval_object.DSObject, "t24jobb_historikk.arsak_k");
                            this.cte_arsak.jtbuttoneditclick += new EventHandler(cte_arsak_jtbuttoneditclick);
                            // The new field takes the lookup's place in the same parent, at the
                            // same size and location, and the lookup is removed from that parent.
                            Control parent = temp.Parent;
                            parent.Controls.Remove(temp);
                            parent.Controls.Add(this.cte_arsak);
                        }
                    }
                }

                for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                {
                    if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "JOBBSPES_K")
                    {
                        // JOBBSPES_K, JOBBORDRE and NAVN are all needed by SetFields before it
                        // hides the code fields and widens the name.
                        this.txb_jscode = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                    }
                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "JOBBORDRE")
                    {
                        this.txb_jobord = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                    }
                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "NAVN")
                    {
                        //to controls can have the same name - the main one is the one not having tag filled with controlname
                        if (((Control)pan_detpanel.TextControlsVal[i]).Tag != null)
                        {
                            // Only a NAVN control whose cControl tag has ControlName NAVN is kept.
                            // One with a null tag or another ControlName is skipped, so a second
                            // NAVN field does not replace it.
                            if (((cControl)((Control)pan_detpanel.TextControlsVal[i]).Tag).ControlName == "NAVN")
                            {
                                this.txb_name = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                            }
                        }
                    }
                }

                for (int i = 0; i < pan_detpanel.MemoEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.MemoEdits[i]).Name.ToUpper() == "DSP_TEKST_FORRIGE")
                    {
                        this.txb_forrige = (cJTMemoEdit)pan_detpanel.MemoEdits[i];
                        // The previous execution text is fetched right after the field is found,
                        // so it is filled each time the panel is built.
                        this.GetPreviousExecutionText();
                    }

                    string chkname = ((Control)pan_detpanel.MemoEdits[i]).Name.ToUpper().ToString();
                    if (((Control)pan_detpanel.MemoEdits[i]).Name.ToUpper() == "KVITTERT_TEKST")
                    {
                        // Kept for SetFields, which attaches the standard text menu to it.
                        this.txb_exe_txt = (cJTMemoEdit)pan_detpanel.MemoEdits[i];
                    }
                }

                for (int i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "KATEGORI")
                    {
                        // The KATEGORI button edit is cast to cJTCodeTextEdit. Its button handler
                        // compares the entered category with the job row's kategori.
                        this.txb_jscategory = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
                        this.txb_jscategory.jtbuttoneditclick += new EventHandler(txb_jscategory_jtbuttoneditclick);

                        if (this.txb_jscategory != null)
                        {
                            // The lock is set only when the job table has a row. Otherwise the
                            // field keeps the read-only state the panel gave it.
                            if (this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows.Count > 0)
                            {
                                string jobb_kat = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["kategori"].ToString();
                                string jobbspes = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["jobbspes_k"].ToString();
                                // Category is locked for categories KA, FJ and KF and for job
                                // specification codes **, §* and §?. GetData repeats the same
                                // rule.
                                if (jobb_kat == "KA" || jobb_kat == "FJ" || jobb_kat == "KF" || jobbspes == "**" || jobbspes == "§*" || jobbspes == "§?")
                                {
                                    this.txb_jscategory.Properties.ReadOnly = true;
                                }
                                else
                                {
                                    this.txb_jscategory.Properties.ReadOnly = false;
                                }
                            }
                        }
                    }
                    else if (((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "STATUS_K")
                    {
                        // Both menu items carry their action in Tag. ContextMenuStrip_ItemClicked
                        // compares these tags rather than the displayed text.
                        cJTCodeTextEdit temp = (cJTCodeTextEdit)(pan_detpanel.ButtonEdits[i]);

                        // Item order matters. Index 0 shows history and index 1 sets the job in
                        // progress, and stat_con_men_Opening enables item 1 by position.
                        this.stat_con_men = new ContextMenuStrip();
                        temp.ContextMenuStrip = this.stat_con_men;

                        ToolStripMenuItem tmenu = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("ShowHistory"));
                        tmenu.Tag = "ShowHistory";
                        stat_con_men.Items.Add(tmenu);
                        tmenu = null;

                        tmenu = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("SetStatusInProgress"));
                        tmenu.Tag = "JobEvent_SetInProgress";
                        stat_con_men.Items.Add(tmenu);

                        this.stat_con_men.Opening += new System.ComponentModel.CancelEventHandler(stat_con_men_Opening);
                        this.stat_con_men.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
                    }
                }

                if (pan_detpanel.DateEdits != null)
                {
                    for (int i = 0; i < pan_detpanel.DateEdits.Count; i++)
                    {
                        // Due and deadline dates are collected so that SetFields can lock them for
                        // jobs bound to an ordinary job specification.
                        if (((Control)pan_detpanel.DateEdits[i]).Name.ToUpper() == "FORF_DATO")
                        {
                            this.al_readonlyforjs.Add((Control)pan_detpanel.DateEdits[i]);
                        }
                        else if (((Control)pan_detpanel.DateEdits[i]).Name.ToUpper() == "FRIST_FERDIG_DATO")
                        {
                            this.al_readonlyforjs.Add((Control)pan_detpanel.DateEdits[i]);
                        }
                        else if (((Control)pan_detpanel.DateEdits[i]).Name.ToUpper() == "PABEGYNT_DATO")
                        {
                            // PABEGYNT_DATO is stored in utf_dato. It is not added to the list of
                            // dates that are locked.
                            this.utf_dato = (cJTDateEdit)pan_detpanel.DateEdits[i];
                        }
                    }
                }

                if (pan_detpanel.CheckEdits != null)
                {
                    // SJA, TILSTKONTR and OPPGLISTE all use chb_CheckedChanged, which shows or
                    // hides their tab pages. SJA_GODKJENT is tested separately and gets its own
                    // privilege handler.
                    for (int i = 0; i < pan_detpanel.CheckEdits.Count; i++)
                    {
                        if (((Control)pan_detpanel.CheckEdits[i]).Name.ToUpper() == "SJA")
                        {
                            this.chb_sja = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
                            this.chb_sja.CheckedChanged += new EventHandler(chb_CheckedChanged);
                        }
                        else if (((Control)pan_detpanel.CheckEdits[i]).Name.ToUpper() == "TILSTKONTR")
                        {
                            this.chb_tilst = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
                            this.chb_tilst.CheckedChanged += new EventHandler(chb_CheckedChanged);
                        }
                        else if (((Control)pan_detpanel.CheckEdits[i]).Name.ToUpper() == "OPPGLISTE")
                        {
                            this.chb_oppg = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
                            this.chb_oppg.CheckedChanged += new EventHandler(chb_CheckedChanged);
                        }

                        if (((Control)pan_detpanel.CheckEdits[i]).Name.ToUpper() == "SJA_GODKJENT")
                        {
                            this.chb_godkjent = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
                            this.chb_godkjent.CheckedChanged += new System.EventHandler(this.chb_godkjent_CheckedChanged);
                        }
                    }
                }

                if (pan_detpanel.ListGridControls != null)
                {
                    for (int i = 0; i < pan_detpanel.ListGridControls.Count; i++)
                    {
                        // REL_JOBB gets the toolbar handler that raises
                        // New_WorkOrderFromPlannedRelated. REL_JOBBOV is only stored so that Save
                        // can reload it.
                        if (((Control)pan_detpanel.ListGridControls[i]).Name.ToUpper() == "REL_JOBB")
                        {
                            this.grid_reljob = (cJTDetailListGrid)pan_detpanel.ListGridControls[i];
                            this.grid_reljob.jttoolbarclicked += new EventHandler(grid_reljob_jttoolbarclicked);
                        }
                        else if (((Control)pan_detpanel.ListGridControls[i]).Name.ToUpper() == "REL_JOBBOV")
                        {
                            this.grid_reljob_ov = (cJTDetailListGrid)pan_detpanel.ListGridControls[i];
                        }
                    }
                }

                if (pan_detpanel.ListGrids != null)
                {
                    for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                    {
                        // Resource grids are told apart by a suffix after RESSURSERU_: P
                        // personnel, A articles, D misc, S tools.
                        if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("RESSURSER") > -1)
                        {
                            //ressursgrid
                            if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("RESSURSERU_P") > -1)
                            {
                                // Names containing RESSURSER are matched first. One without any of
                                // the four suffixes is not stored in a field.
                                this.grid_resource_personnell = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                            }
                            else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("RESSURSERU_A") > -1)
                            {
                                this.grid_resource_articles = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                            }
                            else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("RESSURSERU_D") > -1)
                            {
                                this.grid_resource_misc = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                            }
                            else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("RESSURSERU_S") > -1)
                            {
                                this.grid_resource_tools = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                            }
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("PERSON_JOBB") > -1)
                        {
                            //person grid
                            this.grid_persons = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        }
                        else
                        {
                            // The SJA grid and the RESS_ grid share temp_jttoolbarclicked, which
                            // acts on the event type rather than on which grid sent it.
                            if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("GRID_SJA") > -1)
                            {
                                cJTDetailGridControl temp = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                                temp.jttoolbarclicked += new EventHandler(temp_jttoolbarclicked);
                            }
                            else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("RESS_") > -1)
                            {
                                string otemptest = ((Control)pan_detpanel.ListGrids[i]).Name.ToUpper();
                                this.grid_jobresources = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                                this.grid_jobresources.jttoolbarclicked += new EventHandler(temp_jttoolbarclicked);
                                // Links in the resource grid open the article or tool of the
                                // focused row.
                                this.grid_jobresources.jthyperlinkclicked += new EventHandler(grid_jobresources_jthyperlinkclicked);
                            }
                            else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("TILS_T_J") > -1)
                            {
                                cJTDetailGridControl temp = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                                // Condition grid links open a defect when the link names
                                // nyfeil_objectid.
                                temp.jthyperlinkclicked += new EventHandler(temp_jthyperlinkclicked);
                                // With ShowCondInList set to "J", the condition grids start in
                                // list view.
                                if (cStartData.GetJTParameter("ShowCondInList") == "J")
                                {
                                    temp.ToggleListView();
                                }
                            }
                            else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("TILS_S_J") > -1)
                            {
                                cJTDetailGridControl temp = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                                temp.jthyperlinkclicked += new EventHandler(temp_jthyperlinkclicked);
                                if (cStartData.GetJTParameter("ShowCondInList") == "J")
                                {
                                    temp.ToggleListView();
                                }
                            }
                        }
                    }
                }

                for (int i = 0; i < pan_detpanel.Groups.Count; i++)
                {
                    // Groups are matched by exact name. GRP_HOVED holds the date and department
                    // fields that SetFields and ValidateForm lock.
                    if (((cJTGroupControl)pan_detpanel.Groups[i]).Name == "GRP_HOVED")
                    {
                        this.grp_hoved = (cJTGroupControl)pan_detpanel.Groups[i];
                    }

                    if (((cJTGroupControl)pan_detpanel.Groups[i]).Name == "GRP_DEF")
                    {
                        this.grp_def = (cJTGroupControl)pan_detpanel.Groups[i];
                    }

                    if (((cJTGroupControl)pan_detpanel.Groups[i]).Name == "GRP_KVITT")
                    {
                        // GRP_KVITT is stored here; in D variants the same group was already
                        // shifted and enlarged above.
                        this.grp_kvitt = (cJTGroupControl)pan_detpanel.Groups[i];

                        foreach (Control ctrl in grp_kvitt.Controls)
                        {
                            if (ctrl.Name == "UTFOR_ID")
                            {
                            }
                        }
                    }
                }

                if (pan_detpanel.HyperLinks.Count > 0)
                {
                    for (int i = 0; i < pan_detpanel.HyperLinks.Count; i++)
                    {
                        if (((cJTLinkLabel)pan_detpanel.HyperLinks[i]).Name == "SHOWDEFECT")
                        {
                            this.defectlink = (cJTLinkLabel)pan_detpanel.HyperLinks[i];
                            // Each link starts hidden, and UpdateLinks shows it when its data
                            // exists.
                            this.defectlink.Visible = false;
                            // The OpenLink handlers check the sender's name before acting, so a
                            // handler ignores any other link.
                            this.defectlink.OpenLink += new OpenLinkEventHandler(joblink_OpenLink);
                        }
                        else if (((cJTLinkLabel)pan_detpanel.HyperLinks[i]).Name == "SHOWRESTJOB")
                        {
                            this.restjoblink = (cJTLinkLabel)pan_detpanel.HyperLinks[i];
                            this.restjoblink.Visible = false;
                            this.restjoblink.OpenLink += new OpenLinkEventHandler(restjoblink_OpenLink);
                        }
                        else if (((cJTLinkLabel)pan_detpanel.HyperLinks[i]).Name == "SHOWMAINJOB")
                        {
                            this.mainjoblink = (cJTLinkLabel)pan_detpanel.HyperLinks[i];
                            this.mainjoblink.Visible = false;
                            this.mainjoblink.OpenLink += new OpenLinkEventHandler(mainjoblink_OpenLink);
                        }
                    }

                    // Links are updated only when the panel has hyperlinks. UpdateLinks also hides
                    // GRP_DEF when no link is visible.
                    this.UpdateLinks();
                }

                // The equipment fields are prepared on every build, for new and for existing jobs.
                InitEquipmentFields();

                // Equipment fields are filled only for an existing job; new jobs get the
                // initialized empty fields.
                if (this.dbval_object.ObjectFound)
                {
                    SetEquipmentFields(s_db_event);
                }

                // Tab visibility and field locks depend on the controls found above, so they run
                // last.
                this.SetTabPages();
                // SetFields runs after SetTabPages. Both read row 0, and SetFields also builds the
                // execution text menu.
                this.SetFields();
            }

            return b_ret;
        }

        /// <summary>
        /// Creating a new related job goes through PerformEvent, which first demands that pending
        /// changes are saved.
        /// </summary>
        private void grid_reljob_jttoolbarclicked(object sender, EventArgs e)
        {
            // The args are FDVSQL.cJTEventArgs. Any other event type from this toolbar is ignored.
            string s_event = ((FDVSQL.cJTEventArgs)e).EventType;
            if (s_event == "CreateNewJobAndRelation")
            {
                this.PerformEvent("New_WorkOrderFromPlannedRelated");
            }
        }

        private void mainjoblink_OpenLink(object sender, OpenLinkEventArgs e)
        {
            if (((DevExpress.XtraEditors.BaseEdit)(sender)).Name == "SHOWMAINJOB")
            {
                // The main job is the a_objectid of the parent relation of type RESTJOBB. Only the
                // first match is opened.
                DataRow[] dr = this.dbval_object.DSObject.Tables["t231jobb_rel_overordnede"].Select("reltype='RESTJOBB'");
                if (dr.Length > 0)
                {
                    // The job is opened through a Get event with a WORKORDER node of category J,
                    // the same node shape the rest job link uses.
                    cJTEvent jtev = new cJTEvent(this.formactiveconn);
                    cNodeType tempnode = new cNodeType();
                    tempnode.NodeType = "WORKORDER";
                    tempnode.ObjectCategory = "J";
                    tempnode.NodeCode = dr[0]["a_objectid"].ToString();
                    System.Collections.ArrayList nodes = new System.Collections.ArrayList();
                    nodes.Add(tempnode);
                    jtev.PerformEvent("Get", nodes);
                }
            }
        }

        /// <summary>
        /// Legge ansvarlig i riktig avdeling
        /// </summary>
        /// <param name="sender">Hvem som har sendt </param>
        /// <param name="e">EventArgument</param>
        private void AnsvOrUtfPersonChanged(object sender, EventArgs e)
        {
            // Picking a responsible or executing person copies that person's department into the
            // matching department field. The value is looked up by person_t, with quotes doubled.
            if (((DevExpress.XtraEditors.BaseEdit)(sender)).Tag != null)
            {
                string fieldname = ((cControl)((DevExpress.XtraEditors.BaseEdit)(sender)).Tag).FieldName.ToLower();
                string cur_val = ((DevExpress.XtraEditors.BaseEdit)(sender)).EditValue.ToString();
                // The department is read by person_t, with single quotes doubled inside the
                // literal. The result object goes into the department lookup as it is.
                object avd = JTLib.HelpClasses.GetDBText("select avd from t146person where person_t = '" + cur_val.Replace("'", "''") + "'");

                // com_ansvavd is the JOBBKAT_K lookup. When the matching lookup was not found on
                // the panel, no department is copied.
                if (this.com_ansvavd != null && fieldname == "ansvarlig")
                {
                    this.com_ansvavd.EditValue = avd;
                }
                else if (this.com_utfavd != null && fieldname == "ansv_utf")
                {
                    this.com_utfavd.EditValue = avd;
                }
            }
        }

        private void com_ansvavd_EditValueChanged(object sender, EventArgs e)
        {
            // With this setting on, a job marked as sent in nis_file ("J") keeps its old
            // department value.
            if (cStartData.NISOko && this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows.Count > 0)
            {
                // This handler reads the row at ObjectDSIndex, not row 0 as elsewhere in the form.
                string s = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[this.dbval_object.ObjectDSIndex]["nis_file"].ToString();
                if (s == "J")
                {
                    // A fixed message is shown and the lookup gets its OldEditValue back, so the
                    // change does not stay.
                    cUserMessage.ShowMessage("Arbeidsordre sendt til visma - endring ikke mulig!");
                    ((cJTLookUpEdit)sender).EditValue = ((cJTLookUpEdit)sender).OldEditValue;
                }
            }
        }

        private void cte_arsak_jtbuttoneditclick(object sender, EventArgs e)
        {
            // If the help form disposed itself while it was being built, no dialog is shown and
            // the field is unchanged.
            cJTHelpForm helpform = new cJTHelpForm(formactiveconn, "HELP_ARSAK");
            if (!helpform.IsDisposed)
            {
                if (helpform.ShowDialog() == DialogResult.OK)
                {
                    if (helpform.ChosenValue != null)
                    {
                        // The chosen value goes into cte_arsak and through its binding into
                        // arsak_k. A null choice or a cancelled dialog leaves the field as it was.
                        cte_arsak.EditValue = helpform.ChosenValue;
                    }
                }
            }
        }

        private void com_sikkerhet_EditValueChanged(object sender, EventArgs e)
        {
            string s_sikkerhet = ((DevExpress.XtraEditors.BaseEdit)com_sikkerhet).EditValue.ToString();
            // Priority follows the chosen safety code.
            string s_priority = WELDEBEX.cCommonSQL.GetPriority(this.formactiveconn, s_sikkerhet);
            // The priority from the database overwrites any priority the user set before changing
            // the safety code.
            com_prior.EditValue = s_priority;
        }

        private void grid_jobresources_jthyperlinkclicked(object sender, EventArgs e)
        {
            string s_event = ((FDVSQL.cJTEventArgs)e).EventType;

            if (s_event == "HyperLinkClick_ShowArticleStatus")
            {
                if (this.grid_jobresources.MainView != null)
                {
                    // The article or tool under the focused row is opened only when its code is
                    // not empty.
                    DataRow dr = ((DevExpress.XtraGrid.Views.Base.ColumnView)this.grid_jobresources.MainView).GetDataRow(((DevExpress.XtraGrid.Views.Base.ColumnView)this.grid_jobresources.MainView).FocusedRowHandle);
                    if (dr != null)
                    {
                        if (dr["kode"].ToString().Length > 0)
                        {
                            System.Collections.ArrayList ar = new System.Collections.ArrayList();
                            // The article is opened as a RESDEL node of type STD that is not an
                            // object. The tool branch below differs only in using TOOL as node
                            // type and category.
                            cNodeType tempnode = new cNodeType();
                            tempnode.NodeCode = dr["kode"].ToString();
                            tempnode.NodeType = "RESDEL";
                            tempnode.ObjectCategory = "RESDEL";
                            tempnode.ObjectCatType = "STD";
                            tempnode.IsObject = false;
                            ar.Add(tempnode);

                            // This cJTEvent is built without the form's connection, unlike the
                            // link handlers elsewhere in the form.
                            cJTEvent temp = new cJTEvent();
                            temp.PerformEvent("Get", ar);
                        }
                    }
                }
            }
            else if (s_event == "HyperLinkClick_ShowToolStatus")
            {
                if (this.grid_jobresources.MainView != null)
                {
                    DataRow dr = ((DevExpress.XtraGrid.Views.Base.ColumnView)this.grid_jobresources.MainView).GetDataRow(((DevExpress.XtraGrid.Views.Base.ColumnView)this.grid_jobresources.MainView).FocusedRowHandle);
                    if (dr != null)
                    {
                        if (dr["kode"].ToString().Length > 0)
                        {
                            System.Collections.ArrayList ar = new System.Collections.ArrayList();
                            cNodeType tempnode = new cNodeType();
                            tempnode.NodeCode = dr["kode"].ToString();
                            tempnode.NodeType = "TOOL";
                            tempnode.ObjectCategory = "TOOL";
                            tempnode.ObjectCatType = "STD";
                            tempnode.IsObject = false;
                            ar.Add(tempnode);

                            cJTEvent temp = new cJTEvent();
                            temp.PerformEvent("Get", ar);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// release all detail panel events
        /// </summary>
        protected void ReleaseDetPanel()
        {
            // Runs from Dispose before the base releases the controls. Nothing happens when no
            // panel was built.
            if (this.pan_detpanel != null)
            {
                this.pan_detpanel.jtdetpaneldataupdated += new EventHandler(pan_detpanel_jtdetpaneldataupdated);

                if (this.com_sysstatus != null)
                {
                    // Each handler is detached only when SetDetPanel found its control, since the
                    // fields stay null otherwise.
                    this.com_sysstatus.EditValueChanged -=new EventHandler(com_sysstatus_EditValueChanged);
                }

                if (this.txb_jscategory != null)
                {
                    this.txb_jscategory.jtbuttoneditclick -= new EventHandler(txb_jscategory_jtbuttoneditclick);
                }

                for (int i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
                {
                    // The STATUS_K field is found again by name, and the menu handlers are removed
                    // from the menu it carries.
                    if (((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "STATUS_K")
                    {
                        cJTCodeTextEdit temp = (cJTCodeTextEdit)(pan_detpanel.ButtonEdits[i]);
                        if (temp.ContextMenuStrip != null)
                        {
                            temp.ContextMenuStrip.Opening -= new System.ComponentModel.CancelEventHandler(this.stat_con_men_Opening);
                            temp.ContextMenuStrip.ItemClicked -= new ToolStripItemClickedEventHandler(this.ContextMenuStrip_ItemClicked);
                        }
                    }
                }
                
                // The three tab checkboxes share one handler, so it is removed from each of them
                // separately.
                if (this.chb_sja != null)
                {
                    this.chb_sja.CheckedChanged -= new EventHandler(this.chb_CheckedChanged);
                }

                if (this.chb_tilst != null)
                {
                    this.chb_tilst.CheckedChanged -= new EventHandler(this.chb_CheckedChanged);
                }

                if (this.chb_oppg != null)
                {
                    this.chb_oppg.CheckedChanged -= new EventHandler(this.chb_CheckedChanged);
                }

                if (this.chb_godkjent != null)
                {
                    this.chb_godkjent.CheckedChanged -= new System.EventHandler(this.chb_godkjent_CheckedChanged);
                }

                if (pan_detpanel.ListGrids != null)
                {
                    for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                    {
                        // Grids are recognised by the same name tests, in the same order, as in
                        // SetDetPanel.
                        if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("RESSURSER") > -1)
                        {
                            cJTDetailGridControl temp = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("GRID_SJA") > -1)
                        {
                            cJTDetailGridControl temp = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                            temp.jttoolbarclicked -= new EventHandler(temp_jttoolbarclicked);
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("RESS_") > -1)
                        {
                            cJTDetailGridControl temp = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                            temp.jttoolbarclicked -= new EventHandler(temp_jttoolbarclicked);
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("TILS_T_J") > -1)
                        {
                            cJTDetailGridControl temp = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                            temp.jthyperlinkclicked -= new EventHandler(temp_jthyperlinkclicked);
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("TILS_S_J") > -1)
                        {
                            cJTDetailGridControl temp = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                            temp.jthyperlinkclicked -= new EventHandler(temp_jthyperlinkclicked);
                        }
                    }
                }

                if (this.defectlink != null)
                {
                    this.defectlink.OpenLink += new OpenLinkEventHandler(joblink_OpenLink);
                }

                if (this.restjoblink != null)
                {
                    this.restjoblink.OpenLink += new OpenLinkEventHandler(restjoblink_OpenLink);
                }
            }
        }

        private void restjoblink_OpenLink(object sender, OpenLinkEventArgs e)
        {
            if (((DevExpress.XtraEditors.BaseEdit)(sender)).Name == "SHOWRESTJOB")
            {
                // The rest job is the b_objectid of the first RESTJOBB row in t231jobb_rel, the
                // table in which CreateRestJob adds a RESTJOBB row for a new rest job.
                DataRow[] dr = this.dbval_object.DSObject.Tables["t231jobb_rel"].Select("reltype='RESTJOBB'");
                if (dr.Length > 0)
                {
                    cJTEvent jtev = new cJTEvent(this.formactiveconn);
                    cNodeType tempnode = new cNodeType();
                    tempnode.NodeType = "WORKORDER";
                    tempnode.ObjectCategory = "J";
                    tempnode.NodeCode = dr[0]["b_objectid"].ToString();
                    System.Collections.ArrayList nodes = new System.Collections.ArrayList();
                    nodes.Add(tempnode);
                    jtev.PerformEvent("Get", nodes);
                }
            }
        }

        private void stat_con_men_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Set in progress is offered only for status A or R with system status P.
            if (((this.dbval_object as cJob).JobStatus == "A" || (this.dbval_object as cJob).JobStatus == "R") && (this.dbval_object as cJob).JobSystemStatus == "P")
            {
                // Items[1] is the set-in-progress entry, the second item added in SetDetPanel. The
                // history entry at index 0 is always enabled.
                this.stat_con_men.Items[1].Enabled = true;
            }
            else
            {
                this.stat_con_men.Items[1].Enabled = false;
            }
        }

        private void com_sysstatus_EditValueChanged(object sender, EventArgs e)
        {
            if (this.com_sysstatus.EditValue != null)
            {
                // System status L requires an executed job. P is refused when the status is C or
                // not set. In both cases the previous value is restored.
                if (this.com_sysstatus.EditValue.ToString() == "L" && !(this.dbval_object as cJob).IsExecuted())
                {
                    // Example: choosing L on a job that is not executed restores the previous
                    // value. Choosing P when JobStatus is C or null is undone the same way, while
                    // other values are accepted.
                    this.com_sysstatus.EditValue = this.com_sysstatus.OldEditValue;
                }
                else if (this.com_sysstatus.EditValue.ToString() == "P" && ((this.dbval_object as cJob).JobStatus == "C" || (this.dbval_object as cJob).JobStatus == null))
                {
                    this.com_sysstatus.EditValue = this.com_sysstatus.OldEditValue;
                }
            }
        }

        private void chb_CheckedChanged(object sender, EventArgs e)
        {
            // Ignored while GetData loads data, so loading values does not toggle tabs.
            // SetTabPages sets them from the database afterwards.
            if (!this.b_duringget)
            {
                if (this.pan_detpanel != null && this.pan_detpanel.PanTabControl != null)
                {
                    // PanTabControl must be a cJTXtraTabControl. Each page whose name matches a
                    // checkbox follows that checkbox's state, and pages for missing checkboxes
                    // stay as they are.
                    foreach (cJTXtraTabPage tp in (this.pan_detpanel.PanTabControl as cJTXtraTabControl).TabPages)
                    {
                        if (tp.Name == "TAB_TILST")
                        {
                            if (this.chb_tilst != null)
                            {
                                tp.PageVisible = this.chb_tilst.Checked;
                            }
                        }
                        else if (tp.Name == "TAB_SJA")
                        {
                            if (this.chb_sja != null)
                            {
                                // When SJA is forced, unchecking is undone, so the SJA tab stays
                                // visible.
                                if (!this.chb_sja.Checked && cJob.ForceSJA == true)
                                {
                                    this.chb_sja.Checked = true;
                                }

                                tp.PageVisible = this.chb_sja.Checked;
                            }
                        }
                        else if (tp.Name == "TAB_SJEKK")
                        {
                            if (this.chb_oppg != null)
                            {
                                tp.PageVisible = this.chb_oppg.Checked;
                            }
                        }
                    }
                }
            }
        }

        private void UpdateLinks()
        {
            // Set by any link that is shown. Only when it stays false is GRP_DEF hidden at the
            // end.
            bool b_visible = false;

            // The defect link text combines a message keyed by defect type with the defect name.
            // It shows only when a linked defect exists.
            if (this.defectlink != null)
            {
                if (this.s_defobj.Length > 0)
                {
                    this.defectlink.Visible = true;
                    // The message key is RELDEFECT followed by the defect type from the database,
                    // so each type can have its own label text before the defect name.
                    this.defectlink.Text = cJTApplicationText.GetUserMessage("RELDEFECT" + WELDEBEX.cCommonSQL.DefectType(this.formactiveconn, this.s_defobj)) + ": " + WELDEBEX.cCommonSQL.DefectName(this.formactiveconn, this.s_defobj);

                    b_visible = true;
                }
                else
                {
                    this.defectlink.Visible = false;
                }
            }

            if (this.mainjoblink != null)
            {
                // Reads the same first RESTJOBB row as mainjoblink_OpenLink, so the label names
                // the job that the link opens.
                DataRow[] dr = this.dbval_object.DSObject.Tables["t231jobb_rel_overordnede"].Select("reltype='RESTJOBB'");
                if (dr.Length > 0)
                {
                    this.mainjoblink.Visible = true;
                    this.mainjoblink.Text = cJTApplicationText.GetUserMessage("DELVISUTFMAINJOB") + " " + cCommonSQL.JobName(this.formactiveconn, dr[0]["a_objectid"].ToString(), true);

                    b_visible = true;
                }
                else
                {
                    this.mainjoblink.Visible = false;
                }
            }

            if (this.restjoblink != null)
            {
                // Reads the same first RESTJOBB row as restjoblink_OpenLink, using b_objectid for
                // the label text.
                DataRow[] dr = this.dbval_object.DSObject.Tables["t231jobb_rel"].Select("reltype='RESTJOBB'");
                if (dr.Length > 0)
                {
                    this.restjoblink.Visible = true;
                    this.restjoblink.Text = cJTApplicationText.GetUserMessage("DELVISUTFJOB") + " " + cCommonSQL.JobName(this.formactiveconn, dr[0]["b_objectid"].ToString(), true);

                    b_visible = true;
                }
                else
                {
                    this.restjoblink.Visible = false;
                }
            }

            // GRP_DEF is only ever hidden here, never shown again, so a link that appears later
            // relies on the group still being visible.
            if (!b_visible)
            {
                if (this.grp_def != null)
                {
                    this.grp_def.Visible = false;
                }
            }
        }

        private void joblink_OpenLink(object sender, OpenLinkEventArgs e)
        {
            if (((DevExpress.XtraEditors.BaseEdit)(sender)).Name == "SHOWDEFECT")
            {
                cJTEvent jtev = new cJTEvent(this.formactiveconn);
                cNodeType tempnode = new cNodeType();
                // Type F opens a defect. Any other type opens a nonconformity. If the lookup
                // fails, F is assumed.
                string k_type = "F";
                // k_type is passed by reference and holds F before the lookup. A return other than
                // OK resets it to F.
                string jf_sql = this.formactiveconn.GetText("select type from t119feil where objectid = " + this.s_defobj, ref k_type);
                if (jf_sql != "OK")
                {
                    k_type = "F";
                }

                if (k_type == "F") 
                    tempnode.NodeType = "DEFECT"; 
                else 
                    tempnode.NodeType = "NONCONF";

                // The type is also used as the node's object category, so a nonconformity node
                // carries its own type.
                tempnode.ObjectCategory = k_type;
                tempnode.NodeCode = this.s_defobj;

                System.Collections.ArrayList nodes = new System.Collections.ArrayList();
                nodes.Add(tempnode);
                jtev.PerformEvent("Get", nodes);
            }
        }

        private void temp_jthyperlinkclicked(object sender, EventArgs e)
        {
            FDVSQL.cJTEventArgs arg = (FDVSQL.cJTEventArgs)e;
            // Only links whose second parameter is nyfeil_objectid open a defect; the first
            // parameter holds its object id.
            if (arg.EventParameter.Length > 0 && arg.EventParameter2.ToLower() == "nyfeil_objectid")
            {
                cJTEvent jtev = new cJTEvent(this.formactiveconn);
                cNodeType tempnode = new cNodeType();
                tempnode.NodeType = "DEFECT";
                tempnode.ObjectCategory = "F";
                // EventParameter must be non-empty, and it is used directly as the defect's node
                // code.
                tempnode.NodeCode = arg.EventParameter;
                System.Collections.ArrayList nodes = new System.Collections.ArrayList();
                nodes.Add(tempnode);
                jtev.PerformEvent("Get", nodes);
            }
        }

        private void temp_jttoolbarclicked(object sender, EventArgs e)
        {
            string s_event = ((FDVSQL.cJTEventArgs)e).EventType;
            if (s_event == "SetToNo")
            {
                if (this.dbval_object.DSObject.Tables["t238sja_jobb"] != null)
                {
                    foreach (DataRow dr in this.dbval_object.DSObject.Tables["t238sja_jobb"].Rows)
                    {
                        // Sets every SJA answer to N and ends the edit so the grid shows the
                        // change at once.
                        dr["svar"] = "N";
                        dr.EndEdit();
                    }
                }
            }
            else if (s_event == "FetchSJAConf")
            {
                // AddSja is called on the job only when the t238sja_jobb table exists in the
                // dataset.
                if (this.dbval_object.DSObject.Tables["t238sja_jobb"] != null)
                {
                    (this.dbval_object as cJob).AddSja();
                }
            }
            else if (s_event == "AddArticle")
            {
                string s_objectid = this.FormObjectID;
                // Articles are offered for the job's object when objid is set, otherwise for all
                // objects.
                if (this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"].ToString().Length > 0)
                {
                    s_objectid = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"].ToString();
                }
                else
                {
                    s_objectid = "ALL";
                }

                // The list dialog gets the job's objid, or ALL when objid is empty. Its title
                // comes from the RESDELLOV message.
                cJTObjectLOV form = new cJTObjectLOV(this.formactiveconn, "133", "RESDELLOV", s_objectid);
                form.Text = cJTApplicationText.GetUserMessage("RESDELLOV");
                form.ShowDialog();
                if (form.DialogResult == DialogResult.OK)
                {
                    if (form.SelectedNodes != null)
                    {
                        if (form.SelectedNodes.Count > 0)
                        {
                            // Nothing is added if the job table has no row; otherwise each
                            // selected node adds one resource row.
                            if (this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows.Count > 0)
                            {
                                DataRow drjobb = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0];

                                for (int i = 0; i < form.SelectedNodes.Count; i++)
                                {
                                    DataRow dr = this.dbval_object.DSObject.Tables["t135ressurser"].NewRow();
                                    // Each chosen article becomes a resource row of type R, with
                                    // estimate 1, the article's store and this job's object id.
                                    dr["kode"] = ((cNodeType)form.SelectedNodes[i]).NodeCode;

                                    //finn og sett lager
                                    dr["lager"] = WELDEBEX.cArticle.GetArticleStore(this.formactiveconn, dr["kode"].ToString());

                                    dr["restype"] = "R";
                                    dr["antall_est"] = 1;

                                    // objectid is copied from the job row, so rows added to a new
                                    // job carry whatever id that row holds.
                                    dr["objectid"] = drjobb["objectid"];

                                    this.dbval_object.DSObject.Tables["t135ressurser"].Rows.Add(dr);
                                }
                            }
                        }
                    }
                }

                form.Dispose();
                form = null;
            }
            else if (s_event.IndexOf("AddResource") > -1)
            {
                cNodeType tempnode = new cNodeType();
                tempnode.ObjectCategory = "RESSURS";
                // "AddResource" has 11 characters, so Substring(12) skips one separator. For
                // example "AddResource_P" gives resource type "P". Shorter names leave the type
                // unset.
                if (s_event.Length > 12)
                {
                    tempnode.ObjectCatType = s_event.Substring(12);
                }

                tempnode.ParentNodeCode = this.FormObjectID;

                // Resources added to an executed job are of type U; otherwise they are of type A.
                if ((this.dbval_object as cJob).IsExecuted())
                {
                    tempnode.ObjectCatType2 = "U";
                }
                else
                {
                    tempnode.ObjectCatType2 = "A";
                }

                // The resource dialog opens in New mode for the node built above. ObjectCatType2
                // (U or A) and the parent code reach it through that node.
                cObjectWindow form = new cObjectWindow(this.formactiveconn, tempnode, "New", true);
                if (form != null && !form.IsDisposed)
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        if (form.ObjectForm != null)
                        {
                            if (form.ObjectForm.FormDataSet != null)
                            {
                                if (form.ObjectForm.FormDataSet.Tables["t135ressurser"].Rows.Count > 0)
                                {
                                    foreach (DataRow dr in form.ObjectForm.FormDataSet.Tables["t135ressurser"].Rows)
                                    {
                                        DataRow temp = this.dbval_object.DSObject.Tables["t135ressurser"].NewRow();
                                        // Columns are copied by name, so the dialog's resource
                                        // table must contain every column of this form's table.
                                        foreach (DataColumn col in this.dbval_object.DSObject.Tables["t135ressurser"].Columns)
                                        {
                                            // Example: a column present in this table but absent
                                            // from the dialog's table makes the indexer throw, and
                                            // the loop stops at that row.
                                            temp[col.ColumnName] = dr[col.ColumnName];
                                        }

                                        // The object id is overwritten only for a saved job; id
                                        // "0" or empty leaves the dialog's value.
                                        if (this.FormObjectID != "0" && this.FormObjectID.Length > 0)
                                        {
                                            temp["objectid"] = this.FormObjectID;
                                        }

                                        temp.EndEdit();
                                        this.dbval_object.DSObject.Tables["t135ressurser"].Rows.Add(temp);
                                    }
                                }
                            }
                        }
                    }

                    // The dialog is disposed whatever its result.
                    form.Dispose();
                    form = null;
                }
            }
        }

        private void ContextMenuStrip_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Tag.ToString() == "ShowHistory")
            {
                // The box is built from the historikk column of the job row.
                cJobHistoryBox hs = new cJobHistoryBox(this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["historikk"].ToString());
            }
            else if (e.ClickedItem.Tag.ToString() == "JobEvent_SetInProgress")
            {
                // The job handles GetWorkOrderAndSetInProgress itself. A failure text is shown to
                // the user, not thrown.
                string s_retur_desc = (this.dbval_object as cJob).JobEvent("GetWorkOrderAndSetInProgress");
                if (s_retur_desc != "OK")
                {
                    cUserMessage.ShowMessage(s_retur_desc);
                }
            }
        }

        private void temp_jteditvaluechangingcolumn(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.Controls.ChangingEventArgs ev = (DevExpress.XtraEditors.Controls.ChangingEventArgs)e;
            if (ev.OldValue.ToString() != ev.NewValue.ToString())
            {
            }
        }

        private void txb_jscategory_jtbuttoneditclick(object sender, EventArgs e)
        {
            if (this.dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count > 0)
            {
                // Empty old or new categories are compared as "NULL". A non-empty new category is
                // written to the row and the panel is rebuilt if the variant changes.
                string category_old = this.dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["kategori"].ToString();
                // EditValue is read as text. An empty value is compared as "NULL" below.
                string category_new = this.txb_jscategory.EditValue.ToString();
                if (category_new == null || category_new.Length == 0)
                {
                    category_new = "NULL";
                }

                if (category_old == null || category_old.Length == 0)
                {
                    category_old = "NULL";
                }

                string s_overwrite = "No";

                if (category_new != category_old)
                {
                    if (category_old == "NULL")
                    {
                        s_overwrite = "Yes";
                    }
                    else
                    {
                        s_overwrite = "Yes";
                    }

                    if (s_overwrite == "Yes")
                    {
                        if (category_new != "NULL")
                        {
                            // Example: old category empty and new AB compare as "NULL" against
                            // "AB", so AB is written and SetFormCategory(true) rebuilds the panel
                            // if the variant changes. Clearing the field gives "NULL" as new, and
                            // nothing is written.
                            this.dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["kategori"] = category_new;
                            this.SetFormCategory(true);
                        }
                    }
                    else
                    {
                        this.txb_jscategory.EditValue = category_old;
                    }
                }
            }
        }

        private void chb_godkjent_CheckedChanged(object sender, EventArgs e)
        {
            //avreglet
            bool b_chk = true;
            cJTCheckEdit temp = (cJTCheckEdit)sender;
            // Unchecking is never tested against privileges; only a new check is.
            bool b_hak = temp.Checked;

            if (!b_hak)
            {
                //kommer fram her ved jtpeval fra listclass - kommer ikke ellers
            }
            else
            {
                if (b_hak == b_chk)
                {
                    // Checking the approval box needs the GODKJENN job privilege; without it the
                    // box is cleared again.
                    b_hak = (this.dbval_object as cJob).CheckJobPriv("GODKJENN");
                    if (!b_hak)
                    {
                        temp.Checked = false;
                    }
                }

            }
        }

        private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
        {
            // The args are WELDEBEX.cJTEventArgs, not the FDVSQL type used by the grid toolbar
            // handlers.
            WELDEBEX.cJTEventArgs jtargs = (WELDEBEX.cJTEventArgs)e;

            if (jtargs.EventObjectType == "QuadaNix.cJTDetailGridControl")
            {
                cJTDetailGridControl temp = (cJTDetailGridControl)jtargs.EventObject;
            }
        }

        /// <summary>
        /// Opprett en restjobb
        /// </summary>
        /// <returns></returns>
        private bool CreateRestJob()
        {
            string s_error = "OK";
            bool b_ret = false;
            try
            {
                // The dialog is the STATIC form RESTJOBB in New mode for object id "0". Its
                // controls are fetched by name below.
                obj_form = new cObjectWindow(this.formactiveconn, "0", "STATIC", "RESTJOBB", "New");
                if (obj_form != null)
                {
                    //Get some controls
                    cJTButton btn_ok = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                    // A control missing from the configuration is null, and its option keeps the
                    // default set after the dialog: plan date now and every checkbox off.
                    cJTButton btn_cancel = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
                    cJTDateEdit tempdate = (cJTDateEdit)((cStaticForm)obj_form.ObjectForm).GetControl("RESTDATO");
                    cJTCheckEdit checkcost = (cJTCheckEdit)((cStaticForm)obj_form.ObjectForm).GetControl("COPYCOST");
                    cJTCheckEdit checkmovecost = (cJTCheckEdit)((cStaticForm)obj_form.ObjectForm).GetControl("MOVECOST");
                    cJTCheckEdit checkalltil = (cJTCheckEdit)((cStaticForm)obj_form.ObjectForm).GetControl("ALLETILST");
                    cJTCheckEdit checkunredtil = (cJTCheckEdit)((cStaticForm)obj_form.ObjectForm).GetControl("UAVLTILST");
                    cJTCheckEdit checkogtxt = (cJTCheckEdit)((cStaticForm)obj_form.ObjectForm).GetControl("COPYTEXT");

                    if (btn_ok != null)
                    {
                        // OK sets the dialog result through btn_Click. Cancel would do the same
                        // through btn2_Click, but that button is hidden.
                        btn_ok.Click += new EventHandler(btn_Click);
                    }
                    if (btn_cancel != null)
                    {
                        btn_cancel.Click += new EventHandler(btn2_Click);
                        btn_cancel.Visible = false;
                    }
                    // Without a control box and with Cancel hidden, the dialog can only be closed
                    // through OK, which sets DialogResult to OK.
                    obj_form.MaximizeBox = false;
                    obj_form.MinimizeBox = false;
                    obj_form.ControlBox = false;

                    if (obj_form.ShowDialog() == DialogResult.OK)
                    {
                        // These defaults apply to options whose control was not found in the
                        // dialog.
                        DateTime plandate = DateTime.Now;
                        bool b_cost = false;
                        bool b_movecost = false;
                        bool b_alltil = false;
                        bool b_unredtil = false;
                        bool b_copytxt = false;

                        if (tempdate != null)
                        {
                            plandate = tempdate.DateTime;
                        }

                        if (checkcost != null)
                        {
                            b_cost = checkcost.Checked;
                        }

                        if (checkmovecost != null)
                        {
                            b_movecost = checkmovecost.Checked;
                        }

                        if (checkalltil != null)
                        {
                            b_alltil = checkalltil.Checked;
                        }

                        if (checkunredtil != null)
                        {
                            b_unredtil = checkunredtil.Checked;
                        }

                        if (checkogtxt != null)
                        {
                            b_copytxt = checkogtxt.Checked;
                        }

                        // Records whether rows were deleted from this form's own job, which then
                        // needs its own save and commit.
                        bool b_chg = false;

                        //create the restjob
                        this.formactiveconn.BeginTransaction();
                        // The new cJob starts as a copy of every table of this form's dataset. The
                        // rest job is saved and committed in the transaction begun just above.
                        cJob job = new cJob(this.formactiveconn);
                        s_error = job.CopyDataSet(this.dbval_object.DSObject);
                        if (s_error != "OK")
                        {
                            throw new cDBException(s_error);
                        }

                        // Accepting the copied data first makes it the baseline of the new job.
                        // Later deletes then mark rows as Deleted instead of removing Added rows,
                        // which keeps the foreach loops below from modifying the collection they
                        // enumerate.
                        job.DSObject.AcceptChanges();
                        job.DSObject.Tables["t24jobb_historikk"].Rows[0]["plan_dato"] = plandate;
                        // The rest job starts as a fresh job in status R, dated now, with start,
                        // execution, report, downtime and repair fields cleared.
                        job.DSObject.Tables["t24jobb_historikk"].Rows[0]["status_k"] = "R";
                        job.DSObject.Tables["t24jobb_historikk"].Rows[0]["statusdato"] = DateTime.Now;
                        job.DSObject.Tables["t24jobb_historikk"].Rows[0]["pabegynt_dato"] = System.DBNull.Value;
                        job.DSObject.Tables["t24jobb_historikk"].Rows[0]["status_id"] = cStartData.JTUser;
                        job.DSObject.Tables["t24jobb_historikk"].Rows[0]["utfor_id"] = System.DBNull.Value;
                        job.DSObject.Tables["t24jobb_historikk"].Rows[0]["rapp_id"] = System.DBNull.Value;
                        job.DSObject.Tables["t24jobb_historikk"].Rows[0]["rapp_dato"] = System.DBNull.Value;
                        job.DSObject.Tables["t24jobb_historikk"].Rows[0]["kvittert_tekst"] = System.DBNull.Value;
                        job.DSObject.Tables["t24jobb_historikk"].Rows[0]["nedetid"] = System.DBNull.Value;
                        job.DSObject.Tables["t24jobb_historikk"].Rows[0]["ned_enh"] = System.DBNull.Value;
                        job.DSObject.Tables["t24jobb_historikk"].Rows[0]["reptid"] = System.DBNull.Value;
                        job.DSObject.Tables["t24jobb_historikk"].Rows[0]["rep_enh"] = System.DBNull.Value;

                        // JobStatus on the object is set to R to match the row.
                        job.JobStatus = "R";

                        if (b_copytxt)
                        {
                            // The original job's kvittert_tekst, read from this form's row,
                            // becomes text of type "tekst" on the rest job. The copy's own
                            // kvittert_tekst column was cleared above.
                            s_error = job.InsertJobText(this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["kvittert_tekst"].ToString(), "tekst");
                            if (s_error != "OK")
                            {
                                throw new cDBException(s_error);
                            }
                        }

                        //delete all tables not being copied...
                        if (!b_movecost && !b_cost)
                        {
                            // Cost options, case by case. With neither option, all resource rows
                            // are deleted from the rest job. With move cost, they are deleted from
                            // the original and the rest job keeps its copy. With copy cost alone,
                            // both jobs keep their rows.
                            foreach (DataTable dt in job.DSObject.Tables)
                            {
                                if (dt.TableName.ToLower().IndexOf("t135ressurser") > -1)
                                {
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        dr.Delete();
                                    }
                                }
                            }
                        }
                        else if (b_movecost)
                        {
                            foreach (DataTable dt in this.dbval_object.DSObject.Tables)
                            {
                                if (dt.TableName.ToLower().IndexOf("t135ressurser") > -1)
                                {
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        dr.Delete();
                                        b_chg = true;
                                    }
                                }
                            }
                        }

                        // With "all conditions" the original job gives up every condition row and
                        // the rest job keeps the full copy.
                        if (b_alltil)
                        {
                            foreach (DataTable dt in this.dbval_object.DSObject.Tables)
                            {
                                if (dt.TableName.ToLower().IndexOf("t161tilstander_verdi") > -1)
                                {
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        dr.Delete();
                                        b_chg = true;
                                    }
                                }
                            }
                        }
                        else if (b_unredtil)
                        {
                            // Unread conditions are split between the jobs. The original keeps
                            // rows with avlest_dato set and loses unread ones, and the rest job
                            // keeps the unread ones and loses the read ones. Example: read row R1
                            // and unread row U1 leave R1 on the original and U1 on the rest job.
                            foreach (DataTable dt in this.dbval_object.DSObject.Tables)
                            {
                                if (dt.TableName.ToLower().IndexOf("t161tilstander_verdi") > -1)
                                {
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        if (dr["avlest_dato"].ToString().Length == 0)
                                        {
                                            dr.Delete();
                                            b_chg = true;
                                        }
                                    }
                                }
                            }

                            foreach (DataTable dt in job.DSObject.Tables)
                            {
                                if (dt.TableName.ToLower().IndexOf("t161tilstander_verdi") > -1)
                                {
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        if (dr["avlest_dato"].ToString().Length > 0)
                                        {
                                            dr.Delete();
                                        }
                                    }
                                }
                            }
                        }

                        //Create JobRelation
                        DataRow relwitholdjob = job.DSObject.Tables["t231jobb_rel"].NewRow();
                        relwitholdjob["a_objectid"] = this.FormObjectID;
                        relwitholdjob["reltype"] = "RESTJOBB";
                        job.DSObject.Tables["t231jobb_rel"].Rows.Add(relwitholdjob);

                        s_error = job.Save();
                        if (s_error != "OK")
                        {
                            throw new cDBException(s_error);
                        }

                        // The rest job is committed before the automatic email so the mail
                        // reflects a saved job. The original job is saved and committed
                        // separately, and only when rows were deleted from it.
                        this.formactiveconn.Commit();

                        // The automatic email check runs for the rest job after its commit.
                        cObjectForm.CheckAutoSendEMail(job);

                        job.DSObject.AcceptChanges();

                        // Clearing the flag ensures the next Save commits normally instead of
                        // creating another rest job.
                        this.b_executepartly = false;

                        if (b_chg)
                        {
                            // Only when b_chg is set is the original job saved, committed and then
                            // marked unchanged.
                            s_error = this.dbval_object.Save();
                            if (s_error != "OK")
                            {
                                throw new cDBException(s_error);
                            }

                            this.formactiveconn.Commit();
                            this.dbval_object.DSObject.AcceptChanges();
                        }

                    }
                    else
                    {
                        // Any dialog result other than OK rolls back, discards this job's unsaved
                        // edits and closes the form that hosts this control.
                        this.formactiveconn.Rollback();
                        this.dbval_object.DSObject.RejectChanges();
                        ((Form)this.Parent).Close();
                    }
                }
            }
            catch (cDBException ex)
            {
                // Database errors roll back and show the message. Other exceptions leave this
                // method, and for Save they reach its general catch.
                this.formactiveconn.Rollback();
                cUserMessage.ShowMessage(ex.JTMessage);
            }

            return b_ret;
        }

        private void btn2_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on the modal dialog closes it with Cancel.
            this.obj_form.DialogResult = DialogResult.Cancel;
        }

        public override void Print(string s_event)
        {
            // Estimated jobs and jobs opened from equipment print from a node built from the job
            // row instead of the calling node.
            if (this.callingnode.NodeType == "ESTIMATEDJOB" || this.callingnode.NodeType == "UTSTYR")
            {
                if (this.dbval_object.DSObject.Tables["t24jobb_historikk"] != null && this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows.Count > 0)
                {
                    DataRow dr = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0];
                    // The node is built from the job row and its upper-cased table name and is
                    // passed to the base print.
                    WELDEBEX.cNodeType tempnode = new WELDEBEX.cNodeType(this.formactiveconn, dr, dr.Table.TableName.ToUpper());
                    base.Print(s_event, tempnode);
                }
                else
                {
                    // Without a job row, printing falls back to the calling node.
                    base.Print(s_event);
                }
            }
            else
            {
                base.Print(s_event);
            }
        }

        private void btn_Click(object sender, EventArgs e)
        {
            // Closes the modal dialog with OK, the result that CreateRestJob acts on.
            this.obj_form.DialogResult = DialogResult.OK;
        }

        public override string CloseForm(string s_event)
        {
            string s_error = "OK";

            // For executed jobs, each answer of No to the unread-condition or unread-check
            // question cancels the close.
            if ((this.dbval_object as cJob).IsExecuted())
            {
                //andre sjekker
                if ((this.dbval_object as cJob).UnReadConditionExists)
                {
                    // Both questions can be asked in turn. A No to either one is enough to cancel
                    // the close.
                    string s_answer = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("UAVLESTEXISTS"), cStartData.JTAppMainName);
                    if (s_answer == "No")
                    {
                        s_error = "Cancel";
                    }
                }

                if ((this.dbval_object as cJob).UnReadChecksExists)
                {
                    string s_answer = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("UAVLESTEXISTS_CHECKS"), cStartData.JTAppMainName);
                    if (s_answer == "No")
                    {
                        s_error = "Cancel";
                    }
                }
            }

            if (s_error == "OK")
            {
                // The base close runs only when no question was answered No, and its result is
                // returned.
                s_error = base.CloseForm(s_event);
            }
            
            return s_error;
        }

        public override bool Save()
        {
            bool b_ret = true;
            // Set once the save path has run without an exception, or after a confirmed job
            // package dialog. It triggers the relation reload further down.
            bool b_integraesjon_klart = false;

            // Read-only forms, such as an estimated job, never save and return true.
            if (!this.b_readonly)
            {
                string s_error = "OK";
                try
                {
                    // Without update rights on jobordre nothing is written, a message is shown and
                    // Save returns false.
                    if (cStartData.CheckUpdatePriv("jobordre"))
                    {
                        this.formactiveconn.BeginTransaction();

                        // The base save runs without committing, so the condition limit checks
                        // below can still abort the whole transaction. "Refresh" from the check
                        // counts as success.
                        b_ret = base.Save(false);

                        if (this.dbval_object.DSObject.Tables["t161tilstander_verdi_t"] != null)
                        {
                            DataTable tempdt = this.dbval_object.DSObject.Tables["t161tilstander_verdi_t"];
                            // CheckLimits checks the limits of each condition table that exists. A
                            // table absent from the dataset is skipped.
                            s_error = cConditionForm.CheckLimits(this.formactiveconn, this.dbval_object, "t161tilstander_verdi_t");
                            if (s_error != "OK" && s_error != "Refresh")
                            {
                                throw new cDBException(s_error);
                            }
                        }

                        if (this.dbval_object.DSObject.Tables["t161tilstander_verdi_s"] != null)
                        {
                            DataTable tempdt = this.dbval_object.DSObject.Tables["t161tilstander_verdi_s"];
                            s_error = cConditionForm.CheckLimits(this.formactiveconn, this.dbval_object, "t161tilstander_verdi_s");
                            if (s_error != "OK" && s_error != "Refresh")
                            {
                                throw new cDBException(s_error);
                            }
                        }

                        if (b_ret)
                        {
                            // Partial execution that ends in status D does not commit here.
                            // CreateRestJob continues inside the transaction opened above and
                            // commits it itself, so the Commit/AcceptChanges in the else branch
                            // must not also run for that case.
                            if (this.b_executepartly && ((cJob)this.dbval_object).JobStatus == "D")
                            {
                                this.CreateRestJob();
                            }
                            else
                            {
                                this.formactiveconn.Commit();
                                this.dbval_object.DSObject.AcceptChanges();
                            }

                            if (b_ret)
                            {
                                // Other forms are told of the save only when the base save
                                // succeeded.
                                this.SendEventFormUpdated("Save");
                            }
                        }

                        b_integraesjon_klart = true;
                    }
                    else
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                        b_ret = false;
                    }
                     
                    if (b_ret)
                    {
                        // A pending relation opens the package dialog in mode
                        // NodeUpdated_JobRelNotAdded, with no event.
                        if ((this.dbval_object as cJob).JobRelExistsButNotAdded)
                        {
                            DateTime plandate = DateTime.Now;
                            // The job package dialog uses the plan date when it is set, otherwise
                            // today.
                            if (this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["plan_dato"].ToString().Length > 0)
                            {
                                plandate = Convert.ToDateTime(this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["plan_dato"]);
                            }

                            // The job row's objectid and js_objectid are passed to the dialog
                            // together with the chosen date.
                            cJobPackage jp = new cJobPackage(this.formactiveconn, this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["objectid"].ToString(), this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["js_objectid"].ToString(), plandate, "NodeUpdated_JobRelNotAdded", "");
                            if (jp.ShowDialog() == DialogResult.OK)
                            {
                                b_integraesjon_klart = true;
                            }
                            jp.Dispose();
                            // The JobRelExistsButNotAdded flag is cleared after the dialog
                            // whatever its answer, so the dialog is not shown again on the next
                            // save.
                            jp = null;

                            (this.dbval_object as cJob).JobRelExistsButNotAdded = false;
                        }
                        else if ((this.dbval_object as cJob).RelJobsExists())
                        {
                            // This branch runs only when the job has related jobs and no relation
                            // is pending.
                            string s_event = "";
                            string s_new_jobstatus = "";
                            string s_new_systemstatus = "";
                            if (this.dbval_object.ObjectFound)
                            {
                                s_new_jobstatus = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["status_k"].ToString();
                                s_new_systemstatus = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["systemstatus"].ToString();
                            }

                            // A status change triggers "Execute" only when the status moves from
                            // outside the set U, D, I, H into it. Example: A to U gives Execute,
                            // while D to U gives nothing.
                            if (s_new_jobstatus != this.s_orgstatus)
                            {
                                //endring av status
                                if ((s_new_jobstatus == "U" || s_new_jobstatus == "D" || s_new_jobstatus == "I" || s_new_jobstatus == "H") && (this.s_orgstatus != "U" && this.s_orgstatus != "D" && this.s_orgstatus != "I" && this.s_orgstatus != "H"))
                                {
                                    s_event = "Execute";
                                }
                            }

                            // System status O to P means ready for execution and P to L means
                            // finished. Either one combines with an Execute already found, so A to
                            // U together with P to L gives "ExecuteAndFinish".
                            if (s_new_systemstatus != this.s_orgsystemstatus)
                            {
                                // Example: status unchanged and system status O to P gives
                                // ReadyForExec. Status A to U together with O to P gives
                                // ExecuteAndReadyForExec. Any other system status change adds
                                // nothing.
                                if (s_new_systemstatus == "P" && this.s_orgsystemstatus == "O")
                                {
                                    //klargjort for utførelse
                                    if (s_event == "Execute")
                                    {
                                        s_event = "ExecuteAndReadyForExec";
                                    }
                                    else
                                    {
                                        s_event = "ReadyForExec";
                                    }
                                }
                                else if (s_new_systemstatus == "L" && this.s_orgsystemstatus == "P")
                                {
                                    //ferdigmeldt
                                    if (s_event == "Execute")
                                    {
                                        s_event = "ExecuteAndFinish";
                                    }
                                    else
                                    {
                                        s_event = "Finish";
                                    }
                                }
                            }

                            //vis skjermen kun dersom det har skjedd forandringer i status her...
                            if (s_event.Length > 0)
                            {
                                DateTime plandate = DateTime.Now;
                                // Here the start date is used when it is set, otherwise today.
                                if (this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["pabegynt_dato"].ToString().Length > 0)
                                {
                                    plandate = Convert.ToDateTime(this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["pabegynt_dato"]);
                                }

                                // The dialog opens only when an event was found, in mode
                                // NodeUpdated_JobRelExists with that event.
                                cJobPackage jp = new cJobPackage(this.formactiveconn, this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["objectid"].ToString(), this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["js_objectid"].ToString(), plandate, "NodeUpdated_JobRelExists", s_event);
                                if (jp.ShowDialog() == DialogResult.OK)
                                {
                                    b_integraesjon_klart = true;
                                }
                                jp.Dispose();
                                jp = null;
                            }
                        }

                        // The stored status is refreshed after every successful save so that the
                        // next save compares against what is now in the database.
                        if (this.dbval_object.ObjectFound)
                        {
                            this.s_orgstatus = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["status_k"].ToString();
                            this.s_orgsystemstatus = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["systemstatus"].ToString();

                            // objid and objectid are converted with ObjectIdToInt. objid is the
                            // number passed to the map calls below.
                            int wonmbr = JTLib.cFunctions.ObjectIdToInt(this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"]);
                            int objectid = JTLib.cFunctions.ObjectIdToInt(this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["objectid"]);
                            // Jobs without an object number above zero are never sent to the map.
                            if (wonmbr > 0)
                            {
                                bool b_insert = true;
                                
                                // The map gets an insert only on the first save of a job opened as
                                // New_WorkOrder. Every later save, and any job opened another way,
                                // sends an update instead.
                                if ((this.dbval_object as cJob).JobEventType == "New_WorkOrder" && b_firsttimesaveWO)
                                {
                                    b_insert = true;
                                }
                                else
                                {
                                    b_insert = false;
                                }

                                if (b_insert)
                                {
                                    cISYWinMap.InsertWorkOrder(wonmbr, objectid);
                                    // Clearing the flag turns every later save of this form into a
                                    // map update.
                                    b_firsttimesaveWO = false;
                                }
                                else
                                {
                                    cISYWinMap.UpdateWorkOrder(wonmbr);
                                }
                            }

                            // The automatic email check runs after each successful save of an
                            // existing job.
                            cObjectForm.CheckAutoSendEMail(this.dbval_object);
                        }
                    }

                    // Job relations and their grid are reloaded after a normal save and after the
                    // related-jobs dialog is confirmed.
                    if (b_integraesjon_klart)
                    {
                        (this.dbval_object as cJob).UpdateJobRel();
                        if (this.grid_reljob != null)
                        {
                            // The grid is reloaded by the job row's objectid after UpdateJobRel
                            // has refreshed the relations.
                            this.grid_reljob.UpdateData(this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["objectid"].ToString());
                        }

                        this.UpdateLinks();
                    }

                    // A parent relation added when the job was created from a planned related job
                    // needs the parent grid reloaded after saving.
                    if (this.b_supreladded)
                    {
                        (this.dbval_object as cJob).UpdateJobRel();
                        if (this.grid_reljob_ov != null)
                        {
                            // b_supreladded is never cleared, so each later save reloads this grid
                            // too.
                            this.grid_reljob_ov.UpdateData(this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["objectid"].ToString());
                        }

                        this.UpdateLinks();
                    }
                }
                catch (cDBException ex)
                {
                    // A database error rolls back and shows its message, and Save returns false.
                    this.formactiveconn.Rollback();
                    b_ret = false;
                    cUserMessage.ShowMessage(ex.JTMessage);
                }
                catch (Exception ex)
                {
                    // Any other exception goes to ExceptionHandling, and Save returns false.
                    b_ret = false;
                    cUserMessage.ExceptionHandling(ex);
                }
            }
            
            return b_ret;
        }

        /// <summary>
        /// Set tabpage visible according to values in db
        /// </summary>
        private void SetTabPages()
        {
            // For a job not yet found, the tabs keep the visibility the panel gave them.
            if (this.dbval_object.ObjectFound)
            {
                // Each of the three flags holds "J" when set. Any other value, empty included,
                // hides the matching tab.
                string s_tilstkontr = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["tilstkontr"].ToString();
                string s_sja = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["sja"].ToString();
                string s_oppgliste = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["oppgliste"].ToString();

                if (this.pan_detpanel != null && this.pan_detpanel.PanTabControl != null)
                {
                    foreach (cJTXtraTabPage tp in (this.pan_detpanel.PanTabControl as cJTXtraTabControl).TabPages)
                    {
                        if (tp.Name == "TAB_TILST")
                        {
                            if (s_tilstkontr != "J")
                            {
                                tp.PageVisible = false;
                            }
                            else
                            {
                                tp.PageVisible = true;
                            }
                        }
                        else if (tp.Name == "TAB_SJEKK")
                        {
                            if (s_oppgliste != "J")
                            {
                                tp.PageVisible = false;
                            }
                            else
                            {
                                tp.PageVisible = true;
                            }
                        }
                        else if (tp.Name == "TAB_SJA")
                        {
                            if (s_sja != "J")
                            {
                                tp.PageVisible = false;
                            }
                            else
                            {
                                tp.PageVisible = true;
                            }
                        }
                        else if (tp.Name == "TAB_RESNEW" || tp.Name == "TAB_RESUTF")
                        {
                            // AllResourcesInOneList selects one of two tab sets: TAB_RESNEW with
                            // TAB_RESUTF, or TAB_RES, TAB_RESU, TAB_RES2 and TAB_RESU2. The other
                            // set is hidden.
                            if ((this.dbval_object as cJob).AllResourcesInOneList)
                            {
                                tp.PageVisible = true;
                            }
                            else
                            {
                                tp.PageVisible = false;
                            }
                        }
                        else if (tp.Name == "TAB_RES" || tp.Name == "TAB_RESU" || tp.Name=="TAB_RES2" || tp.Name == "TAB_RESU2")
                        {
                            if (!(this.dbval_object as cJob).AllResourcesInOneList)
                            {
                                tp.PageVisible = true;
                            }
                            else
                            {
                                tp.PageVisible = false;
                            }
                        }
                    }
                }
            }
        }

        private void SetFormCategory(bool b_updatepanel)
        {
            string s_oldcat = this.FormObjectVariant;
            // The variant is derived from the data again. The panel is rebuilt only when it
            // changed and the caller asked for it; GetData passes false.
            this.FormObjectVariant = this.dbval_object.SetObjectVariant();
            // Example: a category change that keeps the same variant leaves the panel alone. A new
            // variant with b_updatepanel true rebuilds it.
            if (FormObjectVariant != s_oldcat)
            {
                if (b_updatepanel)
                {
                    // The old panel is removed and disposed before SetDetPanel builds and adds a
                    // new one for the new variant, wiring all handlers again.
                    this.Controls.Remove(this.pan_detpanel);
                    this.pan_detpanel.Dispose();
                    this.pan_detpanel = null;
                    SetDetPanel();
                }
            }
        }

        public override bool GetData(string s_nodecode)
        {
            // The flag stays set for the whole load so the checkbox handlers leave the tabs alone.
            this.b_duringget = true;
            // The base loads the job into dbval_object before anything here reads row 0.
            bool b_ret = base.GetData(s_nodecode);
            this.SetFormCategory(false);

            if (this.txb_jscategory != null)
            {
                if (this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows.Count > 0)
                {
                    string jobb_kat = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["kategori"].ToString();
                    string jobbspes = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["jobbspes_k"].ToString();
                    // The same lock rule as in SetDetPanel is applied again after each load.
                    if (jobb_kat == "KA" || jobb_kat == "FJ" || jobb_kat == "KF" || jobbspes == "**" || jobbspes == "§*" || jobbspes == "§?")
                    {
                        this.txb_jscategory.Properties.ReadOnly = true;
                    }
                    else
                    {
                        this.txb_jscategory.Properties.ReadOnly = false;
                    }
                }
            }

            // The first linked defect, if any, drives the defect link; otherwise it is cleared.
            // The job's data (cJob) holds no defect links: they are read here.
            DataSet ds_feiljob = new DataSet();
            // A parameterized select by j_objectid, with the node code converted by ObjectIdToInt.
            this.formactiveconn.NewSelectCommand("select f_objectid from t121feiljob where j_objectid = ?");
            this.formactiveconn.NewParameterValue("Select", "j_objectid", "int", 0, JTLib.cFunctions.ObjectIdToInt(s_nodecode));
            // A failed query and an empty result both clear s_defobj, which hides the defect link.
            if (this.formactiveconn.GetDataSetForSelectCommand(ref ds_feiljob, "t121feiljob") == "OK" && ds_feiljob.Tables["t121feiljob"].Rows.Count > 0)
            {
                this.s_defobj = ds_feiljob.Tables["t121feiljob"].Rows[0]["f_objectid"].ToString();
            }
            else
            {
                this.s_defobj = "";
            }

            // Links, tabs and field locks are refreshed in this order while b_duringget is still
            // set.
            this.UpdateLinks();
            this.SetTabPages();
            this.SetFields();

            this.b_duringget = false;

            if (this.dbval_object.ObjectFound)
            {
                // The equipment fields and UpdateAgressoField run after the flag is cleared, and
                // only for a found job.
                SetEquipmentFields(s_db_event);
                UpdateAgressoField();
            }

            return b_ret;
        }

        public void SetFields()
        {
            // System status rights apply only to an existing job. A new job keeps the lookup as
            // the panel built it.
            if (this.dbval_object.ObjectFound)
            {
                if (this.com_sysstatus != null)
                {
                    // System status is locked under this setting. Otherwise editing needs the plan
                    // right for O or empty, and the close right for P or L (L being reopen).
                    if (cStartData.NISOko)
                    {
                        this.com_sysstatus.Properties.ReadOnly = true;
                    }
                    else
                    {
                        string s_systemstatus = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["systemstatus"].ToString();
                        // An empty system status is handled like O. Example: a user with the plan
                        // right but not the close right can edit at O or empty, but not at P or L.
                        if (s_systemstatus == "O" || s_systemstatus == "")
                        {
                            if (cStartData.UserPlanJob)
                            {
                                this.com_sysstatus.Properties.ReadOnly = false;
                            }
                            else
                            {
                                this.com_sysstatus.Properties.ReadOnly = true;
                            }
                        }
                        else if (s_systemstatus == "P")
                        {
                            if (cStartData.UserCloseJob)
                            {
                                this.com_sysstatus.Properties.ReadOnly = false;
                            }
                            else
                            {
                                this.com_sysstatus.Properties.ReadOnly = true;
                            }
                        }
                        else if (s_systemstatus == "L")
                        {
                            //unclose jobs
                            if (cStartData.UserCloseJob)
                            {
                                this.com_sysstatus.Properties.ReadOnly = false;
                            }
                            else
                            {
                                this.com_sysstatus.Properties.ReadOnly = true;
                            }
                        }
                    }
                }
            }

            if (this.grid_jobresources != null)
            {
                // With LockResourcesWhenJobClosed set to "J", resources become read-only once
                // system status is L. They are not unlocked again here.
                if (cStartData.GetJTParameter("LockResourcesWhenJobClosed") == "J")
                {
                    string s_systemstatus = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["systemstatus"].ToString();

                    if (s_systemstatus == "L")
                    {
                        this.grid_jobresources.SetReadOnly();
                    }
                }
            }

            if (cStartData.NISOko)
            {
                // Under NISOko the personnel resource grid is read-only on every job, closed or
                // not.
                if (this.grid_resource_personnell != null)
                {
                    this.grid_resource_personnell.SetReadOnly();
                }
            }

            if (this.grp_hoved != null)
            {
                // Executed jobs or jobs in status J get their dates and duration locked. Under the
                // NISOko setting, a closed job (L) also locks project, activity type, department
                // and all resource and person grids.
                if ((this.dbval_object as cJob).IsExecuted() || (this.dbval_object as cJob).JobStatus == "J")
                {
                    //jobb ferdigutfort - ingen endringer
                    foreach (Control c in this.grp_hoved.Controls)
                    {
                        // The five fields are matched by name among the direct children of
                        // GRP_HOVED only. Fields inside nested containers are not reached.
                        if (c.Name == "FORF_DATO")
                        {
                            ((BaseEdit)c).Properties.ReadOnly = true;
                        }
                        else if (c.Name == "FRIST_FERDIG_DATO")
                        {
                            ((BaseEdit)c).Properties.ReadOnly = true;
                        }
                        else if (c.Name == "PLAN_DATO")
                        {
                            ((BaseEdit)c).Properties.ReadOnly = true;
                        }
                        else if (c.Name == "FERDIG_DATO")
                        {
                            ((BaseEdit)c).Properties.ReadOnly = true;
                        }
                        else if (c.Name == "VARIGHET")
                        {
                            ((BaseEdit)c).Properties.ReadOnly = true;
                        }
                    }

                    string s_systemstatus = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["systemstatus"].ToString();
                    if (s_systemstatus == "L")
                    {
                        //jobb e avslutta - alt som er laast ogsaa
                        if (cStartData.NISOko)
                        {
                            // This lock also needs the job to be executed or in status J, since it
                            // sits inside that test.
                            if (this.com_prosjekt != null)
                            {
                                this.com_prosjekt.Properties.ReadOnly = true;
                            }

                            if (this.com_akttype != null)
                            {
                                this.com_akttype.Properties.ReadOnly = true;
                            }

                            if (this.com_ansvavd != null)
                            {
                                this.com_ansvavd.Properties.ReadOnly = true;
                            }

                            if (this.grid_resource_tools != null)
                            {
                                this.grid_resource_tools.SetReadOnly();
                            }

                            if (this.grid_resource_articles != null)
                            {
                                this.grid_resource_articles.SetReadOnly();
                            }

                            if (this.grid_resource_misc != null)
                            {
                                this.grid_resource_misc.SetReadOnly();
                            }

                            if (this.grid_resource_personnell != null)
                            {
                                this.grid_resource_personnell.SetReadOnly();
                            }

                            if (this.grid_persons != null)
                            {
                                this.grid_persons.SetReadOnly();
                            }
                        }
                    }
                }

                // Without the move-job right, the dates and duration are locked on every job.
                if (!cStartData.UserMoveJob)
                {
                    //ingen kan flytte plandato på eksisterende jobb i jobboppfølgingsmodulen
                    foreach (Control c in this.grp_hoved.Controls)
                    {
                        // This loop repeats the same five names as the executed-job lock, so a job
                        // can get the same lock from both tests.
                        if (c.Name == "FORF_DATO")
                        {
                            ((BaseEdit)c).Properties.ReadOnly = true;
                        }
                        else if (c.Name == "FRIST_FERDIG_DATO")
                        {
                            ((BaseEdit)c).Properties.ReadOnly = true;
                        }
                        else if (c.Name == "PLAN_DATO")
                        {
                            ((BaseEdit)c).Properties.ReadOnly = true;
                        }
                        else if (c.Name == "FERDIG_DATO")
                        {
                            ((BaseEdit)c).Properties.ReadOnly = true;
                        }
                        else if (c.Name == "VARIGHET")
                        {
                            ((BaseEdit)c).Properties.ReadOnly = true;
                        }
                    }
                }

                // The project, responsible and executing department lock applies only to existing
                // jobs with a status other than empty or C. ValidateForm applies it again after a
                // save.
                if ((this.dbval_object as cJob).JobStatus != "" && (this.dbval_object as cJob).JobStatus != "C" && (this.dbval_object as cJob).JobStatus != null && s_db_event.Substring(0, 3) != "New")
                {
                    // The lock also needs NORLALIXAgresso to be set. A form opened with a New
                    // event never gets it from here, even after saving.
                    if (cStartData.NORLALIXAgresso)
                    {
                        //tilgang til prosjekt
                        foreach (Control c in this.grp_hoved.Controls)
                        {
                            if (c.Name == "PROSJEKT_K")
                            {
                                ((BaseEdit)c).Properties.ReadOnly = true;
                            }
                            else if (c.Name == "ANSVARLIG")
                            {
                                ((BaseEdit)c).Properties.ReadOnly = true;
                            }
                            else if (c.Name == "UTF_AVD")
                            {
                                ((BaseEdit)c).Properties.ReadOnly = true;
                            }
                        }
                    }
                }
            }

            if (this.txb_name != null)
            {
                //hide detail fields if this is a normal fast jobb mp jobspes
                if (this.txb_jscode != null)
                {
                    if (this.txb_jobord != null)
                    {
                        // With SHOWWONUMBER on, the codes stay visible and this block locks no
                        // dates.
                        if (!cStartData.GetJTParameterBool("SHOWWONUMBER"))
                        {
                            string s_jsspec = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["jobbspes_k"].ToString();
                            // Jobs with codes starting with ++, or equal to **, §*, §?, ?? or
                            // PRKSKJ, hide their code and work order number; the name field moves
                            // to the left. Any other code locks the due and deadline dates.
                            if (s_jsspec.IndexOf("++") == 0 || s_jsspec == "**" || s_jsspec == "§*" || s_jsspec == "§?" || s_jsspec == "??" || s_jsspec == "PRKSKJ")
                            {
                                this.txb_jscode.Visible = false;
                                this.txb_jobord.Visible = false;
                                // The name field moves to where the code field starts, taking the
                                // place the hidden fields leave.
                                this.txb_name.Left = this.txb_jscode.Left;

                                if (b_showstdequipfields)
                                {
                                    // With standard equipment fields the name takes the width of
                                    // all three fields, for example 200 + 80 + 60 = 340.
                                    this.txb_name.Width = this.txb_name.Width + this.txb_jscode.Width + this.txb_jobord.Width;
                                    AdjustGrpMainEqHeight();
                                }
                            }
                            else
                            {
                                // Any other code locks the dates collected by SetDetPanel.
                                if (this.al_readonlyforjs != null)
                                {
                                    if (al_readonlyforjs.Count > 0)
                                    {
                                        for (int i = 0; i < al_readonlyforjs.Count; i++)
                                        {
                                            ((cJTDateEdit)this.al_readonlyforjs[i]).Properties.ReadOnly = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (this.txb_exe_txt != null)
            {
                // A new menu is built on each call, replacing the earlier one on the execution
                // text field.
                this.exe_txt_men = new System.Windows.Forms.ContextMenuStrip();
                this.txb_exe_txt.ContextMenuStrip = this.exe_txt_men;

                // The single item carries Tag StdExeTxt. The click handler does not compare tags,
                // so clicking the item always inserts the standard text.
                ToolStripMenuItem tmenu = new ToolStripMenuItem(JTLib.cJTApplicationText.GetUserMessage("InsertSTDTxt"));
                tmenu.Tag = "StdExeTxt";
                exe_txt_men.Items.Add(tmenu);
                tmenu = null;

                this.exe_txt_men.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.exe_txt_men_ItemClicked);
            }
        }

        private void exe_txt_men_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (this.txb_exe_txt != null)
            {
                string s_txt = "";
                // The standard text is read with nvl from jt_kunde into s_txt, which starts as an
                // empty string.
                string s_error = formactiveconn.GetText("select nvl(STDEXECUTIONTXT,'') from jt_kunde", ref s_txt);
                // The standard text replaces the whole execution text rather than appending to it.
                this.txb_exe_txt.EditValue = s_txt;
            }
        }

        public override string ValidateForm(string s_event)
        {
            string s_ret = "OK";

            try
            {
                // The base validation result is what this method returns. The block below only
                // changes read-only states.
                s_ret = base.ValidateForm(s_event);

                if (s_event == "AfterSave")
                {
                    string s_system_status = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["systemstatus"].ToString();
                    string s_status = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["status_k"].ToString();
                    // After a save, a set system status and a status other than C lock PROSJEKT_K,
                    // ANSVARLIG and UTF_AVD under NORLALIXAgresso. These are the same fields
                    // SetFields locks, but the condition here does not test the event name.
                    if (s_system_status != "" && s_status != "C" && JTLib.cStartData.NORLALIXAgresso)
                    {
                        if (this.grp_hoved != null)
                        {
                            foreach (Control c in this.grp_hoved.Controls)
                            {
                                if (c.Name == "PROSJEKT_K")
                                {
                                    ((BaseEdit)c).Properties.ReadOnly = true;
                                }
                                else if (c.Name == "ANSVARLIG")
                                {
                                    ((BaseEdit)c).Properties.ReadOnly = true;
                                }
                                else if (c.Name == "UTF_AVD")
                                {
                                    ((BaseEdit)c).Properties.ReadOnly = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (cValidateFormException ex)
            {
                // Validation exceptions show their JTMessage, and other exceptions go to
                // ExceptionHandling.
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {
            }

            return s_ret;
        }

        public override void PerformEvent(string s_event)
        {
            string s_ret = "";

            if (s_event == "New_WorkOrderFromExec")
            {
                // A new job from this one is opened only when there is nothing left unsaved;
                // otherwise the user is told to save first.
                s_ret = this.SaveChanges(false);
                // SaveChanges(false) returning "Save" stops the event with a message. Any other
                // result raises the event for a new job.
                if (s_ret == "Save")
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SAVEBEFORENEWJOB"));
                }
                else
                {
                    cJTEvent tempevent = new cJTEvent(formactiveconn);
                    System.Collections.ArrayList al_calling = new System.Collections.ArrayList();
                    // The new job is made on this job's equipment (its node's parent, which a node
                    // of JTExecuteWO lacks).
                    cNodeType execnode = cNodeType.CopyNode(this.callingnode);
                    execnode.ParentNodeCode = this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"].ToString();
                    al_calling.Add(execnode);
                    tempevent.PerformEvent(s_event, al_calling);
                }
            }
            else if (s_event == "New_WorkOrderFromPlannedRelated")
            {
                s_ret = this.SaveChanges(false);
                if (s_ret == "Save")
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SAVEBEFORENEWJOB"));
                }
                else
                {
                    cJTEvent tempevent = new cJTEvent(formactiveconn);
                    System.Collections.ArrayList al_calling = new System.Collections.ArrayList();
                    // The calling node is passed on unchanged. The new form uses its NodeCode as
                    // the parent relation and its ParentNodeCode as the place to create the job.
                    al_calling.Add(this.callingnode);
                    tempevent.PerformEvent(s_event, al_calling);
                }
            }
            else if (s_event == "RegAOSFeedback")
            {
                // Feedback registration is passed on with the calling node and without any save
                // check.
                cJTEvent tempevent = new cJTEvent(formactiveconn);
                System.Collections.ArrayList al_calling = new System.Collections.ArrayList();
                al_calling.Add(this.callingnode);
                tempevent.PerformEvent(s_event, al_calling);
            }
            else if (s_event == "ISYWinMap_CenterObject")
            {
                if (this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows.Count > 0 && this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"].ToString().Length > 0)
                {
                    int objid = 0;
                    // A non-numeric or zero objid does not center the map.
                    int.TryParse(this.dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"].ToString(), out objid);
                    if (objid > 0)
                    {
                        cISYWinMap.DisplayObject(objid);
                    }
                }
            }
        }

        private void btn_save_Click(object sender, EventArgs e)
        {
            // The hosting control is disposed after Save whether or not the save succeeded.
            Save();
            this.Parent.Dispose();
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            // Unsaved edits are not checked before the hosting control is disposed.
            this.Parent.Dispose();
        }

        public static void SendWorkOrderEMail(cDBConn activeconn, cNodeType node)
        {
            string s_error = "OK";

            try
            {
                // Only category J is handled. Any other category shows the missing report
                // definition message.
                string s_type = node.ObjectCategory;
                string s_varianttype = node.ObjectCatType;

                if (s_type == "J")
                {
                    // The job is loaded with Get from the node, and ansv_utf is read from row 0.
                    cJob j = new cJob(activeconn, node, "Get");
                    // ansv_utf is matched either against "person_k - person_t" labels or directly
                    // against person_t, depending on AddInitialsEmail.
                    string s_pers = j.DSObject.Tables["t24jobb_historikk"].Rows[0]["ansv_utf"].ToString();

                    string s_mailto = "";

                    if (cStartData.AddInitialsEmail)
                    {
                        try
                        {
                            DataTable dt = new DataTable();
                            // Example: person_k K1 and person_t T1 give the label "K1 - T1", which
                            // must equal ansv_utf exactly for that row's epost to be used. Any
                            // exception in this block leaves s_mailto empty, so the no-address
                            // message is shown.
                            s_error = activeconn.GetDataTable(ref dt, "select person_k || ' - ' || person_t person, epost epost from t146person order by 1");
                            if (s_error != "OK")
                            {
                                throw new cDBException(s_error);
                            }
                            else
                            {
                                int count = 0;
                                while (count < dt.Rows.Count)
                                {
                                    string lbl = dt.Rows[count]["person"].ToString();
                                    if (lbl == s_pers)
                                    {
                                        s_mailto = dt.Rows[count]["epost"].ToString();
                                        // Setting the counter to the row count stops the loop at
                                        // the first match.
                                        count = dt.Rows.Count;
                                    }
                                    count++;
                                }
                            }
                        }
                        catch 
                        { 
                        }
                    }
                    else
                    {
                        // Here ansv_utf is matched to person_t directly, with single quotes
                        // doubled.
                        s_error = activeconn.GetText("select epost from t146person where person_t = '" + s_pers.Replace("'", "''") + "'", ref s_mailto);
                    }

                    // Mail is sent only to an address with @ after its first character.
                    if (s_mailto != null && s_mailto.Length > 0 && s_mailto.IndexOf("@") > 0)
                    {
                        // Example for the address test: "a@b" passes, while "@b" fails because the
                        // @ sits at index 0.
                        string s_jobname = j.DSObject.Tables["t24jobb_historikk"].Rows[0]["navn"].ToString();
                        string s_jobalt = j.DSObject.Tables["t24jobb_historikk"].Rows[0]["altjobb_k"].ToString();

                        System.Collections.ArrayList al_calling = new System.Collections.ArrayList();
                        al_calling.Add(node);

                        // The job report is rendered to memory, and its PDF stream goes into the
                        // mail together with the node code, name, altjobb_k and plan date.
                        cJTDetailReportForm dr = new cJTDetailReportForm(activeconn, al_calling, "MemoryStream", false);

                        System.IO.MemoryStream ms_report = dr.MSPdfFile;
                        cJTMailMessage tmpMail = new cJTMailMessage(s_mailto, s_pers);

                        // plan_dato must parse as a date; otherwise the outer catch shows the
                        // error and no mail goes out.
                        tmpMail.CreateWorkOrderEmail(ms_report, node.NodeCode, s_jobname, s_jobalt, Convert.ToDateTime(j.DSObject.Tables["t24jobb_historikk"].Rows[0]["plan_dato"].ToString()));

                        // AUTOSEND sends the mail over SMTP and confirms it to the user, and
                        // MAILTO starts the mailto text through the system handler. Any other
                        // method sends nothing, but AfterEmail still runs.
                        if (cJTMailMessage.MailSendingMethod == "AUTOSEND")
                        {
                            cJTSmtpClient tmpClient = new cJTSmtpClient();
                            tmpClient.SendEMail(tmpMail.JTMail);
                            JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("EMAILSENT") + " " + s_pers + " - " + s_mailto);
                        }
                        else if (cJTMailMessage.MailSendingMethod == "MAILTO")
                        {
                            System.Diagnostics.Process.Start(tmpMail.MailtoText);
                        }

                        j = null;
                        // The job is loaded again before AfterEmail so it acts on current data.
                        j = new cJob(activeconn, node, "Get");
                        j.AfterEmail();
                    }
                    else
                    {
                        //error - fant ikke epost for tilsvarende person i listen
                        JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("CANNOTFINDVALIDADDRESSFORRECIP"));
                    }
                }
                else
                {
                    //cannot find rapport - ingen rapportdefinisjon
                    JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("CANNOTFINREPORTDEFINITION"));
                }
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Panel handlers are released before the base disposes the controls.
            ReleaseDetPanel();
            // The base disposal runs last, after the panel handlers have been released.
            base.Dispose(disposing);
        }
    }
}
