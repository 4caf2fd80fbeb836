/*
 * Holds the SQL text for a group of relation and document tables, builds matching in-memory
 * DataTables, and writes edited rows back through one shared DatabaseHandler. Each Set_..._Command
 * method loads a positional delete, insert or update statement and its parameters into the handler
 * stored in activeconn. Each Save_ method calls its matching Set_ method first and then passes the
 * named DataTable to the handler, so the command is always set right before the table call that
 * uses it. InsertNewRow_ methods create their DataTable on demand through the ..._DataSet builders
 * and add one row with its key filled. Methods that return a string report "OK" or an error
 * message instead of throwing.
 */
namespace FDVSQL
{
    using CommonLibraries.DatabaseManager;
    using FDVLib;
    using System;
    using System.Data;

    public partial class cRelTables : IDisposable
    {
        /// <summary>
        /// Handler given to the constructor. Every Set_ and Save_ method works through this one
        /// instance. InsertNewRow_t250dok_revisjon is the exception: it takes its own conn argument
        /// and uses it only for the revision-number lookup.
        /// </summary>
        private DatabaseHandler activeconn;
        /// <summary>
        /// Backing field for DeleteDPFromEquipment; false until set.
        /// </summary>
        private bool bDelFromEquip;
        /// <summary>
        /// Backing field for ParentCategory; null until set.
        /// </summary>
        private string s_parentcategory;
        /// <summary>
        /// Unlike the neighbouring queries, this one is an instance field and not a const, so each
        /// object can reassign it.
        /// </summary>
        private string sel_t204prosj_budsjett = "select prosjekt_k, indeks, aar, periode, rev, maaned, konto, kostnadssted, firma_k, person_k, bsum from t204prosj_budsjett";
        /// <summary>
        /// Lists the columns in the same order as the table built by t250dok_revisjon_DataSet and
        /// the column list of the insert command.
        /// </summary>
        public const string sel_t250dok_revisjon = "select dok_objectid, rev, dok_filnavn, dok_dato, reg_dato, reg_av, doc_id, godkjent_dato, godkjent_av, status, kommentar from t250dok_revisjon";
        /// <summary>
        /// Uses the same three columns as t150dok_kopi, t183bilag_kopi and
        /// t251dokument_interessent: objectid, person_k and firma_k.
        /// </summary>
        private const string sel_t153dok_mottaker = "select objectid, person_k, firma_k from t153dok_mottaker";
        public const string sel_t227person_kurs = "select firma_k, person_k, kurs_k, kategori, kurs_dato from t227person_kurs";
        private const string sel_t251dokument_interessent = "select objectid, person_k, firma_k from t251dokument_interessent";
        /// <summary>
        /// Lists the same four columns, in the same order, as the insert command built by
        /// Set_t268dok_tilgang_InsertCommand.
        /// </summary>
        private const string sel_t268dok_tilgang = "select objectid, tilgangsnivaa, kode, rettighet from t268dok_tilgang";
        /// <summary>
        /// Only a column list. The leading and trailing spaces let it be spliced between other SQL
        /// words without running into them.
        /// </summary>
        private const string fields_t260vedlkonsepter = " objectid, paramnr, aksjon_tekst_format, begrunnelse_tekst_format, sortering ";
        /// <summary>
        /// Begins with select but stops after the column list with a trailing space and no from
        /// clause, so a from clause must be appended before the text can run.
        /// </summary>
        private const string fields_t51spesial_verktoy = "select sverk_k, navn, reslager_k, pris, lev_k, valuta_k, retdato, utldato, alt_k, lager_k, anvend_t, merkelapp_t, vedlhold_k, vekt, sertref_t, inst_k, utstyr_k, utlomr_k, utl_pers, lan_id, lan_dato, fabrikat, fabrikat_nr, serienr, modell_nr, type_bet, reol, seksjon, hylle, skuff, tek_data, tegning_nr, innkjopt, aktivert, altlev, status, statusdato, lan_objid, ext_utlan,opprettet_av,opprettet_dato, endret_av, endret_dato, eier ";
        /// <summary>
        /// A bare column list with no select keyword and no surrounding spaces, so any text joined
        /// to it must supply both.
        /// </summary>
        private const string fields_t142mottak = "melding_id, overskrift, dato, bruker, bruker_txt, bruker_resp, status, statusdato, forkastet, forkast_id, arbord_txt, objectid, plassering, avventes, endret_id, kilde, type, prioritet, viktig, vis_web, kategori, arsak, disiplin, avd, fra_person, fra_tlf, fra_epost, opprettet_av, opprettet_dato, endret_av, endret_dato";
        public const string sel_t121feiljob = "select f_objectid, j_objectid from t121feiljob";
        public const string sel_t122bruk_a = "select brukerid, jobbkat_k from t122bruk_a";
        public const string sel_t122bruk_o = "select brukerid, omrade_k, rettighet, nivaa, kategori, objid from t122bruk_o";
        public const string sel_t122bruk_r = "select brukerid, omrade_k, rettighet, kategori, nivaa from t122bruk_r";
        private const string sel_t150dok_kopi = "select objectid, person_k, firma_k from t150dok_kopi";
        public const string sel_t157maletype = "select maletype, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, verditype from t157maletype";
        private const string sel_t183bilag_kopi = "select objectid, person_k, firma_k from t183bilag_kopi";
        private const string sel_t201dagbok = "select prosjekt_k, seq, reg_dato, prognose, framdrift, reg_av, prosj_info, kategori from t201dagbok";
        /// <summary>
        /// The constants 'HOUR', 0 and 0 fill fratype, teller and objid. This lets the query return
        /// the same columns in the same order as sel_personkalender and sel_avdkalender.
        /// </summary>
        public const string sel_t219person_timer = "select 'HOUR' as fratype, resid, firma_k, person_k, startdate, enddate, remdate, allday, status, cost_type, objectid, 0 as teller, 0 as objid, subject, description, private, reg_av, reg_dato, timer_est, timer, type, statusid, labelid, resourceid, resourceids, recurrenceinfo, reminderinfo, outlookentryid from t219person_timer";
        public const string sel_personkalender = "select fratype, resid, firma_k, person_k, startdate, enddate, remdate, allday, status, cost_type, objectid, teller, objid, subject, description, private, reg_av, reg_dato, timer_est, timer, type, statusid, labelid, resourceid, resourceids, recurrenceinfo, reminderinfo, outlookentryid from personkalender";
        public const string sel_avdkalender = "select fratype, resid, firma_k, person_k, startdate, enddate, remdate, allday, status, cost_type, objectid, teller, objid, subject, description, private, reg_av, reg_dato, timer_est, timer, type, statusid, labelid, resourceid, resourceids, recurrenceinfo, reminderinfo, outlookentryid from avdkalender";
        public const string sel_objekt_rel_tekst = "select kode_1, kode_2, reltype from objekt_rel_tekst";
        public const string sel_rel_rcm_objekt = "select analyse_id, objectid, obj_kategori from rel_rcm_objekt";
        public const string sel_t231jobb_rel = "select a_objectid, b_objectid, reltype from t231jobb_rel";
        public const string sel_t237nedetid_aggregat = "select job_objectid, def_objectid, uts_objid, tid_inn, tid_ut, reg_dato, reg_av from t237nedetid_aggregat";
        public const string sel_t238sja_jobb = "select objectid, sja_nr, sjapkt_nr, svar, risiko, tiltak from t238sja_jobb";
        public const string sel_t73rel_jobbspes = "select objectid_a, objectid_b, rel_k from t73rel_jobbspes";
        public const string sel_t252person_konto = "select firma_k, person_k, konto from t252person_konto";
        public const string sel_t254skjemaknapper = "select knappnr, tooltiponly, skjemaid, objectid, x_pos, y_pos, type, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, hoyde, bredde, hendelse, open_kurveid, open_skjemaid from t254skjemaknapper";
        public const string sel_t257malepkt_i_kurve = "select objectid, kurve_objectid, serienr, serienavn, tilst_objectid, akse, markerkind from t257malepkt_i_kurve";
        /// <summary>
        /// Joins three tables in the where clause. Each t168rcm_jobb row matches rcm_vedltilt on
        /// both analyse_id and vedltilt_id, and matches t163rcm_analyse on analyse_id alone.
        /// nedetid_enh comes back under the alias ned_enh.
        /// </summary>
        public const string sel_t168rcm_jobb_analysis = "select r.analyse_id as analyse_id, r.vedltilt_id as vedltilt_id, r.objectid as objectid, a.objid as objid, a.funksjon as funksjon, a.funkfeil as funkfeil, a.feilmode as feilmode, a.feilaarsak as feilaarsak, v.vedltype as vedltype, v.interv as interv, v.interv_enh as interv_enh, v.valgtype as valgtype, v.nedetid as nedetid, v.nedetid_enh as ned_enh, v.kommentar as kommentar, v.avd as avd, v.omstendighet as omstendighet from t168rcm_jobb r, rcm_vedltilt v, t163rcm_analyse a where r.analyse_id = v.analyse_id and r.vedltilt_id = v.vedltilt_id and r.analyse_id = a.analyse_id";
        /// <summary>
        /// antall is a correlated count of t24jobb_historikk rows whose js_objectid equals the
        /// specification's objectid; for example, a specification with three history rows gives
        /// antall 3. status_k and systemstatus are returned as null so the column list matches
        /// sel_t168rcm_jobb_job.
        /// </summary>
        public const string sel_t168rcm_jobb_js = "select distinct r.analyse_id as analyse_id, r.vedltilt_id as vedltilt_id, r.objectid as objectid, j.objid as objid, j.ovskrift as ovskrift, j.styringstype as styringstype, j.forfdato as forfdato, j.s_forfdato as s_forfdato, j.varighet as varighet, j.jobbspes_k as jobbspes_k, j.tidant_forf as tidant_forf, j.hvatid_forf as hvatid_forf, j.nedetid as nedetid, j.ned_enh as ned_enh, j.jobbkat_k as jobbkat_k, j.utf_avd as utf_avd, j.arsak_k as arsak_k, j.omstendig_k1 as omstendighet, j.kategori kategori, null as status_k, null as systemstatus, (select count(*) from t24jobb_historikk where js_objectid = j.objectid) as antall from t168rcm_jobb r, t29jobb_spesifikasjon j where r.objectid = j.objectid";
        /// <summary>
        /// Uses the same aliases as sel_t168rcm_jobb_js, so both results have one shape. navn is
        /// returned as ovskrift and plan_dato as forfdato. Columns the history table does not
        /// supply, including antall, come back as null.
        /// </summary>
        public const string sel_t168rcm_jobb_job = "select distinct r.analyse_id as analyse_id, r.vedltilt_id as vedltilt_id, r.objectid as objectid, j.objid as objid, j.navn as ovskrift, null as styringstype, j.plan_dato as forfdato, null s_forfdato, j.varighet as varighet, j.jobbspes_k as jobbspes_k, null as tidant_forf, null as hvatid_forf, j.nedetid as nedetid, j.ned_enh as ned_enh, j.jobbkat_k as jobbkat_k, j.utf_avd as utf_avd, j.arsak_k as arsak_k, j.omstendig_k as omstendighet, j.kategori kategori, status_k as status_k, systemstatus as systemstatus, null as antall from t168rcm_jobb r, t24jobb_historikk j where r.objectid = j.objectid";
        public const string sel_t276bruksrett = "select equip_objectid, relnr, proground_code, ecorep_id, adresse, typeretthaver, rettighetshaver, vederlag, vederlagsdato from t276bruksrett";
        public const string sel_t282bruksrett_rel = "select objid, relnr, proground_code, adresse, beskrivelse, hjem, endret_av, endret_dato from t282bruksrett_rel";
        public const string sel_t247varsel = "select rel_object, varsl_nr, navn, tekst, dato_varsel, reg_av, status, type, intervall, intervall_enh from t247varsel";
        public const string sel_t262kvittskjema_verdi = "select skjemaid, indeks, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, verdi_dato, verdi, reg_dato, reg_av, kommentar from t262kvittskjema_verdi";
        public const string sel_t264kvittskjema = "select skjemaid, kategori, objid, objectid, kvittert_dato, kvittert_av, opprettet_dato, opprettet_av, endret_dato, endret_av, kommentar, godkjent, godkjent_av, godkjent_dato, ansvarlig, historikk from t264kvittskjema";
        public const string sel_t137uts_tekn = "select objid, tek_nr, tekn_verdi, sortering, gruppering, dok_link from t137uts_tekn";
        public const string sel_t270jobb_det = "select objid, tek_nr, tekn_verdi, sortering, gruppering, dok_link from t270jobb_det";
        public const string sel_t234resdel_tekn = "select resdel_k, tek_nr, tekn_verdi, sortering, gruppering, dok_link from t234resdel_tekn";
        public const string sel_t136tekn_type = "select utstyr_k, kategori, tek_nr, enhet, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, laast, obligatorisk, sortering, gruppering, gruppetype, felttype, lov_type, lov_sql, validatetype, validatesql from t136tekn_type";
        public const string sel_objrelasjoner = "select objid, rel_objid from objrelasjoner";
        public const string sel_objekt_rel = "select objectid1, objectid2, rev, reltype, dyn_knytning from objekt_rel";
        public const string sel_t85budsjett = "select objid, aar, periode, rev, indeks, konto, kostnadssted, firma_k, person_k, bsum, valuta, forbrukt, merknad, prosj_ref from t85budsjett";
        public const string sel_t15erstatnings_del = "select objid, resdel_k, antall from t15erstatnings_del";
        public const string sel_t114dok_utstyr = "select objid, dok_ref, rev, dyn_knytning from t114dok_utstyr";
        /// <summary>
        /// uts_kode joins the result of jobt_dbpk.finnutstyrkode(objid) with the objid in braces.
        /// For objid 42 it yields the function's text followed by " {42}".
        /// </summary>
        public const string sel_t114dok_utstyr_dok = "select objid, dok_ref, rev, dyn_knytning, jobt_dbpk.finnutstyrkode(objid) || ' {' || objid || '}' as uts_kode from t114dok_utstyr";
        /// <summary>
        /// Builds the same uts_kode, but objid is first converted with convert(varchar, ...) before
        /// the concatenation.
        /// </summary>
        public const string sel_t114dok_utstyr_dok_sql = "select objid, dok_ref, rev, dyn_knytning, jobt_dbpk.finnutstyrkode(objid) || ' {' || convert(varchar,objid) || '}' as uts_kode from t114dok_utstyr";
        public const string sel_t244individ_historikk = "select objectid, dato, fra_funksjon_objectid, til_funksjon_objectid, fra_reslager_k, til_reslager_k from t244individ_historikk";
        public const string sel_t117dok_plassering = "select dok_ref, rev, ansvarlig, antall, arkiv_k, lokalisering from t117dok_plassering";
        public const string sel_t132dok_jobb = "select objectid, dok_ref, rev, dyn_knytning, skriv_ut from t132dok_jobb";
        /// <summary>
        /// Builds jobt_kode from jobt_objectid with the same pattern: the function's text followed
        /// by the id in braces.
        /// </summary>
        public const string sel_t156konteringselement = "select objectid, seq_nr, person_k_ga_til, firma_k_ga_til, belop,netto_belop, aktivitets_kode, arts_kode, avgifts_kode, objekt_kode,firma_k, person_k, jobt_objectid, arsak_k, prosj_ref, tekst, bestref_k, bestref_k_indeks, oko_aar, oko_periode, oko_dato1, oko_dato2, fakt_kosttype, jobt_dbpk.finnutstyrkode(jobt_objectid) || ' {' || jobt_objectid || '}' as jobt_kode from t156konteringselement";
        /// <summary>
        /// Same query, except jobt_objectid is converted with convert(varchar, ...) before it is
        /// concatenated.
        /// </summary>
        public const string sel_t156konteringselement_sql = "select objectid, seq_nr, person_k_ga_til, firma_k_ga_til, belop,netto_belop, aktivitets_kode, arts_kode, avgifts_kode, objekt_kode,firma_k, person_k, jobt_objectid, arsak_k, prosj_ref, tekst, bestref_k, bestref_k_indeks, oko_aar, oko_periode, oko_dato1, oko_dato2, fakt_kosttype, jobt_dbpk.finnutstyrkode(jobt_objectid) || ' {' || convert(varchar,jobt_objectid) || '}' as jobt_kode from t156konteringselement";
        private const string sel_t45reserve_del_pa_lager = "select resdel_k, reslager_k, min_jn, nuant, sjekkdato, maxant, minant, utdato, utant, aktivert, ukurant, siste_innkjop, st_pa_lager, st_siste_sjekk, merkelapp_t, reol, seksjon, hylle, skuff, fifo_pris, fifo_valuta, fifo_bestref_k, fifo_bestref_indeks, fifo_rest, pris, kategori, status, lang_beskrivelse, enhet, opprettet_av, opprettet_dato, endret_av, endret_dato from t45reserve_del_pa_lager";
        private const string sel_t10bestillings_linje = "select bestref_k, indeks, reslager_k, bestdato, resdel_k, beskrivelse, antall, levdato, levant, returant, pris, valuta_k, uttatt_lager, uttatt_lager_dato, rest, konto, kostnadssted, person_k, firma_k, prosj_ref, rel_objectid, antatt_pris, enh, rel_bestref_k, rel_indeks, status, laget_fra, mottatt_lager_ant, mottatt_lager_av, mottatt_lager_dato, mottatt_lager_nyant, oko_aar, oko_periode, oko_dato1, oko_dato2, koststatus from t10bestillings_linje";
        private const string sel_t10bestilling_supp = "select bestref_k, lev_k, status, statusdato from t10bestilling_supp";
        public const string sel_t158maletype_verdi = "select maletype, rang, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t158maletype_verdi";

        /// <summary>
        /// Only stores the handler. No command or table is prepared until a Set_, Save_ or
        /// ..._DataSet method runs.
        /// </summary>
        public cRelTables(DatabaseHandler conn)
        {
            this.activeconn = conn;
        }

        /// <summary>
        /// Any exception while building the command is swallowed by the empty catch, so callers get
        /// no signal that the command was not set; the same holds for every Set_ method below.
        /// </summary>
        public void Set_t250dok_revisjon_DeleteCommand()
        {
            try
            {
                // The two placeholders bind by position, dok_objectid first and then rev. Both are
                // registered with NewParameterOld, the call the update command uses for its
                // where-clause keys.
                string cmdcolumns = "Delete from t250dok_revisjon where dok_objectid = ? and rev = ? ";
                this.activeconn.NewDeleteCommand(cmdcolumns);
                this.activeconn.NewParameterOld("Delete", "dok_objectid", "int", 0);
                this.activeconn.NewParameterOld("Delete", "rev", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        public void Set_t250dok_revisjon_InsertCommand()
        {
            try
            {
                // The eleven ? placeholders bind by position. The NewParameter calls below must
                // therefore stay in the order of this column list, and a new column needs both a ?
                // and a parameter at the same place.
                string cmdcolumns = "Insert into t250dok_revisjon (dok_objectid, rev, dok_filnavn, dok_dato, reg_dato, reg_av, doc_id, godkjent_dato, godkjent_av, status, kommentar) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                this.activeconn.NewInsertCommand(cmdcolumns);
                this.activeconn.NewParameter("Insert", "dok_objectid", "int", 0);
                this.activeconn.NewParameter("Insert", "rev", "int", 0);
                // 0x7d0 is 2000, the size given to both long text columns. Int columns pass 0.
                this.activeconn.NewParameter("Insert", "dok_filnavn", "varchar2", 0x7d0);
                this.activeconn.NewParameter("Insert", "dok_dato", "date", 70);
                this.activeconn.NewParameter("Insert", "reg_dato", "date", 70);
                this.activeconn.NewParameter("Insert", "reg_av", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "doc_id", "int", 0);
                this.activeconn.NewParameter("Insert", "godkjent_dato", "date", 70);
                this.activeconn.NewParameter("Insert", "godkjent_av", "varchar2", 10);
                // Size 1 fits the single-letter status that InsertNewRow_t250dok_revisjon writes.
                this.activeconn.NewParameter("Insert", "status", "varchar2", 1);
                this.activeconn.NewParameter("Insert", "kommentar", "varchar2", 0x7d0);
            }
            catch (Exception)
            {
            }
        }

        public void Set_t250dok_revisjon_UpdateCommand()
        {
            try
            {
                // There are thirteen placeholders: eleven in the set list and two in the where
                // clause. dok_objectid and rev are bound twice, with NewParameterNew for the set
                // list and NewParameterOld for the where clause. The order of registration has to
                // follow the order of the ? marks.
                string cmdcolumns = "Update t250dok_revisjon set dok_objectid = ?, rev = ?, dok_filnavn = ?, dok_dato = ?, reg_dato = ?, reg_av = ?, doc_id = ?, godkjent_dato = ?, godkjent_av = ?, status = ?, kommentar = ? where dok_objectid = ? and rev = ?";
                this.activeconn.NewUpdateCommand(cmdcolumns);
                this.activeconn.NewParameterNew("Update", "dok_objectid", "int", 0);
                this.activeconn.NewParameterNew("Update", "rev", "int", 0);
                this.activeconn.NewParameter("Update", "dok_filnavn", "varchar2", 0x7d0);
                this.activeconn.NewParameter("Update", "dok_dato", "date", 70);
                this.activeconn.NewParameter("Update", "reg_dato", "date", 70);
                this.activeconn.NewParameter("Update", "reg_av", "varchar2", 10);
                this.activeconn.NewParameter("Update", "doc_id", "int", 0);
                this.activeconn.NewParameter("Update", "godkjent_dato", "date", 70);
                this.activeconn.NewParameter("Update", "godkjent_av", "varchar2", 10);
                this.activeconn.NewParameter("Update", "status", "varchar2", 1);
                this.activeconn.NewParameter("Update", "kommentar", "varchar2", 0x7d0);
                this.activeconn.NewParameterOld("Update", "dok_objectid", "int", 0);
                this.activeconn.NewParameterOld("Update", "rev", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds one new row for a document revision to the in-memory t250dok_revisjon table;
        /// nothing is written to the database here. Every exception is caught, so the result is
        /// "OK" or the message of whatever failed.
        /// </summary>
        public string InsertNewRow_t250dok_revisjon(DatabaseHandler conn, ref DataSet ds_obj, string s_docObjectid, string s_dokfilnavn, string s_rev, string s_docid)
        {
            string result = "OK";
            try
            {
                // Builds the table schema on first use, so callers can pass a DataSet that does
                // not yet hold this table.
                if (ds_obj.Tables["t250dok_revisjon"] == null)
                {
                    this.t250dok_revisjon_DataSet(ref ds_obj);
                }
                // An empty s_rev means the next revision number is fetched. The lookup runs on
                // conn and fills s_rev through ref. A reply other than "OK" is thrown and caught
                // below, so its text becomes the return value and no row is added. A non-empty
                // s_rev is used as given.
                if (s_rev == "")
                {
                    result = cCommonSQL.GetNewRevisionNumber(conn, s_docObjectid, ref s_rev);
                    if (result != "OK")
                    {
                        throw new Exception(result);
                    }
                }
                DataRow row = ds_obj.Tables["t250dok_revisjon"].NewRow();
                // These strings go into int columns, and DataRow converts them. A non-numeric id
                // such as "abc" makes the assignment throw, and the conversion message is returned
                // instead of a row being added.
                row["dok_objectid"] = s_docObjectid;
                row["rev"] = s_rev;
                row["dok_filnavn"] = s_dokfilnavn;
                row["doc_id"] = s_docid;
                // reg_dato is date-only because DateTime.Today is used. reg_av comes from
                // cStartData.JTUser and status is fixed at "K". dok_dato, godkjent_dato,
                // godkjent_av and kommentar stay DBNull.
                row["reg_dato"] = DateTime.Today;
                row["reg_av"] = cStartData.JTUser;
                row["status"] = "K";
                // Rows.Add leaves the row in the Added state, ready for a later insert.
                ds_obj.Tables["t250dok_revisjon"].Rows.Add(row);
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// A row is identified by the whole triple objectid, person_k and firma_k. person_k is
        /// sized at 10 characters and firma_k at 30, and the insert and update commands use the
        /// same sizes.
        /// </summary>
        public void Set_t251dokument_interessent_DeleteCommand()
        {
            try
            {
                string cmdcolumns = "Delete from t251dokument_interessent where objectid = ? and person_k = ? and firma_k = ?";
                this.activeconn.NewDeleteCommand(cmdcolumns);
                this.activeconn.NewParameter("Delete", "objectid", "int", 0);
                this.activeconn.NewParameter("Delete", "person_k", "varchar2", 10);
                this.activeconn.NewParameter("Delete", "firma_k", "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        public void Set_t251dokument_interessent_InsertCommand()
        {
            try
            {
                // Three placeholders bind in column order: objectid, person_k, firma_k.
                string cmdcolumns = "insert into t251dokument_interessent (objectid, person_k, firma_k) values (?, ?, ?)";
                this.activeconn.NewInsertCommand(cmdcolumns);
                this.activeconn.NewParameter("Insert", "objectid", "int", 0);
                this.activeconn.NewParameter("Insert", "person_k", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        public void Set_t251dokument_interessent_UpdateCommand()
        {
            try
            {
                // The set list and the where clause name the same three columns, which gives six
                // placeholders. The three NewParameterNew calls serve the set list and the three
                // NewParameterOld calls serve the where clause, in that order.
                string cmdcolumns = "Update t251dokument_interessent set objectid = ?, person_k = ?, firma_k = ? where objectid = ? and person_k = ? and firma_k = ?";
                this.activeconn.NewUpdateCommand(cmdcolumns);
                this.activeconn.NewParameterNew("Update", "objectid", "int", 0);
                this.activeconn.NewParameterNew("Update", "person_k", "varchar2", 10);
                this.activeconn.NewParameterNew("Update", "firma_k", "varchar2", 30);
                this.activeconn.NewParameterOld("Update", "objectid", "int", 0);
                this.activeconn.NewParameterOld("Update", "person_k", "varchar2", 10);
                this.activeconn.NewParameterOld("Update", "firma_k", "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds a row with only objectid filled; person_k and firma_k stay DBNull. objectid is a
        /// string column in this table, so s_obj is stored without numeric conversion.
        /// </summary>
        internal string InsertNewRow_t251dokument_interessent(ref DataSet ds, string s_obj)
        {
            string result = "OK";
            try
            {
                if (ds.Tables["t251dokument_interessent"] == null)
                {
                    this.t251dokument_interessent_DataSet(ref ds);
                }
                DataRow row = ds.Tables["t251dokument_interessent"].NewRow();
                row["objectid"] = s_obj;
                ds.Tables["t251dokument_interessent"].Rows.Add(row);
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// There is no row loop here: the whole table goes to DeleteFromTable once the delete
        /// command is set. If the table is absent, the method returns "OK" without touching the
        /// database.
        /// </summary>
        internal string Save_t251dokument_interessent_delete(ref DataSet ds)
        {
            string result = "OK";
            try
            {
                DataTable table = ds.Tables["t251dokument_interessent"];
                if (table != null)
                {
                    // The delete command has to be on activeconn before DeleteFromTable runs,
                    // which is why this call comes first.
                    this.Set_t251dokument_interessent_DeleteCommand();
                    result = this.activeconn.DeleteFromTable(table);
                }
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Pushes the table through the update command and returns "OK", the handler's error text,
        /// or an exception message. If the table is absent, the method returns "OK".
        /// </summary>
        internal string Save_t251dokument_interessent_update(ref DataSet ds)
        {
            string result = "OK";
            try
            {
                DataTable table = ds.Tables["t251dokument_interessent"];
                if (table != null)
                {
                    // EndEdit on each Modified row commits any values proposed after a BeginEdit,
                    // so they are part of the update. Rows that are not being edited are left as
                    // they are.
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        DataRow row = table.Rows[i];
                        if (row.RowState == DataRowState.Modified)
                        {
                            row.EndEdit();
                        }
                    }
                    this.Set_t251dokument_interessent_UpdateCommand();
                    result = this.activeconn.UpdateTable(table);
                    // A result other than "OK" is rethrown as a DatabaseException and caught just
                    // below, so the caller receives its DatabaseMessage.
                    if (result != "OK")
                    {
                        throw new DatabaseException(result);
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Commits pending edits on Added rows and then runs the insert command. Unlike the update
        /// path, a result other than "OK" from InsertIntoTable is returned directly and not
        /// rethrown.
        /// </summary>
        internal string Save_t251dokument_interessent_insert(ref DataSet ds)
        {
            string result = "OK";
            try
            {
                DataTable table = ds.Tables["t251dokument_interessent"];
                if (table != null)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        DataRow row = table.Rows[i];
                        if (row.RowState == DataRowState.Added)
                        {
                            row.EndEdit();
                        }
                    }
                    this.Set_t251dokument_interessent_InsertCommand();
                    result = this.activeconn.InsertIntoTable(table);
                }
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// The key triple and column sizes match those of the t251dokument_interessent delete
        /// command.
        /// </summary>
        public void Set_t150dok_kopi_DeleteCommand()
        {
            try
            {
                string cmdcolumns = "Delete from t150dok_kopi where objectid = ? and person_k = ? and firma_k = ?";
                this.activeconn.NewDeleteCommand(cmdcolumns);
                this.activeconn.NewParameter("Delete", "objectid", "int", 0);
                this.activeconn.NewParameter("Delete", "person_k", "varchar2", 10);
                this.activeconn.NewParameter("Delete", "firma_k", "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Three placeholders bind in column order: objectid, person_k, firma_k.
        /// </summary>
        public void Set_t150dok_kopi_InsertCommand()
        {
            try
            {
                string cmdcolumns = "insert into t150dok_kopi (objectid, person_k, firma_k) values (?, ?, ?)";
                this.activeconn.NewInsertCommand(cmdcolumns);
                this.activeconn.NewParameter("Insert", "objectid", "int", 0);
                this.activeconn.NewParameter("Insert", "person_k", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        public void Set_t150dok_kopi_UpdateCommand()
        {
            try
            {
                // Six placeholders: three for the set list bound with NewParameterNew, then the
                // same three for the where clause bound with NewParameterOld.
                string cmdcolumns = "Update t150dok_kopi set objectid = ?, person_k = ?, firma_k = ? where objectid = ? and person_k = ? and firma_k = ?";
                this.activeconn.NewUpdateCommand(cmdcolumns);
                this.activeconn.NewParameterNew("Update", "objectid", "int", 0);
                this.activeconn.NewParameterNew("Update", "person_k", "varchar2", 10);
                this.activeconn.NewParameterNew("Update", "firma_k", "varchar2", 30);
                this.activeconn.NewParameterOld("Update", "objectid", "int", 0);
                this.activeconn.NewParameterOld("Update", "person_k", "varchar2", 10);
                this.activeconn.NewParameterOld("Update", "firma_k", "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only objectid is filled, as a string; person_k and firma_k stay DBNull. If the table is
        /// missing, it is created first through t150dok_kopi_DataSet.
        /// </summary>
        internal string InsertNewRow_t150dok_kopi(ref DataSet ds, string s_obj)
        {
            string result = "OK";
            try
            {
                if (ds.Tables["t150dok_kopi"] == null)
                {
                    this.t150dok_kopi_DataSet(ref ds);
                }
                DataRow row = ds.Tables["t150dok_kopi"].NewRow();
                row["objectid"] = s_obj;
                ds.Tables["t150dok_kopi"].Rows.Add(row);
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Sets the delete command and passes the whole table to DeleteFromTable. If the table is
        /// absent, the method returns "OK".
        /// </summary>
        internal string Save_t150dok_kopi_delete(ref DataSet ds)
        {
            string result = "OK";
            try
            {
                DataTable table = ds.Tables["t150dok_kopi"];
                if (table != null)
                {
                    this.Set_t150dok_kopi_DeleteCommand();
                    result = this.activeconn.DeleteFromTable(table);
                }
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Commits pending edits on Modified rows and then runs the update command. A result other
        /// than "OK" is rethrown and caught, so it comes back as the DatabaseException's message.
        /// </summary>
        internal string Save_t150dok_kopi_update(ref DataSet ds)
        {
            string result = "OK";
            try
            {
                DataTable table = ds.Tables["t150dok_kopi"];
                if (table != null)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        DataRow row = table.Rows[i];
                        if (row.RowState == DataRowState.Modified)
                        {
                            row.EndEdit();
                        }
                    }
                    this.Set_t150dok_kopi_UpdateCommand();
                    result = this.activeconn.UpdateTable(table);
                    if (result != "OK")
                    {
                        throw new DatabaseException(result);
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Commits pending edits on Added rows and then runs the insert command, returning the
        /// handler's result as is.
        /// </summary>
        internal string Save_t150dok_kopi_insert(ref DataSet ds)
        {
            string result = "OK";
            try
            {
                DataTable table = ds.Tables["t150dok_kopi"];
                if (table != null)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        DataRow row = table.Rows[i];
                        if (row.RowState == DataRowState.Added)
                        {
                            row.EndEdit();
                        }
                    }
                    this.Set_t150dok_kopi_InsertCommand();
                    result = this.activeconn.InsertIntoTable(table);
                }
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// rettighet is not part of the where clause, so the key is objectid, tilgangsnivaa and
        /// kode. Two rows that differ only in rettighet both match one delete.
        /// </summary>
        public void Set_t268dok_tilgang_DeleteCommand()
        {
            try
            {
                string cmdcolumns = "Delete from t268dok_tilgang where objectid = ? and tilgangsnivaa = ? and kode = ?";
                this.activeconn.NewDeleteCommand(cmdcolumns);
                this.activeconn.NewParameter("Delete", "objectid", "int", 0);
                this.activeconn.NewParameter("Delete", "tilgangsnivaa", "varchar2", 10);
                this.activeconn.NewParameter("Delete", "kode", "varchar2", 10);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Four placeholders bind in column order. rettighet is stored here but plays no part in
        /// the delete key.
        /// </summary>
        public void Set_t268dok_tilgang_InsertCommand()
        {
            try
            {
                string cmdcolumns = "insert into t268dok_tilgang (objectid, tilgangsnivaa, kode, rettighet) values (?, ?, ?, ?)";
                this.activeconn.NewInsertCommand(cmdcolumns);
                this.activeconn.NewParameter("Insert", "objectid", "int", 0);
                this.activeconn.NewParameter("Insert", "tilgangsnivaa", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "kode", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "rettighet", "varchar2", 10);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds only the schema, with no rows. Column types follow the parameter types in the
        /// Set_ methods: int for ids and DateTime for dates. Adding a table whose name already
        /// exists throws, and the empty catch swallows it, which is why
        /// InsertNewRow_t250dok_revisjon checks for the table before calling.
        /// </summary>
        public void t250dok_revisjon_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable t250dok_revisjon = new DataTable("t250dok_revisjon");
                t250dok_revisjon.Columns.Add(new DataColumn("dok_objectid", typeof(int)));
                t250dok_revisjon.Columns.Add(new DataColumn("rev", typeof(int)));
                t250dok_revisjon.Columns.Add(new DataColumn("dok_filnavn", typeof(string)));
                t250dok_revisjon.Columns.Add(new DataColumn("dok_dato", typeof(DateTime)));
                t250dok_revisjon.Columns.Add(new DataColumn("reg_dato", typeof(DateTime)));
                t250dok_revisjon.Columns.Add(new DataColumn("reg_av", typeof(string)));
                t250dok_revisjon.Columns.Add(new DataColumn("doc_id", typeof(int)));
                t250dok_revisjon.Columns.Add(new DataColumn("godkjent_dato", typeof(DateTime)));
                t250dok_revisjon.Columns.Add(new DataColumn("godkjent_av", typeof(string)));
                t250dok_revisjon.Columns.Add(new DataColumn("status", typeof(string)));
                t250dok_revisjon.Columns.Add(new DataColumn("kommentar", typeof(string)));
                ds_object.Tables.Add(t250dok_revisjon);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// objectid is typed string here, whereas dok_objectid is int in the t250dok_revisjon
        /// table.
        /// </summary>
        public void t251dokument_interessent_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable t251dokument_interessent = new DataTable("t251dokument_interessent");
                t251dokument_interessent.Columns.Add(new DataColumn("objectid", typeof(string)));
                t251dokument_interessent.Columns.Add(new DataColumn("person_k", typeof(string)));
                t251dokument_interessent.Columns.Add(new DataColumn("firma_k", typeof(string)));
                ds_object.Tables.Add(t251dokument_interessent);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same three string columns as the t251dokument_interessent table. A second call for the
        /// same DataSet throws on the duplicate name, and the catch swallows it.
        /// </summary>
        public void t150dok_kopi_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable t150dok_kopi = new DataTable("t150dok_kopi");
                t150dok_kopi.Columns.Add(new DataColumn("objectid", typeof(string)));
                t150dok_kopi.Columns.Add(new DataColumn("person_k", typeof(string)));
                t150dok_kopi.Columns.Add(new DataColumn("firma_k", typeof(string)));
                ds_object.Tables.Add(t150dok_kopi);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Plain get and set over bDelFromEquip.
        /// </summary>
        public bool DeleteDPFromEquipment
        {
            get
            {
                return this.bDelFromEquip;
            }
            set
            {
                this.bDelFromEquip = value;
            }
        }

        /// <summary>
        /// Plain get and set over s_parentcategory.
        /// </summary>
        public string ParentCategory
        {
            get
            {
                return this.s_parentcategory;
            }
            set
            {
                this.s_parentcategory = value;
            }
        }

        /// <summary>
        /// Returns the same text as the private constant sel_t150dok_kopi, which makes that query
        /// available outside the class.
        /// </summary>
        public string Select_t150dok_kopi
        {
            get
            {
                return "select objectid, person_k, firma_k from t150dok_kopi";
            }
        }

        /// <summary>
        /// Returns the same text as the public constant sel_t250dok_revisjon.
        /// </summary>
        public string Select_t250dok_revisjon
        {
            get
            {
                return "select dok_objectid, rev, dok_filnavn, dok_dato, reg_dato, reg_av, doc_id, godkjent_dato, godkjent_av, status, kommentar from t250dok_revisjon";
            }
        }

        /// <summary>
        /// Returns the same text as the private constant sel_t251dokument_interessent.
        /// </summary>
        public string Select_t251dokument_interessent
        {
            get
            {
                return "select objectid, person_k, firma_k from t251dokument_interessent";
            }
        }

        /// <summary>
        /// Returns the same text as the private constant sel_t268dok_tilgang.
        /// </summary>
        public string Select_t268dok_tilgang
        {
            get
            {
                return "select objectid, tilgangsnivaa, kode, rettighet from t268dok_tilgang";
            }
        }
    }
}
