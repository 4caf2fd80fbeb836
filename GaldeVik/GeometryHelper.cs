using System;
using Teigha.Geometry;

namespace GaldeVik
{
    /// <summary>
    /// Plane geometry of entity points (X and Y; Z is ignored): areas, lengths and the tests
    /// against a box (min = lower left, max = upper right corner, taken as given) or a polygon.
    /// No points give 0 and false.
    /// </summary>
    internal static class GeometryHelper
    {
        /// <summary>The area of the polygon through the points, closed back to the first one.</summary>
        public static double Area(Point3d[] points)
        {
            if (points == null || points.Length < 3)
                return 0.0;
            double sum = 0.0;
            for (int i = 0; i < points.Length; i++)
            {
                Point3d a = points[i];
                Point3d b = points[(i + 1) % points.Length];
                sum += a.X * b.Y - b.X * a.Y;
            }
            return Math.Abs(sum) / 2.0;
        }

        /// <summary>The length around the polygon, the closing edge included.</summary>
        public static double Perimeter(Point3d[] points)
        {
            if (points == null || points.Length < 2)
                return 0.0;
            return Length(points) + Distance(points[points.Length - 1], points[0]);
        }

        /// <summary>The length along the points, from the first to the last.</summary>
        public static double Length(Point3d[] points)
        {
            double length = 0.0;
            if (points == null)
                return length;
            for (int i = 1; i < points.Length; i++)
                length += Distance(points[i - 1], points[i]);
            return length;
        }

        public static bool IsInsideExtents(Point3d point, Point3d minPoint, Point3d maxPoint)
        {
            return point.X >= minPoint.X && point.X <= maxPoint.X && point.Y >= minPoint.Y && point.Y <= maxPoint.Y;
        }

        /// <summary>True when every point lies in the box.</summary>
        public static bool IsInsideExtents(Point3d[] points, Point3d minPoint, Point3d maxPoint)
        {
            if (points == null || points.Length == 0)
                return false;
            foreach (Point3d point in points)
            {
                if (!IsInsideExtents(point, minPoint, maxPoint))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True when the point lies in the polygon: first within the polygon's extents, then by
        /// counting the polygon's edges that a ray from the point crosses.
        /// </summary>
        public static bool IsInside(Point3d point, Point3d[] polygon, Point3d minExtent, Point3d maxExtent)
        {
            if (polygon == null || polygon.Length < 3 || !IsInsideExtents(point, minExtent, maxExtent))
                return false;
            bool inside = false;
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
            {
                Point3d a = polygon[i];
                Point3d b = polygon[j];
                if ((a.Y > point.Y) != (b.Y > point.Y) &&
                    point.X < (b.X - a.X) * (point.Y - a.Y) / (b.Y - a.Y) + a.X)
                    inside = !inside;
            }
            return inside;
        }

        /// <summary>True when the line through the points has a point in the box or crosses one of its sides.</summary>
        public static bool TouchExtents(Point3d[] points, Point3d minPoint, Point3d maxPoint)
        {
            if (points == null || points.Length == 0)
                return false;
            foreach (Point3d point in points)
            {
                if (IsInsideExtents(point, minPoint, maxPoint))
                    return true;
            }
            Point3d[] corners =
            {
                new Point3d(minPoint.X, minPoint.Y, 0), new Point3d(maxPoint.X, minPoint.Y, 0),
                new Point3d(maxPoint.X, maxPoint.Y, 0), new Point3d(minPoint.X, maxPoint.Y, 0)
            };
            for (int i = 1; i < points.Length; i++)
            {
                for (int c = 0; c < 4; c++)
                {
                    if (SegmentsCross(points[i - 1], points[i], corners[c], corners[(c + 1) % 4]))
                        return true;
                }
            }
            return false;
        }

        private static double Distance(Point3d a, Point3d b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        private static bool SegmentsCross(Point3d p1, Point3d p2, Point3d q1, Point3d q2)
        {
            double d1 = Cross(q1, q2, p1), d2 = Cross(q1, q2, p2);
            double d3 = Cross(p1, p2, q1), d4 = Cross(p1, p2, q2);
            if (d1 == 0 && d2 == 0)
            {
                // On one line: they cross when their spans overlap.
                return Math.Max(Math.Min(p1.X, p2.X), Math.Min(q1.X, q2.X)) <= Math.Min(Math.Max(p1.X, p2.X), Math.Max(q1.X, q2.X)) &&
                       Math.Max(Math.Min(p1.Y, p2.Y), Math.Min(q1.Y, q2.Y)) <= Math.Min(Math.Max(p1.Y, p2.Y), Math.Max(q1.Y, q2.Y));
            }
            return ((d1 > 0) != (d2 > 0) || d1 == 0 || d2 == 0) && ((d3 > 0) != (d4 > 0) || d3 == 0 || d4 == 0);
        }

        private static double Cross(Point3d a, Point3d b, Point3d p)
        {
            return (b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X);
        }
    }
}
