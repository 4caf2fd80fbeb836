/*
 * Brush fill styles, numbered 0 for Solid through 2 for Hatched.
 */
namespace GaldeVik {
	public enum FSBrushStyle {
		Solid,
		Hollow,
		Hatched
	}
}
