// Stand-in for norlalixJTlibClient, an outside library: cRelTables.UserPrivilegesAndObjectRelations (WELDEBEX) name its namespace in a using and use
// nothing in it, so the stand-in holds only the namespace.
namespace norlalixJTlibClient
{
    internal static class NamespaceMarker { }
}
