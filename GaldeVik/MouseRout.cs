/*
 * Base class for mouse-driven interaction on a DrawingRenderer. Start subscribes private handlers
 * to the renderer's mouse events, and each handler forwards to a virtual On* method that
 * subclasses override. Stop releases any capture and unsubscribes. IsActive guards against
 * subscribing twice, and HasCapture mirrors the renderer's Capture so capture is only set or
 * cleared when needed. A double-click becomes a small pixel square around the cursor, whose
 * corners are mapped to world coordinates and raised through DoubleClick.
 */
using System;
using System.Windows.Forms;

namespace GaldeVik
{
    internal class MouseRout : IDisposable
    {
        /// <summary>
        /// A selection rectangle whose width or height in pixels is at or below this is treated as
        /// a pick rather than an area.
        /// </summary>
        protected const int _minSelectRectPixelSide = 4;

        public event EventHandler<SelectionEventArg> DoubleClick;

        public MouseRout(DrawingRenderer renderer)
        {
            this.Renderer = renderer;
        }

        /// <summary>
        /// The finalizer only calls Dispose(false) and leaves the renderer's event subscriptions
        /// alone.
        /// </summary>
        ~MouseRout()
        {
            this.Dispose(false);
        }

        public DrawingRenderer Renderer { get; private set; }
        
        public bool IsActive { get; private set; }

        public void Dispose()
        {
            // Subclass cleanup runs before unsubscribing. Nulling Renderer makes a second Dispose
            // skip the detach.
            this.Dispose(true);
            if (this.Renderer != null)
            {
                this.DetachFromMouseEvents();
                this.Renderer = null;
            }
            GC.SuppressFinalize(this);
        }

        public void Start()
        {
            if (!this.IsActive)
            {
                this.AttachToMouseEvents();
                this.IsActive = true;
            }
        }

        public void Stop()
        {
            if (this.IsActive)
            {
                // Capture is released before unsubscribing so the renderer is not left holding the
                // mouse.
                this.ReleaseCapture();
                this.DetachFromMouseEvents();
                this.IsActive = false;
            }
        }

        public bool HasCapture { get; private set; }

        protected void TakeCapture()
        {
            // Capture is taken only while active, and the HasCapture flag avoids setting Capture
            // again.
            if (this.IsActive && !this.HasCapture)
            {
                this.Renderer.Capture = true;
                this.HasCapture = true;
            }
        }

        protected void ReleaseCapture()
        {
            if (this.HasCapture)
            {
                this.Renderer.Capture = false;
                this.HasCapture = false;
            }
        }

        protected virtual void Dispose(bool disposing) { }

        protected virtual void OnMouseDown(MouseEventArgs e) { }

        protected virtual void OnMouseMove(MouseEventArgs e) { }

        protected virtual void OnMouseWheel(MouseEventArgs e) { }

        /// <summary>
        /// By default a double-click becomes a DoubleClick selection event; overriding without
        /// calling base suppresses that.
        /// </summary>
        protected virtual void OnMouseDoubleClick(MouseEventArgs e)
        {
            this.OnDoubleClick(e.X, e.Y);
        }

        protected virtual void OnMouseUp(MouseEventArgs e) { }

        /// <summary>
        /// Each wrapper catches any exception from the overridable handler and shows its message,
        /// so it does not propagate out of the renderer's event dispatch.
        /// </summary>
        private void MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                this.OnMouseDown(e);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        private void MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                this.OnMouseMove(e);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        private void MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                this.OnMouseUp(e);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        private void MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                this.OnMouseWheel(e);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        private void MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                this.OnMouseDoubleClick(e);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        private void AttachToMouseEvents()
        {
            this.Renderer.MouseDown += new MouseEventHandler(this.MouseDown);
            this.Renderer.MouseMove += new MouseEventHandler(this.MouseMove);
            this.Renderer.MouseUp += new MouseEventHandler(this.MouseUp);
            this.Renderer.MouseWheel += new MouseEventHandler(this.MouseWheel);
            this.Renderer.MouseDoubleClick += new MouseEventHandler(this.MouseDoubleClick);
        }

        private void DetachFromMouseEvents()
        {
            // Removing a newly created delegate works because delegates compare equal when they
            // share target and method.
            this.Renderer.MouseDown -= new MouseEventHandler(this.MouseDown);
            this.Renderer.MouseMove -= new MouseEventHandler(this.MouseMove);
            this.Renderer.MouseUp -= new MouseEventHandler(this.MouseUp);
            this.Renderer.MouseWheel -= new MouseEventHandler(this.MouseWheel);
            this.Renderer.MouseDoubleClick -= new MouseEventHandler(this.MouseDoubleClick);
        }

        private void OnDoubleClick(int x, int y)
        {
            // Nothing is computed when no one subscribes.
            if (this.DoubleClick != null)
            {
                int xMin = x;
                int yMin = y;
                int xMax = x;
                int yMax = y;

                // For example, a click at (100, 50) gives the pixel square (98, 48) to (102, 52).
                int delt = 2;
                
                xMin -= delt;
                yMin -= delt;
                xMax += delt;
                yMax += delt;

                double minX, minY;
                // Each corner is mapped on its own, so minX/minY are the world point of the
                // top-left pixel corner and are not re-sorted.
                this.Renderer.ViewToWorld(xMin, yMin, out minX, out minY);
                double maxX, maxY;
                this.Renderer.ViewToWorld(xMax, yMax, out maxX, out maxY);

                // With delt at 2 both sides are 4, which meets the threshold, so a double-click is
                // always reported as a pick.
                bool isPickSelection = Math.Abs(xMax - xMin) <= _minSelectRectPixelSide || 
                                       Math.Abs(yMax - yMin) <= _minSelectRectPixelSide;

                var e = new SelectionEventArg(minX, minY, maxX, maxY, xMin, yMin, xMax, yMax, 
                    isPickSelection, false);
                this.DoubleClick(this, e);
            }
        }
    }
}
