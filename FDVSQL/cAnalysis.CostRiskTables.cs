/*
 * Maps five database tables (t165rcm_kost_rader, t166rcm_risiko, t167rcm_beslutn, t185rcm_resdeler
 * and rcm_vedltilt) between DataTables in a DataSet and the database through the shared activeconn
 * object. For the first four tables, one method builds the local DataTable schema, InsertNewRow_*
 * adds a row stamped with the analysis id, and the Save_*_insert, _update and _delete methods
 * prepare the matching positional ? command on activeconn just before handing the whole DataTable
 * to InsertIntoTable, UpdateTable or DeleteFromTable. Status is returned as a string: "OK" on
 * success, otherwise the text of the caught exception, with non-OK results from activeconn turned
 * into a DatabaseException whose DatabaseMessage is returned. In t165rcm_kost_rader, kosttype P
 * rows get pris recomputed at save time, and SaveDownTimeCosts fills kosttype N rows from the
 * first t163rcm_analyse row in the class's own ds_object. rcm_vedltilt gets only delete and insert
 * command builders.
 */
using System;
using System.Data;

using CommonLibraries.DatabaseManager;
using FDVLib.FDV_exception;
using FDVLib.FDVGlobals;

namespace FDVSQL
{
    public partial class cAnalysis : cObject
    {
        #region t165rcm_kost_rader
        /// <summary>
        /// Builds the delete statement for t165rcm_kost_rader on activeconn, keyed by analyse_id,
        /// vedltype, kosttype and kode. The ? markers carry no names, so the parameters are
        /// registered in the same order as the markers; an exception during setup is caught and
        /// discarded, and the method returns nothing either way.
        /// </summary>
        public void Set_t165rcm_kost_rader_DeleteCommand()
        {
            try
            {
                string sql_query = "Delete from  t165rcm_kost_rader where " +
                                           "analyse_id = ? " + "and vedltype = ? " + "and kosttype = ? " + "and kode = ?";

                this.activeconn.NewDeleteCommand(sql_query);
                // NewParameterOld is the same call the update command uses for its WHERE clause,
                // so the delete key and the update key are bound the same way.
                this.activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
                this.activeconn.NewParameterOld("Delete", "vedltype", "varchar2", 10);
                this.activeconn.NewParameterOld("Delete", "kosttype", "varchar2", 10);
                this.activeconn.NewParameterOld("Delete", "kode", "varchar2", 80);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Eight columns, eight ? markers and eight NewParameter calls in matching order; adding a
        /// column means changing the column list, the marker list and the parameter calls together.
        /// </summary>
        public void Set_t165rcm_kost_rader_InsertCommand()
        {
            try
            {
                string sql_query = "Insert into t165rcm_kost_rader (" +
                                        "analyse_id, vedltype, kosttype, kode, ant_pers, antall, antall_enh, pris" +
                                        ") values (" +
                                        "?, ?, ?, ?, ?, ?, ?, ?" +
                                        ")";

                this.activeconn.NewInsertCommand(sql_query);
                this.activeconn.NewParameter("Insert", "analyse_id", "int", 0);
                this.activeconn.NewParameter("Insert", "vedltype", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "kosttype", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "kode", "varchar2", 80);
                this.activeconn.NewParameter("Insert", "ant_pers", "int", 0);
                this.activeconn.NewParameter("Insert", "antall", "double", 0);
                this.activeconn.NewParameter("Insert", "antall_enh", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "pris", "double", 0);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// The SET list has eight markers and the WHERE clause four, twelve in all. The four key
        /// columns are registered twice, first with NewParameterNew for the SET positions and last
        /// with NewParameterOld for the WHERE positions, with the plain NewParameter calls for
        /// ant_pers, antall, antall_enh and pris in between.
        /// </summary>
        public void Set_t165rcm_kost_rader_UpdateCommand()
        {
            try
            {
                string sql_query = "Update t165rcm_kost_rader " +
                                        "set analyse_id = ?, vedltype = ?, kosttype = ?, kode = ?, ant_pers = ?, antall = ?, antall_enh = ?, pris = ? " +
                                        "where " +
                                            "analyse_id = ? " + "and vedltype = ? " + "and kosttype = ? " + "and kode = ?";

                this.activeconn.NewUpdateCommand(sql_query);
                this.activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
                this.activeconn.NewParameterNew("Update", "vedltype", "varchar2", 10);
                this.activeconn.NewParameterNew("Update", "kosttype", "varchar2", 10);
                this.activeconn.NewParameterNew("Update", "kode", "varchar2", 80);
                this.activeconn.NewParameter("Update", "ant_pers", "int", 0);
                this.activeconn.NewParameter("Update", "antall", "double", 0);
                this.activeconn.NewParameter("Update", "antall_enh", "varchar2",10);
                this.activeconn.NewParameter("Update", "pris", "double", 0);
                // These four must stay last because they fill the WHERE markers, which come after
                // every SET marker in the statement.
                this.activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
                this.activeconn.NewParameterOld("Update", "vedltype", "varchar2", 10);
                this.activeconn.NewParameterOld("Update", "kosttype", "varchar2", 10);
                this.activeconn.NewParameterOld("Update", "kode", "varchar2", 80);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Adds a DataTable named s_tablename with the eight columns written by the insert and
        /// update commands, using the same names as the command parameters. Adding a second table
        /// with the same name makes Tables.Add throw DuplicateNameException, which is why the
        /// InsertNewRow method checks for the table first.
        /// </summary>
        public void t165rcm_kost_rader_DataSet(ref DataSet ds_object, string s_tablename)
        {
            DataTable dt = new DataTable(s_tablename);

            dt.Columns.Add(new DataColumn("analyse_id", System.Type.GetType("System.Int32")));
            dt.Columns.Add(new DataColumn("vedltype", System.Type.GetType("System.String")));
            dt.Columns.Add(new DataColumn("kosttype", System.Type.GetType("System.String")));
            dt.Columns.Add(new DataColumn("kode", System.Type.GetType("System.String")));
            dt.Columns.Add(new DataColumn("ant_pers", System.Type.GetType("System.Int32")));
            dt.Columns.Add(new DataColumn("antall", System.Type.GetType("System.Double")));
            dt.Columns.Add(new DataColumn("antall_enh", System.Type.GetType("System.String")));
            dt.Columns.Add(new DataColumn("pris", System.Type.GetType("System.Double")));
            ds_object.Tables.Add(dt);
        }
        /// <summary>
        /// Appends one row to t165rcm_kost_rader, creating the table on first use, and sets only
        /// analyse_id; every other column stays DBNull. The row is in Added state, so the next
        /// Save_t165rcm_kost_rader_insert picks it up.
        /// </summary>
        public string InsertNewRow_t165rcm_kost_rader(ref DataSet ds, string s_analyse)
        {
            string s_returnstring = "OK";
            try
            {
                // A null lookup by name means the table has not been created in this DataSet yet.
                if (ds.Tables["t165rcm_kost_rader"] == null)
                {
                    this.t165rcm_kost_rader_DataSet(ref ds, "t165rcm_kost_rader");

                }
                DataRow newrow;

                newrow = ds.Tables["t165rcm_kost_rader"].NewRow();

                // s_analyse is a string stored into an Int32 column; DataRow converts it, so "42"
                // becomes 42, while a value such as "" or "x" makes the assignment throw, no row
                // is added and that message is returned instead of "OK".
                newrow["analyse_id"] = s_analyse;

                ds.Tables["t165rcm_kost_rader"].Rows.Add(newrow);
            }
            catch (DatabaseException e)
            {
                s_returnstring = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_returnstring = e.Message;
            }
            return s_returnstring;
        }
        /// <summary>
        /// Saves new rows of t165rcm_kost_rader. Added rows are completed first, with a missing
        /// analyse_id filled from s_analyse and pris recomputed for kosttype P, then the insert
        /// command is prepared and the whole table goes to InsertIntoTable. A missing table is not
        /// an error and yields "OK".
        /// </summary>
        public string Save_t165rcm_kost_rader_insert(ref DataSet ds_object, string s_analyse)
        {
            string s_returnstring = "OK";
            try
            {
                DataTable dt = ds_object.Tables["t165rcm_kost_rader"];
                if (dt != null)
                {
                    foreach (DataRow r in dt.Rows)
                    {
                        if (r.RowState == DataRowState.Added)
                        {
                            // DBNull converts to an empty string, so this fills rows added without
                            // an id, such as the KV row SaveDownTimeCosts creates, and keeps an id
                            // that is already set.
                            if (r["analyse_id"].ToString().Length == 0)
                            {
                                r["analyse_id"] = s_analyse;
                            }
                            if (r["kosttype"].ToString() == "P")
                            {
                                r["pris"] = cCommonSQL.GetPricePerHour(this.activeconn, r["kode"].ToString())
                                            * FindHours("P", Convert.ToDouble(r["antall"]), r["antall_enh"].ToString());
                            }
                            // EndEdit commits any pending edit on the row so the values just set
                            // are the current ones when the table is written.
                            r.EndEdit();
                        }
                    }
                    // The command is prepared right before it is used, on the same activeconn that
                    // every table in this class goes through.
                    this.Set_t165rcm_kost_rader_InsertCommand();
                    // activeconn reports success as the string "OK"; any other text is turned into
                    // a DatabaseException so it leaves through the same catch as other database
                    // errors and its DatabaseMessage is returned.
                    s_returnstring = this.activeconn.InsertIntoTable(dt);
                    if (s_returnstring != "OK")
                    {
                        throw new DatabaseException(s_returnstring);
                    }
                }
            }
            catch (DatabaseException e)
            {
                s_returnstring = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_returnstring = e.Message;
            }
            return s_returnstring;
        }
        /// <summary>
        /// Update counterpart: Modified rows of kosttype P get pris recomputed exactly as on
        /// insert, then the update command is prepared and the table passed to UpdateTable.
        /// analyse_id is not filled in here.
        /// </summary>
        public string Save_t165rcm_kost_rader_update(ref DataSet ds_object)
        {
            string s_returnstring = "OK";
            try
            {
                DataTable dt = ds_object.Tables["t165rcm_kost_rader"];
                if (dt != null)
                {
                    foreach (DataRow r in dt.Rows)
                    {
                        if (r.RowState == DataRowState.Modified)
                        {
                            // Recomputing at save time keeps pris in step with edits to kode,
                            // antall or antall_enh; assigning pris leaves the row in Modified
                            // state.
                            if (r["kosttype"].ToString() == "P")
                            {
                                r["pris"] = cCommonSQL.GetPricePerHour(this.activeconn, r["kode"].ToString())
                                            * FindHours("P", Convert.ToDouble(r["antall"]), r["antall_enh"].ToString());
                            }
                            r.EndEdit();
                        }
                    }
                    this.Set_t165rcm_kost_rader_UpdateCommand();
                    s_returnstring = this.activeconn.UpdateTable(dt);
                    if (s_returnstring != "OK")
                    {
                        throw new DatabaseException(s_returnstring);
                    }
                }
            }
            catch (DatabaseException e)
            {
                s_returnstring = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_returnstring = e.Message;
            }
            return s_returnstring;
        }
        /// <summary>
        /// Prepares the delete command and passes the whole table to DeleteFromTable; no row is
        /// selected or changed here, so which rows are removed is decided inside DeleteFromTable.
        /// </summary>
        public string Save_t165rcm_kost_rader_delete(ref DataSet ds_object)
        {
            string s_returnstring = "OK";
            try
            {
                DataTable dt = ds_object.Tables["t165rcm_kost_rader"];
                if (dt != null)
                {
                    this.Set_t165rcm_kost_rader_DeleteCommand();
                    s_returnstring = this.activeconn.DeleteFromTable(dt);
                    if (s_returnstring != "OK")
                    {
                        throw new DatabaseException(s_returnstring);
                    }
                }
            }
            catch (DatabaseException e)
            {
                s_returnstring = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_returnstring = e.Message;
            }
            return s_returnstring;
        }
        /// <summary>
        /// Updates the kosttype N rows of t165rcm_kost_rader from the analysis held in the
        /// ds_object field, not a parameter. Work happens only when ObjectFound is set, the first
        /// t163rcm_analyse row has a kategori, the lookup in t233analysekategori yields J and
        /// gjelder_for is not empty; otherwise "OK" is returned with no row touched. Apart from the
        /// kategori lookup it sends nothing to the database and only changes rows in the DataSet.
        /// </summary>
        private string SaveDownTimeCosts()
        {
            string s_result = "OK";
            try
            {
                bool updated = false;
                // Starting value; it is replaced by gjelder_for whenever ObjectFound is true,
                // which is the only path that uses it.
                string s_dt_kode = "E";
                string s_rcmobj = "";
                if (ObjectFound)
                {
                    // All three values come from row 0 of t163rcm_analyse; an empty table makes
                    // Rows[0] throw and the message is returned.
                    s_dt_kode = ds_object.Tables["t163rcm_analyse"].Rows[0]["gjelder_for"].ToString();
                    s_rcmobj = ds_object.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();
                    string s_kategori = ds_object.Tables["t163rcm_analyse"].Rows[0]["kategori"].ToString();
                    if (s_kategori.Length > 0)
                    {
                        // Single quotes in the kategori are doubled so the value stays inside the
                        // SQL string literal, e.g. O'K becomes O''K.
                        string sql_kost = "select kostnader from t233analysekategori where kode = '" + s_kategori.Replace("'", "''") + "'";
                        // Starts as N; the cost rows are processed only if the value is J after
                        // the lookup.
                        string s_anv_kost = "N";
                        s_result = this.activeconn.GetText(sql_kost, ref s_anv_kost);
                        if (s_result != "OK")
                        {
                            throw new DatabaseException(s_result);
                        }
                        if (s_anv_kost == "J"
                            && s_dt_kode.Length > 0)
                        {
                            // If t165rcm_kost_rader is absent from ds_object this line throws a
                            // NullReferenceException, whose message is returned.
                            if (ds_object.Tables["t165rcm_kost_rader"].Rows.Count > 0)
                            {
                                foreach (DataRow r_kost in ds_object.Tables["t165rcm_kost_rader"].Rows)
                                {
                                    // Deleted rows are skipped before any field is read, because
                                    // reading a current value of a deleted DataRow throws
                                    // DeletedRowInaccessibleException. Only kosttype N rows are
                                    // changed; P and other rows are left alone.
                                    if (r_kost.RowState != DataRowState.Deleted && r_kost["kosttype"].ToString() == "N")
                                    {
                                        // A KV row takes its amount and unit straight from mdt and
                                        // mdt_enh; rows of other vedltype keep their own antall
                                        // and antall_enh, but all get kode and pris reset.
                                        if (r_kost["vedltype"].ToString() == "KV")
                                        {
                                            r_kost["antall"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["mdt"];
                                            r_kost["antall_enh"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["mdt_enh"];
                                            // Set when any KV row is refreshed, so the block below
                                            // adds a KV row only when no non-deleted KV row of
                                            // kosttype N exists.
                                            updated = true;
                                        }
                                        r_kost["kode"] = s_dt_kode;
                                        double d_downtime = 0.0;
                                        if (r_kost["antall"].ToString().Length > 0)
                                        {
                                            d_downtime = Convert.ToDouble(r_kost["antall"]);
                                        }
                                        // pris comes from FindDownTimeCosts with the row's
                                        // vedltype, the kode from gjelder_for, the amount, the
                                        // unit and objid; a KV row with mdt 12 passes 12 as the
                                        // amount.
                                        r_kost["pris"] = FindDownTimeCosts(this.activeconn, r_kost["vedltype"].ToString(),
                                                                            s_dt_kode, d_downtime, r_kost["antall_enh"].ToString(), s_rcmobj);
                                        r_kost.EndEdit();
                                    }
                                }
                            }
                            // No KV row was refreshed, so one is added with kosttype N and the
                            // current mdt and mdt_enh. analyse_id stays empty here;
                            // Save_t165rcm_kost_rader_insert fills an empty analyse_id on Added
                            // rows.
                            if (!updated
                                && s_dt_kode.Length > 0)
                            {
                                DataRow newrow;
                                newrow = ds_object.Tables["t165rcm_kost_rader"].NewRow();
                                newrow["vedltype"] = "KV";
                                newrow["kosttype"] = "N";
                                newrow["kode"] = s_dt_kode;
                                newrow["antall"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["mdt"];
                                newrow["antall_enh"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["mdt_enh"];
                                // pris is computed only when mdt has a value; otherwise the new
                                // row keeps a DBNull pris.
                                if (newrow["antall"].ToString().Length>0)
                                {
                                    newrow["pris"] = FindDownTimeCosts(this.activeconn, "KV", s_dt_kode,
                                                                        Convert.ToDouble(newrow["antall"]),
                                                                        newrow["antall_enh"].ToString(), s_rcmobj);
                                }
                                ds_object.Tables["t165rcm_kost_rader"].Rows.Add(newrow);
                            }
                        }
                    }
                }
            }
            catch (DatabaseException e)
            {
                s_result = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_result = e.Message;
            }
            return s_result;
        }
        #endregion t165rcm_kost_rader
		#region t166rcm_risiko
		/// <summary>
		/// Read-only access to the string held in sel_t166rcm_risiko.
		/// </summary>
		public string Select_t166rcm_risiko
		{
			get
			{
				return sel_t166rcm_risiko;
			}
		}
		/// <summary>
		/// Delete builder for t166rcm_risiko; a row is matched by analyse_id and risikopar, both
		/// int parameters registered with NewParameterOld in marker order.
		/// </summary>
		public void Set_t166rcm_risiko_DeleteCommand()
		{
			try
			{
				string sql_query = "Delete from t166rcm_risiko where " +
                                        "analyse_id = ? " + "and risikopar = ?";

				this.activeconn.NewDeleteCommand(sql_query);
				this.activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
				this.activeconn.NewParameterOld("Delete", "risikopar", "int", 0);
			}
			catch (Exception) {}
		}
		/// <summary>
		/// Six columns and six markers in matching order; kommentar allows up to 2000 characters,
		/// and risiko_nr from the local table is not among them.
		/// </summary>
		public void Set_t166rcm_risiko_InsertCommand()
		{
			try
			{
				string sql_query = "Insert into t166rcm_risiko (" +
                                        "analyse_id, risikopar, konsekvens, sannsynlighet, risiko, kommentar" +
                                        ") values (" +
                                        "?, ?, ?, ?, ?, ?" +
                                        ")";

				this.activeconn.NewInsertCommand(sql_query);
                this.activeconn.NewParameter("Insert", "analyse_id", "int", 0);
                this.activeconn.NewParameter("Insert", "risikopar", "int", 0);
                this.activeconn.NewParameter("Insert", "konsekvens", "varchar2", 10);
				this.activeconn.NewParameter("Insert", "sannsynlighet", "varchar2", 10);
				this.activeconn.NewParameter("Insert", "risiko", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "kommentar", "varchar2", 2000);
			}
			catch (Exception) {}
		}
		/// <summary>
		/// Eight markers: six in SET, filled by two NewParameterNew and four NewParameter calls,
		/// then the two WHERE markers filled by the NewParameterOld calls, which must stay last.
		/// </summary>
		public void Set_t166rcm_risiko_UpdateCommand()
		{
			try
			{
				string sql_query = "Update t166rcm_risiko " +
                                        "set analyse_id = ?, risikopar= ?, konsekvens= ?, sannsynlighet= ?, risiko= ?, kommentar = ? " +
                                    "where " +
                                        "analyse_id = ? and risikopar = ?";

				this.activeconn.NewUpdateCommand(sql_query);
                this.activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
                this.activeconn.NewParameterNew("Update", "risikopar", "int", 0);
                this.activeconn.NewParameter("Update", "konsekvens", "varchar2", 10);
				this.activeconn.NewParameter("Update", "sannsynlighet", "varchar2", 10);
				this.activeconn.NewParameter("Update", "risiko", "varchar2", 10);
                this.activeconn.NewParameter("Update", "kommentar", "varchar2", 2000);
                this.activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
				this.activeconn.NewParameterOld("Update", "risikopar", "int", 0);
			}
			catch (Exception) {}
		}
		/// <summary>
		/// The local table has seven columns: the six the commands write plus risiko_nr, which
		/// lives only in the DataSet and is never sent by the insert or update command.
		/// </summary>
		public void t166rcm_risiko_DataSet(ref DataSet ds_object, string s_tablename)
		{
			DataTable dt = new DataTable(s_tablename);

            dt.Columns.Add(new DataColumn("analyse_id", System.Type.GetType("System.Int32")));
			dt.Columns.Add(new DataColumn("risikopar", System.Type.GetType("System.Int32")));
			dt.Columns.Add(new DataColumn("konsekvens", System.Type.GetType("System.String")));
			dt.Columns.Add(new DataColumn("sannsynlighet", System.Type.GetType("System.String")));
			dt.Columns.Add(new DataColumn("risiko", System.Type.GetType("System.String")));
			dt.Columns.Add(new DataColumn("risiko_nr", System.Type.GetType("System.Int32")));
			dt.Columns.Add(new DataColumn("kommentar", System.Type.GetType("System.String")));
			ds_object.Tables.Add(dt);
		}
		/// <summary>
		/// Same pattern as InsertNewRow_t165rcm_kost_rader: create the table on first use, then add
		/// an Added row with only analyse_id set; a non-numeric s_analyse returns the conversion
		/// error instead of "OK".
		/// </summary>
		public string InsertNewRow_t166rcm_risiko(ref DataSet ds, string s_analyse)
		{
			string s_returnstring = "OK";
			try
			{
				if (ds.Tables["t166rcm_risiko"] == null)
				{
					this.t166rcm_risiko_DataSet(ref ds, "t166rcm_risiko");
						
				}
				DataRow newrow;
					
				newrow = ds.Tables["t166rcm_risiko"].NewRow();

                newrow["analyse_id"] = s_analyse;

                ds.Tables["t166rcm_risiko"].Rows.Add(newrow);
			}
			catch (DatabaseException e)
			{
				s_returnstring = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_returnstring = e.Message;
			}
			return s_returnstring;
		}
		/// <summary>
		/// Fills an empty analyse_id on Added rows from s_analyse, then prepares the insert command
		/// and passes the table to InsertIntoTable. No column is computed for this table.
		/// </summary>
		public string Save_t166rcm_risiko_insert(ref DataSet ds_object, string s_analyse)
		{
			string s_returnstring = "OK";
			try
			{
				DataTable dt = ds_object.Tables["t166rcm_risiko"];
				if (dt != null)
				{
					foreach (DataRow r in dt.Rows)
					{
						if (r.RowState == DataRowState.Added)
						{
							if (r["analyse_id"].ToString().Length == 0)
							{
                                r["analyse_id"] = s_analyse;
							}
							r.EndEdit();
						}
					}
					this.Set_t166rcm_risiko_InsertCommand();
					s_returnstring = this.activeconn.InsertIntoTable(dt);
					if (s_returnstring != "OK")
					{
						throw new DatabaseException(s_returnstring);
					}
				}
			}
			catch (DatabaseException e)
			{
				s_returnstring = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_returnstring = e.Message;
			}
			return s_returnstring;
        }
        /// <summary>
        /// Only calls EndEdit on Modified rows before preparing the update command and passing the
        /// table to UpdateTable; values go out as they were left in the DataSet.
        /// </summary>
        public string Save_t166rcm_risiko_update(ref DataSet ds_object)
		{
			string s_returnstring = "OK";
			try
			{
				DataTable dt = ds_object.Tables["t166rcm_risiko"];
				if (dt != null)
				{
					foreach (DataRow r in dt.Rows)
					{
						if (r.RowState == DataRowState.Modified)
						{
							r.EndEdit();
						}
					}
					this.Set_t166rcm_risiko_UpdateCommand();
					s_returnstring = this.activeconn.UpdateTable(dt);
					if (s_returnstring != "OK")
					{
						throw new DatabaseException(s_returnstring);
					}
				}
			}
			catch (DatabaseException e)
			{
				s_returnstring = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_returnstring = e.Message;
			}
			return s_returnstring;
        }
        /// <summary>
        /// Prepares the delete command and passes the whole table to DeleteFromTable; a missing
        /// table returns "OK".
        /// </summary>
        public string Save_t166rcm_risiko_delete(ref DataSet ds_object)
		{
			string s_returnstring = "OK";
			try
			{
				DataTable dt = ds_object.Tables["t166rcm_risiko"];
				if (dt != null)
				{
					this.Set_t166rcm_risiko_DeleteCommand();
					s_returnstring = this.activeconn.DeleteFromTable(dt);
					if (s_returnstring != "OK")
					{
						throw new DatabaseException(s_returnstring);
					}
				}
			}
			catch (DatabaseException e)
			{
				s_returnstring = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_returnstring = e.Message;
			}
			return s_returnstring;
		}
		#endregion t166rcm_risiko
		#region t167rcm_beslutn
		/// <summary>
		/// Read-only access to the string held in sel_t167rcm_beslutn.
		/// </summary>
		public string Select_t167rcm_beslutn
		{
			get
			{
				return sel_t167rcm_beslutn;
			}
		}
		/// <summary>
		/// Delete builder for t167rcm_beslutn; rows are matched by the two int columns analyse_id
		/// and nr.
		/// </summary>
		public void Set_t167rcm_beslutn_DeleteCommand()
		{
			try
			{
				string sql_query = "Delete from t167rcm_beslutn where " +
                                        "analyse_id = ? and nr = ?";

				this.activeconn.NewDeleteCommand(sql_query);
				this.activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
				this.activeconn.NewParameterOld("Delete", "nr", "int", 0);
			}
			catch (Exception) {}
		}
		/// <summary>
		/// Three columns in the order analyse_id, nr, svar, with svar sized at 10, matching the
		/// three markers.
		/// </summary>
		public void Set_t167rcm_beslutn_InsertCommand()
		{
			try
			{
				string sql_query = "Insert into t167rcm_beslutn (" +
                                        "analyse_id, nr, svar" +
                                        ") values (" +
                                        "?, ?, ?" +
                                        ")";

				this.activeconn.NewInsertCommand(sql_query);
                this.activeconn.NewParameter("Insert", "analyse_id", "int", 0);
                this.activeconn.NewParameter("Insert", "nr", "int", 0);
                this.activeconn.NewParameter("Insert", "svar", "varchar2", 10);
			}
			catch (Exception) {}
		}
		/// <summary>
		/// Five markers: three in SET, then the two WHERE markers for analyse_id and nr, registered
		/// last with NewParameterOld.
		/// </summary>
		public void Set_t167rcm_beslutn_UpdateCommand()
		{
			try
			{
				string sql_query = "Update t167rcm_beslutn " +
                                        "set analyse_id = ?, nr= ?, svar= ? " +
                                    "where " +
                                        "analyse_id = ? and nr = ?";

				this.activeconn.NewUpdateCommand(sql_query);
                this.activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
                this.activeconn.NewParameterNew("Update", "nr", "int", 0);
                this.activeconn.NewParameter("Update", "svar", "varchar2", 10);
                this.activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
				this.activeconn.NewParameterOld("Update", "nr", "int", 0);
			}
			catch (Exception) {}
		}
		/// <summary>
		/// Local table with exactly the three columns the commands write.
		/// </summary>
		public void t167rcm_beslutn_DataSet(ref DataSet ds_object, string s_tablename)
		{
			DataTable dt = new DataTable(s_tablename);

            dt.Columns.Add(new DataColumn("analyse_id", System.Type.GetType("System.Int32")));
			dt.Columns.Add(new DataColumn("nr", System.Type.GetType("System.Int32")));
			dt.Columns.Add(new DataColumn("svar", System.Type.GetType("System.String")));
			ds_object.Tables.Add(dt);
		}
		/// <summary>
		/// Creates the table if needed and adds an Added row with only analyse_id set, returning
		/// "OK" or the error message.
		/// </summary>
		public string InsertNewRow_t167rcm_beslutn(ref DataSet ds, string s_analyse)
		{
			string s_returnstring = "OK";
			try
			{
				if (ds.Tables["t167rcm_beslutn"] == null)
				{
					this.t167rcm_beslutn_DataSet(ref ds, "t167rcm_beslutn");
						
				}
				DataRow newrow;
					
				newrow = ds.Tables["t167rcm_beslutn"].NewRow();

                newrow["analyse_id"] = s_analyse;

                ds.Tables["t167rcm_beslutn"].Rows.Add(newrow);
			}
			catch (DatabaseException e)
			{
				s_returnstring = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_returnstring = e.Message;
			}
			return s_returnstring;
		}
		/// <summary>
		/// Fills an empty analyse_id on Added rows, then inserts through activeconn; a non-OK
		/// result comes back as the DatabaseMessage.
		/// </summary>
		public string Save_t167rcm_beslutn_insert(ref DataSet ds_object, string s_analyse)
		{
			string s_returnstring = "OK";
			try
			{
				DataTable dt = ds_object.Tables["t167rcm_beslutn"];
				if (dt != null)
				{
					foreach (DataRow r in dt.Rows)
					{
						if (r.RowState == DataRowState.Added)
						{
							if (r["analyse_id"].ToString().Length == 0)
							{
                                r["analyse_id"] = s_analyse;
							}
							r.EndEdit();
						}
					}
					this.Set_t167rcm_beslutn_InsertCommand();
					s_returnstring = this.activeconn.InsertIntoTable(dt);
					if (s_returnstring != "OK")
					{
						throw new DatabaseException(s_returnstring);
					}
				}
			}
			catch (DatabaseException e)
			{
				s_returnstring = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_returnstring = e.Message;
			}
			return s_returnstring;
		}
		/// <summary>
		/// Ends edits on Modified rows, then prepares the update command and calls UpdateTable.
		/// </summary>
		public string Save_t167rcm_beslutn_update(ref DataSet ds_object)
		{
			string s_returnstring = "OK";
			try
			{
				DataTable dt = ds_object.Tables["t167rcm_beslutn"];
				if (dt != null)
				{
					foreach (DataRow r in dt.Rows)
					{
						if (r.RowState == DataRowState.Modified)
						{
							r.EndEdit();
						}
					}
					this.Set_t167rcm_beslutn_UpdateCommand();
					s_returnstring = this.activeconn.UpdateTable(dt);
					if (s_returnstring != "OK")
					{
						throw new DatabaseException(s_returnstring);
					}
				}
			}
			catch (DatabaseException e)
			{
				s_returnstring = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_returnstring = e.Message;
			}
			return s_returnstring;
		}
		/// <summary>
		/// Prepares the delete command keyed by analyse_id and nr, then passes the table to
		/// DeleteFromTable.
		/// </summary>
		public string Save_t167rcm_beslutn_delete(ref DataSet ds_object)
		{
			string s_returnstring = "OK";
			try
			{
				DataTable dt = ds_object.Tables["t167rcm_beslutn"];
				if (dt != null)
				{
					this.Set_t167rcm_beslutn_DeleteCommand();
					s_returnstring = this.activeconn.DeleteFromTable(dt);
					if (s_returnstring != "OK")
					{
						throw new DatabaseException(s_returnstring);
					}
				}
			}
			catch (DatabaseException e)
			{
				s_returnstring = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_returnstring = e.Message;
			}
			return s_returnstring;
		}
		#endregion t167rcm_beslutn
		#region t185rcm_resdeler
		/// <summary>
		/// Read-only access to the string held in sel_t185rcm_resdeler.
		/// </summary>
		public string Select_t185rcm_resdeler
		{
			get
			{
				return sel_t185rcm_resdeler;
			}
		}
		/// <summary>
		/// Delete builder for t185rcm_resdeler; the key is analyse_id plus the string resdelkode,
		/// sized at 30 as in the insert and update commands.
		/// </summary>
		public void Set_t185rcm_resdeler_DeleteCommand()
		{
			try
			{
				string sql_query = "Delete from t185rcm_resdeler where " +
                                        "analyse_id = ? and resdelkode = ?";

				this.activeconn.NewDeleteCommand(sql_query);
				this.activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
				this.activeconn.NewParameterOld("Delete", "resdelkode", "varchar2", 30);
			}
			catch (Exception) {}
		}
		/// <summary>
		/// Seven columns and seven markers in matching order; every column except analyse_id is
		/// bound as varchar2, ansk_tid included.
		/// </summary>
		public void Set_t185rcm_resdeler_InsertCommand()
		{
			try
			{
				string sql_query = "Insert into t185rcm_resdeler (" +
									"analyse_id, resdelkode, navn, enhet, kategori, ansk_tid, lagersted" +
									") values (" +
									"?, ?, ?, ?, ?, ?, ?" +
									")";

				this.activeconn.NewInsertCommand(sql_query);
				this.activeconn.NewParameter("Insert", "analyse_id", "int", 0);
				this.activeconn.NewParameter("Insert", "resdelkode", "varchar2", 30);
				this.activeconn.NewParameter("Insert", "navn", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "enhet", "varchar2", 10);
				this.activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
				this.activeconn.NewParameter("Insert", "ansk_tid", "varchar2", 10);
				this.activeconn.NewParameter("Insert", "lagersted", "varchar2", 30);
			}
			catch (Exception) {}
		}
		/// <summary>
		/// Nine markers: seven in SET, filled by two NewParameterNew and five NewParameter calls,
		/// then analyse_id and resdelkode for the WHERE clause via NewParameterOld.
		/// </summary>
		public void Set_t185rcm_resdeler_UpdateCommand()
		{
			try
			{
				string sql_query = "Update t185rcm_resdeler " +
                                        "set analyse_id = ?, resdelkode = ?, navn = ?, enhet = ?, kategori = ?, ansk_tid = ?, lagersted = ? " +
                                    "where " +
                                        "analyse_id = ? and resdelkode = ?";

				this.activeconn.NewUpdateCommand(sql_query);
				this.activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
				this.activeconn.NewParameterNew("Update", "resdelkode", "varchar2", 30);
				this.activeconn.NewParameter("Update", "navn", "varchar2", 255);
				this.activeconn.NewParameter("Update", "enhet", "varchar2", 10);
				this.activeconn.NewParameter("Update", "kategori", "varchar2", 10);
				this.activeconn.NewParameter("Update", "ansk_tid", "varchar2", 10);
				this.activeconn.NewParameter("Update", "lagersted", "varchar2", 30);
				this.activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
				this.activeconn.NewParameterOld("Update", "resdelkode", "varchar2", 30);
			}
			catch (Exception) {}
		}
		/// <summary>
		/// Local table with the same seven columns as the commands; ansk_tid is a string here as
		/// well, so no numeric conversion happens on the way out.
		/// </summary>
		public void t185rcm_resdeler_DataSet(ref DataSet ds_object, string s_tablename)
		{
			DataTable dt = new DataTable(s_tablename);

            dt.Columns.Add(new DataColumn("analyse_id", System.Type.GetType("System.Int32")));
			dt.Columns.Add(new DataColumn("resdelkode", System.Type.GetType("System.String")));
			dt.Columns.Add(new DataColumn("navn", System.Type.GetType("System.String")));
			dt.Columns.Add(new DataColumn("enhet", System.Type.GetType("System.String")));
			dt.Columns.Add(new DataColumn("kategori", System.Type.GetType("System.String")));
			dt.Columns.Add(new DataColumn("ansk_tid", System.Type.GetType("System.String")));
			dt.Columns.Add(new DataColumn("lagersted", System.Type.GetType("System.String")));
			ds_object.Tables.Add(dt);
		}
		/// <summary>
		/// Creates the table if needed and adds an Added row with only analyse_id set.
		/// </summary>
		public string InsertNewRow_t185rcm_resdeler(ref DataSet ds, string s_analyse)
		{
			string s_returnstring = "OK";
			try
			{
				if (ds.Tables["t185rcm_resdeler"] == null)
				{
					this.t185rcm_resdeler_DataSet(ref ds, "t185rcm_resdeler");
						
				}
				DataRow newrow;
					
				newrow = ds.Tables["t185rcm_resdeler"].NewRow();

                newrow["analyse_id"] = s_analyse;

                ds.Tables["t185rcm_resdeler"].Rows.Add(newrow);
			}
			catch (DatabaseException e)
			{
				s_returnstring = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_returnstring = e.Message;
			}
			return s_returnstring;
		}
		/// <summary>
		/// Fills an empty analyse_id on Added rows, then prepares the insert command and calls
		/// InsertIntoTable; a missing table returns "OK".
		/// </summary>
		public string Save_t185rcm_resdeler_insert(ref DataSet ds_object, string s_analyse)
		{
			string s_returnstring = "OK";
			try
			{
				DataTable dt = ds_object.Tables["t185rcm_resdeler"];
				if (dt != null)
				{
					foreach (DataRow r in dt.Rows)
					{
						if (r.RowState == DataRowState.Added)
						{
							if (r["analyse_id"].ToString().Length == 0)
							{
                                r["analyse_id"] = s_analyse;
                            }
							r.EndEdit();
						}
					}
					this.Set_t185rcm_resdeler_InsertCommand();
					s_returnstring = this.activeconn.InsertIntoTable(dt);
					if (s_returnstring != "OK")
					{
						throw new DatabaseException(s_returnstring);
					}
				}
			}
			catch (DatabaseException e)
			{
				s_returnstring = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_returnstring = e.Message;
			}
			return s_returnstring;
		}
		/// <summary>
		/// Ends edits on Modified rows, prepares the update command and passes the table to
		/// UpdateTable.
		/// </summary>
		public string Save_t185rcm_resdeler_update(ref DataSet ds_object)
		{
			string s_returnstring = "OK";
			try
			{
				DataTable dt = ds_object.Tables["t185rcm_resdeler"];
				if (dt != null)
				{
					foreach (DataRow r in dt.Rows)
					{
						if (r.RowState == DataRowState.Modified)
						{
							r.EndEdit();
						}
					}
					this.Set_t185rcm_resdeler_UpdateCommand();
					s_returnstring = this.activeconn.UpdateTable(dt);
					if (s_returnstring != "OK")
					{
						throw new DatabaseException(s_returnstring);
					}
				}
			}
			catch (DatabaseException e)
			{
				s_returnstring = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_returnstring = e.Message;
			}
			return s_returnstring;
		}
		/// <summary>
		/// Prepares the delete command and passes the table to DeleteFromTable.
		/// </summary>
		public string Save_t185rcm_resdeler_delete(ref DataSet ds_object)
		{
			string s_returnstring = "OK";
			try
			{
				DataTable dt = ds_object.Tables["t185rcm_resdeler"];
				if (dt != null)
				{
					this.Set_t185rcm_resdeler_DeleteCommand();
					s_returnstring = this.activeconn.DeleteFromTable(dt);
					if (s_returnstring != "OK")
					{
						throw new DatabaseException(s_returnstring);
					}
				}
			}
			catch (DatabaseException e)
			{
				s_returnstring = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_returnstring = e.Message;
			}
			return s_returnstring;
		}
		#endregion t185rcm_resdeler
		#region rcm_vedltilt
		/// <summary>
		/// Read-only access to the string held in sel_rcm_vedltilt.
		/// </summary>
		public string Select_rcm_vedltilt
		{
			get
			{
				return sel_rcm_vedltilt;
			}
		}
		/// <summary>
		/// Delete builder for rcm_vedltilt; rows are matched by the two int columns analyse_id and
		/// vedltilt_id.
		/// </summary>
		public void Set_rcm_vedltilt_DeleteCommand()
		{
			try
			{
				string sql_query = "Delete from rcm_vedltilt where " +
                                            "analyse_id = ? " + "and vedltilt_id = ?";

				this.activeconn.NewDeleteCommand(sql_query);
				this.activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
				this.activeconn.NewParameterOld("Delete", "vedltilt_id", "int", 0);
			}
			catch (Exception) {}
		}
		/// <summary>
		/// Eleven columns and eleven markers in matching order. interv and nedetid are bound as
		/// double, interv_enh and nedetid_enh are limited to 3 characters, valgtype to 1 and
		/// kommentar to 4000.
		/// </summary>
		public void Set_rcm_vedltilt_InsertCommand()
		{
			try
			{
				string sql_query = "Insert into rcm_vedltilt (" +
										"analyse_id, vedltilt_id, vedltype, interv, interv_enh, valgtype, nedetid, nedetid_enh, avd, omstendighet, kommentar" +
										") values (" +
										"?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?" +
										")";

				this.activeconn.NewInsertCommand(sql_query);
				this.activeconn.NewParameter("Insert", "analyse_id", "int", 0);
				this.activeconn.NewParameter("Insert", "vedltilt_id", "int", 0);
				this.activeconn.NewParameter("Insert", "vedltype", "varchar2", 10);
				this.activeconn.NewParameter("Insert", "interv", "double", 0);
                this.activeconn.NewParameter("Insert", "interv_enh", "varchar2", 3);
				this.activeconn.NewParameter("Insert", "valgtype", "varchar2", 1);
				this.activeconn.NewParameter("Insert", "nedetid", "double", 0);
                this.activeconn.NewParameter("Insert", "nedetid_enh", "varchar2", 3);
                this.activeconn.NewParameter("Insert", "avd", "varchar2", 10);
				this.activeconn.NewParameter("Insert", "omstendighet", "varchar2", 10);
				this.activeconn.NewParameter("Insert", "kommentar", "varchar2", 4000);
			}
			catch (Exception) {}
		}
		#endregion rcm_vedltilt
    }
}
