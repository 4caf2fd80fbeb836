namespace ZenriVel.Reports
{
    using System.Collections.Generic;
    using System.Drawing;
    using DevExpress.XtraReports.UI;
    using ZenriVel.Model.Reports;

    /// <summary>
    /// Bands and labels that the code-built list reports (change logs, invoice summary) share: a report header with the
    /// title and the parameters the user chose, and rows of column captions or bound fields.
    /// </summary>
    internal static class ListReportLayout
    {
        /// <summary>
        /// Title line, then one "name: value" line for each parameter that has a value.
        /// </summary>
        internal static ReportHeaderBand Header(string title, List<ReportParameter> repparams, float width)
        {
            ReportHeaderBand header = new ReportHeaderBand();
            XRLabel titleLabel = Label("reportTitleLabel", title, 0, 0, width, 30);
            titleLabel.Font = new Font("Arial", 14f, FontStyle.Bold);
            header.Controls.Add(titleLabel);
            float top = 35;
            if (repparams != null)
            {
                foreach (ReportParameter parameter in repparams)
                {
                    if (string.IsNullOrEmpty(parameter.Value))
                        continue;
                    header.Controls.Add(Label(null, parameter.Name + ": " + parameter.Value, 0, top, width, 18));
                    top += 18;
                }
            }
            header.HeightF = top + 10;
            return header;
        }

        /// <summary>
        /// One label per column, side by side over the width; each column is (name, caption,
        /// data member, format). With bound set the labels show the fields of the current row,
        /// else the captions.
        /// </summary>
        internal static void AddColumns(Band band, string[][] columns, float top, float width, bool bound)
        {
            float columnWidth = width / columns.Length;
            for (int i = 0; i < columns.Length; i++)
            {
                string[] column = columns[i];
                XRLabel label = Label((bound ? "" : "header") + column[0], bound ? null : column[1], i * columnWidth, top, columnWidth, 18);
                label.CanGrow = true;
                label.WordWrap = true;
                if (bound)
                    label.DataBindings.Add(new XRBinding("Text", null, column[2], column.Length > 3 ? column[3] : null));
                else
                    label.Font = new Font("Arial", 8f, FontStyle.Bold);
                band.Controls.Add(label);
            }
            if (band.HeightF < top + 20)
                band.HeightF = top + 20;
        }

        internal static XRLabel Label(string name, string text, float left, float top, float width, float height)
        {
            XRLabel label = new XRLabel();
            label.Name = name;
            label.Text = text;
            label.LocationF = new PointF(left, top);
            label.SizeF = new SizeF(width, height);
            label.Font = new Font("Arial", 8f);
            return label;
        }
    }
}
