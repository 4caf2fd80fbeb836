/*
 * Holds one CAD camera view as plain settable numbers: the eye position, the look-at target and
 * the up direction, each split into X, Y and Z, plus the visible field's width and height.
 */
namespace GaldeVik
{
    public class CadViewSettings
    {
        public double PositionX { get; set; }
        public double PositionY { get; set; }
        public double PositionZ { get; set; }
        public double TargetX { get; set; }
        public double TargetY { get; set; }
        public double TargetZ { get; set; }
        public double UpVectorX { get; set; }
        public double UpVectorY { get; set; }
        public double UpVectorZ { get; set; }
        public double FieldWidth { get; set; }
        public double FieldHeight { get; set; }
    }
}
