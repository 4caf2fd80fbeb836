/*
 * Has the same layout as the footer panel but holds a cJTXRTabHeader: the panel is 30 high and
 * i_width wide, with the header at its top-left and the same width. KeepTogether keeps it on one
 * page.
 */
using DevExpress.XtraReports.UI;
using JTReports;

namespace ElneRel
{
	public class cRepTabHeader : XRPanel
	{
		private cJTXRTabHeader xrLabelLine;

		public string HeaderText
		{
			get
			{
				return xrLabelLine.Text;
			}
			set
			{
				xrLabelLine.Text = value;
			}
		}

		public cRepTabHeader(string s_text, int i_width)
		{
			xrLabelLine = new cJTXRTabHeader();
			xrLabelLine.Top = 0;
			xrLabelLine.Left = 0;
			xrLabelLine.Width = i_width;
			xrLabelLine.Text = s_text;
			base.Height = 30;
			base.Width = i_width;
			base.Controls.Add(xrLabelLine);
			base.CanGrow = true;
			base.CanShrink = true;
			base.KeepTogether = true;
		}
	}
}
