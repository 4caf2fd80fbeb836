/*
 * Fills the select_kommando column of objektklassedefinisjon with fixed SQL text. For each row key
 * it builds one update statement in a local string and hands it to RunCommand, one call per
 * statement, from top to bottom. Each key is the four values kategori, child_kategori, variant and
 * ds_tabellnavn. The only state shared between steps is the local commandText, which every step
 * overwrites before use. Where isyDBC is called, its output is joined into the string as the
 * statement is built, so the stored text holds finished SQL for the database in use rather than a
 * call. The order of the statements only changes the result where two statements name the same
 * key; in that case the later one wins.
 */
using System.Linq;
using FDVLib;

namespace FDVSQL.Installasjon
{
    public partial class isyConfigSQL
    {
        /// <summary>
        /// Rewrites the stored select text in objektklassedefinisjon for every known combination of
        /// kategori, child_kategori, variant and ds_tabellnavn. Each statement sets one constant
        /// value, so running the method again leaves the same result. A key with no matching row
        /// updates zero rows and inserts nothing.
        /// </summary>
        public void UpdateObjektklassedefinisjon_Select_Kommando()
        {
            // Reused for every statement. Each assignment replaces the previous text completely
            // before RunCommand runs it.
            string commandText = "";

            // Inside the outer single-quoted literal, doubled quotes ('') become one quote in the
            // stored statement. ''PRKSKJ'' is therefore stored as 'PRKSKJ'. Any quote added to a
            // stored statement must be doubled the same way, or the update statement itself
            // breaks.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t29jobb_spesifikasjon where kategori = ''PRKSKJ''' where objektklassedefinisjon.kategori = 'ALLEJSUTEANL' and child_kategori = 'ALLEJSUTEANL' and variant = 'JS_ANL' and ds_tabellnavn = 'JS_ANL'";
            // The stored text for ALLEJSUTEANL has no token at all. It filters job specifications
            // on a fixed kategori value only, so it returns the same set whichever parent row it
            // is read under.
            RunCommand(commandText);

            // variant = 'NULL' matches the four-letter text NULL, not a database null. Rows whose
            // variant is really null are never matched by these updates.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from alletekster order by norwegian' where objektklassedefinisjon.kategori = 'ALLETEKSTER' and child_kategori = 'ALLETEKSTER' and variant = 'NULL' and ds_tabellnavn = 'ALLETEKSTER'";
            // ALLETEKSTER sorts alletekster by the norwegian column. ENGELSK and SVENSK further
            // down store selects of the same table, sorted by english and by swedish, so the three
            // rows differ only in their sort column.
            RunCommand(commandText);

            // Plain equality with TRE keeps tree rows only. A row whose utstyr_k is null never
            // equals TRE, so untyped equipment falls outside this set and is picked up by the
            // ALLEUTEOBJ text instead.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from utstyr where utstyr_k = ''TRE''' where objektklassedefinisjon.kategori = 'ALLETRE' and child_kategori = 'ALLETRE' and variant = 'UTEOBJ' and ds_tabellnavn = 'TRE'";
            RunCommand(commandText);

            // Lists every proland row ordered by proland_code, with no filter and no token.
            // BYDELER/UTEANL further down reads the same table in the same order, but limited to
            // one town.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from proland order by proland_code' where objektklassedefinisjon.kategori = 'ALLEUTEANL' and child_kategori = 'ALLEUTEANL' and variant = 'UTEANL' and ds_tabellnavn = 'UTEANL'";
            RunCommand(commandText);

            // The null substitute for utstyr_k keeps rows whose utstyr_k is null. A plain
            // "utstyr_k <> 'TRE'" would drop them, because a comparison with null is never true.
            // With the substitute, a null utstyr_k compares as 'N' <> 'TRE' and the row stays, so
            // this set plus the 'TRE' set of ALLETRE covers every utstyr row.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from utstyr where " + isyDBC.isyNvl("utstyr_k", "''N''") + " <> ''TRE''' where objektklassedefinisjon.kategori = 'ALLEUTEOBJ' and child_kategori = 'ALLEUTEOBJ' and variant = 'UTEOBJ' and ds_tabellnavn = 'UTEOBJ'";
            // The nvl expression is produced by isyDBC while this C# string is assembled. The
            // stored text therefore carries that expression as plain SQL, and it has to be stored
            // again if the target database changes.
            RunCommand(commandText);

            // The fsdraw_id value is fixed in the stored text. It is not a placeholder.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from cadimport where fsdraw_id = 201' where objektklassedefinisjon.kategori = 'ARESULT' and child_kategori = 'ARESULT' and variant = 'NULL' and ds_tabellnavn = 'ARESULT'";
            RunCommand(commandText);

            // Brace tokens such as {kode} are stored verbatim. This method never substitutes them.
            // An unquoted token like this one ends up compared as a number; a token wrapped in
            // doubled quotes ends up compared as a string.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t151artskode where kode={kode}' where objektklassedefinisjon.kategori = 'ARTSKODE' and child_kategori = 'ARTSKODE' and variant = 'STD' and ds_tabellnavn = 'ARTSKODE'";
            RunCommand(commandText);

            // ASTAREATYPE, ASTCLS and ASTCLSTYPE each store an unfiltered select of their own
            // table under variant STD. Each of these keys repeats one name in kategori,
            // child_kategori and ds_tabellnavn.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from astareatype' where objektklassedefinisjon.kategori = 'ASTAREATYPE' and child_kategori = 'ASTAREATYPE' and variant = 'STD' and ds_tabellnavn = 'ASTAREATYPE'";
            RunCommand(commandText);

            // No order by is stored, so the rows come back in whatever order the database returns
            // them. Because the text uses select *, a column added to astcls shows up without any
            // change here.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from astcls' where objektklassedefinisjon.kategori = 'ASTCLS' and child_kategori = 'ASTCLS' and variant = 'STD' and ds_tabellnavn = 'ASTCLS'";
            RunCommand(commandText);

            // Like ASTCLS, this text has no filter and no sort. The where clause of the update
            // names all four key parts, so it only touches the row that has exactly these four
            // values.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from astclstype' where objektklassedefinisjon.kategori = 'ASTCLSTYPE' and child_kategori = 'ASTCLSTYPE' and variant = 'STD' and ds_tabellnavn = 'ASTCLSTYPE'";
            RunCommand(commandText);

            // This row mixes an unquoted numeric token ({cadrule_id}) with a quoted string token
            // (''{cadblock_code}''). Keep that quoting if either token is renamed.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM cadblockattrib WHERE cadrule_id={cadrule_id} AND cadblock_code=''{cadblock_code}''' where objektklassedefinisjon.kategori = 'BLOCKATTRIB' and child_kategori = 'BLOCKATTRIB' and variant = 'STD' and ds_tabellnavn = 'BLOCKATTRIB'";
            // BLOCKATTRIB reads the same cadblockattrib table as CADRULE/CADBLOCKATTRIB further
            // down. It narrows the rows further, by block code as well as rule id.
            RunCommand(commandText);

            // The equipment row is picked by objid = {objectid}. The token is unquoted, so the
            // value put in its place is compared as a number. A value that is not numeric makes
            // the stored statement fail rather than match nothing.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from utstyr where objid = {objectid}' where objektklassedefinisjon.kategori = 'BRUKSRETT' and child_kategori = 'BRUKSRETT' and variant = 'NULL' and ds_tabellnavn = 'BRUKSRETT'";
            RunCommand(commandText);

            // The UNION merges equipment ids from t276bruksrett and t282bruksrett_rel and removes
            // duplicates. A right linked through both tables is listed once. {progroundgroup_code}
            // appears in both branches and both must stay in step.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select  (select beskrivelse_lang from t77utstyr_type where kategori = ''R'' and utstyr_k = u.utstyr_k) bruksrettype, (select e.name from ecoorg e, t137uts_tekn t where t.tekn_verdi = e.ecoorg_code and t.tek_nr = 2 and t.objid = u.objid) forvalter, u.merk, u.objid, u.kategori, u.nivaa, u.navn, u.utstyr_k from utstyr u where u.kategori = ''R'' and u.utstyr_k = ''{utstyr_k}'' and u.objid in  (select b.equip_objectid from t276bruksrett b, proground p where b.proground_code = p.proground_code and p.progroundgroup_code = ''{progroundgroup_code}'' union select b2.objid from t282bruksrett_rel b2, proground p2 where b2.proground_code = p2.proground_code and p2.progroundgroup_code = ''{progroundgroup_code}'' )' where objektklassedefinisjon.kategori = 'BRUKSRETTGR1' and child_kategori = 'BRUKSRETT' and variant = 'NULL' and ds_tabellnavn = 'BRUKSRETT'";
            // Rows need kategori R in utstyr and the type given in {utstyr_k}. bruksrettype and
            // forvalter are scalar subqueries, so a right with no type row, or no manager link
            // with tek_nr 2, shows null in that column instead of being dropped.
            RunCommand(commandText);

            // BRUKSRETTROOT/BRUKSRETTROOT and BRUKSRETTROOT/BRUKSRETTTYPE carry identical text.
            // Both rows are keyed separately, so a change to one does not reach the other.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t77utstyr_type where kategori = ''R''' where objektklassedefinisjon.kategori = 'BRUKSRETTROOT' and child_kategori = 'BRUKSRETTROOT' and variant = 'NULL' and ds_tabellnavn = 'BRUKSRETTROOT'";
            // The kategori R filter on t77utstyr_type is the same one the BRUKSRETT subqueries use
            // to look up bruksrettype. The root therefore lists exactly the types those names are
            // taken from.
            RunCommand(commandText);

            // Only child_kategori and ds_tabellnavn differ from the statement above. The where
            // clause must name all four key values, so a statement copied without changing them
            // would overwrite the text of the wrong row.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t77utstyr_type where kategori = ''R''' where objektklassedefinisjon.kategori = 'BRUKSRETTROOT' and child_kategori = 'BRUKSRETTTYPE' and variant = 'NULL' and ds_tabellnavn = 'BRUKSRETTTYPE'";
            RunCommand(commandText);

            // Echoing ''{utstyr_k}'' as a column carries the chosen type down to each group row.
            // The same token is repeated three times and all three must match.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select progroundgroup.*, ''{utstyr_k}'' utstyr_k from progroundgroup where progroundgroup_code in (select progroundgroup_code from proground where proground_code in (select b.proground_code from t276bruksrett b, utstyr u where b.equip_objectid = u.objid and u.utstyr_k = ''{utstyr_k}'' union select b2.proground_code from t282bruksrett_rel b2, utstyr u2 where b2.objid = u2.objid and u2.utstyr_k = ''{utstyr_k}'' ) )' where objektklassedefinisjon.kategori = 'BRUKSRETTTYPE' and child_kategori = 'BRUKSRETTGR1' and variant = 'NULL' and ds_tabellnavn = 'BRUKSRETTGR1'";
            // A group appears once even when it is reached through both t276bruksrett and
            // t282bruksrett_rel. Both the UNION and the in lists remove duplicate codes before
            // progroundgroup rows are chosen.
            RunCommand(commandText);
            
            // This is the third row that stores the kategori R type list, next to the two
            // BRUKSRETTROOT rows above. A change to the list text needs all three updates changed.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t77utstyr_type where kategori = ''R''' where objektklassedefinisjon.kategori = 'BRUKSRETTTYPE' and child_kategori = 'BRUKSRETTTYPE' and variant = 'NULL' and ds_tabellnavn = 'BRUKSRETTTYPE'";
            RunCommand(commandText);

            // Here {utstyr_k} is unquoted, unlike BRUKSRETTGR1 above where it sits inside quotes.
            // Whatever fills it must already carry its own quoting.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select  (select beskrivelse_lang from t77utstyr_type where kategori = ''R'' and utstyr_k = u.utstyr_k) bruksrettype, (select e.name from ecoorg e, t137uts_tekn t where t.tekn_verdi = e.ecoorg_code and t.tek_nr = 2 and t.objid = u.objid) forvalter, u.merk, u.objid, u.kategori, u.nivaa, u.navn, u.utstyr_k from utstyr u where u.kategori = ''R'' and u.utstyr_k = {utstyr_k}' where objektklassedefinisjon.kategori = 'BRUKSRETTTYPE' and child_kategori = 'BRUKSRETT' and variant = 'NULL' and ds_tabellnavn = 'BRUKSRETT'";
            // Unlike BRUKSRETTGR1, this text has no ground-group filter and no in subquery. Every
            // right of the chosen type is listed, whichever ground it is tied to.
            RunCommand(commandText);

            // BYDELER, BYDELERKODE and BYDELERROOT/BYDELER all list protown ordered by
            // protown_code. BYDELERKODE writes the keywords in upper case, which SQL does not
            // distinguish, so the result is the same.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from protown order by protown_code' where objektklassedefinisjon.kategori = 'BYDELER' and child_kategori = 'BYDELER' and variant = 'NULL' and ds_tabellnavn = 'BYDELER'";
            RunCommand(commandText);

            // The town comes in through the quoted {protown_code} token, so the code is compared
            // as text. A town that has no areas gives an empty list, not an error.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM proland WHERE proland.protown_code=''{protown_code}'' order by proland_code' where objektklassedefinisjon.kategori = 'BYDELER' and child_kategori = 'UTEANL' and variant = 'NULL' and ds_tabellnavn = 'UTEANL'";
            RunCommand(commandText);

            // This row has no token, so its result does not depend on any parent value. It returns
            // the same town list as the BYDELER rows.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM protown order by protown_code' where objektklassedefinisjon.kategori = 'BYDELERKODE' and child_kategori = 'BYDELERKODE' and variant = 'NULL' and ds_tabellnavn = 'BYDELERKODE'";
            RunCommand(commandText);

            // This text equals BYDELER/BYDELER, but the row is keyed under BYDELERROOT. A change
            // to the town list has to be made in both rows.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from protown order by protown_code' where objektklassedefinisjon.kategori = 'BYDELERROOT' and child_kategori = 'BYDELER' and variant = 'NULL' and ds_tabellnavn = 'BYDELER'";
            RunCommand(commandText);

            // Lists cadimprule with no filter and no sort. No token ties it to a parent row, so
            // every rule is returned each time.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from cadimprule' where objektklassedefinisjon.kategori = 'CADIMPRULE' and child_kategori = 'CADIMPRULE' and variant = 'NULL' and ds_tabellnavn = 'CADIMPRULE'";
            RunCommand(commandText);

            // CADPLAN lists every drawing in fsdraw. FSDRAW/FSDRAW further down stores the same
            // select under variant STD, so the two rows must be kept in step by hand.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from fsdraw' where objektklassedefinisjon.kategori = 'CADPLAN' and child_kategori = 'CADPLAN' and variant = 'NULL' and ds_tabellnavn = 'CADPLAN'";
            RunCommand(commandText);

            // The condition 1 = 2 is never true. The statement returns the cadscan columns with no
            // rows.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from cadscan where 1 = 2' where objektklassedefinisjon.kategori = 'CADPLAN' and child_kategori = 'CADSCAN' and variant = 'NULL' and ds_tabellnavn = 'CADSCAN'";
            RunCommand(commandText);

            // The rule id is an unquoted numeric token. CADRULE/CADRULEBLOCK further down reads
            // the same table with the same filter, but that key is spelled with an E and uses
            // variant NULL, so they are separate rows.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM cadruleblock WHERE cadrule_id={cadrule_id}' where objektklassedefinisjon.kategori = 'CADRULBLOCK' and child_kategori = 'CADRULBLOCK' and variant = 'STD' and ds_tabellnavn = 'CADRULBLOCK'";
            RunCommand(commandText);

            // The rule list has no filter. Each CADRULE child below narrows its own table by the
            // {cadrule_id} of the chosen rule, so all of them depend on that column being present
            // in this result.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from cadrule' where objektklassedefinisjon.kategori = 'CADRULE' and child_kategori = 'CADRULE' and variant = 'NULL' and ds_tabellnavn = 'CADRULE'";
            RunCommand(commandText);

            // Same filter as CADRULBLOCK, apart from the spaces around the equals sign, which SQL
            // ignores. Both rows must change together if the table or column is renamed.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from cadruleblock where cadrule_id = {cadrule_id}' where objektklassedefinisjon.kategori = 'CADRULE' and child_kategori = 'CADRULEBLOCK' and variant = 'NULL' and ds_tabellnavn = 'CADRULEBLOCK'";
            RunCommand(commandText);

            // Lists the layers of one rule. The token is unquoted, so the id is compared as a
            // number, and no sort order is stored.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from cadrulelayer where cadrule_id = {cadrule_id}' where objektklassedefinisjon.kategori = 'CADRULE' and child_kategori = 'CADRULELAYER' and variant = 'NULL' and ds_tabellnavn = 'CADRULELAYER'";
            RunCommand(commandText);

            // Lists all block attributes of one rule. Unlike BLOCKATTRIB, it does not narrow by
            // cadblock_code, so attributes of every block in the rule are included.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from cadblockattrib where cadrule_id = {cadrule_id}' where objektklassedefinisjon.kategori = 'CADRULE' and child_kategori = 'CADBLOCKATTRIB' and variant = 'NULL' and ds_tabellnavn = 'CADBLOCKATTRIB'";
            RunCommand(commandText);

            // Follows the same pattern as the other CADRULE children: one table, filtered by one
            // numeric rule id, with no sort.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from cadrulezone where cadrule_id = {cadrule_id}' where objektklassedefinisjon.kategori = 'CADRULE' and child_kategori = 'CADRULEZONE' and variant = 'NULL' and ds_tabellnavn = 'CADRULEZONE'";
            RunCommand(commandText);

            // Lists the objects of one rule, again filtered by the unquoted {cadrule_id}. This is
            // the last of the five CADRULE children, which all share this shape.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from cadruleobj where cadrule_id = {cadrule_id}' where objektklassedefinisjon.kategori = 'CADRULE' and child_kategori = 'CADRULEOBJ' and variant = 'NULL' and ds_tabellnavn = 'CADRULEOBJ'";
            RunCommand(commandText);

            // CADRULES stores the same unfiltered cadrule list as CADRULE/CADRULE, but under
            // variant STD and with the keywords in upper case.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM cadrule' where objektklassedefinisjon.kategori = 'CADRULES' and child_kategori = 'CADRULES' and variant = 'STD' and ds_tabellnavn = 'CADRULES'";
            RunCommand(commandText);

            // Each subquery counts cadscan rows of one cad_entity_type for the same drawing. A
            // drawing with no scanned entities gets 0 in each count column, not null, because
            // count(*) over no rows is 0.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT fsdraw.*, (select count(*) from cadscan where cad_entity_type = ''BLOCK'' and fsdraw_id=fsdraw.fsdraw_id) as block, (select count(*) from cadscan where cad_entity_type = ''BLOCK_ATTRIB'' and fsdraw_id=fsdraw.fsdraw_id) as block_attrib, (select count(*) from cadscan where cad_entity_type = ''POLYLINE_CLOSED'' and fsdraw_id=fsdraw.fsdraw_id) as polyline_closed, (select count(*) from cadscan where cad_entity_type = ''POLYLINE_OPEN'' and fsdraw_id=fsdraw.fsdraw_id) as polyline_open, (select count(*) from cadscan where cad_entity_type = ''TEXT_SLINE'' and fsdraw_id=fsdraw.fsdraw_id) as text_sline, (select count(*) from cadscan where cad_entity_type = ''TEXT_MLINE'' and fsdraw_id=fsdraw.fsdraw_id) as text_mline FROM fsdraw WHERE fsdraw.fsdraw_id={fm_fsdraw_id}' where objektklassedefinisjon.kategori = 'CADSCAN' and child_kategori = 'CADSCAN' and variant = 'STD' and ds_tabellnavn = 'CADSCAN'";
            // Each of the six counts scans cadscan again for the same drawing. An entity type
            // other than these six is not counted anywhere, so a new type needs its own subquery
            // and alias here.
            RunCommand(commandText);

            // The inner joins drop a floor that has no drawing, and a drawing whose building or
            // property is missing. Only a fully linked floor yields a row.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT fsdraw.*, probldfloor.probldfloor_code, probldfloor.description as floor_desc, probld.probld_code, probld.name as bld_name, pro.pro_code, pro.name as pro_name FROM fsdraw INNER JOIN probldfloor ON fsdraw.fsdraw_id=probldfloor.fm_fsdraw_id INNER JOIN probld ON probldfloor.probld_code=probld.probld_code INNER JOIN pro ON probld.pro_code=pro.pro_code WHERE probldfloor.probld_code=''{probld_code}'' AND probldfloor.probldfloor_code=''{probldfloor_code}''' where objektklassedefinisjon.kategori = 'CADSETUP' and child_kategori = 'CADSETUP' and variant = 'STD' and ds_tabellnavn = 'CADSETUP'";
            // Both tokens are quoted, so building and floor codes are compared as text. FLRDRAWING
            // further down uses the same two tokens and the same first join, without the building
            // and property columns.
            RunCommand(commandText);

            // Stores a plain select of ccastprofile, with no filter and no sort, under variant
            // STD.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ccastprofile' where objektklassedefinisjon.kategori = 'CCASTPROFILE' and child_kategori = 'CCASTPROFILE' and variant = 'STD' and ds_tabellnavn = 'CCASTPROFILE'";
            RunCommand(commandText);

            // Stores a plain select of ccparam. No token is used, so this text returns every row
            // whatever parent it is read under.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ccparam' where objektklassedefinisjon.kategori = 'CCPARAM' and child_kategori = 'CCPARAM' and variant = 'STD' and ds_tabellnavn = 'CCPARAM'";
            RunCommand(commandText);

            // Stores a plain select of ccqaprofile, unsorted, in the same form as the other cc
            // lookup tables around it.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ccqaprofile' where objektklassedefinisjon.kategori = 'CCQAPROFILE' and child_kategori = 'CCQAPROFILE' and variant = 'STD' and ds_tabellnavn = 'CCQAPROFILE'";
            RunCommand(commandText);

            // Stores a plain select of ccrate. This is the last of the four cc lookup rows that
            // share this unfiltered form.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ccrate' where objektklassedefinisjon.kategori = 'CCRATE' and child_kategori = 'CCRATE' and variant = 'STD' and ds_tabellnavn = 'CCRATE'";
            RunCommand(commandText);

            // The stored text starts with a name rather than SELECT. It is kept exactly as
            // written, including the p_pkfield1_p … p_pkfield3_p tokens and the cc. alias.
            commandText = @"update objektklassedefinisjon set select_kommando = 'FromCodeccromservice where cc.probld_code = ''p_pkfield1_p'' and cc.probldrom_code = ''p_pkfield2_p'' and cc.mwotask_code = ''p_pkfield3_p''' where objektklassedefinisjon.kategori = 'CCROMSERVICE' and child_kategori = 'CCROMSERVICE' and variant = 'STD' and ds_tabellnavn = 'CCROMSERVICE'";
            // The p_pkfield tokens are wrapped in doubled quotes. Whatever replaces them is
            // therefore compared as text against the three key columns of the cc alias.
            RunCommand(commandText);

            // Only buildings with at least one floor linked to a drawing (fm_fsdraw_id not null)
            // are listed.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probld where probld_code in (select probld_code from probldfloor where fm_fsdraw_id is not null) order by probld_code' where objektklassedefinisjon.kategori = 'CPROCAD' and child_kategori = 'CPROPROBLD' and variant = 'NULL' and ds_tabellnavn = 'CPROPROBLD'";
            // The in subquery lists a building only once, even when several of its floors have
            // drawings. Floors with a null fm_fsdraw_id do not count.
            RunCommand(commandText);

            // Lists all floors of the building, including floors with no drawing, because it does
            // not repeat the fm_fsdraw_id filter used for the building list.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probldfloor where probld_code = ''{probld_code}''' where objektklassedefinisjon.kategori = 'CPROPROBLD' and child_kategori = 'CPROCADPLAN' and variant = 'NULL' and ds_tabellnavn = 'CPROCADPLAN'";
            RunCommand(commandText);

            // Same filter as CPROCAD/CPROPROBLD, but sorted by name instead of probld_code.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probld where probld_code in (select probld_code from probldfloor where fm_fsdraw_id is not null) order by name' where objektklassedefinisjon.kategori = 'CPROPROBLD' and child_kategori = 'CPROPROBLD' and variant = 'NULL' and ds_tabellnavn = 'CPROPROBLD'";
            RunCommand(commandText);

            // The id token is unquoted and written in upper case, the same as the column name.
            // Here ds_tabellnavn names the table itself instead of repeating the kategori.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from T277UTVIKLINGSSAK where T277UTVIKLINGSSAK_ID = {T277UTVIKLINGSSAK_ID}' where objektklassedefinisjon.kategori = 'DEVCASE' and child_kategori = 'DEVCASE' and variant = 'STD' and ds_tabellnavn = 'T277UTVIKLINGSSAK'";
            RunCommand(commandText);

            // The comparison ''validpro'' = ''validpro'' is always true, so it filters nothing.
            // The marker text stays in the stored statement as written; keep it exact in every row
            // that carries it.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select pro_code, name from pro where (delete_flag is null or delete_flag <> - 1) and (''validpro'' = ''validpro'') and pro_code = ''{pro_code}''' where objektklassedefinisjon.kategori = 'DEVPROLOV' and child_kategori = 'DEVPROLOV' and variant = 'STD' and ds_tabellnavn = 'DEVPROLOV'";
            // The delete_flag test keeps live properties. A property whose flag is -1 is left out,
            // while one whose flag is 0 or null stays. The space in "- 1" still reads as minus
            // one.
            RunCommand(commandText);

            // order by 1 sorts on the first column of ecoact, whichever column that is. Reordering
            // the table's columns would change the sort without any change to this text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ecoact order by 1' where objektklassedefinisjon.kategori = 'ECOACT' and child_kategori = 'ECOACT' and variant = 'STD' and ds_tabellnavn = 'ECOACT'";
            RunCommand(commandText);

            // Lists ecoarticle with no filter and no sort. Its variant is the text NULL, like the
            // other code tables that use that variant.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ecoarticle' where objektklassedefinisjon.kategori = 'ECOARTICLE' and child_kategori = 'ECOARTICLE' and variant = 'NULL' and ds_tabellnavn = 'ECOARTICLE'";
            RunCommand(commandText);

            // Sorted by the first column, in the same way as ECOACT. A select * with order by 1
            // follows the table's column order.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ecocost order by 1' where objektklassedefinisjon.kategori = 'ECOCOST' and child_kategori = 'ECOCOST' and variant = 'STD' and ds_tabellnavn = 'ECOCOST'";
            RunCommand(commandText);

            // This is the unsorted ECOORG row. The STD row below stores the same list sorted by
            // the first column, and the variant is the only part of the key that keeps the two
            // apart.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ecoorg' where objektklassedefinisjon.kategori = 'ECOORG' and child_kategori = 'ECOORG' and variant = 'NULL' and ds_tabellnavn = 'ECOORG'";
            RunCommand(commandText);

            // Links are read by the quoted {ecoorg_code}, so the organization code is compared as
            // text, and no sort is stored.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from proorg where ecoorg_code = ''{ecoorg_code}''' where objektklassedefinisjon.kategori = 'ECOORG' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'PROORG'";
            RunCommand(commandText);
            
            // ECOORG/ECOORG appears with variant NULL and with variant STD. Only the variant tells
            // the two rows apart.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ecoorg order by 1' where objektklassedefinisjon.kategori = 'ECOORG' and child_kategori = 'ECOORG' and variant = 'STD' and ds_tabellnavn = 'ECOORG'";
            RunCommand(commandText);

            // The NULL-variant row lists all representatives ordered by rep_ident. The STD row
            // below fetches a single representative by its numeric id instead.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ecorep order by rep_ident' where objektklassedefinisjon.kategori = 'ECOREP' and child_kategori = 'ECOREP' and variant = 'NULL' and ds_tabellnavn = 'ECOREP'";
            RunCommand(commandText);

            // Matches on the unquoted {ecorep_id}, so the id is compared as a number. ECOREPLOV
            // further down stores this same text under its own key.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ecorep where ecorep_id={ecorep_id}' where objektklassedefinisjon.kategori = 'ECOREP' and child_kategori = 'ECOREP' and variant = 'STD' and ds_tabellnavn = 'ECOREP'";
            RunCommand(commandText);

            // order by 3 sorts on the third column of repaddress, so the order follows the table's
            // column layout rather than a named column.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from repaddress where ecorep_id={ecorep_id} order by 3' where objektklassedefinisjon.kategori = 'ECOREP' and child_kategori = 'REPADDRESS' and variant = 'STD' and ds_tabellnavn = 'REPADDRESS'";
            RunCommand(commandText);

            // Same text as ECOREP/ECOREP with variant STD. A change to one of these rows does not
            // reach the other.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ecorep where ecorep_id={ecorep_id}' where objektklassedefinisjon.kategori = 'ECOREPLOV' and child_kategori = 'ECOREPLOV' and variant = 'STD' and ds_tabellnavn = 'ECOREPLOV'";
            RunCommand(commandText);

            // Lists ecoreptype with no filter and no sort, under variant NULL.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ecoreptype' where objektklassedefinisjon.kategori = 'ECOREPTYPE' and child_kategori = 'ECOREPTYPE' and variant = 'NULL' and ds_tabellnavn = 'ECOREPTYPE'";
            RunCommand(commandText);

            // Sorted by the first column, like ECOACT and ECOCOST, so the sort follows the column
            // order of ecoserv.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ecoserv order by 1' where objektklassedefinisjon.kategori = 'ECOSERV' and child_kategori = 'ECOSERV' and variant = 'STD' and ds_tabellnavn = 'ECOSERV'";
            RunCommand(commandText);

            // Uses the same live-property filter and marker as DEVPROLOV but has no code token.
            // Every property whose delete_flag is null or other than -1 is listed, ordered by
            // pro_code.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM pro where (delete_flag is null or delete_flag <> - 1) and (''validpro'' = ''validpro'') order by pro_code' where objektklassedefinisjon.kategori = 'EIENDOMKODE' and child_kategori = 'EIENDOMKODE' and variant = 'NULL' and ds_tabellnavn = 'EIENDOMKODE'";
            RunCommand(commandText);

            // Lists all prolandol rows ordered by prolandol_code. No token is stored, so the list
            // does not depend on a parent row.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM prolandol order by prolandol_code' where objektklassedefinisjon.kategori = 'EIERKODE' and child_kategori = 'EIERKODE' and variant = 'NULL' and ds_tabellnavn = 'EIERKODE'";
            RunCommand(commandText);

            // Reads the same table as ALLETEKSTER, sorted by english instead of norwegian.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from alletekster order by english' where objektklassedefinisjon.kategori = 'ENGELSK' and child_kategori = 'ENGELSK' and variant = 'NULL' and ds_tabellnavn = 'ENGELSK'";
            RunCommand(commandText);

            // This is the only row here with variant EQUIPBLD. It lists every utstyr row in one
            // building, whatever its kategori, and the building code is compared as text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from utstyr where probld_code = ''{probld_code}''' where objektklassedefinisjon.kategori = 'EQUIPBLD' and child_kategori = 'EQUIPBLD' and variant = 'EQUIPBLD' and ds_tabellnavn = 'UTSTYR'";
            RunCommand(commandText);

            // Lists fakt_data with no filter and no sort.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from fakt_data' where objektklassedefinisjon.kategori = 'FAKT_DATA' and child_kategori = 'FAKT_DATA' and variant = 'NULL' and ds_tabellnavn = 'FAKT_DATA'";
            RunCommand(commandText);

            // Lists fakt_filformat with no filter and no sort, under variant NULL.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from fakt_filformat' where objektklassedefinisjon.kategori = 'FAKT_FILFORMAT' and child_kategori = 'FAKT_FILFORMAT' and variant = 'NULL' and ds_tabellnavn = 'FAKT_FILFORMAT'";
            RunCommand(commandText);

            // Uses the same inner join as the first step of CADSETUP, so a floor with no drawing
            // gives no row. Only floor keys are added to the drawing columns, not names.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT fsdraw.*, probldfloor.probld_code, probldfloor.probldfloor_code, probldfloor.fm_fsdraw_id FROM fsdraw INNER JOIN probldfloor ON fsdraw.fsdraw_id=probldfloor.fm_fsdraw_id WHERE probldfloor.probld_code=''{probld_code}'' AND probldfloor.probldfloor_code=''{probldfloor_code}''' where objektklassedefinisjon.kategori = 'FLRDRAWING' and child_kategori = 'FLRDRAWING' and variant = 'STD' and ds_tabellnavn = 'FLRDRAWING'";
            RunCommand(commandText);

            // sys_context(''userenv'',''session_user'') limits departments to the company of the
            // user running the query. Only fsuser rows keyed by the session user name match.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from fsdept where ecocompany_code = (select ecocompany_code from fsuser where fsuser_code = sys_context(''userenv'',''session_user'')) order by 1' where objektklassedefinisjon.kategori = 'FSDEPT' and child_kategori = 'FSDEPT' and variant = 'STD' and ds_tabellnavn = 'FSDEPT'";
            RunCommand(commandText);

            // Same unfiltered drawing list as CADPLAN, stored under variant STD.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from fsdraw' where objektklassedefinisjon.kategori = 'FSDRAW' and child_kategori = 'FSDRAW' and variant = 'STD' and ds_tabellnavn = 'FSDRAW'";
            RunCommand(commandText);

            // Lists fsempstatus with no filter and no sort.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from fsempstatus' where objektklassedefinisjon.kategori = 'FSEMPSTATUS' and child_kategori = 'FSEMPSTATUS' and variant = 'STD' and ds_tabellnavn = 'FSEMPSTATUS'";
            RunCommand(commandText);

            // Lists ftacond unfiltered. The VIEW_FTADAMLIST text further down looks up single rows
            // of this table by ftacond_id.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ftacond' where objektklassedefinisjon.kategori = 'FTACOND' and child_kategori = 'FTACOND' and variant = 'STD' and ds_tabellnavn = 'FTACOND'";
            RunCommand(commandText);

            // Lists ftaconscat with no filter and no sort, under variant STD.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ftaconscat' where objektklassedefinisjon.kategori = 'FTACONSCAT' and child_kategori = 'FTACONSCAT' and variant = 'STD' and ds_tabellnavn = 'FTACONSCAT'";
            RunCommand(commandText);

            // Lists ftaconsratio with no filter and no sort.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ftaconsratio' where objektklassedefinisjon.kategori = 'FTACONSRATIO' and child_kategori = 'FTACONSRATIO' and variant = 'STD' and ds_tabellnavn = 'FTACONSRATIO'";
            RunCommand(commandText);

            // Lists ftacritical with no filter and no sort. It is the last of the FTA code tables
            // stored in this plain form.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ftacritical' where objektklassedefinisjon.kategori = 'FTACRITICAL' and child_kategori = 'FTACRITICAL' and variant = 'STD' and ds_tabellnavn = 'FTACRITICAL'";
            RunCommand(commandText);

            // p_objectid_p is a token of another form than the brace tokens. It is stored unquoted
            // as written.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ftadamlist where ftadamlist_id = p_objectid_p' where objektklassedefinisjon.kategori = 'FTADAMLIST' and child_kategori = 'FTADAMLIST' and variant = 'NULL' and ds_tabellnavn = 'FTADAMLIST'";
            // The FTADAMLIST children below key on the brace token {ftadamlist_id} rather than on
            // p_objectid_p, so both token forms are used within this one group.
            RunCommand(commandText);

            // Lists the ftaconseq rows of one ftadamlist entry. The token is unquoted, so the id
            // is compared as a number, unlike the document and image rows, which quote it.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ftaconseq where ftadamlist_id = {ftadamlist_id}' where objektklassedefinisjon.kategori = 'FTADAMLIST' and child_kategori = 'FTACONSEQ' and variant = 'NULL' and ds_tabellnavn = 'FTACONSEQ'";
            RunCommand(commandText);

            // FTADAMLIST documents and images share objekt_rel_tekst. They differ only by reltype
            // and by the _d or _i suffix on ds_tabellnavn. The numeric id is compared as text here
            // because kode_1 is quoted.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{ftadamlist_id}'' and reltype = ''FTADAMLIST_DOC''' where objektklassedefinisjon.kategori = 'FTADAMLIST' and child_kategori = 'FTA_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_d'";
            RunCommand(commandText);

            // Reads tilst_tiltak by the unquoted id. The FTA_TILT/FTA_TILT row further down then
            // reads t274tiltak by {objectid}.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from tilst_tiltak where ftadamlist_id = {ftadamlist_id}' where objektklassedefinisjon.kategori = 'FTADAMLIST' and child_kategori = 'FTA_TILT' and variant = 'NULL' and ds_tabellnavn = 'FTA_TILT'";
            RunCommand(commandText);

            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{ftadamlist_id}'' and reltype = ''FTADAMLIST_IMAGE''' where objektklassedefinisjon.kategori = 'FTADAMLIST' and child_kategori = 'FTA_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_i'";
            RunCommand(commandText);

            // Lists ftastatus with no filter and no sort. VIEW_FTADAMLIST looks up single
            // descriptions from this table by ftastatus_code.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ftastatus' where objektklassedefinisjon.kategori = 'FTASTATUS' and child_kategori = 'FTASTATUS' and variant = 'STD' and ds_tabellnavn = 'FTASTATUS'";
            RunCommand(commandText);

            // Same text as TILTAK/TILTAK further down, but keyed with variant TILTAK and
            // ds_tabellnavn TILTAK, so the two rows are updated separately.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t274tiltak where objectid = {objectid}' where objektklassedefinisjon.kategori = 'FTA_TILT' and child_kategori = 'FTA_TILT' and variant = 'TILTAK' and ds_tabellnavn = 'TILTAK'";
            RunCommand(commandText);

            // Sorted by the first column of invvat, like the other tables stored with order by 1.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from invvat order by 1' where objektklassedefinisjon.kategori = 'INVVAT' and child_kategori = 'INVVAT' and variant = 'STD' and ds_tabellnavn = 'INVVAT'";
            RunCommand(commandText);

            // Lists isylov with no filter and no sort, under variant NULL.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from isylov' where objektklassedefinisjon.kategori = 'ISYLOV' and child_kategori = 'ISYLOV' and variant = 'NULL' and ds_tabellnavn = 'ISYLOV'";
            RunCommand(commandText);

            // Lists isy_roller_tabeller with no filter and no sort. Its key repeats the table name
            // in all three name parts.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from isy_roller_tabeller' where objektklassedefinisjon.kategori = 'ISY_ROLLER_TABELLER' and child_kategori = 'ISY_ROLLER_TABELLER' and variant = 'STD' and ds_tabellnavn = 'ISY_ROLLER_TABELLER'";
            RunCommand(commandText);

            // v_sist_utf is the latest start date among finished (systemstatus L) history rows
            // whose status_k is not I. A job specification with no such history gets null.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select ovskrift, objid, kategori, styringstype, parkert, forfdato, objectid, jobbspes_k, ansvarlig_person, ansv_utf, jobbkat_k, utf_avd, prioritet, arsak_k, altjobb_k, omstendig_k1, (select max(jh.pabegynt_dato) from t24jobb_historikk jh where jh.systemstatus = ''L'' and jh.status_k <> ''I'' and jh.js_objectid = js.objectid) as v_sist_utf from t29jobb_spesifikasjon js where js.objid = {objid}' where objektklassedefinisjon.kategori = 'JOBSPEC' and child_kategori = 'JOBSPEC' and variant = 'NULL' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            // The select lists named columns rather than *. A new column in t29jobb_spesifikasjon
            // therefore appears here only if it is added to this list.
            RunCommand(commandText);

            // Sorted by apptype and then indeks, so the modules of one apptype come together, in
            // indeks order.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from jtmoduler order by apptype, indeks' where objektklassedefinisjon.kategori = 'JTMODULLISTE' and child_kategori = 'JTMODULLISTE' and variant = 'STD' and ds_tabellnavn = 'jtmoduler'";
            RunCommand(commandText);

            // Child types are found by a parent_code equal to the quoted {tasktype_code}.
            // STD_TASKTYPE/STD_TASKTYPE further down stores the same text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from std_tasktype where parent_code = ''{tasktype_code}''' where objektklassedefinisjon.kategori = 'KODER' and child_kategori = 'STD_TASKTYPE' and variant = 'NULL' and ds_tabellnavn = 'std_tasktype'";
            RunCommand(commandText);

            // Child procedures are found by a parent_code equal to the quoted {taskproc_code}.
            // STD_TASKPROC/STD_TASKPROC further down stores the same text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from std_taskproc where parent_code = ''{taskproc_code}''' where objektklassedefinisjon.kategori = 'KODER' and child_kategori = 'STD_TASKPROC' and variant = 'NULL' and ds_tabellnavn = 'std_taskproc'";
            RunCommand(commandText);

            // The year expression comes from isyDBC for the database in use. max_year is the
            // highest year among LEAF log runs. invoice_flag is the constant -1 on every row.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select lea_type, -1 as invoice_flag, (select max(" + isyDBC.isyYearToIntC("date_run") + ") from lealog where fsmodule=''LEAF'') as max_year, (select min(lea_type) from lealease where fsmodule=''LEAF'') as min_lea_type, vacant_flag from leatype' where objektklassedefinisjon.kategori = 'LEAA' and child_kategori = 'LEAA' and variant = 'STD' and ds_tabellnavn = 'LEAA'";
            // max_year and min_lea_type are the same on every row, because neither subquery refers
            // to the outer leatype row. With no LEAF log rows, max_year is null.
            RunCommand(commandText);

            // LEAA/LEAA and LEAA/LEATYPEA share the same text and must be changed together.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select lea_type, -1 as invoice_flag, (select max(" + isyDBC.isyYearToIntC("date_run") + ") from lealog where fsmodule=''LEAF'') as max_year, (select min(lea_type) from lealease where fsmodule=''LEAF'') as min_lea_type, vacant_flag from leatype' where objektklassedefinisjon.kategori = 'LEAA' and child_kategori = 'LEATYPEA' and variant = 'STD' and ds_tabellnavn = 'LEATYPEA'";
            RunCommand(commandText);

            // Lists leaaddtype with no filter. LEASEADD and LEASESUB join against this table on
            // its add_filter column.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from leaaddtype' where objektklassedefinisjon.kategori = 'LEAADDTYPE' and child_kategori = 'LEAADDTYPE' and variant = 'NULL' and ds_tabellnavn = 'LEAADDTYPE'";
            RunCommand(commandText);

            // Lists leafreqtype with no filter and no sort.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from leafreqtype' where objektklassedefinisjon.kategori = 'LEAFREQTYPE' and child_kategori = 'LEAFREQTYPE' and variant = 'NULL' and ds_tabellnavn = 'LEAFREQTYPE'";
            RunCommand(commandText);

            // Lists leainvtype with no filter and no sort. LEASTATUS/LEALEASE filters leases on
            // the leainv_type code that comes from these rows.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from leainvtype' where objektklassedefinisjon.kategori = 'LEAINVTYPE' and child_kategori = 'LEAINVTYPE' and variant = 'NULL' and ds_tabellnavn = 'LEAINVTYPE'";
            RunCommand(commandText);

            // lealease_id is compared with {objectid}, not {lealease_id}.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from lealease where (''validlease'' = ''validlease'') and lealease_id = {objectid}' where objektklassedefinisjon.kategori = 'LEALEASE' and child_kategori = 'LEALEASE' and variant = 'STD' and ds_tabellnavn = 'LEALEASE'";
            // validlease is the same kind of always-true marker as validpro. LEAPARTLY further
            // down stores this exact text under its own key.
            RunCommand(commandText);

            // The stored text is a name, not SQL. It is kept as written.
            commandText = @"update objektklassedefinisjon set select_kommando = 'FromCodeLeasePro' where objektklassedefinisjon.kategori = 'LEALEASE' and child_kategori = 'LEASEPRO' and variant = 'STD' and ds_tabellnavn = 'LEASEPRO'";
            RunCommand(commandText);

            // The join to leaaddtype keeps only additions whose type has add_filter LEAF. An
            // addition whose leaadd_id has no leaaddtype row is dropped by the join.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select leaseadd.* from leaseadd, leaaddtype where leaseadd.leaadd_id=leaaddtype.leaadd_id and leaaddtype.add_filter = ''LEAF'' and leaseadd.lealease_id={lealease_id}' where objektklassedefinisjon.kategori = 'LEALEASE' and child_kategori = 'LEASEADD' and variant = 'STD' and ds_tabellnavn = 'LEASEADD'";
            RunCommand(commandText);

            // Lists the lease organizations of one lease, by the unquoted numeric {lealease_id}.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from leaseorg where lealease_id={lealease_id}' where objektklassedefinisjon.kategori = 'LEALEASE' and child_kategori = 'LEASEORG' and variant = 'STD' and ds_tabellnavn = 'LEASEORG'";
            RunCommand(commandText);

            // Lists the representatives of one lease. The token is unquoted, so the id is compared
            // as a number.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from leaserep where lealease_id = {lealease_id}' where objektklassedefinisjon.kategori = 'LEALEASE' and child_kategori = 'LEASEREP' and variant = 'STD' and ds_tabellnavn = 'LEASEREP'";
            RunCommand(commandText);

            // Lists the leasepara rows of one lease, using the same numeric lease token as its
            // sibling rows.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from leasepara where lealease_id={lealease_id}' where objektklassedefinisjon.kategori = 'LEALEASE' and child_kategori = 'LEASEPARA' and variant = 'STD' and ds_tabellnavn = 'LEASEPARA'";
            RunCommand(commandText);

            // Applies the same LEAF type filter as LEASEADD, here to leasesub. A change to the
            // filter should be made in both rows.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select leasesub.* from leasesub, leaaddtype where leasesub.leaadd_id=leaaddtype.leaadd_id and leaaddtype.add_filter = ''LEAF'' and leasesub.lealease_id={lealease_id}' where objektklassedefinisjon.kategori = 'LEALEASE' and child_kategori = 'LEASESUB' and variant = 'STD' and ds_tabellnavn = 'LEASESUB'";
            RunCommand(commandText);

            // The leading # is part of the stored text and is kept as written.
            commandText = @"update objektklassedefinisjon set select_kommando = '#select    o.leaout_id,    l.lease_ident,    o.description,    l.lea_type,    o.note,    o.ecorep_id,    o.repaddress_id,    o.your_ref,    o.our_ref,    o.check_flag,    o.check_id,    o.check_date,    sum(" + isyDBC.isyNvl("d.det_amount_correction", "d.det_amount") + ") as sum_det_amount,    o.errormessage from    leaout o,    leaoutdet d,    lealease l where    o.lealease_id={lealease_id} and    o.leaout_id=d.leaout_id and    o.lealease_id=l.lealease_id and    o.fsmodule=''LEAF'' group by    o.leaout_id,    l.lease_ident,    o.description,    l.lea_type,    o.note,    o.ecorep_id,    o.repaddress_id,    o.your_ref,    o.our_ref,    o.check_flag,    o.check_id,    o.check_date,    o.errormessage' where objektklassedefinisjon.kategori = 'LEALEASE' and child_kategori = 'LEAOUT' and variant = 'STD' and ds_tabellnavn = 'LEAOUT'";
            // sum_det_amount adds the corrected amount where one is set and det_amount elsewhere:
            // lines of 500 and 300, with the 300 corrected to 250, give 750. Every column that is
            // not aggregated is repeated in group by, so a column added to the list must be added
            // there too.
            RunCommand(commandText);

            // This is the logged counterpart of LEALEASE/LEAOUT, read from lealog and lealogdet.
            // It is newest first by leaout_id and has no errormessage column.
            commandText = @"update objektklassedefinisjon set select_kommando = '#select    o.leaout_id,    l.lease_ident,    o.description,    l.lea_type,    o.note,    o.ecorep_id,    o.repaddress_id,    o.your_ref,    o.our_ref,    o.check_flag,    o.check_id,    o.check_date,    sum(" + isyDBC.isyNvl("d.det_amount_correction", "d.det_amount") + ") as sum_det_amount from    lealog o,    lealogdet d,    lealease l where    o.lealease_id={lealease_id} and    o.fsmodule=''LEAF'' and    o.leaout_id=d.leaout_id and    o.lealease_id=l.lealease_id group by    o.leaout_id,    l.lease_ident,    o.description,    l.lea_type,    o.note,    o.ecorep_id,    o.repaddress_id,    o.your_ref,    o.our_ref,    o.check_flag,    o.check_id,    o.check_date order by o.leaout_id desc' where objektklassedefinisjon.kategori = 'LEALEASE' and child_kategori = 'LEALOG' and variant = 'STD' and ds_tabellnavn = 'LEALOG'";
            RunCommand(commandText);

            // amount_det is the corrected amount when set and otherwise det_amount. A line of 500
            // corrected to 450 shows 450; an uncorrected line of 500 shows 500.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select lealog.ecorep_id, lealog.repaddress_id, lealogdet.*, " + isyDBC.isyNvl("det_amount_correction", "det_amount") + " amount_det, case  when lealogdet.probldrom_code is not null then probld.name||'' - ''||lealogdet.probldrom_code||'' ''||(select astclstype_code from probldrom where probld_code=lealogdet.probld_code and probldrom_code = lealogdet.probldrom_code) when lealogdet.probldfloor_code is not null then lealogdet.probldfloor_code||'' - ''||probldfloor.description when lealogdet.probldflat_code is not null then (select flat_ident from probldflat where probld_code=lealogdet.probld_code and probldflat_code=lealogdet.probldflat_code) when lealogdet.proland_code is not null then proland.description when lealogdet.probld_code is not null then probld.name when lealogdet.proground_code is not null then proground.name when lealogdet.pro_code is not null then pro.name end as rent_object, (select rep_ident from ecorep where ecorep_id=lealog.ecorep_id) as rep_ident, (select flat_ident from probldflat where probld_code=lealogdet.probld_code and probldflat_code=lealogdet.probldflat_code) as flat_ident, lealog.check_flag, lealog.check_id, lealog.check_date, lealog.errormessage from lealog INNER JOIN lealogdet on (lealog.leaout_id=lealogdet.leaout_id) LEFT OUTER JOIN pro ON (lealogdet.pro_code = pro.pro_code) LEFT OUTER JOIN proground ON (lealogdet.proground_code = proground.proground_code) LEFT OUTER JOIN probld ON (lealogdet.probld_code = probld.probld_code) LEFT OUTER JOIN proland ON (lealogdet.proland_code = proland.proland_code) LEFT OUTER JOIN probldfloor ON (lealogdet.probld_code = probldfloor.probld_code and lealogdet.probldfloor_code = probldfloor.probldfloor_code) LEFT OUTER JOIN prozip ON (pro.prozip_code = prozip.prozip_code) where lealogdet.leaout_id = {leaout_id} order by leaoutdet_id' where objektklassedefinisjon.kategori = 'LEALOG' and child_kategori = 'LEAOUTDET' and variant = 'STD' and ds_tabellnavn = 'LEAOUTDET'";
            // rent_object takes the first non-null key in the case order room, floor, flat, area,
            // building, ground, property. A room line in building Hall, room 101, of type KONTOR
            // shows 'Hall - 101 KONTOR'. A line with no key set gets null.
            RunCommand(commandText);

            // Reads the header of one log entry by its numeric leaout_id.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from lealog where leaout_id = {leaout_id}' where objektklassedefinisjon.kategori = 'LEALOG' and child_kategori = 'LEALOG' and variant = 'STD' and ds_tabellnavn = 'LEALOG'";
            RunCommand(commandText);

            commandText = @"update objektklassedefinisjon set select_kommando = 'select    o.leaout_id,    l.lease_ident,    o.description,    l.lea_type,    o.note,    o.ecorep_id,    o.repaddress_id,    o.your_ref,    o.our_ref,    o.check_flag,    o.check_id,    o.check_date,    sum(" + isyDBC.isyNvl("d.det_amount_correction", "d.det_amount") + ") as sum_det_amount,    o.errormessage from    leaout o,    leaoutdet d,    lealease l where    o.lealease_id={lealease_id} and    o.leaout_id=d.leaout_id and    o.lealease_id=l.lealease_id and    o.fsmodule=''LEAF'' group by    o.leaout_id,    l.lease_ident,    o.description,    l.lea_type,    o.note,    o.ecorep_id,    o.repaddress_id,    o.your_ref,    o.our_ref,    o.check_flag,    o.check_id,    o.check_date,    o.errormessage' where objektklassedefinisjon.kategori = 'LEAOUT' and child_kategori = 'LEAOUT' and variant = 'STD' and ds_tabellnavn = 'LEAOUT'";
            // Same text as the LEALEASE/LEAOUT row, but without the leading #.
            RunCommand(commandText);

            // This is the same layout as LEALOG/LEAOUTDET, read from leaout and leaoutdet. The
            // variant value 'LEAOUT;LEAOUTDET' is matched as one literal string.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select leaout.ecorep_id, leaout.repaddress_id, leaoutdet.*, " + isyDBC.isyNvl("det_amount_correction", "det_amount") + " amount_det, case  when leaoutdet.probldrom_code is not null then probld.name||'' - ''||leaoutdet.probldrom_code||'' ''||(select astclstype_code from probldrom where probld_code=leaoutdet.probld_code and probldrom_code = leaoutdet.probldrom_code) when leaoutdet.probldfloor_code is not null then leaoutdet.probldfloor_code||'' - ''||probldfloor.description when leaoutdet.probldflat_code is not null then (select flat_ident from probldflat where probld_code=leaoutdet.probld_code and probldflat_code=leaoutdet.probldflat_code) when leaoutdet.proland_code is not null then proland.description when leaoutdet.probld_code is not null then probld.name when leaoutdet.proground_code is not null then proground.name when leaoutdet.pro_code is not null then pro.name end as rent_object, (select rep_ident from ecorep where ecorep_id=leaout.ecorep_id) as rep_ident, (select flat_ident from probldflat where probld_code=leaoutdet.probld_code and probldflat_code=leaoutdet.probldflat_code) as flat_ident, leaout.check_flag, leaout.check_id, leaout.check_date, leaout.errormessage from leaout INNER JOIN leaoutdet on (leaout.leaout_id=leaoutdet.leaout_id) LEFT OUTER JOIN pro ON (leaoutdet.pro_code = pro.pro_code) LEFT OUTER JOIN proground ON (leaoutdet.proground_code = proground.proground_code) LEFT OUTER JOIN probld ON (leaoutdet.probld_code = probld.probld_code) LEFT OUTER JOIN proland ON (leaoutdet.proland_code = proland.proland_code) LEFT OUTER JOIN probldfloor ON (leaoutdet.probld_code = probldfloor.probld_code and leaoutdet.probldfloor_code = probldfloor.probldfloor_code) LEFT OUTER JOIN prozip ON (pro.prozip_code = prozip.prozip_code) where leaoutdet.leaout_id = {leaout_id} order by leaoutdet_id' where objektklassedefinisjon.kategori = 'LEAOUT' and child_kategori = 'LEAOUTDET' and variant = 'LEAOUT;LEAOUTDET' and ds_tabellnavn = 'LEAOUTDET'";
            RunCommand(commandText);

            // Unlike LEAOUT/LEAOUTDET, this row has no amount_det or rent_object column. It only
            // returns details whose header belongs to LEAF.
            commandText = @"update objektklassedefinisjon set select_kommando = ' select    leaout.ecorep_id,    leaout.repaddress_id,    leaoutdet.*,    (select rep_ident from ecorep where ecorep_id=leaout.ecorep_id) as rep_ident,    (select flat_ident from probldflat where probld_code=leaoutdet.probld_code and probldflat_code=leaoutdet.probldflat_code) as flat_ident,    leaout.check_flag,    leaout.check_id,    leaout.check_date,    leaout.errormessage from    leaoutdet,    leaout where    leaout.fsmodule=''LEAF'' and    leaout.leaout_id=leaoutdet.leaout_id and    leaoutdet.leaout_id = {leaout_id} order by    leaoutdet_id' where objektklassedefinisjon.kategori = 'LEAOUTDETSOK' and child_kategori = 'LEAOUTDETSOK' and variant = 'LEAOUT;LEAOUTDET' and ds_tabellnavn = 'LEAOUTDETSOK'";
            // The stored text begins with a space before select. It is kept exactly as written.
            RunCommand(commandText);

            // Same text as LEALEASE/LEALEASE: the lease id is taken from {objectid}, behind the
            // validlease marker.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from lealease where (''validlease'' = ''validlease'') and lealease_id = {objectid}' where objektklassedefinisjon.kategori = 'LEAPARTLY' and child_kategori = 'LEAPARTLY' and variant = 'STD' and ds_tabellnavn = 'LEAPARTLY'";
            RunCommand(commandText);

            // Lists the leasepro links of one lease. The lease id is unquoted and compared as a
            // number.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from leasepro where lealease_id= {lealease_id}' where objektklassedefinisjon.kategori = 'LEASEPRO' and child_kategori = 'LEASEPRO' and variant = 'STD' and ds_tabellnavn = 'LEASEPRO'";
            RunCommand(commandText);

            // Same text as ECOREP/ECOREP with variant NULL. The list of representatives does not
            // depend on the chosen status.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ecorep order by rep_ident' where objektklassedefinisjon.kategori = 'LEASTATUS' and child_kategori = 'ECOREP' and variant = 'NULL' and ds_tabellnavn = 'ECOREP'";
            RunCommand(commandText);

            // Echoing ''{lea_status}'' as a column passes the chosen status on to each type row.
            // Only types with vacant_flag -1 are listed.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select lea_type, ''{lea_status}'' as lea_status, description from leatype where vacant_flag = -1' where objektklassedefinisjon.kategori = 'LEASTATUS' and child_kategori = 'LEATYPE' and variant = 'NULL' and ds_tabellnavn = 'LEATYPE'";
            RunCommand(commandText);

            // Only statuses with active_request_flag -1 are listed. LEASTATUSROOT/LEASTATUS
            // further down stores the same text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select lea_status, description from leastatus where active_request_flag = -1' where objektklassedefinisjon.kategori = 'LEASTATUS' and child_kategori = 'LEASTATUS' and variant = 'NULL' and ds_tabellnavn = 'LEASTATUS'";
            RunCommand(commandText);

            // p_feltlisteLEALEASE_p stands where the column list goes. It is stored unquoted as
            // written.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select p_feltlisteLEALEASE_p from lealease where (''validlease'' = ''validlease'') and lea_type = ''{lea_type}'' and lea_status = ''{lea_status}'' and leainv_type = ''{leainv_type}''' where objektklassedefinisjon.kategori = 'LEASTATUS' and child_kategori = 'LEALEASE' and variant = 'NULL' and ds_tabellnavn = 'LEALEASE'";
            RunCommand(commandText);

            // Unlike the LEASTATUS rows, this text has no active_request_flag filter, so every
            // status is listed.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from leastatus' where objektklassedefinisjon.kategori = 'LEASTATUSKODE' and child_kategori = 'LEASTATUSKODE' and variant = 'NULL' and ds_tabellnavn = 'LEASTATUSKODE'";
            RunCommand(commandText);

            // Same text as LEASTATUS/LEASTATUS. Both copies need the same change.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select lea_status, description from leastatus where active_request_flag = -1' where objektklassedefinisjon.kategori = 'LEASTATUSROOT' and child_kategori = 'LEASTATUS' and variant = 'NULL' and ds_tabellnavn = 'LEASTATUS'";
            RunCommand(commandText);

            // Identical to LEASTATUS/LEATYPE above, including the echoed status column. The two
            // rows must be changed together.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select lea_type, ''{lea_status}'' as lea_status, description from leatype where vacant_flag = -1' where objektklassedefinisjon.kategori = 'LEATYPE' and child_kategori = 'LEATYPE' and variant = 'NULL' and ds_tabellnavn = 'LEATYPE'";
            RunCommand(commandText);

            // The null substitute makes a null delete_flag count as 'N', so only statuses with
            // delete_flag 'J' are left out. Without it, statuses whose flag is null would drop
            // too.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select lea_status, ''{lea_type}'' as lea_type, ''{leainv_type}'' as leainv_type, description from leastatus where " + isyDBC.isyNvl("delete_flag", "''N''") + " <> ''J''' where objektklassedefinisjon.kategori = 'LEATYPE' and child_kategori = 'LEASTATUS' and variant = 'NULL' and ds_tabellnavn = 'LEASTATUS'";
            RunCommand(commandText);

            // Same as LEASTATUS/LEALEASE but without the lea_status condition. Leases of every
            // status are listed for the given type and invoice type.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select p_feltlisteLEALEASE_p from lealease where (''validlease'' = ''validlease'') and lea_type = ''{lea_type}'' and leainv_type = ''{leainv_type}''' where objektklassedefinisjon.kategori = 'LEATYPE' and child_kategori = 'LEALEASE' and variant = 'NULL' and ds_tabellnavn = 'LEALEASE'";
            RunCommand(commandText);

            // The only filter is lea_type. This text has no validlease marker and no fsmodule or
            // status checks, unlike the LEATYPEI row below.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT lealease.*  FROM lealease where lea_type=''{lea_type}''' where objektklassedefinisjon.kategori = 'LEATYPEA' and child_kategori = 'LEALEASE' and variant = 'STD' and ds_tabellnavn = 'LEALEASE'";
            RunCommand(commandText);

            // Null invoice_flag and prospect_flag both count as 0. A status with neither flag set
            // is included. Only top-level leases (parent_lealease_id null) are included, and
            // if_lealease must return 1 for each one.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select lealease.* from lealease, leastatus where fsmodule=''LEAF'' and ecocompany_code in (select ecocompany_code from fsuser where fsuser_code=sys_context(''userenv'',''session_user'')) and lealease.parent_lealease_id is null and lealease.lea_status=leastatus.lea_status and " + isyDBC.isyNvl("leastatus.invoice_flag", "0") + "=0 and " + isyDBC.isyNvl("leastatus.prospect_flag", "0") + "=0 and lea_type=''{lea_type}''  and if_lealease(lealease.lealease_id)=1' where objektklassedefinisjon.kategori = 'LEATYPEI' and child_kategori = 'LEALEASE' and variant = 'STD' and ds_tabellnavn = 'LEALEASE'";
            RunCommand(commandText);

            // Lists leatype with no filter, so vacant_flag is not checked here, unlike the LEATYPE
            // rows.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from leatype' where objektklassedefinisjon.kategori = 'LEATYPEKODE' and child_kategori = 'LEATYPEKODE' and variant = 'NULL' and ds_tabellnavn = 'LEATYPEKODE'";
            RunCommand(commandText);

            // Lists the children of one equipment row by parent_objid. MASTERB/CHILD_MASTERB and
            // MASTERBROT/MASTERB store the same text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from utstyr where parent_objid = {objid}' where objektklassedefinisjon.kategori = 'MASTERB' and child_kategori = 'MASTERB' and variant = 'STD' and ds_tabellnavn = 'masterb'";
            RunCommand(commandText);

            // Same text as MASTERB/MASTERB under another child_kategori. A change to the child
            // query should be made in all three copies.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from utstyr where parent_objid = {objid}' where objektklassedefinisjon.kategori = 'MASTERB' and child_kategori = 'CHILD_MASTERB' and variant = 'STD' and ds_tabellnavn = 'masterb'";
            RunCommand(commandText);

            // Lists the job specifications whose objid equals the unquoted {objectid}. The token
            // is compared as a number.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t29jobb_spesifikasjon where objid = {objectid}' where objektklassedefinisjon.kategori = 'MASTERB' and child_kategori = 'JS_MASTERB' and variant = 'NULL' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(commandText);

            // parent_objid is fixed in the stored text. It is not a placeholder.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from utstyr where parent_objid = 57' where objektklassedefinisjon.kategori = 'MASTERBROT' and child_kategori = 'MASTERBROT' and variant = 'STD' and ds_tabellnavn = 'masterbrot'";
            RunCommand(commandText);

            // Third copy of the parent_objid child query, here keyed under MASTERBROT.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from utstyr where parent_objid = {objid}' where objektklassedefinisjon.kategori = 'MASTERBROT' and child_kategori = 'MASTERB' and variant = 'STD' and ds_tabellnavn = 'masterb'";
            RunCommand(commandText);

            // Lists t142mottak with no filter. The child rows below narrow it by user or by
            // melding_id.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t142mottak' where objektklassedefinisjon.kategori = 'MOTTAK' and child_kategori = 'MOTTAK' and variant = 'NULL' and ds_tabellnavn = 'MOTTAK'";
            RunCommand(commandText);

            // p_userid_p is quoted as a string. {melding_id} excludes the current message from the
            // earlier-cases list.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t142mottak where opprettet_av = ''p_userid_p'' and melding_id <> {melding_id}' where objektklassedefinisjon.kategori = 'MOTTAK' and child_kategori = 'TIDLSAKER' and variant = 'NULL' and ds_tabellnavn = 'TIDLSAKER'";
            RunCommand(commandText);

            // Reads the markings of one message by the numeric {melding_id}.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t142mottak_merk where melding_id = {melding_id}' where objektklassedefinisjon.kategori = 'MOTTAK' and child_kategori = 'MOTTAK_MERK' and variant = 'NULL' and ds_tabellnavn = 'MOTTAK_MERK'";
            RunCommand(commandText);

            // Here p_objectid_p sits inside doubled quotes, so it is compared as text against
            // mvndcon_type. In the FTADAMLIST row it stands unquoted.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM mvndcon where mvndcon_type = ''p_objectid_p''' where objektklassedefinisjon.kategori = 'MVNDCON' and child_kategori = 'MVNDCON' and variant = 'STD' and ds_tabellnavn = 'MVNDCON'";
            RunCommand(commandText);

            // Lists the details of one mvndcon_code and revision, ordered by budget_year. Both key
            // tokens are quoted, so they are compared as text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from mvndcondet where mvndcon_code=''{mvndcon_code}'' and revision=''{revision}'' order by budget_year' where objektklassedefinisjon.kategori = 'MVNDCON' and child_kategori = 'MVNDCONDET' and variant = 'STD' and ds_tabellnavn = 'MVNDCONDET'";
            RunCommand(commandText);

            // Lists the mvndcontsbld rows for the same two quoted key parts. No sort is stored.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM mvndcontsbld WHERE mvndcon_code=''{mvndcon_code}'' AND revision= ''{revision}''' where objektklassedefinisjon.kategori = 'MVNDCON' and child_kategori = 'MVNDCONTSBLD' and variant = 'STD' and ds_tabellnavn = 'MVNDCONTSBLD'";
            RunCommand(commandText);

            // Reuses child_kategori PRO_IMG, but with reltype MVNDCON_IMAGE and kode_1 set to the
            // plain mvndcon_code, so these images are kept apart from those of properties.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{mvndcon_code}'' and reltype = ''MVNDCON_IMAGE''' where objektklassedefinisjon.kategori = 'MVNDCON' and child_kategori = 'PRO_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_i'";
            RunCommand(commandText);

            // The document row that matches the image row above. It differs only in reltype
            // MVNDCON_DOC and in the _d suffix.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{mvndcon_code}'' and reltype = ''MVNDCON_DOC''' where objektklassedefinisjon.kategori = 'MVNDCON' and child_kategori = 'PRO_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_d'";
            RunCommand(commandText);

            // Only rows with fsmodule CPRO are listed, sorted by description.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from mvndcon where fsmodule = ''CPRO'' order by description' where objektklassedefinisjon.kategori = 'MVNDCONCPROROOT' and child_kategori = 'MVNDCON' and variant = 'NULL' and ds_tabellnavn = 'MVNDCON'";
            RunCommand(commandText);

            // All three key parts ({mvndcon_code}, {revision}, {fsmodule}) are quoted as strings.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM mvndconblob WHERE mvndcon_code=''{mvndcon_code}'' AND revision=''{revision}'' AND fsmodule=''{fsmodule}''' where objektklassedefinisjon.kategori = 'MVNDCONTSBLD' and child_kategori = 'PROCON_BLOB' and variant = 'STD' and ds_tabellnavn = 'PROCON_BLOB'";
            RunCommand(commandText);

            // Adds fsmodule to the MVNDCON/MVNDCONDET filter. Here ds_tabellnavn MVNDCONT differs
            // from the child_kategori.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from mvndcondet where mvndcon_code=''{mvndcon_code}'' and revision=''{revision}'' and fsmodule=''{fsmodule}'' order by budget_year' where objektklassedefinisjon.kategori = 'MVNDCONTSBLD' and child_kategori = 'MVNDCONTDET' and variant = 'STD' and ds_tabellnavn = 'MVNDCONT'";
            RunCommand(commandText);

            // Unlike MVNDCONCPROROOT, this text has no fsmodule filter and no sort, so rows of
            // every module are listed.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM mvndcon' where objektklassedefinisjon.kategori = 'MVNDCONTYPE' and child_kategori = 'MVNDCON' and variant = 'STD' and ds_tabellnavn = 'MVNDCON'";
            RunCommand(commandText);

            // Lists mwoprocclass with no filter and no sort.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from mwoprocclass' where objektklassedefinisjon.kategori = 'MWOPROCCLASS' and child_kategori = 'MWOPROCCLASS' and variant = 'NULL' and ds_tabellnavn = 'MWOPROCCLASS'";
            RunCommand(commandText);

            // Lists mwoprocplan with no filter and no sort, under variant STD.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from mwoprocplan' where objektklassedefinisjon.kategori = 'MWOPROCPLAN' and child_kategori = 'MWOPROCPLAN' and variant = 'STD' and ds_tabellnavn = 'MWOPROCPLAN'";
            RunCommand(commandText);

            // Lists the workshops sorted by description. MWORKSHOPROOT/MWORKSHOP further down
            // stores the same text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from mworkshop order by description' where objektklassedefinisjon.kategori = 'MWORKSHOP' and child_kategori = 'MWORKSHOP' and variant = 'NULL' and ds_tabellnavn = 'MWORKSHOP'";
            RunCommand(commandText);

            // show_emp_year_hours is weekly hours times the WorkingWeeksPrYear parameter,
            // converted to a number. With 37.5 hours and 45 weeks it is 1687.5. A missing
            // parameter or null hours gives 0 rather than null.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select fsempshop.*, (select " + isyDBC.isyNvl("fsempshop.empshop_week_hours", "0") + " * " + isyDBC.isyNvl("(select " + isyDBC.isyToNum("parametervalue") + " from jtparameters where parametername = ''WorkingWeeksPrYear'')", "0") + " from dual) show_emp_year_hours,(select " + isyDBC.isyNvl("fe.emp_week_hours", "0") + " - " + isyDBC.isyNvl("(select sum(fs.empshop_week_hours) from fsempshop fs where fs.person_k = fe.person_k and fs.firma_k = ''INTERN'')", "0") + " from t146person fe where fe.person_k = fsempshop.person_k and fe.firma_k = ''INTERN'') show_week_hrs_rest from fsempshop where mworkshop_code = ''{mworkshop_code}''' where objektklassedefinisjon.kategori = 'MWORKSHOP' and child_kategori = 'FSEMPSHOP' and variant = 'NULL' and ds_tabellnavn = 'FSEMPSHOP'";
            // show_week_hrs_rest is a person's emp_week_hours minus the sum of all their INTERN
            // workshop hours: 37.5 with 20 and 10 booked gives 7.5. Null parts count as 0.
            RunCommand(commandText);

            // Uses the same FromCodeccromservice form as the CCROMSERVICE row, here narrowed by
            // cc.mworkshop_code as quoted text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'FromCodeccromservice where cc.mworkshop_code = ''{mworkshop_code}''' where objektklassedefinisjon.kategori = 'MWORKSHOP' and child_kategori = 'CCROMSERVICE' and variant = 'NULL' and ds_tabellnavn = 'CCROMSERVICE'";
            RunCommand(commandText);

            // Same text as MWORKSHOP/MWORKSHOP. Both rows must change together.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from mworkshop order by description' where objektklassedefinisjon.kategori = 'MWORKSHOPROOT' and child_kategori = 'MWORKSHOP' and variant = 'NULL' and ds_tabellnavn = 'MWORKSHOP'";
            RunCommand(commandText);

            // MWORKSHOPTYPE is stored twice with the same text. Only child_kategori,
            // CHILD_MWORKSHOPTYPE here, keeps the rows apart.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from mworkshoptype' where objektklassedefinisjon.kategori = 'MWORKSHOPTYPE' and child_kategori = 'CHILD_MWORKSHOPTYPE' and variant = 'STD' and ds_tabellnavn = 'mworkshoptype'";
            RunCommand(commandText);

            // The second MWORKSHOPTYPE row, with the same unfiltered select as the one above.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from mworkshoptype' where objektklassedefinisjon.kategori = 'MWORKSHOPTYPE' and child_kategori = 'MWORKSHOPTYPE' and variant = 'STD' and ds_tabellnavn = 'mworkshoptype'";
            RunCommand(commandText);

            // Lists mwoweekplan with no filter and no sort.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from mwoweekplan' where objektklassedefinisjon.kategori = 'MWOWEEKPLAN' and child_kategori = 'MWOWEEKPLAN' and variant = 'STD' and ds_tabellnavn = 'MWOWEEKPLAN'";
            RunCommand(commandText);

            // like PRK% keeps groups whose fsmodule starts with PRK, for example PRKSKJ. A null
            // fsmodule never matches.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objgrp where fsmodule like ''PRK%'' order by objgrp_code' where objektklassedefinisjon.kategori = 'OBJGRP' and child_kategori = 'OBJGRP' and variant = 'NULL' and ds_tabellnavn = 'OBJGRP'";
            RunCommand(commandText);

            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from std_taskproc where order by taskproc_code' where objektklassedefinisjon.kategori = 'OBJGRPTYPE' and child_kategori = 'STD_TASKPROC' and variant = 'NULL' and ds_tabellnavn = 'STD_TASKPROC'";
            RunCommand(commandText);

            // Lists the types of one group, sorted by group and then by type. The group code is
            // compared as text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objgrptype where objgrp_code=''{objgrp_code}'' order by objgrp_code, objgrp_type' where objektklassedefinisjon.kategori = 'OBJGRPTYPE' and child_kategori = 'OBJGRPTYPE' and variant = 'NULL' and ds_tabellnavn = 'OBJGRPTYPE'";
            RunCommand(commandText);

            // This row reads the very table these statements update.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objektklassedefinisjon' where objektklassedefinisjon.kategori = 'OBJKLASSEEKS' and child_kategori = 'OBJKLASSEEKS' and variant = 'STD' and ds_tabellnavn = 'objektklassedefinisjon'";
            RunCommand(commandText);

            // Here pro_code is matched against the quoted {objectid}, with the same live-property
            // filter as the property lists.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from pro where (delete_flag is null or delete_flag <> - 1) and (''validpro'' = ''validpro'') and pro_code = ''{objectid}'' order by name' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'PRO' and variant = 'STD' and ds_tabellnavn = 'pro'";
            RunCommand(commandText);

            // validprobld is the building-level marker in the same form as validpro. Deleted
            // buildings, with flag -1, are left out.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probld where (delete_flag is null or delete_flag <> - 1) and (''validprobld'' = ''validprobld'') and pro_code = ''{pro_code}'' order by name' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'PROBLD' and variant = 'STD' and ds_tabellnavn = 'probld'";
            RunCommand(commandText);

            // Lists the ground links of one property, by the quoted {pro_code}.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM proproground WHERE pro_code=''{pro_code}''' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'PROPROGROUND' and variant = 'STD' and ds_tabellnavn = 'proground'";
            RunCommand(commandText);

            // Lists the mvndcontsbld rows of one property, compared as text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from mvndcontsbld where pro_code = ''{pro_code}''' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'AVTALER' and variant = 'STD' and ds_tabellnavn = 'mvndcontsbld'";
            RunCommand(commandText);

            // Only rights attached directly to the property are listed: top level (parent_objid 0)
            // and no building.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from utstyr where kategori = ''R'' and pro_code = ''{pro_code}'' and parent_objid = 0 and probld_code is null' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'RETTIGHETER' and variant = 'STD' and ds_tabellnavn = 'bruksrett'";
            RunCommand(commandText);

            // Lists the organizations of one property by pro_code. The building, floor, flat, room
            // and zone rows further down narrow proorg by their own codes instead.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM proorg WHERE pro_code=''{pro_code}''' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(commandText);

            // ds_tabellnavn is the text null. The select filters proorg by the quoted
            // {probld_code}. PROGROUND/CADPLAN_PRO and PROBLDFLOOR/CADPLAN store the same text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM proorg WHERE probld_code=''{probld_code}''' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'CADPLAN_PRO' and variant = 'STD' and ds_tabellnavn = 'null'";
            RunCommand(commandText);

            // kode_1 holds the plain property code here. The flat, floor, room and zone rows
            // further down build joined keys instead.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{pro_code}'' and reltype = ''PRO_IMAGE''' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'PRO_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_i'";
            RunCommand(commandText);

            // The document row that matches the property image row above, with reltype PRO_DOC and
            // the _d suffix.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{pro_code}'' and reltype = ''PRO_DOC''' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'PRO_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_d'";
            RunCommand(commandText);

            // The UNION joins finished and planned history (J) with job plans whose status is B or
            // F (JS). forfdato is the start date for finished history rows (systemstatus L) and
            // the planned date otherwise.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select ''J'' as isykategori, j.objectid as isykode, j.objectid as objectid, j.navn as overskrift, case when j.systemstatus = ''L'' then j.pabegynt_dato else j.plan_dato end as forfdato, s.beskrivelse_lang as status_navn, j.status_k as status_k, j.pro_code as pro_code from t24jobb_historikk j, jtjobbstatusnavn s where j.status_k = s.kode and pro_code = ''{pro_code}'' union select ''JS'' as isykategori, j.js_objectid as isykode,j.js_objectid as objectid, j.overskrift as overskrift, j.forfdato as forfdato, s.beskrivelse_lang as status_navn, j.status_k as status_k, j.pro_code as pro_code from t100jobbplan j, jtjobbstatusnavn s where j.status_k = s.kode and j.status_k in (''B'',''F'') and pro_code = ''{pro_code}''' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'PROHENDELSER' and variant = 'STD' and ds_tabellnavn = 'prohendelser'";
            // PROGROUND/PROHENDELSER further down stores the same text, still keyed by {pro_code}.
            RunCommand(commandText);

            // Lists the leases tied to the property through leasepro. A lease linked more than
            // once appears once, because it is chosen with an in subquery.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select lealease.* from lealease where (''validlease'' = ''validlease'') and lealease_id in (select lealease_id from leasepro where pro_code = ''{pro_code}'')' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'LEALEASE' and variant = 'STD' and ds_tabellnavn = 'lealease'";
            RunCommand(commandText);

            // PRO/PROTRANS/STD occurs twice, once for protrans and once for protransrel. Only
            // ds_tabellnavn separates them.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from protrans where protrans_id in (select protrans_id from protransrel where pro_code = ''{pro_code}'')' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'PROTRANS' and variant = 'STD' and ds_tabellnavn = 'protrans'";
            RunCommand(commandText);

            // Lists the t119feil rows of one property, with the code compared as text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t119feil where pro_code = ''{pro_code}''' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'F' and variant = 'STD' and ds_tabellnavn = 't119feil'";
            RunCommand(commandText);

            // Lists the job specifications of one property by its quoted pro_code.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t29jobb_spesifikasjon where pro_code = ''{pro_code}''' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'JS' and variant = 'STD' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(commandText);

            // Lists the job plans of one property by its quoted pro_code.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t100jobbplan where pro_code = ''{pro_code}''' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'JOBPLAN' and variant = 'STD' and ds_tabellnavn = 't100jobbplan'";
            RunCommand(commandText);

            // The protransrel twin of the PRO/PROTRANS row above. Only ds_tabellnavn keeps the two
            // apart.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from protransrel where pro_code = ''{pro_code}''' where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'PROTRANS' and variant = 'STD' and ds_tabellnavn = 'protransrel'";
            RunCommand(commandText);

            // Kategori PRO_, with a trailing underscore, is a separate key from PRO. Changing the
            // PRO rows does not reach it.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from prorightofuse where pro_code = ''{pro_code}''' where objektklassedefinisjon.kategori = 'PRO_' and child_kategori = 'PRORIGHTOFUSE' and variant = 'STD' and ds_tabellnavn = 'prorightofuse'";
            RunCommand(commandText);

            // probld_code is compared with {objectid}.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probld where probld_code = ''{objectid}'' order by name' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'PROBLD' and variant = 'STD' and ds_tabellnavn = 'PROBLD'";
            RunCommand(commandText);

            // The double space after the equals sign is part of the stored text, and SQL ignores
            // it.
            commandText = @"update objektklassedefinisjon set select_kommando = 'FromCodeccromservice where cc.probld_code =  ''{probld_code}''' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'CCROMSERVICE' and variant = 'STD' and ds_tabellnavn = 'CCROMSERVICE'";
            RunCommand(commandText);

            // show_win_clean_area is height × width × sides × count. A 1.2 by 0.8 window cleaned
            // on 2 sides, 3 of them, gives 5.76. Any null factor makes it null.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select ccwindow.*, ccwindow.winheight * ccwindow.winwidth *ccwindow.winsides * ccwindow.wincount show_win_clean_area from ccwindow where probld_code = ''{probld_code}''' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'CCWINDOW' and variant = 'STD' and ds_tabellnavn = 'CCWINDOW'";
            RunCommand(commandText);

            // Lists the floors of one building, sorted by description.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probldfloor where probld_code = ''{probld_code}'' order by description' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'PROBLDFLOOR' and variant = 'STD' and ds_tabellnavn = 'PROBLDFLOOR'";
            RunCommand(commandText);

            // The null substitute makes a null delete_flag count as 0, so flats without a flag are
            // still shown.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM probldflat WHERE probld_code=''{probld_code}'' and " + isyDBC.isyNvl("delete_flag", "0") + "=0' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'PROBLDFLAT' and variant = 'STD' and ds_tabellnavn = 'PROBLDFLAT'";
            RunCommand(commandText);
            
            // Lists all zones of one building. The floor rows further down narrow the same table
            // by floor as well.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probldzone where probld_code=''{probld_code}''' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'PROBLDZONE' and variant = 'STD' and ds_tabellnavn = 'PROBLDZONE'";
            RunCommand(commandText);

            // Lists the top-level rights of a building. Unlike PRO/RETTIGHETER there is no
            // probld_code is null test, because the building code is given.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from utstyr where kategori = ''R'' and probld_code = ''{probld_code}'' and parent_objid = 0' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'RETTIGHETERBLD' and variant = 'STD' and ds_tabellnavn = 'utstyr'";
            RunCommand(commandText);

            // Lists the organizations of one building by the quoted {probld_code}.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM proorg WHERE probld_code=''{probld_code}''' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(commandText);

            // kode_1 is the plain building code, with reltype PROBLD_IMAGE.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{probld_code}'' and reltype = ''PROBLD_IMAGE''' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'PROBLD_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_i'";
            RunCommand(commandText);

            // The document row that matches the building image row, with reltype PROBLD_DOC.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{probld_code}'' and reltype = ''PROBLD_DOC''' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'PROBLD_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_d'";
            RunCommand(commandText);

            // Lists the ftadamlist rows of one building. The code is compared as text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM ftadamlist WHERE probld_code=''{probld_code}''' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'FTADAMLIST' and variant = 'STD' and ds_tabellnavn = 'ftadamlist'";
            RunCommand(commandText);

            // Lists the leases tied to the building through leasepro, behind the validlease
            // marker.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select lealease.* from lealease where (''validlease'' = ''validlease'') and lealease_id in (select lealease_id from leasepro where probld_code = ''{probld_code}'')' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'LEALEASE' and variant = 'STD' and ds_tabellnavn = 'lealease'";
            RunCommand(commandText);

            // Lists the t119feil rows of one building, by its quoted code.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t119feil where probld_code = ''{probld_code}''' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'F' and variant = 'STD' and ds_tabellnavn = 't119feil'";
            RunCommand(commandText);

            // Lists the job specifications of one building, by its quoted code.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t29jobb_spesifikasjon where probld_code = ''{probld_code}''' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'JS' and variant = 'STD' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(commandText);

            // Lists the job plans of one building, by its quoted code.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t100jobbplan where probld_code = ''{probld_code}''' where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'JOBPLAN' and variant = 'STD' and ds_tabellnavn = 't100jobbplan'";
            RunCommand(commandText);

            // Kategori PROBLD_, with a trailing underscore, is its own key, separate from PROBLD.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM probldproground WHERE probld_code=''{probld_code}''' where objektklassedefinisjon.kategori = 'PROBLD_' and child_kategori = 'PROBLDPROGROUND' and variant = 'STD' and ds_tabellnavn = 'probldproground'";
            RunCommand(commandText);

            // p_pkfield1_p and p_pkfield2_p fill the two parts of the flat key, both quoted as
            // strings.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM probldflat WHERE probld_code=''p_pkfield1_p'' and probldflat_code = ''p_pkfield2_p''' where objektklassedefinisjon.kategori = 'PROBLDFLAT' and child_kategori = 'PROBLDFLAT' and variant = 'STD' and ds_tabellnavn = 'PROBLDFLAT'";
            RunCommand(commandText);

            // Lists the rooms of one flat, sorted by description. PROBLDFLATLOV/PROBLDROM further
            // down stores the same text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probldrom where probld_code = ''{probld_code}'' and probldflat_code = ''{probldflat_code}'' order by description' where objektklassedefinisjon.kategori = 'PROBLDFLAT' and child_kategori = 'PROBLDROM' and variant = 'STD' and ds_tabellnavn = 'PROBLDROM'";
            RunCommand(commandText);

            // The text key is built in SQL as building, hyphen, flat. Building B1 and flat 0101
            // give kode_1 = 'B1-0101'. Rows saved under another joining form will not match.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{probld_code}'' ||''-''|| ''{probldflat_code}'' and reltype = ''PROBLDFLAT_IMAGE''' where objektklassedefinisjon.kategori = 'PROBLDFLAT' and child_kategori = 'PRO_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_i'";
            RunCommand(commandText);

            // Uses the same hyphen-joined key as the flat image row, with reltype PROBLDFLAT_DOC.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{probld_code}'' ||''-''|| ''{probldflat_code}'' and reltype = ''PROBLDFLAT_DOC''' where objektklassedefinisjon.kategori = 'PROBLDFLAT' and child_kategori = 'PRO_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_d'";
            RunCommand(commandText);

            // Lists organizations linked to both the building and the flat. Both codes are
            // compared as text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM proorg WHERE probld_code=''{probld_code}'' and probldflat_code = ''{probldflat_code}''' where objektklassedefinisjon.kategori = 'PROBLDFLAT' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(commandText);

            // Lists the leases whose leasepro link names both the building and the flat.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select lealease.* from lealease where (''validlease'' = ''validlease'') and lealease_id in (select lealease_id from leasepro where probld_code = ''{probld_code}'' and probldflat_code = ''{probldflat_code}'')' where objektklassedefinisjon.kategori = 'PROBLDFLAT' and child_kategori = 'LEALEASE' and variant = 'STD' and ds_tabellnavn = 'lealease'";
            RunCommand(commandText);

            // Same text as PROBLDFLAT/PROBLDROM. The two rows must be kept in step.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probldrom where probld_code = ''{probld_code}'' and probldflat_code = ''{probldflat_code}'' order by description' where objektklassedefinisjon.kategori = 'PROBLDFLATLOV' and child_kategori = 'PROBLDROM' and variant = 'STD' and ds_tabellnavn = 'PROBLDROM'";
            RunCommand(commandText);

            // The two p_pkfield tokens fill the building and floor parts of the key, both as text,
            // in the same way as the flat row.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM probldfloor WHERE probld_code=''p_pkfield1_p'' and probldfloor_code = ''p_pkfield2_p''' where objektklassedefinisjon.kategori = 'PROBLDFLOOR' and child_kategori = 'PROBLDFLOOR' and variant = 'STD' and ds_tabellnavn = 'PROBLDFLOOR'";
            RunCommand(commandText);

            // Unlike PROBLD/CCWINDOW, this text computes no show_win_clean_area column and narrows
            // the windows to one floor.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from ccwindow where probld_code = ''{probld_code}'' and probldfloor_code = ''{probldfloor_code}''' where objektklassedefinisjon.kategori = 'PROBLDFLOOR' and child_kategori = 'CCWINDOW' and variant = 'STD' and ds_tabellnavn = 'CCWINDOW'";
            RunCommand(commandText);

            // Rooms are chosen by a subquery on the floor, so services of every room on that floor
            // match.
            commandText = @"update objektklassedefinisjon set select_kommando = 'FromCodeccromservice where cc.probld_code = ''{probld_code}'' and cc.probldrom_code in (select probldrom_code from probldrom where probld_code = ''{probld_code}'' and probldfloor_code = ''{probldfloor_code}'')' where objektklassedefinisjon.kategori = 'PROBLDFLOOR' and child_kategori = 'CCROMSERVICE' and variant = 'STD' and ds_tabellnavn = 'CCROMSERVICE'";
            RunCommand(commandText);

            // Lists the rooms of one floor, sorted by description. PROBLDFLOORLOV/PROBLDROM stores
            // the same text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probldrom where probld_code = ''{probld_code}'' and probldfloor_code = ''{probldfloor_code}'' order by description' where objektklassedefinisjon.kategori = 'PROBLDFLOOR' and child_kategori = 'PROBLDROM' and variant = 'STD' and ds_tabellnavn = 'PROBLDROM'";
            RunCommand(commandText);

            // Lists the zones of one floor, by building and floor code compared as text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probldzone where probld_code=''{probld_code}'' and probldfloor_code = ''{probldfloor_code}''' where objektklassedefinisjon.kategori = 'PROBLDFLOOR' and child_kategori = 'PROBLDZONE' and variant = 'STD' and ds_tabellnavn = 'PROBLDZONE'";
            RunCommand(commandText);

            // ds_tabellnavn here is the four-letter text 'null', not a database null.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM proorg WHERE probld_code=''{probld_code}''' where objektklassedefinisjon.kategori = 'PROBLDFLOOR' and child_kategori = 'CADPLAN' and variant = 'STD' and ds_tabellnavn = 'null'";
            RunCommand(commandText);

            // Lists the organizations linked to one floor of one building.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM proorg WHERE probld_code=''{probld_code}'' and probldfloor_code = ''{probldfloor_code}''' where objektklassedefinisjon.kategori = 'PROBLDFLOOR' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(commandText);

            // The image key joins building and floor: building B1 and floor 02 give 'B1-02'.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{probld_code}'' ||''-''|| ''{probldfloor_code}'' and reltype = ''PROBLDFLOOR_IMAGE''' where objektklassedefinisjon.kategori = 'PROBLDFLOOR' and child_kategori = 'PRO_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_i'";
            RunCommand(commandText);

            // The document row that uses the same building-floor key, with reltype
            // PROBLDFLOOR_DOC.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{probld_code}'' ||''-''|| ''{probldfloor_code}'' and reltype = ''PROBLDFLOOR_DOC''' where objektklassedefinisjon.kategori = 'PROBLDFLOOR' and child_kategori = 'PRO_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_d'";
            RunCommand(commandText);

            // Lists the leases whose leasepro link names both the building and the floor.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select lealease.* from lealease where (''validlease'' = ''validlease'') and lealease_id in (select lealease_id from leasepro where probld_code = ''{probld_code}'' and probldfloor_code = ''{probldfloor_code}'')' where objektklassedefinisjon.kategori = 'PROBLDFLOOR' and child_kategori = 'LEALEASE' and variant = 'STD' and ds_tabellnavn = 'lealease'";
            RunCommand(commandText);

            // Same text as PROBLDFLOOR/PROBLDROM, keyed under PROBLDFLOORLOV.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probldrom where probld_code = ''{probld_code}'' and probldfloor_code = ''{probldfloor_code}'' order by description' where objektklassedefinisjon.kategori = 'PROBLDFLOORLOV' and child_kategori = 'PROBLDROM' and variant = 'STD' and ds_tabellnavn = 'PROBLDROM'";
            RunCommand(commandText);

            // Same text as PROBLDFLOOR/PROBLDZONE, keyed under PROBLDFLOORLOV.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probldzone where probld_code=''{probld_code}'' and probldfloor_code = ''{probldfloor_code}''' where objektklassedefinisjon.kategori = 'PROBLDFLOORLOV' and child_kategori = 'PROBLDZONE' and variant = 'STD' and ds_tabellnavn = 'PROBLDZONE'";
            RunCommand(commandText);

            // Here child_kategori PROBLDGROUP differs from the kategori PROBLDGRP. The update
            // matches only this exact spelling.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probldgrp' where objektklassedefinisjon.kategori = 'PROBLDGRP' and child_kategori = 'PROBLDGROUP' and variant = 'STD' and ds_tabellnavn = 'PROBLDGRP'";
            RunCommand(commandText);

            // Same floor list as PROBLD/PROBLDFLOOR, keyed under PROBLDLOV.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probldfloor where probld_code = ''{probld_code}'' order by description' where objektklassedefinisjon.kategori = 'PROBLDLOV' and child_kategori = 'PROBLDFLOORLOV' and variant = 'STD' and ds_tabellnavn = 'PROBLDFLOORLOV'";
            RunCommand(commandText);

            // Same flat filter as PROBLD/PROBLDFLAT. Here too a null delete_flag counts as 0.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM probldflat WHERE probld_code=''{probld_code}'' and " + isyDBC.isyNvl("delete_flag", "0") + "=0' where objektklassedefinisjon.kategori = 'PROBLDLOV' and child_kategori = 'PROBLDFLATLOV' and variant = 'STD' and ds_tabellnavn = 'PROBLDFLATLOV'";
            RunCommand(commandText);

            // Same zone list as PROBLD/PROBLDZONE, keyed under PROBLDLOV.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probldzone where probld_code=''{probld_code}''' where objektklassedefinisjon.kategori = 'PROBLDLOV' and child_kategori = 'PROBLDZONELOV' and variant = 'STD' and ds_tabellnavn = 'PROBLDZONELOV'";
            RunCommand(commandText);

            // The two p_pkfield tokens give building and room as text. An order by over such a key
            // still sorts by description.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probldrom where probld_code = ''p_pkfield1_p'' and probldrom_code = ''p_pkfield2_p'' order by description' where objektklassedefinisjon.kategori = 'PROBLDROM' and child_kategori = 'PROBLDROM' and variant = 'STD' and ds_tabellnavn = 'PROBLDROM'";
            RunCommand(commandText);

            commandText = @"update objektklassedefinisjon set select_kommando = 'FromCodeccromservice where probld_code = ''{probld_code}'' and probldrom_code in (select probldrom_code from probldrom where cc.probld_code = ''{probld_code}'' and cc.probldrom_code = ''{probldrom_code}'')' where objektklassedefinisjon.kategori = 'PROBLDROM' and child_kategori = 'CCROMSERVICE' and variant = 'STD' and ds_tabellnavn = 'CCROMSERVICE'";
            RunCommand(commandText);

            // Lists the organizations linked to one room of one building.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM proorg WHERE probld_code=''{probld_code}'' and probldrom_code = ''{probldrom_code}''' where objektklassedefinisjon.kategori = 'PROBLDROM' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(commandText);

            // The room key has three parts: building, floor and room, joined by hyphens, for
            // example 'B1-02-201'. The floor token must be filled even though rooms are keyed by
            // building and room elsewhere.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{probld_code}'' ||''-''|| ''{probldfloor_code}'' ||''-''|| ''{probldrom_code}'' and reltype = ''PROBLDROM_IMAGE''' where objektklassedefinisjon.kategori = 'PROBLDROM' and child_kategori = 'PRO_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_i'";
            RunCommand(commandText);

            // Lists the zone links of one room, with both codes compared as text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from proromzone where probld_code=''{probld_code}'' and probldrom_code=''{probldrom_code}''' where objektklassedefinisjon.kategori = 'PROBLDROM' and child_kategori = 'PROROMZONE' and variant = 'STD' and ds_tabellnavn = 'PROROMZONE'";
            RunCommand(commandText);

            // The document row that matches the three-part room image key, with reltype
            // PROBLDROM_DOC.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{probld_code}'' ||''-''|| ''{probldfloor_code}'' ||''-''|| ''{probldrom_code}'' and reltype = ''PROBLDROM_DOC''' where objektklassedefinisjon.kategori = 'PROBLDROM' and child_kategori = 'PRO_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_d'";
            RunCommand(commandText);
            
            // Lists the leases whose leasepro link names both the building and the room.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select lealease.* from lealease where (''validlease'' = ''validlease'') and lealease_id in (select lealease_id from leasepro where probld_code = ''{probld_code}'' and probldrom_code = ''{probldrom_code}'')' where objektklassedefinisjon.kategori = 'PROBLDROM' and child_kategori = 'LEALEASE' and variant = 'STD' and ds_tabellnavn = 'lealease'";
            RunCommand(commandText);

            // Lists the rooms created from one drawing. {objectid} is the drawing id.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probldrom where fm_fsdraw_id = {objectid} order by description' where objektklassedefinisjon.kategori = 'PROBLDROMCADIMP' and child_kategori = 'PROBLDROMCADIMP' and variant = 'STD' and ds_tabellnavn = 'PROBLDROM'";
            RunCommand(commandText);

            // Lists probldromfctype with no filter and no sort.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probldromfctype' where objektklassedefinisjon.kategori = 'PROBLDROMFCTYPE' and child_kategori = 'PROBLDROMFCTYPE' and variant = 'STD' and ds_tabellnavn = 'PROBLDROMFCTYPE'";
            RunCommand(commandText);

            // Lists probldstatus with no filter and no sort.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probldstatus' where objektklassedefinisjon.kategori = 'PROBLDSTATUS' and child_kategori = 'PROBLDSTATUS' and variant = 'STD' and ds_tabellnavn = 'PROBLDSTATUS'";
            RunCommand(commandText);

            // Lists probldtype with no filter and no sort.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probldtype' where objektklassedefinisjon.kategori = 'PROBLDTYPE' and child_kategori = 'PROBLDTYPE' and variant = 'STD' and ds_tabellnavn = 'PROBLDTYPE'";
            RunCommand(commandText);

            // The two p_pkfield tokens give building and zone as text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probldzone where probld_code=''p_pkfield1_p'' and probldzone_code = ''p_pkfield2_p''' where objektklassedefinisjon.kategori = 'PROBLDZONE' and child_kategori = 'PROBLDZONE' and variant = 'STD' and ds_tabellnavn = 'PROBLDZONE'";
            RunCommand(commandText);

            // Lists the room links of one zone, sorted by room code. PROROMZONE/PROBLDZONE further
            // down stores the same text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from proromzone where probld_code = ''{probld_code}'' and probldzone_code = ''{probldzone_code}'' order by probldrom_code' where objektklassedefinisjon.kategori = 'PROBLDZONE' and child_kategori = 'PROROMZONE' and variant = 'STD' and ds_tabellnavn = 'PROROMZONE'";
            RunCommand(commandText);

            // Lists the organizations linked to one zone of one building.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM proorg WHERE probld_code=''{probld_code}'' and probldzone_code = ''{probldzone_code}''' where objektklassedefinisjon.kategori = 'PROBLDZONE' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(commandText);

            // The zone image key joins building and zone with a hyphen: B1 and Z1 give 'B1-Z1'.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{probld_code}'' ||''-''|| ''{probldzone_code}'' and reltype = ''PROBLDZONE_IMAGE''' where objektklassedefinisjon.kategori = 'PROBLDZONE' and child_kategori = 'PRO_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_i'";
            RunCommand(commandText);

            // The document row that uses the same building-zone key, with reltype PROBLDZONE_DOC.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{probld_code}'' ||''-''|| ''{probldzone_code}'' and reltype = ''PROBLDZONE_DOC''' where objektklassedefinisjon.kategori = 'PROBLDZONE' and child_kategori = 'PRO_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_d'";
            RunCommand(commandText);

            // Lists the leases whose leasepro link names both the building and the zone.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select lealease.* from lealease where (''validlease'' = ''validlease'') and lealease_id in (select lealease_id from leasepro where probld_code = ''{probld_code}'' and probldzone_code = ''{probldzone_code}'')' where objektklassedefinisjon.kategori = 'PROBLDZONE' and child_kategori = 'LEALEASE' and variant = 'STD' and ds_tabellnavn = 'lealease'";
            RunCommand(commandText);

            // Lists procontry sorted by procontry_code.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from procontry order by procontry_code' where objektklassedefinisjon.kategori = 'PROCONTRY' and child_kategori = 'PROCONTRY' and variant = 'NULL' and ds_tabellnavn = 'PROCONTRY'";
            RunCommand(commandText);

            // Lists proflattype with no filter and no sort.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from proflattype' where objektklassedefinisjon.kategori = 'PROFLATTYPE' and child_kategori = 'PROFLATTYPE' and variant = 'STD' and ds_tabellnavn = 'PROFLATTYPE'";
            RunCommand(commandText);

            // Lists every proground row without a sort. PROGROUNDROOT further down stores a sorted
            // version.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from proground' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'PROGROUND' and variant = 'STD' and ds_tabellnavn = 'proground'";
            RunCommand(commandText);

            // Group and manager are shown as description (code), for example 'Offices (KT)'. A
            // building with no group gives null, because no row is found.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select probld.probld_code, probld.name, probld.address_1, probld.built_year, probld.bya, probld.ground_area, (select description || '' ('' || probldgrp_code || '')'' from probldgrp where probldgrp_code = probld.probldgrp_code) probldgrp, (select name || '' ('' || ecoorg_code || '')'' from ecoorg where ecoorg_code = probld.ecoorg_code) forvalter, probld.probld_status from probld where proground_code = ''{proground_code}''' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'PROBLD' and variant = 'STD' and ds_tabellnavn = 'probld'";
            RunCommand(commandText);

            // Rights are tied to ground only through t282bruksrett_rel.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from utstyr where kategori = ''R'' and objid in (select objid from t282bruksrett_rel where proground_code = ''{proground_code}'')' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'RETTIGHETER' and variant = 'STD' and ds_tabellnavn = 'utstyr'";
            RunCommand(commandText);

            // Filters by {pro_code}, not by {proground_code}, so organizations of the property are
            // listed.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM proorg WHERE pro_code=''{pro_code}''' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(commandText);

            // Same text as PRO/CADPLAN_PRO, with ds_tabellnavn also the text null.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM proorg WHERE probld_code=''{probld_code}''' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'CADPLAN_PRO' and variant = 'STD' and ds_tabellnavn = 'null'";
            RunCommand(commandText);

            // Uses the PRO_IMAGE reltype and the property code in kode_1, the same as the PRO
            // image row.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{pro_code}'' and reltype = ''PRO_IMAGE''' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'PRO_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_i'";
            RunCommand(commandText);

            // Uses the PRO_DOC reltype and the property code in kode_1, the same as the PRO
            // document row.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{pro_code}'' and reltype = ''PRO_DOC''' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'PRO_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_d'";
            RunCommand(commandText);

            // Same text as PRO/PROHENDELSER. Both copies need the same change.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select ''J'' as isykategori, j.objectid as isykode, j.objectid as objectid, j.navn as overskrift, case when j.systemstatus = ''L'' then j.pabegynt_dato else j.plan_dato end as forfdato, s.beskrivelse_lang as status_navn, j.status_k as status_k, j.pro_code as pro_code from t24jobb_historikk j, jtjobbstatusnavn s where j.status_k = s.kode and pro_code = ''{pro_code}'' union select ''JS'' as isykategori, j.js_objectid as isykode,j.js_objectid as objectid, j.overskrift as overskrift, j.forfdato as forfdato, s.beskrivelse_lang as status_navn, j.status_k as status_k, j.pro_code as pro_code from t100jobbplan j, jtjobbstatusnavn s where j.status_k = s.kode and j.status_k in (''B'',''F'') and pro_code = ''{pro_code}''' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'PROHENDELSER' and variant = 'STD' and ds_tabellnavn = 'prohendelser'";
            RunCommand(commandText);

            // Unlike the other PROGROUND children, this one filters leasepro by the ground's own
            // proground_code.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select lealease.* from lealease where (''validlease'' = ''validlease'') and lealease_id in (select lealease_id from leasepro where proground_code = ''{proground_code}'')' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'LEALEASE' and variant = 'STD' and ds_tabellnavn = 'lealease'";
            RunCommand(commandText);

            // Same text as PRO/PROTRANS for protrans, filtered by {pro_code}.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from protrans where protrans_id in (select protrans_id from protransrel where pro_code = ''{pro_code}'')' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'PROTRANS' and variant = 'STD' and ds_tabellnavn = 'protrans'";
            RunCommand(commandText);

            // Same text as PRO/F, filtered by {pro_code}.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t119feil where pro_code = ''{pro_code}''' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'F' and variant = 'STD' and ds_tabellnavn = 't119feil'";
            RunCommand(commandText);

            // Same text as PRO/JS, filtered by {pro_code}.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t29jobb_spesifikasjon where pro_code = ''{pro_code}''' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'JS' and variant = 'STD' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(commandText);

            // Same text as PRO/JOBPLAN, filtered by {pro_code}.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t100jobbplan where pro_code = ''{pro_code}''' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'JOBPLAN' and variant = 'STD' and ds_tabellnavn = 't100jobbplan'";
            RunCommand(commandText);

            // Same text as the PRO/PROTRANS row for protransrel.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from protransrel where pro_code = ''{pro_code}''' where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'PROTRANS' and variant = 'STD' and ds_tabellnavn = 'protransrel'";
            RunCommand(commandText);

            // Only the two columns progroundgroup_code and group_name are returned, sorted by
            // code.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT progroundgroup_code, group_name FROM progroundgroup order by progroundgroup_code, group_name' where objektklassedefinisjon.kategori = 'PROGROUNDGRP' and child_kategori = 'PROGROUNDGRP' and variant = 'NULL' and ds_tabellnavn = 'PROGROUNDGRP'";
            RunCommand(commandText);

            // Lists the grounds of one group, sorted by name. The group code is compared as text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM proground WHERE progroundgroup_code=''{progroundgroup_code}'' order by name' where objektklassedefinisjon.kategori = 'PROGROUNDGRP' and child_kategori = 'PROGROUND' and variant = 'NULL' and ds_tabellnavn = 'PROGROUND'";
            RunCommand(commandText);

            // The root row uses select * on the same table as PROGROUNDGRP, so it returns all
            // columns rather than two.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM progroundgroup order by progroundgroup_code, group_name' where objektklassedefinisjon.kategori = 'PROGROUNDGRPROOT' and child_kategori = 'PROGROUNDGRP' and variant = 'NULL' and ds_tabellnavn = 'PROGROUNDGRP'";
            RunCommand(commandText);

            // PROGROUNDROOT is stored twice with the same text. variant STD and ds_tabellnavn keep
            // this row apart from the next.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from proground order by name' where objektklassedefinisjon.kategori = 'PROGROUNDROOT' and child_kategori = 'PROGROUNDROOT' and variant = 'STD' and ds_tabellnavn = 'proground'";
            RunCommand(commandText);

            // The second PROGROUNDROOT row, with child PROGROUND and variant NULL.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from proground order by name' where objektklassedefinisjon.kategori = 'PROGROUNDROOT' and child_kategori = 'PROGROUND' and variant = 'NULL' and ds_tabellnavn = 'proground'";
            RunCommand(commandText);

            // Only the town code and name are returned, sorted by code and then name.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT protown_code, name FROM protown order by protown_code, name' where objektklassedefinisjon.kategori = 'PROGROUNDTOWN' and child_kategori = 'PROGROUNDTOWN' and variant = 'NULL' and ds_tabellnavn = 'PROGROUNDTOWN'";
            RunCommand(commandText);

            // Sort order is komm, gnr, bnr, snr, so ground rows follow the order of their number
            // parts.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM proground WHERE protown_code=''{protown_code}'' order by komm, gnr, bnr, snr' where objektklassedefinisjon.kategori = 'PROGROUNDTOWN' and child_kategori = 'PROGROUND' and variant = 'NULL' and ds_tabellnavn = 'PROGROUND'";
            RunCommand(commandText);

            // Same town list as PROGROUNDTOWN/PROGROUNDTOWN, keyed under the root.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT protown_code, name FROM protown order by protown_code, name' where objektklassedefinisjon.kategori = 'PROGROUNDTOWNROOT' and child_kategori = 'PROGROUNDTOWN' and variant = 'NULL' and ds_tabellnavn = 'PROGROUNDTOWN'";
            RunCommand(commandText);

            // validprogrp is the group-level marker, in the same form as validpro.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from progroup where (''validprogrp'' = ''validprogrp'') order by progroup_code' where objektklassedefinisjon.kategori = 'PROGROUP' and child_kategori = 'PROGROUP' and variant = 'NULL' and ds_tabellnavn = 'PROGROUP'";
            RunCommand(commandText);

            // Returns only the group code and name, behind the validprogrp marker.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT progroup_code, group_name FROM progroup where (''validprogrp'' = ''validprogrp'') order by progroup_code, group_name' where objektklassedefinisjon.kategori = 'PROGRP' and child_kategori = 'PROGRP' and variant = 'NULL' and ds_tabellnavn = 'PROGRP'";
            RunCommand(commandText);

            // Lists the live properties of one group, sorted by name. The group code is compared
            // as text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM pro WHERE (delete_flag is null or delete_flag <> - 1) and (''validpro'' = ''validpro'') and progroup_code=''{progroup_code}'' order by name' where objektklassedefinisjon.kategori = 'PROGRP' and child_kategori = 'PRO' and variant = 'NULL' and ds_tabellnavn = 'PRO'";
            RunCommand(commandText);

            // Same text as PROGRP/PRO, keyed under PROGRPLOV.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM pro where (delete_flag is null or delete_flag <> - 1) and (''validpro'' = ''validpro'') and progroup_code=''{progroup_code}'' order by name' where objektklassedefinisjon.kategori = 'PROGRPLOV' and child_kategori = 'PROLOV' and variant = 'NULL' and ds_tabellnavn = 'PROLOV'";
            RunCommand(commandText);

            // Same group list as PROGRP, but with select * instead of two columns.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM progroup where (''validprogrp'' = ''validprogrp'') order by progroup_code, group_name' where objektklassedefinisjon.kategori = 'PROGRPROOT' and child_kategori = 'PROGRP' and variant = 'NULL' and ds_tabellnavn = 'PROGRP'";
            RunCommand(commandText);

            // Same text as PROGRPROOT/PROGRP, keyed under PROGRPROOTLOV.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM progroup where (''validprogrp'' = ''validprogrp'') order by progroup_code, group_name' where objektklassedefinisjon.kategori = 'PROGRPROOTLOV' and child_kategori = 'PROGRPLOV' and variant = 'NULL' and ds_tabellnavn = 'PROGRPLOV'";
            RunCommand(commandText);

            // Here the property is read by {pro_code}, not by {objectid} as in PRO/PRO.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from pro where (delete_flag is null or delete_flag <> - 1) and (''validpro'' = ''validpro'') and pro_code = ''{pro_code}'' order by name' where objektklassedefinisjon.kategori = 'PROLOV' and child_kategori = 'PROLOV' and variant = 'STD' and ds_tabellnavn = 'PROLOV'";
            RunCommand(commandText);

            // Same text as PRO/PROBLD, keyed under PROLOV.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from probld where (delete_flag is null or delete_flag <> - 1) and (''validprobld'' = ''validprobld'') and pro_code = ''{pro_code}'' order by name' where objektklassedefinisjon.kategori = 'PROLOV' and child_kategori = 'PROBLDLOV' and variant = 'STD' and ds_tabellnavn = 'PROBLDLOV'";
            RunCommand(commandText);

            // In PROLOV_, {pro_code} is unquoted, unlike PROLOV where it is quoted.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from pro where (delete_flag is null or delete_flag <> - 1) and (''validpro'' = ''validpro'') and pro_code={pro_code}' where objektklassedefinisjon.kategori = 'PROLOV_' and child_kategori = 'PROLOV' and variant = 'STD' and ds_tabellnavn = 'PROLOV'";
            RunCommand(commandText);

            // Sorted by country and then municipality code, so the municipalities of one country
            // come together.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from promunic order by procontry_code, promunic_code' where objektklassedefinisjon.kategori = 'PROMUNIC' and child_kategori = 'PROMUNIC' and variant = 'NULL' and ds_tabellnavn = 'PROMUNIC'";
            RunCommand(commandText);

            // Lists prool sorted by prool_code.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from prool order by prool_code' where objektklassedefinisjon.kategori = 'PROOL' and child_kategori = 'PROOL' and variant = 'NULL' and ds_tabellnavn = 'PROOL'";
            RunCommand(commandText);
            
            // Sorted by the first column of proorg.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from proorg order by 1' where objektklassedefinisjon.kategori = 'PROORG' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'PROORG'";
            RunCommand(commandText);

            // Lists proov with no filter and no sort.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from proov' where objektklassedefinisjon.kategori = 'PROOV' and child_kategori = 'PROOV' and variant = 'STD' and ds_tabellnavn = 'PROOV'";
            RunCommand(commandText);

            // Lists props with no filter and no sort.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from props' where objektklassedefinisjon.kategori = 'PROPS' and child_kategori = 'PROPS' and variant = 'STD' and ds_tabellnavn = 'PROPS'";
            RunCommand(commandText);

            // Lists proregion sorted by proregion_code.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from proregion order by proregion_code' where objektklassedefinisjon.kategori = 'PROREGION' and child_kategori = 'PROREGION' and variant = 'NULL' and ds_tabellnavn = 'PROREGION'";
            RunCommand(commandText);

            // Same text as PROBLDZONE/PROROMZONE, keyed the other way round.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from proromzone where probld_code = ''{probld_code}'' and probldzone_code = ''{probldzone_code}'' order by probldrom_code' where objektklassedefinisjon.kategori = 'PROROMZONE' and child_kategori = 'PROBLDZONE' and variant = 'STD' and ds_tabellnavn = 'PROROMZONE'";
            RunCommand(commandText);

            // PROROOT is stored twice with the same text. variant and child_kategori keep the two
            // rows apart.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from pro where (delete_flag is null or delete_flag <> - 1) and (''validpro'' = ''validpro'') order by name' where objektklassedefinisjon.kategori = 'PROROOT' and child_kategori = 'PROROOT' and variant = 'STD' and ds_tabellnavn = 'pro'";
            RunCommand(commandText);

            // The second PROROOT row, with child PRO and variant NULL.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from pro where (delete_flag is null or delete_flag <> - 1) and (''validpro'' = ''validpro'') order by name' where objektklassedefinisjon.kategori = 'PROROOT' and child_kategori = 'PRO' and variant = 'NULL' and ds_tabellnavn = 'pro'";
            RunCommand(commandText);

            // Unlike PROROOT, this text has no delete_flag filter and no validpro marker, so
            // deleted properties are included.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from pro order by name' where objektklassedefinisjon.kategori = 'PROROOT_OLD' and child_kategori = 'PROROOT' and variant = 'NULL' and ds_tabellnavn = 'PROROOT'";
            RunCommand(commandText);

            // PRO_TMP is stored twice, split only by ds_tabellnavn (_i and _d). Both select
            // PRO_IMAGE rows and leave {where} in place for the rest of the condition.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select kode_1, kode_2, reltype from objekt_rel_tekst where reltype = ''PRO_IMAGE'' and {where}' where objektklassedefinisjon.kategori = 'PRO_TMP' and child_kategori = '0' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_i'";
            RunCommand(commandText);

            commandText = @"update objektklassedefinisjon set select_kommando = 'select kode_1, kode_2, reltype from objekt_rel_tekst where reltype = ''PRO_IMAGE'' and {where}' where objektklassedefinisjon.kategori = 'PRO_TMP' and child_kategori = '0' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_d'";
            RunCommand(commandText);

            // Lists only the town code and name, sorted by code and name.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT protown_code, name FROM protown order by protown_code, name' where objektklassedefinisjon.kategori = 'PROTOWN' and child_kategori = 'PROTOWN' and variant = 'NULL' and ds_tabellnavn = 'PROTOWN'";
            RunCommand(commandText);

            // Has no delete_flag filter, so every property in the town is listed, sorted by name.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM pro WHERE protown_code=''{protown_code}'' order by name' where objektklassedefinisjon.kategori = 'PROTOWN' and child_kategori = 'PRO' and variant = 'NULL' and ds_tabellnavn = 'PRO'";
            RunCommand(commandText);

            // Same text as PROTOWN/PROTOWN, keyed under the root.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT protown_code, name FROM protown order by protown_code, name' where objektklassedefinisjon.kategori = 'PROTOWNROOT' and child_kategori = 'PROTOWN' and variant = 'NULL' and ds_tabellnavn = 'PROTOWN'";
            RunCommand(commandText);

            // Reads one protrans row by its numeric id.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from protrans where protrans_id = {protrans_id}' where objektklassedefinisjon.kategori = 'PROTRANS' and child_kategori = 'PROTRANS' and variant = 'STD' and ds_tabellnavn = 'PROTRANS'";
            RunCommand(commandText);

            // The first branch covers relations to a property with no ground (proground_code
            // null). The second covers relations to a ground. Both branches must return the same
            // number and order of columns, so the unused fields are filled with null.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select protransrel.*, case when pro.prozip_code is not null then (select zip_township from prozip where prozip_code = pro.prozip_code) end as zip_township, case when pro.promunic_code is not null then (select municipality from promunic where promunic_code = pro.promunic_code) end as municipality, case when protown_code is not null then (select name from protown where protown_code = pro.protown_code) end as protown, null as komm, null as gnr, null as bnr, null as snr, null as fnr, pro.name as name from protransrel, pro where protransrel.pro_code = pro.pro_code and protransrel.proground_code is null and protransrel.protrans_id = {protrans_id} union select protransrel.*, null as zip_township, case when proground.promunic_code is not null then (select municipality from promunic where promunic_code = proground.promunic_code) end as municipality, null as protown, proground.komm, proground.gnr, proground.bnr, proground.snr, proground.fnr, proground.name from protransrel, proground where protransrel.proground_code = proground.proground_code and protransrel.protrans_id = {protrans_id}' where objektklassedefinisjon.kategori = 'PROTRANS' and child_kategori = 'PROTRANSREL' and variant = 'NULL' and ds_tabellnavn = 'PROTRANSREL'";
            RunCommand(commandText);

            // Reads objekt_rel rather than objekt_rel_tekst, so the ids are compared as numbers.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select r.objectid1, r.objectid2, r.reltype from objekt_rel r where r.objectid1 = {protrans_id} and r.reltype = ''PROTRANS_IMAGE''' where objektklassedefinisjon.kategori = 'PROTRANS' and child_kategori = 'PROTRANS_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_i'";
            RunCommand(commandText);

            // The inner join to t110dok_dokument drops a relation whose document row is missing.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select r.objectid1, r.objectid2, r.reltype, d.doc_id, d.dok_ref, d.rev, d.dok_tittel, d.dok_type, d.dok_filnavn from objekt_rel r, t110dok_dokument d where r.objectid2 = d.objectid and r.objectid1 = {protrans_id} and r.reltype = ''PROTRANS_DOC''' where objektklassedefinisjon.kategori = 'PROTRANS' and child_kategori = 'PROTRANS_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_d'";
            RunCommand(commandText);
            
            // PROTRANS, PROTRANSK and PROTRANSS carry identical sets of four statements. A change
            // to one set must be made in all three.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from protrans where protrans_id = {protrans_id}' where objektklassedefinisjon.kategori = 'PROTRANSK' and child_kategori = 'PROTRANS' and variant = 'STD' and ds_tabellnavn = 'PROTRANS'";
            RunCommand(commandText);

            commandText = @"update objektklassedefinisjon set select_kommando = 'select protransrel.*, case when pro.prozip_code is not null then (select zip_township from prozip where prozip_code = pro.prozip_code) end as zip_township, case when pro.promunic_code is not null then (select municipality from promunic where promunic_code = pro.promunic_code) end as municipality, case when protown_code is not null then (select name from protown where protown_code = pro.protown_code) end as protown, null as komm, null as gnr, null as bnr, null as snr, null as fnr, pro.name as name from protransrel, pro where protransrel.pro_code = pro.pro_code and protransrel.proground_code is null and protransrel.protrans_id = {protrans_id} union select protransrel.*, null as zip_township, case when proground.promunic_code is not null then (select municipality from promunic where promunic_code = proground.promunic_code) end as municipality, null as protown, proground.komm, proground.gnr, proground.bnr, proground.snr, proground.fnr, proground.name from protransrel, proground where protransrel.proground_code = proground.proground_code and protransrel.protrans_id = {protrans_id}' where objektklassedefinisjon.kategori = 'PROTRANSK' and child_kategori = 'PROTRANSREL' and variant = 'NULL' and ds_tabellnavn = 'PROTRANSREL'";
            RunCommand(commandText);

            commandText = @"update objektklassedefinisjon set select_kommando = 'select r.objectid1, r.objectid2, r.reltype from objekt_rel r where r.objectid1 = {protrans_id} and r.reltype = ''PROTRANS_IMAGE''' where objektklassedefinisjon.kategori = 'PROTRANSK' and child_kategori = 'PROTRANS_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_i'";
            RunCommand(commandText);

            commandText = @"update objektklassedefinisjon set select_kommando = 'select r.objectid1, r.objectid2, r.reltype, d.doc_id, d.dok_ref, d.rev, d.dok_tittel, d.dok_type, d.dok_filnavn from objekt_rel r, t110dok_dokument d where r.objectid2 = d.objectid and r.objectid1 = {protrans_id} and r.reltype = ''PROTRANS_DOC''' where objektklassedefinisjon.kategori = 'PROTRANSK' and child_kategori = 'PROTRANS_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_d'";
            RunCommand(commandText);
            
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from protrans where protrans_id = {protrans_id}' where objektklassedefinisjon.kategori = 'PROTRANSS' and child_kategori = 'PROTRANS' and variant = 'STD' and ds_tabellnavn = 'PROTRANS'";
            RunCommand(commandText);
            
            commandText = @"update objektklassedefinisjon set select_kommando = 'select protransrel.*, case when pro.prozip_code is not null then (select zip_township from prozip where prozip_code = pro.prozip_code) end as zip_township, case when pro.promunic_code is not null then (select municipality from promunic where promunic_code = pro.promunic_code) end as municipality, case when protown_code is not null then (select name from protown where protown_code = pro.protown_code) end as protown, null as komm, null as gnr, null as bnr, null as snr, null as fnr, pro.name as name from protransrel, pro where protransrel.pro_code = pro.pro_code and protransrel.proground_code is null and protransrel.protrans_id = {protrans_id} union select protransrel.*, null as zip_township, case when proground.promunic_code is not null then (select municipality from promunic where promunic_code = proground.promunic_code) end as municipality, null as protown, proground.komm, proground.gnr, proground.bnr, proground.snr, proground.fnr, proground.name from protransrel, proground where protransrel.proground_code = proground.proground_code and protransrel.protrans_id = {protrans_id}' where objektklassedefinisjon.kategori = 'PROTRANSS' and child_kategori = 'PROTRANSREL' and variant = 'NULL' and ds_tabellnavn = 'PROTRANSREL'";
            RunCommand(commandText);

            commandText = @"update objektklassedefinisjon set select_kommando = 'select r.objectid1, r.objectid2, r.reltype from objekt_rel r where r.objectid1 = {protrans_id} and r.reltype = ''PROTRANS_IMAGE''' where objektklassedefinisjon.kategori = 'PROTRANSS' and child_kategori = 'PROTRANS_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_i'";
            RunCommand(commandText);

            commandText = @"update objektklassedefinisjon set select_kommando = 'select r.objectid1, r.objectid2, r.reltype, d.doc_id, d.dok_ref, d.rev, d.dok_tittel, d.dok_type, d.dok_filnavn from objekt_rel r, t110dok_dokument d where r.objectid2 = d.objectid and r.objectid1 = {protrans_id} and r.reltype = ''PROTRANS_DOC''' where objektklassedefinisjon.kategori = 'PROTRANSS' and child_kategori = 'PROTRANS_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_d'";
            RunCommand(commandText);

            // Lists prozip sorted by prozip_code.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from prozip order by prozip_code' where objektklassedefinisjon.kategori = 'PROZIP' and child_kategori = 'PROZIP' and variant = 'NULL' and ds_tabellnavn = 'PROZIP'";
            RunCommand(commandText);

            // Lists prozonetype with no filter and no sort.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from prozonetype' where objektklassedefinisjon.kategori = 'PROZONETYPE' and child_kategori = 'PROZONETYPE' and variant = 'STD' and ds_tabellnavn = 'PROZONETYPE'";
            RunCommand(commandText);

            // The same name may match both a property and a building, giving one row of each. A
            // null name is never equal to {rent_object}, so the null substitute on name only
            // affects the shown text. obj_key for a building is property and building joined by
            // ->, for example 'P1->B7'.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select " + isyDBC.isyNvl("name","pro_code") + " rent_object, pro_code kode, ''Eiendom'' objekttype, ''PRO'' kategori, pro_code obj_key from pro where name = {rent_object} union select " + isyDBC.isyNvl("name","probld_code") + " rent_object, probld_code kode, ''Bygning'' objekttype, ''PROBLD'' kategori, " + isyDBC.isyNvl("pro_code", "''") + " || ''->'' || probld_code obj_key from probld where name = {rent_object}' where objektklassedefinisjon.kategori = 'RENTOBJLOV' and child_kategori = 'RENTOBJLOV' and variant = 'STD' and ds_tabellnavn = 'RENTOBJLOV'";
            RunCommand(commandText);

            // Sorted by the first column of repaddresstype.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from repaddresstype order by 1' where objektklassedefinisjon.kategori = 'REPADDRESSTYPE' and child_kategori = 'REPADDRESSTYPE' and variant = 'STD' and ds_tabellnavn = 'REPADDRESSTYPE'";
            RunCommand(commandText);

            // webmap_url takes the area's own link when set and falls back to the municipality's.
            // The left outer join keeps an area whose municipality row is missing, and that area
            // then shows only its own link.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT proland.*, pro.procontry_code, pro.promunic_code, pro.protown_code, pro.progroup_code,  (select name from protown where pro.promunic_code=protown.promunic_code and pro.protown_code=protown.protown_code) as town_name, " + isyDBC.isyNvl("proland.web_map_link","promunic.webmap_url") + " as webmap_url  FROM proland INNER JOIN pro ON pro.pro_code=proland.pro_code LEFT OUTER JOIN promunic ON pro.promunic_code=promunic.promunic_code and pro.procontry_code=promunic.procontry_code WHERE proland.prolandgroup_code=''{prolandgroup_code}'' AND proland.pro_code=pro.pro_code' where objektklassedefinisjon.kategori = 'REP_UTEANL' and child_kategori = 'REP_UTEANL' and variant = 'NULL' and ds_tabellnavn = 'UTEANL'";
            RunCommand(commandText);

            // The null substitute keeps objects with no utstyr_k. Only trees are left out, the
            // same split as ALLEUTEOBJ.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from utstyr where proland_code = ''{proland_code}'' and " + isyDBC.isyNvl("utstyr_k", "''N''") + " <> ''TRE''' where objektklassedefinisjon.kategori = 'REP_UTEANL' and child_kategori = 'UTEOBJ' and variant = 'NULL' and ds_tabellnavn = 'UTEOBJ'";
            RunCommand(commandText);

            // Lists species sorted by species_code.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * from species order by species_code' where objektklassedefinisjon.kategori = 'SPECIES' and child_kategori = 'SPECIES' and variant = 'NULL' and ds_tabellnavn = 'SPECIES'";
            RunCommand(commandText);

            // Lists speciestypes sorted by speciestype_code.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * from speciestypes order by speciestype_code' where objektklassedefinisjon.kategori = 'SPECIESTYPES' and child_kategori = 'SPECIESTYPES' and variant = 'NULL' and ds_tabellnavn = 'SPECIESTYPES'";
            RunCommand(commandText);
            
            // STDSKJ/STDSKJ occurs twice. ds_tabellnavn STDSKJ and STDSKJDET keep the rows apart.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from std_taskproc where order by taskproc_code' where objektklassedefinisjon.kategori = 'STDSKJ' and child_kategori = 'STDSKJ' and variant = 'NULL' and ds_tabellnavn = 'STDSKJ'";
            RunCommand(commandText);

            // Lists the details of one procedure by the quoted {taskproc_code}.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from std_taskproc_det where taskproc_code =''{taskproc_code}'' order by taskproc_code' where objektklassedefinisjon.kategori = 'STDSKJ' and child_kategori = 'STDSKJ' and variant = 'NULL' and ds_tabellnavn = 'STDSKJDET'";
            RunCommand(commandText);

            // Lists std_taskproc_det_values with no filter and no sort.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from std_taskproc_det_values' where objektklassedefinisjon.kategori = 'STDSKJVALUES' and child_kategori = 'STDSKJVALUES' and variant = 'NULL' and ds_tabellnavn = 'STDSKJVALUES'";
            RunCommand(commandText);

            // Same text as KODER/STD_TASKPROC. Both rows must change together.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from std_taskproc where parent_code = ''{taskproc_code}''' where objektklassedefinisjon.kategori = 'STD_TASKPROC' and child_kategori = 'STD_TASKPROC' and variant = 'NULL' and ds_tabellnavn = 'std_taskproc'";
            RunCommand(commandText);

            // Same text as KODER/STD_TASKTYPE. Both rows must change together.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from std_tasktype where parent_code = ''{tasktype_code}''' where objektklassedefinisjon.kategori = 'STD_TASKTYPE' and child_kategori = 'STD_TASKTYPE' and variant = 'NULL' and ds_tabellnavn = 'std_tasktype'";
            RunCommand(commandText);

            // Same table as ALLETEKSTER, sorted by swedish.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from alletekster order by swedish' where objektklassedefinisjon.kategori = 'SVENSK' and child_kategori = 'SVENSK' and variant = 'NULL' and ds_tabellnavn = 'SVENSK'";
            RunCommand(commandText);

            // Reads one measure by the numeric {objectid}.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t274tiltak where objectid = {objectid}' where objektklassedefinisjon.kategori = 'TILTAK' and child_kategori = 'TILTAK' and variant = 'NULL' and ds_tabellnavn = 'TILTAK'";
            RunCommand(commandText);

            // Reads the t135ressurser rows of one measure by the numeric {objectid}.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t135ressurser where objectid = {objectid}' where objektklassedefinisjon.kategori = 'TILTAK' and child_kategori = 'TILT_KOST' and variant = 'NULL' and ds_tabellnavn = 'TILT_KOST'";
            RunCommand(commandText);

            // kode_1 holds the measure id as quoted text, with reltype TILTAK_DOC.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{objectid}'' and reltype = ''TILTAK_DOC''' where objektklassedefinisjon.kategori = 'TILTAK' and child_kategori = 'TILT_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_d'";
            RunCommand(commandText);

            // The image row that matches the document row above, with reltype TILTAK_IMAGE and the
            // _i suffix.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{objectid}'' and reltype = ''TILTAK_IMAGE''' where objektklassedefinisjon.kategori = 'TILTAK' and child_kategori = 'TILT_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_i'";
            RunCommand(commandText);

            // The three UNION branches must match in column count and order. They cover history
            // rows (J), job plans with status B or F, and specifications not yet planned. Renaming
            // or adding a column means editing all three.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select ''J'' isykategori, j.objectid isykode, {objectid} as tilt_objectid, j.objectid as ao_objectid, j.status_k, j.systemstatus, j.objid, j.tiltak_id, j.kategori, j.jobbspes_k, j.bestilling, j.objectid, j.plan_dato, j.js_objectid, j.forf_dato, j.varighet, (select arsak_k + '' - '' + beskrivelse_lang from t124arsak where arsak_k = j.arsak_k) dsp_arsak_k, (select lev_k + '' - '' + levnavn from t33leverandor where lev_k = j.lev_k) dsp_lev_k, j.ansvarlig, j.kontr_dato, ''AO'' as ao_type, 0 intervall, '''' interv_enh, case when j.systemstatus = ''L'' then pabegynt_dato else plan_dato end dato, j.navn, (select sum(kostnad) from costs_job where objectid = j.objectid) dsp_kostnad_est, (select sum(kostnad_brukt) from costs_job where objectid = j.objectid) dsp_kostnad, (select beskrivelse_lang from jtjobbstatusnavn where kode = j.status_k) status from t24jobb_historikk j where j.tiltak_id = {objectid} union select ''JS'' isykategori, j.objectid isykode, {objectid} as tilt_objectid, j.objectid as ao_objectid, j.status_k, j.systemstatus, j.objid, j.tiltak_id, j.kategori, j.jobbspes_k, j.bestilling, j.objectid, j.forfdato as plan_dato, j.js_objectid, j.forfdato as forf_dato, j.varighet, (select arsak_k + '' - '' + beskrivelse_lang from t124arsak where arsak_k = j.arsak_k) dsp_arsak_k, null as dsp_lev_k, j.ansvarlig, null as kontr_dato, ''JS'' as ao_type, " + isyDBC.isyToNum(isyDBC.isyNvl("j.tidant_forf", "''0''")) + " intervall, j.hvatid_forf interv_enh, j.forfdato dato, j.overskrift, (select sum(kostnad) from costs_job where objectid = j.objectid) dsp_kostnad_est, (select sum(kostnad_brukt) from costs_job where objectid = j.objectid) dsp_kostnad, (select beskrivelse_lang from jtjobbstatusnavn where kode = j.status_k) status from t100jobbplan j where j.tiltak_id = {objectid} and j.status_k in (''B'',''F'') union select ''JS'' isykategori, j.objectid isykode, {objectid} as tilt_objectid, j.objectid as ao_objectid, ''B'' as status_k, ''B'' as systemstatus, j.objid, j.tiltak_id, j.kategori, j.jobbspes_k, ''J'' as bestilling, j.objectid, null as plan_dato, j.objectid as js_objectid, null as forf_dato, 0 as varighet, (select arsak_k + '' - '' + beskrivelse_lang from t124arsak where arsak_k = j.arsak_k) dsp_arsak_k, null as dsp_lev_k, j.ansvarlig_person ansvarlig, null as kontr_dato, ''JS'' as ao_type, j.tidant_forf intervall, j.hvatid_forf interv_enh, j.forfdato dato, j.ovskrift, (select sum(kostnad) from costs_job where objectid = j.objectid) dsp_kostnad_est, (select sum(kostnad_brukt) from costs_job where objectid = j.objectid) dsp_kostnad, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''B'') status from t29jobb_spesifikasjon j where j.tiltak_id = {objectid} and j.objectid not in (select " + isyDBC.isyNvl("js_objectid", "0") + " from t100jobbplan)' where objektklassedefinisjon.kategori = 'TILTAK' and child_kategori = 'TILT_AO' and variant = 'NULL' and ds_tabellnavn = 'tilt_ao'";
            RunCommand(commandText);

            // The variant value J equals the isykategori label that the first TILT_AO branch gives
            // to history rows. This text reads one t24jobb_historikk row by its numeric id.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t24jobb_historikk where objectid = {objectid}' where objektklassedefinisjon.kategori = 'TILT_AO' and child_kategori = 'TILT_AO' and variant = 'J' and ds_tabellnavn = 't24jobb_historikk'";
            RunCommand(commandText);

            // No utstyr_k condition is stored here, so every utstyr row in the area matches, trees
            // or not.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from utstyr where proland_code = ''{proland_code}''' where objektklassedefinisjon.kategori = 'TRE' and child_kategori = 'TRE' and variant = 'UTEOBJ' and ds_tabellnavn = 'TRE'";
            RunCommand(commandText);

            // TREFORANL and the TRE child of UTEANL use the same filter, trees of one area.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from utstyr where proland_code = ''{proland_code}'' and utstyr_k = ''TRE''' where objektklassedefinisjon.kategori = 'TREFORANL' and child_kategori = 'TREFORANL' and variant = 'UTEOBJ' and ds_tabellnavn = 'TRE'";
            RunCommand(commandText);

            // Same text as REP_UTEANL/REP_UTEANL. Both copies need the same change.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT proland.*, pro.procontry_code, pro.promunic_code, pro.protown_code, pro.progroup_code,  (select name from protown where pro.promunic_code=protown.promunic_code and pro.protown_code=protown.protown_code) as town_name, " + isyDBC.isyNvl("proland.web_map_link","promunic.webmap_url") + " as webmap_url  FROM proland INNER JOIN pro ON pro.pro_code=proland.pro_code LEFT OUTER JOIN promunic ON pro.promunic_code=promunic.promunic_code and pro.procontry_code=promunic.procontry_code WHERE proland.prolandgroup_code=''{prolandgroup_code}'' AND proland.pro_code=pro.pro_code' where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'UTEANL' and variant = 'NULL' and ds_tabellnavn = 'UTEANL'";
            RunCommand(commandText);

            // Has no utstyr_k filter, so it lists every object in the area.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from utstyr where proland_code = ''{proland_code}''' where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'ALLEUTEOBJ' and variant = 'NULL' and ds_tabellnavn = 'UTEOBJ'";
            RunCommand(commandText);

            // Same text as REP_UTEANL/UTEOBJ.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from utstyr where proland_code = ''{proland_code}'' and " + isyDBC.isyNvl("utstyr_k", "''N''") + " <> ''TRE''' where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'UTEOBJ' and variant = 'NULL' and ds_tabellnavn = 'UTEOBJ'";
            RunCommand(commandText);

            // Same filter as TREFORANL: only trees of one area.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from utstyr where proland_code = ''{proland_code}'' and utstyr_k = ''TRE''' where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'TRE' and variant = 'NULL' and ds_tabellnavn = 'TRE'";
            RunCommand(commandText);

            // History is taken both for the area's own object id and for every object in the area.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t24jobb_historikk where objid = {objectid} or objid in (select objid from utstyr where proland_code = ''{proland_code}'')' where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'HIST_UTEANLOBJREL' and variant = 'NULL' and ds_tabellnavn = 't24jobb_historikk'";
            RunCommand(commandText);

            // A null objid is shown as the text 0, so objid_tekst is never null.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select js.*, " + isyDBC.isyNumberToString(isyDBC.isyNvl("js.objid","0")) + " as objid_tekst from t29jobb_spesifikasjon js where js.objid = {objectid} or js.objid in (select objid from utstyr where proland_code = ''{proland_code}'')' where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'JS_ANL' and variant = 'NULL' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(commandText);

            // Area documents are keyed by proland_code, with reltype UTEANL_DOC.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{proland_code}'' and reltype = ''UTEANL_DOC''' where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'PRK_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_d'";
            RunCommand(commandText);

            // The image row that matches the area document row, with reltype UTEANL_IMAGE.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from objekt_rel_tekst where kode_1 = ''{proland_code}'' and reltype = ''UTEANL_IMAGE''' where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'PRK_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_i'";
            RunCommand(commandText);

            // Lists the t119feil rows of one area, compared as text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t119feil where proland_code = ''{proland_code}''' where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'F' and variant = 'STD' and ds_tabellnavn = 't119feil'";
            RunCommand(commandText);

            // Lists the job plans of one area by its quoted proland_code.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t100jobbplan where proland_code = ''{proland_code}''' where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'JOBPLAN' and variant = 'STD' and ds_tabellnavn = 't100jobbplan'";
            RunCommand(commandText);

            // Sorted by group_name, a column that is not in the select list.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT prolandgroup_code, group_name_lang FROM prolandgroup order by prolandgroup_code, group_name' where objektklassedefinisjon.kategori = 'UTEANLGRP' and child_kategori = 'UTEANLGRP' and variant = 'NULL' and ds_tabellnavn = 'UTEANLGRP'";
            RunCommand(commandText);

            // Lists the areas of one group, sorted by description.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT * FROM proland WHERE prolandgroup_code=''{prolandgroup_code}'' order by description' where objektklassedefinisjon.kategori = 'UTEANLGRP' and child_kategori = 'UTEANL' and variant = 'NULL' and ds_tabellnavn = 'UTEANL'";
            RunCommand(commandText);

            // Only groups used by at least one area are listed.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT prolandgroup_code, group_name_lang FROM prolandgroup WHERE prolandgroup_code in (select prolandgroup_code from proland) order by prolandgroup_code, group_name' where objektklassedefinisjon.kategori = 'UTEANLGRPKODE' and child_kategori = 'UTEANLGRPKODE' and variant = 'NULL' and ds_tabellnavn = 'UTEANLGRPKODE'";
            RunCommand(commandText);

            // Same text as UTEANLGRP/UTEANLGRP, keyed under the root.
            commandText = @"update objektklassedefinisjon set select_kommando = 'SELECT prolandgroup_code, group_name_lang FROM prolandgroup order by prolandgroup_code, group_name' where objektklassedefinisjon.kategori = 'UTEANLGRPROOT' and child_kategori = 'UTEANLGRP' and variant = 'NULL' and ds_tabellnavn = 'UTEANLGRP'";
            RunCommand(commandText);

            // Reads one object by the numeric {objectid}.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from utstyr where objid = {objectid}' where objektklassedefinisjon.kategori = 'UTEOBJ' and child_kategori = 'UTEOBJ' and variant = 'NULL' and ds_tabellnavn = 'UTEOBJ'";
            RunCommand(commandText);

            // Documents are rows with image_id 0 or null whose reg_som is not BILDE or BILDESERIE.
            // A null reg_som counts as DOKUMENT and is included here.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t114dok_utstyr where objid = ''{objid}'' and (dok_ref) in (select dok_ref from t110dok_dokument where " + isyDBC.isyNvl("image_id", "0") + " = 0 and " + isyDBC.isyNvl("reg_som", "''DOKUMENT''") + " not in (''BILDE'', ''BILDESERIE''))' where objektklassedefinisjon.kategori = 'UTEOBJ' and child_kategori = 'UTS_DOK' and variant = 'NULL' and ds_tabellnavn = 't114dok_utstyr_d'";
            RunCommand(commandText);

            // Images are rows with a nonzero image_id, or rows registered as BILDESERIE. A null
            // image_id counts as 0.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t114dok_utstyr where objid = ''{objid}'' and dok_ref in (select dok_ref from t110dok_dokument where " + isyDBC.isyNvl("image_id", "0") + " <> 0 or " + isyDBC.isyNvl("reg_som", "''DOKUMENT''") + " = ''BILDESERIE'')' where objektklassedefinisjon.kategori = 'UTEOBJ' and child_kategori = 'UTS_IMG' and variant = 'NULL' and ds_tabellnavn = 't114dok_utstyr_i'";
            RunCommand(commandText);

            // objid is compared as quoted text here.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t137uts_tekn where objid = ''{objid}''' where objektklassedefinisjon.kategori = 'UTEOBJ' and child_kategori = 'TEKN' and variant = 'NULL' and ds_tabellnavn = 't137uts_tekn'";
            RunCommand(commandText);

            // objid is compared as a number here, because the token is unquoted.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t24jobb_historikk where objid = {objid}' where objektklassedefinisjon.kategori = 'UTEOBJ' and child_kategori = 'HIST_UTEOBJREL' and variant = 'NULL' and ds_tabellnavn = 't24jobb_historikk'";
            RunCommand(commandText);

            // objid is quoted, the same as in the TEKN row.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t29jobb_spesifikasjon where objid = ''{objid}''' where objektklassedefinisjon.kategori = 'UTEOBJ' and child_kategori = 'JS' and variant = 'NULL' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(commandText);

            // ISYPARENTCODES is a literal token kept in the stored text. Floors without a drawing
            // are left out because a null fm_fsdraw_id counts as 0. VIEW_PLANTEGN carries the same
            // text.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select  ''SquareSmall'' foldericon, ''PLANTEGN'' isykategori, f.fm_fsdraw_id isykode, f.probld_code, f.probldfloor_code, case when b.pro_code is null then null else b.pro_code || ''-'' || (select name from pro where pro_code = b.pro_code) end pro_name, b.probld_code || ''-'' || b.name probld_name, f.probldfloor_code || ''-'' || f.description probldfloor_name from probldfloor f, probld b where " + isyDBC.isyNvl("f.fm_fsdraw_id", "0") + " <> 0 and b.probld_code = f.probld_code and b.pro_code = ''ISYPARENTCODES''' where objektklassedefinisjon.kategori = 'VIEW_BLD' and child_kategori = 'VIEW_BLD' and variant = 'STD' and ds_tabellnavn = 'VIEW_BLD'";
            RunCommand(commandText);

            // type F picks faults. The left outer join keeps faults with no equipment row, whose
            // k1 to k10 then come out null.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select ''DefectSmall'' foldericon, ''F'' isykategori, r.objectid isykode, r.navn, uts.k1, uts.k2, uts.k3, uts.k4, uts.k5, uts.k6, uts.k7, uts.k8, uts.k9, uts.k10, (select beskrivelse_lang from jtfeilstatusnavn where kode = r.status) as status_dsp, r.dato, (select ledetekst_lang from jtprioritet where kategori = ''F'' and kode = r.prioritet) as prioritet, r.sign, (select beskrivelse_lang from t116feilmode where kode = r.feilmodus) as feilmodus, (select beskrivelse_lang from t117feilaarsak where kode = r.feilaarsak) as feilaarsak, (select beskrivelse_lang from t118feildeteksjon where kode = r.deteksjon) as feildeteksjon, (select beskrivelse_lang from t187feilutrykning where kode = r.utrykning) as utrykning, r.statusdato, r.opprettet_dato, r.komp_fabrikat, r.komp_type_bet, r.komp_serienr from t119feil r LEFT OUTER JOIN utstyr uts ON (r.objid = uts.objid) where r.type = ''F'' and r.pro_code = ''ISYPARENTCODES''' where objektklassedefinisjon.kategori = 'VIEW_DEFECTS_OLD' and child_kategori = 'VIEW_DEFECTS' and variant = 'STD' and ds_tabellnavn = 'VIEW_DEFECTS'";
            RunCommand(commandText);

            // Only rows with status L are listed. order by 4 desc sorts on dato, the fourth
            // column, newest first.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select ''DefectSmall'' foldericon, ''F'' isykategori, r.objectid isykode, dato, (select beskrivelse_lang from jtfeilstatusnavn where kode = r.status) as dsp_status, ''L'' dsp_systemstatus, null dsp_prioritet, uts.k1, uts.k2, uts.k3, uts.k4, uts.k5, uts.k6, uts.k7, uts.k8, uts.k9, uts.k10, uts.funk_sted, null jobbspes_k, r.navn, null jobbordre, null dsp_styringstype, null dsp_arsak_k, null dsp_jobbkat_k, null ansvarlig, null dsp_utf_avd, null ansv_utf, null utfor_id, null altjobb_k, null dsp_personell_est, null dsp_personell, null dsp_omstendig_k1, null dsp_prosjekt_k, null kvittert_tekst, r.komp_fabrikat, r.komp_type_bet, r.komp_serienr from t119feil r LEFT OUTER JOIN v_anlegg_navn_k1_10 uts ON (r.objid = uts.objid) where r.status = ''L'' and r.pro_code = ''ISYPARENTCODES'' order by 4 desc' where objektklassedefinisjon.kategori = 'VIEW_DEFH_OLD' and child_kategori = 'VIEW_DEFH' and variant = 'STD' and ds_tabellnavn = 'VIEW_HISTU'";
            RunCommand(commandText);

            // This row ends in the middle of the select list, after "k4,". The ZZ_EXTRASQL row of
            // VIEW_EQUIP carries the rest. The pair forms one statement only when taken together,
            // so the break point must stay the same in both.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select case when u.kategori = ''UTEOBJ'' then ''LegoPieceSmall''else ''YellowF'' end foldericon, u.kategori isykategori, u.objid isykode, u.objid, u.image_id, case when u.pro_code is null then null else (select name from pro where pro_code = u.pro_code) end as pro_code, case when u.probld_code is null then null else (select name from probld where probld_code = u.probld_code) end as probld_code, case when u.probldfloor_code is null then null else (select description from probldfloor where probld_code = u.probld_code and probldfloor_code = u.probldfloor_code) end as probldfloor_code, case when u.probldrom_code is null then null else (select description from probldrom where probld_code = u.probld_code and probldrom_code = u.probldrom_code) end as probldrom_code, case when u.probldflat_code is null then null else (select name from probldflat where probld_code = u.probld_code and probldflat_code = u.probldflat_code) end as probldflat_code, case when u.probldzone_code is null then null else (select description from probldzone where probld_code = u.probld_code and probldzone_code = u.probldzone_code) end as probldzone_code, case when u.proground_code is null then null else (select name from proground where proground_code = u.proground_code) end as proground_code, case when u.proland_code is null then null else (select description from proland where proland_code = u.proland_code) end as proland_code, case when " + isyDBC.isyNvl("u.k1", "''.''") + " = ''.'' then null else (select min(k1 || '' - '' || navn) from utstyr where kategori = ''U'' and nivaa = 1 and " + isyDBC.isyNvl("k1", "''.''") + " = " + isyDBC.isyNvl("u.k1", "''.''") + ") end as k1, case when " + isyDBC.isyNvl("u.k2", "''.''") + " = ''.'' then null else (select min(k2 || '' - '' || navn) from utstyr where kategori = ''U'' and nivaa = 2 and " + isyDBC.isyNvl("k1", "''.''") + " = " + isyDBC.isyNvl("u.k1", "''.''") + " and " + isyDBC.isyNvl("k2", "''.''") + " = " + isyDBC.isyNvl("u.k2", "''.''") + ") end as k2, case when " + isyDBC.isyNvl("u.k3", "''.''") + " = ''.'' then null else (select min(k3 || '' - '' || navn) from utstyr where kategori = ''U'' and nivaa = 3 and " + isyDBC.isyNvl("k1", "''.''") + " = " + isyDBC.isyNvl("u.k1", "''.''") + " and " + isyDBC.isyNvl("k2", "''.''") + " = " + isyDBC.isyNvl("u.k2", "''.''") + " and " + isyDBC.isyNvl("k3", "''.''") + " = " + isyDBC.isyNvl("u.k3", "''.''") + ") end as k3, case when " + isyDBC.isyNvl("u.k4", "''.''") + " = ''.'' then null else (select min(k4 || '' - '' || navn) from utstyr where kategori = ''U'' and nivaa = 4 and " + isyDBC.isyNvl("k1", "''.''") + " = " + isyDBC.isyNvl("u.k1", "''.''") + " and " + isyDBC.isyNvl("k2", "''.''") + " = " + isyDBC.isyNvl("u.k2", "''.''") + " and " + isyDBC.isyNvl("k3", "''.''") + " = " + isyDBC.isyNvl("u.k3", "''.''") + " and " + isyDBC.isyNvl("k4", "''.''") + " = " + isyDBC.isyNvl("u.k4", "''.''") + ") end as k4,' where objektklassedefinisjon.kategori = 'VIEW_EQUIP' and child_kategori = 'VIEW_EQUIP' and variant = 'STD' and ds_tabellnavn = 'VIEW_EQUIP'";
            RunCommand(commandText);

            // Starts in the middle of the select list where the VIEW_EQUIP row stops, and holds
            // the from and where parts.
            commandText = @"update objektklassedefinisjon set select_kommando = 'case when " + isyDBC.isyNvl("u.k5", "''.''") + " = ''.'' then null else (select min(k5 || '' - '' || navn) from utstyr where kategori = ''U'' and nivaa = 5 and " + isyDBC.isyNvl("k1", "''.''") + " = " + isyDBC.isyNvl("u.k1", "''.''") + " and " + isyDBC.isyNvl("k2", "''.''") + " = " + isyDBC.isyNvl("u.k2", "''.''") + " and " + isyDBC.isyNvl("k3", "''.''") + " = " + isyDBC.isyNvl("u.k3", "''.''") + " and " + isyDBC.isyNvl("k4", "''.''") + " = " + isyDBC.isyNvl("u.k4", "''.''") + " and " + isyDBC.isyNvl("k5", "''.''") + " = " + isyDBC.isyNvl("u.k5", "''.''") + ") end as k5, case when " + isyDBC.isyNvl("u.k6", "''.''") + " = ''.'' then null else (select min(k6 || '' - '' || navn) from utstyr where kategori = ''U'' and nivaa = 6 and " + isyDBC.isyNvl("k1", "''.''") + " = " + isyDBC.isyNvl("u.k1", "''.''") + " and " + isyDBC.isyNvl("k2", "''.''") + " = " + isyDBC.isyNvl("u.k2", "''.''") + " and " + isyDBC.isyNvl("k3", "''.''") + " = " + isyDBC.isyNvl("u.k3", "''.''") + " and " + isyDBC.isyNvl("k4", "''.''") + " = " + isyDBC.isyNvl("u.k4", "''.''") + " and " + isyDBC.isyNvl("k5", "''.''") + " = " + isyDBC.isyNvl("u.k5", "''.''") + " and " + isyDBC.isyNvl("k6", "''.''") + " = " + isyDBC.isyNvl("u.k6", "''.''") + ") end as k6, case when " + isyDBC.isyNvl("u.k7", "''.''") + " = ''.'' then null else (select min(k7 || '' - '' || navn) from utstyr where kategori = ''U'' and nivaa = 7 and " + isyDBC.isyNvl("k1", "''.''") + " = " + isyDBC.isyNvl("u.k1", "''.''") + " and " + isyDBC.isyNvl("k2", "''.''") + " = " + isyDBC.isyNvl("u.k2", "''.''") + " and " + isyDBC.isyNvl("k3", "''.''") + " = " + isyDBC.isyNvl("u.k3", "''.''") + " and " + isyDBC.isyNvl("k4", "''.''") + " = " + isyDBC.isyNvl("u.k4", "''.''") + " and " + isyDBC.isyNvl("k5", "''.''") + " = " + isyDBC.isyNvl("u.k5", "''.''") + " and " + isyDBC.isyNvl("k6", "''.''") + " = " + isyDBC.isyNvl("u.k6", "''.''") + " and " + isyDBC.isyNvl("k7", "''.''") + " = " + isyDBC.isyNvl("u.k7", "''.''") + ") end as k7, case when " + isyDBC.isyNvl("u.k8", "''.''") + " = ''.'' then null else (select min(k8 || '' - '' || navn) from utstyr where kategori = ''U'' and nivaa = 8 and " + isyDBC.isyNvl("k1", "''.''") + " = " + isyDBC.isyNvl("u.k1", "''.''") + " and " + isyDBC.isyNvl("k2", "''.''") + " = " + isyDBC.isyNvl("u.k2", "''.''") + " and " + isyDBC.isyNvl("k3", "''.''") + " = " + isyDBC.isyNvl("u.k3", "''.''") + " and " + isyDBC.isyNvl("k4", "''.''") + " = " + isyDBC.isyNvl("u.k4", "''.''") + " and " + isyDBC.isyNvl("k5", "''.''") + " = " + isyDBC.isyNvl("u.k5", "''.''") + " and " + isyDBC.isyNvl("k6", "''.''") + " = " + isyDBC.isyNvl("u.k6", "''.''") + " and " + isyDBC.isyNvl("k7", "''.''") + " = " + isyDBC.isyNvl("u.k7", "''.''") + " and " + isyDBC.isyNvl("k8", "''.''") + " = " + isyDBC.isyNvl("u.k8", "''.''") + ") end as k8, case when " + isyDBC.isyNvl("u.k9", "''.''") + " = ''.'' then null else (select min(k9 || '' - '' || navn) from utstyr where kategori = ''U'' and nivaa = 9 and " + isyDBC.isyNvl("k1", "''.''") + " = " + isyDBC.isyNvl("u.k1", "''.''") + " and " + isyDBC.isyNvl("k2", "''.''") + " = " + isyDBC.isyNvl("u.k2", "''.''") + " and " + isyDBC.isyNvl("k3", "''.''") + " = " + isyDBC.isyNvl("u.k3", "''.''") + " and " + isyDBC.isyNvl("k4", "''.''") + " = " + isyDBC.isyNvl("u.k4", "''.''") + " and " + isyDBC.isyNvl("k5", "''.''") + " = " + isyDBC.isyNvl("u.k5", "''.''") + " and " + isyDBC.isyNvl("k6", "''.''") + " = " + isyDBC.isyNvl("u.k6", "''.''") + " and " + isyDBC.isyNvl("k7", "''.''") + " = " + isyDBC.isyNvl("u.k7", "''.''") + " and " + isyDBC.isyNvl("k8", "''.''") + " = " + isyDBC.isyNvl("u.k8", "''.''") + " and " + isyDBC.isyNvl("k9", "''.''") + " = " + isyDBC.isyNvl("u.k9", "''.''") + ") end as k9, case when " + isyDBC.isyNvl("u.k10", "''.''") + " = ''.'' then null else (select min(k10 || '' - '' || navn) from utstyr where kategori = ''U'' and nivaa = 10 and " + isyDBC.isyNvl("k1", "''.''") + " = " + isyDBC.isyNvl("u.k1", "''.''") + " and " + isyDBC.isyNvl("k2", "''.''") + " = " + isyDBC.isyNvl("u.k2", "''.''") + " and " + isyDBC.isyNvl("k3", "''.''") + " = " + isyDBC.isyNvl("u.k3", "''.''") + " and " + isyDBC.isyNvl("k4", "''.''") + " = " + isyDBC.isyNvl("u.k4", "''.''") + " and " + isyDBC.isyNvl("k5", "''.''") + " = " + isyDBC.isyNvl("u.k5", "''.''") + " and " + isyDBC.isyNvl("k6", "''.''") + " = " + isyDBC.isyNvl("u.k6", "''.''") + " and " + isyDBC.isyNvl("k7", "''.''") + " = " + isyDBC.isyNvl("u.k7", "''.''") + " and " + isyDBC.isyNvl("k8", "''.''") + " = " + isyDBC.isyNvl("u.k8", "''.''") + " and " + isyDBC.isyNvl("k9", "''.''") + " = " + isyDBC.isyNvl("u.k9", "''.''") + " and " + isyDBC.isyNvl("k10", "''.''") + " = " + isyDBC.isyNvl("u.k10", "''.''") + ") end as k10, u.navn, u.driftsmerk, case when exists (select 1 from t243individ where funksjon_objectid = u.objid) then (select ut1.beskrivelse_lang from t77utstyr_type ut1,t243individ ind1 where ut1.kategori = ''C'' and ut1.utstyr_k = ind1.utstyr_k and ind1.funksjon_objectid = u.objid) when u.utstyr_k is not null then (select ut1.beskrivelse_lang from t77utstyr_type ut1 where ut1.kategori = u.kategori and ut1.utstyr_k = u.utstyr_k) when u.objgrp_code is not null and u.objgrp_type is null then (select " + isyDBC.isyNvl("o.description_lang","description") + " from objgrp o where o.objgrp_code = u.objgrp_code) when u.objgrp_code is not null and u.objgrp_type is not null then (select " + isyDBC.isyNvl("o.description_lang","description") + " from objgrptype o where o.objgrp_code = u.objgrp_code and o.objgrp_type = u.objgrp_type) else (select h.ledetekst_lang from t200obj_hier h where h.kategori = u.kategori and h.nivaa = u.nivaa) end as utstyr_k, u.endret_dato, u.endret_av, i.fabrikat, i.type_bet, i.serienr, i.fabr_aar, i.inst_aar, i.levetid, (select levnavn from t33leverandor where lev_k = u.lev_k) as leverandor, u.sted, (select beskrivelse_lang from t259utstyrseier where kode = u.eier) as eier, u.alt_k from utstyr u LEFT OUTER JOIN t243individ i ON (u.objid = i.funksjon_objectid) where u.pro_code = ''ISYPARENTCODES''' where objektklassedefinisjon.kategori = 'VIEW_EQUIP' and child_kategori = 'ZZ_EXTRASQL' and variant = 'STD' and ds_tabellnavn = 'VIEW_EQUIP'";
            RunCommand(commandText);

            // Levels use plain equality, not the '.' substitute, so a null higher code makes the
            // lower label null. dbo.isy_util_getftaconseqtext is called once per row.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select ''FTADAMLIST'' isykategori, r.ftadamlist_id isykode, case when r.pro_code is null then null else (select name from pro where pro_code = r.pro_code) end as pro_code, case when r.probld_code is null then null else (select name from probld where probld_code = r.probld_code) end as probld_code, case when r.probldfloor_code is null then null else (select description from probldfloor where probld_code = r.probld_code and probldfloor_code = r.probldfloor_code) end as probldfloor_code, case when r.probldrom_code is null then null else (select description from probldrom where probld_code = r.probld_code and probldrom_code = r.probldrom_code) end as probldrom_code, case when r.probldflat_code is null then null else (select name from probldflat where probld_code = r.probld_code and probldflat_code = r.probldflat_code) end as probldflat_code, case when r.probldzone_code is null then null else (select description from probldzone where probld_code = r.probld_code and probldzone_code = r.probldzone_code) end as probldzone_code, case when uts.k1 is null then null else (select k1 || '' - '' || navn from utstyr where kategori = ''U'' and nivaa = 1 and k1 = uts.k1) end as k1, case when uts.k2 is null then null else (select k2 || '' - '' || navn from utstyr where kategori = ''U'' and nivaa = 2 and k1 = uts.k1 and k2 = uts.k2) end as k2, case when uts.k3 is null then null else (select k3 || '' - '' || navn from utstyr where kategori = ''U'' and nivaa = 3 and k1 = uts.k1 and k2 = uts.k2 and k3 = uts.k3) end as k3, case when uts.k4 is null then null else (select k4 || '' - '' || navn from utstyr where kategori = ''U'' and nivaa = 4 and k1 = uts.k1 and k2 = uts.k2 and k3 = uts.k3 and k4 = uts.k4) end as k4, case when uts.k5 is null then null else (select k5 || '' - '' || navn from utstyr where kategori = ''U'' and nivaa = 5 and k1 = uts.k1 and k2 = uts.k2 and k3 = uts.k3 and k4 = uts.k4 and k5 = uts.k5) end as k5, case when uts.k6 is null then null else (select k6 || '' - '' || navn from utstyr where kategori = ''U'' and nivaa = 6 and k1 = uts.k1 and k2 = uts.k2 and k3 = uts.k3 and k4 = uts.k4 and k5 = uts.k5 and k6 = uts.k6) end as k6, case when uts.k7 is null then null else (select k7 || '' - '' || navn from utstyr where kategori = ''U'' and nivaa = 7 and k1 = uts.k1 and k2 = uts.k2 and k3 = uts.k3 and k4 = uts.k4 and k5 = uts.k5 and k6 = uts.k6 and k7 = uts.k7) end as k7, case when uts.k8 is null then null else (select k8 || '' - '' || navn from utstyr where kategori = ''U'' and nivaa = 8 and k1 = uts.k1 and k2 = uts.k2 and k3 = uts.k3 and k4 = uts.k4 and k5 = uts.k5 and k6 = uts.k6 and k7 = uts.k7 and k8 = uts.k8) end as k8, case when uts.k9 is null then null else (select k9 || '' - '' || navn from utstyr where kategori = ''U'' and nivaa = 9 and k1 = uts.k1 and k2 = uts.k2 and k3 = uts.k3 and k4 = uts.k4 and k5 = uts.k5 and k6 = uts.k6 and k7 = uts.k7 and k8 = uts.k8 and k9 = uts.k9) end as k9, case when uts.k10 is null then null else (select k10 || '' - '' || navn from utstyr where kategori = ''U'' and nivaa = 10 and k1 = uts.k1 and k2 = uts.k2 and k3 = uts.k3 and k4 = uts.k4 and k5 = uts.k5 and k6 = uts.k6 and k7 = uts.k7 and k8 = uts.k8 and k9 = uts.k9 and k10 = uts.k10) end as k10, r.tilst_tekst, r.work_desc, case when r.ftacond_id is null then null else (select ftacond_code || '' - '' ||  description from ftacond where ftacond_id = r.ftacond_id) end as ftacond_desc, dbo.isy_util_getftaconseqtext(r.ftadamlist_id) as ftacons_desc, case when r.ftastatus_code is null then null else (select description from ftastatus where ftastatus_code = r.ftastatus_code) end as ftastatus, r.reason_desc, r.place_desc, r.est_cost, r.ftadamlist_id from ftadamlist r LEFT OUTER JOIN utstyr uts ON (r.objid = uts.objid) where r.pro_code = ''ISYPARENTCODES''' where objektklassedefinisjon.kategori = 'VIEW_FTADAMLIST' and child_kategori = 'VIEW_FTADAMLIST' and variant = 'STD' and ds_tabellnavn = 'VIEW_FTADAMLIST'";
            RunCommand(commandText);

            // Like VIEW_EQUIP, this statement runs on into the ZZ_EXTRASQL row of VIEW_HISTU_OLD
            // and is only complete together with it.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select  ''Utført'' foldericon, ''J'' isykategori, r.objectid isykode, r.pabegynt_dato dato, (select beskrivelse_lang from jtjobbstatusnavn where kode = r.status_k) dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || r.systemstatus) dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = r.prioritet) dsp_prioritet, uts.k1, uts.k2, uts.k3, uts.k4, uts.k5, uts.k6, uts.k7, uts.k8, uts.k9, uts.k10,' where objektklassedefinisjon.kategori = 'VIEW_HISTU_OLD' and child_kategori = 'VIEW_HISTU' and variant = 'STD' and ds_tabellnavn = 'VIEW_HISTU'";
            RunCommand(commandText);

            // Continues the VIEW_HISTU_OLD select list and holds the from, where and order parts.
            // order by 4 sorts on the fourth column, the start date, newest first.
            commandText = @"update objektklassedefinisjon set select_kommando = 'uts.funk_sted, r.jobbspes_k, r.navn, r.jobbordre, dbo.isy_util_styring_navn(r.js_objectid, r.status_k, r.jobbspes_k, null, null, null, null, r.objectid) dsp_styringstype, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = r.arsak_k) dsp_arsak_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = r.jobbkat_k) dsp_jobbkat_k, r.ansvarlig, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = r.utf_avd) dsp_utf_avd, r.ansv_utf, r.ansv_utforelse, r.utfor_id, r.altjobb_k, (select sum(antall) from noofhoursjob where objectid = r.objectid) dsp_personell_est, (select sum(antall) from noofhoursjob_exec where objectid = r.objectid) dsp_personell, (select sum(kostnad) from costs_job where objectid = r.objectid) dsp_kostnad, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = r.omstendig_k) dsp_omstendig_k1, (select prosj_navn from t112dok_prosjekt where prosj_ref = r.prosjekt_k) dsp_prosjekt_k, r.kvittert_tekst, r.komp_fabrikat, r.komp_type_bet, r.komp_serienr from t24jobb_historikk r LEFT OUTER JOIN v_anlegg_navn_k1_10 uts ON (r.objid = uts.objid) where r.systemstatus = ''L'' and r.pro_code = ''ISYPARENTCODES'' order by 4 desc' where objektklassedefinisjon.kategori = 'VIEW_HISTU_OLD' and child_kategori = 'ZZ_EXTRASQL' and variant = 'STD' and ds_tabellnavn = 'VIEW_HISTU'";
            RunCommand(commandText);

            // This text ends after k4, in the middle of a select list, so it is not a complete
            // statement on its own.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select case when parkert = ''J'' then ''JSParkert'' else ''Planlagt'' end  foldericon, r.parkert, ''JS'' isykategori, r.objectid isykode, r.ovskrift, case when r.pro_code = null then null else (select name from pro where pro_code = r.pro_code) end as pro_code, case when r.probld_code = null then null else (select name from probld where probld_code = r.probld_code) end as probld_code, case when r.probldfloor_code = null then null else (select description from probldfloor where probld_code = r.probld_code and probldfloor_code = r.probldfloor_code) end as probldfloor_code, case when r.probldrom_code = null then null else (select description from probldrom where probld_code = r.probld_code and probldrom_code = r.probldrom_code) end as probldrom_code, case when r.probldflat_code = null then null else (select name from probldflat where probld_code = r.probld_code and probldflat_code = r.probldflat_code) end as probldflat_code, case when r.probldzone_code = null then null else (select description from probldzone where probld_code = r.probld_code and probldzone_code = r.probldzone_code) end as probldzone_code, case when uts.k1 = null then null else (select k1 from utstyr where kategori = ''U'' and k1 = uts.k1 and objid=r.objid) end as k1, case when uts.k2 = null then null else (select k2 from utstyr where kategori = ''U'' and k1 = uts.k1 and k2 = uts.k2 and objid=r.objid) end as k2, case when uts.k3 = null then null else (select k3 from utstyr where kategori = ''U'' and k1 = uts.k1 and k2 = uts.k2 and k3 = uts.k3 and objid=r.objid) end as k3, case when uts.k4 = null then null else (select k4 from utstyr where kategori = ''U'' and k1 = uts.k1 and k2 = uts.k2 and k3 = uts.k3 and k4 = uts.k4 and objid=r.objid) end as k4,' where objektklassedefinisjon.kategori = 'VIEW_JS' and child_kategori = 'YY_VIEW_JS' and variant = 'NULL' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(commandText);

            // This text begins with a case expression and ends after k10,. It holds neither select
            // nor from.
            commandText = @"update objektklassedefinisjon set select_kommando = 'case when uts.k5 = null then null else (select k5 from utstyr where kategori = ''U'' and k1 = uts.k1 and k2 = uts.k2 and k3 = uts.k3 and k4 = uts.k4 and k5 = uts.k5 and objid=r.objid) end as k5, case when uts.k6 = null then null else (select k6 from utstyr where kategori = ''U'' and k1 = uts.k1 and k2 = uts.k2 and k3 = uts.k3 and k4 = uts.k4 and k5 = uts.k5 and k6 = uts.k6 and objid=r.objid) end as k6, case when uts.k7 = null then null else (select k7 from utstyr where kategori = ''U'' and k1 = uts.k1 and k2 = uts.k2 and k3 = uts.k3 and k4 = uts.k4 and k5 = uts.k5 and k6 = uts.k6 and k7 = uts.k7 and objid=r.objid) end as k7, case when uts.k8 = null then null else (select k8 from utstyr where kategori = ''U'' and k1 = uts.k1 and k2 = uts.k2 and k3 = uts.k3 and k4 = uts.k4 and k5 = uts.k5 and k6 = uts.k6 and k7 = uts.k7 and k8 = uts.k8 and objid=r.objid) end as k8, case when uts.k9 = null then null else (select k9 from utstyr where kategori = ''U'' and k1 = uts.k1 and k2 = uts.k2 and k3 = uts.k3 and k4 = uts.k4 and k5 = uts.k5 and k6 = uts.k6 and k7 = uts.k7 and k8 = uts.k8 and k9 = uts.k9 and objid=r.objid) end as k9, case when uts.k10 = null then null else (select k10 from utstyr where kategori = ''U'' and k1 = uts.k1 and k2 = uts.k2 and k3 = uts.k3 and k4 = uts.k4 and k5 = uts.k5 and k6 = uts.k6 and k7 = uts.k7 and k8 = uts.k8 and k9 = uts.k9 and k10 = uts.k10 and objid=r.objid) end as k10,' where objektklassedefinisjon.kategori = 'VIEW_JS_OLD' and child_kategori = 'XX_VIEW_JS' and variant = 'NULL' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(commandText);

            // This text begins in the middle of a select list and holds the from and where parts.
            // v_neste_forf is the earliest planned due date.
            commandText = @"update objektklassedefinisjon set select_kommando = 'isy_util.styring_navn(r.objectid, null, r.jobbspes_k, null, null, null, null, null) dsp_styringstype, r.jobbspes_k, (select min(jp.forfdato) from t100jobbplan jp where jp.js_objectid = r.objectid) as v_neste_forf, (select max(jh.pabegynt_dato) from t24jobb_historikk jh where jh.systemstatus = ''L'' and jh.status_k <> ''I'' and jh.js_objectid = r.objectid) as v_sist_utf, (select sum(timer) from t186ant_js_ressurser where objectid = r.objectid) as ant_timer, (select sum(kostnad) from costs_job where objectid = r.objectid) as dsp_kostnad, r.ansvarlig_person, r.ansv_utf, r.ansv_utforelse, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = r.jobbkat_k) as jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = r.utf_avd) as utf_avd, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = r.prioritet) as prioritet, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = r.arsak_k) as arsak_k, r.altjobb_k, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = r.omstendig_k1) as omstendig_k1, r.kategori, r.styringstype, r.objectid, r.objid, r.forfdato from t29jobb_spesifikasjon r left join utstyr uts on r.objid = uts.objid where r.pro_code = ''ISYPARENTCODES''' where objektklassedefinisjon.kategori = 'VIEW_JS_OLD' and child_kategori = 'ZZ_VIEW_JS' and variant = 'NULL' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(commandText);
            
            // tid is whole days since the deviation. For closed statuses A and L it counts up to
            // statusdato; otherwise it counts up to now. It starts from dato, or from
            // opprettet_dato when dato is null. A status date 10.5 days after dato gives 10.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select ''AvvikSmall'' foldericon, ''F'' isykategori, r.objectid isykode, r.navn, case when r.pro_code is null then null else (select name from pro where pro_code = r.pro_code) end as pro_code, case when r.probld_code is null then null else (select name from probld where probld_code = r.probld_code) end as probld_code, case when r.probldfloor_code is null then null else (select description from probldfloor where probld_code = r.probld_code and probldfloor_code = r.probldfloor_code) end as probldfloor_code, case when r.probldrom_code is null then null else (select description from probldrom where probld_code = r.probld_code and probldrom_code = r.probldrom_code) end as probldrom_code, case when r.probldflat_code is null then null else (select name from probldflat where probld_code = r.probld_code and probldflat_code = r.probldflat_code) end as probldflat_code, case when r.probldzone_code is null then null else (select description from probldzone where probld_code = r.probld_code and probldzone_code = r.probldzone_code) end as probldzone_code, uts.k1, uts.k2, uts.k3, uts.k4, uts.k5, uts.k6, uts.k7, uts.k8, uts.k9, uts.k10, (select beskrivelse_lang from jtfeilstatusnavn where kode = r.status) as status_dsp, r.dato, r.ansvarlig, r.avviknr, (select beskrivelse_lang from t138avvikstype where kode = r.avvikstype) as avvikstype, (select beskrivelse_lang from t141av_prosedyre where kode = r.prosedyre) as avviksmodus, (select beskrivelse_lang from t139av_konsekvens where kode = r.konsekvens) as konsekvens, (select beskrivelse_lang from t140av_komraade where kode = r.komraade) as komraade, case when r.status = ''A'' then " + isyDBC.isyNvl("floor(convert(float,(r.statusdato - r.dato)))", "floor(convert(float,(r.statusdato - r.opprettet_dato)))") + " when r.status = ''L'' then " + isyDBC.isyNvl("floor(convert(float,(r.statusdato - r.dato)))", "floor(convert(float,(r.statusdato - r.opprettet_dato)))") + " else " + isyDBC.isyNvl("floor(convert(float,(sysdate - r.dato)))", "floor(convert(float,(sysdate - r.opprettet_dato)))") + " end as tid, r.statusdato, r.opprettet_dato, r.komp_fabrikat, r.komp_type_bet, r.komp_serienr from t119feil r LEFT OUTER JOIN utstyr uts ON (r.objid = uts.objid) where r.type = ''A'' and r.pro_code = ''ISYPARENTCODES''' where objektklassedefinisjon.kategori = 'VIEW_NONCONF' and child_kategori = 'VIEW_NONCONF' and variant = 'STD' and ds_tabellnavn = 'VIEW_NONCONF'";
            RunCommand(commandText);


            // pro_name joins code and name: P1 named Main gives 'P1-Main'.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select  ''SquareSmall'' foldericon, ''PLANTEGN'' isykategori, f.fm_fsdraw_id isykode, f.probld_code, f.probldfloor_code, case when b.pro_code is null then null else b.pro_code || ''-'' || (select name from pro where pro_code = b.pro_code) end pro_name, b.probld_code || ''-'' || b.name probld_name, f.probldfloor_code || ''-'' || f.description probldfloor_name from probldfloor f, probld b where " + isyDBC.isyNvl("f.fm_fsdraw_id", "0") + " <> 0 and b.probld_code = f.probld_code and b.pro_code = ''ISYPARENTCODES''' where objektklassedefinisjon.kategori = 'VIEW_PLANTEGN' and child_kategori = 'VIEW_PLANTEGN' and variant = 'STD' and ds_tabellnavn = 'VIEW_PLANTEGN'";
            RunCommand(commandText);

            // Here ISYPARENTCODES is compared with objid, not pro_code. The cost columns add the
            // job costs of history rows tied to each measure, and a measure with no jobs gets
            // null.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select  ''TILTAK'' isykategori, r.objectid isykode, r.*, uts.k2_n pro_name, uts.k3_n probld_name, (select sum(kostnad) from costs_job c inner join t24jobb_historikk j on c.objectid = j.objectid where j.tiltak_id = r.objectid) kostnad, (select sum(kostnad_brukt) from costs_job c inner join t24jobb_historikk j on c.objectid = j.objectid where j.tiltak_id = r.objectid) kostnad_brukt from t274tiltak r inner join utstyr uts on r.objid = uts.objid where r.objid = ''ISYPARENTCODES''' where objektklassedefinisjon.kategori = 'VIEW_TILTAK' and child_kategori = 'VIEW_TILTAK' and variant = 'STD' and ds_tabellnavn = 'VIEW_TILTAK'";
            RunCommand(commandText);

            // CondIncludeLike after the comparison signs is stored as written, as is the
            // valid_objects_tilst condition. paramnr > -3 drops parameters numbered -3 or lower.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select  case when t.siste_verdi is null then ''Tilstand'' when p.nedre_verdi is not null and t.siste_verdi <CondIncludeLike p.nedre_verdi then ''TilstandRed'' when p.ovre_verdi is not null and t.siste_verdi >CondIncludeLike p.ovre_verdi then ''TilstandRed'' else ''Tilstand'' end foldericon, ''T'' isykategori, t.objectid isykode, uts.k1, uts.k2, uts.k3, uts.k4, uts.k5, uts.k6, uts.k7, uts.k8, uts.k9, uts.k10, t.siste_dato, m.beskrivelse_lang tilstandstype, from t160tilstander t LEFT OUTER JOIN v_anlegg_navn_k1_10 uts ON (t.uts_objectid = uts.objid) LEFT OUTER JOIN t159tilstandsparam p ON (t.paramnr = p.paramnr) LEFT OUTER JOIN t157maletype m ON (p.maletype = m.maletype) where (t.valid_objects_tilst) and t.paramnr > -3 and t.pro_code = ''ISYPARENTCODES''' where objektklassedefinisjon.kategori = 'VIEW_T160_OLD' and child_kategori = 'VIEW_T160' and variant = 'STD' and ds_tabellnavn = 'VIEW_T160'";
            RunCommand(commandText);

            // Lists the workflow setup rows sorted by id.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t271workflow_setup order by id' where objektklassedefinisjon.kategori = 'WFSETUP' and child_kategori = 'WFSETUP' and variant = 'NULL' and ds_tabellnavn = 't271workflow_setup'";
            RunCommand(commandText);

            // Lists the workflow types sorted by kode. This is the last statement of the method.
            commandText = @"update objektklassedefinisjon set select_kommando = 'select * from t273workflow_types order by kode' where objektklassedefinisjon.kategori = 'WFTYPES' and child_kategori = 'WFTYPES' and variant = 'NULL' and ds_tabellnavn = 't273workflow_types'";
            RunCommand(commandText);
        }
    }
}
