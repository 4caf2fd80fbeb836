/*
 * Edits one job specification, held mainly in row 0 of t29jobb_spesifikasjon in dbval_object's
 * DataSet, through a detail panel built by the base form. The constructor picks FormObjectVariant
 * from the node and the event name, creates or loads the data, and SetDetPanel then finds panel
 * controls by upper-cased name and attaches handlers. The handlers copy control values into
 * DataSet rows, toggle tab pages and swap editors, while GetData raises b_duringget so that
 * refreshed controls do not write back. Save moves recurrence settings into the row, opens a
 * transaction and calls base.Save; Dispose detaches handlers through ReleaseDetPanel.
 */
#region NameSpaces

using System;
using System.Data.SqlTypes;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

using JTUserMessage;
using JTLib;
using SeldaNex;
using JTDBConn;
using LanviZo;
using WELDEBEX;                       

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraNavBar;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraLayout;
using DevExpress.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraWizard;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraCharts;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraScheduler;
using DevExpress.XtraGrid.Views.Base;
using QuadaNix;


#endregion

namespace SeldaNex
{
	/// <summary>
	/// Job specification form on top of cJobForm. Throughout the class dbval_object is cast to
	/// WELDEBEX.cJobSpes for specification-only members such as ControlType, NextDueJob, VedlText
	/// and AddComment, so the data object set up by the base constructor must be of that type.
	/// </summary>
	public class cJobSpecificationForm : SeldaNex.cJobForm
	{
		#region Fields
        private cJTInputBox inputbox;

        /// <summary>
        /// Taken from the constructor's b_jobtemp argument, and forced to true when the node's
        /// ObjectCatType2 is M_A, whatever the argument was.
        /// </summary>
        private bool b_template = false;
        /// <summary>
        /// True while the record is a new specification not yet saved. The constructor's New path
        /// and AddRCMAnalysis set it; Save clears it only after base.Save succeeds, so a failed
        /// first save keeps the new-record state for the next attempt.
        /// </summary>
        private bool b_newSpec = false;

        /// <summary>
        /// The STYRINGSTYPE lookup found in SetDetPanel. SetTabPages prefers its current value over
        /// the stored ControlType, and its change handler enables the recurrence group only for
        /// value "1".
        /// </summary>
        private SeldaNex.cJTLookUpEdit txb_jsstyring;
        /// <summary>
        /// The TASKPROC_CODE lookup. Its Paint handler sets b_equiptypepainted, and its change
        /// handler may delete every t270jobb_det row once the user agrees.
        /// </summary>
        private SeldaNex.cJTLookUpEdit com_taskproc;

        /// <summary>
        /// The DSP_COUNTER or DSP_CONDITION button edit. Whichever of the two SetDetPanel meets
        /// last also decides s_tabletilst, and its value becomes tilst_objectid in that table's
        /// single row.
        /// </summary>
        private SeldaNex.cJTCodeTextEdit cod_tilst;
        /// <summary>
        /// The DSP_EQUIP button edit; it shows the same object id as cod_tilst, copied in SetFields
        /// and at the end of cod_tilst_EditValueChanged.
        /// </summary>
        private SeldaNex.cJTCodeTextEdit cod_equip;

        /// <summary>
        /// Setpoint, interval and limit text edits. All four share cod_tilst_EditValueChanged,
        /// which writes each one only into the columns of the table named by s_tabletilst.
        /// </summary>
        private SeldaNex.cJTTextEdit txb_setpoint;
        private SeldaNex.cJTTextEdit txb_interval;
        private SeldaNex.cJTTextEdit txb_upperlimit;
        private SeldaNex.cJTTextEdit txb_lowerlimit;
        
        /// <summary>
        /// Check edits named SJA, TILSTKONTR and OPPGLISTE; chb_CheckedChanged ties each one to the
        /// visibility of one tab page.
        /// </summary>
        private SeldaNex.cJTCheckEdit chb_sja;
        private SeldaNex.cJTCheckEdit chb_tilst;
        private SeldaNex.cJTCheckEdit chb_oppg;
        
        /// <summary>
        /// Lookups built on demand by SetLimitFields for condition type "D" and laid over the limit
        /// text boxes. Their change handlers copy the chosen value into the hidden text box, so the
        /// value still reaches the DataSet through the text box's handler.
        /// </summary>
        private SeldaNex.cJTLookUpEdit com_upperlimit;
        private SeldaNex.cJTLookUpEdit com_lowerlimit;

        /// <summary>
        /// Department lookups (JOBBKAT_K and UTF_AVD) that AnsvOrUtfPersonChanged fills from the
        /// person table when a responsible or executing person is chosen.
        /// </summary>
        private SeldaNex.cJTLookUpEdit com_ansvavd;
        private SeldaNex.cJTLookUpEdit com_utfavd;
        /// <summary>
        /// The JOBBSPES_K MRU edit; choosing a code fills an empty ovskrift column with that code's
        /// description.
        /// </summary>
        private SeldaNex.cJTMRUEdit mru_jobbspesk;
        /// <summary>
        /// The DSP_STDTEXT memo, filled with the standard text that belongs to the chosen quality
        /// value in com_kvalitet_EditValueChanged.
        /// </summary>
        private SeldaNex.cJTMemoEdit mem_stdtext;
        /// <summary>
        /// FORFDATO date edit from the panel. SetForfDatoField hides it and shows txb_forfdato, a
        /// read-only button edit built at run time, once the specification has history rows with
        /// status L.
        /// </summary>
        private SeldaNex.cJTDateEdit dt_forfdato;
        private DevExpress.XtraEditors.ButtonEdit txb_forfdato;

        /// <summary>
        /// The resource grid whose name contains RESS_ALL; its hyperlink events open the focused
        /// article or tool.
        /// </summary>
        private QuadaNix.cJTDetailGridControl grid_ress;

        /// <summary>
        /// Stays false until com_taskproc first paints. Combo change events raised before that,
        /// while the panel is still being loaded, are ignored, so loading cannot trigger the
        /// delete-and-reload of properties.
        /// </summary>
        private bool b_equiptypepainted = false;

        /// <summary>
        /// The rich text editor bound to data field TEKST. It can stay null until tab TAB_TEKST is
        /// populated, so AddRCMAnalysis and the CreateAnalysisRel toolbar branch populate that tab
        /// and search again before appending text.
        /// </summary>
        private QuadaNix.cJTRichEditControlRibbon rtf;

        /// <summary>
        /// Name of the condition table for this form: t246js_tilstander_e for a counter editor,
        /// t246js_tilstander_m for a condition editor. Empty means neither editor exists, and every
        /// condition handler then does nothing.
        /// </summary>
        private string s_tabletilst = "";

        /// <summary>
        /// One formatter shared by cod_tilst and cod_equip, created on first need with the form's
        /// connection.
        /// </summary>
        private SeldaNex.cCounterFormatter count_format;

        /// <summary>
        /// Lookups for SIKKERHET_K, PRIORITET, MWOPROCCLASS_CODE and the property lookup mapped to
        /// kvalitet. The two quality lookups are kept equal by com_kvalitet_EditValueChanged, and a
        /// security change sets the priority.
        /// </summary>
        private SeldaNex.cJTLookUpEdit com_sikkerhet;
        private SeldaNex.cJTLookUpEdit com_prior;
        private SeldaNex.cJTLookUpEdit com_kvalitet;
        private SeldaNex.cJTLookUpEdit com_kvalitetdet;
        /// <summary>
        /// True only inside GetData. chb_CheckedChanged and cod_tilst_EditValueChanged return at
        /// once while it is set, so controls filled during loading do not change tab state or write
        /// into condition rows.
        /// </summary>
        private bool b_duringget = false;
        /// <summary>
        /// Recurrence editor placed in group GRP_RECURR by SetDetPanel; SetFields loads it from row
        /// columns and Save writes its values back.
        /// </summary>
        private SeldaNex.cJTRecurrenceInfo jt_recurinfo;
        /// <summary>
        /// True while the due-date group is locked because a recurrence type is active; it keeps
        /// EnableDueFields(false) from disabling the controls a second time until
        /// EnableDueFields(true) clears it.
        /// </summary>
        private bool reccurenceActive = false;


		#endregion

		#region InitializeComponent
		// Required designer variable.
		/// <summary>
		/// To get the foms to work from the Visual Studio Designer remow all 
		/// but InitializeComponent on the from (not on oher places on from file).
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// cJobSpecificationForm
			// 
			this.Name = "cJobSpecificationForm";
			this.ResumeLayout(false);

		}
		#endregion

        #region Metoder

        /// <summary>
        /// Replaces the specification content from a job package through CreateFromJobPackage, then
        /// appends the package's VedlText to the TEKST editor, moves tab TAB_RCM to the front and
        /// selects it, and refreshes tabs, fields and equipment fields. The record is marked new,
        /// so the next Save takes the new-specification branch.
        /// </summary>
        public void AddRCMAnalysis(ArrayList al_nodes, string selectedcode)
        {
            this.b_newSpec = true;
            ((WELDEBEX.cJobSpes)this.dbval_object).CreateFromJobPackage(al_nodes, selectedcode);

            // TEKST lives on TAB_TEKST, whose controls may not exist yet; PopulateTab builds them,
            // and the loop then picks up the editor. If several editors carry that field name, the
            // last one wins.
            if (this.rtf == null)
            {
                this.pan_detpanel.PopulateTab("TAB_TEKST");
                for (int i = 0; i < this.pan_detpanel.RTFEditRibbonFields.Count; i++)
                {
                    if (((cJTRichEditControlRibbon)this.pan_detpanel.RTFEditRibbonFields[i]).DataFieldName == "TEKST")
                    {
                        this.rtf = (cJTRichEditControlRibbon)this.pan_detpanel.RTFEditRibbonFields[i];
                    }
                }
            }

            if (this.rtf != null)
            {
                // Nothing is appended when VedlText is empty, so the existing text is kept
                // unchanged.
                if (((WELDEBEX.cJobSpes)this.dbval_object).VedlText.Length > 0)
                {
                    this.rtf.AppendPlainText(((WELDEBEX.cJobSpes)this.dbval_object).VedlText);
                }
            }

            if (this.pan_detpanel != null)
            {
                if (this.pan_detpanel.PanTabControl != null)
                {
                    cJTXtraTabPage jt_rcmpage = null;
                    // Searches by page name; if TAB_RCM is missing, the tab order and selection
                    // stay as they were.
                    foreach (cJTXtraTabPage tp in ((cJTXtraTabControl)this.pan_detpanel.PanTabControl).TabPages)
                    {
                        if (tp.Name == "TAB_RCM")
                        {
                            jt_rcmpage = tp;
                        }
                    }

                    // Move(0, page) puts the RCM page first, and selecting it shows the analysis
                    // data straight away.
                    if (jt_rcmpage != null)
                    {
                        ((cJTXtraTabControl)this.pan_detpanel.PanTabControl).TabPages.Move(0, jt_rcmpage);
                        ((cJTXtraTabControl)this.pan_detpanel.PanTabControl).SelectedTabPage = jt_rcmpage;
                    }

                    // Tabs and fields are refreshed after CreateFromJobPackage changed the
                    // DataSet. The equipment fields are refreshed with the extra FROMRCM argument,
                    // and only when the data object reports ObjectFound.
                    this.SetTabPages();
                    this.SetFields();
                    if(this.dbval_object.ObjectFound)
                    {
                      this.SetEquipmentFields(this.s_db_event,"FROMRCM");
                    } 
                }
            }

            
        }

		#region Constructors

		/// <summary>
		/// Creates the form with nothing loaded and no detail panel; the connection argument is not
		/// stored.
		/// </summary>
		public cJobSpecificationForm(cDBConn conn)
		{
		}

		/// <summary>
		/// Main constructor. It decides FormObjectVariant and FormCategory, then, by the first
		/// three letters of s_jobevent, creates new data (New) or loads existing data (Get), and
		/// finally builds the detail panel. Failures are turned into disposal of the form instead
		/// of exceptions reaching the caller.
		/// </summary>
		public cJobSpecificationForm(cDBConn conn, WELDEBEX.cNodeType jtnode, 
			string s_category, string s_jobevent, bool b_jobtemp) : base (conn, jtnode, s_category, s_jobevent)
		{
            try
            {
                this.b_template = b_jobtemp;
                // The ObjectCatType2 checks form one chain, so only the first match counts. The
                // ISYPark search case is reached only when the type is none of M_A, STAT, PRKSKJ
                // or MASTERB.
                if (jtnode.ObjectCatType2 == "M_A")
                {
                    this.b_template = true;
                }
                else if(jtnode.ObjectCatType2 == "STAT")
                {
                    this.FormObjectVariant = "STAT";
                }
                else if (jtnode.ObjectCatType2 == "PRKSKJ")
                {
                    this.FormObjectVariant = "PRKSKJ";
                }
                else if (jtnode.ObjectCatType2 == "MASTERB")
                {
                    this.FormObjectVariant = "MASTERB";
                }
                else if ((cStartData.JTAppType == "ISYPark") && (s_jobevent.StartsWith("Search")))
                {
                    this.FormObjectVariant = "PRKSKJ";
                }

                // Category J overrides whatever the chain above chose: the form becomes category
                // JS, variant STD, level 1.
                if(jtnode.ObjectCategory == "J")
                {
                    FormCategory = "JS";
                    FormObjectVariant = "STD";
                    FormLevel = 1;
                }

                string s_function = s_jobevent;


                this.InitializeComponent();
                // Substring(0, 3) needs an event name of at least three characters; a shorter one
                // throws ArgumentOutOfRangeException, which the general catch passes to
                // ExceptionHandling. Prefixes other than New and Get load nothing but still build
                // the detail panel.
                if (s_function.Substring(0, 3) == "New")
                {
                    // kontrollere om brukeren har priv til å opprette jbspes;
                    if (!cStartData.CheckUpdatePriv("jobspes"))
                    {
                        // The user sees the privilege message first; the NoPrivilegies exception
                        // then reaches the catch below, which disposes the form and sets
                        // CancelFormShow.
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                        throw new Exception("NoPrivilegies");
                    }
                    this.b_newSpec = true;
                    this.NewData(this.FormCategory, this.FormObjectID);

                    // Plain New_JobSpec keeps the row exactly as NewData created it. The suffixed
                    // events preset control type or category, and only when NewData produced
                    // exactly one specification row.
                    if(s_function != "New_JobSpec")
                    {
                        if(this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows.Count == 1)
                        {
                            // Event to preset mapping: Periodic writes styringstype "1"
                            // (PERIODIC), Counter "2" (COUNTER), Condition "7" (CONDITION),
                            // Corrective "8" and OneTime "5" (both CORRECTIVE), PeriodicTasklist
                            // "1" plus kategori TASKLIST. For example New_JobSpec_OneTime stores
                            // "5" but shows the CORRECTIVE variant.
                            if(s_function == "New_JobSpec_Periodic")
                            {
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"] = "1";
                                this.FormObjectVariant = "PERIODIC";
                            }
                            else if(s_function == "New_JobSpec_Counter")
                            {
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"] = "2";
                                this.FormObjectVariant = "COUNTER";
                            }
                            else if (s_function == "New_JobSpec_Condition")
                            {
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"] = "7";
                                this.FormObjectVariant = "CONDITION";
                            }
                            else if (s_function == "New_JobSpec_Corrective")
                            {
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"] = "8";
                                this.FormObjectVariant = "CORRECTIVE";
                            }
                            else if (s_function == "New_JobSpec_OneTime")
                            {
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"] = "5";
                                this.FormObjectVariant = "CORRECTIVE";
                            }
                            else if (s_function == "New_JobSpec_Advanced")
                            {
                                // Advanced presets only kategori and leaves styringstype as
                                // NewData set it.
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["kategori"] = "ADVANCED";
                                this.FormObjectVariant = "STD";
                            }
                            else if (s_function == "New_JobSpec_PeriodicTasklist")
                            {
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"] = "1";
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["kategori"] = "TASKLIST";
                                this.FormObjectVariant = "TASKLIST";
                            }
                            else
                            {
                                this.FormObjectVariant = "STD";
                            }
                            // EndEdit ends the edit on the row so the preset values are part of
                            // its current version before the panel binds to it.
                            this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0].EndEdit();
                        }
                    }
                }
                else if (s_function.Substring(0,3) == "Get")
                {
                    // A false result from GetData becomes DataNotFound, and the catch below
                    // disposes the form without a message.
                    if (!(this.GetData(this.FormObjectID)))
                    {
                        throw new Exception("DataNotFound");
                    }
                    // Recomputes the variant from the loaded styringstype and kategori, so the
                    // panel built next matches the stored control type.
                    this.SetFormCategory(false);
                }
                // A failed panel build disposes the form at once; the caller should check
                // IsDisposed.
                if (!(this.SetDetPanel()))
                {
                    this.Dispose();
                }
            }
            catch (cDBException dbex)
            {
                // Database errors show their message, and the form is not disposed in this branch.
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception ex)
            {
                // Exceptions are told apart by message text. FileNotFound rolls back the
                // transaction on formactiveconn before disposing; DataNotFound disposes quietly;
                // any other message goes to ExceptionHandling and the form is kept.
                if (ex.Message == "FileNotFound")
                {
                    this.formactiveconn.Rollback();
                    this.Dispose();
                }
                else if (ex.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (ex.Message == "NoPrivilegies")
                {
                    this.Dispose();
                    // CancelFormShow tells the code that opens the form not to show it, even
                    // though disposal already happened.
                    this.CancelFormShow = true;
				}
                else
                {
                    cUserMessage.ExceptionHandling(ex);
                }
            }
		}
		#endregion

        /// <summary>
        /// After base.SetDetPanel builds the panel, it adds the panel to Controls and walks each
        /// control collection, matching names upper-cased, keeping the controls this form needs in
        /// fields and attaching handlers. Tab pages and statistics are refreshed whether or not the
        /// base call succeeded.
        /// </summary>
        protected override bool SetDetPanel()
        {
            bool b_retur = base.SetDetPanel();

            if (b_retur == true)
            {
                // Subscribed here and removed again in ReleaseDetPanel during Dispose.
                this.pan_detpanel.jtdetpaneldataupdated += new EventHandler(this.pan_detpanel_jtdetpaneldataupdated);
                this.Controls.Add((Control)this.pan_detpanel);
                int i = 0;
                // If more than one rich text editor is bound to TEKST, the last one found is kept.
                for (i = 0; i < this.pan_detpanel.RTFEditRibbonFields.Count; i++)
                {
                    if (((cJTRichEditControlRibbon)this.pan_detpanel.RTFEditRibbonFields[i]).DataFieldName == "TEKST")
                    {
                        this.rtf = (cJTRichEditControlRibbon)this.pan_detpanel.RTFEditRibbonFields[i];
                    }
                }
                if (this.pan_detpanel.LookupEdits != null)
                {
                    for (i = 0; i < this.pan_detpanel.LookupEdits.Count; i++)
                    {
                        // Names are compared after ToUpper, so panel definitions may use any
                        // letter case.
                        if(((Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "TASKPROC_CODE")
                        {
                            this.com_taskproc = (SeldaNex.cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
                            ((Control)this.com_taskproc).Paint += new PaintEventHandler(this.com_taskproc_Paint);
                            this.com_taskproc.jtcombochanged += new System.EventHandler(this.com_taskproc_jtcombochanged);
                        }
                        else if (((Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "STYRINGSTYPE")
                        {
                            this.txb_jsstyring = (SeldaNex.cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
                            this.txb_jsstyring.jtcombochanged += new System.EventHandler(this.txb_jsstyring_jtcombochanged);
                        }
                        else if (((Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "SIKKERHET_K")
                        {
                            this.com_sikkerhet = (SeldaNex.cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
                            this.com_sikkerhet.EditValueChanged += new EventHandler(this.com_sikkerhet_EditValueChanged);
                        }
                        else if (((Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "MWOPROCCLASS_CODE")
                        {
                            this.com_kvalitet = (SeldaNex.cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
                            this.com_kvalitet.EditValueChanged += new EventHandler(this.com_kvalitet_EditValueChanged);
                        }
                        else if (((Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "PRIORITET")
                        {
                            this.com_prior = (SeldaNex.cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
                        }
                        else if (((Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "UTF_AVD")
                        {
                            this.com_utfavd = (SeldaNex.cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
                        }
                        else if (((Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "JOBBKAT_K")
                        {
                            this.com_ansvavd = (SeldaNex.cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
                        }
                        // Runs for every lookup, independent of the name chain above: when the
                        // panel has standard properties, the lookup whose property mapping is
                        // kvalitet becomes com_kvalitetdet and shares the quality handler with
                        // com_kvalitet.
                        if (this.pan_detpanel.HasStandardProperties == true)
                        {
                            if (this.pan_detpanel.PropertyFieldMapping(((Control)this.pan_detpanel.LookupEdits[i]).Name).ToLower() == "kvalitet")
                            {
                                this.com_kvalitetdet = (SeldaNex.cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
                                this.com_kvalitetdet.EditValueChanged += new EventHandler(this.com_kvalitet_EditValueChanged);
                            }
                        }
                    }
                }
                if (this.pan_detpanel.MRUEdits != null)
                {
                    for (i = 0; i < this.pan_detpanel.MRUEdits.Count; i++)
                    {
                        if (((Control)this.pan_detpanel.MRUEdits[i]).Name.ToUpper() == "JOBBSPES_K")
                        {
                            this.mru_jobbspesk = (SeldaNex.cJTMRUEdit)this.pan_detpanel.MRUEdits[i];
                            this.mru_jobbspesk.EditValueChanged += new System.EventHandler(this.mru_jobbspesk_EditValueChanged);
                        }
                        else if (((Control)this.pan_detpanel.MRUEdits[i]).Name.ToUpper() == "ANSVARLIG_PERSON" || ((Control)this.pan_detpanel.MRUEdits[i]).Name.ToUpper() == "ANSV_UTF")
                        {
                            ((SeldaNex.cJTMRUEdit)this.pan_detpanel.MRUEdits[i]).EditValueChanged += new EventHandler(this.AnsvOrUtfPersonChanged);
                        }
                    }
                }
                if (this.pan_detpanel.MemoEdits != null)
                {
                    for (i = 0; i < this.pan_detpanel.MemoEdits.Count; i++)
                    {
                        if (((Control)this.pan_detpanel.MemoEdits[i]).Name.ToUpper() == "DSP_STDTEXT")
                        {
                            this.mem_stdtext = (SeldaNex.cJTMemoEdit)this.pan_detpanel.MemoEdits[i];
                        }
                    }
                }
                if (this.pan_detpanel.DateEdits != null)
                {
                    for (i = 0; i < this.pan_detpanel.DateEdits.Count; i++)
                    {
                        if (((Control)this.pan_detpanel.DateEdits[i]).Name.ToUpper() == "FORFDATO")
                        {
                            this.dt_forfdato = (SeldaNex.cJTDateEdit)this.pan_detpanel.DateEdits[i];
                        }
                    }
                }
                if (this.pan_detpanel.CheckEdits != null)
                {
                    for (i = 0; i < this.pan_detpanel.CheckEdits.Count; i++)
                    {
                        if (((Control)this.pan_detpanel.CheckEdits[i]).Name.ToUpper() == "SJA")
                        {
                            this.chb_sja = (SeldaNex.cJTCheckEdit)this.pan_detpanel.CheckEdits[i];
                            this.chb_sja.CheckedChanged += new EventHandler(this.chb_CheckedChanged);
                        }
                        else if (((Control)this.pan_detpanel.CheckEdits[i]).Name.ToUpper() == "TILSTKONTR")
                        {
                            this.chb_tilst = (SeldaNex.cJTCheckEdit)this.pan_detpanel.CheckEdits[i];
                            this.chb_tilst.CheckedChanged += new EventHandler(this.chb_CheckedChanged);
                        }
                        else if (((Control)this.pan_detpanel.CheckEdits[i]).Name.ToUpper() == "OPPGLISTE")
                        {
                            this.chb_oppg = (SeldaNex.cJTCheckEdit)this.pan_detpanel.CheckEdits[i];
                            this.chb_oppg.CheckedChanged += new EventHandler(this.chb_CheckedChanged);
                        }
                    }
                }
                if (this.pan_detpanel.ListGrids != null)
                {
                    for (i = 0; i < this.pan_detpanel.ListGrids.Count; i++)
                    {
                        // Grids are matched by substring (IndexOf), not by exact name, so any grid
                        // whose name contains GRID_SJA, RESS_ALL or RCM_JS sends its toolbar
                        // events to temp_jttoolbarclicked.
                        if (((Control)this.pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("GRID_SJA") > -1)
                        {
                            ((QuadaNix.cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).jttoolbarclicked += new EventHandler(this.temp_jttoolbarclicked);
                        }
                        else if (((Control)this.pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("RESS_ALL") > -1)
                        {
                            this.grid_ress = (QuadaNix.cJTDetailGridControl)this.pan_detpanel.ListGrids[i];
                            this.grid_ress.jttoolbarclicked += new EventHandler(this.temp_jttoolbarclicked);
                            this.grid_ress.jthyperlinkclicked += new EventHandler(this.grid_ress_jthyperlinkclicked);
                        }
                        else if (((Control)this.pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("RCM_JS") > -1)
                        {
                            ((QuadaNix.cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).jttoolbarclicked += new EventHandler(this.temp_jttoolbarclicked);
                        }
                        else if (((Control)this.pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("TILS_T_JS") > -1)
                        {
                            QuadaNix.cJTDetailGridControl grid_tils = (QuadaNix.cJTDetailGridControl)this.pan_detpanel.ListGrids[i];
                            // Parameter ShowCondInList set to "J" switches the condition grid to
                            // its list view when the panel is built.
                            if (cStartData.GetJTParameter("ShowCondInList") == "J")
                            {
                                grid_tils.ToggleListView();
                            }
                        }
                    }
                }
                // Unlike the collections above, ButtonEdits, TextControlsVal, Buttons and Groups
                // are read without a null check, so the panel must supply them.
                for (i = 0; i < this.pan_detpanel.ButtonEdits.Count; i++)
                {
                    // A counter and a condition editor share the cod_tilst field. If a panel holds
                    // both, the one met last decides the control and s_tabletilst.
                    if ((((Control)this.pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "DSP_COUNTER") || (((Control)this.pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "DSP_CONDITION"))
                    {
                        this.cod_tilst = (SeldaNex.cJTCodeTextEdit)this.pan_detpanel.ButtonEdits[i];

                        if (this.count_format == null)
                        {
                            this.count_format = new SeldaNex.cCounterFormatter(this.formactiveconn);
                        }

                        ((RepositoryItem)this.cod_tilst.Properties).DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                        ((RepositoryItem)this.cod_tilst.Properties).DisplayFormat.FormatString = "COUNTER";
                        ((RepositoryItem)this.cod_tilst.Properties).DisplayFormat.Format = this.count_format;

                        // The display format lines above route the shown text through count_format
                        // with format string COUNTER. The edit handler keeps the condition row in
                        // step with the chosen id.
                        this.cod_tilst.EditValueChanged += new EventHandler(this.cod_tilst_EditValueChanged);

                        // The counter editor stores setpoint and interval in t246js_tilstander_e;
                        // the condition editor stores upper and lower limits in
                        // t246js_tilstander_m. cod_tilst_EditValueChanged writes columns according
                        // to this name.
                        if (((Control)this.pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "DSP_COUNTER")
                        {
                            this.s_tabletilst = "t246js_tilstander_e";
                        }
                        else
                        {
                            this.s_tabletilst = "t246js_tilstander_m";
                        }
                    }
                    if (((Control)this.pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "DSP_EQUIP")
                    {
                        // The equipment editor uses the same formatter with format string EQUIP;
                        // no edit handler is attached, because its value is only copied from
                        // cod_tilst.
                        this.cod_equip = (SeldaNex.cJTCodeTextEdit)this.pan_detpanel.ButtonEdits[i];

                        if (this.count_format == null)
                        {
                            this.count_format = new SeldaNex.cCounterFormatter(this.formactiveconn);
                        }

                        ((RepositoryItem)this.cod_equip.Properties).DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                        ((RepositoryItem)this.cod_equip.Properties).DisplayFormat.FormatString = "EQUIP";
                        ((RepositoryItem)this.cod_equip.Properties).DisplayFormat.Format = this.count_format;
                    }
                    // The MIRR_OBJECTID button opens the control type chooser in temp_ButtonClick.
                    if (((Control)this.pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "MIRR_OBJECTID")
                    {
                        SeldaNex.cJTCodeTextEdit ct_analyseid = (SeldaNex.cJTCodeTextEdit)this.pan_detpanel.ButtonEdits[i];
                        ct_analyseid.ButtonClick += new ButtonPressedEventHandler(this.temp_ButtonClick);
                    }
                }
                // All four value fields feed cod_tilst_EditValueChanged, so editing any of them
                // writes every one of them into the condition row.
                for (i = 0; i < this.pan_detpanel.TextControlsVal.Count; i++)
                {
                    if (((Control)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "DSP_UPPERLIMIT")
                    {
                        this.txb_upperlimit = (SeldaNex.cJTTextEdit)this.pan_detpanel.TextControlsVal[i];
                        this.txb_upperlimit.EditValueChanged += new System.EventHandler(this.cod_tilst_EditValueChanged);
                    }
                    if (((Control)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "DSP_LOWERLIMIT")
                    {
                        this.txb_lowerlimit = (SeldaNex.cJTTextEdit)this.pan_detpanel.TextControlsVal[i];
                        this.txb_lowerlimit.EditValueChanged += new System.EventHandler(this.cod_tilst_EditValueChanged);
                    }
                    if (((Control)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "DSP_NEXTSETPOINT")
                    {
                        this.txb_setpoint = (SeldaNex.cJTTextEdit)this.pan_detpanel.TextControlsVal[i];
                        this.txb_setpoint.EditValueChanged += new System.EventHandler(this.cod_tilst_EditValueChanged);
                    }
                    if (((Control)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "DSP_INTERVAL")
                    {
                        this.txb_interval = (SeldaNex.cJTTextEdit)this.pan_detpanel.TextControlsVal[i];
                        this.txb_interval.EditValueChanged += new System.EventHandler(this.cod_tilst_EditValueChanged);
                    }
                }
                // BTN_NEWC adds a comment through cJobSpecificationForm_Click2; ReleaseDetPanel
                // detaches it again.
                for (i = 0; i < this.pan_detpanel.Buttons.Count; i++)
                {
                    if (((Control)this.pan_detpanel.Buttons[i]).Name.ToUpper() == "BTN_NEWC")
                    {
                        ((cJTButton)this.pan_detpanel.Buttons[i]).Click += new EventHandler(this.cJobSpecificationForm_Click2);
                    }
                }

                // With parameter AgressoArbeidsordreKobling set to "J", the ALTJOBB_K text edit is
                // kept in txb_altjobb and, for an existing object, UpdateAgressoField runs.
                if (cStartData.GetJTParameter("AgressoArbeidsordreKobling") == "J")
                {
                    for (i = 0; i < this.pan_detpanel.TextControlsVal.Count; i++)
                    {
                        if (((Control)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "ALTJOBB_K")
                        {
                            this.txb_altjobb = (SeldaNex.cJTTextEdit)this.pan_detpanel.TextControlsVal[i];
                            if(this.dbval_object.ObjectFound)
                            {
                                this.UpdateAgressoField();
                            }
                        }
                    }
                }
                // For the GRP_RECURR group a new recurrence control is docked to fill it, and the
                // group starts disabled; txb_jsstyring_jtcombochanged enables it only when the
                // control type is "1".
                for (i = 0; i < this.pan_detpanel.Groups.Count; i++)
                {
                    if (((Control)this.pan_detpanel.Groups[i]).Name.ToUpper() == "GRP_RECURR")
                    {
                        this.jt_recurinfo = new cJTRecurrenceInfo();
                        this.jt_recurinfo.Dock = DockStyle.Fill;
                        ((QuadaNix.cJTGroupControl)this.pan_detpanel.Groups[i]).Controls.Add(jt_recurinfo);
                        this.jt_recurinfo.RecurrenceTypeChanged += new EventHandler(jt_recurinfo_RecurrenceTypeChanged);
                        this.jt_recurinfo.Parent.Enabled = false;
                    }
                }
                // Equipment fields are set up for every panel, but filled from data only when an
                // object was found.
                this.InitEquipmentFields();
                if (this.dbval_object.ObjectFound)
                {
                    this.SetEquipmentFields(s_db_event);
                }
            }

            // In Get mode the fields are filled here, because GetData ran in the constructor
            // before the panel controls existed.
            if (this.s_formmode == "Get")
            {
                this.SetFields();
            }
            this.SetTabPages();
            this.SetStatistics();
            return b_retur;
        }

        /// <summary>
        /// Looks up avd for the chosen person code in t146person, doubling single quotes inside the
        /// literal, and writes it to com_ansvavd for field ansvarlig_person or to com_utfavd for
        /// field ansv_utf. The sender's Tag must hold a JTLib.cControl and its EditValue must be
        /// non-null.
        /// </summary>
        private void AnsvOrUtfPersonChanged(object sender, EventArgs e)
        {
            if (((SeldaNex.cJTMRUEdit)sender).Tag != null)
            {
                string s_FieldName = ((JTLib.cControl)((SeldaNex.cJTMRUEdit)sender).Tag).FieldName.ToLower();
                string s_kode = ((SeldaNex.cJTMRUEdit)sender).EditValue.ToString();
                object avd = HelpClasses.GetDBText("select avd from t146person where person_t = '" + s_kode.Replace("'", "''") + "'");
                if(this.com_ansvavd != null && s_FieldName == "ansvarlig_person")
                {
                    this.com_ansvavd.EditValue = avd;
                }
                else if(this.com_utfavd != null && s_FieldName == "ansv_utf")
                {
                    this.com_utfavd.EditValue = avd;
                }
            }
        }

        /// <summary>
        /// A new recurrence type goes through EnableDueFields(false), which locks the due-date
        /// group for any type other than N or empty and unlocks it otherwise.
        /// </summary>
        private void jt_recurinfo_RecurrenceTypeChanged(object sender, EventArgs e)
        {
            this.EnableDueFields(false);
        }

        /// <summary>
        /// Opens the control type chooser. Choice "A" keeps styringstype and moves kategori to
        /// ADVANCED; any other choice takes that type and sets kategori JS. For example, type "1"
        /// in ADVANCED with choice "2" becomes type "2" in JS. Only a real change is saved and
        /// followed by a ReLoad event.
        /// </summary>
        private void temp_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            string s_type = this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"].ToString();
            string s_category = this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["kategori"].ToString();
            ChooseControlType aType = new ChooseControlType(s_type, s_category);
            if (aType.ShowDialog() == DialogResult.OK)
            {
                string s_newtype = aType.ControlType;
                string s_newcat = s_category;
                if (s_newtype == "A")
                {
                    s_newcat = "ADVANCED";
                    s_newtype = s_type;
                }
                else
                {
                    s_newcat = "JS";
                }
                if (s_newtype != s_type || s_newcat != s_category)
                {
                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"] = s_newtype;
                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["kategori"] = s_newcat;
                    this.Save();
                    this.SendEventFormUpdated("ReLoad");
                }

            }
        }

        /// <summary>
        /// Handles a change of the TASKPROC_CODE lookup once it has painted. Empty old and new
        /// values are both turned into "NULL" so that null and empty compare equal. A changed value
        /// deletes all t270jobb_det rows, without asking when the old value was empty, and reloads
        /// the properties for the new code.
        /// </summary>
        private void com_taskproc_jtcombochanged(object sender, EventArgs e)
        {
            if (this.b_equiptypepainted)
            {
                if (this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows.Count > 0)
                {
                    string s_old = this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["taskproc_code"].ToString();
                    string s_new = "";
                    if (this.com_taskproc.EditValue != null)
                    {
                        s_new = this.com_taskproc.EditValue.ToString();
                    }
                    if (s_new == null || s_new.Length == 0)
                    {
                        s_new = "NULL";
                    }
                    if (s_old == null || s_old.Length == 0)
                    {
                        s_old = "NULL";
                    }
                    string s_delnodes = "No";
                    if (s_new != s_old)
                    {
                        if (s_old == "NULL")
                        {
                            s_delnodes = "Yes";
                        }
                        else
                        {
                            // With an existing value, the user must confirm; any answer other than
                            // Yes puts the old text back into the lookup and keeps the rows.
                            s_delnodes = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKCHANGEEQUIPTYPE"), cStartData.JTFormTitle);
                        }

                        if (s_delnodes == "Yes")
                        {
                            // Rows are deleted from the last index down, because deleting a newly
                            // added row removes it from the collection and would shift the later
                            // indexes of an upward loop.
                            for (int i = (this.dbval_object.DSObject.Tables["t270jobb_det"].Rows.Count - 1); i > -1; i--)
                            {

                                DataRow dr = this.dbval_object.DSObject.Tables["t270jobb_det"].Rows[i];
                                dr.Delete();
                            }
                            // Switching to no value clears the rows but writes nothing to
                            // taskproc_code and builds no new properties here.
                            if (s_new != "NULL")
                            {
                                this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["taskproc_code"] = s_new;
                                this.dbval_object.NewProperties(s_new);
                                this.pan_detpanel.UpdatePanelData(this.FormObjectID, this.FormCategory, s_new);
                            }
                        }
                        else
                        {
                            this.com_taskproc.Text = s_old;
                        }
                    }

                    // The new property type is recorded, and the quality property lookup is
                    // searched for again, because UpdatePanelData can replace the property
                    // controls.
                    if (this.com_taskproc.EditValue != null)
                    {
                        this.FormObjectPropType = this.com_taskproc.EditValue.ToString();
                        if (this.pan_detpanel.LookupEdits != null)
                        {
                            for (int i = 0; i < this.pan_detpanel.LookupEdits.Count; i++)
                            {
                                if (this.pan_detpanel.PropertyFieldMapping(((Control)this.pan_detpanel.LookupEdits[i]).Name).ToLower() == "kvalitet")
                                {
                                    this.com_kvalitetdet = (SeldaNex.cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
                                    this.com_kvalitetdet.EditValueChanged += new EventHandler(this.com_kvalitet_EditValueChanged);
                                }
                                
                            }
                        }
                    }
                    else
                    {
                        this.FormObjectPropType = "";
                    }
                }
            }
        }

        /// <summary>
        /// Marks that the lookup has been drawn; from then on combo change events are treated as
        /// user changes.
        /// </summary>
        private void com_taskproc_Paint(object sender, PaintEventArgs e)
        {
            this.b_equiptypepainted = true;
        }


        /// <summary>
        /// Keeps the header quality lookup (MWOPROCCLASS_CODE) and the property lookup mapped to
        /// kvalitet equal in both directions, then sets the standard text. Assigning one lookup
        /// raises this handler again for the other one. The whole handler needs at least one
        /// specification row.
        /// </summary>
        private void com_kvalitet_EditValueChanged(object sender, EventArgs e)
        {
            if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows.Count > 0)
            {
                if (((Control)sender).Name.ToUpper() == "MWOPROCCLASS_CODE")
                {
                    if (this.com_kvalitetdet != null && this.com_kvalitetdet.EditValue != this.com_kvalitet.EditValue)
                    {
                        this.com_kvalitetdet.EditValue = this.com_kvalitet.EditValue;
                    }
                }
                else
                {
                    if (this.com_kvalitet != null && this.com_kvalitetdet != null && this.com_kvalitetdet.EditValue != this.com_kvalitet.EditValue)
                    {
                        this.com_kvalitet.EditValue = this.com_kvalitetdet.EditValue;
                    }
                }
                // The standard text comes from std_taskproc_det_values for the current task type
                // and quality value, with the property lookup's value taking precedence. If either
                // is empty, the memo is cleared instead of queried.
                if (this.mem_stdtext != null)
                {
                    string s_tasktype = this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["taskproc_code"].ToString();
                    string s_valcode = "";
                    if (this.com_kvalitetdet != null)
                    {
                        s_valcode = Convert.ToString(this.com_kvalitetdet.EditValue);
                    }
                    else if (this.com_kvalitet != null)
                    {
                        s_valcode = Convert.ToString(this.com_kvalitet.EditValue);
                    }
                    if (s_tasktype.Length > 0 && s_valcode.Length > 0)
                    {
                        string qry = "select v.std_text from std_taskproc_det_values v, std_taskproc_det d where v.taskproc_code = d.taskproc_code and v.isyindex = d.isyindex and d.isyfieldmapping = 'kvalitet' and v.taskproc_code = '" + s_tasktype.Replace("'", "''") + "' and v.value_text = '" + s_valcode.Replace("'", "''") + "'";
                        string s_trykktext = "";
                        // GetText delivers the found text through its ref argument; the memo gets
                        // that text as it stands, empty when nothing was delivered.
                        string s_fin = this.formactiveconn.GetText(qry, ref s_trykktext);
                        this.mem_stdtext.EditValue = s_trykktext;
                    }
                    else
                    {
                        this.mem_stdtext.EditValue = "";
                    }
                }
            }
        }

        /// <summary>
        /// When a specification code is chosen and the heading ovskrift is still empty, fills it
        /// with the code's description from t220jobbspes_kode, using the column for the current
        /// language suffix. A NOTVALID result or an empty text leaves the heading empty, and
        /// exceptions are ignored.
        /// </summary>
        private void mru_jobbspesk_EditValueChanged(object sender, EventArgs e)
        {
            if (this.mru_jobbspesk.EditValue != null)
            {
                if (this.mru_jobbspesk.EditValue.ToString().Length > 0)
                {
                    string s_txt = "";
                    try
                    {
                        if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ovskrift"].ToString().Length == 0)
                        {
                            this.formactiveconn.GetText("select beskrivelse_" + cStartData.LangSuffix + " from t220jobbspes_kode where kode = '" + this.mru_jobbspesk.EditValue.ToString().Replace("'", "''") + "'", ref s_txt);
                            if (s_txt.Length > 0 && s_txt != "NOTVALID")
                            {
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ovskrift"] = s_txt;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Opens the focused resource row in its own form: ShowArticleStatus builds a RESDEL node
        /// and ShowToolStatus a TOOL node from the row's kode, and cJTEvent.PerformEvent("Get") is
        /// asked to show it. Rows without a kode are ignored.
        /// </summary>
        private void grid_ress_jthyperlinkclicked(object sender, EventArgs e)
        {
            string s_type = ((FDVSQL.cJTEventArgs)e).EventType;

            if (s_type == "HyperLinkClick_ShowArticleStatus")
            {
                if (this.grid_ress.MainView != null)
                {
                    DataRow dr_row = ((ColumnView)this.grid_ress.MainView).GetDataRow(((ColumnView)this.grid_ress.MainView).FocusedRowHandle);
                    if (dr_row != null)
                    {
                        if (dr_row["kode"].ToString().Length > 0)
                        {
                            ArrayList NodeArray = new ArrayList();
                            WELDEBEX.cNodeType jtnodetype = new WELDEBEX.cNodeType();
                            jtnodetype.NodeCode = dr_row["kode"].ToString();
                            jtnodetype.NodeType = "RESDEL";
                            jtnodetype.ObjectCategory = "RESDEL";
                            jtnodetype.ObjectCatType = "STD";
                            jtnodetype.IsObject = false;
                            NodeArray.Add(jtnodetype);
                            cJTEvent jtevent = new cJTEvent();
                            jtevent.PerformEvent("Get", NodeArray);
                        }
                    }
                }
            }
            else if (s_type == "HyperLinkClick_ShowToolStatus")
            {

                if (this.grid_ress.MainView != null)
                {
                    DataRow dr_row = ((ColumnView)this.grid_ress.MainView).GetDataRow(((ColumnView)this.grid_ress.MainView).FocusedRowHandle);
                    if (dr_row != null)
                    {
                        if (dr_row["kode"].ToString().Length > 0)
                        {
                            ArrayList NodeArray = new ArrayList();
                            WELDEBEX.cNodeType jtnodetype = new WELDEBEX.cNodeType();
                            jtnodetype.NodeCode = dr_row["kode"].ToString();
                            jtnodetype.NodeType = "TOOL";
                            jtnodetype.ObjectCategory = "TOOL";
                            jtnodetype.ObjectCatType = "STD";
                            jtnodetype.IsObject = false;
                            NodeArray.Add(jtnodetype);
                            cJTEvent jtevent = new cJTEvent();
                            jtevent.PerformEvent("Get", NodeArray);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Detaches handlers that SetDetPanel and SetStatistics attached, called from Dispose.
        /// Removing with a new delegate works because delegates compare equal when target and
        /// method match.
        /// </summary>
        protected void ReleaseDetPanel()
        {
            if (this.pan_detpanel != null)
            {
                this.pan_detpanel.jtdetpaneldataupdated -= new EventHandler(this.pan_detpanel_jtdetpaneldataupdated);

                if (this.txb_jsstyring != null)
                {
                    this.txb_jsstyring.jtcombochanged -= new System.EventHandler(this.txb_jsstyring_jtcombochanged);
                }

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
                // Only the GRID_SJA and RESS_ALL grids are detached here; they are matched by the
                // same substring rule used when attaching.
                if (this.pan_detpanel.ListGrids != null)
                {
                    for (int i = 0; i < this.pan_detpanel.ListGrids.Count; i++)
                    {
                        if (((Control)this.pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("GRID_SJA") > -1)
                        {
                            ((QuadaNix.cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).jttoolbarclicked -= new EventHandler(this.temp_jttoolbarclicked);
                        }
                        else if (((Control)this.pan_detpanel.ListGrids[i]).Name.ToUpper().IndexOf("RESS_ALL") > -1)
                        {
                            ((QuadaNix.cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).jttoolbarclicked -= new EventHandler(this.temp_jttoolbarclicked);
                        }
                    }
                }

                if (this.cod_tilst != null)
                {
                    this.cod_tilst.EditValueChanged -= new EventHandler(this.cod_tilst_EditValueChanged);
                }
                if(this.txb_upperlimit != null)
                {
                    this.txb_upperlimit.EditValueChanged -= new System.EventHandler(this.cod_tilst_EditValueChanged);
                }
                if(this.txb_lowerlimit != null)
                {
                    this.txb_lowerlimit.EditValueChanged -= new System.EventHandler(this.cod_tilst_EditValueChanged);
                }
                if(this.txb_setpoint != null)
                {
                    this.txb_setpoint.EditValueChanged -= new System.EventHandler(this.cod_tilst_EditValueChanged);
                }
                if(this.txb_interval != null)
                {
                    this.txb_interval.EditValueChanged -= new System.EventHandler(this.cod_tilst_EditValueChanged);
                }

                if(this.com_upperlimit != null)
                {
                    this.com_upperlimit.EditValueChanged -= new EventHandler(this.com_upperlimit_EditValueChanged);
                }
                if(this.com_lowerlimit != null)
                {
                    this.com_lowerlimit.EditValueChanged -= new EventHandler(this.com_lowerlimit_EditValueChanged);
                }
                // BTN_UPD belongs to SetStatistics, BTN_NEWC to SetDetPanel; each loop removes the
                // matching Click handler.
                for (int i = 0; i < this.pan_detpanel.Buttons.Count; i++)
                {
                    if (((Control)this.pan_detpanel.Buttons[i]).Name.ToUpper() == "BTN_UPD")
                    {
                        ((cJTButton)this.pan_detpanel.Buttons[i]).Click -= new EventHandler(this.cJobSpecificationForm_Click);
                    }
                }
                for (int i = 0; i < this.pan_detpanel.Buttons.Count; i++)
                {
                    if (((Control)this.pan_detpanel.Buttons[i]).Name.ToUpper() == "BTN_NEWC")
                    {
                        ((cJTButton)this.pan_detpanel.Buttons[i]).Click -= new EventHandler(this.cJobSpecificationForm_Click2);
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides TAB_TILS2, TAB_SJA and TAB_SJEKK straight from the TILSTKONTR, SJA and
        /// OPPGLISTE check boxes. It does nothing while GetData runs or in category ADVANCED, where
        /// SetTabPages decides instead.
        /// </summary>
        private void chb_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.b_duringget)
            {
                if (this.FormCategory != "ADVANCED")
                {
                    if (this.pan_detpanel != null)
                    {
                        if (this.pan_detpanel.PanTabControl != null)
                        {
                            foreach (cJTXtraTabPage tp in ((cJTXtraTabControl)this.pan_detpanel.PanTabControl).TabPages)
                            {
                                if (tp.Name == "TAB_TILS2")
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
            }
        }

        /// <summary>
        /// Picks the limit editors for the chosen condition when s_tabletilst names a table with
        /// exactly one row. Type "D" hides the text boxes and shows lookups built from the
        /// condition's scale values; type "C" hides every limit editor; any other type shows the
        /// text boxes and hides the lookups.
        /// </summary>
        private void SetLimitFields()
        {
            if (this.s_tabletilst.Length > 0)
            {
                if (this.cod_tilst != null && this.cod_tilst.EditValue != null)
                {
                    if (this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows.Count == 1)
                    {
                        string s_ConditionType = WELDEBEX.cCondition.GetCondType(this.formactiveconn, this.cod_tilst.EditValue.ToString());
                        if (s_ConditionType == "D")
                        {
                            if (this.txb_upperlimit != null)
                            {
                                ((Control)this.txb_upperlimit).Visible = false;
                            }
                            if (this.txb_lowerlimit != null)
                            {
                                ((Control)this.txb_lowerlimit).Visible = false;
                            }
                            // The lookup is created once and placed at the position and size of
                            // the hidden text box, in the same parent. The text box must therefore
                            // exist before type "D" is met.
                            if (this.com_upperlimit == null)
                            {
                                this.com_upperlimit = new SeldaNex.cJTLookUpEdit(this.formactiveconn, "select to_char(v.rang), v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = {objectid} order by 1");
                                ((Control)this.com_upperlimit).Location = ((Control)this.txb_upperlimit).Location;
                                ((Control)this.com_upperlimit).Size = ((Control)this.txb_upperlimit).Size;
                                this.com_upperlimit.EditValueChanged += new EventHandler(this.com_upperlimit_EditValueChanged);
                                ((Control)this.txb_upperlimit).Parent.Controls.Add((Control)this.com_upperlimit);
                            }
                            ((Control)this.com_upperlimit).Visible = true;
                            // UpdateData receives the condition id each time, so the choices
                            // follow the current condition rather than the one that was active
                            // when the lookup was made.
                            this.com_upperlimit.UpdateData(this.cod_tilst.EditValue.ToString());

                            if (this.com_lowerlimit == null)
                            {
                                this.com_lowerlimit = new SeldaNex.cJTLookUpEdit(this.formactiveconn, "select to_char(v.rang), v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = {objectid} order by 1");
                                ((Control)this.com_lowerlimit).Location = ((Control)this.txb_lowerlimit).Location;
                                ((Control)this.com_lowerlimit).Size = ((Control)this.txb_lowerlimit).Size;
                                this.com_lowerlimit.EditValueChanged += new EventHandler(this.com_lowerlimit_EditValueChanged);
                                ((Control)this.txb_lowerlimit).Parent.Controls.Add((Control)this.com_lowerlimit);
                            }
                            ((Control)this.com_lowerlimit).Visible = true;
                            this.com_lowerlimit.UpdateData(this.cod_tilst.EditValue.ToString());
                        }
                        else if (s_ConditionType == "C")
                        {
                            if (this.txb_upperlimit != null)
                            {
                                ((Control)this.txb_upperlimit).Visible = false;
                            }
                            if (this.txb_lowerlimit != null)
                            {
                                ((Control)this.txb_lowerlimit).Visible = false;
                            }
                            if (this.com_upperlimit != null)
                            {
                                ((Control)this.com_upperlimit).Visible = false;
                            }
                            if (this.com_lowerlimit != null)
                            {
                                ((Control)this.com_lowerlimit).Visible = false;
                            }
                        }
                        else
                        {
                            if (this.txb_upperlimit != null)
                            {
                                ((Control)this.txb_upperlimit).Visible = true;
                            }
                            if (this.txb_lowerlimit != null)
                            {
                                ((Control)this.txb_lowerlimit).Visible = true;
                            }
                            if (this.com_upperlimit != null)
                            {
                                ((Control)this.com_upperlimit).Visible = false;
                            }
                            if (this.com_lowerlimit != null)
                            {
                                ((Control)this.com_lowerlimit).Visible = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the chosen value into the hidden text box; its EditValueChanged then runs
        /// cod_tilst_EditValueChanged, which writes nedre_verdi.
        /// </summary>
        private void com_lowerlimit_EditValueChanged(object sender, EventArgs e)
        {
            this.txb_lowerlimit.EditValue = this.com_lowerlimit.EditValue;
        }

        /// <summary>
        /// The same path for the upper limit, ending in ovre_verdi.
        /// </summary>
        private void com_upperlimit_EditValueChanged(object sender, EventArgs e)
        {
            this.txb_upperlimit.EditValue = this.com_upperlimit.EditValue;
        }

        /// <summary>
        /// Moves the condition editor and value fields into the single row of the table named by
        /// s_tabletilst. With no row it adds one for the chosen id; with one row it updates
        /// tilst_objectid and paramnr when the id changed. Other row counts write nothing.
        /// </summary>
        private void cod_tilst_EditValueChanged(object sender, EventArgs e)
        {
            if (!this.b_duringget)
            {
                if (this.s_tabletilst.Length > 0)
                {

                    if (this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows.Count == 0)
                    {
                        if (this.cod_tilst != null && this.cod_tilst.EditValue != null)
                        {
                            DataRow dr_newrow = this.dbval_object.DSObject.Tables[this.s_tabletilst].NewRow();
                            dr_newrow["tilst_objectid"] = this.cod_tilst.EditValue;
                            // paramnr is looked up for the chosen condition id, so the row always
                            // carries the parameter of that id.
                            dr_newrow["paramnr"] = WELDEBEX.cCondition.GetParamNr(this.formactiveconn, this.cod_tilst.EditValue.ToString());

                            dr_newrow.EndEdit();
                            this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows.Add(dr_newrow);
                            // The limit editors depend on the condition type, so they are rebuilt
                            // once a row exists for the new id.
                            this.SetLimitFields();
                        }
                    }
                    else if (this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows.Count == 1)
                    {
                        if (this.cod_tilst != null)
                        {
                            if (this.cod_tilst.EditValue != null)
                            {
                                if (this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["tilst_objectid"].ToString() != this.cod_tilst.EditValue.ToString())
                                {
                                    this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["tilst_objectid"] = this.cod_tilst.EditValue;
                                    this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["paramnr"] = WELDEBEX.cCondition.GetParamNr(this.formactiveconn, this.cod_tilst.EditValue.ToString());

                                    this.SetLimitFields();
                                }
                            }
                        }
                    }
                    // Each value is written only when it differs from the column's text. An empty
                    // text stores DBNull, and a null EditValue with a non-null OldEditValue clears
                    // a filled column. Example: setpoint "500" against stored "400" writes 500;
                    // setpoint "" against "400" writes DBNull.
                    if (this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows.Count == 1)
                    {

                        // The counter table receives settpkt and intervall; the limit fields are
                        // not read for it.
                        if (this.s_tabletilst == "t246js_tilstander_e")
                        {
                            if (this.txb_setpoint != null)
                            {
                                if (this.txb_setpoint.EditValue != null)
                                {
                                    if (this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["settpkt"].ToString() != this.txb_setpoint.EditValue.ToString())
                                    {
                                        if (this.txb_setpoint.EditValue.ToString().Length > 0)
                                        {
                                            this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["settpkt"] = this.txb_setpoint.EditValue;
                                        }
                                        else
                                        {
                                            this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["settpkt"] = DBNull.Value;
                                        }
                                    }
                                }
                                else if (this.txb_setpoint.OldEditValue != null)
                                {
                                    if (this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["settpkt"].ToString().Length > 0)
                                    {
                                        this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["settpkt"] = DBNull.Value;
                                    }
                                }
                            }
                            if (this.txb_interval != null)
                            {
                                if (this.txb_interval.EditValue != null)
                                {
                                    if (this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["intervall"].ToString() != this.txb_interval.EditValue.ToString())
                                    {
                                        if (this.txb_interval.EditValue.ToString().Length > 0)
                                        {
                                            this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["intervall"] = this.txb_interval.EditValue;
                                        }
                                        else
                                        {
                                            this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["intervall"] = DBNull.Value;
                                        }
                                    }
                                }
                                else if (this.txb_interval.OldEditValue != null)
                                {
                                    if (this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["intervall"].ToString().Length > 0)
                                    {
                                        this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["intervall"] = DBNull.Value;
                                    }
                                }
                            }
                        }
                        // The condition table receives ovre_verdi and nedre_verdi from the limit
                        // text boxes, which the limit lookups also feed.
                        if (this.s_tabletilst == "t246js_tilstander_m")
                        {
                            if (this.txb_upperlimit != null)
                            {
                                if (this.txb_upperlimit.EditValue != null)
                                {
                                    if (this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["ovre_verdi"].ToString() != this.txb_upperlimit.EditValue.ToString())
                                    {
                                        if (this.txb_upperlimit.EditValue.ToString().Length > 0)
                                        {
                                            this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["ovre_verdi"] = this.txb_upperlimit.EditValue;
                                        }
                                        else
                                        {
                                            this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["ovre_verdi"] = DBNull.Value;
                                        }
                                    }
                                }
                                else if (this.txb_upperlimit.OldEditValue != null)
                                {
                                    if (this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["ovre_verdi"].ToString().Length > 0)
                                    {
                                        this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["ovre_verdi"] = DBNull.Value;
                                    }
                                }
                            }
                            if (this.txb_lowerlimit != null)
                            {
                                if (this.txb_lowerlimit.EditValue != null)
                                {
                                    if (this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["nedre_verdi"].ToString() != this.txb_lowerlimit.EditValue.ToString())
                                    {
                                        if (this.txb_lowerlimit.EditValue.ToString().Length > 0)
                                        {
                                            this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["nedre_verdi"] = this.txb_lowerlimit.EditValue;
                                        }
                                        else
                                        {
                                            this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["nedre_verdi"] = DBNull.Value;
                                        }
                                    }
                                }
                                else if (this.txb_lowerlimit.OldEditValue != null)
                                {
                                    if (this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["nedre_verdi"].ToString().Length > 0)
                                    {
                                        this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["nedre_verdi"] = DBNull.Value;
                                    }
                                }
                            }
                        }
                    }
                    // The equipment editor repeats the chosen condition id after every change.
                    if (this.cod_equip != null && this.cod_tilst != null)
                    {
                        this.cod_equip.EditValue = this.cod_tilst.EditValue;
                    }
                }
            }
        }

        /// <summary>
        /// Sets tab visibility from the control type, the variant and the J flags in the
        /// specification row. The type is the stored ControlType unless the STYRINGSTYPE lookup
        /// holds a different value. Condition and task list tabs are decided only outside category
        /// ADVANCED and when the type is non-empty.
        /// </summary>
        private void SetTabPages()
        {
            string s_type = ((WELDEBEX.cJobSpes)this.dbval_object).ControlType;
            if (this.txb_jsstyring != null)
            {
                if (this.txb_jsstyring.EditValue != null)
                {
                    if (s_type != this.txb_jsstyring.EditValue.ToString())
                    {
                        s_type = this.txb_jsstyring.EditValue.ToString();
                    }
                }
            }

            if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows.Count > 0)
            {
                string s_tilstkontr = this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["tilstkontr"].ToString();
                string s_sja = this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["sja"].ToString();
                string s_oppgl = this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["oppgliste"].ToString();

                if (this.pan_detpanel != null)
                {
                    if (this.pan_detpanel.PanTabControl != null)
                    {
                        foreach (cJTXtraTabPage tp in ((cJTXtraTabControl)this.pan_detpanel.PanTabControl).TabPages)
                        {
                            if (this.FormCategory != "ADVANCED")
                            {
                                if (s_type.Length > 0)
                                {
                                    if (tp.Name == "TAB_TILS1")
                                    {
                                        // TAB_TILS1 shows for types 7, 6 and 2 in variant STD, and
                                        // in other variants only for type 6. Example: type "2" in
                                        // COUNTER is hidden, type "6" in COUNTER is shown.
                                        if ((s_type == "7" || s_type == "6" || s_type == "2") && (this.FormObjectVariant == "STD" || (this.FormObjectVariant != "STD" && s_type != "2" && s_type != "7")))
                                        {
                                            tp.PageVisible = true;
                                        }
                                        else
                                        {
                                            tp.PageVisible = false;
                                        }
                                    }
                                    else if (tp.Name == "TAB_TILS2")
                                    {
                                        // TAB_TILS2 hides for types 4 and 8, and in every variant
                                        // except ADVANCED when tilstkontr is not "J".
                                        if (s_type == "4" || s_type == "8" || (this.FormObjectVariant != "ADVANCED" && s_tilstkontr != "J"))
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
                                        // Since the last clause requires variant TASKLIST or
                                        // P_TASKLIST, TAB_SJEKK shows only for those variants,
                                        // with oppgliste "J" and a type other than 4 or 8.
                                        if (s_type == "4" || s_type == "8" || (this.FormObjectVariant != "ADVANCED" && s_oppgl != "J") || (this.FormObjectVariant != "TASKLIST" && this.FormObjectVariant != "P_TASKLIST"))
                                        {
                                            tp.PageVisible = false;
                                        }
                                        else
                                        {
                                            tp.PageVisible = true;
                                        }
                                    }
                                }
                            }
                            // TAB_RCM and TAB_HUSK are never hidden or shown here, so whatever
                            // state they have stays.
                            if (tp.Name == "TAB_RCM")
                            {
                                continue;
                            }

                            if (tp.Name == "TAB_HUSK")
                            {
                                continue;
                            }

                            if (tp.Name == "TAB_SJA")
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
                            else if (tp.Name == "TAB_RESNEW")
                            {
                                // TAB_RESNEW and the TAB_RES/TAB_RES2 pair are exclusive:
                                // AllResourcesInOneList shows the single combined list, otherwise
                                // the separate pages.
                                if (((WELDEBEX.cJobSpes)this.dbval_object).AllResourcesInOneList)
                                {
                                    tp.PageVisible = true;
                                }
                                else
                                {
                                    tp.PageVisible = false;
                                }
                            }
                            else if (tp.Name == "TAB_RES" || tp.Name == "TAB_RES2")
                            {
                                if (((WELDEBEX.cJobSpes)this.dbval_object).AllResourcesInOneList == false)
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
        }

        /// <summary>
        /// Fills the editors from the condition row and the specification row. SetLimitFields runs
        /// before the limits are assigned so that the lookups of a type "D" condition exist and
        /// receive the stored values too.
        /// </summary>
        private void SetFields()
        {
            if (this.s_tabletilst != null)
            {
                if (this.s_tabletilst.Length > 0)
                {
                    if (this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows.Count == 1)
                    {
                        string s_objectid = "";
                        s_objectid = this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["tilst_objectid"].ToString();
                        if (this.cod_tilst != null)
                        {
                            // Outside GetData these assignments fire cod_tilst_EditValueChanged,
                            // whose comparisons find the stored values equal and leave the row as
                            // it was.
                            this.cod_tilst.EditValue = s_objectid;
                        }
                        if (this.cod_equip != null)
                        {
                            this.cod_equip.EditValue = s_objectid;
                        }

                        if (this.txb_setpoint != null)
                        {
                            this.txb_setpoint.EditValue = this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["settpkt"].ToString();
                        }
                        if (this.txb_interval != null)
                        {
                            this.txb_interval.EditValue = this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["intervall"].ToString();
                        }
                        this.SetLimitFields();
                        
                        if(this.txb_upperlimit != null)
                        {
                            this.txb_upperlimit.EditValue = this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["ovre_verdi"].ToString();
                        }
                        if(this.txb_lowerlimit != null)
                        {
                            this.txb_lowerlimit.EditValue = this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["nedre_verdi"].ToString();
                        }
                        if (this.com_upperlimit != null)
                        {
                            this.com_upperlimit.EditValue = this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["ovre_verdi"].ToString();
                        }
                        if (this.com_lowerlimit != null)
                        {
                            this.com_lowerlimit.EditValue = this.dbval_object.DSObject.Tables[this.s_tabletilst].Rows[0]["nedre_verdi"].ToString();
                        }
                    }
                }
            }
            // Statistics, park and master variants do not show the due-date editor, so it is not
            // prepared for them.
            if (this.FormObjectVariant != "STAT" && this.FormObjectVariant != "PRKSKJ" && this.FormObjectVariant != "MASTERB")
            {
                this.SetForfDatoField();
            }
            if (this.jt_recurinfo != null)
            {
                // Recurrence columns are copied to the control one by one, and empty columns are
                // skipped. A failed conversion ends the copy in the empty catch, so the later
                // fields keep their previous values.
                try
                {
                    this.jt_recurinfo.RecurrenceInfo = this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["recurrenceinfo"].ToString();
                    this.jt_recurinfo.RecurrenceType = this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["recurr_type"].ToString();
                    if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ukeimnd"].ToString().Length > 0)
                    {
                        this.jt_recurinfo.WeekOfMonth = Convert.ToInt32(this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ukeimnd"]);
                    }
                    if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["dagnr"].ToString().Length > 0)
                    {
                        this.jt_recurinfo.DayNumber = Convert.ToInt32(this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["dagnr"]);
                    }
                    if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["mnd"].ToString().Length > 0)
                    {
                        this.jt_recurinfo.Month = Convert.ToInt32(this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["mnd"]);
                    }
                    if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["perioditet"].ToString().Length > 0)
                    {
                        this.jt_recurinfo.Periodicity = Convert.ToInt32(this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["perioditet"]);
                    }
                    if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["startdate"].ToString().Length > 0)
                    {
                        this.jt_recurinfo.StartDate = Convert.ToDateTime(this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["startdate"]);
                    }
                    if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["enddate"].ToString().Length > 0)
                    {
                        this.jt_recurinfo.EndDate = Convert.ToDateTime(this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["enddate"]);
                    }
                    if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["endtype"].ToString().Length > 0)
                    {
                        this.jt_recurinfo.EndType = this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["endtype"].ToString();
                    }
                    if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["noofoccur"].ToString().Length > 0)
                    {
                        this.jt_recurinfo.NoofOccurences = Convert.ToInt32(this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["noofoccur"]);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Chooses how the due date is edited. Once history rows with systemstatus L exist for this
        /// specification, the date edit is hidden and a read-only button edit shows a manual date
        /// (neste_forf_endret "M") or the computed NextDueJob, with a tooltip saying which one.
        /// Otherwise the date edit is shown. Errors are silently ignored.
        /// </summary>
        private void SetForfDatoField()
        {
            string s_fin = "OK";
            try
            {
                if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows.Count > 0)
                {
                    DataRow dr_row = this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0];
                    string s_objectid = dr_row["objectid"].ToString();

                    if (this.dt_forfdato != null && s_objectid.Length > 0)
                    {
                        int i_count = 0;
                        // A result other than OK becomes a cDBException, which the empty catch
                        // below absorbs, so the editors are left as they were.
                        s_fin = this.formactiveconn.GetInteger("select count(*) from t24jobb_historikk where systemstatus = 'L' and js_objectid = " + s_objectid, ref i_count);
                        if (s_fin != "OK")
                        {
                            throw new cDBException(s_fin);
                        }
                        if (i_count > 0)
                        {
                            DateTime beregnet_forfdato = ((WELDEBEX.cJobSpes)this.dbval_object).NextDueJob;

                            this.dt_forfdato.Visible = false;
                            if (this.txb_forfdato == null)
                            {
                                this.txb_forfdato = new DevExpress.XtraEditors.ButtonEdit();
                                // Button settings apply only when the new ButtonEdit has at least
                                // one default button; its click opens the date chooser.
                                if (this.txb_forfdato.Properties.Buttons.Count > 0)
                                {
                                    this.txb_forfdato.Properties.Buttons[0].Kind = ButtonPredefines.Glyph;
                                    this.txb_forfdato.Properties.Buttons[0].Image = LanviZo.cLanviZo.GetJTImage("CalendarSmall");
                                    this.txb_forfdato.Properties.Buttons[0].Tag = "LOV";
                                }
                                this.txb_forfdato.ButtonClick += new ButtonPressedEventHandler(this.txb_forfdato_ButtonClick);
                                ((Control)this.txb_forfdato).Location = ((Control)this.dt_forfdato).Location;
                                ((Control)this.txb_forfdato).Size = ((Control)this.dt_forfdato).Size;
                                this.txb_forfdato.Properties.ReadOnly = true;
                                ((Control)this.dt_forfdato).Parent.Controls.Add((Control)this.txb_forfdato);
                            }
                            string s_tooltip = "";
                            // A manual date shows forfdato and a tooltip naming who changed it,
                            // when, and what the computed date would have been. Otherwise the
                            // computed date is shown only when NextDateExists.
                            if (dr_row["neste_forf_endret"].ToString() == "M")
                            {
                                s_tooltip = cJTApplicationText.GetUserMessage("NESTEFORENDRET", dr_row["neste_forf_endret_av"].ToString(), dr_row["neste_forf_endret_dato"].ToString()) + " - " + cJTApplicationText.GetUserMessage("NESTEFORENDRET_BEREGNET", beregnet_forfdato.ToShortDateString());
                                if (dr_row["forfdato"].ToString().Length > 0)
                                {
                                    this.txb_forfdato.EditValue = Convert.ToDateTime(dr_row["forfdato"]).ToShortDateString();
                                }
                                else
                                {
                                    this.txb_forfdato.EditValue = null;
                                }
                            }
                            else
                            {
                                s_tooltip = cJTApplicationText.GetUserMessage("NESTEFORENDRET_AUT");
                                if (((WELDEBEX.cJobSpes)this.dbval_object).NextDateExists == true)
                                {
                                    this.txb_forfdato.EditValue = beregnet_forfdato.ToShortDateString();
                                }
                                else
                                {
                                    this.txb_forfdato.EditValue = null;
                                }
                            }
                            this.txb_forfdato.ToolTip = s_tooltip;
                        }
                        else
                        {
                            if (this.dt_forfdato != null)
                            {
                                this.dt_forfdato.Visible = true;
                                // The warning handler is attached each time this branch runs.
                                this.dt_forfdato.EditValueChanging += new ChangingEventHandler(dt_forfdato_EditValueChanging);
                            }
                            if (this.txb_forfdato != null)
                            {
                                this.txb_forfdato.Visible = false;
                            }
                        }
                    }
                }
            }
            catch (cDBException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Warns when planned work orders exist; the value change is not cancelled, so the new date
        /// is still taken.
        /// </summary>
        private void dt_forfdato_EditValueChanging(object sender, ChangingEventArgs e)
        {
            string sobjectid = this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objectid"].ToString();
            if (this.hasplannedWO(sobjectid))
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("PLANNEDJOBSEXISTS"), cStartData.JTFormTitle);
        }

        /// <summary>
        /// check if jobspesification has planned WOs, not closed or cancelled
        /// </summary>
        /// <param name="sobjectid"></param>
        /// <returns></returns>
        private bool hasplannedWO(string sobjectid)
        {
            // Looks for history rows with status_k R or A for the specification. Only a NOTVALID
            // text result counts as no rows; any other result, empty included, counts as planned.
            string s_txt = "";
            bool b_planned = false;
            string fin = this.formactiveconn.GetText("select status_k from t24jobb_historikk where status_k in('R','A') and js_objectid=" + sobjectid, ref s_txt);
            if (s_txt.ToUpper() == "NOTVALID")
                b_planned = false;
            else
                b_planned = true;
            return b_planned;
        }

        /// <summary>
        /// Opens the date chooser, starting from the shown date when there is one, after warning
        /// about planned work orders. On OK it stores the chosen date or DBNull, marks the due date
        /// as manual with "M", and records the current user and time.
        /// </summary>
        private void txb_forfdato_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            cJTChooseDate cJTChooseDate;
            if (this.txb_forfdato.EditValue == null)
                cJTChooseDate = new cJTChooseDate();
            else
                cJTChooseDate = new cJTChooseDate(Convert.ToDateTime(this.txb_forfdato.EditValue));

            string sobjectid = this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objectid"].ToString();
            if (this.hasplannedWO(sobjectid))
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("PLANNEDJOBSEXISTS"), cStartData.JTFormTitle);

            if (cJTChooseDate.ShowDialog() == DialogResult.OK)
            {
                if (cJTChooseDate.NullValueChosen == true)
                {
                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["forfdato"] = DBNull.Value;
                    this.txb_forfdato.EditValue = null;
                }
                else
                {
                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["forfdato"] = cJTChooseDate.ChosenDate;
                    this.txb_forfdato.EditValue = cJTChooseDate.ChosenDate.ToShortDateString();
                }
                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["neste_forf_endret"] = "M";
                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["neste_forf_endret_av"] = cStartData.JTUser;
                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["neste_forf_endret_dato"] = System.DateTime.Now;

            }
        }

        /// <summary>
        /// Dispatches grid toolbar events by EventType: SetToNo answers N for all SJA rows,
        /// FetchSJAConf adds the configured SJA rows, CreateAnalysisRel links RCM analyses and
        /// appends their comments, AddArticle adds articles as resources, and AddJSResource adds
        /// one resource through an object form.
        /// </summary>
        private void temp_jttoolbarclicked(object sender, EventArgs e)
        {
            string s_type = ((FDVSQL.cJTEventArgs)e).EventType;

            if (s_type == "SetToNo")
            {
                if (this.dbval_object.DSObject.Tables["t238sja_jobb"] != null)
                {
                    foreach (DataRow dr_sjarow in this.dbval_object.DSObject.Tables["t238sja_jobb"].Rows)
                    {
                        dr_sjarow["svar"] = "N";
                        dr_sjarow.EndEdit();

                    }
                }
            }
            else if (s_type == "FetchSJAConf")
            {
                if (this.dbval_object.DSObject.Tables["t238sja_jobb"] != null)
                {
                    ((WELDEBEX.cJobSpes)this.dbval_object).AddSja();
                }
            }
            else if (s_type == "CreateAnalysisRel")
            {
                // NodeArray stays null unless the lookup returns OK with at least one node; then
                // it refers to the whole SelectedNodes list, and nothing further happens for a
                // cancelled dialog.
                ArrayList NodeArray = null;

                SeldaNex.cJTObjectLOV form2 = new cJTObjectLOV(this.formactiveconn, "139", "LOVSearch", "RCM");
                form2.ShowDialog();
                if (form2.DialogResult == DialogResult.OK)
                {
                    if (form2.SelectedNodes != null)
                    {
                        if (form2.SelectedNodes.Count > 0)
                        {
                            for (int i = 0; i < form2.SelectedNodes.Count; i++)
                            {
                                NodeArray = form2.SelectedNodes;
                            }

                        }
                    }
                }
                form2.Dispose();
                form2 = null;

                WELDEBEX.cRelTables inst_reltab = new WELDEBEX.cRelTables(this.formactiveconn);

                DataSet ds_tmp = this.dbval_object.DSObject;


                if(NodeArray != null)
                {
                    if(NodeArray.Count > 0)
                    {
                        for(int i = 0; i < NodeArray.Count; i++)
                        {
                            WELDEBEX.cNodeType nodetype = (WELDEBEX.cNodeType)NodeArray[i];
                            string objid = nodetype.NodeCode;
                            string vedltiltsid = null;
                            // Nodes from rcm_vedltilt carry both ids in their row. Other codes are
                            // split at the first hyphen: "123-4" gives objid "123" and vedltiltsid
                            // "4"; a code without a hyphen gives objid only.
                            if (nodetype.NodeRow.Table.TableName.ToLower() == "rcm_vedltilt")
                            {
                                objid = nodetype.NodeRow["analyse_id"].ToString();
                                vedltiltsid = nodetype.NodeRow["vedltilt_id"].ToString();
                                
                            }
                            else
                            {
                                int slashpos = nodetype.NodeCode.IndexOf("-");
                                if (slashpos > 0)
                                {
                                    objid = nodetype.NodeCode.Substring(0, slashpos);
                                    vedltiltsid = nodetype.NodeCode.Substring(slashpos + 1);
                                }
                                else
                                {
                                    objid = nodetype.NodeCode;
                                }
                            }

                            if (nodetype != null)
                            {
                                // The relation row is added to the form's DataSet; the comment is
                                // fetched only when the insert reports OK.
                                if (inst_reltab.InsertNewRow_t168rcm_jobb(ref ds_tmp, nodetype, "", "") == "OK")
                                {
                                    string s_kommentar = "";
                                    string s_fin = "NOTVALID";
                                    long l_objid;
                                    long l_vedltiltsid;
                                    // Both ids must parse as whole numbers. With vedltiltsid null,
                                    // TryParse fails, s_fin stays NOTVALID and no comment is
                                    // appended.
                                    if (long.TryParse(objid, NumberStyles.Integer, CultureInfo.InvariantCulture, out l_objid) &&
                                        long.TryParse(vedltiltsid, NumberStyles.Integer, CultureInfo.InvariantCulture, out l_vedltiltsid))
                                    {
                                        string qry = "select kommentar from rcm_vedltilt where analyse_id = " + l_objid.ToString(CultureInfo.InvariantCulture) + " and vedltilt_id = " + l_vedltiltsid.ToString(CultureInfo.InvariantCulture);
                                        s_fin = this.formactiveconn.GetText(qry, ref s_kommentar);
                                    }
                                    if (s_fin == "OK")
                                    {
                                        // The text editor is located the same way as in
                                        // AddRCMAnalysis. RTFTextChanged is set so the appended
                                        // comment counts as a change.
                                        if (this.rtf == null)
                                        {
                                            this.pan_detpanel.PopulateTab("TAB_TEKST");
                                            for (int j = 0; j < this.pan_detpanel.RTFEditRibbonFields.Count; j++)
                                            {
                                                if (((cJTRichEditControlRibbon)this.pan_detpanel.RTFEditRibbonFields[j]).DataFieldName == "TEKST")
                                                {
                                                    this.rtf = (cJTRichEditControlRibbon)this.pan_detpanel.RTFEditRibbonFields[j];
                                                }
                                            }
                                        }

                                        if (this.rtf != null)
                                        {
                                            this.rtf.AppendPlainText(s_kommentar);
                                            this.rtf.RTFTextChanged = true;
                                        }
                                    }
                                    
                                }
                            }
                        }
                    }
                }
            }
            else if(s_type == "AddArticle")
            {
                string s_objectid = this.FormObjectID;
                // The article lookup is limited to the specification's objid when one is set,
                // otherwise it searches ALL; the initial FormObjectID is replaced in both cases.
                if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objid"].ToString().Length > 0)
                {
                    s_objectid = this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objid"].ToString();
                }
                else
                {
                    s_objectid = "ALL";
                }

                cJTObjectLOV form2 = new cJTObjectLOV(this.formactiveconn, "133", "RESDELLOV", s_objectid);
                form2.Text = cJTApplicationText.GetUserMessage("RESDELLOV");

                form2.ShowDialog();
                if (form2.DialogResult == DialogResult.OK)
                {
                    if (form2.SelectedNodes != null)
                    {
                        if (form2.SelectedNodes.Count > 0)
                        {
                            if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows.Count > 0)
                            {
                                DataRow dr_job = this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0];
                                for (int i = 0; i < form2.SelectedNodes.Count; i++)
                                {
                                    // Each selected article becomes a resource row: restype R,
                                    // quantity 1, the article's store from GetArticleStore, and
                                    // the specification's objectid.
                                    DataRow dr_new = this.dbval_object.DSObject.Tables["t186ant_js_ressurser"].NewRow();
                                    dr_new["kode"] = ((WELDEBEX.cNodeType)form2.SelectedNodes[i]).NodeCode;
                                    dr_new["lager"] = WELDEBEX.cArticle.GetArticleStore(this.formactiveconn, dr_new["kode"].ToString());
                                    dr_new["restype"] = "R";
                                    dr_new["antall"] = 1;
                                    dr_new["objectid"] = dr_job["objectid"];
                                    this.dbval_object.DSObject.Tables["t186ant_js_ressurser"].Rows.Add(dr_new);
                                }

                            }
                        }
                    }
                }
                form2.Dispose();
                form2 = null;
            }
            else if (s_type.IndexOf("AddJSResource") > -1)
            {
                WELDEBEX.cNodeType NewNode = new WELDEBEX.cNodeType();
                NewNode.ObjectCategory = "JSRESSURS";
                // The event name is "AddJSResource" followed by an optional resource type. Text
                // after the first 13 characters becomes the category type. For example,
                // "AddJSResourceXYZ" gives "XYZ".
                if (s_type.Length > 13)
                {
                    NewNode.ObjectCatType = s_type.Substring(13);
                }
                NewNode.ParentNodeCode = this.FormObjectID;

                cObjectWindow JTobjectform = new cObjectWindow(this.formactiveconn, NewNode, "New",true);

                if (JTobjectform != null && (JTobjectform.IsDisposed == false))
                {
                    if (JTobjectform.ShowDialog() == DialogResult.OK)
                    {

                        if (JTobjectform.ObjectForm != null)
                        {
                            if (JTobjectform.ObjectForm.FormDataSet != null)
                            {
                                if (JTobjectform.ObjectForm.FormDataSet.Tables["t186ant_js_ressurser"].Rows.Count > 0)
                                {
                                    // Copies every column of this form's resource table by name
                                    // from the first resource row of the child form, so the child
                                    // table must contain all of these columns. objectid is then
                                    // replaced by this form's id when it has one.
                                    DataRow dr_oldrow = this.dbval_object.DSObject.Tables["t186ant_js_ressurser"].NewRow();

                                    foreach (DataColumn dc_obj in this.dbval_object.DSObject.Tables["t186ant_js_ressurser"].Columns)
                                    {

                                        dr_oldrow[dc_obj.ColumnName] = JTobjectform.ObjectForm.FormDataSet.Tables["t186ant_js_ressurser"].Rows[0][dc_obj.ColumnName];
                                    }
                                    if (this.FormObjectID != null && this.FormObjectID.Length > 0)
                                    {
                                        dr_oldrow["objectid"] = this.FormObjectID;
                                    }

                                    dr_oldrow.EndEdit();
                                    this.dbval_object.DSObject.Tables["t186ant_js_ressurser"].Rows.Add(dr_oldrow);
                                }
                            }
                        }
                    }
                }
                // The child form is disposed whatever the dialog result was.
                JTobjectform.Dispose();
                JTobjectform = null;
            }
        }

        /// <summary>
        /// Refreshes tabs for the new control type. With a recurrence control, type "1" enables the
        /// recurrence group and locks the due-date fields when a recurrence type is set; any other
        /// type disables the group and unlocks the due-date fields.
        /// </summary>
        private void txb_jsstyring_jtcombochanged(object sender, EventArgs e)
        {
            this.SetTabPages();
            if (this.jt_recurinfo != null)
            {
                cJTLookUpEdit aCbo = sender as cJTLookUpEdit;
                if (Convert.ToString(aCbo.EditValue) == "1")
                {
                    this.jt_recurinfo.Parent.Enabled = true;
                    this.EnableDueFields(false);
                }
                else
                {
                    this.jt_recurinfo.Parent.Enabled = false;
                    this.EnableDueFields(true);
                }
            }
        }
        
        /// <summary>
        /// true enables every control in group GRP_FORF and clears reccurenceActive. false locks
        /// that group, except the season, PARKERT and STYRINGSTYPE controls, when the recurrence
        /// type is neither N nor empty and no lock is active yet; with type N or empty it behaves
        /// as true. The false path needs jt_recurinfo.
        /// </summary>
        private void EnableDueFields(bool enable)
        {
            if(enable == true)
            {
                foreach (cJTGroupControl groupCont in this.pan_detpanel.Groups)
                {
                    if (groupCont.Name == "GRP_FORF")
                    {
                        foreach (Control cont in groupCont.Controls)
                        {
                            cont.Enabled = true;
                        }
                        this.reccurenceActive = false;
                        break;
                    }
                }
            }
            else
            {
                if(this.jt_recurinfo.RecurrenceType != "N" && this.jt_recurinfo.RecurrenceType != "")
                {
                    if(this.reccurenceActive == false)
                    {
                        foreach (cJTGroupControl groupCont in this.pan_detpanel.Groups)
                        {
                            if (groupCont.Name == "GRP_FORF")
                            {
                                foreach (Control cont in groupCont.Controls)
                                {
                                    if (cont.Name.Contains("SESONG_START_DAG") == false && cont.Name.Contains("SESONG_START_MND") == false &&
                                        cont.Name.Contains("SESONG_SLUTT_DAG") == false && cont.Name.Contains("SESONG_SLUTT_MND") == false &&
                                        cont.Name.Contains("PARKERT") == false && cont.Name.Contains("STYRINGSTYPE") == false)
                                    {
                                        cont.Enabled = false;
                                    }
                                }
                                this.reccurenceActive = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    this.EnableDueFields(true);
                }
            }
        }

        /// <summary>
        /// A chosen security class sets the priority returned by GetPriority; com_prior must exist
        /// on the panel. Clearing the class leaves the priority as it is.
        /// </summary>
        private void com_sikkerhet_EditValueChanged(object sender, EventArgs e)
        {
            if (this.com_sikkerhet.EditValue != null)
            {
                string s_seccls = this.com_sikkerhet.EditValue.ToString();
                string s_priority = WELDEBEX.cCommonSQL.GetPriority(this.formactiveconn, s_seccls);
                this.com_prior.EditValue = s_priority;
            }
        }
		#endregion

		#region JTDetpanelEvent
		
		/// <summary>
		/// The args must be WELDEBEX.cJTEventArgs; a detail grid event is recognised by the type
		/// name in EventObjectType, and the grid is read from EventObject.
		/// </summary>
		private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
        {

            WELDEBEX.cJTEventArgs ea = (WELDEBEX.cJTEventArgs)e;
            if (ea.EventObjectType == "QuadaNix.cJTDetailGridControl")
            {
                cJTDetailGridControl jtgrid = (QuadaNix.cJTDetailGridControl)ea.EventObject;
            }
        }
		#endregion

        #region JobSpecificationEvents
        /// <summary>
        /// Sets FormObjectVariant from the loaded row unless the variant is STAT, PRKSKJ or
        /// MASTERB. Type "1" gives TASKLIST or PERIODIC by kategori, "2" COUNTER, "7" CONDITION,
        /// "4" and "8" CORRECTIVE, "6" MULTI; other values such as "5" leave the variant unchanged.
        /// Kategori ADVANCED always ends in STD.
        /// </summary>
        private void SetFormCategory(bool b_updatepanel)
        {
            string s_operitype = this.FormObjectVariant;

            if (this.dbval_object.ObjectFound)
            {
                if (s_operitype != "STAT" && s_operitype != "PRKSKJ" && s_operitype != "MASTERB")
                {
                    if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"].ToString() == "1")
                    {
						if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["kategori"].ToString() == "TASKLIST")
						{
							this.FormObjectVariant = "TASKLIST";
						}
						else
						{
							this.FormObjectVariant = "PERIODIC";
						}
                    }
                    else if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"].ToString() == "2")
                    {
                        this.FormObjectVariant = "COUNTER";
                    }
                    else if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"].ToString() == "7")
                    {
                        this.FormObjectVariant = "CONDITION";
                    }
                    else if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"].ToString() == "4")
                    {
                        this.FormObjectVariant = "CORRECTIVE";
                    }
                    else if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"].ToString() == "8")
                    {
                        this.FormObjectVariant = "CORRECTIVE";
                    }
                    else if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"].ToString() == "6")
                    {
                        this.FormObjectVariant = "MULTI";
                    }
                    if (this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["kategori"].ToString() == "ADVANCED")
                    {
                        this.FormObjectVariant = "STD";
                    }
                }
            }
        }

        /// <summary>
        /// Only for variant STAT: fills the statistics text boxes from the cJobSpes counters and
        /// dates, and attaches the BTN_UPD handler. It runs from both SetDetPanel and GetData.
        /// </summary>
        private void SetStatistics()
        {
            if (this.FormObjectVariant == "STAT")
            {
                if (this.pan_detpanel != null)
                {
                    for (int i = 0; i < this.pan_detpanel.TextControlsVal.Count; i++)
                    {
                        if (((Control)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "NESTE_FORF_JOB")
                        {
                            ((SeldaNex.cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).EditValue = ((WELDEBEX.cJobSpes)this.dbval_object).NextDueJob;
                        }
                        else if (((Control)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "NOEXEC_COUNT")
                        {
                            ((SeldaNex.cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).EditValue = ((WELDEBEX.cJobSpes)this.dbval_object).NoofNotExec;
                        }
                        else if (((Control)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "EXEC_COUNT")
                        {
                            ((SeldaNex.cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).EditValue = ((WELDEBEX.cJobSpes)this.dbval_object).NoofExec;
                        }
                        else if (((Control)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "LAST_EXEC_JOB")
                        {
                            ((SeldaNex.cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).EditValue = ((WELDEBEX.cJobSpes)this.dbval_object).LastExecJob;
                        }
                        else if (((Control)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "NOPLAN_COUNT")
                        {
                            ((SeldaNex.cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).EditValue = ((WELDEBEX.cJobSpes)this.dbval_object).NoofPlan;
                        }

                    }
                    for (int i = 0; i < this.pan_detpanel.Buttons.Count; i++)
                    {
                        if (((Control)this.pan_detpanel.Buttons[i]).Name.ToUpper() == "BTN_UPD")
                        {
                            ((cJTButton)this.pan_detpanel.Buttons[i]).Click += new EventHandler(this.cJobSpecificationForm_Click);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks for a comment and passes it to AddComment when it is not empty. Text longer than
        /// 3999 characters is cut: a 4500-character entry keeps its first 3999.
        /// </summary>
        private void cJobSpecificationForm_Click2(object sender, EventArgs e)
        {
            cJTInputBox tmp_inputbox = new cJTInputBox(this.formactiveconn, cJTApplicationText.GetUserMessage("ADDCOMMENT"), "", null, 150);
            if (tmp_inputbox.ShowDialog() == DialogResult.OK)
            {
                if (tmp_inputbox.MemoInputValue.Length > 0)
                {
                    if (tmp_inputbox.MemoInputValue.Length > 3999)
                    {
                        ((WELDEBEX.cJobSpes)this.dbval_object).AddComment(tmp_inputbox.MemoInputValue.Substring(0, 3999));
                    }
                    else
                    {
                        ((WELDEBEX.cJobSpes)this.dbval_object).AddComment(tmp_inputbox.MemoInputValue);
                    }
                }
            }
            tmp_inputbox.Dispose();
            tmp_inputbox = null;
        }

        /// <summary>
        /// Only administrators may continue. After a yes/no question showing LastExecJob,
        /// UpdateLastExec is called with that same date and the form is saved.
        /// </summary>
        private void cJobSpecificationForm_Click(object sender, EventArgs e)
        {
            if (cStartData.CheckIfAdmin())
            {
                string s_yesno = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("UPDLASTEXEC") + " " + ((WELDEBEX.cJobSpes)this.dbval_object).LastExecJob.ToShortDateString(), cStartData.JTAppMainName);
                if (s_yesno == "Yes")
                {
                    ((WELDEBEX.cJobSpes)this.dbval_object).UpdateLastExec(((WELDEBEX.cJobSpes)this.dbval_object).LastExecJob);
                    this.Save();
                }
            }
            else
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOPRIVTASK"));
            }
        }
        #endregion

        #region Basismetoder

        /// <summary>
        /// Loads the record with b_duringget raised, so field, tab and statistics refreshes do not
        /// trigger write-back handlers, then clears the flag before equipment and Agresso fields
        /// are updated for a found object. The base result is returned as is.
        /// </summary>
        public override bool GetData(string s_nodecode)
        {
            this.b_duringget = true;
            bool b_fin = base.GetData(s_nodecode);
            ((WELDEBEX.cJobSpes)this.dbval_object).GetStatistics(s_nodecode);
            this.SetFormCategory(false);
            this.SetFields();
            this.SetTabPages();
            this.SetStatistics();
            this.b_duringget = false;
            if (this.dbval_object.ObjectFound)
            {
                this.SetEquipmentFields(this.s_db_event);
                this.UpdateAgressoField();
            }
            return b_fin;
        }

        /// <summary>
        /// Pushes editor values into the DataSet, checks the jobspes privilege, copies a changed
        /// header quality into the kvalitet property row, writes recurrence settings into row 0 and
        /// then opens a transaction and calls base.Save. Any exception makes the result false after
        /// a message.
        /// </summary>
        public override bool Save()
        {
            bool b_fin = true;
            try
            {
                this.PostFormDataSet();

                if (cStartData.CheckUpdatePriv("jobspes"))
                {

                    bool editproperties = false;
                    string s_newquality = "";
                    // Sjekk om det er endret kvalitet, og endrer til propertie kvaal også
                    if (this.dbval_object.DSObject.Tables[this.FormObjectTableName].Columns.Contains("mwoprocclass_code"))
                    {
                        this.PostFormDataSet();
                        // The Original version is read only for a Modified row; a newly added row
                        // has no original version and would throw. Example: original "A", current
                        // "B" sets editproperties and s_newquality "B".
                        if (this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0].RowState == DataRowState.Modified)
                        {
                            if (this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["mwoprocclass_code", DataRowVersion.Original].ToString() != this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["mwoprocclass_code"].ToString() == true)
                            {
                                editproperties = true;
                                s_newquality = this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["mwoprocclass_code"].ToString();
                            }
                        }
                    }

                    bool b_hasChanged = false;
                    if (this.pan_detpanel.HasStandardProperties)
                    {
                        if (this.dbval_object != null)
                        {
                            if (this.dbval_object.DSObject != null)
                            {
                                if (this.dbval_object.DSObject.Tables["t270jobb_det"] != null)
                                {
                                    
                                    foreach (DataRow dr in this.dbval_object.DSObject.Tables["t270jobb_det"].Rows)
                                    {
                                        // Deleted rows are skipped because reading their fields
                                        // throws DeletedRowInaccessibleException.
                                        if (dr.RowState != DataRowState.Deleted)
                                        {
                                            string s_fieldmapping = this.pan_detpanel.PropertyFieldMapping(dr["tek_nr"].ToString());
                                            if (s_fieldmapping.Length > 0)
                                            {
                                                bool bl_HasField = this.dbval_object.DSObject.Tables[this.FormObjectTableName].Columns.Contains(s_fieldmapping);
                                                if (bl_HasField)
                                                {
                                                    if (s_fieldmapping.ToLower() == "kvalitet")
                                                    {
                                                        // The property row mapped to kvalitet receives the
                                                        // new header quality, and the panel's properties are
                                                        // reloaded afterwards through
                                                        // UpdateProperties("Get").
                                                        if (editproperties)
                                                        {
                                                            dr["tekn_verdi"] = s_newquality;
                                                            b_hasChanged = true;
                                                        }
                                                        else
                                                        {  
                                                            if (dr["tekn_verdi"].ToString().Length > 0)
                                                            {
                                                                if (this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0][s_fieldmapping].ToString().Length > 0)
                                                                {
                                                                    if (this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0][s_fieldmapping].ToString() != dr["tekn_verdi"].ToString())
                                                                    {
                                                                        if (this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0][s_fieldmapping].ToString() != this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0][s_fieldmapping, DataRowVersion.Original].ToString())
                                                                        {
                                                                            editproperties = true;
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
                                    if (b_hasChanged)
                                    {
                                        this.pan_detpanel.UpdateProperties("Get");
                                    }
                                }
                            }
                        }
                    }

                    if (this.jt_recurinfo != null)
                    {
                        // Focus moves from the recurrence control to its group before its values
                        // are read.
                        if (this.ActiveControl == jt_recurinfo)
                        {
                            this.ActiveControl = jt_recurinfo.Parent;
                        }
                        this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["recurrenceinfo"] = this.jt_recurinfo.RecurrenceInfo;
                        this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["recurr_type"] = this.jt_recurinfo.RecurrenceType;
                        if (this.jt_recurinfo.RecurrenceType != "N")
                        {
                            // Start dates before 1950, such as an unset DateTime.MinValue, are
                            // stored as DBNull.
                            if (this.jt_recurinfo.StartDate.Year < 1950)
                            {
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["startdate"] = DBNull.Value;
                            }
                            else
                            {
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["startdate"] = this.jt_recurinfo.StartDate;
                            }
                            if (this.jt_recurinfo.EndType != null)
                            {
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["endtype"] = this.jt_recurinfo.EndType;
                            }

                            // End type "0" clears both end columns; "1" stores the count only when
                            // it is above zero, otherwise the columns stay untouched; "2" stores
                            // the end date unless it lies before the start date.
                            switch (this.jt_recurinfo.EndType)
                            {
                                case "0":
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["noofoccur"] = DBNull.Value;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["enddate"] = DBNull.Value;
                                    break;
                                case "1":
                                    if (this.jt_recurinfo.NoofOccurences > 0)
                                    {
                                        this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["noofoccur"] = this.jt_recurinfo.NoofOccurences;
                                        this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["enddate"] = DBNull.Value;
                                    }
                                    break;
                                case "2":
                                    if (this.jt_recurinfo.EndDate.Date < this.jt_recurinfo.StartDate.Date)
                                    {
                                        // An end date before the start date shows a message and
                                        // sets b_fin false, so base.Save is skipped below while
                                        // the rest of the recurrence data is still written.
                                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTVALIDDATE"));
                                        b_fin = false;
                                    }
                                    else
                                    {
                                        this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["enddate"] = this.jt_recurinfo.EndDate;
                                        this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["noofoccur"] = DBNull.Value;
                                    }
                                    break;
                            }
                        }

                        // Each recurrence type stores its own columns and nulls the others. N
                        // clears them all; D and W store periodicity and weekday flags; M and Y
                        // pick between a week-of-month form with weekdays and a day-number form.
                        switch (this.jt_recurinfo.RecurrenceType)
                        {
                            case "N":
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["perioditet"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["noofoccur"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["enddate"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["startdate"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["endtype"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ukeimnd"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["dagnr"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["mnd"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["mandag"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["tirsdag"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["onsdag"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["torsdag"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["fredag"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["lordag"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["sondag"] = DBNull.Value;
                                break;
                            case "D":
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["perioditet"] = this.jt_recurinfo.Periodicity;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ukeimnd"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["dagnr"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["mnd"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["mandag"] = this.jt_recurinfo.OnMonday;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["tirsdag"] = this.jt_recurinfo.OnTuesday;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["onsdag"] = this.jt_recurinfo.OnWednesday;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["torsdag"] = this.jt_recurinfo.OnThursday;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["fredag"] = this.jt_recurinfo.OnFriday;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["lordag"] = this.jt_recurinfo.OnSaturday;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["sondag"] = this.jt_recurinfo.OnSunday;
                                break;
                            case "W":
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["perioditet"] = this.jt_recurinfo.Periodicity;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["mandag"] = this.jt_recurinfo.OnMonday;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["tirsdag"] = this.jt_recurinfo.OnTuesday;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["onsdag"] = this.jt_recurinfo.OnWednesday;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["torsdag"] = this.jt_recurinfo.OnThursday;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["fredag"] = this.jt_recurinfo.OnFriday;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["lordag"] = this.jt_recurinfo.OnSaturday;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["sondag"] = this.jt_recurinfo.OnSunday;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ukeimnd"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["dagnr"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["mnd"] = DBNull.Value;
                                break;
                            case "M":
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["perioditet"] = this.jt_recurinfo.Periodicity;
                                // The second ';'-separated part of RecurrenceInfo decides the
                                // form: "None" means a day number, any other value a week of the
                                // month. RecurrenceInfo needs at least two parts, or the index
                                // throws and the general catch returns false.
                                string[] astr = this.jt_recurinfo.RecurrenceInfo.Split(';');
                                if (astr[1] != "None")
                                {
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ukeimnd"] = this.jt_recurinfo.WeekOfMonth;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["mandag"] = this.jt_recurinfo.OnMonday;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["tirsdag"] = this.jt_recurinfo.OnTuesday;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["onsdag"] = this.jt_recurinfo.OnWednesday;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["torsdag"] = this.jt_recurinfo.OnThursday;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["fredag"] = this.jt_recurinfo.OnFriday;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["lordag"] = this.jt_recurinfo.OnSaturday;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["sondag"] = this.jt_recurinfo.OnSunday;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["dagnr"] = DBNull.Value;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["mnd"] = DBNull.Value;
                                }
                                else
                                {
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ukeimnd"] = DBNull.Value;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["mandag"] = DBNull.Value;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["tirsdag"] = DBNull.Value;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["onsdag"] = DBNull.Value;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["torsdag"] = DBNull.Value;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["fredag"] = DBNull.Value;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["lordag"] = DBNull.Value;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["sondag"] = DBNull.Value;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["dagnr"] = this.jt_recurinfo.DayNumber;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["mnd"] = DBNull.Value;
                                }
                                break;
                            case "Y":
                                // The yearly form stores the month instead of a periodicity.
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["perioditet"] = DBNull.Value;
                                this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["mnd"] = this.jt_recurinfo.Month;
                                string[] str = this.jt_recurinfo.RecurrenceInfo.Split(';');
                                if (str[1] != "None")
                                {
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ukeimnd"] = this.jt_recurinfo.WeekOfMonth;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["mandag"] = this.jt_recurinfo.OnMonday;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["tirsdag"] = this.jt_recurinfo.OnTuesday;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["onsdag"] = this.jt_recurinfo.OnWednesday;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["torsdag"] = this.jt_recurinfo.OnThursday;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["fredag"] = this.jt_recurinfo.OnFriday;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["lordag"] = this.jt_recurinfo.OnSaturday;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["sondag"] = this.jt_recurinfo.OnSunday;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["dagnr"] = DBNull.Value;
                                }
                                else
                                {
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ukeimnd"] = DBNull.Value;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["mandag"] = DBNull.Value;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["tirsdag"] = DBNull.Value;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["onsdag"] = DBNull.Value;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["torsdag"] = DBNull.Value;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["fredag"] = DBNull.Value;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["lordag"] = DBNull.Value;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["sondag"] = DBNull.Value;
                                    this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["dagnr"] = this.jt_recurinfo.DayNumber;
                                }
                                break;
                        }
                        this.dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0].EndEdit();
                    }
                    // Both branches open a transaction on formactiveconn right before base.Save.
                    // For a new specification b_newSpec is cleared only on success, so a failed
                    // save keeps treating the record as new.
                    if (this.b_newSpec)
                    {
                        if (b_fin)
                        {
                            this.formactiveconn.BeginTransaction();
                            b_fin = base.Save();
                            if (b_fin)
                            {
                                this.b_newSpec = false;
                            }
                            else
                            {
                                this.b_newSpec = true;
                            }
                        }
                    }
                    else
                    {
                        if (b_fin)
                        {
                            this.formactiveconn.BeginTransaction();
                            b_fin = base.Save();
                        }
                    }
                    // hent fields for å få med endring i jobbspesifikasjon ved save.

                    if (b_fin)
                    {
                        // After a successful save the editors are filled again from the saved
                        // rows.
                        this.SetFields();
                    }
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    b_fin = false;
                }
            }
            catch (cDBException dbex)
            {
                b_fin = false;
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception ex)
            {
                b_fin = false;
                cUserMessage.ExceptionHandling(ex);
            }
            return b_fin;
        }

        /// <summary>
        /// Metoden utfører validering av skjemadata før endret data overføres til databasen.
        /// Metoden overskriver basemetoden og kalles fra basemetodene CreateObject og UpdateObject.
        /// Dersom en valideringsfeil oppdages genereres et ValidateFormException som overføres til oppkalleren.
        /// </summary>
        /// <param name="s_event">Hvilken metode som påkaller validering (Save eller Delete)</param>
        /// <returns></returns>
        public override string ValidateForm(string s_event)
        {
            // Wraps base validation: a cValidateFormException is shown and its message replaces
            // "OK" as the result, and other exceptions go to ExceptionHandling.
            string s_fin = "OK";

            try
            {
                s_fin = base.ValidateForm(s_event);
            }
            catch (cValidateFormException aVFEx)
            {
                cUserMessage.ShowMessage(aVFEx.JTMessage);
                s_fin = aVFEx.JTMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {

            }

            return s_fin;
        }

        #endregion
        #region Button methods


        /// <summary>
        /// Saves, then disposes the parent control that holds the form.
        /// </summary>
        private void btn_save_Click(object sender, EventArgs e)
        {
            this.Save();
            this.Parent.Dispose();
        }

        /// <summary>
        /// Disposes the parent control without saving.
        /// </summary>
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.Parent.Dispose();
        }


        #endregion

        /// <summary>
        /// Handlers are detached while the panel still exists, then the data object is disposed,
        /// then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.ReleaseDetPanel();
            this.dbval_object.Dispose();

            base.Dispose(disposing);
        }

	}
}
