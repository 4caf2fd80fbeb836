/*
 * Rewrites stored SQL text in four configuration tables: listledetekster.lovsql,
 * jt_objsamlemapper.sql, isylov.lovsql and objektkonfig.listsql. Each method builds one UPDATE per
 * configuration row and passes it to RunCommand. Database-specific pieces (number-to-string, NVL
 * and date-to-integer expressions) are spliced in from isyDBC helpers, so the stored queries match
 * the target database. The constructor records the update flag and the target database type, and
 * reads the current type from isyDBC, before any of these methods run.
 */
using System.Data.SqlClient;
using System.Linq;
using FDVLib;

namespace FDVSQL.Installasjon
{
    public partial class isyConfigSQL
    {
        /// <summary>
        /// Oppdaterer Sql i listledetekster-tabellen fra Oracle til SQLServer
        /// </summary>
        public void UpdateListledetekster_LovSQL()
        {
            string s_sql = "";

            // Each statement writes a single-quoted SQL literal, so a helper fragment spliced into
            // it must not contain an unescaped single quote. The rows are keyed by listtype,
            // listnavn and indeks; a key with no matching row just updates zero rows. The
            // {paramnr} token is written into the stored text as-is and is not filled in here.
            // "order by 1" sorts on the first selected column, which is the isyNumberToString
            // fragment.
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p where v.maletype = p.maletype and p.paramnr = {paramnr} order by 1' where listtype = 'DETAIL' and listnavn = 'KODE_KONSEPT' and indeks = '8'";
            // The 21 updates all target distinct listnavn/indeks pairs, so their order does not
            // matter. Re-running the method writes the same text again as long as the helper
            // fragments are unchanged.
            RunCommand(s_sql);
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p where v.maletype = p.maletype and p.paramnr = {paramnr} order by 1' where listtype = 'DETAIL' and listnavn = 'KODE_KONSEPT' and indeks = '9'";
            RunCommand(s_sql);
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p where v.maletype = p.maletype and p.paramnr = {paramnr} order by 1' where listtype = 'DETAIL' and listnavn = 'KODE_KONSEPT' and indeks = '11'";
            RunCommand(s_sql);
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p where v.maletype = p.maletype and p.paramnr = {paramnr} order by 1' where listtype = 'DETAIL' and listnavn = 'KODE_TILS' and indeks = '8'";
            RunCommand(s_sql);
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p where v.maletype = p.maletype and p.paramnr = {paramnr} order by 1' where listtype = 'DETAIL' and listnavn = 'KODE_TILS' and indeks = '9'";
            RunCommand(s_sql);
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p where v.maletype = p.maletype and p.paramnr = {paramnr} order by 1' where listtype = 'DETAIL' and listnavn = 'KODE_TILS' and indeks = '11'";
            RunCommand(s_sql);
            // TILS_T_J, TILS_T_JS and TILS_T_JU share this select-list shape. isyNvl falls back
            // from t.beskrivelse to p.beskrivelse_lang. Only the subquery table and the key column
            // differ: t161tilstander_verdi by job_objectid here, t246js_tilstander by js_objectid
            // for TILS_T_JS.
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("t.objectid") + " Kode, " + isyDBC.isyNvl("t.beskrivelse", "p.beskrivelse_lang") + " Navn from t159tilstandsparam p, t160tilstander t where p.paramnr = t.paramnr and t.objectid in (select tilst_objectid from t161tilstander_verdi where job_objectid = {objectid})' where listtype = 'DETAIL' and listnavn = 'TILS_T_J' and indeks = '13'";
            RunCommand(s_sql);
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("t.objectid") + " Kode, " + isyDBC.isyNvl("t.beskrivelse", "p.beskrivelse_lang") + " Navn from t159tilstandsparam p, t160tilstander t where p.paramnr = t.paramnr and t.objectid in (select tilst_objectid from t246js_tilstander where js_objectid = {objectid})' where listtype = 'DETAIL' and listnavn = 'TILS_T_JS' and indeks = '13'";
            RunCommand(s_sql);
            // Same subquery as TILS_T_J, but stored at indeks 9 of TILS_T_JU instead of 13.
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("t.objectid") + " Kode, " + isyDBC.isyNvl("t.beskrivelse", "p.beskrivelse_lang") + " Navn from t159tilstandsparam p, t160tilstander t where p.paramnr = t.paramnr and t.objectid in (select tilst_objectid from t161tilstander_verdi where job_objectid = {objectid})' where listtype = 'DETAIL' and listnavn = 'TILS_T_JU' and indeks = '9'";
            RunCommand(s_sql);
            // From here on, the value list is reached through t160tilstander by object id rather
            // than directly by paramnr. The maletype values of the parameter behind that one
            // condition row are returned.
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = {tilst_objectid} order by 1' where listtype = 'DETAIL' and listnavn = 'TILS_T_JU' and indeks = '15'";
            RunCommand(s_sql);
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = {tilst_objectid} order by 1' where listtype = 'DETAIL' and listnavn = 'TILST_AVL1' and indeks = '2'";
            RunCommand(s_sql);
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = {tilst_objectid} order by 1' where listtype = 'DETAIL' and listnavn = 'TILST_AVL2' and indeks = '2'";
            RunCommand(s_sql);
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = {tilst_objectid} order by 1' where listtype = 'DETAIL' and listnavn = 'TILST_AVL3_BAND' and indeks = '3'";
            RunCommand(s_sql);
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = {tilst_objectid} order by 1' where listtype = 'DETAIL' and listnavn = 'TILST_AVL4' and indeks = '2'";
            RunCommand(s_sql);
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = {tilst_objectid} order by 1' where listtype = 'DETAIL' and listnavn = 'TILST_AVL4' and indeks = '3'";
            RunCommand(s_sql);
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = {tilst_objectid} order by 1' where listtype = 'DETAIL' and listnavn = 'TILST_AVL4' and indeks = '4'";
            RunCommand(s_sql);
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = {tilst_objectid} order by 1' where listtype = 'DETAIL' and listnavn = 'TILST_AVL5' and indeks = '2'";
            RunCommand(s_sql);
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = {tilst_objectid} order by 1' where listtype = 'DETAIL' and listnavn = 'TILST_AVL6' and indeks = '2'";
            RunCommand(s_sql);
            // TILSTAND_U uses the {objectid} token where the TILST_AVL rows above use
            // {tilst_objectid}; the rest of the query is the same.
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = {objectid} order by 1' where listtype = 'DETAIL' and listnavn = 'TILSTAND_U' and indeks = '2'";
            RunCommand(s_sql);
            s_sql = "update listledetekster set lovsql = 'select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = {objectid} order by 1' where listtype = 'DETAIL' and listnavn = 'TILSTAND_U' and indeks = '3'";
            RunCommand(s_sql);
            // No isyDBC fragment is used, so this text is identical for every database type. The
            // left outer joins keep pro rows that have no proproground/proground link, with the
            // ground columns null. The three scalar subqueries each return a single lookup column
            // per pro row.
            s_sql = "update listledetekster set lovsql = 'select pro.*,  (select zip_township from prozip where prozip_code = pro.prozip_code) as zip_township,  (select municipality from promunic where promunic_code = pro.promunic_code) as municipality,  (select name from protown where protown_code = pro.protown_code) as protown,  proground.komm,  proground.gnr,  proground.bnr,  proground.snr,  proground.fnr,  proground.proground_code  from pro left outer join proproground on (pro.pro_code = proproground.pro_code) left outer join proground on (proproground.proground_code = proground.proground_code)' where listtype = 'DETAIL' and listnavn = 'PROTRANSREL_OLD' and indeks = '0'";
            RunCommand(s_sql);
        }

        /// <summary>
        /// Rewrites the folder queries for two jt_objsamlemapper rows, chosen by objtypeid. Inside
        /// the outer literal, doubled quotes ('') become single quotes in the stored SQL.
        /// </summary>
        public void UpdateJT_Objsamlemapper_SQL()
        {
            string s_sql = "";

            // The stored query selects one row of constant folder attributes from dual only when
            // at least one t100jobbplan row matches. Such a row has a due date, converted to an
            // integer by the isyDBC helper, below the current date converted the same way, and a
            // status outside U, D, I, H and C. Otherwise the query returns no rows. The p_..._p
            // tokens stay literal in the stored text.
            s_sql = "update jt_objsamlemapper set sql = 'select ''Forfalte arbeidsordrer'' as MappeNavn_no, ''Due work orders'' as MappeNavn_en, ''Forfalte oppgaver'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''JOBPLAN_FORFACC'' as MappeKategori, ''Ordre'' as MappeIkon from dual ObjFolders where exists (select 1 from t100jobbplan u where " + isyDBC.isyDateToIntC("u.forfdato") + " < " + isyDBC.isyDateToIntNowC() + " and u.status_k not in (''U'',''D'',''I'',''H'',''C'') and u.k1 = ''p_k1_p'')' where objtypeid = 'FORF'";
            RunCommand(s_sql);
            // Differs from FORF in three ways: it matches on u.objid = p_objectid_p, written
            // without quotes and so compared as a bare value; it uses category JOBPLAN_FORF; and
            // it adds ParentKategori 'U'.
            s_sql = "update jt_objsamlemapper set sql = 'select ''Forfalte arbeidsordrer'' as MappeNavn_no, ''Due work orders'' as MappeNavn_en, ''Forfalte oppgaver'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''JOBPLAN_FORF'' as MappeKategori, ''Ordre'' as MappeIkon, ''U'' as ParentKategori from dual ObjFolders where exists (select 1 from t100jobbplan u where " + isyDBC.isyDateToIntC("u.forfdato") + " < " + isyDBC.isyDateToIntNowC() + " and u.status_k not in (''U'',''D'',''I'',''H'',''C'') and u.objid = p_objectid_p)' where objtypeid = 'litenforf'";
            RunCommand(s_sql);
        }

        /// <summary>
        /// Rewrites the lovsql of four isylov rows, chosen by kode, using the same splicing and
        /// quote-doubling as above.
        /// </summary>
        public void UpdateIsylov_LovSQL()
        {
            string s_sql = "";
            // The stored select returns the id and a display string built from the id text, a dash
            // and description, ordered by the id column.
            s_sql = "update isylov set lovsql = 'select ftaconsratio_id, " + isyDBC.isyNumberToString("ftaconsratio_id") + " || '' - '' || description from ftaconsratio order by 1' where kode = 'FTACONSRATIO'";
            RunCommand(s_sql);
            // Same value lookup as the TILST_AVL rows, but without "order by 1", so row order is
            // not fixed by the query.
            s_sql = "update isylov set lovsql = 'select " + isyDBC.isyNumberToString("v.rang") + ", v.beskrivelse_lang from t158maletype_verdi v, t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = {objectid}' where kode = 'TILST_VERDI'";
            RunCommand(s_sql);
            // The {proland_code} token sits inside doubled quotes, so it is compared as a string
            // literal in the stored query. u.objid goes through isyNumberToString here but not in
            // UTS_OBJGRPTYPE below.
            s_sql = "update isylov set lovsql = 'select " + isyDBC.isyNumberToString("u.objid") + " kode_skjult, " + isyDBC.isyNvl("u.navn", "o.description_lang") + " navn from utstyr u left outer join objgrptype o on (u.objgrp_code = o.objgrp_code and u.objgrp_type = o.objgrp_type) where u.proland_code = ''{proland_code}''' where kode = 'UTS_UTEANLOBJ'";
            RunCommand(s_sql);
            // Uses a fixed literal instead of a placeholder token, and leaves u.objid unconverted.
            s_sql = "update isylov set lovsql = 'select u.objid kode_skjult, " + isyDBC.isyNvl("u.navn", "o.description_lang") + " navn from utstyr u left outer join objgrptype o on (u.objgrp_code = o.objgrp_code and u.objgrp_type = o.objgrp_type) where u.proland_code = ''XXXXX''' where kode = 'UTS_OBJGRPTYPE'";
            RunCommand(s_sql);
        }

        /// <summary>
        /// Private: it can only be called from within isyConfigSQL. It updates listsql only for
        /// rows with kategori ART_LAGER, nivaa 1 and type STD.
        /// </summary>
        private void UpdateObjektKonfigListSQL()
        {
            // The stored query shows the stock count as text followed by a space and the unit, for
            // example count 5 and unit "stk" give "5 stk". Rows come only from part/stock pairs
            // with equal resdel_k and the quoted p_objectid_p stock code.
            string s_sql = "update objektkonfig set listsql = 'select r.resdel_k, r.navn, r.utstyr_k, " + isyDBC.isyNumberToString("rl.nuant") + "|| '' '' || r.enhet antall_pa_lager, r.type_bet, r.status, r.fabrikat, r.alt_k, rl.reol, rl.seksjon, rl.hylle, rl.skuff, r.modell_nr, r.serienr, r.fabrikat_nr from t45reserve_del r, t45reserve_del_pa_lager rl where r.resdel_k =rl.resdel_k and rl.reslager_k  = ''p_objectid_p''' where kategori = 'ART_LAGER' and nivaa = 1 and type = 'STD'";
            RunCommand(s_sql);
        }



        /// <summary>
        /// Only stores state; no database command is issued here. The isyDBC type is read into
        /// oldbtype separately from the s_dbtype argument, so both are available afterwards.
        /// </summary>
        public isyConfigSQL(bool b_update, string s_dbtype)
        {
            // b_update is kept in b_runupdatecommand for later use by the class.
            b_runupdatecommand = b_update;
            // Stores the target database type passed in by the caller, which may differ from the
            // type isyDBC currently reports.
            databasetype = s_dbtype;
            // Henter type database
            oldbtype = isyDBC.databasetype;
        }
    }
}
