/*
 * Builds SQL text fragments for date conversion, case-style value mapping, conversion to text or
 * number, and date comparison; no query is run here. Apart from EscapeApostrophs, each method
 * reads cStartData.DBProvider and the static debugdbtype on every call and returns either SQL
 * Server syntax (convert, case, datepart) or to_date/decode/to_char syntax for any other provider.
 * Arguments are concatenated unchanged, so callers must pass field names, quoted literals and
 * formats that are already valid SQL, using EscapeApostrophs for string values they wrap in
 * quotes.
 */
using System;
using System.Resources;

using CommonLibraries.DatabaseManager;
using CommonLibraries.ApplicationResources;

namespace FDVLib
{
  public class cDBFunctions
  {
    /// <summary>
    /// Shared by every caller in the process; setting it to "SQLServer" forces SQL Server syntax
    /// from every method whatever cStartData.DBProvider says, while any other value leaves the
    /// choice to the provider.
    /// </summary>
    public static string debugdbtype = "";

    /// <summary>
    /// Returns a column name, not an expression: TIMESTAMP_FIELD under the SQL Server branch and
    /// TIMESTAMP otherwise.
    /// </summary>
    public static string timestampfieldname()
    {
      if (cStartData.DBProvider == "MSAccess" ||
        cStartData.DBProvider == "SQLServer" ||
      cDBFunctions.debugdbtype == "SQLServer")
      {
        return "TIMESTAMP_FIELD";
      }
      else
      {
        return "TIMESTAMP";
      }
    }

    #region to_date

    /// <summary>
    /// s_format is matched case-insensitively but with its apostrophes, so callers pass
    /// "'DD.MM.YYYY'" and not DD.MM.YYYY; the same quoted text is passed straight into to_date on
    /// the other branch.
    /// </summary>
    public static string to_date(string s_field, string s_format)
    {
      if (cStartData.DBProvider == "MSAccess" ||
        cStartData.DBProvider == "SQLServer" ||
      cDBFunctions.debugdbtype == "SQLServer")
      {
        if (s_format.ToUpper() == "'YYYY'")
        {
          return "convert(datetime," + s_field + ")";
        }
        else
          if (s_format.ToUpper() == "'MM'")
        {
          return "convert(datetime," + s_field + ")";
        }
        else
            if (s_format.ToUpper() == "'DD.MM.YYYY HH24:MI:SS'")
        {
          // Style 104 parses day.month.year, so '05.03.1999 14:07:33' is read as 5 March.
          return "convert(datetime, " + s_field + ", 104)";
        }
        else
              if (s_format.ToUpper() == "'YYYY-MM-DD HH24:MI:SS'")
        {
          // Style 120 parses year-month-day with a 24-hour time, as in '1999-03-05 14:07:33'.
          return "convert(datetime, " + s_field + ", 120)";
        }
        else
                if (s_format.ToUpper() == "'DD.MM.YYYY'")
        {
          return "convert(datetime," + s_field + ", 104)";
        }
        else
                  if (s_format.ToUpper() == "'DDMMYYYY'")
        {
          // Reorders the digits before parsing: '05031999' becomes '1999' + '03' + '05' =
          // '19990305', which style 112 reads as yyyymmdd.
          return "convert(datetime, (substring(" + s_field + ", 5, 4) + substring(" + s_field + ", 3, 2) + substring(" + s_field + ", 1, 2)), 112)";
        }
        else
                    if (s_format.ToUpper() == "'YYYYMMDD'")
        {
          return "convert(datetime, " + s_field + ", 112)";
        }
        else
        {
          // Unknown formats get a plain convert that relies on the server's default parsing.
          return "convert(datetime, " + s_field + ")";
        }
      }
      else
      {
        // An empty format yields a single-argument to_date, leaving the format to the database
        // session.
        if (s_format.Length > 0)
        {
          return "to_date(" + s_field + "," + s_format + ")";
        }
        else
        {
          return "to_date(" + s_field + ")";
        }
      }
    }

    /// <summary>
    /// Values and results are inserted as given, so decode("STATUS","1","'A'","'B'") yields "case
    /// STATUS when 1 then 'A' else 'B' end" or "decode(STATUS,1,'A','B')"; string results must
    /// arrive already quoted.
    /// </summary>
    public static string decode(string s_expr, string s_val1, string s_res1, string s_else)
    {
      if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || debugdbtype == "SQLServer")
      {
        return "case " + s_expr + " when " + s_val1 + " then " + s_res1 + " else " + s_else + " end";
      }
      else
      {
        return "decode(" + s_expr + "," + s_val1 + "," + s_res1 + "," + s_else + ")";
      }
    }

    /// <summary>
    /// Same as the two-argument form with two value/result pairs, tested in the order given.
    /// </summary>
    public static string decode(string s_expr, string s_val1, string s_res1,
                                string s_val2, string s_res2,
                                string s_else)
    {
      if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || debugdbtype == "SQLServer")
      {
        return "case " + s_expr +
               " when " + s_val1 + " then " + s_res1 +
               " when " + s_val2 + " then " + s_res2 +
               " else " + s_else + " end";
      }
      else
      {
        return "decode(" + s_expr + ","
                         + s_val1 + "," + s_res1 + ","
                         + s_val2 + "," + s_res2 + ","
                         + s_else
                         + ")";
      }
    }

    /// <summary>
    /// Three value/result pairs, in order, with s_else for anything unmatched.
    /// </summary>
    public static string decode(string s_expr, string s_val1, string s_res1,
                                string s_val2, string s_res2,
                                string s_val3, string s_res3,
                                string s_else)
    {
      if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || debugdbtype == "SQLServer")
      {
        return "case " + s_expr +
               " when " + s_val1 + " then " + s_res1 +
               " when " + s_val2 + " then " + s_res2 +
               " when " + s_val3 + " then " + s_res3 +
               " else " + s_else + " end";
      }
      else
      {
        return "decode(" + s_expr + ","
                         + s_val1 + "," + s_res1 + ","
                         + s_val2 + "," + s_res2 + ","
                         + s_val3 + "," + s_res3 + ","
                         + s_else
                         + ")";
      }
    }

    /// <summary>
    /// Five value/result pairs; there is no overload for four, so callers with four pairs must
    /// repeat a pair or use another overload.
    /// </summary>
    public static string decode(string s_expr, string s_val1, string s_res1,
                                string s_val2, string s_res2,
                                string s_val3, string s_res3,
                                string s_val4, string s_res4,
                                string s_val5, string s_res5,
                                string s_else)
    {
      if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || debugdbtype == "SQLServer")
      {
        return "case " + s_expr +
               " when " + s_val1 + " then " + s_res1 +
               " when " + s_val2 + " then " + s_res2 +
               " when " + s_val3 + " then " + s_res3 +
               " when " + s_val4 + " then " + s_res4 +
               " when " + s_val5 + " then " + s_res5 +
               " else " + s_else + " end";
      }
      else
      {
        return "decode(" + s_expr + ","
                         + s_val1 + "," + s_res1 + ","
                         + s_val2 + "," + s_res2 + ","
                         + s_val3 + "," + s_res3 + ","
                         + s_val4 + "," + s_res4 + ","
                         + s_val5 + "," + s_res5 + ","
                         + s_else
                         + ")";
      }
    }

    /// <summary>
    /// Ten pairs; unlike the smaller overloads, the case branch is wrapped in parentheses, so it
    /// can sit inside larger expressions without regrouping.
    /// </summary>
    public static string decode(string s_expr, string s_val1, string s_res1,
      string s_val2, string s_res2,
      string s_val3, string s_res3,
      string s_val4, string s_res4,
      string s_val5, string s_res5,
      string s_val6, string s_res6,
      string s_val7, string s_res7,
      string s_val8, string s_res8,
      string s_val9, string s_res9,
      string s_val10, string s_res10,
      string s_else)
    {
      if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || debugdbtype == "SQLServer")
      {
        return "(case " + s_expr +
               " when " + s_val1 + " then " + s_res1 +
               " when " + s_val2 + " then " + s_res2 +
               " when " + s_val3 + " then " + s_res3 +
               " when " + s_val4 + " then " + s_res4 +
               " when " + s_val5 + " then " + s_res5 +
               " when " + s_val6 + " then " + s_res6 +
               " when " + s_val7 + " then " + s_res7 +
               " when " + s_val8 + " then " + s_res8 +
               " when " + s_val9 + " then " + s_res9 +
               " when " + s_val10 + " then " + s_res10 +
               " else " + s_else + " end)";
      }
      else
      {
        return "decode(" + s_expr + ","
                         + s_val1 + "," + s_res1 + ","
                         + s_val2 + "," + s_res2 + ","
                         + s_val3 + "," + s_res3 + ","
                         + s_val4 + "," + s_res4 + ","
                         + s_val5 + "," + s_res5 + ","
                         + s_val6 + "," + s_res6 + ","
                         + s_val7 + "," + s_res7 + ","
                         + s_val8 + "," + s_res8 + ","
                         + s_val9 + "," + s_res9 + ","
                         + s_val10 + "," + s_res10 + ","
                         + s_else
                         + ")";
      }
    }
    #endregion

    #region to_char

    /// <summary>
    /// Passes an empty format, which on the SQL Server branch falls through to the double precision
    /// conversion and otherwise gives to_char(field).
    /// </summary>
    public static string to_char(string s_field)
    {
      return to_char(s_field, "");
    }

    public static string to_char(string s_field, string s_format)
    {
      if (cStartData.DBProvider == "MSAccess" ||
        cStartData.DBProvider == "SQLServer" ||
      cDBFunctions.debugdbtype == "SQLServer")
      {
        // Formats come in two spellings: single-quoted, as in 'DD.MM.YYYY', and doubled, as in
        // ''DD.MM.YYYY''; the doubled forms emit doubled apostrophes in their own literals so the
        // result can be placed inside an outer quoted SQL string.
        if (s_format.ToUpper() == "'YYYY'")
        {
          return "convert(varchar,datepart(year," + s_field + "))";
        }
        else
          if (s_format.ToUpper() == "''YYYY''")
        {
          return "convert(varchar,datepart(year," + s_field + "))";
        }
        else
            if (s_format.ToUpper() == "'MM'")
        {
          // Pads the month: for March, '0' + '3' gives '03', and right(...,2) keeps '03'; for
          // December, '012' becomes '12'.
          return "right('0' + convert(varchar(2),datepart(month," + s_field + ")),2)";
        }
        else
              if (s_format.ToUpper() == "'DD.MM.YYYY HH24:MI:SS'")
        {
          // Style 104 gives dd.mm.yyyy and style 108 gives hh:mi:ss, so the result looks like
          // '05.03.1999 14:07:33'.
          return "convert(varchar(10), " + s_field + ", 104) + ' ' + convert(varchar(8), " + s_field + ", 108)";
        }
        else
                if (s_format.ToUpper() == "''DD.MM.YYYY - HH24.MI.SS''")
        {
          return "convert(varchar(10), " + s_field + ", 104) + '' - '' + convert(varchar(8), " + s_field + ", 108)";
        }
        else
                  if (s_format.ToUpper() == "''DD.MM.YYYY - HH24.MI''")
        {
          // Style 108 yields 'hh:mi:ss', and substring 1 to 5 keeps 'hh:mi', so 14:07:33 becomes
          // '14:07'.
          return "convert(varchar(10), " + s_field + ", 104) + '' - '' + substring(convert(varchar(8), " + s_field + ", 108), 1, 5)";
        }
        else
                    if (s_format.ToUpper() == "''DD.MM.YYYY - HH.MI''")
        {
          // Produces the same 24-hour text as the HH24.MI branch above.
          return "convert(varchar(10), " + s_field + ", 104) + '' - '' + substring(convert(varchar(8), " + s_field + ", 108), 1, 5)";
        }
        else
                      if (s_format.ToUpper() == "'HH24:MI:SS'")
        {
          return "convert(varchar(8), " + s_field + ", 108)";
        }
        else
                        if (s_format.ToUpper() == "'DD.MM.YYYY'")
        {
          return "convert(varchar(10), " + s_field + ", 104)";
        }
        else
                          if (s_format.ToUpper() == "''YYYY.MM.DD''")
        {
          // Month and day are padded to two digits, so 5 March 1999 gives '1999.03.05'.
          return "convert(varchar,datepart(year," + s_field + ")) + ''.'' + right(''0''+convert(varchar(2),datepart(month," + s_field + ")),2) + ''.'' + right(''0''+convert(varchar(2),datepart(day," + s_field + ")),2)";
        }
        else
                            if (s_format.ToUpper() == "''DD.MM.YYYY''")
        {
          return "convert(varchar(10), " + s_field + ", 104)";
        }
        else
                              if (s_format.ToUpper() == "'MM.YYYY'")
        {
          // From '05.03.1999', characters 4 to 10 are '03.1999', giving month and year.
          return "substring(convert(varchar(10), " + s_field + ", 104), 4, 7)";
        }
        else
                                if (s_format.ToUpper() == "''MM.YYYY''")
        {
          return "substring(convert(varchar(10), " + s_field + ", 104), 4, 7)";
        }
        else
                                  if (s_format.ToUpper() == "'YYYY-IW'")
        {
          // datepart(isowk) returns an unpadded week number, so week 3 of 2021 yields '2021-3'.
          return "convert(varchar(4),datepart(year," + s_field + ")) + '-' + convert(varchar(2),datepart(isowk, " + s_field + "))";
        }
        else
                                    if (s_format.ToUpper() == "''YYYY-IW''")
        {
          return "convert(varchar(4),datepart(year," + s_field + ")) + ''-'' + convert(varchar(2),datepart(isowk, " + s_field + "))";
        }
        else
                                      if (s_format.ToUpper() == "'IW'")
        {
          return "convert(varchar(2), datepart(isowk, " + s_field + "))";
        }
        else
                                        if (s_format.ToUpper() == "''IW''")
        {
          return "convert(varchar(2), datepart(isowk, " + s_field + "))";
        }
        else
                                          if (s_format.ToUpper() == "'J'")
        {
          //Achtung dies ist der Korrekte Wert!
          return "convert(varchar,datediff(dd, 0, " + s_field + ") + 2415021)";
        }
        else
                                            if (s_format.ToUpper() == "''J''")
        {
          // Same expression as the single-quoted 'J' branch; it contains no literals, so nothing
          // needs doubling.
          return "convert(varchar,datediff(dd, 0, " + s_field + ") + 2415021)";
        }
        else
          if (s_format == "Integer")
        {
          // The value, not the SQL text, is cut to a whole number before it becomes text.
          return "convert(varchar, convert(bigint, " + s_field + "))";
        }
        else
        {
          // Any format not matched above, including an empty one, is treated as a number and
          // converted through double precision.
          return "convert(varchar, convert(double precision, " + s_field + "))";
        }
      }
      else
      {
        // "Integer" only changes the SQL Server branch; here it is dropped and a plain
        // to_char(field) is returned.
        if (s_format.Length > 0 && s_format != "Integer")
        {
          return "to_char(" + s_field + "," + s_format + ")";
        }
        else
        {
          return "to_char(" + s_field + ")";
        }
      }
    }
    #endregion

    /// <summary>
    /// The SQL Server branch converts to int; the other branch uses to_number.
    /// </summary>
    public static string to_number(string s_field)
    {
      if (cStartData.DBProvider == "MSAccess" ||
        cStartData.DBProvider == "SQLServer" ||
      cDBFunctions.debugdbtype == "SQLServer")
      {
        return "convert(int, " + s_field + ")";
      }
      else
      {
        return "to_number(" + s_field + ")";
      }
    }

    #region CompareDates
    /// <summary>
    /// Erstellt den Ausdruck DATUMSFELD=Datum. Danach kann z.B. das erste ausdruck mit einem zweiten mit AND verknüpt werden.
    /// </summary>
    /// <param name="s_fieldname">Feld das überprüft werden soll</param>
    /// <param name="d_date">Datum das überprüft wird</param>
    /// <param name="s_operator">Vergleichsoperator</param>
    /// <returns>Datumsvergleichsausdruck als String</returns>
    public static string CompareDates(string s_fieldname, DateTime d_date, string s_operator)
    {
      if (cStartData.DBProvider == "MSAccess" ||
        cStartData.DBProvider == "SQLServer" ||
      cDBFunctions.debugdbtype == "SQLServer")
      {
        // The date literal is written as yyyymmdd, which SQL Server reads the same whatever the
        // client's culture or the server's date format.
        return "cast(" + s_fieldname + " as date)" + s_operator + "'" + d_date.ToString("yyyyMMdd") + "'";
      }
      else
      {
        // Both sides are turned into day numbers through 'J', so any time of day is ignored; for
        // example, a ">=" operator with 5 March 1999 keeps rows from that day on, and the operator
        // text is inserted as given.
        return "to_number(to_char(" + s_fieldname + ",'J'))" + s_operator + "to_number(to_char(to_date('" + d_date.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J'))";
      }
    }
    #endregion

    /// <summary>
    /// Doubles each apostrophe so the value can be placed between single quotes: O'Neil becomes
    /// O''Neil; a null argument throws NullReferenceException.
    /// </summary>
    public static string EscapeApostrophs(string stringValueForDatabase)
    {
      return stringValueForDatabase.Replace("'", "''");
    }
  }
}
