/*
 * Turns a job specification's next due plan entry into a new work order and swaps absent
 * responsible persons for their substitutes on open work orders. AutoPlanForSpecification picks
 * the earliest entry in t100jobbplan and hands its due date to PlanWorkOrderFromSpecification.
 * That method creates a t24jobb_historikk row from t29jobb_spesifikasjon and copies the
 * specification's documents, resources, conditions and SJA rows. UpdateWorkOrderPersonReplacer
 * feeds each open work order through UpdateReplacer, which asks FindReplacer for a substitute for
 * each responsible person. The two planning methods return "OK" or an error message instead of
 * throwing; the replacer methods let exceptions propagate.
 */
using System;
using System.Data;
using System.Globalization;
using CommonLibraries;
using CommonLibraries.DatabaseManager;
using JobPlanGeneration.Controller;
using JobPlanGeneration.Utilities;

namespace JobPlanGeneration.Model
{
	public class AutoPlanning
	{
		/// <summary>
		/// Returns "OK" also when nothing is planned: an unfinished work order exists, there are no
		/// plan rows, or the earliest row is not status B or F or has no due date. Only the
		/// earliest plan row is used, because of the order by forfdato.
		/// </summary>
		public static string AutoPlanForSpecification(DatabaseHandler conn, string objectId)
		{
			string ret = "OK";
			try
			{
				// Reduces the id to a plain integer before it is joined into the SQL text. A
				// non-numeric id throws here and comes back as the exception message.
				objectId = SqlNumber(objectId);
				string sql;

				// Hvis det finnes en startet, men ikke fullført, jobb avsluttes autoplanleggingen.
				sql = @"select 1 from t24jobb_historikk 
						where 
							js_objectid = " + objectId + @"
							and systemstatus<> 'L'";
				DataTable TX = DatabaseHelp.GetDataTable(conn, sql);
				if (TX.Rows.Count == 0)
				{
					sql = @"select status_k, forfdato, js_teller from t100jobbplan 
						where 
							js_objectid = " + objectId + @"
						order by 
							forfdato";
					DataTable T3 = DatabaseHelp.GetDataTable(conn, sql);
					if (T3.Rows.Count > 0)
					{
						string status_k = T3.Rows[0]["status_k"].ToString();
						if (status_k == "B" || status_k == "F")
						{
							// An empty due date skips planning instead of letting
							// Convert.ToDateTime fail.
							if (T3.Rows[0]["forfdato"].ToString().Length > 0)
							{
								DateTime forfDato = Convert.ToDateTime(T3.Rows[0]["forfdato"]);
								ret = PlanWorkOrderFromSpecification(conn, objectId, forfDato);
								if (ret != "OK")
								{
									throw new DatabaseException(ret);
								}
								// Runs only after the work order was created. Both sides go
								// through gardetoDateToInt, so every B or F row for this
								// specification on the same day is removed, not just the one that
								// was read.
								sql = @"delete from t100jobbplan 
										where 
											(status_k = 'B' or status_k = 'F') and 
											js_objectid = " + objectId + @" and 
											" + DatabaseHelp.gardetoDateToInt("forfdato") + " = " + DatabaseHelp.gardetoDateToInt(forfDato);
								ret = DatabaseHelp.RunDeleteCommand(conn, sql);
								if (ret != "OK")
								{
									throw new DatabaseException(ret);
								}
							}
						}
					}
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
		/// Creates one work order for the specification on forfDato and returns "OK" or the first
		/// error message. The first failing step throws and ends the method, so later copies are
		/// not made and GenerateJobPlanJob is not called.
		/// </summary>
		public static string PlanWorkOrderFromSpecification(DatabaseHandler conn, string objectId, DateTime forfDato)
		{
			string ret = "OK";
			try
			{
				objectId = SqlNumber(objectId);
				// Order numbers run per specification. The nvl gives 0 when none exist, so the
				// first work order gets 1, and after orders 1 to 3 the next is 4.
				int nextJobbOrdre = DatabaseHelp.GetDBInt(conn, @"select " + DatabaseHelp.gardetoNvl("max(jobbordre)", "0") + @" from t24jobb_historikk where js_objectid = " + objectId) + 1;
				int fristFerdig = DatabaseHelp.GetDBInt(conn, @"select frist_ferdig from t29jobb_spesifikasjon where objectid = " + objectId);

				// The new work order's key comes from OBJID_SEQ. The copies below link to it
				// through nextObjectId.
				int nextObjectId = DatabaseHelp.NextSequenceId(conn, "OBJID_SEQ");

				// Create new 24 record
				string sql = @"insert into t24jobb_historikk 
									(objectid, jobbspes_k, jobbordre, js_objectid, objid, navn, arsak_k, prosjekt_k, varighet, prioritet, 
									sikkerhet_k, nedetid, ned_enh, ansvarlig, utf_avd, ansv_utforelse, ansv_utf, arbeidsgruppe, huskeliste, omstendig_k, 
									jobbkat_k, altjobb_k, kategori, sja, tilstkontr, oppgliste, ordre_id, ordre_dato, aktivitetstype, konto, kontoansvarlig, 
									firma_kontoansvarlig, kostnadssted, egenskap1, egenskap2, egenskap3, egenskap4, status_k, systemstatus, jobspes_t, hms_tekst, 
									jobspes_t_format, hms_tekst_format) (select " + nextObjectId.ToString() + @", js.jobbspes_k, " + nextJobbOrdre + @", 
 									js.objectid, js.objid, js.ovskrift, js.arsak_k, js.prosjekt_k, js.varighet, js.prioritet, js.sikkerhet_k, js.nedetid, js.ned_enh, 
									js.ansvarlig_person, js.utf_avd, js.ansv_utforelse, js.ansv_utf, js.arbeidsgruppe, js.huskeliste, js.omstendig_k1, 
									js.jobbkat_k, js.altjobb_k, js.kategori, js.sja, js.tilstkontr, js.oppgliste, user, sysdate, js.aktivitetstype, js.konto, js.kontoansvarlig, 
									js.firma_kontoansvarlig, js.kostnadssted, js.egenskap1, js.egenskap2, js.egenskap3, js.egenskap4, 'A', 'P', js.tekst, js.hms_tekst, 
									js.tekst_format, js.hms_tekst_format from t29jobb_spesifikasjon js where js.objectid = " + objectId + ")";

				ret = DatabaseHelp.RunInsertCommand(conn, sql);
				if (ret != "OK")
				{
					throw new DatabaseException(ret);
				}

				// The dates are set through bound parameters after the insert. Due and plan date
				// both become forfDato, and the completion deadline is fristFerdig days later: for
				// example, a due date of 10 March with fristFerdig 14 gives 24 March.
				sql = @"update t24jobb_historikk set forf_dato = ?, plan_dato = ?, frist_ferdig_dato = ? where objectid = " + nextObjectId;
				conn.NewUpdateCommand(sql);
				DateTime fd = forfDato;
				conn.NewParameterValue("Update", "forf_dato", "date", 70, fd);
				conn.NewParameterValue("Update", "plan_dato", "date", 70, fd);
				conn.NewParameterValue("Update", "frist_ferdig_dato", "date", 70, fd.AddDays(fristFerdig));

				int upd = -1;
				ret = conn.ExecuteUpdateSQL(ref upd);
				if (ret != "OK")
				{
					throw new DatabaseException(ret);
				}
				
				// Dokumenter
				sql = @"insert into t132dok_jobb 
									(objectid, dok_ref, rev, dyn_knytning, skriv_ut) (select " + nextObjectId + @", 
									dok_ref, rev, dyn_knytning, skriv_ut from t132dok_jobb where objectid = " + objectId + ")";
				ret = DatabaseHelp.RunInsertCommand(conn, sql);
				if (ret != "OK")
				{
					throw new DatabaseException(ret);
				}

				// Ressurser
				sql = @"insert into t135ressurser 
									(objectid, ressnr, restype, kode, antall_est, timer_est, lager, pris, merknad, valuta_k, konto, 
									kostnadssted, firma_k, person_k, " + DatabaseHelp.TimestampFieldname + @") (select " + nextObjectId + @", 
									resnr, restype, kode, antall, timer, lager, pris, merknad, valuta_k, konto, kostnadssted, firma_k, person_k, '0' from t186ant_js_ressurser where objectid = " + objectId + ")";
				ret = DatabaseHelp.RunInsertCommand(conn, sql);
				if (ret != "OK")
				{
					throw new DatabaseException(ret);
				}
				
				// Kopier tilstand til arbeidsordre
				DataTable T = DatabaseHelp.GetDataTable(conn, "select tilst_objectid from t246js_tilstander where js_objectid = " + objectId);
				foreach (DataRow R in T.Rows)
				{
					// verdinr is one above the current highest for this condition. A condition
					// with no values yet gets 1.
					int verdinr = DatabaseHelp.GetDBInt(conn, "select " + DatabaseHelp.gardetoNvl("max(verdinr)", "0") + " from t161tilstander_verdi where tilst_objectid = " + R["tilst_objectid"].ToString()) + 1;
					sql = @"insert into t161tilstander_verdi 
									(tilst_objectid, verdinr, job_objectid, aksjon_tekst, aksjon_tekst_format, sortering, vis_arbordr) (select tilst_objectid, " + verdinr.ToString() + ", " + nextObjectId + @", 
 									aksjon_tekst, aksjon_tekst_format, sortering, vis_arbordr from t246js_tilstander where js_objectid = " + objectId + " and tilst_objectid = " + R["tilst_objectid"].ToString() + ")";
					ret = DatabaseHelp.RunInsertCommand(conn, sql);
					if (ret != "OK")
					{
						throw new DatabaseException(ret);
					}
				}

				// SJA rows are copied within t238sja_jobb, from the specification id to the work
				// order id.
				sql = @"insert into t238sja_jobb 
									(objectid, sja_nr, sjapkt_nr, svar, risiko, tiltak) (select " + nextObjectId + @", 
									sja_nr, sjapkt_nr, svar, risiko, tiltak from t238sja_jobb where objectid = " + objectId + ")";
				ret = DatabaseHelp.RunInsertCommand(conn, sql);
				if (ret != "OK")
				{
					throw new DatabaseException(ret);
				}
				// Runs only after every copy step succeeded.
				JobPlanGenerationController.GenerateJobPlanJob(conn, nextObjectId.ToString());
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
		/// Doubles single quotes so the value can sit inside a quoted SQL literal. Null becomes an
		/// empty string.
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// Null or empty is returned unchanged. Anything else must parse as a whole long, so " 0042
		/// " becomes "42", while text or decimals throw FormatException or OverflowException.
		/// </summary>
		private static string SqlNumber(string value)
		{
			if (String.IsNullOrEmpty(value))
			{
				return value;
			}
			return long.Parse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Returns the substitute's person_t when personname has an absence that covers
		/// planneddate. Otherwise it returns personname itself.
		/// </summary>
		public static string FindReplacer(DatabaseHandler conn, string personname, DateTime planneddate)
		{
			string personkstedfortreder = personname;

			// Both absence dates must be set, and fravar_fra <= planneddate <= fravar_til is
			// compared on whole days. A substitute is found only inside a closed absence period.
			string sqlo = @"select stedfortreder from t146person where 
				person_t = '" + SqlText(personname) + @"'  and  ((fravar_fra is not null or fravar_til is not null)) and
				((fravar_fra is not null and " + DatabaseHelp.gardetoDateToInt("fravar_fra") + " <= " + DatabaseHelp.gardetoDateToInt(planneddate) + @") and (fravar_til is not null and " +
				 DatabaseHelp.gardetoDateToInt("fravar_til") + " >= " + DatabaseHelp.gardetoDateToInt(planneddate) + " ))";
			string personkstedfortreder_person_k = DatabaseHelp.GetDBText(conn, sqlo).ToString();

			// Only substitutes with firma_k 'INTERN' are accepted. If this lookup yields no text,
			// the original name is kept.
			string personkstedfortreder_person_t = DatabaseHelp.GetDBText(conn, "select person_t from t146person where person_k = '" + SqlText(personkstedfortreder_person_k) + "' and firma_k = 'INTERN'").ToString();
			if (personkstedfortreder_person_t.Length > 0)
			{
				personkstedfortreder = personkstedfortreder_person_t;
			}

			return personkstedfortreder;
		}

		/// <summary>
		/// The three responsible-person fields are written only if at least one of them changed.
		/// When that happens, all three are rewritten: unchanged names keep their value and empty
		/// inputs are written as empty strings.
		/// </summary>
		public static void UpdateReplacer(DatabaseHandler conn, string objectId, string j_ansv_utf, string j_ansv_utforelse, string j_ansv, DateTime j_forfdato)
		{
			string j_ansv_utfFind = "";
			string j_ansv_utforelseFind = "";
			string j_ansvFind = "";

			bool replaced = false;
			if (!String.IsNullOrEmpty(j_ansv_utf))
			{
				j_ansv_utfFind = FindReplacer(conn, j_ansv_utf, j_forfdato);
				if (j_ansv_utfFind != j_ansv_utf)
				{
					replaced = true;
				}
			}
			if (!String.IsNullOrEmpty(j_ansv_utforelse))
			{
				j_ansv_utforelseFind = FindReplacer(conn, j_ansv_utforelse, j_forfdato);
				if (j_ansv_utforelseFind != j_ansv_utforelse)
				{
					replaced = true;
				}
			}
			if (!String.IsNullOrEmpty(j_ansv))
			{
				j_ansvFind = FindReplacer(conn, j_ansv, j_forfdato);
				if (j_ansvFind != j_ansv)
				{
					replaced = true;
				}
			}

			if (replaced)
			{
				objectId = SqlNumber(objectId);
				// Writes to both t24jobb_historikk and t100jobbplan, matching on objectid. The
				// return values are not checked, so a failed update goes unnoticed here.
				DatabaseHelp.RunUpdateCommand(conn, "update t24jobb_historikk set ansv_utf = '" + SqlText(j_ansv_utfFind) + @"', ansv_utforelse = '" + SqlText(j_ansv_utforelseFind) + @"', ansvarlig = '" + SqlText(j_ansvFind) + @"' where objectid = " + objectId);
				DatabaseHelp.RunUpdateCommand(conn, "update t100jobbplan set ansv_utf = '" + SqlText(j_ansv_utfFind) + @"', ansv_utforelse = '" + SqlText(j_ansv_utforelseFind) + @"', ansvarlig = '" + SqlText(j_ansvFind) + @"' where objectid = " + objectId);
			}
		}

		/// <summary>
		/// A non-empty id other than "0" limits the work to open work orders whose specification
		/// has masterjs equal to that id. Otherwise every open work order is processed. Open means
		/// systemstatus is not 'L' and plan_dato is set; plan_dato is the date used for the absence
		/// check.
		/// </summary>
		public static void UpdateWorkOrderPersonReplacer(DatabaseHandler conn, string i_objectid)
		{
			// SqlNumber runs while this text is built, so a non-numeric i_objectid throws before
			// any branch is taken.
			string sql = @"select t24jobb_historikk.objectid, t24jobb_historikk.plan_dato, t29jobb_spesifikasjon.ansv_utf, t29jobb_spesifikasjon.ansv_utforelse, 
						t29jobb_spesifikasjon.ansvarlig_person from t24jobb_historikk 
						inner join t29jobb_spesifikasjon on t24jobb_historikk.js_objectid = t29jobb_spesifikasjon.objectid 
						where 
						t29jobb_spesifikasjon.masterjs = " + SqlNumber(i_objectid) + @" and 
						t24jobb_historikk.plan_dato is not null and 
						t24jobb_historikk.systemstatus<> 'L'";

			string sql2 = @"select t24jobb_historikk.objectid, t24jobb_historikk.plan_dato, t29jobb_spesifikasjon.ansv_utf, t29jobb_spesifikasjon.ansv_utforelse, 
						t29jobb_spesifikasjon.ansvarlig_person from t24jobb_historikk 
						inner join t29jobb_spesifikasjon on t24jobb_historikk.js_objectid = t29jobb_spesifikasjon.objectid 
						where 
						t24jobb_historikk.plan_dato is not null and 
						t24jobb_historikk.systemstatus<> 'L'";

			// Covers work orders with no specification. For these the persons come from the work
			// order's own columns, because there is no specification row to join.
			string sql3 = @"select t24jobb_historikk.objectid, t24jobb_historikk.plan_dato, t24jobb_historikk.ansv_utf, t24jobb_historikk.ansv_utforelse, 
						t24jobb_historikk.ansvarlig from t24jobb_historikk 
						where 
						(js_objectid is null or js_objectid = 0) and
						t24jobb_historikk.plan_dato is not null and 
						t24jobb_historikk.systemstatus<> 'L'";

			if (!(String.IsNullOrEmpty(i_objectid)) && i_objectid != "0")
			{
				DataTable T = DatabaseHelp.GetDataTable(conn, sql);

				foreach (DataRow R in T.Rows)
				{
					UpdateReplacer(conn, R["objectid"].ToString(), R["ansv_utf"].ToString(),
						R["ansv_utforelse"].ToString(), R["ansvarlig_person"].ToString(), Convert.ToDateTime(R["plan_dato"]));
				}
			}
			else
			{
				DataTable T = DatabaseHelp.GetDataTable(conn, sql2);

				foreach (DataRow R in T.Rows)
				{
					UpdateReplacer(conn, R["objectid"].ToString(), R["ansv_utf"].ToString(),
						R["ansv_utforelse"].ToString(), R["ansvarlig_person"].ToString(), Convert.ToDateTime(R["plan_dato"]));
				}

				// Runs only in the unfiltered case, after the work orders that have a
				// specification.
				DataTable T2 = DatabaseHelp.GetDataTable(conn, sql3);

				foreach (DataRow R in T2.Rows)
				{
					UpdateReplacer(conn, R["objectid"].ToString(), R["ansv_utf"].ToString(),
						R["ansv_utforelse"].ToString(), R["ansvarlig"].ToString(), Convert.ToDateTime(R["plan_dato"]));
				}

			}

		}

	}
}
