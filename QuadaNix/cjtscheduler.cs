using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using WelriLix;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Outlook;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.LookAndFeel;
using DevExpress.XtraScheduler.Exchange;
using SeldaNex;

namespace QuadaNix
{
  /// <summary>
  /// A user control that hosts the scheduler, a filter panel docked on the right and an optional
  /// left panel (pan_choose) inside a split container. The flag b_init silences the filter handlers
  /// and the fetch handler while code itself changes checks or views, and the first Paint clears
  /// it.
  /// </summary>
  public class cJTScheduler : DevExpress.XtraEditors.XtraUserControl
  {
    public struct JobMoveInfo
    {
      public string ObjectID;
      public string ResID;
      public int DaysMoved;
    }

    /// <summary>
    /// When false, AppointmentChanging, AppointmentDeleting, AppointmentsChanged and
    /// AppointmentsDeleted skip their permission checks and saves. CallMenuEvent clears it while it
    /// rewrites the custom fields of the selected appointment, so those programmatic edits are
    /// neither checked nor written back to the database.
    /// </summary>
    bool b_updatedata = true;
    /// <summary>
    /// Starts true, so the ItemCheck handlers and FetchAppointments ignore everything raised while
    /// the constructor fills the lists and sets views. schedulerControl1_Paint sets it false.
    /// PerformEvent and ContextMenuStrip_ItemClicked set it true while they run and false at the
    /// end.
    /// </summary>
    bool b_init = true;
    /// <summary>
    /// Controls whether GetResources shows the loading form. The constructor clears it for the
    /// single-person "My" mode.
    /// </summary>
    bool b_showwait = true;
    /// <summary>
    /// Read together with b_updatedata in AppointmentsChanged and AppointmentsDeleted; both must be
    /// true before changes are saved and committed.
    /// </summary>
    bool b_savechanges = true;
    private DatabaseHandler activeconn = null;

    /// <summary>
    /// Collects the Outlook synchronization log lines written by AddToLog; ClearLog empties it.
    /// </summary>
    ArrayList lbcLog = new ArrayList();
    /// <summary>
    /// Object id of the node last handed to cJTEvent for opening. When the event reports
    /// NodeUpdated, newevent_jteventfinished reloads the rows of this object. Callers set it to
    /// null first when the node carried by the event should be used instead.
    /// </summary>
    string s_eventobject = null;
    /// <summary>
    /// Compared with AppointmentType.Pattern and with 2 by IsCancelForRecurring and
    /// IsCancelForNonRecurring, which decide whether Outlook synchronization skips an appointment.
    /// </summary>
    int cbCancelingTypes = 4;
    /// <summary>
    /// When true, every Delete operation proposed during Outlook synchronization is cancelled and
    /// logged.
    /// </summary>
    bool chkDontDeleteExisting = true;
    /// <summary>
    /// The constructor's event string: "ShowResources", "FindResources", "ShowJobs" or another
    /// value. It decides the appointment table, the cell-type rules in GetAppNode and
    /// AllowedChange, and the date columns used in queries.
    /// </summary>
    string s_resplantype = null;
    /// <summary>
    /// First part of the constructor parameter, cut at its first underscore, for example
    /// "DEPARTMENT", "PERSCAT", "My", "MyMonth" or "AVDJOBS".
    /// </summary>
    string s_resparam1 = null;
    /// <summary>
    /// Second part of the parameter after the underscore, or "" when there is none. The value "%"
    /// stands for all departments or categories in AddResources and SetSearchWhere.
    /// </summary>
    string s_resparam2 = null;
    /// <summary>
    /// Object id of the calling job (the constructor's s_parent). When it is set, clicking a free
    /// slot offers to add the person to that job, and the popup menu gains a DeleteResource item.
    /// </summary>
    string s_fromobjid = null;
    string s_selectedobject = null;
    string s_selecteddep = null;
    /// <summary>
    /// When true and a handler is attached to FDVResselected, selecting a slot reports the person
    /// or adds them to the calling job instead of doing nothing.
    /// </summary>
    bool b_lovview = false;
    bool b_refresh = false;
    /// <summary>
    /// When true, AllowedChange and CheckDeleteAppointment refuse every change.
    /// </summary>
    bool b_readonly = false;
    /// <summary>
    /// Set when the user may not move jobs. AllowedChange then refuses changes to any appointment
    /// whose cell type is "J" or "JS".
    /// </summary>
    bool b_readjobsonly = false;
    /// <summary>
    /// Resource id of the current user, found by AddResources: the person's objectid, or the
    /// department's indeks in department mode. AllowedChange lets an entry with ObjectID "0" change
    /// only when its resource matches this id.
    /// </summary>
    int  i_myresourceid = 0;
    /// <summary>
    /// Read from a start parameter in the constructor. When true, person modes load from
    /// personkalender instead of t219person_timer.
    /// </summary>
    bool b_showansvutfjobs = false;
    /// <summary>
    /// Set to "AVD" or "PERS" by AddResourceTable and used by AddStatuses as the status category,
    /// so AddResourceTable must run first.
    /// </summary>
    string s_resourcetype = null;
    /// <summary>
    /// Shared by all instances. In "MyMonth" mode, false makes the constructor load 365 days on
    /// each side of the start date, and true loads only 15 days back and 45 days ahead.
    /// </summary>
    public static bool b_mycalfetchonstart = false;

    private cJTGetDataLists getdlists = null;
    /// <summary>
    /// Date range already loaded into ds_sch. When GetResources is not asked for the whole
    /// interval, it queries only the days outside this range and then widens it.
    /// </summary>
    private TimeInterval longestFetchedInterval;
    /// <summary>
    /// Creates the schema of the t219person_timer table and writes its updates, inserts and
    /// deletions in SaveResources.
    /// </summary>
    private cRelTables o_rel = null;
    /// <summary>
    /// Holds the resource table (t146person or t23jobb_kategori) and the appointment table named by
    /// s_apptablename. Both scheduler storages are bound to it, so clearing or reloading its rows
    /// changes what the scheduler shows.
    /// </summary>
    DataSet ds_sch;
    /// <summary>
    /// Not read or written by the shown code.
    /// </summary>
    private cNodeType activenode = null;
    private DevExpress.XtraEditors.RadioGroup chg_view;
    private DevExpress.XtraEditors.RadioGroup chg_grp;
    /// <summary>
    /// Keys are the label ids that are currently unchecked. FilterAppointment hides every
    /// appointment whose LabelId is a key. The ids match because AddLabels gives the filter items
    /// the values 0, 1, 2 in the same order as the storage labels.
    /// </summary>
    private Hashtable ht_labelfilter;
    /// <summary>
    /// Keys are the status ids that are currently unchecked, filled the same way as ht_labelfilter.
    /// FilterAppointment hides matching StatusId values.
    /// </summary>
    private Hashtable ht_statusfilter;
    /// <summary>
    /// Column compared with the checked area codes in SetSearchWhere. The constructor sets it from
    /// the code plan, so it names the same level that GetAreas lists.
    /// </summary>
    private string s_omrfield = "k1";
    /// <summary>
    /// Extra SQL conditions, each starting with " and ", that GetResourceDataSet appends after the
    /// date condition. SetSearchWhere rebuilds it, and callers rebuild it before each full reload.
    /// </summary>
    private string s_searchwhere = null;
    /// <summary>
    /// Select statement for appointment rows, without a where clause. The constructor picks it by
    /// mode; GetResourceDataSet adds the where clause and ordering.
    /// </summary>
    private string s_resselect = null;
    /// <summary>
    /// Name of the appointment table inside ds_sch: "t219person_timer" in person modes or
    /// "t100jobbplan" in job mode. Stays null for any other event string.
    /// </summary>
    private string s_apptablename = null;

    /// <summary>
    /// Copy of the node that CallMenuEvent sent to cJTEvent. newevent_jteventfinished compares it
    /// with the returned node and then clears it.
    /// </summary>
    private cNodeType event_node = null;

    private System.ComponentModel.IContainer components = null;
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
    private DevExpress.XtraEditors.CheckedListBoxControl chl_omr;
    private cJTSplitContainerControl splmain1;
    private cJTTextEdit txb_search1;
    private cJTMemoEdit lab_res;
    private cJTDetailGridControl det_grid;

    #region Properties

    /// <summary>
    /// Gets or sets the currently active scheduler view type.
    /// </summary>
    public SchedulerViewType CurrentView
    {
      get { return this.schedulerControl1.ActiveViewType; }
      set { this.schedulerControl1.ActiveViewType = value; }
    }

    /// <summary>
    /// The event that is activated when user selects a resource in lov mode
    /// </summary>
    public event EventHandler FDVResselected;

    /// <summary>
    /// Show if used as lov in forms
    /// </summary>
    public bool LOVView
    {
      get { return b_lovview; }
      set { b_lovview = value; }
    }

    /// <summary>
    /// True when cbCancelingTypes equals the value of AppointmentType.Pattern.
    /// synchronizer_AppointmentSynchronizing uses it for recurring appointments, and
    /// IsCancelForNonRecurring for the others.
    /// </summary>
    protected bool IsCancelForRecurring
    {
      get { return cbCancelingTypes == (int)AppointmentType.Pattern; }
    }
    protected bool IsCancelForNonRecurring
    {
      get { return cbCancelingTypes == 2; }
    }

    #endregion

    /// <summary>
    /// Builds only the controls. The five-argument constructor chains to this one and then adds
    /// data binding, loading and event wiring.
    /// </summary>
    public cJTScheduler()
    {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out the scheduler to fill Panel2, with pan_filter docked right. pan_filter holds the
    /// resource list, the label and status filters, a hidden person-category filter placed over the
    /// label filter, the view and grouping radio groups and a print button. pan_choose sits in
    /// Panel1, hidden, with SplitterPosition 0 until a mode opens it. Each checked list gets a
    /// cJTSelectAllMenu whose name ContextMenuStrip_ItemClicked uses to tell them apart.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      DevExpress.XtraScheduler.TimeRuler timeRuler1 = new DevExpress.XtraScheduler.TimeRuler();
      DevExpress.XtraScheduler.TimeRuler timeRuler2 = new DevExpress.XtraScheduler.TimeRuler();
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
      // 
      // splmain1
      // 
      this.splmain1 = new cJTSplitContainerControl();
      this.splmain1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splmain1.SplitterPosition = 0;
      // 
      // lab_chooseres
      // 
      cJTLabel lab_chooseres = new cJTLabel();
      lab_chooseres.Location = new System.Drawing.Point(10, 10);
      lab_chooseres.Width = 175;
      lab_chooseres.Text = cJTApplicationText.GetUserMessage("ChooseRes");
      // 
      // resourcesCheckedListBoxControl1
      // 
      this.resourcesCheckedListBoxControl1.CheckOnClick = true;
      this.resourcesCheckedListBoxControl1.ItemHeight = 16;
      this.resourcesCheckedListBoxControl1.Location = new System.Drawing.Point(10, 30);
      this.resourcesCheckedListBoxControl1.Name = "resourcesCheckedListBoxControl1";
      this.resourcesCheckedListBoxControl1.SchedulerControl = this.schedulerControl1;
      this.resourcesCheckedListBoxControl1.Size = new System.Drawing.Size(275, 200);
      this.resourcesCheckedListBoxControl1.ContextMenuStrip = new cJTSelectAllMenu("res");
      this.resourcesCheckedListBoxControl1.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
      // 
      // pan_choose
      // 
      this.pan_choose = new cJTPanelControl();
      this.pan_choose.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pan_choose.Width = 300;
      this.pan_choose.Visible = false;
      // 
      // pan_filter
      // 
      this.pan_filter = new cJTPanelControl();
      this.pan_filter.Dock = System.Windows.Forms.DockStyle.Right;
      this.pan_filter.Width = 300;
      this.pan_filter.Controls.Add(lab_chooseres);
      this.pan_filter.Controls.Add(this.resourcesCheckedListBoxControl1);
      // 
      // lab_chooselabel
      // 
      this.lab_chooselabel = new cJTLabel();
      this.lab_chooselabel.Location = new System.Drawing.Point(10, 240);
      this.lab_chooselabel.Text = cJTApplicationText.GetUserMessage("ChooseStatus");
      this.lab_chooselabel.Width = 275;
      this.pan_filter.Controls.Add(this.lab_chooselabel);
      // 
      // label_filter
      // 
      this.ht_labelfilter = new Hashtable();
      this.label_filter = new DevExpress.XtraEditors.CheckedListBoxControl();
      this.label_filter.ContextMenuStrip = new cJTSelectAllMenu("label_filter");
      this.label_filter.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
      this.label_filter.CheckOnClick = true;
      this.label_filter.Location = new System.Drawing.Point(10, 260);
      this.label_filter.Size = new System.Drawing.Size(275, 300);
      this.label_filter.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(label_filter_ItemCheck);
      this.pan_filter.Controls.Add(this.label_filter);
      // 
      // lab_choosefrom
      // 
      this.lab_choosefrom = new cJTLabel();
      this.lab_choosefrom.Location = new System.Drawing.Point(10, 570);
      this.lab_choosefrom.Text = cJTApplicationText.GetUserMessage("ChooseFrom");
      this.lab_choosefrom.Width = 275;
      this.pan_filter.Controls.Add(this.lab_choosefrom);
      // 
      // status_filter
      // 
      this.ht_statusfilter = new Hashtable();
      this.status_filter = new DevExpress.XtraEditors.CheckedListBoxControl();
      this.status_filter.ContextMenuStrip = new cJTSelectAllMenu("status_filter");
      this.status_filter.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
      this.status_filter.CheckOnClick = true;
      this.status_filter.Location = new System.Drawing.Point(10, 590);
      this.status_filter.Size = new System.Drawing.Size(275, 150);
      this.status_filter.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(status_filter_ItemCheck);
      this.pan_filter.Controls.Add(this.status_filter);
      // 
      // lab_chooseperskat
      // 
      this.lab_chooseperskat = new cJTLabel();
      this.lab_chooseperskat.Location = new System.Drawing.Point(10, 240);
      this.lab_chooseperskat.Text = cJTApplicationText.GetUserMessage("MChoosePersCat");
      this.lab_chooseperskat.Width = 275;
      this.lab_chooseperskat.Visible = false;
      this.pan_filter.Controls.Add(this.lab_chooseperskat);
      // 
      // perskat_filter
      // 
      this.perskat_filter = new DevExpress.XtraEditors.CheckedListBoxControl();
      this.perskat_filter.ContextMenuStrip = new cJTSelectAllMenu("perskat_filter");
      this.perskat_filter.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
      this.perskat_filter.CheckOnClick = true;
      this.perskat_filter.Location = new System.Drawing.Point(10, 260);
      this.perskat_filter.Size = new System.Drawing.Size(275, 300);
      this.perskat_filter.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(perskat_filter_ItemCheck);
      this.perskat_filter.Visible = false;
      this.pan_filter.Controls.Add(this.perskat_filter);
      // 
      // lab_chooseview
      // 
      cJTLabel lab_chooseview = new cJTLabel();
      lab_chooseview.Location = new System.Drawing.Point(10, 750);
      lab_chooseview.Text = cJTApplicationText.GetUserMessage("ChooseViewType");
      lab_chooseview.Width = 275;
      this.pan_filter.Controls.Add(lab_chooseview);
      // 
      // chg_view
      // 
      this.chg_view = new DevExpress.XtraEditors.RadioGroup();
      this.chg_view.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("Day", cJTApplicationText.GetMenuText("CalDayView")));
      this.chg_view.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("WorkWeek", cJTApplicationText.GetMenuText("CalWorkWeekView")));
      this.chg_view.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("Week", cJTApplicationText.GetMenuText("CalWeekView")));
      this.chg_view.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("Month", cJTApplicationText.GetMenuText("CalMonthView")));
      this.chg_view.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("Timeline", cJTApplicationText.GetMenuText("CalTimelineView")));
      this.chg_view.Location = new System.Drawing.Point(10, 770);
      this.chg_view.Size = new System.Drawing.Size(275, 70);
      this.chg_view.EditValueChanged += new EventHandler(chg_view_EditValueChanged);
      this.pan_filter.Controls.Add(this.chg_view);
      // 
      // lab_choosegrp
      // 
      cJTLabel lab_choosegrp = new cJTLabel();
      lab_choosegrp.Location = new System.Drawing.Point(10, 850);
      lab_choosegrp.Text = cJTApplicationText.GetUserMessage("ChooseCalGrp");
      lab_choosegrp.Width = 275;
      this.pan_filter.Controls.Add(lab_choosegrp);
      // 
      // chg_grp
      // 
      this.chg_grp = new DevExpress.XtraEditors.RadioGroup();
      this.chg_grp.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("Resource", cJTApplicationText.GetMenuText("PERSON")));
      this.chg_grp.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("Date", cJTApplicationText.GetMenuText("DATO")));
      this.chg_grp.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("None", cJTApplicationText.GetMenuText("NOTYPE")));
      this.chg_grp.Location = new System.Drawing.Point(10, 870);
      this.chg_grp.Size = new System.Drawing.Size(275, 40);
      this.chg_grp.EditValue = "Resource";
      this.chg_grp.EditValueChanged += new EventHandler(chg_grp_EditValueChanged);
      this.pan_filter.Controls.Add(this.chg_grp);
      // 
      // btn_print
      // 
      cJTButton btn_print = new cJTButton();
      btn_print.Location = new System.Drawing.Point(10, 920);
      btn_print.Size = new System.Drawing.Size(100, 30);
      btn_print.Text = cJTApplicationText.GetUserMessage("MPrint");
      btn_print.Click += new EventHandler(btn_print_Click);
      this.pan_filter.Controls.Add(btn_print);
      // 
      // cJTScheduler
      // 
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
    /// Takes the mode in s_event, a parameter in the form "type_value", the first date to show and
    /// the calling object's id. The order matters: AddResourceTable sets s_resourcetype before
    /// AddStatuses reads it, the mappings are bound before data loads, and FetchAppointments is
    /// hooked only after the first GetResources. Database and other errors show a message and
    /// dispose the control, so a caller can get back a disposed control.
    /// </summary>
    public cJTScheduler(DatabaseHandler conn, string s_event, string s_param, DateTime d_start, string s_parent)
      : this()
    {
      // Switches person modes to the personkalender select further down.
      if (cStartData.GetJTParameterBool("ShowAnsvUtfJobsInResourcePlan"))
        b_showansvutfjobs = true;
      this.activeconn = conn;

      s_resplantype = s_event;
      s_resparam1 = s_param;
      // Chooses the area column by code plan. For "EBL" it is "k" + (NoOfEquipLevels - 5): with 8
      // levels this gives "k3". Other plans keep "k1".
      if (cStartData.CodePlanName == "EBL")
        s_omrfield = "k" + (cStartData.NoOfEquipLevels - 5).ToString();
      else if (cStartData.CodePlanName == "EBA")
        s_omrfield = "k1";
      else if (cStartData.CodePlanName == "TFM")
        s_omrfield = "k3";

      // Users without the move-job right can still see jobs but not change them; AllowedChange
      // enforces this.
      if (!cStartData.UserMoveJob)
        b_readjobsonly = true; 

      // Splits the parameter at its first underscore: "DEPARTMENT_X" becomes s_resparam1
      // "DEPARTMENT" and s_resparam2 "X", and "My" becomes "My" and "". An underscore in the first
      // position is not split. s_param must not be null, since this runs before the try block.
      string s_p1 = s_param;
      string s_p2 = null;
      int i_ix = s_p1.IndexOf("_");
      if (i_ix > 0)
      {
        s_p1 = s_param.Substring(0, i_ix);
        s_p2 = s_param.Substring(i_ix + 1);
      }
      else
        s_p2 = "";

      s_resparam1 = s_p1;
      s_resparam2 = s_p2;
      s_fromobjid = s_parent;

      string s_stat = "OK";
      try
      {

        // With no resource type given, the user picks one in a dialog. Cancel disposes the control
        // and returns before anything is bound. Any other non-OK result becomes a
        // DatabaseException and reaches the catch below.
        if (s_event == "ShowResources")
        {
          if (s_resparam1 == null || s_resparam1.Length == 0)
          {
            cJTNewResource newResource = new cJTNewResource(activeconn);
            s_stat = newResource.ChooseResourceForCalendar();
            if (s_stat == "Cancel")
            {
              this.Dispose();
              return;
            }
            else if (s_stat != "OK")
              throw new DatabaseException(s_stat);
            s_resparam1 = newResource.ChosenResType;
            s_resparam2 = newResource.ChosenValue;
          }            
        }
        // When today is passed and the mode is not FindResources, the view starts on this week's
        // Monday, keeping the current time of day. AddDays(1 - DayOfWeek): on a Wednesday (3) it
        // goes back 2 days, and on a Sunday (0) it moves forward 1 day to the next Monday.
        if ((d_start.Date == DateTime.Now.Date) && ( s_event != "FindResources"))
          this.schedulerControl1.Start = DateTime.Now.AddDays(0 - (int)DateTime.Now.DayOfWeek + 1);
        else
          this.schedulerControl1.Start = d_start.Date;

        // A fresh DataSet that the following Add* calls fill with the resource, status and
        // appointment tables.
        ds_sch = new DataSet();

        // Receives s_resparam1, not s_event, so in person modes only "AVDJOBS" selects department
        // resources here.
        AddResourceTable(s_resparam1);
        AddStatuses(s_event);
        AddLabels(s_event);
        // Person modes read appointments from t219person_timer. cRelTables supplies the table
        // schema before the column mappings are bound.
        if ((s_event == "ShowResources") || (s_event == "FindResources"))
        {
          s_apptablename = "t219person_timer";
          o_rel = new cRelTables(activeconn);
          o_rel.t219person_timer_DataSet(ref ds_sch, s_apptablename);
          Add_t219person_timerMapping();
          // Single-person month view. The radio value is set to match, which also switches the
          // view through chg_view_EditValueChanged.
          if (s_resparam1 == "MyMonth")
          {
            this.schedulerControl1.ActiveViewType = SchedulerViewType.Month;
            this.chg_view.EditValue = "Month";
          }
          else if (s_resparam1 == "AVDJOBS")
          {
            this.schedulerControl1.ActiveViewType = SchedulerViewType.Month;
            this.chg_view.EditValue = "Month";
            this.chg_grp.Properties.Items[0].Description = cJTApplicationText.GetMenuText("LabelDep");
            pan_choose.Visible = true;
            splmain1.SplitterPosition = 300;
            AddJobFilter();
          }
          else if (s_resparam1 == "My")
          {
            this.schedulerControl1.ActiveViewType = SchedulerViewType.Timeline;
            this.chg_view.EditValue = "Timeline";
            pan_filter.Visible = false;
            if (this.schedulerControl1.Views.TimelineView.Scales.Count > 0)
              this.schedulerControl1.Views.TimelineView.GetBaseTimeScale().Width = 100;
            b_showwait = false;
          }
          else
          {
            this.schedulerControl1.ActiveViewType = SchedulerViewType.Timeline;
            this.chg_view.EditValue = "Timeline";
            this.schedulerControl1.Views.TimelineView.Scales.Add(new TimeScaleHour());
            if (this.schedulerControl1.Views.TimelineView.Scales.Count > 0)
              this.schedulerControl1.Views.TimelineView.GetBaseTimeScale().Width = 100;
            this.schedulerControl1.Start = schedulerControl1.Start.AddHours(7);
          }
          this.schedulerControl1.GroupType = SchedulerGroupType.Resource;
          AddResources(s_resparam1);
          // Person search for a job: the label and status filters are replaced by the
          // person-category filter. When ResourceViewShowCallingJobInfo is on, the left panel
          // widens to 450 pixels to show the calling job and its hours.
          if (s_event == "FindResources")
          {
            this.label_filter.Visible = false;
            this.lab_chooselabel.Visible = false;
            this.status_filter.Visible = false;            
            this.lab_choosefrom.Visible = false;          
            this.lab_chooseperskat.Visible = true;
            this.perskat_filter.Visible = true;
            this.pan_choose.Visible = true;
            if (cStartData.GetJTParameterBool("ResourceViewShowCallingJobInfo"))
            {
              splmain1.SplitterPosition = 450;
              AddCallingJobInfo(s_parent);
            }
          }
          
        }
        else if (s_event == "ShowJobs")
        {
          s_apptablename = "t100jobbplan";
          if (cStartData.GetJTParameter("JOBRESOURCETYPE") == "AVD")
            chg_grp.Properties.Items[0].Description = cJTApplicationText.GetMenuText("LabelDep");
          this.chg_grp.EditValue = "None";
          pan_choose.Visible = true;
          splmain1.SplitterPosition = 300;
          AddJobFilter();
          AddResources(s_event);
          cJobPlanRow.JobPlanDataSet(ref ds_sch);
          AddJobPlanMapping(ref ds_sch);
          if (s_param == "Month")
            this.schedulerControl1.ActiveViewType = SchedulerViewType.Month;
          else
          {
            this.schedulerControl1.ActiveViewType = SchedulerViewType.Timeline;
            if (this.schedulerControl1.Views.TimelineView.Scales.Count > 0)
              this.schedulerControl1.Views.TimelineView.GetBaseTimeScale().Width = 100;
          }
        }
        else
        {
          this.pan_filter.Visible = false;
          this.schedulerControl1.ActiveViewType = SchedulerViewType.Timeline;
          if (this.schedulerControl1.Views.TimelineView.Scales.Count > 0)
            this.schedulerControl1.Views.TimelineView.GetBaseTimeScale().Width = 100;
        }

        // Initial load window around Start. For example, Start 1 March gives 15 February to 15
        // April; GetResources below also adds one day to the end.
        this.longestFetchedInterval = new TimeInterval();
        if (s_resparam1 == "MyMonth")
        {
          if (!b_mycalfetchonstart)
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

        // Event wiring. Creating appointments in the scheduler UI is turned off; new entries come
        // only through AddJobAppointment or cJTEvent.
        schedulerControl1.AppointmentDrag += new AppointmentDragEventHandler(schedulerControl1_AppointmentDrag);
        schedulerControl1.AppointmentDrop += new AppointmentDragEventHandler(schedulerControl1_AppointmentDrop);
        schedulerStorage1.AppointmentsChanged += new PersistentObjectsEventHandler(schedulerStorage1_AppointmentsChanged);
        schedulerStorage1.AppointmentChanging += new PersistentObjectCancelEventHandler(schedulerStorage1_AppointmentChanging);
        schedulerControl1.OptionsCustomization.AllowAppointmentCreate = UsedAppointmentType.None;
        schedulerStorage1.AppointmentDeleting += new PersistentObjectCancelEventHandler(schedulerStorage1_AppointmentDeleting);
        schedulerStorage1.AppointmentsDeleted += new PersistentObjectsEventHandler(schedulerStorage1_AppointmentsDeleted);

        this.schedulerControl1.RemindersFormShowing += new RemindersFormEventHandler(schedulerControl1_RemindersFormShowing);
        this.schedulerControl1.DoubleClick += new EventHandler(schedulerControl1_DoubleClick);
        this.schedulerControl1.EditAppointmentFormShowing += new AppointmentFormEventHandler(schedulerControl1_EditAppointmentFormShowing);
        // Reminders are enabled on the storage, while RemindersFormShowing is hooked to a handler
        // with no body.
        this.schedulerStorage1.EnableReminders = true;
        // Starting page size; schedulerControl1_ActiveViewChanged sets a value per view later.
        this.schedulerControl1.TimelineView.ResourcesPerPage = 8;
        this.schedulerControl1.PreparePopupMenu += new PreparePopupMenuEventHandler(schedulerControl1_PreparePopupMenu);
        this.schedulerControl1.ActiveViewChanged += new EventHandler(schedulerControl1_ActiveViewChanged);
        this.schedulerControl1.SelectionChanged += new EventHandler(schedulerControl1_SelectionChanged);
        this.schedulerControl1.MouseDown += new MouseEventHandler(schedulerControl1_MouseDown);
        this.schedulerControl1.MouseUp += new MouseEventHandler(schedulerControl1_MouseUp);
        this.schedulerControl1.GotoDateFormShowing += new GotoDateFormEventHandler(schedulerControl1_GotoDateFormShowing);

        // The resource restriction must be in s_searchwhere before the first load.
        SetSearchWhere();
        // Default select. Every row is tagged 'HOUR' with teller and objid 0, so its FraType is
        // "HOUR" and AppointmentDeleting asks for no confirmation on these rows.
        s_resselect = "select 'HOUR' as fratype, resid, firma_k, person_k, startdate, enddate, remdate, allday, status, cost_type, objectid, 0 as teller, 0 as objid, subject, description, private, reg_av, reg_dato, timer_est, timer, type, statusid, labelid, resourceid, resourceids, recurrenceinfo, reminderinfo, outlookentryid from t219person_timer";
        // In person modes, "AVDJOBS" reads the department calendar avdkalender, and the
        // ShowAnsvUtfJobsInResourcePlan parameter switches to personkalender. Both carry their own
        // fratype, teller and objid columns.
        if ((s_event == "ShowResources") || (s_event == "FindResources"))
        {
          if (s_resparam1 == "AVDJOBS")
            s_resselect = "select fratype, resid, firma_k, person_k, startdate, enddate, remdate, allday, status, cost_type, objectid, teller, objid, subject, description, private, reg_av, reg_dato, timer_est, timer, type, statusid, labelid, resourceid, resourceids, recurrenceinfo, reminderinfo, outlookentryid from avdkalender";
          else if (b_showansvutfjobs)
            s_resselect = "select fratype, resid, firma_k, person_k, startdate, enddate, remdate, allday, status, cost_type, objectid, teller, objid, subject, description, private, reg_av, reg_dato, timer_est, timer, type, statusid, labelid, resourceid, resourceids, recurrenceinfo, reminderinfo, outlookentryid from personkalender";
        }
        else if (s_event == "ShowJobs")
        {
          s_resselect = cJobPlanRow.JobPlanSelect;
        }
        // Loads the whole first window. The query uses startdate < end, so adding one day includes
        // entries that start on the last day of the window.
        GetResources(this.longestFetchedInterval.Start, this.longestFetchedInterval.End.AddDays(1), null, true);

        // The first paint clears b_init, and only after that do the filter handlers react to
        // checks.
        this.schedulerControl1.Paint += new PaintEventHandler(schedulerControl1_Paint);

        // Hooked after the first load so the initial window is not fetched twice.
        // FilterAppointment hides rows using the label and status sets.
        schedulerStorage1.FetchAppointments += new FetchAppointmentsEventHandler(schedulerStorage1_FetchAppointments);
        this.schedulerStorage1.FilterAppointment += new PersistentObjectCancelEventHandler(schedulerStorage1_FilterAppointment);

        // Appointment tooltips: BeforeShow fills in a title and text, and the tooltip stays up for
        // 10 seconds.
        DevExpress.Utils.ToolTipController ttctr = new DevExpress.Utils.ToolTipController();
        ttctr.AutoPopDelay = 10000;
        ttctr.BeforeShow += new DevExpress.Utils.ToolTipControllerBeforeShowEventHandler(ttctr_BeforeShow);
        schedulerControl1.ToolTipController = ttctr;

        this.schedulerControl1.OptionsView.ToolTipVisibility = ToolTipVisibility.Always;
        ttctr.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;

      }
      catch (DatabaseException conn_err)
      {
        // A failed setup leaves no usable control, so it is disposed after the message.
        cUserMessage.ShowMessage(conn_err.DatabaseMessage);
        this.Dispose();
      }
      catch (System.Exception exc)
      {
        cUserMessage.ShowMessage(exc.Message);
        this.Dispose();
      }
    }
    
    /// <summary>
    /// Replaces the built-in go-to-date form; Handled suppresses it. The chosen date plus its hour
    /// and minute becomes the new start. Cancelling leaves Start as it was.
    /// </summary>
    private void schedulerControl1_GotoDateFormShowing(object sender, GotoDateFormEventArgs e)
    {
      e.Handled= true;

      cJTChooseDate c;
      c  = new cJTChooseDate(this.schedulerControl1.Start.Date, 7, 0);
      if (c.ShowDialog() == DialogResult.OK)
        this.schedulerControl1.Start = c.ChosenDate.Date.AddHours(c.ChosenTime.Hour).AddMinutes(c.ChosenTime.Minute);
    }
    /// <summary>
    /// Selection recorded at mouse down. AddNewResourceFromSelection compares it with the selection
    /// at mouse up, so a plain click that leaves the interval unchanged adds nothing.
    /// </summary>
    TimeInterval tempmousedown = null;
    private void schedulerControl1_MouseDown(object sender, MouseEventArgs e)
    {
      tempmousedown = schedulerControl1.SelectedInterval;
    }

    /// <summary>
    /// Runs AddNewResourceFromSelection as a single-click selection (b_dc false), using the
    /// interval selected with the mouse.
    /// </summary>
    private void schedulerControl1_MouseUp(object sender, MouseEventArgs e)
    {
      AddNewResourceFromSelection(false);
    }

    /// <summary>
    /// Cancelling hides the appointment from the view without touching ds_sch. Label and status are
    /// checked separately, and either one being unchecked hides it. Empty tables skip the lookup.
    /// </summary>
    private void schedulerStorage1_FilterAppointment(object sender, PersistentObjectCancelEventArgs e)
    {
      Appointment app = (Appointment)e.Object;
      if ((ht_labelfilter.Count > 0) && (ht_labelfilter.ContainsKey(app.LabelId)))
        e.Cancel = true;
      if ((ht_statusfilter.Count > 0) && (ht_statusfilter.ContainsKey(app.StatusId)))
        e.Cancel = true;
    }

    /// <summary>
    /// Only appointments get the custom tooltip; any other hovered object keeps the default.
    /// </summary>
    private void ttctr_BeforeShow(object sender, DevExpress.Utils.ToolTipControllerShowEventArgs e)
    {
      DevExpress.Utils.ToolTipController controller = sender as DevExpress.Utils.ToolTipController;
      DevExpress.XtraScheduler.Drawing.AppointmentViewInfo aptViewInfo = controller.ActiveObject as DevExpress.XtraScheduler.Drawing.AppointmentViewInfo;
      if (aptViewInfo == null)
        return;

      e.IconType = DevExpress.Utils.ToolTipIconType.Information;
      e.Title = aptViewInfo.Appointment.Subject;
      e.ToolTip = GetCustomDescription(aptViewInfo);
    }

    /// <summary>
    /// Jobs and plan rows ("J" or "JS") get a summary built by cObject; other entries show their
    /// own description. GetAppNode may query the database each time a tooltip opens.
    /// </summary>
    private string GetCustomDescription(DevExpress.XtraScheduler.Drawing.AppointmentViewInfo aptViewInfo)
    {
      cNodeType node = GetAppNode(aptViewInfo.Appointment);
      if ((node.ObjectCategory == "J") || (node.ObjectCategory == "JS"))
        return cObject.GetObjectSummary(this.activeconn, node);
      return aptViewInfo.Appointment.Description;
    }

    private void btn_print_Click(object sender, System.EventArgs e)
    {
      schedulerControl1.ShowPrintOptionsForm();
    }
    

    /// <summary>
    /// Checks or unchecks each resource whose pers_kat equals s_val. It uses the row index of
    /// t146person as the index in the resource list, which relies on that list showing the rows in
    /// table order. RefreshData then redraws.
    /// </summary>
    private void TogglePersKat(string s_val, bool b_onoff)
    {
      for (int i = 0; i < ds_sch.Tables["t146person"].Rows.Count; i++)
      {
        if (ds_sch.Tables["t146person"].Rows[i]["pers_kat"].ToString() == s_val)
        {
          this.resourcesCheckedListBoxControl1.SetItemChecked(i, b_onoff);
        }
      }
      this.schedulerStorage1.RefreshData();        
    }
    /// <summary>
    /// Ignored while b_init is set, so checks changed by code do not toggle resources twice. The
    /// item value is the pers_kat code.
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
    /// Forwards the new grouping to PerformEvent, except during initialization.
    /// </summary>
    private void chg_grp_EditValueChanged(object sender, EventArgs e)
    {
      if ((!b_init) && (this.chg_grp.EditValue != null))
      {
        PerformEvent(new cJTEventArgs("ChangeGroupBy", this.chg_grp.EditValue.ToString()));
      }
    }

    /// <summary>
    /// Not gated by b_init, so the constructor's own assignments to chg_view.EditValue also switch
    /// the view through PerformEvent.
    /// </summary>
    private void chg_view_EditValueChanged(object sender, EventArgs e)
    {
      if (this.chg_view.EditValue != null)
      {
        PerformEvent(new cJTEventArgs("ChangeCalViewType", this.chg_view.EditValue.ToString()));
      }
    }

    private void combo_view_EditValueChanged(object sender, EventArgs e)
    {
    }


    /// <summary>
    /// Unchecking adds the item index to ht_statusfilter and checking removes it; the index equals
    /// the status id because items are added in status order. The ContainsKey tests keep
    /// Hashtable.Add from throwing on a duplicate key.
    /// </summary>
    private void status_filter_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
    {
      if (!b_init)
      {
        if (e.State == System.Windows.Forms.CheckState.Checked)
        
        {
          if (ht_statusfilter.ContainsKey(e.Index))
            ht_statusfilter.Remove(e.Index);
        }
        else
        {
          if (!ht_statusfilter.ContainsKey(e.Index))
            ht_statusfilter.Add(e.Index, e.Index);
        }
        this.schedulerStorage1.RefreshData();
      }

    }

    /// <summary>
    /// Same rule as the status filter, using label indexes and ht_labelfilter, followed by a
    /// redraw.
    /// </summary>
    private void label_filter_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
    {
      if (!b_init)
      {
        if (e.State == System.Windows.Forms.CheckState.Checked)
        {
          if (ht_labelfilter.ContainsKey(e.Index))
            ht_labelfilter.Remove(e.Index);
        }
        else
        {
          if (!ht_labelfilter.ContainsKey(e.Index))
            ht_labelfilter.Add(e.Index, e.Index);
        }
        this.schedulerStorage1.RefreshData();
      }
    }
    /// <summary>
    /// Builds "s_select where [objectid = s_obj and] dates extra order by 1, 2, 3, 4" and loads the
    /// rows into the table s_apptablename of ds_sch. Returns "OK" or the error text and does not
    /// throw.
    /// </summary>
    private string GetResourceDataSet(DatabaseHandler conn, string s_select, string s_obj, 
      string s_wheredates, string s_whereothers)
   {
      string s_stat = "OK";
      try
      {
        string s_sql = "";
        string s_wd = s_wheredates;
        string s_ob = " order by 1, 2, 3, 4";
        
        // Job-plan rows keep their dates in other columns, so the condition is rewritten:
        // "startdate >= X or enddate >= X" becomes "forfdato >= X or ferdig_dato >= X".
        if (s_resplantype == "ShowJobs")
        {
          s_wd = s_wd.Replace("startdate", "forfdato");
          s_wd = s_wd.Replace("enddate", "ferdig_dato");
        }
        
        // s_obj narrows the load to one object; UpdateForOneObject uses this to reload a single
        // job.
        if (s_obj != null)
          s_sql = s_select + " where objectid = " + s_obj + " and " + s_wd + s_whereothers + s_ob;
        else
          s_sql = s_select + " where " + s_wd + s_whereothers + s_ob;

        s_stat = conn.GetDataSet(ds_sch, s_apptablename, s_sql);
        if (s_stat != "OK")
          throw new DatabaseException(s_stat);
      }
      catch (DatabaseException exc)
      {
        s_stat = exc.DatabaseMessage;
      }
      catch (System.Exception exc)
      {
        s_stat = exc.Message;
      }
      return s_stat;
    }

    /// <summary>
    /// Uses the control's own connection.
    /// </summary>
    public void GetResources(DateTime start, DateTime end, string s_obj, bool b_allintervall)
    {
      GetResources(start, end, s_obj, b_allintervall, this.activeconn);
    }

    /// <summary>
    /// Loads appointment rows into ds_sch. With b_allintervall it queries the whole window.
    /// Otherwise it loads only the slices before and after longestFetchedInterval and widens that
    /// interval. Errors are shown, not thrown, and the loading form is closed in finally whether or
    /// not it was shown.
    /// </summary>
    public void GetResources(DateTime start, DateTime end, string s_obj, bool b_allintervall, DatabaseHandler conn)
    {
      JTWaitForm WaitForm = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));
      string s_stat = "OK";
      try
      {
        if (this.b_showwait)
        {
          WaitForm.Show();
          WaitForm.Refresh();
        }

        string s_wheredates = "";
        if (b_allintervall)
        {
          // Rows overlapping the window: for start 1 March and end 10 March this is "(startdate >=
          // 1 Mar or enddate >= 1 Mar) and startdate < 10 Mar". It includes entries that began
          // earlier but end inside.
          s_wheredates = " (" + isyDBC.isyDateCompare("startdate", start, ">=") +
          "  or " + isyDBC.isyDateCompare("enddate", start, ">=") + ") and " +
            isyDBC.isyDateCompare("startdate", end, "<") + " ";

          s_stat = GetResourceDataSet(conn, s_resselect, s_obj, s_wheredates, this.s_searchwhere);
          if (s_stat != "OK")
            throw new DatabaseException(s_stat);
        }
        else
        {

          // Earlier slice: rows reaching the new start whose start and end both lie before the
          // loaded start. Rows that touch the loaded range came in with it. The window then moves:
          // loaded 10–20 March and asked from 5 March, the duration grows by 5 days, giving 5–20
          // March.
          if (start.Date < this.longestFetchedInterval.Start.Date)
          {
            s_wheredates = " (" + isyDBC.isyDateCompare("startdate", start, ">=") +
            "  or " + isyDBC.isyDateCompare("enddate", start, ">=") + ") and (" + isyDBC.isyDateCompare("startdate", this.longestFetchedInterval.Start, "<") + 
                " and " + isyDBC.isyDateCompare("enddate", this.longestFetchedInterval.Start, "<") + ") ";

            s_stat = GetResourceDataSet(conn, s_resselect, s_obj, s_wheredates, this.s_searchwhere);
            if (s_stat != "OK")
              throw new DatabaseException(s_stat);
           
            TimeSpan ts;
            ts = this.longestFetchedInterval.Duration;
            ts = ts.Add(new TimeInterval(start.Date, this.longestFetchedInterval.Start.Date).Duration);
            // Start is set before Duration so that End is derived from the new start plus the
            // grown duration.
            this.longestFetchedInterval.Start = start;
            this.longestFetchedInterval.Duration = ts;
          }

          // Later slice: rows starting or ending on or after the loaded end and starting before
          // the requested end. The loaded end is then moved out to the requested end.
          if (end.Date > this.longestFetchedInterval.End.Date)
          {
            s_wheredates = " (" + isyDBC.isyDateCompare("startdate", this.longestFetchedInterval.End, ">=") +
            "  or " + isyDBC.isyDateCompare("enddate", this.longestFetchedInterval.End, ">=") + ") and " +
              isyDBC.isyDateCompare("startdate", end, "<") + " ";

            s_stat = GetResourceDataSet(conn, s_resselect, s_obj, s_wheredates, this.s_searchwhere);
            if (s_stat != "OK")
              throw new DatabaseException(s_stat);
            this.longestFetchedInterval.End = end;

          }

        }

      }
      catch (DatabaseException conn_err)
      {
        cUserMessage.ShowMessage(conn_err.DatabaseMessage);
      }
      catch (System.Exception exc)
      {
        cUserMessage.ShowMessage(exc.Message);
      }
      finally
      {
        WaitForm.Close();
      }
    }


    /// <summary>
    /// Central dispatcher for toolbar, menu and filter events. An event type "X_Y" becomes event X
    /// with parameter Y, overriding EventParameter. Without an underscore, a leading "ResourcePlan"
    /// and the character after it are cut: "ResourcePlan-ShowResources" becomes "ShowResources".
    /// b_init and b_refresh stay true while it runs, so fetch and filter handlers stay quiet.
    /// </summary>
    public void PerformEvent(EventArgs e)
    {
      b_init = true;
      b_refresh = true;

      cJTEventArgs ev = (cJTEventArgs)e;

      string s_ev = ev.EventType;
      string s_par = ev.EventParameter;

      int i_inx = ev.EventType.IndexOf("_");
      if (i_inx > 0)
      {
        s_ev = ev.EventType.Substring(0, i_inx);
        s_par = ev.EventType.Substring(i_inx + 1);
      }
  
      if (s_ev.Length > 12)
      {
        if (s_ev.Substring(0, 12) == "ResourcePlan")
          s_ev = s_ev.Substring(13);
      }

      // Opens every selected appointment's object through ShowAppObject.
      if (s_ev == "ResourceObjectGet")
      {
        if (this.schedulerControl1.SelectedAppointments.Count > 0)
        {
          for (int i = 0; i < this.schedulerControl1.SelectedAppointments.Count; i++)
          {
            this.ShowAppObject(this.schedulerControl1.SelectedAppointments[i]);
          }
        }
      }
      else if (s_ev == "ChangeCalViewType")
      {
        if (s_par == "Month")
          this.schedulerControl1.ActiveViewType = SchedulerViewType.Month;
        else if (s_par == "Week")
          this.schedulerControl1.ActiveViewType = SchedulerViewType.Week;
        else if (s_par == "WorkWeek")
          this.schedulerControl1.ActiveViewType = SchedulerViewType.WorkWeek;
        else if (s_par == "Day")
          this.schedulerControl1.ActiveViewType = SchedulerViewType.Day;
        else if (s_par == "Timeline")
        {
          this.schedulerControl1.ActiveViewType = SchedulerViewType.Timeline;
        }

      }
      else if (s_ev == "ChangeGroupBy")
      {
        if (s_par == "Resource")
          this.schedulerControl1.GroupType = SchedulerGroupType.Resource;
        else if (s_par == "Date")
          this.schedulerControl1.GroupType = SchedulerGroupType.Date;
        else if (s_par == "None")
          this.schedulerControl1.GroupType = SchedulerGroupType.None;
      }
      else if (s_ev == "ImportFromOutlook")
        SynchronizeImportOutlook();
      else if (s_ev == "ExportToOutlook")
        SynchronizeExportOutlook();
      else if (s_ev == "ShowResources")
      {
        s_resparam1 = ev.EventParameter;
        s_resparam2 = ev.EventParameter2;
        
        TimeIntervalCollection visible_interval = this.schedulerControl1.ActiveView.GetVisibleIntervals();
        ds_sch.Tables[s_apptablename].Clear();
        AddResources(s_resparam1); 
        
        this.longestFetchedInterval = null;
        this.longestFetchedInterval = new TimeInterval();
        this.longestFetchedInterval.Start = visible_interval.Start;
        this.longestFetchedInterval.End = visible_interval.End;

        SetSearchWhere();
        GetResources(visible_interval.Start.Date, visible_interval.End.Date, null, true);
      }
      else if (s_ev == "RegMyResUse")
      {

        cJTNewResource nr = new cJTNewResource(this.activeconn);
        if (nr.RegistrateMyResources() == "OK")
        {
          this.ds_sch.Tables[this.s_apptablename].Rows.Clear();
          this.GetResources(this.longestFetchedInterval.Start, this.longestFetchedInterval.End, null, true);
          this.schedulerControl1.Refresh();
        }
      }
      else if (s_ev == "CalendarItemAdded")
      {
        this.ds_sch.Tables[this.s_apptablename].Rows.Clear();
        this.GetResources(this.longestFetchedInterval.Start, this.longestFetchedInterval.End, null, true);
        this.schedulerControl1.Refresh();
      }
      else
      {
        if (this.schedulerControl1.SelectedAppointments.Count > 0)
        {

          cNodeType selnode = GetAppNode(this.schedulerControl1.SelectedAppointments[0]);
          ArrayList Pars = new ArrayList();
          Pars.Add(selnode);

          cJTEvent newevent = new cJTEvent(this.activeconn);
          newevent.jteventfinished += new EventHandler(newevent_jteventfinished);

          string s_act = ev.EventType;
          if (s_ev == "JobEvent")
            s_act = s_act + "_" + ev.EventParameter;

          // Remembered so that NodeUpdated from this event reloads the rows of this object.
          s_eventobject = selnode.NodeCode;
          string s_res = newevent.PerformEvent(s_act, Pars);
        }
      }
      // Only reached when no exception escapes the branches above.
      b_init = false;
      b_refresh = false;
    }


    /// <summary>
    /// Builds a cNodeType for an appointment. The cell type comes from JTStatus in job mode ("B" or
    /// "F" gives "JS", anything else "J") or from CostType otherwise. A job or plan row with a
    /// non-zero object id is read from the database. Anything else gets a bare node holding the
    /// object id and CostType. If a query finds no row, the empty default node is returned.
    /// </summary>
    public cNodeType GetAppNode(Appointment app)
    {
      cNodeType node = new cNodeType();
      string s_id = "";
      string s_cat = "";

      string s_celltype = "";
      // Job-plan rows are mapped with JTStatus and have no CostType field.
      if (s_resplantype == "ShowJobs")
      {
        string s_status = app.CustomFields["JTStatus"].ToString();
        if ((s_status == "B") || (s_status == "F"))
          s_celltype = "JS";
        else
          s_celltype = "J";
      }
      else
        s_celltype = app.CustomFields["CostType"].ToString();

      // ObjectID "0" marks an entry that belongs to no object, such as personal hours.
      string s_objid = app.CustomFields["ObjectID"].ToString();
      if (s_objid != "0")
      {
        if (s_celltype == "J")
        {
          // Reads the job row with the shared job select and wraps it in a node for
          // t24jobb_historikk.
          string s_sql = cJob.JobSelect + " where objectid = " + s_objid;
          string s_stat = "OK";
          try
          {
            DataSet ds_pres = new DataSet();
            s_stat = this.activeconn.GetDataSet(ds_pres, "t24jobb_historikk", s_sql);
            if (s_stat != "OK")
              throw new DatabaseException(s_stat);
            if ((ds_pres.Tables[0] != null) && (ds_pres.Tables[0].Rows.Count > 0))
            {
              DataRow r = ds_pres.Tables[0].Rows[0];
              node = null;
              node = new cNodeType(this.activeconn, r, "t24jobb_historikk");
            }
          }
          catch (DatabaseException conn_err)
          {
            cUserMessage.ShowMessage(conn_err.DatabaseMessage);
          }
          catch (System.Exception exc)
          {
            cUserMessage.ShowMessage(exc.Message);
          }
        }
        else if (s_celltype == "JS")
        {
          // A plan row is keyed by its object id plus the teller taken from JSTeller.
          string s_teller = "";
          if (app.CustomFields["JSTeller"] != null)
            s_teller = app.CustomFields["JSTeller"].ToString();

          string s_sql = cJobPlanRow.JobPlanSelect + " where js_objectid = " + s_objid + " and js_teller = " + s_teller;
          string s_stat = "OK";
          try
          {
            DataSet ds_pres = new DataSet();
            s_stat = this.activeconn.GetDataSet(ds_pres, "t100jobbplan", s_sql);
            if (s_stat != "OK")
              throw new DatabaseException(s_stat);
            if ((ds_pres.Tables[0] != null) && (ds_pres.Tables[0].Rows.Count > 0))
            {
              DataRow r = ds_pres.Tables[0].Rows[0];
              node = null;
              node = new cNodeType(this.activeconn, r, "t100jobbplan");
            }
          }
          catch (DatabaseException conn_err)
          {
            cUserMessage.ShowMessage(conn_err.DatabaseMessage);
          }
          catch (System.Exception exc)
          {
            cUserMessage.ShowMessage(exc.Message);
          }

        }
        else
        {
          s_id = app.CustomFields["ObjectID"].ToString();
          s_cat = app.CustomFields["CostType"].ToString();
          node.NodeCode = s_id;
          node.ObjectCategory = s_cat;
        }
      }
      else
      {
        s_id = app.CustomFields["ObjectID"].ToString();
        s_cat = app.CustomFields["CostType"].ToString();
        node.NodeCode = s_id;
        node.ObjectCategory = s_cat;
      }

      if (node != null)
        node.ShownIn = "Scheduler";

      return node;;
    }

    /// <summary>
    /// Opens a job or plan row through a "Get" event and records its id so that a later NodeUpdated
    /// reloads its rows. Other categories are ignored.
    /// </summary>
    public void ShowAppObject(Appointment app)
    {
      cJTEvent newevent = new cJTEvent(this.activeconn);
      ArrayList Args = new ArrayList();

      cNodeType node = GetAppNode(app);
      if (node.ObjectCategory == "J")
      {
        s_eventobject = node.NodeCode; 
        Args.Add(node);
        newevent.PerformEvent("Get", Args);
        newevent.jteventfinished += new EventHandler(newevent_jteventfinished);
      }
      else if (node.ObjectCategory == "JS")
      {
        s_eventobject = node.NodeCode; 
        Args.Add(node);
        newevent.PerformEvent("Get", Args);
        newevent.jteventfinished += new EventHandler(newevent_jteventfinished);
      }



    }


    /// <summary>
    /// Reloads a single object. Its local rows are deleted and AcceptChanges runs at once, so
    /// SaveResources never sends these deletions to the database. Then only that object's rows in
    /// the loaded window are read back.
    /// </summary>
    private void UpdateForOneObject(string s_evobj)
    {

      if (s_evobj != null)
      {
        DataRow[] rows = this.ds_sch.Tables[this.s_apptablename].Select("objectid=" + s_evobj);
        foreach (DataRow r in rows)
          r.Delete();
        this.ds_sch.AcceptChanges();
        GetResources(this.longestFetchedInterval.Start, this.longestFetchedInterval.End, s_evobj, true);
      }
    }

    /// <summary>
    /// Called by cJTEvent when an action ends. NodeAdded reloads the new node's rows. NodeUpdated
    /// reloads s_eventobject or else the returned node. When a menu action turned an estimated job
    /// into a real job with another code, the whole window reloads, since the appointment now
    /// belongs to a different object.
    /// </summary>
    void newevent_jteventfinished(object sender, EventArgs e)
    {
      cJTEventArgs ev = (cJTEventArgs)e;
      if (ev.EventType == "NodeAdded")
      {
        if (ev.EventNode != null)
          UpdateForOneObject(ev.EventNode.NodeCode); 
      }
      else if (ev.EventType == "NodeUpdated")
      {
        if (s_eventobject != null)
          UpdateForOneObject(s_eventobject);
        else if (ev.EventNode != null)
        {
          UpdateForOneObject(ev.EventNode.NodeCode);
          if ((this.event_node != null) && (this.event_node.NodeCode != ev.EventNode.NodeCode) &&
            (this.event_node.ObjectCategory == "J") &&
            (this.event_node.NodeType == "ESTIMATEDJOB") &&
            (ev.EventNode.ObjectCategory == "J") &&
            (ev.EventNode.NodeType != "ESTIMATEDJOB"))
          {
            this.UpdateFromDatabase();
          }
        }
      }
      // Cleared after every callback so a later event does not compare against a stale node.
      this.event_node = null;
    }

    /// <summary>
    /// Interval starting at the job's first date and lasting JobDuration days, at least one:
    /// duration 0 gives 1 day, 3 gives 3 days. Null when the job is not found.
    /// </summary>
    private TimeInterval GetRelatedJobInterval(string s_obj)
    {
        TimeInterval tint = null;

        cJob job = new cJob(this.activeconn, s_obj);
        if (job.ObjectFound)
        {
            int i_days = job.JobDuration;

            if (i_days < 1)
                tint = new TimeInterval(job.JobDate(0), new TimeSpan(1, 0, 0, 0));
            else
                tint = new TimeInterval(job.JobDate(0), new TimeSpan(i_days, 0, 0, 0));
        }
        return tint;
    }


    /// <summary>
    /// Read-only mode never allows the delete; ShowResources always does. Otherwise the label code
    /// is looked up, and executed statuses, "B" and "F" cannot be deleted. Any other label needs
    /// the delete privilege for JOBBORDRE.
    /// </summary>
    public bool CheckDeleteAppointment(Appointment changedapp)
    {
      if (b_readonly)
        return false;

      if (s_resplantype == "ShowResources")
        return true;

      string s_lab = LabelCode(changedapp.LabelId);
      if ((cJob.IsExecutedStatus(s_lab)) || (s_lab == "B") || (s_lab == "F"))
        return false;
      else if (cStartData.CheckDeletePriv("JOBBORDRE"))
        return true;

      return false;
    }

    /// <summary>
    /// Writes the changes in ds_sch to the database and returns "OK" or the error text without
    /// committing, so callers commit. Hour rows tied to a job move the job's dates before the rows
    /// are saved. A deleted row with resid "0" stands for the job itself, so the job is deleted.
    /// Every job touched is collected in lst_upd and saved once more at the end.
    /// </summary>
    public string SaveResources()
    {
      string s_stat = "OK";
      try
      {
        // Fix for updating changed objects
        List<string> lst_upd = new List<string>();

        if (s_apptablename == "t219person_timer")
        {
          DataTable timer = ds_sch.Tables["t219person_timer"];

          // Each HasChanges test makes sure a save call is made only when that kind of change
          // exists.
          if (ds_sch.HasChanges(DataRowState.Modified))
          {
            // update modified objects
            foreach (DataRow r in timer.Rows)
            {
              if (r.RowState == DataRowState.Modified)
              {
                string s_objectid = r["objectid"].ToString();
                // An empty or "0" object id means the hour row is not tied to a job.
                if ((s_objectid.Length > 0) && (s_objectid != "0"))
                {
                  // Fix for updating changed objects
                  if (!lst_upd.Contains(s_objectid))
                    lst_upd.Add(s_objectid);

                  cJob job = new cJob(this.activeconn, s_objectid);
                  if (job.ObjectFound)
                  {
                    DateTime dt_start = Convert.ToDateTime(r["startdate"]);
                    
                    DateTime dt_end = Convert.ToDateTime(r["enddate"]);

                    // The scheduler end is exclusive and the job end date inclusive. With more
                    // than one day the end becomes start + (days - 1): 3 March 00:00 to 6 March
                    // 00:00 is 3 days, giving 5 March. 3 March 08:00 to 5 March 12:00 gives 4
                    // March 12:00. One day or less makes end equal to start.
                    TimeInterval tint = new TimeInterval(dt_start, dt_end);
                    TimeSpan tsp = tint.Duration;

                    if (tsp.TotalDays > 1)
                    {
                      tsp = tint.Duration;
                      dt_end = dt_start.AddDays(tsp.TotalDays - 1);
                    }
                    else
                      dt_end = dt_start;
                    
                    job.SetStartDate(dt_start);
                    job.SetEndDate(dt_end);
                    s_stat = job.Save();
                    if (s_stat != "OK")
                      throw new DatabaseException(s_stat);
                    cObjectForm.CheckAutoSendEMail(job);
                  }

                }
              }
            }
            // Hour rows are saved after their jobs, inside the same Modified pass.
            s_stat = this.o_rel.Save_t219person_timer_update(ref this.ds_sch);
            if (s_stat != "OK")
              throw new DatabaseException(s_stat);
          }

          if (ds_sch.HasChanges(DataRowState.Added))
          {
            foreach (DataRow r in timer.Rows)
            {
              if (r.RowState == DataRowState.Added)
              {
                string s_objectid = r["objectid"].ToString();
                if ((s_objectid.Length > 0) && (s_objectid != "0"))
                {
                  // Fix for updating changed objects
                  if (!lst_upd.Contains(s_objectid))
                    lst_upd.Add(s_objectid);
                }
              }

            }

            s_stat = this.o_rel.Save_t219person_timer_insert(ref this.ds_sch, null, null, null, "J", DateTime.Now);
            if (s_stat != "OK")
              throw new DatabaseException(s_stat);

          }

          // The while loop runs its body once: b_retry is set true at the end, and a failure turns
          // s_stat into an error that is thrown straight after.
          if (ds_sch.HasChanges(DataRowState.Deleted))
          {
            bool b_retry = false;
            while (!b_retry)
            {
              s_stat = "OK";
              try
              {
                foreach (DataRow r in timer.Rows)
                {
                  if (r.RowState == DataRowState.Deleted)
                  {
                    // A deleted row's current values cannot be read, so DataRowVersion.Original is
                    // used for resid and objectid.
                    if (r["resid", DataRowVersion.Original].ToString() == "0")
                    {
                      string s_objectid = r["objectid", DataRowVersion.Original].ToString();

                      // Fix for updating changed objects
                      if (!lst_upd.Contains(s_objectid))
                        lst_upd.Add(s_objectid);


                      cObject job = new cJob(this.activeconn, s_objectid);
                      job.DeleteData();
                      s_stat = job.Save();
                      if (s_stat != "OK")
                        throw new DatabaseException(s_stat);
                      cObjectForm.CheckAutoSendEMail(job);
                      b_retry = true;
                    }
                    else
                    {
                      string s_objectid = r["objectid", DataRowVersion.Original].ToString();
                      if ((s_objectid.Length > 0) && (s_objectid != "0"))
                      {
                        // Fix for updating changed objects
                        if (!lst_upd.Contains(s_objectid))
                          lst_upd.Add(s_objectid);
                      }
                    }
                  }
                }
                b_retry = true;
              }
              catch (System.Exception exc)
              {
                if (s_stat == "OK")
                  s_stat = exc.Message;
              }
              if (s_stat != "OK")
                throw new DatabaseException(s_stat);
            }
            s_stat = this.o_rel.Save_t219person_timer_delete(ref this.ds_sch);
            if (s_stat != "OK")
              throw new DatabaseException(s_stat);

          }

          // Marks the local rows as saved so the next save does not send them again.
          this.ds_sch.AcceptChanges();

        }
        else if (s_apptablename == "t100jobbplan")
        {
          // In job-plan mode only the linked jobs are written. AcceptChanges below then clears the
          // change state of the plan rows themselves.
          DataTable jobb_plan = ds_sch.Tables["t100jobbplan"];

          if (ds_sch.HasChanges(DataRowState.Modified))
          {
            // update modified objects
            for (int i = 0; i < jobb_plan.Rows.Count; i++)
            {
              DataRow r = jobb_plan.Rows[i];
              if (r.RowState == DataRowState.Modified)
              {
                string s_objectid = r["objectid"].ToString();
                cJob job = new cJob(this.activeconn, s_objectid);
                if (job.ObjectFound)
                {
                  // Plan rows keep their dates in forfdato and ferdig_dato; the end date is
                  // converted in the same way as for hour rows.
                  DateTime date1 = Convert.ToDateTime(r["forfdato"]);
                  DateTime date2 = Convert.ToDateTime(r["ferdig_dato"]);

                  TimeInterval tint = new TimeInterval(date1, date2);
                  TimeSpan tsp = tint.Duration;

                  if (tsp.TotalDays > 1)
                  {
                    tsp = tint.Duration;
                    date2 = date1.AddDays(tsp.TotalDays - 1);
                  }
                  else
                    date2 = date1;

                  job.SetStartDate(date1);
                  job.SetEndDate(date2);
                  s_stat = job.Save();
                  if (s_stat != "OK")
                    throw new DatabaseException(s_stat);
                  cObjectForm.CheckAutoSendEMail(job);

                }
              }
            }
          }

          if (ds_sch.HasChanges(DataRowState.Deleted))
          {
            bool b_retry = false;
            while (!b_retry)
            {
              s_stat = "OK";
              try
              {
                foreach (DataRow r in jobb_plan.Rows)
                {
                  // Here only rows with resid "0" lead to work: the linked job is deleted and
                  // saved.
                  if ((r.RowState == DataRowState.Deleted) && (r["resid", DataRowVersion.Original].ToString() == "0"))
                  {
                    string s_objectid = r["objectid", DataRowVersion.Original].ToString();
                    cObject job = new cJob(this.activeconn, s_objectid);
                    job.DeleteData();
                    s_stat = job.Save();
                    if (s_stat != "OK")
                      throw new DatabaseException(s_stat);
                    b_retry = true;
                  }
                }
                b_retry = true;
              }
              catch (System.Exception exc)
              {
                if (s_stat == "OK")
                  s_stat = exc.Message;
              }
              if (s_stat != "OK")
                throw new DatabaseException(s_stat);
            }

          }

          this.ds_sch.AcceptChanges();
        }

        // Updating changed objects
        if (lst_upd.Count > 0)
        {
          // Saves each collected job again and runs its e-mail check once, after its hour rows are
          // stored.
          foreach (string s in lst_upd)
          {
            cObject job = new cJob(this.activeconn, s);
            job.Save();
            cObjectForm.CheckAutoSendEMail(job);
          }
        }

      }
      catch (DatabaseException conn_err)
      {
        s_stat = conn_err.DatabaseMessage;
      }
      catch (System.Exception exc)
      {
        s_stat = exc.Message;
      }
      return s_stat;
    }

    private void GetAppTypeInfo(string s_cost_type)
    {
      try
      {
        if (cStartData.GetPrivText("TIMEREG") == "Slett")
        { }
      }
      catch (DatabaseException)
      {
      }
      catch (System.Exception)
      {
      }
    }

    /// <summary>
    /// Decides whether an appointment may change; s_event is "Change", "Delete" or "Drag".
    /// FindResources allows it only for a job whose systemstatus is not "L". A drag passes after
    /// the read-only and job-right checks. Other events: personal entries only on the user's own
    /// resource, jobs when cJob allows the move, plan rows only if the user agrees to plan them as
    /// a work order.
    /// </summary>
    public bool AllowedChange(Appointment changedapp, string s_event)
    {
      if (b_readonly)
        return false;

      if (s_resplantype == "FindResources")
      {
        string s_objectid = changedapp.CustomFields["ObjectID"].ToString();

        cJob job = new cJob(this.activeconn, s_objectid);
        if (job.ObjectFound)
        {
          if (job.DSObject.Tables["t24jobb_historikk"].Rows[0]["systemstatus"].ToString() != "L")
            return true;
        }
        return false;
      }

      string s_celltype = "";

      // The cell type follows the same rules as GetAppNode; in any other mode it stays "" and ends
      // in the final false branch.
      if (s_resplantype == "ShowResources")
        s_celltype = changedapp.CustomFields["CostType"].ToString();
      else if (s_resplantype == "ShowJobs")
      {
        string s_status = changedapp.CustomFields["JTStatus"].ToString();        

        if ((s_status == "B") || (s_status == "F"))
          s_celltype = "JS";
        else
          s_celltype = "J";
      }

      if (b_readjobsonly)
      {
        if ((s_celltype == "JS") || (s_celltype == "J"))
          return false;
      }

      if (s_event != "Drag")
      {
        string s_id = changedapp.CustomFields["ObjectID"].ToString();
        if (s_id == "0")
        {
          // Personal entry: for example, resource 17 may change only when i_myresourceid is 17.
          if (Convert.ToInt32(changedapp.ResourceId.ToString()) != i_myresourceid)
            return false;
          else
            return true;
        }
        else if (s_celltype == "J")
        {
          cJob job = new cJob(this.activeconn, s_id);

          if (job.MoveAllowed)
            return true;
          else
            return false;
        }
        else if (s_celltype == "JS")
        {
          cNodeType node = this.GetAppNode(changedapp);
          bool b_res = false;

          // A plan row must be planned before it can move. If the "JobEvent_Plan" event returns
          // NodeUpdated, the appointment is turned into a job: new ObjectID, teller "0", CostType
          // "J", and a label from the reslabels sortering of the job's status. A failed label
          // lookup leaves 0.
          if ((node != null) && (node.NodeCode != null) && (node.NodeCode != "0"))
          {
            // Ask user if the plan entry is to be planned as a work order
            if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKPLANCAL"), cStartData.JTAppMainName) == "Yes")
            {
              cJTEvent newevent = new cJTEvent(this.activeconn);
              s_eventobject = null;
              newevent.jteventfinished += new EventHandler(newevent_jteventfinished);
              ArrayList Pars = new ArrayList();
              Pars.Add(node);
              string s_event1 = newevent.PerformEvent("JobEvent_Plan", Pars);
              if (s_event1 == "NodeUpdated")
              {
                changedapp.CustomFields["ObjectID"] = node.NodeCode;
                changedapp.CustomFields["JSTeller"] = "0";
                changedapp.CustomFields["CostType"] = "J";
                int i_lab = 0;
                string s_stat = "OK";
                try
                {
                  s_stat = this.activeconn.GetInteger("select sortering from reslabels where label = '" + SqlText(node.ObjectCatType2) + "'",
                        ref i_lab);
                  if (s_stat != "OK")
                    throw new DatabaseException(s_stat);
                }
                catch  
                { }
                changedapp.LabelId = i_lab;
                b_res = true;
            }
            }
            else
              b_res = false;
          }
          else
            b_res = false;

          return b_res;

        }
        else
          return false;
      }
      else
      {
        return true;
      }
    }

    /// <summary>
    /// Shows the status and label ids of the new appointment and cancels the insert.
    /// </summary>
    void schedulerStorage1_AppointmentInserting(object sender, PersistentObjectCancelEventArgs e)
    {
      Appointment app = (Appointment)e.Object;
      FDVUserMessage.cUserMessage.ShowMessage("Skal sette inn" + app.StatusId.ToString() + " - " + app.LabelId.ToString());

      e.Cancel = true;
    }

    void schedulerStorage1_AppointmentsInserted(object sender, PersistentObjectsEventArgs e)
    {
      Appointment app = (Appointment)e.Objects[0];
      FDVUserMessage.cUserMessage.ShowMessage("Setter inn" + app.StatusId.ToString() + " - " + app.LabelId.ToString());
    }

    /// <summary>
    /// Cancels edits that AllowedChange refuses; skipped while b_updatedata is false.
    /// </summary>
    void schedulerStorage1_AppointmentChanging(object sender, PersistentObjectCancelEventArgs e)
    {
      if (b_updatedata)
      {
        if (!AllowedChange((Appointment)e.Object, "Change"))
        {
          e.Cancel = true;
          return;
        }
      }
    }

    /// <summary>
    /// Saves every pending change once the storage has applied an edit, and commits only when
    /// SaveResources returns "OK"; otherwise the error is shown.
    /// </summary>
    void schedulerStorage1_AppointmentsChanged(object sender, PersistentObjectsEventArgs e)
    {
      if ((this.b_savechanges) && (b_updatedata))
      {
        string s_stat = SaveResources();
        if (s_stat != "OK")
          cUserMessage.ShowMessage(s_stat);
        else
        {
          this.ds_sch.AcceptChanges();
          activeconn.Commit();
        }
      }
    }

    /// <summary>
    /// Blocks a drag early; AllowedChange with "Drag" skips the per-object checks.
    /// </summary>
    void schedulerControl1_AppointmentDrag(object sender, AppointmentDragEventArgs e)
    {
      if (!AllowedChange(e.SourceAppointment, "Drag"))
        e.Allow = false;
    }

    private void schedulerControl1_AppointmentDrop(object sender, AppointmentDragEventArgs e)
    {
    }

    /// <summary>
    /// Raised by the storage when the visible dates change. Ignored during initialization and
    /// PerformEvent. When the request reaches past the loaded window, only the missing part is
    /// read; the end gets one extra day, as in the first load. If no window exists yet, a
    /// zero-length one at the request start makes the whole request count as missing.
    /// </summary>
    void schedulerStorage1_FetchAppointments(object sender, FetchAppointmentsEventArgs e)
    {
      try
      {
        schedulerStorage1.BeginUpdate();
        if ((!b_init)&&  (!b_refresh)) 
        {
            DateTime dstart = e.Interval.Start;
            DateTime dend = e.Interval.End;
            if (this.longestFetchedInterval == null)
            {
                this.longestFetchedInterval = new TimeInterval();
                this.longestFetchedInterval.Start = dstart;
                this.longestFetchedInterval.End = dstart;
            }
            if ((dstart.Date < (this.longestFetchedInterval.Start.Date))
            || ((dend.Date > (this.longestFetchedInterval.End.Date))))
            {
                GetResources(dstart, dend.AddDays(1), null, false);
            }
        }
      }
      catch (System.Exception exc)
      {
        cUserMessage.ShowMessage(exc.Message);
      }
      finally
      {
        this.schedulerStorage1.EndUpdate();
      }
    }

    /// <summary>
    /// Loads the resources. Department mode reads t23jobb_kategori and adds a "NONE" row with
    /// indeks 0 so entries with resource 0 still get a column. Person mode reads internal persons
    /// filtered by the parameter. Old rows are cleared with AcceptChanges first so the clear is not
    /// a pending change. Either mode sets i_myresourceid, and failures dispose the control.
    /// </summary>
    private void AddResources(string s_param)
    {
      string s_stat = "OK";
      try
      {
        string s_sql;

        if ((s_param != null) && (s_param.Length > 0) && ((s_param == "AVDJOBS") ||
            ((s_param == "ShowJobs") &&  (cStartData.GetJTParameter("JOBRESOURCETYPE") == "AVD"))))
        {
          if (ds_sch.Tables["t23jobb_kategori"] != null)
          {
            ds_sch.Tables["t23jobb_kategori"].Rows.Clear();
            ds_sch.AcceptChanges();
          }

          s_sql = "select indeks, jobbkat_k, beskrivelse_" + cStartData.LangSuffix + ", status from t23jobb_kategori where status = 'A' order by 1, 2";
          // s_resparam2 "%" keeps all departments, a non-empty value selects one department code,
          // and "" keeps the unfiltered select.
          if ((s_param != null) && (s_param.Length > 0))
          {
            if (s_resparam2 == "%")
              s_sql = "select indeks, jobbkat_k, beskrivelse_" + cStartData.LangSuffix + ", status from t23jobb_kategori where status = 'A' order by 1, 2";
            else if (s_resparam2.Length > 0)
              s_sql = "select indeks, jobbkat_k, beskrivelse_" + cStartData.LangSuffix + ", status from t23jobb_kategori where status = 'A' and jobbkat_k = '" + SqlText(s_resparam2) + "' order by 1, 2";
          }
          s_stat = this.activeconn.GetDataSet(ds_sch, "t23jobb_kategori",s_sql);
          if (s_stat != "OK")
            throw new DatabaseException(s_stat);

          DataRow r = ds_sch.Tables["t23jobb_kategori"].NewRow();
          r["indeks"] = 0;
          r["jobbkat_k"] = "NONE";
          r["beskrivelse_" + cStartData.LangSuffix] = cJTApplicationText.GetUserMessage("AVDNOTUSED");
          r["status"] = "A";
          ds_sch.Tables["t23jobb_kategori"].Rows.Add(r);
          ds_sch.Tables["t23jobb_kategori"].AcceptChanges();

          // Finds the user's department among the loaded rows to set i_myresourceid.
          DataRow[] ra = ds_sch.Tables["t23jobb_kategori"].Select("jobbkat_k = '" + SqlText(cStartData.UserDepartment) + "'");
          if (ra.Length > 0)
            this.i_myresourceid = Convert.ToInt32(ra[0]["indeks"]);

        }
        else
        {
          if (ds_sch.Tables["t146person"] != null)
          {
            ds_sch.Tables["t146person"].Rows.Clear();
            ds_sch.AcceptChanges();
          }

          s_sql = "select objectid, person_k, person_t, firma_k, brukerid, pers_kat, avd, initialer, status from t146person where firma_k = 'INTERN' and (status='A' or status is null) order by pers_kat, person_t";
          if ((s_param != null) && (s_param.Length > 0))
          {
            // "My" and "MyMonth" load only the current user; "DEPARTMENT" filters on avd and
            // "PERSCAT" on pers_kat, where "%" means no filter.
            if (s_param == "My" || s_param == "MyMonth")
              s_sql = "select objectid, person_k, person_t, firma_k, brukerid, pers_kat, avd, initialer, status from t146person where firma_k = 'INTERN' and (status='A' or status is null) and person_k = '" + SqlText(cStartData.MyPersonCode) + "' order by pers_kat, person_t";
            else if (s_param == "DEPARTMENT")
            {
              if (s_resparam2 == "%")
                s_sql = "select objectid, person_k, person_t, firma_k, brukerid, pers_kat, avd, initialer, status from t146person where firma_k = 'INTERN' and (status='A' or status is null) order by pers_kat, person_t";
              else
                s_sql = "select objectid, person_k, person_t, firma_k, brukerid, pers_kat, avd, initialer, status from t146person where firma_k = 'INTERN' and (status='A' or status is null) and avd = '" + SqlText(s_resparam2) + "' order by pers_kat, person_t";
            }
            else if (s_param == "PERSCAT")
            {
              if (s_resparam2 == "%")
                s_sql = "select objectid, person_k, person_t, firma_k, brukerid, pers_kat, avd, initialer, status from t146person where firma_k = 'INTERN' and (status='A' or status is null) order by pers_kat, person_t";
              else
                s_sql = "select objectid, person_k, person_t, firma_k, brukerid, pers_kat, avd, initialer, status from t146person where firma_k = 'INTERN' and (status='A' or status is null) and pers_kat = '" + SqlText(s_resparam2) + "' order by pers_kat, person_t";
            }
          }
          s_stat = this.activeconn.GetDataSet(ds_sch, "t146person", s_sql);
          if (s_stat != "OK")
            throw new DatabaseException(s_stat);

          // The current user's person objectid, if that person is among the loaded rows.
          DataRow[] rowres = ds_sch.Tables["t146person"].Select("person_k = '" + SqlText(cStartData.MyPersonCode) +
            "' and firma_k = 'INTERN'");
          if (rowres.Length > 0)
          {
            this.i_myresourceid = Convert.ToInt32(rowres[0]["objectid"]);
          }


          // Adds one checked category item for each pers_kat value not yet listed, captioned
          // through cCommonSQL.GetResourceName. Existing items are kept, so repeated calls add no
          // duplicates.
          foreach (DataRow r in ds_sch.Tables["t146person"].Rows)
          {
            bool b_exist = false;
            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem ch in this.perskat_filter.Items)
            {
              if (((DevExpress.XtraEditors.Controls.ListBoxItem)ch).Value.ToString() == r["pers_kat"].ToString())
                b_exist = true;
            }
            if (!b_exist)
            {
              string s_rn = cCommonSQL.GetResourceName(this.activeconn, "P", r["pers_kat"].ToString());
              DevExpress.XtraEditors.Controls.CheckedListBoxItem chd_res = new
                DevExpress.XtraEditors.Controls.CheckedListBoxItem(r["pers_kat"].ToString(), s_rn, System.Windows.Forms.CheckState.Checked);
              this.perskat_filter.Items.Add(chd_res);
            }
          }

        }


      }
      catch (DatabaseException conn_err)
      {
        cUserMessage.ShowMessage(conn_err.DatabaseMessage);
        this.Dispose();
      }
      catch (System.Exception exc)
      {
        cUserMessage.ShowMessage(exc.Message);
        this.Dispose();
      }
    }

    /// <summary>
    /// Doubles single quotes so a value can sit inside a '...' SQL literal: it's becomes it''s.
    /// Null is returned unchanged.
    /// </summary>
    private static string SqlText(string s_value)
    {
      if (s_value == null)
        return s_value;
      return s_value.Replace("'", "''");
    }

    /// <summary>
    /// Returns the label code whose sortering equals the label id, for category "RES". When no row
    /// matches, reading Rows[0] throws, so a message is shown and "" is returned.
    /// </summary>
    string LabelCode(int i_label)
    {
      string s_res = "";
      string s_stat = "OK";
      try
      {
        string s_res_kategori = "RES";

        DataSet ds_stat = new DataSet();
        s_stat = this.activeconn.GetDataSet(ds_stat, "reslabels",
          "select label from reslabels where kategori = '" + s_res_kategori + "' and sortering = " + i_label.ToString());
        if (s_stat != "OK")
          throw new DatabaseException(s_stat);
        if (ds_stat.Tables.Count == 1)
          s_res = ds_stat.Tables[0].Rows[0][0].ToString();
      }
      catch (DatabaseException conn_err)
      {
        cUserMessage.ShowMessage(conn_err.DatabaseMessage);
      }
      catch (System.Exception exc)
      {
        cUserMessage.ShowMessage(exc.Message);
      }
      return s_res;
    }

    /// <summary>
    /// Rebuilds the storage labels from reslabels in sortering order, so a label's id is its
    /// position. Colours come from labelfarge through ColorConverter. Filter items get values 0, 1,
    /// 2 in the same order; they are appended without clearing the list.
    /// </summary>
    private void AddLabels(string s_event)
    {
      string s_stat = "OK";
      try
      {
        string s_res_kategori = "RES";

        this.schedulerStorage1.Appointments.Labels.Clear();

        ColorConverter colconv = (ColorConverter)System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Drawing.Color));
        DataSet ds_stat = new DataSet();
        s_stat = this.activeconn.GetDataSet(ds_stat, "reslabels",
          "select label, beskrivelse_" + cStartData.LangSuffix + ", labelfarge from reslabels where kategori = '" + s_res_kategori + "' order by sortering");
        if (s_stat != "OK")
          throw new DatabaseException(s_stat);
        if (ds_stat.Tables.Count > 0)
        {
            int i_show = 0;
          foreach (DataRow r in ds_stat.Tables[0].Rows)
          {
            this.schedulerStorage1.Appointments.Labels.Add(new
              DevExpress.XtraScheduler.AppointmentLabel((System.Drawing.Color)colconv.ConvertFrom(r[2].ToString()), r[1].ToString(), r[1].ToString()));
            DevExpress.XtraEditors.Controls.CheckedListBoxItem chd_lab = new
              DevExpress.XtraEditors.Controls.CheckedListBoxItem(i_show,
                r[1].ToString(), System.Windows.Forms.CheckState.Checked);
            this.label_filter.Items.Add(chd_lab);
            i_show++;
          }
        }
      }

      catch (DatabaseException conn_err)
      {
        cUserMessage.ShowMessage(conn_err.DatabaseMessage);
      }
      catch (System.Exception exc)
      {
        cUserMessage.ShowMessage(exc.Message);
      }
    }

    /// <summary>
    /// Same pattern for statuses, read for the category in s_resourcetype. Because the status ids
    /// are positions, they match the filter item values that status_filter_ItemCheck stores.
    /// </summary>
    private void AddStatuses(string s_event)
    {
      string s_stat = "OK";
      try
      {
        string s_res_kategori = s_resourcetype;

        this.schedulerStorage1.Appointments.Statuses.Clear();

        ColorConverter colconv = (ColorConverter)System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Drawing.Color));
        DataSet ds_stat = new DataSet();
        s_stat = this.activeconn.GetDataSet(ds_stat, "resstatuses",
          "select status, beskrivelse_" + cStartData.LangSuffix + ", statusfarge from resstatuses where kategori = '" + s_res_kategori + "' order by sortering");
        if (s_stat != "OK")
          throw new DatabaseException(s_stat);
        if (ds_stat.Tables.Count > 0)
        {
          int itemvalue = 0;
          foreach (DataRow r in ds_stat.Tables[0].Rows)
          {
            DevExpress.XtraScheduler.AppointmentStatus newstatus = new
              DevExpress.XtraScheduler.AppointmentStatus();
            newstatus.DisplayName = r[1].ToString();
            newstatus.MenuCaption = r[1].ToString();
            newstatus.Color = (System.Drawing.Color)colconv.ConvertFrom(r[2].ToString());
            this.schedulerStorage1.Appointments.Statuses.Add(newstatus);
            DevExpress.XtraEditors.Controls.CheckedListBoxItem chd_st = new
              DevExpress.XtraEditors.Controls.CheckedListBoxItem(itemvalue,
                r[1].ToString(), System.Windows.Forms.CheckState.Checked);
            this.status_filter.Items.Add(chd_st);
            itemvalue++;
          }
        }
      }
      catch (DatabaseException conn_err)
      {
        cUserMessage.ShowMessage(conn_err.DatabaseMessage);
      }
      catch (System.Exception exc)
      {
        cUserMessage.ShowMessage(exc.Message);
      }
    }

    /// <summary>
    /// Rebinds the appointments to a dataset supplied by the caller while layout is suspended. A
    /// null dataset is ignored.
    /// </summary>
    public void AddJobPlanDataSet(DataSet ds)
    {
      if (ds != null)
      {
        SuspendLayout();
        this.schedulerControl1.SuspendLayout();
        AddJobPlanMapping(ref ds);
        this.schedulerControl1.ResumeLayout();
        ResumeLayout();
      }
    }

    /// <summary>
    /// Detaches the old source before binding, then maps the t100jobbplan columns. The custom
    /// mappings are cleared first so repeated calls do not add duplicates. JTStatus comes from
    /// status_k and drives the cell type in GetAppNode and AllowedChange.
    /// </summary>
    private void AddJobPlanMapping(ref DataSet ds_jp)
    {
      if (this.schedulerStorage1.Appointments.DataSource != null)
        this.schedulerStorage1.Appointments.DataSource = null;

      this.schedulerStorage1.Appointments.DataSource = ds_jp;
      this.schedulerStorage1.Appointments.DataMember = "t100jobbplan";
      this.schedulerStorage1.Appointments.Mappings.AllDay = "allday";
      this.schedulerStorage1.Appointments.Mappings.End = "ferdig_dato";
      this.schedulerStorage1.Appointments.Mappings.Label = "labelid";
      this.schedulerStorage1.Appointments.Mappings.ReminderInfo = "reminderinfo";
      this.schedulerStorage1.Appointments.Mappings.ResourceId = "resourceid";
      this.schedulerStorage1.Appointments.Mappings.Start = "forfdato";
      this.schedulerStorage1.Appointments.Mappings.Status = "statusid";
      this.schedulerStorage1.Appointments.Mappings.Subject = "jobbnavn";
      this.schedulerStorage1.Appointments.Mappings.Type = "restype";
      this.schedulerStorage1.Appointments.CustomFieldMappings.Clear();
      this.schedulerStorage1.Appointments.CustomFieldMappings.Add(new
        DevExpress.XtraScheduler.AppointmentCustomFieldMapping("ObjectID", "objectid"));
      this.schedulerStorage1.Appointments.CustomFieldMappings.Add(new
        DevExpress.XtraScheduler.AppointmentCustomFieldMapping("JSObjectID", "js_objectid"));
      this.schedulerStorage1.Appointments.CustomFieldMappings.Add(new
        DevExpress.XtraScheduler.AppointmentCustomFieldMapping("JSTeller", "js_teller"));
      this.schedulerStorage1.Appointments.CustomFieldMappings.Add(new
        DevExpress.XtraScheduler.AppointmentCustomFieldMapping("JTStatus", "status_k"));

    }

    /// <summary>
    /// Maps the t219person_timer columns. CostType, FraType and teller become custom fields read by
    /// GetAppNode, AppointmentDeleting and CallMenuEvent. Nothing is cleared first; the constructor
    /// calls this once.
    /// </summary>
    private void Add_t219person_timerMapping()
    {
      this.schedulerStorage1.Appointments.DataSource = ds_sch;
      this.schedulerStorage1.Appointments.DataMember = "t219person_timer";
      this.schedulerStorage1.Appointments.Mappings.AllDay = "allday";
      this.schedulerStorage1.Appointments.Mappings.Description = "description";
      this.schedulerStorage1.Appointments.Mappings.End = "enddate";
      this.schedulerStorage1.Appointments.Mappings.Label = "labelid";
      this.schedulerStorage1.Appointments.Mappings.Location = "location";
      this.schedulerStorage1.Appointments.Mappings.RecurrenceInfo = "recurrenceinfo";
      this.schedulerStorage1.Appointments.Mappings.ReminderInfo = "reminderinfo";
      this.schedulerStorage1.Appointments.Mappings.ResourceId = "resourceid";
      this.schedulerStorage1.Appointments.Mappings.Start = "startdate";
      this.schedulerStorage1.Appointments.Mappings.Status = "statusid";
      this.schedulerStorage1.Appointments.Mappings.Subject = "subject";
      this.schedulerStorage1.Appointments.Mappings.Type = "type";
      this.schedulerStorage1.Appointments.CustomFieldMappings.Add(new
        DevExpress.XtraScheduler.AppointmentCustomFieldMapping("ObjectID", "objectid"));
      this.schedulerStorage1.Appointments.CustomFieldMappings.Add(new
        DevExpress.XtraScheduler.AppointmentCustomFieldMapping("CostType", "cost_type"));
      this.schedulerStorage1.Appointments.CustomFieldMappings.Add(new
        DevExpress.XtraScheduler.AppointmentCustomFieldMapping("FraType", "fratype"));
      this.schedulerStorage1.Appointments.CustomFieldMappings.Add(new
        DevExpress.XtraScheduler.AppointmentCustomFieldMapping("JSTeller", "teller"));
    }

    

    /// <summary>
    /// Opens the scheduler's own print preview.
    /// </summary>
    public void Print()
    {
      this.schedulerControl1.ShowPrintPreview();
    }

    /// <summary>
    /// Chooses department or person resources and sets s_resourcetype to match. An empty table with
    /// the expected columns is created when missing, so the resource storage can bind before any
    /// rows are loaded.
    /// </summary>
    private void AddResourceTable(string s_param)
    {
      if ((s_param != null) && (s_param.Length > 0) && ((s_param == "AVDJOBS") ||
         ((s_param == "ShowJobs") && (cStartData.GetJTParameter("JOBRESOURCETYPE") == "AVD"))))
      {
        s_resourcetype = "AVD";

        if (!ds_sch.Tables.Contains("t23jobb_kategori"))
        {
          DataTable dt = new DataTable("t23jobb_kategori");
          dt.Columns.Add(new DataColumn("indeks", typeof(int)));
          dt.Columns.Add(new DataColumn("jobbkat_k", typeof(string)));
          dt.Columns.Add(new DataColumn("beskrivelse_" + cStartData.LangSuffix, typeof(string)));
          dt.Columns.Add(new DataColumn("status", typeof(string)));
          ds_sch.Tables.Add(dt);
        }

        this.schedulerStorage1.Resources.DataSource = ds_sch;
        this.schedulerStorage1.Resources.DataMember = "t23jobb_kategori";
        this.schedulerStorage1.Resources.Mappings.Caption = "beskrivelse_" + cStartData.LangSuffix;
        this.schedulerStorage1.Resources.Mappings.Id = "indeks";
      }
      else
      {
        s_resourcetype = "PERS";

        if (!ds_sch.Tables.Contains("t146person"))
        {
          DataTable dt = new DataTable("t146person");
          dt.Columns.Add(new DataColumn("objectid", typeof(int)));
          dt.Columns.Add(new DataColumn("person_k", typeof(string)));
          dt.Columns.Add(new DataColumn("person_t", typeof(string)));
          dt.Columns.Add(new DataColumn("firma_k", typeof(string)));
          dt.Columns.Add(new DataColumn("brukerid", typeof(string)));
          dt.Columns.Add(new DataColumn("pers_kat", typeof(string)));
          dt.Columns.Add(new DataColumn("avd", typeof(string)));
          dt.Columns.Add(new DataColumn("initialer", typeof(string)));
          dt.Columns.Add(new DataColumn("status", typeof(string)));
          ds_sch.Tables.Add(dt);
        }

        this.schedulerStorage1.Resources.DataSource = ds_sch;
        this.schedulerStorage1.Resources.DataMember = "t146person";
        this.schedulerStorage1.Resources.Mappings.Caption = "person_t";
        this.schedulerStorage1.Resources.Mappings.Id = "objectid";

      }
    }
    /// <summary>
    /// Lists the area codes and names at the level set by the code plan, using the same level rule
    /// as s_omrfield. Returns null after showing an error.
    /// </summary>
    public DataSet GetAreas()
    {
      string s_stat = "OK";

      DataSet ds_om = new DataSet();
      string s_sql = "";
      int i_omr = 1;

      try
      {
        // For "EBL" with 8 equipment levels this gives level 3, so the select reads column k3 at
        // nivaa 3.
        if (cStartData.CodePlanName == "EBL")
          i_omr = cStartData.NoOfEquipLevels - 5;
        else if (cStartData.CodePlanName == "EBA")
          i_omr = 1;
        else if (cStartData.CodePlanName == "TFM")
          i_omr = 3;


        s_sql = "select k" + i_omr + " as kode, navn as navn from utstyr where kategori = 'U' and nivaa = " + i_omr + " and " +
          cStartData.ValidAreaCodes("U") + " order by 2";
        s_stat = this.activeconn.GetDataSet(ds_om, "utstyr", s_sql);
        if (s_stat != "OK")
          throw new DatabaseException(s_stat);

      }
      catch (DatabaseException conn_err)
      {
        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JPLANGENERROROMR", conn_err.DatabaseMessage));
        ds_om = null;
      }
      catch (System.Exception exc)
      {
        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JPLANGENERROROMR", exc.Message));
        ds_om = null;
      }

      return ds_om;
    }

    /// <summary>
    /// Fills pan_choose with the area list, a search text box and an update button. Areas start
    /// unchecked, and while no area is checked SetSearchWhere adds "1 = 2", so reloads return no
    /// rows until at least one area is ticked.
    /// </summary>
    private void AddJobFilter()
    {
      cJTLabel lab_choosearea = new cJTLabel();
      lab_choosearea.Location = new System.Drawing.Point(10, 10);
      lab_choosearea.Size = new System.Drawing.Size(230, 50);
      lab_choosearea.Text = cJTApplicationText.GetUserMessage("ChooseArea");
      this.pan_choose.Controls.Add(lab_choosearea);

      this.chl_omr = new DevExpress.XtraEditors.CheckedListBoxControl();
      this.chl_omr.ContextMenuStrip = new cJTSelectAllMenu("chl_omr");
      this.chl_omr.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
      this.chl_omr.CheckOnClick = true;
      this.chl_omr.Location = new System.Drawing.Point(10, 30);
      this.chl_omr.Size = new System.Drawing.Size(230, 300);

      DataSet ds_omr = GetAreas();
      System.Windows.Forms.CheckState b = System.Windows.Forms.CheckState.Unchecked;

      // GetAreas returns null on error, and this loop reads its first table.
      foreach (DataRow r in ds_omr.Tables[0].Rows)
      {
        DevExpress.XtraEditors.Controls.CheckedListBoxItem chd_om = new
          DevExpress.XtraEditors.Controls.CheckedListBoxItem(r[0].ToString(), r[1].ToString(), b);
        this.chl_omr.Items.Add(chd_om);
      }
      this.pan_choose.Controls.Add(chl_omr);

      DevExpress.XtraEditors.SimpleButton btn_search = new DevExpress.XtraEditors.SimpleButton();
      btn_search.Location = new System.Drawing.Point(10, 650);
      btn_search.Size = new System.Drawing.Size(100, 30);
      btn_search.Text = cJTApplicationText.GetUserMessage("UPDCal");
      btn_search.Click += new EventHandler(btn_search_Click);
      this.pan_choose.Controls.Add(btn_search);


      cJTLabel lab_search = new cJTLabel();
      lab_search.Location = new System.Drawing.Point(10, 580);
      lab_search.Size = new System.Drawing.Size(230, 50);
      lab_search.Text = cJTApplicationText.GetUserMessage("LabelSearchJobs");
      this.pan_choose.Controls.Add(lab_search);

      this.txb_search1 = new SeldaNex.cJTTextEdit();
      this.txb_search1.Location = new System.Drawing.Point(10, 600);
      this.txb_search1.Size = new System.Drawing.Size(230, 23);
      this.txb_search1.TabIndex = 1;
      this.txb_search1.Text = "";
      this.pan_choose.Controls.Add(txb_search1);

    }

    /// <summary>
    /// Checks or unchecks every item in one list. b_init is held true so the ItemCheck handlers do
    /// not react to each item; the hidden-label and hidden-status sets are rebuilt directly, and
    /// "UnSelectAll" puts every value in them. A tag other than these two checks everything.
    /// Resources and categories switch together.
    /// </summary>
    private void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      b_init = true;
      System.Windows.Forms.CheckState cs_to  = System.Windows.Forms.CheckState.Checked;
      if (e.ClickedItem.Tag.ToString() == "SelectAll")
        cs_to = System.Windows.Forms.CheckState.Checked;
      else if (e.ClickedItem.Tag.ToString() == "UnSelectAll")
        cs_to = System.Windows.Forms.CheckState.Unchecked;

      if (((System.Windows.Forms.Control)sender).Name == "chl_omr")
      {
        foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem it in this.chl_omr.Items)
        {
          it.CheckState = cs_to;
        }
      }
      else if (((System.Windows.Forms.Control)sender).Name == "label_filter")
      {
        this.ht_labelfilter.Clear();
        foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem it in this.label_filter.Items)
        {
          if (cs_to != System.Windows.Forms.CheckState.Checked)
            this.ht_labelfilter.Add(it.Value, it.Value);
          it.CheckState = cs_to;
        }
      }
      else if (((System.Windows.Forms.Control)sender).Name == "status_filter")
      {
        this.ht_statusfilter.Clear();
        foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem it in this.status_filter.Items)
        {
          if (cs_to != System.Windows.Forms.CheckState.Checked)
            this.ht_statusfilter.Add(it.Value, it.Value);
          it.CheckState = cs_to;
        }
      }
      else if ((((System.Windows.Forms.Control)sender).Name == "res") ||
        (((System.Windows.Forms.Control)sender).Name== "perskat_filter"))
      {
        foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem it in this.resourcesCheckedListBoxControl1.Items)
        {
          it.CheckState = cs_to;
        }
        foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem it in this.perskat_filter.Items)
        {
          it.CheckState = cs_to;
        }
      }

      b_init = false;
      this.schedulerStorage1.RefreshData();

    }

    /// <summary>
    /// Rebuilds s_searchwhere. The resource restriction comes from s_resparam1 and s_resparam2, for
    /// example "DEPARTMENT_X" gives " and resourceid in (select objectid from t146person where avd
    /// = 'X') ". When pan_choose is visible, the text search and the area filter are added.
    /// </summary>
    private void SetSearchWhere()
    {
      s_searchwhere = "";
      if ((s_resparam1 != null) && (s_resparam1.Length > 0))
      {
        if (s_resparam1 == "My" || s_resparam1 == "MyMonth")
          s_searchwhere = " and person_k = '" + SqlText(cStartData.MyPersonCode) + "' ";
        else if (s_resparam1 == "DEPARTMENT")
        {
          if (s_resparam2 == "%")
            s_searchwhere = " and resourceid in (select objectid from t146person) ";
          else
            s_searchwhere = " and resourceid in (select objectid from t146person where avd = '" + SqlText(s_resparam2) + "') ";

        }
        else if (s_resparam1 == "PERSCAT")
        {
          if (s_resparam2 == "%")
            s_searchwhere = " and resourceid in (select objectid from t146person) ";
          else
            s_searchwhere = " and resourceid in (select objectid from t146person where pers_kat = '" + SqlText(s_resparam2) + "') ";

        }
        else if (s_resparam1 == "AVDJOBS")
        {
          if (s_resparam2 == "%")
            s_searchwhere = " and resourceid in (select indeks from t23jobb_kategori) ";
          else if (s_resparam2.Length > 0)
            s_searchwhere = " and resourceid in (select indeks from t23jobb_kategori where jobbkat_k = '" + SqlText(s_resparam2) + "') ";

        }

      }

      // Text search and area conditions apply only when the left panel is shown.
      if (this.pan_choose.Visible)
      {
        if ((this.txb_search1 != null) && (this.txb_search1.EditValue != null) && (this.txb_search1.EditValue.ToString().Length > 0))
        {
          string s_jobsearch = "";
          // Job mode searches the plan rows with query 202. Person modes combine a job search
          // (query 203) for CostType "J" rows with a plan search (query 202) for "JS" rows.
          if (this.s_resplantype == "ShowJobs")
          {
            cUserQuery uq1 = new cUserQuery(this.activeconn, "202");
            s_jobsearch = " and (" + cObject.BuildSearchWhere(true, this.txb_search1.EditValue.ToString(), uq1.QryList, "JP", "JOBPLAN") + ")";
          }
          else
          {
            cUserQuery uq1 = new cUserQuery(this.activeconn, "203");
            string s_where1 = cObject.BuildSimpleSearchWhere(this.txb_search1.EditValue.ToString(), uq1, "JOB");


            cUserQuery uq2 = new cUserQuery(this.activeconn, "202");
            string s_where2 = cObject.BuildSearchWhere(true, this.txb_search1.EditValue.ToString(), uq2.QryList, "JP", "JOBPLAN");

            s_jobsearch = " and ((cost_type = 'J' and objectid in (select objectid from t24jobb_historikk where " + s_where1 + ")) or (cost_type = 'JS' and objectid in (select objectid from t100jobbplan where " + s_where2 + ")))";
          
          }
          if (s_searchwhere.Length > 0)
            s_searchwhere = s_searchwhere + s_jobsearch;
          else
            s_searchwhere = s_jobsearch;
        }

        // Job-plan rows carry the area column themselves; hour rows are matched through objid in
        // utstyr. With areas A and B checked and column k1: " and objid in (select objid from
        // utstyr where k1 = 'A' or k1 = 'B')".
        if (this.chl_omr != null)
        {
          string s_omr = "";
          foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem it in this.chl_omr.Items)
          {
            if (it.CheckState == System.Windows.Forms.CheckState.Checked)
            {
              if (s_omr.Length > 0)
                s_omr = s_omr + " or " + this.s_omrfield + " = '" + SqlText(((DevExpress.XtraEditors.Controls.ListBoxItem)it).Value.ToString()) + "'";
              else
                s_omr = this.s_omrfield + " = '" + SqlText(((DevExpress.XtraEditors.Controls.ListBoxItem)it).Value.ToString()) + "'";
            }
          }
          string s_omrafter = "";
          if (s_omr.Length > 0)
          {
            if (this.s_resplantype == "ShowJobs")
              s_omrafter = " and (" + s_omr + ")";
            else
              s_omrafter = " and objid in (select objid from utstyr where " + s_omr + ")";
          }
          else if (s_omrafter.Length == 0)
           s_omrafter = " and 1 = 2";
          
          if (s_searchwhere.Length > 0)
            s_searchwhere = s_searchwhere + s_omrafter;
          else
            s_searchwhere = s_omrafter;
        }
      }
    }

    private void btn_search_Click(object sender, EventArgs e)
    {
      UpdateFromDatabase();
    }

    /// <summary>
    /// Full reload of the loaded window after the filters change.
    /// </summary>
    private void UpdateFromDatabase()
    {
      ds_sch.Tables[this.s_apptablename].Rows.Clear();
      SetSearchWhere();
      GetResources(this.longestFetchedInterval.Start, this.longestFetchedInterval.End, null, true);
      this.schedulerControl1.Refresh();

    }


    /// <summary>
    /// A separate dataset and cRelTables for the calling job's hours grid, created only by
    /// AddCallingJobInfo.
    /// </summary>
    private DataSet ds_hours = null;
    private cRelTables oRelTables = null;

    /// <summary>
    /// Re-reads the calling job's hour rows into ds_hours. Does nothing while ds_hours is null,
    /// that is, when no job panel was built.
    /// </summary>
    private void GetHoursForJob(string s_jobid)
    {
      string s_stat = "OK";
      try
      {
        if (ds_hours != null)
        {
          ds_hours.Tables["t219person_timer"].Rows.Clear();

          s_stat = this.activeconn.GetDataSet(ds_hours, "t219person_timer", this.oRelTables.Select_t219person_timer +
            " where objectid = " + s_jobid);
          if (s_stat != "OK")
            throw new DatabaseException(s_stat);
        }
      }
      catch (DatabaseException conn_err)
      {
        cUserMessage.ShowMessage(conn_err.DatabaseMessage);
      }
      catch (System.Exception exc)
      {
        cUserMessage.ShowMessage(exc.Message);
      }
    }


    /// <summary>
    /// Shows the calling job in pan_choose: its name, a read-only summary, a grid of its hour rows
    /// and a save button. All resources and categories are then unchecked, and the categories of
    /// the job's "P" resources (restype 'P') are checked again. Errors are shown, not thrown.
    /// </summary>
    private void AddCallingJobInfo(string s_jobid)
    {
      try
      {
      cJTPanelControl pn_addjob = new cJTPanelControl();
      pn_addjob.Dock = DockStyle.Top;
      pn_addjob.Height = 550;


      cJTLabel lab_choosefrom = new cJTLabel();
      lab_choosefrom.Location = new System.Drawing.Point(10, 10);
      lab_choosefrom.Size = new System.Drawing.Size(230, 50);
      lab_choosefrom.Text = cJTApplicationText.GetUserMessage("CHOOSEJOBPERS");
      lab_choosefrom.Font = cJTFonts.JTBoldFont(14.0f);
      pn_addjob.Controls.Add(lab_choosefrom);

      cJob job = new cJob(this.activeconn, s_jobid);
      if (job.ObjectFound)
      {
        this.lab_res = new SeldaNex.cJTMemoEdit();
        this.lab_res.TabStop = false;
        this.lab_res.Properties.ReadOnly = true;
        this.lab_res.Location = new System.Drawing.Point(10, 210);
        this.lab_res.Size = new System.Drawing.Size(230, 300);
        this.lab_res.EditValue = job.JobSummary + "\r\n\r\n" + job.PersResourcesSummary;
        pn_addjob.Controls.Add(this.lab_res);

        cJTLabel lab_job = new cJTLabel();
        lab_job.Location = new System.Drawing.Point(10, 120);
        lab_job.Size = new System.Drawing.Size(230, 80);
        lab_job.Text = job.ObjectName;
        pn_addjob.Controls.Add(lab_job);
 
        DevExpress.XtraEditors.XtraUserControl vChange = new DevExpress.XtraEditors.XtraUserControl();
        vChange.Dock = DockStyle.Fill;

        this.ds_hours = new DataSet();
        this.oRelTables = new cRelTables(this.activeconn);
        this.oRelTables.t219person_timer_DataSet(ref ds_hours,"t219person_timer");
        GetHoursForJob(s_jobid);
 
        this.det_grid = new QuadaNix.cJTDetailGridControl(this.activeconn, ref ds_hours, "", "", "", "PERSON_JOBB", 
          false, 300, false, ref vChange, (BindingSource)null, (string)null, false);

        ((DevExpress.XtraGrid.Views.Grid.GridView)this.det_grid.MainView).OptionsView.ShowGroupPanel = false;

        cJTPanelControl pn_buttons = new cJTPanelControl();
        pn_buttons.Dock = DockStyle.Bottom;
        pn_buttons.Height = 50;

        cJTButton btn_save = new cJTButton();
        btn_save.Location = new System.Drawing.Point(50, 10);
        btn_save.Size = new System.Drawing.Size(100, 30);
        btn_save.Text = cJTApplicationText.GetUserMessage("MSave");
        btn_save.Click += new EventHandler(btn_savehours_Click);
        pn_buttons.Controls.Add(btn_save);
        this.pan_choose.Controls.Add(vChange);
        this.pan_choose.Controls.Add(pn_addjob);
        this.pan_choose.Controls.Add(pn_buttons);

        if (job.DSObject.Tables["t135ressurser"] != null)
        {
          System.Data.DataRow[] rows = job.DSObject.Tables["t135ressurser"].Select("restype='P'");
          if (rows.Length > 0)
          {
            System.Windows.Forms.CheckState cs_to = System.Windows.Forms.CheckState.Unchecked;
            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem it in this.resourcesCheckedListBoxControl1.Items)
            {
              it.CheckState = cs_to;
            }
            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem it in this.perskat_filter.Items)
            {
              it.CheckState = cs_to;
            }
            foreach (DataRow r in rows)
            {
              TogglePersKat(r["kode"].ToString(), true);

              System.Windows.Forms.CheckState cs_to1 = System.Windows.Forms.CheckState.Checked;
              // b_init is held true while checking the category item, so perskat_filter_ItemCheck
              // does not toggle the same persons again.
              bool b_temp = b_init;
              b_init = true;

              for (int i = 0; i < this.perskat_filter.Items.Count; i++)
              {
                if ((((DevExpress.XtraEditors.Controls.ListBoxItem)perskat_filter.Items[i]).Value.ToString()) == r["kode"].ToString())
                  this.perskat_filter.Items[i].CheckState = cs_to1;
              }
              b_init = b_temp;
            }
          }
        }

      }

      }

      catch (DatabaseException conn_err)
      {
        cUserMessage.ShowMessage(conn_err.DatabaseMessage);
      }
      catch (System.Exception exc)
      {
        cUserMessage.ShowMessage(exc.Message);
      }
    }

    /// <summary>
    /// Posts grid edits, then saves modified and deleted hour rows. Commit runs in finally, whether
    /// or not a save failed.
    /// </summary>
    private void btn_savehours_Click(object sender, EventArgs e)
    {
      string s_stat = "OK";
      try
      {

        det_grid.PostDataChanges();

        if (ds_hours.HasChanges(DataRowState.Modified))
        {
          s_stat = this.oRelTables.Save_t219person_timer_update(ref this.ds_hours);
          if (s_stat != "OK")
            throw new DatabaseException(s_stat);
        }
        if (ds_hours.HasChanges(DataRowState.Deleted))
        {
          s_stat = this.oRelTables.Save_t219person_timer_delete(ref this.ds_hours);
          if (s_stat != "OK")
            throw new DatabaseException(s_stat);
        }
      }
      catch (DatabaseException conn_err)
      {
        cUserMessage.ShowMessage(conn_err.DatabaseMessage);
      }
      catch (System.Exception exc)
      {
        cUserMessage.ShowMessage(exc.Message);
      }
      finally
      {
        this.activeconn.Commit();
      }

    }

    /// <summary>
    /// Loads only the parts of the range outside the loaded window, using the given connection.
    /// </summary>
    public void SetInterval(DateTime from, DateTime to, DatabaseHandler conn)
    {
      GetResources(from, to, null, false, conn);
    }

    #region Popup menu

    /// <summary>
    /// Builds the popup for a job or plan row. Items are enabled from the node's SystemStatus,
    /// ObjectCatType2 and NodeType, and each item's Tag goes through CallMenuEvent to cJTEvent. A
    /// "JOBBSPES" node skips the work-order block and gets only the common items from Delete on.
    /// </summary>
    private void WorkOrderItems(cNodeType popupnode, SchedulerPopupMenu menu)
    {
      DXMenuItem item = null;
      if (popupnode.NodeType != "JOBBSPES")
      {
        item = new DXMenuItem(cJTApplicationText.GetMenuText("TBMPlan"));
        item.Tag = "JobEvent_Plan";
        item.Image = cFDVImageRes.GetJTImage("Plan");
        item.Click += new EventHandler(CallMenuEvent);
        menu.Items.Add(item);
        // Planning is enabled when SystemStatus is "B" or ObjectCatType2 is "C".
        if ((popupnode.SystemStatus == "B") || (popupnode.ObjectCatType2 == "C"))
          item.Enabled = true;
        else
          item.Enabled = false;

        item = new DXMenuItem(cJTApplicationText.GetMenuText("TBMPlanEdit"));
        item.Image = cFDVImageRes.GetJTImage("PlanAndEdit");
        item.Tag = "JobEvent_PlanAndEdit";
        item.Click += new EventHandler(CallMenuEvent);
        menu.Items.Add(item);
        if ((popupnode.SystemStatus == "B") || (popupnode.ObjectCatType2 == "C"))
          item.Enabled = true;
        else
          item.Enabled = false;

        if (cStartData.AllowQuickExecution)
        {
          item = new DXMenuItem(cJTApplicationText.GetMenuText("TBMExecute"));
          item.BeginGroup = true;
          item.Image = cFDVImageRes.GetJTImage("Execute");
          item.Tag = "JobEvent_Execute";
          item.Click += new EventHandler(CallMenuEvent);
          menu.Items.Add(item);
          // Execution is enabled for status "P" outside history, or for "B" when
          // AllowExecutionOfNotPlannedJobs is set. The same rule repeats for the other execute
          // items.
          if (((popupnode.SystemStatus == "P") && (popupnode.NodeType != "HISTORY")) ||
            ((popupnode.SystemStatus == "B") && cStartData.GetJTParameterBool("AllowExecutionOfNotPlannedJobs")))
            item.Enabled = true;
          else
            item.Enabled = false;
        }

        item = new DXMenuItem(cJTApplicationText.GetMenuText("TBMExecuteEdit"));
        item.Image = cFDVImageRes.GetJTImage("ExecuteAndEdit");
        item.Tag = "JobEvent_ExecuteAndEdit";
        item.Click += new EventHandler(CallMenuEvent);
        menu.Items.Add(item);
        if (((popupnode.SystemStatus == "P") && (popupnode.NodeType != "HISTORY")) ||
          ((popupnode.SystemStatus == "B") && cStartData.GetJTParameterBool("AllowExecutionOfNotPlannedJobs")))
          item.Enabled = true;
        else
          item.Enabled = false;

        if (cStartData.AllowPartialExecution)
        {
          item = new DXMenuItem(cJTApplicationText.GetMenuText("TBMExecutePartly"));
          item.Image = cFDVImageRes.GetJTImage("Execute");
          item.Tag = "JobEvent_ExecutePartly";
          item.Click += new EventHandler(CallMenuEvent);
          menu.Items.Add(item);
          if (((popupnode.SystemStatus == "P") && (popupnode.NodeType != "HISTORY")) ||
            ((popupnode.SystemStatus == "B") && cStartData.GetJTParameterBool("AllowExecutionOfNotPlannedJobs")))
            item.Enabled = true;
          else
            item.Enabled = false;
        }

        item = new DXMenuItem(cJTApplicationText.GetMenuText("TBMNotExecuted"));
        item.Image = cFDVImageRes.GetJTImage("Execute");
        item.Tag = "JobEvent_NotExecuted";
        item.Click += new EventHandler(CallMenuEvent);
        menu.Items.Add(item);
        if ((popupnode.ObjectCatType2 == "J") || (popupnode.NodeType == "HISTORY"))
          item.Enabled = false;

        // The in-progress item needs the UseInProgressStatus parameter, the create-job right,
        // status "P" and ObjectCatType2 "A" or "R".
        if ((cStartData.GetJTParameter("UseInProgressStatus") == "J") && cStartData.UserCreateJob && (popupnode.SystemStatus == "P"))
        {
          if ((popupnode.ObjectCatType2 == "A") || (popupnode.ObjectCatType2 == "R"))
          {
            item = new DXMenuItem(cJTApplicationText.GetMenuText("SetStatusInProgress"));
            item.BeginGroup = true;
            item.Image = cFDVImageRes.GetJTImage("Plan");
            item.Tag = "JobEvent_SetInProgress";
            item.Click += new EventHandler(CallMenuEvent);
            menu.Items.Add(item);
          }
        }

        if (cStartData.CheckModule("PARAM_JOBAPPROV") && cStartData.UserCloseJob)
        {
          if (!cStartData.CheckModule("TEKOK") && (popupnode.SystemStatus == "P"))
          {
            if ((popupnode.ObjectCatType2 == "U") || (popupnode.ObjectCatType2 == "I") ||
              (popupnode.ObjectCatType2 == "D") || (popupnode.ObjectCatType2 == "H"))
            {
              bool b_approved = false;
              if (cStartData.CheckModule("TEKOK") &&
                (cCommonSQL.GetJobApprovalStatus(ActiveDatabase.DatabaseHandler, popupnode.NodeCode) == "L"))
                b_approved = true;
              if (!b_approved)
              {
                item = new DXMenuItem(cJTApplicationText.GetMenuText("FINWORKORDER"));
                item.BeginGroup = true;
                item.Image = cFDVImageRes.GetJTImage("Execute");
                item.Tag = "JobEvent_Finish";
                item.Click += new EventHandler(CallMenuEvent);
                menu.Items.Add(item);
              }
            }
          }
          if (popupnode.SystemStatus == "O")
          {
            if ((popupnode.ObjectCatType2 == "A") || (popupnode.ObjectCatType2 == "R"))
            {
              item = new DXMenuItem(cJTApplicationText.GetMenuText("PLANWORKORDER"));
              item.BeginGroup = true;
              item.Image = cFDVImageRes.GetJTImage("Plan");
              item.Tag = "JobEvent_ReadyForExec";
              item.Click += new EventHandler(CallMenuEvent);
              menu.Items.Add(item);
            }
          }
        }

        // Resource items are hidden when TEKOK is on and the job's approval status is "L".
        if (cStartData.CheckModule("RESSURS"))
        {
          bool b_locked = false;
          if (cStartData.CheckModule("TEKOK") &&
            (cCommonSQL.GetJobApprovalStatus(ActiveDatabase.DatabaseHandler, popupnode.NodeCode) == "L"))
            b_locked = true;
          if (!b_locked)
          {
            if ((popupnode.SystemStatus == "O") || (popupnode.SystemStatus == "P"))
            {
              item = new DXMenuItem(cJTApplicationText.GetMenuText("AddPersons"));
              item.BeginGroup = true;
              item.Image = cFDVImageRes.GetJTImage("Plan");
              item.Tag = "AddPersons";
              item.Click += new EventHandler(CallMenuEvent);
              menu.Items.Add(item);
            }
            if ((cStartData.CustomerID == "20162") || (cStartData.JTDebug == "J"))
            {
              item = new DXMenuItem(cJTApplicationText.GetMenuText("AddArticleSpecial"));
              item.BeginGroup = true;
              item.Image = cFDVImageRes.GetJTImage("Plan");
              item.Tag = "AddArticleSpecial";
              item.Click += new EventHandler(CallMenuEvent);
              menu.Items.Add(item);
            }
          }
        }

        item = new DXMenuItem(cJTApplicationText.GetMenuText("TBMPrintWO"));
        item.BeginGroup = true;
        item.Image = cFDVImageRes.GetJTImage("PrintSmall");
        item.Tag = "Print_SelectedWorkOrder";
        item.Click += new EventHandler(CallMenuEvent);
        menu.Items.Add(item);
        if ((popupnode.ObjectCatType2 == "B") || (popupnode.ObjectCatType2 == "F"))
          item.Enabled = false;
        else
          item.Enabled = true;

        if (cStartData.CheckModule("OUTLOOK"))
        {
          item = new DXMenuItem(cJTApplicationText.GetMenuText("TBMSendEMailWO"));
          item.Image = cFDVImageRes.GetJTImage("EMail");
          item.Tag = "SendWorkOrderEMail";
          item.Click += new EventHandler(CallMenuEvent);
          menu.Items.Add(item);
          if (popupnode.SystemStatus == "P")
            item.Enabled = true;
          else
            item.Enabled = false;
        }
      }

      // Common items for every job or plan node: delete (disabled for status "B"), removing the
      // person from the calling job, and document and image relations.
      item = new DXMenuItem(cJTApplicationText.GetMenuText("TBMDelete"));
      item.BeginGroup = true;
      item.Image = cFDVImageRes.GetJTImage("DeleteSmall");
      item.Tag = "Delete";
      item.Click += new EventHandler(CallMenuEvent);
      menu.Items.Add(item);
      if (popupnode.SystemStatus == "B")
        item.Enabled = false;

      if (s_fromobjid != null)
      {
        item = new DXMenuItem(cJTApplicationText.GetMenuText("DeleteResource"));
        item.BeginGroup = true;
        item.Image = cFDVImageRes.GetJTImage("DeleteSmall");
        item.Tag = "DeleteResource";
        item.Click += new EventHandler(CallMenuEvent);
        menu.Items.Add(item);
        if (popupnode.SystemStatus == "B")
          item.Enabled = false;
      }

      item = new DXMenuItem(cJTApplicationText.GetMenuText("MNewDocRel"));
      item.BeginGroup = true;
      item.Tag = "NewRel_Doc";
      item.Image = cFDVImageRes.GetJTImage("DocSmall");
      item.Click += new EventHandler(CallMenuEvent);
      menu.Items.Add(item);

      item = new DXMenuItem(cJTApplicationText.GetMenuText("MNewDocRelFromDB"));
      item.Tag = "NewRel_DocFromDB";
      item.Image = cFDVImageRes.GetJTImage("DocSmall");
      item.Click += new EventHandler(CallMenuEvent);
      menu.Items.Add(item);

      item = new DXMenuItem(cJTApplicationText.GetMenuText("MNewDocRelLink"));
      item.Tag = "NewRel_DocLink";
      item.Image = cFDVImageRes.GetJTImage("DocSmall");
      item.Click += new EventHandler(CallMenuEvent);
      menu.Items.Add(item);

      item = new DXMenuItem(cJTApplicationText.GetMenuText("MNewImageRel"));
      item.Tag = "NewRel_Image";
      item.Image = cFDVImageRes.GetJTImage("PhotoSmall");
      item.Click += new EventHandler(CallMenuEvent);
      menu.Items.Add(item);

      item = new DXMenuItem(cJTApplicationText.GetMenuText("MNewImageRelFromDB"));
      item.Tag = "NewRel_ImageFromDB";
      item.Image = cFDVImageRes.GetJTImage("PhotoSmall");
      item.Click += new EventHandler(CallMenuEvent);
      menu.Items.Add(item);

      if (!cStartData.CheckModule("TEKOK"))
      {
        item = new DXMenuItem(cJTApplicationText.GetMenuText("MJobPlan"));
        item.BeginGroup = true;
        item.Image = cFDVImageRes.GetJTImage("Planlagt");
        item.Tag = "ShowList_JS";
        item.Click += new EventHandler(CallMenuEvent);
        menu.Items.Add(item);

        item = new DXMenuItem(cJTApplicationText.GetMenuText("MJobSpec"));
        item.BeginGroup = true;
        item.Tag = "ShowJobSpes";
        item.Click += new EventHandler(CallMenuEvent);
        menu.Items.Add(item);
      }

      // Generating a job plan is offered for specifications and for status "B" when ObjectCatType2
      // is not "C".
      if ((popupnode.NodeType == "JOBBSPES") || ((popupnode.SystemStatus == "B") && (popupnode.ObjectCatType2 != "C")))
      {
        item = new DXMenuItem(cJTApplicationText.GetMenuText("TBMGenJobPlan"));
        item.BeginGroup = true;
        item.Tag = "GenJobPlanJS";
        item.Click += new EventHandler(CallMenuEvent);
        menu.Items.Add(item);
      }

      if (!cStartData.CheckModule("TEKOK"))
      {
        item = new DXMenuItem(cJTApplicationText.GetMenuText("MEquipment"));
        item.BeginGroup = true;
        item.Tag = "ShowEquip";
        item.Click += new EventHandler(CallMenuEvent);
        menu.Items.Add(item);
      }

      if (cStartData.CheckModule("FEIL"))
      {
        item = new DXMenuItem(cJTApplicationText.GetUserMessage("SHOWRELATEDDEFECT"));
        item.BeginGroup = true;
        item.Image = cFDVImageRes.GetJTImage("ZoomIn");
        item.Tag = "JobEvent_ShowDefect";
        item.Click += new EventHandler(CallMenuEvent);
        menu.Items.Add(item);
        // The related-defect item is enabled when ObjectCatType contains "FJ" or "KF".
        if ((popupnode.ObjectCatType != null) &&
          ((popupnode.ObjectCatType.IndexOf("FJ") > -1) || (popupnode.ObjectCatType.IndexOf("KF") > -1)))
          item.Enabled = true;
        else
          item.Enabled = false;
      }

      if (cStartData.CheckModule("AVVIK"))
      {
        item = new DXMenuItem(cJTApplicationText.GetUserMessage("SHOWRELATEDNONCONF"));
        item.Image = cFDVImageRes.GetJTImage("ZoomIn");
        item.Tag = "JobEvent_ShowNonConf";
        item.Click += new EventHandler(CallMenuEvent);
        menu.Items.Add(item);
        if ((popupnode.ObjectCatType != null) &&
          ((popupnode.ObjectCatType == "KA" + popupnode.ObjectCatType2) ||
          (popupnode.ObjectCatType.IndexOf("KA") > -1) || (popupnode.ObjectCatType.IndexOf("AJ") > -1)))
          item.Enabled = true;
        else
          item.Enabled = false;
      }

      item = new DXMenuItem(cJTApplicationText.GetMenuText("MProperties"));
      item.BeginGroup = true;
      item.Image = cFDVImageRes.GetJTImage("PropSmall");
      item.Tag = "Get";
      item.Click += new EventHandler(CallMenuEvent);
      menu.Items.Add(item);
    }

    /// <summary>
    /// Runs a menu action. With one appointment selected, DeleteResource is handled here and other
    /// tags go to cJTEvent with the appointment's node. The result then reshapes the appointment
    /// locally while b_updatedata is off. With none or several selected, the action gets a node
    /// carrying the selected date, or opens the registration dialog.
    /// </summary>
    private void CallMenuEvent(object sender, EventArgs e)
    {
      try
      {
        if (this.schedulerControl1.SelectedAppointments.Count == 1)
        {
          string s_tag = ((DXMenuItem)sender).Tag.ToString();
          if (s_tag == "DeleteResource")
            DeleteResourceFromWorkOrder();
          else
          {
            cNodeType selnode = GetAppNode(this.schedulerControl1.SelectedAppointments[0]);
            if (selnode != null)
            {
              string s_jscode = "0";
              // A non-zero JSCode means the job came from a plan row; a "NodeDeleted" result then
              // turns the appointment back into that plan row.
              if ((selnode.JSCode != null) && (selnode.JSCode.Length > 0) && (selnode.JSCode != "0"))
                s_jscode = selnode.JSCode;

              bool b_job = false;
              if ((selnode.ObjectCategory == "J") && (selnode.NodeType != "ESTIMATEDJOB"))
                b_job = true;

              DataSet ds_job = new DataSet();
              // Loaded before the event runs, so the plan link and dates are at hand if the event
              // deletes the job.
              if (b_job && (s_jscode != "0"))
              {
                string s_sql = cJob.JobSelect + " where objectid = " + selnode.NodeCode;
                string s_stat = "OK";
                try
                {
                  s_stat = this.activeconn.GetDataSet(ds_job, "t24jobb_historikk", s_sql);
                  if (s_stat != "OK")
                    throw new DatabaseException(s_stat);
                }
                catch (DatabaseException conn_err)
                {
                  cUserMessage.ShowMessage(conn_err.DatabaseMessage);
                }
                catch (System.Exception exc)
                {
                  cUserMessage.ShowMessage(exc.Message);
                }
              }

              cJTEvent newevent = new cJTEvent(this.activeconn);
              s_eventobject = null;
              newevent.jteventfinished += new EventHandler(newevent_jteventfinished);
              ArrayList Pars = new ArrayList();
              Pars.Add(selnode);
              // A copy of the node's type, code and category for newevent_jteventfinished to
              // compare with the returned node.
              this.event_node = new cNodeType();
              this.event_node.NodeType = selnode.NodeType;
              this.event_node.NodeCode = selnode.NodeCode;
              this.event_node.ObjectCategory = selnode.ObjectCategory;
              string s_res = newevent.PerformEvent(s_tag, Pars);
              // The node became a job: the appointment now points at it, with teller "0" and a
              // label looked up by the job's status. A failed lookup leaves label 0.
              if (s_res == "NodeUpdated")
              {
                if (this.schedulerControl1.SelectedAppointments.Count == 1)
                {
                  b_updatedata = false;
                  this.schedulerControl1.SelectedAppointments[0].CustomFields["ObjectID"] = selnode.NodeCode;
                  this.schedulerControl1.SelectedAppointments[0].CustomFields["JSTeller"] = "0";
                  if (s_resplantype == "ShowJobs")
                    this.schedulerControl1.SelectedAppointments[0].CustomFields["JTStatus"] = selnode.ObjectCatType2;
                  else
                    this.schedulerControl1.SelectedAppointments[0].CustomFields["CostType"] = "J";
                  int i_lab = 0;
                  string s_labstat = "OK";
                  try
                  {
                    s_labstat = this.activeconn.GetInteger("select sortering from reslabels where label = '" + SqlText(selnode.ObjectCatType2) + "'", ref i_lab);
                    if (s_labstat != "OK")
                      throw new DatabaseException(s_labstat);
                  }
                  catch
                  { }
                  this.schedulerControl1.SelectedAppointments[0].LabelId = i_lab;
                  b_updatedata = true;
                }
              }
              else if (s_res == "NodeDeleted")
              {
                b_updatedata = false;
                if (b_job && (s_jscode != "0"))
                {
                  if ((ds_job.Tables[0] != null) && (ds_job.Tables[0].Rows.Count > 0))
                  {
                    DataRow r = ds_job.Tables[0].Rows[0];
                    this.schedulerControl1.SelectedAppointments[0].CustomFields["ObjectID"] = r["js_objectid"];
                    // The teller is found by plan object and due date. Without a date the
                    // condition is "1 = 2" and the teller stays 0.
                    string s_tellersql = "select js_teller from t100jobbplan where js_objectid = " + r["js_objectid"].ToString() +
                      " and " + (r["forf_dato"] == DBNull.Value ? "1 = 2" : isyDBC.isyDateCompare("forfdato", Convert.ToDateTime(r["forf_dato"]), "="));
                    int i_teller = 0;
                    try
                    {
                      string s_tellerstat = this.activeconn.GetInteger(s_tellersql, ref i_teller);
                      if (s_tellerstat != "OK")
                        throw new DatabaseException(s_tellerstat);
                    }
                    catch (DatabaseException conn_err)
                    {
                      cUserMessage.ShowMessage(conn_err.DatabaseMessage);
                    }
                    catch (System.Exception exc)
                    {
                      cUserMessage.ShowMessage(exc.Message);
                    }

                    // End uses frist_ferdig_dato and falls back to forf_dato.
                    if (r["forf_dato"].ToString().Length > 0)
                      this.schedulerControl1.SelectedAppointments[0].Start = Convert.ToDateTime(r["forf_dato"]);
                    if (r["frist_ferdig_dato"].ToString().Length > 0)
                      this.schedulerControl1.SelectedAppointments[0].End = Convert.ToDateTime(r["frist_ferdig_dato"]);
                    else if (r["forf_dato"].ToString().Length > 0)
                      this.schedulerControl1.SelectedAppointments[0].End = Convert.ToDateTime(r["forf_dato"]);

                    this.schedulerControl1.SelectedAppointments[0].CustomFields["JSTeller"] = i_teller;
                    if (s_resplantype == "ShowJobs")
                      this.schedulerControl1.SelectedAppointments[0].CustomFields["JTStatus"] = "B";
                    else
                      this.schedulerControl1.SelectedAppointments[0].CustomFields["CostType"] = "JS";

                    int i_lab = 0;
                    string s_labstat = "OK";
                    try
                    {
                      s_labstat = this.activeconn.GetInteger("select sortering from reslabels where label = 'B'", ref i_lab);
                      if (s_labstat != "OK")
                        throw new DatabaseException(s_labstat);
                    }
                    catch
                    { }
                    this.schedulerControl1.SelectedAppointments[0].LabelId = i_lab;
                  }
                }
                else
                {
                  // With no plan row to return to, the appointment is deleted. AcceptChanges drops
                  // the pending deletion so no later SaveResources writes it; the job was already
                  // deleted by the event.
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
          string s_tag = ((DXMenuItem)sender).Tag.ToString();
          if (s_tag == "ResourcePlan_RegMyResUse")
          {
            cJTNewResource nr = new cJTNewResource(ActiveDatabase.DatabaseHandler, this.schedulerControl1.SelectedInterval.Start.Date);
            if (nr.RegistrateMyResources() == "OK")
              PerformEvent(new cJTEventArgs("CalendarItemAdded"));
          }
          else
          {
            cJTEvent newevent = new cJTEvent(this.activeconn);
            s_eventobject = null;
            newevent.jteventfinished += new EventHandler(newevent_jteventfinished);
            ArrayList Pars = new ArrayList();
            cNodeType datenode = new cNodeType();
            datenode.NodeType = "FromSchedulerDate";
            datenode.NodeDate = this.schedulerControl1.SelectedInterval.Start.Date;
            Pars.Add(datenode);
            newevent.PerformEvent(s_tag, Pars);
          }
        }
      }
      catch (System.Exception exc)
      {
        cUserMessage.ShowMessage(exc.Message);
      }
    }

    /// <summary>
    /// With one job or plan appointment selected, the default menu is replaced by the work-order
    /// items. Other single appointments keep the default menu. With none or several selected, two
    /// items tagged "New_WorkOrder" and "ResourcePlan_RegMyResUse" are appended.
    /// </summary>
    private void AddMenu(SchedulerPopupMenu menu)
    {
      if (this.schedulerControl1.SelectedAppointments.Count == 1)
      {
        cNodeType popupnode = GetAppNode(this.schedulerControl1.SelectedAppointments[0]);
        if ((popupnode != null) && ((popupnode.ObjectCategory == "J") || (popupnode.ObjectCategory == "JS")))
        {
          menu.Items.Clear();
          WorkOrderItems(popupnode, menu);
        }
      }
      else
      {
        DXMenuItem item = null;
        item = new DXMenuItem(cJTApplicationText.GetMenuText("MNew") + " " + cJTApplicationText.GetMenuText("MWorkOrder").ToLower());
        item.BeginGroup = true;
        item.Tag = "New_WorkOrder";
        item.Image = cFDVImageRes.GetJTImage("Plan");
        item.Click += new EventHandler(CallMenuEvent);
        menu.Items.Add(item);

        item = new DXMenuItem(cJTApplicationText.GetMenuText("TBMRegFravar"));
        item.BeginGroup = true;
        item.Tag = "ResourcePlan_RegMyResUse";
        item.Image = cFDVImageRes.GetJTImage("NewSmall");
        item.Click += new EventHandler(CallMenuEvent);
        menu.Items.Add(item);
      }
    }

    private void schedulerControl1_PreparePopupMenu(object sender, PreparePopupMenuEventArgs e)
    {
      if (e.Menu != null)
        AddMenu(e.Menu);
    }

    #endregion
    
    #region Outlook import/export functions
    void AddToLog(string s)
    {
      this.lbcLog.Add(s);
    }
    void SuspendLog()
    {
    }
    void ResumeLog()
    {
    }
    void ClearLog()
    {
      this.lbcLog.Clear();
    }
    /// <summary>
    /// DoEvents lets the form repaint before the synchronization blocks the UI thread.
    /// </summary>
    void BeforeSynchronization(int objectCount)
    {
      AddToLog(string.Format("{0} - Start synchronization with '{1}' calendar...", DateTime.Now.ToLongTimeString(), "Calendarname"));
      Application.DoEvents();
      SuspendLog();
    }
    void AfterSynchronization()
    {
      AddToLog(string.Format("{0} - Synchronization complete!", DateTime.Now.ToLongTimeString()));
      AddToLog(new string('-', 60));
      ResumeLog();
    }
    /// <summary>
    /// One log line per proposed operation, for example "Trying to Replace: apt=[Normal] Meeting,
    /// olApt=[NonRecurring] Meeting ...".
    /// </summary>
    string CreateSyncronizationLogString(AppointmentSynchronizingEventArgs e)
    {
      OutlookAppointmentSynchronizingEventArgs outlookArgs = (OutlookAppointmentSynchronizingEventArgs)e;
      return string.Format("Trying to {0}: apt={1}, olApt={2} ...", outlookArgs.Operation.ToString(), FormatAppointmentString(outlookArgs.Appointment), FormatOutlookAppointmentString(outlookArgs.OutlookAppointment));
    }
    /// <summary>
    /// Null prints as "Null"; otherwise "[type] subject".
    /// </summary>
    public static string FormatAppointmentString(Appointment apt)
    {
      if (apt == null)
        return "Null";
      return string.Format("[{0}] {1}", apt.Type, apt.Subject);
    }
    public static string FormatOutlookAppointmentString(DevExpress.XtraScheduler.Outlook.Interop._AppointmentItem olApt)
    {
      if (olApt == null)
        return "Null";
      string recurringStr = olApt.IsRecurring ? "Recurring" : "NonRecurring";
      return string.Format("[{0}] {1}", recurringStr, olApt.Subject);
    }

    /// <summary>
    /// Outlook folder name taken from the current user's mailbox column. Returns "" when there is
    /// not exactly one matching row or when the query fails; errors are swallowed.
    /// </summary>
    private string JTCalendarFolderName()
    {
      string s_stat = "OK";
      string s_mbox = "";
      try
      {
        DataSet ds_mbox = new DataSet();
        s_stat = this.activeconn.GetDataSet(ds_mbox, "t146person", "select mailbox from t146person where person_k = '" + SqlText(cStartData.MyPersonCode) + "' and firma_k = 'INTERN'");
        if (s_stat != "OK")
          throw new DatabaseException(s_stat);
        if (ds_mbox.Tables[0].Rows.Count == 1)
          s_mbox = ds_mbox.Tables[0].Rows[0][0].ToString();
      }
      catch (DatabaseException)
      {
      }
      catch (System.Exception)
      {
      }
      return s_mbox;
    }


   /// <summary>
   /// Exports storage appointments to the user's Outlook folder. outlookentryid links rows to
   /// Outlook items. The handlers below filter each operation. The log end line and the cursor
   /// reset run in finally even if synchronization throws.
   /// </summary>
   void SynchronizeExportOutlook()
    {
      AppointmentExportSynchronizer synchronizer = schedulerStorage1.CreateOutlookExportSynchronizer();
      ((ISupportCalendarFolders)synchronizer).CalendarFolderName = JTCalendarFolderName();
      synchronizer.ForeignIdFieldName = "outlookentryid";

      synchronizer.AppointmentSynchronizing += new AppointmentSynchronizingEventHandler(synchronizer_AppointmentSynchronizing);
      synchronizer.AppointmentSynchronized += new AppointmentSynchronizedEventHandler(synchronizer_AppointmentSynchronized);

      Cursor oldCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;
      BeforeSynchronization(synchronizer.SourceObjectCount);
      try
      {
        synchronizer.Synchronize();
      }
      finally
      {
        AfterSynchronization();
        Cursor.Current = oldCursor;
      }
    }

   /// <summary>
   /// Import counterpart of SynchronizeExportOutlook, with the same folder, link field, filters and
   /// cleanup.
   /// </summary>
   void SynchronizeImportOutlook()
    {
      AppointmentImportSynchronizer synchronizer = schedulerStorage1.CreateOutlookImportSynchronizer();
      ((ISupportCalendarFolders)synchronizer).CalendarFolderName = JTCalendarFolderName();
      synchronizer.ForeignIdFieldName = "outlookentryid";

      synchronizer.AppointmentSynchronizing += new AppointmentSynchronizingEventHandler(synchronizer_AppointmentSynchronizing);
      synchronizer.AppointmentSynchronized += new AppointmentSynchronizedEventHandler(synchronizer_AppointmentSynchronized);

      Cursor oldCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;
      BeforeSynchronization(synchronizer.SourceObjectCount);
      try
      {
        synchronizer.Synchronize();
      }
      finally
      {
        AfterSynchronization();
        Cursor.Current = oldCursor;
      }
    }


    /// <summary>
    /// Cancels by appointment type first, then cancels every appointment whose subject differs from
    /// the fixed string below, whatever its type. A null appointment is not cancelled here. After
    /// that, Create is cancelled when chkDontCreateNew is set, Delete when chkDontDeleteExisting is
    /// set, and Replace becomes Delete when chkDeleteInsteadReplace is set.
    /// </summary>
    void synchronizer_AppointmentSynchronizing(object sender, AppointmentSynchronizingEventArgs e)
    {
      OutlookAppointmentSynchronizingEventArgs outlookArgs = (OutlookAppointmentSynchronizingEventArgs)e;
      AddToLog(CreateSyncronizationLogString(outlookArgs));
      Appointment apt = e.Appointment;
      bool cancel = false;
      if (apt != null)
      {
        cancel = apt.IsRecurring ? IsCancelForRecurring : IsCancelForNonRecurring;
        if (apt.Subject != "Månedlig forebyggende vedlikehold")
          cancel = true;
      }
      if (cancel)
      {
        e.Cancel = true;
        AddToLog("Cancelled because of the appointment type");
        return;
      }
      switch (e.Operation)
      {
        case SynchronizeOperation.Create:
          if (this.chkDontCreateNew)
          {
            AddToLog("Cancelled because of the 'DontCreateNew' rule");
            e.Cancel = true;
          }
          break;
        case SynchronizeOperation.Delete:
          if (this.chkDontDeleteExisting)
          {
            AddToLog("Cancelled because of the 'DontDeleteExisting' rule");
            e.Cancel = true;
          }
          break;
        case SynchronizeOperation.Replace:
          if (chkDeleteInsteadReplace)
          {
            e.Operation = SynchronizeOperation.Delete;
            AddToLog("Synchronization operation has been changed from 'Replace' to 'Delete' because of the DeleteInsteadReplace rule");
          }
          break;
      }
    }
    /// <summary>
    /// Both start false, so new items are created and replacements stay replacements.
    /// </summary>
    bool chkDontCreateNew = false;
    bool chkDeleteInsteadReplace = false;

    void synchronizer_AppointmentSynchronized(object sender, AppointmentSynchronizedEventArgs e)
    {
      AddToLog(string.Format("Successfully synchronized: {0}", FormatAppointmentString(e.Appointment)));
    }

    #endregion

    /// <summary>
    /// A double click adds the person for the job's whole date range instead of the selected
    /// interval.
    /// </summary>
    private void schedulerControl1_DoubleClick(object sender, EventArgs e)
    {
        AddNewResourceFromSelection(true);      
    }

    /// <summary>
    /// In LOV mode with a calling job, deletes that job's hour rows for the selected resource. They
    /// are saved inside a transaction and committed, then the hours grid is refreshed. These rows
    /// have a non-zero resid, so SaveResources removes only the hour rows.
    /// </summary>
    private void DeleteResourceFromWorkOrder()
    {
      if ((this.b_lovview) && (this.FDVResselected != null) && (this.schedulerControl1.SelectedAppointments.Count > 0) &&
        (this.schedulerControl1.SelectedResource != null) && (this.s_fromobjid != null) &&
        (this.ds_sch != null) && (this.ds_sch.Tables["t219person_timer"] != null))
      {
        DataRow[] rows = this.ds_sch.Tables["t219person_timer"].Select("objectid=" + this.s_fromobjid);
        if (rows.Length > 0)
        {
          for (int i = 0; i < rows.Length; i++)
          {
            if (rows[i]["resourceid"].ToString() == this.schedulerControl1.SelectedResource.Id.ToString())
              rows[i].Delete();
          }
        }
        this.activeconn.BeginTransaction();
        this.SaveResources();
        this.activeconn.Commit();

        this.GetHoursForJob(this.s_fromobjid);
      }

    }

    /// <summary>
    /// Returns false when the two intervals match in duration (days, hours, minutes) and in the day
    /// of month, hour and minute of both start and end, and true when any of these differ.
    /// </summary>
    private bool CheckDiffTimeInteval(DevExpress.XtraScheduler.TimeInterval ti1, DevExpress.XtraScheduler.TimeInterval ti2)
    {
      if ((ti1.Duration.Days == ti2.Duration.Days) && (ti1.Duration.Hours == ti2.Duration.Hours) && (ti1.Duration.Minutes == ti2.Duration.Minutes)
         && (ti1.Start.Day == ti2.Start.Day) && (ti1.Start.Hour == ti2.Start.Hour) && (ti1.Start.Minute == ti2.Start.Minute) &&
         (ti1.End.Day == ti2.End.Day) && (ti1.End.Hour == ti2.End.Hour) && (ti1.End.Minute == ti2.End.Minute))
         return false;
    return true;
    }

    /// <summary>
    /// In LOV mode, with no appointment selected, a double click or a changed selection picks a
    /// slot. With a calling job the user is asked before the person is added. Otherwise
    /// PersonSelected is raised with the slot's date and the resource id.
    /// </summary>
    private void AddNewResourceFromSelection(bool b_dc)
    {
      if ((this.b_lovview) && (this.FDVResselected != null) && (this.schedulerControl1.SelectedAppointments.Count == 0) &&
        (this.schedulerControl1.SelectedInterval != null))
      {
        if ((b_dc) || (CheckDiffTimeInteval(this.schedulerControl1.SelectedInterval, this.tempmousedown)))
        {
        if (this.schedulerControl1.SelectedResource != null)
        {
          cNodeType selnode = new cNodeType();
          // Fix to add interval - event ActiveNodeChanged replaced by PersonSelected
          selnode.NodeDate = this.schedulerControl1.SelectedInterval.Start.Date;
          selnode.NodeCode = this.schedulerControl1.SelectedResource.Id.ToString();
          if (this.s_fromobjid != null)
          {

            if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKNEWRESOURCEFORJOB"),
              cStartData.JTAppMainName) == "Yes")
            {
              this.AddJobAppointment(b_dc, this.schedulerControl1.SelectedInterval, this.s_fromobjid);
              this.schedulerStorage1.RefreshData();
            }
          }
          else
          {
            FDVResselected(this, new cJTEventArgs("PersonSelected", selnode));
          }
        }

        }
      }
    }

    /// <summary>
    /// Adds the selected person to the job as a new hour row with a resid from the "RESOURCE"
    /// sequence, saves and commits, then refreshes the hours grid. Returns "OK" or the error text.
    /// </summary>
    public string AddJobAppointment(bool b_dc, DevExpress.XtraScheduler.TimeInterval tint, string s_fromobj)
    {
      string s_stat = "OK";
      try
      {

        cJob job = new cJob(this.activeconn, s_fromobj);
        if (job.ObjectFound)
        {
          int i_resid = 0;
          s_stat = this.activeconn.NextSequenceId(ref i_resid, "RESOURCE");
          if (s_stat != "OK")
            throw new DatabaseException(s_stat);

          DataSet ds_pres = new DataSet();
          s_stat = this.activeconn.GetDataSet(ds_pres, "t146person", "select person_k, pers_kat from t146person where firma_k = 'INTERN' and objectid = " + this.schedulerControl1.SelectedResource.Id.ToString());
          if (s_stat != "OK")
            throw new DatabaseException(s_stat);

          string s_pcode = "";
          string s_pkat = "";
          double i_ant = 0;
          double i_tim_res = 0;
          double i_tim_ant = 0;

          if (ds_pres.Tables["t146person"].Rows.Count > 0)
          {
            s_pcode = ds_pres.Tables["t146person"].Rows[0]["person_k"].ToString();
            s_pkat = ds_pres.Tables["t146person"].Rows[0]["pers_kat"].ToString();
            // Cleared so the same dataset can hold the sum query.
            ds_pres.Clear();

            // Hours per person in this category = sum of timer_est / sum of antall_est. For
            // example, 12 hours for 3 persons gives 4. With a count of 0 the total is used.
            string s_selres = "select sum(" + isyDBC.isyNvl("antall_est", "0") + "), sum(" +
              isyDBC.isyNvl("timer_est", "0") + ") from t135ressurser where " +
              "objectid = " + s_fromobj + " and restype = 'P' and " + "kode = '" + SqlText(s_pkat) + "'";
            s_stat = this.activeconn.GetDataSet(ds_pres, "t135ressurser", s_selres);
            if (s_stat != "OK")
              throw new DatabaseException(s_stat);
            if (ds_pres.Tables["t135ressurser"].Rows.Count > 0)
            {
              if (ds_pres.Tables["t135ressurser"].Rows[0][0].ToString().Length > 0)
                i_ant = Convert.ToDouble(ds_pres.Tables["t135ressurser"].Rows[0][0]);
              if (ds_pres.Tables["t135ressurser"].Rows[0][1].ToString().Length > 0)
                i_tim_res = Convert.ToDouble(ds_pres.Tables["t135ressurser"].Rows[0][1]);
              if (i_ant > 0)
                i_tim_ant = i_tim_res / i_ant;
              else
                i_tim_ant = i_tim_res;
            }
          }

          // Add Person not signed onto this job
          DataRow r = ds_sch.Tables["t219person_timer"].NewRow();
          r["resid"] = i_resid;
          r["firma_k"] = "INTERN";
          r["resourceid"] = this.schedulerControl1.SelectedResource.Id.ToString();
          r["person_k"] = s_pcode;

          // A double click books the job's own dates as all-day with the per-person estimate. A
          // selection books its own interval, so 08:00 to 11:30 gives 3.5 hours.
          if (b_dc)
          {
            r["timer_est"] = i_tim_ant;
            r["startdate"] = job.JobDate();
            r["enddate"] = job.JobEndDate();
            r["allday"] = "True";
          }
          else
          {
            r["timer_est"] = tint.Duration.TotalHours;
            r["startdate"] = tint.Start;
            r["enddate"] = tint.End;
            r["allday"] = "False";
          }

          r["objectid"] = cFunctions.ObjectIdToInt(s_fromobj);
          r["cost_type"] = "J";
          r["status"] = "GODKJENT";
          r["private"] = "N";
          r["fratype"] = "HOUR";
          r["reg_av"] = cStartData.JTUser;
          r["reg_dato"] = System.DateTime.Now;
          ds_sch.Tables["t219person_timer"].Rows.Add(r);
          this.SaveResources();
          this.activeconn.Commit();

        }

        this.GetHoursForJob(s_fromobj);        

      }
      catch (DatabaseException conn_err)
      {
        return conn_err.DatabaseMessage;
      }
      catch (System.Exception exc)
      {
        return exc.Message;
      }

      return s_stat;
    }
    /// <summary>
    /// Saves and commits after a deletion, the same way as after a change.
    /// </summary>
    private void schedulerStorage1_AppointmentsDeleted(object sender, PersistentObjectsEventArgs e)
    {
      if ((this.b_savechanges) && (b_updatedata))
      {
        string s_stat = SaveResources();
        if (s_stat != "OK")
          cUserMessage.ShowMessage(s_stat);
        else
        {
          this.ds_sch.AcceptChanges();
          activeconn.Commit();
        }
      }
    }

    /// <summary>
    /// Jobs and plan rows open in their own form through a "Get" event, and Handled suppresses the
    /// built-in editor. Other categories keep the scheduler's editor.
    /// </summary>
    private void schedulerControl1_EditAppointmentFormShowing(object sender, DevExpress.XtraScheduler.AppointmentFormEventArgs e)
    {
      cNodeType node = GetAppNode(e.Appointment);
      cJTEvent newevent = new cJTEvent(this.activeconn);
      newevent.UseSameForm = false;

      if (node.ObjectCategory == "J")
      {
        e.Handled = true;
        s_eventobject = node.NodeCode;
        ArrayList Pars = new ArrayList();
        Pars.Add(node);
        newevent.PerformEvent("Get", Pars);
        newevent.jteventfinished += new EventHandler(newevent_jteventfinished);
      }
      else if (node.ObjectCategory == "JS")
      {
        e.Handled = true;
        s_eventobject = node.NodeCode;
        ArrayList Pars = new ArrayList();
        Pars.Add(node);
        newevent.PerformEvent("Get", Pars);
        newevent.jteventfinished += new EventHandler(newevent_jteventfinished);
      }
    }

    /// <summary>
    /// Cancels deletions that AllowedChange refuses. Non-"HOUR" rows also need the user's
    /// confirmation, worded by "ASKDELETE" plus the category, falling back to plain "ASKDELETE"
    /// when that text is empty.
    /// </summary>
    private void schedulerStorage1_AppointmentDeleting(object sender, PersistentObjectCancelEventArgs e)
    {
      if (b_updatedata)
      {
        if (!AllowedChange((Appointment)e.Object, "Delete"))
        {
          e.Cancel = true;
          return;
        }
        if (this.schedulerControl1.SelectedAppointments.Count > 0)
        {
          if (this.schedulerControl1.SelectedAppointments[0].CustomFields["FraType"].ToString() != "HOUR")
          {
            cNodeType node = GetAppNode(this.schedulerControl1.SelectedAppointments[0]);
            string s_ask = cJTApplicationText.GetUserMessage("ASKDELETE" + node.ObjectCategory);
            if (s_ask.Length == 0)
              s_ask = cJTApplicationText.GetUserMessage("ASKDELETE");
            if (cUserMessage.AskMessageYesNo(s_ask, cStartData.JTAppMainName) != "Yes")
              e.Cancel = true;
          }
        }
      }
    }

    private void schedulerControl1_RemindersFormShowing(object sender, RemindersFormEventArgs e)
    {
    }

    /// <summary>
    /// The first paint ends initialization, so from then on filter checks and fetches are handled.
    /// </summary>
    private void schedulerControl1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      b_init = false;
    }

    /// <summary>
    /// Switches to Week first so that setting the target view is a real change of ActiveViewType.
    /// </summary>
    public void RefreshView()
    {
      this.schedulerControl1.ActiveViewType = SchedulerViewType.Week;
      if (s_resparam1 == "MyMonth")
        this.schedulerControl1.ActiveViewType = SchedulerViewType.Month;
      else
        this.schedulerControl1.ActiveViewType = SchedulerViewType.Timeline;
    }

    /// <summary>
    /// Outside ShowResources, reports the first selected appointment's node to the host through
    /// FDVResselected as "ActiveNodeChanged".
    /// </summary>
    private void schedulerControl1_SelectionChanged(object sender, System.EventArgs e)
    {
      if ((this.s_resplantype != "ShowResources") && (this.schedulerControl1.SelectedAppointments.Count > 0))
      {
        if (this.FDVResselected != null)
        {
          cNodeType node = GetAppNode(this.schedulerControl1.SelectedAppointments[0]);
          this.FDVResselected(this, new cJTEventArgs("ActiveNodeChanged", node));
        }
      }
    }

    /// <summary>
    /// Resources shown at once per view: 2 in month, week and work week, 5 in day and timeline.
    /// </summary>
    private void schedulerControl1_ActiveViewChanged(object sender, System.EventArgs e)
    {
      if (this.schedulerControl1.ActiveView.Type == SchedulerViewType.Month)
        this.schedulerControl1.MonthView.ResourcesPerPage = 2;
      else if (this.schedulerControl1.ActiveView.Type == SchedulerViewType.Day)
        this.schedulerControl1.DayView.ResourcesPerPage = 5;
      else if (this.schedulerControl1.ActiveView.Type == SchedulerViewType.Week)
        this.schedulerControl1.WeekView.ResourcesPerPage = 2;
      else if (this.schedulerControl1.ActiveView.Type == SchedulerViewType.WorkWeek)
        this.schedulerControl1.WorkWeekView.ResourcesPerPage = 2;
      else if (this.schedulerControl1.ActiveView.Type == SchedulerViewType.Timeline)
        this.schedulerControl1.TimelineView.ResourcesPerPage = 5;
      

    }
  }
}
