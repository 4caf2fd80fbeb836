/*
 * Legend field kinds with fixed numbers; no member has the value 4.
 */
namespace GaldeVik {
	public enum CadLegendFieldType {
		Number   = 1,
		Text     = 2,
		Style    = 3,
		Date     = 5,
		CheckBox = 6
	}
}
