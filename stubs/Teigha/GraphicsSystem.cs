// Stand-in for the Teigha CAD engine's graphics system (Teigha.GraphicsSystem and its neighbours):
// devices and views that keep what they are handed (size, colours, view position) and draw nothing.
// Only the members that the project's files use.
using System;
using System.Collections.Generic;
using System.Drawing;
using Teigha.Core;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.Runtime;
using Teigha.GraphicsSystem;

namespace Teigha.GraphicsSystem
{
    /// <summary>An output device: it keeps its properties and its size and draws nothing.</summary>
    public class Device : IDisposable
    {
        public static readonly Color[] DarkPalette = { Color.Black, Color.White };
        public static readonly Color[] LightPalette = { Color.White, Color.Black };

        public Dictionary Properties { get; } = new Dictionary();
        public Rectangle Size { get; private set; }
        public Color BackgroundColor { get; set; }

        public void OnSize(Rectangle rectangle) { Size = rectangle; }
        public void SetLogicalPalette(Color[] palette) { }
        public void Update() { }
        public void Invalidate() { }
        public virtual void Dispose() { }
    }

    /// <summary>A device that shows the active layout of a database through one view.</summary>
    public class LayoutHelperDevice : Device
    {
        public Device UnderlyingDevice { get; private set; }
        public View ActiveView { get; } = new View();
        public ObjectId LayoutId { get; private set; }

        public static LayoutHelperDevice SetupActiveLayoutViews(Device device, ContextForDbDatabase context)
        {
            LayoutHelperDevice helper = new LayoutHelperDevice { UnderlyingDevice = device };
            Database database = context.Database;
            if (database != null)
            {
                using (BlockTableRecord space = (BlockTableRecord)database.CurrentSpaceId.GetObject(OpenMode.ForRead))
                {
                    if (space != null) { helper.LayoutId = space.LayoutId; }
                }
            }
            return helper;
        }
    }

    /// <summary>A view: its camera (position, target, up vector, field) as the caller sets it.</summary>
    public class View : IDisposable
    {
        public Point3d Position { get; private set; } = new Point3d(0.0, 0.0, 1.0);
        public Point3d Target { get; private set; }
        public Vector3d UpVector { get; private set; } = new Vector3d(0.0, 1.0, 0.0);
        public double FieldWidth { get; private set; } = 1.0;
        public double FieldHeight { get; private set; } = 1.0;
        public double LineweightToDcScale { get; set; }
        public Matrix3d ViewingMatrix { get { return new Matrix3d(); } }
        public Matrix3d ScreenMatrix { get { return new Matrix3d(); } }
        public Matrix3d ProjectionMatrix { get { return new Matrix3d(); } }
        public Matrix3d WorldToDeviceMatrix { get { return new Matrix3d(); } }

        public void SetView(Point3d position, Point3d target, Vector3d upVector, double fieldWidth, double fieldHeight)
        {
            Position = position; Target = target; UpVector = upVector; FieldWidth = fieldWidth; FieldHeight = fieldHeight;
        }

        /// <summary>Zooming by a factor above 1 narrows the field.</summary>
        public void Zoom(double factor)
        {
            if (factor > 0.0) { FieldWidth /= factor; FieldHeight /= factor; }
        }

        public void Dolly(Vector3d vector)
        {
            Position = Position + vector;
            Target = Target + vector;
        }

        public void Dispose() { }
    }

    /// <summary>A module that makes output devices.</summary>
    public class GsModule : Teigha.Runtime.RXObject
    {
        public Device CreateDevice() { return new Device(); }
    }
}

namespace Teigha.GraphicsInterface
{
    /// <summary>What a device draws from: a database, with its plot flag and plot style table.</summary>
    public class ContextForDbDatabase : IDisposable
    {
        public ContextForDbDatabase(Database database) { Database = database; }
        public Database Database { get; private set; }
        public bool UseGsModel { get; set; }
        public bool IsPlotGeneration { get; private set; }
        public Color PaletteBackground { get; set; }
        public void SetPlotGeneration(bool plotGeneration) { IsPlotGeneration = plotGeneration; }
        public void LoadPlotStyleTable(FileStreamBuf buffer) { }
        public void Dispose() { }
    }
}

namespace Teigha.Core
{
    /// <summary>A value handed to a device property.</summary>
    public class RxVariant
    {
        public object Value { get; private set; }
        public RxVariant(int value) { Value = value; }
        public RxVariant(bool value) { Value = value; }
    }

    /// <summary>Named properties of a device; here every device has the names the callers set.</summary>
    public class Dictionary : IDisposable
    {
        private readonly Dictionary<string, RxVariant> _values = new Dictionary<string, RxVariant>();
        public bool Contains(string name) { return true; }
        public void AtPut(string name, RxVariant value) { _values[name] = value; }
        public void Dispose() { }
    }
}

namespace Teigha.Colors
{
    // DrawingRenderer names this namespace in an alias and uses nothing in it; the marker makes the
    // namespace exist in this assembly.
    internal static class NamespaceMarker { }
}

namespace Teigha.Examples
{
    /// <summary>The view data of a viewport object: its view, and SetView to store a view back.</summary>
    public class AbstractViewportData : IDisposable
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<DBObject, View> Views = new System.Runtime.CompilerServices.ConditionalWeakTable<DBObject, View>();
        private readonly DBObject _viewport;
        public AbstractViewportData(DBObject viewport) { _viewport = viewport; }
        public View GsView { get { return _viewport == null ? new View() : Views.GetValue(_viewport, v => new View()); } }
        public void SetView(View view)
        {
            if (_viewport == null || view == null) { return; }
            GsView.SetView(view.Position, view.Target, view.UpVector, view.FieldWidth, view.FieldHeight);
        }
        public void Dispose() { }
    }
}

namespace Teigha.Root
{
    /// <summary>Extents of what a view shows: here nothing is drawn, so there are no extents to find.</summary>
    public class AbstractViewPE : IDisposable
    {
        private readonly View _view;
        public AbstractViewPE(View view) { _view = view; }
        public Matrix3d EyeToWorld { get { return new Matrix3d(); } }
        public bool GetViewExtents(BoundBlock3d extents) { return false; }
        public bool GetPlotExtents(BoundBlock3d extents) { return false; }
        /// <summary>Centres the view on the extents and fits the field to them.</summary>
        public void ZoomExtents(BoundBlock3d extents)
        {
            Point3d min = extents.GetMinimumPoint(), max = extents.GetMaximumPoint();
            Point3d center = new Point3d((min.X + max.X) / 2.0, (min.Y + max.Y) / 2.0, (min.Z + max.Z) / 2.0);
            double width = Math.Max(max.X - min.X, 1e-9), height = Math.Max(max.Y - min.Y, 1e-9);
            _view.SetView(center + new Vector3d(0.0, 0.0, 1.0), center, _view.UpVector, width, height);
        }
        public void Dispose() { }
    }
}
