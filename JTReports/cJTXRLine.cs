/*
 * Label that draws only a 1-unit light blue bottom border, so its bold 12-point text sits over an
 * underline; cRepGroupBox uses it as its heading.
 */
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Drawing;

namespace JTReports
{
    public class cJTXRLine : XRLabel
    {
        public cJTXRLine()
            : base()
        {
            this.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.BorderColor = Color.LightBlue;
            this.BorderWidth = 1f;
            this.Height = 18;
            this.Font = new Font("Tahoma", 12f, FontStyle.Bold);
        }
    }
}
