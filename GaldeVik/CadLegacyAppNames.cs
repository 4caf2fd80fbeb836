/*
 * Fixed string names for rooms, buildings, land and objects, as compile-time constants.
 */
namespace GaldeVik {
    public static class CadLegacyAppNames {
        public const string Room = "ITS_DB_ROOMS";
        public const string Building = "FMT_FS_BUILDING";
        public const string Land     = "FMT_FS_LAND";
        public const string Object   = "FMP_FS_OBJECT";
    } 
}
