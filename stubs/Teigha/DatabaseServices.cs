// Stand-in for the Teigha CAD engine's drawing database (Teigha.DatabaseServices): a plain database
// of objects that keeps what it is handed. It reads no drawing file: ReadDwgFile keeps the name and
// leaves the model and paper space empty. Only the members that the project's files use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite }
    public enum FileOpenMode { OpenForReadAndReadShare }
    public enum FindFileHint { Default }
    public enum MeasurementValue { Metric = 1 }
    public enum UnitsValue { Inches = 1, Feet, Miles, Millimeters, Centimeters, Meters, Kilometers }
    public enum StdScaleType { kScaleToFit, k1_128in_1ft, k1_64in_1ft, k1_32in_1ft, k1_16in_1ft, k3_32in_1ft, k1_8in_1ft, k3_16in_1ft, k1_4in_1ft, k3_8in_1ft, k1_2in_1ft, k3_4in_1ft, k1in_1ft, k3in_1ft, k6in_1ft, k1ft_1ft, k1_1, k1_2, k1_4, k1_8, k1_10, k1_16, k1_20, k1_30, k1_40, k1_50, k1_100, k2_1, k4_1, k8_1, k10_1, k100_1, k1000_1 }
    public enum PlotType { kDisplay, kExtents, kLimits, kView, kWindow, kLayout, Display = kDisplay, Extents = kExtents, Window = kWindow, Layout = kLayout }
    public enum PlotRotation { k0degrees, k90degrees, k270degrees, Degrees090 = k90degrees, Degrees270 = k270degrees }
    public enum PlotPaperUnit { kInches, kMillimeters, Inches = kInches }
    public enum MTextFragmentCallbackStatus { Continue }

    public struct Extents2d
    {
        public Point2d MinPoint { get; set; }
        public Point2d MaxPoint { get; set; }
        public Extents2d(double minX, double minY, double maxX, double maxY) : this() { MinPoint = new Point2d(minX, minY); MaxPoint = new Point2d(maxX, maxY); }
        /// <summary>
        /// This stub compares the four coordinates exactly, unlike the library's IsEqualTo, which
        /// compares within a tolerance.
        /// </summary>
        public bool IsEqualTo(Extents2d other) { return MinPoint.X == other.MinPoint.X && MinPoint.Y == other.MinPoint.Y && MaxPoint.X == other.MaxPoint.X && MaxPoint.Y == other.MaxPoint.Y; }
    }

    public struct Extents3d
    {
        public Point3d MinPoint { get; set; }
        public Point3d MaxPoint { get; set; }
        /// <summary>
        /// The matrix is ignored here, so the extents stay as they were, unlike the library, which
        /// transforms them by the matrix.
        /// </summary>
        public void TransformBy(Matrix3d matrix) { }
        public void AddExtents(Extents3d src)
        {
            MinPoint = new Point3d(Math.Min(MinPoint.X, src.MinPoint.X), Math.Min(MinPoint.Y, src.MinPoint.Y), Math.Min(MinPoint.Z, src.MinPoint.Z));
            MaxPoint = new Point3d(Math.Max(MaxPoint.X, src.MaxPoint.X), Math.Max(MaxPoint.Y, src.MaxPoint.Y), Math.Max(MaxPoint.Z, src.MaxPoint.Z));
        }
    }

    public struct Handle
    {
        public long Value { get; private set; }
        public Handle(long value) : this() { Value = value; }
        public override string ToString() { return Value.ToString("X"); }
    }

    public struct TypedValue
    {
        public short TypeCode { get; private set; }
        public object Value { get; private set; }
    }

    public class CustomScale
    {
        public double Numerator { get; private set; }
        public double Denominator { get; private set; }
        public CustomScale(double numerator, double denominator) { Numerator = numerator; Denominator = denominator; }
    }

    public class ResultBuffer
    {
        /// <summary>
        /// Nothing in this stub ever fills the buffer, so AsArray gives null, unlike the library,
        /// which gives the typed values held.
        /// </summary>
        private readonly TypedValue[] _values;
        public TypedValue[] AsArray() { return _values; }
    }

    public class RXClass
    {
        public string Name { get; internal set; }
    }

    /// <summary>An id of an object of a database: the object itself, found again by GetObject.</summary>
    public struct ObjectId
    {
        internal DBObject Target;
        internal ObjectId(DBObject target) { Target = target; }
        public static ObjectId Null { get { return new ObjectId(); } }
        public Handle Handle { get { return Target == null ? new Handle() : Target.Handle; } }
        /// <summary>
        /// The open mode is ignored and no transaction is needed; the object is handed back as it
        /// is.
        /// </summary>
        public DBObject GetObject(OpenMode mode) { return Target; }
        public DBObject GetObject(OpenMode mode, bool openErased, bool forceOpenOnLockedLayer) { return Target; }
        public override bool Equals(object o) { return o is ObjectId && ((ObjectId)o).Target == Target; }
        public override int GetHashCode() { return Target == null ? 0 : Target.GetHashCode(); }
    }

    public class DBObject : IDisposable
    {
        private static long _nextHandle = 1;
        /// <summary>
        /// Handles come from one counter shared by every database in the process, unlike the
        /// library, where handles are numbered per database.
        /// </summary>
        public DBObject() { Handle = new Handle(System.Threading.Interlocked.Increment(ref _nextHandle)); }
        public ObjectId ObjectId { get { return new ObjectId(this); } }
        public Handle Handle { get; private set; }
        public ResultBuffer XData { get; set; }
        /// <summary>Callers tell objects apart by their class name: "AcDb" and the type's name (AcDbLine, AcDbPolyline ...), AcDbText for a text and AcDb2dPolyline/AcDb3dPolyline.</summary>
        public RXClass GetRXClass()
        {
            string name = GetType().Name;
            // An AttributeReference gets AcDbAttributeReference from this stub, but the library's
            // class name for it is AcDbAttribute. Vertices likewise get AcDbVertex2d and
            // AcDbPolylineVertex3d, where the library uses AcDb2dVertex and AcDb3dPolylineVertex.
            if (this is Polyline2d) { name = "2dPolyline"; }
            else if (this is Polyline3d) { name = "3dPolyline"; }
            else if (GetType() == typeof(DBText)) { name = "Text"; }
            return new RXClass { Name = "AcDb" + name };
        }
        public virtual void Dispose() { }
    }

    /// <summary>Objects of a table or block, enumerated by their ids.</summary>
    public class DBObjectContainer : DBObject, IEnumerable
    {
        internal readonly List<DBObject> Items = new List<DBObject>();
        public IEnumerator<ObjectId> GetEnumerator() { foreach (DBObject o in Items) { yield return o.ObjectId; } }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Entity : DBObject
    {
        public string Layer { get; set; }
        public ObjectId LayerId { get; set; }
        public bool Visible { get; set; } = true;
        public Extents3d GeometricExtents { get; set; }
    }

    public class Line : Entity
    {
        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
        public bool Closed { get; set; }
    }

    public class Xline : Entity
    {
        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
    }

    public class Polyline : Entity
    {
        public readonly List<Point3d> Vertices = new List<Point3d>();
        public bool Closed { get; set; }
        public int NumberOfVertices { get { return Vertices.Count; } }
        public Point3d GetPoint3dAt(int index) { return Vertices[index]; }
    }

    public class Vertex2d : Entity { public Point3d Position { get; set; } }
    public class PolylineVertex3d : Entity { public Point3d Position { get; set; } }

    public class Polyline2d : Entity, IEnumerable
    {
        public readonly List<Vertex2d> Vertices = new List<Vertex2d>();
        public bool Closed { get; set; }
        public IEnumerator GetEnumerator() { foreach (Vertex2d v in Vertices) { yield return v.ObjectId; } }
    }

    public class Polyline3d : Entity, IEnumerable
    {
        public readonly List<PolylineVertex3d> Vertices = new List<PolylineVertex3d>();
        public bool Closed { get; set; }
        public IEnumerator GetEnumerator() { foreach (PolylineVertex3d v in Vertices) { yield return v.ObjectId; } }
    }

    public class Mline : Entity
    {
        public readonly List<Point3d> Vertices = new List<Point3d>();
        public bool IsClosed { get; set; }
        public int NumberOfVertices { get { return Vertices.Count; } }
        public Point3d VertexAt(int index) { return Vertices[index]; }
    }

    public class DBText : Entity
    {
        public Point3d Position { get; set; }
        public string TextString { get; set; }
    }

    public class MTextFragment
    {
        public string Text { get; set; }
    }

    public delegate MTextFragmentCallbackStatus MTextFragmentCallback(MTextFragment fragment, object userData);

    public class MText : Entity
    {
        public Point3d Location { get; set; }
        /// <summary>Hands the text (none: no drawing file is read) to the callback as one fragment.</summary>
        public void ExplodeFragments(MTextFragmentCallback callback) { callback(new MTextFragment(), null); }
    }

    public class AttributeReference : DBText
    {
        public string Tag { get; set; }
    }

    public class AttributeCollection : IEnumerable
    {
        internal readonly List<ObjectId> Ids = new List<ObjectId>();
        public int Count { get { return Ids.Count; } }
        public ObjectId this[int index] { get { return Ids[index]; } }
        public IEnumerator GetEnumerator() { return Ids.GetEnumerator(); }
    }

    public class BlockReference : Entity
    {
        public string Name { get; set; }
        public Point3d Position { get; set; }
        public ObjectId BlockTableRecord { get; set; }
        public Matrix3d BlockTransform { get; set; }
        public AttributeCollection AttributeCollection { get; } = new AttributeCollection();
    }

    public class MInsertBlock : BlockReference
    {
        public ObjectId BlockId { get { return BlockTableRecord; } }
    }

    public class Viewport : Entity
    {
        public int Number { get; set; }
    }

    public class BlockTableRecord : DBObjectContainer
    {
        /// <summary>
        /// The library's block names are *Model_Space and *Paper_Space, while this stub uses
        /// ModelSpace and PaperSpace. Lookups by these constants still match the record that the
        /// Database constructor makes.
        /// </summary>
        public const string ModelSpace = "ModelSpace";
        public const string PaperSpace = "PaperSpace";
        public string Name { get; set; }
        public ObjectId LayoutId { get; set; }
    }

    public class BlockTable : DBObjectContainer
    {
        /// <summary>
        /// A missing name gives ObjectId.Null here, unlike the library, which throws.
        /// </summary>
        public ObjectId this[string name]
        {
            get
            {
                foreach (DBObject o in Items) { if (o is BlockTableRecord && ((BlockTableRecord)o).Name == name) { return o.ObjectId; } }
                return ObjectId.Null;
            }
        }
    }

    public class LayerTableRecord : DBObject
    {
        public string Name { get; set; }
        public bool IsOff { get; set; }
    }

    public class LayerTable : DBObjectContainer { }

    public class DBDictionaryEntry
    {
        public string Key { get; private set; }
        public ObjectId Value { get; private set; }
        public DBDictionaryEntry(string key, ObjectId value) { Key = key; Value = value; }
    }

    public class DBDictionary : DBObject, IEnumerable
    {
        internal readonly List<DBDictionaryEntry> Entries = new List<DBDictionaryEntry>();
        public IEnumerator GetEnumerator() { return Entries.GetEnumerator(); }
    }

    public class PlotSettings : DBObject
    {
        public bool ModelType { get; set; }
        public string PlotConfigurationName { get; internal set; } = "";
        public string CanonicalMediaName { get; internal set; } = "";
        public bool PlotCentered { get; internal set; }
        public Point2d PlotOrigin { get; internal set; }
        public PlotPaperUnit PlotPaperUnits { get; internal set; } = PlotPaperUnit.kMillimeters;
        public PlotRotation PlotRotation { get; internal set; }
        public PlotType PlotType { get; internal set; } = PlotType.kLayout;
        public Extents2d PlotWindowArea { get; internal set; }
        public Extents2d PlotPaperMargins { get; internal set; }
        public bool UseStandardScale { get; internal set; } = true;
        public StdScaleType StdScaleType { get; internal set; } = StdScaleType.k1_1;
        public double StdScale { get; internal set; } = 1.0;
        public CustomScale CustomPrintScale { get; internal set; } = new CustomScale(1.0, 1.0);
        public bool PrintLineweights { get; set; }
        public bool ShowPlotStyles { get; set; }
        public bool PlotPlotStyles { get; set; }
        public string CurrentStyleSheet { get; set; } = "";
    }

    public class Layout : PlotSettings
    {
        private readonly List<ObjectId> _viewports = new List<ObjectId>();
        public string LayoutName { get; set; }
        public ObjectId CurrentViewportId { get; set; }
        public Extents3d Extents { get; set; }
        public Extents2d Limits { get; set; }
        public List<ObjectId> GetViewports() { return _viewports; }
    }

    /// <summary>Sets the values of plot settings; it validates nothing and knows no devices or media.</summary>
    public class PlotSettingsValidator
    {
        public static PlotSettingsValidator Current { get; } = new PlotSettingsValidator();
        public void RefreshLists(PlotSettings settings) { }
        public StringCollection GetCanonicalMediaNameList(PlotSettings settings) { return new StringCollection(); }
        public string GetLocaleMediaName(PlotSettings settings, string canonicalName) { return canonicalName; }
        public void SetCanonicalMediaName(PlotSettings settings, string name) { settings.CanonicalMediaName = name; }
        public void SetPlotConfigurationName(PlotSettings settings, string deviceName, string mediaName) { settings.PlotConfigurationName = deviceName; settings.CanonicalMediaName = mediaName; }
        public void SetCustomPrintScale(PlotSettings settings, CustomScale scale) { settings.CustomPrintScale = scale; }
        public void SetPlotCentered(PlotSettings settings, bool centered) { settings.PlotCentered = centered; }
        public void SetPlotOrigin(PlotSettings settings, Point2d origin) { settings.PlotOrigin = origin; }
        public void SetPlotPaperUnits(PlotSettings settings, PlotPaperUnit units) { settings.PlotPaperUnits = units; }
        public void SetPlotRotation(PlotSettings settings, PlotRotation rotation) { settings.PlotRotation = rotation; }
        public void SetPlotType(PlotSettings settings, PlotType type) { settings.PlotType = type; }
        public void SetPlotWindowArea(PlotSettings settings, Extents2d area) { settings.PlotWindowArea = area; }
        public void SetStdScaleType(PlotSettings settings, StdScaleType type) { settings.StdScaleType = type; }
        public void SetUseStandardScale(PlotSettings settings, bool use) { settings.UseStandardScale = use; }
    }

    public class LayoutManager
    {
        public static LayoutManager Current { get; set; }
        public string CurrentLayout { get; set; }
    }

    public class LayoutEventArgs : EventArgs { }

    public class Transaction : IDisposable
    {
        public DBObject GetObject(ObjectId id, OpenMode mode) { return id.GetObject(mode); }
        /// <summary>
        /// Commit and Abort do nothing, so changes made to objects stay after an abort, unlike the
        /// library, which rolls them back.
        /// </summary>
        public void Commit() { }
        public void Abort() { }
        public void Dispose() { }
    }

    public class TransactionManager
    {
        public Transaction StartTransaction() { return new Transaction(); }
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer) { return id.GetObject(mode); }
    }

    /// <summary>A drawing database with an empty model space, one paper space and no layers.</summary>
    public class Database : IDisposable
    {
        private readonly BlockTable _blockTable = new BlockTable();
        private readonly LayerTable _layerTable = new LayerTable();
        private readonly DBDictionary _layouts = new DBDictionary();

        /// <summary>
        /// Both arguments are ignored. Only the model space record and its Model layout are made,
        /// with no paper space record, no layers and no layer 0. With buildDefaultDrawing true, the
        /// library builds a default drawing with layer 0 and paper space layouts.
        /// </summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            BlockTableRecord model = new BlockTableRecord { Name = BlockTableRecord.ModelSpace };
            Layout modelLayout = new Layout { LayoutName = "Model", ModelType = true };
            model.LayoutId = modelLayout.ObjectId;
            _blockTable.Items.Add(model);
            _layouts.Entries.Add(new DBDictionaryEntry(modelLayout.LayoutName, modelLayout.ObjectId));
            CurrentSpaceId = model.ObjectId;
            TileMode = true;
        }

        public string FileName { get; private set; }
        public TransactionManager TransactionManager { get; } = new TransactionManager();
        public ObjectId BlockTableId { get { return _blockTable.ObjectId; } }
        public ObjectId LayerTableId { get { return _layerTable.ObjectId; } }
        public ObjectId LayoutDictionaryId { get { return _layouts.ObjectId; } }
        public ObjectId CurrentSpaceId { get; set; }
        public ObjectId CurrentViewportTableRecordId { get; set; }
        public bool TileMode { get; set; }
        public MeasurementValue Measurement { get; set; } = MeasurementValue.Metric;
        public UnitsValue Insunits { get; set; }

        public void ReadDwgFile(string fileName, FileOpenMode mode, bool allowCPConversion, string password) { FileName = fileName; }
        public void Dispose() { }
    }

    public class HostApplicationServices
    {
        public static HostApplicationServices Current { get; set; }
        public static Database WorkingDatabase { get; set; }
    }
}
