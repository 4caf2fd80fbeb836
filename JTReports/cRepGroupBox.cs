/*
 * Panel that groups report controls under an optional heading line, made from a cJTXRLine as wide
 * as the given width. When heading text is given, the line is placed 20 units down and LabelExist
 * becomes true; otherwise the line sits at the top. Setting HeaderText later changes only the
 * text, not the position or LabelExist.
 */
using DevExpress.XtraReports.UI;

namespace JTReports
{
    public class cRepGroupBox : XRPanel
    {
        private bool labelexist = false;
        private cJTXRLine xrLabelLine = new cJTXRLine();
        public bool LabelExist
        {
            get
            {
                return labelexist;
            }
        }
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
        /// <summary>
        /// The default box is 400 wide with no heading.
        /// </summary>
        public cRepGroupBox()
            : this(400, "")
        {
        }
        public cRepGroupBox(int i_width, string s_text)
            : base()
        {
            // The heading control is named "Label" inside the panel.
            this.xrLabelLine.Name = "Label";
            if (s_text != null && s_text.Length > 0)
            {
                this.xrLabelLine.Top = 20;
                this.labelexist = true;
            }
            else
            {
                this.xrLabelLine.Top = 0;
            }
            this.xrLabelLine.Left = 0;
            this.xrLabelLine.Width = i_width;
            this.xrLabelLine.Text = s_text;
            this.Controls.Add(this.xrLabelLine);
            this.CanGrow = true;
            this.CanShrink = true;
            this.Name = "cRepGroupBox";
        }
    }
}
