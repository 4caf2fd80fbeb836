/*
 * Writes stored SQL text into configuration rows of two label tables, objektledetekster and
 * listledetekster, setting the queries behind drop-down lists, validation text, display values and
 * list contents. Each method builds one UPDATE statement at a time in the local sSQL, with the
 * query to store embedded as a single-quoted literal, and hands it to RunCommand before building
 * the next. No statement reads another's result. Parts of the stored text are produced by FDVLib
 * helpers (decode, to_char, isyNvl and others) and spliced in as SQL text. Tokens such as
 * {objgrp_code}, p_objectid_p and p_param_p are written into the stored query unchanged.
 */
namespace FDVSQL.Installasjon
{
    public partial class isyConfigSQL
    {
        #region SQL for Uteobjekter
        #region Objektledetekster

        /// <summary>
        /// Sets lovsql on three label rows, each picked by kategori, nivaa, variant and feltnavn.
        /// An UPDATE whose WHERE matches no row changes nothing, so a missing label row is left as
        /// it is rather than created.
        /// </summary>
        public void UpdateObjektledetekster_LovSQL()
        {
            // Inside the outer literal every quote is doubled, so ''1'' is stored as '1' and
            // ''{objgrp_code}'' as '{objgrp_code}'. The decode arguments come as value/result
            // pairs ending in a default. A task row with quality_code 2 and description_lang X
            // shows as X - Kvalitet 2, while an unlisted code shows description_lang alone. Rows
            // with a null quality_code pass the filter whatever {kvalitet} is.
            string sSQL = "";
            // Hvis kvalistet er ingen og taskproc_code tabell
            sSQL = "update objektledetekster set lovsql = " +
                    "'SELECT taskproc_code, " +
                    FDVLib.cDBFunctions.decode("quality_code",
                                               "''1''", "description_lang || '' - '' || ''Kvalitet 1''",
                                               "''2''", "description_lang || '' - '' || ''Kvalitet 2''",
                                               "''3''", "description_lang || '' - '' || ''Kvalitet 3''",
                                               "''4''", "description_lang || '' - '' || ''Kvalitet 4''",
                                               "''9''", "description_lang || '' - '' || ''Annen kvalitet''",
                                               "description_lang"
                                               ) + " FROM std_taskproc WHERE objgrp_code=''{objgrp_code}'' AND objgrp_type=''{objgrp_type}'' and (quality_code is null or quality_code = ''{kvalitet}'')' " +
                    "where kategori = 'UTEOBJ' and nivaa = '1' and variant = 'STD' and feltnavn = 'TASKPROC_CODE'";
            RunCommand(sSQL);

            // Spørring for droppliste for feltet 'Verdi' i vindu for Tilstandsaksjon
            sSQL = "update objektledetekster set lovsql = " +
                    "'select " + FDVLib.isyDBC.isyNumberToString("v.rang") + " verdi, v.beskrivelse_lang tekst " +
                    "from t158maletype_verdi v, t159tilstandsparam p, t160tilstander t " +
                    "where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = {tilst_objectid}' " +
                    "where kategori = 'WIZARD' and nivaa = '1' and variant = 'TILSTAND' and feltnavn = 'VERDI'";
            // The list value is rang turned into text by isyNumberToString, and the label is
            // beskrivelse_lang. The joins run from the condition row {tilst_objectid} through its
            // parameter to the measurement type, so only values of that type are offered.
            RunCommand(sSQL);

            // Spørring for droppliste for leverandør i kontrakt-vindu
            sSQL = "update objektledetekster set lovsql = " +
                    "'SELECT mvendor_code, vendor_name, ''O: ''||org_ident, ''B: ''||bank_account, ''A'' " +
                    "FROM mvendor " +
                    "WHERE ecocompany_code=''{ecocompany_code}'' " +
                    "AND agreement_start_date < getdate() " +
                    "AND agreement_end_date > getdate() " +
                    "UNION " +
                    "SELECT mvendor_code, vendor_name, ''O: ''||org_ident, ''B: ''||bank_account, ''x'' " +
                    "FROM mvendor " +
                    "WHERE ecocompany_code=''{ecocompany_code}'' " +
                    "AND (agreement_start_date > getdate() OR agreement_end_date < getdate() OR agreement_start_date is null OR agreement_end_date is null) " +
                    "ORDER BY 5,1' " +
                    "where kategori = 'MVNDCONTSBLD' and nivaa = '1' and variant = 'STD' and feltnavn = 'MVENDOR_CODE'";
            // Suppliers whose agreement started before now and ends after now carry marker A in
            // column 5. Suppliers of the company outside that window, or with either date missing,
            // carry x. ORDER BY 5,1 groups the rows by that marker and then sorts them by supplier
            // code. UNION also drops exact duplicate rows.
            RunCommand(sSQL);

        }

        /// <summary>
        /// Sets validatesql on label rows. Each stored query selects one column, a formatted date
        /// or a short text, for the object named by the token in its WHERE clause.
        /// </summary>
        public void UpdateObjektledetekster_ValidateSQL()
        {
            // Valider når det er tegnet bilde
            string sSQL = "";
            // The image date is formatted with hh24.mi.ss here, while the FDV_KRAFT and REPORT
            // variants below use hh.mi. The image is reached through the document row whose
            // objectid is the p_objectid_p token.
            sSQL = "update objektledetekster set validatesql = 'select " + FDVLib.cDBFunctions.to_char("i.dato", "''dd.mm.yyyy - hh24.mi.ss''") +
                    " from image_org i, t110dok_dokument d where i.image = d.image_id and d.objectid = p_objectid_p' " +
                    "where kategori = 'I' and nivaa = '1' and variant = 'BILDE' and feltnavn = 'TID'";
            RunCommand(sSQL);

            // Valider når det er tegnet bilde par fdv-kraft
            sSQL = "update objektledetekster set validatesql = 'select " +
                    FDVLib.cDBFunctions.to_char("i.dato", "''dd.mm.yyyy - hh.mi''") +
                    " from image_org i, t110dok_dokument d where i.image = d.image_id and d.objectid = p_objectid_p' " +
                    "where kategori = 'I' and nivaa = '1' and variant = 'FDV_KRAFT' and feltnavn = 'MIRR_OBJECTID'";
            // The FDV_KRAFT and REPORT variants both target feltnavn MIRR_OBJECTID and store the
            // same text; only the variant value differs.
            RunCommand(sSQL);

            // Valider når det er tegnet bilde par rapport
            sSQL = "update objektledetekster set validatesql = 'select " + FDVLib.cDBFunctions.to_char("i.dato", "''dd.mm.yyyy - hh.mi''") +
                    " from image_org i, t110dok_dokument d where i.image = d.image_id and d.objectid = p_objectid_p' " +
                    "where kategori = 'I' and nivaa = '1' and variant = 'REPORT' and feltnavn = 'MIRR_OBJECTID'";
            RunCommand(sSQL);

            // Valider når VALVIZA Best er gjort
            sSQL = "update objektledetekster set validatesql = 'select t11bruker.navn || '' - ''  || " + FDVLib.cDBFunctions.to_char("t274tiltak.godkjent_dato", "''dd.mm.yyyy''") +
                " from t274tiltak inner join t11bruker on t274tiltak.godkjent_av = t11bruker.brukerid where t274tiltak.objectid = p_param_p' " +
                "where kategori = 'J' and nivaa = '1' and variant = 'EBYBEST' and feltnavn = 'MIRR5_TILTAK_ID'";
            // Shows the approver's name and the approval date of the measure whose objectid is
            // p_param_p. Because the join to t11bruker is inner, a measure with no matching user
            // yields no row.
            RunCommand(sSQL);

            // Valider når saker sist ble hentet fra romservice. Romid = Probld_code
            sSQL = "update objektledetekster set validatesql = 'SELECT " + FDVLib.cDBFunctions.to_char("romservice_updated_date", "''dd.mm.yyyy - hh.mi''") +
                 " FROM ccprobldpar WHERE probld_code=''p_kode_p''' " +
                 "where kategori = 'PROBLD' and nivaa = '1' and variant = 'STD' and feltnavn = 'MIRR20_PROBLD_CODE'";
            // p_kode_p is wrapped in quotes, so the value in its place is compared as a string
            // literal. The bare p_objectid_p and p_param_p tokens in the other queries stand in
            // the text as they are.
            RunCommand(sSQL);

            // vis utlånt status på verktøy i rapporten
            sSQL = "update objektledetekster set validatesql = 'select " + FDVLib.cDBFunctions.decode("utldato", "null", "''På lager''", "''Utlånt''") + " from t51spesial_verktoy where objectid = p_objectid_p' " +
                    "where kategori = 'TOOL' and nivaa = '1' and variant = 'REPORT' and feltnavn = 'LAGERSTATUS'";
            // This query reads only the row of the current tool (p_objectid_p). Tools with no loan date
            // are shown as in stock, and tools with a loan date as lent out.
            RunCommand(sSQL);

            // Vis endret_dato når det er siste endring på utstyrene på utearealkortet
            sSQL = "update objektledetekster set validatesql = 'select " + FDVLib.cDBFunctions.to_char("max(endret_dato)", "''dd.mm.yyyy''") + " from utstyr where proland_code = ''p_param_p''' " +
                    "where kategori = 'UTEANL' and nivaa = '1' and variant = 'ANLKORT' and feltnavn = 'MIRR_PROLAND_CODE'";
            // Takes the latest endret_dato over all equipment in the outdoor area given by
            // p_param_p. With no equipment the max is null, so the formatted value is null too.
            RunCommand(sSQL);

            // viser navnet når det er ledetekst som viser id til leieobjekt
            sSQL = "update objektledetekster set validatesql = " +
                "'select " +
                "case " +
                "when leasepro.probldrom_code is not null then probld.name||'' - ''||leasepro.probldrom_code||'' ''||(select astclstype_code from probldrom where probld_code=leasepro.probld_code and probldrom_code = leasepro.probldrom_code) " +
                "when leasepro.probldfloor_code is not null then leasepro.probldfloor_code||'' - ''||probldfloor.description " +
                "when leasepro.probldflat_code is not null then (select flat_ident from probldflat where probld_code=leasepro.probld_code and probldflat_code=leasepro.probldflat_code) " +
                "when leasepro.proland_code is not null then " + FDVLib.isyDBC.isyNvl("proland.description", "proland.proland_code") + " " +
                "when leasepro.probld_code is not null then " + FDVLib.isyDBC.isyNvl("probld.name", "probld.probld_code") + " " +
                "when leasepro.proground_code is not null then " + FDVLib.isyDBC.isyNvl("proground.name", "proground.proground_code") + " " +
                "when leasepro.pro_code is not null then " + FDVLib.isyDBC.isyNvl("pro.name", "pro.pro_code") + " " +
                "end rent_object_name " +
                "from leasepro left outer join pro on (leasepro.pro_code = pro.pro_code) " +
                "left outer join proground on (leasepro.proground_code = proground.proground_code) " +
                "left outer join probld on (leasepro.probld_code = probld.probld_code) " +
                "left outer join proland on (leasepro.proland_code = proland.proland_code) " +
                "left outer join probldfloor on (leasepro.probld_code = probldfloor.probld_code and leasepro.probldfloor_code = probldfloor.probldfloor_code) " +
                "where leasepro.leasepro_id = p_param_p' " +
                "where kategori = 'LEASEPRO' and nivaa = '1' and variant = 'STD' and feltnavn = 'LEASEPRO_ID'";
            // The CASE tests the lease object's columns from the most specific level to the least:
            // room, floor, flat, land, building, ground, project. The first column that is set
            // decides the text. For example, a row with probld_code and probldfloor_code set but
            // no room shows the floor code - floor description. For land, building, ground and
            // project, isyNvl gets the name column first and the code column second. A row with
            // none of these set falls out of the CASE as null.
            RunCommand(sSQL);

            // viser adressen når det er ledetekst som viser id til leieobjekt
            sSQL = "update objektledetekster set validatesql = " +
                "'select  " +
                "case  " +
                "when leasepro.probldflat_code is not null then (select address_1 from probldflat where probld_code=leasepro.probld_code and probldflat_code=leasepro.probldflat_code)  " +
                "when leasepro.proland_code is not null then proland.address_1  " +
                "when leasepro.probld_code is not null then probld.address_1  " +
                "when leasepro.proground_code is not null then proground.address  " +
                "when leasepro.pro_code is not null then pro.address_1  " +
                "end rent_address_1  " +
                "from leasepro left outer join pro on (leasepro.pro_code = pro.pro_code) " +
                "left outer join proground on (leasepro.proground_code = proground.proground_code) " +
                "left outer join probld on (leasepro.probld_code = probld.probld_code) " +
                "left outer join proland on (leasepro.proland_code = proland.proland_code) " +
                "where leasepro.leasepro_id = p_param_p' " +
                "where kategori = 'LEASEPRO' and nivaa = '1' and variant = 'STD' and feltnavn = 'MIRR_LEASEPRO_ID'";
            // This address CASE has no room or floor branch. A lease on a room or floor therefore
            // falls through to the first later level that is set. Ground uses its address column,
            // while the other levels use address_1.
            RunCommand(sSQL);

        }

        #endregion
        #region Listeledetekster

        /// <summary>
        /// Sets dspsql on list label rows, each picked by listtype, listnavn and indeks. The stored
        /// query returns the display value for one cell of the current row.
        /// </summary>
        public void UpdateListledetekster_DspSQL()
        {
            string sSQL = "";
            // Index 2 of BILAG_U shows the voucher date as yyyy.mm.dd. Index 3 below shows only
            // the year, through isyYearToStringC. Both read the voucher whose objectid is
            // p_objectid_p.
            sSQL = "update listledetekster set dspsql = 'select " + FDVLib.cDBFunctions.to_char("bilagsdato", "''yyyy.mm.dd''") +
                    " from t155konteringsbilag where objectid = p_objectid_p' " +
                    "where listtype = 'DETAIL' and listnavn = 'BILAG_U' and indeks = '2'";
            RunCommand(sSQL);

            sSQL = "update listledetekster set dspsql = 'select " + FDVLib.isyDBC.isyYearToStringC("bilagsdato") +
                    " from t155konteringsbilag where objectid = p_objectid_p' " +
                    "where listtype = 'DETAIL' and listnavn = 'BILAG_U' and indeks = '3'";
            RunCommand(sSQL);

            // Gives the age of a defect in whole days. For status A or L, the age runs from dato
            // (or from opprettet_dato when dato is null) to statusdato. For any other status it
            // runs to the current date. The difference is converted to float and floored, so 3.5
            // days shows as 3. NONCONF and NONCONFACC below store the same expression.
            sSQL = "update listledetekster set dspsql = 'select " +
                    FDVLib.cDBFunctions.decode("status", "''A''", FDVLib.isyDBC.isyNvl("floor(convert(float,(statusdato - dato)))", "floor(convert(float,(statusdato - opprettet_dato)))"),
                                               "''L''", FDVLib.isyDBC.isyNvl("floor(convert(float,(statusdato - dato)))", "floor(convert(float,(statusdato - opprettet_dato)))"),
                                               FDVLib.isyDBC.isyNvl("floor(convert(float,(getdate() - dato)))", "floor(convert(float,(getdate() - opprettet_dato)))")
                                               ) + " from t119feil where objectid = ''p_objectid_p''' " +
                    "where listtype = 'FOLDER' and listnavn = 'DEFECTS' and indeks = '13'";
            RunCommand(sSQL);

            // Multiplies {empshop_week_hours} by the parameter WorkingWeeksPrYear, read as a
            // number. Each factor falls back to 0, so a missing parameter row gives 0. With 40
            // week hours and a parameter value of 45, the cell shows 1800.
            sSQL = "update listledetekster set dspsql = 'select " + FDVLib.isyDBC.isyNvl("{empshop_week_hours}", "0") + " * " +
                     FDVLib.isyDBC.isyNvl("(select " + FDVLib.cDBFunctions.to_number("parametervalue") + " from jtparameters where parametername = ''WorkingWeeksPrYear'')", "0") +
                     " from dual' where listtype = 'DETAIL' and listnavn = 'FSEMPSHOP' and indeks = '5'";
            RunCommand(sSQL);

            // Writes the same text to the same FSEMPSHOP index 5 row as the statement above.
            sSQL = "update listledetekster set dspsql = 'select " + FDVLib.isyDBC.isyNvl("{empshop_week_hours}", "0") + " * " +
                    FDVLib.isyDBC.isyNvl("(select " + FDVLib.cDBFunctions.to_number("parametervalue") + " from jtparameters where parametername = ''WorkingWeeksPrYear'')", "0") +
                    " from dual' where listtype = 'DETAIL' and listnavn = 'FSEMPSHOP' and indeks = '5'";
            RunCommand(sSQL);

            // Shows the same image timestamp as the image validations, in the hh.mi format, for
            // column 8 of folder M.
            sSQL = "update listledetekster set dspsql = 'select " + FDVLib.cDBFunctions.to_char("i.dato", "''dd.mm.yyyy - hh.mi''") +
                    " from image_org i, t110dok_dokument d where i.image = d.image_id and d.objectid = p_objectid_p' " +
                    "where listtype = 'FOLDER' and listnavn = 'M' and indeks = '8'";
            RunCommand(sSQL);

            // Picks the k column that matches the equipment level: nivaa 3 shows k3 and nivaa 10
            // shows k10. Any other level gives an empty string, because the four quotes are stored
            // as ''.
            sSQL = "update listledetekster set dspsql = 'select " + FDVLib.cDBFunctions.decode("nivaa", "1", "k1", "2", "k2", "3", "k3", "4", "k4", "5", "k5", "6", "k6", "7", "k7", "8", "k8", "9", "k9", "10", "k10", "''''") + " from utstyr where objid = p_objid_p' " +
                    "where listtype = 'FOLDER' and listnavn = 'MASTERB' and indeks = '0'";
            RunCommand(sSQL);

            sSQL = "update listledetekster set dspsql = 'select " +
                FDVLib.cDBFunctions.decode("status", "''A''", FDVLib.isyDBC.isyNvl("floor(convert(float,(statusdato - dato)))", "floor(convert(float,(statusdato - opprettet_dato)))"),
                                           "''L''", FDVLib.isyDBC.isyNvl("floor(convert(float,(statusdato - dato)))", "floor(convert(float,(statusdato - opprettet_dato)))"),
                                           FDVLib.isyDBC.isyNvl("floor(convert(float,(getdate() - dato)))", "floor(convert(float,(getdate() - opprettet_dato)))")
                                           ) + " from t119feil where objectid = ''p_objectid_p''' " +
                "where listtype = 'FOLDER' and listnavn = 'NONCONF' and indeks = '10'";
            RunCommand(sSQL);

            sSQL = "update listledetekster set dspsql = 'select " +
                FDVLib.cDBFunctions.decode("status", "''A''", FDVLib.isyDBC.isyNvl("floor(convert(float,(statusdato - dato)))", "floor(convert(float,(statusdato - opprettet_dato)))"),
                                           "''L''", FDVLib.isyDBC.isyNvl("floor(convert(float,(statusdato - dato)))", "floor(convert(float,(statusdato - opprettet_dato)))"),
                                           FDVLib.isyDBC.isyNvl("floor(convert(float,(getdate() - dato)))", "floor(convert(float,(getdate() - opprettet_dato)))")
                                           ) + " from t119feil where objectid = ''p_objectid_p''' " +
                "where listtype = 'FOLDER' and listnavn = 'NONCONFACC' and indeks = '10'";
            RunCommand(sSQL);

            // Joins quantity and unit with a space, so 12 and m2 show as 12 m2. This SKJOTSEL_OBJ
            // query quotes the p_objectid_p token, while the SKJOTSEL_REP_LAY query below leaves
            // it bare.
            sSQL = "update listledetekster set dspsql = 'select " + FDVLib.cDBFunctions.to_char("mengde") + " || '' '' || enhet from parkdetalj where objectid = ''p_objectid_p''' " +
                "where listtype = 'DETAIL' and listnavn = 'SKJOTSEL_OBJ' and indeks = '2'";
            RunCommand(sSQL);

            sSQL = "update listledetekster set dspsql = 'select " + FDVLib.cDBFunctions.to_char("mengde") + " || '' '' || enhet from parkdetalj where objectid = p_objectid_p' " +
                 "where listtype = 'DETAIL' and listnavn = 'SKJOTSEL_REP_LAY' and indeks = '2'";
            RunCommand(sSQL);

            // max beregnes fra både ANL og U-ANL

            sSQL = "update listledetekster set dspsql = 'select " + FDVLib.cDBFunctions.to_char("max(pabegynt_dato)", "''dd.mm.yyyy''") + " from t24jobb_historikk where objid in (select objectid from proland where proland_code = ''p_proland_code_p'' union select objid from utstyr where proland_code = ''p_proland_code_p'')' " +
                   "where listtype = 'FOLDER' and listnavn = 'UTEANL_USR' and indeks = '11'";
            // The subquery collects the object id of the outdoor area itself and the objid of
            // every equipment item in it, and UNION removes duplicates. The cell shows the latest
            // start date of any job on those ids, or null when there are none.
            RunCommand(sSQL);

        }

        /// <summary>
        /// Sets listsql, the query behind a whole list or grid, on several list label rows. These
        /// queries return many columns and rows rather than one value.
        /// </summary>
        public void UpdateListledetekster_ListSQL()
        {
            string sSQL = "";
            // Lists the spare parts held in the store given by p_objectid_p. Stock count and unit
            // are joined into antall_pa_lager, followed by the shelf position columns. A part with
            // no stock row for that store does not appear.
            sSQL = "update listledetekster set listsql = 'select r.resdel_k, r.navn, r.utstyr_k, " + FDVLib.isyDBC.isyNumberToString("rl.nuant") + " || '' '' || r.enhet antall_pa_lager, r.type_bet, r.status, r.fabrikat, r.alt_k, rl.reol, rl.seksjon, rl.hylle, rl.skuff, r.modell_nr, r.serienr, r.fabrikat_nr from t45reserve_del r, t45reserve_del_pa_lager rl where r.resdel_k =rl.resdel_k and rl.reslager_k  = ''p_objectid_p''' " +
                "where listtype = 'FOLDER' and listnavn = 'ART' and indeks = '0'";
            RunCommand(sSQL);

            // paramnr > -3 keeps parameters -1 and -2 along with every parameter above them. For
            // -1 and -2 the description comes from the condition row, and for all others it is
            // beskrivelse_lang from the parameter table. Because the join is inner, -1 and -2
            // still need a matching t159tilstandsparam row. Order by 1 sorts the rows on the
            // description.
            sSQL = "update listledetekster set listsql = 'select " + FDVLib.cDBFunctions.decode("t.paramnr", "-1", "t.beskrivelse", "-2", "t.beskrivelse", "p.beskrivelse_lang") +
                    " beskrivelse, t.objectid, t.uts_objectid, t.paramnr, t.nedre_verdi, t.ovre_verdi, t.siste_verdi, t.siste_dato, t.kode, t.aksjon, t.plassering, t.siste_verdinr from t160tilstander t, t159tilstandsparam p where t.paramnr = p.paramnr and t.paramnr > -3 and t.uts_objectid = p_objectid_p order by 1' " +
                   "where listtype = 'FOLDER' and listnavn = 'CONDITIONS' and indeks = '0'";
            RunCommand(sSQL);

            // Reads only the search settings of the session user. lealease is joined on the
            // {lealease_id} token alone, so each matching user row is paired with that single
            // lease.
            sSQL = "update listledetekster set listsql = " +
                "'SELECT leaparuser.fsuser_code, leaparuser.seach_from_date, leaparuser.seach_to_date, leaparuser.leaadd_id, lealease.lealease_id, leaparuser.pro_code, leaparuser.probld_code, leaparuser.probldfloor_code FROM leaparuser INNER JOIN lealease ON lealease.lealease_id = {lealease_id}  WHERE leaparuser.fsuser_code = (select session_user)' " +
                    "where listtype = 'FOLDER' and listnavn = 'LEAF_FREE' and indeks = '0'";
            RunCommand(sSQL);

            // Alle pro med budsjett i budsjettåret
            sSQL = "update listledetekster set listsql = 'select pro.*, " + FDVLib.isyDBC.isyYearToIntNowC() +
                " as budget_year from pro where " + FDVLib.isyDBC.isyNvl("delete_flag", "0") + "=0' " +
                    "where listtype = 'VGRID' and listnavn = 'PRO' and indeks = '2'";
            // Returns every project whose delete_flag is 0 or null, each with the current year as
            // budget_year. Indexes 2 and 3 store the same query.
            RunCommand(sSQL);

            sSQL = "update listledetekster set listsql = 'select pro.*, " + FDVLib.isyDBC.isyYearToIntNowC() +
                " as budget_year from pro where " + FDVLib.isyDBC.isyNvl("delete_flag", "0") + "=0' " +
                    "where listtype = 'VGRID' and listnavn = 'PRO' and indeks = '3'";
            RunCommand(sSQL);

            // Loads the components of project {pro_code}, together with their group and system
            // descriptions and the fs_ and _flag columns. The inner join to objgrptype drops
            // components whose group code and type pair has no match. The left join keeps
            // components without a building system.
            sSQL = "update listledetekster set listsql = 'select objinf.*, mwobldsys.description as bldsys_desc, objgrptype.description as objgrp_description, area_line_pnt, " +
                    "fs_hatch, fs_bstyle, fs_bcolor, fs_pcolor, fs_layer, fs_scale, fs_pstyle, fs_pwidth, fs_alpha, " +
                    "mwobldsys_flag, mvendor_flag, mvendor_prod_flag, pro_flag, probld_flag, probldfloor_flag, probldzone_flag, probldrom_flag, proland_flag, objinf_flag, fsuser_flag, active_flag, pro_flag_required, probld_flag_required " +
                    "from objinf inner join objgrptype on (objinf.objgrp_code=objgrptype.objgrp_code and objinf.objgrp_type=objgrptype.objgrp_type) " +
                    "left outer join mwobldsys on (objinf.mwobldsys_code=mwobldsys.mwobldsys_code) where objinf.pro_code=''{pro_code}''' " +
                    "where listtype = 'FOLDER' and listnavn = 'ANLKOMP' and indeks = '1'";
            RunCommand(sSQL);


            // ************ Historikk utstyr ****************
            sSQL = "update listledetekster set listsql = 'select history_u.objectid, history_u.objid, history_u.navn, ''HISTORY'' type, ''J'' kategori, k1, k2, k3,k4, k5, k6, k7, k8, k9, k10, " +
                    "k1_n dsp_k1, k2_n dsp_k2, k3_n dsp_k3,k4_n dsp_k4, k5_n dsp_k5, k6_n dsp_k6, k7_n dsp_k7, k8_n dsp_k8, k9_n dsp_k9, k10_n dsp_k10, " +
                    "st1.p_sum1, st2.p_sum2, status_k kategori2, jobbspes_k variant, jobbspes_k, jobbordre, js_objectid, " +
                    "bestilling, pabegynt_dato dato, status_k, arsak_k, omstendig_k, prosjekt_k, jobbkat_k, ansvarlig, utf_avd, ansv_utf, utfor_id, systemstatus, altjobb_k, kvittert_tekst, prioritet , " +
                    "komp_fabrikat, komp_type_bet, komp_serienr, komp_navn " +
                    "from t24jobb_historikk history_u inner join utstyr v on (v.objid = history_u.objid) " +
                    "left outer join (select objectid, sum(antall) p_sum1 from noofhoursjob group by objectid) st1 on (history_u.objectid = st1.objectid) " +
                    "left outer join (select objectid, sum(antall) p_sum2 from noofhoursjob_exec group by objectid) st2 on (history_u.objectid = st2.objectid) " +
                    "where v.objid = p_objectid_p and systemstatus = ''L'' " +
                    "union " +
                    "select objectid, X.objid, X.navn, ''Feil'' type, ''F'' kategori, k1, k2, k3,k4, k5, k6, k7, k8, k9, k10, " +
                    "k1_n dsp_k1, k2_n dsp_k2, k3_n dsp_k3,k4_n dsp_k4, k5_n dsp_k5, k6_n dsp_k6, k7_n dsp_k7, k8_n dsp_k8, k9_n dsp_k9, k10_n dsp_k10, " +
                    "null, null, X.status kategori2, ''STD'' variant, '''' as jobbspes_k, null, objectid js_objectid, null, " +
                    "dato, X.status as status_k, null, null, null, null, null, null, null, null  , X.status as systemstatus, null, null, null, " +
                    "komp_fabrikat, komp_type_bet, komp_serienr, komp_navn " +
                    "from  t119feil x, utstyr v where v.objid = p_objectid_p and v.objid = X.objid and X.status = ''L''' " +
                "where listtype = 'FOLDER' and listnavn = 'HISTORY_U' and indeks = '0' and brukerprofil = 'STANDARD' and brukerid = 'DRAVORIA'";
            // This row is updated only for the STANDARD profile of the DRAVORIA user. Other user
            // rows for HISTORY_U keep the query they already have.
            RunCommand(sSQL);

            // ************ Utstyrsliste ****************
            sSQL = "update listledetekster set listsql = " +
                "'select u.alt_k,u.individoppf, u.driftsmerk, u.viktig_k, u.sted, u.endret_dato, u.objid, u.parent_objid, u.kategori, u.navn, u.fysiskutstyr, u.nivaa, " +
                "k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, u.image_id, u.avd, u.ansv_pers, u.geotag1, u.geotag2, u.geotag3, u.eier, u.merk, " +
                "i.utstyr_k, i.fabrikat, i.type_bet, i.serienr, i.anskaff_aar, i.fabr_aar, i.lev_k, i.inst_aar " +
                "from utstyr u left outer join t243individ i on (u.objid = i.funksjon_objectid) " +
                "where u.kategori = ''U'' and p_equiplevelcode_p order by k1, k2, k3, k4, k5, k6, k7, k8, k9, k10' " +
                "where listtype = 'EDIT' and listnavn = 'U' and indeks = '0'";
            // p_equiplevelcode_p sits where a whole condition is expected after and, not where a
            // value is expected. Equipment without an individual row still appears, with null
            // individual columns, through the left join. Rows are sorted by k1 to k10.
            RunCommand(sSQL);

            // ************ Utstyrshistorikk ****************
            sSQL = "update listledetekster set listsql = 'select history_u.objectid, history_u.objid, history_u.navn, ''HISTORY'' type, ''J'' kategori, k1, k2, k3,k4, k5, k6, k7, k8, k9, k10, " +
                    "k1_n dsp_k1, k2_n dsp_k2, k3_n dsp_k3,k4_n dsp_k4, k5_n dsp_k5, k6_n dsp_k6, k7_n dsp_k7, k8_n dsp_k8, k9_n dsp_k9, k10_n dsp_k10, " +
                    "null funk_sted, st1.p_sum1, st2.p_sum2, status_k kategori2, jobbspes_k variant, jobbspes_k, jobbordre, js_objectid, " +
                    "bestilling, pabegynt_dato dato, status_k, arsak_k, omstendig_k, prosjekt_k, jobbkat_k, ansvarlig, utf_avd, ansv_utf, utfor_id, systemstatus, altjobb_k, kvittert_tekst, prioritet , " +
                    "komp_fabrikat, komp_type_bet, komp_serienr, komp_navn " +
                    "from t24jobb_historikk history_u inner join utstyr v on (v.objid = history_u.objid) " +
                    "left outer join (select objectid, sum(antall) p_sum1 from noofhoursjob group by objectid) st1 on (history_u.objectid = st1.objectid) " +
                    "left outer join (select objectid, sum(antall) p_sum2 from noofhoursjob_exec group by objectid) st2 on (history_u.objectid = st2.objectid) " +
                    "where v.objid = p_objectid_p and systemstatus = ''L'' " +
                    "union " +
                    "select objectid, X.objid, X.navn, ''Feil'' type, ''F'' kategori, k1, k2, k3,k4, k5, k6, k7, k8, k9, k10, " +
                    "k1_n dsp_k1, k2_n dsp_k2, k3_n dsp_k3,k4_n dsp_k4, k5_n dsp_k5, k6_n dsp_k6, k7_n dsp_k7, k8_n dsp_k8, k9_n dsp_k9, k10_n dsp_k10, " +
                    "null funk_sted, null, null, X.status kategori2, ''STD'' variant, '''' as jobbspes_k, null, objectid js_objectid, " +
                    "null, dato, X.status as status_k, null, null, null, null, null, null, null, null  , X.status as systemstatus, null, null, null, " +
                    "komp_fabrikat, komp_type_bet, komp_serienr, komp_navn " +
                    "from  t119feil x, utstyr v where v.objid = p_objectid_p and v.objid = X.objid and X.status = ''L''' " +
                "where listtype = 'FOLDER' and listnavn = 'VIEW_HISTU' and indeks = '0'";
            // Merges closed jobs (systemstatus L) and defects with status L for equipment
            // p_objectid_p into one list. The defect branch pads the job-only columns with nulls
            // so both branches have the same column count and order, which UNION requires. The
            // hour sums are per-job totals from noofhoursjob and noofhoursjob_exec, and stay null
            // for jobs without hours. This query adds a null funk_sted column, which HISTORY_U
            // lacks, at the same position in both branches.
            RunCommand(sSQL);
        }

        /// <summary>
        /// Sets validatesql on list label rows; here only index 1 of TILT_AO, which shows the
        /// planned date of the job whose objectid is p_param_p as dd.mm.yyyy.
        /// </summary>
        public void UpdateListledetekster_ValidateSQL()
        {
            string sSQL = "";
            sSQL = "update listledetekster set validatesql = 'select " + FDVLib.cDBFunctions.to_char("plan_dato", "''dd.mm.yyyy''") +
                    " from t24jobb_historikk where objectid = p_param_p' " +
                    "where listtype = 'DETAIL' and listnavn = 'TILT_AO' and indeks = '1'";
            RunCommand(sSQL);

        }

        #endregion
        #endregion
    }
}
