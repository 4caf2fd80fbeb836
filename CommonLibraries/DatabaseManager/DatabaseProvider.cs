using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;

namespace CommonLibraries.DatabaseManager
{
	/// <summary>
	/// This class holds one connection and its commands and adapter. Every operation branches on
	/// providerType, which must be "OLEDB", "SQLServer" or "ODBC". Any other value leaves the commands and
	/// adapter null and makes the fills and updates do nothing.
	/// </summary>
	internal class DatabaseProvider
	{
		/// <summary>
		/// Provider selects the SQL dialect for TranslateSQL. This field selects the ADO.NET
		/// classes.
		/// </summary>
		protected string providerType;
		protected IDbConnection conn;
		protected IDbCommand selectCommand;
		protected IDbCommand updateCommand;
		protected IDbCommand insertCommand;
		protected IDbCommand deleteCommand;
		protected IDbCommand nonqueryCommand;
		protected IDbCommand storedProcedureCommand;
		protected IDbDataAdapter dataAdapter;
		protected IDbTransaction transaction;
		protected bool isOsLogOn;
		private string databaseStatus = string.Empty;

		protected string Provider
		{
			get;
			set;
		}

		/// <summary>
		/// Status of the last connection attempt: "OK" or the error message.
		/// </summary>
		//
		internal string DatabaseStatus
		{
			get{return databaseStatus;}
		}

		/// <summary>
		/// Translate SQL for different databases
		/// </summary>
		/// <param name="sql">SQL string</param>
		//
		public string TranslateSQL(string sql)
		{
			string localSql = sql;

			// SQL for every other provider but ODBC (below) is returned unchanged.
			if (Provider == "MSAccess" || Provider == "SQLServer")
			{
				// CONCATENATION
				if (localSql.IndexOf("||") > -1)
				{
					localSql = localSql.Replace("||", "+");
				}

				// FUNCTIONS

				// NVL -> ISNULL
				if (localSql.ToUpper().IndexOf("NVL(") > -1)
				{
					// The upper-case test finds any casing, but only these three spellings are
					// replaced. For example, "nVl(" passes the test and stays as it is.
					localSql = localSql.Replace("NVL(", "ISNULL(");
					localSql = localSql.Replace("nvl(", "ISNULL(");
					localSql = localSql.Replace("Nvl(", "ISNULL(");
				}
				// SUBSTR -> SUBSTRING
				if (localSql.IndexOf("substr(") > -1)
				{
					localSql = localSql.Replace("substr(", "substring(");
					localSql = localSql.Replace("dbms_lob.substring(", "dbms_lob.substr(");
				}
				// LENGTH -> LEN
				if (localSql.IndexOf(" length(") > -1)
				{
					localSql = localSql.Replace(" length(", " len(");
				}
				// SYSDATE -> GETDATE()
				if (localSql.IndexOf("sysdate") > -1)
				{
					localSql = localSql.Replace("sysdate", "getdate()");
				}


				// PACKAGES

				// isy_util.styring_navn to dbo.isy_util_styring_navn
				if (localSql.IndexOf("isy_util.styring_navn") > -1)
				{
					localSql = localSql.Replace("isy_util.styring_navn", "dbo.isy_util_styring_navn");
				}

				// isy_util.getFtaConseqText to dbo.isy_util_getFtaConseqText
				if (localSql.IndexOf("isy_util.getftaconseqtext") > -1)
				{
					localSql = localSql.Replace("isy_util.getftaconseqtext", "dbo.isy_util_getftaconseqtext");
				}

				// isy_fakt.checkvalidleasedata to dbo.isy_fakt_checkvalidleasedata
				if (localSql.IndexOf("isy_fakt.CheckValidLeaseData") > -1)
				{
					localSql = localSql.Replace("isy_fakt.CheckValidLeaseData", "dbo.isy_fakt_CheckValidLeaseData");
				}

				// isy_fakt.checkvalidinvoicebase to dbo.isy_fakt_checkvalidinvoicebase
				if (localSql.IndexOf("isy_fakt.CheckValidInvoiceBase") > -1)
				{
					localSql = localSql.Replace("isy_fakt.CheckValidInvoiceBase", "dbo.isy_fakt_CheckValidInvoiceBase");
				}

				// isy_fakt.invoicestandardgen to dbo.isy_fakt_invoicestandardgen
				if (localSql.IndexOf("isy_fakt.InvoiceStandardGen") > -1)
				{
					localSql = localSql.Replace("isy_fakt.InvoiceStandardGen", "dbo.isy_fakt_InvoiceStandardGen");
				}

				// isy_fakt.invoicestandardinv to dbo.isy_fakt_invoicestandardinv
				if (localSql.IndexOf("isy_fakt.InvoiceStandardInv") > -1)
				{
					localSql = localSql.Replace("isy_fakt.InvoiceStandardInv", "dbo.isy_fakt_InvoiceStandardInv");
				}

				// isy_fakt.generateinvoice to dbo.isy_fakt_generateinvoice
				if (localSql.IndexOf("isy_fakt.GenerateInvoice") > -1)
				{
					localSql = localSql.Replace("isy_fakt.GenerateInvoice", "dbo.isy_fakt_GenerateInvoice");
				}

				// isy_fakt.invoice to dbo.isy_fakt_invoice
				if (localSql.IndexOf("isy_fakt.Invoice") > -1)
				{
					// This runs after the longer "isy_fakt.Invoice..." names have already been
					// prefixed with "dbo.isy_fakt_", so their rewritten text no longer contains
					// "isy_fakt.Invoice" and is not hit again. Placing this step earlier would
					// turn "isy_fakt.InvoiceStandardGen" into "dbo.isy_fakt_InvoiceStandardGen"
					// and then skip the specific rule.
					localSql = localSql.Replace("isy_fakt.Invoice", "dbo.isy_fakt_Invoice");
				}

				// isy_fakt.checkvalidinvoice to dbo.isy_fakt_checkvalidinvoice
				if (localSql.IndexOf("isy_fakt.CheckValidInvoice") > -1)
				{
					localSql = localSql.Replace("isy_fakt.CheckValidInvoice", "dbo.isy_fakt_CheckValidInvoice");
				}

				// dbms_lob.getLength to dbo.dbms_lob_getLength
				if (localSql.IndexOf("dbms_lob.getlength") > -1)
				{
					localSql = localSql.Replace("dbms_lob.getlength", "dbo.dbms_lob_getlength");
				}

				// dbms_lob.substr to dbo.dbms_lob_substr
				if (localSql.IndexOf("dbms_lob.substr") > -1)
				{
					localSql = localSql.Replace("dbms_lob.substr", "dbo.dbms_lob_substr");
				}

				// jobt_dbpk.is_number to dbo.jobt_dbpk_is_number
				if (localSql.IndexOf("jobt_dbpk.is_number") > -1)
				{
					localSql = localSql.Replace("jobt_dbpk.is_number", "dbo.jobt_dbpk_is_number");
				}
				// jobt_dbpk.finnokoperiode to dbo.jobt_dbpk_finnokoperiode
				if (localSql.IndexOf("jobt_dbpk.finnokoperiode") > -1)
				{
					localSql = localSql.Replace("jobt_dbpk.finnokoperiode", "dbo.jobt_dbpk_finnokoperiode");
				}
				// jobt_dbpk.finnomradeobject to dbo.jobt_dbpk_finnomradeobject
				if (localSql.IndexOf("jobt_dbpk.finnomradeobject") > -1)
				{
					localSql = localSql.Replace("jobt_dbpk.finnomradeobject", "dbo.jobt_dbpk_finnomradeobject");
				}
				// jobt_dbpk.finnutstyrkode to dbo.jobt_dbpk_finnutstyrkode
				if (localSql.IndexOf("jobt_dbpk.finnutstyrkode") > -1)
				{
					localSql = localSql.Replace("jobt_dbpk.finnutstyrkode", "dbo.jobt_dbpk_finnutstyrkode");
				}
				// jobt_dbpk.checkcondlimit to dbo.jobt_dbpk_checkcondlimit
				if (localSql.IndexOf("jobt_dbpk.checkcondlimit") > -1)
				{
					localSql = localSql.Replace("jobt_dbpk.checkcondlimit", "dbo.jobt_dbpk_checkcondlimit");
				}


				// COLUMN/TABLE NAMES

				// TIMESTAMP uppercase
				if (localSql.IndexOf("TIMESTAMP,") > -1)
				{
					// The column is renamed to TIMESTAMP_FIELD on the target databases. Only a
					// name followed by a comma, a space or "=" is matched, so a name at the very
					// end of the text or before ")" is left as it is.
					localSql = localSql.Replace("TIMESTAMP,", "TIMESTAMP_FIELD,");
				}
				if (localSql.IndexOf("TIMESTAMP ") > -1)
				{
					localSql = localSql.Replace("TIMESTAMP ", "TIMESTAMP_FIELD ");
				}
				if (localSql.IndexOf("TIMESTAMP=") > -1)
				{
					localSql = localSql.Replace("TIMESTAMP=", "TIMESTAMP_FIELD=");
				}

				// TimeStamp lowercase
				if (localSql.IndexOf("timestamp,") > -1)
				{
					localSql = localSql.Replace("timestamp,", "timestamp_field,");
				}
				if (localSql.IndexOf("timestamp ") > -1)
				{
					localSql = localSql.Replace("timestamp ", "timestamp_field ");
				}
				if (localSql.IndexOf("timestamp=") > -1)
				{
					localSql = localSql.Replace("timestamp=", "timestamp_field=");
				}


				// INSERT (COLUMN NAMES) SELECT
				if (localSql.IndexOf("INSERT INTO") > -1)
				{
					// (SELECT --> SELECT (and the last ) )
					if (localSql.IndexOf(")(SELECT") > -1)
					{
						// This turns "INSERT INTO t (a,b)(SELECT ... )" into "...(a,b)SELECT ...".
						// Dropping the last character assumes the statement ends with the closing
						// ")" of the subquery, with no trailing space or semicolon.
						localSql = localSql.Replace(")(SELECT", ")SELECT");
						localSql = localSql.Substring(0, localSql.Length - 1);
					}
					// ) (SELECT --> SELECT (and the last ) )
					if (localSql.IndexOf(") (SELECT") > -1)
					{
						// This handles the same pattern with a space before "(SELECT". If both
						// forms appear, two trailing characters are removed.
						localSql = localSql.Replace(") (SELECT", ")SELECT");
						localSql = localSql.Substring(0, localSql.Length - 1);
					}
				}
			}
			// The ODBC stand-in (MariaDB in sql_mode ORACLE): its to_char takes no number and knows no 'J' or 'IW',
			// its sysdate + n is a number, not the date n days on,
			// it has no tablespaces of a user and takes a password as text,
			// its delete needs the FROM that Oracle lets out (delete <table> where ...), the columns sql
			// (jt_objsamlemapper's) and interval (dba_jobs') are reserved words there unless quoted, a comment needs a space after
			// its "--", it has no update of a column list from one subquery, and Oracle's user (the
			// session's user name in capitals) is its user() without the host; it knows no (+) outer join.
			else if (providerType == "ODBC")
			{
				localSql = TranslateToChar(localSql);
				localSql = TranslateSysdateDays(localSql);
				localSql = TranslateCreateUser(localSql);
				localSql = System.Text.RegularExpressions.Regex.Replace(localSql, @"^(\s*delete)\s+(?!from\b)", "$1 from ", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				localSql = System.Text.RegularExpressions.Regex.Replace(localSql, @"'(?:[^']|'')*'|(?<![\w.""$])(?:sql|interval(?!\s*['\d]))(?![\w""$(%])|--(?=\S)|(?<![\w.""$]|(?:alter|create|drop)\s+)user(?![\w""$(.])", m => m.Value[0] == '\'' ? m.Value : m.Value == "--" ? "-- " : m.Value.Length == 4 ? "upper(substring_index(user(), '@', 1))" : "\"" + m.Value + "\"", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				localSql = TranslateColumnListUpdate(localSql);
				localSql = TranslateOuterJoin(localSql);
			}

			return localSql;
		}

		/// <summary>
		/// Rewrites Oracle's outer-join marker (+) in a select's top-level where clause as a left join
		/// (both layers' ODBC branch): select ... from a x, b y where x.k = y.k(+) and ... becomes
		/// select ... from a x left join b y on x.k = y.k where ...; the conditions that mark the same
		/// table make its on clause. A where clause with a top-level or or between, or a condition that
		/// marks two tables, stays as it is.
		/// </summary>
		internal static string TranslateOuterJoin(string sql)
		{
			if (sql.IndexOf("(+)") < 0)
			{
				return sql;
			}
			System.Text.RegularExpressions.RegexOptions ic = System.Text.RegularExpressions.RegexOptions.IgnoreCase;
			// The top-level from and where, and the end of the where clause.
			int from = -1, where = -1, end = sql.Length, depth = 0;
			bool quoted = false;
			for (int i = 0; i < sql.Length && end == sql.Length; i++)
			{
				if (sql[i] == '\'') quoted = !quoted;
				else if (quoted) continue;
				else if (sql[i] == '(') depth++;
				else if (sql[i] == ')') depth--;
				else if (depth == 0 && (i == 0 || !(char.IsLetterOrDigit(sql[i - 1]) || sql[i - 1] == '_')))
				{
					if (from < 0 && new System.Text.RegularExpressions.Regex(@"\Gfrom\s", ic).IsMatch(sql, i)) from = i;
					else if (from > -1 && where < 0 && new System.Text.RegularExpressions.Regex(@"\Gwhere\s", ic).IsMatch(sql, i)) where = i;
					else if (where > -1 && new System.Text.RegularExpressions.Regex(@"\G(group\s+by|order\s+by|having|union|minus|intersect|connect\s+by|start\s+with|for\s+update)\b", ic).IsMatch(sql, i)) end = i;
				}
			}
			if (from < 0 || where < 0)
			{
				return sql;
			}
			string body = sql.Substring(where + 6, end - where - 6);
			if (SplitTopLevel(body, @"\G\s+or\s").Count > 1 || System.Text.RegularExpressions.Regex.IsMatch(body, @"\bbetween\b", ic))
			{
				return sql;
			}
			// The marked conditions by the alias they mark; the others stay in the where clause.
			var joins = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>(StringComparer.OrdinalIgnoreCase);
			var kept = new System.Collections.Generic.List<string>();
			foreach (string condition in SplitTopLevel(body, @"\G\s+and\s"))
			{
				System.Text.RegularExpressions.MatchCollection marks = System.Text.RegularExpressions.Regex.Matches(condition, @"(\w+)\s*\.\s*\w+\s*\(\+\)");
				if (marks.Count == 0)
				{
					kept.Add(condition.Trim());
					continue;
				}
				string alias = marks[0].Groups[1].Value;
				foreach (System.Text.RegularExpressions.Match mark in marks)
				{
					if (!mark.Groups[1].Value.Equals(alias, StringComparison.OrdinalIgnoreCase)) return sql;
				}
				if (!joins.ContainsKey(alias)) joins[alias] = new System.Collections.Generic.List<string>();
				joins[alias].Add(System.Text.RegularExpressions.Regex.Replace(condition, @"\s*\(\+\)", "").Trim());
			}
			if (joins.Count == 0)
			{
				return sql;
			}
			// The tables of the from list (alias: the last word), the marked ones left joined after the others.
			var plain = new System.Collections.Generic.List<string>();
			string outer = "";
			foreach (string table in SplitTopLevel(sql.Substring(from + 5, where - from - 5), @"\G,"))
			{
				string alias = System.Text.RegularExpressions.Regex.Match(table.Trim(), @"\w+$").Value;
				if (joins.ContainsKey(alias))
				{
					outer += " left join " + table.Trim() + " on " + string.Join(" and ", joins[alias].ToArray());
					joins.Remove(alias);
				}
				else
				{
					plain.Add(table.Trim());
				}
			}
			if (joins.Count > 0 || plain.Count == 0)
			{
				return sql;
			}
			return sql.Substring(0, from) + "from " + (plain.Count == 1 ? plain[0] : "(" + string.Join(", ", plain.ToArray()) + ")") + outer
				+ (kept.Count > 0 ? " where " + string.Join(" and ", kept.ToArray()) : "") + " " + sql.Substring(end);
		}

		// The parts of text between its separators (a \G pattern) outside parentheses and quoted text.
		private static System.Collections.Generic.List<string> SplitTopLevel(string text, string separator)
		{
			var parts = new System.Collections.Generic.List<string>();
			var pattern = new System.Text.RegularExpressions.Regex(separator, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			int depth = 0, last = 0;
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '\'') quoted = !quoted;
				else if (quoted) continue;
				else if (text[i] == '(') depth++;
				else if (text[i] == ')') depth--;
				else if (depth == 0)
				{
					System.Text.RegularExpressions.Match m = pattern.Match(text, i);
					if (m.Success)
					{
						parts.Add(text.Substring(last, i - last));
						last = i + m.Length;
						i = last - 1;
					}
				}
			}
			parts.Add(text.Substring(last));
			return parts;
		}

		internal static string TranslateColumnListUpdate(string sql)
		{
			// update t set (c1, c2) = (select e1, e2 from x where ...) where ... becomes
			// update t set c1 = (select e1 from x where ...), c2 = (select e2 from x where ...) where ...
			System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(sql,
				@"^\s*update\s[^(']*?\sset\s*\(([^()']*)\)\s*=\s*\(\s*select\s", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			if (!m.Success)
			{
				return sql;
			}
			// The subquery's select list (its commas and its FROM outside parentheses and quoted text)
			// and its closing parenthesis.
			int start = m.Index + m.Length, depth = 0, from = -1, close = -1;
			var commas = new System.Collections.Generic.List<int>();
			bool quoted = false;
			for (int i = start; i < sql.Length && close < 0; i++)
			{
				if (sql[i] == '\'') quoted = !quoted;
				else if (quoted) continue;
				else if (sql[i] == '(') depth++;
				else if (sql[i] == ')' && depth-- == 0) close = i;
				else if (depth == 0 && from < 0 && sql[i] == ',') commas.Add(i);
				else if (depth == 0 && from < 0 && System.Text.RegularExpressions.Regex.IsMatch(sql.Substring(i), @"^\sfrom\s", System.Text.RegularExpressions.RegexOptions.IgnoreCase)) from = i;
			}
			string[] columns = m.Groups[1].Value.Split(',');
			if (close < 0 || from < 0 || commas.Count != columns.Length - 1)
			{
				return sql;
			}
			commas.Insert(0, start - 1);
			commas.Add(from);
			var sets = new string[columns.Length];
			for (int c = 0; c < columns.Length; c++)
			{
				sets[c] = columns[c].Trim() + " = (select " + sql.Substring(commas[c] + 1, commas[c + 1] - commas[c] - 1).Trim() + sql.Substring(from, close - from) + ")";
			}
			return sql.Substring(0, m.Groups[1].Index - 1) + string.Join(", ", sets) + sql.Substring(close + 1);
		}

		/// <summary>
		/// Rewrites Oracle's sysdate ± n (a date n days on) for MariaDB, whose sysdate ± n is a number:
		/// sysdate ± interval n day. Quoted text stays as it is (both layers' ODBC branch).
		/// </summary>
		internal static string TranslateSysdateDays(string sql)
		{
			return System.Text.RegularExpressions.Regex.Replace(sql, @"'(?:[^']|'')*'|\bsysdate\s*([+-])\s*(\d+)(?![\w.]|\s*[*/])", m => m.Value[0] == '\'' ? m.Value : "sysdate " + m.Groups[1].Value + " interval " + m.Groups[2].Value + " day", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// Rewrites Oracle's making of a database user for MariaDB, which has no tablespaces of a user and
		/// takes the password as text: create user X identified by "pw" default tablespace A temporary
		/// tablespace B becomes create user X identified by 'pw', and a new password, alter user X
		/// identified by "pw", alter user X identified by 'pw'; the privilege to log on, grant create
		/// session to X, is the stand-in's sys.grant_create_session (db/start.sh), which gives X a role
		/// of its own name as its default role: the roles then granted to X go to that role (MariaDB takes
		/// a grantee without host for the role of that name), and all are active at X's log-on as in
		/// Oracle (MariaDB makes only the default role active); the dropping of X, drop user X (cascade or not), is
		/// the stand-in's sys.drop_user (db/start.sh), which drops X's role with it. A grant of execute on the program's
		/// package or function, grant execute on P to R (isy_roller_tabeller's), names in MariaDB what it
		/// checks when P is called, package body P, function P or procedure P: the stand-in's
		/// sys.grant_execute (db/start.sh) looks P up in the database and grants on that (both layers' ODBC branch). A
		/// sequence granted for reading (the update job's grant select on OBJID_SEQ, on TABLE__COLUMN)
		/// is granted what MariaDB needs to take its next value as well: grant select, insert on it.
		/// </summary>
		internal static string TranslateCreateUser(string sql)
		{
			System.Text.RegularExpressions.RegexOptions ic = System.Text.RegularExpressions.RegexOptions.IgnoreCase;
			System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(sql, @"^\s*(create|alter)\s+user\s+(\S+)\s+identified\s+by\s+""([^""]*)""(?:\s+(?:default|temporary)\s+tablespace\s+\S*)*\s*$", ic);
			if (m.Success)
				return m.Groups[1].Value + " user " + m.Groups[2].Value + " identified by '" + m.Groups[3].Value.Replace("'", "''") + "'";
			sql = System.Text.RegularExpressions.Regex.Replace(sql, @"^\s*grant\s+execute\s+on\s+(?!package\b|procedure\b|function\b)(\S+)\s+to\s+(\S+)\s*$", g => "call sys.grant_execute(database(), '" + g.Groups[1].Value.Replace("'", "''") + "', '" + g.Groups[2].Value.Replace("'", "''") + "')", ic);
			sql = System.Text.RegularExpressions.Regex.Replace(sql, @"^\s*grant\s+select\s+on\s+(?=(?:\w+\.)?(?:\w+_seq|\w+__\w+)\s+to\s)", "grant select, insert on ", ic);
			sql = System.Text.RegularExpressions.Regex.Replace(sql, @"^\s*drop\s+user\s+""?([^""\s]+)""?(?:\s+cascade)?\s*$", g => "call sys.drop_user('" + g.Groups[1].Value.Replace("'", "''") + "')", ic);
			return System.Text.RegularExpressions.Regex.Replace(sql, @"^\s*grant\s+create\s+session\s+to\s+""?([^""\s]+)""?\s*$", g => "call sys.grant_create_session('" + g.Groups[1].Value.Replace("'", "''") + "')", ic);
		}

		/// <summary>
		/// Rewrites Oracle's to_char for MariaDB: a one-argument to_char(x) becomes cast(x as char),
		/// to_char(x, 'J') Oracle's Julian day number as text (to_days counts the days from year 0,
		/// 1721060 after the Julian day count's start), to_char(x, 'IW') the ISO week (01-53) as
		/// date_format's %v. Every other to_char stays as it is.
		/// </summary>
		/// <param name="sql">SQL string</param>
		// (Both layers' ODBC branch.)
		internal static string TranslateToChar(string sql)
		{
			int start = 0;
			while ((start = sql.IndexOf("to_char", start, StringComparison.OrdinalIgnoreCase)) > -1)
			{
				int open = start + 7;
				while (open < sql.Length && char.IsWhiteSpace(sql[open]))
				{
					open++;
				}
				if (open == sql.Length || sql[open] != '(' || (start > 0 && (char.IsLetterOrDigit(sql[start - 1]) || sql[start - 1] == '_' || sql[start - 1] == '.')))
				{
					start += 7;
					continue;
				}
				// The closing parenthesis and the commas between the arguments, outside nested
				// parentheses and quoted text.
				int depth = 0, comma = -1, commas = 0, close = -1;
				bool quoted = false;
				for (int i = open; i < sql.Length && close < 0; i++)
				{
					if (sql[i] == '\'') quoted = !quoted;
					else if (quoted) continue;
					else if (sql[i] == '(') depth++;
					else if (sql[i] == ')' && --depth == 0) close = i;
					else if (sql[i] == ',' && depth == 1 && commas++ == 0) comma = i;
				}
				if (close < 0)
				{
					break;
				}
				string replacement = null;
				if (commas == 0)
				{
					replacement = "cast(" + sql.Substring(open + 1, close - open - 1) + " as char)";
				}
				else if (commas == 1 && sql.Substring(comma + 1, close - comma - 1).Trim().Equals("'J'", StringComparison.OrdinalIgnoreCase))
				{
					replacement = "cast(to_days(" + sql.Substring(open + 1, comma - open - 1) + ") + 1721060 as char)";
				}
				else if (commas == 1 && sql.Substring(comma + 1, close - comma - 1).Trim().Equals("'IW'", StringComparison.OrdinalIgnoreCase))
				{
					replacement = "date_format(" + sql.Substring(open + 1, comma - open - 1) + ", '%v')";
				}
				if (replacement == null)
				{
					start = open + 1;
					continue;
				}
				// The scan goes on inside the argument, which may hold another to_char.
				sql = sql.Substring(0, start) + replacement + sql.Substring(close + 1);
				start += replacement.IndexOf('(') + 1;
			}
			return sql;
		}

		/// <summary>
		/// Send the changes of the given rows to the data source through the data adapter's update commands.
		/// </summary>
		/// <param name="dataRows">The data rows to update in the data source</param>
//
		protected void UpdateDataAdapter(DataRow[] dataRows)
		{
			// data source
			if (providerType == "OLEDB")
			{
				((OleDbDataAdapter) dataAdapter).Update(dataRows);
			}
			else if (providerType == "SQLServer")
			{
				((SqlDataAdapter) dataAdapter).Update(dataRows);
			}
			else if (providerType == "ODBC")
			{
				((OdbcDataAdapter) dataAdapter).Update(dataRows);
			}
		}

		/// <summary>
		/// Fill the data set through the data adapter.
		/// </summary>
		/// <param name="dataSet">Data set</param>
		/// <param name="tableName">The name of the table to fill in the data set</param>
		//
		protected void FillDataAdapter(DataSet dataSet, string tableName)
		{
			// data source
			if (providerType == "OLEDB")
			{
				// open connection before fill - this is controlled by the DataAdapter
				string status = selectCommand.Connection.State.ToString();

				((OleDbDataAdapter) dataAdapter).Fill(dataSet, tableName);
			}
			else if (providerType == "SQLServer")
			{
				((SqlDataAdapter) dataAdapter).Fill(dataSet, tableName);
			}
			else if (providerType == "ODBC")
			{
				((OdbcDataAdapter) dataAdapter).Fill(dataSet, tableName);
			}
		}

		/// <summary>
		/// Fill the data set through the data adapter.
		/// </summary>
		/// <param name="dataSet">Data set</param>
		//
		protected void FillDataAdapter(DataSet dataSet)
		{
			// data source
			if (providerType == "OLEDB")
			{
				((OleDbDataAdapter) dataAdapter).Fill(dataSet);
			}
			else if (providerType == "SQLServer")
			{
				((SqlDataAdapter) dataAdapter).Fill(dataSet);
			}
			else if (providerType == "ODBC")
			{
				((OdbcDataAdapter) dataAdapter).Fill(dataSet);
			}
		}

		/// <summary>
		/// Fill the data table through the data adapter.
		/// </summary>
		/// <param name="dataTable">The DataTable to fill the data to</param>
		//
		protected void FillDataAdapter(DataTable dataTable)
		{
			// data source
			if (providerType == "OLEDB")
			{
				((OleDbDataAdapter) dataAdapter).Fill(dataTable);
			}
			else if (providerType == "SQLServer")
			{
				((SqlDataAdapter) dataAdapter).Fill(dataTable);
			}
			else if (providerType == "ODBC")
			{
				((OdbcDataAdapter) dataAdapter).Fill(dataTable);
			}
		}

		/// <summary>
		/// Create a string for the connection string, set a connection or create a new connection to the datasource. Finally, open the connection to the datasource.
		/// </summary>
		/// <param name="database">The name of the datasource for the connection string</param>
		/// <param name="provider">The provider for the connection string- MSAccess for ADO and a valid provider for OLE DB</param>
		//
		protected void CreateConnectionStringAndOpenConnection(string database, string provider)
		{
			// Failures are never thrown from here. The exception message is stored in
			// DatabaseStatus, and callers must check it for "OK".
			string status = "OK";

			try
			{
				// set up new OLEDB connection string
				if (providerType == "OLEDB")
				{
					CreateOLEDBConnectionString(database, provider);
				}// end OLEDB connection

					// set up new SQLServer connection string
				else if (providerType == "SQLServer")
				{
					CreateSQLServerConnectionString(database);
				}// end SQLServer

					// set up new ODBC connection string
				else if (providerType == "ODBC")
				{
					CreateODBCConnectionString(database, provider);
				}// end ODBC

				// set connect
				if (ActiveDatabase.ConnectionString == null || ActiveDatabase.ConnectionString.Length == 0)
				{
					// Only the first connection string built is recorded in ActiveDatabase, and
					// later connections leave it as it is.
					ActiveDatabase.ConnectionString = conn.ConnectionString;
				}

				// open connection
				conn.Open();
			}
			catch (Exception e)
			{// error was caught successfully
				status = e.Message;
			}
			databaseStatus = status;
		}

		/// <summary>
		/// Create a new connection string for MS SQL Server.
		/// </summary>
		/// <param name="database">The name of the database to connect, OR an empty string if server authentication is to be used.</param>
		//
		private void CreateSQLServerConnectionString(string database)
		{
			conn = new SqlConnection();

			// database provided - connect to the single database
			if (database != "")
			{
				// The database argument is expected to be a full key=value fragment such as
				// "catalog=PRODUCTIVE", not a bare name, because it is appended unchanged.
				conn.ConnectionString = "Persist Security Info=False;Integrated Security=true;" + database; // i.e. database = catalog=PRODUCTIVE
			}
				// no database provided - connect to server level
			else
			{
				// An empty database gives integrated security with no catalog, at server level.
				conn.ConnectionString = "Persist Security Info=False;Integrated Security=true";
			}
		}

		/// <summary>
		/// Create a new OLE DB connection string.
		/// </summary>
		/// <param name="database">The name of the database to connect...</param>
		/// <param name="provider">The provider for the connection string- MSAccess for ADO and a valid provider for OLE DB</param>
		//
		private void CreateOLEDBConnectionString(string database, string provider)
		{
			conn = new OleDbConnection();

			if (provider == "MSAccess")
			{
				conn.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + database;
			}
			else if (provider == "MSExcel")
			{
				// Engine Type=5 and Excel 8.0 are fixed, so the workbook path in database is
				// opened with the Jet 4.0 provider.
				conn.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + database + "; Jet OLEDB:Engine Type=5;Extended Properties=Excel 8.0;";
			}
			else if (provider == "SQLServer")
			{
				// For SQLOLEDB, database is a key=value fragment that is inserted unchanged, just
				// like the SqlClient form.
				conn.ConnectionString = "Provider=SQLOLEDB;" + database + ";Integrated Security=SSPI;";
			}
			else
			{
				if (database != "")
				{
					// Any other provider name is passed straight through as the OLE DB Provider
					// value.
					conn.ConnectionString = "Provider=" + provider + ";Data Source=" + database + ";OSAuthent=1";
				}
				else
				{
					conn.ConnectionString = "Provider=" + provider + ";OSAuthent=1";
				}
			}
		}

		/// <summary>
		/// Create a new ODBC connection string for the database server on this machine.
		/// </summary>
		/// <param name="database">The name of the database to connect</param>
		/// <param name="provider">The name of the ODBC driver, e.g. MariaDB Unicode</param>
		//
		private void CreateODBCConnectionString(string database, string provider)
		{
			conn = new OdbcConnection();

			// No user is given, so the server is reached through its local socket and the
			// operating-system account logs on (as OSAuthent=1 does for OLE DB). The session
			// takes the Oracle dialect that the SQL is written in, and an update counts the rows it
			// matches, as Oracle's does (Option=2); a statement that holds ";" (a PL/SQL unit of the
			// update job) goes to the server whole (the flag 67108864, without which the driver splits
			// it and crashes).
			conn.ConnectionString = "Driver={" + provider + "};Server=localhost;Socket=" + OdbcSocket + ";Database=" + database + ";Option=67108866;InitStmt=SET SESSION sql_mode='ORACLE'";
		}

		/// <summary>
		/// Create a new ODBC connection string for the database server on this machine.
		/// </summary>
		/// <param name="user">The user name for the ODBC connection string</param>
		/// <param name="database">The name of the database to connect</param>
		/// <param name="password">The user password for the ODBC connection string</param>
		/// <param name="provider">The name of the ODBC driver, e.g. MariaDB Unicode</param>
		//
		private void CreateODBCConnectionString(string user, string database, string password, string provider)
		{
			conn = new OdbcConnection();

			conn.ConnectionString = "Driver={" + provider + "};Server=localhost;Socket=" + OdbcSocket + ";Database=" + database + ";User=" + user + ";Password=" + password + ";Option=67108866;InitStmt=SET SESSION sql_mode='ORACLE'";
		}

		/// <summary>
		/// The local socket of the database server (the Debian default).
		/// </summary>
		private const string OdbcSocket = "/run/mysqld/mysqld.sock";

		/// <summary>
		/// Create a string for the connection string, set a connection or create a new connection to the datasource. Finally, open the connection to the datasource.
		/// </summary>
		/// <param name="user">The user name for the connection string</param>
		/// <param name="database">The name of the datasource for the connection string</param>
		/// <param name="password">The password for the connection string</param>
		/// <param name="provider">The provider for the connection string- MSAccess for ADO and a valid provider for OLE DB</param>
		//
		protected void CreateConnectionStringAndOpenConnection(string user, string database, string password, string provider)
		{
			// This has the same status contract as the integrated-security overload: no exception
			// escapes, and the result is in DatabaseStatus.
			string status = "OK";

			try
			{
				// set up new OLEDB connection string
				if (providerType == "OLEDB")
				{
					CreateOLEDBConnectionString(user, database, password, provider);
				}// end OLEDB connection

					// set up new SQLServer connection string
				else if (providerType == "SQLServer")
				{
					CreateSQLServerConnectionString(user, database, password);
				}// end SQLServer

					// set up new ODBC connection string
				else if (providerType == "ODBC")
				{
					CreateODBCConnectionString(user, database, password, provider);
				}// end ODBC

				// set connect
				if (ActiveDatabase.ConnectionString == null || ActiveDatabase.ConnectionString.Length == 0)
				{
					ActiveDatabase.ConnectionString = conn.ConnectionString;
				}

				// open connection
				conn.Open();
			}
			catch (Exception e)
			{// error was caught successfully
				status = e.Message;
			}
			databaseStatus = status;
		}

		/// <summary>
		/// Create a new connection string for MS SQL Server.
		/// </summary>
		/// <param name="user">The user login for the connection string</param>
		/// <param name="database">The name of the database to connect, OR an empty string if server authentication is to be used.</param>
		/// <param name="password">The user password for the connection string</param>
		//
		private void CreateSQLServerConnectionString(string user, string database, string password)
		{
			conn = new SqlConnection();

			// database provided - connect to the single database
			if (database != "")
			{
				// The user, password and database values are joined in unescaped, so a ";" inside
				// any of them adds further connection-string keys.
				conn.ConnectionString = "Persist Security Info=False;User ID=" + user + ";Password=" + password + ";" + database; // i.e. database = catalog=PRODUCTIVE
			}
				// no database provided - connect to server level
			else
			{
				// An empty database keeps the user and password with no catalog.
				conn.ConnectionString = "Persist Security Info=False;User ID=" + user + ";Password=" + password;
			}
		}

		/// <summary>
		/// Create a new OLE DB connection string.
		/// </summary>
		/// <param name="user">The user name for the OLE DB connection string</param>
		/// <param name="database">The name of the database to connect</param>
		/// <param name="password">The user password for the OLE DB connection string</param>
		/// <param name="provider">The provider for the connection string- MSAccess for ADO and a valid provider for OLE DB</param>
		//
		private void CreateOLEDBConnectionString(string user, string database, string password, string provider)
		{
			conn = new OleDbConnection();

			if (provider == "MSAccess")
			{
				conn.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + database;
			}
			else if (provider == "SQLServer")
			{
				conn.ConnectionString = "Provider=SQLOLEDB;" + database + ";User id=" + user + ";Password=" + password + ";";
			}
			else
			{
				// The data source is included even when database is empty, unlike the
				// integrated-security overload.
				conn.ConnectionString = "Provider=" + provider + ";User ID=" + user + ";Data Source=" + database + ";Password=" + password;
			}
		}

		/// <summary>
		/// Update existing connection to close connection on the connection string.
		/// </summary>
//
		public string CloseConnection()
		{
			// This returns "OK" or the exception message instead of throwing. When providerType
			// matches neither value, nothing is closed and "OK" is still returned.
			string status = "OK";

			// close connection
			try
			{
				if (providerType == "OLEDB")
				{
					((OleDbConnection) conn).Close();
				}
				else if (providerType == "SQLServer")
				{
					((SqlConnection) conn).Close();
				}
				else if (providerType == "ODBC")
				{
					((OdbcConnection) conn).Close();
				}
			}
			catch (Exception e)
			{// error was caught successfully
				status = e.Message;
			}
			return status;
		}

		/// <summary>
		/// Create a new command. Update command for the command type.
		/// </summary>
		//
		protected IDbCommand CreateNewCommand()
		{
			// The result is null when providerType matches neither value.
			IDbCommand command = null;

			if (providerType == "OLEDB")
			{
				command =  new OleDbCommand();
			}
			else if (providerType == "SQLServer")
			{
				command = new SqlCommand();
			}
			else if (providerType == "ODBC")
			{
				command = new OdbcCommand();
			}
			return command;
		}

		/// <summary>
		/// Create a new select command.
		/// </summary>
		//
		protected void CreateSelectCommand()
		{
			if (providerType == "OLEDB")
			{
				selectCommand = new OleDbCommand();
			}
			else if (providerType == "SQLServer")
			{
				selectCommand = new SqlCommand();
			}
			else if (providerType == "ODBC")
			{
				selectCommand = new OdbcCommand();
			}
		}

		/// <summary>
		/// Create a new update command.
		/// </summary>
		//
		protected void CreateUpdateCommand()
		{
			if (providerType == "OLEDB")
			{
				updateCommand = new OleDbCommand();
			}
			else if (providerType == "SQLServer")
			{
				updateCommand = new SqlCommand();
			}
			else if (providerType == "ODBC")
			{
				updateCommand = new OdbcCommand();
			}
		}

		/// <summary>
		/// Create a new insert command.
		/// </summary>
		//
		protected void CreateInsertCommand()
		{
			if (providerType == "OLEDB")
			{
				insertCommand = new OleDbCommand();
			}
			else if (providerType == "SQLServer")
			{
				insertCommand = new SqlCommand();
			}
			else if (providerType == "ODBC")
			{
				insertCommand = new OdbcCommand();
			}
		}

		/// <summary>
		/// Create a new storedprocedure command.
		/// </summary>
		//
		protected void CreateStoredProcedureCommand()
		{
			if (providerType == "OLEDB")
			{
				storedProcedureCommand = new OleDbCommand();
			}
			else if (providerType == "SQLServer")
			{
				storedProcedureCommand = new SqlCommand();
			}
			else if (providerType == "ODBC")
			{
				storedProcedureCommand = new OdbcCommand();
			}
		}

		/// <summary>
		/// Create a new nonquery command.
		/// </summary>
		//
		protected void CreateNonQueryCommand()
		{
			if (providerType == "OLEDB")
			{
				nonqueryCommand = new OleDbCommand();
			}
			else if (providerType == "SQLServer")
			{
				nonqueryCommand = new SqlCommand();
			}
			else if (providerType == "ODBC")
			{
				nonqueryCommand = new OdbcCommand();
			}
		}

		/// <summary>
		/// Create a new delete command.
		/// </summary>
		//
		protected void CreateDeleteCommand()
		{
			if (providerType == "OLEDB")
			{
				deleteCommand = new OleDbCommand();
			}
			else if (providerType == "SQLServer")
			{
				deleteCommand = new SqlCommand();
			}
			else if (providerType == "ODBC")
			{
				deleteCommand = new OdbcCommand();
			}
		}

		/// <summary>
		/// Create a new DataAdapter.
		/// </summary>
		//
		protected void CreateDataAdapter()
		{
			if (providerType == "OLEDB")
			{
				dataAdapter = new OleDbDataAdapter();
			}
			else if (providerType == "SQLServer")
			{
				dataAdapter = new SqlDataAdapter();
			}
			else if (providerType == "ODBC")
			{
				dataAdapter = new OdbcDataAdapter();
			}
		}

		/// <summary>
		/// Get correct OLE DB datatype.
		/// </summary>
		//
		protected OleDbType GetOleDbType(string fieldType)
		{
			// The type names follow Oracle-style declarations. Any unrecognised name, including a
			// differently cased one, maps to VarChar.
			OleDbType type;
			
			if (fieldType == "varchar2")
				type = OleDbType.VarChar;
			else if (fieldType == "int")
				type = OleDbType.Integer;
			else if (fieldType == "double")
				type = OleDbType.Double;
			else if (fieldType == "date")
				type = OleDbType.Date;
			else if (fieldType == "bigint")
				type = OleDbType.BigInt;
			else if (fieldType == "blob")
				type = OleDbType.Binary;
			else
				type = OleDbType.VarChar;
			
			return type;
		}

		/// <summary>
		/// Get correct ODBC datatype.
		/// </summary>
		//
		protected OdbcType GetOdbcType(string fieldType)
		{
			// The same type names as GetOleDbType.
			OdbcType type;

			if (fieldType == "varchar2")
				type = OdbcType.VarChar;
			else if (fieldType == "int")
				type = OdbcType.Int;
			else if (fieldType == "double")
				type = OdbcType.Double;
			else if (fieldType == "date")
				type = OdbcType.DateTime;
			else if (fieldType == "bigint")
				type = OdbcType.BigInt;
			else if (fieldType == "blob")
				type = OdbcType.VarBinary;
			else
				type = OdbcType.VarChar;

			return type;
		}

		/// <summary>
		/// Create a new Parameter for the Command and add it to the command's parameter collection (OLE DB and ODBC only).
		/// </summary>
		/// <param name="command">The command object for the parameter</param>
		/// <param name="name">The name of the parameter</param>
		/// <param name="type">The datatype for the parameter e.g. varchar2, int, double, date, bigint, blob</param>
		/// <param name="size">The size of the parameter's length of its value</param>
		/// <param name="column">The datatable's corresponding column</param>
		/// <returns>The new parameter.</returns>
		//
		protected IDbDataParameter CreateNewParameter(ref IDbCommand command, string name, string type, int size, string column)
		{
			// The result is null for SQLServer, so only OLE DB commands get parameters here.
			// column becomes the SourceColumn that binds the parameter to a DataTable column
			// during adapter updates.
			IDbDataParameter parameter = null;

			// OLE DB connection
			if (providerType == "OLEDB")
			{
				parameter = ((OleDbCommand) command).Parameters.Add(name, GetOleDbType(type), size, column);
			}
			// ODBC connection: positional ? markers, as OLE DB
			else if (providerType == "ODBC")
			{
				parameter = ((OdbcCommand) command).Parameters.Add(name, GetOdbcType(type), size, column);
			}

			return parameter;
		}

	}

}//end namespace
