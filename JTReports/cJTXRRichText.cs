/*
 * Rich-text report control in 9-point Courier New that grows and shrinks with its content, holding
 * two stored flags and a link to a companion control.
 */
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Drawing;

namespace JTReports
{
    public class cJTXRRichText : XRRichText
    {
        private XRControl lab_rtf;
        private bool b_loaded = false;
        private bool b_show = false;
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
                // Setting the label also points that control's Tag back to this rich text, so each
                // can be reached from the other; the value must not be null, because its Tag is
                // written.
                lab_rtf = value;
                lab_rtf.Tag = this;
            }
        }
        public cJTXRRichText()
        {
            this.Font = new Font("Courier New", 9.0f);
            this.CanGrow = true;
            this.CanShrink = true;
            this.Padding = new PaddingInfo(5, 0, 0, 0, 100f);
        }
    }
}
