using System;
using System.Collections.Generic;
using System.Drawing;
using Teigha.Geometry;

namespace GaldeVik
{
    /// <summary>
    /// A highlight drawn over the drawing for one CAD object (its hex handle), in view pixels. The
    /// renderer rebuilds the pixel positions when the view changes. A hilite owns the pen and brush
    /// it is handed and disposes them.
    /// </summary>
    public abstract class Hilite : IDisposable
    {
        protected Hilite(string handle)
        {
            Handle = handle;
        }

        public string Handle { get; private set; }

        /// <summary>Set for a part of a block: the block's transformation applied to the part's points.</summary>
        public Matrix3d? Transformation { get; set; }

        public abstract void Render(Graphics graphics);

        public virtual void Dispose() { }
    }

    /// <summary>An outline through the object's points, drawn with the pen.</summary>
    public class HiliteLine : Hilite
    {
        public HiliteLine(string handle, Point[] points, Pen pen)
            : base(handle)
        {
            Points = points;
            Pen = pen;
        }

        public Point[] Points { get; set; }

        public Pen Pen { get; private set; }

        public override void Render(Graphics graphics)
        {
            if (Pen != null && Points != null && Points.Length > 1)
            {
                graphics.DrawLines(Pen, Points);
            }
        }

        public override void Dispose()
        {
            if (Pen != null)
            {
                Pen.Dispose();
            }
        }
    }

    /// <summary>An area: the polygon of the object's points filled with the brush, then outlined with the pen.</summary>
    public class HiliteAreal : HiliteLine
    {
        public HiliteAreal(string handle, Point[] points, Pen pen, Brush brush)
            : base(handle, points, pen)
        {
            Brush = brush;
        }

        public Brush Brush { get; private set; }

        public override void Render(Graphics graphics)
        {
            if (Points == null || Points.Length < 2)
            {
                return;
            }
            if (Brush != null && Points.Length > 2)
            {
                graphics.FillPolygon(Brush, Points);
            }
            if (Pen != null)
            {
                graphics.DrawPolygon(Pen, Points);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            if (Brush != null)
            {
                Brush.Dispose();
            }
        }
    }

    /// <summary>
    /// A text at the object's text point. Several texts of one object are told apart by their
    /// sorting: each stands Sorting lines (LineSpace pixels each) below the point.
    /// </summary>
    public class HiliteText : Hilite
    {
        public HiliteText(string handle, Point point, int sorting, Font font, Brush brush, string text, double lineSpace)
            : base(handle)
        {
            Point = point;
            Sorting = sorting;
            Font = font;
            Brush = brush;
            Text = text;
            LineSpace = lineSpace;
        }

        public Point Point { get; set; }
        public int Sorting { get; private set; }
        public Font Font { get; set; }
        public Brush Brush { get; private set; }
        public string Text { get; private set; }
        public double LineSpace { get; set; }

        public override void Render(Graphics graphics)
        {
            if (Font != null && Brush != null && !string.IsNullOrEmpty(Text))
            {
                graphics.DrawString(Text, Font, Brush, Point.X, (float)(Point.Y + Sorting * LineSpace));
            }
        }

        public override void Dispose()
        {
            if (Brush != null)
            {
                Brush.Dispose();
            }
        }
    }

    /// <summary>The hilites of the parts of a block, drawn and disposed together.</summary>
    public class HiliteComposite : Hilite
    {
        public HiliteComposite(string handle)
            : base(handle)
        {
            Components = new List<Hilite>();
        }

        public List<Hilite> Components { get; private set; }

        public override void Render(Graphics graphics)
        {
            foreach (Hilite component in Components)
            {
                component.Render(graphics);
            }
        }

        public override void Dispose()
        {
            foreach (Hilite component in Components)
            {
                component.Dispose();
            }
        }
    }
}
