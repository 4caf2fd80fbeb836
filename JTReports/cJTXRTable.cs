/*
 * Table types for report data, headers and footers, each kept together on a page and allowed to
 * grow or shrink. The data table takes its even and odd row styles by name from the report's style
 * sheet. Header and footer tables get a size of the given width by 30, placed at top 30, left 0.
 */
using DevExpress.XtraReports.UI;

namespace JTReports
{
    public class cJTXRTableData : XRTable
    {
        public cJTXRTableData(bool b_layout)
            : base()
        {
            this.KeepTogether = true;
            // b_layout picks the layout style pair instead of the table style pair for alternating
            // rows.
            if (b_layout)
            {
                this.EvenStyleName = "EvenReportLayoutRow";
                this.OddStyleName = "OddReportLayoutRow";
            }
            else
            {
                this.EvenStyleName = "EvenReportTableRow";
                this.OddStyleName = "OddReportTableRow";
            }
            this.CanGrow = true;
            this.CanShrink = true;
        }
    }
    public class cJTXRTableHeader : XRTable
    {
        public cJTXRTableHeader(int i_width)
            : base()
        {
            this.KeepTogether = true;
            this.CanGrow = true;
            this.CanShrink = true;
            this.Size = new System.Drawing.Size(i_width, 30);
            this.Top = 30;
            this.Left = 0;
        }
    }
    public class cJTXRTableFooter : XRTable
    {
        public cJTXRTableFooter(int i_width)
            : base()
        {
            this.KeepTogether = true;
            this.CanGrow = true;
            this.CanShrink = true;
            this.Size = new System.Drawing.Size(i_width, 30);
            this.Top = 30;
            this.Left = 0;
        }
    }
}
