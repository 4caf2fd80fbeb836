using System.Drawing;
using DevExpress.XtraReports.UI;
using WELDEBEX;

namespace JTReports
{
    /// <summary>
    /// QR-kode for et objekt (the GenQRCode event): a one-page label with the object's code, the
    /// text a scanned code gives, under its name. The report stand-in has no code symbol of its
    /// own, so the code is printed as text.
    /// </summary>
    public class QRCodeReport : cJTReportTemplet
    {
        public QRCodeReport(cNodeType node)
            : base(node.NodeName)
        {
            cJTXRLabel lb_name = new cJTXRLabel();
            lb_name.Location = new Point(10, 10);
            lb_name.Width = 400;
            lb_name.Text = node.NodeName;
            this.Detail.Controls.Add(lb_name);

            cJTXRLabel lb_code = new cJTXRLabel();
            lb_code.Name = "QRCode";
            lb_code.Location = new Point(10, 50);
            lb_code.Width = 400;
            lb_code.Text = node.NodeCode;
            this.Detail.Controls.Add(lb_code);
            this.Detail.Height = 90;
        }
    }
}
