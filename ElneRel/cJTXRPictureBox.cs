/*
 * An XRPictureBox subclass that adds no behaviour of its own.
 */
using System.Drawing.Design;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace ElneRel
{
	public class cJTXRPictureBox : XRPictureBox
	{
        public cJTXRPictureBox()
        {
        }
    }
}
