/*
 * The constructor builds the whole layout in code: a title in the header band, then one caption
 * and value row for each procurement field in the detail band. The field top holds the next free
 * vertical position and only grows, so each AddLine call places its row 25 units below the
 * previous one. Amounts use the n2 format and the approval date a short date, both in the current
 * culture.
 */
using System.Drawing;
using DevExpress.XtraReports.UI;
using InitiativeModule.Models;

namespace InitiativeModule.Views
{
    /// <summary>
    /// The request form of an approved procurement ("Anmodning om anskaffelse"): the procurement's
    /// name, description, discipline, cost placement, requested amount and who approved it when,
    /// printed from the procurement form.
    /// </summary>
    public class RequestFormReport : XtraReport
    {
        /// <summary>
        /// Next free y position in the detail band; starts at 0.
        /// </summary>
        private float top;

        public RequestFormReport(Procurement procurement)
        {
            ReportHeaderBand header = new ReportHeaderBand();
            DetailBand detail = new DetailBand();

            XRLabel title = new XRLabel();
            title.Text = "Anmodning om anskaffelse";
            title.LocationF = new PointF(0, 0);
            title.SizeF = new SizeF(600, 40);
            title.Font = new Font("Arial", 14, FontStyle.Bold);
            header.Controls.Add(title);

            AddLine(detail, "Anskaffelse", procurement.Name);
            AddLine(detail, "Beskrivelse", procurement.Description);
            // A procurement without an initiative prints an empty Tiltak line.
            AddLine(detail, "Tiltak", procurement.Initiative == null ? null : procurement.Initiative.Name);
            AddLine(detail, "Fag", procurement.Dicipline);
            AddLine(detail, "Referanse", procurement.Reference);
            AddLine(detail, "Kostnadssted", procurement.CostCenter);
            AddLine(detail, "Kostnadskategori", procurement.CostCategory);
            AddLine(detail, "Kostnadstype", procurement.CostType);
            // n2 gives two decimals with group separators; 12500 prints as 12,500.00 in an English
            // culture.
            AddLine(detail, "Beløp", procurement.RequestAmount.ToString("n2"));
            AddLine(detail, "Beløp eks. mva", procurement.RequestAmountExclusiveVat.ToString("n2"));
            AddLine(detail, "Godkjent av", procurement.ApprovedBy);
            // A null approved date prints empty.
            AddLine(detail, "Godkjent dato", procurement.ApprovedDate == null ? null : procurement.ApprovedDate.Value.ToShortDateString());

            Bands.Add(header);
            Bands.Add(detail);
        }

        /// <summary>One caption and value pair below the previous one; a missing value prints empty.</summary>
        private void AddLine(Band band, string caption, object value)
        {
            XRLabel captionLabel = new XRLabel();
            captionLabel.Text = caption;
            captionLabel.LocationF = new PointF(0, top);
            captionLabel.SizeF = new SizeF(180, 25);
            captionLabel.Font = new Font("Arial", 10, FontStyle.Bold);
            band.Controls.Add(captionLabel);

            XRLabel valueLabel = new XRLabel();
            // Strings and the formatted amounts arrive already as text; other objects go through
            // ToString.
            valueLabel.Text = value == null ? "" : value.ToString();
            valueLabel.LocationF = new PointF(180, top);
            valueLabel.SizeF = new SizeF(420, 25);
            valueLabel.Font = new Font("Arial", 10);
            // Long values such as the description wrap onto more lines and the label grows to fit
            // them.
            valueLabel.CanGrow = true;
            valueLabel.WordWrap = true;
            band.Controls.Add(valueLabel);

            // The step is fixed at the 25-unit label height.
            top += 25;
        }
    }
}
