/*
 * Shows hour bookings, job-plan rows or department calendars from the database in a DevExpress
 * scheduler, and lets users filter, open, move, delete and book them, or exchange entries with an
 * Outlook calendar folder. The five-argument constructor picks the mode from its event name,
 * builds the resource table, statuses, labels and field mappings, and then loads a date window
 * into the shared DataSet ds_sch through GetResources. As the user scrolls, FetchAppointments
 * widens that window through longestFetchedInterval. Edits made in the scheduler pass
 * AllowedChange and are written back by SaveResources, which turns row changes into job saves and
 * table writes before the connection is committed. PerformEvent and CallMenuEvent route named
 * commands from the host and the context menu. The flags b_init, b_refresh and b_updatedata decide
 * which handlers react while code rewrites data.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO.IsolatedStorage;
using Microsoft.Win32;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.UI;
using DevExpress.XtraScheduler.Exchange;
using DevExpress.XtraScheduler.Outlook;
using DevExpress.XtraScheduler.Outlook.Interop;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using JTDBConn;
using WELDEBEX;
using JTUserMessage;
using JTWin32;
using JTLib;
using LanviZo;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex 
{
	/// <summary>
	/// One scheduler panel, either for a person or department calendar or for job planning. A
	/// control made with the parameterless constructor has only its layout. The data constructor
	/// sets ds_sch, activeconn, s_apptablename and the field mappings, and GetResources,
	/// SaveResources and the storage handlers rely on all of them.
	/// </summary>
	public class cJTScheduler : DevExpress.XtraEditors.XtraUserControl 
    {
        /// <summary>
        /// cbCancelingTypes is 1 for recurring and 2 for non-recurring. Its start value of 4 makes
        /// both properties false, so neither kind is cancelled by type alone.
        /// </summary>
        protected bool IsCancelForRecurring { get { return cbCancelingTypes == 1; } }
        protected bool IsCancelForNonRecurring { get { return cbCancelingTypes == 2; } }
        
        /// <summary>
        /// Builds the one-line text used in the sync log. Example: a normal appointment with
        /// subject "Meeting" gives "[Normal] Meeting". A null appointment gives "Null", so a log
        /// line can still be written when one side of a sync pair is missing.
        /// </summary>
        public static string FormatAppointmentString(Appointment apt)
        {
            if(apt == null) return "Null";
            return String.Format("[{0}] {1}", apt.Type, apt.Subject);
        }

        /// <summary>
        /// The Outlook counterpart of FormatAppointmentString. The bracket shows Recurring or
        /// NonRecurring, taken from IsRecurring, instead of an appointment type, so a log line can
        /// be read as "scheduler side" against "Outlook side".
        /// </summary>
        public static string FormatOutlookAppointmentString(_AppointmentItem olApt)
        {
            if (olApt == null)
                return "Null";
            string prefix = olApt.IsRecurring ? "Recurring" : "NonRecurring";
            return String.Format("[{0}] {1}", prefix, olApt.Subject);
        }

        /// <summary>
        /// Every sync log line is appended to the in-memory lbcLog list. Nothing in the
        /// synchronization methods reads it back, and it grows across runs until ClearLog empties
        /// it.
        /// </summary>
        private void AddToLog(string s)
        {
            lbcLog.Add(s);
        }

        private void SuspendLog()
        {
        }

        private void ResumeLog()
        {
        }

        private void ClearLog()
        {
            lbcLog.Clear();
        }

        /// <summary>
        /// Writes the timestamped start line for one sync run. Both sync methods call it after the
        /// synchronizer is configured and before Synchronize, so the start line always comes before
        /// the per-item lines of that run.
        /// </summary>
        private void BeforeSynchronization(int objectCount)
        {
            AddToLog(string.Format("{0} - Start synchronization with '{1}' calendar...", DateTime.Now.ToLongTimeString(), "Calendarname"));
            // Lets the form paint the start line before the synchronization blocks the UI thread.
            System.Windows.Forms.Application.DoEvents();

            SuspendLog();
        }

        /// <summary>
        /// Both sync methods call this from their finally block. The completion line and the
        /// 60-dash separator are therefore written even when Synchronize throws, and each run in
        /// lbcLog ends with the separator.
        /// </summary>
        private void AfterSynchronization()
        {
            AddToLog(string.Format("{0} - Synchronization complete!", DateTime.Now.ToLongTimeString()));
            AddToLog(new string('-', 60));

            ResumeLog();
        }


        /// <summary>
        /// The cast assumes Outlook event args. That holds here because both synchronizers come
        /// from CreateOutlookExportSynchronizer or CreateOutlookImportSynchronizer. Example result:
        /// "Trying to Create: apt=[Normal] Meeting, olApt=Null ...".
        /// </summary>
        private string CreateSyncronizationLogString(
            AppointmentSynchronizingEventArgs e)
        {
            OutlookAppointmentSynchronizingEventArgs oee = (OutlookAppointmentSynchronizingEventArgs)e;
            return string.Format("Trying to {0}: apt={1}, olApt={2} ...", oee.Operation.ToString(), FormatAppointmentString(oee.Appointment), FormatOutlookAppointmentString(oee.OutlookAppointment));
        }

        /// <summary>
        /// Finds the Outlook folder name for the current person, read from the INTERN company row
        /// in t146person. The result counts only when exactly one row matches. With zero or several
        /// rows the method returns an empty string, the same as after a database error.
        /// </summary>
        private string JTCalendarFolderName()
        {
            string s_res = "OK";
            string s_mailbox = "";
            try
            {
                DataSet ds_mb = new DataSet();
                // Reads the user's Outlook mailbox. Any failure returns an empty folder name.
                s_res = activeconn.GetDataSet(ref ds_mb, "t146person", "select mailbox from t146person where person_k = '" + SqlText(cStartData.MyPersonCode) + "' and firma_k = 'INTERN'");
                if (s_res != "OK") { throw new cDBException(s_res); }
                // A person code that matches more than one INTERN row is treated like no match,
                // and the folder name stays empty.
                if (ds_mb.Tables[0].Rows.Count == 1)
                {
                    s_mailbox = ds_mb.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (cDBException) { }
            catch(Exception) { }
            return s_mailbox;
        }

        /// <summary>
        /// Pushes the scheduler's appointments into the user's Outlook calendar folder. Both
        /// handlers are attached before Synchronize, so every item first passes the cancel rules in
        /// synchronizer_AppointmentSynchronizing and is then logged on success.
        /// </summary>
        private void SynchronizeExportOutlook()
        {
            // Appointments are matched to Outlook items through the outlookentryid column.
            AppointmentExportSynchronizer synchronizer = schedulerStorage1.CreateOutlookExportSynchronizer();
            ((ISupportCalendarFolders)synchronizer).CalendarFolderName = JTCalendarFolderName();
            synchronizer.ForeignIdFieldName = "outlookentryid";
            synchronizer.AppointmentSynchronizing += new DevExpress.XtraScheduler.AppointmentSynchronizingEventHandler(synchronizer_AppointmentSynchronizing);
            synchronizer.AppointmentSynchronized += new DevExpress.XtraScheduler.AppointmentSynchronizedEventHandler(synchronizer_AppointmentSynchronized);
            // The current cursor is saved so the finally block can put it back after a failure as
            // well as after a normal run.
            Cursor prevCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            BeforeSynchronization(synchronizer.SourceObjectCount);
            try
            {
                synchronizer.Synchronize();
            }
            finally
            {
                AfterSynchronization();
                Cursor.Current = prevCursor;
            }
        }

        /// <summary>
        /// Mirror of SynchronizeExportOutlook in the other direction. Outlook items are read into
        /// schedulerStorage1 and, through its mappings, into the bound appointment table of ds_sch.
        /// The same folder lookup, foreign-id column and handlers are used, so imports face the
        /// same subject, type and operation rules as exports.
        /// </summary>
        private void SynchronizeImportOutlook()
        {
            AppointmentImportSynchronizer synchronizer = schedulerStorage1.CreateOutlookImportSynchronizer();
            ((ISupportCalendarFolders)synchronizer).CalendarFolderName = JTCalendarFolderName();
            // Matching uses outlookentryid, the same column the export uses, so one row keeps its
            // link to one Outlook item in both directions.
            synchronizer.ForeignIdFieldName = "outlookentryid";
            synchronizer.AppointmentSynchronizing += new DevExpress.XtraScheduler.AppointmentSynchronizingEventHandler(synchronizer_AppointmentSynchronizing);
            synchronizer.AppointmentSynchronized += new DevExpress.XtraScheduler.AppointmentSynchronizedEventHandler(synchronizer_AppointmentSynchronized);
            Cursor prevCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            BeforeSynchronization(synchronizer.SourceObjectCount);
            try
            {
                synchronizer.Synchronize();
            }
            finally
            {
                AfterSynchronization();
                Cursor.Current = prevCursor;
            }

        }

        /// <summary>
        /// Decides for each item whether the sync may go ahead. The attempt is logged first, then
        /// the type and subject rule runs, then the rule for the operation. The first rule that
        /// cancels returns at once, so later rules and their log lines do not run for that item.
        /// </summary>
        private void synchronizer_AppointmentSynchronizing(object sender, DevExpress.XtraScheduler.AppointmentSynchronizingEventArgs e)
        {
            OutlookAppointmentSynchronizingEventArgs eo = (OutlookAppointmentSynchronizingEventArgs)e;

            AddToLog(CreateSyncronizationLogString(eo));

            Appointment apt = e.Appointment;
            bool instanceIsCanceled =false;

            // When e.Appointment is null, the type and subject checks are skipped, and only the
            // operation rules below can cancel the item.
            if(apt != null)
            {
                // Only appointments whose subject is exactly this text get past here. Every other
                // appointment is cancelled, whatever the recurring flags say.
                instanceIsCanceled = apt.IsRecurring ? IsCancelForRecurring : IsCancelForNonRecurring;
           
                if(apt.Subject != "Månedlig forebyggende vedlikehold")
                    instanceIsCanceled = true;
            }
            
            if (instanceIsCanceled)
            {
                e.Cancel = true;
                AddToLog("Cancelled because of the appointment type");
                return;
            }
            // With the default flags (creating allowed, deleting blocked, replacing kept), a
            // Delete is cancelled here, while Create and Replace go through unchanged.
            switch (e.Operation)
            {
                case SynchronizeOperation.Create:
                    if (chkDontCreateNew)
                    {
                        AddToLog("Cancelled because of the 'DontCreateNew' rule");
                        e.Cancel = true;
                        return;
                    }
                    break;
                case SynchronizeOperation.Delete:
                    if (chkDontDeleteExisting)
                    {
                        AddToLog("Cancelled because of the 'DontDeleteExisting' rule");
                        e.Cancel = true;
                        return;
                    }
                    break;
                case SynchronizeOperation.Replace:
                    // The switch has already passed the Delete case, so an operation changed from
                    // Replace to Delete here is not stopped by chkDontDeleteExisting, even with
                    // that flag at its default true.
                    if (chkDeleteInsteadReplace)
                    {
                        e.Operation = SynchronizeOperation.Delete;
                        AddToLog("Synchronization operation has been changed from 'Replace' to 'Delete' because of the DeleteInsteadReplace rule");
                    }
                    break;
            }
        }

        /// <summary>
        /// Called once for each item the synchronizer has written. It uses the same formatting as
        /// the attempt line, so each success can be paired with its "Trying to" line in lbcLog.
        /// </summary>
        void synchronizer_AppointmentSynchronized(object sender, DevExpress.XtraScheduler.AppointmentSynchronizedEventArgs e)
        {
            AddToLog(string.Format("Successfully synchronized: {0}", FormatAppointmentString(e.Appointment)));
       }

        /// <summary>
        /// Chooser mode. Mouse-up, double-click and the DeleteResource command act only when this
        /// is true and a jtresselected handler is attached. LOVView sets it.
        /// </summary>
        private bool b_lovview = false;
        /// <summary>
        /// While this is false, AppointmentChanging, AppointmentDeleting and the two save handlers
        /// do nothing. CallMenuEvent clears it while it rewrites appointment fields itself, so
        /// those writes are neither checked nor saved as user edits.
        /// </summary>
        private bool b_updatedata = true;
        /// <summary>
        /// True from construction until the first Paint, and again while PerformEvent,
        /// ContextMenuStrip_ItemClicked and AddCallingJobInfo change many items. During those
        /// phases the filter ItemCheck handlers and FetchAppointments ignore changes.
        /// </summary>
        private bool b_init=true;
        /// <summary>
        /// True only for the length of PerformEvent. FetchAppointments also checks it, so a command
        /// that changes the view does not start an incremental load of its own.
        /// </summary>
        private bool b_refresh = false;
        /// <summary>
        /// When true, AllowedChange and CheckDeleteAppointment refuse every change before any other
        /// rule is looked at.
        /// </summary>
        private bool b_readonly = false;
        /// <summary>
        /// Set by the constructor when the user lacks the move-job right. AllowedChange then
        /// refuses changes to job (J) and plan (JS) entries.
        /// </summary>
        private bool b_readjobsonly = false;
        /// <summary>
        /// Resource id of the current user's own row: a person objectid in person mode, or the
        /// department indeks in department mode. It stays 0 when no row matches, and then only
        /// entries on resource 0 count as the user's own.
        /// </summary>
        private int i_myresourceid = 0;
        /// <summary>
        /// Set by the constructor from a system parameter. When true, the person views read from
        /// personkalender instead of the plain t219person_timer select.
        /// </summary>
        private bool b_showansvutfjobs = false;
        /// <summary>
        /// Controls whether GetResources shows the loading dialog. The constructor turns it off for
        /// the "My" view.
        /// </summary>
        private bool b_showwait = true;
        private System.ComponentModel.IContainer components = null;
        private bool dependenciesfetched = false;
        /// <summary>
        /// Together with b_updatedata, this gates the automatic SaveResources and commit in
        /// AppointmentsChanged and AppointmentsDeleted.
        /// </summary>
        private bool b_savechanges = true;
        /// <summary>
        /// Static, so the value is shared by every instance. It decides how wide the first load
        /// window is for the MyMonth view (see the constructor).
        /// </summary>
        public static bool b_mycalfetchonstart = false;

        // Adding Outlook specific things:
        ArrayList lbcLog = new ArrayList();
        int cbCancelingTypes = 4;
        /// <summary>
        /// Outlook sync rules. With these defaults, deletions are cancelled, creations are allowed
        /// and replacements stay replacements.
        /// </summary>
        bool chkDontDeleteExisting = true;
        bool chkDontCreateNew = false;
        bool chkDeleteInsteadReplace = false;

        /// <summary>
        /// Connection used for queries, saves and commits in this class. It is assigned only in the
        /// data constructor, so a control made with the parameterless constructor has none.
        /// </summary>
        private cDBConn activeconn;
        /// <summary>
        /// Object id of the node last handed to a cJTEvent. newevent_jteventfinished reloads this
        /// object on NodeUpdated. Menu-driven events set it to null first, so the event's own node
        /// is used instead.
        /// </summary>
        private string s_eventobject;
        /// <summary>
        /// Mode name from the constructor: ShowResources, FindResources, ShowJobs or another value.
        /// It chooses the appointment table, the mappings, how entries are classified and which
        /// change rules apply.
        /// </summary>
        private string s_resplantype;
        /// <summary>
        /// Resource filter kind, such as My, MyMonth, DEPARTMENT, PERSCAT or AVDJOBS. It is split
        /// from the constructor parameter, chosen by the user, or set by a ShowResources command.
        /// </summary>
        private string s_resparam1;
        /// <summary>
        /// Value for the filter kind. "%" means all. An empty value leaves the person filters
        /// unrestricted and adds no condition for AVDJOBS.
        /// </summary>
        private string s_resparam2;
        /// <summary>
        /// Object id of the calling job when the control is opened from a job. It turns a selection
        /// into a booking on that job and enables the DeleteResource menu item.
        /// </summary>
        private string s_fromobjid;
        private string s_selectedobject;
        private string s_selecteddep;
        /// <summary>
        /// AVD or PERS, set by AddResourceTable. AddStatuses uses it as the category when it reads
        /// resstatuses.
        /// </summary>
        private string s_resourcetype;
        private cJTGetDataLists getdlists;
        /// <summary>
        /// Date window already loaded into ds_sch. Incremental GetResources calls query only the
        /// parts outside it and then widen it. Full reloads use its bounds as the range.
        /// </summary>
        private DevExpress.XtraScheduler.TimeInterval longestFetchedInterval;
        /// <summary>
        /// Writes t219person_timer updates, inserts and deletes. It is created only in the two
        /// resource modes.
        /// </summary>
        private cRelTables o_rel;
        /// <summary>
        /// Shared DataSet that holds the appointment table, the resource table and, in job mode,
        /// t231jobb_rel. The scheduler storage binds appointments and resources to it, so row
        /// changes and appointment changes are the same data.
        /// </summary>
        private System.Data.DataSet ds_sch;
        private cNodeType activenode;
        private DevExpress.XtraEditors.RadioGroup chg_view;
        private DevExpress.XtraEditors.RadioGroup chg_grp;
        /// <summary>
        /// Keys are label ids. A key in the table means appointments with that label are hidden.
        /// </summary>
        private System.Collections.Hashtable ht_labelfilter;
        private System.Collections.Hashtable ht_statusfilter;
        private DevExpress.XtraScheduler.SchedulerControl schedulerControl1;
        private DevExpress.XtraScheduler.SchedulerStorage schedulerStorage1;
        private DevExpress.XtraScheduler.UI.ResourcesCheckedListBoxControl resourcesCheckedListBoxControl1;
        private DevExpress.XtraEditors.CheckedListBoxControl label_filter;
        private DevExpress.XtraEditors.CheckedListBoxControl status_filter;
        private DevExpress.XtraEditors.CheckedListBoxControl perskat_filter;
        private cJTLabel lab_chooseperskat;
        private cJTLabel lab_chooselabel;
        private cJTLabel lab_choosefrom;
        private cJTPanelControl pan_filter;
        private cJTPanelControl pan_choose;
        /// <summary>
        /// Area list in the left panel. It stays null until AddJobFilter runs, and SetSearchWhere
        /// checks for that before it adds an area condition.
        /// </summary>
        private DevExpress.XtraEditors.CheckedListBoxControl chl_omr;
        private cJTSplitContainerControl splmain1;
        private cJTTextEdit txb_search1;
        private cJTMemoEdit lab_res;
        /// <summary>
        /// Hours grid for the calling job. Only AddCallingJobInfo creates it, so
        /// btn_savehours_Click is reachable only after that.
        /// </summary>
        private cJTDetailGridControl det_grid;
        private cRelTables oRelTables;
        /// <summary>
        /// Hours of the calling job, separate from ds_sch. GetHoursForJob does nothing while this
        /// is null.
        /// </summary>
        private System.Data.DataSet ds_hours;

		/// <summary>
		/// Builds only the layout. Data, mappings and event wiring come from the five-argument
		/// constructor, which calls this constructor first.
		/// </summary>
		public cJTScheduler() 
        {
            InitializeComponent();
		}

        /// <summary>
        /// Passes straight through to the scheduler. Unlike the ChangeCalViewType command, it does
        /// not move the chg_view radio group.
        /// </summary>
        public DevExpress.XtraScheduler.SchedulerViewType CurrentView
        {
            get { return this.schedulerControl1.ActiveViewType; }
            set { this.schedulerControl1.ActiveViewType = value; }
        }

        #region Egen eventhandler
        /// <summary>
        /// Hendulser for user-defined events from scheduler
        /// </summary>

        public event System.EventHandler jtresselected;
        /// <summary>
        /// Turns on chooser mode; see b_lovview for what it enables.
        /// </summary>
        public bool LOVView { get { return b_lovview; } set { b_lovview = value; } }

        public struct JobMoveInfo { public string ObjectID; public string ResID; public int DaysMoved; }
        #endregion

        /// <summary>
        /// Disposing the designer container also disposes schedulerStorage1, because the storage
        /// was created with this container.
        /// </summary>
        protected override void Dispose(bool disposing) 
        {
			if (disposing) 
            {
			    if (components != null)
                {
				    components.Dispose();
			    }
            }
		    base.Dispose(disposing);
		}

        /// <summary>
        /// Builds the fixed layout. A splitter holds the scheduler and a 300-pixel filter panel on
        /// its right side and pan_choose on its left. The left side stays hidden, with the splitter
        /// at 0, until a mode shows it. Labels and person categories share the same place in the
        /// filter panel; person categories start hidden, and FindResources swaps them in.
        /// ContextMenuStrip_ItemClicked tells the lists apart by comparing the menu Name with the
        /// strings given here.
        /// </summary>
        private void InitializeComponent() 
        {
            this.components = new System.ComponentModel.Container();
            TimeRuler timeRuler1 = new TimeRuler();
            TimeRuler timeRuler2 = new TimeRuler();
            this.schedulerControl1 = new DevExpress.XtraScheduler.SchedulerControl();
            this.schedulerStorage1 = new DevExpress.XtraScheduler.SchedulerStorage(this.components);
            this.resourcesCheckedListBoxControl1 = new DevExpress.XtraScheduler.UI.ResourcesCheckedListBoxControl();
            ((System.ComponentModel.ISupportInitialize)(this.schedulerControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.schedulerStorage1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.resourcesCheckedListBoxControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // schedulerControl1
            // 
            this.schedulerControl1.Location = new System.Drawing.Point(38, 42);
            this.schedulerControl1.Name = "schedulerControl1";
            this.schedulerControl1.Size = new System.Drawing.Size(567, 535);
            this.schedulerControl1.Storage = this.schedulerStorage1;
            this.schedulerControl1.TabIndex = 0;
            this.schedulerControl1.Text = "schedulerControl1";
            this.schedulerControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.schedulerControl1.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.schedulerControl1.DayView.NavigationButtonVisibility = DevExpress.XtraScheduler.NavigationButtonVisibility.Never;
            this.schedulerControl1.Views.DayView.TimeRulers.Add(timeRuler1);
            this.schedulerControl1.Views.WorkWeekView.TimeRulers.Add(timeRuler2);
            
            this.splmain1 = new cJTSplitContainerControl();
            this.splmain1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splmain1.SplitterPosition = 0;
            cJTLabel lab_searchjobs = new cJTLabel();
            lab_searchjobs.Location = new System.Drawing.Point(10, 10);
            lab_searchjobs.Width = 175;
            lab_searchjobs.Text = cJTApplicationText.GetUserMessage("ChooseRes");

            this.resourcesCheckedListBoxControl1.CheckOnClick = true;
            this.resourcesCheckedListBoxControl1.ItemHeight = 16;
            this.resourcesCheckedListBoxControl1.Location = new System.Drawing.Point(10, 30);
            this.resourcesCheckedListBoxControl1.Name = "resourcesCheckedListBoxControl1";
            this.resourcesCheckedListBoxControl1.SchedulerControl = this.schedulerControl1;
            this.resourcesCheckedListBoxControl1.Size = new System.Drawing.Size(275, 200);
            resourcesCheckedListBoxControl1.ContextMenuStrip = new cJTSelectAllMenu("res");
            resourcesCheckedListBoxControl1.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.ContextMenuStrip_ItemClicked);

            pan_choose = new cJTPanelControl();
            pan_choose.Dock = System.Windows.Forms.DockStyle.Fill;
            pan_choose.Width = 300;
            pan_choose.Visible = false;

            pan_filter = new cJTPanelControl();
            pan_filter.Dock = System.Windows.Forms.DockStyle.Right;
            pan_filter.Width = 300;

            pan_filter.Controls.Add(lab_searchjobs);
            pan_filter.Controls.Add(resourcesCheckedListBoxControl1);

            this.lab_chooselabel = new cJTLabel();
            this.lab_chooselabel.Location = new System.Drawing.Point(10, 240);
            this.lab_chooselabel.Text = cJTApplicationText.GetUserMessage("ChooseStatus");
            this.lab_chooselabel.Width = 275;
            this.pan_filter.Controls.Add(lab_chooselabel);

            this.ht_labelfilter = new System.Collections.Hashtable();
            this.label_filter = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.label_filter.ContextMenuStrip = new cJTSelectAllMenu("label_filter");
            this.label_filter.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.ContextMenuStrip_ItemClicked);
            this.label_filter.CheckOnClick = true;
            this.label_filter.Location = new System.Drawing.Point(10, 260);
            this.label_filter.Size = new System.Drawing.Size(275, 300);
            this.label_filter.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.label_filter_ItemCheck);
            this.pan_filter.Controls.Add(this.label_filter);

            this.lab_choosefrom = new cJTLabel();
            this.lab_choosefrom.Location = new System.Drawing.Point(10, 570);
            this.lab_choosefrom.Text = cJTApplicationText.GetUserMessage("ChooseFrom");
            this.lab_choosefrom.Width = 275;
            this.pan_filter.Controls.Add(lab_choosefrom);

            this.ht_statusfilter = new System.Collections.Hashtable();
            this.status_filter = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.status_filter.ContextMenuStrip = new cJTSelectAllMenu("status_filter");
            this.status_filter.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.ContextMenuStrip_ItemClicked);
            this.status_filter.CheckOnClick = true;
            this.status_filter.Location = new System.Drawing.Point(10, 590);
            this.status_filter.Size = new System.Drawing.Size(275, 150);
            this.status_filter.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.status_filter_ItemCheck);
            this.pan_filter.Controls.Add(this.status_filter);

            this.lab_chooseperskat = new cJTLabel();
            this.lab_chooseperskat.Location = new System.Drawing.Point(10, 240);
            this.lab_chooseperskat.Text = cJTApplicationText.GetUserMessage("MChoosePersCat");
            this.lab_chooseperskat.Width = 275;
            this.lab_chooseperskat.Visible = false;
            this.pan_filter.Controls.Add(this.lab_chooseperskat);

            this.perskat_filter = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.perskat_filter.ContextMenuStrip = new cJTSelectAllMenu("perskat_filter");
            this.perskat_filter.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.ContextMenuStrip_ItemClicked);
            this.perskat_filter.CheckOnClick = true;
            this.perskat_filter.Location = new System.Drawing.Point(10, 260);
            this.perskat_filter.Size = new System.Drawing.Size(275, 300);
            this.perskat_filter.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.perskat_filter_ItemCheck);
            this.perskat_filter.Visible = false;
            this.pan_filter.Controls.Add(this.perskat_filter);

            cJTLabel lab_chooseviewtype = new cJTLabel();
            lab_chooseviewtype.Location = new System.Drawing.Point(10, 750);
            lab_chooseviewtype.Text = cJTApplicationText.GetUserMessage("ChooseViewType");
            lab_chooseviewtype.Width = 275;

            chg_view = new DevExpress.XtraEditors.RadioGroup();
            chg_view.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("Day", cJTApplicationText.GetMenuText("CalDayView")));
            chg_view.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("WorkWeek", cJTApplicationText.GetMenuText("CalWorkWeekView")));
            chg_view.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("Week", cJTApplicationText.GetMenuText("CalWeekView")));
            chg_view.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("Month", cJTApplicationText.GetMenuText("CalMonthView")));
            chg_view.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("Timeline", cJTApplicationText.GetMenuText("CalTimelineView")));
            chg_view.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("Gantt", cJTApplicationText.GetMenuText("CalGanttView")));

            chg_view.Location = new System.Drawing.Point(10, 770);
            chg_view.Size = new System.Drawing.Size(275, 70);
            chg_view.EditValueChanged += new System.EventHandler(this.chg_view_EditValueChanged);
            pan_filter.Controls.Add(lab_chooseviewtype);
            pan_filter.Controls.Add(chg_view);

            cJTLabel lab_choosegrp = new cJTLabel();
            lab_choosegrp.Location = new System.Drawing.Point(10, 850);
            lab_choosegrp.Text = cJTApplicationText.GetUserMessage("ChooseCalGrp");
            lab_choosegrp.Width = 275;
            
            chg_grp = new DevExpress.XtraEditors.RadioGroup();
            chg_grp.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("Resource", cJTApplicationText.GetMenuText("PERSON")));
            chg_grp.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("Date", cJTApplicationText.GetMenuText("DATO")));
            chg_grp.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("None", cJTApplicationText.GetMenuText("NOTYPE")));
            chg_grp.Location = new System.Drawing.Point(10, 870);
            chg_grp.Size = new System.Drawing.Size(275, 40);
            chg_grp.EditValue = "Resource";
            chg_grp.EditValueChanged += new System.EventHandler(this.chg_grp_EditValueChanged);
            pan_filter.Controls.Add(lab_choosegrp);
            pan_filter.Controls.Add(chg_grp);

            cJTButton b = new cJTButton();
            b.Location = new System.Drawing.Point(10, 920);
            b.Size = new System.Drawing.Size(100, 30);
            b.Text = cJTApplicationText.GetUserMessage("MPrint");
            b.Click += new System.EventHandler(this.btn_print_Click);
            pan_filter.Controls.Add(b);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.schedulerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splmain1.Panel2.Controls.Add(this.schedulerControl1);
            this.splmain1.Panel2.Controls.Add(this.pan_filter);

            this.splmain1.Panel1.Controls.Add(this.pan_choose);
            this.Controls.Add(this.splmain1);

            this.Name = "cJTScheduler";
            this.Size = new System.Drawing.Size(644, 614);
            ((System.ComponentModel.ISupportInitialize)(this.schedulerControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.schedulerStorage1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.resourcesCheckedListBoxControl1)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Opens the print options dialog. Print below opens the preview instead.
        /// </summary>
        private void btn_print_Click(object sender, System.EventArgs e)
        {
            this.schedulerControl1.ShowPrintOptionsForm();
        }

        /// <summary>
        /// Checks or unchecks every person whose pers_kat equals s_val, then refreshes the storage
        /// so the view redraws for the new set of resources. Example: with person categories [A, B,
        /// A], TogglePersKat("A", false) unchecks items 0 and 2 and leaves item 1 as it is.
        /// </summary>
        private void TogglePersKat(string s_val, bool b_onoff)
        {
            // Row i of t146person is taken to be item i of the resource list, so both must keep
            // the same order.
            for (int i = 0; i < ds_sch.Tables["t146person"].Rows.Count; i++)
            {
                if (ds_sch.Tables["t146person"].Rows[i]["pers_kat"].ToString() == s_val)
                {
                    this.resourcesCheckedListBoxControl1.SetItemChecked(i, b_onoff);
                }
            }
            this.schedulerStorage1.RefreshData();
        }

        #region Diverse events på schedulerkontrollen
        /// <summary>
        /// Ignored while b_init is set, so categories that AddResources or AddCallingJobInfo add or
        /// check do not toggle people a second time.
        /// </summary>
        private void perskat_filter_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            if (!b_init)
            {
                string s_val = ((DevExpress.XtraEditors.Controls.ListBoxItem)this.perskat_filter.Items[e.Index]).Value.ToString();
                TogglePersKat(s_val, e.State == System.Windows.Forms.CheckState.Checked);
            }
        }

        /// <summary>
        /// Sent through PerformEvent, so a group change takes the same path as the host's commands.
        /// Before the first paint, EditValue changes made by the constructor are ignored here.
        /// </summary>
        private void chg_grp_EditValueChanged(object sender, System.EventArgs e)
        {
            if (!b_init)
            {
                if (chg_grp.EditValue != null)
                {
                    PerformEvent(new cJTEventArgs("ChangeGroupBy", chg_grp.EditValue.ToString()));
                }
            }
        }

        /// <summary>
        /// This handler has no b_init check, so it also acts on view values that the constructor
        /// assigns, and sends them through PerformEvent.
        /// </summary>
        private void chg_view_EditValueChanged(object sender, System.EventArgs e)
        {
            if (chg_view.EditValue != null)
            {
                PerformEvent(new cJTEventArgs("ChangeCalViewType", chg_view.EditValue.ToString()));
            }
        }

        private void combo_view_EditValueChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Adds or removes e.Index in the hidden set. The index equals the status id because
        /// AddStatuses gives items the values 0, 1, 2 … in the same order as the Statuses
        /// collection. Example: unchecking the third status adds key 2, and FilterAppointment then
        /// hides appointments with StatusId 2.
        /// </summary>
        private void status_filter_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
                if (!b_init)
                {
                    if (e.State == CheckState.Checked)
                    {
                        // ht_statusfilter holds the indices of unchecked statuses, so it lists the
                        // hidden ones. Checking an item removes its index.
                        if (this.ht_statusfilter.ContainsKey(e.Index))
                        {
                            this.ht_statusfilter.Remove(e.Index);
                        }
                    }
                    else
                    {
                        if (!this.ht_statusfilter.ContainsKey(e.Index))
                        {
                            this.ht_statusfilter.Add(e.Index, e.Index);
                        }
                    }
                    this.schedulerStorage1.RefreshData();
                }
        }

        /// <summary>
        /// Same bookkeeping as the status filter. Here e.Index equals the label id, because
        /// AddLabels numbers the items in the same order as the Labels collection.
        /// </summary>
        private void label_filter_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
                if (!b_init)
                {
                    if (e.State == CheckState.Checked)
                    {
                        // ht_labelfilter holds the hidden label indices, the ones whose items are
                        // unchecked.
                        if (this.ht_labelfilter.ContainsKey(e.Index))
                        {
                            this.ht_labelfilter.Remove(e.Index);
                        }
                    }
                    else
                    {
                        if (!this.ht_labelfilter.ContainsKey(e.Index))
                        {
                            this.ht_labelfilter.Add(e.Index, e.Index);
                        }
                    }
                    this.schedulerStorage1.RefreshData();
                }
        }
        #endregion

        #region Hente data
        /// <summary>
        /// Builds and runs one appointment query into the s_apptablename table of ds_sch. Callers
        /// that want a fresh table clear it first. Errors are returned as message text instead of
        /// being thrown, and only "OK" means success.
        /// </summary>
        private string GetResourceDataSet(cDBConn conn, string s_select, string s_obj, string s_wheredates, string s_whereothers)
        {
            string s_res = "OK";

            try
            {
                string sqlstatement = "";
                string s_where = s_wheredates;
                string s_order = " order by 1, 2, 3, 4";
                // Job-plan rows store their dates in forfdato and ferdig_dato, so the generic
                // names in the date clause are rewritten. Example: "to_char(startdate,'J')"
                // becomes "to_char(forfdato,'J')", and "enddate" becomes "ferdig_dato".
                if (s_resplantype == "ShowJobs")
                {
                    s_where = s_where.Replace("startdate", "forfdato");
                    s_where = s_where.Replace("enddate", "ferdig_dato");
                }
                // With an object id the query is narrowed to that object, as UpdateForOneObject
                // needs. s_whereothers must be empty or begin with " and ", which SetSearchWhere
                // keeps to, so it can follow the date clause directly.
                if (s_obj != null)
                {
                    sqlstatement = s_select + " where objectid = " + s_obj + " and " + s_where + s_whereothers + s_order;
                }
                else
                {
                    sqlstatement = s_select + " where " + s_where + s_whereothers + s_order;
                }
                s_res = conn.GetDataSet(ref ds_sch,
                    s_apptablename, sqlstatement);
                if (s_res != "OK") { throw new cDBException(s_res); }
            }
            catch (cDBException e)
            {
                s_res = e.JTMessage;
            }
            catch (System.Exception e)
            {
                s_res = e.Message;
            }
            return s_res;
        }

        /// <summary>
        /// Same as the overload below, using the control's own connection.
        /// </summary>
        public void GetResources(System.DateTime start, System.DateTime end, string s_obj, bool b_allintervall)
        {
            GetResources(start, end, s_obj, b_allintervall, activeconn);
        }

        /// <summary>
        /// Loads appointments for the days from start up to end, with end excluded, into ds_sch.
        /// With b_allintervall the whole range is queried as given. Otherwise only the parts before
        /// and after longestFetchedInterval are queried, and the cache is widened. Errors are shown
        /// to the user, not returned.
        /// </summary>
        public void GetResources(System.DateTime start, System.DateTime end, string s_obj, bool b_allintervall, cDBConn conn)
        {
            // The wait form is created even when b_showwait is false, so the finally block can
            // close it in every case.
            JTWaitForm jtwf = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));

            string s_res = "OK";

            try
            {
                if (b_showwait)
                {
                    jtwf.Show();
                    jtwf.Refresh();
                }

                string s_where = "";

                if (b_allintervall)
                {
                    // The 'J' (Julian day) conversions compare whole days and ignore the time of
                    // day. A row matches if it starts or ends on or after the start day, and
                    // starts before the end day. The end day is exclusive.
                    s_where = " (to_number(to_char(startdate,'J')) >= to_number(to_char(to_date('" + start.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) or to_number(to_char(enddate,'J')) >= to_number(to_char(to_date('" + start.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J'))) and to_number(to_char(startdate,'J')) < to_number(to_char(to_date('" + end.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J'))";
 
                    s_res = this.GetResourceDataSet(conn, this.s_resselect, s_obj, s_where, this.s_searchwhere);
                    if (s_res != "OK") { throw new cDBException(s_res); }
                }
                else
                {
                    // Extends the cached range backwards. Only rows lying wholly before the cached
                    // start are fetched, so rows already in ds_sch are not loaded twice.
                    if (start.Date < longestFetchedInterval.Start.Date)
                    {
                        s_where = " (to_number(to_char(startdate,'J')) >= to_number(to_char(to_date('" + start.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) or to_number(to_char(enddate,'J')) >= to_number(to_char(to_date('" + start.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J'))) and (to_number(to_char(startdate,'J')) < to_number(to_char(to_date('" + longestFetchedInterval.Start.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) and to_number(to_char(enddate,'J')) < to_number(to_char(to_date('" + longestFetchedInterval.Start.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')))";

                        s_res = this.GetResourceDataSet(conn, this.s_resselect, s_obj, s_where, this.s_searchwhere);
                        if (s_res != "OK") { throw new cDBException(s_res); }

                        TimeSpan origspan = longestFetchedInterval.Duration;
                        // Example: cached 10th–40th (30 days), request from the 1st. The new span
                        // is 9 days, so the cache becomes the 1st with 39 days.
                        TimeSpan newspan = new TimeInterval(start.Date, longestFetchedInterval.Start.Date).Duration;
                        TimeSpan fullspan = origspan.Add(newspan);
                        longestFetchedInterval.Start = start;
                        longestFetchedInterval.Duration = fullspan;
                    }
                    if (end.Date > longestFetchedInterval.End.Date)
                    {
                        // Extends the cached range forwards. Rows must start and end on or after
                        // the cached end, which keeps rows already loaded out of the result.
                        s_where = " (to_number(to_char(startdate,'J')) >= to_number(to_char(to_date('" + longestFetchedInterval.End.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) and to_number(to_char(enddate,'J')) >= to_number(to_char(to_date('" + longestFetchedInterval.End.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J'))) and to_number(to_char(startdate,'J')) < to_number(to_char(to_date('" + end.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J'))";

                        // Example: the cache ends on the 40th and the request runs to the 50th.
                        // Rows that start and end on or after the 40th and start before the 50th
                        // are loaded, and the cache end becomes the 50th.
                        s_res = this.GetResourceDataSet(conn, this.s_resselect, s_obj, s_where, this.s_searchwhere);
                        if (s_res != "OK") { throw new cDBException(s_res); }
                        // When one call extends both sides, the Start branch above has already
                        // moved the start, so after this line the window covers both extensions.
                        longestFetchedInterval.End = end;                       
                    }   
                }
            

            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);

            }
            catch (System.Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            finally
            {
                jtwf.Close();
            }
        }
        #endregion

        #region Events som kan utføres
        /// <summary>
        /// Routes a named command to view, grouping, Outlook sync, reloads or job events. Any type
        /// it does not know is passed on to cJTEvent with the node of the first selected
        /// appointment, so job commands from the host work without a case here.
        /// </summary>
        public void PerformEvent(EventArgs e)
        {
            // b_init and b_refresh stay true for the whole event. This keeps filter ItemCheck
            // handlers and FetchAppointments from reacting to the changes made here. Both are
            // reset at the end.
            b_init = true;
            b_refresh = true;
            // Callers must pass cJTEventArgs; the cast throws for any other EventArgs.
            cJTEventArgs ja = (cJTEventArgs)e;
            string s_eventtype = ja.EventType;
            string s_param = ja.EventParameter;
            // A type such as "JobEvent_Plan" is split into type "JobEvent" and parameter "Plan".
            // The text after the first "_" replaces EventParameter.
            int i_pos = ja.EventType.IndexOf("_");
            if (i_pos > 0)
            {
                s_eventtype = ja.EventType.Substring(0, i_pos);
                s_param = ja.EventType.Substring(i_pos+1);
            }
            // Only types longer than 12 characters that begin with "ResourcePlan" get here. The
            // prefix and the one character after it are removed.
            if (s_eventtype.Length > 12 && s_eventtype.Substring(0,12) == "ResourcePlan")
            {
                // Example: "ResourcePlanRegMyResUse" becomes "RegMyResUse".
                // "ResourcePlan_RegMyResUse" was already split at "_" above into the 12-character
                // type "ResourcePlan", which this check leaves alone.
                s_eventtype = s_eventtype.Substring(13);
            }
            // Opens the object of each selected appointment. ShowAppObject skips entries that are
            // neither jobs nor plan rows.
            if (s_eventtype == "ResourceObjectGet")
            {
                if (this.schedulerControl1.SelectedAppointments.Count > 0)
                {
                    for(int i = 0;i<this.schedulerControl1.SelectedAppointments.Count;i++)
                    {
                        ShowAppObject(this.schedulerControl1.SelectedAppointments[i]);
                    }
                }
            }
            else if (s_eventtype == "ChangeCalViewType")
            {
                // A view name not listed here leaves the active view as it is. The same holds for
                // an unknown group name below.
                if (s_param == "Month")
                {
                    schedulerControl1.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Month;
                }
                else if (s_param == "Week")
                {
                    schedulerControl1.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Week;
                }
                else if (s_param == "WorkWeek")
                {
                    schedulerControl1.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.WorkWeek;
                }
                else if (s_param == "Day")
                {
                    schedulerControl1.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Day;
                }
                else if (s_param == "Timeline")
                {
                    schedulerControl1.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Timeline;
                }
                else if (s_param == "Gantt")
                {
                    schedulerControl1.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Gantt;
                }
            }
            else if (s_eventtype == "ChangeGroupBy")
            {
                // Grouping by resource shows one row or column per resource from the resource
                // table. Date and None change only the layout, not the loaded data.
                if (s_param == "Resource")
                {
                    schedulerControl1.GroupType = SchedulerGroupType.Resource;
                }
                else if (s_param == "Date")
                {
                    schedulerControl1.GroupType = SchedulerGroupType.Date;
                }
                else if (s_param == "None")
                {
                    schedulerControl1.GroupType = SchedulerGroupType.None;
                }
            }
            else if (s_eventtype == "ImportFromOutlook")
            {
                this.SynchronizeImportOutlook();
            }
            else if (s_eventtype == "ExportToOutlook")
            {
                this.SynchronizeExportOutlook();

            }
            else if (s_eventtype == "ShowResources")
            {
                // The raw EventParameter and EventParameter2 are stored, not the split s_param, so
                // ShowResources expects the filter kind and its value as two separate parameters.
                this.s_resparam1 = ja.EventParameter;
                this.s_resparam2 = ja.EventParameter2;
                DevExpress.XtraScheduler.TimeIntervalCollection visintervals = schedulerControl1.ActiveView.GetVisibleIntervals();
                // The appointment table is emptied and the cache reset to the visible interval.
                // The fetch after that is therefore a full reload, not an extension.
                ds_sch.Tables[this.s_apptablename].Clear();
                this.AddResources(s_resparam1);
                longestFetchedInterval = null;
                longestFetchedInterval = new DevExpress.XtraScheduler.TimeInterval();
                longestFetchedInterval.Start = visintervals.Start;
                longestFetchedInterval.End = visintervals.End;
                this.SetSearchWhere();
                this.GetResources(visintervals.Start.Date, visintervals.End.Date, null, true);
            }
            else if (s_eventtype == "RegMyResUse")
            {
                // The user registers their own time or absence. On success the appointment table
                // is emptied and the whole cached window is reloaded, so the new entry appears.
                cJTNewResource cn = new cJTNewResource(activeconn);
                if (cn.RegistrateMyResources() == "OK")
                {
                    ds_sch.Tables[this.s_apptablename].Rows.Clear();
                    this.GetResources(longestFetchedInterval.Start, longestFetchedInterval.End, null, true);
                    schedulerControl1.Refresh();
                }
            }
            else if (s_eventtype == "CalendarItemAdded")
            {
                // Same reload as RegMyResUse, without the dialog. CallMenuEvent sends this command
                // after its own registration succeeds.
                ds_sch.Tables[this.s_apptablename].Rows.Clear();
                this.GetResources(longestFetchedInterval.Start, longestFetchedInterval.End, null, true);
                schedulerControl1.Refresh();
            }
            else
            {
                // Any other command is treated as a job event on the first selected appointment.
                // With nothing selected it does nothing.
                if (this.schedulerControl1.SelectedAppointments.Count > 0)
                {
                    cNodeType node = this.GetAppNode(this.schedulerControl1.SelectedAppointments[0]);
                    ArrayList q = new ArrayList();
                    q.Add(node);
                    cJTEvent newevent = new cJTEvent(activeconn);
                    newevent.jteventfinished += new EventHandler(this.newevent_jteventfinished);
                    string s_eventparam = ja.EventType;
                    if (s_eventtype == "JobEvent")
                    {
                        // For job events the separate EventParameter is appended, so the receiver
                        // gets the full "JobEvent_..." form.
                        s_eventparam += "_" + ja.EventParameter;
                    }
                    // Remembered so that newevent_jteventfinished reloads this object when the
                    // event reports NodeUpdated.
                    this.s_eventobject = node.NodeCode;
                    newevent.PerformEvent(s_eventparam, q);
                }
            }
            b_init = false;
            b_refresh = false;
        }

        /// <summary>
        /// Turns an appointment into a cNodeType for the job event system. Job and plan entries are
        /// loaded from the database, so their node carries full job data. Other kinds get a node
        /// with only the object id and CostType. If a J or JS lookup finds no row or fails, the
        /// returned node is the empty one created at the start.
        /// </summary>
        public cNodeType GetAppNode(Appointment app)
        {
            cNodeType q = new cNodeType();
            string s_obj = "";
            string s_type = "";
            string s_costtype = "";
            if (s_resplantype == "ShowJobs") // Hvis Jobplanleggingsvisningen er aktivert
            {
                // In the job view, status B or F means a plan row ("JS"); any other status means a
                // job ("J").
                s_costtype = app.CustomFields["JTStatus"].ToString();
                if (s_costtype == "B" || s_costtype == "F")
                {
                    s_costtype = "JS";
                }
                else
                {
                    s_costtype = "J";
                }
            }
            else
            {
                s_costtype = app.CustomFields["CostType"].ToString();
            }
            // ObjectID "0" means the entry has no object. A node is built from the appointment
            // fields without a database lookup.
            if (app.CustomFields["ObjectID"].ToString() != "0")
            {
                // A job: the first matching t24jobb_historikk row becomes the node.
                if (s_costtype == "J")
                {
                    string s_sql = WELDEBEX.cJob.JobSelect + " where objectid = " + app.CustomFields["ObjectID"].ToString();
                    string s_sqlres = "OK";
                    try
                    {
                        DataSet ds = new DataSet();
                        s_sqlres = activeconn.GetDataSet(ref ds,
                            "t24jobb_historikk", s_sql);
                        if (s_sqlres != "OK") { throw new cDBException(s_sqlres); }
                        if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                        {
                            DataRow r = ds.Tables[0].Rows[0];
                            q = null;
                            q = new cNodeType(activeconn, r, "t24jobb_historikk");
                        }
                    }
                    catch (cDBException e)
                    {
                        cUserMessage.ShowMessage(e.JTMessage);
                    }
                    catch (System.Exception e)
                    {
                        cUserMessage.ShowMessage(e.Message);
                    }
                }
                else if (s_costtype == "JS")
                {
                    string s_jsteller = "";
                    if (app.CustomFields["JSTeller"] != null)
                    {
                        s_jsteller = app.CustomFields["JSTeller"].ToString();
                    }
                    string s_sql = WELDEBEX.cJobPlanRow.JobPlanSelect + " where js_objectid = " + app.CustomFields["ObjectID"].ToString() + " and js_teller = " + s_jsteller;
                    string s_sqlres = "OK";
                    try
                    {
                        DataSet ds = new DataSet();
                        s_sqlres = activeconn.GetDataSet(ref ds,
                            "t100jobbplan", s_sql);
                        if (s_sqlres != "OK") { throw new cDBException(s_sqlres); }
                        if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                        {
                            DataRow r = ds.Tables[0].Rows[0];
                            q = null;
                            q = new cNodeType(activeconn, r, "t100jobbplan");
                        }
                    }
                    catch (cDBException e)
                    {
                        cUserMessage.ShowMessage(e.JTMessage);
                    }
                    catch (System.Exception e)
                    {
                        cUserMessage.ShowMessage(e.Message);
                    }
                }
                else
                {
                    s_obj = app.CustomFields["ObjectID"].ToString();
                    s_type = app.CustomFields["CostType"].ToString();
                    q.NodeCode = s_obj;
                    q.ObjectCategory = s_type;
                }
            }
            else
            {
                s_obj = app.CustomFields["ObjectID"].ToString();
                s_type = app.CustomFields["CostType"].ToString();
                q.NodeCode = s_obj;
                q.ObjectCategory = s_type;
            }
            // Marks every returned node as coming from the scheduler.
            if (q != null) { q.ShownIn = "Scheduler"; }
            return q;
        }

        /// <summary>
        /// Opens the object form ("Get") for a job or plan entry. For any other kind of entry
        /// nothing happens.
        /// </summary>
        public void ShowAppObject(Appointment app)
        {
            cJTEvent newevent = new cJTEvent(activeconn);
            ArrayList q = new ArrayList();
            cNodeType node = GetAppNode(app);
            if(node.ObjectCategory == "J" ||  node.ObjectCategory == "JS")
            {
                this.s_eventobject = node.NodeCode;
                q.Add(node);
                newevent.PerformEvent("Get", q);
                newevent.jteventfinished += new EventHandler(this.newevent_jteventfinished);
            }
        }

        /// <summary>
        /// Refreshes one object in place. Its rows are deleted and then accepted, so they disappear
        /// locally without a pending delete for SaveResources to write. After that, the object's
        /// rows for the cached window are fetched again.
        /// </summary>
        private void UpdateForOneObject(string s_evobj)
        {
            if (s_evobj != null)
            {
                DataRow[] rs = ds_sch.Tables[this.s_apptablename].Select("objectid=" + s_evobj);
                for (int i = 0; i < rs.Length; i++)
                {
                    rs[i].Delete();
                }
                ds_sch.AcceptChanges();
                this.GetResources(longestFetchedInterval.Start, longestFetchedInterval.End, s_evobj, true);
            }
        }

        /// <summary>
        /// Called when a job event finishes. NodeAdded reloads the new node's object. NodeUpdated
        /// prefers s_eventobject, the object the event was started for, and falls back to the
        /// event's node when a menu event has cleared s_eventobject.
        /// </summary>
        private void newevent_jteventfinished(object sender, EventArgs e)
        {
            cJTEventArgs ja = (cJTEventArgs)e;
            if (ja.EventType == "NodeAdded" && ja.EventNode != null)
            {
                this.UpdateForOneObject(ja.EventNode.NodeCode);
            }
            else if (ja.EventType == "NodeUpdated")
            {
                if (this.s_eventobject != null)
                {
                    this.UpdateForOneObject(this.s_eventobject);
                }
                else if (ja.EventNode != null)
                {
                    this.UpdateForOneObject(ja.EventNode.NodeCode);
                }
            }
        }
        #endregion

        #region Metode for å hente kalenderens tidsavgrensninger
        /// <summary>
        /// Returns the job's first date with its duration in whole days, at least one day, or null
        /// when the job is not found. Example: a duration of 0 or less gives one day; a duration of
        /// 3 gives three days.
        /// </summary>
        private DevExpress.XtraScheduler.TimeInterval GetRelatedJobInterval(string s_obj)
        {
            DevExpress.XtraScheduler.TimeInterval t = null;

            WELDEBEX.cJob jo = new cJob(activeconn, s_obj);
            if (jo.ObjectFound)
            {
                int jobduration = jo.JobDuration;
                if (jobduration < 1)
                {
                    t = new TimeInterval(jo.JobDate(0), new TimeSpan(1,0,0,0,0));
                }
                else
                {
                    t = new TimeInterval(jo.JobDate(0), new TimeSpan(jobduration,0,0,0));
                }
            }
            return t;
        }
        #endregion

        #region Metoder for å sjekke om man kan gjøre endringer i registreringer på kalenderen - og eventuelt etterspørre dette
        /// <summary>
        /// In the resource view every delete is allowed. Elsewhere the label is turned back into
        /// its status code with LabelCode. Executed jobs and statuses B and F are refused, and all
        /// other entries need the JOBBORDRE delete right.
        /// </summary>
        public bool CheckDeleteAppointment(Appointment changedapp)
        {
            if (b_readonly) { return false; }
            if (s_resplantype == "ShowResources")
            {
                // Alt er tillatt
                return true;
            }
            else
            {
                string s_status = LabelCode(changedapp.LabelId);
                if (cJob.IsExecutedStatus(s_status) || s_status == "B" || s_status == "F")
                {
                    // Alt du har utført kan ikke slettes eller flyttes, andre aktiviteter kan slettes eller flyttes
                    return false;
                }
                else
                {
                    if (JTLib.cStartData.CheckDeletePriv("JOBBORDRE"))
                    {
                        return true;
                    }
                    else { return false; }
                }
            }
        }

		// The area column that GetAreas lists: k1 outside the EBL code plan (set in the constructor).
		private string s_omrfield = "k1";
		/// <summary>
		/// Extra WHERE text added to every appointment query, rebuilt by SetSearchWhere. It is
		/// either empty or starts with " and ".
		/// </summary>
		private string s_searchwhere;
		/// <summary>
		/// Base SELECT for appointments, chosen in the constructor by mode. Every variant has the
		/// columns the current mapping needs.
		/// </summary>
		private string s_resselect;
        /// <summary>
        /// Name of the appointment table in ds_sch: t219person_timer in the resource modes,
        /// t100jobbplan in job mode. Other modes leave it unset.
        /// </summary>
        private string s_apptablename;

        /// <summary>
        /// Writes pending changes of the appointment table back to the database. For hour rows,
        /// modified rows also move their job's dates, and then updates, inserts and deletes go
        /// through o_rel in that order. For plan rows, only job dates and job deletes are written.
        /// Each job touched is saved once more at the end. Errors come back as message text, and
        /// the change handlers commit only when the result is "OK".
        /// </summary>
        public string SaveResources()
        {
            string s_res = "OK";
            try
            {
                // Collects each affected job once. Every job in the list is saved again at the end
                // and may send e-mail.
                List<string> evlist = new List<string>();
                if (s_apptablename == "t219person_timer")
                {
                    DataTable dt_t = ds_sch.Tables["t219person_timer"];
                    if (ds_sch.HasChanges(System.Data.DataRowState.Modified))
                    {
                        foreach (DataRow ro in dt_t.Rows)
                        {
                            if (ro.RowState == System.Data.DataRowState.Modified)
                            {
                                string s_obj = ro["objectid"].ToString();
                                // Rows without an object (empty or "0") are personal entries. They
                                // go only to the table save, because there is no job to update.
                                if (s_obj.Length > 0 && s_obj != "0")
                                {
                                    if (!evlist.Contains(s_obj))
                                    {
                                        evlist.Add(s_obj);
                                    }
                                    WELDEBEX.cJob j = new cJob(activeconn, s_obj);
                                    if (j.ObjectFound)
                                    {
                                        DateTime startd = System.Convert.ToDateTime(ro["startdate"]);
                                        DateTime endd = System.Convert.ToDateTime(ro["enddate"]);
                                        TimeInterval ti = new TimeInterval(startd, endd);
                                        if (ti.Duration.TotalDays > 1)
                                        {
                                            // Turns the exclusive end into the last day included.
                                            // Example: start 1 Mar 00:00, end 4 Mar 00:00 is 3
                                            // days, so the job end is set to 3 Mar. A span of one
                                            // day or less ends on the start day.
                                            endd = startd.AddDays(ti.Duration.TotalDays - 1);
                                        }
                                        else
                                        {
                                            endd = startd;
                                        }
                                        j.SetStartDate(startd);
                                        j.SetEndDate(endd);
                                        s_res = j.Save();
                                        if (s_res != "OK") { throw new cDBException(s_res); }
                                        cObjectForm.CheckAutoSendEMail(j);
                                    }
                                }
                            }
                        }
                        // Table updates are written after the job saves. If a job save fails, the
                        // exception skips this call and the rows stay modified.
                        s_res = o_rel.Save_t219person_timer_update(ref ds_sch);
                        if (s_res != "OK") { throw new cDBException(s_res); }
                    }
                    // Added rows only queue their job; no job dates change. The insert call passes
                    // "J" and the current time along with the table.
                    if (ds_sch.HasChanges(System.Data.DataRowState.Added))
                    {
                        foreach (DataRow ro in dt_t.Rows)
                        {
                            if (ro.RowState == System.Data.DataRowState.Added)
                            {
                                string s_obj = ro["objectid"].ToString();
                                if (s_obj.Length > 0 && s_obj != "0")
                                {
                                    if (!evlist.Contains(s_obj))
                                    {
                                        evlist.Add(s_obj);
                                    }
                                }
                            }
                        }
                        s_res = o_rel.Save_t219person_timer_insert(ref ds_sch, null, null, null, "J", System.DateTime.Now);
                        if (s_res != "OK") { throw new cDBException(s_res); }
                    }
                    // Deleted rows: the while loop scans the table once. A failure inside is
                    // rethrown as cDBException, so the scan does not repeat.
                    if (ds_sch.HasChanges(System.Data.DataRowState.Deleted))
                    {
                        bool b_done = false;
                        while (!b_done)
                        {
                            s_res = "OK";
                            try
                            {
                                foreach (DataRow ro in dt_t.Rows)
                                {
                                    if (ro.RowState == System.Data.DataRowState.Deleted)
                                    {
                                        // Deleted rows only expose their Original version, so
                                        // values are read from it. A resid of "0" means the row
                                        // stands for the job itself, so the job is deleted as
                                        // well.
                                        if (ro["resid", DataRowVersion.Original].ToString() == "0")
                                        {
                                            string s_obj = ro["objectid", DataRowVersion.Original].ToString();
                                            if (!evlist.Contains(s_obj))
                                            {
                                                evlist.Add(s_obj);
                                            }
                                            WELDEBEX.cJob j = new cJob(this.activeconn, s_obj);
                                            j.DeleteData();
                                            s_res = j.Save();
                                            if (s_res != "OK") { throw new cDBException(s_res); }
                                            cObjectForm.CheckAutoSendEMail(j);
                                            b_done = true;
                                        }
                                        else
                                        {
                                            string s_obj = ro["objectid", DataRowVersion.Original].ToString();
                                            if (s_obj.Length > 0 && s_obj != "0")
                                            {
                                                if (!evlist.Contains(s_obj))
                                                {
                                                    evlist.Add(s_obj);
                                                }
                                            }
                                        }
                                    }
                                }
                                b_done = true;
                            }
                            catch (Exception exc)
                            {
                                if (s_res == "OK") { s_res = exc.Message; }
                            }
                            if (s_res != "OK") { throw new cDBException(s_res); }
                        }
                        // The table delete runs after the job deletes, with all deleted rows in
                        // the DataSet, including a job's own row.
                        s_res = o_rel.Save_t219person_timer_delete(ref ds_sch);
                        if (s_res != "OK") { throw new cDBException(s_res); }
                    }
                    // Accepting changes after all saves stops the same rows from being written
                    // again on the next change event.
                    ds_sch.AcceptChanges();
                }
                else if (s_apptablename == "t100jobbplan")
                {
                    // This branch writes no t100jobbplan rows. Modified rows update only the
                    // linked job's dates, and deleted rows with resid "0" delete the job.
                    DataTable dt_t = ds_sch.Tables["t100jobbplan"];
                    if (ds_sch.HasChanges(System.Data.DataRowState.Modified))
                    {
                        for (int i = 0; i < dt_t.Rows.Count; i++)
                        {
                            DataRow ro = dt_t.Rows[i];
                            if (ro.RowState == System.Data.DataRowState.Modified)
                            {
                                string s_obj = ro["objectid"].ToString();
                                // Rows whose objectid finds no job are skipped.
                                WELDEBEX.cJob j = new cJob(activeconn, s_obj);
                                if (j.ObjectFound)
                                {
                                    DateTime startd = System.Convert.ToDateTime(ro["forfdato"]);
                                    DateTime endd = System.Convert.ToDateTime(ro["ferdig_dato"]);
                                    TimeInterval ti = new TimeInterval(startd, endd);
                                    if (ti.Duration.TotalDays > 1)
                                    {
                                        // Same conversion as for hour rows: an exclusive end
                                        // becomes the inclusive last day, and short spans end on
                                        // the start day.
                                        endd = startd.AddDays(ti.Duration.TotalDays - 1);
                                    }
                                    else
                                    {
                                        endd = startd;
                                    }
                                    j.SetStartDate(startd);
                                    j.SetEndDate(endd);
                                    s_res = j.Save();
                                    if (s_res != "OK") { throw new cDBException(s_res); }
                                    cObjectForm.CheckAutoSendEMail(j);
                                }
                            }
                        }
                    }
                    if (ds_sch.HasChanges(System.Data.DataRowState.Deleted))
                    {
                        bool b_done = false;
                        while (!b_done)
                        {
                            s_res = "OK";
                            try
                            {
                                foreach (DataRow ro in dt_t.Rows)
                                {
                                    if (ro.RowState == DataRowState.Deleted)
                                    {
                                        // As in the hour table, a deleted plan row whose resid is
                                        // "0" also deletes its job.
                                        if (ro["resid", System.Data.DataRowVersion.Original].ToString() == "0")
                                        {
                                            string s_obj = ro["objectid", System.Data.DataRowVersion.Original].ToString();
                                            WELDEBEX.cJob j = new cJob(activeconn, s_obj);
                                            j.DeleteData();
                                            s_res = j.Save();
                                            if (s_res != "OK") { throw new cDBException(s_res); }
                                            b_done = true;
                                        }
                                    }
                                }
                                b_done = true;
                            }
                            catch (Exception exc)
                            {
                                if (s_res == "OK") { s_res = exc.Message; }
                            }
                            if (s_res != "OK") { throw new cDBException(s_res); }
                        }
                    }
                    // Marks every plan row as unchanged once the job writes above have finished.
                    ds_sch.AcceptChanges();
                }
                // Final pass: each queued job is loaded and saved once more, and may send its
                // automatic e-mail. Each object id is in the list only once.
                if (evlist.Count > 0)
                {
                    foreach (string s_j in evlist)
                    {
                        WELDEBEX.cJob j = new cJob(activeconn, s_j);
                        j.Save();
                        cObjectForm.CheckAutoSendEMail(j);
                    }
                }
            }
            catch (JTDBConn.cDBException e)
            {
                s_res = e.JTMessage;
            }
            catch (System.Exception e)
            {
                s_res = e.Message;
            }
            finally
            {
            }
            return s_res;
        }

        private void GetAppTypeInfo(string s_cost_type)
        {
            try
            {
                if (cStartData.GetPrivText("TIMEREG") == "Slett")
                {
                    // Ok - gå videre
                }
            }
            catch(cDBException) { }
            catch(Exception){ }
        }

        /// <summary>
        /// Decides whether a change, delete or drag may go ahead; s_event is "Change", "Delete" or
        /// "Drag". In FindResources only the job's systemstatus decides. Elsewhere the kind of
        /// entry (J job, JS plan row or the CostType field) and the user's rights decide, and a
        /// plan row can be turned into a job on the spot.
        /// </summary>
        public bool AllowedChange(Appointment changedapp, string s_event)
        {
            if (b_readonly) { return false; }
            if (s_resplantype == "FindResources")
            {
                string s_jobobject = changedapp.CustomFields["ObjectID"].ToString();
                WELDEBEX.cJob j = new cJob(this.activeconn, s_jobobject);
                // Example: systemstatus "P" allows the change; "L" refuses it, as does a job that
                // is not found.
                if (j.ObjectFound && j.DSObject.Tables["t24jobb_historikk"].Rows[0]["systemstatus"].ToString() != "L")
                {
                    return true;
                }
                else { return false; }
            }
            else
            {
                string s_costtype = "";
                // In other modes s_costtype stays empty. Then only the Drag rule and the ObjectID
                // "0" rule can allow a change, and everything else is refused.
                if (s_resplantype == "ShowResources")
                {
                    s_costtype = changedapp.CustomFields["CostType"].ToString();
                }
                else if (s_resplantype == "ShowJobs")
                {
                    string s_status = changedapp.CustomFields["JTStatus"].ToString();
                    if (s_status == "B" || s_status == "F")
                    {
                        s_costtype = "JS";
                    }
                    else
                    {
                        s_costtype = "J";
                    }
                }
                // Users without move rights may not change job or plan entries at all. Dragging of
                // other entries is always allowed.
                if (b_readjobsonly && (s_costtype == "JS" || s_costtype == "J"))
                {
                    return false;
                }
                else
                {
                    if (s_event != "Drag")
                    {
                        string s_obj = changedapp.CustomFields["ObjectID"].ToString();
                        // ObjectID "0" marks a personal entry not tied to a job. Only entries on
                        // the user's own resource (i_myresourceid) may be changed.
                        if (s_obj == "0")
                        {
                            // Example: with i_myresourceid 12, a personal entry on resource 12 may
                            // change, and one on resource 7 may not.
                            if (System.Convert.ToInt32(changedapp.ResourceId.ToString()) != this.i_myresourceid)
                            {
                                return false;
                            }
                            else { return true; }
                        }
                        else
                        {
                            if (s_costtype == "J")
                            {
                                // Her tester vi bare om vi kan endre periode
                                WELDEBEX.cJob j = new cJob(this.activeconn, s_obj);
                                // Whether the job's period may move is left to cJob.MoveAllowed.
                                if (j.MoveAllowed) { return true; }
                                else { return false; }
                            }
                            else if (s_costtype == "JS")
                            {
                                cNodeType node = GetAppNode(changedapp);
                                bool b_sta = false;
                                if (node != null && node.NodeCode != null && node.NodeCode != "0")
                                {
                                    // Changing a planned row first asks to turn it into a real
                                    // job. It is accepted only if the plan event reports
                                    // NodeUpdated.
                                    string s_quest = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKPLANCAL"), cStartData.JTAppMainName);
                                    if (s_quest == "Yes")
                                    {
                                        cJTEvent newevent = new cJTEvent(activeconn);
                                        // Cleared so that newevent_jteventfinished reloads the
                                        // event's own node on NodeUpdated.
                                        s_eventobject = null;
                                        newevent.jteventfinished += new EventHandler(this.newevent_jteventfinished);
                                        ArrayList q = new ArrayList();
                                        q.Add(node);
                                        string s_sta = newevent.PerformEvent("JobEvent_Plan", q);
                                        if (s_sta == "NodeUpdated")
                                        {
                                            // After planning, the appointment now points to the
                                            // new job. JSTeller is cleared, and its label is the
                                            // sort position of the job status in reslabels. If
                                            // that lookup fails the label stays 0.
                                            changedapp.CustomFields["ObjectID"] = node.NodeCode;
                                            changedapp.CustomFields["JSTeller"] = "0";
                                            changedapp.CustomFields["CostType"] = "J";

                                            int i_sort = 0;
                                            string s_res = "OK";
                                            try
                                            {
                                                s_res = this.activeconn.GetInteger("select sortering from reslabels where label = '" + SqlText(node.ObjectCatType2) + "'", ref i_sort);
                                                if (s_res != "OK") { throw new JTDBConn.cDBException(s_res); }
                                            }
                                            catch { }
                                            changedapp.LabelId = i_sort;
                                            b_sta = true;
                                        }
                                    }
                                    else
                                    {
                                        b_sta = false;
                                    }
                                }
                                else
                                {
                                    b_sta = false;
                                }
                                return b_sta;
                            }
                            else { return false; }
                        }
                    }
                    else { return true; }
                }
            }
        }
        #endregion

        #region Events på kalenderen
        /// <summary>
        /// Runs before the storage commits an edit. While b_updatedata is false, edits written by
        /// code pass without this check.
        /// </summary>
        private void schedulerStorage1_AppointmentChanging(object sender, PersistentObjectCancelEventArgs e)
        {
            if (b_updatedata)
            {
                if (!this.AllowedChange((Appointment)e.Object, "Change"))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Saves after each storage change. On failure the message is shown, and nothing is
        /// accepted or committed, so the rows stay pending in ds_sch.
        /// </summary>
        private void schedulerStorage1_AppointmentsChanged(object sender, PersistentObjectsEventArgs e)
        {
            if (b_savechanges && b_updatedata)
            {
                string s_res = this.SaveResources();
                if (s_res != "OK")
                {
                    cUserMessage.ShowMessage(s_res);
                }
                else
                {
                    // The commit makes the writes from SaveResources permanent on the shared
                    // connection.
                    this.ds_sch.AcceptChanges();
                    this.activeconn.Commit();
                }
            }
        }

        /// <summary>
        /// A refused drag is both disallowed and marked handled, so the scheduler applies no
        /// default handling of its own.
        /// </summary>
        private void schedulerControl1_AppointmentDrag(object sender, AppointmentDragEventArgs e)
        {
            if (!this.AllowedChange(e.SourceAppointment, "Drag"))
            {
                e.Allow = false;
                e.Handled = true;
            }
        }

        private void schedulerStorage1_FetchAppointments(object sender,
                DevExpress.XtraScheduler.FetchAppointmentsEventArgs e)
        {
            try
            {
                schedulerStorage1.BeginUpdate();
                // Skipped while PerformEvent or the first paint is in progress. Loads during those
                // phases come from explicit GetResources calls.
                if (!b_init && !b_refresh)
                {
                    DateTime thestart = e.Interval.Start;
                    DateTime theend = e.Interval.End;
                    if (longestFetchedInterval == null)
                    {
                        longestFetchedInterval = new DevExpress.XtraScheduler.TimeInterval();
                        longestFetchedInterval.Start = thestart;
                        // Start and End are the same point, so any interval fetched afterwards
                        // lies outside the cache and triggers a load.
                        longestFetchedInterval.End = thestart;
                    }
                    // Example: the cache holds 1–31 March and the view scrolls to 25 March–7
                    // April. The start is inside and the end is past, so GetResources queries only
                    // the days after 31 March.
                    if (thestart.Date < longestFetchedInterval.Start.Date
                        || theend.Date > longestFetchedInterval.End.Date)
                    {
                        // One day is added because the SQL end bound is exclusive by day. Without
                        // it the last visible day would not be fetched.
                        this.GetResources(thestart, theend.AddDays(1), null, false);
                    }
                }
            }
            catch (System.Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            finally
            {
                schedulerStorage1.EndUpdate();
            }
        }

        /// <summary>
        /// Loads job relations into the t231jobb_rel table of ds_sch for the Gantt view. It uses
        /// cActiveConn.ActiveConn, not activeconn.
        /// </summary>
        private void AddDependencies()
        {
            string s_sql = "select a_objectid, b_objectid, reltype, 2 from t231jobb_rel";
            string s_res = cActiveConn.ActiveConn.GetDataSet(ref ds_sch, "t231jobb_rel", s_sql);
            this.dependenciesfetched = true;
        }

		/// <summary>
		/// Fills the resource table for the current mode. Department mode reads active categories,
		/// optionally narrowed to one, and adds a NONE row. Person mode reads active INTERN people,
		/// narrowed by My, DEPARTMENT or PERSCAT, and adds any new person categories to
		/// perskat_filter. Both set i_myresourceid from the current user's row. On error the
		/// control disposes itself.
		/// </summary>
		private void AddResources(string s_param)
        {
        	string s_res = "OK";
			try
            {
                if ( s_param != null && s_param.Length > 0 && (s_param == "AVDJOBS" || (s_param == "ShowJobs" && JTLib.cStartData.GetJTParameter("JOBRESOURCETYPE") == "AVD")))
                {
                    // Existing rows are cleared, so a second call replaces the list instead of
                    // adding to it.
                    if (ds_sch.Tables["t23jobb_kategori"] != null)
                    {
                        ds_sch.Tables["t23jobb_kategori"].Rows.Clear();
                        ds_sch.AcceptChanges();
                    }
                    string s_sql = "select indeks, jobbkat_k, beskrivelse_" + cStartData.LangSuffix + ", status from t23jobb_kategori where status = 'A' order by 1, 2";
                    if (s_param != null && s_param.Length > 0 )
                    {
                        // Example: "%" keeps all active categories, and "ABC" keeps only that
                        // code. An empty value also keeps all of them.
                        if (s_resparam2 == "%")
                        {
                            s_sql = "select indeks, jobbkat_k, beskrivelse_" + cStartData.LangSuffix + ", status from t23jobb_kategori where status = 'A' order by 1, 2";
                        }
                        else if (s_resparam2.Length > 0)
                        {
                            s_sql = "select indeks, jobbkat_k, beskrivelse_" + cStartData.LangSuffix + ", status from t23jobb_kategori where status = 'A' and jobbkat_k = '" + SqlText(s_resparam2) + "' order by 1, 2";
                        }
                    }
                    s_res = activeconn.GetDataSet(ref ds_sch, "t23jobb_kategori", s_sql);
                    if (s_res != "OK") { throw new cDBException(s_res); }
                    // Adds a "NONE" resource with index 0 so appointments without a department
                    // still have a row to show in.
                    DataRow r = ds_sch.Tables["t23jobb_kategori"].NewRow();
                    r["indeks"] = 0;
                    r["jobbkat_k"] = "NONE";
                    r["beskrivelse_" + cStartData.LangSuffix] = cJTApplicationText.GetUserMessage("AVDNOTUSED");
                    r["status"] = "A";
                    ds_sch.Tables["t23jobb_kategori"].Rows.Add(r);
                    ds_sch.Tables["t23jobb_kategori"].AcceptChanges();
                    // The user's own department row becomes i_myresourceid, which AllowedChange
                    // compares against.
                    DataRow[] thisperson = ds_sch.Tables["t23jobb_kategori"].Select("jobbkat_k = '" + SqlText(cStartData.UserDepartment) + "'");
                    if (thisperson.Length > 0)
                    {
                        i_myresourceid = System.Convert.ToInt32(thisperson[0]["indeks"]);
                    }
                }
                else
                {
                    if (ds_sch.Tables["t146person"] != null)
                    {
                        ds_sch.Tables["t146person"].Rows.Clear();
                        ds_sch.AcceptChanges();
                    }
                    string s_sql = "select objectid, person_k, person_t, firma_k, brukerid, pers_kat, avd, initialer, status from t146person where firma_k = 'INTERN' and (status='A' or status is null) order by pers_kat, person_t";
                    if (s_param != null && s_param.Length > 0)
                    {
                        // My and MyMonth show only the current user's own row.
                        if (s_param == "My" || s_param == "MyMonth")
                        {
                            s_sql = "select objectid, person_k, person_t, firma_k, brukerid, pers_kat, avd, initialer, status from t146person where firma_k = 'INTERN' and (status='A' or status is null) and person_k = '" + SqlText(cStartData.MyPersonCode) + "' order by pers_kat, person_t";
                        }
                        else if (s_param == "DEPARTMENT")
                        {
                            if (s_resparam2 == "%")
                            {
                                s_sql = "select objectid, person_k, person_t, firma_k, brukerid, pers_kat, avd, initialer, status from t146person where firma_k = 'INTERN' and (status='A' or status is null) order by pers_kat, person_t";
                            }
                            else
                            {
                                s_sql = "select objectid, person_k, person_t, firma_k, brukerid, pers_kat, avd, initialer, status from t146person where firma_k = 'INTERN' and (status='A' or status is null) and avd = '" + SqlText(s_resparam2) + "' order by pers_kat, person_t";
                            }
                        }
                        else if (s_param == "PERSCAT")
                        {
                            if (s_resparam2 == "%")
                            {
                                s_sql = "select objectid, person_k, person_t, firma_k, brukerid, pers_kat, avd, initialer, status from t146person where firma_k = 'INTERN' and (status='A' or status is null) order by pers_kat, person_t";
                            }
                            else
                            {
                                s_sql = "select objectid, person_k, person_t, firma_k, brukerid, pers_kat, avd, initialer, status from t146person where firma_k = 'INTERN' and (status='A' or status is null) and pers_kat = '" + SqlText(s_resparam2) + "' order by pers_kat, person_t";
                            }
                        }
                    }

                    s_res = activeconn.GetDataSet(ref ds_sch, "t146person", s_sql);
                    if (s_res != "OK") { throw new cDBException(s_res); }
                    DataRow[] thisperson = ds_sch.Tables["t146person"].Select("person_k = '" + SqlText(cStartData.MyPersonCode) + "' and firma_k = 'INTERN'");
                    if (thisperson.Length > 0)
                    {
                        i_myresourceid = System.Convert.ToInt32(thisperson[0]["objectid"]);
                    }
                    foreach (DataRow r in ds_sch.Tables["t146person"].Rows)
                    {
                        bool b_found = false;
                        // Each new person category is added to the filter once, checked.
                        foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem li in ((DevExpress.XtraEditors.BaseCheckedListBoxControl)this.perskat_filter).Items)
                        {
                            if (((DevExpress.XtraEditors.Controls.ListBoxItem)li).Value.ToString() == r["pers_kat"].ToString())
                            {
                                b_found = true;
                            }
                        }
                        if (!b_found)
                        {
                            // The category caption comes from cCommonSQL.GetResourceName with type
                            // "P". The item value is the raw pers_kat code that TogglePersKat
                            // compares against.
                            string s_resname = cCommonSQL.GetResourceName(activeconn, "P", r["pers_kat"].ToString());
                            DevExpress.XtraEditors.Controls.CheckedListBoxItem i = new DevExpress.XtraEditors.Controls.CheckedListBoxItem(r["pers_kat"].ToString(), s_resname, System.Windows.Forms.CheckState.Checked);
                            ((DevExpress.XtraEditors.BaseCheckedListBoxControl)this.perskat_filter).Items.Add(i);
                        }
                    }
                }
            }
			catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
				// On failure the control disposes itself, and the caller gets an unusable panel.
				base.Dispose();
            }
            catch (System.Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
				base.Dispose();
            }
        }

        private static string SqlText(string s_val)
        {
            // Doubles single quotes so a value can sit inside an SQL string literal. Null is
            // returned as null.
            return s_val == null ? null : s_val.Replace("'", "''");
        }

        /// <summary>
        /// Maps a label id back to its code by looking up the RES label whose sortering equals the
        /// id. This matches AddLabels only while sortering counts 0, 1, 2 … in the same order as
        /// the Labels collection. Errors are shown, and the result is then an empty string.
        /// </summary>
        private string LabelCode(int i_label)
        {
            string s_ret = "";
            string s_res = "OK";
            try
            {
                string s_kat = "RES";
                DataSet ds_ca = new DataSet();
                s_res = this.activeconn.GetDataSet(ref ds_ca, "reslabels",
                    "select label from reslabels where kategori = '" + s_kat + "' and sortering = " + i_label.ToString());
                if (s_res != "OK") { throw new JTDBConn.cDBException(s_res); }
                if(ds_ca.Tables.Count == 1)
                {
                    s_ret = ds_ca.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (JTDBConn.cDBException e)
            {
                JTUserMessage.cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (System.Exception e)
            {
                JTUserMessage.cUserMessage.ShowMessage(e.Message);
            }

            return s_ret;
        }

        /// <summary>
        /// Rebuilds the label colours and the label filter from the RES rows of reslabels in
        /// sortering order. labelfarge must be text that ColorConverter can read, such as a known
        /// colour name. A value it cannot read throws and ends the loop, so the labels added before
        /// it stay.
        /// </summary>
        private void AddLabels(string s_event)
        {
        	string s_res = "OK";
			try
            {
                string s_kat = "RES";
                DevExpress.XtraScheduler.AppointmentLabelCollection colors = schedulerStorage1.Appointments.Labels;
                colors.Clear();
                ColorConverter cc = (ColorConverter)TypeDescriptor.GetConverter(typeof(Color));
                DataSet ds_ca = new DataSet();
                s_res = this.activeconn.GetDataSet(ref ds_ca, "reslabels",
                    "select label, beskrivelse_" + cStartData.LangSuffix + ", labelfarge from reslabels where kategori = '" + s_kat + "' order by sortering");
                if (s_res != "OK") { throw new cDBException(s_res); }
                if (ds_ca.Tables.Count > 0)
                {
                    int i_item = 0;
                    foreach (DataRow r_la in ds_ca.Tables[0].Rows)
                    {
                        // The description is used both as the label's display name and as its menu
                        // caption.
                        colors.Add(new AppointmentLabel((Color)cc.ConvertFrom(r_la[2].ToString()), r_la[1].ToString(), r_la[1].ToString()));
                        // The item value is the position in the Labels collection, which is the
                        // appointment LabelId. ht_labelfilter is keyed by this value.
                        DevExpress.XtraEditors.Controls.CheckedListBoxItem clbi = new DevExpress.XtraEditors.Controls.CheckedListBoxItem(i_item, r_la[1].ToString(), System.Windows.Forms.CheckState.Checked);
                        this.label_filter.Items.Add(clbi);
                        i_item += 1;
                    }
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (System.Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Same as AddLabels, for statuses. They are read from resstatuses for the category in
        /// s_resourcetype (PERS or AVD), so AddResourceTable must run first, as the constructor
        /// does.
        /// </summary>
        private void AddStatuses(string s_event)
        {
        	string s_res = "OK";
			try
            {
                string s_kat = s_resourcetype;
                DevExpress.XtraScheduler.AppointmentStatusCollection s = schedulerStorage1.Appointments.Statuses;
                s.Clear();
                ColorConverter cc = (ColorConverter)TypeDescriptor.GetConverter(typeof(Color));
                DataSet ds_ca = new DataSet();
                s_res = this.activeconn.GetDataSet(ref ds_ca, "resstatuses",
                    "select status, beskrivelse_" + cStartData.LangSuffix + ", statusfarge from resstatuses where kategori = '" + s_kat + "' order by sortering");
                if (s_res != "OK") { throw new cDBException(s_res); }
                if (ds_ca.Tables.Count > 0)
                {
                    int i_item = 0;
                    foreach (DataRow r_la in ds_ca.Tables[0].Rows)
                    {
                        DevExpress.XtraScheduler.AppointmentStatus a = new AppointmentStatus();
                        a.DisplayName = r_la[1].ToString();
                        a.MenuCaption = r_la[1].ToString();
                        a.Color = (Color)cc.ConvertFrom(r_la[2].ToString());
                        schedulerStorage1.Appointments.Statuses.Add(a);
                        // The item value is the position in the Statuses collection, which is the
                        // appointment StatusId used by ht_statusfilter.
                        DevExpress.XtraEditors.Controls.CheckedListBoxItem clbi = new DevExpress.XtraEditors.Controls.CheckedListBoxItem(i_item, r_la[1].ToString(), System.Windows.Forms.CheckState.Checked);
                        this.status_filter.Items.Add(clbi);
                        i_item += 1;
                    }
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (System.Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Binds appointments to t100jobbplan and dependencies to t231jobb_rel of the given
        /// DataSet. Start and end come from forfdato and ferdig_dato, which matches the column
        /// rewrite in GetResourceDataSet. JTStatus is the field that GetAppNode and AllowedChange
        /// read in job mode.
        /// </summary>
        private void AddJobPlanMapping(ref DataSet ds_jp)
        {
            // The data source is cleared first so the storage rebinds to the new mappings.
            if (schedulerStorage1.Appointments.DataSource != null)
            {
                this.schedulerStorage1.Appointments.DataSource = null;
            }
            this.schedulerStorage1.Appointments.DataSource = ds_jp;
            this.schedulerStorage1.Appointments.DataMember = "t100jobbplan";
            this.schedulerStorage1.Appointments.Mappings.AppointmentId = "jobb_unik_id"; // Primærnøkkel
            this.schedulerStorage1.Appointments.Mappings.AllDay = "allday";     // The same field in the data source specifies that appointment is allday one.
            this.schedulerStorage1.Appointments.Mappings.End = "ferdig_dato";        // Which DataRow field contains End dates.
            this.schedulerStorage1.Appointments.Mappings.Label = "labelid";
            this.schedulerStorage1.Appointments.Mappings.ReminderInfo = "reminderinfo";// Which DataRow field contains Reminderinfo for appointments.
            this.schedulerStorage1.Appointments.Mappings.ResourceId = "resourceid";
            this.schedulerStorage1.Appointments.Mappings.Start = "forfdato";        // Which DataRow field contains Start dates.
            this.schedulerStorage1.Appointments.Mappings.Status = "statusid";       // Which DataRow field contains Status indexes corresponding to Status objects in AppointmentStorage.Statuses collection.
            this.schedulerStorage1.Appointments.Mappings.Subject = "jobbnavn";         // Which DataRow field contains Subject field.
            this.schedulerStorage1.Appointments.Mappings.Type = "restype";// Which DataRow field contains Type filed.
            // Custom mappings are cleared first, so only the four job fields below are defined.
            this.schedulerStorage1.Appointments.CustomFieldMappings.Clear();
            this.schedulerStorage1.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("ObjectID", "objectid"));
            this.schedulerStorage1.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("JSObjectID", "js_objectid"));
            this.schedulerStorage1.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("JSTeller", "js_teller"));
            this.schedulerStorage1.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("JTStatus", "status_k"));

            this.schedulerStorage1.AppointmentDependencies.DataSource = ds_jp;
            this.schedulerStorage1.AppointmentDependencies.DataMember = "t231jobb_rel";
            this.schedulerStorage1.AppointmentDependencies.Mappings.DependentId = "b_objectid";
            this.schedulerStorage1.AppointmentDependencies.Mappings.ParentId = "a_objectid";
            // The dependency type comes from the integer column reltype_int, which the constructor
            // adds to t231jobb_rel.
            this.schedulerStorage1.AppointmentDependencies.Mappings.Type = "reltype_int";
        }

        /// <summary>
        /// Binds appointments to the hour table. CostType, FraType, ObjectID and JSTeller are the
        /// custom fields that GetAppNode, AllowedChange and the delete handler read in the resource
        /// modes.
        /// </summary>
        private void Add_t219person_timerMapping()
        {
            this.schedulerStorage1.Appointments.DataSource = ds_sch;
            this.schedulerStorage1.Appointments.DataMember = "t219person_timer";
            // The "AllDay" field specifies appointment's all-day status.  
            this.schedulerStorage1.Appointments.Mappings.AllDay = "allday";     // The same field in the data source specifies that appointment is allday one.
            this.schedulerStorage1.Appointments.Mappings.Description = "description";// Which DataRow field contains Description field.
            this.schedulerStorage1.Appointments.Mappings.End = "enddate";        // Which DataRow field contains End dates.
            this.schedulerStorage1.Appointments.Mappings.Label = "labelid";
            // The "Location" fields contains appointments' location.
            this.schedulerStorage1.Appointments.Mappings.Location = "location";  // Which DataRow field contains Location field.
            this.schedulerStorage1.Appointments.Mappings.RecurrenceInfo = "recurrenceinfo";// Which DataRow field contains Recurrency rules for appointments.
            this.schedulerStorage1.Appointments.Mappings.ReminderInfo = "reminderinfo";// Which DataRow field contains Reminderinfo for appointments.
            this.schedulerStorage1.Appointments.Mappings.ResourceId = "resourceid";
            this.schedulerStorage1.Appointments.Mappings.Start = "startdate";        // Which DataRow field contains Start dates.
            this.schedulerStorage1.Appointments.Mappings.Status = "statusid";       // Which DataRow field contains Status indexes corresponding to Status objects in AppointmentStorage.Statuses collection.
            this.schedulerStorage1.Appointments.Mappings.Subject = "subject";         // Which DataRow field contains Subject field.
            this.schedulerStorage1.Appointments.Mappings.Type = "type";// Which DataRow field contains Type filed.

            this.schedulerStorage1.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("ObjectID", "objectid"));
            this.schedulerStorage1.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("CostType", "cost_type"));
            this.schedulerStorage1.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("FraType", "fratype"));
            this.schedulerStorage1.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("JSTeller", "teller"));
        }

        /// <summary>
        /// Opens the print preview of the current view.
        /// </summary>
        public void Print()
        {
            schedulerControl1.ShowPrintPreview();
        }
        #endregion

        #region Diverse aksjoner

        /// <summary>
        /// Creates an empty resource table if ds_sch has none yet, and maps its caption and id
        /// columns to the scheduler's resources. It also sets s_resourcetype, which AddStatuses
        /// uses.
        /// </summary>
        private void AddResourceTable(string s_param)
        {
            DataTable s;
            // This choice must match the one in AddResources, because the resource table and its
            // mapping are set up here.
            if (s_param == "AVDJOBS" || (s_param == "ShowJobs" && JTLib.cStartData.GetJTParameter("JOBRESOURCETYPE") == "AVD"))
            {
                s_resourcetype = "AVD";
                if (!ds_sch.Tables.Contains("t23jobb_kategori"))
                {
                    s = new DataTable("t23jobb_kategori");
                    s.Columns.Add(new DataColumn("indeks", typeof(int)));
                    s.Columns.Add(new DataColumn("jobbkat_k", typeof(string)));
                    s.Columns.Add(new DataColumn("beskrivelse_" + JTLib.cStartData.LangSuffix, typeof(string)));
                    s.Columns.Add(new DataColumn("status", typeof(string)));
                    ds_sch.Tables.Add(s);
                }
                schedulerStorage1.Resources.DataSource = ds_sch;
                schedulerStorage1.Resources.DataMember = "t23jobb_kategori";
                schedulerStorage1.Resources.Mappings.Caption = "beskrivelse_" + JTLib.cStartData.LangSuffix;
                schedulerStorage1.Resources.Mappings.Id = "indeks";
            }
            else
            {
                s_resourcetype = "PERS";
                if (!ds_sch.Tables.Contains("t146person"))
                {
                    s = new DataTable("t146person");
                    s.Columns.Add(new DataColumn("objectid", typeof(int)));
                    s.Columns.Add(new DataColumn("person_k", typeof(string)));
                    s.Columns.Add(new DataColumn("person_t", typeof(string)));
                    s.Columns.Add(new DataColumn("firma_k", typeof(string)));
                    s.Columns.Add(new DataColumn("brukerid", typeof(string)));
                    s.Columns.Add(new DataColumn("pers_kat", typeof(string)));
                    s.Columns.Add(new DataColumn("avd", typeof(string)));
                    s.Columns.Add(new DataColumn("initialer", typeof(string)));
                    s.Columns.Add(new DataColumn("status", typeof(string)));
                    ds_sch.Tables.Add(s);
                }
                schedulerStorage1.Resources.DataSource = ds_sch;
                schedulerStorage1.Resources.DataMember = "t146person";
                schedulerStorage1.Resources.Mappings.Caption = "person_t";
                schedulerStorage1.Resources.Mappings.Id = "objectid";
            }
        }

        /// <summary>
        /// Returns area codes and names (columns kode and navn) for AddJobFilter. After an error it
        /// shows the message and returns null. Example: with the EBL plan and 8 equipment levels,
        /// i_sti is 3 and the query lists k3 of the level-3 equipment.
        /// </summary>
        public DataSet GetAreas()
        {
            string s_res = "OK";
            DataSet ds = new DataSet();

			string s_sql = "";
            int i_sti = 1;
            
			try
            {
                // With the EBL code plan the area level is the equipment level count minus 5.
                // Otherwise it is level 1.
                if (cStartData.CodePlanName == "EBL") { i_sti = cStartData.NoOfEquipLevels - 5; }
                s_sql = "select k" + i_sti + " as kode, navn as navn from utstyr where kategori = 'U' and nivaa = " + i_sti + " and " + cStartData.ValidAreaCodes("U") + " order by 2";

                s_res = activeconn.GetDataSet(ref ds, "utstyr", s_sql);
                if (s_res != "OK") { throw new cDBException(s_res); }
			}
            catch (cDBException e)
			{
				JTUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JPLANGENERROROMR", e.JTMessage));
				ds = null;
			}
            catch (System.Exception e)
			{
				JTUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JPLANGENERROROMR", e.Message));
				ds = null;
			}
			finally
			{
			}
			return ds;
		}

        /// <summary>
        /// Fills the left panel with the area list, a search box and an update button. All areas
        /// start unchecked. With no area checked, SetSearchWhere adds an always-false condition, so
        /// the update button finds nothing until at least one area is checked.
        /// </summary>
        private void AddJobFilter()
        {
            cJTLabel x_label = new cJTLabel();
            x_label.Location = new System.Drawing.Point(10, 10);
            x_label.Size = new System.Drawing.Size(230, 50);
            x_label.Text = cJTApplicationText.GetUserMessage("ChooseArea");
            pan_choose.Controls.Add(x_label);

            this.chl_omr = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.chl_omr.ContextMenuStrip = new cJTSelectAllMenu("chl_omr");
            this.chl_omr.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.ContextMenuStrip_ItemClicked);
            this.chl_omr.CheckOnClick = true;
            this.chl_omr.Location = new System.Drawing.Point(10, 30);
            this.chl_omr.Size = new System.Drawing.Size(230, 300);
            DataSet uts = GetAreas();
            CheckState res = CheckState.Unchecked;
            foreach (DataRow r in uts.Tables[0].Rows)
            {
                DevExpress.XtraEditors.Controls.CheckedListBoxItem i = new DevExpress.XtraEditors.Controls.CheckedListBoxItem(r[0].ToString(), r[1].ToString(), res);
                this.chl_omr.Items.Add(i);
            }
            pan_choose.Controls.Add(this.chl_omr);

            DevExpress.XtraEditors.SimpleButton btn_search = new DevExpress.XtraEditors.SimpleButton();
            btn_search.Location = new System.Drawing.Point(10, 650);
            btn_search.Size = new System.Drawing.Size(150, 30);
            btn_search.Text = cJTApplicationText.GetUserMessage("UPDCal");
            btn_search.Click += new System.EventHandler(this.btn_search_Click);
            pan_choose.Controls.Add(btn_search);

            cJTLabel x = new cJTLabel();
            x.Location = new System.Drawing.Point(10, 580);
            x.Size = new System.Drawing.Size(230, 50);
            x.Text = cJTApplicationText.GetUserMessage("LabelSearchJobs");
            pan_choose.Controls.Add(x);

            this.txb_search1 = new cJTTextEdit();
            this.txb_search1.Location = new System.Drawing.Point(10, 600);
            this.txb_search1.Size = new System.Drawing.Size(230, 23);
            this.txb_search1.TabIndex = 1;
            this.txb_search1.Text = "";
            this.pan_choose.Controls.Add(this.txb_search1);
        }

        private void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // b_init suppresses the per-item ItemCheck handlers. The filter sets are rebuilt here
            // in one pass, and one RefreshData runs at the end.
            b_init = true;
            CheckState c_v = CheckState.Checked;
            if(e.ClickedItem.Tag.ToString() == "SelectAll") { c_v = CheckState.Checked; }
            else if(e.ClickedItem.Tag.ToString() == "UnSelectAll") { c_v = CheckState.Unchecked; }
            // Area changes take effect only on the next update button click, not through the
            // RefreshData at the end.
            if(((ContextMenuStrip)sender).Name == "chl_omr")
            {
                foreach(DevExpress.XtraEditors.Controls.CheckedListBoxItem ck in this.chl_omr.Items)
                {
                    ck.CheckState = c_v;
                }
            }
            else if(((ContextMenuStrip)sender).Name == "label_filter")
            {
                ht_labelfilter.Clear();
                foreach(DevExpress.XtraEditors.Controls.CheckedListBoxItem ck in this.label_filter.Items)
                {
                    if (c_v != CheckState.Checked)
                    {
                        // Unselect-all puts every label in the hidden set. Select-all leaves the
                        // set cleared.
                        ht_labelfilter.Add(((DevExpress.XtraEditors.Controls.ListBoxItem)ck).Value, ((DevExpress.XtraEditors.Controls.ListBoxItem)ck).Value);
                    }
                    ck.CheckState = c_v;
                }
            }
            else if(((ContextMenuStrip)sender).Name == "status_filter")
            {
                ht_statusfilter.Clear();
                foreach(DevExpress.XtraEditors.Controls.CheckedListBoxItem ck in this.status_filter.Items)
                {
                    if (c_v != CheckState.Checked)
                    {
                        ht_statusfilter.Add(((DevExpress.XtraEditors.Controls.ListBoxItem)ck).Value, ((DevExpress.XtraEditors.Controls.ListBoxItem)ck).Value);
                    }
                    ck.CheckState = c_v;
                }
            }
            else if (((ContextMenuStrip)sender).Name == "res" || ((ContextMenuStrip)sender).Name == "perskat_filter")
            {
                foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem ck in this.resourcesCheckedListBoxControl1.Items)
                {
                    ck.CheckState = c_v;
                }
                foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem ck in this.perskat_filter.Items)
                {
                    ck.CheckState = c_v;
                }
            }
            b_init = false;
            this.schedulerStorage1.RefreshData();
        }

        /// <summary>
        /// Rebuilds s_searchwhere from the resource filter and, when the left panel is shown, from
        /// the search text and the checked areas. Each part starts with " and " so it can follow
        /// the date clause. Example: PERSCAT with value X gives " and resourceid in (select
        /// objectid from t146person where pers_kat = 'X') ".
        /// </summary>
        private void SetSearchWhere()
        {
            this.s_searchwhere = "";
            if (s_resparam1 != null && s_resparam1.Length > 0)
            {
                if (s_resparam1 == "My" || s_resparam1 == "MyMonth")
                {
                    this.s_searchwhere = " and person_k = '" + SqlText(cStartData.MyPersonCode) + "' ";
                }
                else if (s_resparam1 == "DEPARTMENT")
                {
                    if (s_resparam2 == "%")
                    {
                        this.s_searchwhere = " and resourceid in (select objectid from t146person) ";
                    }
                    else
                    {
                        this.s_searchwhere = " and resourceid in (select objectid from t146person where avd = '" + SqlText(s_resparam2) + "') ";
                    }
                }
                else if (s_resparam1 == "PERSCAT")
                {
                    if (s_resparam2 == "%")
                    {
                        this.s_searchwhere = " and resourceid in (select objectid from t146person) ";
                    }
                    else
                    {
                        this.s_searchwhere = " and resourceid in (select objectid from t146person where pers_kat = '" + SqlText(s_resparam2) + "') ";
                    }
                }
                else if (s_resparam1 == "AVDJOBS")
                {
                    // For AVDJOBS an empty value adds no resource condition.
                    if (s_resparam2 == "%")
                    {
                        this.s_searchwhere = " and resourceid in (select indeks from t23jobb_kategori) ";
                    }
                    else if (s_resparam2.Length > 0)
                    {
                        this.s_searchwhere = " and resourceid in (select indeks from t23jobb_kategori where jobbkat_k = '" + SqlText(s_resparam2) + "') ";
                    }
                }
            }

            if (this.pan_choose.Visible)
            {
                // An empty search box adds no text condition.
                if (this.txb_search1 != null && this.txb_search1.EditValue != null && this.txb_search1.EditValue.ToString().Length > 0)
                {
                    string s_res = "";
                    if (s_resplantype == "ShowJobs") // Dersom søk har kommet fra jobbplanvisningen
                    {
                        cUserQuery q_joblist = new cUserQuery(activeconn, "202");
                        s_res = " and (" + WELDEBEX.cObject.BuildSearchWhere(true, this.txb_search1.EditValue.ToString(), q_joblist.QryList, "JP", "JOBPLAN") + ")";
                    }
                    else // Dersom søk har kommet fra fagvisningen
                    {
                        cUserQuery q_cost_joblist = new cUserQuery(activeconn, "203");
                        string s_job = WELDEBEX.cObject.BuildSimpleSearchWhere(this.txb_search1.EditValue.ToString(), q_cost_joblist, "JOB");
                        cUserQuery q_joblist = new cUserQuery(activeconn, "202");
                        string s_jp = WELDEBEX.cObject.BuildSearchWhere(true, this.txb_search1.EditValue.ToString(), q_joblist.QryList, "JP", "JOBPLAN");
                        // In the resource view the search text must match jobs for 'J' rows and
                        // plan rows for 'JS' rows. Two stored user queries build the two
                        // conditions.
                        s_res = " and ((cost_type = 'J' and objectid in (select objectid from t24jobb_historikk where " + s_job + ")) or (cost_type = 'JS' and objectid in (select objectid from t100jobbplan where " + s_jp + ")))";
                    }
                    if (this.s_searchwhere.Length > 0)
                    {                        
                        this.s_searchwhere += s_res;
                    }
                    else
                    {
                        this.s_searchwhere = s_res;
                    }
                }
                if (this.chl_omr != null)
                {
                    string s_myomr = "";
                    foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem och in this.chl_omr.Items)
                    {
                        if (och.CheckState == System.Windows.Forms.CheckState.Checked)
                        {
                            if (s_myomr.Length > 0)
                            {
                                // The checked areas are joined with "or" into one condition on
                                // s_omrfield.
                                s_myomr += " or " + s_omrfield + " = '" + SqlText(((DevExpress.XtraEditors.Controls.ListBoxItem)och).Value.ToString()) + "'";
                            }
                            else
                            {
                                s_myomr = s_omrfield + " = '" + SqlText(((DevExpress.XtraEditors.Controls.ListBoxItem)och).Value.ToString()) + "'";
                            }
                        }
                    }
                    string s_where = "";
                    if (s_myomr.Length > 0)
                    {
                        // In job mode the area column is on the plan row itself. In other modes it
                        // is reached through the row's equipment (objid in utstyr).
                        if (s_resplantype == "ShowJobs")
                        {
                            s_where = " and (" + s_myomr + ")";
                        }
                        else
                        {
                            s_where = " and objid in (select objid from utstyr where " + s_myomr + ")";
                        }
                    }
                    else
                    {
                        // If no area is checked, the always-false condition makes the search
                        // return no rows, rather than every area.
                        if(s_where.Length == 0) { s_where = " and 1 = 2"; }
                    }
                    if (this.s_searchwhere.Length > 0)
                    {
                        this.s_searchwhere += s_where;
                    }
                    else
                    {
                        this.s_searchwhere = s_where;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the panel's search and area choices. It empties the appointment table, rebuilds
        /// s_searchwhere and reloads the whole cached window.
        /// </summary>
        private void btn_search_Click(object sender, System.EventArgs e)
        {
            ds_sch.Tables[this.s_apptablename].Rows.Clear();
            this.SetSearchWhere();
            this.GetResources(this.longestFetchedInterval.Start, this.longestFetchedInterval.End, null, true);
            schedulerControl1.Refresh();
        }

        /// <summary>
        /// Reloads the side panel's hours grid with every t219person_timer row of one job. It does
        /// nothing before AddCallingJobInfo has created ds_hours.
        /// </summary>
        private void GetHoursForJob(string s_jobid)
        {
            string s_res = "OK";
            try
            {
                if (ds_hours != null)
                {
                    ds_hours.Tables["t219person_timer"].Rows.Clear();
                    s_res = this.activeconn.GetDataSet(ref ds_hours, "t219person_timer", oRelTables.Select_t219person_timer + " where objectid = " + s_jobid);
                    if (s_res != "OK") { throw new JTDBConn.cDBException(s_res); }
                }
            }
            catch (JTDBConn.cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (System.Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Builds the FindResources side panel for the calling job: a title, the job name, a
        /// read-only summary of the job and its person needs, and an editable grid of the job's
        /// booked hours with a save button. If the job needs person categories, the people list is
        /// narrowed to those categories.
        /// </summary>
        private void AddCallingJobInfo(string s_jobid)
        {
            string s_res = "OK";
            try
            {
                cJTPanelControl x_pan = new cJTPanelControl();
                x_pan.Dock = System.Windows.Forms.DockStyle.Top;
                x_pan.Height = 550;
                cJTLabel x_label = new cJTLabel();
                x_label.Location = new System.Drawing.Point(10, 10);
                x_label.Size = new System.Drawing.Size(230, 50);
                x_label.Text = cJTApplicationText.GetUserMessage("CHOOSEJOBPERS");
                x_label.Font = cJTFonts.JTBoldFont(14);
                x_pan.Controls.Add(x_label);

                WELDEBEX.cJob jo = new cJob(activeconn, s_jobid);
                if (jo.ObjectFound)
                {
                    this.lab_res = new cJTMemoEdit();
                    this.lab_res.TabStop = false;
                    lab_res.Properties.ReadOnly = true;
                    this.lab_res.Location = new System.Drawing.Point(10, 210);
                    this.lab_res.Size = new System.Drawing.Size(230, 300);
                    lab_res.EditValue = jo.JobSummary + "\r\n\r\n" + jo.PersResourcesSummary;
                    x_pan.Controls.Add(lab_res);
                    cJTLabel x_claim = new cJTLabel();
                    x_claim.Location = new System.Drawing.Point(10, 120);
                    x_claim.Size = new System.Drawing.Size(230, 80);
                    x_claim.Text = jo.ObjectName;
                    x_pan.Controls.Add(x_claim);
                    
                    XtraUserControl tmu = new XtraUserControl();
                    tmu.Dock = System.Windows.Forms.DockStyle.Fill;

                    ds_hours = new DataSet();
                    oRelTables = new cRelTables(activeconn);
                    oRelTables.t219person_timer_DataSet(ref ds_hours, "t219person_timer");
                    this.GetHoursForJob(s_jobid);
                    // This grid edits the hours of the calling job. btn_savehours_Click writes
                    // updates and deletes, then commits.
                    det_grid = new cJTDetailGridControl(activeconn, ref ds_hours, "", "", "", "PERSON_JOBB", false, 300, false, ref tmu, (System.Windows.Forms.BindingSource)null, (string)null, false);
                    GridView te = (GridView)det_grid.MainView;
                    te.OptionsView.ShowGroupPanel = false;

                    cJTPanelControl x_button = new cJTPanelControl();
                    x_button.Dock = System.Windows.Forms.DockStyle.Bottom;
                    x_button.Height = 50;
                    cJTButton btn_save = new cJTButton();
                    btn_save.Location = new System.Drawing.Point(50, 10);
                    btn_save.Size = new System.Drawing.Size(100, 30);
                    btn_save.Text = cJTApplicationText.GetUserMessage("MSave");
                    btn_save.Click += new System.EventHandler(this.btn_savehours_Click);
                    x_button.Controls.Add(btn_save);
                    pan_choose.Controls.Add(tmu);
                    pan_choose.Controls.Add(x_pan);
                    pan_choose.Controls.Add(x_button);
                    if (jo.DSObject.Tables["t135ressurser"] != null)
                    {
                        DataRow[] persres = jo.DSObject.Tables["t135ressurser"].Select("restype='P'");
                        if (persres.Length > 0)
                        {
                            // When the job has person-category resources, everyone is unchecked
                            // first. Then only the categories the job asks for are checked.
                            CheckState c_v = CheckState.Unchecked;
                            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem ck in this.resourcesCheckedListBoxControl1.Items)
                            {
                                ck.CheckState = c_v;
                            }
                            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem ck in this.perskat_filter.Items)
                            {
                                ck.CheckState = c_v;
                            }
                            foreach (DataRow r in persres)
                            {
                                TogglePersKat(r["kode"].ToString(), true);
                                CheckState c_s = CheckState.Checked;
                                // b_init is saved and restored so the perskat_filter ItemCheck
                                // handler does not toggle people again. TogglePersKat has already
                                // done that.
                                bool b_init_sto = b_init;
                                b_init = true;
                                for (int i = 0; i < this.perskat_filter.Items.Count; i++ )
                                {
                                    if (((DevExpress.XtraEditors.Controls.ListBoxItem)this.perskat_filter.Items[i]).Value.ToString() == r["kode"].ToString())
                                    {
                                        this.perskat_filter.Items[i].CheckState = c_s;
                                    }
                                }
                                b_init = b_init_sto;
                            }
                        }
                    }
                }
                
            }
            catch (JTDBConn.cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (System.Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// PostDataChanges moves pending grid edits into ds_hours before HasChanges is checked.
        /// Updates and deletes are then written, and Commit runs in the finally block, after an
        /// error as well.
        /// </summary>
        private void btn_savehours_Click(object sender, System.EventArgs e)
        {
            string s_res = "OK";
            try
            {
                this.det_grid.PostDataChanges();
                if (ds_hours.HasChanges(System.Data.DataRowState.Modified))
                {
                    s_res = this.oRelTables.Save_t219person_timer_update(ref ds_hours);
                    if (s_res != "OK") { throw new JTDBConn.cDBException(s_res); }
                }
                if (ds_hours.HasChanges(System.Data.DataRowState.Added))
                {
                }
                if (ds_hours.HasChanges(System.Data.DataRowState.Deleted))
                {
                    s_res = this.oRelTables.Save_t219person_timer_delete(ref ds_hours);
                    if (s_res != "OK") { throw new JTDBConn.cDBException(s_res); }
                }
            }
            catch (JTDBConn.cDBException cdbe)
            {
                JTUserMessage.cUserMessage.ShowMessage(cdbe.JTMessage);
            }
            catch (System.Exception se)
            {
                JTUserMessage.cUserMessage.ShowMessage(se.Message);
            }
            finally
            {
                activeconn.Commit();
            }
        }

        /// <summary>
        /// Lets the host load a window through another connection. It uses the incremental path, so
        /// only dates outside longestFetchedInterval are queried.
        /// </summary>
        public void SetInterval(System.DateTime from, System.DateTime to, JTDBConn.cDBConn conn)
        {
            this.GetResources(from, to, null, false, conn);
        }
        #endregion

        #region Konstruktør
        /// <summary>
        /// Does all data setup for one mode (s_event) with a resource filter (s_param), opening on
        /// d_start; s_parent is the calling job. Order matters: the resource table comes before
        /// statuses, the mappings before the first load, and the FetchAppointments and
        /// FilterAppointment handlers after it. Any error shows a message and disposes the control.
        /// </summary>
        public cJTScheduler(JTDBConn.cDBConn conn, string s_event, string s_param, DateTime d_start, string s_parent) : this()
        {
            // The ShowAnsvUtfJobsInResourcePlan parameter chooses the personkalender source
            // further down.
            if (JTLib.cStartData.GetJTParameterBool("ShowAnsvUtfJobsInResourcePlan"))
            {
                this.b_showansvutfjobs = true;
            }
            activeconn = conn;
            s_resplantype = s_event;
            s_resparam1 = s_param;

            if (cStartData.CodePlanName == "EBL") 
            { 
                // The area field follows the same rule as GetAreas: k plus the level count minus
                // 5.
                this.s_omrfield = "k" + (cStartData.NoOfEquipLevels - 5).ToString(); 
            }
            if (!cStartData.UserMoveJob)
            {
                this.b_readjobsonly = true;
            }
            string s_otherresparam = s_param;
            string s_otherresparam2 = null;
            // A parameter such as "DEPARTMENT_X" splits into type "DEPARTMENT" and value "X".
            // Without "_" the value is empty.
            int i_from = s_param.IndexOf("_");
            if (i_from > 0)
            {
                s_otherresparam = s_param.Substring(0, i_from);
                s_otherresparam2 = s_param.Substring(i_from + 1);
            }
            else
            {
                s_otherresparam2 = "";
            }
            this.s_resparam1 = s_otherresparam;
            this.s_resparam2 = s_otherresparam2;
            this.s_fromobjid = s_parent;
            string s_res = "OK";
            try
            {
                // ShowResources with no filter asks the user which resources to show. The choice
                // replaces both filter fields.
                if (s_event == "ShowResources" && (s_resparam1 == null || s_resparam1.Length == 0))
                {
                    cJTNewResource cn = new cJTNewResource(activeconn);
                    s_res = cn.ChooseResourceForCalendar();
                    if (s_res == "Cancel")
                    {
                        // If the user cancels the resource choice, the control is disposed and
                        // construction stops before any data is loaded.
                        base.Dispose();
                        return;
                    }
                    else if (s_res != "OK") { throw new JTDBConn.cDBException(s_res); }
                    s_resparam1 = cn.ChosenResType;
                    s_resparam2 = cn.ChosenValue;
                }
                if (d_start.Date == DateTime.Now.Date && s_event != "FindResources")
                {
                    // Moves today back to the Monday of its week. Example: Wednesday has DayOfWeek
                    // 3, so −3+1 = −2 days. Sunday (0) gives +1, the next Monday.
                    schedulerControl1.Start = DateTime.Now.AddDays(-(int)DateTime.Now.DayOfWeek + 1);
                }
                else
                {
                    schedulerControl1.Start = d_start.Date;
                }
                ds_sch = new System.Data.DataSet();

                this.AddResourceTable(s_resparam1);
                this.AddStatuses(s_event);
                this.AddLabels(s_event);

                // Both resource modes use the hour table. FindResources also swaps the label and
                // status filters for the person-category filter below.
                if (s_event == "ShowResources" || s_event == "FindResources")
                {
                    this.s_apptablename = "t219person_timer";
                    this.o_rel = new cRelTables(this.activeconn);
                    this.o_rel.t219person_timer_DataSet(ref ds_sch, "t219person_timer");
                    this.Add_t219person_timerMapping();
                    if (s_resparam1 == "MyMonth")
                    {
                        schedulerControl1.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Month;
                        // Setting EditValue also runs chg_view_EditValueChanged, which sends
                        // ChangeCalViewType through PerformEvent and so sets the same view a
                        // second time.
                        this.chg_view.EditValue = "Month";
                    }
                    else if (s_resparam1 == "AVDJOBS")
                    {
                        schedulerControl1.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Month;
                        this.chg_view.EditValue = "Month";
                        this.chg_grp.Properties.Items[0].Description = cJTApplicationText.GetMenuText("LabelDep");
                        this.pan_choose.Visible = true;
                        this.splmain1.SplitterPosition = 300;
                        // AVDJOBS shows the area and search panel, as job mode does.
                        this.AddJobFilter();
                    }
                    else if (s_resparam1 == "My")
                    {
                        schedulerControl1.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Timeline;
                        this.chg_view.EditValue = "Timeline";
                        // The My view hides the filter panel and the loading dialog.
                        this.pan_filter.Visible = false;
                        if (schedulerControl1.Views.TimelineView.Scales.Count > 0)
                        {
                            TimeScale tst = schedulerControl1.Views.TimelineView.GetBaseTimeScale();
                            tst.Width = 100;
                        }
                        b_showwait = false;
                    }
                    else
                    {
                        schedulerControl1.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Timeline;
                        this.chg_view.EditValue = "Timeline";
                        schedulerControl1.Views.TimelineView.Scales.Add(new DevExpress.XtraScheduler.TimeScaleHour());
                        if (schedulerControl1.Views.TimelineView.Scales.Count > 0)
                        {
                            TimeScale tst = schedulerControl1.Views.TimelineView.GetBaseTimeScale();
                            tst.Width = 100;
                        }
                        // In the hourly timeline the view opens at 07:00 on the start day.
                        this.schedulerControl1.Start = this.schedulerControl1.Start.AddHours(7);
                    }
                    schedulerControl1.GroupType = DevExpress.XtraScheduler.SchedulerGroupType.Resource;
                    // AddResources gets s_resparam1, which may come from the user's choice above.
                    this.AddResources(s_resparam1);
                    if (s_event == "FindResources")
                    {
                        this.label_filter.Visible = false;
                        this.lab_chooselabel.Visible = false;
                        this.status_filter.Visible = false;
                        this.lab_choosefrom.Visible = false;
                        this.lab_chooseperskat.Visible = true;
                        this.perskat_filter.Visible = true;
                        this.pan_choose.Visible = true;
                        if (JTLib.cStartData.GetJTParameterBool("ResourceViewShowCallingJobInfo"))
                        {
                            this.splmain1.SplitterPosition = 450;
                            this.AddCallingJobInfo(s_parent);
                        }
                    }
                }
                else if (s_event == "ShowJobs")
                {
                    // Job mode: the plan table, the job-plan select and the dependency table. The
                    // group radio is set to None.
                    this.s_apptablename = "t100jobbplan";
                    if (JTLib.cStartData.GetJTParameter("JOBRESOURCETYPE") == "AVD")
                    {
                        this.chg_grp.Properties.Items[0].Description = cJTApplicationText.GetMenuText("LabelDep");
                    }
                    this.chg_grp.EditValue = "None";
                    this.pan_choose.Visible = true;
                    this.splmain1.SplitterPosition = 300;
                    this.AddJobFilter();
                    this.AddResources(s_event);
                    // JobPlanDataSet adds the plan table to ds_sch before the mapping binds to it.
                    WELDEBEX.cJobPlanRow.JobPlanDataSet(ref ds_sch);
                    DataTable s = new DataTable();
                    s = new DataTable("t231jobb_rel");
                    s.Columns.Add("a_objectid", typeof(System.Int64));
                    s.Columns.Add("b_objectid", typeof(System.Int64));
                    s.Columns.Add("reltype", typeof(string));
                    s.Columns.Add("reltype_int", typeof(System.Int32));
                    ds_sch.Tables.Add(s);
                    this.AddJobPlanMapping(ref ds_sch);
                    // Here s_param is the raw constructor parameter, so only exactly "Month" gives
                    // the month view.
                    if (s_param == "Month")
                    {
                        schedulerControl1.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Month;
                    }
                    else
                    {
                        schedulerControl1.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Timeline;
                        if (schedulerControl1.Views.TimelineView.Scales.Count > 0)
                        {
                            TimeScale tst = schedulerControl1.Views.TimelineView.GetBaseTimeScale();
                            tst.Width = 100;
                        }
                    }
                }
                else
                {
                    // Any other mode only shows a timeline. It sets no appointment table or
                    // mappings.
                    this.pan_filter.Visible = false;
                    schedulerControl1.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Timeline;
                    if (schedulerControl1.Views.TimelineView.Scales.Count > 0)
                    {
                        TimeScale tst = schedulerControl1.Views.TimelineView.GetBaseTimeScale();
                        tst.Width = 100;
                    }
                }
                this.longestFetchedInterval = new DevExpress.XtraScheduler.TimeInterval();
                if (s_resparam1 == "MyMonth")
                {
                    // When b_mycalfetchonstart is false, the monthly personal calendar loads a
                    // year either side at startup. Otherwise it loads the same 15 days back and 45
                    // forward as other views.
                    if (!cJTScheduler.b_mycalfetchonstart)
                    {
                        this.longestFetchedInterval.Start = schedulerControl1.Start.AddDays(-365);
                        this.longestFetchedInterval.End = schedulerControl1.Start.AddDays(365);
                    }
                    else
                    {
                        this.longestFetchedInterval.Start = schedulerControl1.Start.AddDays(-15);
                        this.longestFetchedInterval.End = schedulerControl1.Start.AddDays(45);
                    }
                }
                else
                {
                    this.longestFetchedInterval.Start = schedulerControl1.Start.AddDays(-15);
                    this.longestFetchedInterval.End = schedulerControl1.Start.AddDays(45);
                }
                schedulerControl1.Views.TimelineView.AppointmentDisplayOptions.EndTimeVisibility = AppointmentTimeVisibility.Never;
                schedulerControl1.Views.TimelineView.AppointmentDisplayOptions.StartTimeVisibility = AppointmentTimeVisibility.Never;
                schedulerControl1.Views.GanttView.AppointmentDisplayOptions.EndTimeVisibility = AppointmentTimeVisibility.Never;
                schedulerControl1.Views.GanttView.AppointmentDisplayOptions.StartTimeVisibility = AppointmentTimeVisibility.Never;
                this.schedulerControl1.AppointmentDrag += new DevExpress.XtraScheduler.AppointmentDragEventHandler(this.schedulerControl1_AppointmentDrag);
                schedulerControl1.AppointmentDrop += new DevExpress.XtraScheduler.AppointmentDragEventHandler(this.schedulerControl1_AppointmentDrop);

                schedulerStorage1.AppointmentsChanged += new DevExpress.XtraScheduler.PersistentObjectsEventHandler(this.schedulerStorage1_AppointmentsChanged);
                schedulerStorage1.AppointmentChanging += new DevExpress.XtraScheduler.PersistentObjectCancelEventHandler(this.schedulerStorage1_AppointmentChanging);
                // Creating appointments in the control is turned off. New bookings go through
                // AddJobAppointment or the context menu.
                schedulerControl1.OptionsCustomization.AllowAppointmentCreate = DevExpress.XtraScheduler.UsedAppointmentType.None;
                this.schedulerStorage1.AppointmentDeleting += new DevExpress.XtraScheduler.PersistentObjectCancelEventHandler(this.schedulerStorage1_AppointmentDeleting);
                this.schedulerStorage1.AppointmentsDeleted += new PersistentObjectsEventHandler(schedulerStorage1_AppointmentsDeleted);
                this.schedulerControl1.RemindersFormShowing += new DevExpress.XtraScheduler.RemindersFormEventHandler(this.schedulerControl1_RemindersFormShowing);
                this.schedulerControl1.DoubleClick += new System.EventHandler(this.schedulerControl1_DoubleClick);
                this.schedulerControl1.EditAppointmentFormShowing += new DevExpress.XtraScheduler.AppointmentFormEventHandler(this.schedulerControl1_EditAppointmentFormShowing);
                this.schedulerStorage1.EnableReminders = true;
                // Eight resources per page at start. ActiveViewChanged sets 5 when the timeline is
                // chosen again later.
                this.schedulerControl1.TimelineView.ResourcesPerPage = 8;
                schedulerControl1.PreparePopupMenu += new PreparePopupMenuEventHandler(schedulerControl1_PreparePopupMenu);
                schedulerControl1.ActiveViewChanged += new EventHandler(schedulerControl1_ActiveViewChanged);
                schedulerControl1.SelectionChanged += new System.EventHandler(this.schedulerControl1_SelectionChanged);
                schedulerControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.schedulerControl1_MouseDown);
                schedulerControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.schedulerControl1_MouseUp);
                schedulerControl1.GotoDateFormShowing += new DevExpress.XtraScheduler.GotoDateFormEventHandler(this.schedulerControl1_GotoDateFormShowing);

                // Built before the first load so the resource filter applies to it.
                this.SetSearchWhere();

                // Default source: the hour table, with fratype fixed to HOUR and teller and objid
                // set to 0, so it has the same columns as the calendar views below.
                this.s_resselect = "select 'HOUR' as fratype, resid, firma_k, person_k, startdate, enddate, remdate, allday, status, cost_type, objectid, 0 as teller, 0 as objid, subject, description, private, reg_av, reg_dato, timer_est, timer, type, statusid, labelid, resourceid, resourceids, recurrenceinfo, reminderinfo, outlookentryid from t219person_timer";

                if (s_event == "ShowResources" || s_event == "FindResources")
                {
                    if (s_resparam1 == "AVDJOBS")
                    {
                        this.s_resselect = "select fratype, resid, firma_k, person_k, startdate, enddate, remdate, allday, status, cost_type, objectid, teller, objid, subject, description, private, reg_av, reg_dato, timer_est, timer, type, statusid, labelid, resourceid, resourceids, recurrenceinfo, reminderinfo, outlookentryid from avdkalender";
                    }
                    else
                    {
                        if (this.b_showansvutfjobs)
                        {
                            this.s_resselect = "select fratype, resid, firma_k, person_k, startdate, enddate, remdate, allday, status, cost_type, objectid, teller, objid, subject, description, private, reg_av, reg_dato, timer_est, timer, type, statusid, labelid, resourceid, resourceids, recurrenceinfo, reminderinfo, outlookentryid from personkalender";
                        }
                    }
                }
                else if (s_event == "ShowJobs")
                {
                    this.s_resselect = WELDEBEX.cJobPlanRow.JobPlanSelect;
                }
                // Adds one day for the same reason: the upper date bound in the query is
                // exclusive.
                this.GetResources(this.longestFetchedInterval.Start, this.longestFetchedInterval.End.AddDays(1), null, true);
                // Paint clears b_init, so filters and FetchAppointments start acting from the
                // first drawn frame.
                schedulerControl1.Paint += new PaintEventHandler(schedulerControl1_Paint);

                // Attached after the first load. From here on, scrolling outside
                // longestFetchedInterval loads more.
                this.schedulerStorage1.FetchAppointments += new DevExpress.XtraScheduler.FetchAppointmentsEventHandler(this.schedulerStorage1_FetchAppointments);

                this.schedulerStorage1.FilterAppointment += new DevExpress.XtraScheduler.PersistentObjectCancelEventHandler(this.schedulerStorage1_FilterAppointment);

                // ToolTips:
                DevExpress.Utils.ToolTipController ttctr = new ToolTipController();
                // Tooltips stay up for 10 seconds (10000 ms).
                ttctr.AutoPopDelay = 10000;
                ttctr.BeforeShow += new ToolTipControllerBeforeShowEventHandler(ttctr_BeforeShow);
                schedulerControl1.ToolTipController = ttctr;
                schedulerControl1.OptionsView.ToolTipVisibility = ToolTipVisibility.Always;

                // SuperTip lets ttctr_BeforeShow fill in the title and text.
                ttctr.ToolTipType = ToolTipType.SuperTip;
            }
            catch (JTDBConn.cDBException e)
            {
                JTUserMessage.cUserMessage.ShowMessage(e.JTMessage);
                base.Dispose();
            }
            catch (System.Exception e)
            {
                JTUserMessage.cUserMessage.ShowMessage(e.Message);
                base.Dispose();
            }
        }

        /// <summary>
        /// Replaces the built-in go-to-date dialog with cJTChooseDate. The chosen date plus the
        /// chosen hour and minute become the new start.
        /// </summary>
        void schedulerControl1_GotoDateFormShowing(object sender, GotoDateFormEventArgs e)
        {
            e.Handled = true;
            DateTime dt = schedulerControl1.Start;
            cJTChooseDate cd = new cJTChooseDate(dt.Date, 7, 0);
            if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                schedulerControl1.Start = cd.ChosenDate.Date.AddHours(cd.ChosenTime.Hour).AddMinutes(cd.ChosenTime.Minute);
            }
        }

        /// <summary>
        /// Selection at mouse-down. Mouse-up compares against it to tell a drag-select from a plain
        /// click.
        /// </summary>
        private TimeInterval tempmousedown;
        private void schedulerControl1_MouseDown(object sender, MouseEventArgs e)
        {
            tempmousedown = this.schedulerControl1.SelectedInterval;
        }

        /// <summary>
        /// Every mouse-up may book or choose a resource. AddNewResourceFromSelection decides.
        /// </summary>
        private void schedulerControl1_MouseUp(object sender, MouseEventArgs e)
        {
            this.AddNewResourceFromSelection(false);
        }


        private void schedulerStorage1_FilterAppointment(object sender, PersistentObjectCancelEventArgs e)
        {
            // An appointment is hidden if its label or its status is in the matching filter set.
            // An empty set hides nothing.
            if (this.ht_labelfilter.Count > 0)
            {
                if (this.ht_labelfilter.ContainsKey(((Appointment)e.Object).LabelId))
                {
                    e.Cancel = true;
                }
            }
            if (this.ht_statusfilter.Count > 0)
            {
                if (this.ht_statusfilter.ContainsKey(((Appointment)e.Object).StatusId))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Only appointment tooltips are changed. Other hover targets keep the default.
        /// </summary>
        void ttctr_BeforeShow(object sender, ToolTipControllerShowEventArgs e)
        {
            ToolTipController ctrl = sender as ToolTipController;
            AppointmentViewInfo viewInfo = ctrl.ActiveObject as AppointmentViewInfo;
            if(viewInfo == null) return;
            e.IconType = ToolTipIconType.Hand;
            e.Title = viewInfo.Appointment.Subject;
            e.ToolTip = this.GetCustomDescription(viewInfo);
        }

        /// <summary>
        /// Job and plan entries show the object summary from the database, and other entries their
        /// Description. GetAppNode runs a query for these, so a tooltip can reach the database.
        /// </summary>
        string GetCustomDescription(AppointmentViewInfo aptViewInfo)
        {
            cNodeType node = this.GetAppNode(aptViewInfo.Appointment);
            if(node.ObjectCategory == "J" || node.ObjectCategory == "JS")
            {
                return cObject.GetObjectSummary(this.activeconn, node);
            }
            else 
            {
                return aptViewInfo.Appointment.Description; 
            }
        }

		/// <summary>
		/// Builds the context menu for one job or plan node. For nodes that are not job specs, it
		/// adds plan, execute, status, resource, print and mail items, each enabled from
		/// SystemStatus, ObjectCatType2 and module switches. Delete, document, image, list, defect,
		/// nonconformity and property items follow for every node. Each item's Tag is the command
		/// that CallMenuEvent passes on.
		/// </summary>
		private void WorkOrderItems(cNodeType popupnode, DevExpress.XtraScheduler.SchedulerPopupMenu menu)
        {
			DevExpress.Utils.Menu.DXMenuItem mu = null;
            if (popupnode.NodeType != "JOBBSPES")
            {
				mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("TBMPlan"));
				mu.Tag = "JobEvent_Plan"; mu.Image = LanviZo.cLanviZo.GetJTImage("Plan");
				mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
				// Planning is enabled only for status B or category C. Execute items need status P
				// and a node that is not history.
				if (popupnode.SystemStatus == "B" || popupnode.ObjectCatType2 == "C") { mu.Enabled = true; } else { mu.Enabled = false; }
				mu = null;
				mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("TBMPlanEdit"));
				mu.Image = LanviZo.cLanviZo.GetJTImage("PlanAndEdit");
				mu.Tag = "JobEvent_PlanAndEdit";
				mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
				if (popupnode.SystemStatus == "B" || popupnode.ObjectCatType2 == "C") { mu.Enabled = true; } else { mu.Enabled = false; }
				mu = null;
                if (cStartData.AllowQuickExecution)
                {
					mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("TBMExecute"));
					mu.BeginGroup = true;
					mu.Image = LanviZo.cLanviZo.GetJTImage("Execute");
					mu.Tag = "JobEvent_Execute";
					mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
					// Example: SystemStatus P on a node that is not history enables execution. A
					// HISTORY node or status B disables it.
					if (popupnode.SystemStatus == "P" && popupnode.NodeType != "HISTORY") { mu.Enabled = true; } else { mu.Enabled = false; }
					mu = null;
                }
				mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("TBMExecuteEdit"));
				mu.Image = LanviZo.cLanviZo.GetJTImage("ExecuteAndEdit");
				mu.Tag = "JobEvent_ExecuteAndEdit";
				mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
				if (popupnode.SystemStatus == "P" && popupnode.NodeType != "HISTORY") { mu.Enabled = true; } else { mu.Enabled = false; }
				mu = null;
                if (cStartData.AllowPartialExecution)
                {
					mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("TBMExecutePartly"));
					mu.Image = LanviZo.cLanviZo.GetJTImage("Execute");
					mu.Tag = "JobEvent_ExecutePartly";
					mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
					if (popupnode.SystemStatus == "P" && popupnode.NodeType != "HISTORY") { mu.Enabled = true; } else { mu.Enabled = false; }
					mu = null;
                }
				mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("TBMNotExecuted"));
				mu.Image = LanviZo.cLanviZo.GetJTImage("Execute");
				mu.Tag = "JobEvent_NotExecutedAndEdit";
				mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
				// Not-executed starts enabled and is disabled only for category J and history
				// nodes.
				if (popupnode.ObjectCatType2 == "J" || popupnode.NodeType == "HISTORY") { mu.Enabled = false; }
				mu = null;
                if (JTLib.cStartData.GetJTParameter("UseInProgressStatus") == "J" && cStartData.UserCreateJob)
                {
                    if (popupnode.SystemStatus == "P" && (popupnode.ObjectCatType2 == "A" || popupnode.ObjectCatType2 == "R"))
                    {
						mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("SetStatusInProgress"));
						mu.BeginGroup = true; mu.Image = LanviZo.cLanviZo.GetJTImage("Plan");
						mu.Tag = "JobEvent_SetInProgress"; menu.Items.Add(mu);
						mu.Click += new EventHandler(this.CallMenuEvent); mu = null;
                    }
                }
                if (JTLib.cStartData.CheckModule("PARAM_JOBAPPROV") && JTLib.cStartData.UserCloseJob)
                {
                    if (!cStartData.CheckModule("TEKOK"))
                    {
                        if (popupnode.SystemStatus == "P" && (popupnode.ObjectCatType2 == "U" || popupnode.ObjectCatType2 == "I" || popupnode.ObjectCatType2 == "D" || popupnode.ObjectCatType2 == "H"))
                        {
                            bool notallowed = false;
                            if (JTLib.cStartData.CheckModule("TEKOK"))
                            {
                                if (WELDEBEX.cCommonSQL.GetJobApprovalStatus(JTDBConn.cActiveConn.ActiveConn, popupnode.NodeCode) == "L") { notallowed = true; }
                            }
                            if (!notallowed)
                            {
								mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("FINWORKORDER"));
								mu.BeginGroup = true; mu.Image = LanviZo.cLanviZo.GetJTImage("Execute");
								mu.Tag = "JobEvent_Finish"; menu.Items.Add(mu);
								mu.Click += new EventHandler(this.CallMenuEvent); mu = null;
                            }
                        }
                    }
                    if (popupnode.SystemStatus == "O" && (popupnode.ObjectCatType2 == "A" || popupnode.ObjectCatType2 == "R"))
                    {
						mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("PLANWORKORDER"));
						mu.BeginGroup = true; mu.Image = LanviZo.cLanviZo.GetJTImage("Plan");
						mu.Tag = "JobEvent_ReadyForExec"; menu.Items.Add(mu);
						mu.Click += new EventHandler(this.CallMenuEvent); mu = null;
                    }
                }
                if (JTLib.cStartData.CheckModule("RESSURS"))
                {
                        bool notallowed = false;
                        if (JTLib.cStartData.CheckModule("TEKOK"))
                        {
                            if (WELDEBEX.cCommonSQL.GetJobApprovalStatus(JTDBConn.cActiveConn.ActiveConn, popupnode.NodeCode) == "L") { notallowed = true; }
                        }
                        if (!notallowed)
                        {
                            if (popupnode.SystemStatus == "O" || popupnode.SystemStatus == "P")
                            {
						        mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("AddPersons"));
						        mu.BeginGroup = true; mu.Image = LanviZo.cLanviZo.GetJTImage("Plan");
						        mu.Tag = "AddPersons"; menu.Items.Add(mu);
						        mu.Click += new EventHandler(this.CallMenuEvent); mu = null;
                            }
                            if (JTLib.cStartData.CustomerID == "20162" || JTLib.cStartData.JTDebug == "J")
                            {
						        mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("AddArticleSpecial"));
						        mu.BeginGroup = true; mu.Image = LanviZo.cLanviZo.GetJTImage("Plan");
						        mu.Tag = "AddArticleSpecial"; menu.Items.Add(mu);
						        mu.Click += new EventHandler(this.CallMenuEvent); mu = null;
                            }
                        }
                }
				mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("TBMPrintWO"));
				mu.BeginGroup = true; mu.Image = LanviZo.cLanviZo.GetJTImage("PrintSmall");
                mu.Tag = "Print_SelectedWorkOrder"; mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
                // Printing is off for plan statuses B and F.
                if (popupnode.ObjectCatType2 == "B" || popupnode.ObjectCatType2 == "F") { mu.Enabled = false; } else { mu.Enabled = true; }
				mu = null;
                if (cStartData.CheckModule("OUTLOOK"))
                {
					mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("TBMSendEMailWO"));
					mu.Image = LanviZo.cLanviZo.GetJTImage("EMail");
					mu.Tag = "SendWorkOrderEMail";
					mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
					if (popupnode.SystemStatus == "P") { mu.Enabled = true; } else { mu.Enabled = false; }
					mu = null;
                }
            }
			mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("TBMDelete"));
			mu.BeginGroup = true; mu.Image = LanviZo.cLanviZo.GetJTImage("DeleteSmall");
			mu.Tag = "Delete";
			mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
			// Delete is off for nodes with status B.
			if (popupnode.SystemStatus == "B") { mu.Enabled = false; }
			mu = null;
            // DeleteResource is offered only when the control was opened from a job.
            if (s_fromobjid != null)
            {
				mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("DeleteResource"));
				mu.BeginGroup = true; mu.Image = LanviZo.cLanviZo.GetJTImage("DeleteSmall");
                mu.Tag = "DeleteResource";
				mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
				if (popupnode.SystemStatus == "B") { mu.Enabled = false; }
				mu = null;
            }
			mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("MNewDocRel"));
			mu.BeginGroup = true;
			mu.Tag = "NewRel_Doc"; mu.Image = LanviZo.cLanviZo.GetJTImage("DocSmall");
			mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
			mu = null;
			mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("MNewDocRelFromDB"));
			mu.Tag = "NewRel_DocFromDB"; mu.Image = LanviZo.cLanviZo.GetJTImage("DocSmall");
			mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
			mu = null;
			mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("MNewDocRelLink"));
			mu.Tag = "NewRel_DocLink"; mu.Image = LanviZo.cLanviZo.GetJTImage("DocSmall");
			mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
			mu = null;
			mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("MNewImageRel"));
			mu.Tag = "NewRel_Image"; mu.Image = LanviZo.cLanviZo.GetJTImage("PhotoSmall");
			mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
			mu = null;
			mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("MNewImageRelFromDB"));
			mu.Tag = "NewRel_ImageFromDB"; mu.Image = LanviZo.cLanviZo.GetJTImage("PhotoSmall");
			mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
			mu = null;
			if (!JTLib.cStartData.CheckModule("TEKOK"))
			{
				mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("MJobPlan"));
				mu.BeginGroup = true; mu.Image = LanviZo.cLanviZo.GetJTImage("Planlagt");
				mu.Tag = "ShowList_JS";
				mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
				mu = null;
				mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("MJobSpec"));
				mu.BeginGroup = true;
				mu.Tag = "ShowJobSpes";
				mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
				mu = null;
			}
            // Generating a job plan is offered for job specs and for status B nodes outside
            // category C.
            if (popupnode.NodeType == "JOBBSPES" || (popupnode.SystemStatus == "B" && popupnode.ObjectCatType2 != "C"))
            {
				mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("TBMGenJobPlan"));
				mu.BeginGroup = true;
				mu.Tag = "GenJobPlanJS";
				mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
				mu = null;
            }
			if (!JTLib.cStartData.CheckModule("TEKOK"))
			{
				mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("MEquipment"));
				mu.BeginGroup = true;
				mu.Tag = "ShowEquip";
				mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
				mu = null;
			}
			if (JTLib.cStartData.CheckModule("FEIL"))
			{
				mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetUserMessage("SHOWRELATEDDEFECT"));
				mu.BeginGroup = true; mu.Image = LanviZo.cLanviZo.GetJTImage("ZoomIn");
				mu.Tag = "JobEvent_ShowDefect";
				mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
				if ((popupnode.ObjectCatType != null) && (popupnode.ObjectCatType.IndexOf("FJ") > -1 || popupnode.ObjectCatType.IndexOf("KF") > -1)) { mu.Enabled = true; } else { mu.Enabled = false; }
				mu = null;
			}
			if (JTLib.cStartData.CheckModule("AVVIK"))
			{
				mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetUserMessage("SHOWRELATEDNONCONF"));
				mu.Image = LanviZo.cLanviZo.GetJTImage("ZoomIn");
				mu.Tag = "JobEvent_ShowNonConf";
				mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
				if (popupnode.ObjectCatType == "KA" + popupnode.ObjectCatType2 || popupnode.ObjectCatType.IndexOf("KA") > -1 || popupnode.ObjectCatType.IndexOf("AJ") > -1) { mu.Enabled = true; } else { mu.Enabled = false; }
				mu = null;
			}
			mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("MProperties"));
			mu.BeginGroup = true; mu.Image = LanviZo.cLanviZo.GetJTImage("PropSmall");
			mu.Tag = "Get";
			mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
			mu = null;
            // Dependencies can be added only from the Gantt view.
            if (schedulerControl1.ActiveView.Type == DevExpress.XtraScheduler.SchedulerViewType.Gantt)
            {
				mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("ADDDEPEN"));
				mu.BeginGroup = true;
				mu.Image = LanviZo.cLanviZo.GetJTImage("PropSmall");
				mu.Tag = "AddJobDependency";
				mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
				mu = null;
            }
		}
		
		/// <summary>
		/// Handles every context-menu command. With exactly one appointment selected, it runs the
		/// command on that appointment's node and then updates the appointment from the result.
		/// With none or several selected, it runs the command on the selected date instead. Errors
		/// are shown, not thrown.
		/// </summary>
		private void CallMenuEvent(object sender, System.EventArgs e)
		{
			try
			{
				if(this.schedulerControl1.SelectedAppointments.Count == 1)
				{
					string s_event = ((DevExpress.Utils.Menu.DXMenuItem)sender).Tag.ToString();
					if(s_event == "DeleteResource")
					{
						this.DeleteResourceFromWorkOrder();
					}
					else if(s_event == "AddJobDependency")
					{
					}
					else
					{
						cNodeType node = this.GetAppNode(this.schedulerControl1.SelectedAppointments[0]);
						if(node != null)
						{
							// JSCode tells whether a job was made from a plan row; empty or "0"
							// means it was not.
							string s_jsteller = "0";
							if (node.JSCode != null && node.JSCode.Length > 0 && node.JSCode != "0")
							{
								s_jsteller = node.JSCode;
							}
							bool b_existing_job = false;
							if (node.ObjectCategory == "J" && node.NodeType != "ESTIMATEDJOB")
							{
								b_existing_job = true;
							}
							DataSet jobds = new DataSet();
							// For a job made from a plan row, the job row is read before the event
							// runs. After a NodeDeleted result it is needed to restore the plan
							// row.
							if (b_existing_job && s_jsteller != "0")
							{
								string s_sql = WELDEBEX.cJob.JobSelect + " where objectid = " + node.NodeCode;
								string s_sqlres = "OK";
								try
								{
									s_sqlres = activeconn.GetDataSet(ref jobds,
										"t24jobb_historikk", s_sql);
									if (s_sqlres != "OK") { throw new JTDBConn.cDBException(s_sqlres); }
								}
								catch (JTDBConn.cDBException ce)
								{
									cUserMessage.ShowMessage(ce.JTMessage);
								}
								catch (System.Exception se)
								{
									cUserMessage.ShowMessage(se.Message);
								}
							}
							cJTEvent newevent = new cJTEvent(activeconn);
							this.s_eventobject = null;
							newevent.jteventfinished += new EventHandler(this.newevent_jteventfinished);
							ArrayList q = new ArrayList();
							q.Add(node);
							string s_res = newevent.PerformEvent(s_event, q);
							// NodeUpdated, for example after planning, points the appointment at
							// the new job and gives it the label of that job's status.
							if (s_res == "NodeUpdated")
							{
								if (this.schedulerControl1.SelectedAppointments.Count == 1)
								{
									// b_updatedata is false while fields are rewritten. Without
									// it, the storage change and delete handlers would check and
									// save these edits as user changes.
									b_updatedata = false;
									this.schedulerControl1.SelectedAppointments[0].CustomFields["ObjectID"] = node.NodeCode;
									this.schedulerControl1.SelectedAppointments[0].CustomFields["JSTeller"] = "0";
									if(s_resplantype == "ShowJobs")
									{
										this.schedulerControl1.SelectedAppointments[0].CustomFields["JTStatus"] = node.ObjectCatType2;
									}
									else
									{
										this.schedulerControl1.SelectedAppointments[0].CustomFields["CostType"] = "J";
									}
									int i_sort = 0;
									s_res = "OK";
									try
									{
										// The label id is the sortering of the status code in
										// reslabels, or 0 when the lookup fails.
										s_res = this.activeconn.GetInteger("select sortering from reslabels where label = '" + SqlText(node.ObjectCatType2) + "'", ref i_sort);
										if (s_res != "OK") { throw new JTDBConn.cDBException(s_res); }
									}
									catch { }
									this.schedulerControl1.SelectedAppointments[0].LabelId = i_sort;
									b_updatedata = true;
								}
							}
							else if (s_res == "NodeDeleted")
							{
								b_updatedata = false;
								// When the event removes a job that came from a plan row, the
								// appointment goes back to that plan row instead of being deleted.
								// It gets the plan's objectid, the matching js_teller, the due
								// dates and the label of status "B".
								if (b_existing_job && s_jsteller != "0")
								{
									if (jobds.Tables[0] != null && jobds.Tables[0].Rows.Count > 0)
                                    {
										DataRow r = jobds.Tables[0].Rows[0];
										this.schedulerControl1.SelectedAppointments[0].CustomFields["ObjectID"] = r["js_objectid"];
						                
										// The plan row is matched by the Julian day of the job's
										// due date, so the time of day is ignored; an empty due
										// date matches no row and js_teller stays 0.
										string sq = "select js_teller from t100jobbplan where js_objectid = " + r["js_objectid"].ToString() + " and to_char(forfdato,'J') =  to_char(to_date('" + string.Format("{0:dd.MM.yyyy}", r["forf_dato"]) + "','dd.mm.yyyy'),'J')";
										int js_teller = 0;
										try
										{
											string s_sqlres = activeconn.GetInteger(sq,
												ref js_teller);
											if (s_sqlres != "OK") { throw new JTDBConn.cDBException(s_sqlres); }
										}
										catch (JTDBConn.cDBException ce)
										{
											cUserMessage.ShowMessage(ce.JTMessage);
										}
										catch (System.Exception se)
										{
											cUserMessage.ShowMessage(se.Message);
										}
										// The start moves to the due date. The end moves to the
										// deadline, or to the due date when there is no deadline.
										// Empty values leave the times as they are.
										if (r["forf_dato"].ToString().Length > 0)
                                        {
                                        this.schedulerControl1.SelectedAppointments[0].Start = System.Convert.ToDateTime(r["forf_dato"]);
                                        }
                                        if (r["frist_ferdig_dato"].ToString().Length > 0)
                                        {
                                            this.schedulerControl1.SelectedAppointments[0].End = System.Convert.ToDateTime(r["frist_ferdig_dato"]);
                                        }
                                        else if (r["forf_dato"].ToString().Length > 0)
                                        {
                                            this.schedulerControl1.SelectedAppointments[0].End = System.Convert.ToDateTime(r["forf_dato"]);
                                        }
										this.schedulerControl1.SelectedAppointments[0].CustomFields["JSTeller"] = js_teller;
										
										if (s_resplantype == "ShowJobs")
										{
											this.schedulerControl1.SelectedAppointments[0].CustomFields["JTStatus"] = "B";
										}
										else
										{
											this.schedulerControl1.SelectedAppointments[0].CustomFields["CostType"] = "JS";
										}
										int i_sort = 0;
										s_res = "OK";
										try
										{
											s_res = this.activeconn.GetInteger("select sortering from reslabels where label = 'B'", ref i_sort);
											if (s_res != "OK") { throw new JTDBConn.cDBException(s_res); }
										}
										catch { }
										this.schedulerControl1.SelectedAppointments[0].LabelId = i_sort;
									}
								}
								else
								{
									// For other deleted nodes the appointment is removed. The
									// change is accepted at once so SaveResources does not delete
									// it again.
									this.schedulerControl1.SelectedAppointments[0].Delete();
									this.ds_sch.AcceptChanges();
								}
								b_updatedata = true;
							}
						}
					}
				}
                else
                {
                    string s_event = ((DevExpress.Utils.Menu.DXMenuItem)sender).Tag.ToString();
                    // Registration uses the start date of the selected interval. On success the
                    // view reloads through "CalendarItemAdded".
                    if (s_event == "ResourcePlan_RegMyResUse")
                    {
                        cJTNewResource cn = new cJTNewResource(JTDBConn.cActiveConn.ActiveConn, this.schedulerControl1.SelectedInterval.Start.Date);
                        if (cn.RegistrateMyResources() == "OK")
                        {
                            this.PerformEvent(new cJTEventArgs("CalendarItemAdded"));
                        }
                    }
                    else
                    {
                        cJTEvent newevent = new cJTEvent(activeconn);
                        this.s_eventobject = null;
                        newevent.jteventfinished += new EventHandler(this.newevent_jteventfinished);
                        ArrayList q = new ArrayList();
                        // A node holding only the date tells the event which day was selected, for
                        // commands such as New_WorkOrder.
                        cNodeType node = new cNodeType();
                        node.NodeType = "FromSchedulerDate";
                        node.NodeDate = this.schedulerControl1.SelectedInterval.Start.Date;
                        q.Add(node);
                        string s_res = newevent.PerformEvent(s_event, q);
                    }
                }
			}
			catch (System.Exception se)
			{
				cUserMessage.ShowMessage(se.Message);
			}
		}

		/// <summary>
		/// With one job or plan appointment selected, the default menu is replaced by the
		/// work-order items. With some other single appointment, the default menu is kept. With no
		/// or several appointments selected, a new work order item and a registration item are
		/// added to the default menu.
		/// </summary>
		private void AddMenu(DevExpress.XtraScheduler.SchedulerPopupMenu menu)
        {
            if (this.schedulerControl1.SelectedAppointments.Count == 1)
            {
                cNodeType node = this.GetAppNode(this.schedulerControl1.SelectedAppointments[0]);
                if (node != null && (node.ObjectCategory == "J" || node.ObjectCategory == "JS"))
                {
                    ((DevExpress.Utils.Menu.DXSubMenuItem)menu).Items.Clear();
                    this.WorkOrderItems(node, menu);
                }
            }
            else
            {
				DevExpress.Utils.Menu.DXMenuItem mu = null;
				mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("MNew") + " " + JTLib.cJTApplicationText.GetMenuText("MWorkOrder").ToLower());
                mu.BeginGroup = true; mu.Tag = "New_WorkOrder"; mu.Image = LanviZo.cLanviZo.GetJTImage("Plan");
				mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
				mu = null;
				mu = new DevExpress.Utils.Menu.DXMenuItem(JTLib.cJTApplicationText.GetMenuText("TBMRegFravar"));
				mu.BeginGroup = true; mu.Tag = "ResourcePlan_RegMyResUse"; mu.Image = LanviZo.cLanviZo.GetJTImage("NewSmall");
                mu.Click += new EventHandler(this.CallMenuEvent); menu.Items.Add(mu);
            }
        }

        private void schedulerControl1_AppointmentDrop(object sender, AppointmentDragEventArgs e)
        {
        }

        private void schedulerControl1_PreparePopupMenu(object sender, PreparePopupMenuEventArgs e)
        {
            if (e.Menu != null)
            {
                this.AddMenu(e.Menu);
            }
        }

        /// <summary>
        /// Job and plan entries open in the object form instead of the scheduler's own editor.
        /// Other entries keep the built-in form.
        /// </summary>
        private void schedulerControl1_EditAppointmentFormShowing(object sender, AppointmentFormEventArgs e)
        {
            cNodeType node = this.GetAppNode(e.Appointment);
            cJTEvent newevent = new cJTEvent(activeconn);
            newevent.UseSameForm=false;
            ArrayList q = new ArrayList();
            if (node.ObjectCategory == "J" || node.ObjectCategory == "JS")
            {
                e.Handled = true;
                this.s_eventobject = node.NodeCode;
                q.Add(node);
                newevent.PerformEvent("Get", q);
                newevent.jteventfinished += new EventHandler(this.newevent_jteventfinished);
            }
        }

		/// <summary>
		/// Checks a delete before it happens. AllowedChange must agree first, and then the user
		/// confirms any delete of an entry that is not an hour row.
		/// </summary>
		private void schedulerStorage1_AppointmentDeleting(object sender, DevExpress.XtraScheduler.PersistentObjectCancelEventArgs e)
        {
            if (b_updatedata)
            {
                if (!this.AllowedChange((Appointment)e.Object, "Delete"))
                {
                    e.Cancel = true;
                }
                else
                {
                    if (schedulerControl1.SelectedAppointments.Count > 0)
                    {
                        // Hour rows ("HOUR") are deleted without asking. Other kinds ask with a
                        // category-specific message, or the general one if that text is empty.
                        string s_subtype = ((Appointment)schedulerControl1.SelectedAppointments[0]).CustomFields["FraType"].ToString();
                        if (s_subtype != "HOUR")
                        {
                            cNodeType node = this.GetAppNode(this.schedulerControl1.SelectedAppointments[0]);
                            // The message key is "ASKDELETE" plus the node category.
                            string s_quest = cJTApplicationText.GetUserMessage("ASKDELETE" + node.ObjectCategory);
                            if (s_quest.Length == 0)
                            {
                                s_quest = cJTApplicationText.GetUserMessage("ASKDELETE");
                            }
                            string s_answer = cUserMessage.AskMessageYesNo(s_quest, cStartData.JTAppMainName);
                            if (s_answer != "Yes")
                            {
                                e.Cancel = true;
                            }
                        }
                    }
                }
            }
        }

        private void schedulerControl1_RemindersFormShowing(object sender, DevExpress.XtraScheduler.RemindersFormEventArgs e)
        {
        }

        /// <summary>
        /// Filter and event handlers ignore input until the control has painted once. Setup in the
        /// constructor runs with b_init still true.
        /// </summary>
        private void schedulerControl1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            this.b_init = false;
        }

        /// <summary>
        /// Sets Month for MyMonth and Timeline otherwise, passing through Week first.
        /// </summary>
        public void RefreshView()
        {
            schedulerControl1.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Week;
            if(s_resparam1 == "MyMonth")
            {
                schedulerControl1.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Month;
            }
            else
            {
                schedulerControl1.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Timeline;
            }
        }

        /// <summary>
        /// Outside the resource view, this tells the host which node is selected. It needs a
        /// jtresselected handler.
        /// </summary>
        private void schedulerControl1_SelectionChanged(object sender, System.EventArgs e)
        {
            if(s_resplantype != "ShowResources")
            {
                if (this.schedulerControl1.SelectedAppointments.Count > 0)
                {
                    if (jtresselected != null)
                    {
                        cNodeType node = this.GetAppNode(this.schedulerControl1.SelectedAppointments[0]);
                        jtresselected(this, new cJTEventArgs("ActiveNodeChanged", node));
                    }
                }
            }
        }

        /// <summary>
        /// Books the selected resource on job s_fromobj as a new hour row, saves and commits it,
        /// then reloads the side panel's hours. The person and category come from the selected
        /// resource's t146person row. The estimated hours come from the job's person needs for that
        /// category. Returns "OK" or the error text.
        /// </summary>
        public string AddJobAppointment(bool b_dc, DevExpress.XtraScheduler.TimeInterval tint, string s_fromobj)
        {
            string s_result = "OK";
            try
            {
                WELDEBEX.cJob jo = new WELDEBEX.cJob(this.activeconn, s_fromobj);
                if (jo.ObjectFound)
                {
                    int i_resid = 0;
                    // The new row takes its resid from the RESOURCE sequence.
                    s_result = this.activeconn.NextSequenceId(ref i_resid, "RESOURCE");
                    if (s_result != "OK") { throw new JTDBConn.cDBException(s_result); }
                    DataSet ds = new DataSet();
                    s_result = this.activeconn.GetDataSet(ref ds, "t146person", "select person_k, pers_kat from t146person where firma_k = 'INTERN' and objectid = " + this.schedulerControl1.SelectedResource.Id.ToString()); 
                    if (s_result != "OK") { throw new JTDBConn.cDBException(s_result); }
                    string s_person = "";
                    string s_perskat = "";
                    double d_antall = 0;
                    double d_timer = 0;
                    double d_sttimer = 0;
                    if (ds.Tables["t146person"].Rows.Count > 0)
                    {
                        s_person = ds.Tables["t146person"].Rows[0]["person_k"].ToString();
                        s_perskat = ds.Tables["t146person"].Rows[0]["pers_kat"].ToString();
                        ds.Clear();
                        string s_sql = "select sum(nvl(antall_est,0)), sum(nvl(timer_est,0)) from t135ressurser where objectid = " + s_fromobj + " and restype = 'P' and kode = '" + SqlText(s_perskat) + "'";
                        s_result = this.activeconn.GetDataSet(ref ds, "t135ressurser", s_sql);
                        if (s_result != "OK") { throw new JTDBConn.cDBException(s_result); }
                        if (ds.Tables["t135ressurser"].Rows.Count > 0)
                        {
                            if (ds.Tables["t135ressurser"].Rows[0][0].ToString().Length > 0)
                            {
                                d_antall = System.Convert.ToDouble(ds.Tables["t135ressurser"].Rows[0][0]);
                            }
                            if (ds.Tables["t135ressurser"].Rows[0][1].ToString().Length > 0)
                            {
                                d_timer = System.Convert.ToDouble(ds.Tables["t135ressurser"].Rows[0][1]);
                            }
                            if (d_antall > 0)
                            {
                                // Hours per person. Example: 12 estimated hours for 3 people gives
                                // 4 hours. With no count, the total is used.
                                d_sttimer = d_timer / d_antall;
                            }
                            else
                            {
                                d_sttimer = d_timer;
                            }
                        }
                    }
                    // A row added this way is in Added state, so SaveResources writes it through
                    // its insert path.
                    DataRow r = ds_sch.Tables["t219person_timer"].NewRow();
                    r["resid"] = i_resid;
                    r["firma_k"] = "INTERN";
                    r["resourceid"] = this.schedulerControl1.SelectedResource.Id.ToString();
                    r["person_k"] = s_person;
                    // A double-click books the whole job period as all-day. A drag books exactly
                    // the selected interval and its length in hours.
                    if (b_dc)
                    {
                        r["timer_est"] = d_sttimer;
                        r["startdate"] = jo.JobDate();
                        r["enddate"] = jo.JobEndDate();
                        r["allday"] = "True";
                    }
                    else
                    {
                        r["timer_est"] = tint.Duration.TotalHours;
                        r["startdate"] = tint.Start;
                        r["enddate"] = tint.End;
                        r["allday"] = "False";
                    }
                    r["objectid"] = JTLib.cFunctions.ObjectIdToInt(s_fromobj);
                    r["cost_type"] = "J";
                    r["status"] = "GODKJENT";
                    r["private"] = "N";
                    r["fratype"] = "HOUR";
                    r["reg_av"] = JTLib.cStartData.JTUser;
                    r["reg_dato"] = DateTime.Now;
                    ds_sch.Tables["t219person_timer"].Rows.Add(r);
                    this.SaveResources();
                    activeconn.Commit();
                }
                this.GetHoursForJob(s_fromobj);
            }
            catch (JTDBConn.cDBException e)
            {
                return e.JTMessage;
            }
            catch (System.Exception e)
            {
                return e.Message;
            }
            return s_result;
        }
        #endregion

        #region Events i skjemaet - dobbelklikk i tabellen
        /// <summary>
        /// A double-click books the whole job period (b_dc is true).
        /// </summary>
        private void schedulerControl1_DoubleClick(object sender, System.EventArgs e)
        {
            this.AddNewResourceFromSelection(true);
        }

        /// <summary>
        /// In chooser mode, removes every hour row of the calling job that is booked on the
        /// selected resource, whichever appointment is selected. The removal is then saved in its
        /// own transaction.
        /// </summary>
        private void DeleteResourceFromWorkOrder()
        {
            if (this.b_lovview)
            {
                if (this.jtresselected != null)
                {
                    if (this.schedulerControl1.SelectedAppointments.Count > 0)
                    {
                        if (this.schedulerControl1.SelectedResource != null)
                        {
                            if (s_fromobjid != null)
                            {
                                if (this.ds_sch != null && this.ds_sch.Tables["t219person_timer"] != null)
                                {
                                    DataRow[] dea = this.ds_sch.Tables["t219person_timer"].Select("objectid=" + s_fromobjid);
                                    if (dea.Length > 0)
                                    {
                                        for (int i = 0; i < dea.Length; i++)
                                        {
                                            if (dea[i]["resourceid"].ToString() == this.schedulerControl1.SelectedResource.Id.ToString())
                                            {
                                                dea[i].Delete();
                                            }
                                        }
                                    }
                                    // The deleted rows for the selected resource on the calling
                                    // job are saved in one transaction, and the hours grid is then
                                    // reloaded.
                                    this.activeconn.BeginTransaction();
                                    this.SaveResources();
                                    this.activeconn.Commit();
                                    this.GetHoursForJob(this.s_fromobjid);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void AddJobDependency()
        {
            if (this.b_lovview)
            {
                if (this.jtresselected != null)
                {
                    if (this.schedulerControl1.SelectedAppointments.Count > 0)
                    {
                        if (this.schedulerControl1.SelectedResource != null)
                        {
                            if (s_fromobjid != null)
                            {
                            }
                        }
                    }
                }
            }
        }

        private bool CheckDiffTimeInteval(TimeInterval ti1, TimeInterval ti2)
        {
            // Compares day-of-month, hour and minute, not full dates, to tell whether the mouse
            // changed the selection.
            if (ti1.Duration.Days != ti2.Duration.Days ||
                    ti1.Duration.Hours != ti2.Duration.Hours ||
                    ti1.Duration.Minutes != ti2.Duration.Minutes ||
                    ti1.Start.Day != ti2.Start.Day ||
                    ti1.Start.Hour != ti2.Start.Hour ||
                    ti1.Start.Minute != ti2.Start.Minute ||
                    ti1.End.Day != ti2.End.Day ||
                    ti1.End.Hour != ti2.End.Hour ||
                    ti1.End.Minute != ti2.End.Minute)
            {
                // Example: 1 March 08:00–10:00 and 1 April 08:00–10:00 count as the same, because
                // only the day of the month is compared.
                return true;
            }
            else { return false; }
        }

        /// <summary>
        /// Chooser mode only. With no appointment selected and a new selection, it either books the
        /// resource on the calling job after the user confirms, or reports PersonSelected to the
        /// host with the resource id and date.
        /// </summary>
        private void AddNewResourceFromSelection(bool b_dc)
        {
            if (this.b_lovview)
            {
                if (this.jtresselected != null)
                {
                    if (this.schedulerControl1.SelectedAppointments.Count == 0)
                    {
                        // On mouse-up a resource is only added if the selection changed since
                        // mouse-down. A double-click always adds.
                        if (this.schedulerControl1.SelectedInterval != null 
                            && (b_dc || this.CheckDiffTimeInteval(this.schedulerControl1.SelectedInterval, this.tempmousedown))
                            && this.schedulerControl1.SelectedResource != null)
                        {
                            cNodeType n = new cNodeType();
                            n.NodeDate = this.schedulerControl1.SelectedInterval.Start.Date;
                            n.NodeCode = this.schedulerControl1.SelectedResource.Id.ToString();
                            if (this.s_fromobjid != null)
                            {
                                string s_res = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKNEWRESOURCEFORJOB"), cStartData.JTAppMainName);
                                if (s_res == "Yes")
                                {
                                    this.AddJobAppointment(b_dc, this.schedulerControl1.SelectedInterval, s_fromobjid);
                                    schedulerStorage1.RefreshData();
                                }
                            }
                            else
                            {
                                jtresselected(this, new cJTEventArgs("PersonSelected", n));
                            }
                        }
                    }
                }
            }
        }

		#region Events på datasettet
		/// <summary>
		/// Same save and commit as AppointmentsChanged, for deletes.
		/// </summary>
		private void schedulerStorage1_AppointmentsDeleted(object sender, DevExpress.XtraScheduler.PersistentObjectsEventArgs e)
        {
            if (b_savechanges && b_updatedata)
            {
                string s_res = this.SaveResources();
                if (s_res != "OK")
                {
                    cUserMessage.ShowMessage(s_res);
                }
                else
                {
                    this.ds_sch.AcceptChanges();
                    this.activeconn.Commit();
                }
            }
        }

        private void schedulerStorage1_AppointmentInserting(object sender, DevExpress.XtraScheduler.PersistentObjectCancelEventArgs e)
        {
            // Any insert through the storage is refused. Appointments are only added through the
            // table rows.
            Appointment appt = (Appointment)e.Object;
            cUserMessage.ShowMessage("Skal sette inn" + appt.StatusId.ToString() + " - " + appt.LabelId.ToString());
            e.Cancel = true;
        }

        private void schedulerStorage1_AppointmentsInserted(object sender, DevExpress.XtraScheduler.PersistentObjectsEventArgs e)
        {
            Appointment appt = (Appointment)e.Objects[0];
            cUserMessage.ShowMessage("Setter inn" + appt.StatusId.ToString() + " - " + appt.LabelId.ToString());
        }
        #endregion
        #endregion

        #region Event for applikasjon (visningstyper m.m.)
        /// <summary>
        /// Sets how many resources fit on a page for each view type. Gantt instead reloads
        /// dependencies and switches scales.
        /// </summary>
        private void schedulerControl1_ActiveViewChanged(object sender, EventArgs e)
        {
            if (schedulerControl1.ActiveView.Type == DevExpress.XtraScheduler.SchedulerViewType.Month)
            {
                schedulerControl1.MonthView.ResourcesPerPage = 2;
            }
            else if (schedulerControl1.ActiveView.Type == DevExpress.XtraScheduler.SchedulerViewType.Day)
            {
                schedulerControl1.DayView.ResourcesPerPage = 5;
            }
            else if (schedulerControl1.ActiveView.Type == DevExpress.XtraScheduler.SchedulerViewType.Week)
            {
                schedulerControl1.WeekView.ResourcesPerPage = 2;
            }
            else if (schedulerControl1.ActiveView.Type == DevExpress.XtraScheduler.SchedulerViewType.WorkWeek)
            {
                schedulerControl1.WorkWeekView.ResourcesPerPage = 2;
            }
            else if (schedulerControl1.ActiveView.Type == DevExpress.XtraScheduler.SchedulerViewType.Timeline)
            {
                schedulerControl1.TimelineView.ResourcesPerPage = 5;
            }
            else if (schedulerControl1.ActiveView.Type == DevExpress.XtraScheduler.SchedulerViewType.Gantt)
            {
                // Dependencies are read again each time the Gantt view is opened.
                AddDependencies();
                foreach (TimeScale b in schedulerControl1.Views.GanttView.Scales)
                {
                    // In the Gantt view the day scale is turned off and the month scale on.
                    if (b.GetType() == typeof(TimeScaleDay))
                    {
                        b.Enabled = false;
                    }
                    if (b.GetType() == typeof(TimeScaleMonth))
                    {
                        b.Enabled = true;
                    }
                }
            }
        }
        #endregion
    }
}
