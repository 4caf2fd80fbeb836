using System;
using System.Text;

using System.Data;
using CommonLibraries.DatabaseManager;
using LanviVan;
using System.IO;

namespace FDVLib
{
  /// <summary>
  /// Class to get BLOB from the db
  /// </summary>
  public class cDBParagraph
  {
    private const string kLeaParagraphTable = "LEAPARAGRAPH";
    private const string kLeaParagraphID = "LEAPARAGRAPH_ID";
    private const string kLeaseParaTable = "LEASEPARA";
    private const string kLeaseParaID = "LEALEASE_ID";
    private const string kParagraphText = "PARAGRAPH_TEXT";

    /// <summary>
    /// Returns "OK" or an error message rather than throwing. The key columns read depend on the
    /// table: LEAPARAGRAPH uses its ID, LEASEPARA uses the paragraph ID plus the lease ID.
    /// </summary>
    public static string FillBLOBInParagraphRow(DatabaseHandler connection, ref DataRow dataRow, string tableName)
    {
      string s_error = "OK";
      if (dataRow == null)
      {
        s_error = "dataRow object is null in cDBParagraph";
        return s_error;
      }
      try
      {
        MemoryStream completeMemoryStream = null;

        switch (tableName.ToUpperInvariant())
        {
          case kLeaParagraphTable:
            s_error = cLobEvents.GetBlobAsMS(connection, true, false, ref completeMemoryStream, dataRow[kLeaParagraphID].ToString(), kLeaParagraphTable, kParagraphText);
            break;
          case kLeaseParaTable:
            string[] blodKeyvalues = new string[] { dataRow[kLeaParagraphID].ToString(), dataRow[kLeaseParaID].ToString() };
            s_error = cLobEvents.GetBlobAsMS(connection, true, false, ref completeMemoryStream, blodKeyvalues, kLeaseParaTable, kParagraphText);
            break;
          default:
            s_error = "Invalid tablename for getting paragraph BLOB";
            break;
        }
        // No blob has been stored yet, e.g. because paragraph is empty. This is not an error in this situation.
        if (s_error == "NotFound")
        {
          s_error = "OK";
        }
        if (s_error == "OK" && completeMemoryStream != null)
        {
          // The blob is stored only when the column is byte[], otherwise the row is left untouched
          // and the stream is still closed.
          if (dataRow.Table.Columns[kParagraphText].DataType == typeof(byte[]))
          {
            dataRow[kParagraphText] = completeMemoryStream.ToArray();
          }
          completeMemoryStream.Close();
        }
      }
      catch (DatabaseException db)
      {
        s_error = db.DatabaseMessage;
      }
      catch (Exception e)
      {
        s_error = e.Message;
      }
      return s_error;
    }

    /// <summary>
    /// A fill paragraph rows with BLOB. Pass connection and update the rows manually yourself after using this function.
    /// </summary>
    /// <param name="dataTable">Datatable with paragraph rows from the DB</param>
    /// <param name="reloadAllRows">true if all rows should be reloaded</param>
    public static string FillBLOBInParagraphTable(DatabaseHandler connection, ref DataTable dataTable, bool reloadAllRows)
    {
      string tableName = dataTable.TableName;
      return FillBLOBInParagraphTable(connection, ref dataTable, tableName, reloadAllRows);
    }

    /// <summary>
    /// Fills the paragraph rows of the table that still lack their BLOB.
    /// </summary>
    public static string FillBLOBInParagraphTable(DatabaseHandler connection, ref DataTable dataTable)
    {
      return FillBLOBInParagraphTable(connection, ref dataTable, false);
    }

    /// <summary>
    /// Fills the rows that still lack their BLOB, read from the paragraph table tableName.
    /// </summary>
    public static string FillBLOBInParagraphTable(DatabaseHandler connection, ref DataTable dataTable, string tableName)
    {
      return FillBLOBInParagraphTable(connection, ref dataTable, tableName, false);
    }

    /// <summary>
    /// Returns "OK" or the last error from any row. Earlier row errors are overwritten, and the
    /// loop continues past failures.
    /// </summary>
    public static string FillBLOBInParagraphTable(DatabaseHandler connection, ref DataTable dataTable, string tableName, bool reloadAllRows)
    {
      string s_error = "OK";
      // The name check comes before the null check, and a null tableName throws here instead of
      // returning a message.
      if (tableName.ToUpperInvariant() != kLeaParagraphTable && tableName.ToUpperInvariant() != kLeaseParaTable)
      {
        s_error = "Invalid table name for getting paragraph BLOBs";
        return s_error;
      }
      if (dataTable == null)
      {
        s_error = "Datatable object is null in cDBParagraph";
        return s_error;
      }
      for (int i = 0; i < dataTable.Rows.Count; i++)
      {
        DataRow dataRow = dataTable.Rows[i];
        // get the BLOB only if the PARAGRAPH is null
        // if we update after inserting a paragraph row then we need to reload this anyway...
        if ((dataRow[kParagraphText] == DBNull.Value || dataRow[kParagraphText] == null) | reloadAllRows)
        {
          string s_errorTmp = FillBLOBInParagraphRow(connection, ref dataRow, tableName);
          if (s_errorTmp != "OK")
          {
            s_error = s_errorTmp;
          }
        }
      }
      return s_error;
    }

    /// <summary>
    /// Returns an empty string for null. Encoding.Default is the machine's ANSI code page, so the
    /// text depends on the machine's regional settings.
    /// </summary>
    public static string GetTextFromBytes(byte[] arrayWithText)
    {
      if (arrayWithText == null)
      {
        return "";
      }
      else
      {
        return System.Text.Encoding.Default.GetString(arrayWithText);
      }
    }
  }
}
