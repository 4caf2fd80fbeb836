/*
 * Three-way flag: True is -1, False is 1, and default 0 is Indefinite.
 */
namespace GaldeVik {
	public enum FSTriStateFlagValue {
		True	=	-1,
		False	=	1,
		Indefinite	=	0
	}
}
