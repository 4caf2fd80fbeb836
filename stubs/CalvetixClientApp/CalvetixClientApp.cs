// Stand-in for CalvetixClientApp, an outside library: cAnalysisGraphicWindow, cMaleDGraphicForm and cAnalsyisInfoForm (QuadaNix) name its namespace in a using and use
// nothing in it, so the stand-in holds only the namespace.
namespace CalvetixClientApp
{
    internal static class NamespaceMarker { }
}
