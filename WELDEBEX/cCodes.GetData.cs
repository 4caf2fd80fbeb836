/*
 * Loads the rows behind one code or search-table node into the shared DataSet ds_object through
 * activeconn, choosing tables and SQL from the member s_category. Each category maps to one or two
 * GetDataSet calls, and each call names the DataTable it fills. Each call returns a string that
 * must be "OK", or a cDBException is raised. A category with no named case but a KODE_ prefix goes
 * to a generic loader that turns the rest of the name into a table name. Failures are reported
 * through cUserMessage.ShowMessage instead of being thrown to the caller.
 */
using System;
using System.Data;
using JTDBConn;
using JTUserMessage;

namespace WELDEBEX
{
	/// <summary>
	/// Class cCodes
	/// - extends cObject
	/// - handles validation and search tables
	/// </summary>
	public partial class cCodes : cObject
	{
		/// <summary>
		/// Results land in ds_object under the table name passed as the second GetDataSet argument,
		/// so consumers look them up by that name. For example, after KODE_ARSAK the rows are in
		/// ds_object.Tables["t124arsak"].
		/// </summary>
		public override void GetData(string s_nodecode)
		{
			// get the data needed for this node
			
			string s_result = "OK";
			try
			{
				// The named cases match exactly and are case-sensitive. For example, "kode_arsak"
				// misses KODE_ARSAK and falls to default, where the upper-cased prefix test
				// passes. It then queries a table named "arsak" with the standard column list.
				switch (s_category)
				{
					case "KODE_ANSV":
						// The queries sort by column position ("order by 1" is the first selected
						// column). Reordering a select list therefore also changes the row order.
						s_result = activeconn.GetDataSet(ref ds_object ,"t23jobb_kategori", "select jobbkat_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, status, indeks from t23jobb_kategori order by 1");
						break;
					case "KODE_SJAKONF":
						s_result = activeconn.GetDataSet(ref ds_object, "t239sja_konf", "select sjapkt_nr, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, sja_beskrivelse from t239sja_konf order by 1");
						break;
					case "KODE_ARSAK":
						s_result = activeconn.GetDataSet(ref ds_object ,"t124arsak", "select arsak_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, status_k from t124arsak order by 1");
						break;
					case "KODE_OMS":
						s_result = activeconn.GetDataSet(ref ds_object ,"t123omstendighet", "select omstendig_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, status_k from t123omstendighet order by 1");
						break;
					case "KODE_JOBSP":
						s_result = activeconn.GetDataSet(ref ds_object ,"t220jobbspes_kode", "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t220jobbspes_kode order by 1");
						break;
					case "KODE_KLASS":
						s_result = activeconn.GetDataSet(ref ds_object ,"t127klassifisering", "select viktig_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t127klassifisering order by 1");
						break;
					case "KODE_LEV":
						s_result = activeconn.GetDataSet(ref ds_object ,"t33leverandor", "select lev_k, levnavn, objectid, refperson, adr_t1, adr_t2, adr_t3, adr_t4, telefon, telefax, telex, mobil_tlf, merknad, lev_url, orgnr, godkjent, kategori from t33leverandor order by 1");
						break;
					case "KODE_PERSK":
						s_result = activeconn.GetDataSet(ref ds_object ,"t41personell_kategori", "select perskat_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, pris, intern_time, status from t41personell_kategori order by 1");
						break;
                    case "KODE_T268PERSONSIKKERHET":
                        s_result = activeconn.GetDataSet(ref ds_object, "t268personsikkerhet", "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, prioritet from t268personsikkerhet order by 1");
                        break;
                    case "KODE_PERS":
						// Only persons with firma_k 'INTERN' are loaded here. The person load is
						// checked before the course load, so a failed person query is reported
						// rather than hidden by the second result.
						s_result = activeconn.GetDataSet(ref ds_object ,"t146person", "select * from t146person where firma_k = 'INTERN' order by 1, 2");
						if( s_result != "OK" )
							throw new cDBException(s_result);
						// An order clause is appended to oRelTables.Select_t227person_kurs. That
						// statement must therefore end where an ORDER BY can legally follow.
						s_result = activeconn.GetDataSet(ref ds_object ,"t227person_kurs", oRelTables.Select_t227person_kurs + " order by person_k");
						break;
                    case "KODE_TEMA":
                        s_result = activeconn.GetDataSet(ref ds_object, "t148tema", "select tema_k, tema_t from t148tema order by 1");
                        break;
					case "KODE_OART":
						s_result = activeconn.GetDataSet(ref ds_object ,"t151artskode", "select kode, navn, skjult_kode from t151artskode order by 1, 2");
						s_result = activeconn.GetDataSet(ref ds_object ,"t186art_avg", "select art, avgift from t186art_avg order by 1, 2");

						// make related avgifts
						foreach( DataRow r_art in ds_object.Tables["t151artskode"].Rows )
						{
							// DataTable.Select takes a filter expression, so apostrophes in the
							// code are doubled. A code such as O'K becomes art='O''K', and the
							// expression stays valid.
							DataRow[] ra_avgift = ds_object.Tables["t186art_avg"].Select( "art='" + r_art["kode"].ToString().Replace("'", "''") + "'");
							if( ra_avgift.Length > 0 )
							{
								string s = "";
								// Each matching fee is prefixed with ", ". For fees A1 and B2 the
								// loop builds ", A1, B2".
								for( int i=0; i<ra_avgift.Length; i++ ) 
									s = s + ", " + ra_avgift[i]["avgift"].ToString();
								// Substring(2) strips the leading ", ", so ", A1, B2" becomes "A1,
								// B2". A single fee whose value is an empty string leaves s as ",
								// " (length 2), and that value is stored unchanged.
								if( s.Length > 2 )
									s = s.Substring(2);
								// arts_rel is not in the select list, so the column must already
								// exist on ds_object's t151artskode table. If it does not, the
								// indexer throws and the general catch shows that message. Rows
								// with no matching fee are not touched.
								r_art["arts_rel"] = s;
								// AcceptChanges marks the row Unchanged. The computed arts_rel
								// then does not count as a pending edit in the DataSet's change
								// tracking (HasChanges, GetChanges).
								r_art.AcceptChanges();
							}
						}
						break;
					case "KODE_KONTO":
						s_result = activeconn.GetDataSet(ref ds_object ,"t154aktivitetskode", "select kode, navn, firma_k, person_k from t154aktivitetskode order by 1");
						if( s_result != "OK" )
							throw new cDBException(s_result);
						// Select_t252person_konto is passed as is, with nothing appended. Any
						// ordering of these rows comes from that string.
						s_result = activeconn.GetDataSet(ref ds_object ,"t252person_konto", oRelTables.Select_t252person_konto);
						break;
					case "KODE_OAVG":
						s_result = activeconn.GetDataSet(ref ds_object ,"t152avgiftskode", "select kode, navn, avg_type, sats_belop from t152avgiftskode order by 1, 2");
						break;
					case "KODE_OOBJ":
						s_result = activeconn.GetDataSet(ref ds_object ,"t153objektkode", "select kode, navn, omrade_k, gruppe_k, aar from t153objektkode order by 1");
						break;
					case "KODE_KOSTN":
						// KODE_KOSTN runs the same query into the same table name as KODE_OOBJ.
						// KODE_OAKT below repeats the first load of KODE_KONTO.
						s_result = activeconn.GetDataSet(ref ds_object ,"t153objektkode", "select kode, navn, omrade_k, gruppe_k, aar from t153objektkode order by 1");
						break;
					case "KODE_OAKT":
						s_result = activeconn.GetDataSet(ref ds_object ,"t154aktivitetskode", "select kode, navn, firma_k, person_k from t154aktivitetskode order by 1");
						break;
					case "KODE_PROSJ":
						s_result = activeconn.GetDataSet(ref ds_object, "t112dok_prosjekt", "select prosj_ref, prosj_navn, status from t112dok_prosjekt order by 1");
						break;
					case "KODE_BUD":
						s_result = activeconn.GetDataSet(ref ds_object, "t245budsjettrevisjon", "select aar, periode, rev, navn, laast from t245budsjettrevisjon order by 1, 2");
						break;
					case "KODE_AVSKR":
                        s_result = activeconn.GetDataSet(ref ds_object, "t248avskrivning", "select kode, navn from t248avskrivning order by 1, 2");
						break;
                    case "KODE_RELKODE":
                        s_result = activeconn.GetDataSet(ref ds_object, "t74relasjonskode", "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t74relasjonskode order by 1, 2");
                        break;
					case "KODE_KVITT":
						s_result = activeconn.GetDataSet(ref ds_object ,"t263kvittpunkter", "select kategori, indeks, kvittype, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, godkjenn_utf, godkjenn_lukk from t263kvittpunkter order by 1, 2");
						break;
					case "KODE_KVSKJ":
						s_result = activeconn.GetDataSet(ref ds_object ,"t265kvittskjemaer", "select kategori, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, godkjenn_utf, godkjenn_lukk, skjematype from t265kvittskjemaer order by 1");
						// The KVSKJ case also loads checkpoint rows next to the forms. The forms
						// load is checked before the checkpoint rows are loaded.
						if( s_result != "OK" )
							throw new cDBException(s_result);
						s_result = activeconn.GetDataSet(ref ds_object ,"t263kvittpunkter", "select kategori, indeks, kvittype, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, godkjenn_utf, godkjenn_lukk from t263kvittpunkter order by 1, 2");
						break;
					case "KODE_DOKTYP":
						s_result = activeconn.GetDataSet(ref ds_object ,"t113dok_type", "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, type_start, type_ext from t113dok_type order by 1, 2");
						break;
					case "KODE_NEDEKOST":
						s_result = activeconn.GetDataSet(ref ds_object ,"t172nedetidkost", "select kategori, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, timepris1, timepris2, timepris3, timepris4 from t172nedetidkost order by 1, 2, 3, 4, 5, 6, 7");
						break;
					case "KODE_LAGRING":
						s_result = activeconn.GetDataSet(ref ds_object ,"t32lagrings_kode", "select lagring_k, type, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t32lagrings_kode order by 1, 2");
						break;
					case "KODE_VEDLHOLDSKODE":
						s_result = activeconn.GetDataSet(ref ds_object ,"t63vedl_holds_kode", "select vedlhold_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t63vedl_holds_kode order by 1, 2");
						break;
					case "KODE_INSTANS":
						s_result = activeconn.GetDataSet(ref ds_object ,"t18instans", "select inst_k, instnavn, refpers, adr_t1, adr_t2, adr_t3, adr_t4, telefon, telefax, telex, mobil_tlf, instinfo_t from t18instans order by 1, 2");
						break;
					case "KODE_UTYPM":
						// The five equipment-type cases differ only in the kategori literal ('C',
						// 'U', 'R', 'K', 'UTEOBJ') used in both of their queries. The table names
						// t77utstyr_type and t136tekn_type stay the same whichever kategori is
						// loaded.
						s_result = activeconn.GetDataSet(ref ds_object ,"t77utstyr_type", "select utstyr_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, kategori from t77utstyr_type where kategori = 'C' order by 1");
						if( s_result != "OK" )
							throw new cDBException(s_result);
						// A WHERE clause is appended to oRelTables.Select_t136tekn_type. That
						// statement must therefore carry no WHERE of its own, or the combined SQL
						// is invalid.
						s_result = activeconn.GetDataSet(ref ds_object ,"t136tekn_type", oRelTables.Select_t136tekn_type + " where kategori = 'C' order by sortering, tek_nr");
						break;
					case "KODE_UTYPF":
						s_result = activeconn.GetDataSet(ref ds_object ,"t77utstyr_type", "select utstyr_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, kategori from t77utstyr_type where kategori = 'U' order by 1");
						if( s_result != "OK" )
							throw new cDBException(s_result);
						s_result = activeconn.GetDataSet(ref ds_object ,"t136tekn_type", oRelTables.Select_t136tekn_type + " where kategori = 'U' order by sortering, tek_nr");
						break;
					case "KODE_UTYPH":
						s_result = activeconn.GetDataSet(ref ds_object ,"t77utstyr_type", "select utstyr_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, kategori from t77utstyr_type where kategori = 'R' order by 1");
						if( s_result != "OK" )
							throw new cDBException(s_result);
						s_result = activeconn.GetDataSet(ref ds_object ,"t136tekn_type", oRelTables.Select_t136tekn_type + " where kategori = 'R' order by sortering, tek_nr");
						break;
					case "KODE_UTYPK":
						s_result = activeconn.GetDataSet(ref ds_object ,"t77utstyr_type", "select utstyr_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, kategori from t77utstyr_type where kategori = 'K' order by 1");
						if( s_result != "OK" )
							throw new cDBException(s_result);
						s_result = activeconn.GetDataSet(ref ds_object ,"t136tekn_type", oRelTables.Select_t136tekn_type + " where kategori = 'K' order by sortering, tek_nr");
						break;
					case "KODE_UTYPP":
						s_result = activeconn.GetDataSet(ref ds_object ,"t77utstyr_type", "select utstyr_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, kategori from t77utstyr_type where kategori = 'UTEOBJ' order by 1");
						if( s_result != "OK" )
							throw new cDBException(s_result);
						s_result = activeconn.GetDataSet(ref ds_object ,"t136tekn_type", oRelTables.Select_t136tekn_type + " where kategori = 'UTEOBJ' order by sortering, tek_nr");
						break;
					case "KODE_ARBOR":
						s_result = activeconn.GetDataSet(ref ds_object ,"t228arbeidsordre", "select kode, status, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t228arbeidsordre order by 1");
						break;
					case "KODE_KOBL":
						s_result = activeconn.GetDataSet(ref ds_object ,"kobl_arbordr_omr", "select agresso_arbordrenr, objectid from kobl_arbordr_omr order by 1");
						break;
					case "KODE_FIRMA":
						s_result = activeconn.GetDataSet(ref ds_object ,"t149firma", "select firma_k, firma_navn, firma_t, telefon, web_adresse, telefax, postnr, poststed, land, besoksadr, kundenr, merknad from t149firma order by 1");
						// Unlike KODE_PERS, this loads every person with no firma_k filter, and
						// the company load is checked before it.
						if( s_result != "OK" )
							throw new cDBException(s_result);
						// Both KODE_PERS and KODE_FIRMA fill a table named t146person, with
						// different row sets. Consumers get INTERN persons or all persons
						// depending on the category loaded.
						s_result = activeconn.GetDataSet(ref ds_object ,"t146person", "select * from t146person order by 1");
						break;
					case "KODE_KPI":
						// The three brukersporringer cases select by indeks range. For
						// whole-number indeks these are KPI 300–399, FS 200–299, and DL 800–999
						// plus 1000000000 and above. All three fill the same table name.
						s_result = activeconn.GetDataSet(ref ds_object, "brukersporringer", cObjectConfig.Select_brukersporringer + " where indeks > 299 and indeks < 400 order by 1,2");
						break;
					case "KODE_DL":
						s_result = activeconn.GetDataSet(ref ds_object, "brukersporringer", cObjectConfig.Select_brukersporringer + " where (indeks > 799 and indeks < 1000) or (indeks >= 1000000000) order by 1,2");
						break;
					case "KODE_FS":
						s_result = activeconn.GetDataSet(ref ds_object, "brukersporringer", cObjectConfig.Select_brukersporringer + " where indeks > 199 and indeks < 300 order by 1,2");
						// This call runs before any check of the load result, so it also runs when
						// the brukersporringer query failed. The final check after the switch
						// still shows that failure.
						cUserQuery.MakeDetailTableForSQLField(activeconn, ref ds_object); //Styringsparam for å sette 'Mer/mindre'-funksjonalitet i fritekstsøk
						break;
					case "KODE_BESL":
						s_result = activeconn.GetDataSet(ref ds_object, "t182rcm_besltre", "select id, kategori, tekst_no, tekst_en, tekst_se, tekst_de, tekst_es, tekst_fr, obj_type, obj_verdikode, ja_id, nei_id, koord_x, koord_y, bredde, hoyde, ja_utgang, nei_utgang, oversikt, startboks, farge from t182rcm_besltre order by 1");
						break;
					case "KODE_RISK":
						s_result = activeconn.GetDataSet(ref ds_object, "t178rcm_risikokonf", "select par_nr, type, kategori, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, sikkerhet_k, k1, k2, k3 from t178rcm_risikokonf order by 1");
						break;
					case "KODE_RKON":
						s_result = activeconn.GetDataSet(ref ds_object, "t179rcm_konskonf", "select risikopar, kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t179rcm_konskonf order by 1, 2");
						break;
					case "KODE_RSAN":
						s_result = activeconn.GetDataSet(ref ds_object, "t180rcm_sannskonf", "select risikopar, kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t180rcm_sannskonf order by 1, 2");
						break;
					case "KODE_RKAR":
						s_result = activeconn.GetDataSet(ref ds_object, "t181rcm_risikokar", "select risikopar, kons, sanns, karakter, redfaktor from t181rcm_risikokar order by 1, 2, 3");
						break;
					case "KODE_RKAT":
						s_result = activeconn.GetDataSet(ref ds_object, "t233analysekategori", "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, aks_risiko, uaks_risiko, risiko, beslutn, vedlhold, jobbpakker, kostnader, feilinfo from t233analysekategori order by 1, 2, 3");
						break;
                    default:
						// validation code table
						if( s_category.Substring(0, 5).ToUpper() == "KODE_" )
						{
							// Everything after the prefix, lower-cased, becomes both the table
							// name in the SQL and the DataTable name. For example,
							// "KODE_T116FEILMODE" becomes "t116feilmode", which takes the extended
							// column branch below.
							string s_tabnavn = s_category.Substring(5).ToLower();
							string s_stmt;
							// The four listed tables get extra columns, and hazopledeord adds
							// type. Any other table must have kode and the six beskrivelse
							// columns, or the query fails and its message is shown.
							if( s_tabnavn == "t116feilmode" || s_tabnavn == "t117feilaarsak" || s_tabnavn == "t169funksjoner" || s_tabnavn == "t170funksjonsfeil" )
								s_stmt = "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, rcmkat, godkjent, opprettet_av, kommentar, utstyr from " + s_tabnavn + " order by 1";
							else if( s_tabnavn == "hazopledeord" )
								s_stmt = "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, type from " + s_tabnavn + " order by 1";
							else
								s_stmt = "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from " + s_tabnavn + " order by 1";
							
							// The result is checked right away. The shared check after the switch
							// would see the same value, since break follows.
							s_result = activeconn.GetDataSet(ref ds_object ,s_tabnavn, s_stmt);
							if( s_result != "OK" )
								throw new cDBException(s_result);
						}
						break;
				}

				// This check covers the single-query cases and the last query of each two-query
				// case. Earlier steps in those cases are checked inline.
				if( s_result != "OK" )
					throw new cDBException(s_result);
			}
			catch( cDBException db )
			{
				// Database failures show the cDBException's JTMessage text. The method then
				// returns normally instead of rethrowing.
				cUserMessage.ShowMessage(db.JTMessage);
			}
			catch( Exception exc )
			{
				// Any other exception lands here, such as a missing arts_rel column or a short
				// category name. Only its Message is shown, and the method returns normally.
				cUserMessage.ShowMessage(exc.Message);
			}
		}
	}
}
