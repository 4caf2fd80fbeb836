/*
 * Reads and writes analysis records in table t163rcm_analyse and their cost rows in
 * t164rcm_kostnader, as part of the partial class cAnalysis. For each table, one method adds an
 * empty DataTable with matching columns to a DataSet. The Set_..._Command methods load
 * parameterised delete, insert and update statements into the activeconn connection object. The
 * Save_... methods stamp the changed rows and hand the whole table to activeconn to write, and
 * each one sets its command on activeconn immediately before the matching write call. The Save
 * methods return the string "OK" or an error message rather than throwing.
 */
namespace WELDEBEX
{
	using System;
	using System.Data;
	using System.Windows.Forms;
	using System.Data.Common;
  using JTDBConn;
  using JTLib;

  public partial class cAnalysis : cObject
  {
    /// <summary>
    /// The 60 column names of t163rcm_analyse in one fixed order. The insert statement reuses this
    /// list verbatim for its column list, so this order must match the order of the 60 NewParameter
    /// calls in Set_t163rcm_analyse_InsertCommand. The DataSet builder lists the same columns in
    /// the same order, so adding a column means extending the list, both commands and the builder
    /// together.
    /// </summary>
    private const string fields_t163rcm_analyse = "analyse_id, kategori, revisjon, objid, parent_objectid, analyseobjekt_tekst, funktype, funksjon, funkfeil, opertilst, skjult, feilmode, feilaarsak, feileffekt1, feileffekt2, mtbf, mtbf_enh, mdt, mdt_enh, gjelder_for, hendelse_tekst, aarsak_tekst, konsekvens_tekst, frekvens, konsekvens, driftstid, levetid, vedltype, anb_vedltype, avd, nedetid, nedetid_enh, okon_int, okon_int_enh, interv, interv_enh, omstendighet, status, utfort_av, utfort_dato, endret_av, endret_dato, kommentar, vedltekst, deteksjon, analysetype, ledeord, rcm_erfaring, rcm_anb, rcm_innf, rcm_spm, roshendelse, rosarsaksgrp, rosarsak, rosargumenter, rosstyrbarhet, roseksisterende, rosoppfolging, historikk, timestamp ";

		public static string Fields_t163rcm_analyse
		{
			get { return fields_t163rcm_analyse; } 
		}

		/// <summary>
		/// As written it reads every row of the table with all 60 columns, because there is no
		/// where clause; the space before "from" keeps it apart from the last column name.
		/// </summary>
		public static string Select_t163rcm_analyse
		{
			  get { return "select " + fields_t163rcm_analyse +
			           " from t163rcm_analyse"; }
		}

		/// <summary>
		/// Loads activeconn with a delete keyed on analyse_id plus timestamp, so a row is removed
		/// only while its stored timestamp equals the value bound to the second question mark. The
		/// Save methods write a new timestamp on every insert and update, so a row saved again
		/// after it was read no longer matches. Both parameters are bound with NewParameterOld, in
		/// the same order as the two question marks.
		/// </summary>
		public void Set_t163rcm_analyse_DeleteCommand()
		{
			try
			{
				string s_commandtext = "Delete from t163rcm_analyse where analyse_id = ? and timestamp = ?";
				activeconn.NewDeleteCommand(s_commandtext);
				activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
				activeconn.NewParameterOld("Delete", "timestamp", "varchar2", 30);
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Builds an insert with one placeholder per column of fields_t163rcm_analyse: one leading,
		/// eleven groups of five and a final four, so 1 + 55 + 4 = 60, matching the running totals
		/// in the trailing comments. The placeholders are positional question marks with no names,
		/// so the NewParameter calls below must stay in exactly this column order.
		/// </summary>
		public void Set_t163rcm_analyse_InsertCommand()
		{
			try
			{
              string s_commandtext =
                "insert into t163rcm_analyse (" + fields_t163rcm_analyse + ") values (?, " +
                "?, ?, ?, ?, ?, " + // 6
                "?, ?, ?, ?, ?, " + // 11
                "?, ?, ?, ?, ?, " + // 16
                "?, ?, ?, ?, ?, " + // 21
                "?, ?, ?, ?, ?, " + // 26
                "?, ?, ?, ?, ?, " + // 31
                "?, ?, ?, ?, ?, " + // 36
                "?, ?, ?, ?, ?, " + // 41
                "?, ?, ?, ?, ?, " + // 46
                "?, ?, ?, ?, ?, " + // 51
                "?, ?, ?, ?, ?, " + // 56
                "?, ?, ?, ?)"; // 60
              activeconn.NewInsertCommand(s_commandtext);
			    // Each call gives a column name, a type name and a size: int and double columns
			    // pass 0, and text columns pass their width, such as 4000 for the long text fields
			    // and 3 for the unit fields ending in _enh.
			    activeconn.NewParameter("Insert", "analyse_id", "int", 0);
			    activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
			    activeconn.NewParameter("Insert", "revisjon", "varchar2", 10);
			    activeconn.NewParameter("Insert", "objid", "int", 0);
			    activeconn.NewParameter("Insert", "parent_objectid", "int", 0);
			    activeconn.NewParameter("Insert", "analyseobjekt_tekst", "varchar2", 4000);
			    activeconn.NewParameter("Insert", "funktype", "varchar2", 30);
			    activeconn.NewParameter("Insert", "funksjon", "varchar2", 10);
			    activeconn.NewParameter("Insert", "funkfeil", "varchar2", 10);
			    activeconn.NewParameter("Insert", "opertilst", "varchar2", 10);
			    activeconn.NewParameter("Insert", "skjult", "varchar2", 3);
			    activeconn.NewParameter("Insert", "feilmode", "varchar2", 10);
			    activeconn.NewParameter("Insert", "feilaarsak", "varchar2", 10);
			    activeconn.NewParameter("Insert", "feileffekt1", "varchar2", 4000);
			    activeconn.NewParameter("Insert", "feileffekt2", "varchar2", 4000);
			    activeconn.NewParameter("Insert", "mtbf", "double", 0);
			    activeconn.NewParameter("Insert", "mtbf_enh", "varchar2", 3);
			    activeconn.NewParameter("Insert", "mdt", "double", 0);
			    activeconn.NewParameter("Insert", "mdt_enh", "varchar2", 3);
			    activeconn.NewParameter("Insert", "gjelder_for", "varchar2", 10);
			    activeconn.NewParameter("Insert", "hendelse_tekst", "varchar2", 4000);
			    activeconn.NewParameter("Insert", "aarsak_tekst", "varchar2", 4000);
			    activeconn.NewParameter("Insert", "konsekvens_tekst", "varchar2", 4000);
			    activeconn.NewParameter("Insert", "frekvens", "varchar2", 10);
			    activeconn.NewParameter("Insert", "konsekvens", "varchar2", 10);
			    activeconn.NewParameter("Insert", "driftstid", "double", 0);
			    activeconn.NewParameter("Insert", "levetid", "varchar2", 30);
			    activeconn.NewParameter("Insert", "vedltype", "varchar2", 10);
			    activeconn.NewParameter("Insert", "anb_vedltype", "varchar2", 10);
			    activeconn.NewParameter("Insert", "avd", "varchar2", 10);
			    activeconn.NewParameter("Insert", "nedetid", "double", 0);
			    activeconn.NewParameter("Insert", "nedetid_enh", "varchar2", 3);
			    activeconn.NewParameter("Insert", "okon_int", "double", 0);
			    activeconn.NewParameter("Insert", "okon_int_enh", "varchar2", 3);
			    activeconn.NewParameter("Insert", "interv", "double", 0);
			    activeconn.NewParameter("Insert", "interv_enh", "varchar2", 3);
			    activeconn.NewParameter("Insert", "omstendighet", "varchar2", 10);
			    activeconn.NewParameter("Insert", "status", "varchar2", 30);
			    activeconn.NewParameter("Insert", "utfort_av", "varchar2", 10);
			    activeconn.NewParameter("Insert", "utfort_dato", "date", 70);
			    activeconn.NewParameter("Insert", "endret_av", "varchar2", 10);
			    activeconn.NewParameter("Insert", "endret_dato", "date", 70);
			    activeconn.NewParameter("Insert", "kommentar", "varchar2", 4000);
			    activeconn.NewParameter("Insert", "vedltekst", "varchar2", 4000);
			    activeconn.NewParameter("Insert", "deteksjon", "varchar2", 10);
			    activeconn.NewParameter("Insert", "analysetype", "varchar2", 10);
			    activeconn.NewParameter("Insert", "ledeord", "varchar2", 10);
			    activeconn.NewParameter("Insert", "rcm_erfaring", "varchar2", 4000);
			    activeconn.NewParameter("Insert", "rcm_anb", "varchar2", 4000);
			    activeconn.NewParameter("Insert", "rcm_innf", "varchar2", 4000);
			    activeconn.NewParameter("Insert", "rcm_spm", "varchar2", 4000);
			    activeconn.NewParameter("Insert", "roshendelse", "varchar2", 10);
			    activeconn.NewParameter("Insert", "rosarsaksgrp", "varchar2", 10);
			    activeconn.NewParameter("Insert", "rosarsak", "varchar2", 10);
			    activeconn.NewParameter("Insert", "rosargumenter", "varchar2", 4000);
			    activeconn.NewParameter("Insert", "rosstyrbarhet", "varchar2", 10);
			    activeconn.NewParameter("Insert", "roseksisterende", "varchar2", 4000);
			    activeconn.NewParameter("Insert", "rosoppfolging", "varchar2", 10);
			    activeconn.NewParameter("Insert", "historikk", "varchar2", 4000);
			    // timestamp is last both here and in the column list; Save_t163rcm_analyse_insert
			    // fills it on every added row before this command is used.
			    activeconn.NewParameter("Insert", "timestamp", "varchar2", 30);
			}
		    catch(Exception) { }
	    }

		/// <summary>
		/// Builds an update that sets all 60 columns and then finds the row by analyse_id and
		/// timestamp, giving 62 placeholders and 62 parameter calls in the same order. If the
		/// stored timestamp has changed since the row was read, the where clause matches no row.
		/// analyse_id and timestamp are each bound twice: once with NewParameterNew for the value
		/// written, and once with NewParameterOld for the where clause.
		/// </summary>
		public void Set_t163rcm_analyse_UpdateCommand()
		{
			try
			{
              string s_commandtext =
				"Update t163rcm_analyse set analyse_id = ?, kategori = ?, revisjon = ?, objid = ?, " +
				"parent_objectid = ?, analyseobjekt_tekst = ?, funktype = ?, funksjon = ?, funkfeil = ?, " +
				"opertilst = ?, skjult = ?, feilmode = ?, feilaarsak = ?, feileffekt1 = ?, " +
				"feileffekt2 = ?, mtbf = ?, mtbf_enh = ?, mdt = ?, mdt_enh = ?, " +
				"gjelder_for = ?, hendelse_tekst = ?, aarsak_tekst = ?, konsekvens_tekst = ?, " +
				"frekvens = ?, konsekvens = ?, driftstid = ?, levetid = ?, vedltype = ?, " +
				"anb_vedltype = ?, avd = ?, nedetid = ?, nedetid_enh = ?, okon_int = ?, " +
				"okon_int_enh = ?, interv = ?, interv_enh = ?, omstendighet = ?, status = ?, " +
				"utfort_av = ?, utfort_dato = ?, endret_av = ?, endret_dato = ?, kommentar = ?, " +
				"vedltekst = ?, deteksjon = ?, analysetype = ?, ledeord = ?, rcm_erfaring = ?, " +
				"rcm_anb = ?, rcm_innf = ?, rcm_spm = ?, roshendelse = ?, rosarsaksgrp = ?, " +
				"rosarsak = ?, rosargumenter = ?, rosstyrbarhet = ?, roseksisterende = ?, rosoppfolging = ?, " +
				"historikk = ?, timestamp = ? " +
                "where analyse_id = ? and timestamp = ?";
				activeconn.NewUpdateCommand(s_commandtext);
				// analyse_id is in the set list itself, so an update can change the key, while the
				// where clause still locates the row through the binding at the end.
				activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
				activeconn.NewParameter("Update", "kategori", "varchar2", 10);
				activeconn.NewParameter("Update", "revisjon", "varchar2", 10);
				activeconn.NewParameter("Update", "objid", "int", 0);
				activeconn.NewParameter("Update", "parent_objectid", "int", 0);
				activeconn.NewParameter("Update", "analyseobjekt_tekst", "varchar2", 4000);
				activeconn.NewParameter("Update", "funktype", "varchar2", 30);
				activeconn.NewParameter("Update", "funksjon", "varchar2", 10);
				activeconn.NewParameter("Update", "funkfeil", "varchar2", 10);
				activeconn.NewParameter("Update", "opertilst", "varchar2", 10);
				activeconn.NewParameter("Update", "skjult", "varchar2", 3);
				activeconn.NewParameter("Update", "feilmode", "varchar2", 10);
				activeconn.NewParameter("Update", "feilaarsak", "varchar2", 10);
				activeconn.NewParameter("Update", "feileffekt1", "varchar2", 4000);
				activeconn.NewParameter("Update", "feileffekt2", "varchar2", 4000);
				activeconn.NewParameter("Update", "mtbf", "double", 0);
				activeconn.NewParameter("Update", "mtbf_enh", "varchar2", 3);
                activeconn.NewParameter("Update", "mdt", "double", 0);
				activeconn.NewParameter("Update", "mdt_enh", "varchar2", 3);
				activeconn.NewParameter("Update", "gjelder_for", "varchar2", 10);
				activeconn.NewParameter("Update", "hendelse_tekst", "varchar2", 4000);
				activeconn.NewParameter("Update", "aarsak_tekst", "varchar2", 4000);
				activeconn.NewParameter("Update", "konsekvens_tekst", "varchar2", 4000);
				activeconn.NewParameter("Update", "frekvens", "varchar2", 10);
				activeconn.NewParameter("Update", "konsekvens", "varchar2", 10);
				activeconn.NewParameter("Update", "driftstid", "double", 0);
				activeconn.NewParameter("Update", "levetid", "varchar2", 30);
				activeconn.NewParameter("Update", "vedltype", "varchar2", 10);
				activeconn.NewParameter("Update", "anb_vedltype", "varchar2", 10);
				activeconn.NewParameter("Update", "avd", "varchar2", 10);
				activeconn.NewParameter("Update", "nedetid", "double", 0);
				activeconn.NewParameter("Update", "nedetid_enh", "varchar2", 3);
				activeconn.NewParameter("Update", "okon_int", "double", 0);
				activeconn.NewParameter("Update", "okon_int_enh", "varchar2", 3);
				activeconn.NewParameter("Update", "interv", "double", 0);
				activeconn.NewParameter("Update", "interv_enh", "varchar2", 3);
				activeconn.NewParameter("Update", "omstendighet", "varchar2", 10);
				activeconn.NewParameter("Update", "status", "varchar2", 30);
				activeconn.NewParameter("Update", "utfort_av", "varchar2", 10);
				activeconn.NewParameter("Update", "utfort_dato", "date", 70);
				activeconn.NewParameter("Update", "endret_av", "varchar2", 10);
				activeconn.NewParameter("Update", "endret_dato", "date", 70);
				activeconn.NewParameter("Update", "kommentar", "varchar2", 4000);
				activeconn.NewParameter("Update", "vedltekst", "varchar2", 4000);
				activeconn.NewParameter("Update", "deteksjon", "varchar2", 10);
				activeconn.NewParameter("Update", "analysetype", "varchar2", 10);
				activeconn.NewParameter("Update", "ledeord", "varchar2", 10);
				activeconn.NewParameter("Update", "rcm_erfaring", "varchar2", 4000);
				activeconn.NewParameter("Update", "rcm_anb", "varchar2", 4000);
				activeconn.NewParameter("Update", "rcm_innf", "varchar2", 4000);
				activeconn.NewParameter("Update", "rcm_spm", "varchar2", 4000);
				activeconn.NewParameter("Update", "roshendelse", "varchar2", 10);
				activeconn.NewParameter("Update", "rosarsaksgrp", "varchar2", 10);
				activeconn.NewParameter("Update", "rosarsak", "varchar2", 10);
				activeconn.NewParameter("Update", "rosargumenter", "varchar2", 4000);
				activeconn.NewParameter("Update", "rosstyrbarhet", "varchar2", 10);
				activeconn.NewParameter("Update", "roseksisterende", "varchar2", 4000);
				activeconn.NewParameter("Update", "rosoppfolging", "varchar2", 10);
				activeconn.NewParameter("Update", "historikk", "varchar2", 4000);
				activeconn.NewParameterNew("Update", "timestamp", "varchar2", 30);
				// These two bindings fill the two question marks after "where". They must stay
				// last, after the 60 set values.
				activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
				activeconn.NewParameterOld("Update", "timestamp", "varchar2", 30);
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Adds to ds_object an empty table named s_table with the same 60 columns in the same
		/// order as fields_t163rcm_analyse. Each column is typed int, double, DateTime or string to
		/// match the parameter types of the commands. If ds_object already holds a table with that
		/// name, Tables.Add throws DuplicateNameException, which the catch drops, so the existing
		/// table stays as it was.
		/// </summary>
		public void t163rcm_analyse_DataSet(ref DataSet ds_object, string s_table)
		{
			try
			{
				DataTable dt = new DataTable(s_table);
				dt.Columns.Add(new DataColumn("analyse_id", typeof(int)));
				dt.Columns.Add(new DataColumn("kategori", typeof(string)));
				dt.Columns.Add(new DataColumn("revisjon", typeof(string)));
				dt.Columns.Add(new DataColumn("objid", typeof(int)));
				dt.Columns.Add(new DataColumn("parent_objectid", typeof(int)));
				dt.Columns.Add(new DataColumn("analyseobjekt_tekst", typeof(string)));
				dt.Columns.Add(new DataColumn("funktype", typeof(string)));
				dt.Columns.Add(new DataColumn("funksjon", typeof(string)));
				dt.Columns.Add(new DataColumn("funkfeil", typeof(string)));
				dt.Columns.Add(new DataColumn("opertilst", typeof(string)));
				dt.Columns.Add(new DataColumn("skjult", typeof(string)));
				dt.Columns.Add(new DataColumn("feilmode", typeof(string)));
				dt.Columns.Add(new DataColumn("feilaarsak", typeof(string)));
				dt.Columns.Add(new DataColumn("feileffekt1", typeof(string)));
				dt.Columns.Add(new DataColumn("feileffekt2", typeof(string)));
				dt.Columns.Add(new DataColumn("mtbf", typeof(double)));
				dt.Columns.Add(new DataColumn("mtbf_enh", typeof(string)));
				dt.Columns.Add(new DataColumn("mdt", typeof(double)));
				dt.Columns.Add(new DataColumn("mdt_enh", typeof(string)));
				dt.Columns.Add(new DataColumn("gjelder_for", typeof(string)));
				dt.Columns.Add(new DataColumn("hendelse_tekst", typeof(string)));
				dt.Columns.Add(new DataColumn("aarsak_tekst", typeof(string)));
				dt.Columns.Add(new DataColumn("konsekvens_tekst", typeof(string)));
				dt.Columns.Add(new DataColumn("frekvens", typeof(string)));
				dt.Columns.Add(new DataColumn("konsekvens", typeof(string)));
				dt.Columns.Add(new DataColumn("driftstid", typeof(double)));
				dt.Columns.Add(new DataColumn("levetid", typeof(string)));
				dt.Columns.Add(new DataColumn("vedltype", typeof(string)));
				dt.Columns.Add(new DataColumn("anb_vedltype", typeof(string)));
				dt.Columns.Add(new DataColumn("avd", typeof(string)));
				dt.Columns.Add(new DataColumn("nedetid", typeof(double)));
				dt.Columns.Add(new DataColumn("nedetid_enh", typeof(string)));
				dt.Columns.Add(new DataColumn("okon_int", typeof(double)));
				dt.Columns.Add(new DataColumn("okon_int_enh", typeof(string)));
				dt.Columns.Add(new DataColumn("interv", typeof(double)));
				dt.Columns.Add(new DataColumn("interv_enh", typeof(string)));
				dt.Columns.Add(new DataColumn("omstendighet", typeof(string)));
				dt.Columns.Add(new DataColumn("status", typeof(string)));
				dt.Columns.Add(new DataColumn("utfort_av", typeof(string)));
				dt.Columns.Add(new DataColumn("utfort_dato", typeof(DateTime)));
				dt.Columns.Add(new DataColumn("endret_av", typeof(string)));
				dt.Columns.Add(new DataColumn("endret_dato", typeof(DateTime)));
				dt.Columns.Add(new DataColumn("kommentar", typeof(string)));
				dt.Columns.Add(new DataColumn("vedltekst", typeof(string)));
				dt.Columns.Add(new DataColumn("deteksjon", typeof(string)));
				dt.Columns.Add(new DataColumn("analysetype", typeof(string)));
				dt.Columns.Add(new DataColumn("ledeord", typeof(string)));
				dt.Columns.Add(new DataColumn("rcm_erfaring", typeof(string)));
				dt.Columns.Add(new DataColumn("rcm_anb", typeof(string)));
				dt.Columns.Add(new DataColumn("rcm_innf", typeof(string)));
				dt.Columns.Add(new DataColumn("rcm_spm", typeof(string)));
				dt.Columns.Add(new DataColumn("roshendelse", typeof(string)));
				dt.Columns.Add(new DataColumn("rosarsaksgrp", typeof(string)));
				dt.Columns.Add(new DataColumn("rosarsak", typeof(string)));
				dt.Columns.Add(new DataColumn("rosargumenter", typeof(string)));
				dt.Columns.Add(new DataColumn("rosstyrbarhet", typeof(string)));
				dt.Columns.Add(new DataColumn("roseksisterende", typeof(string)));
				dt.Columns.Add(new DataColumn("rosoppfolging", typeof(string)));
				dt.Columns.Add(new DataColumn("historikk", typeof(string)));
				dt.Columns.Add(new DataColumn("timestamp", typeof(string)));
				ds_object.Tables.Add(dt);
			}
			catch(Exception) { }
		}

		/// <summary>
		/// Passes the table to activeconn.DeleteFromTable without looping over its rows, so which
		/// rows get deleted is decided by that call. A missing table named s_table counts as
		/// success and returns "OK". Errors come back as text: JTMessage for a cDBException and
		/// Message for any other exception.
		/// </summary>
		public string Save_t163rcm_analyse_delete(ref DataSet ds, string s_table)
		{
			string s_ret = "OK";
			try
			{
				DataTable dt = ds.Tables[s_table];
				if(dt == null) { return s_ret; }
				Set_t163rcm_analyse_DeleteCommand(); // Set the parameters of the delete command for t163rcm_analyse
        s_ret = activeconn.DeleteFromTable(ref dt);
			}
			catch(cDBException ex) { s_ret = ex.JTMessage; }
			catch(Exception ex) { s_ret = ex.Message; }
			finally {}
			return s_ret;
		}
    
		/// <summary>
		/// Prepares each row in state Added and then inserts the whole table. Each such row gets a
		/// new timestamp string from JTTicks, the current user in utfort_av and the current time in
		/// utfort_dato, overwriting any values set earlier. Empty fields are filled in as well: a
		/// DBNull analyse_id converts to an empty string, so the length test catches it and the row
		/// gets GetNextAnalysisId().
		/// </summary>
		public string Save_t163rcm_analyse_insert(ref DataSet ds_object, string s_table, string s_bestref)
		{
			string s_ret = "OK";
			try
			{
				DataTable dt = ds_object.Tables[s_table];
				if(dt == null) { return s_ret; }
				DataRow dr;
				// Rows in any other state are skipped here, including Modified ones, which
				// Save_t163rcm_analyse_update handles.
				for(int i = 0; i < dt.Rows.Count; i++)
				{
					dr = dt.Rows[i];
					// Record must have changed and left in edit mode. Note the EndEdit.
					if(dr.RowState != DataRowState.Added) { continue; }
					// The timestamp written here is the value the delete and update commands later
					// compare against in their where clause.
					dr["timestamp"] = JTLib.cFunctions.JTTicks().ToString();
					dr["utfort_av"] = JTLib.cStartData.JTUser;
					dr["utfort_dato"] = DateTime.Now;
                    // If the analyse_id is empty, get the next unused number
				    if(dr["analyse_id"].ToString().Length == 0) { dr["analyse_id"] = GetNextAnalysisId(); }
                    // Example: a new row with revisjon null and gjelder_for "X" gets revisjon "0"
                    // and keeps "X"; a row with gjelder_for null gets "E".
                    if(dr["revisjon"].ToString().Length == 0) { dr["revisjon"] = "0"; }
                    if(dr["gjelder_for"].ToString().Length == 0) { dr["gjelder_for"] = "E"; }
                    // Runs once per added row, so three new rows call it three times, each time
                    // before that row's EndEdit.
                    SaveDownTimeCosts();
                    // Ends any edit begun on the row, so the values set above are part of its
                    // current version before the write.
                    dr.EndEdit();
				}
				Set_t163rcm_analyse_InsertCommand(); // Set the parameters of the insert command for t163rcm_analyse
                // The result of InsertIntoTable becomes the return value as it is; unlike the t164
                // methods, a result other than "OK" is not rethrown.
                s_ret = activeconn.InsertIntoTable(ref dt);
			}
			catch(cDBException ex) { s_ret = ex.JTMessage; }
			catch(Exception ex) { s_ret = ex.Message; }
			finally {}
			return s_ret;
		}

		/// <summary>
		/// Stamps each Modified row with the current user in endret_av, the current time in
		/// endret_dato and a new timestamp, then runs the update. Setting these fields changes only
		/// the row's current version. The original version, which a DataRow keeps until its changes
		/// are accepted, still holds the timestamp that was read.
		/// </summary>
		public string Save_t163rcm_analyse_update(ref DataSet ds_object, string s_table)
		{
			string s_ret = "OK";
			try
			{
				DataTable dt = ds_object.Tables[s_table];
				if(dt == null) { return s_ret; }
				DataRow dr;
				for(int i = 0; i < dt.Rows.Count; i++)
				{
					dr = dt.Rows[i];
					// Record must have changed and left in edit mode. Note the EndEdit.
					if(dr.RowState != DataRowState.Modified) { continue; }
					dr["endret_av"] = JTLib.cStartData.JTUser;
					dr["endret_dato"] = DateTime.Now;
					dr["timestamp"] = JTLib.cFunctions.JTTicks().ToString();
                    // As in the insert path, this runs once for each modified row, before that
                    // row's EndEdit.
                    SaveDownTimeCosts();
                    dr.EndEdit();
				}
				Set_t163rcm_analyse_UpdateCommand(); // Set the parameters of the update command for t163rcm_analyse
                s_ret = activeconn.UpdateTable(ref dt);
			}
			catch(cDBException ex) { s_ret = ex.JTMessage; }
			catch(Exception ex) { s_ret = ex.Message; }
			finally {}
			return s_ret;
		}

		/// <summary>
		/// The nine columns of t164rcm_kostnader. The insert, update and DataSet builder below list
		/// them in this same order.
		/// </summary>
		public const string sel_t164rcm_kostnader = "select analyse_id, vedltype, intervtype, interv, interv_enh, " +
			"interv2, interv2_enh, param1, param2 from t164rcm_kostnader";

		/// <summary>
		/// Unlike Select_t163rcm_analyse, this property is an instance member, so reading it needs
		/// a cAnalysis object.
		/// </summary>
		public string Select_t164rcm_kostnader
		{
			get { return sel_t164rcm_kostnader; }
		}

		/// <summary>
		/// Deletes by the pair analyse_id and vedltype. This table has no timestamp column, so
		/// nothing here checks whether the row changed since it was read.
		/// </summary>
		public void Set_t164rcm_kostnader_DeleteCommand()
		{
			try
			{
				string s_commandtext = "Delete from  t164rcm_kostnader where analyse_id = ? and vedltype = ?";
				activeconn.NewDeleteCommand(s_commandtext);
				activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
				activeconn.NewParameterOld("Delete", "vedltype", "varchar2", 10);
			}
			catch(Exception)
			{
			}
		}
    
		/// <summary>
		/// Nine placeholders and nine NewParameter calls in column order. intervtype, interv_enh
		/// and interv2_enh get width 1 here, while interv_enh in t163rcm_analyse has width 3.
		/// </summary>
		public void Set_t164rcm_kostnader_InsertCommand()
		{
			try
			{
				string s_commandtext = "Insert into t164rcm_kostnader (analyse_id, vedltype, intervtype, interv, interv_enh, interv2, interv2_enh, " + 
					"param1, param2) values (?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand(s_commandtext);
				activeconn.NewParameter("Insert", "analyse_id", "int", 0);
				activeconn.NewParameter("Insert", "vedltype", "varchar2", 10);
				activeconn.NewParameter("Insert", "intervtype", "varchar2", 1);
				activeconn.NewParameter("Insert", "interv", "double", 0);
				activeconn.NewParameter("Insert", "interv_enh", "varchar2", 1);
				activeconn.NewParameter("Insert", "interv2", "double", 0);
				activeconn.NewParameter("Insert", "interv2_enh", "varchar2", 1);
				activeconn.NewParameter("Insert", "param1", "double", 0);
				activeconn.NewParameter("Insert", "param2", "double", 0);
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Both key columns are in the set list through NewParameterNew and again in the where
		/// clause through NewParameterOld, which gives 11 placeholders. Changing vedltype therefore
		/// rewrites the key of the row that the two where bindings match.
		/// </summary>
		public void Set_t164rcm_kostnader_UpdateCommand()
		{
			try
			{
				string s_commandtext = "Update t164rcm_kostnader set analyse_id = ?, vedltype= ?, intervtype= ?, interv= ?, interv_enh= ?, interv2= ?, interv2_enh= ?, " +
					"param1= ?, param2 = ? where analyse_id = ? and vedltype = ?";
				activeconn.NewUpdateCommand(s_commandtext);
				activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
				activeconn.NewParameterNew("Update", "vedltype", "varchar2", 10);
				activeconn.NewParameter("Update", "intervtype", "varchar2", 1);
				activeconn.NewParameter("Update", "interv", "double", 0);
				activeconn.NewParameter("Update", "interv_enh", "varchar2", 1);
				activeconn.NewParameter("Update", "interv2", "double", 0);
				activeconn.NewParameter("Update", "interv2_enh", "varchar2", 1);
				activeconn.NewParameter("Update", "param1", "double", 0);
				activeconn.NewParameter("Update", "param2", "double", 0);
				activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
				activeconn.NewParameterOld("Update", "vedltype", "varchar2", 10);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Builds the same kind of table as the t163 builder but has no try block, so a duplicate
		/// table name throws to the caller. InsertNewRow_t164rcm_kostnader checks for the table
		/// first, so its call avoids that case.
		/// </summary>
		public void t164rcm_kostnader_DataSet(ref DataSet ds_object, string s_tablename)
		{
			DataTable dt = new DataTable(s_tablename);
			dt.Columns.Add(new DataColumn("analyse_id", typeof(int)));
			dt.Columns.Add(new DataColumn("vedltype", typeof(string)));
			dt.Columns.Add(new DataColumn("intervtype", typeof(string)));
			dt.Columns.Add(new DataColumn("interv", typeof(double)));
			dt.Columns.Add(new DataColumn("interv_enh", typeof(string)));
			dt.Columns.Add(new DataColumn("interv2", typeof(double)));
			dt.Columns.Add(new DataColumn("interv2_enh", typeof(string)));
			dt.Columns.Add(new DataColumn("param1", typeof(double)));
			dt.Columns.Add(new DataColumn("param2", typeof(double)));
			ds_object.Tables.Add(dt);
		}

		/// <summary>
		/// Makes sure a table named t164rcm_kostnader exists, then adds one row with only
		/// analyse_id set. The row enters state Added, which is the state
		/// Save_t164rcm_kostnader_insert looks for. s_analyse is a string stored into an int
		/// column, so DataRow converts it: "42" stores 42, while "" or "abc" throws, and the
		/// exception message is returned instead of "OK".
		/// </summary>
		public string InsertNewRow_t164rcm_kostnader(ref DataSet ds, string s_analyse)
		{
			string s_ret = "OK";
			try
			{
				if(ds.Tables["t164rcm_kostnader"] == null) { t164rcm_kostnader_DataSet(ref ds, "t164rcm_kostnader"); }
				DataRow dr = ds.Tables["t164rcm_kostnader"].NewRow();
				dr["analyse_id"] = s_analyse;
				ds.Tables["t164rcm_kostnader"].Rows.Add(dr);
			}
			catch(cDBException ex) { s_ret = ex.JTMessage; }
			catch(Exception ex) { s_ret = ex.Message; }
			return s_ret;
		}

		/// <summary>
		/// Sets analyse_id to s_analyse on each Added row whose analyse_id is empty, converting it
		/// to int as in InsertNewRow_t164rcm_kostnader, then inserts the table. Rows made by
		/// InsertNewRow_t164rcm_kostnader already carry an id and keep it.
		/// </summary>
		public string Save_t164rcm_kostnader_insert(ref DataSet ds_object, string s_analyse)
		{
			string s_ret = "OK";
			try
			{
				DataTable dt = ds_object.Tables["t164rcm_kostnader"];
				if(dt == null) { return s_ret; }
				DataRow dr;
				for(int i = 0; i < dt.Rows.Count; i++)
				{
					dr = dt.Rows[i];
					// Record must have changed and left in edit mode. Note the EndEdit.
					if(dr.RowState != DataRowState.Added) { continue; }
					if(dr["analyse_id"].ToString().Length == 0) { dr["analyse_id"] = s_analyse; }
					dr.EndEdit();
				}
				Set_t164rcm_kostnader_InsertCommand();
                s_ret = activeconn.InsertIntoTable(ref dt);
				// A result other than "OK" is thrown as cDBException and caught just below, so the
				// method still returns a string and the exception never reaches the caller.
				if(s_ret != "OK") { throw new cDBException(s_ret); }
			}
			catch(cDBException ex) { s_ret = ex.JTMessage; }
			catch(Exception ex) { s_ret = ex.Message; }
			finally {}
			return s_ret;
		}

		/// <summary>
		/// Only ends edits on Modified rows before passing the table to UpdateTable. Unlike the
		/// analysis update, no user, date or timestamp fields are stamped, because this table has
		/// none of those columns.
		/// </summary>
		public string Save_t164rcm_kostnader_update(ref DataSet ds_object)
		{
			string s_ret = "OK";
			try
			{
				DataTable dt = ds_object.Tables["t164rcm_kostnader"];
				if(dt == null) { return s_ret; }
				DataRow dr;
				for(int i = 0; i < dt.Rows.Count; i++)
				{
					dr = dt.Rows[i];
					// Record must have changed and left in edit mode. Note the EndEdit.
					if(dr.RowState != DataRowState.Modified) { continue; }
					dr.EndEdit();
				}
				Set_t164rcm_kostnader_UpdateCommand();
                s_ret = activeconn.UpdateTable(ref dt);
				// As in the insert method, a failure text is rethrown and caught below, so the
				// caller gets it back as the returned string.
				if(s_ret != "OK") { throw new cDBException(s_ret); }
			}
			catch(cDBException ex) { s_ret = ex.JTMessage; }
			catch(Exception ex) { s_ret = ex.Message; }
			finally {}
			return s_ret;
		}

        /// <summary>
        /// Has no where clause, so as written it reads every row of rcm_revisjoner.
        /// </summary>
        public const string sel_rcm_revisjoner = "select analyse_id, rev_analyse_id, revisjon, kommentar from rcm_revisjoner";

        /// <summary>
        /// Fifteen columns from t233analysekategori with no filter, so every category row is read.
        /// </summary>
        public const string sel_t233analysekategori = "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, " +
			"aks_risiko, uaks_risiko, risiko, beslutn, vedlhold, jobbpakker, kostnader, feilinfo from t233analysekategori";

		/// <summary>
		/// Has no where or order by clause, so rows come back in whatever order the database
		/// returns them.
		/// </summary>
		public const string sel_analysehistorikk = "select analyse_id, indeks, dato, brukerid, deltakere, kommentar from analysehistorikk";

	}
}
