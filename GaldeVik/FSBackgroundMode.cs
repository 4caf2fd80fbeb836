/*
 * Background modes start at 1 and Opaque is 2, so 0 names none.
 */
namespace GaldeVik {
	public enum FSBackgroundMode {
		Transparent = 1,
		Opaque
	}
}
