/*
 * Manages one application user row of t11bruker together with its area privilege tables and
 * database role grants, and offers static helpers that create, lock, check and drop database
 * logins and users. An instance holds a DataSet built by CreateDataSet. GetData or NewObject fill
 * it, AssUserWithProfile copies a profile into it, DeleteData marks it for removal, and Save
 * writes modified, deleted and added rows in that order. UpdatePrivileges then compares
 * originalRow, the row as loaded, with the current row and turns privilege column values into role
 * names to revoke and grant. Most SQL is chosen by DBProvider, and most methods report failure
 * through a return text other than OK or a shown message rather than by throwing.
 */
using System;
using System.Collections;
using System.Data;

using CommonLibraries.DatabaseManager;

namespace FDVSQL
{
	/// <summary>
	///	Associated object for table t11bruker. 
	/// </summary>
	public class cUser : cObject
	{
		/// <summary>
		/// Row that NewObject creates for a new user. It is added to dtuser, so it is the row Save
		/// later finds in Added state.
		/// </summary>
		private DataRow userrow;
		/// <summary>
		/// The t11bruker table of ds_object, cached by CreateDataSet so NewObject can make rows
		/// with its schema. It stays unset if CreateDataSet throws before reaching it.
		/// </summary>
		private DataTable dtuser;
		/// <summary>
		/// Detached copy of the user row as GetData loaded it. UpdatePrivileges(false) revokes the
		/// roles its values imply, then replaces it with a copy of the current row. Values are read
		/// by column index, so it must come from the same t11bruker table.
		/// </summary>
		private DataRow originalRow;					// Used from UpdatePrivileges
		/// <summary>
		/// Role names gathered by SetGrantCommand and run by RunGrantCommandos. It is cleared at
		/// the start of each UpdatePrivileges and can hold the same name several times, for example
		/// JT_TAB_KODER_S once per area column.
		/// </summary>
		private ArrayList a_grants;						// Used from UpdatePrivileges
		/// <summary>
		/// Role names gathered by SetRevokeCommando from originalRow and run by RunRevokeCommandos.
		/// It is cleared together with a_grants.
		/// </summary>
		private ArrayList a_revokes;					// Used from UpdatePrivileges

		/// <summary>
		/// osauthent value of the loaded user. GetData sets it only when a row was found, so it is
		/// null before that or when no user matched.
		/// </summary>
		private string s_osauthent;


		#region t11bruker_sql
		/// <summary>
		/// Column list with a leading and a trailing space, so Select_t11bruker can write "select "
		/// + list + "from t11bruker" without adding spacing. It also names the audit columns
		/// created_by to modified_date, which the insert command does not list.
		/// </summary>
		public const string sel_t11bruker = " brukerid, navn, passord, stilling, avdeling, telefon, status, telefax, epost, " +
			"rol_sup, rol_kod, rol_inns, utstyr, lager, jobspes, jobordre, feilrapp, palegg, budsjett, avtale, laas, dokument, " + 
			"korrespond, okonomi, rol_rut, rcm, type, profil, avvik, support, prosjekt, timereg, miljo, bestilling, media, " + 
			"createjob_priv, planjob_priv, closejob_priv, movejob_priv, permitstart_priv, permitend_priv, sprak, osauthent, dok_sjekkut_sti,objectid, userimage, " +
			"brukerrolle, maledata, jtcolors, panelsetup, arkiv, prk,eba, utleie, cad, energi, nokkelreg, renhold, tilstandsreg, " +
			"vedlikehold, kjopsalg, utviklsak, grunneiendommer, bruksretter, kunderep, dbuserid, usermustchangepassword, created_by, created_date, modified_by, modified_date ";

        /// <summary>
        /// Returns the value cached by GetData, so it is null until GetData has loaded a user.
        /// </summary>
        public string OSAuthent
        {
            get { return s_osauthent; }
        }
		
		/// <summary>
		/// Select statement
		/// </summary>
		public static string Select_t11bruker
		{
			get
			{
				// Joins the constant into an unfiltered select of every listed column of
				// t11bruker, rebuilt on each read.
				return "select " + sel_t11bruker + "from t11bruker";
			}
		}

		#endregion

		/// <summary>
		/// Constructor for Class cUser.
		/// </summary>
		/// <param name="conn"></param>
		public cUser(DatabaseHandler conn)
		{
			// *** S01.01 ***
			// Code to be executed when an instance of the cUser class is created.
			activeconn = conn;
			// *** S01.02 ***
			// Create dataset to hold all associated database objects
			CreateDataSet();

			// CreateDataSet has already run with activeconn assigned, which it needs to build
			// cRelTables. The two role lists are made once per instance and reused by every
			// UpdatePrivileges call.
			a_grants = new ArrayList();
			a_revokes = new ArrayList();
		}

		/// <summary>
		/// Escapes a value for use inside a quoted SQL string literal
		/// </summary>
		/// <param name="value">Value to escape</param>
		/// <returns>Escaped value</returns>
		private static string QuoteValue(string value)
		{
			// Doubles each single quote so the value can sit between single quotes in SQL, so a'b
			// becomes a''b. Null is returned as null, which string concatenation and string.Format
			// then write as empty.
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Encloses a login or user name in brackets for use as an identifier
		/// </summary>
		/// <param name="value">Name to enclose</param>
		/// <returns>Bracketed name</returns>
		private static string QuoteName(string value)
		{
			// Wraps the name in square brackets and doubles any closing bracket inside it, so a]b
			// becomes [a]]b]. Null returns null.
			return value == null ? null : "[" + value.Replace("]", "]]") + "]";
		}

		/// <summary>
		/// Checks a password for use inside a double quoted identifier
		/// </summary>
		/// <param name="value">Password to check</param>
		/// <returns>The password</returns>
		private static string QuotePassword(string value)
		{
			// The value is returned unchanged. Any double quote is refused because the callers
			// place the password between double quotes in ALTER USER and CREATE USER. Each of
			// those callers catches the DatabaseException, rolls back and returns its message.
			if(value != null && value.IndexOf('"') > -1)
			{
				throw new DatabaseException("Invalid character in password: \"");
			}
			return value;
		}


		#region DBAdapter Commands

		/// <summary>
		/// DeleteCommando for table t11bruker. 
		/// Used when deleting rows in resultset (ie. more than 1 row)
		/// </summary>
		private void Set_t11bruker_DeleteCommand()
		{
			// Prepares the adapter delete statement on activeconn with one objectid marker, bound
			// through NewParameterOld as the update command binds its where key. If a step throws,
			// the text is only built into strerror and the method returns normally.
			try
			{
				// *** S01.01 ***
				// Specify SQL for function
				string s_command = "delete from t11bruker where objectid = ?";
				activeconn.NewDeleteCommand(s_command);
				activeconn.NewParameterOld("Delete","objectid", "int", 0);
			}
			catch(Exception e)
			{
				string strerror = "Delete method failed - t11bruker \r" + 
					e.Message;
			}

		}

		/// <summary>
		/// InsertCommando for table t11bruker. 
		/// </summary>
		private void Set_t11bruker_InsertCommand()
		{
			// Prepares the adapter insert statement: 66 columns, 66 markers and 66 NewParameter
			// calls in the same column order. The ? markers are positional and take parameters in
			// the order they are added, so a new column has to go at the same place in the column
			// list, the marker list and the calls.
			try
			{
				// *** S01.01 ***
				// Specify SQL for function
				string s_command = "insert into t11bruker (brukerid, navn, passord, stilling, avdeling, telefon, " +
					"status, telefax, epost, rol_sup, rol_kod, rol_inns, utstyr, lager, jobspes, jobordre, feilrapp, " +
				    "palegg, budsjett, avtale, laas, dokument, korrespond, okonomi, rol_rut, rcm, type, profil, avvik, support, prosjekt, " +
					"timereg, miljo, bestilling, media, createjob_priv, planjob_priv, closejob_priv, movejob_priv, " + 
					"permitstart_priv, permitend_priv, sprak, osauthent, dok_sjekkut_sti, objectid, userimage, brukerrolle, maledata, " + 
					"jtcolors, panelsetup, arkiv, prk, eba, utleie, cad, energi, nokkelreg, renhold, tilstandsreg, vedlikehold, kjopsalg, " +
					"utviklsak, grunneiendommer, bruksretter, kunderep, dbuserid) " + 
					"values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " + 
					"?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " + 
					"?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?,?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand(s_command);
				// Each call gives parameter name, database type and size. The size 10 for brukerid
				// is also the longest id ValidateUsername accepts.
				activeconn.NewParameter("Insert","brukerid", "varchar2", 10);
				activeconn.NewParameter("Insert","navn", "varchar2", 255);
				activeconn.NewParameter("Insert","passord", "varchar2", 10);
				activeconn.NewParameter("Insert","stilling", "varchar2", 255);
				activeconn.NewParameter("Insert","avdeling", "varchar2", 255);
				activeconn.NewParameter("Insert","telefon", "varchar2", 255);
				activeconn.NewParameter("Insert","status", "varchar2", 1);
				activeconn.NewParameter("Insert","telefax", "varchar2", 255);
				activeconn.NewParameter("Insert","epost", "varchar2", 255);
				activeconn.NewParameter("Insert","rol_sup", "varchar2", 1);
				activeconn.NewParameter("Insert","rol_kod", "varchar2", 1);
				activeconn.NewParameter("Insert","rol_inns", "varchar2", 1);
				activeconn.NewParameter("Insert","utstyr", "varchar2", 5);
				activeconn.NewParameter("Insert","lager", "varchar2", 5);
				activeconn.NewParameter("Insert","jobspes", "varchar2", 5);
				activeconn.NewParameter("Insert","jobordre", "varchar2", 5);
				activeconn.NewParameter("Insert","feilrapp", "varchar2", 5);
				activeconn.NewParameter("Insert","palegg", "varchar2", 5);
				activeconn.NewParameter("Insert","budsjett", "varchar2", 5);
				activeconn.NewParameter("Insert","avtale", "varchar2", 5);
				activeconn.NewParameter("Insert","laas", "varchar2", 5);
				activeconn.NewParameter("Insert","dokument", "varchar2", 5);
				activeconn.NewParameter("Insert","korrespond", "varchar2", 5);
				activeconn.NewParameter("Insert","okonomi", "varchar2", 5);
				activeconn.NewParameter("Insert","rol_rut", "varchar2", 1);
				activeconn.NewParameter("Insert","rcm", "varchar2", 5);
				activeconn.NewParameter("Insert","type", "varchar2", 1);
				activeconn.NewParameter("Insert","profil", "varchar2", 10);
				activeconn.NewParameter("Insert","avvik", "varchar2", 5);
				activeconn.NewParameter("Insert","support", "varchar2", 5);
				activeconn.NewParameter("Insert","prosjekt", "varchar2", 5);
				activeconn.NewParameter("Insert","timereg", "varchar2", 5);
				activeconn.NewParameter("Insert","miljo", "varchar2", 5);
				activeconn.NewParameter("Insert","bestilling", "varchar2", 5);
				activeconn.NewParameter("Insert","media", "varchar2", 5);
				activeconn.NewParameter("Insert","createjob_priv", "varchar2", 1);
				activeconn.NewParameter("Insert","planjob_priv", "varchar2", 1);
				activeconn.NewParameter("Insert","closejob_priv", "varchar2", 1);
				activeconn.NewParameter("Insert","movejob_priv", "varchar2", 1);
				activeconn.NewParameter("Insert","permitstart_priv", "varchar2", 1);
				activeconn.NewParameter("Insert","permitend_priv", "varchar2", 1);
				activeconn.NewParameter("Insert","sprak", "varchar2", 30);
				activeconn.NewParameter("Insert","osauthent", "varchar2", 1);
				activeconn.NewParameter("Insert","dok_sjekkut_sti", "varchar2", 500);
				// objectid and userimage are the only int parameters, matching the two Int32
				// columns that t11bruker_DataSet defines.
				activeconn.NewParameter("Insert","objectid", "int", 0);
				activeconn.NewParameter("Insert","userimage", "int", 0);
				activeconn.NewParameter("Insert","brukerrolle", "varchar2", 10);
				activeconn.NewParameter("Insert","maledata", "varchar2", 5);
				activeconn.NewParameter("Insert","jtcolors", "varchar2", 50);
				activeconn.NewParameter("Insert","panelsetup", "varchar2", 30);
				activeconn.NewParameter("Insert","arkiv", "varchar2", 5);
				activeconn.NewParameter("Insert","prk", "varchar2", 5);
				activeconn.NewParameter("Insert","eba", "varchar2", 5);
				activeconn.NewParameter("Insert","utleie", "varchar2", 5);
				activeconn.NewParameter("Insert","cad", "varchar2", 5);
				activeconn.NewParameter("Insert","energi", "varchar2", 5);
				activeconn.NewParameter("Insert","nokkelreg", "varchar2", 5);
				activeconn.NewParameter("Insert","renhold", "varchar2", 5);
				activeconn.NewParameter("Insert","tilstandsreg", "varchar2", 5);
				activeconn.NewParameter("Insert","vedlikehold", "varchar2", 5);
				activeconn.NewParameter("Insert","kjopsalg", "varchar2", 5);
				activeconn.NewParameter("Insert","utviklsak", "varchar2", 5);
				activeconn.NewParameter("Insert","grunneiendommer", "varchar2", 5);
				activeconn.NewParameter("Insert","bruksretter", "varchar2", 5);
				activeconn.NewParameter("Insert","kunderep", "varchar2", 5);
				activeconn.NewParameter("Insert","dbuserid", "varchar2", 30);

			}
			catch(Exception e)
			{
				string strerror = "Insert method failed - t11bruker \r" + 
					e.Message;
			}

		}

		/// <summary>
		/// UpdateCommand for table t11bruker.
		/// </summary>
		private void Set_t11bruker_UpdateCommand()
		{
			// Prepares the adapter update statement, which sets every listed column, objectid
			// included, and finds the row by objectid in its where clause. objectid is therefore
			// bound twice: NewParameterNew for the marker in the set list, and NewParameterOld,
			// added last, for the final where marker.
			try
			{
				// *** S01.01 ***
				// Specify SQL for function
				string s_command = "Update t11bruker set brukerid = ?, navn = ?, passord = ?, stilling = ?, avdeling = ?, " +
					"telefon = ?, status = ?, telefax = ?, epost = ?, rol_sup = ?, rol_kod = ?, rol_inns = ?, utstyr = ?, " +
					"lager = ?, jobspes = ?, jobordre = ?, feilrapp = ?, palegg = ?, budsjett = ?, avtale = ?, laas = ?, " +
					"dokument = ?, korrespond = ?, okonomi = ?, rol_rut = ?, rcm = ?, type = ?, profil = ?, avvik = ?, " +
					"support = ?, prosjekt = ?, timereg = ?, miljo = ?, bestilling = ?, media = ?, createjob_priv = ?, " +
					"planjob_priv = ?, closejob_priv = ?, movejob_priv = ?, permitstart_priv = ?, permitend_priv = ?, " +
					"sprak = ?, osauthent = ?, dok_sjekkut_sti = ?, objectid = ?, userimage = ?, brukerrolle = ?, maledata = ?, " +
					"jtcolors = ?, arkiv = ?, prk = ?, eba = ?, utleie = ?, cad = ?, energi = ?, nokkelreg = ?, " +
					"renhold = ?, tilstandsreg = ?, vedlikehold = ?, kjopsalg = ?, utviklsak = ?, grunneiendommer = ?, " +
								"bruksretter = ?, kunderep = ?, dbuserid = ?, panelsetup = ? where objectid = ?";
				activeconn.NewUpdateCommand(s_command);
				activeconn.NewParameter("Update","brukerid", "varchar2", 10);
				activeconn.NewParameter("Update","navn", "varchar2", 255);
				activeconn.NewParameter("Update","passord", "varchar2", 10);
				activeconn.NewParameter("Update","stilling", "varchar2", 255);
				activeconn.NewParameter("Update","avdeling", "varchar2", 255);
				activeconn.NewParameter("Update","telefon", "varchar2", 255);
				activeconn.NewParameter("Update","status", "varchar2", 1);
				activeconn.NewParameter("Update","telefax", "varchar2", 255);
				activeconn.NewParameter("Update","epost", "varchar2", 255);
				activeconn.NewParameter("Update","rol_sup", "varchar2", 1);
				activeconn.NewParameter("Update","rol_kod", "varchar2", 1);
				activeconn.NewParameter("Update","rol_inns", "varchar2", 1);
				activeconn.NewParameter("Update","utstyr", "varchar2", 5);
				activeconn.NewParameter("Update","lager", "varchar2", 5);
				activeconn.NewParameter("Update","jobspes", "varchar2", 5);
				activeconn.NewParameter("Update","jobordre", "varchar2", 5);
				activeconn.NewParameter("Update","feilrapp", "varchar2", 5);
				activeconn.NewParameter("Update","palegg", "varchar2", 5);
				activeconn.NewParameter("Update","budsjett", "varchar2", 5);
				activeconn.NewParameter("Update","avtale", "varchar2", 5);
				activeconn.NewParameter("Update","laas", "varchar2", 5);
				activeconn.NewParameter("Update","dokument", "varchar2", 5);
				activeconn.NewParameter("Update","korrespond", "varchar2", 5);
				activeconn.NewParameter("Update","okonomi", "varchar2", 5);
				activeconn.NewParameter("Update","rol_rut", "varchar2", 1);
				activeconn.NewParameter("Update","rcm", "varchar2", 5);
				activeconn.NewParameter("Update","type", "varchar2", 1);
				activeconn.NewParameter("Update","profil", "varchar2", 10);
				activeconn.NewParameter("Update","avvik", "varchar2", 5);
				activeconn.NewParameter("Update","support", "varchar2", 5);
				activeconn.NewParameter("Update","prosjekt", "varchar2", 5);
				activeconn.NewParameter("Update","timereg", "varchar2", 5);
				activeconn.NewParameter("Update","miljo", "varchar2", 5);
				activeconn.NewParameter("Update","bestilling", "varchar2", 5);
				activeconn.NewParameter("Update","media", "varchar2", 5);
				activeconn.NewParameter("Update","createjob_priv", "varchar2", 1);
				activeconn.NewParameter("Update","planjob_priv", "varchar2", 1);
				activeconn.NewParameter("Update","closejob_priv", "varchar2", 1);
				activeconn.NewParameter("Update","movejob_priv", "varchar2", 1);
				activeconn.NewParameter("Update","permitstart_priv", "varchar2", 1);
				activeconn.NewParameter("Update","permitend_priv", "varchar2", 1);
				activeconn.NewParameter("Update","sprak", "varchar2", 30);
				activeconn.NewParameter("Update","osauthent", "varchar2", 1);
				activeconn.NewParameter("Update","dok_sjekkut_sti", "varchar2", 500);
                activeconn.NewParameterNew("Update", "objectid", "int", 0);   // set parameter value to new position
				activeconn.NewParameter("Update","userimage", "int", 0);
				activeconn.NewParameter("Update","brukerrolle", "varchar2", 10);
				activeconn.NewParameter("Update","maledata", "varchar2", 5);
				activeconn.NewParameter("Update","jtcolors", "varchar2", 50);
				activeconn.NewParameter("Update","arkiv", "varchar2", 5);
				activeconn.NewParameter("Update","prk", "varchar2", 5);
				activeconn.NewParameter("Update","panelsetup", "varchar2", 30);
				activeconn.NewParameter("Update","eba", "varchar2", 5);
				activeconn.NewParameter("Update","utleie", "varchar2", 5);
				activeconn.NewParameter("Update","cad", "varchar2", 5);
				activeconn.NewParameter("Update","energi", "varchar2", 5);
				activeconn.NewParameter("Update","nokkelreg", "varchar2", 5);
				activeconn.NewParameter("Update","renhold", "varchar2", 5);
				activeconn.NewParameter("Update","tilstandsreg", "varchar2", 5);
				activeconn.NewParameter("Update","vedlikehold", "varchar2", 5);
				activeconn.NewParameter("Update","kjopsalg", "varchar2", 5);
				activeconn.NewParameter("Update","utviklsak", "varchar2", 5);
				activeconn.NewParameter("Update","grunneiendommer", "varchar2", 5);
				activeconn.NewParameter("Update","bruksretter", "varchar2", 5);
				activeconn.NewParameter("Update","kunderep", "varchar2", 5);
				activeconn.NewParameter("Update","dbuserid", "varchar2", 30);
                activeconn.NewParameterOld("Update", "objectid", "int", 0);   // set parameter value to old position

			}
			catch(Exception e)
			{
				string strerror = "UpdateCommand method failed - t11bruker \r" + 
					e.Message;
			}	

		}

		/// <summary>
		/// DataSet function for table t11bruker.
		/// Used to prepare table t11bruker for dataset.
		/// </summary>
		/// <param name="ds_object">Dataset to prepare</param>
		/// <param name="s_tablename">Preferred tablename</param>
		private void t11bruker_DataSet(ref DataSet ds_object, string s_tablename)
		{
			// Builds a new table named s_tablename with the t11bruker columns and adds it to
			// ds_object. The same builder can serve several table names. If ds_object already
			// holds a table with that name, Tables.Add throws and the catch leaves the dataset
			// without the new table.
			try
			{
				// *** S01.01 ***
				// Define table for data set
				DataTable dttable = new DataTable(s_tablename);
				// *** S01.02 ***
				// Specify columns with datatype and length
				dttable.Columns.Add(new DataColumn("brukerid", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("navn", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("passord", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("stilling", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("avdeling", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("telefon", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("status", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("telefax", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("epost", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("rol_sup", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("rol_kod", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("rol_inns", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("utstyr", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("lager", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("jobspes", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("jobordre", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("feilrapp", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("palegg", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("budsjett", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("avtale", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("laas", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("dokument", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("korrespond", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("okonomi", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("rol_rut", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("rcm", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("type", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("profil", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("avvik", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("support", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("prosjekt", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("timereg", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("miljo", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("bestilling", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("media", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("createjob_priv", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("planjob_priv", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("closejob_priv", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("movejob_priv", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("permitstart_priv", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("permitend_priv", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("sprak", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("osauthent", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("dok_sjekkut_sti", System.Type.GetType("System.String")));
				// Only objectid and userimage are Int32. Every other column is String, including
				// the flags and area values the Set methods compare as text.
				dttable.Columns.Add(new DataColumn("objectid", System.Type.GetType("System.Int32")));
				dttable.Columns.Add(new DataColumn("userimage", System.Type.GetType("System.Int32")));
				dttable.Columns.Add(new DataColumn("brukerrolle", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("maledata", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("jtcolors", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("panelsetup", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("arkiv", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("prk", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("eba", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("utleie", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("cad", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("energi", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("nokkelreg", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("renhold", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("tilstandsreg", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("vedlikehold", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("kjopsalg", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("utviklsak", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("grunneiendommer", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("bruksretter", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("kunderep", System.Type.GetType("System.String")));
				dttable.Columns.Add(new DataColumn("dbuserid", System.Type.GetType("System.String")));
				// The table is added only after all its columns exist, so a failure while adding
				// columns leaves ds_object without a half-built table.
				ds_object.Tables.Add(dttable);
			}
			catch(Exception e)
			{
				string strerror = "DataSet method failed - t11bruker\r" + e.Message;
			}
		}

		#endregion


		#region CreateDataSet

		/// <summary>
		/// Function to create dataset with objects associated to cUser
		/// </summary>
		protected override void CreateDataSet()
		{
			// Rebuilds ds_object from scratch: the user table, three tables with the t122bruk_o
			// layout under different names, t122bruk_a, t122bruk_r, the database privilege table
			// and the two role tables. Every other method finds these tables by name, so renaming
			// one here means renaming it throughout. If any step throws, ds_object becomes null
			// and the instance can no longer be used.
			try
			{
				// *** S01.01 ***
				// Define dataset
				ds_object = new DataSet();
				// *** S02 ***
				// Tables not included in relational tables collection for specific actions
				// *** T01 ***
				// Add table
				ds_object.Tables.Add(FDVLib.HelpClasses.CreateDataTable("t11bruker"));
				// brukerid is the in-memory primary key, so two rows with the same brukerid cannot
				// sit in this table. NewObject uses NEWUSER, so a second NewObject on the same
				// instance fails with a constraint error.
				ds_object.Tables["t11bruker"].PrimaryKey = new DataColumn[] {ds_object.Tables["t11bruker"].Columns["brukerid"]};
				if(ds_object != null)
				{
					dtuser = ds_object.Tables["t11bruker"];
				}


				// *** S01.02 ***
				// Define relational tables
				oRelTables = new cRelTables(activeconn);
				// *** T01 ***
				// Create all tables for area privileges (used if a user is added or deleted)
				oRelTables.t122bruk_o_DataSet(ref ds_object, "t122bruk_o");
				// One layout builder serves three table names. Save and AssUserWithProfile treat
				// t122bruk_o, t122bruk_o_adm and t122bruk_o_bok the same way, each under its own
				// name.
				oRelTables.t122bruk_o_DataSet(ref ds_object, "t122bruk_o_adm");
				oRelTables.t122bruk_o_DataSet(ref ds_object, "t122bruk_o_bok");
				oRelTables.t122bruk_a_DataSet(ref ds_object, "t122bruk_a");
				oRelTables.t122bruk_r_DataSet(ref ds_object, "t122bruk_r");
				ds_object.Tables.Add(FDVLib.HelpClasses.CreateDataTable("isy_bruker_rettigheter"));
				ds_object.Tables.Add(FDVLib.HelpClasses.CreateDataTable("isy_roller"));
				// parent_roles exists only in memory. GetRolePrivs fills it with the chain of
				// roles above each role, joined by semicolons.
				ds_object.Tables["isy_roller"].Columns.Add(new DataColumn("parent_roles", System.Type.GetType("System.String")));
				// The key keeps one row per role name in isy_roller, and it is the parent column
				// of the relation below.
				ds_object.Tables["isy_roller"].PrimaryKey = new DataColumn[] {ds_object.Tables["isy_roller"].Columns["rolle_navn"]};
				ds_object.Tables.Add(FDVLib.HelpClasses.CreateDataTable("isy_roller_tabeller"));
				// The composite key of role, table and privilege keeps one row per table grant, so
				// reading the same grant twice cannot add a second row.
				ds_object.Tables["isy_roller_tabeller"].PrimaryKey = new DataColumn[] {ds_object.Tables["isy_roller_tabeller"].Columns["rolle_navn"],
																				ds_object.Tables["isy_roller_tabeller"].Columns["tabell_navn"],
																				ds_object.Tables["isy_roller_tabeller"].Columns["rettighet"]};
				// The relation ties each isy_roller_tabeller row to the isy_roller row with the
				// same rolle_navn. By default Relations.Add also creates a foreign key constraint,
				// so a role row must exist before its table grants are added. GetRolePrivs keeps
				// that order.
				ds_object.Relations.Add("TABELLERFORROLLER", ds_object.Tables["isy_roller"].Columns["rolle_navn"], 
					ds_object.Tables["isy_roller_tabeller"].Columns["rolle_navn"]);
			}
			catch(Exception e)
			{
				// With ds_object null, later calls on this instance fail with a
				// NullReferenceException when they look up a table.
				ds_object = null;
				string strerror = "CreateDataSet method failed - cUser.cs \r" + e.Message;
			}
		}

		#endregion

		/// <summary>
		/// Function to get all privileges associated with a database role.
		/// Function called recursively for all sub-roles.
		/// </summary>
		/// <param name="drrole">DataRow with role to check (must have column rolle_navn and name_name</param>
		/// <param name="s_parentrole"></param>
		public void GetRolePrivs(DataRow drrole, string s_parentrole)
		{
			// Works only on roles not yet in isy_roller. A role reached twice, through two parents
			// or a loop of grants, is read once and its subroles are not walked again, which also
			// ends the recursion. The first path that reaches a role decides its parent_roles.
			string s_ReturnMessage = "OK";
			try
			{
				if(ds_object.Tables["isy_roller"].Select("rolle_navn = '" + drrole["rolle_navn"].ToString() + "'").Length == 0)
				{
					// New roles
					// *** S01.01 ***
					// Get role information
					DataRow dr = ds_object.Tables["isy_roller"].NewRow();
					dr["rolle_navn"] = drrole["rolle_navn"];
					dr["beskrivelse"] = drrole["beskrivelse"];
					// s_parentrole must be a string, empty for a top role. A null value throws
					// NullReferenceException here, which the DatabaseException catch below does
					// not handle.
					if(s_parentrole.Length > 0)
					{
						dr["parent_roles"] = s_parentrole;
					}
					// The role row goes in before its grants are read, because the relation's
					// constraint rejects isy_roller_tabeller rows whose role is missing. The query
					// that follows copies each grant the role holds on tables owned by DBOwner,
					// upper-cased, into isy_roller_tabeller, with the role name written as a
					// literal column.
					ds_object.Tables["isy_roller"].Rows.Add(dr);
					// *** S01.02 ***
					// Get role privileges
					s_ReturnMessage = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "isy_roller_tabeller", "select '" + 
						drrole["rolle_navn"].ToString() + 
						"' as rolle_navn, table_name as tabell_navn, privilege as rettighet from dba_tab_privs where owner = '" +
						FDVLib.cStartData.DBOwner.ToUpper() + "' and grantee = '" + drrole["rolle_navn"].ToString() + "'");
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);

					// *** S01.03 ***
					// Get subroles
					DataTable dt = new DataTable();
					// Subroles come from dba_role_privs, with the description taken from
					// isy_roller when the left join finds a row. Each one becomes the drrole of
					// the next call, so it carries the rolle_navn and beskrivelse columns this
					// method reads.
					s_ReturnMessage = ActiveDatabase.DatabaseHandler.GetDataTable(dt, "select d.granted_role as rolle_navn, r.beskrivelse from dba_role_privs d left outer join isy_roller r on " +
						"d.granted_role = r.rolle_navn where d.grantee = '" + drrole["rolle_navn"].ToString() + "'");
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
					// *** S01.04 ***
					// Prepare string for subroles
					if(s_parentrole.Length > 0)
					{
						// The chain is built innermost first. If top role A grants B and B grants
						// C, then A gets no parent_roles, B gets "A" and C gets "B;A".
						s_parentrole = drrole["rolle_navn"].ToString() + ";" + s_parentrole;
					}
					else
					{
						s_parentrole = drrole["rolle_navn"].ToString();
					}
					// *** S02 ***
					// Rekursive call to function for subroles
					foreach(DataRow drsub in dt.Rows)
					{
						GetRolePrivs(drsub, s_parentrole);
					}
				}
			}
			catch(DatabaseException db)
			{
				// Only DatabaseException is caught. A failed query in one call shows its message
				// and stops that branch, while the caller's loop goes on with the next subrole.
				FDVUserMessage.cUserMessage.ShowMessage(db.DatabaseMessage);
			}
		}
		/// <summary>
		/// Retrieves user data for use with cUpdateUser
		/// </summary>
		/// <param name="nodeCode">User object id</param>
		public override void GetData(string nodeCode)
		{
			// *** S01.01 ***
			// Declare variable for return messages
			string s_ReturnMessage = "OK";
			try
			{
				// *** S02 ***
				// Get data for selected profile
				// *** S02.01 ***
				// Build sql using SQL for insert
				string s_sql = string.Format("select * from t11bruker where objectid = {0}",nodeCode);

				// nodeCode is placed into the SQL as a number without quotes, so it has to be an
				// objectid. The rows are filled into the existing t11bruker table, so its columns
				// and primary key apply.
				s_ReturnMessage = activeconn.GetDataSet(ds_object, "t11bruker", s_sql);
				if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
				// originalRow takes the table's schema but is never added to it. It keeps the
				// loaded values for UpdatePrivileges(false). If no user row is found it stays all
				// null, userid stays empty, and the area and privilege queries below run for an
				// empty brukerid.
				originalRow = ds_object.Tables["t11bruker"].NewRow();
				string userid = "";
				if(ds_object.Tables["t11bruker"].Rows.Count > 0)
				{
					// Only the first row is copied, matching the other methods, which all read
					// Rows[0] of t11bruker.
					originalRow.ItemArray = ds_object.Tables["t11bruker"].Rows[0].ItemArray;
					userid = ds_object.Tables["t11bruker"].Rows[0]["brukerid"].ToString();
					// s_osauthent is cached here for the OSAuthent property. The area privileges
					// below are looked up by brukerid, not by objectid.
					s_osauthent = ds_object.Tables["t11bruker"].Rows[0]["osauthent"].ToString();
				}

				// *** S03 ***
				// Get area privileges
				s_ReturnMessage = oRelTables.GetAreaPrivileges(ref ds_object, userid);
				if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
				// *** S04 ***
				// Get database privileges
				s_sql = string.Format("select * from isy_bruker_rettigheter where brukerid = '{0}'",QuoteValue(userid));
				// The user's database privilege rows go into isy_bruker_rettigheter. Save writes
				// this table back, and AssUserWithProfile replaces its rows with the profile's
				// rows.
				s_ReturnMessage = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "isy_bruker_rettigheter", s_sql);
				if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
			}
			catch(DatabaseException db)
			{
				// Errors are shown to the user and not returned. A caller that needs to know
				// whether a user was loaded can look at the row count of t11bruker.
				FDVUserMessage.cUserMessage.ShowMessage(db.DatabaseMessage);
			}
			catch(Exception e)
			{
				FDVUserMessage.cUserMessage.ShowMessage(e.Message);
			}
		}

		/// <summary>
		/// Retrieves user profile data for use with AssUserWithProfile
		/// </summary>
        /// <param name="conn"></param>
		/// <param name="profileId">ProfileID</param>
		/// <returns>DataSet</returns>
		private static DataSet GetProfileData(DatabaseHandler conn, string profileId)
		{
			// *** S01.01 ***
			// Declare variable for return messages
			string s_ReturnMessage = "OK";
			// A profile is itself a t11bruker row, found here by brukerid rather than objectid. It
			// is loaded with its area and database privileges into a new DataSet kept apart from
			// the instance's ds_object, which is why this method can be static.
			DataSet ds = new DataSet();
			try
			{
				// *** S02 ***
				// Get data for selected profile
				// *** S02.01 ***
				// Build sql using SQL for insert
				string s_sql = string.Format("select * from t11bruker where brukerid = '{0}'",QuoteValue(profileId));

				s_ReturnMessage = conn.GetDataSet(ds, "t11bruker", s_sql);
				if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);

				// A new cRelTables on the passed connection is used because a static method has no
				// oRelTables. AssUserWithProfile reads t122bruk_o, t122bruk_o_adm, t122bruk_o_bok,
				// t122bruk_a and t122bruk_r from the result, so GetAreaPrivileges has to have
				// filled them.
				cRelTables reltab = new cRelTables(conn);
				// *** S03 ***
				// Get area privileges
				s_ReturnMessage = reltab.GetAreaPrivileges(ref ds, profileId);
				if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
				// *** S04 ***
				// Get database privileges
				s_sql = string.Format("select * from isy_bruker_rettigheter where brukerid = '{0}'",QuoteValue(profileId));
				s_ReturnMessage = ActiveDatabase.DatabaseHandler.GetDataSet(ds, "isy_bruker_rettigheter", s_sql);
				if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
			}
			catch(DatabaseException db)
			{
				FDVUserMessage.cUserMessage.ShowMessage(db.DatabaseMessage);
			}
			catch(Exception e)
			{
				FDVUserMessage.cUserMessage.ShowMessage(e.Message);
			}
			// After an error the message has been shown and the DataSet is returned as far as it
			// was filled. AssUserWithProfile reads Rows[0] of t11bruker and the area tables from
			// it without further checks.
			return ds;
		}
		/// <summary>
		/// Create new object.
		/// </summary>
		/// <param name="sParent">objectid for parent (eg. create new prosjkat in hierarki prosjekt)</param>
		/// <param name="scat">Object category (eg. PERSON, PROSJEKT, MATERIELL etc.)</param>
		/// <param name="call_node">Node type of connected treenode</param>
		public override void NewObject(string sParent, string scat, cNodeType call_node)
		{
			// *** S01.01 ***
			// New objectid
			int iNewObjId = 0;
			// *** S01.02 ***
			// Return variable
			string s_ReturnMessage = "OK";
			try
			{
				// *** S02.01 ***
				// Get new objectid
				s_ReturnMessage = activeconn.NextObjectId(ref iNewObjId);
				if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
				// *** S02.02 ***
				// Create new row
				userrow = dtuser.NewRow();
				userrow["objectid"] = iNewObjId; 
				// Save accepts NEWUSER unless a t11bruker row with that brukerid already exists.
				// InsertUserID can replace the value while the dataset holds exactly this one user
				// row.
				userrow["brukerid"] = "NEWUSER"; 
				// Category P gives type P. Any other category, null included, gives B.
				if(scat == "P")
				{
					userrow["type"] = "P";
				}
				else
				{
					userrow["type"] = "B";
				}
				// Each area column starts at Ingen, which matches none of the Slett, Skriv, Les or
				// J cases in SetGrantCommand. A new user therefore gets no table roles from these
				// columns until they are changed. Columns left unset, such as energi or prk, are
				// DBNull and read as empty text there.
				userrow["eba"] = "Ingen"; 
				userrow["cad"] = "Ingen"; 
				userrow["utleie"] = "Ingen"; 
				userrow["kunderep"] = "Ingen"; 
				userrow["renhold"] = "Ingen"; 
				userrow["vedlikehold"] = "Ingen"; 
				userrow["tilstandsreg"] = "Ingen"; 
				userrow["kjopsalg"] = "Ingen"; 
				userrow["utviklsak"] = "Ingen"; 
				userrow["grunneiendommer"] = "Ingen"; 
				userrow["bruksretter"] = "Ingen"; 
				userrow["utstyr"] = "Ingen";
				userrow["budsjett"] = "Ingen";
				userrow["feilrapp"] = "Ingen";
				userrow["avvik"] = "Ingen";
				userrow["prosjekt"] = "Ingen";
				userrow["dokument"] = "Ingen";
				userrow["media"] = "Ingen";
				userrow["arkiv"] = "Ingen";
				userrow["avtale"] = "Ingen";
				userrow["lager"] = "Ingen";
				userrow["jobspes"] = "Ingen";
				userrow["jobordre"] = "Ingen";
				userrow["bestilling"] = "Ingen";
				userrow["timereg"] = "Ingen";
				userrow["support"] = "Ingen";
				userrow["palegg"] = "Ingen";
				userrow["laas"] = "Ingen";
				userrow["korrespond"] = "Ingen";
				userrow["okonomi"] = "Ingen";
				userrow["rcm"] = "Ingen";
				userrow["miljo"] = "Ingen";
				userrow["maledata"] = "Ingen";
				// panelsetup and jtcolors are set again by Save for added rows, where jtcolors is
				// replaced by a fixed skin name instead of DefaultSkinName.
				userrow["panelsetup"] = "ShowTreeList";
				userrow["jtcolors"] = FDVLib.cStartData.DefaultSkinName;
				ds_object.Tables["t11bruker"].Rows.Add(userrow);
				// sobjectid holds the new id for the base class and is set only when every step
				// above succeeded.
				sobjectid = iNewObjId.ToString();
			}
			catch(DatabaseException db)
			{
				FDVUserMessage.cUserMessage.ShowMessage(db.DatabaseMessage);
			}
			catch(Exception e)
			{
				FDVUserMessage.cUserMessage.ExceptionHandling(e);
			}
		}
		/// <summary>
		/// Saving row to database
		/// </summary>
		/// <returns>OK if succes else error message</returns>
		public override string Save()
		{
			// *** S01.01 ***
			// Return variable
			string s_ReturnMessage = "OK";
			try
			{
				// First save t11bruker
				// *** S02.01 ***
				// Define datatable
				DataTable dt = ds_object.Tables["t11bruker"];
				// *** S02.02 ***
				// Define obejct for related tables for this specific class
				oRelTables = new cRelTables(activeconn);
				// *** S03.01 ***
				// Initiate save of changes before saving to database
				DataRow dr;
				// HasChanges looks at the whole dataset, so a change in an area or privilege table
				// alone also enters this branch. The three branches run in the order modified,
				// deleted, added, and one call can run all three. For example, after
				// AssUserWithProfile the user row is modified, the old area rows are deleted and
				// the copied ones are added.
				if(ds_object.HasChanges(DataRowState.Modified))
				{
					for(int i = 0; i < dt.Rows.Count; i++)
					{
						dr = dt.Rows[i];
						if(dr.RowState == DataRowState.Modified)
						{
							// *** S03.02 ***
							// Set modified user and timestamp
							dr["modified_by"] = FDVLib.cStartData.JTUser;
							dr["modified_date"] = DateTime.Now;
							// *** S03.03 ***
							// Save editing
							dr.EndEdit();
						}
					}

					
					// t11bruker is written first, then the three t122bruk_o tables, t122bruk_a and
					// isy_bruker_rettigheter. The first result other than OK throws and skips the
					// rest. Writes already done stay done, because Save opens no transaction
					// itself.
					s_ReturnMessage = FDVLib.HelpClasses.UpdateTable(ds_object, "t11bruker");
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
					s_ReturnMessage = oRelTables.Save_t122bruk_o_update(ref ds_object, "t122bruk_o");
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
					s_ReturnMessage = oRelTables.Save_t122bruk_o_update(ref ds_object, "t122bruk_o_adm");
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
					s_ReturnMessage = oRelTables.Save_t122bruk_o_update(ref ds_object, "t122bruk_o_bok");
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
					s_ReturnMessage = oRelTables.Save_t122bruk_a_update(ref ds_object);
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
					FDVLib.HelpClasses.UpdateTable(ds_object, "isy_bruker_rettigheter");
				}
				// Removal runs in the opposite order: isy_bruker_rettigheter and the area tables
				// first, and the t11bruker row last. This is the path DeleteData prepares by
				// marking every row of every table.
				if(ds_object.HasChanges(DataRowState.Deleted))
				{
					FDVLib.HelpClasses.DeleteFromTable(ds_object, "isy_bruker_rettigheter");
					s_ReturnMessage = oRelTables.Save_t122bruk_o_delete(ref ds_object, "t122bruk_o");
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
					s_ReturnMessage = oRelTables.Save_t122bruk_o_delete(ref ds_object, "t122bruk_o_adm");
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
					s_ReturnMessage = oRelTables.Save_t122bruk_o_delete(ref ds_object, "t122bruk_o_bok");
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
					s_ReturnMessage = oRelTables.Save_t122bruk_a_delete(ref ds_object);
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
					s_ReturnMessage = FDVLib.HelpClasses.DeleteFromTable(ds_object, "t11bruker");
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
				}
				if(ds_object.HasChanges(DataRowState.Added))
				{
					// This pass covers t11bruker only. A Modified row is ended again, and each
					// Added row gets fixed window, layout and print settings before EndEdit. Each
					// of these names must be a column of the table that
					// HelpClasses.CreateDataTable built, or the row indexer throws and Save
					// returns that message.
					for(int i = 0; i < dt.Rows.Count; i++)
					{
						dr = dt.Rows[i];
						if(dr.RowState == DataRowState.Modified)
						{
							// *** S03.03 ***
							// Save editing
							dr.EndEdit();
						}
						if(dr.RowState == DataRowState.Added)
						{
							dr["wstate"] = "Maximized";
							dr["splittree"] = "200";
							dr["splitlist"] = "200";
							dr["splitsearch"] = "400";
							dr["panelsetup"] = "ShowTreeList";
							dr["fontsize"] = "8";
							dr["jtcolors"] = "Office 2010 Silver";
							dr["debug"] = "N";
							dr["height"] = "4500";
							dr["width"] = "7500";
							dr["x_pos"] = "0";
							dr["y_pos"] = "0";
							dr["samlemapper"] = "Y";
							dr["destination"] = "PREVIEW";
							dr["norecords"] = "5000";
							dr["nocopies"] = "1";
							// Check parameter for user must change password at first log on
							if(FDVLib.cStartData.GetJTParameterBool("ChangePassWFirstLogOn"))
							{
								dr["usermustchangepassword"] = "J";
							}

							// created_by and created_date are stamped at save time rather than in
							// NewObject, so the recorded time is when the row reached the
							// database.
							dr["created_by"] = FDVLib.cStartData.JTUser;
							dr["created_date"] = DateTime.Now;
							dr.EndEdit();
						}
					}
					// *** S03.04 ***
					// Check input
					string userid = ds_object.Tables["t11bruker"].Rows[0]["brukerid"].ToString();
					// Only Rows[0] is checked. An empty brukerid is refused, and when that row is
					// new, a brukerid already in t11bruker is refused as well, for example saving
					// NEWUSER a second time. The count runs through HelpClasses.GetDBInt rather
					// than activeconn.
					if(userid.Length == 0) throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("USERIDMISSING"));
					if(ds_object.Tables["t11bruker"].Rows[0].RowState == DataRowState.Added) 
					{
						if(FDVLib.HelpClasses.GetDBInt("select count(*) from t11bruker where brukerid = '" + QuoteValue(userid) + "'") > 0)
							throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("USEREXISTS"));
					}

					// *** S03.05 ***
					// Insert into table
					s_ReturnMessage = FDVLib.HelpClasses.InsertIntoTable(ds_object, "t11bruker");
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
					// Inserts mirror the delete order: the t11bruker row goes in before the area
					// and privilege rows that carry its brukerid.
					s_ReturnMessage = oRelTables.Save_t122bruk_o_insert(ref ds_object, "t122bruk_o");
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
					s_ReturnMessage = oRelTables.Save_t122bruk_o_insert(ref ds_object, "t122bruk_o_adm");
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
					s_ReturnMessage = oRelTables.Save_t122bruk_o_insert(ref ds_object, "t122bruk_o_bok");
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
					s_ReturnMessage = oRelTables.Save_t122bruk_a_insert(ref ds_object);
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
					FDVLib.HelpClasses.InsertIntoTable(ds_object, "isy_bruker_rettigheter");

				}
			}
			catch(DatabaseException db)
			{
				// A DatabaseException gives its DatabaseMessage and any other exception its
				// Message. Either way Save returns the text instead of throwing, and
				// UpdateAssociatedUsersFromObjectid stops its loop on it.
				s_ReturnMessage = db.DatabaseMessage;
			}
			catch(Exception e)
			{
				s_ReturnMessage = e.Message;
			}
			return s_ReturnMessage;
		}

		/// <summary>
		/// Delete row in dataset
		/// </summary>
		/// <returns>OK if success</returns>
		public override string DeleteData()
		{
			// Marks every row of every table in ds_object as deleted, so the next Save takes its
			// deleted branch and removes the user with all its area and privilege rows. Select()
			// returns an array, so rows can be deleted while iterating. A row still in Added state
			// is removed outright by Delete rather than marked.
			foreach(DataTable dt in ds_object.Tables)
			{
				foreach(DataRow dr in dt.Select())
				{
					dr.Delete();
				}
			}
			return "OK";
		}

		/// <summary>
		/// Insert user id in dataset
		/// </summary>
		/// <param name="activeconn">Database connection</param>
		/// <param name="s_brukerid">User id</param>
		/// <param name="ds">Current dataset</param>
		/// <returns>true if success</returns>
		public static bool InsertUserID(DatabaseHandler activeconn, string s_brukerid, ref DataSet ds)
		{
			// Writes the id only when the dataset holds exactly one user row. A missing t11bruker
			// table or any other exception gives false. Nothing reaches the database until Save.
			bool blIsValid = false;
			try
			{
				if(ds != null && ds.Tables["t11bruker"].Rows.Count == 1)
				{
					ds.Tables["t11bruker"].Rows[0]["brukerid"] = s_brukerid;
					blIsValid = true;
				}
			}
			catch(Exception)
			{
			}
			return blIsValid;
		}

		/// <summary>
		/// Validate new user Id
		/// </summary>
		/// <param name="username">User id</param>
		/// <returns>true if valid</returns>
		public static bool ValidateUsername(string username)
		{
			// Refuses null, empty, any space and more than 10 characters, the size of the brukerid
			// parameter. For example, "abc def" and an 11-character id both give false. No other
			// characters are checked.
			bool blIsValid = true;
			if(string.IsNullOrEmpty(username)) blIsValid = false;
			else if(username.Contains(" ")) blIsValid = false;
			else if(username != null && username.Length > 10) blIsValid = false;
			return blIsValid;
		}

		/// <summary>
		/// Validate new password
		/// </summary>
		/// <param name="password">Password</param>
		/// <returns>true if valid</returns>
		public static bool ValidatePassword(string password)
		{
			// Refuses null, empty, any space and any @. CreateUser refuses @ as well, so a
			// password that passes here also passes that check.
			bool blIsValid = true;
			if(string.IsNullOrEmpty(password)) blIsValid = false;
			else if(password.Contains(" ")) blIsValid = false;
			else if(password.Contains("@")) blIsValid = false;
			return blIsValid;
		}

		/// <summary>
		/// Insert password in dataset
		/// </summary>
		/// <param name="activeconn">Database connection</param>
		/// <param name="s_passord">User id</param>
		/// <param name="ds">Current dataset</param>
		/// <returns>true if success</returns>
		public static bool InsertPassword(DatabaseHandler activeconn, string s_passord, ref DataSet ds)
		{
			// Follows the same one-row rule as InsertUserID but writes passord. The value is
			// stored in the dataset exactly as given.
			bool blIsValid = false;
			try
			{
				if(ds != null && ds.Tables["t11bruker"].Rows.Count == 1)
				{
					ds.Tables["t11bruker"].Rows[0]["passord"] = s_passord;
					blIsValid = true;
				}
			}
			catch(Exception)
			{
			}
			return blIsValid;
		}

		/// <summary>
		/// Change user password. Will only work for the current user unless the userrequesting 
		/// password change has admin rights in the database. 
		/// </summary>
		/// <param name="activeconn">Database connection</param>
		/// <param name="s_newPass">New password</param>
		/// <param name="s_oldPass">Old password</param>
		/// <param name="s_userID">Uid of connected user</param>
		/// <returns>OK if success</returns>
		public static string ChangePassword(DatabaseHandler activeconn, string s_newPass, string s_oldPass, string s_userID)
		{
			string s_ReturnMessage = "OK";
			try
			{
				// *** S01.01 ***
				// Check if user is OS authenticated
				string s_oscheck = "";
				// The OS check runs before BeginTransaction and throws a plain Exception. Its
				// catch returns the text without calling Rollback, since no transaction has begun
				// yet. A user whose osauthent is J is refused here.
				string s_sql = "select osauthent from t11bruker where brukerid = '" + QuoteValue(s_userID) + "'";
				s_ReturnMessage = activeconn.GetText(s_sql, ref s_oscheck);
				if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
				if(s_oscheck == "J") throw new Exception("This user is OS authenticated. Password cannot be changed.");

				// *** S02 ***
				// Alter user password
				// *** S02.01 ***
				// Number of rows affected - not used here
				int ic;
				// *** S02.02 ***
				// SQL command
				activeconn.BeginTransaction();
				ic = 0;
				// The SQL form is chosen in this order: DBProvider SQLServer alters the login with
				// a bracketed name and quoted password; DBProviderType ODBC uses ALTER USER or SET
				// PASSWORD; any other provider uses ALTER USER ... IDENTIFIED BY with the password
				// in double quotes. An empty s_oldPass selects the form without the old password.
				if(FDVLib.cStartData.DBProvider == "SQLServer")
				{
					if(s_oldPass == "")
					{
						activeconn.NewNonQueryCommand("alter login " + QuoteName(s_userID) + " with password = '" + QuoteValue(s_newPass) + "'");
					}
					else
					{
						// With OLD_PASSWORD the server checks the old password itself. For user
						// abc this gives alter login [abc] with password = 'new' old_password =
						// 'old', with any single quote in the values doubled.
						activeconn.NewNonQueryCommand("alter login " + QuoteName(s_userID) + " with password = '" + QuoteValue(s_newPass) + "' old_password = '" + QuoteValue(s_oldPass) + "'");
					}
				}
				else if(FDVLib.cStartData.DBProviderType == "ODBC")
				{
					// The stand-in (MariaDB) names a user with its host and takes the password as a
					// text; one's own password is set without the privilege to alter users.
					if(s_oldPass == "")
					{
						activeconn.NewNonQueryCommand("alter user '" + QuoteValue(s_userID) + "'@'localhost' identified by '" + QuoteValue(s_newPass) + "'");
					}
					else
					{
						// This form sets the password of the connected account, so s_userID does
						// not appear in it.
						activeconn.NewNonQueryCommand("set password = password('" + QuoteValue(s_newPass) + "')");
					}
				}
				else
				{
					if(s_oldPass == "")
					{
						// The user id is placed as it is, while the password sits between double
						// quotes. QuotePassword throws on a double quote, which would otherwise
						// end the quoted password early.
						activeconn.NewNonQueryCommand("alter user " + s_userID + @" identified by """ + QuotePassword(s_newPass) + @"""");
					}
					else
					{
						activeconn.NewNonQueryCommand("alter user " + s_userID + @" identified by """ + QuotePassword(s_newPass) + @""" replace """ + QuotePassword(s_oldPass) + @"""");
					}
				}
				s_ReturnMessage = activeconn.ExecuteNonQuerySQL(ref ic);
				if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
				// The commit comes before the connection and the stored password are updated, so
				// those follow only after the database has accepted the change.
				activeconn.Commit();

				// if user changes his own password then re-create the connection so new connections use the new password
				if(!string.IsNullOrEmpty(s_oldPass))
				{
					activeconn.ChangePassword(s_newPass);
				}

				// Update new password to startdata so user does not need to login again
				if (s_userID == FDVLib.cStartData.JTUser)
					FDVLib.cStartData.JTPwd = s_newPass;

				// !!Uses DatabaseIniFile function!!
				//
				if (s_userID == FDVLib.cStartData.JTUser) 
					FDVLib.DatabaseIniFile.UpdatePassword(s_userID, s_newPass, activeconn.DatabaseName);
            }
			catch(DatabaseException db)
			{
				// Only a DatabaseException rolls back. That covers failed statements and a
				// password refused by QuotePassword.
				s_ReturnMessage = db.DatabaseMessage;
				activeconn.Rollback();
			}
			catch(Exception e)
			{
				s_ReturnMessage = e.Message;
			}
			return s_ReturnMessage;
		}

		/// <summary>
		/// Change ass user with profile
		/// </summary>
		/// <param name="profileId">Profile id</param>
		/// <param name="copyUserRole">Copy user role</param>
		public void AssUserWithProfile(string profileId, bool copyUserRole)
		{
			// Copies a profile onto the loaded user in memory: the privilege, role and layout
			// columns of its row, then all rows of the five area tables and the database privilege
			// table, relabelled with the user's brukerid. Nothing is written until Save, and
			// UpdatePrivileges(false) then turns the changed columns into revokes and grants.
			// GetData or NewObject must have run first, since an absent Rows[0] throws
			// IndexOutOfRangeException out of this method.
			DataSet dsProfile = GetProfileData(activeconn, profileId);
			DataRow user = ds_object.Tables["t11bruker"].Rows[0];
			DataRow profile = dsProfile.Tables["t11bruker"].Rows[0];
			// profil records which profile the user follows, and GetAssociatedUsers and
			// RemoveProfileReferences search by it. Identity and contact columns such as brukerid,
			// navn, passord and objectid are not copied.
			user["profil"] = profileId;
			user["rol_sup"] = profile["rol_sup"];
			user["rol_kod"] = profile["rol_kod"];
			user["rol_inns"] = profile["rol_inns"];
			user["utstyr"] = profile["utstyr"];
			user["lager"] = profile["lager"];
			user["jobspes"] = profile["jobspes"];
			user["jobordre"] = profile["jobordre"];
			user["feilrapp"] = profile["feilrapp"];
			user["palegg"] = profile["palegg"];
			user["budsjett"] = profile["budsjett"];
			user["avtale"] = profile["avtale"];
			user["laas"] = profile["laas"];
			user["dokument"] = profile["dokument"];
			user["korrespond"] = profile["korrespond"];
			user["okonomi"] = profile["okonomi"];
			user["rol_rut"] = profile["rol_rut"];
			user["rcm"] = profile["rcm"];
			user["avvik"] = profile["avvik"];
			user["support"] = profile["support"];
			user["prosjekt"] = profile["prosjekt"];
			user["timereg"] = profile["timereg"];
			user["miljo"] = profile["miljo"];
			user["bestilling"] = profile["bestilling"];
			user["media"] = profile["media"];
			user["createjob_priv"] = profile["createjob_priv"];
			user["planjob_priv"] = profile["planjob_priv"];
			user["closejob_priv"] = profile["closejob_priv"];
			user["permitstart_priv"] = profile["permitstart_priv"];
			user["permitend_priv"] = profile["permitend_priv"];
			user["jtcolors"] = profile["jtcolors"];
			user["panelsetup"] = profile["panelsetup"];
			user["maledata"] = profile["maledata"];
			user["arkiv"] = profile["arkiv"];
			user["movejob_priv"] = profile["movejob_priv"];
			user["prk"] = profile["prk"];

			user["eba"] = profile["eba"];
			user["utleie"] = profile["utleie"];
			user["cad"] = profile["cad"];
			user["energi"] = profile["energi"];
			user["nokkelreg"] = profile["nokkelreg"];
			user["renhold"] = profile["renhold"];
			user["tilstandsreg"] = profile["tilstandsreg"];
			user["vedlikehold"] = profile["vedlikehold"];
			user["kjopsalg"] = profile["kjopsalg"];
			user["bruksretter"] = profile["bruksretter"];
			user["utviklsak"] = profile["utviklsak"];
			user["grunneiendommer"] = profile["grunneiendommer"];
			user["kunderep"] = profile["kunderep"];
			// brukerrolle is copied only on request. UpdateAssociatedUsersFromObjectid passes
			// true.
			if(copyUserRole)
			{
				user["brukerrolle"] = profile["brukerrolle"];
			}

			// Areas
			// Download-privs
			DataTable dt = ds_object.Tables["t122bruk_o"];
			// dtsource belongs to the profile's separate DataSet, so its rows are copied by value
			// rather than moved into this table.
			DataTable dtsource = dsProfile.Tables["t122bruk_o"];
			// Rows are deleted from the end because Delete on a row still in Added state removes
			// it from the collection at once, which would shift the indexes of a forward loop.
			// Loaded rows are only marked Deleted, so Save can remove them from the database.
			for(int i = dt.Rows.Count - 1; i >= 0; i--)
			{
				dt.Rows[i].Delete();
			}
			foreach(DataRow dr in dtsource.Rows)
			{
				DataRow newrow = dt.NewRow();
				// ItemArray copies each column value by position, so source and target tables must
				// have the same column order. brukerid is then overwritten with the user's id. The
				// new rows are Added, so Save inserts them.
				newrow.ItemArray = (object[]) dr.ItemArray;
				newrow["brukerid"] = user["brukerid"];
				dt.Rows.Add(newrow);
			}
			// Admin-download-privs
			dt = ds_object.Tables["t122bruk_o_adm"];
			// The same delete-then-copy step repeats for t122bruk_o_adm, t122bruk_o_bok,
			// t122bruk_a, t122bruk_r and isy_bruker_rettigheter.
			dtsource = dsProfile.Tables["t122bruk_o_adm"];
			for (int i = dt.Rows.Count - 1; i >= 0; i--)
			{
				dt.Rows[i].Delete();
			}
			foreach (DataRow dr in dtsource.Rows)
			{
				DataRow newrow = dt.NewRow();
				newrow.ItemArray = (object[])dr.ItemArray;
				newrow["brukerid"] = user["brukerid"];
				dt.Rows.Add(newrow);
			}
			// Bokforinger download-privs
			dt = ds_object.Tables["t122bruk_o_bok"];
			dtsource = dsProfile.Tables["t122bruk_o_bok"];
			for (int i = dt.Rows.Count - 1; i >= 0; i--)
			{
				dt.Rows[i].Delete();
			}
			foreach (DataRow dr in dtsource.Rows)
			{
				DataRow newrow = dt.NewRow();
				newrow.ItemArray = (object[])dr.ItemArray;
				newrow["brukerid"] = user["brukerid"];
				dt.Rows.Add(newrow);
			}
			// Arealer
			dt = ds_object.Tables["t122bruk_a"];
			dtsource = dsProfile.Tables["t122bruk_a"];
			for(int i = dt.Rows.Count - 1; i >= 0; i--)
			{
				dt.Rows[i].Delete();
			}
			foreach(DataRow dr in dtsource.Rows)
			{
				DataRow newrow = dt.NewRow();
				newrow.ItemArray = (object[]) dr.ItemArray;
				newrow["brukerid"] = user["brukerid"];
				dt.Rows.Add(newrow);
			}

			// Workorders
			dt = ds_object.Tables["t122bruk_r"];
			dtsource = dsProfile.Tables["t122bruk_r"];
			for(int i = dt.Rows.Count - 1; i >= 0; i--)
			{
				dt.Rows[i].Delete();
			}
			foreach(DataRow dr in dtsource.Rows)
			{
				DataRow newrow = dt.NewRow();
				newrow.ItemArray = (object[]) dr.ItemArray;
				newrow["brukerid"] = user["brukerid"];
				dt.Rows.Add(newrow);
			}

			// Database privileges
			dt = ds_object.Tables["isy_bruker_rettigheter"];
			// Database privilege rows are replaced the same way. Save removes the old ones through
			// HelpClasses.DeleteFromTable and inserts the copies through
			// HelpClasses.InsertIntoTable.
			dtsource = dsProfile.Tables["isy_bruker_rettigheter"];
			for(int i = dt.Rows.Count - 1; i >= 0; i--)
			{
				dt.Rows[i].Delete();
			}
			foreach(DataRow dr in dtsource.Rows)
			{
				DataRow newrow = dt.NewRow();
				newrow.ItemArray = (object[]) dr.ItemArray;
				newrow["brukerid"] = user["brukerid"];
				dt.Rows.Add(newrow);
			}
		}
		/// <summary>
		/// Delete user from database
		/// </summary>
		/// <param name="conn">Database connection handle</param>
		/// <param name="s_user">User id</param>
		/// <returns>OK if success</returns>
		public static string DeleteUser(DatabaseHandler conn, string s_user)
		{
			// Without the flag the name is used as given, with no OS prefix.
			return DeleteUser(conn, s_user, false);
		}

		/// <summary>
		/// Delete user
		/// </summary>
		/// <param name="conn">Database connection</param>
		/// <param name="s_user">User</param>
		/// <param name="b_osauthent">Is he os authenticated</param>
		/// <returns>OK if success</returns>
		public static string DeleteUser(DatabaseHandler conn, string s_user, bool b_osauthent)
		{
			// *** S01.01 ***
			// Return variable
			string s_ReturnMessage = "OK";
			try
			{
				// When CheckIfUserExists gives false, whether because the user is absent or
				// because its check failed, nothing is dropped and OK is returned. Only the
				// database user is dropped here, not a login.
				if(b_osauthent)
				{
					// *** S02.01 ***
					// User is OS authenticated
					string s_prefix = FDVLib.cStartData.GetJTParameter("OS_AUTHENT_PREFIX");
                    // A null OS_AUTHENT_PREFIX leaves the name unchanged, while an empty one still
                    // adds the double quotes outside SQLServer. With prefix P and user abc,
                    // SQLServer drops Pabc and the other path drops "Pabc".
                    if (s_prefix != null)
                    {
                        if (FDVLib.cStartData.DBProvider == "SQLServer")
                        {
                            s_user = s_prefix + s_user;
                        }
                        else
                        {
                            s_user = @""""+ s_prefix + s_user+@"""";
                        }
                    }
				}
				// *** S03 ***
				// Delete user
				if(CheckIfUserExists(conn, s_user))
				{
					int ic = 0;
					// The SQLServer form puts the name in brackets. The other form drops the user
					// with CASCADE.
					if(FDVLib.cStartData.DBProvider == "SQLServer")
					{
						conn.NewNonQueryCommand("DROP USER [" + s_user + "]");
					}
					else
					{
						conn.NewNonQueryCommand("DROP USER " + s_user + " CASCADE" );
					}
					// *** S03.01 ***
					// Check result and throw exception
					s_ReturnMessage = conn.ExecuteNonQuerySQL(ref ic);
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
				}
			}
			catch(DatabaseException db)
			{
				s_ReturnMessage = db.DatabaseMessage;
				conn.Rollback();
			}
			catch(Exception e)
			{
				s_ReturnMessage = e.Message;
			}
			return s_ReturnMessage;
		}

		/// <summary>
		/// Check if login id exists in database
		/// </summary>
		/// <param name="dbConnection">Database connection handle</param>
		/// <param name="dbUsername">DB username</param>
		/// <returns>False if login not exists or exception is thrown</returns>
		public static bool CheckIfLoginExists(DatabaseHandler dbConnection, string dbUsername)
		{
			// Return true if database does not support logins as there are no logins
			if(FDVLib.cStartData.DBProvider != "SQLServer")
			{
				// Only DBProvider SQLServer is checked. Every other provider gets true at once.
				return true;
			}

			// return value
			bool blValue = false;
			try
			{
				// *** S01.01 ***
				// Check if re-created user already exists
				string sSql = string.Format("select count(*) from sys.syslogins where upper(name) = upper('{0}')",
					QuoteValue(dbUsername));
				int ic = 0;
				// Both sides are upper-cased, so abc and ABC count as the same login. Any query
				// failure reads as false, the same as no login.
				string sReturnMessage = dbConnection.GetInteger(sSql, ref ic);
				if(sReturnMessage != "OK") throw new DatabaseException(sReturnMessage);
				if(ic > 0)
				{
					blValue = true;
				}
			}
			catch(DatabaseException)
			{
				blValue = false;
			}
			catch(Exception)
			{
				blValue = false;
			}

			return blValue;
		}
		
		/// <summary>
		/// Check if user exists in database
		/// </summary>
		/// <param name="dbConnection">Database connection handle</param>
		/// <param name="dbUsername">DB username</param>
		/// <returns>False if user not exists or exception is thrown</returns>
		public static bool CheckIfUserExists(DatabaseHandler dbConnection, string dbUsername)
		{
			// return value
			bool blValue = false;
			try
			{
				// *** S01.01 ***
				// Check if re-created user already exists
				string sSql = string.Empty;
				// SQLServer looks in sys.sysusers of the current database with an exact name
				// match, and other providers look in sys.dba_users. Any failure gives false, which
				// callers read as the user not existing.
				if(FDVLib.cStartData.DBProvider == "SQLServer")
				{
					sSql = string.Format("select count(*) from sys.sysusers where name = '{0}'",QuoteValue(dbUsername));
				}
				else
				{
					sSql = string.Format("select count(*) from sys.dba_users where username = '{0}'",QuoteValue(dbUsername));
				}
				string sReturnMessage = "OK";
				int ic = 0;
				sReturnMessage = dbConnection.GetInteger(sSql, ref ic);
				if(sReturnMessage != "OK") throw new DatabaseException(sReturnMessage);
				if(ic > 0)
				{
					blValue = true;
				}
			}
			catch(DatabaseException)
			{
				blValue = false;
			}
			catch(Exception)
			{
				blValue = false;
			}

			return blValue;
		}

		/// <summary>
		/// Check if a bruker with the given login id exists in t11bruker
		/// </summary>
		/// <param name="dbConnection">Database connection handle</param>
		/// <param name="appUsername">Application username</param>
		/// <returns>Integer value >0 if user exists</returns>
		public static bool CheckIfAppUserExists(DatabaseHandler dbConnection, string appUsername)
		{
			// Unlike the database checks around it, this one searches the application table
			// t11bruker and lets the DatabaseException from a failed query reach the caller.
			string sSql = string.Format("select count(*) from t11bruker where brukerid = '{0}'", QuoteValue(appUsername));
			string returnMessag = "OK";
			int ic = 0;
			returnMessag = dbConnection.GetInteger(sSql, ref ic);
			if(returnMessag != "OK") throw new DatabaseException(returnMessag);
			return (ic > 0);
		}

		/// <summary>
		/// Check if user exists
		/// </summary>
		/// <param name="dbConnection">Database connection handle</param>
		/// <param name="appUsername">Application username</param>
		/// <param name="osAuthenticated">Is he os authenticated</param>
		/// <returns>True if user exists</returns>
		public static bool CheckIfDbUserExists(DatabaseHandler dbConnection, string appUsername, bool osAuthenticated)
		{
			// return value
			bool blValue = false;
			try
			{
				// *** S01.01 ***
				// Get username with domain
				string sDbUsername;
				// For an OS user the prefix is joined in front of the name without quotes, so P
				// and abc give Pabc. A missing prefix throws, and the catch below turns that into
				// false like any other failure.
				if (osAuthenticated)
				{
					string sPrefix = FDVLib.cStartData.GetJTParameter("OS_AUTHENT_PREFIX");
					if (string.IsNullOrEmpty(sPrefix))
					{
						throw new DatabaseException("Can not create/modify user! OS_AUTHENT_PREFIX parameter (domain prefix) not given.");
					}
					sDbUsername = sPrefix + appUsername;
				}
				else
				{
					sDbUsername = appUsername;
				}

				// *** S02 ***
				// Check if user already exists
				string sSql = string.Empty;
				if(FDVLib.cStartData.DBProvider == "SQLServer")
				{
					sSql = string.Format("select count(*) from sys.sysusers where name = '{0}'",QuoteValue(sDbUsername));
				}
				else
				{
					sSql = string.Format("select count(*) from sys.dba_users where username = '{0}'",QuoteValue(sDbUsername));
				}
				string sReturnMessage = "OK";
				int ic = 0;
				sReturnMessage = dbConnection.GetInteger(sSql, ref ic);
				if(sReturnMessage != "OK") throw new DatabaseException(sReturnMessage);
				if(ic > 0)
				{
					blValue = true;
				}
			}
			catch(Exception)
			{
				blValue = false;
			}

			return blValue;
		}

		/// <summary>
		/// Check if user login exists
		/// </summary>
		/// <param name="dbConnection">Database connection handle</param>
		/// <param name="appUsername">Application username</param>
		/// <param name="osAuthenticated">Is he os authenticated</param>
		/// <returns>True if user exists</returns>
		public static bool CheckIfDbLoginExists(DatabaseHandler dbConnection, string appUsername, bool osAuthenticated)
		{
			// Return true if database does not support logins as there are no logins
			if(FDVLib.cStartData.DBProvider != "SQLServer")
			{
				return true;
			}

			// return value
			bool blValue = false;
			try
			{
				// *** S01.01 ***
				// Get username with domain
				string sDbUsername;
				if(osAuthenticated)
				{
					string sPrefix = FDVLib.cStartData.GetJTParameter("OS_AUTHENT_PREFIX");
					if(string.IsNullOrEmpty(sPrefix))
					{
						throw new DatabaseException("Can not create/modify user! OS_AUTHENT_PREFIX parameter (domain prefix) not given.");
					}
					sDbUsername = sPrefix + appUsername;
				}
				else
				{
					sDbUsername = appUsername;
				}

				// *** S02 ***
				// Check if re-created user already exists
				string sSql = "";
				// A user named dbo is matched through sys.sysusers to the login with the same sid,
				// because the dbo user can belong to a login of another name. Every other name is
				// looked up directly in sys.syslogins, ignoring case.
				if (sDbUsername.ToLower() == "dbo")
				{
					sSql = string.Format("select count(*) from sys.syslogins inner join sys.sysusers on sys.syslogins.sid = sys.sysusers.sid where upper(sys.sysusers.name) = upper('{0}')",
					QuoteValue(sDbUsername));
				}
				else
				{
					sSql = string.Format("select count(*) from sys.syslogins where upper(name) = upper('{0}')",
					QuoteValue(sDbUsername));
                }
				int ic = 0;
				string sReturnMessage = dbConnection.GetInteger(sSql, ref ic);
				if(sReturnMessage != "OK") throw new DatabaseException(sReturnMessage);
				if(ic > 0)
				{
					blValue = true;
				}
			}
			catch(DatabaseException)
			{
				blValue = false;
			}
			catch(Exception)
			{
				blValue = false;
			}

			return blValue;
		}

		/// <summary>
		/// Create a db login
		/// </summary>
		/// <param name="dbConnection">Database connection handle</param>
		/// <param name="appUsername">Application username</param>
		/// <param name="password">Password</param>
		/// <param name="osAuthenticated">Is he os authenticated</param>
		/// <returns>OK if success</returns>
		public static string CreateDbLogin(DatabaseHandler dbConnection, string appUsername, string password, bool osAuthenticated)
		{
			// *** S01.01 ***
			// set default string to return success
			string sReturnMessage = "OK";
			// Only SQLServer has logins. For every other provider this returns OK at once, and
			// CreateDbUser makes the whole account.
			if(FDVLib.cStartData.DBProvider != "SQLServer")
			{
				return sReturnMessage;
			}
			// *** S01.02 ***
			// create the connection
			try
			{
				// *** S02 ***
				// Prepare new username for OS authentication if required
				string sDbUsername;
				if(osAuthenticated)
				{
					string sPrefix = FDVLib.cStartData.GetJTParameter("OS_AUTHENT_PREFIX");
					if(string.IsNullOrEmpty(sPrefix))
					{
						throw new DatabaseException("Can not create user! OS_AUTHENT_PREFIX parameter (domain prefix) not given.");
					}
					sDbUsername = sPrefix + appUsername;
				}
				else
				{
					sDbUsername = appUsername;
				}
				// *** S03 ***
				//get the default database name
				string sDbName = "";
				// db_name() gives the current database, used as the new login's default database.
				// If no row comes back, the name stays empty. It is inserted into the statement as
				// written, without brackets.
				DataTable dt = new DataTable();
				string sSqlSeleTable = "select db_name() as db_name";
				sReturnMessage = dbConnection.GetDataTable(dt,sSqlSeleTable);
				if(sReturnMessage != "OK") throw new DatabaseException(sReturnMessage);
				if(dt.Rows.Count > 0)
				{
					sDbName = dt.Rows[0]["db_name"].ToString();
				}

				// *** S04 ***
				// Create login
				string sSql = "";
				if (osAuthenticated)
				{
					// A Windows login takes no password. Otherwise the password is set between
					// single quotes through QuoteValue, for example create login [abc] with
					// password = 'p''w', default_database = db1.
					sSql = string.Format("create login {0} from windows with default_database = {1}",
						QuoteName(sDbUsername), sDbName);
				}
				else
				{
					sSql = string.Format("create login {0} with password = '{1}', default_database = {2}",
						QuoteName(sDbUsername), QuoteValue(password), sDbName);
				}
				dbConnection.NewNonQueryCommand(sSql);
				// *** S04.01 ***
				// Check result and throw exception
				int ic = 0;
				sReturnMessage = dbConnection.ExecuteNonQuerySQL(ref ic);
				if(sReturnMessage != "OK") throw new DatabaseException(sReturnMessage);
			}
			catch(DatabaseException db)
			{
				dbConnection.Rollback();
				sReturnMessage = db.DatabaseMessage;
			}
			catch(Exception e)
			{
				sReturnMessage = e.Message;
			}

			return sReturnMessage;
		}

		/// <summary>
		/// Create a db user
		/// </summary>
		/// <param name="dbConnection">Database connection handle</param>
		/// <param name="appUsername">Application user name</param>
		/// <param name="password">Password</param>
		/// <param name="osAuthenticated">Is he os authenticated</param>
		/// <returns>OK if success</returns>
		public static string CreateDbUser(DatabaseHandler dbConnection, string appUsername, string password, bool osAuthenticated)
		{
			// *** S01.01 ***
			// set default string to return success
			string sReturnMessage = "OK";
			try
			{
				// *** S02 ***
				// Prepare new username for OS authentication if required
				string sDbUsername;
				// The account name is built the same way as in CreateDbLogin, so both calls
				// address the same login and user.
				if(osAuthenticated)
				{
					string sPrefix = FDVLib.cStartData.GetJTParameter("OS_AUTHENT_PREFIX");
					if(string.IsNullOrEmpty(sPrefix))
					{
						throw new DatabaseException("Can not create user! OS_AUTHENT_PREFIX parameter (domain prefix) not given.");
					}
					sDbUsername = sPrefix + appUsername;
				}
				else
				{
					sDbUsername = appUsername;
				}

				// *** S03 ***
				// Create database user
				if(FDVLib.cStartData.DBProvider == "SQLServer")
				{
					// Add password to login
					if(!osAuthenticated)
					{
						// On SQLServer the login is expected to exist already, made by
						// CreateDbLogin. Its password is set again here, and then a user of the
						// same name is created for it.
						string sSql = string.Format("alter login {0} with password = '{1}'",QuoteName(sDbUsername), QuoteValue(password));
						dbConnection.NewNonQueryCommand(sSql);
						int icAlter = 0;
						sReturnMessage = dbConnection.ExecuteNonQuerySQL(ref icAlter);
						if(sReturnMessage != "OK") throw new DatabaseException(sReturnMessage);
					}

					// Create user for login in database
					//get the default database name
					string sDbName = "";
					DataTable dt = new DataTable();
					string sSqlSeleTable = "select db_name() as db_name";
					sReturnMessage = dbConnection.GetDataTable(dt,sSqlSeleTable);
					if(sReturnMessage != "OK") throw new DatabaseException(sReturnMessage);
					if(dt.Rows.Count > 0)
					{
						sDbName = dt.Rows[0]["db_name"].ToString();
					}

					// USE and CREATE USER go in one batch, so the user is created in the database
					// named by db_name(). The user and the login share the bracketed name.
					string sSql2 = string.Format("use {0}; create user {1} for login {1}", sDbName, QuoteName(sDbUsername));
					dbConnection.NewNonQueryCommand(sSql2);
					// Check result and throw exception
					int ic = 0;
					sReturnMessage = dbConnection.ExecuteNonQuerySQL(ref ic);
					if(sReturnMessage != "OK") throw new DatabaseException(sReturnMessage);
				}
				else
				{
					// get tablesspace for schema owner
					string sTablespaceDef = "";
					string sTablespaceTemp = "";
					DataTable dt = new DataTable();
					// The new account gets the same default and temporary tablespaces as DBOwner,
					// read from sys.dba_users with the owner name upper-cased. If no row is found,
					// both names stay empty.
					string sSql = string.Format("select default_tablespace, temporary_tablespace from sys.dba_users where username = '{0}'", FDVLib.cStartData.DBOwner.ToUpper());
					sReturnMessage = dbConnection.GetDataTable(dt,sSql);
					if(sReturnMessage != "OK") throw new DatabaseException(sReturnMessage);
					if(dt.Rows.Count > 0)
					{
						sTablespaceDef = dt.Rows[0]["default_tablespace"].ToString();
						sTablespaceTemp = dt.Rows[0]["temporary_tablespace"].ToString();
					}

					// Create database user for application user
					string sSql2 = string.Format("create user {0} identified by \"{1}\" default tablespace {2} temporary tablespace {3}", 
						sDbUsername, QuotePassword(password), sTablespaceDef, sTablespaceTemp);
					// The name is placed without quotes and the password between double quotes,
					// which QuotePassword guards. CREATE SESSION is granted next so the new
					// account can connect.
					dbConnection.NewNonQueryCommand(sSql2);
					// *** S03.01 ***
					// Check result and throw exception
					int ic = 0;
					sReturnMessage = dbConnection.ExecuteNonQuerySQL(ref ic);
					if(sReturnMessage != "OK") throw new DatabaseException(sReturnMessage);

					// Grant login privileges
					string sSql3 = string.Format("grant create session to {0}",sDbUsername);
					dbConnection.NewNonQueryCommand(sSql3);
					ic = 0;
					sReturnMessage = dbConnection.ExecuteNonQuerySQL(ref ic);
					if(sReturnMessage != "OK") throw new DatabaseException(sReturnMessage);
				}
			}
			catch(DatabaseException db)
			{
				dbConnection.Rollback();
				sReturnMessage = db.DatabaseMessage;
			}
			catch(Exception e)
			{
				sReturnMessage = e.Message;
			}

			return sReturnMessage;
		}

		/// <summary>
		/// Create user
		/// </summary>
		/// <param name="activeconn">Database connection</param>
		/// <param name="s_newID">New user id</param>
		/// <param name="s_newPWD">New password</param>
		/// <returns>OK if success</returns>
		public static string CreateUser(DatabaseHandler activeconn, string s_newID, string s_newPWD)
		{
			// *** S01.01 ***
			// Return variable
			string s_ReturnMessage = "OK";
			// The @ check comes first, so nothing reaches the database when it fails. A null
			// password throws NullReferenceException at that check, which the general catch
			// returns as text.
			try
			{
				// @ is not allowed in internal passwords
				if(s_newPWD.IndexOf("@") > -1)
				{
					throw new DatabaseException("Invalid character in password: @");
				}

				// *** S02 ***
				// Get database name or tablespace for connected user
				// *** S02.01 ***
				// For MSAccess
				DataTable dt = new DataTable();
				string s_db_name = "";
				string s_db_tablespace = "";
				string s_db_temp_tablespace = "";
				// MSAccess and SQLServer read the current database name. Other providers read
				// DBOwner's default and temporary tablespaces for the CREATE USER statement.
				if(FDVLib.cStartData.DBProvider == "MSAccess" || FDVLib.cStartData.DBProvider == "SQLServer") 
				{
					s_ReturnMessage = activeconn.GetDataTable(dt, "SELECT db_name() as dbname");
					s_db_name = dt.Rows[0]["dbname"].ToString();
				}
				else
				{
					s_ReturnMessage = activeconn.GetDataTable(dt, "select default_tablespace, temporary_tablespace " + 
						"from sys.dba_users where username = '" + FDVLib.cStartData.DBOwner.ToUpper() + "'");
					s_db_tablespace = dt.Rows[0]["default_tablespace"].ToString();
					s_db_temp_tablespace = dt.Rows[0]["temporary_tablespace"].ToString();
				}

				if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
				// *** S03 ***
				// Create login and user
				int ic = 0;
				if(FDVLib.cStartData.DBProvider == "MSAccess" || FDVLib.cStartData.DBProvider == "SQLServer") 
				{
					// On MSAccess and SQLServer an existing login is reported and reused. An
					// existing database user further down stops the method with an error instead.
					if(!CheckIfLoginExists(activeconn,s_newID))
					{
						activeconn.NewNonQueryCommand("CREATE LOGIN " + QuoteName(s_newID) + " WITH PASSWORD = '" + QuoteValue(s_newPWD) + "', " + 
							"DEFAULT_DATABASE = " + s_db_name);
						s_ReturnMessage = activeconn.ExecuteNonQuerySQL(ref ic);
						if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
					}
					else
					{
						FDVUserMessage.cUserMessage.ShowMessage("This login already exists \n\n ISY FDV will now proceed to create the user.");
					}
				}
				else
				{
					// Other providers create the account in one statement with password and
					// tablespaces, then grant CREATE SESSION below.
					activeconn.NewNonQueryCommand("CREATE USER " + s_newID + @" IDENTIFIED BY """ + QuotePassword(s_newPWD) + @""" " + 
						"DEFAULT TABLESPACE " + s_db_tablespace + " TEMPORARY TABLESPACE " + s_db_temp_tablespace);
					s_ReturnMessage = activeconn.ExecuteNonQuerySQL(ref ic);
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
				}
				ic = 0;
				if(FDVLib.cStartData.DBProvider == "MSAccess" || FDVLib.cStartData.DBProvider == "SQLServer") 
				{
					if(!CheckIfUserExists(activeconn,s_newID))
					{
						activeconn.NewNonQueryCommand("USE " + s_db_name + "; CREATE USER " + QuoteName(s_newID) + " FOR LOGIN " + QuoteName(s_newID));
						s_ReturnMessage = activeconn.ExecuteNonQuerySQL(ref ic);
						if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage + 
							" \n\n User was not created - close the form, and try again.");
					}
					else
					{
						throw new DatabaseException("This user already exists in the database \n\n User was not created - close the form, and try again.");
					}
				}
				else
				{
					activeconn.NewNonQueryCommand("GRANT CREATE SESSION TO " + s_newID);
					s_ReturnMessage = activeconn.ExecuteNonQuerySQL(ref ic);
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
				}
			}
			catch(DatabaseException db)
			{
				s_ReturnMessage = db.DatabaseMessage;
				activeconn.Rollback();
			}
			catch(Exception e)
			{
				s_ReturnMessage = e.Message;
			}
			return s_ReturnMessage;
		}

		/// <summary>
		/// Create OS authenticated user
		/// </summary>
		/// <param name="activeconn">Database connection</param>
		/// <param name="s_newID">New user id</param>
		/// <returns>OK if success</returns>
		public static string CreateOSAuthentUser(DatabaseHandler activeconn, string s_newID)
		{
			// *** S01.01 ***
			// Return variable
			string s_ReturnMessage = "OK";
			try
			{
				// *** S02 ***
				// Get database name or tablespace for connected user
				// *** S02.01 ***
				// For SQL Server
				DataTable dt = new DataTable();
				string s_db_name = "";
				string s_db_tablespace = "";
				string s_db_temp_tablespace = "";
				// The database name or the tablespaces are read the same way as in CreateUser.
				if(FDVLib.cStartData.DBProvider == "MSAccess" || FDVLib.cStartData.DBProvider == "SQLServer") 
				{
					s_ReturnMessage = activeconn.GetDataTable(dt, "SELECT db_name() as dbname");
					s_db_name = dt.Rows[0]["dbname"].ToString();
				}
				else
				{
					s_ReturnMessage = activeconn.GetDataTable(dt, "select default_tablespace, temporary_tablespace " + 
						"from sys.dba_users where username = '" + FDVLib.cStartData.DBOwner.ToUpper() + "'");
					s_db_tablespace = dt.Rows[0]["default_tablespace"].ToString();
					s_db_temp_tablespace = dt.Rows[0]["temporary_tablespace"].ToString();
				}

				if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
				// *** S03 ***
				// Create login and user
				int ic = 0;
				// Both provider paths require OS_AUTHENT_PREFIX. Only the error text differs.
				string s_prefix = FDVLib.cStartData.GetJTParameter("OS_AUTHENT_PREFIX");
				if(FDVLib.cStartData.DBProvider == "MSAccess" || FDVLib.cStartData.DBProvider == "SQLServer") 
				{
					// *** S03.01 ***
					// For MSAccess all users are handled in the same database
					if(s_prefix == null || s_prefix.Length == 0) 
						throw new DatabaseException("Can not create user! OS_AUTHENT_PREFIX parameter " + 
							"(domain prefix) not given.");
				}
				else
				{
					// *** S03.02 ***
					// For Oracle all users have their own database
					if(s_prefix == null || s_prefix.Length == 0) 
						throw new DatabaseException("Can not create user! OS_AUTHENT_PREFIX parameter not given.");
				}
				if(FDVLib.cStartData.DBProvider == "MSAccess" || FDVLib.cStartData.DBProvider == "SQLServer") 
				{
					// The account name is the prefix joined to the id, so P and abc give [Pabc] on
					// SQLServer. Other providers create "Pabc" IDENTIFIED EXTERNALLY, with no
					// password.
					string s_schema = s_prefix + s_newID;
					activeconn.NewNonQueryCommand("CREATE LOGIN [" + s_schema + "] FROM WINDOWS WITH DEFAULT_DATABASE = " + s_db_name);
				}
				else
				{
					activeconn.NewNonQueryCommand(@"CREATE USER """ + s_prefix + s_newID + @""" IDENTIFIED EXTERNALLY " + 
						"DEFAULT TABLESPACE " + s_db_tablespace + " TEMPORARY TABLESPACE " + s_db_temp_tablespace);
				}
				s_ReturnMessage = activeconn.ExecuteNonQuerySQL(ref ic);
				if(s_ReturnMessage != "OK") 
				{
					// On SQLServer a failed CREATE LOGIN is shown and the method goes on to CREATE
					// USER. Other providers stop with the error.
					if(FDVLib.cStartData.DBProvider == "SQLServer") 
					{
						// in MSS can the user have been removed, but not the schema of the user
						FDVUserMessage.cUserMessage.ShowMessage(s_ReturnMessage + 
							" \n\n ISY FDV will now proceed to create the user.");
					}
					else
					{
						throw new DatabaseException(s_ReturnMessage);
					}
				}

				ic = 0;
				if(FDVLib.cStartData.DBProvider == "MSAccess" || FDVLib.cStartData.DBProvider == "SQLServer") 
				{
					// The user is created in the database named by db_name() and mapped to the
					// login of the same prefixed name.
					activeconn.NewNonQueryCommand(@"USE " + s_db_name + @"; CREATE USER [" + s_prefix + s_newID + @"] FOR LOGIN [" + s_prefix + s_newID + @"]");
				}
				else
				{
					activeconn.NewNonQueryCommand(@"GRANT CREATE SESSION TO """ + s_prefix + s_newID + @"""");
				}
				s_ReturnMessage = activeconn.ExecuteNonQuerySQL(ref ic);
				if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage + 
					" \n\n User was not created - close the form, and try again.");
			}
			catch(DatabaseException db)
			{
				s_ReturnMessage = db.DatabaseMessage;
				activeconn.Rollback();
			}
			catch(Exception e)
			{
				s_ReturnMessage = e.Message;
			}
			return s_ReturnMessage;
		}



		/// <summary>
		/// Lock or unlock user
		/// </summary>
		/// <param name="activeconn">Database connection</param>
		/// <param name="user">User</param>
		/// <param name="lockuser">Lock = true</param>
		public void ChangeUserStatus(DatabaseHandler activeconn, string user, bool lockuser)
		{
			string s_ReturnMessage = "OK";
			try
			{
				int ic = 0;
				// The OS check reads osauthent from Rows[0] of ds_object, so GetData must have
				// loaded the user named by the argument. The argument itself is only prefixed, not
				// compared with that row.
				if (ds_object.Tables["t11bruker"].Rows[0]["osauthent"].ToString() == "J")
				{
					string s_prefix = FDVLib.cStartData.GetJTParameter("OS_AUTHENT_PREFIX");
					if(s_prefix != null) 
                    {
                        if (FDVLib.cStartData.DBProvider == "SQLServer")
                        {
                            user = s_prefix + user;
                        }
                        else
                        {
                            user = @"""" + s_prefix + user + @"""";
                        }
                    }
				}

				// *** S02 ***
				// Lock user
				string createstr = "";
				// MSAccess and SQLServer disable or enable the login, and other providers lock or
				// unlock the account. For example, locking abc on SQLServer gives alter login
				// [abc]  disable.
				if(FDVLib.cStartData.DBProvider == "MSAccess" || FDVLib.cStartData.DBProvider == "SQLServer") 
				{
					createstr = @"alter login [" + user + @"] " + (lockuser ? " disable" : " enable");
				}
				else
				{
					createstr = "alter user " + user + " account " + (lockuser ? " lock" : " unlock");
				}
				activeconn.NewNonQueryCommand(createstr);
				s_ReturnMessage = activeconn.ExecuteNonQuerySQL(ref ic);
				if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
			}
			catch(DatabaseException db)
			{
				// Failures are shown to the user. The method returns nothing, so the caller does
				// not get the outcome.
				s_ReturnMessage = db.DatabaseMessage;
				FDVUserMessage.cUserMessage.ShowMessage(s_ReturnMessage);
			}
			catch(Exception e)
			{
				s_ReturnMessage = e.Message;
				FDVUserMessage.cUserMessage.ShowMessage(s_ReturnMessage);
			}
		}

		/// <summary>
		/// Update privileges
		/// </summary>
		/// <param name="b_newuser">New user</param>
		/// <returns>OK if success</returns>
		public string UpdatePrivileges(bool b_newuser)
		{
			// *** S01.01 ***
			// Return variable
			string s_ReturnMessage = "OK";
			// Maps the privilege columns of the user row to role names and applies them. For a new
			// user it only grants; otherwise it revokes what originalRow implied and grants what
			// the current row implies. For example, utstyr going from Les to Skriv revokes
			// JT_TAB_UTSTYR_S and JT_TAB_KODER_S, then grants JT_TAB_UTSTYR_IU and JT_TAB_KODER_S.
			// Unchanged columns are revoked and granted again too.
			try
			{
				// *** S02 ***
				// Reset lists
				a_revokes.Clear();
				// Both lists are cleared so names from an earlier call are not applied again.
				a_grants.Clear();
				// *** S03 ***
				// Get columnvalues
				// *** S03.01 ***
				// New userrow
				DataRow dr = ds_object.Tables["t11bruker"].Rows[0];
				// *** S03.02 ***
				// User id
				string s_currentuser = ds_object.Tables["t11bruker"].Rows[0]["brukerid"].ToString();

				// *** S04 ***
				// OS authentication
				string oscheck = ds_object.Tables["t11bruker"].Rows[0]["osauthent"].ToString();

				// *** S05 ***
				// No rights for dbo
				if(FDVLib.cStartData.DBProvider == "MSAccess" || FDVLib.cStartData.DBProvider == "SQLServer") 
				{
					// On MSAccess and SQLServer a user named dbo, in any case, gets no role
					// changes and the method returns OK at once.
					if(s_currentuser.ToLower() == "dbo")
					{
						return "OK";
					}
				}

				// An OS user's name takes the prefix as in DeleteUser: Pabc on SQLServer and
				// "Pabc" in double quotes elsewhere. A null prefix leaves the stored name.
				if(oscheck == "J")
				{
					string s_prefix = FDVLib.cStartData.GetJTParameter("OS_AUTHENT_PREFIX");
					if(s_prefix != null) 
                    {
                        if (FDVLib.cStartData.DBProvider == "SQLServer")
                        {
                            s_currentuser = s_prefix + s_currentuser;
                        }
                        else
                        {
                            s_currentuser = @"""" + s_prefix + s_currentuser + @"""";
                        }
                    }
				}
				// *** S06 ***
				// Loop through privileges
				for(int i = 0; i < ds_object.Tables["t11bruker"].Columns.Count; i++)
				{
					// *** S06.01 ***
					// Get column name and priv value
					string s_columnname = 
						ds_object.Tables["t11bruker"].Columns[i].ColumnName;
					// *** S06.02 ***
					// If new user then just grant priv
					if(b_newuser) 
					{
						// Columns are walked by index, so dr[i] and originalRow[i] must come from
						// the same table layout. The column name picks the case in the Set
						// methods, and a column without its own case falls to their default
						// branch.
						SetGrantCommand(s_columnname, dr[i].ToString());
					}
					else
					{
						// *** S06.03 ***
						// If changing privs then revoke old priv and grant new
						SetRevokeCommando(s_columnname, originalRow[i].ToString());
						SetGrantCommand(s_columnname, dr[i].ToString());
					}
				}

				// *** S07 ***
				// Run commandos for grant and revoke
				bool blhelpjt = false;
				// Revokes run before grants, so a role in both lists, such as JT_TAB_KODER_S, ends
				// up granted. A failure in either run is remembered, but both runs still happen.
				s_ReturnMessage = RunRevokeCommandos(s_currentuser);
				if(s_ReturnMessage != "OK") blhelpjt = true;
				s_ReturnMessage = RunGrantCommandos(s_currentuser);
				if(s_ReturnMessage != "OK") blhelpjt = true;

				// originalRow is reset to the current values even when a run failed, so the next
				// call revokes from these values rather than the old ones.
				originalRow = ds_object.Tables["t11bruker"].NewRow();
				originalRow.ItemArray = dr.ItemArray;
				if(blhelpjt)
				{
					// The message names JTTempPath, where RunRevokeCommandos and RunGrantCommandos
					// write j7REVOKE.LOG and j7GRANT.LOG.
					throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("ERRORONUPDATEUSER") + " (" + FDVLib.cStartData.JTTempPath + ")");
				}
			}
			catch(DatabaseException db)
			{
				s_ReturnMessage = db.DatabaseMessage;
			}
			catch(Exception e)
			{
				s_ReturnMessage = e.Message;
			}
			return s_ReturnMessage;
		}
		/// <summary>
		/// Execute grant commandos
		/// </summary>
		/// <param name="s_currentuser">User</param>
		/// <returns>OK if success</returns>
		private string RunGrantCommandos(string s_currentuser)
		{
			// *** S01.01 ***
			// Return variable
			string s_ReturnMessage = "OK";
			// *** S01.02 ***
			// Return from method
			int ic = 0;
			// blhelpjt records that JT_TAB_KODER_S has been granted once in this run. Later copies
			// of that name are skipped, since SetGrantCommand adds it for many area columns.
			bool blhelpjt = false;
			try
			{
				// *** S02 ***
				// Create Logger for executed commandos
				using(FDVLib.Logger dblogger = new FDVLib.Logger(FDVLib.cStartData.JTTempPath + @"\j7GRANT.LOG", true, false))
				{
					// JT_HJELP is appended on every run, even when a_grants is otherwise empty, so
					// it is granted on each call. The appended name stays in a_grants until the
					// next Clear.
					a_grants.Add("JT_HJELP");
					for(int i = 0; i < a_grants.Count; i++)
					{
						string grant = (string) a_grants[i];
						// For example, a_grants of JT_TAB_UTSTYR_S, JT_TAB_KODER_S,
						// JT_TAB_LAGER_S, JT_TAB_KODER_S and JT_HJELP runs four statements: the
						// second JT_TAB_KODER_S is skipped.
						if(!(blhelpjt && grant == "JT_TAB_KODER_S"))
						{
							// *** S02.01 ***
							// Execute command
							string s_sql = "";
							if(FDVLib.cStartData.DBProvider == "MSAccess" || FDVLib.cStartData.DBProvider == "SQLServer") 
							{
								// MSAccess and SQLServer add the user to the role with
								// sp_addrolemember, and other providers GRANT the role. For
								// example, role JT_TAB_LAGER_S for abc gives EXEC sp_addrolemember
								// N'JT_TAB_LAGER_S', N'abc'.
								s_sql = "EXEC sp_addrolemember N'" + grant + "', N'" + s_currentuser + "'";
							}
							else
							{
								s_sql = "GRANT " + grant + " TO " + s_currentuser;
							}
							activeconn.NewNonQueryCommand(s_sql);
							s_ReturnMessage = activeconn.ExecuteNonQuerySQL(ref ic);
							// The first failed grant throws and ends the loop, so the roles after
							// it are not granted and the failed statement is not logged.
							if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
							// *** S02.02 ***
							// Check if JT_TAB_KODER_S is included in this array
							if(!blhelpjt && grant == "JT_TAB_KODER_S")
							{
								blhelpjt = true;
							}
							// *** S02.03 ***
							// Log command executed
							dblogger.add(s_sql);
						}
					}
				}
			}
			catch(DatabaseException db)
			{
				s_ReturnMessage = db.DatabaseMessage;
			}
			catch(Exception e)
			{
				s_ReturnMessage = e.Message;
			}
			return s_ReturnMessage;
		}
		/// <summary>
		/// Execute revoke commandos
		/// </summary>
		/// <param name="s_currentuser">User</param>
		/// <returns>OK if success</returns>
		private string RunRevokeCommandos(string s_currentuser)
		{
			// *** S01.01 ***
			// Return variable
			string s_ReturnMessage = "OK";
			// *** S01.02 ***
			// Return from method
			int ic = 0;
			bool blhelpjt = false;
			try
			{
				// *** S02 ***
				// Create Logger for executed commandos
				using(FDVLib.Logger dblogger = new FDVLib.Logger(FDVLib.cStartData.JTTempPath + @"\j7REVOKE.LOG", true, false))
				{
					// With nothing to revoke, no statement runs, not even for JT_HJELP. Otherwise
					// JT_HJELP is revoked last, and the grant run in UpdatePrivileges grants it
					// again right after.
					if(a_revokes.Count > 0)
					{
						a_revokes.Add("JT_HJELP");
						for(int i = 0; i < a_revokes.Count; i++)
						{
							string grant = (string) a_revokes[i];
							if(!(blhelpjt && grant == "JT_TAB_KODER_S"))
							{
								// *** S02.01 ***
								// Execute command
								string s_sql = "";
								if(FDVLib.cStartData.DBProvider == "MSAccess" || FDVLib.cStartData.DBProvider == "SQLServer") 
								{
									// MSAccess and SQLServer use sp_droprolemember, and other
									// providers use REVOKE ... FROM, with the same skipping of
									// repeated JT_TAB_KODER_S as the grant run.
									s_sql = "EXEC sp_droprolemember N'" + grant + "', N'" + s_currentuser + "'";
								}
								else
								{
									s_sql = "REVOKE " + grant + " FROM " + s_currentuser;
								}
								activeconn.NewNonQueryCommand(s_sql);
								s_ReturnMessage = activeconn.ExecuteNonQuerySQL(ref ic);
								// A failed revoke is logged with ERROR AT and the loop goes on,
								// unlike the grant run. The method returns the result of the last
								// statement it ran, so an earlier failure shows only in the log. A
								// failed JT_TAB_KODER_S leaves blhelpjt unset, so its next copy is
								// tried.
								if(s_ReturnMessage != "OK") 
								{
									dblogger.add("ERROR AT: " + s_sql + " (" + s_ReturnMessage + ")");
								}
								else
								{
									// *** S02.02 ***
									// Check if JT_TAB_KODER_S is included in this array
									if(!blhelpjt && grant == "JT_TAB_KODER_S")
									{
										blhelpjt = true;
									}
									// *** S02.03 ***
									// Log command executed
									dblogger.add(s_sql);
								}
							}
						}
					}
				}
			}
			catch(DatabaseException db)
			{
				s_ReturnMessage = db.DatabaseMessage;
			}
			catch(Exception e)
			{
				s_ReturnMessage = e.Message;
			}
			return s_ReturnMessage;
		}
		/// <summary>
		/// Build revoke commando
		/// </summary>
		/// <param name="s_columnname">Columnname in t11bruker table</param>
		/// <param name="s_oldpriv">Old privilege</param>
		private void SetRevokeCommando(string s_columnname, string s_oldpriv)
		{
			// Adds the roles implied by one column's old value to a_revokes. rol_sup, rol_inns and
			// rol_kod act on J. The area columns map Slett to the _D role, Skriv to _IU and Les to
			// _S, each together with JT_TAB_KODER_S. rol_rut and timereg add nothing, and so does
			// any other value such as Ingen or an empty string.
			switch(s_columnname)
			{
				case "rol_sup":
					if(s_oldpriv == "J")
					{
						a_revokes.Add("JT_SUPER_ADM");
					}
					break;
				case "rol_inns":
					if(s_oldpriv == "J")
					{
						a_revokes.Add("JT_INNSYN");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "rol_kod":
					if(s_oldpriv == "J")
					{
						a_revokes.Add("JT_TAB_KODER_IUD");
					}
					break;
				case "utstyr":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_UTSTYR_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_UTSTYR_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_UTSTYR_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "lager":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_LAGER_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_LAGER_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_LAGER_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "jobspes":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_JOBBSPES_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_JOBBSPES_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_JOBBSPES_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "jobordre":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_JOBBORDRE_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_JOBBORDRE_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_JOBBORDRE_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "feilrapp":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_FEIL_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_FEIL_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_FEIL_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "palegg":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_PALEGG_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_PALEGG_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_PALEGG_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "budsjett":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_BUDSJETT_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_BUDSJETT_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_BUDSJETT_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "avtale":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_AVTALE_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_AVTALE_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_AVTALE_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "laas":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_LASNOKK_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_LASNOKK_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_LASNOKK_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "dokument":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_DOKUMENT_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_DOKUMENT_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_DOKUMENT_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "korrespond":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_KORRESPOND_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_KORRESPOND_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_KORRESPOND_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "okonomi":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_OKONOMI_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_OKONOMI_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_OKONOMI_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "rcm":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_RCM_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_RCM_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_RCM_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "avvik":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_AVVIK_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_AVVIK_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_AVVIK_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "support":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_SUPPORT_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_SUPPORT_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_SUPPORT_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "prosjekt":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_PROSJEKT_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_PROSJEKT_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_PROSJEKT_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "maledata":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_KURVE_MALER_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_KURVE_MALER_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_KURVE_MALER_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				// miljo maps to the same JT_TAB_LAGER roles as lager, so either column can add or
				// remove those roles.
				case "miljo":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_LAGER_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_LAGER_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_LAGER_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "bestilling":
					if(s_oldpriv == "Slett")
					{
						a_revokes.Add("JT_TAB_BESTILLING_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_BESTILLING_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_BESTILLING_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "media":
					// For media, SEgne is treated like Slett and gives JT_TAB_MEDIA_D.
					if(s_oldpriv == "Slett" || s_oldpriv == "SEgne")
					{
						a_revokes.Add("JT_TAB_MEDIA_D");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Skriv")
					{
						a_revokes.Add("JT_TAB_MEDIA_IU");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					if(s_oldpriv == "Les")
					{
						a_revokes.Add("JT_TAB_MEDIA_S");
						a_revokes.Add("JT_TAB_KODER_S");
					}
					break;
				case "rol_rut":
					break;
				case "timereg":
					break;
				// Every other column reaches this branch, including ones such as navn or epost.
				// Only Slett, Skriv or Les lead to a role, named ISYE_TAB_ plus the upper-cased
				// column name and suffix, and only when isy_roller holds that name. For example,
				// energi with Les gives ISYE_TAB_ENERGI_S.
				default:
					if(s_oldpriv == "Slett")
					{
						if(CheckProfileName("ISYE_TAB_" + s_columnname.ToUpper() + "_D"))
						{
							a_revokes.Add("ISYE_TAB_" + s_columnname.ToUpper() + "_D");
						}
					}
					if(s_oldpriv == "Skriv")
					{
						if(CheckProfileName("ISYE_TAB_" + s_columnname.ToUpper() + "_IU"))
						{
							a_revokes.Add("ISYE_TAB_" + s_columnname.ToUpper() + "_IU");
						}
					}
					if(s_oldpriv == "Les")
					{
						if(CheckProfileName("ISYE_TAB_" + s_columnname.ToUpper() + "_S"))
						{
							a_revokes.Add("ISYE_TAB_" + s_columnname.ToUpper() + "_S");
						}
					}
					break;
			}
		}
		/// <summary>
		/// Build grant commando
		/// </summary>
		/// <param name="s_columnname">Columnname in t11bruker table</param>
		/// <param name="s_newpriv">New privilege</param>
		private void SetGrantCommand(string s_columnname, string s_newpriv)
		{
			// Mirrors SetRevokeCommando for the new value and adds to a_grants. The two switches
			// must list the same columns and role names, so that a later revoke removes exactly
			// what was granted.
			switch(s_columnname)
			{
				case "rol_sup":
					if(s_newpriv == "J")
					{
						a_grants.Add("JT_SUPER_ADM");
					}
					break;
				case "rol_inns":
					if(s_newpriv == "J")
					{
						a_grants.Add("JT_INNSYN");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "rol_kod":
					if(s_newpriv == "J")
					{
						a_grants.Add("JT_TAB_KODER_IUD");
					}
					break;
				case "utstyr":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_UTSTYR_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_UTSTYR_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_UTSTYR_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "lager":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_LAGER_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_LAGER_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_LAGER_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "jobspes":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_JOBBSPES_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_JOBBSPES_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_JOBBSPES_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "jobordre":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_JOBBORDRE_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_JOBBORDRE_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_JOBBORDRE_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "feilrapp":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_FEIL_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_FEIL_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_FEIL_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "palegg":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_PALEGG_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_PALEGG_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_PALEGG_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "budsjett":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_BUDSJETT_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_BUDSJETT_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_BUDSJETT_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "avtale":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_AVTALE_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_AVTALE_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_AVTALE_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "laas":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_LASNOKK_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_LASNOKK_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_LASNOKK_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "dokument":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_DOKUMENT_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_DOKUMENT_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_DOKUMENT_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "korrespond":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_KORRESPOND_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_KORRESPOND_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_KORRESPOND_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "okonomi":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_OKONOMI_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_OKONOMI_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_OKONOMI_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "rcm":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_RCM_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_RCM_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_RCM_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "avvik":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_AVVIK_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_AVVIK_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_AVVIK_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "support":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_SUPPORT_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_SUPPORT_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_SUPPORT_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "prosjekt":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_PROSJEKT_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_PROSJEKT_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_PROSJEKT_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "maledata":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_KURVE_MALER_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_KURVE_MALER_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_KURVE_MALER_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "miljo":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_LAGER_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_LAGER_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_LAGER_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "bestilling":
					if(s_newpriv == "Slett")
					{
						a_grants.Add("JT_TAB_BESTILLING_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_BESTILLING_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_BESTILLING_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "media":
					// Here media uses else if, so at most one role pair is added. The values are
					// exclusive, so the result matches the revoke side.
					if(s_newpriv == "Slett" || s_newpriv == "SEgne")
					{
						a_grants.Add("JT_TAB_MEDIA_D");
						a_grants.Add("JT_TAB_KODER_S");
					}
					else if(s_newpriv == "Skriv")
					{
						a_grants.Add("JT_TAB_MEDIA_IU");
						a_grants.Add("JT_TAB_KODER_S");
					}
					else if(s_newpriv == "Les")
					{
						a_grants.Add("JT_TAB_MEDIA_S");
						a_grants.Add("JT_TAB_KODER_S");
					}
					break;
				case "rol_rut":
					break;
				case "timereg":
					break;
				// A role name that isy_roller lacks is left out without notice, so a new area
				// needs its ISYE_TAB_ roles in isy_roller before any grant can happen.
				default:
					if(s_newpriv == "Slett")
					{
						if(CheckProfileName("ISYE_TAB_" + s_columnname.ToUpper() + "_D"))
						{
							a_grants.Add("ISYE_TAB_" + s_columnname.ToUpper() + "_D");
						}
					}
					else if(s_newpriv == "Skriv")
					{
						if(CheckProfileName("ISYE_TAB_" + s_columnname.ToUpper() + "_IU"))
						{
							a_grants.Add("ISYE_TAB_" + s_columnname.ToUpper() + "_IU");
						}
					}
					else if(s_newpriv == "Les")
					{
						if(CheckProfileName("ISYE_TAB_" + s_columnname.ToUpper() + "_S"))
						{
							a_grants.Add("ISYE_TAB_" + s_columnname.ToUpper() + "_S");
						}
					}
					break;
			}
		}
		/// <summary>
		/// Check if permission profil exists
		/// </summary>
		/// <param name="s_prof">Profile</param>
		/// <returns></returns>
		private bool CheckProfileName(string s_prof)
		{
			// Looks the name up in the isy_roller database table, not the in-memory one, through
			// HelpClasses.GetDBText. The returned name must equal s_prof exactly, case included,
			// for the role to count.
			bool blOK = false;
			if(((string) FDVLib.HelpClasses.GetDBText("select rolle_navn from isy_roller where rolle_navn = '" + QuoteValue(s_prof) + "'")).ToString() == s_prof)
				blOK = true;
			return blOK;
		}

		/// <summary>
		/// Remove references to profile
		/// </summary>
		/// <param name="activeconn">Database connection</param>
		/// <param name="s_currentDBID">Current id</param>
		/// <returns>OK if success</returns>
		public static string RemoveProfileReferences(DatabaseHandler activeconn, string s_currentDBID)
		{
			// *** S01.01 ***
			// Return variable
			string s_ReturnMessage = "OK";
			try
			{
				// *** S02 ***
				// Remove profile
				int ic = 0;
				// Clears profil for every user that follows the given profile id. The changed row
				// count goes to ic and is not used, and no roles change.
				activeconn.NewUpdateCommand("update t11bruker set profil = '' where profil = '" + QuoteValue(s_currentDBID) + "'");
				s_ReturnMessage = activeconn.ExecuteUpdateSQL(ref ic);
				if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
			}
			catch(DatabaseException db)
			{
				s_ReturnMessage = db.DatabaseMessage;
			}
			catch(Exception e)
			{
				s_ReturnMessage = e.Message;
			}
			return s_ReturnMessage;
		}

		/// <summary>
		/// Get associated users
		/// </summary>
		/// <param name="conn">Database connection</param>
		/// <param name="dt">Datatable</param>
		/// <param name="s_profileID">Profile id</param>
		/// <returns>OK if success</returns>
		public static string GetAssociatedUsers(DatabaseHandler conn, ref DataTable dt, string s_profileID)
		{
			// *** S01.01 ***
			// Return variable
			string s_ReturnMessage = "OK";
			try
			{
				// *** S02 ***
				// Get users 
				s_ReturnMessage = conn.GetDataTable(dt, "select objectid, brukerid from t11bruker where profil = '" + QuoteValue(s_profileID) + "'");
				if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
			}
			catch(DatabaseException db)
			{
				s_ReturnMessage = db.DatabaseMessage;
			}
			catch(Exception e)
			{
				s_ReturnMessage = e.Message;
			}
			return s_ReturnMessage;
		}

		/// <summary>
		/// Update associated users
		/// </summary>
		/// <param name="conn">Database connection</param>
		/// <param name="s_userobj">User</param>
		/// <returns>OK if success</returns>
		public static string UpdateAssociatedUsersFromObjectid(DatabaseHandler conn, string s_userobj)
		{
			// *** S01.01 ***
			// Return variable
			string s_ReturnMessage = "OK";
			try
			{
				// *** S02 ***
				// Get current profile
				DataTable dt = new DataTable();
				cUser cuser;
				string s_profileid = "";
				// s_userobj is the objectid of the profile row and goes into the SQL unquoted. Its
				// brukerid is the profile id that users carry in profil.
				s_ReturnMessage = conn.GetText("select brukerid from t11bruker where objectid = " + s_userobj, ref s_profileid);
				if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);

				// *** S03 ***
				// Get all users for this profile and update privileges
				if(s_profileid != "NOTVALID")
				{
					// Only the text NOTVALID skips the update. Any other id, an empty one
					// included, goes on to the user search.
					s_ReturnMessage = GetAssociatedUsers(conn, ref dt, s_profileid);
					if(s_ReturnMessage != "OK") throw new DatabaseException(s_ReturnMessage);
					foreach(DataRow dr in dt.Rows)
					{
						// Each user gets its own cUser on conn: load it, copy the profile
						// including brukerrolle, save, then apply role changes against the values
						// GetData loaded. A failed Save stops the loop. A failed UpdatePrivileges
						// only sets the return text, which the next user's Save overwrites.
						cuser = new cUser(conn);
						cuser.GetData(FDVLib.cFunctions.ObjectIdToString(dr["objectid"]));
						cuser.AssUserWithProfile(s_profileid,true);
						s_ReturnMessage = cuser.Save();
						if(s_ReturnMessage == "OK")
						{
							s_ReturnMessage = cuser.UpdatePrivileges(false);
						}
						else
						{
							break;
						}
					}
				}
			}
			catch(DatabaseException db)
			{
				s_ReturnMessage = db.DatabaseMessage;
			}
			catch(Exception e)
			{
				s_ReturnMessage = e.Message;
			}
			return s_ReturnMessage;
		}
	}
}
