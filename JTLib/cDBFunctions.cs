using System;


namespace JTLib
{
	/// <summary>
	/// Builds SQL expression text for the provider named in cStartData.DBProvider. "MSAccess" and
	/// "SQLServer" get SQL Server style forms, and any other value gets Oracle-style functions.
	/// Arguments are pasted into the text as given, so literals must arrive already quoted.
	/// </summary>
	public class cDBFunctions
	{
		/// <summary>
		/// Gives the timestamp column name to put in queries, which differs by provider.
		/// </summary>
		public static string timestampfieldname()
		{
			string s_ret;
			if (cStartData.DBProvider == "MSAccess" | cStartData.DBProvider == "SQLServer")
			{
				s_ret = "TIMESTAMP_FIELD";
			}
			else
			{
				s_ret = "TIMESTAMP";
			}
			return s_ret;
		}

		public static string decode(string s_expr, string s_val1, string s_res1, string s_else)
		{
			string s_ret;
			if (cStartData.DBProvider == "MSAccess" | cStartData.DBProvider == "SQLServer")
			{
				s_ret = "''";
			}
			else
			{
				s_ret = "decode(" + s_expr + "," + s_val1 + "," + s_res1 + "," + s_else + ")";
			}
			return s_ret;
		}

		public static string decode(string s_expr, string s_val1, string s_res1, string s_val2, string s_res2, string s_else)
		{
			string s_ret;
			if (cStartData.DBProvider == "MSAccess" | cStartData.DBProvider == "SQLServer")
			{
				s_ret = "''";
			}
			else
			{
				// Other providers get decode with two value/result pairs, e.g.
				// decode(x,1,'a',2,'b','z').
				s_ret = "decode(" + s_expr + "," + s_val1 + "," + s_res1 + "," + s_val2 + "," + s_res2 + "," + s_else + ")";
			}
			return s_ret;
		}

		public static string to_date(string s_field, string s_format)
		{
			string s_ret;
			if (cStartData.DBProvider == "MSAccess" | cStartData.DBProvider == "SQLServer")
			{
				if (s_format.ToUpper() == "'YYYY'")
				{
					s_ret = "convert(datetime," + s_field + ")";
				}
				else if (s_format.ToUpper() == "'MM'")
				{
					s_ret = "convert(datetime," + s_field + ")";
				}
				else
				{
					s_ret = "convert(datetime," + s_field + ")";
				}
			}
			else
			{
				// An empty format leaves out the second argument, so the database's default date
				// format applies.
				if (s_format.Length > 0)
				{
					s_ret = "to_date(" + s_field + "," + s_format + ")";
				}
				else
				{
					s_ret = "to_date(" + s_field + ")";
				}
			}
			return s_ret;
		}

		public static string nvl(string s_field, string s_nullval)
		{
			string s_ret;
			if (cStartData.DBProvider == "MSAccess" | cStartData.DBProvider == "SQLServer")
			{
				// isnull takes the place of nvl, e.g. nvl("a","0") becomes isnull(a,0).
				s_ret = "isnull(" + s_field + "," + s_nullval + ")";
			}
			else
			{
				s_ret = "nvl(" + s_field + "," + s_nullval + ")";
			}
			return s_ret;
		}

		public static string to_char(string s_field)
		{
			// With an empty format, either provider gets a plain conversion with no format.
			return to_char(s_field, "");
		}

		public static string to_char(string s_field, string s_format)
		{
			string s_ret;
			if (cStartData.DBProvider == "MSAccess" | cStartData.DBProvider == "SQLServer")
			{
				// The format is matched together with its single quotes, ignoring case, so callers
				// pass "'YYYY'" or "'MM'" as SQL literals.
				if (s_format.ToUpper() == "'YYYY'")
				{
					s_ret = "convert(varchar,datepart(year," + s_field + "))";
				}
				else if (s_format.ToUpper() == "'MM'")
				{
					// Pads the month to two digits: month 3 gives '03', and month 11 gives '011',
					// which right(...,2) trims to '11'.
					s_ret = "right('0' + convert(varchar(2),datepart(month," + s_field + ")),2)";
				}
				else
				{
					s_ret = "convert(varchar," + s_field + ")";
				}
			}
			else
			{
				if (s_format.Length > 0)
				{
					s_ret = "to_char(" + s_field + "," + s_format + ")";
				}
				else
				{
					s_ret = "to_char(" + s_field + ")";
				}
			}
			return s_ret;
		}

		public static string to_number(string s_field)
		{
			string s_ret;
			if (cStartData.DBProvider == "MSAccess" | cStartData.DBProvider == "SQLServer")
			{
				// SQL Server converts to int here, while other providers use to_number.
				s_ret = "convert(int," + s_field + ")";
			}
			else
			{
				s_ret = "to_number(" + s_field + ")";
			}
			return s_ret;
		}
	}
}
