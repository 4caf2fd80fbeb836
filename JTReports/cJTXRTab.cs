/*
 * Header and footer labels for tab sections, both styled the same way: 12-point bold Tahoma, 25
 * units tall, with middle-left text over a 2-unit light blue bottom border. cRepTabHeader and
 * cRepTabFooter place them inside panels.
 */
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Drawing;

namespace JTReports
{
    public class cJTXRTabHeader : XRLabel
    {
        public cJTXRTabHeader()
            : base()
        {
            this.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.BorderColor = Color.LightBlue;
            this.BorderWidth = 2f;
            this.TextAlignment = TextAlignment.MiddleLeft;
            this.Height = 25;
            this.Font = new Font("Tahoma", 12f, FontStyle.Bold);
        }
    }
    public class cJTXRTabFooter : XRLabel
    {
        public cJTXRTabFooter()
            : base()
        {
            this.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.BorderColor = Color.LightBlue;
            this.BorderWidth = 2f;
            this.TextAlignment = TextAlignment.MiddleLeft;
            this.Height = 25;
            this.Font = new Font("Tahoma", 12f, FontStyle.Bold);
        }
    }
}
