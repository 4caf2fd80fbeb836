// Stand-in for DevExpress.Utils.PointFloat: the floating-point location that report designers set
// on report controls (LocationFloat).
namespace DevExpress.Utils
{
    public struct PointFloat
    {
        public PointFloat(float x, float y) : this() { X = x; Y = y; }

        public float X { get; set; }
        public float Y { get; set; }
    }
}
