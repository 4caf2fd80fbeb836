using System;
using System.Drawing;
using Teigha.Geometry;
using Teigha.GraphicsSystem;

namespace HowToHatch
{
    /// <summary>
    /// Converts between world coordinates of the drawing and pixels of a device, through the
    /// device's active view: a plan view whose field (FieldWidth x FieldHeight, centred on the
    /// view's target) fills the device's rectangle, with pixel Y growing downwards.
    /// </summary>
    public static class ViewHelper
    {
        public static Point WorldToView(Point3d point, LayoutHelperDevice device)
        {
            View view = device.ActiveView;
            Rectangle size = device.Size;
            double left = view.Target.X - view.FieldWidth / 2.0;
            double top = view.Target.Y + view.FieldHeight / 2.0;
            double x = size.Left + (point.X - left) * size.Width / view.FieldWidth;
            double y = size.Top + (top - point.Y) * size.Height / view.FieldHeight;
            return new Point((int)Math.Round(x), (int)Math.Round(y));
        }

        /// <summary>No points give no pixels.</summary>
        public static Point[] WorldToView(Point3d[] points, LayoutHelperDevice device)
        {
            if (points == null)
            {
                return new Point[0];
            }
            Point[] pixels = new Point[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                pixels[i] = WorldToView(points[i], device);
            }
            return pixels;
        }

        public static Point3d ViewToWorld(Point pixel, LayoutHelperDevice device)
        {
            View view = device.ActiveView;
            Rectangle size = device.Size;
            double left = view.Target.X - view.FieldWidth / 2.0;
            double top = view.Target.Y + view.FieldHeight / 2.0;
            double x = size.Width == 0 ? left : left + (pixel.X - size.Left) * view.FieldWidth / size.Width;
            double y = size.Height == 0 ? top : top - (pixel.Y - size.Top) * view.FieldHeight / size.Height;
            return new Point3d(x, y, view.Target.Z);
        }
    }
}
