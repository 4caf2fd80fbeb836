/*
 * Converts Point3d arrays to System.Drawing points, dropping Z and truncating X and Y toward zero,
 * so 2.9 becomes 2 and -2.9 becomes -2; a null array gives an empty one.
 */
using Teigha.Geometry;

namespace GaldeVik
{
    class PointConverter
    {
        static public System.Drawing.Point[] ToGraphicPoints( Point3d[] srcPoints )
        {
            int total = srcPoints != null ? srcPoints.Length : 0;
            System.Drawing.Point[] ret = new System.Drawing.Point[total];
            for ( int i = 0; i < total; i++ )
            {
                ret[i].X = (int)srcPoints[i].X;
                ret[i].Y = (int)srcPoints[i].Y;
            }
            return ret;
        }
    }
}
