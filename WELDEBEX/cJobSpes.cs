using System;
using System.Collections;
using System.Data;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
	/// <summary>
	/// A job specification: one row of t29jobb_spesifikasjon (objectid the key, objid the
	/// equipment, ovskrift the heading, forfdato the next due date, status the state that follows
	/// the equipment's). The jobs made from it (t24jobb_historikk) point back through
	/// js_objectid; tidant_forf and hvatid_forf are the interval of a periodic task. The row holds
	/// the table's columns as the database gives them. The class stands once, here; FDVSQL's
	/// callers reach it as FDVSQL.cJobSpes, which derives from it.
	/// </summary>
	public partial class cJobSpes : cObject
	{
		public const string JobSpesFields = "*";
		/// <summary>
		/// The job specification list of the lists (alias r): icon, category, key and heading, the
		/// due date fifth (the lists sort on it), then the equipment codes that ReplaceCodeAndName
		/// fills in.
		/// </summary>
		public static readonly string s_jobspesseach = "select 'JobSpecSmall' foldericon, 'JS' isykategori, r.objectid isykode, r.ovskrift isynavn, r.forfdato, " +
			cJob.CodeColumns("r") + ", r.jobbspes_k, r.ovskrift, r.styringstype, r.tidant_forf, r.hvatid_forf, r.jobbkat_k, r.utf_avd, r.ansv_utf, r.objid from t29jobb_spesifikasjon r";
		private const string s_table = "t29jobb_spesifikasjon";

		public static string JobSpesSelect
		{
			get { return "select " + JobSpesFields + " from t29jobb_spesifikasjon"; }
		}

		public cJobSpes(cDBConn conn) : base(conn)
		{
			CreateDataSet();
		}

		public cJobSpes(cDBConn conn, string s_obj) : base(conn, s_obj)
		{
		}

		public cJobSpes(cDBConn conn, string scat, int ilevel) : base(conn, scat, ilevel)
		{
		}

		protected override void CreateDataSet()
		{
			ds_object = new DataSet();
			s_objecttablename = s_table;
			s_objid_field = "objectid";
			string s_ret = activeconn.GetDataSet(ref ds_object, s_table, JobSpesSelect + " where 1 = 0");
			if (s_ret != "OK")
			{
				cUserMessage.ShowMessage(s_ret);
			}
		}

		public override void GetData(string s_nodecode)
		{
			try
			{
				sobjectid = cFunctions.ObjectIdToInt(s_nodecode).ToString();
				ds_object.Tables[s_table].Clear();
				string s_ret = activeconn.GetDataSet(ref ds_object, s_table, JobSpesSelect + " where objectid = " + sobjectid);
				if (s_ret != "OK")
					throw new cDBException(s_ret);
				if (ObjectFound)
				{
					DataRow dr = ds_object.Tables[s_table].Rows[0];
					sobjname = dr["ovskrift"].ToString();
					sobjsummary = dr["jobbspes_k"].ToString() + " - " + dr["ovskrift"].ToString();
					sobjcategory = "JS";
				}
			}
			catch (cDBException e)
			{
				cUserMessage.ShowMessage(e.JTMessage);
			}
		}

		/// <summary>
		/// A new job specification on the equipment sParent.
		/// </summary>
		public override void NewObject(string sParent, string scat, cNodeType call_node)
		{
			int i_id = 0;
			string s_ret = activeconn.NextObjectId(ref i_id);
			if (s_ret != "OK")
			{
				cUserMessage.ShowMessage(s_ret);
				return;
			}
			DataRow dr = ds_object.Tables[s_table].NewRow();
			dr["objectid"] = i_id;
			if (cFunctions.ObjectIdToInt(sParent) > 0)
				dr["objid"] = cFunctions.ObjectIdToInt(sParent);
			dr["kategori"] = scat;
			ds_object.Tables[s_table].Rows.Add(dr);
			sobjectid = i_id.ToString();
			callingnode = call_node;
		}

		/// <summary>
		/// A new job specification from a maintenance task of an RCM analysis (a t168rcm_jobb
		/// row): it takes the row's values of the columns both have.
		/// </summary>
		public void CreateFromRCM(DataRow rcmrow)
		{
			NewObject(rcmrow["objid"].ToString(), "JS", null);
			if (ObjectFound)
				CopyColumns(rcmrow, ds_object.Tables[s_table].Rows[0]);
		}

		/// <summary>
		/// Takes the changed values of the maintenance task into the job specification.
		/// </summary>
		public void UpdateFromRCM(DataRow rcmrow)
		{
			if (ObjectFound)
				CopyColumns(rcmrow, ds_object.Tables[s_table].Rows[0]);
		}

		private static void CopyColumns(DataRow from, DataRow to)
		{
			foreach (DataColumn dc in from.Table.Columns)
			{
				if (dc.ColumnName != "objectid" && to.Table.Columns.Contains(dc.ColumnName) && from[dc] != DBNull.Value)
					to[dc.ColumnName] = from[dc];
			}
		}

		public override string DeleteData()
		{
			return DeleteData(false);
		}

		/// <summary>
		/// Deletes the job specification; with b_ask the user confirms first ("Null" when not).
		/// </summary>
		public string DeleteData(bool b_ask)
		{
			if (b_ask && cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("DELETEFOLDER"), cStartData.JTFormTitle) != "Yes")
				return "Null";
			if (b_deletercmrel && ObjectFound)
			{
				int i_rows = 0;
				activeconn.NewDeleteCommand("delete from t168rcm_jobb where objectid = ?");
				activeconn.NewParameterValue("Delete", "objectid", "int", 0, cFunctions.ObjectIdToInt(ObjectID));
				string s_ret = activeconn.ExecuteDeleteSQL(ref i_rows);
				if (s_ret != "OK")
					return s_ret;
			}
			foreach (DataRow dr in ds_object.Tables[s_table].Rows)
			{
				if (dr.RowState != DataRowState.Deleted)
					dr.Delete();
			}
			return "OK";
		}

		public override string Save()
		{
			string s_ret = cJob.SaveTable(activeconn, ds_object.Tables[s_table], "objectid");
			if (s_ret == "OK" && ds_object.Tables["t168rcm_jobb"] != null)
				s_ret = new cRelTables(activeconn).Save_t168rcm_jobb_insert(ref ds_object, null, null, ObjectID);
			return s_ret;
		}

		/// <summary>
		/// Copies the job specification to the equipment as a new one, without its due date when
		/// b_resetdates is set; b_copycond also copies its relations (its objekt_rel rows, as
		/// the conditions related to it).
		/// </summary>
		public static string CopyJobSpesToEquipment(cDBConn conn, string s_jobspes, string s_equipment, bool b_copycond, bool b_resetdates)
		{
			cJobSpes from = new cJobSpes(conn, s_jobspes);
			if (!from.ObjectFound)
				return "DBEOBJECTNOTFOUND";
			cJobSpes copy = new cJobSpes(conn);
			copy.NewObject(s_equipment, from.DSObject.Tables[s_table].Rows[0]["kategori"].ToString(), null);
			if (!copy.ObjectFound)
				return "DBEOBJECTNOTFOUND";
			DataRow dr = copy.DSObject.Tables[s_table].Rows[0];
			CopyColumns(from.DSObject.Tables[s_table].Rows[0], dr);
			dr["objid"] = cFunctions.ObjectIdToInt(s_equipment);
			if (b_resetdates)
				dr["forfdato"] = DBNull.Value;
			string s_ret = copy.Save();
			if (s_ret == "OK" && b_copycond)
			{
				int i_rows = 0;
				conn.NewInsertCommand("insert into objekt_rel (objectid1, objectid2, rev, reltype, dyn_knytning) select ?, objectid2, rev, reltype, dyn_knytning from objekt_rel where objectid1 = ?");
				conn.NewParameterValue("Insert", "objectid1", "int", 0, cFunctions.ObjectIdToInt(copy.ObjectID));
				conn.NewParameterValue("Insert", "from_objectid", "int", 0, cFunctions.ObjectIdToInt(s_jobspes));
				s_ret = conn.ExecuteInsertSQL(ref i_rows);
			}
			return s_ret;
		}

		/// <summary>
		/// Copies the job specification to the equipment as a new one, keeping its due date.
		/// </summary>
		public static string CopyJobSpesToEquipment(cDBConn conn, string s_jobspes, string s_equipment, bool b_copycond)
		{
			return CopyJobSpesToEquipment(conn, s_jobspes, s_equipment, b_copycond, false);
		}

		/// <summary>
		/// Saves the rows of a job specification list (table t29jobb_spesifikasjon of ds, with the
		/// list's extra columns) one by one through the job specification: new rows as job
		/// specifications of category s_cat on their equipment, changed rows with the columns the
		/// table has, deleted rows deleted. The caller accepts the list's changes after its commit.
		/// </summary>
		public static string SaveJobSpesList(cDBConn conn, ref DataSet ds, string s_cat)
		{
			DataTable dt = ds.Tables[s_table].GetChanges();
			if (dt == null)
				return "OK";
			string s_ret = "OK";
			foreach (DataRow dr in dt.Rows)
			{
				cJobSpes js;
				if (dr.RowState == DataRowState.Added)
				{
					js = new cJobSpes(conn);
					js.NewObject(dr.Table.Columns.Contains("objid") ? dr["objid"].ToString() : "", s_cat);
				}
				else
				{
					js = new cJobSpes(conn, cFunctions.ObjectIdToString(dr["objectid", dr.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current]));
				}
				if (!js.ObjectFound)
					return "DBEOBJECTNOTFOUND";
				if (dr.RowState == DataRowState.Deleted)
					s_ret = js.DeleteData();
				else
				{
					DataRow to = js.DSObject.Tables[s_table].Rows[0];
					foreach (DataColumn dc in dr.Table.Columns)
					{
						if (dc.ColumnName != "objectid" && to.Table.Columns.Contains(dc.ColumnName) && !to[dc.ColumnName].Equals(dr[dc]))
							to[dc.ColumnName] = dr[dc];
					}
				}
				if (s_ret == "OK")
					s_ret = js.Save();
				if (s_ret != "OK")
					return s_ret;
			}
			return s_ret;
		}

		/// <summary>
		/// Updates the job specifications made from the master job specification s_master (their
		/// masterjs), or only s_jobspes when given, with the master's values; each keeps its own
		/// key, equipment, master and due date. Throws DatabaseException when a save fails.
		/// </summary>
		public static void UpdateAOSFromMaster(string s_master, string s_jobspes)
		{
			cDBConn conn = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler;
			cJobSpes master = new cJobSpes(conn, s_master);
			if (!master.ObjectFound)
				throw new CommonLibraries.DatabaseManager.DatabaseException("DBEOBJECTNOTFOUND");
			DataSet ds = new DataSet();
			if (s_jobspes != null && s_jobspes.Length > 0)
			{
				conn.NewSelectCommand("select objectid from t29jobb_spesifikasjon where objectid = ? and masterjs = ?");
				conn.NewParameterValue("Select", "objectid", "int", 0, cFunctions.ObjectIdToInt(s_jobspes));
			}
			else
			{
				conn.NewSelectCommand("select objectid from t29jobb_spesifikasjon where masterjs = ?");
			}
			conn.NewParameterValue("Select", "masterjs", "int", 0, cFunctions.ObjectIdToInt(s_master));
			string s_ret = conn.GetDataSetForSelectCommand(ref ds, s_table);
			if (s_ret != "OK")
				throw new CommonLibraries.DatabaseManager.DatabaseException(s_ret);
			DataRow from = master.DSObject.Tables[s_table].Rows[0];
			foreach (DataRow dr_detail in ds.Tables[0].Rows)
			{
				cJobSpes detail = new cJobSpes(conn, cFunctions.ObjectIdToString(dr_detail["objectid"]));
				if (!detail.ObjectFound)
					continue;
				DataRow to = detail.DSObject.Tables[s_table].Rows[0];
				foreach (DataColumn dc in from.Table.Columns)
				{
					if (dc.ColumnName != "objectid" && dc.ColumnName != "objid" && dc.ColumnName != "masterjs" && dc.ColumnName != "forfdato" && to.Table.Columns.Contains(dc.ColumnName))
						to[dc.ColumnName] = from[dc];
				}
				s_ret = detail.Save();
				if (s_ret != "OK")
					throw new CommonLibraries.DatabaseManager.DatabaseException(s_ret);
			}
		}

		/// <summary>
		/// The periodic tasks (job specifications with an interval) for the list: all of them, or
		/// those of the interval unit (hvatid_forf) of an interval node.
		/// </summary>
		public static DataSet PeriodicTasks(cNodeType jtnode)
		{
			DataSet ds = new DataSet();
			cDBConn conn = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler;
			conn.NewSelectCommand(JobSpesSelect + " where nvl(tidant_forf, 0) > 0" + (jtnode != null ? " and hvatid_forf = ?" : "") + " order by forfdato");
			if (jtnode != null)
				conn.NewParameterValue("Select", "hvatid_forf", "varchar2", 30, jtnode.NodeCode);
			string s_ret = conn.GetDataSetForSelectCommand(ref ds, s_table);
			if (s_ret != "OK")
				cUserMessage.ShowMessage(s_ret);
			return ds;
		}

		/// <summary>
		/// Counts the active jobs (systemstatus P) made from the job specification of the node.
		/// </summary>
		public static string AnyPlannedJobsForJobspes(cDBConn conn, ref cNodeType jtnode, ref int i_planned)
		{
			DataSet ds = new DataSet();
			conn.NewSelectCommand("select count(*) from t24jobb_historikk where js_objectid = ? and systemstatus = 'P'");
			conn.NewParameterValue("Select", "js_objectid", "int", 0, cFunctions.ObjectIdToInt(jtnode.NodeCode));
			string s_ret = conn.GetDataSetForSelectCommand(ref ds, "antall");
			if (s_ret == "OK")
				i_planned = Convert.ToInt32(ds.Tables[0].Rows[0][0]);
			return s_ret;
		}

		/// <summary>
		/// Deletes the job specification of the node in one transaction; the caller has asked.
		/// </summary>
		public static string DeleteJobSpes(cDBConn conn, ref cNodeType jtnode)
		{
			cJobSpes js = new cJobSpes(conn, jtnode.NodeCode);
			conn.BeginTransaction();
			string s_ret = js.DeleteData(false);
			if (s_ret == "OK")
				s_ret = js.Save();
			if (s_ret == "OK")
				conn.Commit();
			else
				conn.Rollback();
			return s_ret;
		}

		/// <summary>
		/// Moves the job specification and its active jobs (systemstatus P) to the equipment.
		/// </summary>
		public static string MoveJobSpesFromToEquipment(cDBConn conn, string s_jobspes, string s_equipment)
		{
			int i_rows = 0;
			conn.NewUpdateCommand("update t29jobb_spesifikasjon set objid = ? where objectid = ?");
			conn.NewParameterValue("Update", "objid", "int", 0, cFunctions.ObjectIdToInt(s_equipment));
			conn.NewParameterValue("Update", "objectid", "int", 0, cFunctions.ObjectIdToInt(s_jobspes));
			string s_ret = conn.ExecuteUpdateSQL(ref i_rows);
			if (s_ret != "OK")
				return s_ret;
			conn.NewUpdateCommand("update t24jobb_historikk set objid = ? where js_objectid = ? and systemstatus = 'P'");
			conn.NewParameterValue("Update", "objid", "int", 0, cFunctions.ObjectIdToInt(s_equipment));
			conn.NewParameterValue("Update", "js_objectid", "int", 0, cFunctions.ObjectIdToInt(s_jobspes));
			return conn.ExecuteUpdateSQL(ref i_rows);
		}

		/// <summary>
		/// The job specifications on the equipment (s_obj), or on the equipment matching the
		/// equipment filter s_where, take the equipment's new status.
		/// </summary>
		public static string UpdateAOSStatus(cDBConn conn, string s_obj, string s_newstatus, string s_where, bool b_children)
		{
			int i_rows = 0;
			if (b_children && s_where != null && s_where.Length > 0)
			{
				conn.NewUpdateCommand("update t29jobb_spesifikasjon set status = ? where objid in (select objid from utstyr where " + s_where + ")");
				conn.NewParameterValue("Update", "status", "varchar2", 10, s_newstatus);
			}
			else
			{
				conn.NewUpdateCommand("update t29jobb_spesifikasjon set status = ? where objid = ?");
				conn.NewParameterValue("Update", "status", "varchar2", 10, s_newstatus);
				conn.NewParameterValue("Update", "objid", "int", 0, cFunctions.ObjectIdToInt(s_obj));
			}
			return conn.ExecuteUpdateSQL(ref i_rows);
		}

		/// <summary>
		/// The latest start date of the executed jobs of the job specification; false if none.
		/// </summary>
		public static bool GetLastExecutedDateForJS(cDBConn conn, string s_jobspes, ref DateTime d_date)
		{
			return GetDate(conn, "select max(pabegynt_dato) from t24jobb_historikk where status_k in ('U', 'D', 'I', 'H', 'T') and js_objectid = ?", s_jobspes, ref d_date);
		}

		/// <summary>
		/// The next due date of the job specification; false if it has none.
		/// </summary>
		public static bool GetNextDueDateForJS(cDBConn conn, string s_jobspes, ref DateTime d_date)
		{
			return GetDate(conn, "select forfdato from t29jobb_spesifikasjon where objectid = ?", s_jobspes, ref d_date);
		}

		private static bool GetDate(cDBConn conn, string s_sql, string s_jobspes, ref DateTime d_date)
		{
			DataSet ds = new DataSet();
			conn.NewSelectCommand(s_sql);
			conn.NewParameterValue("Select", "objectid", "int", 0, cFunctions.ObjectIdToInt(s_jobspes));
			if (conn.GetDataSetForSelectCommand(ref ds, "dato") != "OK" || ds.Tables[0].Rows.Count == 0 || ds.Tables[0].Rows[0][0] == DBNull.Value)
				return false;
			d_date = Convert.ToDateTime(ds.Tables[0].Rows[0][0]);
			return true;
		}

		public static string AdvancedSearch(cDBConn conn, ref DataSet ds, ArrayList qry_list)
		{
			return Search(conn, ref ds, BuildAdvancedSearchWhere(qry_list, "JS", "JS"));
		}

		public static string SimpleSearch(cDBConn conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
		{
			if (s_value == null || s_value.Length == 0)
				return "OK";
			string s_ret = Search(conn, ref ds, BuildSimpleSearchWhere(s_value, usr_qry, "JS"));
			if (s_ret != "OK")
				cUserMessage.ShowMessage(s_ret);
			return s_ret;
		}

		private static string Search(cDBConn conn, ref DataSet ds, string s_where)
		{
			string s_sql = JobSpesSelect.Replace("from t29jobb_spesifikasjon", ", 'JS' as searchtype, forfdato as searchdato, 'JS' as searchkategori from t29jobb_spesifikasjon");
			if (s_where != null && s_where.Length > 0)
				s_sql += " where " + s_where;
			return conn.GetDataSet(ref ds, s_table, s_sql);
		}
	}
}
