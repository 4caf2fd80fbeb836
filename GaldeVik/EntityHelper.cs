/*
 * Static helpers that read geometry, text, block names, attributes and a shape category from
 * Teigha drawing objects. The DBObject overloads switch on the runtime class name and either hand
 * off to the typed GetPoints overloads or read a single property. Classes they don't list yield
 * null, or GraphicType.None. GetPointsTransformedBy chains GetPoints with TranformPoints.
 * IsVisible and GetAttributes open related database objects for read as they go.
 */
using System.Collections.Generic;
using System.Linq;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace GaldeVik
{
    class EntityHelper
    {
        /// <summary>
        /// Copies each vertex of the lightweight polyline in index order into an array of length
        /// NumberOfVertices, so zero vertices give an empty array.
        /// </summary>
        public static Point3d[]
        GetPoints(Polyline pline)
        {
            int n = pline.NumberOfVertices;
            Point3d[] points = new Point3d[n];
            for (int i = 0; i < n; ++i)
            {
                points[i] = pline.GetPoint3dAt(i);
            }
            return points;
        }

        /// <summary>
        /// A line contributes exactly its two endpoints, start first.
        /// </summary>
        public static Point3d[]
        GetPoints(Line line)
        {
            return
                new Point3d[] { line.StartPoint, line.EndPoint };
        }

        /// <summary>
        /// Reads the multiline's vertices by index, giving an empty array when it has none.
        /// </summary>
        public static Point3d[]
        GetPoints(Mline mline)
        {
            int n = mline.NumberOfVertices;
            Point3d[] points = new Point3d[n];
            for (int i = 0; i < n; ++i)
            {
                points[i] = mline.VertexAt(i);
            }
            return points;
        }

        /// <summary>
        /// Returns the two points the construction line reports as StartPoint and EndPoint, in that
        /// order.
        /// </summary>
        public static Point3d[]
        GetPoints(Xline xline)
        {
            return
                 new Point3d[] { xline.StartPoint, xline.EndPoint };
        }

        /// <summary>
        /// Vertices of a 2D polyline are separate database objects: enumerating the polyline yields
        /// their ObjectIds, and each one is opened for read.
        /// </summary>
        public static Point3d[]
        GetPoints(Polyline2d pline)
        {
            List<Point3d> points = new List<Point3d>();
            foreach (ObjectId c_obj in pline)
            {
                Vertex2d v = c_obj.GetObject(OpenMode.ForRead) as Vertex2d;
                // Child objects that are not Vertex2d are skipped, so the result can be shorter
                // than the number of enumerated ids.
                if (v != null)
                    points.Add(v.Position);
            }
            return points.ToArray();
        }

        /// <summary>
        /// Same approach as the Polyline2d overload, but it keeps only PolylineVertex3d children.
        /// </summary>
        public static Point3d[]
        GetPoints(Polyline3d pline)
        {
            List<Point3d> points = new List<Point3d>();
            foreach (ObjectId c_obj in pline)
            {
                PolylineVertex3d v = c_obj.GetObject(OpenMode.ForRead) as PolylineVertex3d;
                if (v != null)
                    points.Add(v.Position);
            }
            return points.ToArray();
        }

        /// <summary>
        /// Dispatches on the RX class name rather than the .NET type, and each case casts with as
        /// to the matching wrapper. Curves return all their vertices, while text and block
        /// insertions return one insertion point. Any other class, such as AcDbPoint, leaves points
        /// null, so callers must check for null.
        /// </summary>
        public static Point3d[]
        GetPoints(DBObject obj)
        {
            Point3d[] points = null;
            switch (obj.GetRXClass().Name)
            {
                case "AcDbPolyline":
                    points = GetPoints(obj as Polyline);
                    break;
                case "AcDbMline":
                    points = GetPoints(obj as Mline);
                    break;
                case "AcDbLine":
                    points = GetPoints(obj as Line);
                    break;
                case "AcDbXline":
                    points = GetPoints(obj as Xline);
                    break;
                case "AcDb2dPolyline":
                    points = GetPoints(obj as Polyline2d);
                    break;
                case "AcDb3dPolyline":
                    points = GetPoints(obj as Polyline3d);
                    break;
                case "AcDbText":
                    points = new Point3d[] { (obj as DBText).Position };
                    break;
                case "AcDbMText":
                    points = new Point3d[] { (obj as MText).Location };
                    break;
                case "AcDbMInsertBlock":
                    points = new Point3d[] { (obj as MInsertBlock).Position };
                    break;
                case "AcDbBlockReference":
                    points = new Point3d[] { (obj as BlockReference).Position };
                    break;
            }
            return points;
        }

        /// <summary>
        /// Returns null for anything other than single-line or multi-line text. Single-line text
        /// gives a one-element list. Multi-line text is split by ExplodeFragments, whose callback
        /// appends each fragment's text to the captured list and returns Continue so every fragment
        /// is visited.
        /// </summary>
        public static IList<string> GetTexts(DBObject obj)
        {
            List<string> texts = null;
            string rxName = obj.GetRXClass().Name;
            switch (rxName)
            {
                case "AcDbText":
                     DBText dbtext = (DBText)obj;
                     texts = new List<string>();
                     texts.Add(dbtext.TextString);
                     break;
                case "AcDbMText":
                     MText mtext = (MText)obj;
                     texts = new List<string>();
                     mtext.ExplodeFragments(new MTextFragmentCallback((f, d) =>
                     {
                         texts.Add(f.Text);
                         return MTextFragmentCallbackStatus.Continue;
                     }));
                     break;
            }
            return texts;
        }

        /// <summary>
        /// Only block references and multi-inserts yield a name; every other class returns null.
        /// </summary>
        public static string
        GetName(DBObject obj)
        {
            switch (obj.GetRXClass().Name)
            {
                case "AcDbBlockReference":
                    return (obj as BlockReference).Name;
                case "AcDbMInsertBlock":
                    return (obj as MInsertBlock).Name;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Overwrites each element in place with its transformed point, so the caller's own array
        /// changes; an empty array is left as is.
        /// </summary>
        public static void
        TranformPoints(Point3d[] points, Matrix3d matrix)
        {
            for (int i = points.Length, c = 0; c < i; c++)
            {
                points[c] = points[c].TransformBy(matrix);
            }
        }

        /// <summary>
        /// GetPoints builds a new array of Point3d values, so transforming it does not move the
        /// entity. A null result from an unsupported class is returned untransformed.
        /// </summary>
        public static Point3d[]
        GetPointsTransformedBy(DBObject obj, Matrix3d matrix)
        {
            Point3d[] points = GetPoints(obj);
            if (points != null)
                TranformPoints(points, matrix);
            return points;
        }

        /// <summary>
        /// An entity counts as visible only if its own Visible flag is set and its layer is not
        /// switched off. The layer record is opened for read and disposed by the using block once
        /// IsOff has been read.
        /// </summary>
        public static bool
        IsVisible(Entity entity)
        {
            if (!entity.Visible)
                return false;

            LayerTableRecord layer;
            using (layer = (LayerTableRecord)entity.LayerId.GetObject(OpenMode.ForRead))
                return !layer.IsOff;
        }

        /// <summary>
        /// Block insertions are Composite, points are Point and text is Text. Curves are Areal when
        /// their closed flag is set and Linear otherwise; for example, a closed AcDbPolyline is
        /// Areal. Construction lines are always Linear, and unlisted classes give None.
        /// </summary>
        public static GraphicType
        GetGraphicType(DBObject obj)
        {
            switch (obj.GetRXClass().Name)
            {
                case "AcDbMInsertBlock":
                case "AcDbBlockReference":
                    return GraphicType.Composite;
                case "AcDbPoint":
                    return GraphicType.Point;
                case "AcDbMText":
                case "AcDbText":
                    return GraphicType.Text;
                case "AcDbPolyline":
                    return (obj as Polyline).Closed ? GraphicType.Areal : GraphicType.Linear;
                case "AcDb2dPolyline":
                    return (obj as Polyline2d).Closed ? GraphicType.Areal : GraphicType.Linear;
                case "AcDb3dPolyline":
                    return (obj as Polyline3d).Closed ? GraphicType.Areal : GraphicType.Linear;
                case "AcDbMline":
                    return (obj as Mline).IsClosed ? GraphicType.Areal : GraphicType.Linear;
                case "AcDbLine":
                    return (obj as Line).Closed ? GraphicType.Areal : GraphicType.Linear;
                case "AcDbXline":
                    return GraphicType.Linear;
                default:
                    break;
            }
            return GraphicType.None;
        }

        /// <summary>
        /// Returns null for anything but block references and multi-inserts; otherwise returns a
        /// map from attribute tag to text, which may be empty.
        /// </summary>
        public static IDictionary<string, string>
        GetAttributes(DBObject obj)
        {
            AttributeCollection attrs = null;
            switch (obj.GetRXClass().Name)
            {
                case "AcDbBlockReference":
                    attrs = (obj as BlockReference).AttributeCollection;
                    break;
                case "AcDbMInsertBlock":
                    attrs = (obj as MInsertBlock).AttributeCollection;
                    break;
                default:
                    break;
            }
            IDictionary<string, string> d = null;
            if (attrs != null)
            {
                d = new Dictionary<string, string>();
                // Each attribute id is opened for read. If it is not an AttributeReference, ar.Tag
                // throws on the null result, and a tag that was already added makes Dictionary.Add
                // throw. The empty catch skips both cases, so the first value for a repeated tag
                // is kept.
                for (int i = 0, c = attrs.Count; i < c; ++i)
                {
                    ObjectId id = attrs[i];
                    try
                    {
                        using (AttributeReference ar = id.GetObject(OpenMode.ForRead) as AttributeReference)
                        {
                            d.Add(ar.Tag, ar.TextString);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return d;
        }
    }
}
