/*
 * Builds the rows for an invoice-line report from vouchers with status GOD, filtered by the
 * report's where and sort arrays. The constructor turns the values read by cReportParams into SQL
 * conditions and then runs two selects with the same column list into one table, "bilag". The
 * first select takes cost lines booked directly on equipment. The second takes lines booked on
 * jobs and adds the job's name, cause and job spec. Callers read the result through DSData after
 * construction, because failures are only shown to the user.
 */
using System.Collections;
using System;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using FDVLib;

namespace FDVSQL
{
	/// <summary>
	/// Collects invoice lines from approved vouchers.
	/// </summary>
	public class cInvoiceLines
	{
		DatabaseHandler activeconn;
		DataSet ds;

		/// <summary>
		/// Null when the constructor failed before the DataSet was created, for example when
		/// cReportParams or one of the filter steps threw. After that point it holds whatever the
		/// selects had loaded before any failure.
		/// </summary>
		public DataSet DSData 
		{ 
			get { return ds; }
		}



		public cInvoiceLines(DatabaseHandler conn, ArrayList a_w, ArrayList a_s)
		{
			string ret = "OK";

			try
			{
				// Create Where condition
				// --------------------------------------------------------------------------------
				// Extract parameters from where/sort arrays
				// ------------------------------------------------------------------------

				cReportParams crp = new cReportParams(a_w, a_s);

				// Holds the voucher and cost-line conditions used by both selects. A filter is
				// added only when its parameter is non-empty and is not the cVariable.Percent
				// wildcard. cFunctions.AddAnd joins each new condition to those already collected.
				string s_sqlextra = "";
				if(crp.FraDatoExist)
				{
					s_sqlextra = cFunctions.AddAnd(s_sqlextra,  " " + isyDBC.isyDateCompare("bilag.bilagsdato", crp.FraDato, ">=")  + " ");
				}
				if(crp.TilDatoExist)
				{
					s_sqlextra = cFunctions.AddAnd(s_sqlextra, " " + isyDBC.isyDateCompare("bilag.bilagsdato", crp.TilDato, "<=")  + " ");
				}

				if(crp.Leverandor.Length > 0 && crp.Leverandor != cVariable.Percent)
				{		
					string s_lev_f = crp.Leverandor;
					// GetWhereOperator picks the comparison operator from the entered value and
					// receives that value by ref. The text quoted into the condition is therefore
					// the text it hands back, which may differ from crp.Leverandor as entered.
					// Single quotes are doubled before the value is quoted.
					string compOper = cFunctions.GetWhereOperator(ref s_lev_f);
					s_sqlextra = cFunctions.AddAnd(s_sqlextra, " bilag.lev_k " + compOper + " '" + s_lev_f.Replace("'", "''") + "'");
				}
				if(crp.Arsak.Length > 0 && crp.Arsak != cVariable.Percent)
				{		
					string s_ars_f = crp.Arsak;
					string compOper = cFunctions.GetWhereOperator(ref s_ars_f);
					s_sqlextra = cFunctions.AddAnd(s_sqlextra, " kost.arsak_k " + compOper + " '" + s_ars_f.Replace("'", "''") + "'");
				}
				if(crp.Prosjekt.Length > 0 && crp.Prosjekt != cVariable.Percent)
				{		
					string s_pro_f = crp.Prosjekt;
					string compOper = cFunctions.GetWhereOperator(ref s_pro_f);
					s_sqlextra = cFunctions.AddAnd(s_sqlextra, " kost.prosj_ref " + compOper + " '" + s_pro_f.Replace("'", "''") + "'");
				}

				// Koplingsavdeling
				if(crp.Avd.Length > 0 && crp.Avd != cVariable.Percent)
				{
					// Keeps cost lines whose person belongs to firm INTERN in the given
					// department. The whole value becomes one quoted item of the IN list, with
					// quotes doubled. Unlike the other filters, no operator is taken from the
					// value.
					s_sqlextra = cFunctions.AddAnd(s_sqlextra, " kost.person_k in (select person_k from t146person where firma_k = 'INTERN' and avd in ('" + crp.Avd.Replace("'", "''") + "')) ");
				}

				if(crp.SKAktvKode.Length > 0 && crp.SKAktvKode != cVariable.Percent)
				{		
					string s_skAktv_f = crp.SKAktvKode;
					string compOper = cFunctions.GetWhereOperator(ref s_skAktv_f);
					s_sqlextra = cFunctions.AddAnd(s_sqlextra, " kost.aktivitets_kode " + compOper + " '" + s_skAktv_f.Replace("'", "''") + "'");
				}

				if(crp.SKArtKode.Length > 0 && crp.SKArtKode != cVariable.Percent)
				{		
					string s_skArt_f = crp.SKArtKode;
					string compOper = cFunctions.GetWhereOperator(ref s_skArt_f);
					s_sqlextra = cFunctions.AddAnd(s_sqlextra, " kost.arts_kode " + compOper + " '" + s_skArt_f.Replace("'", "''") + "'");
				}

				if(crp.SKAnsvKode.Length > 0 && crp.SKAnsvKode != cVariable.Percent)
				{		
					string s_skAnsv_f = crp.SKAnsvKode;
					string compOper = cFunctions.GetWhereOperator(ref s_skAnsv_f);
					// The responsibility code is matched on the person record, not on the cost
					// line. It uses the same INTERN person subquery as the department filter, but
					// with the operator chosen from the entered value.
					s_sqlextra = cFunctions.AddAnd(s_sqlextra, " kost.person_k in (select person_k from t146person where firma_k = 'INTERN' and ansv_kode " + compOper + " '" + s_skAnsv_f.Replace("'", "''") + "')");
				}

				string s_equipobjid = "";
				//Filter for Objectid
				if(crp.Objectid.Length > 0 && crp.Objectid != cVariable.Percent)
				{
					// The object code is wrapped in a cNodeType so that
					// cJTGetDataLists.GetEquipCode can turn it into a condition on the equipment
					// alias u. The subquery then keeps cost lines whose jobt_objectid is the objid
					// of matching equipment.
					cNodeType aNodeType = new cNodeType();
					aNodeType.NodeCode = crp.Objectid;

					string s_equipsze = cJTGetDataLists.GetEquipCode(conn, aNodeType);

					s_equipobjid = cFunctions.AddAnd(s_equipobjid, " and kost.jobt_objectid in (select objid from utstyr u where " + s_equipsze + ")");
				}
				// Create Where condition
				// --------------------------------------------------------------------------------
				this.ds = new DataSet();
				DataSet dsTotalt = new DataSet();
			
				string s_status_ = "in ('GOD')";
				// The shared conditions come after the join conditions, so a leading "and" is
				// needed. With no active filter the string stays empty and nothing is appended.
				if(s_sqlextra.Length > 0)
					s_sqlextra = " and " + s_sqlextra;

				// Lines whose jobt_objectid is an equipment objid. The job columns are empty
				// literals so that these rows have the same columns as the job-based select below.
				// nokkel joins 'BILAG1-', the voucher objectid and the line's seq_nr with no
				// separator between the two numbers. A null firma_k reads as INTERN and a null
				// kategori as FAKTURA.
				string s_sql = "select 'BILAG1-' ||  " + isyDBC.isyNumberToString("bilag.objectid") + " || " + isyDBC.isyNumberToString("kost.seq_nr") + " nokkel, bilag.objectid objectid, bilag.status status_k, uts.k1 k1, uts.k2 k2, uts.k3 k3, uts.k4 k4, uts.k5 k5, uts.k6 k6, uts.k7 k7, uts.k8 k8, uts.k9 k9, uts.k10 k10, uts.navn uts_navn, uts.kategori uts_kategori, '' jobbnavn, '' jobb_arsak_k, '' jobbspes_k, bilag.bilagsnummer bilagsnummer, bilag.lev_k lev_k, kost.aktivitets_kode aktivitets_kode, kost.arsak_k bilag_arsak_k, kost.arts_kode arts_kode, kost.person_k person_k, " + isyDBC.isyNvl("kost.firma_k", "'INTERN'") + " firma_k, kost.prosj_ref prosj_ref, bilag.bilagsdato bilagsdato, jobt_dbpk.finnokoperiode(bilag.bilagsdato) okoperiode, " + isyDBC.isyYearToInt("bilag.bilagsdato") + " okoaar, kost.netto_belop pris, kost.tekst merknad,  "
					+ "kost.objekt_kode objekt_kode, kost.jobt_objectid res_objectid, " + isyDBC.isyNvl("bilag.kategori", "'FAKTURA'") + " restype, kost.objectid bilag_objectid, kost.seq_nr bilag_seq from t156konteringselement kost, t155konteringsbilag bilag, utstyr uts where kost.objectid = bilag.objectid and bilag.status " + s_status_ + " and uts.objid = kost.jobt_objectid" + s_sqlextra + s_equipobjid;
				// Both selects load into the same table name, "bilag", in ds. Each is ordered by
				// voucher number and then by line sequence.
				ret = conn.GetDataSet(ds, "bilag", s_sql + " order by bilagsnummer, bilag_seq");
				if(ret != "OK")	throw new DatabaseException(ret);

				//Hent fakturalinjer tilknyttet til jobb
				s_equipobjid = "";
				//Filter for Objectid
				if(crp.Objectid.Length > 0 && crp.Objectid != cVariable.Percent)
				{
					cNodeType aNodeType = new cNodeType();
					aNodeType.NodeCode = crp.Objectid;

					string s_equipsze = cJTGetDataLists.GetEquipCode(conn, aNodeType);

					// For the job-based select the object filter is rebuilt. The cost line's
					// jobt_objectid must now be a job in t24jobb_historikk whose objid belongs to
					// matching equipment.
					s_equipobjid = cFunctions.AddAnd(s_equipobjid, " and kost.jobt_objectid in (select j.objectid from t24jobb_historikk j, utstyr u where j.objid = u.objid and " + s_equipsze + ")");
				}

				// Lines booked on a job. The job is found by objectid in t24jobb_historikk, and
				// the equipment through the job's objid. These rows therefore carry the job's
				// name, cause and job spec.
				s_sql = "select 'BILAG1-' ||  " + isyDBC.isyNumberToString("bilag.objectid") + " || " + isyDBC.isyNumberToString("kost.seq_nr") + " nokkel, bilag.objectid objectid, bilag.status status_k, uts.k1 k1, uts.k2 k2, uts.k3 k3, uts.k4 k4, uts.k5 k5, uts.k6 k6, uts.k7 k7, uts.k8 k8, uts.k9 k9, uts.k10 k10, uts.navn uts_navn, uts.kategori uts_kategori, job.navn jobbnavn, job.arsak_k jobb_arsak_k, job.jobbspes_k jobbspes_k, bilag.bilagsnummer bilagsnummer, bilag.lev_k lev_k, kost.aktivitets_kode aktivitets_kode, kost.arsak_k bilag_arsak_k, kost.arts_kode arts_kode, kost.person_k person_k, " + isyDBC.isyNvl("kost.firma_k", "'INTERN'") + " firma_k, kost.prosj_ref prosj_ref, bilag.bilagsdato bilagsdato, jobt_dbpk.finnokoperiode(bilag.bilagsdato) okoperiode, " + isyDBC.isyYearToInt("bilag.bilagsdato") + " okoaar, kost.netto_belop pris, kost.tekst merknad,  "
					+ "kost.objekt_kode objekt_kode, kost.jobt_objectid res_objectid, " + isyDBC.isyNvl("bilag.kategori", "'FAKTURA'") + " restype, kost.objectid bilag_objectid, kost.seq_nr bilag_seq from t156konteringselement kost, t155konteringsbilag bilag, t24jobb_historikk job, utstyr uts where kost.objectid = bilag.objectid and bilag.status " + s_status_ + " and job.objectid = kost.jobt_objectid and job.objid = uts.objid" + s_sqlextra + s_equipobjid;
				ret = conn.GetDataSet(ds, "bilag", s_sql + " order by bilagsnummer, bilag_seq");
				if(ret != "OK")	throw new DatabaseException(ret);

			}
			catch(DatabaseException ce)
			{
				// Failures are shown to the user and are not passed on. The caller gets no
				// exception, and DSData may hold only the rows loaded before the failure.
				cUserMessage.ShowMessage(ce.DatabaseMessage);
			}
			catch(Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}
	}
}
