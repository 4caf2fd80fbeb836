// Stand-in for the Teigha CAD engine's geometry types (Teigha.Geometry): plain value types holding
// coordinates, with only the members that the project's files use. Matrix3d is the identity here,
// so transforms hand points and vectors back unchanged.
using System;

namespace Teigha.Geometry
{
    public struct Point2d
    {
        public double X { get; set; }
        public double Y { get; set; }
        public Point2d(double x, double y) { X = x; Y = y; }
    }

    public struct Point3d
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public static Point3d Origin { get { return new Point3d(0.0, 0.0, 0.0); } }
        public Point3d TransformBy(Matrix3d matrix) { return this; }
        public Vector3d GetAsVector() { return new Vector3d(X, Y, Z); }
        public static Point3d operator +(Point3d p, Vector3d v) { return new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z); }
        public static Point3d operator /(Point3d p, double d) { return new Point3d(p.X / d, p.Y / d, p.Z / d); }
        public static bool operator ==(Point3d a, Point3d b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
        public static bool operator !=(Point3d a, Point3d b) { return !(a == b); }
        public override bool Equals(object o) { return o is Point3d && (Point3d)o == this; }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode(); }
    }

    public struct Vector3d
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Vector3d TransformBy(Matrix3d matrix) { return this; }
    }

    public struct Matrix3d
    {
        /// <summary>
        /// The product ignores b and hands back the left operand, unlike Teigha, which multiplies
        /// the two matrices.
        /// </summary>
        public static Matrix3d operator *(Matrix3d a, Matrix3d b) { return a; }
        public Matrix3d Inverse() { return this; }
    }

    public class BoundBlock3d
    {
        private Point3d _min, _max;
        private bool _set;
        public BoundBlock3d Set(Point3d min, Point3d max) { _min = min; _max = max; _set = true; return this; }
        public BoundBlock3d Extend(Point3d p)
        {
            if (!_set) { return Set(p, p); }
            _min = new Point3d(Math.Min(_min.X, p.X), Math.Min(_min.Y, p.Y), Math.Min(_min.Z, p.Z));
            _max = new Point3d(Math.Max(_max.X, p.X), Math.Max(_max.Y, p.Y), Math.Max(_max.Z, p.Z));
            return this;
        }
        public Point3d GetMinimumPoint() { return _min; }
        public Point3d GetMaximumPoint() { return _max; }
        /// <summary>
        /// The box comes back untransformed, unlike Teigha, which applies the matrix to it.
        /// </summary>
        public BoundBlock3d TransformBy(Matrix3d matrix) { return this; }
    }
}
