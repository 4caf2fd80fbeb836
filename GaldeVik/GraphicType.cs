/*
 * Geometry kinds numbered 0 to 5; None is 0 and so the default.
 */
namespace GaldeVik {
	public enum GraphicType {
		None,
		Point,
		Linear,
		Areal,
		Text,
		Composite
	}
}
