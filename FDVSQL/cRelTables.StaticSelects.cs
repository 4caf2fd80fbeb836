/*
 * Builds SQL select statements and column lists for condition parameters, conditions, condition
 * values, job-spec conditions, resources, change needs, spare parts, stores and orders as static
 * strings of the partial class cRelTables. Each string is put together once, when the type is
 * initialized, by joining literal column lists with the SQL fragments returned by
 * FDVLib.isyDBC.isyNumberToString and isyNvl and with the column name in
 * FDVLib.cStartData.timestampfieldname. Whatever those members return at that moment is fixed into
 * the text for every later caller. Numeric columns are often selected twice, raw and as a text
 * copy with a "_string" or "_tekst" alias.
 */
using System;
using System.Data.SqlClient;
using System.Data.Common;
using System.Xml.Serialization;
using WelriLix;


namespace FDVSQL {
    public partial class cRelTables : IDisposable {
        
        /// <summary>
        /// Each of nedre_verdi, ovre_verdi and def_verdi comes back twice, as the number and as the
        /// text that isyNumberToString produces under its "_string" alias. A reader that looks
        /// columns up by name can therefore use either form. Unlike the t161 statements, no isyNvl
        /// wraps these, so null values are passed to isyNumberToString as they are.
        /// </summary>
        public static string sel_t159tilstandsparam = "select paramnr, kategori, rk1, rk2, rk3, rk4, rk5, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, benevning, maletype, intervall, tidant_forf, hvatid_forf, flytt_jn, nedre_verdi, " + FDVLib.isyDBC.isyNumberToString("nedre_verdi") + " as nedre_verdi_string, ovre_verdi, " + FDVLib.isyDBC.isyNumberToString("ovre_verdi") + " as ovre_verdi_string, aksjon, jobbspes_k, def_verdi, " + FDVLib.isyDBC.isyNumberToString("def_verdi") + " as def_verdi_string, aksjon_tekst_format from t159tilstandsparam";
        /// <summary>
        /// This is only a column list, with no select or from, and it starts and ends with a space.
        /// For example, "select" + fields_t160tilstander + "from t160tilstander" gives correctly
        /// spaced SQL with no extra separators. Four numeric columns, def_verdi, nedre_verdi,
        /// ovre_verdi and siste_verdi, each get a text twin.
        /// </summary>
        private static string fields_t160tilstander = " objectid, paramnr, uts_objectid, parent_code, extequippath, vsnitt, def_verdi, " + FDVLib.isyDBC.isyNumberToString("def_verdi") + " as def_verdi_string, nedre_verdi, " + FDVLib.isyDBC.isyNumberToString("nedre_verdi") + " as nedre_verdi_string, ovre_verdi, " + FDVLib.isyDBC.isyNumberToString("ovre_verdi") + " as ovre_verdi_string, siste_dato, siste_verdi, " + FDVLib.isyDBC.isyNumberToString("siste_verdi") + " as siste_verdi_string, siste_verdinr, aksjon, aksjon_tekst_format, kode, beskrivelse, ant_vsnitt, plassering, hvamal, siste_x, siste_y, siste_z, init_x, init_y, init_z, bolttype, bolt_damhoyde, init_date, benevning ";
        /// <summary>
        /// Select statement for t161tilstander_verdi.
        /// Det er ett eget felt for å få verdi i str format.
        /// Verdi i str format blir satt til 0 hvis null. tilst_objectid konverteres til tekst.
        /// </summary>
        public static string sel_t161tilstander_verdi = "select tilst_objectid, " + FDVLib.isyDBC.isyNumberToString("tilst_objectid") + " as tilst_objectid_tekst, verdinr, job_objectid, x_verdi, y_verdi, z_verdi, kort_beskrivelse,avlest_dato, avlest_av, verdi, " + FDVLib.isyDBC.isyNumberToString(FDVLib.isyDBC.isyNvl("verdi", "0")) + " as verdi_string, verdi_tekst, avvik_tekst, nyjobb_objectid, nyfeil_objectid, sortering, aksjon_tekst_format, begrunnelse_tekst_format, vis_arbordr, mobile_id from t161tilstander_verdi";
        /// <summary>
        /// Måleverdier der verdiene settes til 0 hvis null.
        /// </summary>
        public static string sel_t161tilstander_verdi_male = "select tilst_objectid, " + FDVLib.isyDBC.isyNumberToString("tilst_objectid") + " as tilst_objectid_tekst, verdinr, job_objectid, " + FDVLib.isyDBC.isyNvl("x_verdi", "0") + " x_verdi, " + FDVLib.isyDBC.isyNvl("y_verdi", "0") + " y_verdi, " + FDVLib.isyDBC.isyNvl("z_verdi", "0") + " z_verdi, kort_beskrivelse,avlest_dato, avlest_av, " + FDVLib.isyDBC.isyNvl("verdi", "0") + " verdi, " + FDVLib.isyDBC.isyNumberToString(FDVLib.isyDBC.isyNvl("verdi", "0")) + " as verdi_string, verdi_tekst, avvik_tekst, nyjobb_objectid, nyfeil_objectid, sortering, aksjon_tekst_format, begrunnelse_tekst_format, vis_arbordr, mobile_id from t161tilstander_verdi";
        /// <summary>
        /// For å få tilstander for et gitt utstyr med tilstandsverdier
        /// </summary>
        public static string sel_t161tilstander_verdi_equip = "select t.uts_objectid as uts_objectid, t.paramnr as paramnr, tv.tilst_objectid as tilst_objectid, " + FDVLib.isyDBC.isyNumberToString("tv.tilst_objectid") + " as tilst_objectid_tekst, tv.verdinr as verdinr, tv.job_objectid as job_objectid, tv.avlest_dato as avlest_dato, tv.avlest_av as avlest_av, tv.verdi as verdi, " + FDVLib.isyDBC.isyNumberToString("tv.verdi") + " as verdi_string, tv.verdi_tekst as verdi_tekst, tv.avvik_tekst as avvik_tekst, tv.nyjobb_objectid as nyjobb_objectid, tv.x_verdi as x_verdi, tv.y_verdi as y_verdi, tv.z_verdi as z_verdi, tv.kort_beskrivelse, tv.nyfeil_objectid as nyfeil_objectid, tv.sortering as sortering, tv.aksjon_tekst_format as aksjon_tekst_format, tv.begrunnelse_tekst_format as begrunnelse_tekst_format, tv.vis_arbordr as vis_arbordr, tv.mobile_id as mobile_id, t.beskrivelse as beskrivelse, u.k1 as k1, u.k2 as k2, u.k3 as k3, u.k4 as k4, u.k5 as k5, u.k6 as k6, u.k7 as k7, u.k8 as k8, u.k9 as k9, u.k10 as k10 " + "from t161tilstander_verdi tv inner join t160tilstander t on tv.tilst_objectid = t.objectid left join utstyr u on t.uts_objectid = u.objid"; 

        /// <summary>
        /// Måleintervall t246js_tilstander
        /// </summary>
        public static string sel_t246js_tilstander = "select tilst_objectid, " + FDVLib.isyDBC.isyNumberToString("tilst_objectid") + " as tilst_objectid_tekst, js_objectid, settpkt, intervall, tidant_forf, hvatid_forf, flytt_jn, nedre_verdi, ovre_verdi, aksjon_tekst_format, sortering, styring, vis_arbordr from t246js_tilstander";

        /// <summary>
        /// Uses the same join shape as sel_t161tilstander_verdi_equip. The inner join on
        /// tilst_objectid = objectid drops value rows that have no matching t160tilstander row. The
        /// left join to utstyr keeps rows whose condition has no equipment, and those rows carry
        /// null k1 to k10. Unlike the t161 variant, no column here is converted to text except
        /// tilst_objectid.
        /// </summary>
        public static string sel_t246js_tilstander_equip = "select t.uts_objectid as uts_objectid, t.paramnr as paramnr, tv.tilst_objectid as tilst_objectid, " + FDVLib.isyDBC.isyNumberToString("tv.tilst_objectid") + " as tilst_objectid_tekst, tv.js_objectid as js_objectid, tv.settpkt as settpkt, tv.intervall as intervall, tv.tidant_forf as tidant_forf, tv.hvatid_forf as hvatid_forf, tv.flytt_jn as flytt_jn, tv.nedre_verdi as nedre_verdi, tv.ovre_verdi as ovre_verdi, tv.aksjon_tekst_format as aksjon_tekst_format, tv.sortering as sortering, tv.styring as styring, tv.vis_arbordr as vis_arbordr, t.beskrivelse as beskrivelse, u.k1 as k1, u.k2 as k2, u.k3 as k3, u.k4 as k4, u.k5 as k5, u.k6 as k6, u.k7 as k7, u.k8 as k8, u.k9 as k9, u.k10 as k10 " + "from t246js_tilstander tv inner join t160tilstander t on tv.tilst_objectid = t.objectid left join utstyr u on t.uts_objectid = u.objid"; 

        /// <summary>
        /// The timestamp column is appended last, with no alias, under whatever name
        /// cStartData.timestampfieldname held when the type was initialized. Readers must therefore
        /// look for that same name.
        /// </summary>
        public static string sel_t135ressurser = "select ressnr, objectid, restype, kode, dato, antall, timer, antall_est, timer_est, lager, pris, merknad, reg_av, reg_dato, arsak_k, valuta_k, basval_pris, res_id, res_dato, reservert, fra_dato, til_dato, konto, kostnadssted, oko_aar, oko_periode, oko_dato1, oko_dato2, rel_bestref_k, rel_bestindeks, firma_k, person_k, bilagsnummer, status, rekvisisjon, kost_type, " + FDVLib.cStartData.timestampfieldname + " from t135ressurser";
        /// <summary>
        /// Like sel_t135ressurser, this ends with the configured timestamp column directly before
        /// the from clause.
        /// </summary>
        public static string sel_t186ant_js_ressurser = "select resnr, restype, antall, kode, timer, lager, pris, valuta_k, merknad, oko_aar, oko_periode, oko_dato1, oko_dato2, objectid, konto, kostnadssted, firma_k, person_k, " + FDVLib.cStartData.timestampfieldname + " from t186ant_js_ressurser";

        /// <summary>
        /// Here the timestamp column sits between status_k and endret_dato instead of at the end.
        /// Code that reads columns by position must allow for that.
        /// </summary>
        public static string sel_t275aos_endringsbehov = "select objectid, js_objectid, merknad, reg_dato, reg_av, ansvarlig, status_k, " + FDVLib.cStartData.timestampfieldname + ", endret_dato, endret_av from t275aos_endringsbehov";
        /// <summary>
        /// This is private, so only code inside cRelTables can use this spare-part select, and it
        /// ends with the configured timestamp column.
        /// </summary>
        private static string sel_t45reserve_del = "select resdel_k, navn, status, statusdato, kritikalitet, lev_k, kategori, lang_beskrivelse, altlev, utstyr_k, fabrikat, type_bet, serienr, enhet, pris, valuta_k, prisdato, levtid, alt_k, sertifikat, vdlhold_k, tegnnr, vekt, fabrikat_nr, modell_nr, lager_k, inst_k, tek_data, elnummer1, elnummer2, elnummer3, merknad, pos_nr, holdbarhet, opprettet_av, opprettet_dato, endret_av, endret_dato, " + FDVLib.cStartData.timestampfieldname + " from t45reserve_del";

        /// <summary>
        /// This is private, like sel_t45reserve_del. It lists delivery and invoice address fields
        /// and ends with the configured timestamp column.
        /// </summary>
        private static string sel_t90lager = "select reslager_k, navn, objid, lev_ref_pers, lev_adr_t1, lev_adr_t2, lev_adr_t3, lev_adr_t4, lev_tlf, lev_fax, lev_epost,fak_ref_pers, fak_adr_t1, fak_adr_t2, fak_adr_t3, fak_adr_t4, fak_tlf, fak_fax, fak_epost, " + FDVLib.cStartData.timestampfieldname + " from t90lager";

        /// <summary>
        /// This is a column list with a trailing space but no leading space. A caller must add its
        /// own space after "select", as in "select " + fields_t09bestilling + "from ...". The
        /// timestamp column is the last entry.
        /// </summary>
        private static string fields_t09bestilling = "bestref_k, reslager_k, bestdato, best_id, lev_k, rel_best, levdato, bestinfo_t, status, statusdato, konto, kostnadssted, kost_ansvarlig, kost_ansvarlig_firma, prosj_ref, rel_objectid, anmodet_av, anmodet_dato, leder_sign, leder_sign_av, leder_sign_dato, referansekode, behovsproves, onsket_lev_dato, budsjettert, varekjop, tjenester, inventarprotokoll, midler_tilgj, ekstra_midler_godkjent, ekstra_midler_godkjent_av, ekstra_midler_godkjent_dato, anmodn_godkjent, anmodn_godkjent_av, anmodn_godkjent_dato, anmodn_avvist, anmodn_avvist_av, anmodn_avvist_dato, rel_avtale, bestilling_godkjent, bestilling_godkjent_av, bestilling_godkjent_dato, anbudstype, behovsmelding_ref, opprettet_av, opprettet_dato, kategori, historikk, " + FDVLib.cStartData.timestampfieldname + " ";

        /// <summary>
        /// A private nested struct that holds three strings. As a value type it is copied whenever
        /// it is assigned or passed, and its fields start as null.
        /// </summary>
        struct tempadded {
            public string Tilst;
            public string Verdi;
            public string Param1;
        }
        /// <summary>
        /// A private nested struct of four strings that pairs a bestref and an indeks with a
        /// relbestref and a relindeks. Its fields default to null until they are set.
        /// </summary>
        struct movedlines {
            public string bestref;
            public string indeks;
            public string relbestref;
            public string relindeks;
        }

    }
}
