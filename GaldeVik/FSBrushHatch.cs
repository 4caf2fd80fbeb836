/*
 * Hatch patterns numbered 0 to 5 by order; reordering members changes their values.
 */
namespace GaldeVik {
	public enum FSBrushHatch {
		Horizontal,
		Vertical,
		ForwardDiagonal,
		BackwardDiagonal,
		Cross,
		DiagCross
	}
}
