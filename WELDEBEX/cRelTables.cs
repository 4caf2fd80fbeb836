/*
 * Holds the Oracle SQL select texts for a set of related tables. For two of those tables it also
 * builds matching in-memory DataTable layouts, registers delete, insert and update commands on the
 * shared cDBConn, adds new rows and saves edited rows. Each Set_*_Command method registers a
 * statement with positional ? markers on activeconn, then registers its parameters in the order of
 * those markers, so a Save method calls the matching Set method right before it hands a table to
 * the connection. The *_DataSet methods create an empty table whose columns follow the matching
 * select, and the InsertNewRow methods create that table when it is missing before they add a row
 * with defaults. The InsertNewRow and Save methods return "OK" or an error message, while the
 * DataSet and command builders discard any exception.
 */
using System;
using System.Data;
using JTDBConn;
using JTLib;

namespace WELDEBEX
{
    public partial class cRelTables :IDisposable
    {

        /// <summary>
        /// Select for populate table t250dok_revisjon
        /// </summary>
        public const string sel_t250dok_revisjon = @"select dok_objectid, rev,
        dok_filnavn, dok_dato, reg_dato, reg_av,
        doc_id, godkjent_dato, godkjent_av,
        status, kommentar
        from t250dok_revisjon";
   
        /// <summary>
        /// Select for populate table t251dokument_interessent
        /// </summary>
        private const string sel_t251dokument_interessent = @"select objectid, 
        person_k, firma_k from t251dokument_interessent";

        /// <summary>
        /// Select for populate table t150dok_kopi
        /// </summary>
        private const string sel_t150dok_kopi = @"select objectid,
                                            person_k, firma_k from t150dok_kopi";
        /// <summary>
        /// Select for populate table t268dok_tilgang
        /// </summary>
        private const string sel_t268dok_tilgang = @"select objectid, tilgangsnivaa, kode, rettighet from t268dok_tilgang";

        /// <summary>
        /// Select for populate table t153dok_mottaker
        /// </summary>
        private const string sel_t153dok_mottaker = @"select objectid,
                                            person_k, firma_k from t153dok_mottaker";

        /// <summary>
        /// Select for populate table t201dagbok
        /// </summary>
        private const string sel_t201dagbok = @"select prosjekt_k, seq, reg_dato, prognose, framdrift,
                                            reg_av, prosj_info, kategori from t201dagbok";

        /// <summary>
        /// Select for populate table t227person_kurs
        /// </summary>
        public const string sel_t227person_kurs =
                    @"select firma_k,person_k,kurs_k,kategori,kurs_dato from t227person_kurs";

        /// <summary>
        /// Select for populate table t257malepkt_i_kurve
        /// </summary>
        public const string sel_t257malepkt_i_kurve =
                    @"select objectid,kurve_objectid,serienr,serienavn,tilst_objectid,
                    akse,markerkind from t257malepkt_i_kurve";

        /// <summary>
        /// Select for populate table t254skjemaknapper
        /// </summary>
        public const string sel_t254skjemaknapper = 
                    @"select knappnr,tooltiponly,skjemaid,objectid,
					x_pos,y_pos,type,beskrivelse_no,beskrivelse_en,
					beskrivelse_se,beskrivelse_de,
					beskrivelse_es,beskrivelse_fr,hoyde,
					bredde,hendelse,open_kurveid,open_skjemaid
					from t254skjemaknapper";

        /// <summary>
        /// Select for populate table t252person_konto
        /// </summary>
        public const string sel_t252person_konto =
                    @"select firma_k,person_k,konto from t252person_konto";

        /// <summary>
        /// Select for populate table t168rcm_jobb - tabellen er spesialdesignet
        ///  for å dekke analysemetodikkened spesiell for RCM analyse 
        /// </summary>
        public const string sel_t168rcm_jobb_analysis = @"select r.analyse_id as analyse_id, 
                        r.vedltilt_id as vedltilt_id, r.objectid as objectid,
                        a.objid as objid, a.funksjon as funksjon, 
                        a.funkfeil as funkfeil, a.feilmode as feilmode,
                        a.feilaarsak as feilaarsak, v.vedltype as vedltype, 
                        v.interv as interv, v.interv_enh as interv_enh, 
                        v.valgtype as valgtype, v.nedetid as nedetid,
                        v.nedetid_enh as ned_enh, 
                        v.kommentar as kommentar, v.avd as avd, 
                        v.omstendighet as omstendighet
                        from t168rcm_jobb r, rcm_vedltilt v, 
                        t163rcm_analyse a
                        where r.analyse_id = v.analyse_id and 
                        r.vedltilt_id = v.vedltilt_id and
                        r.analyse_id = a.analyse_id";

        /// <summary>
        /// Select for populate table t168rcm_jobb - tabellen er spesialdesignet
        ///  for å dekke analysemetodikkened spesiell for RCM analyse 
        /// </summary>
        public const string sel_t168rcm_jobb_js = 
        @"select distinct r.analyse_id as analyse_id, r.vedltilt_id as vedltilt_id,
                    r.objectid as objectid,
                    j.objid as objid, j.ovskrift as ovskrift,
                    j.styringstype as styringstype, j.forfdato as forfdato,
                    j.s_forfdato as s_forfdato,
                    j.varighet as varighet, j.jobbspes_k as jobbspes_k,
                    j.tidant_forf as tidant_forf, j.hvatid_forf as hvatid_forf,
                    j.nedetid as nedetid, j.ned_enh as ned_enh,
                    j.jobbkat_k as jobbkat_k,
                    j.utf_avd as utf_avd, j.arsak_k as arsak_k,
                    j.omstendig_k1 as omstendighet, j.kategori kategori,
                    null as status_k,
                    null as systemstatus, (select count(*) from t24jobb_historikk where js_objectid = j.objectid) as antall
                    from t168rcm_jobb r, t29jobb_spesifikasjon j
                    where r.objectid = j.objectid";

        /// <summary>
        /// Select for populate table t168rcm_jobb - tabellen er spesialdesignet
        ///  for å dekke analysemetodikkened spesiell for RCM analyse 
        /// </summary>
        public const string sel_t168rcm_jobb_job =
        @"select distinct r.analyse_id as analyse_id, r.vedltilt_id as vedltilt_id, r.objectid as objectid,
                    j.objid as objid, j.navn as ovskrift,
                    null as styringstype, j.plan_dato as forfdato,
                    null s_forfdato,
                    j.varighet as varighet, j.jobbspes_k as jobbspes_k,
                    null as tidant_forf, null as hvatid_forf,
                    j.nedetid as nedetid, j.ned_enh as ned_enh,
                    j.jobbkat_k as jobbkat_k,
                    j.utf_avd as utf_avd, j.arsak_k as arsak_k,
                    j.omstendig_k as omstendighet, j.kategori kategori,
                    status_k as status_k,
                    systemstatus as systemstatus, null as antall
                    from t168rcm_jobb r, t24jobb_historikk j
                    where r.objectid = j.objectid";

        
        /// <summary>
        /// Select for table t247varsel
        /// </summary>
        public const string sel_t247varsel =
	         		@"SELECT rel_object, varsl_nr, navn, tekst, dato_varsel,
                    reg_av, status, type, intervall, 
                    intervall_enh FROM t247varsel  ";

        /// <summary>
        /// Select for t264kvittskjema
        /// </summary>
        public const string sel_t264kvittskjema = 
                @"SELECT skjemaid,kategori,objid,objectid,kvittert_dato,
                kvittert_av,opprettet_dato,opprettet_av,endret_dato,
				endret_av,kommentar, godkjent, godkjent_av, godkjent_dato, ansvarlig,
                historikk
				from t264kvittskjema ";

        /// <summary>
        /// Select for t262kvittskjema_verdi
        /// </summary>
		public const string sel_t262kvittskjema_verdi = 
				@"SELECT skjemaid,indeks,ledetekst_no,ledetekst_en,ledetekst_se,
					ledetekst_de,ledetekst_es,ledetekst_fr,verdi_dato,verdi,reg_dato,
					reg_av,kommentar from t262kvittskjema_verdi";

        /// <summary>
        /// Returns one description column per language suffix next to maletype and verditype, with
        /// no filter, so every measurement type row comes back.
        /// </summary>
        public const string sel_t157maletype = 
				@"SELECT maletype,beskrivelse_no,beskrivelse_en,
					beskrivelse_se,beskrivelse_de,beskrivelse_es,
					beskrivelse_fr,verditype from t157maletype ";

        /// <summary>
        /// There is no ORDER BY clause, so rows come back in whatever order the database gives, and
        /// the rang column is only returned, not used to sort.
        /// </summary>
        public const string sel_t158maletype_verdi =
		 @"select maletype,rang,beskrivelse_no,beskrivelse_en,beskrivelse_se,
			beskrivelse_de,beskrivelse_es,beskrivelse_fr
			from t158maletype_verdi";

        /// <summary>
        /// nedre_verdi, ovre_verdi and def_verdi each come back twice: once as the numeric column
        /// and once under a _string alias holding Oracle's to_char text of the same value, so a
        /// caller can use either form.
        /// </summary>
        public const string sel_t159tilstandsparam =
		   @"select paramnr, kategori, rk1,rk2,rk3,rk4,rk5, beskrivelse_no, beskrivelse_en, 
			beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr,
			benevning, maletype, intervall, tidant_forf, hvatid_forf, flytt_jn,
			nedre_verdi,to_char(nedre_verdi) as nedre_verdi_string,
			ovre_verdi,to_char(ovre_verdi) as ovre_verdi_string, 
			aksjon, jobbspes_k, def_verdi, to_char(def_verdi) as def_verdi_string, 
			aksjon_tekst_format from t159tilstandsparam";
		
		/// <summary>
		/// Henter data fra t260vedlkonsepter
		/// </summary>
        private const string fields_t260vedlkonsepter =@" objectid, paramnr, aksjon_tekst_format,
		begrunnelse_tekst_format, sortering ";
		
		/// <summary>
		/// Henter data fra t160tilstander
		/// </summary>
		private const string fields_t160tilstander =@" objectid,paramnr,uts_objectid,parent_code, 
		extequippath, pro_code, proground_code, probld_code, probldfloor_code,probldzone_code, 
		probldrom_code, proland_code, probldflat_code,
		vsnitt, def_verdi,to_char(def_verdi) as def_verdi_string,
		nedre_verdi,to_char(nedre_verdi) as nedre_verdi_string,
		ovre_verdi,to_char(ovre_verdi) as ovre_verdi_string,
		siste_dato, siste_verdi, to_char(siste_verdi) as siste_verdi_string,
		siste_verdinr, aksjon, aksjon_tekst_format, kode, beskrivelse, ant_vsnitt, plassering,
		hvamal, siste_x, siste_y, siste_z,
		init_x, init_y, init_z, bolttype, bolt_damhoyde, init_date, benevning ";

		/// <summary>
		/// Henter data fra t161tilstander_verdi
		/// </summary>
		public const string sel_t161tilstander_verdi =@"select tilst_objectid, to_char(tilst_objectid) as tilst_objectid_tekst, 
		verdinr, job_objectid,x_verdi,y_verdi,z_verdi, kort_beskrivelse,avlest_dato, avlest_av,
		verdi,to_char(verdi) verdi_string, verdi_tekst, avvik_tekst,
                    nyjobb_objectid, nyfeil_objectid, sortering,
                    aksjon_tekst_format, begrunnelse_tekst_format, vis_arbordr, mobile_id
                    from t161tilstander_verdi";
		
		/// <summary>
		/// Henter data fra t161tilstander_verdi
		/// </summary>
		public const string sel_t161tilstander_verdi_male =@"select tilst_objectid, to_char(tilst_objectid) as tilst_objectid_tekst, 
		verdinr, job_objectid,nvl(x_verdi,0) x_verdi,nvl(y_verdi,0) y_verdi,nvl(z_verdi,0) z_verdi, kort_beskrivelse,avlest_dato, avlest_av,
		nvl(verdi,0) verdi,to_char(nvl(verdi,0))  verdi_string, verdi_tekst, avvik_tekst,
                    nyjobb_objectid, nyfeil_objectid, sortering,
                    aksjon_tekst_format, begrunnelse_tekst_format, vis_arbordr, mobile_id
                    from t161tilstander_verdi";
		
		/// <summary>
		/// Henter data fra t161tilstander_verdi med type måling
		/// </summary>
		public const string sel_t161tilstander_verdi_equip =@"select t.uts_objectid as uts_objectid, t.paramnr as paramnr, tv.tilst_objectid as tilst_objectid, to_char(tv.tilst_objectid) as tilst_objectid_tekst, 
		tv.verdinr as verdinr, tv.job_objectid as job_objectid,
		tv.avlest_dato as avlest_dato, tv.avlest_av as avlest_av,
        	tv.verdi as verdi,to_char(tv.verdi) as verdi_string, tv.verdi_tekst as verdi_tekst, tv.avvik_tekst as avvik_tekst,
            tv.nyjobb_objectid as nyjobb_objectid, 
            tv.x_verdi as x_verdi,tv.y_verdi as y_verdi,tv.z_verdi as z_verdi, tv.kort_beskrivelse, 
            tv.nyfeil_objectid as nyfeil_objectid, tv.sortering as sortering,
            tv.aksjon_tekst_format as aksjon_tekst_format, 
            tv.begrunnelse_tekst_format as begrunnelse_tekst_format, 
            tv.vis_arbordr as vis_arbordr,
            tv.mobile_id as mobile_id, t.beskrivelse as beskrivelse, u.k1 as k1, u.k2 as k2, u.k3 as k3, u.k4 as k4, u.k5 as k5, u.k6 as k6, u.k7 as k7,
            u.k8 as k8, u.k9 as k9, u.k10 as k10
            from t161tilstander_verdi tv, t160tilstander t, utstyr u
            where tv.tilst_objectid = t.objectid and t.uts_objectid = u.objid(+)";
            
        /// <summary>
        /// Henter data fra t246js_tilstander
        /// </summary>
		public const string sel_t246js_tilstander =@"select tilst_objectid, to_char(tilst_objectid) as tilst_objectid_tekst, 
		js_objectid,settpkt,intervall,tidant_forf, hvatid_forf,flytt_jn,nedre_verdi,
		ovre_verdi, aksjon_tekst_format, sortering, styring, vis_arbordr from t246js_tilstander";

        /// <summary>
        /// Henter data fra t246js_tilstander med type måling og info fra t160tilstander
        /// </summary>
		public const string sel_t246js_tilstander_equip =@"select t.uts_objectid as uts_objectid, t.paramnr as paramnr, tv.tilst_objectid as tilst_objectid, to_char(tv.tilst_objectid) as tilst_objectid_tekst, 
        	tv.js_objectid as js_objectid,tv.settpkt as settpkt,
        	tv.intervall as intervall,tv.tidant_forf as tidant_forf, tv.hvatid_forf as hvatid_forf,tv.flytt_jn as flytt_jn,
			tv.nedre_verdi as nedre_verdi,
			tv.ovre_verdi as ovre_verdi, tv.aksjon_tekst_format as aksjon_tekst_format, tv.sortering as sortering, tv.styring as styring,
			tv.vis_arbordr as vis_arbordr, t.beskrivelse as beskrivelse, u.k1 as k1, u.k2 as k2, u.k3 as k3, u.k4 as k4, u.k5 as k5, u.k6 as k6, u.k7 as k7,
            u.k8 as k8, u.k9 as k9, u.k10 as k10 from t246js_tilstander tv, t160tilstander t, utstyr u
            where tv.tilst_objectid = t.objectid and t.uts_objectid = u.objid(+)";


        /// <summary>
        /// Select for populate table t121feiljob
        /// </summary>
        public const string sel_t121feiljob =
        @"select f_objectid, j_objectid from t121feiljob";

        /// <summary>
        /// Select for populate table t231jobb_rel
        /// </summary>
        public const string sel_t231jobb_rel =
        @"select a_objectid, b_objectid, reltype from t231jobb_rel";

        /// <summary>
        /// Select for populate table t237nedetid_aggregat
        /// </summary>
        public const string sel_t237nedetid_aggregat =
        @"select job_objectid, def_objectid, uts_objid, tid_inn, tid_ut, reg_dato, reg_av
				from t237nedetid_aggregat";

        /// <summary>
        /// Select for populate table t238sja_jobb
        /// </summary>
        public const string sel_t238sja_jobb =
        @"select objectid,sja_nr,sjapkt_nr,svar,risiko,tiltak
				from t238sja_jobb";

        /// <summary>
        /// Select for populate table t73rel_jobbspes
        /// </summary>
        public const string sel_t73rel_jobbspes =
        @"select objectid_a,objectid_b,rel_k from t73rel_jobbspes";

        /// <summary>
        /// Select for populate table t137uts_tekn
        /// </summary>
        public const string sel_t137uts_tekn =
        @"select objid, tek_nr, tekn_verdi, sortering, gruppering, dok_link from t137uts_tekn";

        /// <summary>
        /// Returns the same six column names as sel_t137uts_tekn (objid, tek_nr, tekn_verdi,
        /// sortering, gruppering, dok_link) but reads them from t270jobb_det, so both results share
        /// one row shape.
        /// </summary>
        public const string sel_t270jobb_det =
        @"select objid, tek_nr, tekn_verdi, sortering, gruppering, dok_link from t270jobb_det";

        /// <summary>
        /// Select for populate table t234resdel_tekn
        /// </summary>
        public const string sel_t234resdel_tekn =
        @"select resdel_k, tek_nr, tekn_verdi, sortering, gruppering, dok_link from t234resdel_tekn";

        /// <summary>
        /// Select for populate table t136tekn_type
        /// </summary>
        public const string sel_t136tekn_type =
        @"select utstyr_k, kategori, tek_nr, enhet, ledetekst_no, 
		ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, 
		ledetekst_fr, laast, obligatorisk, sortering, gruppering, gruppetype, 
		felttype, lov_type, lov_sql, validatetype, validatesql from t136tekn_type";

        /// <summary>
        /// Select for populate table t122bruk_o
        /// </summary>
        public const string sel_t122bruk_o =
        @"select brukerid, omrade_k, rettighet, nivaa, kategori, objid from t122bruk_o";

        /// <summary>
        /// Select for populate table t122bruk_a
        /// </summary>
        public const string sel_t122bruk_a =
        @"select brukerid,jobbkat_k from t122bruk_a";

        /// <summary>
        /// Select for populate table t122bruk_r
        /// </summary>
        public const string sel_t122bruk_r =
        @"select brukerid,omrade_k,rettighet, kategori, nivaa from t122bruk_r";

        /// <summary>
        /// Two-column relation with no where clause, so every objid/rel_objid pair in the table is
        /// returned.
        /// </summary>
        public const string sel_objrelasjoner =
                    @"select objid, rel_objid from objrelasjoner";

        /// <summary>
        /// Each object pair comes back with its rev, reltype and dyn_knytning, unfiltered.
        /// </summary>
        public const string sel_objekt_rel =
					@"select objectid1, objectid2, rev, reltype, dyn_knytning from objekt_rel";

        /// <summary>
        /// Select for populate table t85budsjett
        /// </summary>
        public const string sel_t85budsjett =
        @"select objid,aar,periode,rev,indeks,konto,kostnadssted,firma_k,person_k,bsum,valuta,
				forbrukt,merknad,prosj_ref from t85budsjett";

		/// <summary>
        /// Select for populate table t204prosj_budsjett
        /// </summary>
		private string sel_t204prosj_budsjett =
		  @"select prosjekt_k, indeks, aar, periode, rev, maaned, konto, kostnadssted,
				firma_k, person_k, bsum from t204prosj_budsjett";

        /// <summary>
        /// Select for populate table t15erstatnings_del
        /// </summary>
        public const string sel_t15erstatnings_del =
        @"select objid,resdel_k,antall from t15erstatnings_del";
        /// <summary>
        /// Select for populate table t135ressurser
        /// </summary>
        public const string sel_t135ressurser =
        @"select ressnr,objectid,restype,kode,dato,antall,timer,antall_est,timer_est,lager,pris,
                merknad,reg_av,reg_dato,arsak_k,valuta_k,basval_pris,res_id,res_dato,reservert,
                fra_dato,til_dato,konto,kostnadssted,oko_aar,oko_periode,oko_dato1,
                oko_dato2,rel_bestref_k,rel_bestindeks,firma_k,person_k,bilagsnummer, status, rekvisisjon,
				timestamp
                from t135ressurser";

        /// <summary>
        /// Select for populate table t186ant_js_ressurser
        /// </summary>
        public const string sel_t186ant_js_ressurser =
        @"select resnr,restype,antall,kode,timer,lager,pris,valuta_k,merknad,
                oko_aar,oko_periode,oko_dato1,oko_dato2,objectid,
                konto,kostnadssted,firma_k,person_k,timestamp
                from t186ant_js_ressurser";

        /// <summary>
        /// Select for populate table t114dok_utstyr
        /// </summary>
        public const string sel_t114dok_utstyr =
        @"select objid, dok_ref, rev, dyn_knytning from t114dok_utstyr";

		/// <summary>
		/// Adds a computed uts_kode column that joins the text from jobt_dbpk.finnutstyrkode(objid)
		/// with the objid in braces; if the function returned "P-100" for objid 42, uts_kode would
		/// be "P-100 {42}".
		/// </summary>
		public const string sel_t114dok_utstyr_dok = @"select objid, dok_ref, rev, dyn_knytning, jobt_dbpk.finnutstyrkode(objid) || ' {' || objid || '}' as uts_kode from 
			t114dok_utstyr";

        /// <summary>
        /// Select for populate table t244individ_historikk
        /// </summary>
        public const string sel_t244individ_historikk =
        @"select objectid, dato, fra_funksjon_objectid, til_funksjon_objectid,
                fra_reslager_k, til_reslager_k from t244individ_historikk";

        /// <summary>
        /// Select for populate table t117dok_plassering
        /// </summary>
        public const string sel_t117dok_plassering = @"select dok_ref, rev, ansvarlig,
				    antall,arkiv_k,lokalisering from t117dok_plassering";

        /// <summary>
        /// Select for populate table t275aos_endringsbehov
        /// </summary>
        public const string sel_t275aos_endringsbehov = 
				@"select objectid, js_objectid,merknad,
				reg_dato,reg_av,ansvarlig,status_k,timestamp, endret_dato, endret_av from t275aos_endringsbehov";

        /// <summary>
        /// Select for populate table t132dok_jobb
        /// </summary>
        public const string sel_t132dok_jobb = 
				@"select objectid, dok_ref, rev, dyn_knytning, skriv_ut
				from t132dok_jobb";

        /// <summary>
        /// Select for populate table t156konteringselement
        /// </summary>
        public const string sel_t156konteringselement =
                    @"select objectid, seq_nr, person_k_ga_til, firma_k_ga_til, belop,netto_belop,
                aktivitets_kode, arts_kode, avgifts_kode, objekt_kode,
                firma_k, person_k, jobt_objectid,
				arsak_k,prosj_ref,tekst,bestref_k,bestref_k_indeks,oko_aar,oko_periode,oko_dato1,
				oko_dato2,fakt_kosttype,jobt_dbpk.finnutstyrkode(jobt_objectid) || ' {' || jobt_objectid || '}' as jobt_kode
                from t156konteringselement";

        /// <summary>
        /// Select for populate table t183bilag_kopi
        /// </summary>
        private const string sel_t183bilag_kopi = @"select objectid,
                                            person_k, firma_k from t183bilag_kopi";

        /// <summary>
        /// Select for populate table t45reserve_del
        /// </summary>
        private const string sel_t45reserve_del = @"select resdel_k,
							navn,status,statusdato,lev_k,kritikalitet,kategori,lang_beskrivelse,
							altlev,utstyr_k,fabrikat,type_bet,serienr,enhet,
							pris,valuta_k,prisdato,levtid,alt_k,
							sertifikat,vdlhold_k,tegnnr,vekt,
							fabrikat_nr,modell_nr,lager_k,inst_k,tek_data,elnummer1,
							elnummer2,elnummer3,merknad,pos_nr,holdbarhet,image_id,
                            opprettet_av, opprettet_dato, endret_av, endret_dato,timestamp from t45reserve_del";

        /// <summary>
        /// Select for populate table t142mottak
        /// </summary>
        private const string fields_t142mottak =
					@"melding_id, overskrift, dato, bruker, 
					bruker_txt, bruker_resp, status, statusdato, forkastet, forkast_id, 
					arbord_txt,objectid, plassering, avventes, endret_id, kilde, type, 
					prioritet, viktig, vis_web, kategori, arsak, disiplin, avd, 
					fra_person, fra_tlf, fra_epost, opprettet_av, opprettet_dato, 
					endret_av, endret_dato";

        /// <summary>
        /// Select for populate table t45reserve_del_pa_lager
        /// </summary>
        private const string sel_t45reserve_del_pa_lager = @"select
			resdel_k, reslager_k, min_jn, nuant, sjekkdato,
			maxant, minant, utdato, utant,
			aktivert, ukurant,  siste_innkjop,st_pa_lager, 
			st_siste_sjekk, merkelapp_t, reol, seksjon, hylle,
			skuff, fifo_pris, fifo_valuta, fifo_bestref_k, fifo_bestref_indeks, fifo_rest, 
			pris, kategori, status, lang_beskrivelse, enhet, opprettet_av, opprettet_dato, endret_av, endret_dato
			from t45reserve_del_pa_lager";

        /// <summary>
        /// Select for populate table t90lager
        /// </summary>
        private const string sel_t90lager = @"select
		    reslager_k,
		    navn,
		    objid,
		    lev_ref_pers,
		    lev_adr_t1,
		    lev_adr_t2,
		    lev_adr_t3,
		    lev_adr_t4,
		    lev_tlf,
		    lev_fax,
		    lev_epost,
		    fak_ref_pers,
		    fak_adr_t1,
		    fak_adr_t2,
		    fak_adr_t3,
		    fak_adr_t4,
		    fak_tlf,
		    fak_fax,
		    fak_epost
		    ,timestamp from t90lager";

        /// <summary>
        /// Select for populate table t51spesial_verktoy
        /// </summary>
        private const string fields_t51spesial_verktoy = "select sverk_k,navn,"
			+ "reslager_k,pris, lev_k, valuta_k, retdato,utldato,alt_k,lager_k,"
			+ "anvend_t, merkelapp_t, vedlhold_k, vekt, sertref_t, inst_k, utstyr_k, "
			+ "utlomr_k, utl_pers, lan_id, lan_dato, fabrikat, fabrikat_nr, serienr, "
			+ "modell_nr, type_bet, image_id, reol, seksjon, hylle, "
			+ "skuff, tek_data, tegning_nr, innkjopt, aktivert, altlev, status, "
            + "statusdato, lan_objid, ext_utlan,opprettet_av,opprettet_dato, endret_av, endret_dato, eier ";

        /// <summary>
        /// Select for populate table t09bestilling
        /// </summary>
        private const string fields_t09bestilling =
        @"bestref_k,reslager_k,bestdato,best_id,lev_k,rel_best,
                levdato,bestinfo_t,status,statusdato,
                konto,kostnadssted,kost_ansvarlig,kost_ansvarlig_firma,
                prosj_ref,rel_objectid,anmodet_av,anmodet_dato,leder_sign,
                leder_sign_av,leder_sign_dato,referansekode,behovsproves,
                onsket_lev_dato,budsjettert,varekjop,tjenester,inventarprotokoll,
                midler_tilgj,ekstra_midler_godkjent,ekstra_midler_godkjent_av,
                ekstra_midler_godkjent_dato,anmodn_godkjent,anmodn_godkjent_av,
                anmodn_godkjent_dato,anmodn_avvist,anmodn_avvist_av,anmodn_avvist_dato,
                rel_avtale,bestilling_godkjent,bestilling_godkjent_av,
                bestilling_godkjent_dato,anbudstype,behovsmelding_ref,
                opprettet_av,opprettet_dato,kategori,historikk,timestamp ";

        /// <summary>
        /// Select for populate table t10bestillings_linje
        /// </summary>
        private const string sel_t10bestillings_linje =
        @"select bestref_k,indeks,reslager_k,bestdato,resdel_k,beskrivelse,antall,levdato,
                    levant,returant,pris,valuta_k,uttatt_lager,uttatt_lager_dato,rest,
                    konto,kostnadssted,person_k,firma_k,prosj_ref,
                    rel_objectid, antatt_pris, enh,
                    rel_bestref_k, rel_indeks,
                    status,laget_fra, mottatt_lager_ant, mottatt_lager_av, mottatt_lager_dato,
                    mottatt_lager_nyant ,oko_aar,oko_periode,oko_dato1,
                    oko_dato2,koststatus
                    from t10bestillings_linje";

        /// <summary>
        /// Select for populate table t10bestilling_supp
        /// </summary>
        private const string sel_t10bestilling_supp =
        @"select bestref_k,lev_k,status,statusdato
				from t10bestilling_supp";

        /// <summary>
        /// Select for populate table t219person_timer
        /// </summary>
         public const string sel_t219person_timer = @"select 'HOUR' as fratype, resid, firma_k, person_k, startdate, enddate, 
                remdate, allday, status, cost_type, objectid, 0 as teller, 0 as objid, subject, description,
                private, reg_av, reg_dato, timer_est, timer, type, statusid,
                labelid, resourceid, resourceids, recurrenceinfo, reminderinfo, outlookentryid
                from t219person_timer";

         /// <summary>
         /// Uses the same column list as sel_t219person_timer, but here fratype, teller and objid
         /// are read from personkalender itself instead of being the literals 'HOUR', 0 and 0, so
         /// results from both selects have the same shape.
         /// </summary>
         public const string sel_personkalender = @"select fratype, resid, firma_k, person_k, startdate, enddate, 
                remdate, allday, status, cost_type, objectid, teller, objid, subject, description,
                private, reg_av, reg_dato, timer_est, timer, type, statusid,
                labelid, resourceid, resourceids, recurrenceinfo, reminderinfo, outlookentryid
                from personkalender";

         /// <summary>
         /// Same column list and order as sel_personkalender, read from avdkalender, so the rows
         /// can go into a table with the same layout.
         /// </summary>
         public const string sel_avdkalender = @"select fratype, resid, firma_k, person_k, startdate, enddate, 
                remdate, allday, status, cost_type, objectid, teller, objid, subject, description,
                private, reg_av, reg_dato, timer_est, timer, type, statusid,
                labelid, resourceid, resourceids, recurrenceinfo, reminderinfo, outlookentryid
                from avdkalender";

        /// <summary>
        /// Select for populate table objekt_rel_tekst
        /// </summary>
        public const string sel_objekt_rel_tekst = @"select kode_1,kode_2,reltype,dyn_knytning
				from objekt_rel_tekst";

        /// <summary>
        /// Three columns from rel_rcm_objekt with no filter; every analysis/object link is
        /// returned.
        /// </summary>
        public const string sel_rel_rcm_objekt = @"select analyse_id,objectid,obj_kategori from rel_rcm_objekt";

		/// <summary>
		/// Reads and writes the bDelFromEquip flag directly, with no checks or side effects.
		/// </summary>
		public bool DeleteDPFromEquipment
		{
			get{
				return bDelFromEquip;
			}
			set{
				bDelFromEquip = value;
			}
		}

		/// <summary>
		/// Starts as false on every new instance until DeleteDPFromEquipment is set.
		/// </summary>
		private bool bDelFromEquip = false;

        /// <summary>
        /// Set in the constructor and used by every Set_* command builder and Save_* method to
        /// register and run its statements, so all of them act on this one connection.
        /// </summary>
        private cDBConn activeconn;
        /// <summary>
        /// Backs ParentCategory; stays null until the property is set.
        /// </summary>
        private string s_parentcategory;

        public string ParentCategory
        {
            get { return s_parentcategory; }
            set { s_parentcategory = value; }
        }

        /// <summary>
        /// Stores the connection as given, with no null check; with a null connection the command
        /// builders throw and their catch blocks discard the error, while the Save methods return
        /// the exception message.
        /// </summary>
        public cRelTables(cDBConn conn)
        {
            activeconn = conn;
        }



		#region t250dok_revisjon

		/// <summary>
		/// Exposes the select text held in sel_t250dok_revisjon, the same string the public
		/// constant holds.
		/// </summary>
		public string Select_t250dok_revisjon
		{
			get{return sel_t250dok_revisjon;}
		}

        /// <summary>
        /// Builds an empty table named t250dok_revisjon with eleven columns whose names and order
        /// match sel_t250dok_revisjon, typed as int, string or DateTime. If the dataset already
        /// holds a table of that name, Tables.Add throws DuplicateNameException, the empty catch
        /// discards it, and the existing table stays unchanged.
        /// </summary>
        public void t250dok_revisjon_DataSet(ref System.Data.DataSet ds_object)
        {
            try
            {
				DataTable dtbl = new DataTable("t250dok_revisjon");

				// dok_objectid and rev are typed int, so string values assigned to them later are
				// converted to numbers when the row is filled.
				dtbl.Columns.Add(new DataColumn("dok_objectid",typeof(int)));
				dtbl.Columns.Add(new DataColumn("rev",typeof(int)));
				dtbl.Columns.Add(new DataColumn("dok_filnavn",typeof(string)));
				// Date columns default to allowing DBNull, so rows can be added without a dok_dato
				// or an approval date.
				dtbl.Columns.Add(new DataColumn("dok_dato",typeof(DateTime)));
				dtbl.Columns.Add(new DataColumn("reg_dato",typeof(DateTime)));
				dtbl.Columns.Add(new DataColumn("reg_av",typeof(string)));
				dtbl.Columns.Add(new DataColumn("doc_id",typeof(int)));
				dtbl.Columns.Add(new DataColumn("godkjent_dato",typeof(DateTime)));
				dtbl.Columns.Add(new DataColumn("godkjent_av",typeof(string)));
				dtbl.Columns.Add(new DataColumn("status",typeof(string)));
				dtbl.Columns.Add(new DataColumn("kommentar",typeof(string)));
				
				// The table is added to the dataset only after all columns exist, so a failure
				// while adding columns leaves the dataset unchanged.
				ds_object.Tables.Add(dtbl);

            }
            catch (Exception)
            {
            }
			
        }
		/// <summary>
		/// Deletes by the pair dok_objectid and rev, so one document can have many revisions and
		/// each is removed on its own.
		/// </summary>
		public void Set_t250dok_revisjon_DeleteCommand() 
		{
			try
			{
				// Uses positional ? markers: the first parameter registered below fills the first
				// marker, the second fills the second.
				string sel = "Delete from t250dok_revisjon where dok_objectid = ? and rev = ? ";
				activeconn.NewDeleteCommand(sel);
				// Both key parameters are registered through NewParameterOld, the same call the
				// update command uses for its WHERE keys.
				activeconn.NewParameterOld("Delete","dok_objectid","int",0);
				activeconn.NewParameterOld("Delete","rev","int",0);
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Registers an insert for all eleven columns of the DataSet layout; the eleven parameters
		/// follow the order of the column list and markers, so adding a column means adding it in
		/// the statement and here at the same position.
		/// </summary>
		public void Set_t250dok_revisjon_InsertCommand() 
		{
			try
			{
				// The column order here matches the order of the NewParameter calls below, one for
				// each marker.
				string sel = "Insert into t250dok_revisjon (dok_objectid, rev, dok_filnavn, dok_dato, reg_dato, reg_av, doc_id, godkjent_dato, godkjent_av, status, kommentar) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand(sel);
				activeconn.NewParameter("Insert","dok_objectid","int",0);
				activeconn.NewParameter("Insert","rev","int",0);
				activeconn.NewParameter("Insert","dok_filnavn","varchar2",2000);
				activeconn.NewParameter("Insert","dok_dato","date",70);
				activeconn.NewParameter("Insert","reg_dato","date",70);
				activeconn.NewParameter("Insert","reg_av","varchar2",10);
				activeconn.NewParameter("Insert","doc_id","int",0);
				activeconn.NewParameter("Insert","godkjent_dato","date",70);
				activeconn.NewParameter("Insert","godkjent_av","varchar2",10);
				activeconn.NewParameter("Insert","status","varchar2",1);
				activeconn.NewParameter("Insert","kommentar","varchar2",2000);
				
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// The statement has thirteen markers: eleven in the SET list, then dok_objectid and rev
		/// again in the WHERE clause, so the parameter list below is thirteen long in that same
		/// order.
		/// </summary>
		public void Set_t250dok_revisjon_UpdateCommand() 
		{
			try
			{
				string sel = "Update t250dok_revisjon set dok_objectid = ?, rev = ?, dok_filnavn = ?, dok_dato = ?, reg_dato = ?, reg_av = ?, doc_id = ?, godkjent_dato = ?, godkjent_av = ?, status = ?, kommentar = ? where dok_objectid = ? and rev = ?";
				activeconn.NewUpdateCommand(sel);
				// The key columns are registered through NewParameterNew for the SET list, while
				// the other nine columns use NewParameter.
				activeconn.NewParameterNew("Update","dok_objectid","int",0);
				activeconn.NewParameterNew("Update","rev","int",0);
				activeconn.NewParameter("Update","dok_filnavn","varchar2",2000);
				activeconn.NewParameter("Update","dok_dato","date",70);
				activeconn.NewParameter("Update","reg_dato","date",70);
				activeconn.NewParameter("Update","reg_av","varchar2",10);
				activeconn.NewParameter("Update","doc_id","int",0);
				activeconn.NewParameter("Update","godkjent_dato","date",70);
				activeconn.NewParameter("Update","godkjent_av","varchar2",10);
				activeconn.NewParameter("Update","status","varchar2",1);
				activeconn.NewParameter("Update","kommentar","varchar2",2000);
				// The key columns appear a second time through NewParameterOld to fill the two
				// WHERE markers that locate the row being updated.
				activeconn.NewParameterOld("Update","dok_objectid","int",0);
				activeconn.NewParameterOld("Update","rev","int",0);
			}
			catch(Exception)
			{
			}
		}

        /// <summary>
        /// Adds one revision row to the dataset without writing it to the database. It creates the
        /// table if missing, gets a revision number when s_rev is empty, fills key, file name, doc
        /// id, registration date and user, and returns "OK" or the error text. The conn argument is
        /// used only for the revision number lookup; activeconn is not involved here.
        /// </summary>
        public string InsertNewRow_t250dok_revisjon(cDBConn conn, ref DataSet ds_obj, string s_docObjectid, string s_dokfilnavn, string s_rev, string s_docid)
        {
            string s_msg = "OK";

            try
            {

                // The DataTableCollection string indexer returns null when no table has that name,
                // which is the signal to build the layout first.
                if (ds_obj.Tables["t250dok_revisjon"] == null)
                {
                    t250dok_revisjon_DataSet(ref ds_obj);
                }

                // Only an empty string triggers the lookup; a null s_rev skips it and goes on to
                // the row assignment as it is.
                if (s_rev == "")
                {
                    // GetNewRevisionNumber fills s_rev through its ref parameter and returns "OK"
                    // on success; any other result is thrown so that it becomes the method's
                    // return value.
                    s_msg = cCommonSQL.GetNewRevisionNumber(conn, s_docObjectid, ref s_rev);
                    if (s_msg != "OK")
                    {
                        throw new Exception(s_msg);
                    }
                }

                // NewRow gives a detached row whose columns start as DBNull; only the columns set
                // below get values.
                DataRow dr = ds_obj.Tables["t250dok_revisjon"].NewRow();

                // The string is converted to the int column on assignment: "1234" becomes 1234,
                // while text that cannot be parsed throws, and that message is returned.
                dr["dok_objectid"] = s_docObjectid;
                dr["rev"] = s_rev;
                dr["dok_filnavn"] = s_dokfilnavn;
                dr["doc_id"] = s_docid;
                // DateTime.Today has a zero time part, so reg_dato records only the date.
                dr["reg_dato"] = DateTime.Today;
                dr["reg_av"] = cStartData.JTUser;
                // Every new revision row gets the fixed status "K"; dok_dato, godkjent_dato,
                // godkjent_av and kommentar stay DBNull.
                dr["status"] = "K";
                // Adding the row marks it as Added, so a later insert pass on this table will pick
                // it up.
                ds_obj.Tables["t250dok_revisjon"].Rows.Add(dr);

            }
            catch (cDBException e)
            {
                // Errors of type cDBException report their JTMessage text.
                s_msg = e.JTMessage;
            }
            catch (Exception e)
            {
                // Any other exception, including conversion failures from the assignments above,
                // reports its Message.
                s_msg = e.Message;
            }
            return s_msg;
        }



		#endregion

        #region t251dokument_interessent

        /// <summary>
        /// Exposes the private select for t251dokument_interessent to callers outside the class.
        /// </summary>
        public string Select_t251dokument_interessent
        {
            get { return sel_t251dokument_interessent; }
        }

        /// <summary>
        /// Deletes by all three columns together, so a row is found only when objectid, person_k
        /// and firma_k all match. The three parameters go through NewParameter in marker order.
        /// </summary>
        public void Set_t251dokument_interessent_DeleteCommand()
        {
            try
            {
                string sel = "Delete from t251dokument_interessent where objectid = ? and person_k = ? and firma_k = ?";
                activeconn.NewDeleteCommand(sel);
                activeconn.NewParameter("Delete", "objectid", "int", 0);
                activeconn.NewParameter("Delete", "person_k", "varchar2", 10);
                activeconn.NewParameter("Delete", "firma_k", "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Three markers and three parameters in the same order as the column list.
        /// </summary>
        public void Set_t251dokument_interessent_InsertCommand()
        {
            try
            {
                string sel = "insert into t251dokument_interessent (objectid, person_k, firma_k) values (?, ?, ?)";
                activeconn.NewInsertCommand(sel);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "person_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Every column is part of the key, so the SET list and the WHERE clause both name all
        /// three. That gives six parameters: three through NewParameterNew for the new values, then
        /// three through NewParameterOld to locate the row.
        /// </summary>
        public void Set_t251dokument_interessent_UpdateCommand()
        {
            try
            {
                string sel = "Update t251dokument_interessent set objectid = ?, person_k = ?, firma_k = ? where objectid = ? and person_k = ? and firma_k = ?";
                activeconn.NewUpdateCommand(sel);
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameterNew("Update", "person_k", "varchar2", 10);
                activeconn.NewParameterNew("Update", "firma_k", "varchar2", 30);
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
                activeconn.NewParameterOld("Update", "person_k", "varchar2", 10);
                activeconn.NewParameterOld("Update", "firma_k", "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the empty t251dokument_interessent table with three string columns, including
        /// objectid, though the commands declare objectid as int. A second call on the same dataset
        /// throws on Tables.Add, and the catch discards the error.
        /// </summary>
        public void t251dokument_interessent_DataSet(ref System.Data.DataSet ds_object)
        {
            try
            {
				DataTable dtbl = new DataTable("t251dokument_interessent");	
				dtbl.Columns.Add(new DataColumn("objectid",System.Type.GetType("System.String")));
				dtbl.Columns.Add(new DataColumn("person_k",System.Type.GetType("System.String")));
				dtbl.Columns.Add(new DataColumn("firma_k",System.Type.GetType("System.String")));				
				ds_object.Tables.Add(dtbl);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds one row carrying only objectid; person_k and firma_k stay DBNull until the caller
        /// fills them. The table is created first when the dataset lacks it, and the method returns
        /// "OK" or the error text.
        /// </summary>
        internal string InsertNewRow_t251dokument_interessent(ref DataSet ds, string s_obj)
        {
            string s_msg = "OK";
            try
            {

                // A missing table is built on demand, so the dataset does not need to be prepared
                // by the caller.
                if (ds.Tables["t251dokument_interessent"] == null)
                {
                    t251dokument_interessent_DataSet(ref ds);
                }

                DataRow dr = ds.Tables["t251dokument_interessent"].NewRow();
                dr["objectid"] = s_obj;

                ds.Tables["t251dokument_interessent"].Rows.Add(dr);

            }
            catch (cDBException e)
            {
                s_msg = e.JTMessage;
            }
            catch (Exception e)
            {
                s_msg = e.Message;
            }
            return s_msg;
        }

        /// <summary>
        /// Removes the table's deleted rows through activeconn. When the dataset has no
        /// t251dokument_interessent table, nothing runs and "OK" is returned; otherwise the result
        /// of DeleteFromTable is returned, or the exception text if one is thrown.
        /// </summary>
        internal string Save_t251dokument_interessent_delete(ref DataSet ds)
        {
            string bll_ok = "OK";
            try
            {
                DataTable dtbl = ds.Tables["t251dokument_interessent"];
                if (dtbl != null)
                {
                    // The delete command must be registered on the shared connection right before
                    // DeleteFromTable, because the command set up by this call is the one that the
                    // following call has available.
                    Set_t251dokument_interessent_DeleteCommand();
                    bll_ok = activeconn.DeleteFromTable(ref dtbl);
                }
            }
            catch (cDBException e)
            {
                bll_ok = e.JTMessage;
            }
            catch (System.Exception e)
            {
                bll_ok = e.Message;
            }
            finally
            {
            }
            return bll_ok;
        }

        /// <summary>
        /// Writes the table's modified rows through activeconn after closing edits on them. A
        /// missing table returns "OK" without touching the database.
        /// </summary>
        internal string Save_t251dokument_interessent_update(ref DataSet ds)
        {
            string bll_ok = "OK";
            try
            {
                DataTable dtbl = ds.Tables["t251dokument_interessent"];
                if (dtbl != null)
                {
                    DataRow dr;
                    int i;
                    // Walks every row by index, including rows in other states, but acts only on
                    // those marked Modified.
                    for (i = 0; i < dtbl.Rows.Count; i++)
                    {
                        dr = dtbl.Rows[i];
                        // Only Modified rows get EndEdit, which closes any edit still open on them
                        // before the update runs.
                        if (dr.RowState == System.Data.DataRowState.Modified)
                        {
                            dr.EndEdit();
                        }
                    }
                    // Registers the six-parameter update on the shared connection immediately
                    // before UpdateTable uses it.
                    Set_t251dokument_interessent_UpdateCommand();
                    bll_ok = activeconn.UpdateTable(ref dtbl);
                    // A non-"OK" result from UpdateTable is rethrown as cDBException, so it leaves
                    // through the same catch as errors raised inside the connection and is
                    // returned from its JTMessage.
                    if (bll_ok != "OK")
                    {
                        throw new cDBException(bll_ok);
                    }
                }
            }
            catch (cDBException e)
            {
                // Connection-level errors are returned through JTMessage; the empty finally block
                // below adds no cleanup.
                bll_ok = e.JTMessage;
            }
            catch (System.Exception e)
            {
                bll_ok = e.Message;
            }
            finally
            {
            }

            // Returns "OK" when the table is missing or the update succeeded, otherwise the error
            // text.
            return bll_ok;


        }
        #endregion

    }
}
