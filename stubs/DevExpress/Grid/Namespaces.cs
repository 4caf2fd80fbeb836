// Stand-in for the grid, tree list, vertical grid and pivot grid controls: placeholders for namespaces that the
// project only names in using-lines.
namespace DevExpress.XtraGrid.Column { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraGrid.Views.Grid.Accessibility { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraGrid.Views.WinExplorer { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraGrid.Blending { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraGrid.StyleFormatConditions { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraGrid.Repository { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraGrid.ViewInfo { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraGrid.Views.Base.Drawing { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraGrid.Views.Card.ViewInfo { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraTreeList.Menu { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraTreeList.Nodes.Operations { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraPivotGrid.Data { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraPivotGrid.Services { internal class NamespacePlaceholder { } }
namespace DevExpress.Data.PivotGrid { internal class NamespacePlaceholder { } }
