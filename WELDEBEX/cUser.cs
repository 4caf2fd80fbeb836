/*
 * Keeps one application user from the t11bruker table in step with its Oracle database account and
 * roles. An instance holds the user in ds_object. CreateDataSet builds the table layout, GetData
 * loads the row, its area-privilege tables and a snapshot in originalRow, and NewObject adds a
 * blank row. Save writes updates, deletes and inserts with parent and child tables in a fixed
 * order. UpdatePrivileges maps every privilege column to role names through SetRevokeCommando and
 * SetGrantCommand, revokes the roles of the snapshot and grants those of the current values, so
 * for an existing user it must follow GetData. Static helpers create, drop, look up and
 * re-password database accounts through QuoteIdentifier, and UpdateAssociatedUsersFromObjectid
 * pushes a profile onto its users by chaining GetData, AssUserWithProfile, Save and
 * UpdatePrivileges.
 */
using System;
using System.Collections;
using System.Data;
using JTDBConn;
using JTUserMessage;
using System.Windows.Forms;
using JTLib;
using NordeNia;

namespace WELDEBEX
{
	/// <summary>
	/// User account, profile and database privilege handling.
	/// </summary>
	public class cUser : cObject
	{
		/// <summary>
		/// Builds a SELECT over every column named in sel_t11bruker; the constant's trailing space
		/// is what keeps its last column, dbuserid, apart from the appended from keyword.
		/// </summary>
		public static string Select_t11bruker
		{
			get
			{
				return @"select " + sel_t11bruker + "from t11bruker";
			}
		}

		/// <summary>
		/// Column list for Select_t11bruker; it starts and ends with a space because it is
		/// concatenated directly between select and from. It names the same 61 columns, in the same
		/// order, as the insert statement and the DataTable built in t11bruker_DataSet.
		/// </summary>
		public const string sel_t11bruker = 
			@" brukerid, navn, passord, stilling, avdeling, telefon, status, telefax, epost, rol_sup, rol_kod, rol_inns, utstyr, " + 
			@"lager, jobspes, jobordre, feilrapp, palegg, budsjett, avtale, laas, dokument, korrespond, okonomi, rol_rut, rcm, type, profil, avvik, support, " + 
			@"prosjekt, timereg, miljo, bestilling, media, createjob_priv, planjob_priv, closejob_priv, movejob_priv, permitstart_priv, permitend_priv, sprak, " + 
			@"osauthent, dok_sjekkut_sti,objectid, userimage, brukerrolle, maledata, jtcolors, panelsetup, arkiv, prk," +
            @"eba, utleie, cad, energi, nokkelreg, renhold, tilstandsreg, vedlikehold, dbuserid ";

		/// <summary>
		/// Row most recently created by NewObject; once added it belongs to dtuser, the same table
		/// ds_object holds as t11bruker.
		/// </summary>
		private System.Data.DataRow	userrow;
		/// <summary>
		/// The t11bruker table of ds_object, cached by CreateDataSet so NewObject can create rows
		/// from it.
		/// </summary>
		private System.Data.DataTable  dtuser;
		/// <summary>
		/// Detached copy of the user's values as loaded by GetData or as last applied by
		/// UpdatePrivileges; UpdatePrivileges reads it by column index to decide which roles to
		/// revoke, so it is null until GetData has run.
		/// </summary>
		private System.Data.DataRow originalRow = null;
		/// <summary>
		/// Role names to GRANT, filled by SetGrantCommand and consumed by RunGrantCommandos;
		/// cleared at the start of every UpdatePrivileges call.
		/// </summary>
		private ArrayList a_grants;
		/// <summary>
		/// Role names to REVOKE, filled by SetRevokeCommando from the snapshot values and consumed
		/// by RunRevokeCommandos.
		/// </summary>
		private ArrayList a_revokes;

		/// <summary>
		/// The connection is stored before CreateDataSet runs because CreateDataSet builds its
		/// cRelTables helper from activeconn.
		/// </summary>
		public cUser( cDBConn conn ) : base()
		{
			activeconn = conn;

			CreateDataSet();

			a_grants = new ArrayList();
			a_revokes = new ArrayList();
		}

		/// <summary>
		/// Prepares a parameterised delete of one t11bruker row keyed by objectid, registering the
		/// key with NewParameterOld; any exception while preparing it is swallowed.
		/// </summary>
		private void Set_t11bruker_DeleteCommand() 
		{
			try 
			{
				string s_sqlstr;
				
				s_sqlstr = "delete from t11bruker where objectid = ?";
				
				activeconn.NewDeleteCommand(s_sqlstr);
				activeconn.NewParameterOld("Delete", "objectid", "int", 0);
			}
			catch (Exception) {;}
		}

		/// <summary>
		/// Prepares the insert of one t11bruker row. The statement uses unnamed ? markers, and the
		/// parameters below are registered in the same order as its column list, each with its
		/// database type and size.
		/// </summary>
		private void Set_t11bruker_InsertCommand() 
		{
			try 
			{
				string s_sqlstr;
				
				s_sqlstr = "insert into t11bruker " +
					"(brukerid, navn, passord, stilling, avdeling, telefon, " +
					"status, telefax, epost, rol_sup, rol_kod, rol_inns, utstyr, lager, jobspes, jobordre, " +
					"feilrapp, palegg, budsjett, avtale, laas, dokument, korrespond, okonomi, rol_rut, rcm, " +
					"type, profil, avvik, support, prosjekt, timereg, miljo, bestilling, media, createjob_priv, " +
					"planjob_priv, closejob_priv, movejob_priv, permitstart_priv, permitend_priv, sprak, osauthent, dok_sjekkut_sti, " +
					"objectid, userimage, brukerrolle, maledata, jtcolors, panelsetup, arkiv, prk, eba, utleie, cad, energi, nokkelreg, renhold, tilstandsreg, vedlikehold, dbuserid) " +
					"values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?,?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

				activeconn.NewInsertCommand(s_sqlstr);
				// Each varchar2 parameter carries its length, and the int parameters pass 0 as
				// their size.
				activeconn.NewParameter("Insert", "brukerid", "varchar2", 10);
				activeconn.NewParameter("Insert", "navn", "varchar2", 255);
				activeconn.NewParameter("Insert", "passord", "varchar2", 10);
				activeconn.NewParameter("Insert", "stilling", "varchar2", 255);
				activeconn.NewParameter("Insert", "avdeling", "varchar2", 255);
				activeconn.NewParameter("Insert", "telefon", "varchar2", 255);
				activeconn.NewParameter("Insert", "status", "varchar2", 1);
				activeconn.NewParameter("Insert", "telefax", "varchar2", 255);
				activeconn.NewParameter("Insert", "epost", "varchar2", 255);
				activeconn.NewParameter("Insert", "rol_sup", "varchar2", 1);
				activeconn.NewParameter("Insert", "rol_kod", "varchar2", 1);
				activeconn.NewParameter("Insert", "rol_inns", "varchar2", 1);
				activeconn.NewParameter("Insert", "utstyr", "varchar2", 5);
				activeconn.NewParameter("Insert", "lager", "varchar2", 5);
				activeconn.NewParameter("Insert", "jobspes", "varchar2", 5);
				activeconn.NewParameter("Insert", "jobordre", "varchar2", 5);
				activeconn.NewParameter("Insert", "feilrapp", "varchar2", 5);
				activeconn.NewParameter("Insert", "palegg", "varchar2", 5);
				activeconn.NewParameter("Insert", "budsjett", "varchar2", 5);
				activeconn.NewParameter("Insert", "avtale", "varchar2", 5);
				activeconn.NewParameter("Insert", "laas", "varchar2", 5);
				activeconn.NewParameter("Insert", "dokument", "varchar2", 5);
				activeconn.NewParameter("Insert", "korrespond", "varchar2", 5);
				activeconn.NewParameter("Insert", "okonomi", "varchar2", 5);
				activeconn.NewParameter("Insert", "rol_rut", "varchar2", 1);
				activeconn.NewParameter("Insert", "rcm", "varchar2", 5);
				activeconn.NewParameter("Insert", "type", "varchar2", 1);
				activeconn.NewParameter("Insert", "profil", "varchar2", 10);
				activeconn.NewParameter("Insert", "avvik", "varchar2", 5);
				activeconn.NewParameter("Insert", "support", "varchar2", 5);
				activeconn.NewParameter("Insert", "prosjekt", "varchar2", 5);
				activeconn.NewParameter("Insert", "timereg", "varchar2", 5);
				activeconn.NewParameter("Insert", "miljo", "varchar2", 5);
				activeconn.NewParameter("Insert", "bestilling", "varchar2", 5);
				activeconn.NewParameter("Insert", "media", "varchar2", 5);
				activeconn.NewParameter("Insert", "createjob_priv", "varchar2", 1);
				activeconn.NewParameter("Insert", "planjob_priv", "varchar2", 1);
				activeconn.NewParameter("Insert", "closejob_priv", "varchar2", 1);
				activeconn.NewParameter("Insert", "movejob_priv", "varchar2", 1);
				activeconn.NewParameter("Insert", "permitstart_priv", "varchar2", 1);
				activeconn.NewParameter("Insert", "permitend_priv", "varchar2", 1);
				activeconn.NewParameter("Insert", "sprak", "varchar2", 30);
				activeconn.NewParameter("Insert", "osauthent", "varchar2", 1);
				activeconn.NewParameter("Insert", "dok_sjekkut_sti", "varchar2", 500);
				// objectid and userimage are the only int parameters, matching the two Int32
				// columns of the DataTable layout.
				activeconn.NewParameter("Insert", "objectid", "int", 0);
				activeconn.NewParameter("Insert", "userimage", "int", 0);
				activeconn.NewParameter("Insert", "brukerrolle", "varchar2", 10);
				activeconn.NewParameter("Insert", "maledata", "varchar2", 5);
				activeconn.NewParameter("Insert", "jtcolors", "varchar2", 50);
				activeconn.NewParameter("Insert", "panelsetup", "varchar2", 30);
				activeconn.NewParameter("Insert", "arkiv", "varchar2", 5);
				activeconn.NewParameter("Insert", "prk", "varchar2", 5);
				activeconn.NewParameter("Insert", "eba", "varchar2", 5);
				activeconn.NewParameter("Insert", "utleie", "varchar2", 5);
				activeconn.NewParameter("Insert", "cad", "varchar2", 5);
				activeconn.NewParameter("Insert", "energi", "varchar2", 5);
				activeconn.NewParameter("Insert", "nokkelreg", "varchar2", 5);
				activeconn.NewParameter("Insert", "renhold", "varchar2", 5);
				activeconn.NewParameter("Insert", "tilstandsreg", "varchar2", 5);
				activeconn.NewParameter("Insert", "vedlikehold", "varchar2", 5);
				activeconn.NewParameter("Insert", "dbuserid", "varchar2", 30);
			}
			catch (Exception) {;}
		}

		/// <summary>
		/// Prepares the update of one t11bruker row. objectid occurs twice in the statement: once
		/// in the SET list and once as the key in the WHERE clause.
		/// </summary>
		private void Set_t11bruker_UpdateCommand() 
		{
			try 
			{
				string s_sqlstr;
				
				s_sqlstr = "Update t11bruker set brukerid = ?, navn = ?, passord = ?, " +
					"stilling = ?, avdeling = ?, telefon = ?, status = ?, telefax = ?, epost = ?, rol_sup = ?, " +
					"rol_kod = ?, rol_inns = ?, utstyr = ?, lager = ?, jobspes = ?, jobordre = ?, feilrapp = ?, " +
					"palegg = ?, budsjett = ?, avtale = ?, laas = ?, dokument = ?, korrespond = ?, okonomi = ?, " +
					"rol_rut = ?, rcm = ?, type = ?, profil = ?, avvik = ?, support = ?, prosjekt = ?, timereg = ?, " +
					"miljo = ?, bestilling = ?, media = ?, createjob_priv = ?, planjob_priv = ?, closejob_priv = ?, " +
					"movejob_priv = ?, permitstart_priv = ?, permitend_priv = ?, sprak = ?, osauthent = ?, " +
					"dok_sjekkut_sti = ?, objectid = ?, userimage = ?, brukerrolle = ?, maledata = ?, jtcolors = ?, arkiv = ?, prk = ?, " +
                    "eba = ?, utleie = ?, cad = ?, energi = ?, nokkelreg = ?, renhold = ?, tilstandsreg = ?, vedlikehold = ?, dbuserid = ?, panelsetup = ? " + 
					"where objectid = ?";

				activeconn.NewUpdateCommand(s_sqlstr);
				activeconn.NewParameter("Update", "brukerid", "varchar2", 10);
				activeconn.NewParameter("Update", "navn", "varchar2", 255);
				activeconn.NewParameter("Update", "passord", "varchar2", 10);
				activeconn.NewParameter("Update", "stilling", "varchar2", 255);
				activeconn.NewParameter("Update", "avdeling", "varchar2", 255);
				activeconn.NewParameter("Update", "telefon", "varchar2", 255);
				activeconn.NewParameter("Update", "status", "varchar2", 1);
				activeconn.NewParameter("Update", "telefax", "varchar2", 255);
				activeconn.NewParameter("Update", "epost", "varchar2", 255);
				activeconn.NewParameter("Update", "rol_sup", "varchar2", 1);
				activeconn.NewParameter("Update", "rol_kod", "varchar2", 1);
				activeconn.NewParameter("Update", "rol_inns", "varchar2", 1);
				activeconn.NewParameter("Update", "utstyr", "varchar2", 5);
				activeconn.NewParameter("Update", "lager", "varchar2", 5);
				activeconn.NewParameter("Update", "jobspes", "varchar2", 5);
				activeconn.NewParameter("Update", "jobordre", "varchar2", 5);
				activeconn.NewParameter("Update", "feilrapp", "varchar2", 5);
				activeconn.NewParameter("Update", "palegg", "varchar2", 5);
				activeconn.NewParameter("Update", "budsjett", "varchar2", 5);
				activeconn.NewParameter("Update", "avtale", "varchar2", 5);
				activeconn.NewParameter("Update", "laas", "varchar2", 5);
				activeconn.NewParameter("Update", "dokument", "varchar2", 5);
				activeconn.NewParameter("Update", "korrespond", "varchar2", 5);
				activeconn.NewParameter("Update", "okonomi", "varchar2", 5);
				activeconn.NewParameter("Update", "rol_rut", "varchar2", 1);
				activeconn.NewParameter("Update", "rcm", "varchar2", 5);
				activeconn.NewParameter("Update", "type", "varchar2", 1);
				activeconn.NewParameter("Update", "profil", "varchar2", 10);
				activeconn.NewParameter("Update", "avvik", "varchar2", 5);
				activeconn.NewParameter("Update", "support", "varchar2", 5);
				activeconn.NewParameter("Update", "prosjekt", "varchar2", 5);
				activeconn.NewParameter("Update", "timereg", "varchar2", 5);
				activeconn.NewParameter("Update", "miljo", "varchar2", 5);
				activeconn.NewParameter("Update", "bestilling", "varchar2", 5);
				activeconn.NewParameter("Update", "media", "varchar2", 5);
				activeconn.NewParameter("Update", "createjob_priv", "varchar2", 1);
				activeconn.NewParameter("Update", "planjob_priv", "varchar2", 1);
				activeconn.NewParameter("Update", "closejob_priv", "varchar2", 1);
				activeconn.NewParameter("Update", "movejob_priv", "varchar2", 1);
				activeconn.NewParameter("Update", "permitstart_priv", "varchar2", 1);
				activeconn.NewParameter("Update", "permitend_priv", "varchar2", 1);
				activeconn.NewParameter("Update", "sprak", "varchar2", 30);
				activeconn.NewParameter("Update", "osauthent", "varchar2", 1);
				activeconn.NewParameter("Update", "dok_sjekkut_sti", "varchar2", 500);
				// objectid in the SET list is registered with NewParameterNew, while every other
				// SET value uses NewParameter.
				activeconn.NewParameterNew("Update", "objectid", "int", 0);
				activeconn.NewParameter("Update", "userimage", "int", 0);
				activeconn.NewParameter("Update", "brukerrolle", "varchar2", 10);
				activeconn.NewParameter("Update", "maledata", "varchar2", 5);
				activeconn.NewParameter("Update", "jtcolors", "varchar2", 50);
				activeconn.NewParameter("Update", "arkiv", "varchar2", 5);
				activeconn.NewParameter("Update", "prk", "varchar2", 5);
				activeconn.NewParameter("Update", "panelsetup", "varchar2", 30);
				activeconn.NewParameter("Update", "eba", "varchar2", 5);
				activeconn.NewParameter("Update", "utleie", "varchar2", 5);
				activeconn.NewParameter("Update", "cad", "varchar2", 5);
				activeconn.NewParameter("Update", "energi", "varchar2", 5);
				activeconn.NewParameter("Update", "nokkelreg", "varchar2", 5);
				activeconn.NewParameter("Update", "renhold", "varchar2", 5);
				activeconn.NewParameter("Update", "tilstandsreg", "varchar2", 5);
				activeconn.NewParameter("Update", "vedlikehold", "varchar2", 5);
				activeconn.NewParameter("Update", "dbuserid", "varchar2", 30);
				// The WHERE key is registered last with NewParameterOld, since where objectid = ?
				// is the final marker in the statement.
				activeconn.NewParameterOld("Update", "objectid", "int", 0);
			}
			catch (Exception) {;}
		}

		/// <summary>
		/// Create DataSet for one table
		/// </summary>
		/// <param name="ds_object">main DataSet</param>
		/// <param name="s_tablename">tablename</param>
		private void t11bruker_DataSet( ref DataSet ds_object, string s_tablename ) 
		{
			// Builds a standalone DataTable named s_tablename with the columns of sel_t11bruker,
			// objectid and userimage as Int32 and every other column as string, then adds it to
			// the given DataSet. No primary key is set here, unlike the t11bruker table in
			// CreateDataSet.
			try 
			{
				System.Data.DataTable thisTable = 
					new System.Data.DataTable( s_tablename );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "brukerid", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "navn", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "passord", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "stilling", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "avdeling", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "telefon", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "status", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "telefax", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "epost", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "rol_sup", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "rol_kod", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "rol_inns", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "utstyr", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "lager", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "jobspes", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "jobordre", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "feilrapp", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "palegg", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "budsjett", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "avtale", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "laas", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "dokument", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "korrespond", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "okonomi", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "rol_rut", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "rcm", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "type", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "profil", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "avvik", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "support", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "prosjekt", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "timereg", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "miljo", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "bestilling", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "media", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "createjob_priv", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "planjob_priv", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "closejob_priv", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "movejob_priv", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "permitstart_priv", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "permitend_priv", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "sprak", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "osauthent", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "dok_sjekkut_sti", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "objectid", typeof(System.Int32) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "userimage", typeof(System.Int32) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "brukerrolle", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "maledata", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "jtcolors", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "panelsetup", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "arkiv", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "prk", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "eba", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "utleie", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "cad", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "energi", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "nokkelreg", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "renhold", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "tilstandsreg", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "vedlikehold", typeof(string) ) );
				thisTable.Columns.Add
					( new System.Data.DataColumn( "dbuserid", typeof(string) ) );

				// DataSet.Tables.Add throws when a table with that name already exists; the empty
				// catch swallows this, so the DataSet keeps the table it already had.
				ds_object.Tables.Add( thisTable );
			} 
			catch ( Exception ) {;}
		}

		#region overrides -----------------------------------------------------------
		/// <summary>
		/// Builds the empty layout of ds_object: the user table keyed on brukerid, the five area
		/// tables from cRelTables, isy_bruker_rettigheter, and the role tables isy_roller and
		/// isy_roller_tabeller joined by a relation.
		/// </summary>
		protected override void CreateDataSet() 
		{
			try 
			{
				ds_object = new DataSet();

				// HelpClasses.CreateDataTable supplies the column layout. The brukerid primary key
				// allows one row per user id, so a second unsaved NEWUSER row from NewObject would
				// be rejected.
				ds_object.Tables.Add(HelpClasses.CreateDataTable("t11bruker"));
				DataTable parent = ds_object.Tables["t11bruker"];
				DataColumn[] a_parent = new DataColumn[1];
				a_parent[0] = ds_object.Tables["t11bruker"].Columns["brukerid"];
				parent.PrimaryKey = a_parent;

				// dtuser refers to the same table object, not a copy, so rows NewObject adds
				// through it appear in ds_object.
				if (ds_object != null)
					dtuser = ds_object.Tables["t11bruker"];

				// oRelTables created here is the helper GetData later uses for area privileges;
				// the three t122bruk_o tables share one layout under different names.
				oRelTables = new cRelTables(activeconn);
				oRelTables.t122bruk_o_DataSet(ref ds_object, "t122bruk_o");
				oRelTables.t122bruk_o_DataSet(ref ds_object, "t122bruk_o_adm");
				oRelTables.t122bruk_o_DataSet(ref ds_object, "t122bruk_o_bok");
				oRelTables.t122bruk_a_DataSet(ref ds_object, "t122bruk_a");
				oRelTables.t122bruk_r_DataSet(ref ds_object, "t122bruk_r");

				ds_object.Tables.Add(HelpClasses.CreateDataTable("isy_bruker_rettigheter"));

				ds_object.Tables.Add(HelpClasses.CreateDataTable("isy_roller"));
				// parent_roles does not come from the database; GetRolePrivs fills it with the
				// semicolon-joined chain of roles that lead to each role.
				ds_object.Tables["isy_roller"].Columns.Add(new System.Data.DataColumn( "parent_roles", typeof(string) ));
				DataTable isy_roller = ds_object.Tables["isy_roller"];
				DataColumn[] a_isy_roller = new DataColumn[1];
				// Keying on rolle_navn also makes the table reject a second row for the same role.
				a_isy_roller[0] = ds_object.Tables["isy_roller"].Columns["rolle_navn"];
				isy_roller.PrimaryKey = a_isy_roller;

				ds_object.Tables.Add(HelpClasses.CreateDataTable("isy_roller_tabeller"));
				DataTable isy_roller_tabeller = ds_object.Tables["isy_roller_tabeller"];
				// Composite key of role, table and privilege, so each grant is held once per role
				// and an identical second row would violate it.
				DataColumn[] a_isy_roller_tabeller = new DataColumn[3];
				a_isy_roller_tabeller[0] = ds_object.Tables["isy_roller_tabeller"].Columns["rolle_navn"];
				a_isy_roller_tabeller[1] = ds_object.Tables["isy_roller_tabeller"].Columns["tabell_navn"];
				a_isy_roller_tabeller[2] = ds_object.Tables["isy_roller_tabeller"].Columns["rettighet"];
				isy_roller_tabeller.PrimaryKey = a_isy_roller_tabeller;

				// The relation links each privilege row to its role by rolle_navn. As
				// DataRelationCollection.Add does by default, it also adds a foreign-key
				// constraint, so a privilege row needs its role in isy_roller first, and
				// GetRolePrivs adds the role before loading its privileges.
				ds_object.Relations.Add("TABELLERFORROLLER", ds_object.Tables["isy_roller"].Columns["rolle_navn"], 
					ds_object.Tables["isy_roller_tabeller"].Columns["rolle_navn"]);
			}
			catch ( Exception) 
			{
				// On any failure the whole DataSet is discarded, so later calls that use ds_object
				// meet a null reference instead of a half-built layout.
				ds_object = null;
			}
		}

		/// <summary>
		/// find all roles, get privileges and store in isy_roller_tabeller
		/// </summary>
		/// <param name="drrole">recursive call feeds new rolename</param>
		/// <param name="s_parentrole">role</param>
		public void GetRolePrivs(DataRow drrole, string s_parentrole)
		{
			// Walks the role graph depth first from drrole. Each role not yet in isy_roller is
			// added with its parent chain. Its table privileges on the schema owner's objects are
			// read from dba_tab_privs into isy_roller_tabeller. The roles granted to it are then
			// read from dba_role_privs and visited in turn.
			string SQLResult = "OK";
			try
			{
				// The existence check processes each role once. This ends the recursion when roles
				// are granted to each other in a cycle or reached through two paths, and the first
				// path found decides parent_roles.
				if (ds_object.Tables["isy_roller"].Select("rolle_navn = '" + drrole["rolle_navn"].ToString() + "'").Length == 0)
				{
					DataRow newroles = ds_object.Tables["isy_roller"].NewRow();
					newroles["rolle_navn"] = drrole["rolle_navn"];
					newroles["beskrivelse"] = drrole["beskrivelse"];
					// s_parentrole must not be null because .Length is read; a top-level call
					// passes an empty string and leaves parent_roles as DBNull.
					if (s_parentrole.Length > 0)
						newroles["parent_roles"] = s_parentrole;
					ds_object.Tables["isy_roller"].Rows.Add(newroles);

					// Runs on the shared cActiveConn.ActiveConn, not this instance's activeconn.
					// The role name is selected as a literal column so every loaded row carries
					// the rolle_navn that the key and relation need. Only objects owned by the
					// upper-cased cStartData.DBOwner are read.
					SQLResult = cActiveConn.ActiveConn.GetDataSet(ref ds_object, "isy_roller_tabeller",
						"select '" + drrole["rolle_navn"].ToString() + "' as rolle_navn, table_name as tabell_navn, privilege as rettighet from dba_tab_privs where " +
						"owner = '" + cStartData.DBOwner.ToUpper() + "' and grantee = '" + drrole["rolle_navn"].ToString() + "'");
					// A non-OK result skips the rest of this role, including its child roles,
					// through the cDBException catch below.
					if (SQLResult != "OK") throw new cDBException(SQLResult);

					DataTable dtadding = new DataTable();
					// Child roles get their beskrivelse from the isy_roller database table through
					// the left join; a role missing there arrives with a null description.
					SQLResult = cActiveConn.ActiveConn.GetDataTable(ref dtadding, "select d.granted_role as rolle_navn, r.beskrivelse from dba_role_privs d " +
						"left outer join isy_roller r on d.granted_role = r.rolle_navn where d.grantee = '" + drrole["rolle_navn"].ToString() + "'");
					if (SQLResult != "OK") throw new cDBException(SQLResult);

					// Example: GetRolePrivs(A, "") stores A with no parent_roles. A's child B is
					// called with "A" and stores it. B's child C is called with "B;A", so the
					// nearest parent comes first.
					if (s_parentrole.Length > 0)
						s_parentrole = drrole["rolle_navn"].ToString() + ";" + s_parentrole;
					else
						s_parentrole = drrole["rolle_navn"].ToString();

					foreach (DataRow dr in dtadding.Rows)
					{
						GetRolePrivs(dr, s_parentrole);
					}
				}
			}
			catch (cDBException e)
			{
				// Only cDBException is caught. A database error is shown and ends just this call,
				// so the caller's foreach goes on with the next sibling role. Any other exception
				// propagates.
				cUserMessage.ShowMessage(e.JTMessage);
			}

			return;
		}

		/// <summary>
		/// Loads one user by objectid: the t11bruker row, a snapshot of it, the area privileges
		/// through oRelTables and the isy_bruker_rettigheter rows. s_nodecode is appended to the
		/// SQL as it stands, so it must be a numeric objectid. Errors are shown to the user, not
		/// returned.
		/// </summary>
		public override void GetData( string s_nodecode ) 
		{
			string sqlresult = "OK";
			
			try 
			{
				// Select correct data from database...
				sqlresult = activeconn.GetDataSet(ref ds_object, "t11bruker",
					"select * from t11bruker where objectid = " + s_nodecode);
				if (sqlresult != "OK")
					throw new cDBException(sqlresult);
				// Store original record for later use
				originalRow = ds_object.Tables["t11bruker"].NewRow();
				// originalRow is a detached row of the same table, so its ItemArray positions
				// match the live row. If no row matched, Rows[0] throws, the general catch shows
				// the message, and originalRow stays the blank row just created.
				originalRow.ItemArray = ds_object.Tables["t11bruker"].Rows[0].ItemArray;

				// Get privileges for all areas
				string brukerid = "";
				// brukerid is read again by objectid because the area privileges and rights rows
				// are keyed by user id.
				sqlresult = activeconn.GetText("select brukerid from t11bruker where objectid = " + s_nodecode, ref brukerid);
				if (sqlresult != "OK")
					throw new cDBException(sqlresult);
				// GetAreaPrivileges fills the area tables of ds_object for this brukerid; these
				// are the tables Save writes and AssUserWithProfile replaces.
				sqlresult = oRelTables.GetAreaPrivileges(ref ds_object, brukerid);
				if (sqlresult != "OK")
					throw new cDBException(sqlresult);

				// Rows with brukerid '%' are included only for the schema owner. For example, with
				// DBOwner jt and brukerid JT the second condition reads 'JT' = 'JT' and is true;
				// for any other user it is false.
				sqlresult = cActiveConn.ActiveConn.GetDataSet(ref ds_object, "isy_bruker_rettigheter", "select * from isy_bruker_rettigheter " +
					"where brukerid = '" + brukerid + "' or (brukerid = '%' and " +
					"'" + brukerid + "' = '" + cStartData.DBOwner.ToUpper() + "')"
					);
				if (sqlresult != "OK")
					throw new cDBException(sqlresult);

			}
			catch (cDBException d) 
			{
				// The caller gets no status back, so a failed load looks the same as a successful
				// one from outside.
				cUserMessage.ShowMessage(d.JTMessage);
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}


		/// <summary>
		/// Get user profile data from database. Used internally
		/// </summary>
		/// <param name="conn">Database connection</param>
		/// <param name="s_brukerid">user id to check for</param>
		/// <returns>1. The user row, 2. all areas</returns>
		private static DataSet GetProfileData(cDBConn conn, string s_brukerid)
		{
			// Builds a fresh DataSet holding the profile's t11bruker row and, through a new
			// cRelTables, its area-privilege tables. Errors are shown and the possibly incomplete
			// DataSet is still returned, so callers meet missing rows rather than an error code.
			string s_sqlResult = "OK";

			DataSet dsProfile = new DataSet();

			try
			{
				// Single quotes are doubled so the id stays one SQL string literal. A null id
				// yields brukerid = '', which Oracle treats as NULL and matches no row.
				s_sqlResult = conn.GetDataSet(ref dsProfile, "t11bruker",
					"select * from t11bruker where brukerid = '" + (s_brukerid == null ? null : s_brukerid.Replace("'", "''")) + "'");
				if (s_sqlResult != "OK")
					throw new cDBException(s_sqlResult);

				// Get the area privileges for this user
				cRelTables oUserTblRel = new cRelTables(conn);
				s_sqlResult = oUserTblRel.GetAreaPrivileges(ref dsProfile, s_brukerid);
				if (s_sqlResult != "OK")
					throw new cDBException(s_sqlResult);
			}
			catch (cDBException d)
			{
				cUserMessage.ShowMessage(d.JTMessage);
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}

			return dsProfile;
		}


		/// <summary>
		/// Create new object
		/// </summary>
		/// <param name="call_node"></param>
		public override void NewObject(string sParent, string scat, cNodeType call_node) 
		{
			// Adds a new unsaved user row with a fresh objectid and default values; nothing
			// reaches the database until Save inserts it.
			int objectid = 0;
			string result = "OK";

			try
			{
				// The id is fetched before the row is made, so a failure here leaves no row added.
				result = activeconn.NextObjectId(ref objectid);
				if (result != "OK")
					throw new cDBException(result);

				userrow = dtuser.NewRow();

				userrow["objectid"] = objectid;
				// NEWUSER is a placeholder id. Because brukerid is the primary key, a second
				// NewObject on the same instance before the id is changed fails on Rows.Add, and
				// the general catch reports it.
				userrow["brukerid"] = "NEWUSER";
				// scat "P" gives type P; any other value, null included, gives B.
				if (scat == "P") 
					userrow["type"] = "P";
				else
					userrow["type"] = "B";
				// Ingen matches none of the levels SetGrantCommand maps to roles, so these area
				// columns start with no roles.
				userrow["utstyr"] = "Ingen";
				userrow["lager"] = "Ingen";
				userrow["jobspes"] = "Ingen";
				userrow["jobordre"] = "Ingen";
				userrow["feilrapp"] = "Ingen";
				userrow["palegg"] = "Ingen";
				userrow["budsjett"] = "Ingen";
				userrow["avtale"] = "Ingen";
				userrow["laas"] = "Ingen";
				userrow["dokument"] = "Ingen";
				userrow["korrespond"] = "Ingen";
				userrow["okonomi"] = "Ingen";
				userrow["rcm"] = "Ingen";
				userrow["avvik"] = "Ingen";
				userrow["support"] = "Ingen";
				userrow["prosjekt"] = "Ingen";
				userrow["miljo"] = "Ingen";
 				userrow["bestilling"] = "Ingen";
    			userrow["media"] = "Ingen";
				userrow["maledata"] = "Ingen";
				userrow["arkiv"] = "Ingen";
				userrow["panelsetup"] = "ShowTreeList";
				// Save overwrites jtcolors and panelsetup for Added rows, so these two values last
				// only until the row is inserted.
				userrow["jtcolors"] = cStartData.DefaultSkinName;

				ds_object.Tables["t11bruker"].Rows.Add(userrow);

				// sobjectid holds the new id as text, the same value stored in the row's objectid.
				sobjectid = Convert.ToString( objectid );
			}
			catch (cDBException e)
			{
				cUserMessage.ShowMessage(e.JTMessage);
			}
			catch (Exception e)
			{
				cUserMessage.ExceptionHandling(e);
			}
			finally 
			{
				;
			}
		}


		/// <summary>
		/// Save data to database
		/// </summary>
		/// <returns>OK|Message</returns>
		public override string Save() 
		{
			// Writes ds_object in three passes, each entered only when some table holds rows in
			// that state. Updates write t11bruker and then its area tables. Deletes remove child
			// rows before t11bruker. Inserts write t11bruker before its area rows. The first
			// non-OK result jumps to the catch, so later steps are not attempted and its message
			// is returned instead of OK.
			string sqlresult = "OK";

			try 
			{
				// Local variables
				int			i;


				DataTable	tblUpdate = ds_object.Tables["t11bruker"];
				// A new cRelTables is created on every save, replacing the one CreateDataSet made.
				oRelTables = new cRelTables(activeconn);

				// HasChanges looks at every table in the DataSet, so a change made only to an area
				// table still enters this block and re-runs the t11bruker update.
				if ( ds_object.HasChanges( DataRowState.Modified ) ) 	
				{ // update
					for ( i = 0; i < tblUpdate.Rows.Count; i++ ) 
					{
						System.Data.DataRow	rowToSave = tblUpdate.Rows[i];
						// Ends any edit still open on rows already marked Modified, so their
						// proposed values are the ones written.
						if ( rowToSave.RowState == DataRowState.Modified )
							rowToSave.EndEdit();
					}
					sqlresult = HelpClasses.UpdateTable(ds_object, "t11bruker");
					if (sqlresult != "OK")
						throw new cDBException(sqlresult);

					// Save areas
					sqlresult = oRelTables.Save_t122bruk_o_update(ref ds_object, "t122bruk_o");
					if (sqlresult != "OK")
						throw new cDBException(sqlresult);
					sqlresult = oRelTables.Save_t122bruk_o_update(ref ds_object, "t122bruk_o_adm");
					if (sqlresult != "OK")
						throw new cDBException(sqlresult);
					sqlresult = oRelTables.Save_t122bruk_o_update(ref ds_object, "t122bruk_o_bok");
					if (sqlresult != "OK")
						throw new cDBException(sqlresult);
					sqlresult = oRelTables.Save_t122bruk_a_update(ref ds_object);
					if (sqlresult != "OK")
						throw new cDBException(sqlresult);
					// The isy_bruker_rettigheter results here and in the delete and insert passes
					// are not checked, so a failure there does not change the returned status.
					HelpClasses.UpdateTable(ds_object,"isy_bruker_rettigheter");
					
				}

				// Deletes run in this order: rights, the three t122bruk_o tables, t122bruk_a, then
				// the user row.
				if ( ds_object.HasChanges( DataRowState.Deleted  ) ) 	
				{
					HelpClasses.DeleteFromTable(ds_object,"isy_bruker_rettigheter");

					sqlresult = oRelTables.Save_t122bruk_o_delete(ref ds_object, "t122bruk_o");
					if (sqlresult != "OK")
						throw new cDBException(sqlresult);
					sqlresult = oRelTables.Save_t122bruk_o_delete(ref ds_object, "t122bruk_o_adm");
					if (sqlresult != "OK")
						throw new cDBException(sqlresult);
					sqlresult = oRelTables.Save_t122bruk_o_delete(ref ds_object, "t122bruk_o_bok");
					if (sqlresult != "OK")
						throw new cDBException(sqlresult);
					sqlresult = oRelTables.Save_t122bruk_a_delete(ref ds_object);
					if (sqlresult != "OK")
						throw new cDBException(sqlresult);
			
					// The user row goes last, after all its dependent rows have been deleted.
					sqlresult = HelpClasses.DeleteFromTable(ds_object, "t11bruker");
					if (sqlresult != "OK")
						throw new cDBException(sqlresult);
				}

				if ( ds_object.HasChanges( DataRowState.Added ) ) 	
				{ // insert
					// Besides ending open edits, this loop gives each Added row fixed start values
					// such as wstate, split sizes and norecords. These columns are not in
					// sel_t11bruker, so they must exist in the table HelpClasses.CreateDataTable
					// built, or the indexer throws and Save returns that message.
					for ( i = 0; i < tblUpdate.Rows.Count; i++ ) 
					{
						System.Data.DataRow	rowToSave = tblUpdate.Rows[i];
						if ( rowToSave.RowState == DataRowState.Modified ) 
						{
							rowToSave.EndEdit();
						}
						if ( rowToSave.RowState == DataRowState.Added ) 
						{
							rowToSave["wstate"] = "Maximized";
							rowToSave["splittree"] = "200";
							rowToSave["splitlist"] = "200";
							rowToSave["splitsearch"] = "400";
							rowToSave["panelsetup"] = "ShowTreeList";
							rowToSave["fontsize"] = "8";
                            // Replaces the skin NewObject took from cStartData.DefaultSkinName.
                            rowToSave["jtcolors"] = "Office 2010 Silver";
							rowToSave["debug"] = "N";
							rowToSave["height"] = "4500";
							rowToSave["width"] = "7500";
							rowToSave["x_pos"] = "0";
							rowToSave["y_pos"] = "0";
							rowToSave["samlemapper"] = "Y";
							rowToSave["destination"] = "PREVIEW";
							rowToSave["norecords"] = "5000";
							rowToSave["nocopies"] = "1";
						}
					}

					// The user row is inserted before its area rows.
					sqlresult = HelpClasses.InsertIntoTable(ds_object, "t11bruker");
					if (sqlresult != "OK")
						throw new cDBException(sqlresult);
			
					// Save areas
					sqlresult = oRelTables.Save_t122bruk_o_insert(ref ds_object, "t122bruk_o");
					if (sqlresult != "OK")
						throw new cDBException(sqlresult);
					sqlresult = oRelTables.Save_t122bruk_o_insert(ref ds_object, "t122bruk_o_adm");
					if (sqlresult != "OK")
						throw new cDBException(sqlresult);
					sqlresult = oRelTables.Save_t122bruk_o_insert(ref ds_object, "t122bruk_o_bok");
					if (sqlresult != "OK")
						throw new cDBException(sqlresult);
					sqlresult = oRelTables.Save_t122bruk_a_insert(ref ds_object);
					if (sqlresult != "OK")
						throw new cDBException(sqlresult);
					HelpClasses.InsertIntoTable(ds_object,"isy_bruker_rettigheter");
				}
			}
			catch (cDBException f) 
			{
				sqlresult = f.JTMessage;
			}
			catch (Exception e) 
			{
				sqlresult = e.Message;
			}
			finally 
			{
					;
			}

			return sqlresult;
			
		}

		/// <summary>
		/// Deletedata
		/// </summary>
		/// <returns>OK|ErrMessage</returns>
		public override string DeleteData() 
		{
			// Marks every row of every table in ds_object as deleted. Nothing reaches the database
			// until Save runs its delete pass, and the method returns OK whenever it completes.
			foreach(DataTable dt in ds_object.Tables) 
			{
				// Select() returns an array, so the loop does not run over the Rows collection it
				// changes. Rows still in Added state are removed outright by Delete rather than
				// marked.
				foreach(DataRow dr in dt.Select()) 
				{
					dr.Delete();
				}
			}
			return "OK";
		}
		#endregion overrides --------------------------------------------------------


		/// <summary>
		/// Insert userID
		/// </summary>
		/// <param name="s_brukerid">userID</param>
		/// <param name="ds">DataSet with userdata</param>
		/// <returns></returns>
		public static bool InsertUserID(cDBConn activeconn, string s_brukerid, ref DataSet ds )
		{
			// Sets brukerid on the single t11bruker row and returns true. A null DataSet or a row
			// count other than one gives false, and the exception from a missing table is
			// swallowed, also giving false.
			bool b_status = false;
			try 
			{
				if(ds != null)
				{
					if(ds.Tables["t11bruker"].Rows.Count == 1)
					{
						ds.Tables["t11bruker"].Rows[0]["brukerid"] = s_brukerid;
						b_status = true;
					}
				}
			}
			catch (Exception )
			{

			}

			return b_status;
		}

		/// <summary>
		/// Control of password
		/// </summary>
		/// <param name="s_passord"></param>
		/// <returns>true if ok, false if validation failed</returns>
		public static bool ValidatePassword(string s_passord)
		{
			// Rejects null, empty and whitespace-only passwords and any containing a space: abc
			// passes, while "ab c" and a lone tab fail. Inside the text only the space character
			// is tested, so a tab between letters passes. Double quotes are not checked here, but
			// QuoteIdentifier rejects them when the password is used.
			bool b_status = true;
			if(s_passord == null) 
			{
				b_status = false;
			} 
			else if(s_passord.Contains(" "))
				b_status = false;
			else if (s_passord == String.Empty) 
			{
				b_status = false;
			} 
			else if(s_passord.Trim().Length == 0) 
			{
				b_status = false;
			}

			return b_status;
		}

		/// <summary>
		/// Insert password
		/// </summary>
		/// <param name="s_passord"></param>
		/// <param name="ds"></param>
		/// <returns></returns>
		public static bool InsertPassword(cDBConn activeconn, string s_passord, ref DataSet ds )
		{
			// Same pattern as InsertUserID, for passord: true only when the DataSet holds exactly
			// one t11bruker row.
			bool b_status = false;
			try 
			{
				if(ds != null)
				{
					if(ds.Tables["t11bruker"].Rows.Count == 1)
					{
						ds.Tables["t11bruker"].Rows[0]["passord"] = s_passord;
						b_status = true;
					}
				}
			}
			catch (Exception ) {;}

			return b_status;
		}

		/// <summary>
		/// Endre passord
		/// </summary>
		/// <param name="s_newPass"></param>
		/// <param name="s_oldPass"></param>
		/// <param name="s_userID"></param>
		/// <returns></returns>
		public static string ChangePassword(cDBConn activeconn, string s_newPass, string s_oldPass, string s_userID)
		{
			// Quotes all names before BeginTransaction, so a null or quote-containing value fails
			// into the general catch before any transaction is opened, and no Rollback is called.
			// It then overwrites passord with a marker text, runs ALTER USER, commits, and
			// refreshes the cached password when the account is the logged-in one.
			string SQLResult = "OK";

			try 
			{
				int i = 0;

				string s_quotedUser = QuoteIdentifier(s_userID, true);
				string s_quotedNewPass = QuoteIdentifier(s_newPass, false);
				// An empty old password selects the plain form. A null one is not empty and
				// reaches QuoteIdentifier, which throws.
				string s_quotedOldPass = (s_oldPass == "") ? "" : QuoteIdentifier(s_oldPass, false);

				activeconn.BeginTransaction();

				// The stored password column gets a placeholder text, not the password: the database
				// checks the log-on.
				activeconn.NewUpdateCommand("update t11bruker set passord = 'notsaved' where brukerid = '" + (s_userID == null ? null : s_userID.Replace("'", "''")) + "'");
				// The affected-row count in i is not checked, so an unknown brukerid still goes on
				// to ALTER USER.
				SQLResult = activeconn.ExecuteUpdateSQL(ref i);
				if (SQLResult != "OK")
					throw new cDBException(SQLResult);

				//Change the password for the user

				i=0;
				// With an old password the statement adds REPLACE and the quoted old value for the
				// database to check. The user name is upper-cased like an unquoted name, while
				// passwords keep their case.
				if(s_oldPass == "")
					activeconn.NewNonQueryCommand("alter user " + s_quotedUser + " identified by " + s_quotedNewPass);
				else
					activeconn.NewNonQueryCommand("alter user " + s_quotedUser + " identified by " + s_quotedNewPass + " replace " + s_quotedOldPass );
				SQLResult = activeconn.ExecuteNonQuerySQL(ref i);
				if (SQLResult != "OK") 
					throw new cDBException(SQLResult);

				// After the commit, cStartData.JTPwd is replaced only when s_userID equals
				// cStartData.JTUser exactly; the comparison uses the id as passed, before
				// upper-casing.
				activeconn.Commit();
				//Update the centralized password...
				if (s_userID == cStartData.JTUser)
					cStartData.JTPwd = s_newPass;
			}
			catch (cDBException d)  
			{
				// Database errors roll back the open transaction; other exceptions return their
				// message without a rollback.
				SQLResult = d.JTMessage;
				activeconn.Rollback();				
			}
			catch (Exception e) 
			{
				SQLResult = e.Message;
			}
			finally
			{
				;
			}

			return SQLResult;
		}

		/// <summary>
		/// Quote a database user name or password for use in DDL statements
		/// </summary>
		/// <param name="s_name">name or password, plain or already in double quotes</param>
		/// <param name="b_upper">true to uppercase a plain name as the database does</param>
		/// <returns>the value enclosed in double quotes</returns>
		private static string QuoteIdentifier(string s_name, bool b_upper)
		{
			// Produces a double-quoted identifier for DDL. With b_upper set, upper-casing gives
			// the name Oracle would store for the unquoted form, while quoting keeps passwords and
			// prefixed names in their exact case. Example: abc with b_upper true gives "ABC", and
			// with false gives "abc".
			if (s_name == null)
				throw new ArgumentNullException("s_name");
			// Pass-through case: the value is wrapped in quotes and the first quote after index 0
			// is its last character, so "Abc" is returned unchanged. For "a"b" that search finds
			// index 2, not 4, so it falls to the next check and throws.
			if (s_name.Length > 1 && s_name.StartsWith("\"") && s_name.EndsWith("\"") && s_name.IndexOf('"', 1) == s_name.Length - 1)
				return s_name;
			if (s_name.Length == 0 || s_name.IndexOf('"') >= 0)
				throw new ArgumentException("Double quotes are not allowed in user names or passwords.");
			return "\"" + (b_upper ? s_name.ToUpperInvariant() : s_name) + "\"";
		}

		/// <summary>
		/// Assign user with user profile
		/// </summary>
		/// <param name="s_chosenProfile">userID</param>
		public void AssUserWithProfile(string s_chosenProfile, bool b_include_rolechange) 
		{
			// Copies a profile onto the loaded user. The privilege and layout columns of the
			// profile row go into this user's row, profil is set to the profile id, and each of
			// the five area tables is replaced by the profile's rows re-keyed to this user. There
			// is no catch here, so a missing profile row or a failed delete propagates to the
			// caller.
			string sqlresult = "OK";
			

			// Get profile
			DataSet	Profile = GetProfileData(activeconn, s_chosenProfile);

#region assign user fields
			// GetProfileData returns even after an error, so an unknown profile id surfaces here
			// as an exception from Rows[0]. ds_object must already hold the user's row, as GetData
			// or NewObject provide.
			DataRow profrow = Profile.Tables["t11bruker"].Rows[0];
			DataRow userdata = ds_object.Tables["t11bruker"].Rows[0];
			// s_chosenProfile is a brukerid, because GetProfileData looks profiles up by brukerid,
			// and that id is what profil stores.
			userdata["profil"] = s_chosenProfile;
			userdata["rol_sup"] = profrow["rol_sup"];
			userdata["rol_kod"] = profrow["rol_kod"];
			userdata["rol_inns"] = profrow["rol_inns"];
			userdata["utstyr"] = profrow["utstyr"];
			userdata["lager"] = profrow["lager"];
			userdata["jobspes"] = profrow["jobspes"];
			userdata["jobordre"] = profrow["jobordre"];
			userdata["feilrapp"] = profrow["feilrapp"];
			userdata["palegg"] = profrow["palegg"];
			userdata["budsjett"] = profrow["budsjett"];
			userdata["avtale"] = profrow["avtale"];
			userdata["laas"] = profrow["laas"];
			userdata["dokument"] = profrow["dokument"];
			userdata["korrespond"] = profrow["korrespond"];
			userdata["okonomi"] = profrow["okonomi"];
			userdata["rol_rut"] = profrow["rol_rut"];
			userdata["rcm"] = profrow["rcm"];
			userdata["avvik"] = profrow["avvik"];
			userdata["support"] = profrow["support"];
			userdata["prosjekt"] = profrow["prosjekt"];
			userdata["timereg"] = profrow["timereg"];
			userdata["miljo"] = profrow["miljo"];
			userdata["bestilling"] = profrow["bestilling"];
			userdata["media"] = profrow["media"];
			userdata["createjob_priv"] = profrow["createjob_priv"];
			userdata["planjob_priv"] = profrow["planjob_priv"];
			userdata["closejob_priv"] = profrow["closejob_priv"];
			userdata["permitstart_priv"] = profrow["permitstart_priv"];
			userdata["permitend_priv"] = profrow["permitend_priv"];
			userdata["jtcolors"] = profrow["jtcolors"];
			userdata["panelsetup"] = profrow["panelsetup"];
			userdata["maledata"] = profrow["maledata"];
			userdata["arkiv"] = profrow["arkiv"];
			userdata["movejob_priv"] = profrow["movejob_priv"];
			userdata["prk"] = profrow["prk"];
			userdata["eba"] = profrow["eba"];
			userdata["utleie"] = profrow["utleie"];
			userdata["cad"] = profrow["cad"];
			userdata["energi"] = profrow["energi"];
			userdata["nokkelreg"] = profrow["nokkelreg"];
			userdata["renhold"] = profrow["renhold"];
			userdata["tilstandsreg"] = profrow["tilstandsreg"];
			userdata["vedlikehold"] = profrow["vedlikehold"];
			// brukerrolle is copied only when b_include_rolechange is true. brukerid, navn,
			// passord, type, sprak, osauthent and dbuserid are never taken from the profile.
			if (b_include_rolechange)
				userdata["brukerrolle"] = profrow["brukerrolle"];
#endregion
			DataTable BruksomraaderProfil = Profile.Tables["t122bruk_o"];
			DataTable BruksomraaderBruker = ds_object.Tables["t122bruk_o"];
			// Marks the user's current area rows Deleted before the profile's rows are added.
			int x = 0;
			while (x < BruksomraaderBruker.Rows.Count) 
			{
				BruksomraaderBruker.Rows[x].Delete();
				x++;
			}
			cRelTables o = new cRelTables(activeconn);
			// Unlike the rest of this method, these deletions are passed straight to
			// activeconn.DeleteFromTable with the delete command prepared on the line before,
			// instead of waiting for Save.
			o.Set_t122bruk_o_DeleteCommand();
			sqlresult = activeconn.DeleteFromTable(ref BruksomraaderBruker);
			if (sqlresult != "OK")
				throw new cDBException(sqlresult);
			foreach (DataRow prfbruk in BruksomraaderProfil.Rows) 
			{
				DataRow thismodulebruk = BruksomraaderBruker.NewRow();
				// ItemArray is copied by position, so the profile table and the user table must
				// share column order. Only brukerid is then replaced, and the new rows stay Added
				// for Save's insert pass.
				thismodulebruk.ItemArray = prfbruk.ItemArray;
				thismodulebruk["brukerid"] = userdata["brukerid"];

				BruksomraaderBruker.Rows.Add(thismodulebruk);
			}
			BruksomraaderProfil = Profile.Tables["t122bruk_o_adm"];
			BruksomraaderBruker = ds_object.Tables["t122bruk_o_adm"];
			x = 0;
			while (x < BruksomraaderBruker.Rows.Count) 
			{
				BruksomraaderBruker.Rows[x].Delete();
				x++;
			}
			// Each t122bruk_o variant gets a new cRelTables and its own prepared delete command
			// before DeleteFromTable runs.
			o = new cRelTables(activeconn);
			o.Set_t122bruk_o_DeleteCommand();
			sqlresult = activeconn.DeleteFromTable(ref BruksomraaderBruker);
			if (sqlresult != "OK")
				throw new cDBException(sqlresult);
			foreach (DataRow prfbruk in BruksomraaderProfil.Rows) 
			{
				DataRow thismodulebruk = BruksomraaderBruker.NewRow();
				thismodulebruk.ItemArray = prfbruk.ItemArray;
				thismodulebruk["brukerid"] = userdata["brukerid"];

				BruksomraaderBruker.Rows.Add(thismodulebruk);
			}
			BruksomraaderProfil = Profile.Tables["t122bruk_o_bok"];
			BruksomraaderBruker = ds_object.Tables["t122bruk_o_bok"];
			x = 0;
			while (x < BruksomraaderBruker.Rows.Count) 
			{
				BruksomraaderBruker.Rows[x].Delete();
				x++;
			}
			o = new cRelTables(activeconn);
			o.Set_t122bruk_o_DeleteCommand();
			sqlresult = activeconn.DeleteFromTable(ref BruksomraaderBruker);
			if (sqlresult != "OK")
				throw new cDBException(sqlresult);
			foreach (DataRow prfbruk in BruksomraaderProfil.Rows) 
			{
				DataRow thismodulebruk = BruksomraaderBruker.NewRow();
				thismodulebruk.ItemArray = prfbruk.ItemArray;
				thismodulebruk["brukerid"] = userdata["brukerid"];

				BruksomraaderBruker.Rows.Add(thismodulebruk);
			}
			// t122bruk_a reuses the last cRelTables instance to prepare its delete command.
			BruksomraaderProfil = Profile.Tables["t122bruk_a"];
			BruksomraaderBruker = ds_object.Tables["t122bruk_a"];
			x = 0;
			while (x < BruksomraaderBruker.Rows.Count) 
			{
				BruksomraaderBruker.Rows[x].Delete();
				x++;
			}
			o.Set_t122bruk_a_DeleteCommand();
			sqlresult = activeconn.DeleteFromTable(ref BruksomraaderBruker);
			if (sqlresult != "OK")
				throw new cDBException(sqlresult);
			foreach (DataRow prfbruk in BruksomraaderProfil.Rows) 
			{
				DataRow thismodulebruk = BruksomraaderBruker.NewRow();
				thismodulebruk.ItemArray = prfbruk.ItemArray;
				thismodulebruk["brukerid"] = userdata["brukerid"];

				BruksomraaderBruker.Rows.Add(thismodulebruk);
			}
			// t122bruk_r follows the same steps, preparing its delete with
			// Set_t122bruk_a_DeleteCommand on that same instance.
			BruksomraaderProfil = Profile.Tables["t122bruk_r"];
			BruksomraaderBruker = ds_object.Tables["t122bruk_r"];
			x = 0;
			while (x < BruksomraaderBruker.Rows.Count) 
			{
				BruksomraaderBruker.Rows[x].Delete();
				x++;
			}
			o.Set_t122bruk_a_DeleteCommand();
			sqlresult = activeconn.DeleteFromTable(ref BruksomraaderBruker);
			if (sqlresult != "OK")
				throw new cDBException(sqlresult);
			foreach (DataRow prfbruk in BruksomraaderProfil.Rows) 
			{
				DataRow thismodulebruk = BruksomraaderBruker.NewRow();
				thismodulebruk.ItemArray = prfbruk.ItemArray;
				thismodulebruk["brukerid"] = userdata["brukerid"];

				BruksomraaderBruker.Rows.Add(thismodulebruk);
			}

		} //AssUserWithProfile.

        public static string DeleteUser(cDBConn conn, string s_user)
        {
            // Drops the database account. When CheckIfUserExists reports no such user, nothing
            // runs and OK is returned.
            string s_sqlResult = "OK";

            try
            {
                // CheckIfUserExists matches s_user exactly against the stored user name, while the
                // drop upper-cases it, so s_user must be passed in its stored case for the drop to
                // run. A failed check also counts as not existing.
                if (CheckIfUserExists(conn, s_user))
                {
                    int i = 0;
                    // CASCADE also removes the objects the account owns.
                    conn.NewNonQueryCommand("DROP USER " + QuoteIdentifier(s_user, true) + " CASCADE");
                    s_sqlResult = conn.ExecuteNonQuerySQL(ref i);
                    if (s_sqlResult != "OK")
                        throw new cDBException(s_sqlResult);
                }

            }
            catch (cDBException d)
            {
                s_sqlResult = d.JTMessage;
                conn.Rollback();
            }
            catch (Exception e)
            {
                s_sqlResult = e.Message;
            }
            finally
            {
                ;
            }

            return s_sqlResult;
        }

		/// <summary>
		/// Check if username exists
		/// </summary>
		/// <param name="activeconn"></param>
		/// <param name="s_user"></param>
		/// <returns>true if user exists</returns>
		public static bool CheckIfUserExists(cDBConn activeconn, string s_user) 
		{
			// Counts rows in sys.dba_users with exactly this name. Any failure, including a query
			// error, returns false, so false means either absent or not checked.
			string s_sqlResult = "OK";
			bool	b_retval = false;

			try 
			{
				int iTotal = 0;
				// Quotes are doubled, so a'b is sent as a''b inside the literal.
				s_sqlResult = activeconn.GetInteger( "select count(*) from sys.dba_users where username = '" + (s_user == null ? null : s_user.Replace("'", "''")) + "'", ref iTotal);
				if ( s_sqlResult != "OK") 
					throw new cDBException(s_sqlResult);

				if (iTotal > 0) 
				{
					b_retval = true;
				}
			} 
			catch (Exception) 
			{
				b_retval = false;
			}
			return b_retval;
		}//CheckIfUserExists.

		/// <summary>
		/// Create database user account
		/// </summary>
		/// <param name="activeconn"></param>
		/// <param name="s_newID"></param>
		/// <param name="s_newPWD"></param>
		/// <returns>OK|errmessage</returns>
		public static string CreateUser(cDBConn activeconn, string s_newID, string s_newPWD) 
		{
			// Creates the database account with the same default and temporary tablespaces as the
			// schema owner, then grants CREATE SESSION so it can log on.
			string s_sqlResult = "OK";
			// Copying default tablespaces, then creating user account
			try 
			{
				DataTable dt = new DataTable();
				// The owner name is upper-cased to match how the data dictionary stores unquoted
				// names.
				s_sqlResult = activeconn.GetDataTable( ref dt, "select default_tablespace, temporary_tablespace from sys.dba_users where username = '" + cStartData.DBOwner.ToUpper() + "'" );
				if ( s_sqlResult != "OK") 
					throw new cDBException(s_sqlResult);

				// If the owner is not found, Rows[0] throws and the general catch returns its
				// message before any DDL runs; the tablespace names go into the statement
				// unquoted, as read.
				string s_tablespace = dt.Rows[0]["default_tablespace"].ToString();
				string s_ttablespace = dt.Rows[0]["temporary_tablespace"].ToString();

				string s_quotedID = QuoteIdentifier(s_newID, true);
				// The id is upper-cased inside quotes like an unquoted name; the password keeps
				// its case.
				string s_quotedPWD = QuoteIdentifier(s_newPWD, false);

				int i = 0;
				activeconn.NewNonQueryCommand("CREATE USER " + s_quotedID + " IDENTIFIED BY " + s_quotedPWD + " DEFAULT TABLESPACE " + s_tablespace + " TEMPORARY TABLESPACE " + s_ttablespace);
				s_sqlResult = activeconn.ExecuteNonQuerySQL(ref i);
				if ( s_sqlResult != "OK") 
					throw new cDBException(s_sqlResult);

				i=0;
				// Runs only after CREATE USER reported OK.
				activeconn.NewNonQueryCommand("GRANT CREATE SESSION TO " + s_quotedID);
				s_sqlResult = activeconn.ExecuteNonQuerySQL(ref i);
				if ( s_sqlResult != "OK") 
					throw new cDBException(s_sqlResult);
			}
			catch (cDBException d) 
			{
				s_sqlResult = d.JTMessage;
				// Database errors call Rollback on the connection and return the message.
				activeconn.Rollback();
			}
			catch (Exception e) 
			{
				s_sqlResult = e.Message;
			}
			finally { ; }

			return s_sqlResult;
		}

		public void ChangeUserStatus(cDBConn activeconn, string user, bool lockuser)
		{
			// Locks or unlocks the database account with ALTER USER ... ACCOUNT LOCK or UNLOCK on
			// the connection passed in, which shadows the instance field. Errors are shown to the
			// user and nothing is returned.
			string sqlResult = "OK";

			try
			{
				int i = 0;
				// Example: user abc with lockuser true gives alter user "ABC" account lock.
				string command = "alter user " + QuoteIdentifier(user, true) + " account " + (lockuser ? " lock" : " unlock");
				activeconn.NewNonQueryCommand(command);
				sqlResult = activeconn.ExecuteNonQuerySQL(ref i);
				if ( sqlResult != "OK") 
					throw new cDBException(sqlResult);
			}
			catch (cDBException e)
			{
				sqlResult = e.JTMessage;
				cUserMessage.ShowMessage(sqlResult);
			}
			catch (Exception e)
			{
				sqlResult = e.Message;
				cUserMessage.ShowMessage(sqlResult);
			}
		}

		/// <summary>
		/// Update Privileges
		/// </summary>
		/// <param name="b_newuser">true for a new user, nothing to revoke</param>
		/// <returns>OK|Errmessage</returns>
		public string UpdatePrivileges( bool b_newuser ) 
		{
			// Recomputes the database roles of the user in row 0 of t11bruker. For an existing
			// user, each column's old value in originalRow yields roles to revoke and its current
			// value roles to grant; a new user gets grants only. Revokes run before grants, so a
			// role in both lists ends up granted. Example: utstyr Les to Skriv revokes
			// JT_TAB_UTSTYR_S, JT_TAB_KODER_S and JT_HJELP, then grants JT_TAB_UTSTYR_IU,
			// JT_TAB_KODER_S and JT_HJELP.
			string sqlResult = "OK";

			try 
			{
				// Clearing both lists keeps roles from an earlier call, including the JT_HJELP
				// entries the Run methods append, from being run again.
				a_revokes.Clear();
				a_grants.Clear();


				// userinfo is at row index 0 
				DataRow userinfo = ds_object.Tables["t11bruker"].Rows[0];
				string current_user = ds_object.Tables["t11bruker"].Rows[0]["brukerid"].ToString();
				string os_authent = ds_object.Tables["t11bruker"].Rows[0]["osauthent"].ToString();
                string os_authent_prefix;
                bool b_prefixed = false;
                // For an account flagged osauthent J, the database name is the OS_AUTHENT_PREFIX
                // parameter plus brukerid, quoted without upper-casing; prefix OPS$ and brukerid
                // ABC give "OPS$ABC". Without the flag or the parameter, brukerid is quoted
                // upper-cased.
                if (os_authent == "J")
                {
                    os_authent_prefix = cStartData.GetJTParameter("OS_AUTHENT_PREFIX");
                    if (os_authent_prefix != null)
                    {
                        string s_prefixed = os_authent_prefix + current_user;
                        // Checked here because QuoteIdentifier passes an already quoted value
                        // through; a prefixed name containing any quote is rejected instead.
                        if (s_prefixed.IndexOf('"') >= 0)
                            throw new ArgumentException("Double quotes are not allowed in user names or passwords.");
                        current_user = QuoteIdentifier(s_prefixed, false);
                        b_prefixed = true;
                    }
                }
                if (!b_prefixed)
                    current_user = QuoteIdentifier(current_user, true);

				// Columns are walked by index, and originalRow shares them because it came from
				// NewRow on this table. For an existing user GetData must have set originalRow
				// first, otherwise the null row throws and the message is returned.
				for ( int i = 0; i < ds_object.Tables["t11bruker"].Columns.Count; i++ ) 
				{
					String columnname = ds_object.Tables["t11bruker"].Columns[i].ColumnName;
					
					// Columns without a role mapping, and values such as Ingen, add nothing to
					// either list.
					if (b_newuser)
					{
						SetGrantCommand(columnname, userinfo[i].ToString() );
					}
					else
					{
						SetRevokeCommando(columnname, originalRow[i].ToString() );
						SetGrantCommand(columnname, userinfo[i].ToString() );
					}
				} // End privileges for each row
				// Both passes always run. A failure in either only sets b_reduid, and the error
				// raised afterwards points to cStartData.JTTempPath, where the GRANT and REVOKE
				// logs are written.
				bool b_reduid = false;
				sqlResult = RunRevokeCommandos(current_user);
				if (sqlResult != "OK")
					b_reduid = true;

				sqlResult = RunGrantCommandos( current_user );
				if (sqlResult != "OK")
					b_reduid = true;

				// Update current row
				originalRow = ds_object.Tables["t11bruker"].NewRow();
				originalRow.ItemArray = userinfo.ItemArray;

				if (b_reduid)
					throw new cDBException(cJTApplicationText.GetUserMessage( "ERRORONUPDATEUSER") + " (" + cStartData.JTTempPath + ")");

			} 
			catch (cDBException d) 
			{
				sqlResult = d.JTMessage;
			}
			catch (Exception e) 
			{
				sqlResult = e.Message;
			}
			finally 
			{
				;
			}
			return sqlResult;
		}//Updateprivileges.

		/// <summary>
		/// Run Grant Commandos
		/// </summary>
		/// <param name="s_currentuser"></param>
		/// <returns>OK|Errmessage</returns>
		private string RunGrantCommandos( string s_currentuser ) 
		{
			// Issues GRANT role TO user for each entry of a_grants and logs each success to
			// j7GRANT.LOG under cStartData.JTTempPath. The first failed GRANT throws, so later
			// roles are not granted, and its message is returned.
			string sqlResult = "OK";
			int i = 0;
            bool b_jthjelphasbeengranted = false;

			try 
			{
                // The using block closes the log even when a GRANT fails.
                using (Logger log = new Logger(cStartData.JTTempPath + @"\j7GRANT.LOG", true, false))
                {


                    // JT_HJELP is appended on every run, so even a user with no mapped privileges
                    // receives it; the appended entry stays in a_grants until the next
                    // UpdatePrivileges clears it.
                    a_grants.Add("JT_HJELP"); // Gives basic info on most stuff
                    string sqlstr;
                    for (int j = 0; j < a_grants.Count; j++)
                    {
                        string sint = (string)a_grants[j];

                        // Every area with a level adds JT_TAB_KODER_S, so it can appear many
                        // times. b_jthjelphasbeengranted is set after its first successful grant,
                        // and later copies are skipped. Example: utstyr Les and lager Skriv give
                        // five entries with JT_TAB_KODER_S twice, and four GRANTs run.
                        if (b_jthjelphasbeengranted && sint == "JT_TAB_KODER_S")
                            continue;

                        // s_currentuser arrives already quoted from UpdatePrivileges; role names
                        // are used as listed.
                        sqlstr = "GRANT " + sint + " TO " + s_currentuser;
                        activeconn.NewNonQueryCommand(sqlstr);
                        sqlResult = activeconn.ExecuteNonQuerySQL(ref i);
                        if (sqlResult != "OK")
                            throw new cDBException(sqlResult);

                        if (!b_jthjelphasbeengranted && sint == "JT_TAB_KODER_S")
                            b_jthjelphasbeengranted = true;

                        log.add(sqlstr);
                    }
                }

			}
			catch (cDBException d) 
			{
				sqlResult = d.JTMessage;
			}
			catch (Exception e) 
			{
				sqlResult = e.Message;
			}
			finally 
			{
				;
			}

			return sqlResult;
		}//RunGrantCommandos.

		/// <summary>
		/// Run Revoke Commandos
		/// </summary>
		/// <param name="s_currentuser"></param>
		/// <returns>OK|Errmessage</returns>
		private string RunRevokeCommandos(string s_currentuser) 
		{
			// Issues REVOKE role FROM user for each entry of a_revokes. Unlike the grant pass, a
			// failure is logged with its message and the loop carries on. Each executed statement
			// overwrites sqlResult, so the returned value reflects only the last REVOKE run.
			string sqlResult = "OK";
			int i = 0;
            bool b_jthjelphasbeenrevoked = false;

			try 
			{
                using (Logger log = new Logger(cStartData.JTTempPath + @"\j7REVOKE.LOG", true, false))
                {


                    // With nothing to revoke, as for a new user, even JT_HJELP is left in place
                    // and OK is returned.
                    if (a_revokes.Count > 0)
                    {
                        a_revokes.Add("JT_HJELP"); // Gives basic info on most stuff, must revoke to redo
                        string sqlstr;
                        for (int j = 0; j < a_revokes.Count; j++)
                        {
                            string sint = (string)a_revokes[j];

                            if (b_jthjelphasbeenrevoked && sint == "JT_TAB_KODER_S")
                                continue;

                            sqlstr = "REVOKE " + sint + " FROM " + s_currentuser;
                            activeconn.NewNonQueryCommand(sqlstr);
                            sqlResult = activeconn.ExecuteNonQuerySQL(ref i);
                            if (sqlResult != "OK")
                                log.add("ERROR AT: " + sqlstr + " (" + sqlResult + ")");
                            else
                            {
                                // The skip flag is set only after a successful revoke of
                                // JT_TAB_KODER_S, so a failed attempt is tried again at its next
                                // occurrence in the list.
                                if (!b_jthjelphasbeenrevoked && sint == "JT_TAB_KODER_S")
                                    b_jthjelphasbeenrevoked = true;

                                log.add(sqlstr);
                            }
                        }
                    }
                }

			}
			catch (cDBException d) 
			{
				sqlResult = d.JTMessage;
			}
			catch (Exception e) 
			{
				sqlResult = e.Message;
			}
			finally 
			{
				;
			}

			return sqlResult;
		}//RunRevokeCommandos.

		/// <summary>
		/// Set Revoke command
		/// </summary>
		/// <param name="s_columnname"></param>
		/// <param name="s_oldpriv"></param>
		private void SetRevokeCommando(string s_columnname, string s_oldpriv) 
		{
			// Maps a column's old value to the roles to revoke, with the same value-to-role table
			// as SetGrantCommand so revokes match earlier grants. rol_sup, rol_inns and rol_kod
			// react to J. Area columns map Slett, Skriv and Les to that area's _D, _IU or _S role
			// plus JT_TAB_KODER_S. rol_rut and timereg map to nothing.
			string s_oldprivname;
			switch ( s_columnname ) 
			{
				case "rol_sup":
					if (s_oldpriv == "J")
						a_revokes.Add("JT_SUPER_ADM");
					break;
				case "rol_inns":
					if (s_oldpriv == "J")
						a_revokes.AddRange( new string[] { "JT_INNSYN", "JT_TAB_KODER_S" } );
					break;
				case "rol_kod":
					if (s_oldpriv == "J")
						a_revokes.Add("JT_TAB_KODER_IUD");
					break;
				case "rol_rut":
					break;
				case "utstyr":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_UTSTYR_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_UTSTYR_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_UTSTYR_S", "JT_TAB_KODER_S" } );
					break;
				case "lager":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_LAGER_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_LAGER_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_LAGER_S", "JT_TAB_KODER_S" } );
					break;
				case "jobspes":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_JOBBSPES_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_JOBBSPES_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_JOBBSPES_S", "JT_TAB_KODER_S" } );
					break;
				case "jobordre":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_JOBBORDRE_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_JOBBORDRE_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_JOBBORDRE_S", "JT_TAB_KODER_S" } );
					break;
				case "feilrapp":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_FEIL_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_FEIL_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_FEIL_S", "JT_TAB_KODER_S" } );
					break;
				case "palegg":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_PALEGG_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_PALEGG_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_PALEGG_S", "JT_TAB_KODER_S" } );
					break;
				case "budsjett":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_BUDSJETT_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_BUDSJETT_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_BUDSJETT_S", "JT_TAB_KODER_S" } );
					break;
				case "avtale":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_AVTALE_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_AVTALE_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_AVTALE_S", "JT_TAB_KODER_S" } );
					break;
				case "laas":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_LASNOKK_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_LASNOKK_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_LASNOKK_S", "JT_TAB_KODER_S" } );
					break;
				case "dokument":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_DOKUMENT_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_DOKUMENT_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_DOKUMENT_S", "JT_TAB_KODER_S" } );
					break;
				case "korrespond":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_KORRESPOND_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_KORRESPOND_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_KORRESPOND_S", "JT_TAB_KODER_S" } );
					break;
				case "okonomi":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_OKONOMI_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_OKONOMI_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_OKONOMI_S", "JT_TAB_KODER_S" } );
					break;
				case "rcm":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_RCM_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_RCM_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_RCM_S", "JT_TAB_KODER_S" } );
					break;
				case "avvik":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_AVVIK_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_AVVIK_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_AVVIK_S", "JT_TAB_KODER_S" } );
					break;
				case "support":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_SUPPORT_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_SUPPORT_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_SUPPORT_S", "JT_TAB_KODER_S" } );
					break;
				case "prosjekt":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_PROSJEKT_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_PROSJEKT_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_PROSJEKT_S", "JT_TAB_KODER_S" } );
					break;
				case "maledata":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_KURVE_MALER_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_KURVE_MALER_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_KURVE_MALER_S", "JT_TAB_KODER_S" } );
					break;
				case "timereg":
					break;
				// miljo maps to the same JT_TAB_LAGER roles as lager.
				case "miljo":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_LAGER_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_LAGER_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_LAGER_S", "JT_TAB_KODER_S" } );
					break;
				case "bestilling":
					if (s_oldpriv == "Slett")
						a_revokes.AddRange( new string[] { "JT_TAB_BESTILLING_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_BESTILLING_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_BESTILLING_S", "JT_TAB_KODER_S" } );
					break;
				case "media":
					// For media, SEgne counts like Slett and maps to the delete role.
					if ((s_oldpriv == "Slett") || (s_oldpriv == "SEgne"))
						a_revokes.AddRange( new string[] { "JT_TAB_MEDIA_D", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Skriv")
						a_revokes.AddRange( new string[] { "JT_TAB_MEDIA_IU", "JT_TAB_KODER_S" } );
					if (s_oldpriv == "Les")
						a_revokes.AddRange( new string[] { "JT_TAB_MEDIA_S", "JT_TAB_KODER_S" } );
					break;

				// Any other column, plain text columns such as navn included, builds an
				// ISYE_TAB_<COLUMN>_D, _IU or _S name. The role is used only if it exists in
				// isy_roller, and CheckProfileName is queried only when the value is one of the
				// three levels. Example: eba = Skriv gives ISYE_TAB_EBA_IU when that role is
				// listed.
				default:
					s_oldprivname = "ISYE_TAB_" + s_columnname.ToUpper() + "_D";
					if (s_oldpriv == "Slett")
						// Revoke isye_tab_<x>_d
						if (CheckProfileName( s_oldprivname ))
							a_revokes.AddRange( new string[] { s_oldprivname } );
					s_oldprivname = "ISYE_TAB_" + s_columnname.ToUpper() + "_IU";
					if (s_oldpriv == "Skriv")
						// Revoke isye_tab_<x>_iu
						if (CheckProfileName( s_oldprivname ))
							a_revokes.AddRange( new string[] { s_oldprivname } );
					s_oldprivname = "ISYE_TAB_" + s_columnname.ToUpper() + "_S";
					if (s_oldpriv == "Les")
						// Revoke isye_tab_<x>_s
						if (CheckProfileName( s_oldprivname ))
							a_revokes.AddRange( new string[] { s_oldprivname } );
					break;
			}
		}

		/// <summary>
		/// Set Grant command
		/// </summary>
		/// <param name="s_columnname"></param>
		/// <param name="s_newpriv"></param>
		private void SetGrantCommand(string s_columnname, string s_newpriv) 
		{
			// Grant-side counterpart of SetRevokeCommando with the same value-to-role table; each
			// level adds only the single role for that level, not the roles of lower levels.
			string s_profilename;
			switch ( s_columnname ) 
			{
				case "rol_sup":
					if (s_newpriv == "J")
						a_grants.Add("JT_SUPER_ADM");
					break;
				case "rol_inns":
					if (s_newpriv == "J")
						a_grants.AddRange( new string[] { "JT_INNSYN", "JT_TAB_KODER_S" } );
					break;
				case "rol_kod":
					if (s_newpriv == "J")
						a_grants.Add("JT_TAB_KODER_IUD");
					break;
				case "rol_rut":
					break;
				case "utstyr":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_UTSTYR_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_UTSTYR_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_UTSTYR_S", "JT_TAB_KODER_S" } );
					break;
				case "lager":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_LAGER_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_LAGER_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_LAGER_S", "JT_TAB_KODER_S" } );
					break;
				case "jobspes":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_JOBBSPES_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_JOBBSPES_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_JOBBSPES_S", "JT_TAB_KODER_S" } );
					break;
				case "jobordre":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_JOBBORDRE_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_JOBBORDRE_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_JOBBORDRE_S", "JT_TAB_KODER_S" } );
					break;
				case "feilrapp":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_FEIL_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_FEIL_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_FEIL_S", "JT_TAB_KODER_S" } );
					break;
				case "palegg":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_PALEGG_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_PALEGG_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_PALEGG_S", "JT_TAB_KODER_S" } );
					break;
				case "budsjett":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_BUDSJETT_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_BUDSJETT_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_BUDSJETT_S", "JT_TAB_KODER_S" } );
					break;
				case "avtale":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_AVTALE_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_AVTALE_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_AVTALE_S", "JT_TAB_KODER_S" } );
					break;
				case "laas":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_LASNOKK_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_LASNOKK_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_LASNOKK_S", "JT_TAB_KODER_S" } );
					break;
				case "dokument":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_DOKUMENT_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_DOKUMENT_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_DOKUMENT_S", "JT_TAB_KODER_S" } );
					break;
				case "korrespond":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_KORRESPOND_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_KORRESPOND_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_KORRESPOND_S", "JT_TAB_KODER_S" } );
					break;
				case "okonomi":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_OKONOMI_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_OKONOMI_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_OKONOMI_S", "JT_TAB_KODER_S" } );
					break;
				case "rcm":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_RCM_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_RCM_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_RCM_S", "JT_TAB_KODER_S" } );
					break;
				case "avvik":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_AVVIK_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_AVVIK_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_AVVIK_S", "JT_TAB_KODER_S" } );
					break;
				case "support":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_SUPPORT_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_SUPPORT_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_SUPPORT_S", "JT_TAB_KODER_S" } );
					break;
				case "prosjekt":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_PROSJEKT_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_PROSJEKT_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_PROSJEKT_S", "JT_TAB_KODER_S" } );
					break;
				case "maledata":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_KURVE_MALER_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_KURVE_MALER_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_KURVE_MALER_S", "JT_TAB_KODER_S" } );
					break;
				case "timereg":
					break;
				// Same JT_TAB_LAGER roles as lager, as on the revoke side.
				case "miljo":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_LAGER_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_LAGER_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_LAGER_S", "JT_TAB_KODER_S" } );
					break;
				case "bestilling":
					if (s_newpriv == "Slett")
						a_grants.AddRange( new string[] { "JT_TAB_BESTILLING_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_BESTILLING_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_BESTILLING_S", "JT_TAB_KODER_S" } );
					break;
				// As on the revoke side, SEgne grants the media delete role.
				case "media":
					if ((s_newpriv == "Slett") || (s_newpriv == "SEgne"))
						a_grants.AddRange( new string[] { "JT_TAB_MEDIA_D", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Skriv")
						a_grants.AddRange( new string[] { "JT_TAB_MEDIA_IU", "JT_TAB_KODER_S" } );
					if (s_newpriv == "Les")
						a_grants.AddRange( new string[] { "JT_TAB_MEDIA_S", "JT_TAB_KODER_S" } );
					break;

				// Column names are upper-cased into the role name, so eba becomes ISYE_TAB_EBA_
				// with the level suffix added.
				default:
					s_profilename = "ISYE_TAB_" + s_columnname.ToUpper() + "_D";
					if ( s_newpriv == "Slett")
						if (CheckProfileName( s_profilename ))
							a_grants.AddRange( new string[] { s_profilename } );
					s_profilename = "ISYE_TAB_" + s_columnname.ToUpper() + "_IU";
					if (s_newpriv == "Skriv")
						// Grant isye_tab_<x>_iu
						if (CheckProfileName( s_profilename ))
							a_grants.AddRange( new string[] { s_profilename } );
					s_profilename = "ISYE_TAB_" + s_columnname.ToUpper() + "_S";
					if (s_newpriv == "Les")
						// Grant isye_tab_<x>_s
						if (CheckProfileName( s_profilename ))
							a_grants.AddRange( new string[] { s_profilename } );
					break;
			}
		}

		/// <summary>
		/// Check profile name
		/// </summary>
		/// <param name="s_prof"></param>
		/// <returns>true if profile name is found</returns>
		private bool CheckProfileName( string s_prof ) 
		{
			// Looks the name up in the isy_roller database table through HelpClasses.GetDBText and
			// returns true only when the returned text equals it exactly; any other result is
			// false. The name is built from column names and fixed text.
			bool b_ret = false;
			string sqlres = HelpClasses.GetDBText("select rolle_navn from isy_roller where rolle_navn = '" + s_prof + "'").ToString();
			if ( sqlres == s_prof ) 
			{
				b_ret = true;
			}
			return b_ret;
		}//CheckProfileName.

		/// <summary>
		/// When updating a profile, users assigned to this profile with OBJECTID in profile field is removed
		/// </summary>
		/// <param name="activeconn">DB Connection</param>
		/// <param name="s_currentDBID">Profile objectid</param>
		/// <returns>OK|Message</returns>
		public static string RemoveProfileReferences(cDBConn activeconn, string s_currentDBID) 
		{
			// Clears the profil column of every user row whose profil equals s_currentDBID, with
			// quotes doubled; Oracle stores the empty string as NULL. Returns OK or the error
			// text.
			string sqlResult = "OK";
			try
			{
				int i = 0;
				activeconn.NewUpdateCommand( "update t11bruker set profil = '' where profil = '" +
					(s_currentDBID == null ? null : s_currentDBID.Replace("'", "''")) + "'");
				sqlResult = activeconn.ExecuteUpdateSQL( ref i );
				if ( sqlResult != "OK") 
					throw new cDBException(sqlResult);
			}
			catch (cDBException d) 
			{
				sqlResult = d.JTMessage;
			}
			catch (Exception e) 
			{
				sqlResult = e.Message;
			}
			finally 
			{
				;
			}

			return sqlResult; 
		}//RemoveProfileReferences.

        /// <summary>
        /// When updating a profile, must update rettigheter in associated userfiles
        /// </summary>
        /// <param name="conn">DB Connection</param>
        /// <param name="dt">Table receiving the users</param>
        /// <param name="s_profileID">Profile userid</param>
        /// <returns>OK|Message</returns>
        public static string GetAssociatedUsers(cDBConn conn, 
            ref DataTable dt,
            string s_profileID)
        {
            // Fills dt with objectid and brukerid of every user whose profil equals s_profileID,
            // the value AssUserWithProfile stores; a null id becomes '' and matches no row.
            string sqlResult = "OK";
            try
            {
                sqlResult = conn.GetDataTable( ref dt,
                    "select objectid, brukerid from t11bruker where profil = '" + (s_profileID == null ? null : s_profileID.Replace("'", "''")) + "'");
                if (sqlResult != "OK")
                    throw new cDBException(sqlResult);
            }
            catch (cDBException d)
            {
                sqlResult = d.JTMessage;
            }
            catch (Exception e)
            {
                sqlResult = e.Message;
            }
            finally
            {
                ;
            }

            return sqlResult; 
   }

        /// <summary>
        /// Update associated users
        /// </summary>
        /// <param name="conn">Connection</param>
        /// <param name="s_userobj">Objectid of a user account</param>
        /// <returns></returns>
        public static string UpdateAssociatedUsersFromObjectid( cDBConn conn, 
            string s_userobj)
        {
            // Reapplies a profile to its users. It finds the profile's brukerid from s_userobj and
            // lists its users with GetAssociatedUsers. For each user a fresh cUser runs GetData,
            // AssUserWithProfile with role change, Save, and, when Save returns OK,
            // UpdatePrivileges(false). GetData sets the snapshot that UpdatePrivileges revokes
            // from, so the order cannot change.
            string sqlResult = "OK";
            try
            {
                // Find userid
                DataTable dt = new DataTable();
                cUser us;
                
                string profileid = "";
                // s_userobj is appended as it stands, so it must be a numeric objectid.
                sqlResult = conn.GetText("select brukerid from t11bruker where objectid = " + s_userobj, ref profileid);
                if (sqlResult != "OK")
                    throw new cDBException(sqlResult);

                // When GetText yields the text NOTVALID, nothing is updated and OK is returned.
                if (profileid != "NOTVALID")
                {
                    sqlResult = GetAssociatedUsers( conn,
                        ref dt,
                        profileid);
                    if (sqlResult != "OK")
                        throw new cDBException(sqlResult);

                    for (int iCntr = 0; iCntr < dt.Rows.Count; iCntr++)
                    {
                        // A new instance per user keeps ds_object and originalRow from carrying
                        // over between users.
                        us = new cUser(conn);
                        // GetData reports nothing back. A user that fails to load still reaches
                        // AssUserWithProfile, whose Rows[0] then throws, and the catch below ends
                        // the whole loop.
                        us.GetData(cFunctions.ObjectIdToString(dt.Rows[iCntr]["objectid"]));
                        us.AssUserWithProfile(profileid, true);
                        sqlResult = us.Save();
                        if (sqlResult == "OK")
                        {
                            sqlResult = us.UpdatePrivileges(false);
                        }
                        else
                        {
                            // A failed Save ends the loop by moving the counter past the last row,
                            // and its message is returned. An UpdatePrivileges failure does not
                            // stop the loop, and its message survives only if it came from the
                            // last user.
                            iCntr = dt.Rows.Count;
                        }
                    }
                }
            }
            catch (cDBException d)
            {
                sqlResult = d.JTMessage;
            }
            catch (Exception e)
            {
                sqlResult = e.Message;
            }
            finally
            {
                ;
            }

            return sqlResult;

        }
    }
}
