using System;
using System.Drawing;
using System.Windows.Forms;

namespace GaldeVik
{
    /// <summary>
    /// Selection with the left mouse button: a drag draws a frame and selects the box, a click
    /// (a box of at most _minSelectRectPixelSide pixels a side) picks at the point. Shift or Ctrl
    /// adds to the selection.
    /// </summary>
    internal class SelectionMouseRout : MouseRout
    {
        public event EventHandler<SelectionEventArg> Select;

        public SelectionMouseRout(DrawingRenderer renderer)
            : base(renderer)
        {
        }

        private bool Selecting { get; set; }

        private Point StartPosition { get; set; }

        private Rectangle Frame { get; set; }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && !Selecting)
            {
                TakeCapture();
                Selecting = true;
                StartPosition = e.Location;
                Frame = Rectangle.Empty;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (Selecting)
            {
                DrawFrame();
                Frame = Renderer.RectangleToScreen(ToRectangle(StartPosition, e.Location));
                DrawFrame();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!Selecting)
            {
                return;
            }
            DrawFrame();
            Frame = Rectangle.Empty;
            Selecting = false;
            ReleaseCapture();

            Rectangle box = ToRectangle(StartPosition, e.Location);
            bool isPickSelection = box.Width <= _minSelectRectPixelSide || box.Height <= _minSelectRectPixelSide;
            if (isPickSelection)
            {
                // A click picks within a few pixels around the point.
                box = Rectangle.FromLTRB(e.X - 2, e.Y - 2, e.X + 2, e.Y + 2);
            }
            if (Select != null)
            {
                double minX, minY, maxX, maxY;
                // The world box goes from its lower left to its upper right corner; pixel rows
                // grow downwards, so the lower left is the pixel box's bottom left.
                Renderer.ViewToWorld(box.Left, box.Bottom, out minX, out minY);
                Renderer.ViewToWorld(box.Right, box.Top, out maxX, out maxY);
                bool addToSelection = (Control.ModifierKeys & (Keys.Shift | Keys.Control)) != Keys.None;
                Select(this, new SelectionEventArg(minX, minY, maxX, maxY, box.Left, box.Top, box.Right, box.Bottom,
                    isPickSelection, addToSelection));
            }
        }

        private void DrawFrame()
        {
            if (!Frame.IsEmpty)
            {
                ControlPaint.DrawReversibleFrame(Frame, Renderer.BackColor, FrameStyle.Dashed);
            }
        }

        private static Rectangle ToRectangle(Point a, Point b)
        {
            return Rectangle.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
        }
    }
}
