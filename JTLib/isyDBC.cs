/*
 * Builds SQL expression text for number, date, week, month and year conversions, null replacement
 * and date comparison, so calling code can put the result into a query for the configured
 * database. Every static helper makes the same choice: when cStartData.DBProvider is "MSAccess" or
 * "SQLServer", or the static databasetype is "SQLServer", it hands the work to cDBFunctions;
 * otherwise it writes Oracle to_char and to_number calls itself. isyNvl follows the same test but
 * writes both forms itself. The static fields databasetype, isydateformat and isydatetimeformat
 * are shared by all callers, so changing one affects every later call. The instance methods return
 * their argument unchanged. Helpers ending in C double their single quotes so their text can sit
 * inside a quoted SQL string literal.
 */
using System;
using JTDBConn;

namespace JTLib
{
	public class isyDBC
	{

		/// <summary>
		/// Like each instance method here, this returns orasql unchanged, so calls to them keep the
		/// SQL text exactly as given.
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
		/// <summary>
		/// Example: on the Oracle branch isyToNum("amount") returns "to_number(amount)"; the field
		/// name is inserted as written, with no quoting.
		/// </summary>
		public static string isyToNum(string fieldname)
		{
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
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
		public string isyRowNum(string orasql)
		{
			return orasql;
		}
		public string isyCharPos(string orasql)
		{
			return orasql;
		}
        public string isyDateFmt(string orasql)
        {
            return orasql;
        }

        /// <summary>
        /// Both format strings carry their own single quotes, so the helpers paste them straight
        /// after the comma; isyDateToStringC adds one more quote on each side.
        /// </summary>
        public static string isydateformat = "'dd.mm.yyyy'";
        public static string isydatetimeformat = "'dd.mm.yyyy HH24:Mi:ss'";
        /// <summary>
        /// Starts as "Oracle"; setting it to "SQLServer" moves every static helper to its
        /// non-Oracle branch, even when cStartData.DBProvider names another provider.
        /// </summary>
        public static string databasetype = "Oracle";

        public string isyAddDay(string orasql)
        {
            return orasql;
        }
        public string isyDiv(string orasql)
        {
            return orasql;
        }

        public static string isyNumberToString(string fieldname)
        {
            // Both DBProvider and databasetype switch this helper, as in the other static helpers.
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                // Example: the Oracle branch turns isyNumberToString("n") into "to_char(n)", which
                // renders the number without an explicit format mask.
                return cDBFunctions.to_char(fieldname);
            }
            else
            {
                return "to_char(" + fieldname + ")";
            }
        }

        /// <summary>
        /// Uses the shared isydatetimeformat, so with its initial value the Oracle branch gives
        /// to_char(f, 'dd.mm.yyyy HH24:Mi:ss').
        /// </summary>
        public static string isyDateTimeToString(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_char(fieldname, isydatetimeformat);
            }
            else
            {
                return "to_char(" + fieldname + ", " + isydatetimeformat + ")";
            }
        }


        public static string isyDateToString(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_char(fieldname, isydateformat);
            }
            else
            {
                return "to_char(" + fieldname + ", " + isydateformat + ")";
            }
        }
        /// <summary>
        /// The already quoted isydateformat gets one more quote on each side. With the initial
        /// value the Oracle text is to_char(f, ''dd.mm.yyyy''), which reads as to_char(f,
        /// 'dd.mm.yyyy') once the outer literal is unescaped.
        /// </summary>
        public static string isyDateToStringC(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_char(fieldname, "'" + isydateformat + "'");
            }
            else
            {
                return "to_char(" + fieldname + ", '" + isydateformat + "')";
            }
        }


        /// <summary>
        /// Format 'J' gives the Julian day number, so the result is a whole day count with the time
        /// of day dropped, and two such values compare as days.
        /// </summary>
        public static string isyDateToInt(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char(fieldname, "'J'"));
            }
            else
            {
                return "to_number(to_char(" + fieldname + ", 'J'))";
            }
        }
		
		/// <summary>
		/// 'IW' is the ISO week number, 1 to 53, which to_number turns into a number.
		/// </summary>
		public static string isyWeekToInt(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char(fieldname, "'IW'"));
            }
            else
            {
    			return "to_number(to_char(" + fieldname + ", 'IW'))";
            }
        }

        /// <summary>
        /// 'MM' gives the month as two digits, so to_number turns "03" into 3.
        /// </summary>
        public static string isyMonthToInt(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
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
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_char(fieldname, "'MM.YYYY'");
            }
            else
            {
    			return "to_char(" + fieldname + ", 'MM.YYYY')";
            }
        }
        /// <summary>
        /// Same MM.YYYY format as isyMonthYearToString, but with doubled quotes for use inside a
        /// quoted literal.
        /// </summary>
        public static string isyMonthYearToStringC(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_char(fieldname, "''MM.YYYY''");
            }
            else
            {
    			return "to_char(" + fieldname + ", ''MM.YYYY'')";
            }
        }
        /// <summary>
        /// On the Oracle branch, sysdate is read by the database when the query runs, not when this
        /// string is built; the other branch passes the same text "sysdate" to cDBFunctions.
        /// </summary>
        public static string isyMonthYearToStringNowC()
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_char("sysdate", "''MM.YYYY''");
            }
            else
            {
    			return "to_char(sysdate, ''MM.YYYY'')";
            }
        }


        

        /// <summary>
        /// Four-digit year, converted to a number.
        /// </summary>
        public static string isyYearToInt(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char(fieldname, "'YYYY'"));
            }
            else
            {
                return "to_number(to_char(" + fieldname + ", 'YYYY'))";
            }
        }

        /// <summary>
        /// Doubled quotes, as in the other C helpers: the Oracle text is to_number(to_char(f,
        /// ''YYYY'')).
        /// </summary>
        public static string isyYearToIntC(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char(fieldname, "''YYYY''"));
            }
            else
            {
                return "to_number(to_char(" + fieldname + ", ''YYYY''))";
            }
        }

        /// <summary>
        /// Year as four-character text rather than a number.
        /// </summary>
        public static string isyYearToString(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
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
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_char(fieldname, "''YYYY''");
            }
            else
            {
    			return "to_char(" + fieldname + ", ''YYYY'')";
            }
        }

        /// <summary>
        /// Gives the year and the ISO week as one YYYY-IW string on the Oracle branch.
        /// </summary>
        public static string isyYearWeekToString(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_char(fieldname, "'YYYY-IW'");
            }
            else
            {
                return "to_char(" + fieldname + ", 'YYYY-IW')";
            }
        }

        /// <summary>
        /// The C# date is written as dd.MM.yyyy into a literal and parsed back by to_date with the
        /// matching 'dd.mm.yyyy' mask, so the two masks must stay in step; the time part of
        /// datevalue is dropped.
        /// </summary>
        public static string isyDateToInt(DateTime datevalue)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
    			return cDBFunctions.to_number(cDBFunctions.to_char(cDBFunctions.to_date("'" + datevalue.ToString("dd.MM.yyyy") + "'", "'dd.mm.yyyy'"), "'J'"));
            }
            else
            {
    			return "to_number(to_char(to_date('" + datevalue.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J'))";
            }
        }
        /// <summary>
        /// Quote-doubled form of isyDateToInt(string).
        /// </summary>
        public static string isyDateToIntC(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char(fieldname, "''J''"));
            }
            else
            {
                return "to_number(to_char(" + fieldname + ", ''J''))";
            }
        }

        public static string isyWeekToIntC(string fieldname)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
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
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_char(fieldname, "''IW''");
            }
            else
            {
                return "to_char(" + fieldname + ", ''IW'')";
            }
        }

        /// <summary>
        /// Julian day of sysdate, worked out by the database when the query runs.
        /// </summary>
        public static string isyDateToIntNow()
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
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
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char("sysdate", "''J''"));
            }
            else
            {
                return "to_number(to_char(sysdate,''J''))";
            }
        }
        /// <summary>
        /// Formats sysdate with 'J' like the other Julian helpers, but leaves the result as text
        /// with doubled quotes.
        /// </summary>
        public static string isyDateToStringNowC()
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_char("sysdate", "''J''");
            }
            else
            {
                return "to_char(sysdate,''J'')";
            }
        }
        /// <summary>
        /// The NowC helpers match their Now counterparts except for the doubled quotes around the
        /// format.
        /// </summary>
        public static string isyWeekToIntNowC()
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char("sysdate", "''IW''"));
            }
            else
            {
                return "to_number(to_char(sysdate,''IW''))";
            }
        }

        /// <summary>
        /// ISO week of the current database date, as a number.
        /// </summary>
        public static string isyWeekToIntNow()
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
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
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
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
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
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
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_char("sysdate", "''YYYY''");
            }
            else
            {
                return "to_char(sysdate,''YYYY'')";
            }
        }
        /// <summary>
        /// Unlike the other helpers, this writes both forms itself: isyNvl("qty", "0") gives
        /// "isnull(qty,0)" on the non-Oracle branch and "nvl(qty,0)" otherwise. s_nullval is
        /// inserted raw, so text values must arrive already quoted.
        /// </summary>
        public static string isyNvl(string s_field, string s_nullval)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return "isnull(" + s_field + "," + s_nullval + ")";
            }
            else
            {
                return "nvl(" + s_field + "," + s_nullval + ")";
            }

        }


        /// <summary>
        /// isyQuote also passes its text through untouched; it neither adds nor escapes quotes.
        /// </summary>
        public string isyQuote(string orasql)
        {
            return orasql;
        }

        /// <summary>
        /// Compares a column with a fixed date by Julian day, so times of day are ignored. opera is
        /// inserted verbatim: "&gt;=" on the Oracle branch gives " to_number(to_char(d,'J')) &gt;=
        /// to_number(to_char(to_date('..','dd.mm.yyyy'),'J')) ", with a leading and a trailing
        /// space.
        /// </summary>
        public static string isyDateCompare(string field1, DateTime date2, string opera)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
                return cDBFunctions.to_number(cDBFunctions.to_char(field1, "'J'")) +
                    opera + cDBFunctions.to_number(cDBFunctions.to_char(cDBFunctions.to_date("'" + date2.ToString("dd.MM.yyyy") + "'", "'dd.mm.yyyy'"), "'J'"));
            }
            else
            {
                return " to_number(to_char(" + field1 + ",'J')) " + opera +
                    " to_number(to_char(to_date('" + date2.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) ";
            }
        }

        /// <summary>
        /// Mirror of the previous overload with the fixed date on the left; both branches here put
        /// a space on each side of opera.
        /// </summary>
        public static string isyDateCompare(DateTime date1, string field2, string opera)
        {
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer" || isyDBC.databasetype == "SQLServer")
            {
				return cDBFunctions.to_number(cDBFunctions.to_char(cDBFunctions.to_date("'" + date1.ToString("dd.MM.yyyy") + "'", "'dd.mm.yyyy'"), "'J'")) +
					" " + opera + " " + 
					cDBFunctions.to_number(cDBFunctions.to_char(field2, "'J'"));
            }
            else
            {
                return "to_number(to_char(to_date('" + date1.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) " + opera +
                    " to_number(to_char(" + field2 + ",'J'))";
            }
        }


    }
}
