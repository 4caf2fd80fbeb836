/*
 * Pen line styles numbered 0 to 6 by declaration order, Solid first.
 */
namespace GaldeVik {
	public enum FSPenStyle {
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
		Null,
		InsideFrame
	}
}
