/*
 * Saves rows of four DataSet tables through the shared connection `activeconn`: order lines
 * (t10bestillings_linje), order–supplier links (t10bestilling_supp), person hours
 * (t219person_timer) and object–text relations (objekt_rel_tekst). Each table has the same set of
 * methods. The `*_DataSet` methods build an empty typed table, and `InsertNewRow_*` adds a blank
 * or pre-filled row. `Set_*Command` methods register positional SQL and its parameters on
 * `activeconn`. Each `Save_*` method fills defaults on rows of one state, then calls its
 * `Set_*Command` right before handing the whole table to `UpdateTable`, `InsertIntoTable` or
 * `DeleteFromTable`. Every `Save_*` and `InsertNewRow_*` method catches its exceptions and returns
 * "OK" or the error text instead of throwing.
 */
using System;
using System.Windows.Forms;
using System.Data;
using FDVLib;

using CommonLibraries.DatabaseManager;

namespace FDVSQL
{
	public partial class cRelTables : IDisposable
	{
		#region Methods

		/// <summary>
		/// Fills cost defaults on each Modified order-line row in `s_table`, then sends the table
		/// through the update command. If the DataSet has no such table, the method returns "OK"
		/// without calling the database.
		/// </summary>
		public string Save_t10bestillings_linje_update(ref DataSet ds_object, string s_table)
		{
			string s_status = "OK";
			try
			{
				DataTable DataTable = ds_object.Tables[s_table];
				if (DataTable != null)
				{
					DataRow row;
					for (int i = 0; i < DataTable.Rows.Count; i++)
					{
						row = DataTable.Rows[i];
						if (row.RowState == DataRowState.Modified)
						{
							// Rows whose koststatus is "FAKT" keep both koststatus and firma_k as
							// they are. Any other value, including an empty one, goes through the
							// defaulting below.
							if (row["koststatus"].ToString().Length <= 0 || !(row["koststatus"].ToString() == "FAKT"))
							{
								if (row["laget_fra"].ToString() == "BESTORDER")
								{
									// Only rows created with laget_fra "BESTORDER" have koststatus
									// recalculated. For example, status "D" gives "PALOPT", while
									// status "" or "X" gives "PLAN".
									if (row["status"].ToString().Length > 0
										&& (row["status"].ToString() == "B"
											|| row["status"].ToString() == "D"
											|| row["status"].ToString() == "M"
											|| row["status"].ToString() == "R"))
									{
										row["koststatus"] = "PALOPT";
									}
									else
									{
										row["koststatus"] = "PLAN";
									}
								}
								// An empty company code is replaced by "INTERN", but only for rows
								// that are not "FAKT".
								if (row["firma_k"].ToString().Length == 0)
								{
									row["firma_k"] = "INTERN";
								}
							}
							// Skaper feil ved oppdatering av en forhåndsbestilling som er egendefinert hvis ikke kostnadsstedskoden slettes her.
							if (cStartData.CustomerID == "2001")
							{
								// This runs outside the "FAKT" check, so it applies to every
								// modified row. A DBNull cell turns into "" through ToString, so
								// the length test is what catches an unset cost centre.
								if (row["kostnadssted"] == null || row["kostnadssted"].ToString() == null || row["kostnadssted"].ToString().Length == 0)
								{
									row["kostnadssted"] = cStartData.DefaultCostCentre;
								}
							}
							// Closes any edit still open on the row so the values set above are in
							// the row's current version when the table is written.
							row.EndEdit();
						}
					}
					// The update command must be registered on the shared connection just before
					// UpdateTable, which applies it to the table's rows.
					Set_t10bestillings_linje_UpdateCommand();
					s_status = activeconn.UpdateTable(DataTable);
				}
			}
			catch (DatabaseException dbe)
			{
				s_status = dbe.DatabaseMessage;
			}
			catch (Exception ex)
			{
				s_status = ex.Message;
			}
			return s_status;
		}

		/// <summary>
		/// Adds one new row to `s_table`, taking account, cost centre, project reference and object
		/// from the first row of t09bestilling. Its kost_ansvarlig and kost_ansvarlig_firma become
		/// the line's person_k and firma_k. With no header table or no header row, nothing is added
		/// and "OK" is returned. If `s_table` is missing, the resulting NullReferenceException is
		/// caught and its message is returned.
		/// </summary>
		public string InsertNewRow_t10bestillings_linje(ref DataSet ds, string s_table)
		{
			string s_status = "OK";
			try
			{
				if (ds.Tables["t09bestilling"] != null)
				{
					if (ds.Tables["t09bestilling"].Rows.Count > 0)
					{
						DataRow row_bestorder = ds.Tables["t09bestilling"].Rows[0];
						DataRow row = ds.Tables[s_table].NewRow();

						row["rel_objectid"] = row_bestorder["rel_objectid"];
						row["konto"] = row_bestorder["konto"];
						row["kostnadssted"] = row_bestorder["kostnadssted"];
						row["person_k"] = row_bestorder["kost_ansvarlig"];
						row["firma_k"] = row_bestorder["kost_ansvarlig_firma"];
						row["prosj_ref"] = row_bestorder["prosj_ref"];

						// The row enters the table in the Added state, so an insert save will pick
						// it up later.
						ds.Tables[s_table].Rows.Add(row);
					}
				}
			}
			catch (DatabaseException dbe)
			{
				s_status = dbe.DatabaseMessage;
			}
			catch (Exception ex)
			{
				s_status = ex.Message;
			}
			return s_status;
		}

		/// <summary>
		/// Static, unlike the Select properties for person hours and text relations. It returns the
		/// stored select text as it is.
		/// </summary>
		public static string Select_t10bestilling_supp
		{
			get { return sel_t10bestilling_supp; }
		}

		/// <summary>
		/// Deletes by the pair bestref_k and lev_k. The parameters are registered in the same order
		/// as the "?" placeholders, because positional placeholders are matched by order.
		/// </summary>
		public void Set_t10bestilling_supp_DeleteCommand()
		{
			try
			{
				string sql = "Delete from t10bestilling_supp where bestref_k = ? and lev_k = ?";
				this.activeconn.NewDeleteCommand(sql);
				this.activeconn.NewParameterOld("Delete", "bestref_k", "varchar2", 30);
				this.activeconn.NewParameterOld("Delete", "lev_k", "varchar2", 30);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Four parameters in column order, matching the four placeholders. statusdato is
		/// registered as "date" with size 70, the same size every date parameter in this class
		/// uses.
		/// </summary>
		public void Set_t10bestilling_supp_InsertCommand()
		{
			try
			{
				string sql = "insert into t10bestilling_supp (bestref_k, lev_k, status, statusdato) values (?, ?, ?, ?)";
				this.activeconn.NewInsertCommand(sql);
				this.activeconn.NewParameter("Insert", "bestref_k", "varchar2", 30);
				this.activeconn.NewParameter("Insert", "lev_k", "varchar2", 30);
				this.activeconn.NewParameter("Insert", "status", "varchar2", 10);
				this.activeconn.NewParameter("Insert", "statusdato", "date", 70);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Both key columns can themselves be changed. The SET list takes the values registered
		/// with NewParameterNew, and the WHERE clause takes the pair registered with
		/// NewParameterOld. The six parameters follow the placeholder order.
		/// </summary>
		public void Set_t10bestilling_supp_UpdateCommand()
		{
			try
			{
				string sql = "Update t10bestilling_supp set bestref_k = ?, lev_k = ?, status = ?, statusdato = ? where bestref_k = ? and lev_k = ?";

				this.activeconn.NewUpdateCommand(sql);
				this.activeconn.NewParameterNew("Update", "bestref_k", "varchar2", 30);
				this.activeconn.NewParameterNew("Update", "lev_k", "varchar2", 30);
				this.activeconn.NewParameter("Update", "status", "varchar2", 10);
				this.activeconn.NewParameter("Update", "statusdato", "date", 70);
				this.activeconn.NewParameterOld("Update", "bestref_k", "varchar2", 30);
				this.activeconn.NewParameterOld("Update", "lev_k", "varchar2", 30);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Creates the empty four-column supplier-link table used by the supp save methods. If a
		/// table with that name already exists, Tables.Add throws, and the catch leaves the DataSet
		/// unchanged.
		/// </summary>
		public void t10bestilling_supp_DataSet(ref DataSet ds_object)
		{
			try
			{
				DataTable DataTable = new DataTable("t10bestilling_supp");
				DataTable.Columns.Add(new DataColumn("bestref_k", typeof(System.String)));
				DataTable.Columns.Add(new DataColumn("lev_k", typeof(System.String)));
				DataTable.Columns.Add(new DataColumn("status", typeof(System.String)));
				DataTable.Columns.Add(new DataColumn("statusdato", typeof(System.DateTime)));
				ds_object.Tables.Add(DataTable);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The whole table is passed on without looking at row states. Which rows get deleted is up
		/// to DeleteFromTable.
		/// </summary>
		public string Save_t10bestilling_supp_delete(ref DataSet ds)
		{
			string s_status = "OK";
			try
			{
				DataTable DataTable = ds.Tables["t10bestilling_supp"];
				if (DataTable != null)
				{
					Set_t10bestilling_supp_DeleteCommand();
					s_status = activeconn.DeleteFromTable(DataTable);
				}
			}
			catch (DatabaseException dbe)
			{
				s_status = dbe.DatabaseMessage;
			}
			catch (Exception ex)
			{
				s_status = ex.Message;
			}
			return s_status;
		}

		/// <summary>
		/// Fills defaults on Added supplier-link rows and inserts them. For example, an added row
		/// with lev_k set and an empty status and bestref_k gets status "TILKN" and bestref_k =
		/// `s_bestref`. Values already present are kept.
		/// </summary>
		public string Save_t10bestilling_supp_insert(ref DataSet ds_object, string s_bestref)
		{
			string s_status = "OK";
			try
			{
				DataTable DataTable = ds_object.Tables["t10bestilling_supp"];
				if (DataTable != null)
				{
					DataRow row;
					for (int i = 0; i < DataTable.Rows.Count; i++)
					{
						row = DataTable.Rows[i];
						if (row.RowState == DataRowState.Added)
						{
							if (row["status"].ToString().Length == 0)
							{
								row["status"] = "TILKN";
							}
							if (row["bestref_k"].ToString().Length == 0)
							{
								row["bestref_k"] = s_bestref;
							}
							row.EndEdit();
						}
					}
					Set_t10bestilling_supp_InsertCommand();
					s_status = activeconn.InsertIntoTable(DataTable);
				}
			}
			catch (DatabaseException dbe)
			{
				s_status = dbe.DatabaseMessage;
			}
			catch (Exception ex)
			{
				s_status = ex.Message;
			}
			return s_status;
		}

		/// <summary>
		/// No defaults are applied here. Modified rows only have their pending edits closed before
		/// the update command is applied.
		/// </summary>
		public string Save_t10bestilling_supp_update(ref DataSet ds_object)
		{
			string s_status = "OK";
			try
			{
				DataTable DataTable = ds_object.Tables["t10bestilling_supp"];
				if (DataTable != null)
				{
					DataRow row;
					for (int i = 0; i < DataTable.Rows.Count; i++)
					{
						row = DataTable.Rows[i];
						if (row.RowState == DataRowState.Modified)
						{
							row.EndEdit();
						}
					}
					Set_t10bestilling_supp_UpdateCommand();
					s_status = activeconn.UpdateTable(DataTable);
				}
			}
			catch (DatabaseException dbe)
			{
				s_status = dbe.DatabaseMessage;
			}
			catch (Exception ex)
			{
				s_status = ex.Message;
			}
			return s_status;
		}

		public string Select_t219person_timer
		{
			get { return sel_t219person_timer; }
		}

		/// <summary>
		/// Deletes person-hour rows by resid alone, since resid is the only key these commands use.
		/// </summary>
		public void Set_t219person_timer_DeleteCommand()
		{
			try
			{
				string sql = "Delete from  t219person_timer where resid = ?";
				activeconn.NewDeleteCommand(sql);
				activeconn.NewParameterOld("Delete", "resid", "int", 0);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Registers the 25 parameters in the column order of the statement. The local table also
		/// has fratype, teller and objid, but these are not in the column list, so they are never
		/// written.
		/// </summary>
		public void Set_t219person_timer_InsertCommand()
		{
			try
			{
				string sql = "Insert into t219person_timer ("
					+ "resid, firma_k, person_k, startdate, enddate, remdate, allday, status, cost_type, objectid, subject, description, private, "
					+ "reg_av, reg_dato, timer_est, timer, type, statusid, labelid, resourceid, resourceids, recurrenceinfo, reminderinfo, outlookentryid) "
					+ "values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand(sql);
				activeconn.NewParameter("Insert", "resid", "int", 0);
				activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
				activeconn.NewParameter("Insert", "person_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "startdate", "date", 70);
				activeconn.NewParameter("Insert", "enddate", "date", 70);
				activeconn.NewParameter("Insert", "remdate", "date", 70);
				activeconn.NewParameter("Insert", "allday", "varchar2", 10);
				activeconn.NewParameter("Insert", "status", "varchar2", 10);
				activeconn.NewParameter("Insert", "cost_type", "varchar2", 10);
				activeconn.NewParameter("Insert", "objectid", "int", 0);
				activeconn.NewParameter("Insert", "subject", "varchar2", 4000);
				activeconn.NewParameter("Insert", "description", "varchar2", 4000);
				activeconn.NewParameter("Insert", "private", "varchar2", 1);
				activeconn.NewParameter("Insert", "reg_av", "varchar2", 10);
				activeconn.NewParameter("Insert", "reg_dato", "date", 70);
				activeconn.NewParameter("Insert", "timer_est", "double", 0);
				activeconn.NewParameter("Insert", "timer", "double", 0);
				activeconn.NewParameter("Insert", "type", "int", 0);
				activeconn.NewParameter("Insert", "statusid", "int", 0);
				activeconn.NewParameter("Insert", "labelid", "int", 0);
				activeconn.NewParameter("Insert", "resourceid", "int", 0);
				activeconn.NewParameter("Insert", "resourceids", "varchar2", 4000);
				activeconn.NewParameter("Insert", "recurrenceinfo", "varchar2", 4000);
				activeconn.NewParameter("Insert", "reminderinfo", "varchar2", 4000);
				activeconn.NewParameter("Insert", "outlookentryid", "varchar2", 1000);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The 25 SET parameters come first in column order, and the original resid for the WHERE
		/// clause comes last, giving 26 in all. resid is in the SET list, so a changed resid is
		/// written while the row is still found by its old value.
		/// </summary>
		public void Set_t219person_timer_UpdateCommand()
		{
			try
			{
				string sql = "Update t219person_timer set "
					+ "resid = ?, firma_k = ?, person_k = ?, startdate = ?, enddate = ?, remdate = ?, allday = ?, "
					+ "status = ?, cost_type = ?, objectid = ?, subject = ?, description = ?, private = ?, reg_av = ?, reg_dato = ?, "
					+ "timer_est = ?, timer = ?, type = ?, statusid = ?, labelid = ?, resourceid = ?, resourceids = ?, recurrenceinfo = ?, "
					+ "reminderinfo = ?, outlookentryid = ? where resid = ?";

				activeconn.NewUpdateCommand(sql);
				activeconn.NewParameterNew("Update", "resid", "int", 0);
				activeconn.NewParameter("Update", "firma_k", "varchar2", 30);
				activeconn.NewParameter("Update", "person_k", "varchar2", 10);
				activeconn.NewParameter("Update", "startdate", "date", 70);
				activeconn.NewParameter("Update", "enddate", "date", 70);
				activeconn.NewParameter("Update", "remdate", "date", 70);
				activeconn.NewParameter("Update", "allday", "varchar2", 10);
				activeconn.NewParameter("Update", "status", "varchar2", 10);
				activeconn.NewParameter("Update", "cost_type", "varchar2", 10);
				activeconn.NewParameter("Update", "objectid", "int", 0);
				activeconn.NewParameter("Update", "subject", "varchar2", 4000);
				activeconn.NewParameter("Update", "description", "varchar2", 4000);
				activeconn.NewParameter("Update", "private", "varchar2", 1);
				activeconn.NewParameter("Update", "reg_av", "varchar2", 10);
				activeconn.NewParameter("Update", "reg_dato", "date", 70);
				activeconn.NewParameter("Update", "timer_est", "double", 0);
				activeconn.NewParameter("Update", "timer", "double", 0);
				activeconn.NewParameter("Update", "type", "int", 0);
				activeconn.NewParameter("Update", "statusid", "int", 0);
				activeconn.NewParameter("Update", "labelid", "int", 0);
				activeconn.NewParameter("Update", "resourceid", "int", 0);
				activeconn.NewParameter("Update", "resourceids", "varchar2", 4000);
				activeconn.NewParameter("Update", "recurrenceinfo", "varchar2", 4000);
				activeconn.NewParameter("Update", "reminderinfo", "varchar2", 4000);
				activeconn.NewParameter("Update", "outlookentryid", "varchar2", 1000);
				activeconn.NewParameterOld("Update", "resid", "int", 0);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Builds the person-hours table under the given name. There is no try/catch, so calling it
		/// when that name already exists throws to the caller. InsertNewRow_t219person_timer calls
		/// it only when the table is absent.
		/// </summary>
		public void t219person_timer_DataSet(ref DataSet ds_object, string s_tablename)
		{
				DataTable DataTable = new DataTable(s_tablename);
				DataTable.Columns.Add(new DataColumn("fratype", typeof(System.String)));
				DataTable.Columns.Add(new DataColumn("resid", typeof(System.Int32)));
				DataTable.Columns.Add(new DataColumn("firma_k", typeof(System.String)));
				DataTable.Columns.Add(new DataColumn("person_k", typeof(System.String)));
				DataTable.Columns.Add(new DataColumn("startdate", typeof(System.DateTime)));
				DataTable.Columns.Add(new DataColumn("enddate", typeof(System.DateTime)));
				DataTable.Columns.Add(new DataColumn("remdate", typeof(System.DateTime)));
				DataTable.Columns.Add(new DataColumn("allday", typeof(System.String)));
				DataTable.Columns.Add(new DataColumn("status", typeof(System.String)));
				DataTable.Columns.Add(new DataColumn("cost_type", typeof(System.String)));
				DataTable.Columns.Add(new DataColumn("objectid", typeof(System.Int32)));
				DataTable.Columns.Add(new DataColumn("teller", typeof(System.Int32)));
				DataTable.Columns.Add(new DataColumn("objid", typeof(System.Int32)));
				DataTable.Columns.Add(new DataColumn("subject", typeof(System.String)));
				DataTable.Columns.Add(new DataColumn("description", typeof(System.String)));
				DataTable.Columns.Add(new DataColumn("private", typeof(System.String)));
				DataTable.Columns.Add(new DataColumn("reg_av", typeof(System.String)));
				DataTable.Columns.Add(new DataColumn("reg_dato", typeof(System.DateTime)));
				DataTable.Columns.Add(new DataColumn("timer_est", typeof(System.Double)));
				DataTable.Columns.Add(new DataColumn("timer", typeof(System.Double)));
				DataTable.Columns.Add(new DataColumn("type", typeof(System.Int32)));
				DataTable.Columns.Add(new DataColumn("statusid", typeof(System.Int32)));
				DataTable.Columns.Add(new DataColumn("labelid", typeof(System.Int32)));
				DataTable.Columns.Add(new DataColumn("resourceid", typeof(System.Int32)));
				DataTable.Columns.Add(new DataColumn("resourceids", typeof(System.String)));
				DataTable.Columns.Add(new DataColumn("recurrenceinfo", typeof(System.String)));
				DataTable.Columns.Add(new DataColumn("reminderinfo", typeof(System.String)));
				DataTable.Columns.Add(new DataColumn("outlookentryid", typeof(System.String)));

				ds_object.Tables.Add(DataTable);
		}

		/// <summary>
		/// Adds one blank person-hours row, creating the table first if needed. The Save methods
		/// read only the table named "t219person_timer", so rows added under another `s_table` name
		/// are not saved by them.
		/// </summary>
		public string InsertNewRow_t219person_timer(ref DataSet ds, string s_obj, string s_table, int i_insind)
		{
			string s_status = "OK";
			try
			{
				// Metoden tar bare en rad
				if (ds.Tables[s_table] == null)
				{
					t219person_timer_DataSet(ref ds, s_table);
				}

				DataRow row = ds.Tables[s_table].NewRow();

				if (s_obj != null && s_obj.Length > 0)
				{
					// objectid is an Int32 column. A non-numeric `s_obj` makes this assignment
					// throw before the row is added, and the message is returned.
					row["objectid"] = s_obj;
				}
				// Any index of 0 or more inserts at that position. DataRowCollection.InsertAt
				// appends when the index is past the end. -1 or lower always appends.
				if (i_insind > -1)
				{
					ds.Tables[s_table].Rows.InsertAt(row, i_insind);
				}
				else
				{
					ds.Tables[s_table].Rows.Add(row);
				}
			}
			catch (DatabaseException dbe)
			{
				s_status = dbe.DatabaseMessage;
			}
			catch (Exception ex)
			{
				s_status = ex.Message;
			}
			return s_status;
		}

		/// <param name="s_objid">Samme som objectid på den som modifiseres. </param>
		public string Save_t219person_timer_insert(ref DataSet ds_object, string s_objid, string s_firma, string s_person, string s_cost_type, DateTime d_jobdate)
		{
			string s_status = "OK";
			try
			{
				DataTable DataTable = ds_object.Tables["t219person_timer"];

				if (DataTable != null)
				{
					DataRow row;
					for (int i = 0; i < DataTable.Rows.Count; i++)
					{
						row = DataTable.Rows[i];
						if (row.RowState == DataRowState.Added)
						{
							// cost_type is overwritten on every added row. The other fields below
							// are filled only when they are empty.
							row["cost_type"] = s_cost_type;

							int i_resid = 0;
							// Each added row takes its own id from the "RESOURCE" sequence. If
							// fetching an id fails, the method throws before the insert, so none
							// of the rows are written, although the rows already processed stay
							// edited in memory.
							s_status = this.activeconn.NextSequenceId(ref i_resid, "RESOURCE");
							if (s_status != "OK")
							{
								throw new DatabaseException(s_status);
							}
							row["resid"] = i_resid;

							// objectid is an Int32 column, so an unset value shows as "" and a
							// zero as "0". Both are replaced by `s_objid`.
							if (row["objectid"].ToString().Length == 0 || row["objectid"].ToString() == "0")
							{
								row["objectid"] = s_objid;
							}
							if (row["person_k"].ToString().Length == 0)
							{
								row["person_k"] = s_person;
							}

							// A missing company is filled from `s_firma`, or with "INTERN" when
							// `s_firma` is null or empty. This happens before the resource lookup
							// below, which uses the final firma_k.
							if (row["firma_k"].ToString().Length == 0)
							{
								if (s_firma == null || s_firma.Length == 0)
								{
									row["firma_k"] = "INTERN";
								}
								else
								{
									row["firma_k"] = s_firma;
								}
							}
							if (row["startdate"].ToString().Length == 0)
							{
								row["startdate"] = d_jobdate;
							}

							// A start year before 1901 is treated as unset. For example,
							// 1900-01-01 is replaced by `d_jobdate` in both the row and `d_start`.
							DateTime d_start = Convert.ToDateTime(row["startdate"]);
							if (d_start.Year < 1901)
							{
								row["startdate"] = d_jobdate;
								d_start = d_jobdate;
							}

							DateTime d_end = d_start;

							// With detail hours switched off, the end date comes from the first
							// row of t24jobb_historikk, overriding any end date already on the
							// row. When that first row is missing or has no finish date, the
							// row keeps its own end date.
							if (cStartData.GetJTParameter("PersResourceDetailHours") == "No")
							{
								DataTable tb_jobstatus = ds_object.Tables["t24jobb_historikk"];
								if (tb_jobstatus != null && tb_jobstatus.Rows.Count > 0 && tb_jobstatus.Rows[0]["ferdig_dato"].ToString().Length > 0)
								{
									// Avsendingsdato brukes som execution date ved bestemmelse av uke og dag ved hours.
									DateTime d_execdate = Convert.ToDateTime(tb_jobstatus.Rows[0]["ferdig_dato"]);
									row["enddate"] = d_execdate;
								}
							}

							// With no end date, the row ends on its start date and becomes
							// all-day. For example, start 10 March with an empty end gives end 10
							// March and allday "True".
							if (row["enddate"].ToString().Length > 0)
							{
								d_end = Convert.ToDateTime(row["enddate"]);
							}
							else
							{
								row["enddate"] = row["startdate"];
								row["allday"] = "True";
							}

							// An end before the start is pulled up to the start. Start 10 March
							// with end 9 March gives end 10 March, and allday is left as it was.
							if (d_start > d_end)
							{
								row["enddate"] = row["startdate"];
							}

							// An empty or zero resource id is looked up from the person and
							// company on the row.
							if (row["resourceid"].ToString().Length == 0 || row["resourceid"].ToString() == "0")
							{
								row["resourceid"] = cCommonSQL.GetPersonResourceId(this.activeconn, row["person_k"].ToString(), row["firma_k"].ToString());
							}

							// The registering user and the time are stamped on every added row,
							// replacing any values it already had.
							row["reg_av"] = cStartData.JTUser;
							row["reg_dato"] = DateTime.Now;

							// Beregnet stedet i besøkstiden. Kan være mindre viktig i framtiden når man får flere tidstyper. 
							if (row["objectid"].ToString().Length > 0)
							{
								// The object id is turned into an int. A result of 0 means no job
								// lookup is done, and subject, description, label and status stay
								// as they are.
								int i_objid = FDVLib.cFunctions.ObjectIdToInt(row["objectid"]);

								string s_objidc = i_objid.ToString();
								if (s_objidc != "0")
								{
									// When the job is found, its name and summary become the
									// subject and description. The label id comes from the job
									// status. The status id comes from code "U" for executed jobs,
									// "A" for planned ones and "B" otherwise, checked in that
									// order.
									cJob curr_job = new cJob(this.activeconn, s_objidc);
									if (curr_job.ObjectFound)
									{
										string s_subject = "";
										string s_desc = "";

										int i_label = 0;
										int i_status = 0;

										s_subject = curr_job.ObjectName;
										s_desc = curr_job.ObjectSummary;

										i_label = cCommonSQL.LabelID(this.activeconn, "RES", curr_job.JobStatus);

										if (curr_job.IsExecuted())
										{
											i_status = cCommonSQL.StatusID(this.activeconn, "RES", "U");
										}
										else if (curr_job.IsPlanned())
										{
											i_status = cCommonSQL.StatusID(this.activeconn, "RES", "A");
										}
										else
										{
											// Skal ikke finnes siden moduser i Gantt er plandetaljer og utførelsesdetaljer. Verken busy eller free
											i_status = cCommonSQL.StatusID(this.activeconn, "RES", "B");
										}

										row["labelid"] = i_label;
										row["statusid"] = i_status;

										row["subject"] = s_subject;
										row["description"] = s_desc;

										int i_equipid;
										// A job with a positive equipment id gets a subject of
										// calling node, " - " and equipment path instead of the
										// job name. For example, a 4100-character result is cut to
										// its first 4000 characters, the size registered for the
										// subject parameter.
										int.TryParse(curr_job.EquipmentObjid, out i_equipid);
										if (i_equipid > 0)
										{
											string s_equippath = cExternalData.GetExternalEquipmentPath(curr_job.EquipmentObjid);
											string s_tooltiptxt = curr_job.CallingNode + " - " + s_equippath;
											if (s_tooltiptxt.Length > 4000)
											{
												s_tooltiptxt = s_tooltiptxt.Substring(0, 4000);
											}
											row["subject"] = s_tooltiptxt;
										}
									}
								}
							}

							row.EndEdit();
						}
					}
					// A status other than "OK" from the insert is turned into a DatabaseException,
					// so it ends up in the same catch that returns the message.
					Set_t219person_timer_InsertCommand();
					s_status = activeconn.InsertIntoTable(DataTable);

					if (s_status != "OK")
					{
						throw new DatabaseException(s_status);
					}
				}
			}
			catch (DatabaseException dbe)
			{
				s_status = dbe.DatabaseMessage;
			}
			catch (Exception ex)
			{
				s_status = ex.Message;
			}
			return s_status;
		}

		/// <summary>
		/// For Modified person-hours rows, applies the same end-date clean-up, resource lookup and
		/// job-derived fields as the insert. It does not assign resid, fill defaults or stamp the
		/// registration. A row with no start date makes Convert.ToDateTime throw on DBNull, the
		/// message is returned and no update is sent.
		/// </summary>
		public string Save_t219person_timer_update(ref DataSet ds_object)
		{
			string s_status = "OK";
			try
			{
				DataTable DataTable = ds_object.Tables["t219person_timer"];
				if (DataTable != null)
				{
					DataRow row;
					for (int i = 0; i < DataTable.Rows.Count; i++)
					{
						row = DataTable.Rows[i];
						if (row.RowState == DataRowState.Modified)
						{
							DateTime d_start = Convert.ToDateTime(row["startdate"]);
							DateTime d_end = d_start;

							if (row["enddate"].ToString().Length > 0)
							{
								d_end = Convert.ToDateTime(row["enddate"]);
							}
							else
							{
								row["enddate"] = row["startdate"];
								row["allday"] = "True";
							}

							if (d_start > d_end)
							{
								row["enddate"] = row["startdate"];
							}

							if (row["resourceid"].ToString().Length == 0 || row["resourceid"].ToString() == "0")
							{
								row["resourceid"] = cCommonSQL.GetPersonResourceId(this.activeconn, row["person_k"].ToString(), row["firma_k"].ToString());
							}

							// Beregnet stedet i besøkstiden. Kan være mindre viktig i framtiden når man får flere tidstyper. 
							if (row["objectid"].ToString().Length > 0)
							{
								int i_objid = FDVLib.cFunctions.ObjectIdToInt(row["objectid"]);

								string s_objidc = i_objid.ToString();
								if (s_objidc != "0")
								{
									cJob curr_job = new cJob(this.activeconn, s_objidc);
									if (curr_job.ObjectFound)
									{
										string s_subject = "";
										string s_desc = "";

										int i_label = 0;
										int i_status = 0;

										s_subject = curr_job.ObjectName;
										s_desc = curr_job.ObjectSummary;

										i_label = cCommonSQL.LabelID(this.activeconn, "RES", curr_job.JobStatus);

										if (curr_job.IsExecuted())
										{
											i_status = cCommonSQL.StatusID(this.activeconn, "RES", "U");
										}
										else if (curr_job.IsPlanned())
										{
											i_status = cCommonSQL.StatusID(this.activeconn, "RES", "A");
										}
										else
										{
											// Skal ikke finnes siden moduser i Gantt er plandetaljer og utførelsesdetaljer. Verken busy eller free
											i_status = cCommonSQL.StatusID(this.activeconn, "RES", "B");
										}

										row["labelid"] = i_label;
										row["statusid"] = i_status;

										row["subject"] = s_subject;
										row["description"] = s_desc;

										int i_equipid;
										int.TryParse(curr_job.EquipmentObjid, out i_equipid);
										if (i_equipid > 0)
										{
											string s_equippath = cExternalData.GetExternalEquipmentPath(curr_job.EquipmentObjid);
											string s_tooltiptxt = curr_job.CallingNode + " - " + s_equippath;
											if (s_tooltiptxt.Length > 4000)
											{
												s_tooltiptxt = s_tooltiptxt.Substring(0, 4000);
											}
											row["subject"] = s_tooltiptxt;
										}
									}
								}
							}
							row.EndEdit();
						}
					}
					Set_t219person_timer_UpdateCommand();
					s_status = activeconn.UpdateTable(DataTable);
					if (s_status != "OK")
					{
						throw new DatabaseException(s_status);
					}
				}
			}
			catch (DatabaseException dbe)
			{
				s_status = dbe.DatabaseMessage;
			}
			catch (Exception ex)
			{
				s_status = ex.Message;
			}
			return s_status;
		}

		/// <summary>
		/// The whole person-hours table goes to the delete command keyed on resid. A status other
		/// than "OK" is turned into an exception so it is handled by the catch below.
		/// </summary>
		public string Save_t219person_timer_delete(ref DataSet ds_object)
		{
			string s_status = "OK";
			try
			{
				DataTable DataTable = ds_object.Tables["t219person_timer"];
				if (DataTable != null)
				{
					Set_t219person_timer_DeleteCommand();
					s_status = activeconn.DeleteFromTable(DataTable);
					if (s_status != "OK")
					{
						throw new DatabaseException(s_status);
					}
				}
			}
			catch (DatabaseException dbe)
			{
				s_status = dbe.DatabaseMessage;
			}
			catch (Exception ex)
			{
				s_status = ex.Message;
			}
			return s_status;
		}

		#region objekt_rel_tekst

		public string Select_objekt_rel_tekst
		{
			get { return sel_objekt_rel_tekst; }
		}

		/// <summary>
		/// Deletes a relation by the pair kode_1 and kode_2. The two parameters follow the
		/// placeholder order.
		/// </summary>
		public void SetObjRelTekst_DeleteCommand()
		{
			try
			{
				string sql = "Delete from  objekt_rel_tekst where kode_1 = ? and kode_2 = ?";
				activeconn.NewDeleteCommand(sql);
				activeconn.NewParameter("Delete", "kode_1", "varchar2", 30);
				activeconn.NewParameter("Delete", "kode_2", "varchar2", 30);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Inserts the code pair and the relation type as three parameters in column order.
		/// </summary>
		public void SetObjRelTekst_InsertCommand()
		{
			try
			{
				string sql = "Insert into objekt_rel_tekst (kode_1, kode_2, reltype) "
					+ "values (?, ?, ?)";
				activeconn.NewInsertCommand(sql);
				activeconn.NewParameter("Insert", "kode_1", "varchar2", 30);
				activeconn.NewParameter("Insert", "kode_2", "varchar2", 30);
				activeconn.NewParameter("Insert", "reltype", "varchar2", 30);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// All three columns get their new values, and the row is found by its original kode_1 and
		/// kode_2 registered with NewParameterOld.
		/// </summary>
		public void SetObjRelTekst_UpdateCommand()
		{
			try
			{
				string sql = "Update objekt_rel_tekst set kode_1 = ?, kode_2 = ?, reltype = ? "
					+ "where kode_1 = ? and kode_2 = ?";

				activeconn.NewUpdateCommand(sql);
				activeconn.NewParameterNew("Update", "kode_1", "varchar2", 30);
				activeconn.NewParameterNew("Update", "kode_2", "varchar2", 30);
				activeconn.NewParameterNew("Update", "reltype", "varchar2", 30);
				activeconn.NewParameterOld("Update", "kode_1", "varchar2", 30);
				activeconn.NewParameterOld("Update", "kode_2", "varchar2", 30);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// For each Added relation row, sets `b_inserted` to true and writes `s_objid` into
		/// whichever code is still empty or "0", with kode_1 checked first. For example, kode_1
		/// "123" with kode_2 "" gives kode_2 = `s_objid`. Only one side is filled. `b_inserted` is
		/// never set back to false, so the caller must initialise it. The table is not
		/// null-checked, so a missing `s_table` returns the NullReferenceException message.
		/// </summary>
		public string Save_objekt_rel_tekst_insert(ref DataSet ds_object, string s_table, string s_objid, ref bool b_inserted)
		{
			string s_status = "OK";
			try
			{
				DataRow row;
				DataTable DataTable = ds_object.Tables[s_table];
				for (int i = 0; i < DataTable.Rows.Count; i++)
				{
					row = DataTable.Rows[i];
					if (row.RowState == DataRowState.Added)
					{
						b_inserted = true;
						if (row["kode_1"].ToString().Length == 0 || row["kode_1"].ToString() == "0")
						{
							row["kode_1"] = s_objid;
						}
						else if (row["kode_2"].ToString().Length == 0 || row["kode_2"].ToString() == "0")
						{
							row["kode_2"] = s_objid;
						}
						row.EndEdit();
					}
				}
				SetObjRelTekst_InsertCommand();
				s_status = activeconn.InsertIntoTable(DataTable);
				if (s_status != "OK")
				{
					throw new DatabaseException(s_status);
				}
			}
			catch (DatabaseException dbe)
			{
				s_status = dbe.DatabaseMessage;
			}
			catch (Exception ex)
			{
				s_status = ex.Message;
			}
			return s_status;
		}

		/// <summary>
		/// Sets `b_deleted` to true when any row in `s_table` is in the Deleted state, then passes
		/// the whole table to the delete command. As with the insert, the flag is never cleared
		/// here. Setting the local variable to null afterwards does not remove the table from the
		/// DataSet.
		/// </summary>
		internal string Save_objekt_rel_tekst_delete(ref DataSet ds, string s_table, ref bool b_deleted)
		{
			string s_status = "OK";
			try
			{
				DataTable DataTable = ds.Tables[s_table];
				if (DataTable != null)
				{
					for (int i = 0; i < DataTable.Rows.Count; i++)
					{
						if (DataTable.Rows[i].RowState == DataRowState.Deleted)
						{
							b_deleted = true;
						}
					}
					SetObjRelTekst_DeleteCommand();
					s_status = activeconn.DeleteFromTable(DataTable);
					if (s_status != "OK")
					{
						throw new DatabaseException(s_status);
					}
					DataTable = null;
				}
			}
			catch (DatabaseException dbe)
			{
				s_status = dbe.DatabaseMessage;
			}
			catch (Exception ex)
			{
				s_status = ex.Message;
			}
			return s_status;
		}

		/// <summary>
		/// Uses the default table name "objekt_rel_tekst".
		/// </summary>
		public void ObjRelTekstDataSet(ref DataSet ds_object)
		{
			ObjRelTekstDataSet(ref ds_object, "objekt_rel_tekst");
		}

		#endregion objekt_rel_tekst

		/// <summary>
		/// Builds an empty relation table with three string columns under the given name. If that
		/// name already exists, Tables.Add throws, and the catch leaves the DataSet unchanged.
		/// </summary>
		public void ObjRelTekstDataSet(ref DataSet ds_object, string s_tabname)
		{
			try
			{
				DataTable myTable = new DataTable(s_tabname);
				myTable.Columns.Add(new DataColumn("kode_1", typeof(System.String)));
				myTable.Columns.Add(new DataColumn("kode_2", typeof(System.String)));
				myTable.Columns.Add(new DataColumn("reltype", typeof(System.String)));
				ds_object.Tables.Add(myTable);
			}
			catch (Exception)
			{
			}
		}

		#endregion Methods
	}
}
