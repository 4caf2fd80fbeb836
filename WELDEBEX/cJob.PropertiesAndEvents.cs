using System;
using System.Collections;
using System.Data;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
	/// <summary>
	/// The rest of the work order that the windows use: the job events of the tree and the
	/// forms, the plan period, related jobs (t231jobb_rel, a_objectid the parent), condition
	/// and check readings (t161tilstander_verdi_t and _s), and the previous execution.
	/// </summary>
	public partial class cJob
	{
		private string s_wotext = null;
		private string s_jobeventtype = "";
		private bool b_savedata = true;
		private bool b_jobrelexistsbutnotadded = false;

		/// <summary>
		/// The job's plain text for the order integration; the callers cut it to 600 characters.
		/// </summary>
		public string WoText
		{
			get { return s_wotext; }
			set { s_wotext = value; }
		}

		/// <summary>
		/// The event the work order form was opened with (New_WorkOrder, Get...).
		/// </summary>
		public string JobEventType
		{
			get { return s_jobeventtype; }
			set { s_jobeventtype = value; }
		}

		/// <summary>
		/// Off for a job that is only shown (an estimated job): Save then writes nothing.
		/// </summary>
		public bool SaveData
		{
			get { return b_savedata; }
			set { b_savedata = value; }
		}

		/// <summary>
		/// Set when the job's specification has related job specifications whose jobs were not
		/// made with it; the work order form then offers the job package.
		/// </summary>
		public bool JobRelExistsButNotAdded
		{
			get { return b_jobrelexistsbutnotadded; }
			set { b_jobrelexistsbutnotadded = value; }
		}

		public string JobSystemStatus
		{
			get { return ObjectFound ? ds_object.Tables[s_table].Rows[0]["systemstatus"].ToString() : ""; }
		}

		/// <summary>
		/// The ForceSJA parameter: a job must have a safe job analysis.
		/// </summary>
		public static bool ForceSJA
		{
			get { return cStartData.GetJTParameterBool("ForceSJA"); }
		}

		/// <summary>
		/// The AllResourcesInOneList parameter: all resource types in one table (t135ressurser).
		/// </summary>
		public bool AllResourcesInOneList
		{
			get { return cStartData.GetJTParameterBool("AllResourcesInOneList"); }
		}

		/// <summary>
		/// The job's length in whole days (varighet), 0 when not set.
		/// </summary>
		public int JobDuration
		{
			get
			{
				if (!ObjectFound || ds_object.Tables[s_table].Rows[0]["varighet"] == DBNull.Value)
					return 0;
				return Convert.ToInt32(ds_object.Tables[s_table].Rows[0]["varighet"]);
			}
		}

		/// <summary>
		/// An executed job, or one logged to history, keeps its period.
		/// </summary>
		public bool MoveAllowed
		{
			get { return ObjectFound && !IsExecuted() && JobSystemStatus != "L"; }
		}

		/// <summary>
		/// The job in short for the scheduler: code and heading, then its days.
		/// </summary>
		public string JobSummary
		{
			get
			{
				if (!ObjectFound)
					return "";
				return ObjectSummary + "\r\n" + JobDate().ToShortDateString() + " - " + JobEndDate().ToShortDateString();
			}
		}

		/// <summary>
		/// The personnel the job needs (resources of type P): one line per category with the
		/// number of persons and the estimated hours.
		/// </summary>
		public string PersResourcesSummary
		{
			get
			{
				string s_res = "";
				DataSet ds = new DataSet();
				activeconn.NewSelectCommand("select kode, antall_est, timer_est from t135ressurser where objectid = ? and restype = 'P' order by kode");
				activeconn.NewParameterValue("Select", "objectid", "int", 0, cFunctions.ObjectIdToInt(ObjectID));
				if (activeconn.GetDataSetForSelectCommand(ref ds, "t135ressurser") != "OK")
					return s_res;
				foreach (DataRow dr in ds.Tables[0].Rows)
					s_res += (s_res.Length > 0 ? "\r\n" : "") + dr["kode"] + ": " + dr["antall_est"] + " / " + dr["timer_est"];
				return s_res;
			}
		}

		/// <summary>
		/// The job date moved i_days days (the scheduler asks with 0 for the first day shown).
		/// </summary>
		public DateTime JobDate(int i_days)
		{
			return JobDate().AddDays(i_days);
		}

		/// <summary>
		/// As JobDate(i_days); s_type P takes the plan date (today when the job is not planned).
		/// </summary>
		public DateTime JobDate(int i_days, string s_type)
		{
			if (s_type != "P")
				return JobDate(i_days);
			if (ObjectFound && ds_object.Tables[s_table].Rows[0]["plan_dato"] != DBNull.Value)
				return Convert.ToDateTime(ds_object.Tables[s_table].Rows[0]["plan_dato"]).AddDays(i_days);
			return DateTime.Today.AddDays(i_days);
		}

		/// <summary>
		/// The last day of the job: the start day for a job of one day or less.
		/// </summary>
		public DateTime JobEndDate()
		{
			int i_days = JobDuration;
			return i_days > 1 ? JobDate().AddDays(i_days - 1) : JobDate();
		}

		public void SetStartDate(DateTime dt_start)
		{
			if (ObjectFound)
				ds_object.Tables[s_table].Rows[0]["plan_dato"] = dt_start;
		}

		/// <summary>
		/// The end day is kept as the length in days from the plan date, both days included.
		/// </summary>
		public void SetEndDate(DateTime dt_end)
		{
			if (ObjectFound)
				ds_object.Tables[s_table].Rows[0]["varighet"] = Math.Max(1, (dt_end.Date - JobDate().Date).Days + 1);
		}

		/// <summary>
		/// The name of the job's table of condition readings that the execution wizards show:
		/// t161tilstander_verdi_t (conditions) or t161tilstander_verdi_s (checks), "" when the job
		/// has none. The readings are read into the job on first ask.
		/// </summary>
		public string ConditionExists
		{
			get
			{
				if (!ObjectFound)
					return "";
				if (ds_object.Tables["t161tilstander_verdi_t"] == null)
				{
					ReadConditions("t161tilstander_verdi_t", "t.paramnr > -3");
					ReadConditions("t161tilstander_verdi_s", "t.paramnr < -2");
				}
				foreach (string s_cond in new string[] { "t161tilstander_verdi_t", "t161tilstander_verdi_s" })
				{
					if (ds_object.Tables[s_cond] != null && ds_object.Tables[s_cond].Rows.Count > 0)
						return s_cond;
				}
				return "";
			}
		}

		private void ReadConditions(string s_tablename, string s_paramwhere)
		{
			activeconn.NewSelectCommand(cRelTables.sel_t161tilstander_verdi_equip + " and tv.job_objectid = ? and " + s_paramwhere + " order by tv.sortering");
			activeconn.NewParameterValue("Select", "job_objectid", "int", 0, cFunctions.ObjectIdToInt(ObjectID));
			string s_ret = activeconn.GetDataSetForSelectCommand(ref ds_object, s_tablename);
			if (s_ret != "OK")
				cUserMessage.ShowMessage(s_ret);
		}

		public bool UnReadConditionExists
		{
			get { return ConditionExists.Length > 0 && UnReadExists("t161tilstander_verdi_t"); }
		}

		public bool UnReadChecksExists
		{
			get { return ConditionExists.Length > 0 && UnReadExists("t161tilstander_verdi_s"); }
		}

		/// <summary>
		/// Whether a reading of the table still lacks a value.
		/// </summary>
		private bool UnReadExists(string s_cond)
		{
			if (ds_object.Tables[s_cond] == null)
				return false;
			foreach (DataRow dr in ds_object.Tables[s_cond].Rows)
			{
				if (dr.RowState != DataRowState.Deleted && dr["verdi"] == DBNull.Value && dr["verdi_tekst"].ToString().Length == 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Signs both the checks and the conditions of the job.
		/// </summary>
		public void SignCondParams()
		{
			SignCondParams("DefaultForCheck");
			SignCondParams("DefaultForCond");
		}

		/// <summary>
		/// Signs the job's checks (DefaultForCheck) or conditions (DefaultForCond): every reading
		/// without a value gets its condition's default value.
		/// </summary>
		public void SignCondParams(string s_type)
		{
			if (ConditionExists.Length == 0)
				return;
			DataTable dt = ds_object.Tables[s_type == "DefaultForCheck" ? "t161tilstander_verdi_s" : "t161tilstander_verdi_t"];
			if (dt == null || (s_type != "DefaultForCheck" && s_type != "DefaultForCond"))
				return;
			foreach (DataRow dr in dt.Rows)
			{
				if (dr.RowState == DataRowState.Deleted || dr["verdi"] != DBNull.Value || dr["verdi_tekst"].ToString().Length > 0)
					continue;
				double d_value = cCondition.GetDefaultValue(activeconn, cFunctions.ObjectIdToInt(dr["tilst_objectid"]).ToString());
				dr["verdi"] = d_value;
				if (dt.Columns.Contains("verdi_string"))
					dr["verdi_string"] = d_value.ToString();
			}
		}

		/// <summary>
		/// Reads the resources of the job s_objectid again (after the resource planner), in one
		/// list or per type as AllResourcesInOneList says.
		/// </summary>
		public string GetResources(string s_objectid, string s_planned, string s_used)
		{
			foreach (DataTable dt in ds_object.Tables)
			{
				if (dt.TableName.StartsWith("t135ressurser"))
					dt.Clear();
			}
			return new cRelTables(activeconn).GetResources(ref ds_object, AllResourcesInOneList, cFunctions.ObjectIdToInt(s_objectid).ToString(), "All");
		}

		/// <summary>
		/// Runs the form's job event on the read job: GetWorkOrderAndSetInProgress sets the job in
		/// progress (status J) and saves it; other events are kept as the job's event.
		/// </summary>
		public string JobEvent(string s_event)
		{
			sobjevent = s_event;
			if (s_event != "GetWorkOrderAndSetInProgress")
				return "OK";
			if (!ObjectFound)
				return "DBEOBJECTNOTFOUND";
			DataRow dr = ds_object.Tables[s_table].Rows[0];
			dr["status_k"] = "J";
			dr["statusdato"] = DateTime.Now;
			return Save();
		}

		public string CanBeShown()
		{
			return ObjectFound ? "OK" : "DBEOBJECTNOTFOUND";
		}

		/// <summary>
		/// The user's right to the job privilege (a module of the user's privileges).
		/// </summary>
		public bool CheckJobPriv(string s_priv)
		{
			return cStartData.CheckUpdatePriv(s_priv);
		}

		/// <summary>
		/// Makes this a new job (the rest job) with the values of the job in ds_from, on the same
		/// equipment and specification, active and not started.
		/// </summary>
		public string CopyDataSet(DataSet ds_from)
		{
			DataRow dr_from = ds_from.Tables[s_table].Rows[0];
			NewObject(dr_from["objid"].ToString(), "J", callingnode);
			if (!ObjectFound)
				return "DBEOBJECTNOTFOUND";
			DataRow dr = ds_object.Tables[s_table].Rows[0];
			foreach (DataColumn dc in dr_from.Table.Columns)
			{
				if (dr.Table.Columns.Contains(dc.ColumnName) && Array.IndexOf(new string[] { "objectid", "systemstatus", "systemstatusdato", "opprettet_av", "opprettet_dato", "status_k", "statusdato", "pabegynt_dato", "ferdig_dato" }, dc.ColumnName) < 0)
					dr[dc.ColumnName] = dr_from[dc];
			}
			return "OK";
		}

		/// <summary>
		/// Adds the configured safe job analysis checkpoints (t239sja_konf) to the job.
		/// </summary>
		public void AddSja()
		{
			new cRelTables(activeconn).AddSJA(ref ds_object);
		}

		public bool RelJobsExists()
		{
			return RelJobs().Count > 0;
		}

		/// <summary>
		/// The nodes of the jobs related under this job (t231jobb_rel), in the order of their plan
		/// date, for printing with it.
		/// </summary>
		public ArrayList RelJobs()
		{
			ArrayList al_jobs = new ArrayList();
			DataSet ds = new DataSet();
			activeconn.NewSelectCommand("select j.objectid, j.status_k, j.systemstatus from t231jobb_rel r, t24jobb_historikk j where r.a_objectid = ? and j.objectid = r.b_objectid order by j.plan_dato, j.objectid");
			activeconn.NewParameterValue("Select", "a_objectid", "int", 0, cFunctions.ObjectIdToInt(ObjectID));
			if (activeconn.GetDataSetForSelectCommand(ref ds, "t231jobb_rel") != "OK")
				return al_jobs;
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				cNodeType node = new cNodeType(activeconn);
				node.NodeCode = cFunctions.ObjectIdToString(dr["objectid"]);
				node.ObjectCategory = "J";
				node.ObjectCatType2 = dr["status_k"].ToString();
				node.SystemStatus = dr["systemstatus"].ToString();
				al_jobs.Add(node);
			}
			return al_jobs;
		}

		/// <summary>
		/// Reads the job's relations (t231jobb_rel, either side) into the job again.
		/// </summary>
		public void UpdateJobRel()
		{
			if (ds_object.Tables["t231jobb_rel"] != null)
				ds_object.Tables["t231jobb_rel"].Clear();
			activeconn.NewSelectCommand(cRelTables.sel_t231jobb_rel + " where a_objectid = ? or b_objectid = ?");
			activeconn.NewParameterValue("Select", "a_objectid", "int", 0, cFunctions.ObjectIdToInt(ObjectID));
			activeconn.NewParameterValue("Select", "b_objectid", "int", 0, cFunctions.ObjectIdToInt(ObjectID));
			string s_ret = activeconn.GetDataSetForSelectCommand(ref ds_object, "t231jobb_rel");
			if (s_ret != "OK")
				cUserMessage.ShowMessage(s_ret);
			else
				ds_object.Tables["t231jobb_rel"].AcceptChanges();
		}

		/// <summary>
		/// Notes the sent e-mail in the job's history and saves the job.
		/// </summary>
		public void AfterEmail()
		{
			if (!ObjectFound)
				return;
			DataRow dr = ds_object.Tables[s_table].Rows[0];
			dr["historikk"] = dr["historikk"].ToString() + DateTime.Now.ToString("dd.MM.yyyy HH:mm") + " E-mail " + cStartData.JTUser + "\r\n";
			string s_ret = Save();
			if (s_ret != "OK")
				cUserMessage.ShowMessage(s_ret);
		}

		public string GetPreviousExecutionText()
		{
			return PreviousJobValue("kvittert_tekst");
		}

		public string GetPreviousLastExecutedBy()
		{
			return PreviousJobValue("utfor_id");
		}

		public string GetPreviousLastExecutedDate()
		{
			return PreviousJobValue("pabegynt_dato");
		}

		/// <summary>
		/// A column of the last executed job of the same specification before this one; "" when
		/// there is none.
		/// </summary>
		private string PreviousJobValue(string s_column)
		{
			string s_prev = GetPreviousJobOrder(activeconn, ObjectID, "JH");
			if (s_prev.Length == 0)
				return "";
			DataSet ds = new DataSet();
			activeconn.NewSelectCommand("select " + s_column + " from t24jobb_historikk where objectid = ?");
			activeconn.NewParameterValue("Select", "objectid", "int", 0, cFunctions.ObjectIdToInt(s_prev));
			if (activeconn.GetDataSetForSelectCommand(ref ds, s_table) != "OK" || ds.Tables[0].Rows.Count == 0)
				return "";
			return ds.Tables[0].Rows[0][0].ToString();
		}

		/// <summary>
		/// An empty DataSet with the job table, for the reports to fill.
		/// </summary>
		public static DataSet JobDataSet()
		{
			return new cJob(cActiveConn.ActiveConn).DSObject;
		}

		/// <summary>
		/// Whether manual e-mail notifications of work orders (category WO) are defined for the
		/// job status and system status.
		/// </summary>
		public static bool ManualEmailIsDefined(string s_status, string s_systemstatus)
		{
			return ManualEmailIsDefined(cActiveConn.ActiveConn, s_status, s_systemstatus);
		}

		/// <summary>
		/// As ManualEmailIsDefined(s_status, s_systemstatus), asked by the newer windows for a
		/// node: a node without a job has none.
		/// </summary>
		public static bool ManualEmailIsDefined(string s_objectid, string s_status, string s_systemstatus)
		{
			return cFunctions.ObjectIdToInt(s_objectid) > 0 && ManualEmailIsDefined((cDBConn)CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, s_status, s_systemstatus);
		}

		private static bool ManualEmailIsDefined(cDBConn conn, string s_status, string s_systemstatus)
		{
			DataSet ds = new DataSet();
			conn.NewSelectCommand("select count(*) from emailnotifications where category = 'WO' and (auto is null or auto <> 'J') and status = ? and approval = ?");
			conn.NewParameterValue("Select", "status", "varchar2", 30, s_status ?? "");
			conn.NewParameterValue("Select", "approval", "varchar2", 30, s_systemstatus ?? "");
			if (conn.GetDataSetForSelectCommand(ref ds, "emailnotifications") != "OK" || ds.Tables[0].Rows.Count == 0)
				return false;
			return Convert.ToInt32(ds.Tables[0].Rows[0][0]) > 0;
		}

		public static string DecodeJobEvent(cDBConn conn, ref cNodeType jtnode, string s_event, bool b_nomessage, bool b_frompackage)
		{
			return DecodeJobEvent(conn, ref jtnode, s_event, b_nomessage, b_frompackage, null);
		}

		public static string DecodeJobEvent(cDBConn conn, ref cNodeType jtnode, string s_event, bool b_nomessage, bool b_frompackage, string s_provider)
		{
			return DecodeJobEvent(conn, ref jtnode, s_event, b_nomessage, b_frompackage, s_provider, true, true);
		}

		/// <summary>
		/// Runs a job event (Plan, Execute, ExecutePartly, NotExecuted, SetInProgress, Finish,
		/// ReadyForExec; "...AndEdit" the same and then the job's window) on the job node, inside
		/// the caller's transaction. A node of a job specification or estimate (type B or F, or a
		/// JOBBSPES/ESTIMATEDJOB node) is first made a job on the node's date. Returns "Cancel"
		/// when the event could not be done, "Get" when the job is to be opened (AndEdit, or
		/// readings still missing when b_checkconditions is set), "NodeUpdated_JobRelExists" /
		/// "NodeUpdated_JobRelNotAdded" when the job has related jobs or its specification related
		/// specifications (not asked from the job package, b_frompackage), else "NodeUpdated".
		/// s_provider, when given, is who executed the job; b_setdates sets the start date from
		/// the node's date. Any other event is returned as it is, for the caller to open its form.
		/// </summary>
		public static string DecodeJobEvent(cDBConn conn, ref cNodeType jtnode, string s_event, bool b_nomessage, bool b_frompackage, string s_provider, bool b_checkconditions, bool b_setdates)
		{
			string s_ret = "OK";
			bool b_edit = s_event != null && s_event.EndsWith("AndEdit");
			string s_action = b_edit ? s_event.Substring(0, s_event.Length - 7) : s_event;
			if (Array.IndexOf(new string[] { "Plan", "Execute", "ExecutePartly", "NotExecuted", "SetInProgress", "Finish", "ReadyForExec" }, s_action) < 0)
				return s_event;
			try
			{
				cJob job;
				bool b_newjob = jtnode.ObjectCatType2 == "B" || jtnode.ObjectCatType2 == "F" || jtnode.NodeType == "JOBBSPES" || jtnode.NodeType == "ESTIMATEDJOB";
				if (b_newjob)
				{
					cNodeType jsnode = new cNodeType(conn);
					jsnode.NodeCode = jtnode.NodeType != "JOBBSPES" && jtnode.JSCode != null && jtnode.JSCode.Length > 0 && jtnode.JSCode != "0" ? jtnode.JSCode : jtnode.NodeCode;
					job = new cJob(conn);
					DataSet ds_calendar = null;
					s_ret = job.CreateJob(jsnode, null, ref ds_calendar, false, "JobEvent_" + s_action);
					if (s_ret != "OK")
						throw new cDBException(s_ret);
					if (jtnode.NodeDate > DateTime.MinValue)
						job.ds_object.Tables[s_table].Rows[0]["forf_dato"] = job.ds_object.Tables[s_table].Rows[0]["plan_dato"] = jtnode.NodeDate;
				}
				else
				{
					job = new cJob(conn, jtnode.NodeCode);
					if (!job.ObjectFound)
						throw new cDBException("DBEOBJECTNOTFOUND");
				}
				DataRow dr = job.ds_object.Tables[s_table].Rows[0];
				switch (s_action)
				{
					case "Plan":
						SetChanged(dr, "status_k", "A");
						SetChanged(dr, "systemstatus", "P");
						break;
					case "Execute":
					case "ExecutePartly":
					case "NotExecuted":
						if (job.IsExecuted() || dr["systemstatus"].ToString() == "L")
							throw new cDBException("CANCEL");
						if (b_setdates && jtnode.NodeDate > DateTime.MinValue)
							dr["pabegynt_dato"] = jtnode.NodeDate;
						job.ExecuteJob(0, s_action == "NotExecuted");
						if (s_action == "ExecutePartly")
							dr["status_k"] = "D";
						if (s_provider != null && s_provider.Length > 0)
							dr["utfor_id"] = s_provider;
						if (!cStartData.CheckModule("PARAM_JOBAPPROV"))
							SetChanged(dr, "systemstatus", "L");
						break;
					case "SetInProgress":
						SetChanged(dr, "status_k", "J");
						break;
					case "Finish":
						if (!job.IsExecuted())
							throw new cDBException("CANCEL");
						SetChanged(dr, "systemstatus", "L");
						break;
					case "ReadyForExec":
						SetChanged(dr, "systemstatus", "P");
						break;
				}
				if (dr.RowState == DataRowState.Added || (dr.RowState == DataRowState.Modified && dr["systemstatus", DataRowVersion.Original].ToString() != dr["systemstatus"].ToString()))
					dr["systemstatusdato"] = DateTime.Now;
				s_ret = job.Save();
				if (s_ret != "OK")
					throw new cDBException(s_ret);
				if (b_newjob)
				{
					// As AutoPlanning: the new job's own plan row (made by its Save), in place of the plan row it was made from.
					int i_rows = 0;
					conn.NewDeleteCommand("delete from t100jobbplan where (status_k = 'B' or status_k = 'F') and js_objectid = ? and js_teller = ?");
					conn.NewParameterValue("Delete", "js_objectid", "int", 0, cFunctions.ObjectIdToInt(dr["js_objectid"]));
					conn.NewParameterValue("Delete", "js_teller", "int", 0, cFunctions.ObjectIdToInt(jtnode.JSCounter));
					s_ret = conn.ExecuteDeleteSQL(ref i_rows);
					if (s_ret != "OK")
						throw new cDBException(s_ret);
				}
				jtnode.NodeCode = job.ObjectID;
				jtnode.NodeType = dr["systemstatus"].ToString() == "L" ? "HISTORY" : "WORKORDER";
				jtnode.ObjectCategory = "J";
				jtnode.ObjectCatType2 = dr["status_k"].ToString();
				jtnode.SystemStatus = dr["systemstatus"].ToString();
				jtnode.JSCode = cFunctions.ObjectIdToString(dr["js_objectid"]);
				if (b_edit)
					return "Get";
				if (b_checkconditions && s_action.StartsWith("Execute") && (job.UnReadConditionExists || job.UnReadChecksExists))
					return "Get";
				if (!b_frompackage && (s_action == "Plan" || s_action.StartsWith("Execute")))
				{
					if (job.RelJobsExists())
						return "NodeUpdated_JobRelExists";
					if (RelJobSpesExists(conn, cFunctions.ObjectIdToInt(dr["js_objectid"])))
						return "NodeUpdated_JobRelNotAdded";
				}
				return "NodeUpdated";
			}
			catch (cDBException e)
			{
				if (!b_nomessage && e.JTMessage != "CANCEL")
					cUserMessage.ShowMessage(e.JTMessage);
				return "Cancel";
			}
		}

		private static void SetChanged(DataRow dr, string s_column, string s_value)
		{
			if (dr[s_column].ToString() != s_value)
				dr[s_column] = s_value;
		}

		/// <summary>
		/// Whether the job specification has related specifications (t73rel_jobbspes).
		/// </summary>
		private static bool RelJobSpesExists(cDBConn conn, int i_jsobjectid)
		{
			if (i_jsobjectid <= 0)
				return false;
			DataSet ds = new DataSet();
			conn.NewSelectCommand("select objectid_b from t73rel_jobbspes where objectid_a = ?");
			conn.NewParameterValue("Select", "objectid_a", "int", 0, i_jsobjectid);
			return conn.GetDataSetForSelectCommand(ref ds, "t73rel_jobbspes") == "OK" && ds.Tables[0].Rows.Count > 0;
		}
	}
}
