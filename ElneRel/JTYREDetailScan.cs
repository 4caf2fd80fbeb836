/*
 * Structs that hold any report Band with an untyped rule list and a type string, plus a rule with
 * its condition and control.
 */
using System.Collections;
using DevExpress.XtraReports.UI;
using MIMEZAUserMessage;

namespace ElneRel
{
	public struct DetailReportInfo
	{
		public Band detailreport;
		public ArrayList formattingrules;
		public string bandtype;
	}

	public struct JTFormattingRule
	{
		public FormattingRule rule;
		public string condition;
		public XRControl formcontrol;
	}


}
