/*
 * Hosts a Teigha graphics device inside a DevExpress user control to draw the active layout of a
 * DrawingModel, and overlays GDI+ hilites (outlined or filled entity shapes and text labels) and
 * child legend controls on top of it. Setting Model calls InitializeGraphics, which builds the
 * screen device on a window HDC held for the control's lifetime. Pan, Zoom, Recenter and the Fit
 * methods change the active view; RebuildHilites then reprojects every hilite from world to pixel
 * coordinates, and RefreshScreen draws the device first and the hilites over it. Printing goes
 * through a plot dialog and PrintPage, which builds a second GDI device on the printer's HDC,
 * sizes its viewport from the layout's plot settings, and rebuilds the hilites against that device
 * before printing them with legends and title. Hilites store pixel positions rather than world
 * ones, so they must be rebuilt after every view or device change.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.GraphicsSystem;
using Teigha.Geometry;
using System.Drawing.Printing;
using System.Drawing;
using HowToHatch;
using Teigha.GraphicsInterface;
using Teigha.Runtime;
using Teigha.Core;
using Teigha.Examples;
using Teigha.Root;
using System.Windows.Forms.Design;
using Colors = Teigha.Colors;
using GsView = Teigha.GraphicsSystem.View;
using Teigha;
using DevExpress.XtraPrinting;
using CommonLibraries.DatabaseManager;
using System.Data;
using FDVLib;


namespace GaldeVik
{
    public partial class DrawingRenderer : DevExpress.XtraEditors.XtraUserControl
    {
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern int ExcludeClipRect(IntPtr hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern int GetClipBox(IntPtr hdc, ref RECT rect);
   
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern int GetClipRgn(IntPtr hdc, IntPtr hrgn);
        /// <summary>
        /// Narrows the HDC's clip region to its intersection with a rectangle given in device
        /// pixels, with right and bottom edges exclusive. PrintPage calls it twice in a row, which
        /// leaves the intersection of both rectangles as the clip.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern int IntersectClipRect(IntPtr hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool RestoreDC(IntPtr hdc, int nSavedDC);
        
        /// <summary>
        /// SaveDC returns a nonzero id for the saved state or zero on failure; PaintHandler clips
        /// and restores only when it got a nonzero id, so a clip never carries over into later
        /// paints.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern int SaveDC(IntPtr hdc);

        /// <summary>
        /// Mirrors the Win32 RECT layout of four 32-bit ints in left, top, right, bottom order, for
        /// GetClipBox to fill by reference.
        /// </summary>
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// Label text height in drawing (world) units. GetEntityTextFont projects a vertical
        /// segment this long to pixels to size the font. setFontSize stores 20 times its argument,
        /// so the default 200 equals setFontSize(10).
        /// </summary>
        private double fontSize = 200;

        /// <summary>
        /// True only while PrintPage or PrintPageOriginal rebuild hilites against a print device;
        /// GetEntityTextFont then divides the projected height by 7.
        /// </summary>
        private bool isPrint;

        /// <summary>
        /// Line spacing in pixels, written by every GetEntityTextFont call as 1.4 times the
        /// projected text height and then copied into HiliteText objects; it reflects the last font
        /// computed, whichever device that was for.
        /// </summary>
        private double lineSpace;

        /// <summary>
        /// Owning viewer, used by Print to switch into selection mode when the plot dialog returns
        /// Yes.
        /// </summary>
        private CadViewer CadViewer { get; set; }

        //GEN-BEGIN:key1
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        //GEN-END:key1
        private List<Hilite> _hilites = new List<Hilite>();
        /// <summary>
        /// Subset of _hilites added while MarkRoom was true. The same objects sit in both lists, so
        /// ClearMarkedRooms takes them out of _hilites before disposing them, and ClearHilites
        /// disposes them once, through _hilites.
        /// </summary>
        private List<Hilite> markedRoomHilites = new List<Hilite>();

        /// <summary>
        /// Drawing being shown; null until Model is set. Most hilite, fit and print methods use it
        /// without a null check, so Model must be assigned before they are called.
        /// </summary>
        private DrawingModel _model = null;

        /// <summary>
        /// Graphics bound to the control's window, kept to hold the HDC handed to the screen
        /// device; created in InitializeGraphics and disposed in ResetGraphics.
        /// </summary>
        private Graphics _graphics = null;

        /// <summary>
        /// HDC taken from _graphics and given to the device as WindowHDC; PaintHandler clips it
        /// directly. Zero means none is held.
        /// </summary>
        private IntPtr _graphicsHdc = IntPtr.Zero;

        /// <summary>
        /// Screen graphics device for the model's active layout; null when no model is set. View,
        /// fit and hilite code reads its ActiveView, so the public view methods test it first.
        /// </summary>
        private LayoutHelperDevice _helperDevice = null;

        /// <summary>
        /// Counts only hilites recorded while MarkRoom was on, not all hilites.
        /// </summary>
        public int CadSelectionCount
        {
            get { return this.markedRoomHilites.Count; }
        }

        /// <summary>
        /// Forwards background colour changes to the live device so the drawing background follows
        /// the control; InitializeGraphics also copies BackColor into each new device.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }

            set
            {
                base.BackColor = value;
                if (_helperDevice != null)
                {
                    _helperDevice.BackgroundColor = value;
                }
            }
        }

        /// <summary>
        /// Sets plot defaults: title and legends included in plots and no pending window-area
        /// request. Model stays null, so no device exists until it is assigned.
        /// </summary>
        public DrawingRenderer(CadViewer cadViewer)
        {
            InitializeComponent();
            this.CadViewer = cadViewer;
            IncludeDrawingTitleInPlot = true;
            IncludeCadLegendsInPlot = true;
            SetPlotWindowArea = false;
            this.PlotWindowArea = new Extents2d();
        }

        public bool IncludeDrawingTitleInPlot { get; set; }

        public bool IncludeCadLegendsInPlot { get; set; }

        /// <summary>
        /// Assigning rebuilds the whole graphics device through SetModel and InitializeGraphics,
        /// even when the same model is assigned again; assigning null tears the device down and
        /// clears hilites and legends.
        /// </summary>
        public DrawingModel Model
        {
            get
            {
                return _model;
            }
            set
            {
                SetModel(value);
            }
        }

        /// <summary>
        /// Window area handed to the next CadPlotDialog. Together with SetPlotWindowArea it acts as
        /// a one-shot request that Print resets right after constructing the dialog.
        /// </summary>
        public Extents2d PlotWindowArea { get; set; }
        public bool SetPlotWindowArea { get; set; }


        /// <summary>
        /// While true, hilites added by the pen-and-brush AddHilite are also recorded in
        /// markedRoomHilites.
        /// </summary>
        public bool MarkRoom { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Key/value pairs handed to TitleRenderer together with Title whenever a title block is
        /// drawn on a page.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> TitleProperties { get; set; }

        /// <summary>
        /// Sets label height to 20 drawing units per step (10 gives 200, the default) and
        /// reprojects existing hilites so their fonts change; no redraw happens here.
        /// </summary>
        public void setFontSize(int size)
        {
            this.fontSize = 20 * size;
            this.RebuildHilites();
        }

        /// <summary>
        /// Snapshot of the active view's camera (position, target, up vector, field width and
        /// height) as plain numbers so it can be stored and applied later; null when no device
        /// exists.
        /// </summary>
        public CadViewSettings CadViewSettings
        {
            get
            {
                if (_helperDevice != null)
                {
                    return new CadViewSettings
                    {
                        PositionX = _helperDevice.ActiveView.Position.X,
                        PositionY = _helperDevice.ActiveView.Position.Y,
                        PositionZ = _helperDevice.ActiveView.Position.Z,
                        TargetX = _helperDevice.ActiveView.Target.X,
                        TargetY = _helperDevice.ActiveView.Target.Y,
                        TargetZ = _helperDevice.ActiveView.Target.Z,
                        UpVectorX = _helperDevice.ActiveView.UpVector.X,
                        UpVectorY = _helperDevice.ActiveView.UpVector.Y,
                        UpVectorZ = _helperDevice.ActiveView.UpVector.Z,
                        FieldWidth = _helperDevice.ActiveView.FieldWidth,
                        FieldHeight = _helperDevice.ActiveView.FieldHeight
                    };
                }

                return null;
            }

            // Applies a stored camera in one SetView call; ignored when there is no device or the
            // value is null. Hilites are not rebuilt and nothing is redrawn here, so overlays keep
            // their old pixel positions until the next rebuild.
            set
            {
                if (_helperDevice != null && value != null)
                {
                    var viewSettings = (CadViewSettings)value;
                    var posistion = new Point3d(viewSettings.PositionX, viewSettings.PositionY, viewSettings.PositionZ);
                    var target = new Point3d(viewSettings.TargetX, viewSettings.TargetY, viewSettings.TargetZ);
                    var uv = new Vector3d(viewSettings.UpVectorX, viewSettings.UpVectorY, viewSettings.UpVectorZ);
                    var fw = viewSettings.FieldWidth;
                    var fh = viewSettings.FieldHeight;

                    _helperDevice.ActiveView.SetView(posistion, target, uv, fw, fh);
                }
            }
        }

        /// <summary>
        /// Legends created by RenderCadLegend; each is also a child control of this renderer and is
        /// removed from both places when cleared.
        /// </summary>
        private List<CadLegend> cadLegends = new List<CadLegend>();

        public List<CadLegend> CadLegends
        {
            get { return cadLegends;}
        }

        /// <summary>
        /// Raised by HandleException with the caught exception for failures while painting,
        /// resizing and printing pages; without a subscriber those exceptions are dropped.
        /// </summary>
        public event ReportErrorEventHandler ReportError;

        /// <summary>
        /// Converts a control pixel to world X and Y through the active view; Z is dropped. Returns
        /// false with both outputs zero when no device exists.
        /// </summary>
        public bool ViewToWorld(int viewX, int viewY, 
                                out double worldX, out double worldY)
        {
            worldX = 0.0;
            worldY = 0.0;
            if (_helperDevice != null)
            {
                Point3d point = ViewHelper.ViewToWorld(new System.Drawing.Point(viewX, viewY), _helperDevice);
                worldX = point.X;
                worldY = point.Y;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Drags the view by a pixel delta. Hilites are rebuilt because they hold pixel
        /// coordinates, and legends move by the same delta so they stay over the same part of the
        /// drawing. RefreshScreen comes last so the redraw uses the updated overlays.
        /// </summary>
        public void Pan(int deltaX, int deltaY)
        {
            if (_helperDevice != null)
            {
                using (GsView view = _helperDevice.ActiveView)
                {
                    Dolly(view, deltaX, deltaY);
                    RebuildHilites();
                    MoveCadLegends(deltaX, deltaY);
                    RefreshScreen();
                }
            }
        }

        /// <summary>
        /// Zooms the active view by the factor, then reprojects hilites and redraws. Legends are
        /// not moved here, unlike in Pan.
        /// </summary>
        public void Zoom(double zoomFactor)
        {
            if (_helperDevice != null)
            {
                using (GsView view = _helperDevice.ActiveView)
                {
                    view.Zoom(zoomFactor);
                    RebuildHilites();
                    RefreshScreen();
                }
            }
        }

        /// <summary>
        /// Zooms so all hilited entities fit. The world extents of every hilite's entity are merged
        /// into one box, moved into eye space with the view's ViewingMatrix, and passed to
        /// ZoomExtents on the viewport object's view, which SetView then writes back. Does nothing
        /// with no hilites; otherwise both model and device must exist.
        /// </summary>
        public void FitHilites()
        {
            if (_hilites.Count > 0)
            {
                BoundBlock3d extents = new BoundBlock3d();
                foreach (Hilite hilite in _hilites)
                {
                    Point3d minPt, maxPt;
                    // Only the hilite's top-level handle is measured, so a composite contributes
                    // the extents the model reports for the composite entity.
                    _model.GetObjectExtents(hilite.Handle, out minPt, out maxPt);

                    extents.Extend(minPt);
                    extents.Extend(maxPt);
                }

                extents.TransformBy(_helperDevice.ActiveView.ViewingMatrix);

                // Opened for write because data.SetView stores the changed camera back into this
                // viewport object.
                using (DBObject activeViewport = _model.GetActiveViewPortId().GetObject(OpenMode.ForWrite))
                {
                    AbstractViewportData data = new AbstractViewportData(activeViewport);
                    GsView activeView = data.GsView;
                    using (AbstractViewPE ve = new AbstractViewPE(activeView))
                    {
                        ve.ZoomExtents(extents);
                    }
                    data.SetView(activeView);
                }



                RebuildHilites();
                RefreshScreen();
            }
        }

        /// <summary>
        /// Zooms to the extents of the active layout with layered fallbacks: the view's own extents
        /// first, then the model's layout extents, then a fixed box. The box is applied through
        /// ZoomExtents, the camera is saved into the viewport, and hilites are reprojected before
        /// the redraw.
        /// </summary>
        public void FitExtents()
        {
            using (DBObject activeViewport = _model.GetActiveViewPortId().GetObject(OpenMode.ForWrite))
            {
                AbstractViewportData data = new AbstractViewportData(activeViewport);
                GsView activeView = data.GsView;
                using (AbstractViewPE ve = new AbstractViewPE(activeView))
                {
                    BoundBlock3d bounds = new BoundBlock3d();
                    bool result = ve.GetViewExtents(bounds);

                    // Layout viewport #1 holds the extent data
                    if (activeViewport is Viewport && ((Viewport)activeViewport).Number == 1)
                    {
                        // For viewport number 1 a box with no width or no height counts as failure
                        // too, e.g. min X 5 and max X 5, so it also falls back to the layout
                        // extents; other viewports fall back only when GetViewExtents reports
                        // failure.
                        if (!result || bounds.GetMinimumPoint().X >= bounds.GetMaximumPoint().X ||
                            bounds.GetMinimumPoint().Y >= bounds.GetMaximumPoint().Y)
                        {
                            result = _model.GetLayoutExtents(activeView, ref bounds);
                        }
                    }
                    else if (!result)
                    {
                        result = _model.GetLayoutExtents(activeView, ref bounds);
                    }

                    // This failsafe ensures that a result is returned
                    if (!result)
                    {
                        // Paper size dependent
                        if (_model.Database.Measurement == MeasurementValue.Metric)
                        {
                            // Fixed box from the origin to 297 by 210 units for metric drawings or
                            // 11 by 8.5 for imperial ones, in world coordinates.
                            bounds.Set(Point3d.Origin, new Point3d(297.0, 210.0, 0.0));
                        }
                        else
                        {
                            bounds.Set(Point3d.Origin, new Point3d(11.0, 8.5, 0.0));
                        }

                        // Only this fixed world box is transformed with the viewing matrix; boxes
                        // from GetViewExtents or GetLayoutExtents go to ZoomExtents as returned.
                        bounds.TransformBy(activeView.ViewingMatrix);
                    }

                    ve.ZoomExtents(bounds);
                }
                data.SetView(activeView);
            }

            RebuildHilites();
            RefreshScreen();
        }

        /// <summary>
        /// Only the model's current-layout property changes; this method itself neither rebuilds
        /// the device nor redraws. Throws when no model is set.
        /// </summary>
        public void SetActiveLayout(string layoutName)
        {
            if (_model == null)
            {
                throw new System.InvalidOperationException("Model property has not been initialized.");
            }

            _model.CurrentLayoutName = layoutName;
        }

        /// <summary>
        /// Adds a text label hilite anchored inside the entity's outline. Once the hilite exists it
        /// owns the brush; if none is created, because the font height is zero, the anchor has a
        /// zero coordinate or an exception is thrown, the brush is disposed in finally, so callers
        /// never dispose it.
        /// </summary>
        public void AddHilite(string hexhandle, Brush brush, string text, int sorting)
        {
            Hilite hilite = null;
            try
            {
                if (_model == null)
                {
                    throw new System.InvalidOperationException("Model property has not been initialized.");
                }

                Font font = GetEntityTextFont(this._helperDevice);
                Point point = GetEntityTextPoint(hexhandle, this._helperDevice);

                // A zero in either pixel coordinate is treated as no position, which is also what
                // GetEntityTextPoint returns for an entity without points.
                if (font != null && point.X != 0 && point.Y != 0)
                {
                    hilite = new HiliteText(hexhandle, (System.Drawing.Point) point, sorting, GetEntityTextFont(this._helperDevice), brush, text, lineSpace);
                }
                if (hilite != null)
                {
                    _hilites.Add(hilite);
                }
            }
            finally
            {
                if (hilite == null && brush != null)
                {
                    brush.Dispose();
                }
            }
        }

        /// <summary>
        /// Adds an outline or fill hilite, also recording it as marked when MarkRoom is set. Pen
        /// and brush pass to the hilite; when CreateHilite returns null for an unsupported graphic
        /// type, or anything throws, both are disposed here. All parts of a composite share this
        /// one pen and brush.
        /// </summary>
        public void AddHilite(string hexhandle, Pen pen, Brush brush)
        {
            Hilite hilite = null;
            try
            {
                if (_model == null)
                {
                    throw new System.InvalidOperationException("Model property has not been initialized.");
                }

                hilite = CreateHilite(hexhandle, pen, brush);
                if (hilite != null)
                {
                    _hilites.Add(hilite);
                    if (MarkRoom)
                    {
                        markedRoomHilites.Add(hilite);
                    }
                }
            }
            finally
            {
                if (hilite == null)
                {
                    if (pen != null)
                    {
                        pen.Dispose();
                    }
                    if (brush != null)
                    {
                        brush.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Only the first hilite with a matching handle is removed; later ones with the same handle
        /// remain, and markedRoomHilites is left as it is.
        /// </summary>
        public void RemoveHilite(string hexhandle)
        {
            Hilite hiliteToRemove = null;
            foreach (Hilite hilite in _hilites)
            {
                if (hilite.Handle == hexhandle)
                {
                    hiliteToRemove = hilite;
                    break;
                }
            }
            if (hiliteToRemove != null)
            {
                _hilites.Remove(hiliteToRemove);
            }
        }

        /// <summary>
        /// Disposes every hilite and empties both lists; marked hilites are disposed once, through
        /// _hilites, since they are the same objects.
        /// </summary>
        public void ClearHilites()
        {
            foreach (Hilite hilite in _hilites)
            {
                hilite.Dispose();
            }
            _hilites.Clear();
            markedRoomHilites.Clear();
        }

        /// <summary>
        /// Takes each marked hilite out of _hilites by reference, then disposes them and empties
        /// the marked list; unmarked hilites are untouched.
        /// </summary>
        public void ClearMarkedRooms()
        {
            foreach (Hilite h in markedRoomHilites)
            {
                int index;
                index = _hilites.IndexOf(h);
                // IndexOf gives -1 for a marked hilite that is no longer in _hilites, for example
                // after RemoveHilite, so such entries are skipped.
                if (index > -1 && index < _hilites.Count)
                {
                    _hilites.RemoveAt(index);
                }
            }
            foreach (Hilite hilite in markedRoomHilites)
            {
                hilite.Dispose();
            }
           
            markedRoomHilites.Clear();
        }

        public void ShowCadLegends()
        {
            foreach (CadLegend cadLegend in cadLegends)
            {
                cadLegend.Show();
            }
        }

        /// <summary>
        /// With a device, invalidates it and renders at once (device update, then hilites); without
        /// one, falls back to a normal WinForms invalidate so the control still repaints.
        /// </summary>
        public void RefreshScreen()
        {
            if (_helperDevice != null)
            {
                _helperDevice.Invalidate();
                Render();
            }
            else
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Shows a legend by id. An existing legend is simply made visible again, ignoring the
        /// other arguments; otherwise a new legend is created, given the supplied settings or ones
        /// loaded from the database, and added as a child. SetChildIndex 0 puts it at the front of
        /// the z-order, so it is drawn above the other children.
        /// </summary>
        public void RenderCadLegend(string cadLegendId, string cadLegendTitle, List<CadLegendField> cadLegendFields, System.Data.DataTable cadLegendTable, CadLegendSettings cadLegendSettings)
        {
            var cadLegend = cadLegends.Find(item => item.CadLegendId == cadLegendId);

            if (cadLegend != null)
            {
                cadLegend.Visible = true;
            }
            else
            {
                cadLegend = new CadLegend(this, cadLegendId, cadLegendTitle, cadLegendFields, cadLegendTable);

                if(cadLegendSettings != null)
                {
                    cadLegend.CadLegendSettings = cadLegendSettings;
                }
                else
                {
                    cadLegend.CadLegendSettings = cadLegend.GetCadLegendSettingsFromDb();
                }
                

                cadLegends.Add(cadLegend);

                Controls.Add(cadLegend);
                Controls.SetChildIndex(cadLegend, 0);
            }
        }

        /// <summary>
        /// Hides legends but keeps them in the list, skipping any already disposed.
        /// </summary>
        public void HideCadLegends()
        {
            foreach (CadLegend cadLegend in cadLegends)
            {
                if (!cadLegend.IsDisposed)
                {
                    cadLegend.Hide();
                }
            }
        }

        /// <summary>
        /// Shifts every legend, hidden ones included, by the pan delta so it keeps its place over
        /// the drawing.
        /// </summary>
        private void MoveCadLegends(int deltaX, int deltaY)
        {
            foreach (CadLegend cadLegend in cadLegends)
            {
                Control c = ((Control)cadLegend);
                c.Left = c.Left + deltaX;
                c.Top = c.Top + deltaY;
            }
        }

        /// <summary>
        /// Takes one legend out of the list and the child controls, then disposes it.
        /// </summary>
        public void ClearCadLegend(CadLegend cadLegend)
        {
            cadLegends.Remove(cadLegend);
            Controls.Remove(cadLegend);
            cadLegend.Dispose();
        }

        /// <summary>
        /// Removes and disposes all legends. The list is cleared only after the loop, because
        /// changing a List while enumerating it throws.
        /// </summary>
        public void ClearCadLegends()
        {
            foreach (CadLegend cadLegend in cadLegends)
            {
                Controls.Remove(cadLegend);
                cadLegend.Dispose();
            }

            cadLegends.Clear();
        }

        /// <summary>
        /// Prints each live legend into the same margin rectangle.
        /// </summary>
        private void PrintCadLegends(System.Drawing.Graphics graphics, Rectangle marginBounds)
        {
            foreach (CadLegend cadLegend in cadLegends)
            {
                if (!cadLegend.IsDisposed)
                {
                    cadLegend.Print(graphics, marginBounds);
                }
            }
        }

        /// <summary>
        /// Finds the legend's top-left relative to this control through screen coordinates, then
        /// maps it screen view to world to print view. Example: a legend at screen (310,220) in a
        /// control at (300,200) is at local (10,20) before the mapping.
        /// </summary>
        private Point GetCadLegendPosition(CadLegend cadLegend, LayoutHelperDevice screenDevice, LayoutHelperDevice printDevice)
        {
            var cadLegendScreenPoint = cadLegend.PointToScreen(new Point(0, 0));
            var viewScreenPoint = this.PointToScreen(new Point(0, 0));
            int cadLegendPositionX = cadLegendScreenPoint.X - viewScreenPoint.X;
            int cadLegendPositionY = cadLegendScreenPoint.Y - viewScreenPoint.Y;

            return ViewHelper.WorldToView(ViewHelper.ViewToWorld(new Point(cadLegendPositionX, cadLegendPositionY), screenDevice), printDevice);
        }

        /// <summary>
        /// Maps both corners of the legend, Location and Location plus size, from the screen device
        /// through world coordinates to the print device, so the printed legend covers the same
        /// drawing area and scales with the plot. Example: corners mapping to (100,50) and
        /// (400,250) give a 300 by 200 rectangle.
        /// </summary>
        private Rectangle GetCadLegendPrintRectangle(CadLegend cadLegend, LayoutHelperDevice screenDevice, LayoutHelperDevice printDevice)
        {
            var cadLegendWorldpoint = ViewHelper.WorldToView(ViewHelper.ViewToWorld(cadLegend.Location, screenDevice), printDevice);

            var cadLegendWorldPoint2 = ViewHelper.WorldToView(ViewHelper.ViewToWorld(new Point(cadLegend.Location.X + cadLegend.Width, cadLegend.Location.Y + cadLegend.Height), screenDevice), printDevice);

            return new Rectangle(
                cadLegendWorldpoint.X
                ,cadLegendWorldpoint.Y
                ,cadLegendWorldPoint2.X - cadLegendWorldpoint.X
                ,cadLegendWorldPoint2.Y - cadLegendWorldpoint.Y);
        }

        /// <summary>
        /// PageUnit is switched to pixels because the rectangles come from print-device pixel
        /// coordinates.
        /// </summary>
        private void PrintCadLegends(System.Drawing.Graphics graphics, LayoutHelperDevice screenDevice, LayoutHelperDevice printDevice)
        {
            graphics.PageUnit = GraphicsUnit.Pixel;
            foreach (CadLegend cadLegend in cadLegends)
            {
                Rectangle cadLegendRectangle = GetCadLegendPrintRectangle(cadLegend, screenDevice, printDevice);
                cadLegend.Print(graphics, cadLegendRectangle);
            }
        }

        /// <summary>
        /// Opens the plot dialog for the current layout. The on-screen camera is first written into
        /// the active viewport so the dialog and PrintPage start from what the user sees.
        /// BeginPrint and PrintPage are attached to a new PrintDocument that the dialog drives, and
        /// a transaction is opened for the dialog's work on the layout and aborted in finally,
        /// which discards any layout changes made through it.
        /// </summary>
        public void Print()
        {
            Transaction tr = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                {
                    using (DBObject viewPort = Aux.active_viewport_id(this.Model.Database).GetObject(OpenMode.ForWrite))
                    {
                        using (AbstractViewportData data = new AbstractViewportData(viewPort))
                        {
                            data.SetView(_helperDevice.ActiveView);
                        }
                    }
                    //Create new document and set up callbacks
                    using (PrintDocument printDocument = new PrintDocument())
                    {
                        printDocument.BeginPrint += new PrintEventHandler(BeginPrint);
                        printDocument.PrintPage += new PrintPageEventHandler(PrintPage);

                        // The manager and the transaction are both handed to the dialog; the
                        // transaction the dialog reports back is the one aborted in finally.
                        TransactionManager tm = Model.Database.TransactionManager;

                        tr = tm.StartTransaction();

                        ObjectId currentSpaceId = Model.Database.CurrentSpaceId;
                        using (BlockTableRecord current = (BlockTableRecord)currentSpaceId.GetObject(OpenMode.ForRead))
                        {
                            ObjectId layoutId = current.LayoutId;
                            using (Layout layout = (Layout)layoutId.GetObject(OpenMode.ForWrite))
                            {
                                this.IncludeDrawingTitleInPlot = Model.IncludeCadTitleInPlot;
                                // The pending window-area request is passed to the dialog and then
                                // reset, so it applies to this one dialog only.
                                using (CadPlotDialog dlg = new CadPlotDialog(this, printDocument, layout, tm, tr, this.SetPlotWindowArea, this.PlotWindowArea))
                                {
                                    this.SetPlotWindowArea = false;
                                    this.PlotWindowArea = new Extents2d();
                                    DialogResult result = dlg.ShowDialog();

                                    tr = dlg.TeighaTransaction;

                                    // Yes from the dialog sets SetPlotWindowArea for the next
                                    // Print call and puts the viewer into selection mode.
                                    if (result == DialogResult.Yes)
                                    {
                                        this.SetPlotWindowArea = true;
                                        this.CadViewer.SetSelectionMode();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                if (tr != null)
                {
                    tr.Abort(); // we didn't changed anything and we should not commit anything, so we abort
                    tr.Dispose();
                    tr = null;
                }
                // Preview and printing rebuild hilites against the print device, leaving printer
                // pixel positions in them, so they are reprojected for the screen here.
                RebuildHilites();
                RefreshScreen();
            }
        }

        /// <summary>
        /// Simpler print path: printer dialog, then page setup, then a preview that renders pages
        /// through PrintPageOriginal. Cancelling either of the first two dialogs ends it without
        /// preview.
        /// </summary>
        public void PrintOriginal()
        {
            using (PrintDocument printDocument = new PrintDocument())
            {
                printDocument.PrintPage += new PrintPageEventHandler(PrintPageOriginal);
                using (System.Windows.Forms.PrintDialog printDialog = new System.Windows.Forms.PrintDialog())
                {
                    printDialog.Document = printDocument;
                    if (printDialog.ShowDialog() == DialogResult.OK)
                    {
                        using (var pageSetupDialog = new System.Windows.Forms.PageSetupDialog())
                        {
                            pageSetupDialog.AllowPrinter = true;
                            pageSetupDialog.AllowMargins = true;
                            pageSetupDialog.AllowOrientation = true;
                            pageSetupDialog.Document = printDocument;

                            if (pageSetupDialog.ShowDialog() == DialogResult.OK)
                            {
                                using (PrintPreviewDialog printPreviewDialog = new PrintPreviewDialog())
                                {
                                    printPreviewDialog.Document = printDocument;
                                    printPreviewDialog.ShowDialog();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records whether this job goes to a printer or a preview, because PrintPage subtracts the
        /// printer's hard margins only for printer output.
        /// </summary>
        private void BeginPrint(object sender, PrintEventArgs e)
        {
            CadPrintAction = e.PrintAction;
        }

        /// <summary>
        /// Builds a hilite by the entity's graphic type. Areal and linear entities both become
        /// HiliteAreal with their points projected to screen pixels; a composite becomes a
        /// HiliteComposite holding one hilite per component handle, built recursively; any other
        /// type gives null. Components of unsupported type are left out of the composite.
        /// </summary>
        private Hilite CreateHilite(string hexhandle, Pen pen, Brush brush)
        {
            Hilite hilite = null;
            GraphicType graphicType = _model.GetObjectGraphicType(hexhandle);
            switch (graphicType)
            {
                case GraphicType.Areal:
                    {
                        hilite = new HiliteAreal(hexhandle, GetEntityViewPoints(hexhandle, this._helperDevice), pen, brush);
                        break;
                    }
                case GraphicType.Linear:
                    {
                        hilite = new HiliteAreal(hexhandle, GetEntityViewPoints(hexhandle, this._helperDevice), pen, brush);
                        break;
                    }
                case GraphicType.Composite:
                    {
                        HiliteComposite composite = new HiliteComposite(hexhandle);
                        Matrix3d? transformation = _model.GetObjectTransformation(hexhandle);
                        var objects = _model.GetObjectComponents(hexhandle);
                        foreach (string handle in objects)
                        {
                            Hilite sub = CreateHilite(handle, pen, brush);
                            if (sub != null)
                            {
                                // When the composite has a transformation, line parts store it and
                                // are reprojected from transformed points, so RebuildHilite keeps
                                // applying it after later view changes.
                                if (sub is HiliteLine && transformation.HasValue)
                                {
                                    sub.Transformation = transformation;
                                    ((HiliteLine)sub).Points = GetEntityViewPoints(handle, this._helperDevice, transformation.Value);
                                }
                                composite.Components.Add(sub);
                            }
                        }
                        hilite = composite;
                        break;
                    }
                default:
                    {
                        return hilite;
                    }
            }
            return hilite;
        }

        /// <summary>
        /// Renders one page for the plot dialog's PrintDocument. It creates a separate WinGDI
        /// device for the active layout, picks a camera from the layout's plot type, converts
        /// margins, plot origin and paper size to printer pixels, sizes the device viewport as
        /// field size times plot scale, and draws the drawing clipped to that area. Hilites,
        /// legends and, for model layouts, the title are then drawn over it; exceptions go to
        /// ReportError instead of the print system.
        /// </summary>
        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            try
            {

                using (GsModule gsModule = (GsModule)SystemObjects.DynamicLinker.LoadModule("WinGDI.txv",
                                                                                            false, true))
                {
                    using (Device outputDevice = gsModule.CreateDevice())
                    {
                        using (ContextForDbDatabase out_ctx = new ContextForDbDatabase(Model.Database))
                        {
                            out_ctx.SetPlotGeneration(true);
                            out_ctx.UseGsModel = true;
                            using (LayoutHelperDevice helper = LayoutHelperDevice.SetupActiveLayoutViews(outputDevice, out_ctx))
                            {
                                // Plot output uses a white background and the light palette, with
                                // the context's palette background set to match, unlike the screen
                                // device, which uses the control's BackColor and the dark palette.
                                helper.BackgroundColor = Color.White;
                                helper.SetLogicalPalette(Device.LightPalette);
                                out_ctx.PaletteBackground = helper.BackgroundColor;

                                using (Layout layout = (Layout)helper.LayoutId.GetObject(OpenMode.ForRead))
                                {
                                    PlotType plotType = layout.PlotType;

                                    double scale;

                                    // Plot scale is the standard scale or the custom numerator
                                    // over denominator, e.g. 1 and 100 give 0.01; it multiplies
                                    // the field size when the viewport rectangle is computed.
                                    if (layout.UseStandardScale)
                                    {
                                        scale = layout.StdScale;
                                    }
                                    else
                                    {
                                        scale = layout.CustomPrintScale.Numerator / layout.CustomPrintScale.Denominator;
                                    }

                                    // Only layout, display, extents and window plot types produce
                                    // output; for any other plot type nothing is drawn on the
                                    // page.
                                    if (plotType == PlotType.Layout || plotType == PlotType.Display || plotType == PlotType.Extents || plotType == PlotType.Window)
                                    {
                                        Point3d Position, Target;
                                        Vector3d Up;
                                        double Width, Height;

                                        if (plotType == PlotType.Display)
                                        {
                                            // Printing the view shown on screen
                                            Position = _helperDevice.ActiveView.Position;
                                            Target = _helperDevice.ActiveView.Target;
                                            Up = _helperDevice.ActiveView.UpVector;
                                            Width = _helperDevice.ActiveView.FieldWidth;
                                            Height = _helperDevice.ActiveView.FieldHeight;
                                        }
                                        else
                                        {
                                            if (plotType == PlotType.Extents)
                                            {
                                                // Printing the plot extents of the active view
                                                using (AbstractViewPE ave = new AbstractViewPE(helper.ActiveView))
                                                {
                                                    BoundBlock3d plotExtents = new BoundBlock3d();

                                                    // Retrieve the plot extents via the AbstractViewPE instead.
                                                    if (ave.GetPlotExtents(plotExtents))
                                                    {
                                                        // Transform from eye to world coordinates
                                                        plotExtents.TransformBy(ave.EyeToWorld);

                                                        // Centre of the extents: the max point is added to
                                                        // the min point as a vector and halved, e.g. min
                                                        // (0,0) and max (400,300) give (200,150). The camera
                                                        // sits one unit above it along Z looking down, with
                                                        // the box size as field width and height.
                                                        Point3d center = (plotExtents.GetMinimumPoint() + plotExtents.GetMaximumPoint().GetAsVector()) / 2.0;

                                                        Position = center + new Vector3d(0.0, 0.0, 1.0);
                                                        Target = center;
                                                        Up = helper.ActiveView.UpVector;
                                                        Width = Math.Abs(plotExtents.GetMaximumPoint().X - plotExtents.GetMinimumPoint().X);
                                                        Height = Math.Abs(plotExtents.GetMaximumPoint().Y - plotExtents.GetMinimumPoint().Y);

                                                    }
                                                    else
                                                    {
                                                        // When no plot extents are available, the print
                                                        // device's current camera is kept as it is.
                                                        Position = helper.ActiveView.Position;
                                                        Target = helper.ActiveView.Target;
                                                        Up = helper.ActiveView.UpVector;
                                                        Width = helper.ActiveView.FieldWidth;
                                                        Height = helper.ActiveView.FieldHeight;
                                                    }
                                                }
                                            }
                                            else
                                            if (plotType == PlotType.Layout)
                                            {
                                                // Printing the layout limits

                                                Extents2d ext = layout.Limits;

                                                // Layout limits give centre and field size, e.g.
                                                // limits (0,0) to (420,297) give centre (210,148.5)
                                                // and a 420 by 297 field.
                                                Point3d center = new Point3d((ext.MinPoint.X + ext.MaxPoint.X) / 2.0,
                                                                             (ext.MinPoint.Y + ext.MaxPoint.Y) / 2.0, 0.0);

                                                Position = center + new Vector3d(0.0, 0.0, 1.0);
                                                Target = center;
                                                Up = helper.ActiveView.UpVector;
                                                Width = Math.Abs(ext.MaxPoint.X - ext.MinPoint.X);
                                                Height = Math.Abs(ext.MaxPoint.Y - ext.MinPoint.Y);



                                            }
                                            else
                                            {
                                                // Printing zoom-window specified

                                                Extents2d ext = layout.PlotWindowArea;

                                                // Same camera construction, taken from the plot
                                                // window area stored in the layout.
                                                Point3d center = new Point3d((ext.MinPoint.X + ext.MaxPoint.X) / 2.0, (ext.MinPoint.Y + ext.MaxPoint.Y) / 2.0, 0.0);

                                                Position = center + new Vector3d(0.0, 0.0, 1.0);
                                                Target = center;
                                                Up = helper.ActiveView.UpVector;
                                                Width = Math.Abs(ext.MaxPoint.X - ext.MinPoint.X);
                                                Height = Math.Abs(ext.MaxPoint.Y - ext.MinPoint.Y);



                                            }
                                        }

                                        // Ensure view uses the correct manner of operation
                                        helper.ActiveView.SetView(Position, Target, Up, Width, Height);

                                        // Plot paper margins are converted as millimetres with
                                        // DPI/25.4; at 600 DPI one millimetre is about 23.62
                                        // pixels, so a 5 mm margin becomes 118 pixels.
                                        Extents2d margins = layout.PlotPaperMargins;

                                        double scaleMillimetersX = e.Graphics.DpiX / 25.4;
                                        double scaleMillimetersY = e.Graphics.DpiY / 25.4;

                                        int marginsMinXPixels = (int)Math.Round(margins.MinPoint.X * scaleMillimetersX);
                                        int marginsMaxXPixels = (int)Math.Round(margins.MaxPoint.X * scaleMillimetersX);
                                        int marginsMinYPixels = (int)Math.Round(margins.MinPoint.Y * scaleMillimetersY);
                                        int marginsMaxYPixels = (int)Math.Round(margins.MaxPoint.Y * scaleMillimetersY);
                                        int printAreaOffsetXPixels = 0;
                                        int printAreaOffsetYPixels = 0;

                                        
                                        var origin = layout.PlotOrigin;
                                        var originRotation = layout.PlotRotation;

                                        // For 90 and 270 degree plot rotation the plot origin's X
                                        // and Y are swapped before conversion to pixels.
                                        if (originRotation == PlotRotation.Degrees090 || originRotation == PlotRotation.Degrees270)
                                        {
                                            printAreaOffsetXPixels = (int)Math.Round(origin.Y * scaleMillimetersX);
                                            printAreaOffsetYPixels = (int)Math.Round(origin.X * scaleMillimetersY);
                                        }
                                        else
                                        {
                                            printAreaOffsetXPixels = (int)Math.Round(origin.X * scaleMillimetersX);
                                            printAreaOffsetYPixels = (int)Math.Round(origin.Y * scaleMillimetersY);
                                        }

                                        //Get paper margins (from 1/100 inch to pixels)
                                        float scaleMarginsX = e.Graphics.DpiX / 100.0f;
                                        float scaleMarginsY = e.Graphics.DpiY / 100.0f;

                                        // PageBounds is in hundredths of an inch, so an 850 wide
                                        // page at 600 DPI becomes 850 times 6, 5100 pixels.
                                        int paperOffsetXPixels = (int)Math.Round(e.PageBounds.X * scaleMarginsX);
                                        int paperOffsetYPixels = (int)Math.Round(e.PageBounds.Y * scaleMarginsY);
                                        int paperWidthPixels = (int)Math.Round(e.PageBounds.Width * scaleMarginsX);
                                        int paperHeightPixels = (int)Math.Round(e.PageBounds.Height * scaleMarginsY);
                                        
                                        // The print area is the page inset by the plot margins:
                                        // left and top margins move its origin, and left plus
                                        // right and top plus bottom margins shrink its size.
                                        int printAreaOffetXPixelsTotal = paperOffsetXPixels + marginsMinXPixels;
                                        int printAreaOffetYPixelsTotal = paperOffsetYPixels + marginsMinYPixels;
                                        int printAreaWidthPixels = paperWidthPixels - marginsMinXPixels - marginsMaxXPixels;
                                        int printAreaHeightPixels = paperHeightPixels - marginsMinYPixels - marginsMaxYPixels;

                                        
                                        // On a physical printer the Graphics origin is at the
                                        // printable corner rather than the paper corner, so the
                                        // hard margins are subtracted; preview output has no such
                                        // offset.
                                        if (CadPrintAction == PrintAction.PrintToPrinter)
                                        {
                                            int printerHardMarginXPixels = (int)Math.Round(e.PageSettings.HardMarginX * scaleMarginsX);
                                            int printerHardMarginYPixels = (int)Math.Round(e.PageSettings.HardMarginY * scaleMarginsY);
                                            printAreaOffetXPixelsTotal -= printerHardMarginXPixels;
                                            printAreaOffetYPixelsTotal -= printerHardMarginYPixels;
                                        }

                                        Rectangle printAreaRect = new Rectangle(printAreaOffetXPixelsTotal, printAreaOffetYPixelsTotal, printAreaWidthPixels, printAreaHeightPixels);

                                        int viewportWidthPixels = 0;
                                        int viewportHeightPixels = 0;

                                        // Viewport size is field size in drawing units times plot
                                        // scale, converted with DPI for inch paper units or
                                        // DPI/25.4 for millimetres; a 200 unit field at scale 1 on
                                        // millimetre paper at 600 DPI is about 4724 pixels wide.
                                        if (layout.PlotPaperUnits == PlotPaperUnit.Inches)
                                        {
                                            double scaleDrawingToPapper1Dx = e.Graphics.DpiX;
                                            double scaleDrawingToPapper1Dy = e.Graphics.DpiY;

                                            viewportWidthPixels = (int)Math.Round(Width * scale * scaleDrawingToPapper1Dx);
                                            viewportHeightPixels = (int)Math.Round(Height * scale * scaleDrawingToPapper1Dy);
                                        }
                                        else
                                        {
                                            viewportWidthPixels = (int)Math.Round(Width * scale * scaleMillimetersX);
                                            viewportHeightPixels = (int)Math.Round(Height * scale * scaleMillimetersY);
                                        }

                                        //Calculate viewport rectangle
                                        int offsetViewportXPixels = printAreaOffetXPixelsTotal + printAreaOffsetXPixels;
                                        // X starts at the print area's left edge plus the origin
                                        // offset, while Y is measured up from the print area's
                                        // bottom edge, so the plot origin counts from the lower
                                        // left. Example: top 118, area height 6000, viewport
                                        // height 4000 and origin offset 100 give a top of 2018.
                                        int offsetViewportYPixels = printAreaOffetYPixelsTotal + printAreaHeightPixels - viewportHeightPixels - printAreaOffsetYPixels;
                                        
                                        
                                        Rectangle viewportRect = new Rectangle(offsetViewportXPixels, offsetViewportYPixels, viewportWidthPixels, viewportHeightPixels);

                                        // Sizes the output device to the viewport rectangle, so
                                        // the chosen camera field fills exactly that area of the
                                        // page.
                                        outputDevice.OnSize(viewportRect);

                                        
                                        
                                        // Lineweights are rescaled for printer resolution only in
                                        // model space (TileMode) with lineweights or plot styles
                                        // on: the larger DPI over 25.4 times 0.01, e.g. 600 DPI
                                        // gives about 0.236.
                                        if (layout.PrintLineweights || layout.ShowPlotStyles)
                                        {
                                            if (Model.Database.TileMode)
                                            {
                                                helper.ActiveView.LineweightToDcScale = Math.Max(e.Graphics.DpiX, e.Graphics.DpiY) / 25.4 * 0.01;

                                            }
                                        }
                                        
                                        

                                        // The printer HDC is clipped first to the print area and
                                        // then to the viewport and handed to the device, so the
                                        // drawing stays out of the margins. GetHdc locks
                                        // e.Graphics until ReleaseHdc below, which is why the GDI+
                                        // hilite drawing comes only after the release.
                                        if (helper.UnderlyingDevice.Properties.Contains("WindowHDC"))
                                        {
                                            IntPtr hdc = e.Graphics.GetHdc();
                                            IntersectClipRect(hdc, printAreaRect.Left, printAreaRect.Top, printAreaRect.Right, printAreaRect.Bottom);
                                            IntersectClipRect(hdc, viewportRect.Left, viewportRect.Top, viewportRect.Right, viewportRect.Bottom);
                                            helper.UnderlyingDevice.Properties.AtPut("WindowHDC", new RxVariant((Int32)hdc));
                                        }
                                        
                                        helper.Invalidate();
                                        helper.Update();

                                        e.Graphics.ReleaseHdc();


                                        // Hilites are reprojected against the print device with
                                        // isPrint set, which shrinks label fonts to a seventh of
                                        // their projected height; after this they hold printer
                                        // pixels until Print's finally rebuilds them for the
                                        // screen.
                                        e.Graphics.PageUnit = GraphicsUnit.Pixel;

                                        isPrint = true;
                                        RebuildHilites(helper);
                                        isPrint = false;

                                        
                                        // Hilites get the same print-area and viewport clip
                                        // through GDI+, which is reset afterwards so legends and
                                        // title are not clipped.
                                        e.Graphics.SetClip(printAreaRect);
                                        e.Graphics.IntersectClip(viewportRect);
                                        RenderHilites(e.Graphics);
                                        e.Graphics.ResetClip();

                                        // Legends are placed by mapping their screen rectangles
                                        // from the screen device into this print device.
                                        if (IncludeCadLegendsInPlot)
                                        {
                                            PrintCadLegends(e.Graphics, _helperDevice, helper);
                                        }

                                        // The title is drawn only for model-type layouts, at the
                                        // top left of the page's margin bounds.
                                        if (layout.ModelType)
                                        {
                                            if (IncludeDrawingTitleInPlot)
                                            {
                                                using (TitleRenderer titleRenderer = new TitleRenderer(this.Title, this.TitleProperties, e.Graphics))
                                                {
                                                    titleRenderer.Render(e.MarginBounds.X, e.MarginBounds.Y);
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
            catch (System.Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Prints the current screen camera at page-margin size below a title block. The camera is
        /// saved first because InitializeGraphics in finally rebuilds the screen device, after
        /// which the same camera is put back and hilites are reprojected for the screen.
        /// </summary>
        private void PrintPageOriginal(object sender, PrintPageEventArgs e)
        {
            Point3d pos = _helperDevice.ActiveView.Position;
            Point3d target = _helperDevice.ActiveView.Target;
            Vector3d up = _helperDevice.ActiveView.UpVector;
            double width = _helperDevice.ActiveView.FieldWidth;
            double height = _helperDevice.ActiveView.FieldHeight;

            
            try
            {
                using (GsModule gsModule = (GsModule)SystemObjects.DynamicLinker.LoadModule("WinGDI.txv", false, true))
                {
                    using (Device outputDevice = gsModule.CreateDevice())
                    {
                        using (ContextForDbDatabase out_ctx = new ContextForDbDatabase(Model.Database))
                        {
                            out_ctx.SetPlotGeneration(true);
                            out_ctx.UseGsModel = true;

                            using (LayoutHelperDevice helper = LayoutHelperDevice.SetupActiveLayoutViews(outputDevice, out_ctx))
                            {


                                helper.BackgroundColor = Color.FromArgb(0, 255, 255, 255);
                                helper.SetLogicalPalette(Device.LightPalette);

                                // The plot rectangle is the margin bounds converted from
                                // hundredths of an inch to pixels, moved down and shortened by the
                                // title height; at 600 DPI, margin bounds (100,100,650,900) with a
                                // 50 high title give (600,900,3900,5100).
                                using (TitleRenderer titleRenderer = new TitleRenderer(this.Title, TitleProperties, e.Graphics))
                                {
                                    //Get paper margins (from 1/100 inch to pixels)
                                    float scaleMarginsX = e.Graphics.DpiX / 100.0f;
                                    float scaleMarginsY = e.Graphics.DpiY / 100.0f;

                                    //Calculate rectangle with desired plot size
                                    System.Drawing.Rectangle rect = new System.Drawing.Rectangle((int)(e.MarginBounds.X * scaleMarginsX), (int)((e.MarginBounds.Y + titleRenderer.Height) * scaleMarginsY),
                                                                      (int)(e.MarginBounds.Width * scaleMarginsX), (int)((e.MarginBounds.Height - titleRenderer.Height) * scaleMarginsY));

                                    //Set size for the printer device
                                    if (helper.UnderlyingDevice.Properties.Contains("WindowHDC"))
                                    {
                                        helper.UnderlyingDevice.Properties.AtPut("WindowHDC", new RxVariant((Int32)e.Graphics.GetHdc()));
                                    }

                                    helper.OnSize(rect);

                                    // The saved screen camera is applied after OnSize, so the
                                    // print device shows the same field inside the page rectangle.
                                    helper.ActiveView.SetView(pos, target, up, width, height);
                                    helper.Invalidate();
                                    helper.Update();

                                    e.Graphics.ReleaseHdc();

                                    titleRenderer.Render(e.MarginBounds.X, e.MarginBounds.Y);

                                    e.Graphics.PageUnit = GraphicsUnit.Pixel;

                                    // Unlike PrintPage, hilites here are drawn without a clip to
                                    // the plot rectangle.
                                    isPrint = true;
                                    RebuildHilites(helper);
                                    RenderHilites(e.Graphics);
                                    isPrint = false;

                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                HandleException(ex);
            }
            finally
            {
                InitializeGraphics();
                _helperDevice.ActiveView.SetView(pos, target, up, width, height);
                RebuildHilites();
                RefreshScreen();
            }
        }

        private void SetModel(DrawingModel model)
        {
            _model = model;
            InitializeGraphics();
        }
        /// <summary>
        /// Picks a pixel anchor for a text label. It first tries the bounding-box centre moved 400
        /// drawing units left and keeps it if it lies inside the entity's outline by the even-odd
        /// test. Otherwise it takes the non-zero vertex nearest the top left of a grid built from
        /// the sorted coordinates and moves 300 units right and 300 down, falling back to the first
        /// vertex. An entity without points gives (0,0), which callers treat as no label.
        /// </summary>
        private System.Drawing.Point GetEntityTextPoint(string hexhandle, LayoutHelperDevice device)
        {
            Point3d point;
            Point3d newPoint;
            Point3d[] points = _model.GetObjectPoints(hexhandle);
            if (points == null)
            {
                return new System.Drawing.Point(0, 0);
            }
            else
            {
                // The unsorted copies keep vertex order for the polygon test; the sorted copies
                // give minimum, maximum and grid indices. X is ascending and Y descending, so
                // index 0 means leftmost X and topmost Y.
                double[] XpointArr = new double[points.Length];
                double[] YpointArr = new double[points.Length];
                double[] XpointArrSorted = new double[points.Length];
                double[] YpointArrSorted = new double[points.Length];
                double xOffset = 400;
                int c2 = 0;
                foreach (Point3d p2 in points)
                {
                    XpointArr[c2] = p2.X;
                    YpointArr[c2] = p2.Y;
                    XpointArrSorted[c2] = p2.X;
                    YpointArrSorted[c2] = p2.Y;
                    c2++;
                }
                Array.Sort(XpointArrSorted);
                Array.Sort(YpointArrSorted);
                Array.Reverse(YpointArrSorted);
                // Box midpoint minus 400 in X: X from 0 to 1000 and Y from 0 to 600 give
                // (100,300). With Y sorted descending the formula still gives the midpoint, since
                // half the negative span is added to the maximum.
                newPoint = new Point3d(((XpointArrSorted[XpointArrSorted.Length - 1] - XpointArrSorted[0]) / 2) + XpointArrSorted[0] - xOffset, 
                    ((YpointArrSorted[YpointArrSorted.Length - 1] - YpointArrSorted[0]) / 2) + YpointArrSorted[0], 0);

                if(pointInPolygon(points.Length, XpointArr, YpointArr, newPoint.X, newPoint.Y))
                {
                    return ViewHelper.WorldToView(newPoint, device); 
                }

                // One row per Y rank and one column per X rank; every cell starts as the origin
                // point, which GetTopLeftPoint treats as empty.
                Point3d[,] matxPointsArr = new Point3d[YpointArrSorted.Length, XpointArrSorted.Length];
                for(int j = 0; j < YpointArrSorted.Length; j++)
                {
                    for(int k = 0; k < XpointArrSorted.Length; k++)
                    {
                        matxPointsArr[j, k] = new Point3d();
                    }
                }
                try
                {
                    foreach (Point3d p in points)
                    {
                        int p1Index;
                        int p2Index;
                        // IndexOf returns the first equal value, so vertices sharing an X or a Y
                        // share a column or row and can overwrite each other's cell.
                        p1Index = this.IndexOf(XpointArrSorted, p.X);
                        p2Index = this.IndexOf(YpointArrSorted, p.Y);
                        
                        matxPointsArr[p2Index, p1Index] = p;
                    }
                    point = this.GetTopLeftPoint(matxPointsArr);
                    double offSet = 300;

                    newPoint = new Point3d(point.X + offSet, point.Y - offSet, point.Z);
                }
                catch (NullReferenceException)
                {
                    // Reached when a coordinate is not found or no cell qualifies; both helpers
                    // signal that with NullReferenceException.
                    newPoint = points[0];
                }
                return ViewHelper.WorldToView(newPoint, device);
            }
        }

        /// <summary>
        /// Even-odd ray test: for each edge from vertex j to vertex i that straddles the line y =
        /// pY, the crossing X is interpolated, and the result flips for each crossing left of pX.
        /// Example: square (0,0),(10,0),(10,10),(0,10) with point (5,5) crosses only the left edge
        /// at X 0, giving true. Using &lt; at one end and &gt;= at the other counts a vertex on the
        /// line once and keeps the divisor non-zero.
        /// </summary>
        bool pointInPolygon(int polySides, double[] polyX, double[] polyY, double pX, double pY)
        {
            int i;
            int j = polySides - 1;
            bool oddNodes = false;
            for (i = 0; i < polySides; i++)
            {
                if (((polyY[i] < pY) && (polyY[j] >= pY)) || ((polyY[j] < pY) && (polyY[i] >= pY)))
                {
                    if (polyX[i] + (pY - polyY[i]) / (polyY[j] - polyY[i]) * (polyX[j] - polyX[i]) < pX)
                    {
                        oddNodes = !oddNodes;
                    }
                }
                j = i;
            }

            return oddNodes;
         
        }

        /// <summary>
        /// Walks the grid in growing L-shaped bands from cell [0,0], the highest Y and lowest X:
        /// for band a it checks column a and row a from the diagonal back to index 0 and returns
        /// the first cell whose X and Y are both non-zero. Throws NullReferenceException when no
        /// cell qualifies, which GetEntityTextPoint catches.
        /// </summary>
        Point3d GetTopLeftPoint(Point3d[,] pointMatrix)
        {
            for (int a = 0; a < pointMatrix.Length; a++)
            {
                for (int s = a; s > -1; s--)
                {
                    if (pointMatrix[s, a].X != 0 && pointMatrix[s, a].Y != 0)
                        return pointMatrix[s, a];

                    if (pointMatrix[a, s].X != 0 && pointMatrix[a, s].Y != 0)
                        return pointMatrix[a, s];
                }
            }
            throw new NullReferenceException("Cant find any points in the array");
        }
        /// <summary>
        /// Linear search by exact equality; throws NullReferenceException instead of returning -1
        /// when the value is absent, matching the catch in GetEntityTextPoint.
        /// </summary>
        int IndexOf(double[] array, double value)
        {
            int retVal = 0;
            foreach (double d in array)
            {
                if (d == value)
                {
                    return retVal;
                }
                retVal++;
            }
            throw new NullReferenceException("Value not found in array");
        }
        /// <summary>
        /// Sizes label text by projecting a vertical segment fontSize world units long onto the
        /// device and taking its pixel height; zero height returns null and the label is skipped.
        /// Screen fonts use the full height and print fonts a seventh, and lineSpace becomes 1.4
        /// times the height in both cases. Example: 200 units projecting to 35 pixels give a 35
        /// point screen font, a 5 point print font and 49 pixel spacing.
        /// </summary>
        private Font GetEntityTextFont(LayoutHelperDevice device)
        {
            Point3d point1 = new Point3d(0, 0, 0);
            Point3d point2 = new Point3d(0, fontSize, 0);
            Point3d[] points = new Point3d[] { point1, point2 };
            System.Drawing.Point[] pixels = ViewHelper.WorldToView(points, device);
            double pixelHeight = Math.Abs(pixels[points.Length - 1].Y - pixels[0].Y);
            if (pixelHeight == 0)
            {
                return null;
            }
            else
            {
                FontFamily fontFamily = new FontFamily("Times New Roman");
                
                if(isPrint)
                {
                    this.lineSpace = pixelHeight * 1.4;
                    return new Font(fontFamily, (float)(pixelHeight / 7));
                }
                else
                {
                    this.lineSpace = pixelHeight * 1.4;
                    return new Font(fontFamily, (float)pixelHeight);
                }
            }
        }

        /// <summary>
        /// Projects the entity's world points into pixels of the given device; the overload below
        /// first applies a transformation to the points, for parts of transformed composites.
        /// </summary>
        private System.Drawing.Point[] GetEntityViewPoints(string hexhandle, LayoutHelperDevice device)
        {
            return ViewHelper.WorldToView(_model.GetObjectPoints(hexhandle), device);
        }

        private System.Drawing.Point[] GetEntityViewPoints(string hexhandle, LayoutHelperDevice device, Matrix3d transformation)
        {
            return ViewHelper.WorldToView(_model.GetObjectPointsTransformedBy(hexhandle, transformation), device);
        }

        /// <summary>
        /// Rebuilds the screen device from scratch. Previous Graphics, HDC and device are released
        /// first; then a WinGDI device is bound to this control's window and HDC, given double
        /// buffering and the other options it reports supporting, attached to the model's active
        /// layout, given plot styles, the control's background and the dark palette, and sized to
        /// the control. With no model, hilites and legends are cleared instead.
        /// </summary>
        public void InitializeGraphics()
        {
            ResetGraphics();

            if (_model != null)
            {
                _graphics = Graphics.FromHwnd(Handle);

                using (GsModule gsModule = (GsModule)SystemObjects.DynamicLinker.LoadModule("WinGDI.txv", false, true))
                {
                    using (Device device = gsModule.CreateDevice())
                    {
                        using (Dictionary properties = device.Properties)
                        {
                            if (properties.Contains("WindowHWND"))
                            {
                                properties.AtPut("WindowHWND", new RxVariant((Int32)this.Handle));
                            }
                            if (properties.Contains("WindowHDC"))
                            {
                                // The HDC from GetHdc stays held for the control's lifetime and is
                                // used by PaintHandler. ResetGraphics releases it before disposing
                                // _graphics.
                                _graphicsHdc = _graphics.GetHdc();
                                properties.AtPut("WindowHDC", new RxVariant((Int32)_graphicsHdc));
                            }
                            if (properties.Contains("DoubleBufferEnabled"))
                            {
                                properties.AtPut("DoubleBufferEnabled", new RxVariant(true));
                            }
                            if (properties.Contains("EnableSoftwareHLR"))
                            {
                                properties.AtPut("EnableSoftwareHLR", new RxVariant(true));
                            }
                            if (properties.Contains("DiscardBackFaces"))
                            {
                                properties.AtPut("DiscardBackFaces", new RxVariant(true));
                            }
                        }

                        ContextForDbDatabase ctx = new ContextForDbDatabase(_model.Database);
                        ctx.UseGsModel = true;

                        this._helperDevice = LayoutHelperDevice.SetupActiveLayoutViews(device, ctx);

                        Aux.preparePlotstyles(_model.Database, ctx);

                        _helperDevice.BackgroundColor = this.BackColor;
                        _helperDevice.SetLogicalPalette(Device.DarkPalette);

                        // SetSize also rebuilds hilites and refreshes, so the new device shows
                        // overlays in the right place straight away.
                        SetSize();
                    }
                }
            }
            else
            {
                ClearHilites();
                ClearCadLegends();
            }
            RefreshScreen();
        }

        /// <summary>
        /// Layout event handler that rebuilds the device for the database's current state by
        /// calling InitializeGraphics.
        /// </summary>
        private void ReinitGraphDevice(object sender, Teigha.DatabaseServices.LayoutEventArgs e)
        {
            InitializeGraphics();
        }

        /// <summary>
        /// Errors are passed on only when ReportError has subscribers; otherwise they are dropped.
        /// </summary>
        private void HandleException(System.Exception ex)
        {
            if (ReportError != null)
            {
                ReportError(this, new ReportErrorEventArgs(ex));
            }
        }

        /// <summary>
        /// Sizes the device to the client area: Bounds moved by minus Location starts at 0,0, so
        /// bounds (10,20,800,600) become (0,0,800,600). Hilites are reprojected because pixel
        /// positions depend on the viewport size.
        /// </summary>
        private void SetSize()
        {
            if (_helperDevice != null)
            {
                System.Drawing.Rectangle offsetRectangle = Bounds;
                offsetRectangle.Offset(-Location.X, -Location.Y);
                _helperDevice.OnSize(offsetRectangle);
                RebuildHilites();
                RefreshScreen();
            }
        }

        /// <summary>
        /// Updates the device first and then draws hilites through a fresh Graphics for the window,
        /// so overlays end up above the drawing.
        /// </summary>
        private void Render()
        {
            if (_helperDevice != null)
            {
                _helperDevice.Update();
                using (Graphics graphics2D = Graphics.FromHwnd(Handle))
                {
                    RenderHilites(graphics2D);
                }
            }
        }

        /// <summary>
        /// Overlays are drawn only while the current layout is named "Model"; in any other layout
        /// nothing is drawn here.
        /// </summary>
        private void RenderHilites(Graphics graphics)
        {
            if (_model.CurrentLayoutName != "Model")
            {
                return;
            }

            foreach (Hilite hilite in _hilites)
            {
                hilite.Render(graphics);
            }
        }

        /// <summary>
        /// Releases the held HDC before disposing its Graphics, then disposes the device. Every
        /// field is nulled or zeroed, so repeated calls do nothing more.
        /// </summary>
        private void ResetGraphics()
        {
            if (_graphics != null)
            {
                if (_graphicsHdc != IntPtr.Zero)
                {
                    _graphics.ReleaseHdc(_graphicsHdc);
                    _graphicsHdc = IntPtr.Zero;
                }
                _graphics.Dispose();
                _graphics = null;
            }

            if (_helperDevice != null)
            {
                _helperDevice.Dispose();
                _helperDevice = null;
            }
        }

        /// <summary>
        /// Reprojects every hilite against the given device: the screen device normally, the print
        /// device while a page is printed.
        /// </summary>
        private void RebuildHilites(LayoutHelperDevice device)
        {
            if (_hilites.Count > 0)
            {
                foreach (Hilite hilite in _hilites)
                {
                    RebuildHilite(device, hilite);
                }
            }
        }

        /// <summary>
        /// Line hilites get freshly projected points, using their stored transformation if any;
        /// text hilites get a new font, spacing and anchor but keep the old ones when the font is
        /// null or the anchor has a zero coordinate; composites recurse into their parts. Hilites
        /// of any other type are left as they are.
        /// </summary>
        private void RebuildHilite(LayoutHelperDevice device, Hilite hilite)
        {
            if (hilite is HiliteLine)
            {
                HiliteLine line = (HiliteLine)hilite;
                if (line.Transformation.HasValue)
                {
                    line.Points = GetEntityViewPoints(line.Handle, device, line.Transformation.Value);
                }
                else
                {
                    line.Points = GetEntityViewPoints(line.Handle, device);
                }
            }
            else if (hilite is HiliteText)
            {
                HiliteText text = (HiliteText)hilite;
                Font font = GetEntityTextFont(device);
                System.Drawing.Point point = GetEntityTextPoint(text.Handle, device);
                if (font != null && point.X != 0 && point.Y != 0)
                {
                    text.Font = font;
                    text.LineSpace = this.lineSpace;
                    text.Point = point;
                }
            }
            else if (hilite is HiliteComposite)
            {
                foreach (Hilite sub in ((HiliteComposite)hilite).Components)
                {
                    RebuildHilite(device, sub);
                }
            }
        }

        private void RebuildHilites()
        {
            RebuildHilites(_helperDevice);
        }

        /// <summary>
        /// Moves the camera by a pixel offset: the negated offset is converted from screen space
        /// into view space through the inverse of screen times projection matrix and applied as a
        /// dolly.
        /// </summary>
        private void Dolly(GsView pView, Int32 x, Int32 y)
        {
            Vector3d vec = new Vector3d(-x, -y, 0.0);
            vec = vec.TransformBy((pView.ScreenMatrix * pView.ProjectionMatrix).Inverse());
            pView.Dolly(vec);
        }

        /// <summary>
        /// Zooms about a given pixel instead of the view centre: the camera position is projected
        /// to device pixels, the view is dollied by the offset to (x,y), zoomed, and dollied back
        /// by the same pixel offset. Example: centre (400,300) and cursor (500,300) give an offset
        /// of 100 pixels in X.
        /// </summary>
        public void Recenter(int x, int y, double zoom)
        {
            if (_helperDevice != null)
            {
                using (GsView aView = _helperDevice.ActiveView)
                {
                    Point3d position = aView.Position;
                    position = position.TransformBy(aView.WorldToDeviceMatrix);
                    int PositionX = (int)position.X;
                    int PositionY = (int)position.Y;
                    PositionX = x - PositionX;
                    PositionY = y - PositionY;
                    this.Dolly(aView, -PositionX, -PositionY);
                    aView.Zoom(zoom);
                    this.Dolly(aView, PositionX, PositionY);
                    this.RebuildHilites();
                    this.RefreshScreen();
                }
            }
        }

        #region Window Event Handlers

        /// <summary>
        /// Repaints only the invalidated rectangle: the held HDC's state is saved, clipped to
        /// e.ClipRectangle, updated by the device and restored so the clip does not persist.
        /// Hilites are then drawn through e.Graphics over the fresh drawing, and exceptions go to
        /// ReportError instead of propagating.
        /// </summary>
        private void PaintHandler(object sender, PaintEventArgs e)
        {
            try
            {
                if (_helperDevice != null)
                {
                    int saveId = SaveDC(_graphicsHdc);

                    if (saveId != 0)
                    {
                        IntersectClipRect(_graphicsHdc, e.ClipRectangle.Left, e.ClipRectangle.Top, e.ClipRectangle.Right, e.ClipRectangle.Bottom);
                    }

                    _helperDevice.Update();

                    if (saveId != 0)
                    {
                        RestoreDC(_graphicsHdc, saveId);
                    }

                    RenderHilites(e.Graphics);
                }
            }
            catch (System.Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Keeps the device size in step with the control; errors are reported the same way as in
        /// painting.
        /// </summary>
        private void ResizeHandler(object sender, EventArgs e)
        {
            try
            {
                SetSize();
            }
            catch (System.Exception ex)
            {
                HandleException(ex);
            }
        }

        #endregion

        #region Printing Support

        /// <summary>
        /// Set by BeginPrint for each print job and read by PrintPage.
        /// </summary>
        private PrintAction CadPrintAction { get; set; }

        #endregion

        #region Disposables

        /// <summary>
        /// Besides the designer components, disposes all hilites and releases HDC, Graphics and
        /// device; legends are child controls and go with the base class's disposal of the controls
        /// it contains.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                //GEN-BEGIN:key2
                if (components != null)
                {
                    components.Dispose();
                }
                //GEN-END:key2
                ClearHilites();
                ResetGraphics();
            }
            base.Dispose(disposing);
        }
        #endregion

        //GEN-BEGIN:key3
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DrawingRenderer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DrawingRenderer";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.PaintHandler);
            this.Resize += new System.EventHandler(this.ResizeHandler);
            this.ResumeLayout(false);

        }
        //GEN-END:key3
    }
}
