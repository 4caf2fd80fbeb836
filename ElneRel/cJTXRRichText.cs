/*
 * An XRRichText that defaults to 9 point Courier New, grows and shrinks with its content, and has
 * 5 units of left padding. It also carries two flags and a linked report control, and the flags
 * are only stored here.
 */
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace ElneRel
{
	public class cJTXRRichText : XRRichText
	{
		private bool b_loaded;

		private bool b_show;

		private XRControl lab_rtf;

		public bool RTFLoaded
		{
			get
			{
				return b_loaded;
			}
			set
			{
				b_loaded = value;
			}
		}

		public bool RTFShow
		{
			get
			{
				return b_show;
			}
			set
			{
				b_show = value;
			}
		}

		public XRControl RTFLabel
		{
			get
			{
				return lab_rtf;
			}
			set
			{
				// Setting RTFLabel also points the control's Tag back at this rich text, so code
				// holding the label can reach it. The value must not be null because its Tag is
				// set at once.
				lab_rtf = value;
				lab_rtf.Tag = this;
			}
		}

		public cJTXRRichText()
		{
			base.Font = new Font("Courier New", 9f);
			base.CanGrow = true;
			base.CanShrink = true;
			base.Padding = new PaddingInfo(5, 0, 0, 0, 100f);
		}
	}
}
