/*
 * Builds the job history report for a period. Date bounds on pabegynt_dato and the department and
 * cause filters form a where suffix on the job query. The area and owner filters go into a
 * subquery that limits objid to matching utstyr rows. Rows load under t24jobb_historikk, sorted by
 * start date and then navn. Any exception is swallowed, which leaves the metadata properties
 * unset.
 */
#region using

using System;
using System.Data.SqlClient;
using System.Collections;

using FDVSQL;
using FDVLib;
using CommonLibraries.DatabaseManager;

#endregion // using

namespace ElneRel
{
	public class cReportHistoryPeriod : cObject
	{

		public cReportHistoryPeriod(DatabaseHandler conn, ArrayList al_where, ArrayList al_sort)
		{
			string err = "OK";
			try
			{
				cReportParams repParams = new cReportParams(al_where, al_sort);
				activeconn = conn;
				ds_object = cJob.JobDataSet();
				string from, to, kat_avd, utf_avd, arsak, eier, sql_where;
				string where_exp = "";
				sql_where = "";
				// An empty bound adds no condition, and a bound that is not a whole number becomes
				// null through SqlNumber.
				if (repParams.UkeFra.Length > 0)
					sql_where += " and " + isyDBC.isyWeekToInt("pabegynt_dato") + " >= " + SqlNumber(repParams.UkeFra);
				if (repParams.UkeTil.Length > 0)
					sql_where += " and " + isyDBC.isyWeekToInt("pabegynt_dato") + " <= " + SqlNumber(repParams.UkeTil);
				if (repParams.MndFra.Length > 0)
					sql_where += " and " + isyDBC.isyMonthToInt("pabegynt_dato") + " >= " + SqlNumber(repParams.MndFra);
				if (repParams.MndTil.Length > 0)
					sql_where += " and " + isyDBC.isyMonthToInt("pabegynt_dato") + " <= " + SqlNumber(repParams.MndTil);
				if (repParams.AarFra.Length > 0)
					sql_where += " and " + isyDBC.isyYearToInt("pabegynt_dato") + " >= " + SqlNumber(repParams.AarFra);
				if (repParams.AarTil.Length > 0)
					sql_where += " and " + isyDBC.isyYearToInt("pabegynt_dato") + " <= " + SqlNumber(repParams.AarTil);
				if (repParams.OmradeFra.Length > 0 && repParams.OmradeFra != "%")
				{
					// The value is prefixed with >= and handed to GetWhereOperator by ref. The
					// operator it returns and the text it leaves in from form the comparison on
					// the k column picked by OmradeNivaa, so level 3 gives k3.
					from = ">=" + repParams.OmradeFra;
					string opps_from = cFunctions.GetWhereOperator(ref from);
					where_exp = cFunctions.AddAnd(where_exp, " k" + repParams.OmradeNivaa.ToString() + " " + opps_from + " '" + SqlText(from) + "'");
				}
				if (repParams.OmradeTil.Length > 0 && repParams.OmradeTil != "%")
				{
					to = "<=" + repParams.OmradeTil;
					string opps_to = cFunctions.GetWhereOperator(ref to);
					where_exp = cFunctions.AddAnd(where_exp, " k" + repParams.OmradeNivaa.ToString() + " " + opps_to + " '" + SqlText(to) + "'");
				}
				if (repParams.Utstyrseier.Length > 0 && repParams.Utstyrseier != "%")
				{
					eier = repParams.Utstyrseier;
					string opps_eier = cFunctions.GetWhereOperator(ref eier);
					where_exp = cFunctions.AddAnd(where_exp, " eier " + opps_eier + " '" + SqlText(eier) + "'");
				}
				// The department and cause filters test columns of the job query itself, so they
				// go to sql_where rather than into the utstyr subquery.
				if (repParams.AnsvAvd.Length > 0 && repParams.AnsvAvd != "%")
				{
					kat_avd = repParams.AnsvAvd;
					string opps_avd = cFunctions.GetWhereOperator(ref kat_avd);
					sql_where += " and jobbkat_k " + opps_avd + " '" + SqlText(kat_avd) + "'";
				}
				if (repParams.UtfAvd.Length > 0 && repParams.UtfAvd != "%")
				{
					utf_avd = repParams.UtfAvd;
					string opps_utf = cFunctions.GetWhereOperator(ref utf_avd);
					sql_where += " and utf_avd " + opps_utf + " '" + SqlText(utf_avd) + "'";
				}
				if (repParams.Arsak.Length > 0 && repParams.Arsak != "%")
				{
					arsak = repParams.Arsak;
					string opps_arsak = cFunctions.GetWhereOperator(ref arsak);
					sql_where += " and arsak_k " + opps_arsak + " '" + SqlText(arsak) + "'";
				}
				string sql_select = cJob.JobSelect;
				// The owner and area conditions restrict objid through a subquery on utstyr.
				// Without them, only the valid_objects and valid_departments conditions apply.
				if (where_exp.Length > 0)
				{
					sql_select += " where objid in (select objid from utstyr where " + where_exp + " and (valid_objects)) and valid_departments";
				}
				else
					sql_select += " where (valid_objects) and valid_departments";

				sql_select = cJTGetDataLists.ReplaceSQLText(activeconn, sql_select);

				// Each branch above leaves a where clause in place, so every sql_where part can
				// start with "and". It is appended after ReplaceSQLText has run.
				sql_select += sql_where;
				err = activeconn.GetDataSet(ds_object, "t24jobb_historikk", sql_select + " order by " + isyDBC.isyDateToInt("pabegynt_dato") + ", navn");
				if (err != "OK")
					throw new DatabaseException(err);

				ObjectCategory = "DETREP";
				ObjectVariant = "DET_HIST";
				ObjectTableName = "t24jobb_historikk";
				ObjectLevel = 1;
				ObjectID = "0";

			}
			catch (DatabaseException)
			{

			}
			catch (System.Exception)
			{
			}

		}

		private static string SqlText(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		private static string SqlNumber(string value)
		{
			// Text that is not a number becomes the SQL literal null, so "4x" yields ">= null",
			// which matches no row, while "12" stays 12.
			long number;
			return long.TryParse(value, out number) ? number.ToString() : "null";
		}
	}
}
