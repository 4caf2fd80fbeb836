/*
 * Picture box subclass that adds nothing to XRPictureBox.
 */
using DevExpress.XtraReports.UI;

namespace JTReports
{
    public class cJTXRPictureBox : XRPictureBox
    {
        public cJTXRPictureBox()
            : base()
        {
        }
    }
}
