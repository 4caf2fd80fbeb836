/*
 * Structs that pair a detail report band with an untyped rule list, and a formatting rule with its
 * condition string and target control.
 */
namespace ElneRel
{
	public struct DetailReportSKInfo
	{
		public DevExpress.XtraReports.UI.DetailReportBand detailreport;
		public System.Collections.ArrayList formattingrules;
	}

	public struct JTFormattingSKRule
	{
		public DevExpress.XtraReports.UI.FormattingRule rule;
		public string condition;
		public DevExpress.XtraReports.UI.XRControl formcontrol;
	}

}
