// Stand-in for the DevExpress tabbed MDI namespace (DevExpress.XtraTabbedMdi), which the project
// names only in a using-line.
namespace DevExpress.XtraTabbedMdi
{
    /// <summary>Placeholder: the project names this namespace only in a using-line.</summary>
    internal class TabbedMdiPlaceholder { }
}
