/*
 * Bold report label in 8.5-point Tahoma, 30 units tall, with a left padding of 5 at 100 dpi;
 * JTText only reads and writes the inherited Text.
 */
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Drawing;

namespace JTReports
{
    public class cJTXRLabel : XRLabel
    {
        public string JTText
        {
            set
            {
                this.Text = value;
            }
            get
            {
                return Text;
            }
        }
        public cJTXRLabel()
            : base()
        {
            this.Font = new Font("Tahoma", 8.5f, FontStyle.Bold);
            this.Height = 30;
            this.Padding = new PaddingInfo(5, 0, 0, 0, 100f);
        }
    }
}
