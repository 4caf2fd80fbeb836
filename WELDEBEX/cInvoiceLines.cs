/*
 * Loads voucher lines for a cost report into one DataSet. The constructor turns the report
 * parameters into an SQL where clause. It then runs two queries that return the same columns in
 * the same order under the table name bilag. The first takes lines booked directly on equipment.
 * The second takes lines booked on historical jobs and adds each job's name, cause and job
 * specification. Callers read the result through DSData after construction, and a failure is shown
 * to the user as a message instead of being thrown.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;

using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
	public class cInvoiceLines
	{
		/// <summary>
		/// Stays null when building the parameters or the filters fails before the DataSet is
		/// created, so DSData can return null.
		/// </summary>
		private DataSet		ds;
		private	cDBConn		activeconn = null;

		public DataSet DSData 
		{
			get 
			{ 
				return ds;
			}
		}
		/// <summary>
		/// All the work happens here. a_w and a_s are only passed to cReportParams, which supplies
		/// each filter value.
		/// </summary>
		public cInvoiceLines(cDBConn conn, ArrayList a_w, ArrayList a_s)
		{
			string s_sql1 = "";
			string s_operator, s_status;
			string s_errmsg = "OK";
			string s_lev, s_arsak, s_prosj, s_utssql, s_utssql2;
			string s_skaktvkode, s_skartkode, s_skansvkode;
			cNodeType type;
			
			try
			{
				cReportParams rp = new cReportParams(a_w, a_s);

				string s_where = "";
				
				if (rp.FraDatoExist) // Fradato
				{
					// Both dates are compared as Julian day numbers ('J'), so the time of day is
					// ignored. A voucher dated on TilDato at 15:30 has the same day number as
					// TilDato and is included. The date is formatted as dd.MM.yyyy and read back
					// with the matching mask.
					s_where = cFunctions.AddAnd(s_where, " to_number(to_char(bilag.bilagsdato,'J')) >= to_number(to_char(to_date('" + rp.FraDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) ");
				}
				if (rp.TilDatoExist) // Tildato
				{
					s_where = cFunctions.AddAnd(s_where, " to_number(to_char(bilag.bilagsdato,'J')) <= to_number(to_char(to_date('" + rp.TilDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) ");
				}
				
				// Each text filter is skipped when it is empty or exactly "%". GetWhereOperator
				// takes the value by ref, so it chooses the operator and may change the value it
				// compares. Quotes are then doubled so the value stays one SQL literal.
				if (rp.Leverandor.Length > 0 && rp.Leverandor!="%")			// leverandør
				{
					s_lev = rp.Leverandor;
					s_operator = cFunctions.GetWhereOperator(ref s_lev);
					s_where = cFunctions.AddAnd(s_where, " bilag.lev_k " + s_operator + " '" + s_lev.Replace("'", "''") + "'");
				}
				if (rp.Arsak.Length > 0 && rp.Arsak!="%")					// årsak i bilagslinja
				{
					s_arsak = rp.Arsak;
					s_operator = cFunctions.GetWhereOperator(ref s_arsak);
					s_where = cFunctions.AddAnd(s_where, " kost.arsak_k " + s_operator + " '" + s_arsak.Replace("'", "''") + "'");
				}
				if (rp.Prosjekt.Length > 0 && rp.Prosjekt!="%")				// prosjekt
				{
					s_prosj = rp.Prosjekt;
					s_operator = cFunctions.GetWhereOperator(ref s_prosj);
					s_where = cFunctions.AddAnd(s_where, " kost.prosj_ref " + s_operator + " '" + s_prosj.Replace("'", "''") + "'");
				}
				// The department filter has no operator lookup. It keeps lines whose person is an
				// INTERN person in exactly this department.
				if (rp.Avd.Length > 0 && rp.Avd!="%")						// ansvarlig avd (intern person)
				{
					s_where = cFunctions.AddAnd(s_where, " kost.person_k in (select person_k from t146person where firma_k = 'INTERN' and avd in ('" + rp.Avd.Replace("'", "''") + "')) ");
				}
				if (rp.SKAktvKode.Length > 0 && rp.SKAktvKode!="%")			// aktivitetskode
				{
					s_skaktvkode = rp.SKAktvKode;
					s_operator = cFunctions.GetWhereOperator(ref s_skaktvkode);
					s_where = cFunctions.AddAnd(s_where, " kost.aktivitets_kode " + s_operator + " '" + s_skaktvkode.Replace("'", "''") + "'");
				}
				if (rp.SKArtKode.Length > 0 && rp.SKArtKode!="%")			// artskode
				{
					s_skartkode = rp.SKArtKode;
					s_operator = cFunctions.GetWhereOperator(ref s_skartkode);
					s_where = cFunctions.AddAnd(s_where, " kost.arts_kode " + s_operator + " '" + s_skartkode.Replace("'", "''") + "'");
				}
				if (rp.SKAnsvKode.Length > 0 && rp.SKAnsvKode!="%")			// ansvarskode
				{
					s_skansvkode = rp.SKAnsvKode;
					s_operator = cFunctions.GetWhereOperator(ref s_skansvkode);
					// As with the department filter, the responsibility code is matched on the
					// line's person, not on the line itself.
					s_where = cFunctions.AddAnd(s_where, " kost.person_k in (select person_k from t146person where firma_k = 'INTERN' and ansv_kode " + s_operator + " '" + s_skansvkode.Replace("'", "''") + "')");
				}
				// The equipment filter is kept apart from s_where because the two queries reach
				// equipment by different paths.
				s_utssql = "";
				if (rp.Objectid.Length > 0 && rp.Objectid!="%")			// objectid or kategori
				{
					type = new cNodeType();
					type.NodeCode = rp.Objectid;
					s_utssql2 = cJTGetDataLists.GetEquipCode(conn, type);
					// GetEquipCode turns the node code into a condition on alias u. The text
					// already starts with "and", so it can follow s_where directly.
					s_utssql = cFunctions.AddAnd(s_utssql, " and kost.jobt_objectid in (select objid from utstyr u where " + s_utssql2 + ")");
				}

				ds = new System.Data.DataSet();

				// Only vouchers with status GOD are read.
				s_status = "in ('GOD')";
				if (s_where.Length > 0)
				{
					// The prefix lets s_where follow the fixed join conditions of both queries.
					s_where = " and " + s_where;
				}

				// These are lines linked straight to equipment, where kost.jobt_objectid equals
				// the equipment objid. The three job columns are empty literals so that the column
				// list matches the second query. firma_k defaults to INTERN and restype to FAKTURA
				// when they are null.
				s_sql1 = "select 'BILAG1-' ||  " + cDBFunctions.to_char("bilag.objectid") + " || " + cDBFunctions.to_char("kost.seq_nr") + " key, "
						+ "bilag.objectid objectid, bilag.status status_k, "
						+ "uts.k1 k1, uts.k2 k2, uts.k3 k3, uts.k4 k4, uts.k5 k5, uts.k6 k6, uts.k7 k7, uts.k8 k8, uts.k9 k9, uts.k10 k10, "
						+ "uts.navn uts_navn, uts.kategori uts_kategori, '' jobbnavn, '' jobb_arsak_k, '' jobbspes_k, "
						+ "bilag.bilagsnummer bilagsnummer, bilag.lev_k lev_k, "
						+ "kost.aktivitets_kode aktivitets_kode, kost.arsak_k bilag_arsak_k, kost.arts_kode arts_kode, kost.person_k person_k, " + cDBFunctions.nvl("kost.firma_k", "'INTERN'") + " firma_k, kost.prosj_ref prosj_ref, "
						+ "bilag.bilagsdato bilagsdato, jobt_dbpk.finnokoperiode(bilag.bilagsdato) okoperiode, to_char(bilag.bilagsdato, 'RRRR') okoaar, "
						+ "kost.netto_belop pris, kost.tekst merknad" 
						+ ",  kost.objekt_kode objekt_kode, kost.jobt_objectid res_objectid, " 
						+ cDBFunctions.nvl("bilag.kategori", "'FAKTURA'") + " restype, kost.objectid bilag_objectid, kost.seq_nr bilag_seq "
						+ "from t156konteringselement kost, t155konteringsbilag bilag, utstyr uts "
						+ "where kost.objectid = bilag.objectid and bilag.status " + s_status
						+ " and uts.objid = kost.jobt_objectid" + s_where + s_utssql;

				// Rows are ordered by voucher number, then by line sequence. A status other than
				// OK becomes a cDBException.
				s_errmsg = conn.GetDataSet(ref ds, "bilag", s_sql1 + " order by bilagsnummer, bilag_seq");
				if (s_errmsg != "OK")
				{
					throw new cDBException(s_errmsg);
				}
				
				// add lines where jobt_objectid from historicki jobs
				s_utssql = "";
				// The equipment filter is built again because here the match goes through the job
				// history.
				if (rp.Objectid.Length > 0 && rp.Objectid!="%")			// objectid or kategori
				{
					type = new cNodeType();
					type.NodeCode = rp.Objectid;
					s_utssql2 = cJTGetDataLists.GetEquipCode(conn, type);
					s_utssql = cFunctions.AddAnd(s_utssql, " and kost.jobt_objectid in (select j.objectid from t24jobb_historikk j, utstyr u where j.objid = u.objid and " + s_utssql2 + ")");
				}

				// These are lines booked on historical jobs: kost.jobt_objectid is a job id, and
				// the equipment is found through that job's objid.
				s_sql1 = "select 'BILAG1-' ||  " + cDBFunctions.to_char("bilag.objectid") + " || " + cDBFunctions.to_char("kost.seq_nr") + " key, "
						+ "bilag.objectid objectid, bilag.status status_k, "
						+ "uts.k1 k1, uts.k2 k2, uts.k3 k3, uts.k4 k4, uts.k5 k5, uts.k6 k6, uts.k7 k7, uts.k8 k8, uts.k9 k9, uts.k10 k10, "
						+ "uts.navn uts_navn, uts.kategori uts_kategori, "
						+ "job.navn jobbnavn, job.arsak_k jobb_arsak_k, job.jobbspes_k jobbspes_k, "
						+ "bilag.bilagsnummer bilagsnummer, bilag.lev_k lev_k, "
						+ "kost.aktivitets_kode aktivitets_kode, kost.arsak_k bilag_arsak_k, kost.arts_kode arts_kode, kost.person_k person_k, "
						+ cDBFunctions.nvl("kost.firma_k", "'INTERN'") + " firma_k, "
						+ "kost.prosj_ref prosj_ref, "
						+ "bilag.bilagsdato bilagsdato, jobt_dbpk.finnokoperiode(bilag.bilagsdato) okoperiode, to_char(bilag.bilagsdato, 'RRRR') okoaar, "
						+ "kost.netto_belop pris, kost.tekst merknad,  kost.objekt_kode objekt_kode, kost.jobt_objectid res_objectid, "
						+ cDBFunctions.nvl("bilag.kategori", "'FAKTURA'") + " restype, kost.objectid bilag_objectid, kost.seq_nr bilag_seq "
						+ "from t156konteringselement kost, t155konteringsbilag bilag, t24jobb_historikk job, utstyr uts "
						+ "where kost.objectid = bilag.objectid and bilag.status " + s_status + " and job.objectid = kost.jobt_objectid and job.objid = uts.objid"
						+ s_where + s_utssql;

				s_errmsg = conn.GetDataSet(ref ds, "bilag", s_sql1 + " order by bilagsnummer, bilag_seq");
				if (s_errmsg != "OK")
				{
					throw new cDBException(s_errmsg);
				}
			}
			catch(cDBException dbe)
			{
				// Errors are only shown, so a caller that needs the data must check DSData itself.
				cUserMessage.ShowMessage(dbe.JTMessage);
			}
			catch(Exception eg)
			{
				cUserMessage.ShowMessage(eg.Message);
			}

		}
		
	}
}
