/*
 * Table cell with top-left text and a left padding of 5 at 100 dpi.
 */
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;

namespace JTReports
{
    public class cJTXRTableCell : XRTableCell
    {
        public cJTXRTableCell()
            : base()
        {
            this.TextAlignment = TextAlignment.TopLeft;
            this.Padding = new PaddingInfo(5, 0, 0, 0, 100f);
        }
    }
}
