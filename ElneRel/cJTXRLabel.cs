/*
 * An XRLabel preset to a bold 8.5 point Tahoma font, a height of 30 and 5 units of left padding at
 * 100 dpi. JTText reads and writes the ordinary Text property.
 */
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace ElneRel
{
	public class cJTXRLabel : XRLabel
	{
		public string JTText
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		public cJTXRLabel()
		{
			base.Font = new Font("Tahoma", 8.5f, FontStyle.Bold);
			base.Height = 30;
			base.Padding = new PaddingInfo(5, 0, 0, 0, 100f);
		}
	}
}
