// Stand-in for HyperDoc.Framework.DocSystem, an outside library: cCodes.GetData (FDVSQL) name its namespace in a using and use
// nothing in it, so the stand-in holds only the namespace.
namespace HyperDoc.Framework.DocSystem
{
    internal static class NamespaceMarker { }
}
