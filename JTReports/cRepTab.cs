/*
 * Panels for tab sections. The header and footer panels each hold one tab label at their top-left
 * corner, as wide as the panel, inside a 30-unit-high panel that is kept together and may grow or
 * shrink. HeaderText reads and writes that label's text. cRepTabGroup is an empty panel at the
 * origin, anchored to the top.
 */
using DevExpress.XtraReports.UI;
using System.Drawing;

namespace JTReports
{
    public class cRepTabHeader : XRPanel
    {
        private cJTXRTabHeader xrLabelLine = new cJTXRTabHeader();
        public string HeaderText
        {
            set
            {
                this.xrLabelLine.Text = value;
            }
            get
            {
                return this.xrLabelLine.Text;
            }
        }
        public cRepTabHeader(string s_text, int i_width)
            : base()
        {
            this.xrLabelLine.Top = 0;
            this.xrLabelLine.Left = 0;
            this.xrLabelLine.Width = i_width;
            this.xrLabelLine.Text = s_text;
            // The panel is 30 high while the tab label is 25, which leaves 5 units below the
            // label.
            this.Height = 30;
            this.Width = i_width;
            this.Controls.Add(this.xrLabelLine);
            this.CanGrow = true;
            this.CanShrink = true;
            this.KeepTogether = true;
        }
    }
    public class cRepTabFooter : XRPanel
    {
        private cJTXRTabFooter xrLabelLine = new cJTXRTabFooter();
        public string HeaderText
        {
            set
            {
                this.xrLabelLine.Text = value;
            }
            get
            {
                return this.xrLabelLine.Text;
            }
        }
        public cRepTabFooter(string s_text, int i_width)
            : base()
        {
            this.xrLabelLine.Top = 0;
            this.xrLabelLine.Left = 0;
            this.xrLabelLine.Width = i_width;
            this.xrLabelLine.Text = s_text;
            // Same sizing as the header: a 30-high panel around the 25-high footer label.
            this.Height = 30;
            this.Width = i_width;
            this.Controls.Add(this.xrLabelLine);
            this.CanGrow = true;
            this.CanShrink = true;
            this.KeepTogether = true;
        }
    }
    public class cRepTabGroup : XRPanel
    {
        public cRepTabGroup()
            : base()
        {
            this.Location = new Point(0, 0);
            this.CanGrow = true;
            this.CanShrink = true;
            this.KeepTogether = true;
            // Top anchoring keeps the group's top edge fixed when its container changes size.
            this.AnchorVertical = VerticalAnchorStyles.Top;
        }
    }
}
