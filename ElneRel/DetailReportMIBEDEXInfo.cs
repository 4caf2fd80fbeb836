/*
 * Structs that pair a detail report band with an untyped rule list, and a formatting rule with its
 * condition and control.
 */
using DevExpress.XtraReports.UI;
using System.Collections;

namespace ElneRel
{
	public struct DetailReportMIBEDEXInfo
	{
		public DetailReportBand detailreport;
		public ArrayList formattingrules;
	}

	public struct JTFormattingMIBEDEXRule
	{
		public FormattingRule rule;
		public string condition;
		public XRControl formcontrol;
	}
}
