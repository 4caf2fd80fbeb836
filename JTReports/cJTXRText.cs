/*
 * Regular-weight counterpart to cJTXRLabel: 8.5-point Tahoma, 30 units tall, left padding of 5 at
 * 100 dpi.
 */
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Drawing;

namespace JTReports
{
    public class cJTXRText : XRLabel
    {
        public cJTXRText()
            : base()
        {
            this.Font = new Font("Tahoma", 8.5f);
            this.Height = 30;
            this.Padding = new PaddingInfo(5, 0, 0, 0, 100f);
        }
    }
}
