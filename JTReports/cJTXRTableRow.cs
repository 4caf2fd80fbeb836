/*
 * Row types for report tables, each 25 units tall in 8.5-point Tahoma with middle-left text, with
 * CanShrink off so rows keep their height when empty. The header row is bold on light blue, the
 * footer row is bold with no background, and the data row is regular weight.
 */
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Drawing;

namespace JTReports
{
    public class cJTXRTableHeaderRow : XRTableRow
    {
        public cJTXRTableHeaderRow()
            : base()
        {
            this.TextAlignment = TextAlignment.MiddleLeft;
            this.BackColor = Color.LightBlue;
            this.Height = 25;
            this.Font = new Font("Tahoma", 8.5f, FontStyle.Bold);
            this.CanShrink = false;
        }
    }
    public class cJTXRTableFooterRow : XRTableRow
    {
        public cJTXRTableFooterRow()
            : base()
        {
            this.TextAlignment = TextAlignment.MiddleLeft;
            this.Height = 25;
            this.Font = new Font("Tahoma", 8.5f, FontStyle.Bold);
            this.CanShrink = false;
        }
    }
    public class cJTXRTableRow : XRTableRow
    {
        public cJTXRTableRow()
            : base()
        {
            this.TextAlignment = TextAlignment.MiddleLeft;
            this.Height = 25;
            this.Font = new Font("Tahoma", 8.5f);
            this.CanShrink = false;
        }
    }
}
