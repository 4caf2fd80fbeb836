/*
 * Small legend panel showing three colored swatches with localized captions, one each for invoices
 * with errors, with deviations from previous billing, and with regulated amounts. The colors are
 * static properties, and the constructor paints the swatches from them, so any code that reads
 * these properties uses the same colors the legend shows.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FDVLib;


namespace QuadaNix.Dialogbilder
{
    public partial class InvoiceLegend : DevExpress.XtraEditors.XtraUserControl
    {
        public InvoiceLegend()
        {
            InitializeComponent();
            
            // These texts from cJTApplicationText replace the fixed captions that
            // InitializeComponent sets.
            invoiceLegendGroupControl.Text = cJTApplicationText.GetUserMessage("InvoiceLegendTitle");
            
            invoiceErrorColor.BackColor = InvoiceErrorColor;
            invoiceDeviationColor.BackColor = InvoiceDeviationColor;
            invoiceRegulationColor.BackColor = InvoiceRegulationColor;

            invoiceErrorLabel.Text = cJTApplicationText.GetUserMessage("InvoiceLegendErrorText");
            invoiceDeviationLabel.Text = cJTApplicationText.GetUserMessage("InvoiceLegendDeviationText");
            invoiceRegulationLabel.Text = cJTApplicationText.GetUserMessage("InvoiceLegendRegulationText");
        }

        public static System.Drawing.Color InvoiceErrorColor
        {
            get { return Color.OrangeRed; }
        }
        public static System.Drawing.Color InvoiceDeviationColor
        {
            get { return Color.Orange; }
        }
        public static System.Drawing.Color InvoiceRegulationColor
        {
            get { return Color.LightSkyBlue; }
        }

    }
}
