/*
 * Declares reading a cell, writing a cell and refreshing an Excel document, with cells addressed
 * by sheet name, column string and row number.
 */
using System.Windows.Forms;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Office2010.Drawing.Charts;

using FDVLib;

namespace RentalModule.ExcelFunctions
{
    public interface IExcelDocument
    {
        CellValue ReadCell(string sheetName, string cellColumn, int cellRow);
        void UpdateCell(string sheetName, string cellColumn, int cellRow, object cellValue);
        void Refresh();
    }
}
