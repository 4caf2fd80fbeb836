/*
 * Builds a DevExpress report that previews one lease contract from the DataSet held by a
 * LeieKontrakt. The constructor lays out the whole report in one pass. The header shows the title,
 * the contract id, type and name, and the customer HTML. The detail band shows tables for rental
 * periods (leasepro), additional costs (leaseadd) and subtractions (leasesub), then a grand total,
 * then the contract paragraphs (leasepara) with their [field] placeholders filled from the
 * lealease row. The footer shows the footer HTML. Each yearly amount is a unit price times a year
 * fraction from CalculateDateAdjustment. Every table cell is sized as a percentage of _widthF
 * through InsertXRTableCell, and detail controls are stacked with a running vertical offset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Globalization;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using CommonLibraries.DatabaseManager;
using FDVSQL;
using FDVSQL.Objektklasser;
using FDVLib;
using FDVUserMessage;
using JTReports;

namespace ElneRel
{
  /// <summary>
  /// PreviewContract 
  /// </summary>
  public class PreviewContract : cJTReportTemplet
  {
    /// <summary>
    /// Content width shared by every control built in the constructor and by InsertXRTableCell,
    /// which turns column percentages into absolute cell widths.
    /// </summary>
    private float _widthF;
    /// <summary>
    /// Read from the current culture when the instance is created; FormatCurrency puts it in front
    /// of every amount.
    /// </summary>
    private string _currencySym = CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;

    /// <summary>
    /// The contract's DataSet must contain the tables lealease, leasepro, leaseadd, leasesub and
    /// leasepara, because each is indexed by name. Row 0 of lealease is read unconditionally.
    /// </summary>
    public PreviewContract(LeieKontrakt kontrakt) : base(null)
    {
      // The header, detail and footer bands are collected in this one DetailReportBand, which is
      // added to the report as the last step.
      DetailReportBand REL_LeaseContract = new DetailReportBand();
      ReportHeaderBand REL_ReportHead = new ReportHeaderBand();
      ReportFooterBand REL_ReportFooter = new ReportFooterBand();
      DetailBand REL_ReportMain = new DetailBand();

      // Must be set before any table cell is created, because InsertXRTableCell reads it to
      // compute cell widths.
      _widthF = 600;

      //----------------------------------
      // The report header
      //----------------------------------
      XRLabel lblHead = new XRLabel();
      // The header uses a two-column grid: captions at x=100 with width 200, values at x=300 with
      // width 300. The right edge therefore lands at 600, matching _widthF.
      lblHead.Text = "LEIEKONTRAKT";
      lblHead.LocationF = new PointF(100, 0);
      lblHead.SizeF = new SizeF(200, 40);
      lblHead.Font = cJTFonts.JTBoldFont(14);
      REL_ReportHead.Controls.Add(lblHead);

      XRLabel lblContractId = new XRLabel();
      lblContractId.Text = kontrakt.ContractID;
      lblContractId.LocationF = new PointF(300, 0);
      lblContractId.SizeF = new SizeF(300, 40);
      lblContractId.Font = cJTFonts.JTBoldFont(14);
      REL_ReportHead.Controls.Add(lblContractId);

      XRLabel lblContractType = new XRLabel();
      lblContractType.Text = kontrakt.ContractType;
      lblContractType.LocationF = new PointF(100, 40);
      lblContractType.SizeF = new SizeF(200, 30);
      lblContractType.Font = cJTFonts.JTBoldFont(10);
      REL_ReportHead.Controls.Add(lblContractType);

      XRLabel lblContractName = new XRLabel();
      lblContractName.Text = kontrakt.ContractName;
      lblContractName.LocationF = new PointF(300, 40);
      lblContractName.SizeF = new SizeF(300, 30);
      lblContractName.Font = cJTFonts.JTBoldFont(10);
      REL_ReportHead.Controls.Add(lblContractName);

      // Placed at y=70, directly under the second label row, which starts at 40 and is 30 high.
      XRLine lnSeperator1 = new XRLine();
      lnSeperator1.ForeColor = Color.LightBlue;
      lnSeperator1.LineWidth = 6;
      lnSeperator1.Location = new Point(5, 70);
      lnSeperator1.Name = "xrLine3";
      lnSeperator1.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
      lnSeperator1.Size = new Size(600, 9);

      REL_ReportHead.Controls.Add(lnSeperator1);

      //------------------------------------------------------
      // The rich text region used to show the customer info
      //------------------------------------------------------
      XRRichText xrCustomerInfo = new XRRichText();
      // Starts at y=80, just below the separator. CanGrow lets longer customer text expand past
      // the reserved 100 units.
      xrCustomerInfo.TopF = 80;
      xrCustomerInfo.HeightF = 100;
      xrCustomerInfo.WidthF = _widthF;
      string html = kontrakt.CustomerInfoAsHTML;
      // When CustomerInfoAsHTML is null, Html is never assigned and the region stays empty.
      if (html != null)
      {
        xrCustomerInfo.Html = html;
      }
      xrCustomerInfo.CanGrow = true;
      xrCustomerInfo.CanShrink = true;

      REL_ReportHead.Controls.Add(xrCustomerInfo);

      //----------------------------------
      // The detail band (Where the action is)
      //----------------------------------
      int top = 0;

      // Space reserved for the heading block; it is added to top so the first table starts below
      // the heading.
      Int32 rentalPeriodHeaderHeight=0;

      // The rental period header
      XRRichText headerText = new XRRichText();
      headerText.TopF = top;
      headerText.HeightF = 100;
      headerText.WidthF = _widthF;
      headerText.Html = "<size = 12><b>Leiekontrakten gjelder:</b>";
      headerText.CanGrow = true;
      headerText.CanShrink = true;
      REL_ReportMain.Controls.Add(headerText);

      // HeightF still holds the 100 assigned above, so the heading reserves 100 + 20 = 120 units
      // and the first table starts at top = 120.
      rentalPeriodHeaderHeight = (int)headerText.HeightF + 20;
      top += rentalPeriodHeaderHeight;

      //---------------------------------
      // Designing the apperance 
      //---------------------------------

      // Odd rows
      XRControlStyle oddStyle = new XRControlStyle();
      // Registered in the report stylesheet under the names Odd and Even.
      oddStyle.BackColor = Color.LightBlue;
      oddStyle.Name = "Odd";
      StyleSheet.Add(oddStyle);

      // Even rows
      XRControlStyle evenStyle = new XRControlStyle();
      evenStyle.BackColor = Color.White;
      evenStyle.Name = "Even";
      StyleSheet.Add(evenStyle);

      // Plain table style
      XRControlStyle plainStyle = new XRControlStyle();
      // Applied by StyleName to every table below. The bold total row also derives its font from
      // this style.
      plainStyle.Font = new Font(new FontFamily("Times New Roman"),8);
      plainStyle.Name = "TableStyle";
      StyleSheet.Add(plainStyle);

      // Column widths as percentages of _widthF, passed to InsertXRTableCell. For example, object
      // gives 600 * 32 / 100 = 192 units. The date entry is used for both the from and to columns.
      Dictionary<string, double> columnWidths = new Dictionary<string, double> {
          { "object", 32 }, { "date",   11 }, { "area",    15},
          { "common_pct", 10},{ "cost_sq", 15 } ,{ "cost_year",20}};


      // Background for every second data row in each table, that is, where the per-table counter
      // is odd.
      Color rowColor = Color.WhiteSmoke;

      // Separate yearly sums for the three sections. They are only combined into yearLeaseTotal
      // after all tables are built.
      double yearCost = 0, yearCostAddition = 0, yearCostSubstraction = 0;

      // The kontrakt
      DataRow rLeaseHead = kontrakt.DSObject.Tables["lealease"].Rows[0];

      // Show the rentla periods
      if (kontrakt.DSObject.Tables["leasepro"].Rows.Count > 0)
      {
        XRTable xrProTable = new XRTable();
        xrProTable.TopF = top;
        xrProTable.WidthF = _widthF;
        xrProTable.CanGrow = true;
        xrProTable.CanShrink = true;
        xrProTable.StyleName = "TableStyle";

        REL_ReportMain.Controls.Add(xrProTable);
        // Rows and cells are added between BeginInit and EndInit, so the table is built up as one
        // batch.
        xrProTable.BeginInit();

        // Header row with a bottom border. Its seven cells line up with the seven data columns;
        // the second date column has an empty caption.
        XRTableRow xrRow = new XRTableRow();
        xrRow.Borders = BorderSide.Bottom;
        xrRow.BorderWidth = 1;
        xrProTable.Rows.Add(xrRow);
        InsertXRTableCell(ref xrRow, "Leieobjekt", columnWidths["object"]);
        InsertXRTableCell(ref xrRow, "Leieperiode", columnWidths["date"]);
        InsertXRTableCell(ref xrRow, "", columnWidths["date"]);
        InsertXRTableCell(ref xrRow, "Kostnad for", columnWidths["area"]);
        InsertXRTableCell(ref xrRow, "Enhetspris", columnWidths["cost_sq"]).TextAlignment = TextAlignment.MiddleRight;
        InsertXRTableCell(ref xrRow, "Påslag", columnWidths["common_pct"]).TextAlignment = TextAlignment.MiddleRight;
        InsertXRTableCell(ref xrRow, "Årlig leie", columnWidths["cost_year"]).TextAlignment = TextAlignment.MiddleRight;

        int ctr = 0;
        // Add all the rent periods
        foreach (DataRow row in kontrakt.DSObject.Tables["leasepro"].Rows)
        {
          string costType = "";
          string commonPct = "";
          double unitCosts = 0;
          double yearlyCost = 0;
          // An empty date_from or date_to (DBNull prints as "") falls back to the contract's rent
          // start or end date. The result is the year fraction that scales every yearly cost in
          // this row.
          double dateAdjustment = CalculateDateAdjustment(row["date_from"].ToString().Length == 0 ? rLeaseHead["rent_start_date"] : row["date_from"],
                                                          row["date_to"].ToString().Length == 0   ? rLeaseHead["rent_end_date"] : row["date_to"],
                                                          row["season_start_day"], row["season_start_month"], row["season_end_day"], row["season_end_month"]);

          // Only the first non-empty price column counts, checked in the order cost_year,
          // cost_month, cost_sq. If none is set, unitCosts and yearlyCost stay 0 and the row shows
          // zero amounts with an empty cost type. Example: cost_month 1000 with a year fraction of
          // 0.5 gives 12 * 1000 * 0.5 = 6000.
          if (row["cost_year"].ToString().Length > 0)
          {
            costType = "Årlig leie";
            // If parsing fails, unitCosts is 0, so the row adds nothing to the sum.
            double.TryParse(row["cost_year"].ToString(), out unitCosts);
            yearlyCost = unitCosts * dateAdjustment;
          }
          else if (row["cost_month"].ToString().Length > 0)
          {
            costType = "Månedlig leie";
            double.TryParse(row["cost_month"].ToString(), out unitCosts);
            yearlyCost = 12 * unitCosts * dateAdjustment;
          }
          else if (row["cost_sq"].ToString().Length > 0)
          {
            // Area pricing: 120 m2 at 500 per m2 over a full year (fraction 1) gives 60000. The
            // cost-type cell shows the area as "120.00 m2" via FormatNumber.
            double rentableArea = InvoiceCalculations.GetInvoiceableAreaForLeaseObject(row);
            costType = FormatNumber(rentableArea.ToString(), "m2");
            double.TryParse(row["cost_sq"].ToString(), out unitCosts);
            yearlyCost = rentableArea * unitCosts * dateAdjustment;
            double pct = InvoiceCalculations.GetCommonAreaPercentage(row);
            // The common-area percentage is right-aligned in a three-character field before " %".
            commonPct = String.Format("{0,3} %", pct);
          }

          yearCost += yearlyCost;
          XRTableRow xrProRow = new XRTableRow();
          // The counter starts at 0, so the first data row keeps the default background and the
          // second, fourth and later rows get rowColor.
          if (ctr % 2 == 1)
          {
            xrProRow.BackColor = rowColor;
          }
          ctr++;
          xrProTable.Rows.Add(xrProRow);

          InsertXRTableCell(ref xrProRow, GetTextFromDB(row["rent_object_name"]), columnWidths["object"]);
          InsertXRTableCell(ref xrProRow, GetTextFromDB(row["date_from"]), columnWidths["date"]);
          InsertXRTableCell(ref xrProRow, GetTextFromDB(row["date_to"]), columnWidths["date"]);
          InsertXRTableCell(ref xrProRow, costType, columnWidths["area"]);
          InsertXRTableCell(ref xrProRow, FormatCurrency(unitCosts.ToString()), columnWidths["cost_sq"]).TextAlignment = TextAlignment.MiddleRight;
          InsertXRTableCell(ref xrProRow, commonPct, columnWidths["common_pct"]).TextAlignment = TextAlignment.MiddleRight;
          InsertXRTableCell(ref xrProRow, FormatCurrency(yearlyCost.ToString()), columnWidths["cost_year"]).TextAlignment = TextAlignment.MiddleRight;
        }
        // Five empty cells keep the columns aligned. The caption "Sum" and the section total share
        // a top border in the last two columns.
        XRTableRow totRow = new XRTableRow();
        xrProTable.Rows.Add(totRow);
        InsertXRTableCell(ref totRow, "", columnWidths["object"]);
        InsertXRTableCell(ref totRow, "", columnWidths["date"]);
        InsertXRTableCell(ref totRow, "", columnWidths["date"]);
        InsertXRTableCell(ref totRow, "", columnWidths["area"]);
        InsertXRTableCell(ref totRow, "", columnWidths["cost_sq"]);
        InsertXRTableCell(ref totRow, "Sum", columnWidths["common_pct"], BorderSide.Top, 1);
        InsertXRTableCell(ref totRow, FormatCurrency(yearCost.ToString()), columnWidths["cost_year"], BorderSide.Top, 1).TextAlignment = TextAlignment.MiddleRight;

        xrProTable.EndInit();
        // The next block starts 10 units below this table's top plus its height.
        top = (int)xrProTable.TopF + (int)xrProTable.HeightF + 10;
      }

      // Show the additional costs
      if (kontrakt.DSObject.Tables["leaseadd"].Rows.Count > 0)
      {
        XRTable xrAddTable = new XRTable();
        xrAddTable.TopF = top;
        xrAddTable.WidthF = _widthF;
        xrAddTable.CanGrow = true;
        xrAddTable.CanShrink = true;
        xrAddTable.StyleName = "TableStyle";

        REL_ReportMain.Controls.Add(xrAddTable);


        xrAddTable.BeginInit();

        XRTableRow xrRow = new XRTableRow();
        xrRow.Borders = BorderSide.Bottom;
        xrRow.BorderWidth = 1;
        xrAddTable.Rows.Add(xrRow);
        InsertXRTableCell(ref xrRow, "Tilleggskostnad", columnWidths["object"]);
        InsertXRTableCell(ref xrRow, "Periode", columnWidths["date"]);
        InsertXRTableCell(ref xrRow, "", columnWidths["date"]);
        InsertXRTableCell(ref xrRow, "Kostnad for", columnWidths["area"]);
        InsertXRTableCell(ref xrRow, "Enhetspris", columnWidths["cost_sq"]).TextAlignment = TextAlignment.MiddleRight;
        InsertXRTableCell(ref xrRow, "", columnWidths["common_pct"]).TextAlignment = TextAlignment.MiddleRight;
        InsertXRTableCell(ref xrRow, "Årlig kostnad", columnWidths["cost_year"]).TextAlignment = TextAlignment.MiddleRight;

        int ctr = 0;
        // Add all the additional costs
        foreach (DataRow row in kontrakt.DSObject.Tables["leaseadd"].Rows)
        {
          string costType = "";
          double unitCosts = 0;

          double dateAdjustment = CalculateDateAdjustment(row["date_from"].ToString().Length == 0 ? rLeaseHead["rent_start_date"] : row["date_from"],
                                                          row["date_to"].ToString().Length == 0 ? rLeaseHead["rent_end_date"] : row["date_to"],
                                                          row["season_start_day"], row["season_start_month"], row["season_end_day"], row["season_end_month"]);

          // The shared pricing helper also fills costType and unitCosts for display. leasepro is
          // passed so area-based rows can use the total leased area.
          double yearlyCost = CalculateCostForAdditionSubtractionYearly(row, ref costType, ref unitCosts, dateAdjustment, kontrakt.DSObject.Tables["leasepro"]);

          yearCostAddition += yearlyCost;

          XRTableRow xrAddRow = new XRTableRow();
          if (ctr % 2 == 1)
          {
            xrAddRow.BackColor = rowColor;
          }
          ctr++;
          xrAddTable.Rows.Add(xrAddRow);

          InsertXRTableCell(ref xrAddRow, GetTextFromDB(row["description"]) , columnWidths["object"]);
          InsertXRTableCell(ref xrAddRow, GetTextFromDB(row["date_from"]), columnWidths["date"]);
          InsertXRTableCell(ref xrAddRow, GetTextFromDB(row["date_to"]), columnWidths["date"]);
          InsertXRTableCell(ref xrAddRow, costType, columnWidths["area"]);
          InsertXRTableCell(ref xrAddRow, FormatCurrency(unitCosts.ToString()), columnWidths["cost_sq"]).TextAlignment = TextAlignment.MiddleRight;
          InsertXRTableCell(ref xrAddRow, "", columnWidths["common_pct"]).TextAlignment = TextAlignment.MiddleRight;
          InsertXRTableCell(ref xrAddRow, FormatCurrency(yearlyCost.ToString()), columnWidths["cost_year"]).TextAlignment = TextAlignment.MiddleRight;
        }
        
          // Totals row built like the rental-period totals, using the additions sum.
          XRTableRow totRow = new XRTableRow();
          xrAddTable.Rows.Add(totRow);
          InsertXRTableCell(ref totRow, "", columnWidths["object"]);
          InsertXRTableCell(ref totRow, "", columnWidths["date"]);
          InsertXRTableCell(ref totRow, "", columnWidths["date"]);
          InsertXRTableCell(ref totRow, "", columnWidths["area"]);
          InsertXRTableCell(ref totRow, "", columnWidths["cost_sq"]);
          InsertXRTableCell(ref totRow, "Sum", columnWidths["common_pct"], BorderSide.Top, 1);
          InsertXRTableCell(ref totRow, FormatCurrency(yearCostAddition.ToString()), columnWidths["cost_year"], BorderSide.Top, 1).TextAlignment = TextAlignment.MiddleRight;

          xrAddTable.EndInit();
        top = (int)xrAddTable.TopF + (int)xrAddTable.HeightF + 10;
      }

      // Show the subtractions
      if (kontrakt.DSObject.Tables["leasesub"].Rows.Count > 0)
      {
        XRTable xrSubTable = new XRTable();
        xrSubTable.TopF = top;
        xrSubTable.WidthF = _widthF;
        xrSubTable.CanGrow = true;
        xrSubTable.CanShrink = true;
        xrSubTable.StyleName = "TableStyle";

        REL_ReportMain.Controls.Add(xrSubTable);

        xrSubTable.BeginInit();

        XRTableRow xrRow = new XRTableRow();
        xrRow.Borders = BorderSide.Bottom;
        xrRow.BorderWidth = 1;
        xrSubTable.Rows.Add(xrRow);
        InsertXRTableCell(ref xrRow, "Fradrag", columnWidths["object"]);
        InsertXRTableCell(ref xrRow, "Periode", columnWidths["date"]);
        InsertXRTableCell(ref xrRow, "", columnWidths["date"]);
        InsertXRTableCell(ref xrRow, "Fradrag for", columnWidths["area"]);
        InsertXRTableCell(ref xrRow, "Enhetspris", columnWidths["cost_sq"]).TextAlignment = TextAlignment.MiddleRight;
        InsertXRTableCell(ref xrRow, "", columnWidths["common_pct"]).TextAlignment = TextAlignment.MiddleRight;
        InsertXRTableCell(ref xrRow, "Årlig fradrag", columnWidths["cost_year"]).TextAlignment = TextAlignment.MiddleRight;

        int ctr = 0;
        // Add all the subtractions
        foreach (DataRow row in kontrakt.DSObject.Tables["leasesub"].Rows)
        {
          string costType = "";
          double unitCosts = 0;

          double dateAdjustment = CalculateDateAdjustment(row["date_from"].ToString().Length == 0 ? rLeaseHead["rent_start_date"] : row["date_from"],
                                                          row["date_to"].ToString().Length == 0 ? rLeaseHead["rent_end_date"] : row["date_to"],
                                                          row["season_start_day"], row["season_start_month"], row["season_end_day"], row["season_end_month"]);
          
          // Subtractions are priced with the same rules as additions. Their amounts stay positive
          // here; the minus sign is applied only in yearLeaseTotal.
          double yearlyCost = CalculateCostForAdditionSubtractionYearly(row, ref costType, ref unitCosts, dateAdjustment, kontrakt.DSObject.Tables["leasepro"]);
          
          yearCostSubstraction += yearlyCost;

          XRTableRow xrSubRow = new XRTableRow();
          if (ctr % 2 == 1)
          {
            xrSubRow.BackColor = rowColor;
          }
          ctr++;
          xrSubTable.Rows.Add(xrSubRow);

          InsertXRTableCell(ref xrSubRow, GetTextFromDB(row["description"]), columnWidths["object"]);
          InsertXRTableCell(ref xrSubRow, GetTextFromDB(row["date_from"]), columnWidths["date"]);
          InsertXRTableCell(ref xrSubRow, GetTextFromDB(row["date_to"]), columnWidths["date"]);
          InsertXRTableCell(ref xrSubRow, costType, columnWidths["area"]);
          InsertXRTableCell(ref xrSubRow, FormatCurrency(unitCosts.ToString()), columnWidths["cost_sq"]).TextAlignment = TextAlignment.MiddleRight;
          InsertXRTableCell(ref xrSubRow, "", columnWidths["common_pct"]).TextAlignment = TextAlignment.MiddleRight;
          InsertXRTableCell(ref xrSubRow, FormatCurrency(yearlyCost.ToString()), columnWidths["cost_year"]).TextAlignment = TextAlignment.MiddleRight;
        }

        XRTableRow totRow = new XRTableRow();
        xrSubTable.Rows.Add(totRow);
        InsertXRTableCell(ref totRow, "", columnWidths["object"]);
        InsertXRTableCell(ref totRow, "", columnWidths["date"]);
        InsertXRTableCell(ref totRow, "", columnWidths["date"]);
        InsertXRTableCell(ref totRow, "", columnWidths["area"]);
        InsertXRTableCell(ref totRow, "", columnWidths["cost_sq"]);
        InsertXRTableCell(ref totRow, "Sum", columnWidths["common_pct"], BorderSide.Top, 1);
        InsertXRTableCell(ref totRow, FormatCurrency(yearCostSubstraction.ToString()), columnWidths["cost_year"], BorderSide.Top, 1).TextAlignment = TextAlignment.MiddleRight;

        xrSubTable.EndInit();
        top = (int)xrSubTable.TopF + (int)xrSubTable.HeightF + 10;
      }

      // Example: 100000 in periods + 12000 in additions − 5000 in subtractions gives 107000.
      double yearLeaseTotal = yearCost + yearCostAddition - yearCostSubstraction;

      // Only show sum line if any leasepro, leaseadd or leasesub rows exist
      if( kontrakt.DSObject.Tables["leasepro"].Rows.Count > 0 || 
          kontrakt.DSObject.Tables["leaseadd"].Rows.Count > 0 ||
          kontrakt.DSObject.Tables["leasesub"].Rows.Count > 0)
      {
        XRTable xrSummary = new XRTable();
        xrSummary.TopF = top;
        xrSummary.WidthF = _widthF;
        xrSummary.CanGrow = true;
        xrSummary.CanShrink = true;
        xrSummary.StyleName = "TableStyle";

        REL_ReportMain.Controls.Add(xrSummary);

        xrSummary.BeginInit();

        XRTableRow xrSumRow = new XRTableRow();
        xrSummary.Rows.Add(xrSumRow);
        // Bold variant of the TableStyle font, so only the grand-total row stands out.
        xrSumRow.Font = new Font(plainStyle.Font, FontStyle.Bold);
        InsertXRTableCell(ref xrSumRow, "", columnWidths["object"]);
        InsertXRTableCell(ref xrSumRow, "", columnWidths["date"]);
        InsertXRTableCell(ref xrSumRow, "", columnWidths["date"]);
        InsertXRTableCell(ref xrSumRow, "", columnWidths["area"]);
        InsertXRTableCell(ref xrSumRow, "", columnWidths["cost_sq"]);
        InsertXRTableCell(ref xrSumRow, "Total sum", columnWidths["common_pct"], BorderSide.Top, 1);
        InsertXRTableCell(ref xrSumRow, FormatCurrency(yearLeaseTotal.ToString()), columnWidths["cost_year"], BorderSide.Top, 1).TextAlignment = TextAlignment.MiddleRight;

        xrSummary.EndInit();
        top = (int)xrSummary.TopF + (int)xrSummary.HeightF + 10;
      }

      if (kontrakt.DSObject.Tables["leasepara"].Rows.Count > 0)
      {
        DataTable leaParaTemplates = kontrakt.DSObject.Tables["leasepara"];
        // Which overload fills the paragraph BLOBs depends on IsDummy; dummy contracts pass
        // "LEAPARAGRAPH" as an extra argument.
        if (kontrakt.IsDummy)
        {
          cDBParagraph.FillBLOBInParagraphTable(ActiveDatabase.DatabaseHandler, ref leaParaTemplates, "LEAPARAGRAPH");
        }
        else
        {
          cDBParagraph.FillBLOBInParagraphTable(ActiveDatabase.DatabaseHandler, ref leaParaTemplates);
        }
        // An empty filter selects every row, ordered by the sorting column, so paragraphs print in
        // that order regardless of their order in the table.
        foreach (DataRow row in kontrakt.DSObject.Tables["leasepara"].Select("", "sorting ASC"))
        {
          string bodyText = "<size=12><b>" + row["description"].ToString() + "</b><br><size=10>";
          // The stored bytes are turned into text by cDBParagraph. The result is treated as RTF
          // when placeholders are replaced and when the text is wrapped.
          string paraText = cDBParagraph.GetTextFromBytes(row.Field<byte[]>("paragraph_text"));
          string paraDesc = row["description"].ToString();


          // page_break "F" inserts a break before the paragraph heading and "E" after its body.
          // Any other value inserts no break.
          if (row["page_break"].ToString() == "F")
          {
            XRPageBreak xrpageBreak = new XRPageBreak();
            xrpageBreak.TopF = top;
            REL_ReportMain.Controls.Add(xrpageBreak);
            // Moves top past the break so the next control does not share its position.
            top += 10;
          }

          XRRichText xrrRTHeader = new XRRichText();
          xrrRTHeader.TopF = top;
          xrrRTHeader.HeightF = 100;
          xrrRTHeader.WidthF = _widthF;
          // The plain description is wrapped as bold 12-point RTF unless it already starts as RTF.
          xrrRTHeader.Rtf = GetRtfText(paraDesc, true);
          xrrRTHeader.CanGrow = true;
          xrrRTHeader.CanShrink = true;
          REL_ReportMain.Controls.Add(xrrRTHeader);

          // A fixed 100 units is reserved for the heading; CanGrow lets the control grow when the
          // report is rendered.
          top += 100;

          // Each [field] placeholder is replaced with the matching lealease value before the text
          // is rendered.
          paraText = SearchAndReplaceInRTFText(kontrakt, paraText);
          bodyText += paraText + "<br>";

          XRRichText xrrRT = new XRRichText();
          xrrRT.TopF = top;
          xrrRT.HeightF = 100;
          xrrRT.WidthF = _widthF;
          xrrRT.Rtf = GetRtfText(paraText, false);
          xrrRT.CanGrow = true;
          xrrRT.CanShrink = true;
          REL_ReportMain.Controls.Add(xrrRT);

          // The body reserves 100 units plus a 10-unit gap before the next paragraph.
          top = top + 100 + 10;


          if (row["page_break"].ToString() == "E")
          {
            XRPageBreak xrpageBreak = new XRPageBreak();
            xrpageBreak.TopF = top;
            REL_ReportMain.Controls.Add(xrpageBreak);
            top += 10;
          }
        }
      }

      XRRichText xrFooterText = new XRRichText();
      // Positioned within the footer band. A null ReportFooterAsHTML leaves the text empty.
      xrFooterText.TopF = 80;
      xrFooterText.HeightF = 100;
      xrFooterText.WidthF = _widthF;
      string rhtml = kontrakt.ReportFooterAsHTML;
      if (rhtml != null)
      {
        xrFooterText.Html = rhtml;
      }
      xrFooterText.CanGrow = true;
      xrFooterText.CanShrink = true;
      REL_ReportFooter.Controls.Add(xrFooterText);


      // Bands are added in order: header, detail, footer.
      REL_LeaseContract.Bands.Add(REL_ReportHead);
      REL_LeaseContract.Bands.Add(REL_ReportMain);
      REL_LeaseContract.Bands.Add(REL_ReportFooter);
      Bands.Add(REL_LeaseContract);
      
    }


    /// <summary>
    /// Fills [field] placeholders in RTF from the contract's lealease row, found by Lealease_ID. It
    /// walks two strings in step. The plain text rendered from the RTF gives the field names free
    /// of RTF control codes. The raw RTF is where the replacement is made, and the method expects
    /// each [..] pair to appear in the same order in both strings.
    /// </summary>
    private static string SearchAndReplaceInRTFText(LeieKontrakt kontrakt, string paraText)
    {
      XRRichText xrrTemp = new XRRichText();

      // Loading the RTF into a scratch control and reading Text yields the visible plain text.
      xrrTemp.Rtf = paraText;
      string tmpStr = xrrTemp.Text;

      int startIndex = tmpStr.IndexOf("[");
      int endIndex = 0;

      int startrtfIndex = paraText.IndexOf("[");
      int endrtfIndex = 0;

      while (startIndex != -1)
      {
        // An unmatched '[' ends the loop and leaves the rest of the text unchanged.
        endIndex = tmpStr.IndexOf("]", startIndex);
        if (endIndex == -1)
          break;

        // The substring stops before ']' and the Trim removes the leading '[', so
        // "[rent_start_date]" becomes rent_start_date.
        string fieldName = tmpStr.Substring(startIndex, endIndex - startIndex).Trim('[', ']');
        string fieldValue = "";

        try
        {
          // Rows.Find needs lealease to have a primary key. An unknown column name raises the
          // ArgumentException handled below; other exceptions are rethrown by the second handler.
          object fieldValueObj = kontrakt.DSObject.Tables["lealease"].Rows.Find(kontrakt.Lealease_ID)[fieldName];

          // Dates use the current culture's short date format. Any other value, including DBNull
          // (which prints as ""), is shown through ToString.
          if (fieldValueObj is DateTime)
          {
            fieldValue = ((DateTime)fieldValueObj).ToShortDateString();
          }
          else
          {
            if (fieldValueObj != null)
            {
              fieldValue = fieldValueObj.ToString();
            }
          }
        }
        catch (ArgumentException e)
        {
          string argVariable = "";
          // Appends the text between the first two single quotes of the exception message, if any,
          // to the user message about the missing field.
          int argStart = e.Message.IndexOf("'");
          if (argStart != -1)
          {
            argVariable = ": " + e.Message.Substring(argStart + 1, e.Message.IndexOf("'", argStart + 1) - argStart - 1);
          }
          cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("LEA_PARAFIELDNOTFOUND") + argVariable);
        }
        catch (Exception e)
        {
          throw e;
        }
        finally
        {
          // Runs whether or not the lookup succeeded. A field that cannot be found is therefore
          // replaced with an empty string, and the scan still moves on. The RTF span runs from '['
          // to the next ']' and includes any formatting codes inside it; every identical span is
          // replaced, and the search resumes at the same position because the text there has
          // changed.
          endrtfIndex = paraText.IndexOf("]", startrtfIndex);
          string replaceText = paraText.Substring(startrtfIndex, endrtfIndex + 1 - startrtfIndex);
          paraText = paraText.Replace(replaceText, fieldValue);   
          startrtfIndex = paraText.IndexOf("[", startrtfIndex);   

          // Keeps the plain copy in step with the RTF so that the next field name is read from the
          // matching placeholder.
          tmpStr = tmpStr.Replace("[" + fieldName + "]", fieldValue);
          startIndex = tmpStr.IndexOf("[", startIndex);
        }
      }

      return paraText;
    }


    /// <summary>
    /// Text that already starts with the literal "{\rtf" is returned unchanged. Other text is
    /// wrapped in a minimal RTF document: \fs24 (12 pt, since RTF counts half-points) and bold for
    /// headings, \fs20 (10 pt) for body text.
    /// </summary>
    private string GetRtfText(string paraText, bool header)
    {
      if ((paraText.StartsWith("{\rtf")) || (paraText.StartsWith("{\\rtf")))
        return paraText;

      if (header)
        paraText = string.Format("{0}{1}{2}", @"{\rtf1\deff0\fs24\b ", paraText, @"\par}");

      else
        paraText = string.Format("{0}{1}{2}", @"{\rtf1\deff0\fs20 ", paraText, @"\par}");

      return paraText;
    }

    /// <summary>
    /// Prices one addition or subtraction row. Only the first matching rule applies, in this order:
    /// cost_year, then cost_month, then cost_unit together with num_units, then unit_description
    /// "M2" with num_units empty. costType and unitCosts are returned by reference for the display
    /// cells. If no rule matches, they keep the caller's "" and 0 and the result is 0.
    /// </summary>
    private double CalculateCostForAdditionSubtractionYearly(DataRow additionSubtractionRow, ref string costType, ref double unitCosts, double dateAdjustment, DataTable leasePro)
    {
      double totalCost = 0;

      if (additionSubtractionRow["cost_year"].ToString().Length > 0)
      {
        costType = "Årlig leie";
        double.TryParse(additionSubtractionRow["cost_year"].ToString(), out unitCosts);
        totalCost = unitCosts * dateAdjustment;
      }
      else if (additionSubtractionRow["cost_month"].ToString().Length > 0)
      {
        costType = "Månedlig leie";
        double.TryParse(additionSubtractionRow["cost_month"].ToString(), out unitCosts);
        totalCost = 12 * unitCosts * dateAdjustment;
      }
      else if (additionSubtractionRow["cost_unit"].ToString().Length > 0 && additionSubtractionRow["num_units"].ToString().Length > 0)
      {
        // Example: num_units 4 at cost_unit 250 with a year fraction of 1 gives 1000. The
        // cost-type cell shows "4.00" followed by the unit description in lower case.
        costType = FormatNumber(GetTextFromDB(additionSubtractionRow["num_units"]), GetTextFromDB(additionSubtractionRow["unit_description"]).ToLower());
        double numberUnits = 0;
        double.TryParse(additionSubtractionRow["num_units"].ToString(), out numberUnits);
        double.TryParse(additionSubtractionRow["cost_unit"].ToString(), out unitCosts);
        totalCost = numberUnits * unitCosts * dateAdjustment;
      }
      else if (additionSubtractionRow["unit_description"].ToString() == "M2" && additionSubtractionRow["num_units"].ToString().Length == 0)
      {
        double totalArea;
        // Uses the total invoiceable area of all rental periods. This rule is reached only when
        // cost_unit or num_units is empty, so an empty cost_unit gives 0 here.
        totalCost = CalculateAreaBasedCostYearly(additionSubtractionRow, leasePro, out totalArea) * dateAdjustment;
        costType = FormatNumber(totalArea.ToString(), GetTextFromDB(additionSubtractionRow["unit_description"]).ToLower());
        double.TryParse(additionSubtractionRow["cost_unit"].ToString(), out unitCosts);
      }


      return totalCost;
    }


    /// <summary>
    /// Adds up the invoiceable area of every leasepro row and multiplies it by this row's
    /// cost_unit. Example: rows of 100 and 50 m2 at cost_unit 20 give 150 * 20 = 3000. If cost_unit
    /// does not parse, the method returns 0 before the loop and totalArea stays 0.
    /// </summary>
    private double CalculateAreaBasedCostYearly(DataRow additionSubtractionRow, DataTable leasePro, out double totalArea)
    {
      totalArea = 0;
      double cost = 0;
      double overallUnitCost = 0;

      if (!double.TryParse(additionSubtractionRow["cost_unit"].ToString(), out overallUnitCost))
      {
        return cost;
      }

      foreach (DataRow row in leasePro.Rows)
      {

        // Make sure that we use the same code that createt the invoice data.
        double area = InvoiceCalculations.GetInvoiceableAreaForLeaseObject(row);
        totalArea += area;
      }

      cost = totalArea * overallUnitCost;

      return cost;
    }

    /// <summary>
    /// Returns the year fraction that a priced row covers. A DBNull start date returns 0, which
    /// zeroes the row's cost. When both dates fall in the same calendar year, the fraction is
    /// invoiceable days / 360 and seasons are ignored. Otherwise the fraction stays 1, unless all
    /// four season fields are set.
    /// </summary>
    private double CalculateDateAdjustment(object dateFrom, object dateTo, object startDSeason, object startMSeason, object endDSeason, object endMSeason)
    {
      double yearFraction = 1;
      bool calcSeason = true;

      if (dateFrom is DBNull)
        return 0;

      DateTime f = (DateTime)dateFrom;
      if (!(dateTo is DBNull))
      {
        DateTime t = (DateTime)dateTo;
        if (f.Year == t.Year)
        {
          // The end date is passed first, then the start date; the 360-day divisor is the base for
          // the year.
          yearFraction = InvoiceCalculations.GetInvoiceableDaysInPeriod(t, f) / 360.0; 
          calcSeason = false;
        }
      }

      // Seasonal adjustment
      if (!(startDSeason is DBNull) && !(startMSeason is DBNull) && !(endDSeason is DBNull) && !(endMSeason is DBNull) && startDSeason != null && startMSeason != null && endDSeason != null && endMSeason != null && calcSeason)
      {
        // Season dates are built in the current year. A day/month pair that does not exist makes
        // the DateTime constructor throw. A season whose end falls on or before its start keeps
        // the fraction at 1.
        DateTime sd = new DateTime(DateTime.Now.Year, int.Parse(startMSeason.ToString()), int.Parse(startDSeason.ToString()));
        DateTime ed = new DateTime(DateTime.Now.Year, int.Parse(endMSeason.ToString()), int.Parse(endDSeason.ToString()));

        TimeSpan s = ed - sd;

        if (s.Days > 0)
        {
          yearFraction = InvoiceCalculations.GetInvoiceableDaysInPeriod(ed, sd) / 360.0;
        }
      }


      return yearFraction;
    }

    /// <summary>
    /// Calendar day count: 366 in leap years, otherwise 365.
    /// </summary>
    private int DaysInYear(int year)
    {
      if (DateTime.IsLeapYear(year))
        return 366;

      return 365;
    }

    /// <summary>
    /// Turns a database value into display text. Null and DBNull become "", dates use the short
    /// date format, and numeric text is round-tripped through double. For example, "12.50" becomes
    /// "12.5" when the current culture uses '.' as its decimal separator. Any other value is
    /// returned through ToString.
    /// </summary>
    private string GetTextFromDB(object dbObject)
    {
      if (dbObject == null || dbObject is DBNull)
        return "";

      if (dbObject is DateTime)
      {
        DateTime temp = (DateTime)dbObject;
        return temp.ToShortDateString();
      }

      double areaNumber = 0;

      if (double.TryParse(dbObject.ToString(), out areaNumber))
      {
        return areaNumber.ToString();
      }

      return dbObject.ToString();
    }


    /// <summary>
    /// Parsable numbers are shown with two decimals, followed by the unit unless it is null; "120"
    /// with "m2" gives "120.00 m2". Text that does not parse is returned unchanged.
    /// </summary>
    private string FormatNumber(string number, string unit)
    {
      Double area = 0;
      if (Double.TryParse(number, out area))
      {
        if (unit == null)
          return string.Format("{0:f2}", area);

        return string.Format("{0:f2} {1}", area, unit);
      }

      return string.Format("{0}", number);
    }


    /// <summary>
    /// The amount arrives as text from double.ToString and is parsed back with the same culture. It
    /// is shown as the currency symbol followed by the custom pattern "# ##0.00", right-aligned in
    /// a 15-character field. Text that does not parse is returned unchanged.
    /// </summary>
    private string FormatCurrency(string amount)
    {
      Double costSq = 0;

      if (Double.TryParse(amount, out costSq))
      {
        return string.Format("{0}{1,15:# ##0.00}", _currencySym, costSq);
      }

      return amount.ToString();
    }


    /// <summary>
    /// Adds a cell as the percentage overload does, then sets a border side and width; used for the
    /// "Sum" and total cells.
    /// </summary>
    private XRTableCell InsertXRTableCell(ref XRTableRow row, string cellText, double cellWidth, BorderSide borderSide, int borderWidth)
    {
      XRTableCell cell = InsertXRTableCell(ref row, cellText, cellWidth);
      cell.Borders = borderSide;
      cell.BorderWidth = borderWidth;
      return cell;

    }

    /// <summary>
    /// Creates a left-aligned cell sized as a percentage of _widthF, or of the row width when
    /// _widthF is not positive. For example, 20 gives 600 * 0.2 = 120. A width of 0 or outside
    /// 0–100 leaves the default cell width. Callers that need right alignment set TextAlignment on
    /// the returned cell afterwards.
    /// </summary>
    private XRTableCell InsertXRTableCell(ref XRTableRow row, string cellText, double percentWidth)
    {
      XRTableCell cell = new XRTableCell();
      cell.Text = cellText;

      if (percentWidth != 0 && percentWidth >= 0 && percentWidth <= 100)
      {
        if (_widthF > 0)
        {
          cell.WidthF = (float)((double)_widthF * (percentWidth / 100));
        }
        else
        {
          cell.WidthF = (float)((double)row.WidthF * (percentWidth / 100));
        }
      }
      cell.TextAlignment = TextAlignment.MiddleLeft;
      row.Cells.Add(cell);

      return cell;
    }
  }
}
