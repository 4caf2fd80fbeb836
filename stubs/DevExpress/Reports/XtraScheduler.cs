// Stand-in for DevExpress.XtraScheduler (+ .UI, .Drawing, .Outlook, .Outlook.Interop): the storage
// keeps appointments (read from its DataSource through the field mappings, or added by code),
// resources, labels and statuses; the SchedulerControl is a Control that shows the appointments of
// its storage as a plain list for the chosen view. Outlook synchronizers have no calendar to reach
// here and synchronize nothing (the list of outside calendars is empty).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraScheduler
{
    public enum SchedulerViewType { Day, Week, Month, Timeline, WorkWeek, Gantt }
    public enum SchedulerGroupType { None, Date, Resource }
    /// <summary>
    /// Only Normal and Pattern exist in this stub. DevExpress also defines the occurrence kinds
    /// (Occurrence, ChangedOccurrence, DeletedOccurrence).
    /// </summary>
    public enum AppointmentType { Normal, Pattern }
    public enum UsedAppointmentType { None, All }
    public enum NavigationButtonVisibility { Never = 1 }
    public enum AppointmentTimeVisibility { Never = 1 }
    public enum ToolTipVisibility { Always = 1 }

    /// <summary>A stretch of time from Start to End.</summary>
    public class TimeInterval
    {
        public TimeInterval() : this(DateTime.Today, TimeSpan.Zero) { }
        public TimeInterval(DateTime start, DateTime end) { Start = start; End = end < start ? start : end; }
        public TimeInterval(DateTime start, TimeSpan duration) : this(start, start + duration) { }

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public TimeSpan Duration { get { return End - Start; } set { End = Start + value; } }

        public override string ToString() { return Start + " - " + End; }
    }

    public class TimeIntervalCollection : List<TimeInterval>
    {
        public DateTime Start { get { return Count == 0 ? DateTime.Today : this[0].Start; } }
        public DateTime End { get { return Count == 0 ? DateTime.Today : this[Count - 1].End; } }
        public TimeInterval Interval { get { return new TimeInterval(Start, End); } }
    }

    public class CustomFieldCollection
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly Appointment owner;

        internal CustomFieldCollection(Appointment owner) { this.owner = owner; }

        public object this[string name]
        {
            get { object v; return values.TryGetValue(name, out v) ? v : null; }
            set { values[name] = value; owner.WriteBack(); }
        }

        internal void Load(string name, object value) { values[name] = value; }
    }

    /// <summary>One appointment of the storage.</summary>
    public class Appointment
    {
        internal SchedulerStorage Storage;
        internal object Row;

        private DateTime start, end;
        private string subject, description, location;
        private int labelId, statusId;
        private object resourceId;

        public Appointment() : this(AppointmentType.Normal) { }
        public Appointment(AppointmentType type) { Type = type; start = DateTime.Today; end = DateTime.Today; CustomFields = new CustomFieldCollection(this); }

        // a change made by code is written back to the appointment's data row
        public DateTime Start { get { return start; } set { start = value; WriteBack(); } }
        public DateTime End { get { return end; } set { end = value; WriteBack(); } }
        public string Subject { get { return subject; } set { subject = value; WriteBack(); } }
        public string Description { get { return description; } set { description = value; WriteBack(); } }
        public string Location { get { return location; } set { location = value; WriteBack(); } }
        public int LabelId { get { return labelId; } set { labelId = value; WriteBack(); } }
        public int StatusId { get { return statusId; } set { statusId = value; WriteBack(); } }
        public object ResourceId { get { return resourceId; } set { resourceId = value; WriteBack(); } }

        public object Id { get; set; }
        public bool AllDay { get; set; }
        public AppointmentType Type { get; set; }
        public bool IsRecurring { get { return Type != AppointmentType.Normal; } }
        public CustomFieldCollection CustomFields { get; private set; }

        internal bool Loading;

        internal void WriteBack()
        {
            if (!Loading && Storage != null && Row != null) Storage.Appointments.Store(this);
        }

        public void Delete()
        {
            if (Storage != null) Storage.DeleteAppointment(this);
        }
    }

    public class AppointmentBaseCollection : List<Appointment> { }

    public class AppointmentLabel
    {
        public AppointmentLabel(string displayName) { DisplayName = displayName; MenuCaption = displayName; }
        public AppointmentLabel(Color color, string displayName) : this(displayName) { Color = color; }
        public AppointmentLabel(Color color, string displayName, string menuCaption) : this(color, displayName) { MenuCaption = menuCaption; }

        public Color Color { get; set; }
        public string DisplayName { get; set; }
        public string MenuCaption { get; set; }
    }

    public class AppointmentLabelCollection : List<AppointmentLabel> { }

    public class AppointmentStatus
    {
        public Color Color { get; set; }
        public string DisplayName { get; set; }
        public string MenuCaption { get; set; }
    }

    public class AppointmentStatusCollection : List<AppointmentStatus> { }

    public class AppointmentMappingInfo
    {
        public string AllDay { get; set; }
        public string AppointmentId { get; set; }
        public string Description { get; set; }
        public string End { get; set; }
        public string Label { get; set; }
        public string Location { get; set; }
        public string RecurrenceInfo { get; set; }
        public string ReminderInfo { get; set; }
        public string ResourceId { get; set; }
        public string Start { get; set; }
        public string Status { get; set; }
        public string Subject { get; set; }
        public string Type { get; set; }
    }

    public class AppointmentCustomFieldMapping
    {
        public AppointmentCustomFieldMapping(string name, string member) { Name = name; Member = member; }
        public string Name { get; set; }
        public string Member { get; set; }
    }

    public class AppointmentCustomFieldMappingCollection : List<AppointmentCustomFieldMapping> { }

    /// <summary>The appointments of a storage with their data binding.</summary>
    public class AppointmentStorage
    {
        private readonly SchedulerStorage owner;
        private readonly AppointmentBaseCollection items = new AppointmentBaseCollection();

        internal AppointmentStorage(SchedulerStorage owner) { this.owner = owner; }

        private object dataSource;
        private string dataMember;

        /// <summary>Set when the source changes: the appointments are read again when next asked for.</summary>
        internal bool Dirty;

        public object DataSource { get { return dataSource; } set { dataSource = value; Dirty = true; } }
        public string DataMember { get { return dataMember; } set { dataMember = value; Dirty = true; } }
        public AppointmentMappingInfo Mappings { get; } = new AppointmentMappingInfo();
        public AppointmentCustomFieldMappingCollection CustomFieldMappings { get; } = new AppointmentCustomFieldMappingCollection();
        public AppointmentLabelCollection Labels { get; } = new AppointmentLabelCollection();
        public AppointmentStatusCollection Statuses { get; } = new AppointmentStatusCollection();
        public AppointmentBaseCollection Items
        {
            get
            {
                if (Dirty) Load();
                return items;
            }
        }

        internal DataTable Table()
        {
            if (DataSource is DataTable dt) return dt;
            if (DataSource is DataSet ds)
                return !string.IsNullOrEmpty(DataMember) && ds.Tables.Contains(DataMember) ? ds.Tables[DataMember] : (ds.Tables.Count > 0 ? ds.Tables[0] : null);
            if (DataSource is DataView dv) return dv.Table;
            return null;
        }

        private DataTable watched;
        private bool storing;

        /// <summary>Rows added, changed, deleted or cleared in the source table are read again when next asked for.</summary>
        private void Watch(DataTable t)
        {
            if (t == watched) return;
            watched = t;
            t.RowChanged += (s, e) => { if (!storing && e.Action != DataRowAction.Commit) Dirty = true; };
            t.RowDeleted += (s, e) => Dirty = true;
            t.TableCleared += (s, e) => Dirty = true;
        }

        /// <summary>Reads the appointments from the rows of the data source through the mappings.</summary>
        internal void Load()
        {
            Dirty = false;
            items.RemoveAll(a => a.Row != null);
            DataTable t = Table();
            if (t == null) return;
            Watch(t);
            foreach (DataRow r in t.Rows)
            {
                if (r.RowState == DataRowState.Deleted) continue;
                Appointment a = new Appointment { Storage = owner, Row = r, Loading = true };
                a.Id = Get(r, Mappings.AppointmentId);
                object v;
                if ((v = Get(r, Mappings.Start)) is DateTime) a.Start = (DateTime)v;
                if ((v = Get(r, Mappings.End)) is DateTime) a.End = (DateTime)v;
                if (a.End < a.Start) a.End = a.Start;
                a.Subject = Convert.ToString(Get(r, Mappings.Subject));
                a.Description = Convert.ToString(Get(r, Mappings.Description));
                a.Location = Convert.ToString(Get(r, Mappings.Location));
                a.AllDay = ToInt(Get(r, Mappings.AllDay)) != 0;
                a.LabelId = ToInt(Get(r, Mappings.Label));
                a.StatusId = ToInt(Get(r, Mappings.Status));
                a.Type = (AppointmentType)ToInt(Get(r, Mappings.Type));
                a.ResourceId = Get(r, Mappings.ResourceId);
                foreach (AppointmentCustomFieldMapping m in CustomFieldMappings)
                    a.CustomFields.Load(m.Name, Get(r, m.Member));
                a.Loading = false;
                items.Add(a);
            }
        }

        private static object Get(DataRow r, string column)
        {
            if (string.IsNullOrEmpty(column) || !r.Table.Columns.Contains(column)) return null;
            object v = r[column];
            return v is DBNull ? null : v;
        }

        private static int ToInt(object v)
        {
            if (v == null) return 0;
            if (v is bool b) return b ? 1 : 0;
            int i;
            return int.TryParse(Convert.ToString(v), out i) ? i : 0;
        }

        /// <summary>Writes an appointment back to its row.</summary>
        internal void Store(Appointment a)
        {
            DataRow r = a.Row as DataRow;
            if (r == null) return;
            storing = true;
            try { StoreRow(a, r); }
            finally { storing = false; }
        }

        private void StoreRow(Appointment a, DataRow r)
        {
            Set(r, Mappings.Start, a.Start);
            Set(r, Mappings.End, a.End);
            Set(r, Mappings.Subject, a.Subject);
            Set(r, Mappings.Description, a.Description);
            Set(r, Mappings.Location, a.Location);
            Set(r, Mappings.Label, a.LabelId);
            Set(r, Mappings.Status, a.StatusId);
            Set(r, Mappings.ResourceId, a.ResourceId);
            foreach (AppointmentCustomFieldMapping m in CustomFieldMappings)
                Set(r, m.Member, a.CustomFields[m.Name]);
        }

        private static void Set(DataRow r, string column, object value)
        {
            if (string.IsNullOrEmpty(column) || !r.Table.Columns.Contains(column) || r.Table.Columns[column].ReadOnly) return;
            try { r[column] = value ?? DBNull.Value; } catch (ArgumentException) { } catch (FormatException) { } catch (InvalidCastException) { }
        }
    }

    public class Resource
    {
        public object Id { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class ResourceBaseCollection : List<Resource> { }

    public class ResourceMappingInfo
    {
        public string Caption { get; set; }
        public string Id { get; set; }
    }

    public class ResourceStorage
    {
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public ResourceMappingInfo Mappings { get; } = new ResourceMappingInfo();
        public ResourceBaseCollection Items { get; } = new ResourceBaseCollection();

        internal void Load()
        {
            DataTable t = DataSource as DataTable;
            if (t == null && DataSource is DataSet ds)
                t = !string.IsNullOrEmpty(DataMember) && ds.Tables.Contains(DataMember) ? ds.Tables[DataMember] : (ds.Tables.Count > 0 ? ds.Tables[0] : null);
            if (t == null) return;
            Items.Clear();
            foreach (DataRow r in t.Rows)
            {
                if (r.RowState == DataRowState.Deleted) continue;
                Resource res = new Resource();
                if (!string.IsNullOrEmpty(Mappings.Id) && t.Columns.Contains(Mappings.Id)) res.Id = r[Mappings.Id];
                if (!string.IsNullOrEmpty(Mappings.Caption) && t.Columns.Contains(Mappings.Caption)) res.Caption = Convert.ToString(r[Mappings.Caption]);
                Items.Add(res);
            }
        }
    }

    public class AppointmentDependencyMappingInfo
    {
        public string ParentId { get; set; }
        public string DependentId { get; set; }
        public string Type { get; set; }
    }

    public class AppointmentDependencyStorage
    {
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public AppointmentDependencyMappingInfo Mappings { get; } = new AppointmentDependencyMappingInfo();
    }

    // ---- events ----

    public class PersistentObjectCancelEventArgs : CancelEventArgs
    {
        public PersistentObjectCancelEventArgs(object o) { Object = o; }
        public object Object { get; private set; }
    }

    public class PersistentObjectsEventArgs : EventArgs
    {
        public PersistentObjectsEventArgs(IList objects) { Objects = objects; }
        public IList Objects { get; private set; }
    }

    public delegate void PersistentObjectCancelEventHandler(object sender, PersistentObjectCancelEventArgs e);
    public delegate void PersistentObjectsEventHandler(object sender, PersistentObjectsEventArgs e);

    public class FetchAppointmentsEventArgs : EventArgs
    {
        public FetchAppointmentsEventArgs(TimeInterval interval) { Interval = interval; }
        public TimeInterval Interval { get; private set; }
    }

    public delegate void FetchAppointmentsEventHandler(object sender, FetchAppointmentsEventArgs e);

    public class AppointmentDragEventArgs : EventArgs
    {
        public Appointment SourceAppointment { get; private set; }
        public bool Allow { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void AppointmentDragEventHandler(object sender, AppointmentDragEventArgs e);

    public class AppointmentFormEventArgs : EventArgs
    {
        public AppointmentFormEventArgs(Appointment apt) { Appointment = apt; }
        public Appointment Appointment { get; private set; }
        public bool Handled { get; set; }
    }

    public delegate void AppointmentFormEventHandler(object sender, AppointmentFormEventArgs e);

    public class RemindersFormEventArgs : EventArgs
    {
    }

    public delegate void RemindersFormEventHandler(object sender, RemindersFormEventArgs e);

    public class GotoDateFormEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public delegate void GotoDateFormEventHandler(object sender, GotoDateFormEventArgs e);

    public class PreparePopupMenuEventArgs : EventArgs
    {
        public PreparePopupMenuEventArgs(SchedulerPopupMenu menu) { Menu = menu; }
        public SchedulerPopupMenu Menu { get; set; }
    }

    public delegate void PreparePopupMenuEventHandler(object sender, PreparePopupMenuEventArgs e);

    public enum SynchronizeOperation { Create, Replace, Delete }

    public class AppointmentSynchronizingEventArgs : CancelEventArgs
    {
        public Appointment Appointment { get; private set; }
        public SynchronizeOperation Operation { get; set; }
    }

    public class AppointmentSynchronizedEventArgs : EventArgs
    {
        public Appointment Appointment { get; private set; }
    }

    public delegate void AppointmentSynchronizingEventHandler(object sender, AppointmentSynchronizingEventArgs e);
    public delegate void AppointmentSynchronizedEventHandler(object sender, AppointmentSynchronizedEventArgs e);

    /// <summary>Exchanges the storage's appointments with an outside calendar.</summary>
    public class AppointmentSynchronizer : DevExpress.XtraScheduler.Outlook.ISupportCalendarFolders
    {
        internal AppointmentSynchronizer(SchedulerStorage storage) { Storage = storage; }

        public SchedulerStorage Storage { get; private set; }
        /// <summary>The outside calendar folder the synchronizer works on.</summary>
        public string CalendarFolderName { get; set; }
        public string ForeignIdFieldName { get; set; }
        public int SourceObjectCount { get; protected set; }

        public event AppointmentSynchronizingEventHandler AppointmentSynchronizing;
        public event AppointmentSynchronizedEventHandler AppointmentSynchronized;

        /// <summary>No outside calendar is reachable here: nothing is read or written.</summary>
        public virtual void Synchronize()
        {
            SourceObjectCount = 0;
            if (AppointmentSynchronizing == null && AppointmentSynchronized == null) return;
        }
    }

    public class AppointmentExportSynchronizer : AppointmentSynchronizer
    {
        internal AppointmentExportSynchronizer(SchedulerStorage storage) : base(storage) { }
    }

    public class AppointmentImportSynchronizer : AppointmentSynchronizer
    {
        internal AppointmentImportSynchronizer(SchedulerStorage storage) : base(storage) { }
    }

    /// <summary>Keeps appointments, resources, labels and statuses; raises the change events.</summary>
    public class SchedulerStorage : Component, ISupportInitialize
    {
        private int updating;

        public SchedulerStorage()
        {
            Appointments = new AppointmentStorage(this);
        }

        public SchedulerStorage(IContainer container) : this()
        {
            if (container != null) container.Add(this);
        }

        public AppointmentStorage Appointments { get; private set; }
        public ResourceStorage Resources { get; } = new ResourceStorage();
        public AppointmentDependencyStorage AppointmentDependencies { get; } = new AppointmentDependencyStorage();
        /// <summary>
        /// EnableReminders is only stored here and no reminder ever fires, whereas in DevExpress it
        /// turns the storage's reminders on.
        /// </summary>
        public bool EnableReminders { get; set; }

        /// <summary>
        /// AppointmentsChanged and AppointmentChanging are never raised in this stub, since a
        /// change made by code is only written to the row. DevExpress raises them when an
        /// appointment is changed.
        /// </summary>
        public event PersistentObjectsEventHandler AppointmentsChanged;
        public event PersistentObjectsEventHandler AppointmentsDeleted;
        public event PersistentObjectCancelEventHandler AppointmentChanging;
        public event PersistentObjectCancelEventHandler AppointmentDeleting;
        public event PersistentObjectCancelEventHandler FilterAppointment;
        public event FetchAppointmentsEventHandler FetchAppointments;
        internal event EventHandler Changed;

        public void BeginInit() { }
        public void EndInit() { }
        public void BeginUpdate() { updating++; }
        public void EndUpdate() { if (--updating <= 0) { updating = 0; OnChanged(); } }

        /// <summary>Reads appointments and resources again from their data sources.</summary>
        public void RefreshData()
        {
            Resources.Load();
            Appointments.Dirty = true;
            OnChanged();
        }

        internal void OnChanged()
        {
            if (updating == 0 && Changed != null) Changed(this, EventArgs.Empty);
        }

        /// <summary>The appointments that fall in the interval and that no FilterAppointment handler hides.</summary>
        private bool fetching;

        internal AppointmentBaseCollection GetAppointments(TimeInterval interval)
        {
            if (!fetching && FetchAppointments != null)
            {
                fetching = true;
                try { FetchAppointments(this, new FetchAppointmentsEventArgs(interval)); }
                finally { fetching = false; }
            }
            AppointmentBaseCollection result = new AppointmentBaseCollection();
            foreach (Appointment a in Appointments.Items.ToArray())
            {
                if (!(a.Start < interval.End && a.End > interval.Start || a.Start == interval.Start)) continue;
                PersistentObjectCancelEventArgs e = new PersistentObjectCancelEventArgs(a);
                FilterAppointment?.Invoke(this, e);
                if (!e.Cancel) result.Add(a);
            }
            return result;
        }

        internal void DeleteAppointment(Appointment a)
        {
            PersistentObjectCancelEventArgs e = new PersistentObjectCancelEventArgs(a);
            AppointmentDeleting?.Invoke(this, e);
            if (e.Cancel) return;
            Appointments.Items.Remove(a);
            DataRow r = a.Row as DataRow;
            if (r != null && r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached) r.Delete();
            AppointmentsDeleted?.Invoke(this, new PersistentObjectsEventArgs(new ArrayList { a }));
            OnChanged();
        }

        public AppointmentExportSynchronizer CreateOutlookExportSynchronizer() { return new AppointmentExportSynchronizer(this); }
        public AppointmentImportSynchronizer CreateOutlookImportSynchronizer() { return new AppointmentImportSynchronizer(this); }
    }

    // ---- views ----

    public class TimeRuler
    {
    }

    public class TimeRulerCollection : List<TimeRuler> { }

    public class TimeScale
    {
        public bool Enabled { get; set; } = true;
        public int Width { get; set; } = 50;
    }

    public class TimeScaleHour : TimeScale { }
    public class TimeScaleDay : TimeScale { }
    public class TimeScaleMonth : TimeScale { }

    public class TimeScaleCollection : List<TimeScale> { }

    public class AppointmentDisplayOptions
    {
        public AppointmentTimeVisibility StartTimeVisibility { get; set; }
        public AppointmentTimeVisibility EndTimeVisibility { get; set; }
    }

    public class SchedulerViewBase
    {
        internal SchedulerControl Control;

        internal SchedulerViewBase(SchedulerViewType type) { Type = type; }

        public SchedulerViewType Type { get; private set; }
        public int ResourcesPerPage { get; set; }
        public NavigationButtonVisibility NavigationButtonVisibility { get; set; }
        public AppointmentDisplayOptions AppointmentDisplayOptions { get; } = new AppointmentDisplayOptions();

        /// <summary>The days this view shows around the control's Start.</summary>
        public TimeIntervalCollection GetVisibleIntervals()
        {
            DateTime start = Control != null ? Control.Start.Date : DateTime.Today;
            int days;
            switch (Type)
            {
                case SchedulerViewType.Day: days = 1; break;
                // Week and work week here always start on Monday. (DayOfWeek + 6) % 7 counts the
                // days since Monday, so a Wednesday (3) gives 2 and steps back two days.
                // DevExpress instead takes the first day of the week from its options or the
                // culture.
                case SchedulerViewType.WorkWeek: start = start.AddDays(-(((int)start.DayOfWeek + 6) % 7)); days = 5; break;
                case SchedulerViewType.Week: start = start.AddDays(-(((int)start.DayOfWeek + 6) % 7)); days = 7; break;
                // The month view here covers only the days of the calendar month, whereas the
                // DevExpress month view shows whole weeks, so its visible days can reach into the
                // months before and after.
                case SchedulerViewType.Month: start = new DateTime(start.Year, start.Month, 1); days = DateTime.DaysInMonth(start.Year, start.Month); break;
                default: days = 14; break;
            }
            TimeIntervalCollection c = new TimeIntervalCollection();
            for (int i = 0; i < days; i++) c.Add(new TimeInterval(start.AddDays(i), TimeSpan.FromDays(1)));
            return c;
        }

        internal AppointmentBaseCollection GetAppointments()
        {
            if (Control == null || Control.Storage == null) return new AppointmentBaseCollection();
            TimeIntervalCollection v = GetVisibleIntervals();
            return Control.Storage.GetAppointments(v.Interval);
        }

    }

    public class DayView : SchedulerViewBase
    {
        internal DayView() : this(SchedulerViewType.Day) { }
        internal DayView(SchedulerViewType type) : base(type) { }
        public TimeRulerCollection TimeRulers { get; } = new TimeRulerCollection();
    }

    public class WorkWeekView : DayView
    {
        internal WorkWeekView() : base(SchedulerViewType.WorkWeek) { }
    }

    public class WeekView : SchedulerViewBase { internal WeekView() : base(SchedulerViewType.Week) { } }

    public class MonthView : SchedulerViewBase
    {
        internal MonthView() : base(SchedulerViewType.Month) { }
    }

    public class TimelineView : SchedulerViewBase
    {
        internal TimelineView() : this(SchedulerViewType.Timeline) { }
        internal TimelineView(SchedulerViewType type) : base(type) { }
        public TimeScaleCollection Scales { get; } = new TimeScaleCollection();

        public TimeScale GetBaseTimeScale()
        {
            for (int i = Scales.Count - 1; i >= 0; i--) if (Scales[i].Enabled) return Scales[i];
            return Scales.Count > 0 ? Scales[Scales.Count - 1] : null;
        }
    }

    public class GanttView : TimelineView { internal GanttView() : base(SchedulerViewType.Gantt) { } }

    public class SchedulerViewRepository
    {
        internal SchedulerViewRepository(SchedulerControl c)
        {
            foreach (SchedulerViewBase v in new SchedulerViewBase[] { DayView, WorkWeekView, WeekView, MonthView, TimelineView, GanttView })
                v.Control = c;
        }

        public DayView DayView { get; } = new DayView();
        public WorkWeekView WorkWeekView { get; } = new WorkWeekView();
        public WeekView WeekView { get; } = new WeekView();
        public MonthView MonthView { get; } = new MonthView();
        public TimelineView TimelineView { get; } = new TimelineView();
        public GanttView GanttView { get; } = new GanttView();

        public SchedulerViewBase this[SchedulerViewType type]
        {
            get
            {
                switch (type)
                {
                    case SchedulerViewType.Day: return DayView;
                    case SchedulerViewType.WorkWeek: return WorkWeekView;
                    case SchedulerViewType.Week: return WeekView;
                    case SchedulerViewType.Month: return MonthView;
                    case SchedulerViewType.Gantt: return GanttView;
                    default: return TimelineView;
                }
            }
        }
    }

    public class SchedulerOptionsCustomization
    {
        public UsedAppointmentType AllowAppointmentCreate { get; set; } = UsedAppointmentType.All;
    }

    public class SchedulerOptionsView
    {
        public ToolTipVisibility ToolTipVisibility { get; set; }
    }

    /// <summary>The scheduler's context menu: a list of items shown at the pointer.</summary>
    public class SchedulerPopupMenu : DevExpress.Utils.Menu.DXPopupMenu
    {
        public SchedulerPopupMenu() { }
    }

    /// <summary>The scheduler as a control: shows the appointments of its storage for the active view.</summary>
    public class SchedulerControl : Control, ISupportInitialize
    {
        private SchedulerStorage storage;
        private SchedulerViewType activeViewType = SchedulerViewType.Day;
        private DateTime start = DateTime.Today;
        private readonly AppointmentBaseCollection selected = new AppointmentBaseCollection();
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private List<Appointment> shown = new List<Appointment>();
        // Grouped by resource: the visible resources' rows, listed after the appointments.
        private List<Resource> rows = new List<Resource>();

        public SchedulerControl()
        {
            Views = new SchedulerViewRepository(this);
            SelectedInterval = new TimeInterval(DateTime.Today, TimeSpan.FromHours(1));
            list.SelectedIndexChanged += (s, e) =>
            {
                selected.Clear();
                if (list.SelectedIndex >= 0 && list.SelectedIndex < shown.Count) selected.Add(shown[list.SelectedIndex]);
                // A resource's row: its free time is selected (no appointment), as a click in its empty cells does.
                else if (list.SelectedIndex >= shown.Count && list.SelectedIndex < shown.Count + rows.Count) SelectedResource = rows[list.SelectedIndex - shown.Count];
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            };
            list.DoubleClick += (s, e) =>
            {
                OnDoubleClick(e);
                if (selected.Count == 1) ShowEditAppointmentForm(selected[0]);
            };
            list.MouseDown += (s, e) => OnMouseDown(e);
            list.MouseUp += (s, e) =>
            {
                OnMouseUp(e);
                if (e.Button == MouseButtons.Right) ShowPopupMenu(e.Location);
            };
            Controls.Add(list);
        }

        public SchedulerStorage Storage
        {
            get { return storage; }
            set
            {
                if (storage != null) storage.Changed -= StorageChanged;
                storage = value;
                if (storage != null) storage.Changed += StorageChanged;
                RefreshList();
            }
        }

        public SchedulerViewRepository Views { get; private set; }
        public DayView DayView { get { return Views.DayView; } }
        public WorkWeekView WorkWeekView { get { return Views.WorkWeekView; } }
        public WeekView WeekView { get { return Views.WeekView; } }
        public MonthView MonthView { get { return Views.MonthView; } }
        public TimelineView TimelineView { get { return Views.TimelineView; } }
        public SchedulerViewBase ActiveView { get { return Views[activeViewType]; } }
        public SchedulerGroupType GroupType { get; set; }
        public SchedulerOptionsCustomization OptionsCustomization { get; } = new SchedulerOptionsCustomization();
        public SchedulerOptionsView OptionsView { get; } = new SchedulerOptionsView();
        public DevExpress.Utils.ToolTipController ToolTipController { get; set; }
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel(null);
        public AppointmentBaseCollection SelectedAppointments { get { return selected; } }
        public TimeInterval SelectedInterval { get; set; }
        public Resource SelectedResource { get; set; }

        public SchedulerViewType ActiveViewType
        {
            get { return activeViewType; }
            set
            {
                if (activeViewType == value) return;
                activeViewType = value;
                ActiveViewChanged?.Invoke(this, EventArgs.Empty);
                RefreshList();
            }
        }

        public DateTime Start
        {
            get { return start; }
            set { start = value; SelectedInterval = new TimeInterval(value, TimeSpan.FromHours(1)); RefreshList(); }
        }

        public event EventHandler ActiveViewChanged;
        public event EventHandler SelectionChanged;
        /// <summary>
        /// AppointmentDrag, AppointmentDrop, RemindersFormShowing and GotoDateFormShowing are never
        /// raised in this stub, which has no dragging, reminders or go-to-date dialog. DevExpress
        /// raises them for those actions.
        /// </summary>
        public event AppointmentDragEventHandler AppointmentDrag;
        public event AppointmentDragEventHandler AppointmentDrop;
        public event RemindersFormEventHandler RemindersFormShowing;
        public event AppointmentFormEventHandler EditAppointmentFormShowing;
        public event GotoDateFormEventHandler GotoDateFormShowing;
        public event PreparePopupMenuEventHandler PreparePopupMenu;

        public void BeginInit() { }
        public void EndInit() { }

        private void StorageChanged(object sender, EventArgs e) { RefreshList(); }

        public override void Refresh()
        {
            RefreshList();
            base.Refresh();
        }

        // Shown, the control shows its storage as it is then (as the real one paints it).
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            RefreshList();
        }

        /// <summary>Lists the appointments of the visible days.</summary>
        private bool refreshing;

        private void RefreshList()
        {
            if (storage == null || refreshing) return;
            refreshing = true;
            try { FillList(); }
            finally { refreshing = false; }
        }

        private void FillList()
        {
            List<Appointment> keep = new List<Appointment>(selected);
            shown = new List<Appointment>(ActiveView.GetAppointments());
            shown.Sort((a, b) => a.Start.CompareTo(b.Start));
            list.BeginUpdate();
            list.Items.Clear();
            foreach (Appointment a in shown)
                list.Items.Add(string.Format("{0:g} - {1:g}  {2}", a.Start, a.End, a.Subject));
            // (The resources' data source, filled after it was bound, is read once it has rows.)
            if (GroupType == SchedulerGroupType.Resource && storage.Resources.Items.Count == 0) storage.Resources.Load();
            rows = GroupType == SchedulerGroupType.Resource ? storage.Resources.Items.FindAll(r => r.Visible) : new List<Resource>();
            foreach (Resource r in rows)
                list.Items.Add(r.Caption);
            list.EndUpdate();
            selected.Clear();
            foreach (Appointment a in keep)
                if (shown.Contains(a)) { selected.Add(a); list.SelectedIndex = shown.IndexOf(a); }
        }

        /// <summary>Lets PreparePopupMenu fill the context menu, then shows it.</summary>
        private void ShowPopupMenu(Point p)
        {
            int i = list.IndexFromPoint(p);
            if (i >= 0) list.SelectedIndex = i;
            // The menu starts empty and is shown only if a PreparePopupMenu handler adds items.
            // DevExpress fills its context menus with default commands before raising the event.
            SchedulerPopupMenu menu = new SchedulerPopupMenu();
            PreparePopupMenuEventArgs e = new PreparePopupMenuEventArgs(menu);
            PreparePopupMenu?.Invoke(this, e);
            if (e.Menu != null && e.Menu.Items.Count > 0) e.Menu.ShowPopup(list, p);
        }

        private void ShowEditAppointmentForm(Appointment apt)
        {
            AppointmentFormEventArgs e = new AppointmentFormEventArgs(apt);
            // Only the event is raised here, and no appointment form opens whether or not a
            // handler sets Handled. DevExpress shows its own edit form when the event is left
            // unhandled.
            EditAppointmentFormShowing?.Invoke(this, e);
        }

        /// <summary>
        /// Both print methods do nothing in this stub, whereas DevExpress opens its print preview
        /// and print options dialogs.
        /// </summary>
        public void ShowPrintPreview() { }
        public void ShowPrintOptionsForm() { }
    }
}

namespace DevExpress.XtraScheduler.Outlook.Interop
{
    /// <summary>An appointment of the outside calendar.</summary>
    public interface _AppointmentItem
    {
        string Subject { get; set; }
        bool IsRecurring { get; }
    }
}

namespace DevExpress.XtraScheduler.Outlook
{
    public class OutlookAppointmentSynchronizingEventArgs : DevExpress.XtraScheduler.AppointmentSynchronizingEventArgs
    {
        public DevExpress.XtraScheduler.Outlook.Interop._AppointmentItem OutlookAppointment { get; private set; }
    }

    /// <summary>A synchronizer that works on a named outside calendar folder.</summary>
    public interface ISupportCalendarFolders
    {
        string CalendarFolderName { get; set; }
    }

    /// <summary>Lists the outside calendars; no calendar program is reachable here, so the list is empty.</summary>
    public static class OutlookExchangeHelper
    {
        public static string[] GetOutlookCalendarPaths() { return new string[0]; }
    }
}

namespace DevExpress.XtraScheduler.Drawing
{
    public class AppointmentViewInfo
    {
        public DevExpress.XtraScheduler.Appointment Appointment { get; private set; }
    }
}

namespace DevExpress.XtraScheduler.UI
{
    /// <summary>Lists the resources of a scheduler's storage with check boxes.</summary>
    public class ResourcesCheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        private DevExpress.XtraScheduler.SchedulerControl schedulerControl;

        public void BeginInit() { }
        public void EndInit() { }

        public DevExpress.XtraScheduler.SchedulerControl SchedulerControl
        {
            get { return schedulerControl; }
            set
            {
                schedulerControl = value;
                Items.Clear();
                if (value != null && value.Storage != null)
                    foreach (DevExpress.XtraScheduler.Resource r in value.Storage.Resources.Items) Items.Add(r.Caption, r.Visible);
            }
        }
    }
}
