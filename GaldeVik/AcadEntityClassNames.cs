/*
 * Holds one public string constant for each kind of drawing entity. Each value is spelled exactly
 * like its field name, so entity class names can be compared against named constants instead of
 * repeated literals. The class is internal and has no other members, state or methods.
 */
namespace GaldeVik
{
  class AcadEntityClassNames
  {
    /// <summary>
    /// Ordinary string equality is case-sensitive, so any comparison against these values must
    /// match this exact casing.
    /// </summary>
    public const string AcDbAlignedDimension = "AcDbAlignedDimension";
    public const string AcDbArc = "AcDbArc";
    public const string AcDbArcDimension = "AcDbArcDimension";
    public const string AcDbBlockReference = "AcDbBlockReference";
    public const string AcDbBody = "AcDbBody";
    public const string AcDbCircle = "AcDbCircle";
    public const string AcDbPoint = "AcDbPoint";
    public const string AcDbText = "AcDbText";
    public const string AcDbDiametricDimension = "AcDbDiametricDimension";
    public const string AcDbViewport = "AcDbViewport";
    public const string AcDbEllipse = "AcDbEllipse";
    public const string AcDbFace = "AcDbFace";
    public const string AcDbFcf = "AcDbFcf";
    public const string AcDbHatch = "AcDbHatch";
    public const string AcDbLeader = "AcDbLeader";
    public const string AcDbLine = "AcDbLine";
    /// <summary>
    /// A digit may follow the AcDb prefix in the field name, as here, because the identifier still
    /// starts with a letter.
    /// </summary>
    public const string AcDb2LineAngularDimension = "AcDb2LineAngularDimension";
    public const string AcDbMInsertBlock = "AcDbMInsertBlock";
    public const string AcDbMline = "AcDbMline";
    public const string AcDbMText = "AcDbMText";
    public const string AcDbOle2Frame = "AcDbOle2Frame";
    public const string AcDbOrdinateDimension = "AcDbOrdinateDimension";
    public const string AcDb3PointAngularDimension = "AcDb3PointAngularDimension";
    public const string AcDbPolyFaceMesh = "AcDbPolyFaceMesh";
    public const string AcDbPolygonMesh = "AcDbPolygonMesh";
    /// <summary>
    /// Polyline, 2d polyline and 3d polyline are three separate names, so a match on one of them
    /// does not match the other two.
    /// </summary>
    public const string AcDbPolyline = "AcDbPolyline";
    public const string AcDb2dPolyline = "AcDb2dPolyline";
    public const string AcDb3dPolyline = "AcDb3dPolyline";
    public const string AcDbProxyEntity = "AcDbProxyEntity";
    public const string AcDbRadialDimension = "AcDbRadialDimension";
    public const string AcDbRasterImage = "AcDbRasterImage";
    public const string AcDbRay = "AcDbRay";
    public const string AcDbRegion = "AcDbRegion";
    public const string AcDbRotatedDimension = "AcDbRotatedDimension";
    public const string AcDbShape = "AcDbShape";
    public const string AcDb3dSolid = "AcDb3dSolid";
    public const string AcDbSpline = "AcDbSpline";
    public const string AcDbTable = "AcDbTable";
    public const string AcDbTrace = "AcDbTrace";
    public const string AcDbWipeout = "AcDbWipeout";
    public const string AcDbXline = "AcDbXline";
  }
}
