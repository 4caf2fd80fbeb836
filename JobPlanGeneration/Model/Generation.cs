/*
 * Builds the maintenance job plan in t100jobbplan from two sources: open history jobs in
 * t24jobb_historikk and future due dates projected from job specifications in
 * t29jobb_spesifikasjon. The public GenererFor* methods first delete the plan rows for a scope
 * (area, specification, job or equipment). They then run the history pass (GenPlanned) and the
 * specification pass (GenForJobSpes). Both passes fill one shared set of per-row instance fields,
 * which NullStillVariable clears before each source row, and InsertOneRow copies them into the
 * in-memory jobplan table, which Save writes out. When useonlydates is set, rows go straight into
 * jobbplandatoer instead, and SaveDates copies them into the plan through two views. Lookups and
 * settings are cached lazily, and progress goes to an optional BackgroundWorker.
 */
using System;
using System.Collections;
using System.Data;
using CommonLibraries.DatabaseManager;
using System.ComponentModel;
using System.Collections.Generic;
using JobPlanGeneration.Utilities;

namespace JobPlanGeneration.Model
{
	/// <summary>
	/// Every generation method reads and writes the same instance fields, so one instance works on
	/// one source row at a time. The labels, resources and settings caches last for the instance's
	/// lifetime, while fieldmapping and the two SaveDates commands are static and shared by all
	/// instances.
	/// </summary>
	internal class Generation : IDisposable
	{
		/// <summary>
		/// Static, so all instances share it. The scope-level GenPlanned and GenForJobSpes write
		/// failure text here, and report -999, when a BackgroundWorker is attached.
		/// </summary>
		public static string ErrorMessage = "";
		/// <summary>
		/// Cached limit on rows per specification. Zero also marks "not loaded", so a parameter
		/// that fails to convert is queried again on every call.
		/// </summary>
		private int _MaxAntalliJobbplan;
		/// <summary>
		/// Null until first read, then "J" or "N" for the rest of the instance's life.
		/// </summary>
		private string _AutoPlanNextJobWhenClosed;

		/// <summary>
		/// Reads the setting once; text equal to "true" in any letter case becomes "J", and any
		/// other text becomes "N". The result is the value the specification loops compare against
		/// "J" to decide whether to run AutoPlanning after each specification.
		/// </summary>
		public string AutoPlanNextJobWhenClosed(DatabaseHandler conn)
		{
			if (_AutoPlanNextJobWhenClosed == null)
			{
				if (DatabaseHelp.AutoPlanNextJobWhenClosed(conn).ToLower() == "true")
				{
					_AutoPlanNextJobWhenClosed = "J";
				}
				else
				{
					_AutoPlanNextJobWhenClosed = "N";
				}
			}
			return _AutoPlanNextJobWhenClosed;
		}
		/// <summary>
		/// Loads the parameter named 'MaxAntalliJopplan' on first use; a conversion failure leaves
		/// 0. The projection loops stop once js_teller reaches this value, and js_teller starts at
		/// 1. A limit of 3 therefore allows rows at js_teller 1 and 2; a limit of 0 or 1 stops
		/// after the first date tried.
		/// </summary>
		public int MaxAntalliJobbplan(DatabaseHandler conn)
		{
			if (_MaxAntalliJobbplan == 0)
			{
				try
				{
					_MaxAntalliJobbplan = Convert.ToInt32(DatabaseHelp.GetDBText(conn, "select parametervalue from jtparameters where parametername = 'MaxAntalliJopplan'"));
				}
				catch
				{
					_MaxAntalliJobbplan = 0;
				}
			}
			return _MaxAntalliJobbplan;
		}
		/// <summary>
		/// Selects the output path: false builds rows in jobplan and saves them with Save, true
		/// writes help rows to jobbplandatoer and builds the plan with SaveDates.
		/// </summary>
		private bool useonlydates;
		/// <summary>
		/// Optional worker. When it is null, ReportProgress does nothing and the scope methods
		/// return error text instead of writing ErrorMessage.
		/// </summary>
		private BackgroundWorker bgw_rep_progress;
		/// <summary>
		/// Upper bound for projected due dates: stepping ends once the next date falls after this
		/// day.
		/// </summary>
		private DateTime maxdate;
		private DataSet ds_object;
		/// <summary>
		/// Buffer of unsaved plan rows, created from the t100jobbplan schema. InsertOneRow appends
		/// to it, and a successful Save empties it.
		/// </summary>
		private DataTable jobplan;
		/// <summary>
		/// Parameterised insert statement for t100jobbplan, built on the first Save that has rows
		/// and reused afterwards.
		/// </summary>
		private string jpinsertsql;
		/// <summary>
		/// "AVD" makes resources come from job categories and departments; any other value makes
		/// them come from persons.
		/// </summary>
		private string jobrestype;
		/// <summary>
		/// Maps each RES label text to its sortering number, loaded on the first GetLabelID call.
		/// </summary>
		private Hashtable labels;
		private Hashtable resources_pers;
		private Hashtable resources_avd;
		/// <summary>
		/// Keys of the form "shortdate#-#js_objectid" for due dates already present in open
		/// history. Only GenPlannedDates fills it. While it is null, FinnesSomPlanlagt queries the
		/// database for each date instead.
		/// </summary>
		private List<string> plannedjobs;
		/// <summary>
		/// Closed and open history counts for the current specification; both are written to each
		/// plan row.
		/// </summary>
		private int ant_utf;
		private int ant_plan;
		/// <summary>
		/// Equipment data for the objid in parentid. It is kept across rows while consecutive
		/// source rows share an objid, which the objid ordering of the scope queries makes common.
		/// </summary>
		private GARDETOParentObject parentcodes;
		private string jpinsertfields_p = "";
		private string jpinsertvalues_p = "";
		private string jpinsertfields_s = "";
		private string jpinsertvalues_s = "";
		/// <summary>
		/// Objid that parentcodes was loaded for; an empty value forces SetParent on the next row.
		/// </summary>
		private string parentid = "";
		/// <summary>
		/// The fields from here to sumfridager hold the values of the plan row being built.
		/// Date-like fields are objects so that null can be written as DBNull.
		/// </summary>
		private object frist_ferdig_dato;
		private object ferdig_dato;
		private string jobbnavn;
		private string jp_enabled;
		/// <summary>
		/// Sequence number of the generated row within one specification. It starts at 1, rises
		/// after each inserted date, and is compared with MaxAntalliJobbplan.
		/// </summary>
		private int js_teller;
		private object neste_dato_spes;
		private object neste_dato_job;
		private object sist_utf_spes;
		private object sist_utf_job;
		private string styring;
		private string styringstype;
		private string intervall_enh;
		private int intervall;
		/// <summary>
		/// Latest due date in the history for the specification, or the last performed date when
		/// flytt_jn is "J"; GetFirstDate steps forward from it.
		/// </summary>
		private object siste_forfdato_brukt;
		/// <summary>
		/// History rows use their own objectid. Specification rows use the negated specification
		/// objectid times 10000, so objectid 42 gives -420000.
		/// </summary>
		private int jobb_unik_id;
		private object forfdato;
		private int forfdato_n;
		private int varighet;
		private string status_k;
		private string status_navn;
		private string systemstatus;
		private string allday;
		private int labelid;
		private string reminderinfo;
		private int resourceid;
		private int restype;
		private int statusid;
		/// <summary>
		/// Weekend days that BeregnFridager added to the duration of the current row.
		/// </summary>
		private int sumfridager;

		/// <summary>
		/// Called at the start of every per-row generation. It zeroes all row fields but keeps
		/// parentcodes when newparent equals parentid, so the caller's null check on parentcodes
		/// reloads equipment data only when the objid changes.
		/// </summary>
		private void NullStillVariable(string newparent)
		{
			ant_utf = (0);
			ant_plan = (0);

			if (newparent != parentid)
			{
				parentcodes = null;
				parentid = "";
			}

			frist_ferdig_dato = null;
			ferdig_dato = null;
			jobbnavn = null;
			jp_enabled = null;
			js_teller = (0);
			neste_dato_spes = null;
			neste_dato_job = null;
			sist_utf_spes = null;
			sist_utf_job = null;
			styring = null;
			styringstype = null;
			intervall_enh = null;
			intervall = (0);
			siste_forfdato_brukt = null;
			jobb_unik_id = (0);
			forfdato = null;
			forfdato_n = (0);
			varighet = (0);
			status_k = null;
			status_navn = null;
			systemstatus = null;
			allday = null;
			labelid = (0);
			reminderinfo = null;
			resourceid = (0);
			restype = (0);
			statusid = (0);
			sumfridager = (0);
		}

		private void CreateOmradeWhere()
		{

		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal; for example
		/// a'b becomes a''b. Null passes through unchanged.
		/// </summary>
		private static string SqlText(string s)
		{
			return s == null ? null : s.Replace("'", "''");
		}

		/// <summary>
		/// Returns the text unchanged when it is null or parses as a long after trimming. Anything
		/// else becomes the literal null, so "abc" turns a filter like js_objectid = abc into
		/// js_objectid = null, which SQL never matches.
		/// </summary>
		private static string SqlNumber(string s)
		{
			long n;
			if (s == null || long.TryParse(s.Trim(), out n))
			{
				return s;
			}
			return "null";
		}

		//status_k values are planlagt='A', beregnet='B', forfalt='F', varsling='V', ikke plan/under plan='S', bestilt='C', rest='R'
		//status_navn values are PLANLAGT, BEREGNET, FORFALT, VARSLING, UND PLAN, BESTILT, REST
		private string StatusTekst(string kode)
		{
			// Any code not listed, including null or empty, gives the text "NULL".
			if (kode == "B")
			{
				return "BEREGNET";
			}
			else if (kode == "F")
			{
				return "FORFALT";
			}
			else if (kode == "A")
			{
				return "PLANLAGT";
			}
			else if (kode == "S")
			{
				return "UND PLAN";
			}
			else if (kode == "V")
			{
				return "VARSLING";
			}
			else if (kode == "R")
			{
				return "REST";
			}
			else if (kode == "C")
			{
				return "BESTILT";
			}

			return "NULL";
		}

		/// <summary>
		/// On first use, loads every RES label into the cache with its sortering as the ID. A
		/// status missing from the table makes the unboxing cast throw, and the per-row callers
		/// catch that and skip the row. Duplicate labels make Hashtable.Add throw while the cache
		/// is being loaded.
		/// </summary>
		private int GetLabelID(DatabaseHandler conn, string status)
		{
			if (labels == null)
			{
				labels = new Hashtable();

				foreach (DataRow dr in DatabaseHelp.GetDataTable(conn, "select sortering, label from reslabels where kategori = 'RES' order by label").Rows)
				{
					labels.Add(dr["label"], Convert.ToInt32(dr["sortering"]));
				}
			}

			return (int)labels[status];
		}

		/// <summary>
		/// Looks up a resource ID in the department map or the person map, as jobrestype selects,
		/// and loads that map on first use. Source rows with an empty ID are not loaded, and an
		/// unknown or null key returns 0.
		/// </summary>
		private int GetResourceID(DatabaseHandler conn, string s_avd, string s_pers)
		{
			int ret = 0;

			if (jobrestype == "AVD")
			{
				if (resources_avd == null)
				{
					resources_avd = new Hashtable();

					foreach (DataRow dr in DatabaseHelp.GetDataTable(conn, "select indeks, jobbkat_k from t23jobb_kategori order by jobbkat_k").Rows)
					{
						if (dr["indeks"].ToString().Length > 0)
						{
							resources_avd.Add(dr["jobbkat_k"], Convert.ToInt32(dr["indeks"]));
						}
					}
				}

				if (resources_avd.ContainsKey(s_avd))
					ret = (int)resources_avd[s_avd];
			}
			else
			{
				if (resources_pers == null)
				{
					resources_pers = new Hashtable();

					foreach (DataRow dr in DatabaseHelp.GetDataTable(conn, "select objectid, person_t from t146person order by person_t").Rows)
					{
						if (dr["objectid"].ToString().Length > 0)
						{
							resources_pers.Add(dr["person_t"], Convert.ToInt32(dr["objectid"]));
						}
					}
				}

				if (resources_pers.ContainsKey(s_pers))
					ret = (int)resources_pers[s_pers];
			}
			
			return ret;
		}

		/// <summary>
		/// Sets labelid from status_k, with 0 when the status is empty, then picks the resource.
		/// The responsible party (jobbkat_k for departments, otherwise ansvarlig, or
		/// ansvarlig_person when jobcat is "JS") gives statusid 1. The executing party (utf_avd or
		/// ansv_utf) is the fallback with statusid 2, and neither gives statusid 0 with resource 0.
		/// </summary>
		private void SettKalenderFelter(DatabaseHandler conn, DataRow drjob, string jobcat)
		{
			// Set Label
			if (!(string.IsNullOrEmpty(status_k)))
			{
				labelid = GetLabelID(conn, status_k);
			}
			else
			{
				labelid = 0;
			}

			if (jobrestype == "AVD")
			{
				if (drjob["jobbkat_k"].ToString().Length > 0)
				{
					statusid = 1;
					resourceid = GetResourceID(conn, drjob["jobbkat_k"].ToString(), null);
				}
				else
				{
					if (drjob["utf_avd"].ToString().Length > 0)
					{
						statusid = 2;
						resourceid = GetResourceID(conn, drjob["utf_avd"].ToString(), null);
					}
					else
					{
						statusid = 0;
						resourceid = 0;
					}
				}
			}
			else
			{
				// Specification rows keep the responsible person in ansvarlig_person, history rows
				// in ansvarlig, so the column name is chosen by jobcat.
				if (drjob["ansvarlig" + (jobcat == "JS" ? "_person" : "")].ToString().Length > 0)
				{
					statusid = 1;
					resourceid = GetResourceID(conn, null, drjob["ansvarlig" + (jobcat == "JS" ? "_person" : "")].ToString());
				}
				else
				{
					if (drjob["ansv_utf"].ToString().Length > 0)
					{
						statusid = 2;
						resourceid = GetResourceID(conn, null, drjob["ansv_utf"].ToString());
					}
					else
					{
						statusid = 0;
						resourceid = 0;
					}
				}
			}
		}

		/// <summary>
		/// Counts the weekend days inside a span of antalldager days from dato. Each counted
		/// weekend moves the end date out by the same number of days, so weekends found in the
		/// extension are counted too. A weekday jumps straight to that week's Saturday. For
		/// example, a Monday with 7 days ends the following Monday, finds one Saturday, moves the
		/// end to Wednesday and returns 2. A Sunday with 1 day returns 1, and 0 days returns 0.
		/// </summary>
		private int BeregnFridager(DateTime dato, int antalldager)
		{
			int ret = 0;
			bool reachedEnd;

			
			DateTime slutt = dato.AddDays(antalldager);
			DateTime dato1 = dato;
			reachedEnd = false;
			while (! reachedEnd)
			{
				if (dato1.Date >= slutt.Date)
				{
					reachedEnd = true;
				}
				else if (dato1.DayOfWeek == DayOfWeek.Saturday)
				{
					ret += 2;
					slutt = slutt.AddDays(2);
					dato1 = dato1.AddDays(7);
				}
				else if (dato1.DayOfWeek == DayOfWeek.Sunday)
				{
					ret++;
					slutt = slutt.AddDays(1);
					dato1 = dato1.AddDays(6);
				}
				else
				{
					// Sunday is day 0 and was handled above, so 6 minus the weekday always lands
					// on the coming Saturday; Monday (1) moves forward 5 days.
					dato1 = dato1.AddDays(6 - ((int) dato1.DayOfWeek));
				}
			}
			
			return ret;
		}

		/// <summary>
		/// Cache key for parentcodes: the row's objid, or "0" when it is empty.
		/// </summary>
		private string SetParentUniqueID(DataRow dr)
		{
			string s = "";

			if (dr["objid"].ToString().Length > 0)
			{
				s = dr["objid"].ToString();
			}
			else
			{
				s = "0";
			}

			return s;
		}

		/// <summary>
		/// The loaded object supplies the equipment codes, names and paths that InsertOneRow copies
		/// into every plan row until the objid changes.
		/// </summary>
		private void SetParent(DatabaseHandler conn, DataRow dr)
		{
			parentcodes = new GARDETOParentObject(conn, dr, false);
		}
		/// <summary>
		/// Forwards a value to the worker if one is attached. The code reports 0 to 100 in the
		/// history pass, 200 upward in the specification pass, and 400, 500 and -999 at fixed
		/// points.
		/// </summary>
		private void ReportProgress(int progr)
		{
			if (bgw_rep_progress != null)
			{
				bgw_rep_progress.ReportProgress(progr);
			}
		}

		#region Mapping av kolonner

		/// <summary>
		/// Static map from plan column name to its source columns, built once per process by the
		/// first AddFieldMappings call.
		/// </summary>
		private static Hashtable fieldmapping;
		/// <summary>
		/// Source columns for one plan column: the same data under its specification name and its
		/// history name. An empty name means that source supplies no value for it.
		/// </summary>
		private struct JPFieldMapping
		{
			public string jpfieldname;
			public string spesfieldname;
			public string histfieldname;
		}

		/// <summary>
		/// Hashtable.Add throws ArgumentException if the plan column name is already mapped.
		/// </summary>
		private void AddOneFieldMapping(string jpfield, string jsfield, string histfield)
		{
			JPFieldMapping jpf;

			jpf = new JPFieldMapping();
			jpf.jpfieldname = jpfield;
			jpf.histfieldname = histfield;
			jpf.spesfieldname = jsfield;
			fieldmapping.Add(jpfield, jpf);
		}

		/// <summary>
		/// Builds the column map once. First, every column name found in all three tables through
		/// the isyfdvtabcolumns self-join maps to itself. Then the explicit entries below add
		/// columns whose names differ between tables or that exist in only one source.
		/// </summary>
		private void AddFieldMappings(DatabaseHandler conn)
		{
			if (fieldmapping == null)
			{
				fieldmapping = new Hashtable();

				string sql = "select tab1.* " +
					"from isyfdvtabcolumns tab1 " +
					"inner join isyfdvtabcolumns tab2 on tab1.column_name = tab2.column_name " +
					"inner join isyfdvtabcolumns tab3 on tab2.column_name = tab3.column_name " +
					"where tab1.table_name = 'T100JOBBPLAN' and tab2.table_name = 'T29JOBB_SPESIFIKASJON' and tab3.table_name = 'T24JOBB_HISTORIKK'";

				foreach (DataRow dr in DatabaseHelp.GetDataTable(conn, sql).Rows)
				{
					string s = dr["column_name"].ToString();
					AddOneFieldMapping(s, s, s);
					jpinsertfields_p += s.ToLower() + ", ";
				}

				jpinsertvalues_p = jpinsertfields_p;
				jpinsertvalues_s = jpinsertfields_s;

				// From here each call names the plan column, then the specification column, then
				// the history column. An empty name leaves that plan column unset for that source,
				// so LEDER_SIKK is copied only from history rows and HVATID_FORF only from
				// specifications.
				AddOneFieldMapping("ANSVARLIG", "ANSVARLIG_PERSON", "ANSVARLIG");
				jpinsertfields_p += "ansvarlig, ";
				jpinsertvalues_p += "ansvarlig, ";
				jpinsertvalues_s += "ansvarlig_person, ";

				AddOneFieldMapping("OMSTENDIG_K1", "OMSTENDIG_K1", "OMSTENDIG_K");
				jpinsertfields_p += "omstendig_k1, ";
				jpinsertvalues_p += "omstendig_k, ";
				jpinsertvalues_s += "omstendig_k1, ";

				AddOneFieldMapping("OVERSKRIFT", "OVSKRIFT", "NAVN");
				jpinsertfields_p += "overskrift, ";
				jpinsertvalues_p += "navn, ";
				jpinsertvalues_s += "ovskrift, ";

				AddOneFieldMapping("JS_OBJECTID", "OBJECTID", "JS_OBJECTID");
				jpinsertfields_p += "js_objectid, ";
				jpinsertvalues_p += "js_objectid, ";
				jpinsertvalues_s += "objectid, ";

				AddOneFieldMapping("LEDER_SIKK", "", "LEDER_SIKK");
				jpinsertfields_p += "leder_sikk, ";
				jpinsertvalues_p += "leder_sikk, ";
				jpinsertvalues_s += "null, ";

				AddOneFieldMapping("BESTILLING", "", "BESTILLING");
				jpinsertfields_p += "bestilling, ";
				jpinsertvalues_p += "bestilling, ";
				jpinsertvalues_s += "null, ";

				AddOneFieldMapping("FERDIG_DATO", "", "FERDIG_DATO");
				jpinsertfields_p += "ferdig_dato, ";
				jpinsertvalues_p += "ferdig_dato, ";
				jpinsertvalues_s += "null, ";

				AddOneFieldMapping("UTS_ID", "", "UTS_ID");
				jpinsertfields_p += "uts_id, ";
				jpinsertvalues_p += "uts_id, ";
				jpinsertvalues_s += "null, ";

				AddOneFieldMapping("UTS_TID", "", "UTS_TID");
				jpinsertfields_p += "uts_tid, ";
				jpinsertvalues_p += "uts_tid, ";
				jpinsertvalues_s += "null, ";

				AddOneFieldMapping("EPOST_ID", "", "EPOST_ID");
				jpinsertfields_p += "epost_id, ";
				jpinsertvalues_p += "epost_id, ";
				jpinsertvalues_s += "null, ";

				AddOneFieldMapping("EPOST_DATO", "", "EPOST_DATO");
				jpinsertfields_p += "epost_dato, ";
				jpinsertvalues_p += "epost_dato, ";
				jpinsertvalues_s += "null, ";

				AddOneFieldMapping("SLUTT_DATO", "", "SLUTT_DATO");
				jpinsertfields_p += "slutt_dato, ";
				jpinsertvalues_p += "slutt_dato, ";
				jpinsertvalues_s += "null, ";

				AddOneFieldMapping("JOBBORDRE", "", "JOBBORDRE");
				jpinsertfields_p += "jobbordre, ";
				jpinsertvalues_p += "jobbordre, ";
				jpinsertvalues_s += "null, ";

				AddOneFieldMapping("HVATID_FORF", "HVATID_FORF", "");
				jpinsertfields_p += "hvatid_forf, ";
				jpinsertvalues_p += "null, ";
				jpinsertvalues_s += "hvatid_forf, ";

				AddOneFieldMapping("TIDANT_FORF", "TIDANT_FORF", "");
				jpinsertfields_p += "tidant_forf, ";
				jpinsertvalues_p += "null, ";
				jpinsertvalues_s += "tidant_forf, ";

				AddOneFieldMapping("TIDANT_VARSEL", "TIDANT", "");
				jpinsertfields_p += "tidant_varsel, ";
				jpinsertvalues_p += "null, ";
				jpinsertvalues_s += "tidant, ";

				AddOneFieldMapping("TIDANT_VARSEL_ENH", "TIDANT_ENH", "");
				jpinsertfields_p += "tidant_varsel_enh, ";
				jpinsertvalues_p += "null, ";
				jpinsertvalues_s += "tidant_enh, ";

				AddOneFieldMapping("LEV_K", "", "LEV_K");
				jpinsertfields_p += "lev_k, ";
				jpinsertvalues_p += "lev_k, ";
				jpinsertvalues_s += "null, ";

				AddOneFieldMapping("KONTR_DATO", "", "KONTR_DATO");
				jpinsertfields_p += "kontr_dato, ";
				jpinsertvalues_p += "kontr_dato, ";
				jpinsertvalues_s += "null, ";

				AddOneFieldMapping("MVNDCON_CODE", "", "MVNDCON_CODE");
				jpinsertfields_p += "mvndcon_code, ";
				jpinsertvalues_p += "lev_k, ";
				jpinsertvalues_s += "null, ";

				jpinsertfields_s = jpinsertfields_p;

			}
		}

		#endregion

		#region Hjelpefunksjoner

		// Hjelpefunksjoner
		private int CountUtfort(DatabaseHandler conn, string jsobjectid)
		{
			// Counts closed history rows (systemstatus L) for the specification. Any query failure
			// is swallowed and gives 0.
			int ret = 0;
			
			try
			{
				ret = DatabaseHelp.GetDBInt(conn, "select count(*) from t24jobb_historikk where systemstatus = 'L' and js_objectid = " + jsobjectid);
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}

			return ret;
		}

		private int CountPlanlagt(DatabaseHandler conn, string jsobjectid)
		{
			// Counts open history rows for the specification. GenForJobSpes uses a non-zero count
			// to skip state-controlled types 2, 3 and 7.
			int ret = 0;
			
			try
			{
				ret = DatabaseHelp.GetDBInt(conn, "select count(*) from t24jobb_historikk where systemstatus <> 'L' and js_objectid = " + jsobjectid);
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}

			return ret;
		}

		public object GetLastExecutedDate(DatabaseHandler conn, string jsobjectid)
		{
			// Latest start date among closed history rows whose status is not I. The aggregate
			// returns one row holding NULL when nothing matches; DBNull prints as empty text, so
			// the method returns null in that case and on any error.
			object d_date = null;
			DataTable dt;
			
			try
			{
				dt = DatabaseHelp.GetDataTable(conn, "select max(pabegynt_dato) from t24jobb_historikk where systemstatus = 'L' and status_k <> 'I' and js_objectid = " + jsobjectid);

				if ((dt.Rows.Count > 0) && (dt.Rows[0][0].ToString().Length > 0))
				{
					d_date = Convert.ToDateTime(dt.Rows[0][0]);
				}
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}

			return d_date;
		}

		public object GetLastPlannedDate(DatabaseHandler conn, string jsobjectid)
		{
			// Latest plan_dato among open history rows, or null when there is none or the query
			// fails.
			object d_date = null;
			DataTable dt;
			
			try
			{
				dt = DatabaseHelp.GetDataTable(conn, "select max(plan_dato) from t24jobb_historikk where systemstatus <> 'L' and js_objectid = " + jsobjectid);

				if ((dt.Rows.Count > 0) && (dt.Rows[0][0].ToString().Length > 0))
				{
					d_date = Convert.ToDateTime(dt.Rows[0][0]);
				}
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}

			return d_date;
		}

		public object GetLastNotExecutedDate(DatabaseHandler conn, string jsobjectid)
		{
			// Latest due date among closed rows with status I, or null.
			object d_date = null;
			DataTable dt;
			
			try
			{
				dt = DatabaseHelp.GetDataTable(conn, "select max(forf_dato) from t24jobb_historikk where systemstatus = 'L' and status_k = 'I' and js_objectid = " + jsobjectid);

				if ((dt.Rows.Count > 0) && (dt.Rows[0][0].ToString().Length > 0))
				{
					d_date = Convert.ToDateTime(dt.Rows[0][0]);
				}
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}

			return d_date;
		}

		public object GetLastDueDateUsed(DatabaseHandler conn, string jsobjectid)
		{
			// Latest due date over all history rows of the specification, open or closed, or null.
			object d_date = null;
			DataTable dt;

			try
			{
				dt = DatabaseHelp.GetDataTable(conn, "select max(forf_dato) from t24jobb_historikk where js_objectid = " + jsobjectid);

				if ((dt.Rows.Count > 0) && (dt.Rows[0][0].ToString().Length > 0))
				{
					d_date = Convert.ToDateTime(dt.Rows[0][0]);
				}
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}

			return d_date;
		}

		/// <summary>
		/// Steps a date by i_int units: AAR years, MND months (AddMonths clamps to the month's end,
		/// so the 31st plus 1 MND gives the last day of the next month), UKE weeks, DAG days. Any
		/// other unit returns the date unchanged.
		/// </summary>
		public DateTime GetNextDate(DateTime d_date, int i_int, string s_int)
		{
			if (s_int == "AAR")
			{
				return d_date.AddYears(i_int);
			}
			if (s_int == "MND")
			{
				return d_date.AddMonths(i_int);
			}
			if (s_int == "UKE")
			{
				return d_date.AddDays(7 * i_int);
			}
			if (s_int == "DAG")
			{
				return d_date.AddDays(i_int);
			}

			return d_date;
		}

		/// <summary>
		/// Returns the latest of the last executed, last planned and last not-executed dates, or
		/// null when all three are null. For example, executed on the 1st and planned for the 10th
		/// gives the 10th.
		/// </summary>
		private object GetLastPerformed(DatabaseHandler conn, string jsobjectid)
		{
			object d_a = GetLastExecutedDate(conn, jsobjectid);
			object d_b = GetLastPlannedDate(conn, jsobjectid);
			object d_c = GetLastNotExecutedDate(conn, jsobjectid);
			object ret = null;

			if (d_a != null)
			{
				ret = d_a;
			}
			if (d_b != null)
			{
				if ((ret == null) || (Convert.ToDateTime(ret) < Convert.ToDateTime(d_b)))
				{
					ret = d_b;
				}
			}
			if (d_c != null)
			{
				if ((ret == null) || (Convert.ToDateTime(ret) < Convert.ToDateTime(d_c)))
				{
					ret = d_c;
				}
			}

			return ret;
		}
		
		/// <summary>
		/// Computes the first due date to project. The base is the latest due date in the history,
		/// or the last performed date when flytt_jn is "J" and one exists. The base plus one
		/// interval gives the first date; for example, base 1 January with 3 MND gives 1 April.
		/// Without a base, the specification's forfdato is used. neste_dato_job keeps this computed
		/// date, but when neste_forf_endret is "M" the returned value is the specification's
		/// forfdato instead.
		/// </summary>
		public object GetFirstDate(DatabaseHandler conn, DataRow drjs)
		{
			object firstdato = null;
			int tidant;
			string tidenhet;

			siste_forfdato_brukt = GetLastDueDateUsed(conn, drjs["objectid"].ToString());
			sist_utf_job = GetLastPerformed(conn, drjs["objectid"].ToString());

			if (drjs["flytt_jn"].ToString() == "J")
			{
				if (sist_utf_job != null)
				{
					siste_forfdato_brukt = sist_utf_job;
				}
			}

			if (siste_forfdato_brukt != null)
			{
				tidenhet = drjs["hvatid_forf"].ToString();
				tidant = DatabaseHelp.ObjectIdToInt(drjs["tidant_forf"]);
				firstdato = GetNextDate(Convert.ToDateTime(siste_forfdato_brukt), tidant, tidenhet);
			}

			if (firstdato == null)
			{
				if (drjs["forfdato"].ToString().Length > 0)
				{
					firstdato = drjs["forfdato"];
				}
			}

			neste_dato_job = firstdato;

			if (drjs["neste_forf_endret"].ToString() == "M")
			{
				if (drjs["forfdato"].ToString().Length > 0)
				{
					firstdato = drjs["forfdato"];
				}
			}

			return firstdato;
		}

		/// <summary>
		/// Builds one row in the jobplan buffer. Mapped columns are copied from the source row by
		/// jobcat ("J" uses history names, "JS" specification names). The equipment codes come from
		/// parentcodes, and the per-row fields follow, with null objects written as DBNull.
		/// parentcodes and fieldmapping must already be set. Nothing reaches the database until
		/// Save.
		/// </summary>
		private void InsertOneRow(DataRow drjob, string jobcat)
		{
			DataRow dr = null;

			dr = jobplan.NewRow();

			foreach (JPFieldMapping jpf in fieldmapping.Values)
			{
				if (jobcat == "J" && jpf.histfieldname.Length > 0)
				{
					dr[jpf.jpfieldname] = drjob[jpf.histfieldname];
				}
				else if (jobcat == "JS" && jpf.spesfieldname.Length > 0)
				{
					dr[jpf.jpfieldname] = drjob[jpf.spesfieldname];
				}
			}

			// Fills k1..k10 and k1_n..k10_n from the first ten equipment code levels and names.
			for (int i= 0;i < 10;i++)
			{
				dr["k" + (i+1).ToString()] = parentcodes.Utstyrskoder[i];
				dr["k" + (i+1).ToString() + "_n"] = parentcodes.Utstyrsnavn[i];
			}

			dr["uts_kategori"] = parentcodes.UtstyrKategori;
			dr["utstyr_k"] = parentcodes.UtsKodePath;
			dr["utstyr_n"] = parentcodes.FullPathName;
			dr["driftsmerk"] = parentcodes.Driftsmerk;

			dr["ext_equip"] = null;
			dr["styring"] = styring;
			dr["styringstype"] = styringstype;

			dr["forfdato"] = forfdato != null ? forfdato : System.DBNull.Value;
			dr["forfdato_n"] = forfdato_n;
			dr["frist_ferdig_dato"] = frist_ferdig_dato != null ? frist_ferdig_dato : System.DBNull.Value;
			dr["ant_plan"] = ant_plan;
			dr["ant_utf"] = ant_utf;
			dr["sist_utf_job"] = sist_utf_job != null ? sist_utf_job : System.DBNull.Value;
			dr["sist_utf_spes"] = sist_utf_spes != null ? sist_utf_spes : System.DBNull.Value;
			dr["neste_dato_job"] = neste_dato_job != null ? neste_dato_job : System.DBNull.Value;
			dr["neste_dato_spes"] = neste_dato_spes != null ? neste_dato_spes : System.DBNull.Value;
			
			dr["status_k"] = status_k;
			dr["status_navn"] = status_navn;
			dr["systemstatus"] = systemstatus;
			// Stored duration includes the weekend days. For example, a spec duration of 3 with 2
			// weekend days stores 5, while arb_dager keeps the source value of 3.
			dr["varighet"] = varighet + sumfridager;
			dr["arb_dager"] = drjob["varighet"];

			// When ferdig_dato is null, the column keeps the new row's default, and no DBNull is
			// written.
			if (ferdig_dato != null)
			{
				dr["ferdig_dato"] = ferdig_dato != null ? ferdig_dato : System.DBNull.Value;
			}

			dr["jp_enabled"] = jp_enabled;

			dr["js_teller"] = js_teller;
			dr["jobbnavn"] = jobbnavn;
			dr["jobb_unik_id"] = jobb_unik_id;
			dr["allday"] = allday;
			dr["labelid"] = labelid;
			dr["reminderinfo"] = reminderinfo;
			dr["resourceid"] = resourceid;
			dr["restype"] = restype;
			dr["statusid"] = statusid;

			jobplan.Rows.Add(dr);			
		}

		/// <summary>
		/// Writes one row straight to jobbplandatoer with jobbtype 'JS' and lopenr equal to
		/// js_teller. The three dates are bound as parameters (DBNull when null), and the other
		/// values are put into the SQL text. Any failure is caught and the row is dropped.
		/// </summary>
		private void InsertOneHelpRow(DatabaseHandler conn, DataRow drjs)
		{
			int r = -1;

			try
			{
				string sqlcols = "objectid, lopenr, jobbtype, forfdato, varighet, styring, ferdig_dato, allday, restype, labelid, statusid, resourceid, reminderinfo, frist_ferdig_dato";
				string sqlvals = drjs["objectid"].ToString() + ", " + js_teller.ToString() + ", 'JS', ?, " + varighet.ToString() + ", '" + styring + "', ?, '" + allday + "', " + restype.ToString() + ", " + labelid.ToString() + ", " + statusid.ToString() + ", " + resourceid.ToString() + ", '" + reminderinfo + "', ?";

				conn.NewInsertCommand("insert into jobbplandatoer (" + sqlcols + ") values (" + sqlvals + ")");
				
				conn.NewParameterValue("Insert", "forfdato", "date", 70, forfdato != null ? forfdato : System.DBNull.Value);
				conn.NewParameterValue("Insert", "ferdig_dato", "date", 70, ferdig_dato != null ? ferdig_dato : System.DBNull.Value);
				conn.NewParameterValue("Insert", "frist_ferdig_dato", "date", 70, frist_ferdig_dato != null ? frist_ferdig_dato : System.DBNull.Value);

				conn.ExecuteInsertSQL(ref r);
			}
			catch (DatabaseException dbe)
			{
				string msg = dbe.DatabaseMessage;
			}
			catch (Exception e)
			{
				string msg = e.Message;
			}
		}

		#endregion

		// Hjelpemetoder
		private int GenPlannedDates(DatabaseHandler conn, string omrade, string jsobjectid, string objectid, string objid)
		{
			// Dates-only version of the history pass. It selects open history rows with the same
			// scope rules as GenPlanned and records each due date that has a specification in
			// plannedjobs. Because of that, FinnesSomPlanlagt skips those dates during projection.
			// It also writes one help row per history row. It always returns 0, and errors end the
			// loop silently.
			int ret = 0;
			
			try
			{
				if (plannedjobs != null)
				{
					plannedjobs.Clear();
				}
				else
				{
					plannedjobs = new List<string>();
				}

				string s_sql = "";

				// The first non-null argument chooses the scope. "NOTPLANT" selects rows whose
				// equipment has no area code other than '.' at the configured level. "%" selects
				// all rows. Any other area value matches that area code exactly.
				if (omrade != null)
				{
					if (omrade == "NOTPLANT")
					{
						s_sql = "select * " +
							"from t24jobb_historikk j " +
							"where systemstatus <> 'L' and not exists (select 1 from utstyr u where u.objid = j.objid and u.k" + DatabaseHelp.GetAreaCodeLevel(conn).ToString() + "<>'.' and u.kategori = 'U') " +
							"order by j.objid";
					}
					else if (omrade == "%")
					{
						s_sql = "select * " +
							"from t24jobb_historikk j " +
							"where systemstatus <> 'L' " +
							"order by j.objid";
					}
					else
					{
						s_sql = "select * " +
							"from t24jobb_historikk j " +
							"where systemstatus <> 'L' and exists " +
							"(select 1 from utstyr u " +
							"where u.objid = j.objid and u.k" + DatabaseHelp.GetAreaCodeLevel(conn).ToString() + "='" + omrade + "' and u.kategori = 'U') " +
							"order by j.objid";
					}
				}
				else if (jsobjectid != null)
				{
					s_sql = "select * from t24jobb_historikk where systemstatus <> 'L' and js_objectid = " + jsobjectid;
				}
				else if (objectid != null)
				{
					s_sql = "select * from t24jobb_historikk where systemstatus <> 'L' and objectid = " + objectid;
				}
				else if (objid != null)
				{
					s_sql = "select * from t24jobb_historikk where systemstatus <> 'L' and objid = " + objid;
				}
					
				ReportProgress(0);
				DataTable dt = DatabaseHelp.GetDataTable(conn, s_sql);

				int ant_tot = dt.Rows.Count;
				int ant = 0;
				int otherprogr = 1;

				ReportProgress(0);
				foreach (DataRow dr in dt.Rows)
				{
					if (dr["plan_dato"].ToString().ToString().Length > 0)
					{
						DateTime planlagtdato = Convert.ToDateTime(dr["plan_dato"]);

						sumfridager = BeregnFridager(planlagtdato, varighet); // bereg fridager for å gi sluttdato
						varighet = varighet + sumfridager;
					}

					if (dr["forf_dato"].ToString().ToString().Length > 0)
					{
						if (dr["js_objectid"].ToString().Length > 0)
						{
							// FinnesSomPlanlagt builds the same key, so both rely on the same
							// current-culture short date format.
							plannedjobs.Add(Convert.ToDateTime(dr["forf_dato"]).ToShortDateString() + "#-#" + dr["js_objectid"].ToString());
						}
					}

					styring = StyringTekst(dr["jobbspes_k"].ToString());

					InsertOneHelpRow(conn, dr);

					if (bgw_rep_progress != null)
					{
						// Reports each new whole percentage once. For example, with 50 rows the
						// second row gives 2%, so 2 is reported and the threshold becomes 3. The
						// fourth row gives 4% and reports 4. The counter advances only when a
						// worker is attached.
						float ft = ((float)ant / (float)ant_tot) * 100;
						if (ft > otherprogr)
						{
							otherprogr = (int)ft + 1;
							ReportProgress(otherprogr - 1);
						}

						ant++;
					}
				}

				ReportProgress(400);
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}
			
			return ret;
		}

		private string GenPlanned(DatabaseHandler conn, string omrade, string jsobjectid, string objectid, string objid)
		{
			// Regenerates plan rows for open history jobs in the scope. Each row goes through the
			// per-row GenPlanned into jobplan, and one Save then writes them all. A Save failure
			// leaves its text in ret either way. With a worker attached, the catch blocks also set
			// ErrorMessage and report -999, and only the worker-less path overwrites ret with the
			// exception message.
			string ret = "OK";
			int ret_cnt = 0;
			
			try
			{
				string s_sql = "";

				if (omrade != null)
				{
					if (omrade == "NOTPLANT")
					{
						s_sql = "select * " +
							"from t24jobb_historikk j " +
							"where systemstatus <> 'L' and not exists (select 1 from utstyr u where u.objid = j.objid and u.k" + DatabaseHelp.GetAreaCodeLevel(conn).ToString() + "<>'.' and u.kategori = 'U') " +
							"order by j.objid";
					}
					else if (omrade == "%")
					{
						s_sql = "select * " +
							"from t24jobb_historikk j " +
							"where systemstatus <> 'L' " +
							"order by j.objid";
					}
					else
					{
						s_sql = "select * " +
							"from t24jobb_historikk j " +
							"where systemstatus <> 'L' and exists " +
							"(select 1 from utstyr u " +
							"where u.objid = j.objid and u.k" + DatabaseHelp.GetAreaCodeLevel(conn).ToString() + "='" + omrade + "' and u.kategori = 'U') " +
							"order by j.objid";
					}
				}
				else if (jsobjectid != null)
				{
					s_sql = "select * from t24jobb_historikk where systemstatus <> 'L' and js_objectid = " + jsobjectid;
				}
				else if (objectid != null)
				{
					s_sql = "select * from t24jobb_historikk where systemstatus <> 'L' and objectid = " + objectid;
				}
				else if (objid != null)
				{
					s_sql = "select * from t24jobb_historikk where systemstatus <> 'L' and objid = " + objid;
				}

				DataTable dt = DatabaseHelp.GetDataTable(conn, s_sql);
				int ant_tot = dt.Rows.Count;
				int ant = 0;
				int otherprogr = 1;

				ReportProgress(0);
				foreach (DataRow dr in dt.Rows)
				{
					ret_cnt = ret_cnt + GenPlanned(conn, dr);

					if (bgw_rep_progress != null)
					{
						float ft = ((float)ant / (float)ant_tot) * 100;
						if (ft > otherprogr)
						{
							otherprogr = (int)ft + 1;
							ReportProgress(otherprogr - 1);
						}

						ant++;
					}
				}

				ret = Save(conn);
				if (ret != "OK")
				{
					throw new DatabaseException(ret);
				}
			}
			catch (DatabaseException ex)
			{
				if (bgw_rep_progress != null)
				{
					ErrorMessage = ex.DatabaseMessage;
					ReportProgress(-999);
				}
				else
				{
					ret = ex.DatabaseMessage;
				}
			}
			catch (Exception ex)
			{
				if (bgw_rep_progress != null)
				{
					ReportProgress(-999);
					ErrorMessage = ex.Message;
				}
				else
				{
					ret = ex.Message;
				}
			}
			
			return ret;
		}
		private int GenPlanned(DatabaseHandler conn, DataRow dr)
		{
			// Turns one open history row into one plan row. The steps are: reset state, reload
			// equipment data if the objid changed, then copy plan date, deadline and status. Next
			// it reads styringstype from the linked specification, sets calendar fields, duration
			// and weekend days, and appends the row. It returns 1 on success; any exception
			// returns 0 and the row is skipped.
			int ret = 0;

			try
			{
				string thisparent = SetParentUniqueID(dr);

				NullStillVariable(thisparent);

				if (parentcodes == null)
				{
					SetParent(conn, dr);
					parentid = thisparent;
				}
				
				forfdato = dr["plan_dato"];
				frist_ferdig_dato = dr["frist_ferdig_dato"];
				systemstatus = dr["systemstatus"].ToString();
				status_k = dr["status_k"].ToString();
				status_navn = StatusTekst(status_k);
				jobbnavn = dr["navn"].ToString() + " (" + parentcodes.UtsKodePath + ")";
				jp_enabled = "Y";
				js_teller = 0;
				
				if (dr["js_objectid"].ToString().Length > 0)
				{
					styringstype = DatabaseHelp.GetDBText(conn, "select styringstype from t29jobb_spesifikasjon where objectid = " + dr["js_objectid"].ToString()).ToString();
				}
				else	// feil følger med på spesifikasjonen
				{
					// A job without a specification counts as type 5, so StyringTekst names it
					// from jobbspes_k, for example FEILJOBB for "**".
					styringstype = "5";	// Engangsjobber;
				}
				
				// Runs after status_k is set, so the label reflects the history row's status.
				SettKalenderFelter(conn, dr, "J");

				varighet = dr["varighet"].ToString().Length > 0 ? Convert.ToInt32(dr["varighet"]) : 0;
				// A NULL plan_dato arrives as DBNull, whose text is empty, so no weekend count is
				// made and sumfridager stays 0.
				if (forfdato != null && forfdato.ToString().Length > 0)
				{
					DateTime planlagtdato = Convert.ToDateTime(forfdato);

					sumfridager = BeregnFridager(planlagtdato, varighet); // bereg fridager for å gi sluttdato
				}

				styring = StyringTekst(dr["jobbspes_k"].ToString());
				intervall_enh = null;
				intervall = 0;
				// Positive history IDs, while specification rows use zero or negative IDs.
				jobb_unik_id = DatabaseHelp.ObjectIdToInt(dr["objectid"]);

				InsertOneRow(dr, "J");

				ret = 1;
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}

			return ret;
		}
		#region Jobspes
		/// <summary>
		/// Converts an interval to an approximate day count, with months as 31 days and years as
		/// 365; 2 MND gives 62. Unknown units give 0.
		/// </summary>
		private int AntallDagerIntervall(string enh, int intervall)
		{
			if (enh == "DAG")
			{
				return intervall;
			}
			if (enh == "UKE")
			{
				return intervall * 7;
			}
			if (enh == "MND")
			{
				return intervall * 31;
			}
			if (enh == "AAR")
			{
				return intervall * 365;
			}

			return 0;
		}

		/// <summary>
		/// Reads the styringstype field, not a parameter, so callers must set it first. jobbspes_k
		/// only matters for type 5. Types 2, 3 and 7 and any other non-empty code give an empty
		/// string, and a null or empty type gives "***INGEN!***".
		/// </summary>
		private string StyringTekst(string jobbspes_k)
		{
			string s = "";

				if (styringstype == "1")	// Kalenderjobb
				{
					s = "KALENDER";
				}
				else if (styringstype == "4")	// Omstendighetsjobber
				{
					s = "OMSTENDIGHET";
				}
				else if (styringstype == "5")	// Engangsjobber
				{
					if (jobbspes_k == "**")
						s = "FEILJOBB";
					else if (jobbspes_k == "??")
						s = "AVVIKSJOBB";
					else if (jobbspes_k == "§*")
						s = "KORREKSJON";
					else if (jobbspes_k == "§?")
						s = "KORREKSJON";
					else
						s = "ENGANGSJOBB";
				}
				else if (styringstype == "6")	// Multistyringsjobb
				{
					s = "MULTI";
				}
				else if (styringstype == null || styringstype.Length == 0)
				{
					s = "***INGEN!***";
				}

			return s;
		}

		/// <summary>
		/// Finds the due date of a state-controlled job. The first query finds type -1 states whose
		/// last value reached the set point. The second finds other states whose last value is at
		/// or beyond the upper or lower bound. The earliest non-empty siste_dato across both
		/// becomes forfdato, for example the 2nd out of the 5th, empty and the 2nd. When that date
		/// is not already planned, it writes one row with status F or B and returns 1; otherwise it
		/// returns 0.
		/// </summary>
		private int GenererTilstandsstyrteJobber(DatabaseHandler conn, DataRow drjs, int frist_ferdig)
		{
			string sDate_dagsjobb = "select t.siste_dato, t.beskrivelse from t246js_tilstander js, t160tilstander t where t.objectid = js.tilst_objectid and js.styring = 'J' and t.paramnr = -1 " +
				"and js.js_objectid = " + drjs["objectid"].ToString() + " and t.siste_verdi >= js.settpkt order by t.siste_dato";
			string sDate_multijobb = "select t.siste_dato, t.beskrivelse from t246js_tilstander js, t160tilstander t where t.objectid = js.tilst_objectid and js.styring = 'J' and t.paramnr <> -1 " +
				"and js.js_objectid = " + drjs["objectid"].ToString() + " and (t.siste_verdi >= js.ovre_verdi or t.siste_verdi <= js.nedre_verdi) order by t.siste_dato";
			DataTable dtJobberTilstander = new DataTable();
			object mindato = null;

			DatabaseHelp.GetDataForTable(conn, ref dtJobberTilstander, sDate_dagsjobb);
			DatabaseHelp.GetDataForTable(conn, ref dtJobberTilstander, sDate_multijobb);

			foreach (DataRow dr in dtJobberTilstander.Rows)
			{
				if (mindato == null)
				{
					if (dr[0].ToString().Length > 0)
					{
						mindato = dr[0];
					}
				}
				else
				{
					if (dr[0].ToString().Length > 0)
					{
						if (Convert.ToDateTime(mindato).Date > Convert.ToDateTime(dr[0]))
						{
							mindato = dr[0];
						} 
					}
				}
			}

			if (mindato != null)
			{
				forfdato = mindato;
				DateTime date_forfdato = Convert.ToDateTime(mindato);

				if (!FinnesSomPlanlagt(conn, date_forfdato, drjs["objectid"].ToString()))
				{
					// A due date of today or earlier is marked F and a later one B; this is the
					// same rule the interval loop uses.
					if (date_forfdato.Date <= System.DateTime.Now.Date)
					{
						status_k = "F";
					}
					else
					{
						status_k = "B";
					}

					status_navn = StatusTekst(status_k);
					if (frist_ferdig > 0)
					{
						frist_ferdig_dato = date_forfdato.AddDays(frist_ferdig);
					}

					if (!useonlydates)
					{
						InsertOneRow(drjs, "JS");
					}
					else
					{
						InsertOneHelpRow(conn, drjs);
					}
					return 1;
				}
				else
				{
					return 0;
				}
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Once GenPlannedDates has created plannedjobs, the in-memory keys are used for the rest
		/// of the instance's life. Otherwise it counts history rows of the specification with the
		/// same due day, comparing both sides through gardetoDateToInt.
		/// </summary>
		private bool FinnesSomPlanlagt(DatabaseHandler conn, DateTime dato, string s_jsobj)
		{
			if (plannedjobs != null)
			{
				return plannedjobs.Contains(dato.ToShortDateString() + "#-#" + s_jsobj);
			}
			else
			{
				return (DatabaseHelp.GetDBInt(conn, "select count(*) from t24jobb_historikk where js_objectid = " + s_jsobj + 
					" and " + DatabaseHelp.gardetoDateToInt("forf_dato") + " = " + DatabaseHelp.gardetoDateToInt(dato)) > 0);
			}
		}

		/// <summary>
		/// Places the season's start and end in the date's year. When the end comes before the
		/// start, the season spans the year end. Dates before the end use last year's start; other
		/// dates use next year's end. For a season from month 11 day 1 to month 3 day 31,
		/// mid-January and mid-December are in season, mid-June is not. A day that does not exist
		/// in that year makes the DateTime constructor throw.
		/// </summary>
		private bool SjekkOmISesong(DataRow drjs, DateTime dato)
		{
			// sjekk sesong
			DateTime startdato = new DateTime(dato.Year, Convert.ToInt32(drjs["sesong_start_mnd"]), Convert.ToInt32(drjs["sesong_start_dag"]));
			DateTime sluttdato = new DateTime(dato.Year, Convert.ToInt32(drjs["sesong_slutt_mnd"]), Convert.ToInt32(drjs["sesong_slutt_dag"]));

			// hvis sluttdato er før startdato, sjekk først på sluttdato. Hvis sluttdato er mindre enn aktuell dato,
			// setter vi datoene til de riktige årene
			if (sluttdato.Date < startdato.Date)
			{
				if (dato.Date < sluttdato.Date)
				{
					startdato = startdato.AddYears(-1);
				}
				else
				{
					sluttdato = sluttdato.AddYears(1);
				}
			}
				
			if (dato.Date >= startdato.Date && dato.Date <= sluttdato.Date)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// A season applies only when all four start and end fields are filled.
		/// </summary>
		private bool SjekkSesong(DataRow drjs)
		{
			// sesong
			if (drjs["sesong_start_dag"].ToString().Length > 0 && drjs["sesong_start_mnd"].ToString().Length > 0 &&
				drjs["sesong_slutt_dag"].ToString().Length > 0 && drjs["sesong_slutt_mnd"].ToString().Length > 0)
			{
				return true;
			}

			return false;
		}

		#endregion
		private int GenForJobSpesDates(DatabaseHandler conn, string omrade, string jsobjectid, string objid)
		{
			// Dates-only version of the specification pass. It selects specifications in the scope
			// that are neither parked nor excluded and not of category PRKSKJ, projects each one
			// into help rows, and then runs AutoPlanning when the setting is "J". The first
			// AutoPlanning result other than "OK" ends the loop, and that error is swallowed with
			// the rest. It always returns 0.
			int ret = 0;

			try
			{
				string s_sql = "";

				if (omrade != null)
				{
					if (omrade == "NOTPLANT")
					{
						s_sql = DatabaseHelp.gardetoNvl("parkert", "'N'") + " = 'N' and " + DatabaseHelp.gardetoNvl("ikke_gen_jobber", "'N'") + " = 'N' and not exists " +
							"(select 1 from utstyr u where u.objid = j.objid and u.k" + DatabaseHelp.GetAreaCodeLevel(conn).ToString() + "<> '.' and u.kategori = 'U')";
					}
					else if (omrade == "%")
					{
						s_sql = DatabaseHelp.gardetoNvl("parkert", "'N'") + " = 'N' and " + DatabaseHelp.gardetoNvl("ikke_gen_jobber", "'N'") + " = 'N'";
					}
					else
					{
						s_sql = DatabaseHelp.gardetoNvl("parkert", "'N'") + " = 'N' and " + DatabaseHelp.gardetoNvl("ikke_gen_jobber", "'N'") + " = 'N' and exists " +
							 "(select 1 from utstyr u where u.objid = j.objid and u.k" + DatabaseHelp.GetAreaCodeLevel(conn).ToString() + " = '" + omrade + "' and u.kategori = 'U')";
					}
				}
				else if (jsobjectid != null)
				{
					s_sql = DatabaseHelp.gardetoNvl("parkert", "'N'") + " = 'N' and " + DatabaseHelp.gardetoNvl("ikke_gen_jobber", "'N'") + " = 'N' and j.objectid = " + jsobjectid;
				}
				else if (objid != null)
				{
					s_sql = DatabaseHelp.gardetoNvl("parkert", "'N'") + " = 'N' and " + DatabaseHelp.gardetoNvl("ikke_gen_jobber", "'N'") + " = 'N' and j.objid = " + objid;
				}

				string csql = "select objectid, styringstype, parkert, ikke_gen_jobber, neste_forf_endret, flytt_jn, forfdato, hvatid_forf, tidant_forf, sesong_start_dag, sesong_start_mnd, sesong_slutt_dag, sesong_slutt_mnd, " +
					"jobbspes_k, frist_ferdig, varighet, ansvarlig_person, jobbkat_k, ansv_utf, utf_avd " +
					"from t29jobb_spesifikasjon j " +
					"where " + s_sql + " and " + DatabaseHelp.gardetoNvl("j.kategori", "'NULL'") + " <> 'PRKSKJ' order by j.objid";

				DataTable dt = DatabaseHelp.GetDataTable(conn, csql);

				int ant_tot = dt.Rows.Count;
				int ant = 0;
				int otherprogr = 1;

				ReportProgress(200); // Må ha event her for å få scrollbar til å funke
				foreach (DataRow dr in dt.Rows)
				{
					GenForJobSpesDates(conn, dr);

					// The setting is cached, so only the first call reads the database;
					// AutoPlanning then runs once per specification after its rows are written.
					if (AutoPlanNextJobWhenClosed(conn) == "J")
					{
						string ss = AutoPlanning.AutoPlanForSpecification(conn, dr["objectid"].ToString());
						if (ss != "OK")
						{
							throw new DatabaseException(ss);
						}
					}

					if (bgw_rep_progress != null)
					{
						float ft = ((float)ant / (float)ant_tot) * 100;
						if (ft > otherprogr)
						{
							otherprogr = (int)ft + 1;

							ReportProgress(200 + otherprogr - 1);
						}

						ant++;
					}
				}

				ReportProgress(500);
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}
			
			return ret;
		}

		// Joboversiktformat
		//---------------------------------
		private void GenForJobSpesDates(DatabaseHandler conn, DataRow drjs)
		{
			// Projects one specification into jobbplandatoer help rows. Parked or excluded
			// specifications, type 1 without a first date or interval, and types 2, 3 and 7 with
			// open jobs produce nothing. Types 4 and 5 write one row. Types 2, 3, 6 and 7 go
			// through GenererTilstandsstyrteJobber, and type 6 then also runs the interval loop.
			// Unlike GenForJobSpes, it does not call NullStillVariable first.
			if (drjs["parkert"].ToString() == "J" || drjs["ikke_gen_jobber"].ToString() == "J")
				return;

			js_teller = 1;

			styringstype = drjs["styringstype"].ToString();
			styring = StyringTekst(drjs["jobbspes_k"].ToString());
			intervall_enh = drjs["hvatid_forf"].ToString();
			intervall = DatabaseHelp.ObjectIdToInt(drjs["tidant_forf"]);

			// A duration of 0 or missing is treated as one day.
			int spes_varighet = DatabaseHelp.ObjectIdToInt(drjs["varighet"]);
			if (spes_varighet == 0)
			{
				spes_varighet = 1;
			}

			object firstdato = GetFirstDate(conn, drjs);

			if (styringstype == "1" && firstdato == null)		// Kalender
			{
				return;
			}
			if (styringstype == "1")		// Intervallkontroller
			{
				if (intervall == 0 || intervall_enh.Length == 0)
				{
					return;
				}
			}

			if (styringstype == "2" || styringstype == "3" || styringstype == "7")	// Tilstandsjobber
			{
				if (ant_plan > 0)
				{
					return;
				}
			}

			forfdato = firstdato;
			// An empty frist_ferdig counts as 1 day. A value of 0 or less sets no deadline. With
			// 14, a job due on the 10th must be finished by the 24th.
			int frist_ferdig = drjs["frist_ferdig"].ToString().Length > 0 ? Convert.ToInt32(drjs["frist_ferdig"]) : 1;

			if (styringstype == "4" || styringstype == "5")	// Omstendighetsjobber
			{
				InsertOneHelpRow(conn, drjs);
				return;
			}
			if (styringstype == "2" || styringstype == "3" || styringstype == "6" || styringstype == "7") // Tilstandsjobber
			{
				GenererTilstandsstyrteJobber(conn, drjs, frist_ferdig);
				// Eventuell multi-jobb
				if (!(styringstype == "6"))
				{
					return;
				}
			}

			bool b_sesong = SjekkSesong(drjs);

			// Each pass handles one due date. A date is skipped when it is already in history or
			// out of season, and only inserted dates advance js_teller. The next date comes from
			// the interval and stops at the row limit or after maxdate.
			while (forfdato != null)
			{
				DateTime d_forfdato = Convert.ToDateTime(forfdato);

				bool lagjobb = true;

				if (FinnesSomPlanlagt(conn, d_forfdato, drjs["objectid"].ToString()))
				{
					lagjobb = false;
				}

				if (b_sesong)
				{
					if (!SjekkOmISesong(drjs, d_forfdato))
					{
						lagjobb = false;
					}
				}

				if (lagjobb)
				{
					status_navn = StatusTekst(status_k);
					if (frist_ferdig > 0)
					{
						frist_ferdig_dato = d_forfdato.AddDays(frist_ferdig);
					}

					// Beregn sluttdato
					sumfridager = BeregnFridager(d_forfdato, spes_varighet); // bereg fridager for å gi sluttdato
					// End date = due date + spec duration + weekend days inside the span. Example:
					// due Friday, duration 3, 2 weekend days, so ferdig_dato is Friday + 5 =
					// Wednesday.
					ferdig_dato = d_forfdato.AddDays(spes_varighet + sumfridager);
				
					// Unlike GenForJobSpes, varighet here keeps the weekend days.
					varighet = spes_varighet + sumfridager;

					InsertOneHelpRow(conn, drjs);

					js_teller++;
				}

				// Without an interval only the first date is tried.
				if (intervall == 0 || intervall_enh.Length == 0)
				{
					forfdato = null;
				}
				else
				{
					if (js_teller >= MaxAntalliJobbplan(conn))
					{
						forfdato = null;
					}
					else
					{
						DateTime ny_dato = GetNextDate(d_forfdato, intervall, intervall_enh);

						if (ny_dato.Date > maxdate.Date)
						{
							forfdato = null;
						}
						else
						{
							forfdato = ny_dato;
						}
					}
				}
			}
		}

		private string GenForJobSpes(DatabaseHandler conn, string omrade, string jsobjectid, string objid)
		{
			// Runs the specification pass for the scope. Each specification's rows are built into
			// jobplan and saved before moving on, so the buffer holds one specification at a time.
			// AutoPlanning follows when enabled. The first save or AutoPlanning result other than
			// "OK" is thrown, ends the loop and stays in ret. Error handling with a worker
			// attached matches the history pass.
			string ret = "OK";
			int ret_cnt = 0;

			try
			{
				string s_sql = "";

				if (omrade != null)
				{
					if (omrade == "NOTPLANT")
					{
						s_sql = "select * from t29jobb_spesifikasjon j where " + DatabaseHelp.gardetoNvl("parkert", "'N'") + " = 'N' and " + DatabaseHelp.gardetoNvl("ikke_gen_jobber", "'N'") + " = 'N' and not exists " +
							"(select 1 from utstyr u where u.objid = j.objid and u.k" + DatabaseHelp.GetAreaCodeLevel(conn).ToString() + "<>'.' and u.kategori = 'U') " +
							"and " + DatabaseHelp.gardetoNvl("j.kategori", "'NULL'") + " <> 'PRKSKJ' order by j.objid";
					}
					else if (omrade == "%")
					{
						s_sql = "select * from t29jobb_spesifikasjon j where " + DatabaseHelp.gardetoNvl("parkert", "'N'") + " = 'N' and " + DatabaseHelp.gardetoNvl("ikke_gen_jobber", "'N'") + " = 'N' and " +
							DatabaseHelp.gardetoNvl("j.kategori", "'NULL'") + " <> 'PRKSKJ' order by j.objid";
					}
					else
					{
						s_sql = "select * from t29jobb_spesifikasjon j where " + DatabaseHelp.gardetoNvl("parkert", "'N'") + " = 'N' and " + DatabaseHelp.gardetoNvl("ikke_gen_jobber", "'N'") + " = 'N' and exists " +
							"(select 1 from utstyr u where u.objid = j.objid and u.k" + DatabaseHelp.GetAreaCodeLevel(conn).ToString() + "='" + omrade + "' and u.kategori = 'U') " +
							"and " + DatabaseHelp.gardetoNvl("j.kategori", "'NULL'") + " <> 'PRKSKJ' order by j.objid";
					}
				}
				else if (jsobjectid != null)
				{
					s_sql = "select * from t29jobb_spesifikasjon where " + DatabaseHelp.gardetoNvl("kategori", "'NULL'") + " <> 'PRKSKJ' and  " +
						DatabaseHelp.gardetoNvl("parkert", "'N'") + " = 'N' and " + DatabaseHelp.gardetoNvl("ikke_gen_jobber", "'N'") + " = 'N' and objectid = " + jsobjectid;
				}
				else if (objid != null)
				{
					s_sql = "select * from t29jobb_spesifikasjon where " + DatabaseHelp.gardetoNvl("kategori", "'NULL'") + " <> 'PRKSKJ' and  " +
						DatabaseHelp.gardetoNvl("parkert", "'N'") + " = 'N' and " + DatabaseHelp.gardetoNvl("ikke_gen_jobber", "'N'") + " = 'N' and objid = " + objid;
				}

				DataTable dt = DatabaseHelp.GetDataTable(conn, s_sql);

				int ant_tot = dt.Rows.Count;
				int ant = 0;
				int otherprogr = 1;

				ReportProgress(200);
				foreach (DataRow dr in dt.Rows)
				{
					ret_cnt = ret_cnt + GenForJobSpes(conn, dr);
					ret = Save(conn);
					if (ret != "OK")
					{
						throw new DatabaseException(ret);
					}

					if (AutoPlanNextJobWhenClosed(conn) == "J")
					{
						ret = AutoPlanning.AutoPlanForSpecification(conn, dr["objectid"].ToString());
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
					}

					if (bgw_rep_progress != null)
					{
						float ft = ((float)ant / (float)ant_tot) * 100;
						if (ft > otherprogr)
						{
							otherprogr = (int)ft + 1;

							ReportProgress(200 + otherprogr - 1);
						}

						ant++;
					}
				}
			}
			catch (DatabaseException ex)
			{
				if (bgw_rep_progress != null)
				{
					ErrorMessage = ex.DatabaseMessage;
					ReportProgress(-999);
				}
				else
				{
					ret = ex.DatabaseMessage;
				}
			}
			catch (Exception ex)
			{
				if (bgw_rep_progress != null)
				{
					ReportProgress(-999);
					ErrorMessage = ex.Message;
				}
				else
				{
					ret = ex.Message;
				}
			}

			return ret;
		}



		// Joboversiktformat
		//---------------------------------
		private int GenForJobSpes(DatabaseHandler conn, DataRow drjs)
		{
			// Builds plan rows for one specification and returns how many were added. After
			// resetting state and loading equipment data, it fills names, counts and interval
			// settings from the specification. It gets the first due date from GetFirstDate and
			// then branches by styringstype, as GenForJobSpesDates does. The rows go to jobplan
			// through InsertOneRow, and nothing is written until the caller saves.
			int ret = 0;

			string thisparent = SetParentUniqueID(drjs);

			NullStillVariable(thisparent);

			if (parentcodes == null)
			{
				SetParent(conn, drjs);
				parentid = thisparent;
			}

			jobbnavn = drjs["ovskrift"].ToString() + " (" + parentcodes.UtsKodePath + ")";

			if (drjs["parkert"].ToString() == "J" || drjs["ikke_gen_jobber"].ToString() == "J")
				return 0;

			jp_enabled = "Y";

			js_teller = 1;
			// Multiplying by 10000 keeps each specification's ID block apart from the next;
			// objectid 42 gives -420000.
			jobb_unik_id = (0 - DatabaseHelp.ObjectIdToInt(drjs["objectid"])) * 10000;

			styringstype = drjs["styringstype"].ToString();
			styring = StyringTekst(drjs["jobbspes_k"].ToString());
			intervall_enh = drjs["hvatid_forf"].ToString();
			intervall = DatabaseHelp.ObjectIdToInt(drjs["tidant_forf"]);

			// ant_plan og ant_utf
			ant_plan = CountPlanlagt(conn, drjs["objectid"].ToString());
			ant_utf = CountUtfort(conn, drjs["objectid"].ToString());

			neste_dato_spes = drjs["forfdato"];
			sist_utf_spes = drjs["s_forfdato"];

			int spes_varighet = DatabaseHelp.ObjectIdToInt(drjs["varighet"]);
			if (spes_varighet == 0)
			{
				spes_varighet = 1;
			}

			// Every generated specification row is marked with systemstatus B.
			systemstatus = "B";

			object firstdato = GetFirstDate(conn, drjs);

			if (styringstype == "1" && firstdato == null)		// Kalender
			{
				return 0;
			}
			if (styringstype == "1")		// Intervallkontroller
			{
				if (intervall == 0 || intervall_enh.Length == 0)
				{
					return 0;
				}
			}

			if (styringstype == "2" || styringstype == "3" || styringstype == "7")	// Tilstandsjobber
			{
				if (ant_plan > 0)
				{
					return 0;
				}
			}

			// status_k is still null from the reset here, so labelid becomes 0. The interval loop
			// sets the label again for each date it writes.
			SettKalenderFelter(conn, drjs, "JS");
			
			forfdato = firstdato;
			int frist_ferdig = drjs["frist_ferdig"].ToString().Length > 0 ? Convert.ToInt32(drjs["frist_ferdig"]) : 1;

			// Circumstance jobs and one-off jobs get one row with no due date and no status.
			if (styringstype == "4" || styringstype == "5")	// Omstendighetsjobber
			{

				forfdato = null;
				status_k = null;
				status_navn = null;

				InsertOneRow(drjs, "JS");
				return 1;
			}
			else if (styringstype == "2" || styringstype == "3" || styringstype == "6" || styringstype == "7") // Tilstandsjobber
			{
				// Type 6 keeps the state-controlled row count and continues into the interval
				// projection.
				int ret2 = GenererTilstandsstyrteJobber(conn, drjs, frist_ferdig);

				// Eventuell multi-jobb
				if (!(styringstype == "6"))
				{
					return ret2;
				}
				else
				{
					ret = ret2;
				}
			}

			bool b_sesong = SjekkSesong(drjs);

			if (forfdato != null)
			{
				// The first date is kept so that a step that lands on it again, as an unknown
				// interval unit does, ends the loop.
				DateTime date_firstdate = Convert.ToDateTime(forfdato);

				while (forfdato != null)
				{
					DateTime d_forfdato = Convert.ToDateTime(forfdato);

					bool lagjobb = true;

					if (FinnesSomPlanlagt(conn, d_forfdato, drjs["objectid"].ToString()))
					{
						lagjobb = false;
					}

					if (b_sesong)
					{
						if (!SjekkOmISesong(drjs, d_forfdato))
						{
							lagjobb = false;
						}
					}

					if (lagjobb)
					{
						if (d_forfdato.Date <= System.DateTime.Now.Date)
						{
							status_k = "F";
						}
						else
						{
							status_k = "B";
						}

						// Each row's label follows its own F or B status.
						labelid = GetLabelID(conn, status_k);

						status_navn = StatusTekst(status_k);
						if (frist_ferdig > 0)
						{
							frist_ferdig_dato = d_forfdato.AddDays(frist_ferdig);
						}

						// Beregn sluttdato
						sumfridager = BeregnFridager(d_forfdato, spes_varighet); // bereg fridager for å gi sluttdato

						// varighet keeps the raw specification duration; InsertOneRow adds
						// sumfridager when it writes the varighet column.
						varighet = spes_varighet;

						ferdig_dato = d_forfdato.AddDays(varighet + sumfridager);

						InsertOneRow(drjs, "JS");
						ret++;

						jp_enabled = "JOBPLANNOTFIRST";	// bare for å markere at den første raden har jp_enabled = Y fra før

						js_teller++;
					}

					if (intervall == 0 || intervall_enh.Length == 0)
					{
						forfdato = null;
					}
					else
					{
						if (js_teller >= MaxAntalliJobbplan(conn))
						{
							forfdato = null;
						}
						else
						{
							DateTime ny_dato = GetNextDate(d_forfdato, intervall, intervall_enh);

							// Stops after maxdate, or when stepping returns the first date.
							if (ny_dato.Date > maxdate.Date || ny_dato.Date == date_firstdate.Date)
							{
								forfdato = null;
							}
							else
							{
								forfdato = ny_dato;
							}
						}
					}
				}
			}

			return ret;
		}

		// Main funksjoner
		public string GenererForOmrade(DatabaseHandler conn, string s_omr)
		{
			// Regenerates the plan for one area. The area value has its quotes doubled before it
			// goes into SQL. After the delete, the normal path runs the specification pass only if
			// the history pass returned "OK".
			string ret = "OK";

			try
			{
				s_omr = SqlText(s_omr);

				// Deletes old plan rows for the area before regenerating. The literal "%" clears
				// the whole table, and "NOTPLANT" the rows of objects without an area, as the
				// generation below selects them.
				string s = "delete from t100jobbplan where k" + DatabaseHelp.GetAreaCodeLevel(conn).ToString() + " = '" + s_omr + "'";
				if (s_omr == "%")
				{
					s = "delete from t100jobbplan";
				}
				else if (s_omr == "NOTPLANT")
				{
					s = "delete from t100jobbplan where not exists (select 1 from utstyr u where u.objid = t100jobbplan.objid and u.k" + DatabaseHelp.GetAreaCodeLevel(conn).ToString() + "<>'.' and u.kategori = 'U')";
				}

				// slett
				DatabaseHelp.RunDeleteCommand(conn, s);

				// In dates-only mode, the help table is cleared first. Both passes then write help
				// rows, and SaveDates turns them into plan rows.
				if (!useonlydates)
				{
					// generer planlagte
					ret = GenPlanned(conn, s_omr, null, null, null);

					// for hver jobbspes
					if (ret == "OK")
						ret = GenForJobSpes(conn, s_omr, null, null);
				}
				else
				{
					DatabaseHelp.RunDeleteCommand(conn, "delete from jobbplandatoer");

					GenPlannedDates(conn, s_omr, null, null, null);

					// for hver jobbspes
					GenForJobSpesDates(conn, s_omr, null, null);

					SaveDates(conn);
				}
			}
			catch (DatabaseException e)
			{
				ret = e.DatabaseMessage;
			}
			catch (Exception ex)
			{
				ret = ex.Message;
			}

			return ret;
		}

		public string GenererForJobbspes(DatabaseHandler conn, string s_js)
		{
			// Regenerates one specification. The ID is passed through SqlNumber, so text that is
			// not a number turns each filter into "= null", which matches no rows.
			string ret = "OK";

			try
			{
				s_js = SqlNumber(s_js);

				DatabaseHelp.RunDeleteCommand(conn, "delete from t100jobbplan where js_objectid = " + s_js);

				if (!useonlydates)
				{
					// generer planlagte
					GenPlanned(conn, null, s_js, null, null);

					// for hver jobbspes
					GenForJobSpes(conn, null, s_js, null);
				}
				else
				{
					DatabaseHelp.RunDeleteCommand(conn, "delete from jobbplandatoer");

					GenPlannedDates(conn, null, s_js, null, null);

					// for hver jobbspes
					GenForJobSpesDates(conn, null, s_js, null);

					SaveDates(conn);
				}
			}
			catch (DatabaseException e)
			{
				ret = e.DatabaseMessage;
			}
			catch (Exception ex)
			{
				ret = ex.Message;
			}

			return ret;
		}

		public string GenererForJobb(DatabaseHandler conn, string s_job)
		{
			// A single history job is regenerated by its history objectid; no specification pass
			// runs for it.
			string ret = "OK";

			try
			{
				s_job = SqlNumber(s_job);

				DatabaseHelp.RunDeleteCommand(conn, "delete from t100jobbplan where objectid = " + s_job);


				if (!useonlydates)
				{
					// generer planlagte
					GenPlanned(conn, null, null, s_job, null);
				}
				else
				{
					DatabaseHelp.RunDeleteCommand(conn, "delete from jobbplandatoer");
					GenPlannedDates(conn, null, null, s_job, null);
					SaveDates(conn);
				}
			}
			catch (DatabaseException e)
			{
				ret = e.DatabaseMessage;
			}
			catch (Exception ex)
			{
				ret = ex.Message;
			}

			return ret;
		}

		public string GenererForUtstyr(DatabaseHandler conn, string s_uts)
		{
			// Regenerates every history job and specification on one equipment objid.
			string ret = "OK";

			try
			{
				s_uts = SqlNumber(s_uts);

				DatabaseHelp.RunDeleteCommand(conn, "delete from t100jobbplan where objid = " + s_uts);

				// generer planlagte
				if (!useonlydates)
				{
					GenPlanned(conn, null, null, null, s_uts);

					// for hver jobbspes
					GenForJobSpes(conn, null, null, s_uts);
				}
				else
				{
					DatabaseHelp.RunDeleteCommand(conn, "delete from jobbplandatoer");

					GenPlannedDates(conn, null, null, null, s_uts);

					// for hver jobbspes
					GenForJobSpesDates(conn, null, null, s_uts);

					SaveDates(conn);
				}
			}
			catch (DatabaseException e)
			{
				ret = e.DatabaseMessage;
			}
			catch (Exception ex)
			{
				ret = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// Writes the buffered rows through an insert with parameters built from the jobplan
		/// schema. The insert text is built once, and the parameters are rebuilt on every call. On
		/// success the buffer is cleared and AcceptChanges is called. On failure the message is
		/// returned and the rows stay in jobplan, so the next Save sends them again. An empty
		/// buffer returns "OK" without touching the database.
		/// </summary>
		public string Save(DatabaseHandler conn)
		{
			string ret = "OK";

			try
			{
				if (jobplan.Rows.Count > 0)
				{

					string tablename = "t100jobbplan";

					if (jpinsertsql == null)
					{
						jpinsertsql = "Insert into " + tablename + " (" + DatabaseHelp.GenerateFieldList(ds_object, "t100jobbplan", "", null) +
							") values (" + DatabaseHelp.GenerateInsertParamsList(ds_object, "t100jobbplan", null) + ")";
					}

					conn.NewInsertCommand(jpinsertsql);

					DatabaseHelp.GenerateParameters(conn, ds_object, "t100jobbplan", "Insert", null, null);

					ret = conn.InsertIntoTable(jobplan);

					if (ret != "OK")
					{
						throw new DatabaseException(ret);
					}

					jobplan.Clear();
					ds_object.AcceptChanges();
				}
			}
			catch (DatabaseException dbe)
			{
				ret = dbe.DatabaseMessage;
			}
			catch (Exception e)
			{
				ret = e.Message;
			}
			
			return ret;
		}

		/// <summary>
		/// Static, so the two insert statements are built once per process from the schema read by
		/// the first caller.
		/// </summary>
		static private string insertdatescmd;
		static private string insertdatescmd_j;
		/// <summary>
		/// Turns help rows into plan rows. The queries with "where 1 = 2" return only column
		/// schemas. Each insert lists the view columns that also exist in t100jobbplan. For
		/// example, view columns A, B, C and table columns A, C give "insert into t100jobbplan
		/// (A,C) (select A,C from jobbplan_view)". The copy from both views is followed by clearing
		/// jobbplandatoer.
		/// </summary>
		public string SaveDates(DatabaseHandler conn)
		{
			string ret = "OK";

			try
			{
				if (insertdatescmd == null)
				{
					DataTable dtcols = DatabaseHelp.GetDataTable(conn, "select * from jobbplan_view where 1 = 2");
					DataTable dtjcols = DatabaseHelp.GetDataTable(conn, "select * from jobbplan_view_j where 1 = 2");
					DataTable dtjpcols = DatabaseHelp.GetDataTable(conn, "select * from t100jobbplan where 1 = 2");
					string cols = "";


					foreach (DataColumn col in dtcols.Columns)
					{
						if (dtjpcols.Columns.Contains(col.ColumnName))
						{
							cols = cols + col.ColumnName + ",";
						}
					}

					if (cols.Length > 1)
					{
						cols = cols.Substring(0, cols.Length - 1);
						insertdatescmd = "insert into t100jobbplan (" + cols + ") (select " + cols + " from jobbplan_view)";
					}

					cols = "";

					foreach (DataColumn col in dtjcols.Columns)
					{
						if (dtjpcols.Columns.Contains(col.ColumnName))
						{
							cols = cols + col.ColumnName + ",";
						}
					}

					if (cols.Length > 1)
					{
						cols = cols.Substring(0, cols.Length - 1);
						insertdatescmd_j = "insert into t100jobbplan (" + cols + ") (select " + cols + " from jobbplan_view_j)";
					}
				}

				if (insertdatescmd != null && insertdatescmd.Length > 0)
				{
					DatabaseHelp.RunInsertCommand(conn, insertdatescmd);
					DatabaseHelp.RunInsertCommand(conn, insertdatescmd_j);

					DatabaseHelp.RunDeleteCommand(conn, "delete from jobbplandatoer");

					// Applies to the whole plan table: every B row with a due date before the
					// database clock becomes F (FORFALT).
					DatabaseHelp.RunUpdateCommand(conn, "update t100jobbplan set status_k = 'F', status_navn = 'FORFALT' where status_k = 'B' and forfdato < sysdate");
				}
			}
			catch (DatabaseException dbe)
			{
				ret = dbe.DatabaseMessage;
			}
			catch (Exception e)
			{
				ret = e.Message;
			}
			
			return ret;
		}

		#region IDisposable Members

		/// <summary>
		/// Only drops the worker reference; no database resources are released here.
		/// </summary>
		public void Dispose()
		{
			bgw_rep_progress = null;
		}

		#endregion

		/// <summary>
		/// Prepares an instance. With useonlydates false, leftover help rows are cleared. It then
		/// creates the jobplan buffer from the t100jobbplan schema, reads the resource type, sets
		/// maxdate and builds the shared column map. The connection is only used here; each call
		/// that needs one takes it as a parameter.
		/// </summary>
		public Generation(DatabaseHandler conn)
		{
			useonlydates = false;

			if (!useonlydates)
			{
				DatabaseHelp.RunDeleteCommand(conn, "delete from jobbplandatoer");
			}

			ds_object = new DataSet();
			jobplan = DatabaseHelp.CreateDataTable(conn, "t100jobbplan", "t100jobbplan", false);
			ds_object.Tables.Add(jobplan);

			jobrestype = DatabaseHelp.JobResourceType(conn);

			// settter maxdate to 31.12.(now + 1)
			maxdate = new DateTime(DateTime.Now.Year + 1, 12, 31);

			AddFieldMappings(conn);
		}

		/// <summary>
		/// Runs the base setup, then attaches the worker that receives progress values and gets
		/// ErrorMessage set on failure.
		/// </summary>
		public Generation(DatabaseHandler conn, BackgroundWorker bgw) : this(conn)
		{					
			this.bgw_rep_progress = bgw;
		}
	}
}
