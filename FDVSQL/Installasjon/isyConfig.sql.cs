/*
 * Rewrites the stored list query, the listsql column, of many rows in objektklassedefinisjon. Each
 * row gets one UPDATE and is picked by its kategori, child_kategori, variant and ds_tabellnavn.
 * The single method builds each statement as a string and hands it straight to RunCommand, reusing
 * one variable, so the statements run one after another in the order written. Every stored query
 * is itself an SQL string literal inside its UPDATE, which is why quotes within it are doubled. A
 * few statements splice in text returned by isyDBC.isyNvl or cDBFunctions.decode, so their stored
 * query is assembled while the method runs.
 */
using System.Windows.Forms;
using FDVLib;

namespace FDVSQL.Installasjon
{
    public partial class isyConfigSQL
    {
        /// <summary>
        /// Oppdater listsql
        /// </summary>
        public void UpdateObjektklassedefinisjon_ListSQL()
        {
            // One variable holds each statement in turn. Its empty starting value is overwritten
            // before the first RunCommand, so an empty string is never run.
            string sqlStrings1 = "";
            // Inside the outer literal, ''PRKSKJ'' becomes 'PRKSKJ', so the saved listsql reads:
            // select * from t29jobb_spesifikasjon where kategori = 'PRKSKJ'. Every statement below
            // follows this doubling rule. A single quote left undoubled would end the outer
            // literal early and break the UPDATE.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t29jobb_spesifikasjon where kategori = ''PRKSKJ''' where objektklassedefinisjon.kategori = 'ALLEJSUTEANL' and child_kategori = 'ALLEJSUTEANL' and variant = 'JS_ANL' and ds_tabellnavn = 'JS_ANL'";
            // Each UPDATE runs as soon as it is built, and the statements share no state. One
            // whose WHERE matches no row leaves the table unchanged.
            RunCommand(sqlStrings1);
            // variant = 'NULL' compares against the four-letter text NULL, not SQL null. A row
            // whose variant column is really null is not matched by this or any other 'NULL'
            // variant filter here.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from alletekster order by norwegian' where objektklassedefinisjon.kategori = 'ALLETEKSTER' and child_kategori = 'ALLETEKSTER' and variant = 'NULL' and ds_tabellnavn = 'ALLETEKSTER'";
            RunCommand(sqlStrings1);
            // Rows are chosen from utstyr only by utstyr_k being TRE. The ALLEUTEOBJ query below
            // keeps UTEOBJ rows whose utstyr_k test is not TRE, so the two lists are built from
            // opposite conditions.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from utstyr where utstyr_k = ''TRE''' where objektklassedefinisjon.kategori = 'ALLETRE' and child_kategori = 'ALLETRE' and variant = 'UTEOBJ' and ds_tabellnavn = 'TRE'";
            RunCommand(sqlStrings1);
            // The whole proland table is listed with no filter and no ordering.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from proland' where objektklassedefinisjon.kategori = 'ALLEUTEANL' and child_kategori = 'ALLEUTEANL' and variant = 'UTEANL' and ds_tabellnavn = 'UTEANL'";
            RunCommand(sqlStrings1);
            // isyDBC.isyNvl is evaluated in C# now, and its returned text is concatenated into the
            // stored query, so the saved listsql depends on what that call returns. Its second
            // argument ''N'' is already doubled because it lands inside the outer literal.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from utstyr where kategori = ''UTEOBJ'' and " + isyDBC.isyNvl("utstyr_k", "''N''") + " <> ''TRE''' where objektklassedefinisjon.kategori = 'ALLEUTEOBJ' and child_kategori = 'ALLEUTEOBJ' and variant = 'UTEOBJ' and ds_tabellnavn = 'UTEOBJ'";
            RunCommand(sqlStrings1);
            // This query names the cadimport columns instead of using *. It compares fsdraw_id to
            // p_objectid_p without quotes. The placeholder is stored as written and is not
            // replaced by this method.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select fsdraw_id, cad_object_handle, probld_code, probldfloor_code, probldrom_code, cad_entity_layer, cad_entity_type, blockname, cad_entity_text, cad_entity_area, cad_entity_length, ref_object_handle, status_code, message_txt, action_flag, date_run, fsuser_code, link_dwg_app, link_key, internal_id from cadimport where fsdraw_id = p_objectid_p' where objektklassedefinisjon.kategori = 'ARESULT' and child_kategori = 'ARESULT' and variant = 'NULL' and ds_tabellnavn = 'ARESULT'";
            RunCommand(sqlStrings1);
            // cDBFunctions.decode receives probld.probld_type, null, the quoted text Bygning and a
            // probldtype subquery. The expression it returns is stored under the alias
            // isyobjecttypename. {pro_code} stays in the stored text between quotes.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select probld.*, " + cDBFunctions.decode("probld.probld_type", "null", "''Bygning''", "(select description from probldtype where probld_type = probld.probld_type)") + " as isyobjecttypename from probld where pro_code = ''{pro_code}'' order by name' where objektklassedefinisjon.kategori = 'CPRO' and child_kategori = 'CPROBLD' and variant = 'STD' and ds_tabellnavn = 'cprobld'";
            RunCommand(sqlStrings1);
            // ALLETEKSTER, ENGELSK and SVENSK all read alletekster and differ only in the column
            // they sort by.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from alletekster order by english' where objektklassedefinisjon.kategori = 'ENGELSK' and child_kategori = 'ENGELSK' and variant = 'NULL' and ds_tabellnavn = 'ENGELSK'";
            RunCommand(sqlStrings1);
            // Here p_objectid_p sits inside doubled quotes, so it becomes a quoted string in the
            // stored query. This differs from the unquoted use in the cadimport, ftadamlist and
            // MASTERB queries.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from utstyr where probld_code = ''p_objectid_p''' where objektklassedefinisjon.kategori = 'EQUIPBLD' and child_kategori = 'EQUIPBLD' and variant = 'EQUIPBLD' and ds_tabellnavn = 'UTSTYR'";
            RunCommand(sqlStrings1);
            // Rows are filtered on objid with an unquoted placeholder and returned in
            // ftadamlist_id order.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from ftadamlist where objid = p_objectid_p order by ftadamlist_id' where objektklassedefinisjon.kategori = 'FTADAMLIST' and child_kategori = 'FTADAMLIST' and variant = 'NULL' and ds_tabellnavn = 'FTADAMLIST'";
            RunCommand(sqlStrings1);
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from isylov' where objektklassedefinisjon.kategori = 'ISYLOV' and child_kategori = 'ISYLOV' and variant = 'NULL' and ds_tabellnavn = 'ISYLOV'";
            RunCommand(sqlStrings1);
            // Modules are sorted by apptype first, then by indeks within each apptype.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from jtmoduler order by apptype, indeks' where objektklassedefinisjon.kategori = 'JTMODULLISTE' and child_kategori = 'JTMODULLISTE' and variant = 'STD' and ds_tabellnavn = 'jtmoduler'";
            RunCommand(sqlStrings1);
            // The stored value is the word FromCodeLeasePro, not a SELECT statement. It is written
            // into listsql as plain text like every other value here.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'FromCodeLeasePro' where objektklassedefinisjon.kategori = 'LEALEASE' and child_kategori = 'LEASEPRO' and variant = 'STD' and ds_tabellnavn = 'LEASEPRO'";
            RunCommand(sqlStrings1);
            // Unlike most rows, kategori and child_kategori differ here (MASTERB and JS_MASTERB),
            // and both must match for the update to apply.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t29jobb_spesifikasjon where objid = p_objectid_p' where objektklassedefinisjon.kategori = 'MASTERB' and child_kategori = 'JS_MASTERB' and variant = 'NULL' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(sqlStrings1);
            // The MVNDCON row and the MVNDCONTYPE row that follows receive identical query text.
            // Each UPDATE matches only its own kategori, so both statements are needed.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * FROM mvndcon where mvndcon_type = ''p_objectid_p''' where objektklassedefinisjon.kategori = 'MVNDCON' and child_kategori = 'MVNDCON' and variant = 'STD' and ds_tabellnavn = 'MVNDCON'";
            RunCommand(sqlStrings1);
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * FROM mvndcon where mvndcon_type = ''p_objectid_p''' where objektklassedefinisjon.kategori = 'MVNDCONTYPE' and child_kategori = 'MVNDCON' and variant = 'STD' and ds_tabellnavn = 'MVNDCON'";
            RunCommand(sqlStrings1);
            // LIKE ''UTEANL%'' matches every kategori beginning with UTEANL, including UTEANL
            // itself. Results are ordered by kategori, then sortering.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from objektklassedefinisjon where kategori like ''UTEANL%'' order by kategori, sortering' where objektklassedefinisjon.kategori = 'OBJKLASSEEKS' and child_kategori = 'OBJKLASSEEKS' and variant = 'STD' and ds_tabellnavn = 'objektklassedefinisjon'";
            RunCommand(sqlStrings1);
            // The delete_flag test keeps rows whose flag is null explicitly, because null <> -1 is
            // unknown in SQL and would drop them. The validprobld comparison sets a literal equal
            // to itself, so it removes no rows. The CASE yields Bygning when probld_type is null;
            // otherwise it looks up the probldtype description.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select probld.*, case when probld.probld_type is null then ''Bygning'' else (select description from probldtype where probld_type = probld.probld_type) end as isyobjecttypename from probld where (delete_flag is null or delete_flag <> - 1) and (''validprobld'' = ''validprobld'') and pro_code = ''{pro_code}'' order by name' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'PROBLD' and variant = 'STD' and ds_tabellnavn = 'probld'";
            RunCommand(sqlStrings1);
            // Grounds are found through proproground: only proground_code values linked to the
            // project code that replaces {_objectid_} are listed.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from proground where proground_code in (select proground_code from proproground WHERE pro_code=''{_objectid_}'')' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'PROPROGROUND' and variant = 'STD' and ds_tabellnavn = 'proground'";
            RunCommand(sqlStrings1);
            // The CASE takes the first WHEN that holds, in this order: a t243individ row pointing
            // at the object through funksjon_objectid, then utstyr_k, then objgrp_code without
            // objgrp_type, then objgrp_code with objgrp_type, else the t200obj_hier label for
            // kategori and nivaa. For example, a row with both utstyr_k and objgrp_code set gets
            // its t77utstyr_type description, because that WHEN comes first. Only rows with
            // parent_objid 0 and no probld_code are listed.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select u.*, case when exists (select 1 from t243individ where funksjon_objectid = u.objid) then (select ut1.beskrivelse_lang from t77utstyr_type ut1,t243individ ind1 where ut1.kategori = ''C'' and ut1.utstyr_k = ind1.utstyr_k and ind1.funksjon_objectid = u.objid) when u.utstyr_k is not null then (select ut1.beskrivelse_lang from t77utstyr_type ut1 where ut1.kategori = u.kategori and ut1.utstyr_k = u.utstyr_k) when u.objgrp_code is not null and u.objgrp_type is null then (select " + isyDBC.isyNvl("o.description_lang", "description") + " from objgrp o where o.objgrp_code = u.objgrp_code) when u.objgrp_code is not null and u.objgrp_type is not null then (select " + isyDBC.isyNvl("o.description_lang", "description") + " from objgrptype o where o.objgrp_code = u.objgrp_code and o.objgrp_type = u.objgrp_type) else (select h.ledetekst_lang from t200obj_hier h where h.kategori = u.kategori and h.nivaa = u.nivaa) end as isyobjecttypename from utstyr u where pro_code = ''{_objectid_}'' and parent_objid = 0 and probld_code is null' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'ANLKOMP' and variant = 'STD' and ds_tabellnavn = 'utstyr'";
            RunCommand(sqlStrings1);
            // Each dsp_ column joins a description and its code with ||. A status row with
            // description Open and code O therefore shows as Open (O). The location columns reuse
            // the names pro_code, probld_code and so on but hold names or descriptions, and each
            // is null when its code is null. Rows come from pairing mvndcontsbld with mvndcon on
            // mvndcon_code, limited to the project code.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select mb.mvndcontsbld_id, mb.mvndcon_code, mb.revision, (select description||'' (''||mvndcon_status||'')'' from mvndconstatus where mvndcon_status= m.mvndcon_status) as dsp_mvndcon_status, (select description||'' (''||mvndcon_type||'')'' from mvndcontype where mvndcon_type= m.mvndcon_type) as dsp_mvndcon_type, m.description, m.notes, m.start_date, m.end_date, (select company_name||'' (''||ecocompany_code||'')'' from ecocompany where ecocompany_code= m.ecocompany_code) as dsp_ecocompany_code, (select description||'' (''||mworkshop_code||'')'' from mworkshop where mworkshop_code= m.mworkshop_code) as dsp_mworkshop_code, (select person_t from t146person where person_k = m.vend_fsuser_code) as dsp_vend_fsuser_code, (select vendor_name from mvendor where ecocompany_code= m.ecocompany_code and mvendor_code= m.mvendor_code) as dsp_mvendor_code, m.tothours, m.unit_cost, (select description||'' (''||mvndinvplan_code||'')'' from mvndinvplan where mvndinvplan_code= m.mvndinvplan_code) as dsp_mvndinvplan_code, (select description||'' (''||mwoassign_type||'')'' from mwoassigntype where mwoassign_type= m.mwoassign_type) as dsp_mwoassign_type, case when mb.pro_code is null then null else (select name from pro where pro_code = mb.pro_code) end as pro_code, case when mb.probld_code is null then null else (select name from probld where probld_code = mb.probld_code) end as probld_code, case when mb.probldfloor_code is null then null else (select description from probldfloor where probld_code = mb.probld_code and probldfloor_code = mb.probldfloor_code) end as probldfloor_code, case when mb.probldrom_code is null then null else (select description from probldrom where probld_code = mb.probld_code and probldrom_code = mb.probldrom_code) end as probldrom_code, case when mb.probldflat_code is null then null else (select name from probldflat where probld_code = mb.probld_code and probldflat_code = mb.probldflat_code) end as probldflat_code, case when mb.probldzone_code is null then null else (select description from probldzone where probld_code = mb.probld_code and probldzone_code = mb.probldzone_code) end as probldzone_code, case when mb.proground_code is null then null else (select name from proground where proground_code = mb.proground_code) end as proground_code, case when mb.proland_code is null then null else (select description from proland where proland_code = mb.proland_code) end as proland_code from mvndcontsbld mb, mvndcon m where mb.pro_code = ''{_objectid_}'' and mb.mvndcon_code = m.mvndcon_code' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'AVTALER' and variant = 'STD' and ds_tabellnavn = 'mvndcontsbld'";
            RunCommand(sqlStrings1);
            // Rights are utstyr rows with kategori R for the project, while the row being updated
            // has ds_tabellnavn bruksrett.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from utstyr where kategori = ''R'' and pro_code = ''{_objectid_}''' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'RETTIGHETER' and variant = 'STD' and ds_tabellnavn = 'bruksrett'";
            RunCommand(sqlStrings1);
            // proorg rows are matched on pro_code, whereas the building-level PROORG queries
            // further down match on probld_code.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * FROM proorg WHERE pro_code=''{_objectid_}''' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(sqlStrings1);
            // Images and documents are found through objekt_rel_tekst: kode_1 holds the owning
            // code and kode_2 the t110dok_dokument objectid. Only reltype separates images
            // (PRO_IMAGE) from documents (PRO_DOC).
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t110dok_dokument where objectid in (select kode_2 from objekt_rel_tekst where reltype = ''PRO_IMAGE'' and kode_1 = ''{pro_code}'')' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'PRO_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_i'";
            RunCommand(sqlStrings1);
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t110dok_dokument where objectid in (select kode_2 from objekt_rel_tekst where reltype = ''PRO_DOC'' and kode_1 = ''{pro_code}'')' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'PRO_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_d'";
            RunCommand(sqlStrings1);
            // {objid} is stored without quotes, unlike {_objectid_} and {pro_code}. Any text put
            // in its place becomes part of the SQL as is.
            sqlStrings1 = "update objektklassedefinisjon set listsql= 'select * from t119feil where type = ''F'' and objid = {objid}' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'F' and variant = 'STD' and ds_tabellnavn = 't119feil'";
            RunCommand(sqlStrings1);
            // The JS and JOBPLAN children filter by objid in the same way as the F child, for PRO,
            // PROBLD and PROGROUND alike.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t29jobb_spesifikasjon where objid = {objid}' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'JS' and variant = 'STD' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(sqlStrings1);
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t100jobbplan where objid = {objid}' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'JOBPLAN' and variant = 'STD' and ds_tabellnavn = 't100jobbplan'";
            RunCommand(sqlStrings1);
            // 'PRO_' with a trailing underscore is a different kategori value from 'PRO', and the
            // = comparison matches it exactly.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from prorightofuse where pro_code = ''{_objectid_}''' where objektklassedefinisjon.kategori = 'PRO_' and child_kategori = 'PRORIGHTOFUSE' and variant = 'STD' and ds_tabellnavn = 'prorightofuse'";
            RunCommand(sqlStrings1);
            // At building level, rights are matched on probld_code instead of pro_code.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from utstyr where kategori = ''R'' and probld_code = ''{_objectid_}''' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'RETTIGHETERBLD' and variant = 'STD' and ds_tabellnavn = 'utstyr'";
            RunCommand(sqlStrings1);
            // The type-name CASE is the same as in the PRO component list. At building level,
            // however, a row qualifies when no utstyr row has its parent_objid as objid. For
            // example, parent_objid 0 passes as long as no utstyr row has objid 0, and so does a
            // parent id pointing at a removed row.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select u.*, case when exists (select 1 from t243individ where funksjon_objectid = u.objid) then (select ut1.beskrivelse_lang from t77utstyr_type ut1,t243individ ind1 where ut1.kategori = ''C'' and ut1.utstyr_k = ind1.utstyr_k and ind1.funksjon_objectid = u.objid) when u.utstyr_k is not null then (select ut1.beskrivelse_lang from t77utstyr_type ut1 where ut1.kategori = u.kategori and ut1.utstyr_k = u.utstyr_k) when u.objgrp_code is not null and u.objgrp_type is null then (select " + isyDBC.isyNvl("o.description_lang", "description") + " from objgrp o where o.objgrp_code = u.objgrp_code) when u.objgrp_code is not null and u.objgrp_type is not null then (select " + isyDBC.isyNvl("o.description_lang", "description") + " from objgrptype o where o.objgrp_code = u.objgrp_code and o.objgrp_type = u.objgrp_type) else (select h.ledetekst_lang from t200obj_hier h where h.kategori = u.kategori and h.nivaa = u.nivaa) end as isyobjecttypename from utstyr u where probld_code = ''{_objectid_}'' and not exists(select 1 from utstyr where objid = u.parent_objid)' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'ANLKOMP' and variant = 'STD' and ds_tabellnavn = 'utstyr'";
            RunCommand(sqlStrings1);
            // This text is repeated for the PROBLDFLAT, PROBLDFLOOR, PROBLDROM and PROBLDZONE rows
            // below.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * FROM proorg WHERE probld_code=''{_objectid_}''' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(sqlStrings1);
            // Same lookup as the project images, with reltype PROBLD_IMAGE and the building code
            // as kode_1.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t110dok_dokument where objectid in (select kode_2 from objekt_rel_tekst where reltype = ''PROBLD_IMAGE'' and kode_1 = ''{probld_code}'')' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'PROBLD_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_i'";
            RunCommand(sqlStrings1);
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t110dok_dokument where objectid in (select kode_2 from objekt_rel_tekst where reltype = ''PROBLD_DOC'' and kode_1 = ''{probld_code}'')' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'PROBLD_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_d'";
            RunCommand(sqlStrings1);
            // Here {_objectid_} is compared, quoted, to probld_code, while the top-level
            // FTADAMLIST query compares objid to an unquoted p_objectid_p.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * FROM ftadamlist WHERE probld_code=''{_objectid_}''' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'FTADAMLIST' and variant = 'STD' and ds_tabellnavn = 'ftadamlist'";
            RunCommand(sqlStrings1);
            // Error rows of type F are filtered by objid exactly as for PRO.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t119feil where type = ''F'' and objid = {objid}' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'F' and variant = 'STD' and ds_tabellnavn = 't119feil'";
            RunCommand(sqlStrings1);
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t29jobb_spesifikasjon where objid = {objid}' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'JS' and variant = 'STD' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(sqlStrings1);
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t100jobbplan where objid = {objid}' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'JOBPLAN' and variant = 'STD' and ds_tabellnavn = 't100jobbplan'";
            RunCommand(sqlStrings1);
            // 'PROBLD_' is a separate kategori value from 'PROBLD', in the same way as 'PRO_'
            // above.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from probldproground WHERE probld_code=''{_objectid_}''' where objektklassedefinisjon.kategori = 'PROBLD_' and child_kategori = 'PROBLDPROGROUND' and variant = 'STD' and ds_tabellnavn = 'probldproground'";
            RunCommand(sqlStrings1);
            // The flat, floor, room and zone rows all store a query that filters proorg on
            // probld_code. The list therefore depends only on the building code in {_objectid_},
            // not on a flat, floor, room or zone code.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * FROM proorg WHERE probld_code=''{_objectid_}''' where objektklassedefinisjon.kategori = 'PROBLDFLAT' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(sqlStrings1);
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * FROM proorg WHERE probld_code=''{_objectid_}''' where objektklassedefinisjon.kategori = 'PROBLDFLOOR' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(sqlStrings1);
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * FROM proorg WHERE probld_code=''{_objectid_}''' where objektklassedefinisjon.kategori = 'PROBLDROM' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(sqlStrings1);
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * FROM proorg WHERE probld_code=''{_objectid_}''' where objektklassedefinisjon.kategori = 'PROBLDZONE' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(sqlStrings1);
            // Buildings are selected by proground_code and get the same literal CASE for
            // isyobjecttypename as the PRO building list.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select probld.*, case when probld.probld_type is null then ''Bygning'' else (select description from probldtype where probld_type = probld.probld_type) end as isyobjecttypename from probld where proground_code = ''{proground_code}'' order by name' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'PROBLD' and variant = 'STD' and ds_tabellnavn = 'probld'";
            RunCommand(sqlStrings1);
            // The PROGROUND rights list filters utstyr on pro_code with {_objectid_}, the same
            // text as the PRO RETTIGHETER query. Only ds_tabellnavn differs: utstyr here,
            // bruksrett there.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from utstyr where kategori = ''R'' and pro_code = ''{_objectid_}''' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'RETTIGHETER' and variant = 'STD' and ds_tabellnavn = 'utstyr'";
            RunCommand(sqlStrings1);
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * FROM proorg WHERE pro_code=''{_objectid_}''' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(sqlStrings1);
            // PROGROUND reuses the PRO_IMAGE and PRO_DOC reltypes keyed on {pro_code}, so it
            // stores the same document queries as PRO.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t110dok_dokument where objectid in (select kode_2 from objekt_rel_tekst where reltype = ''PRO_IMAGE'' and kode_1 = ''{pro_code}'')' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'PRO_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_i'";
            RunCommand(sqlStrings1);
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t110dok_dokument where objectid in (select kode_2 from objekt_rel_tekst where reltype = ''PRO_DOC'' and kode_1 = ''{pro_code}'')' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'PRO_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_d'";
            RunCommand(sqlStrings1);
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t119feil where type = ''F'' and objid = {objid}' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'F' and variant = 'STD' and ds_tabellnavn = 't119feil'";
            RunCommand(sqlStrings1);
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t29jobb_spesifikasjon where objid = {objid}' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'JS' and variant = 'STD' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(sqlStrings1);
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t100jobbplan where objid = {objid}' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'JOBPLAN' and variant = 'STD' and ds_tabellnavn = 't100jobbplan'";
            RunCommand(sqlStrings1);
            // PROLOV stores the PRO building query without the delete_flag and validprobld
            // conditions, so buildings whose delete_flag is -1 are included.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select probld.*, case when probld.probld_type is null then ''Bygning'' else (select description from probldtype where probld_type = probld.probld_type) end as isyobjecttypename from probld where pro_code = ''{pro_code}'' order by name' where objektklassedefinisjon.kategori = 'PROLOV' and child_kategori = 'PROBLDLOV' and variant = 'STD' and ds_tabellnavn = 'PROBLDLOV'";
            RunCommand(sqlStrings1);
            // This query repeats the isyNvl test on utstyr_k against TRE, filtered by
            // proland_code. The UTEANL/UTEOBJ row further down stores the same text.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from utstyr where proland_code = ''{_objectid_}'' and " + isyDBC.isyNvl("utstyr_k", "''N''") + " <> ''TRE''' where objektklassedefinisjon.kategori = 'REP_UTEANL' and child_kategori = 'UTEOBJ' and variant = 'NULL' and ds_tabellnavn = 'UTEOBJ'";
            RunCommand(sqlStrings1);
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from alletekster order by swedish' where objektklassedefinisjon.kategori = 'SVENSK' and child_kategori = 'SVENSK' and variant = 'NULL' and ds_tabellnavn = 'SVENSK'";
            RunCommand(sqlStrings1);
            // The subquery gathers every proland_code in the plant group given by p_objectid_p.
            // Trees from all those plants are listed together.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from utstyr where utstyr_k = ''TRE'' and proland_code in (select proland_code from proland where prolandgroup_code = ''p_objectid_p'')' where objektklassedefinisjon.kategori = 'TREFORANL' and child_kategori = 'TREFORANL' and variant = 'UTEOBJ' and ds_tabellnavn = 'TRE'";
            RunCommand(sqlStrings1);
            // ALLEUTEOBJ takes every utstyr row of the plant with no utstyr_k test. The UTEOBJ and
            // TRE children below split the rows by whether utstyr_k is TRE.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from utstyr where proland_code = ''{proland_code}''' where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'ALLEUTEOBJ' and variant = 'NULL' and ds_tabellnavn = 'UTEOBJ'";
            RunCommand(sqlStrings1);
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from utstyr where proland_code = ''{_objectid_}'' and " + isyDBC.isyNvl("utstyr_k", "''N''") + " <> ''TRE''' where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'UTEOBJ' and variant = 'NULL' and ds_tabellnavn = 'UTEOBJ'";
            RunCommand(sqlStrings1);
            // Equality with TRE excludes rows whose utstyr_k is null, because null = 'TRE' is not
            // true in SQL.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from utstyr where proland_code = ''{_objectid_}'' and utstyr_k = ''TRE''' where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'TRE' and variant = 'NULL' and ds_tabellnavn = 'TRE'";
            RunCommand(sqlStrings1);
            // UNION merges the plant's own objectid with the objid of each utstyr row on that
            // plant. History for the plant and for its objects therefore appears in one list.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t24jobb_historikk where objid in (select objectid from proland where proland_code = ''p_objectid_p'' union select objid from utstyr where proland_code = ''p_objectid_p'')' where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'HIST_UTEANLOBJREL' and variant = 'NULL' and ds_tabellnavn = 't24jobb_historikk'";
            RunCommand(sqlStrings1);
            // Job specifications are reached through utstyr, so only those tied to an object on
            // the plant are listed, not ones whose objid is the plant itself.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t29jobb_spesifikasjon where objid in (select objid from utstyr where proland_code = ''{proland_code}'')' where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'JS_ANL' and variant = 'NULL' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(sqlStrings1);
            // Error rows of type F need the plant's proland_code. They must also have a null objid
            // or the plant's own objectid. For example, an error with objid null is kept, while
            // one whose objid belongs to an utstyr row on the plant is left out.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t119feil where type = ''F'' and proland_code = ''{proland_code}'' and  (objid is null or objid in (select objectid from proland where proland_code = ''{proland_code}''))' where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'F' and variant = 'STD' and ds_tabellnavn = 't119feil'";
            RunCommand(sqlStrings1);
            // Job plans are matched directly on proland_code, with no objid condition.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t100jobbplan where proland_code = ''{proland_code}''' where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'JOBPLAN' and variant = 'STD' and ds_tabellnavn = 't100jobbplan'";
            RunCommand(sqlStrings1);
            // The UTEOBJ history child stores the same text as the UTEANL history query above, and
            // is also keyed by p_objectid_p.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t24jobb_historikk where objid in (select objectid from proland where proland_code = ''p_objectid_p'' union select objid from utstyr where proland_code = ''p_objectid_p'')' where objektklassedefinisjon.kategori = 'UTEOBJ' and child_kategori = 'HIST_UTEOBJREL' and variant = 'NULL' and ds_tabellnavn = 't24jobb_historikk'";
            RunCommand(sqlStrings1);
            // Workflow setup rows are listed in id order with no filter.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t271workflow_setup order by id' where objektklassedefinisjon.kategori = 'WFSETUP' and child_kategori = 'WFSETUP' and variant = 'NULL' and ds_tabellnavn = 't271workflow_setup'";
            RunCommand(sqlStrings1);
            // Workflow types are listed by kode.
            sqlStrings1 = "update objektklassedefinisjon set listsql = 'select * from t273workflow_types order by kode' where objektklassedefinisjon.kategori = 'WFTYPES' and child_kategori = 'WFTYPES' and variant = 'NULL' and ds_tabellnavn = 't273workflow_types'";
            RunCommand(sqlStrings1);
        }
    }
}
