/*
 * Produces SQL text fragments for numbers, dates, null handling, row limits and function names in
 * two dialects. Each public static method tests the same condition: cStartData.DBProvider is
 * MSAccess or SQLServer, or the shared static databasetype is SQLServer. It then either delegates
 * to cDBFunctions or writes the Oracle form by concatenation. The instance isy* methods translate
 * nothing and return their argument. Methods ending in C write every quote of a format mask
 * doubled, the form a fragment needs when it sits inside another SQL string literal.
 */
using System;

namespace FDVLib
{
    public class isyDBC
    {
        
        /// <summary>
        /// Static and shared by all callers. Setting it to SQLServer sends every public static
        /// method below to its non-Oracle branch whatever DBProvider says; any other value leaves
        /// the choice to DBProvider.
        /// </summary>
        public static string databasetype = "Oracle";
        /// <summary>
        /// Both format fields carry their own single quotes, so they are spliced in as they are.
        /// Example: isyDateToString("d") on Oracle gives to_char(d, 'dd.mm.yyyy').
        /// </summary>
        public static string isydateformat = "'dd.mm.yyyy'";
        public static string isydatetimeformat = "'dd.mm.yyyy HH24:Mi:ss'";


        /// <summary>
        /// Returns orasql unchanged; the same holds for every instance method of this class, and
        /// none of them looks at the provider settings.
        /// </summary>
        public string isyNullval(string orasql)
        {
            return orasql;
        }
        public string isyDecode(string orasql)
        {
            return orasql;
        }
        public string isyToday(string orasql)
        {
            return orasql;
        }
        public string isyToChar(string orasql)
        {
            return orasql;
        }
        public static string isyToNum(string fieldname)
        {
            // The Oracle branch wraps the text as given, so "amount" becomes to_number(amount);
            // the other branch gets its text from cDBFunctions.to_number.
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(fieldname); 
            }
            else
            {
                return "to_number(" + fieldname + ")";
            }

        }

        public string isySubStr(string orasql)
        {
            return orasql;
        }
        public string isyLPad(string orasql)
        {
            return orasql;
        }
        public string isyLength(string orasql)
        {
            return orasql;
        }
        public string isyMod(string orasql)
        {
            return orasql;
        }
        public string isyChr(string orasql)
        {
            return orasql;
        }
        public string isyReplace(string orasql)
        {
            return orasql;
        }
        public string isyConcat(string orasql)
        {
            return orasql;
        }
        public string isyUser(string orasql)
        {
            return orasql;
        }
        public string isyLock(string orasql)
        {
            return orasql;
        }
        public string isyLockTime(string orasql)
        {
            return orasql;
        }
        public string isyUserVal(string orasql)
        {
            return orasql;
        }

        /// <summary>
        /// Appends a statement for limiting the number of rows to return from a query
        /// If the provider is MSAccess or MSSqlServer, TOP is used
        /// Oracle uses rowcount
        /// </summary>
        /// <param name="sqlOperator">For Oracle - specifies where to use the limitation</param>
        public static string AddRowLimitation(string sql, int numberOfRows, string sqlOperator)
        {
            string alteredSql = sql;

            // The same provider test as the other helpers picks TOP or ROWNUM; sqlOperator is only
            // used on the Oracle path.
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                alteredSql = AddTopStatement(sql, numberOfRows);
            }
            else
            {
                alteredSql = AddRowNumStatement(sql, numberOfRows, sqlOperator);
            }

            return alteredSql;
        }

        private static string AddTopStatement(string sql, int numberOfRows)
        {
            // Inserts "top N " at index 7, right after a leading "select " of seven characters.
            // Example: "select a from t" with 5 gives "select top 5 a from t". A string shorter
            // than seven characters makes Insert throw ArgumentOutOfRangeException.
            return sql.Insert(7, "top " + numberOfRows.ToString() + " ");
        }

        private static string AddRowNumStatement(string sql, int numberOfRows, string sqlOperator)
        {
            // Appends the condition at the very end. Example: "select a from t", 5, "where" gives
            // "select a from t where rownum <= 5 ". The statement must therefore end where a
            // condition can follow, and sqlOperator must join it, such as where or and.
            sql = sql + " " + sqlOperator + " rownum <= " + numberOfRows.ToString() + " ";
            return sql;
        }

        public string isyCharPos(string orasql)
        {
            return orasql;
        }
        public string isyDateFmt(string orasql)
        {
            return orasql;
        }
        public string isyAddDay(string orasql)
        {
            return orasql;
        }
        public string isyDiv(string orasql)
        {
            return orasql;
        }

        /// <summary>
        /// For MSAccess & SQL Server it calls to cDBFunctions.to_char 
        /// Else format is "to_char(" + fieldname + ")"
        /// </summary>
        public static string isyNumberToString(string fieldname)
        {
            // DBProvider and databasetype decide the branch, as in the other static helpers.
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_char(fieldname); 
            }
            else
            {
                return "to_char(" + fieldname + ")";
            }
        }

        /// <summary>
        /// For MSAccess & SQL Server it calls to cDBFunctions.to_char passing along the databaseDateTimeFormat
        /// Else calls native pl/sql function to_char passing along the databaseDateTimeFormat
        /// The databaseDateTime format is 'dd.mm.yyyy HH24:Mi:ss'
        /// </summary>
        public static string isyDateTimeToString(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_char(fieldname, isydatetimeformat);
            }
            else
            {
                return "to_char(" + fieldname + ", " + isydatetimeformat + ")";
            }
        }
        /// <summary>
        /// For MSAccess & SQL Server it calls to cDBFunctions.to_char passing along the databaseDateFormat
        /// Else calls native pl/sql function to_char passing along the databaseDateFormat
        /// The databaseDateFormat format is 'dd.mm.yyyy'
        /// </summary>
        public static string isyDateToString(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_char(fieldname, isydateformat);
            }
            else
            {
                return "to_char(" + fieldname + ", " + isydateformat + ")";
            }
        }
        /// <summary>
        /// For MSAccess & SQL Server it calls to cDBFunctions.to_char passing along the databaseDateFormat
        /// Else calls native pl/sql function to_char passing along the databaseDateFormat
        /// The databaseDateFormat format is 'dd.mm.yyyy'
        /// </summary>
        public static string isyDateToStringC(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                // isydateformat already holds quotes, so wrapping it again yields doubled quotes.
                // Example: the Oracle branch for field d gives to_char(d, ''dd.mm.yyyy''), and the
                // other branch receives ''dd.mm.yyyy'' as its mask.
                return cDBFunctions.to_char(fieldname, "'" + isydateformat + "'");
            }
            else
            {
                return "to_char(" + fieldname + ", '" + isydateformat + "')";
            }
        }

        public static string isyDateToInt(string fieldname)
        {
            // The J mask gives the Julian day number, a whole count of days. Two such numbers
            // compare by calendar day, and time of day drops out.
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char(fieldname, "'J'"));
            }
            else
            {
                return "to_number(to_char(" + fieldname + ", 'J'))";
            }
        }
        public static string isyWeekToInt(string fieldname)
        {
            // IW is the ISO week of the year, so the number runs from 1 to 53.
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char(fieldname, "'IW'"));
            }
            else
            {
                return "to_number(to_char(" + fieldname + ", 'IW'))";
            }
        }

        public static string isyMonthToInt(string fieldname)
        {
            // The MM mask yields the month, so the number runs from 1 to 12.
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char(fieldname, "'MM'"));
            }
            else
            {
                return "to_number(to_char(" + fieldname + ", 'MM'))";
            }
        }
        public static string isyMonthYearToString(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_char(fieldname, "'MM.YYYY'");
            }
            else
            {
                return "to_char(" + fieldname + ", 'MM.YYYY')";
            }
        }
        public static string isyMonthYearToStringC(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                // Same fragment as isyMonthYearToString but with the mask quotes doubled for use
                // inside another literal.
                return cDBFunctions.to_char(fieldname, "''MM.YYYY''");
            }
            else
            {
                return "to_char(" + fieldname + ", ''MM.YYYY'')";
            }
        }
        public static string isyMonthYearToStringNowC()
        {
            // The current date comes from sysdate. On the non-Oracle path the word sysdate is
            // handed to cDBFunctions in place of a field name.
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_char("sysdate", "''MM.YYYY''");
            }
            else
            {
                return "to_char(sysdate, ''MM.YYYY'')";
            }
        }
        public static string isyYearToInt(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char(fieldname, "'YYYY'"));
            }
            else
            {
                return "to_number(to_char(" + fieldname + ", 'YYYY'))";
            }
        }
        public static string isyYearToIntC(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char(fieldname, "''YYYY''"));
            }
            else
            {
                return "to_number(to_char(" + fieldname + ", ''YYYY''))";
            }
        }
        public static string isyYearToString(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_char(fieldname, "'YYYY'");
            }
            else
            {
                return "to_char(" + fieldname + ", 'YYYY')";
            }
        }
        public static string isyYearToStringC(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_char(fieldname, "''YYYY''");
            }
            else
            {
                return "to_char(" + fieldname + ", ''YYYY'')";
            }
        }

        public static string isyYearWeekToString(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                // The two branches use different year masks: YYYY, the calendar year, for
                // cDBFunctions and IYYY, the ISO year, for Oracle. For days in an ISO week that
                // crosses New Year the year part can differ between providers.
                return cDBFunctions.to_char(fieldname, "'YYYY-IW'");
            }
            else
            {
                return "to_char(" + fieldname + ", 'IYYY-IW')";
            }
        }

        public static string isyDateToInt(DateTime datevalue)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                // ToString("dd.MM.yyyy") writes a two-digit day and month and a four-digit year
                // with literal dots. That matches the dd.mm.yyyy mask given to to_date, so 5 March
                // is passed as 05.03 followed by the year.
                return cDBFunctions.to_number(cDBFunctions.to_char(cDBFunctions.to_date("'" + datevalue.ToString("dd.MM.yyyy") + "'", "'dd.mm.yyyy'"), "'J'"));
            }
            else
            {
                return "to_number(to_char(to_date('" + datevalue.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J'))";
            }
        }
        public static string isyDateToIntC(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                // C variant of isyDateToInt: the J mask is written with doubled quotes.
                return cDBFunctions.to_number(cDBFunctions.to_char(fieldname, "''J''"));
            }
            else
            {
                return "to_number(to_char(" + fieldname + ", ''J''))";
            }
        }
        public static string isyWeekToIntC(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char(fieldname, "''IW''"));
            }
            else
            {
                return "to_number(to_char(" + fieldname + ", ''IW''))";
            }
        }
        public static string isyWeekToStringC(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_char(fieldname, "''IW''");
            }
            else
            {
                return "to_char(" + fieldname + ", ''IW'')";
            }
        }
        public static string isyDateToIntNow()
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char("sysdate", "'J'"));
            }
            else
            {
                return "to_number(to_char(sysdate,'J'))";
            }
        }
        public static string isyDateToIntNowC()
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char("sysdate", "''J''"));
            }
            else
            {
                return "to_number(to_char(sysdate,''J''))";
            }
        }
        public static string isyDateToStringNowC()
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                // The mask here is J, so the fragment yields the current Julian day number as
                // text, not a dd.mm.yyyy string.
                return cDBFunctions.to_char("sysdate", "''J''");
            }
            else
            {
                return "to_char(sysdate,''J'')";
            }
        }
        public static string isyWeekToIntNowC()
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                // Current ISO week as a number, with the mask quotes doubled; isyWeekToIntNow
                // below is the single-quoted form.
                return cDBFunctions.to_number(cDBFunctions.to_char("sysdate", "''IW''"));
            }
            else
            {
                return "to_number(to_char(sysdate,''IW''))";
            }
        }
        public static string isyWeekToIntNow()
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char("sysdate", "'IW'"));
            }
            else
            {
                return "to_number(to_char(sysdate,'IW'))";
            }
        }
        public static string isyYearToIntNow()
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char("sysdate", "'YYYY'"));
            }
            else
            {
                return "to_number(to_char(sysdate,'YYYY'))";
            }
        }
        public static string isyYearToIntNowC()
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char("sysdate", "''YYYY''"));
            }
            else
            {
                return "to_number(to_char(sysdate,''YYYY''))";
            }
        }
        public static string isyYearToStringNowC()
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_char("sysdate", "''YYYY''");
            }
            else
            {
                return "to_char(sysdate,''YYYY'')";
            }
        }

        public static string isyNvl(string s_field, string s_nullval)
        {
            // Writes isnull or nvl directly, with no call to cDBFunctions. Both arguments go in as
            // raw SQL, so a text fallback must carry its own quotes. Example: isyNvl("x", "'-'")
            // gives nvl(x,'-') on Oracle.
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return "isnull(" + s_field + "," + s_nullval + ")";
            }
            else
            {
                return "nvl(" + s_field + "," + s_nullval + ")";
            }
        }

        /// <summary>
        /// Here, we unified how to access a package in the database SQL Server and Oracle.
        /// In Oracle it should be "package." && functionname.
        /// In SQL Server it should be "package_" && functionname.
        /// </summary>
        public static string GetFunctionName(string packageName, string functionName)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                // A null or empty package name adds no separator. ("pkg", "fn") gives dbo.pkg_fn
                // here and pkg.fn on Oracle; (null, "fn") gives dbo.fn and fn.
                packageName = packageName?.Length > 0 ? $"{packageName}_" : packageName;
                return $"dbo.{packageName}{functionName}";
            }
            else
            {
                packageName = packageName?.Length > 0 ? $"{packageName}." : packageName;
                return $"{packageName}{functionName}";
            }

        }
        public static string isyAddMonths(string datestring, string numberOfMonths)
        {
            // The two dialects take the arguments in opposite order: dateadd(month, n, d) against
            // add_months(d, n). Both values are inserted as raw SQL text.
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return "dateadd(month, " + numberOfMonths + ", " + datestring + ")";
            }
            else
            {
                return "add_months(" + datestring + ", " + numberOfMonths + ")";
            }
        }
        public string isyQuote(string orasql)
        {
            return orasql;
        }

        public static string isyDateCompare(string field1, DateTime date2, string opera)
        {
            // Compares field1 with date2 by Julian day number, so only the calendar day counts.
            // opera is inserted as given, such as >= or <. The Oracle form puts spaces around each
            // part, while the other branch joins the three parts directly.
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char(field1, "'J'")) + opera + cDBFunctions.to_number(cDBFunctions.to_char(cDBFunctions.to_date("'" + date2.ToString("dd.MM.yyyy") + "'", "'dd.mm.yyyy'"), "'J'"));
            }
            else
            {
                return " to_number(to_char(" + field1 + ",'J')) " + opera + " to_number(to_char(to_date('" + date2.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) ";
            }
        }

        public static string isyDateCompare(DateTime date1, string field2, string opera)
        {
            // Mirror of the overload above with the literal date on the left and the field on the
            // right; here both branches put a space on each side of opera.
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char(cDBFunctions.to_date("'" + date1.ToString("dd.MM.yyyy") + "'", "'dd.mm.yyyy'"), "'J'"))+" "+opera+" "+ cDBFunctions.to_number(cDBFunctions.to_char(field2, "'J'"));
            }
            else
            {
                return "to_number(to_char(to_date('" + date1.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) " + opera + " to_number(to_char(" + field2 + ",'J'))";
            }
        }

    }
}
