/*
 * A report panel with a cJTXRLine named "Label" along its top, which serves as a titled border.
 * The panel grows and shrinks with its contents.
 */
using DevExpress.XtraReports.UI;
using JTReports;

namespace ElneRel
{
	public class cRepGroupBox : XRPanel
	{
		private cJTXRLine xrLabelLine;

		private bool labelexist;

		public bool LabelExist
		{
			get
			{
				return labelexist;
			}
		}

		public string HeaderText
		{
			get
			{
				return this.xrLabelLine.Text;
			}
			set
			{
				this.xrLabelLine.Text = value;
			}
		}

		/// <summary>
		/// Defaults to a width of 400 and no title.
		/// </summary>
		public cRepGroupBox()
			: this(400, "")
		{
		}

		public cRepGroupBox(int i_width, string s_text)
		{
			xrLabelLine = new cJTXRLine();
			xrLabelLine.Name = "Label";
			// With text, the line sits 20 units down and LabelExist becomes true. Without text it
			// is a 1-unit-high line at the top. Setting HeaderText later changes neither of these.
			if (s_text != null && s_text.Length > 0)
			{
				xrLabelLine.Top = 20;
				labelexist = true;
			}
			else
			{
				xrLabelLine.Top = 0;
				xrLabelLine.Height = 1;
			}
			xrLabelLine.Left = 0;
			xrLabelLine.Width = i_width;
			xrLabelLine.Text = s_text;
			base.Controls.Add(xrLabelLine);
			base.CanGrow = true;
			base.CanShrink = true;
			base.Name = "cRepGroupBox";
		}
	}
}
