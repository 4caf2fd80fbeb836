// Stand-in for the report, printing, chart, scheduler, rich-edit, spell-check and map namespaces
// that the project's files only name in using-lines: one placeholder type each, so the lines resolve.
namespace DevExpress.XtraPrinting.Export.Text { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraPrinting.Preview { internal class NamespacePlaceholder { } }
namespace DevExpress.Printing { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraCharts.Wizard { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraCharts.Native { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraScheduler.Exchange { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraScheduler.iCalendar { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraScheduler.Reporting { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraScheduler.Native { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraRichEdit.API.Native { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraRichEdit.Commands { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraRichEdit.Model { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraRichEdit.Keyboard { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraRichEdit.Layout { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraRichEdit.Import.Doc { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraRichEdit.Import.Html { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraRichEdit.Import.OpenXml { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraSpellChecker.Parser { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraSpellChecker.Native { internal class NamespacePlaceholder { } }
namespace DevExpress.XtraReports.Parameters { internal class NamespacePlaceholder { } }
