/*
 * Sets the shared query texts that are kept in brukersporringer. The method issues one UPDATE per
 * kategori/indeks pair, each built as a C# string and passed to RunCommand in the order written,
 * and it targets only rows whose brukerid is '%'. Each stored query is a quoted SQL literal.
 * Fragments from isyDBC and cDBFunctions are spliced into it while the C# string is built, so
 * date, year, week, month and null handling are fixed when this runs. Most stored texts also carry
 * non-SQL tokens (p_feltliste_p, p_username_p, valid_objects, {username} and similar), which are
 * written out unchanged. No statement reads anything an earlier one wrote.
 */
using System.Linq;
using FDVLib;

namespace FDVSQL.Installasjon
{
    public partial class isyConfigSQL
    {
    
        /// <summary>
        /// Rewrites the stored query text of the shared rows (brukerid '%') one category/index pair
        /// at a time. It only updates, so a pair with no row is skipped silently and nothing is
        /// inserted. Running it again writes the same text, so repeats are harmless.
        /// </summary>
        private void UpdateBrukerSporringer_SQL_Tekst()
        {
            // Each statement is built and run before the next one overwrites this variable, so one
            // string is enough.
            string strSQL = "";

            // The stored query is itself a SQL string literal, so every quote inside it is doubled
            // (''S''). A single quote would end the literal early and break the update. The isyDBC
            // calls put database-specific date and null expressions in at build time. The text
            // stored is therefore only valid for the database this setup runs against.
            strSQL = "update brukersporringer set sql_tekst = 'select objectid, dok_ref, rev, revisjon, dok_tittel, statuskode, dok_dato, dok_filnavn, metatype, image_id, deling, reg_id, reg_dato, reg_som, meta3, meta2, meta4, external_url  from t110dok_dokument where (" + isyDBC.isyDateToIntNowC() + " - " + isyDBC.isyDateToIntC("reg_dato") + ") <= 7 and (image_id <> 0 or reg_som = ''BILDESERIE'') and (" + isyDBC.isyNvl("deling", "''S''") + " = ''S'' or upper(" + isyDBC.isyNvl("reg_id", "''NULL''") + ") = upper(user)) order by 1' where brukersporringer.brukerid = '%' and kategori = 'IQ' and indeks = 101";
            // Index 101 uses the visibility test that every document query here repeats. A null
            // deling is treated as 'S', so a row with no sharing flag is visible to everyone.
            // Otherwise reg_id must equal the current database user, compared in upper case on
            // both sides. A null reg_id becomes the text 'NULL' and so matches only a user of that
            // name. Rows must be images (image_id not 0) or image series, and "order by 1" sorts
            // them by objectid.
            RunCommand(strSQL);

            // The server does not keep the order of a derived table (TOP(100) PERCENT with ORDER
            // BY is not sorted), so the outer TOP 20 sorts by reg_dato itself to take the newest
            // rows. Keep the outer ORDER BY if you change the sort or the row count.
            strSQL = "update brukersporringer set sql_tekst = 'select top 20 objectid, dok_ref, rev, revisjon, dok_tittel, statuskode, dok_dato, dok_filnavn, metatype, image_id, deling, reg_id, reg_dato, reg_som, meta3, meta2, meta4, external_url  from (select top(100) percent objectid, dok_ref, rev, revisjon, dok_tittel, statuskode, dok_dato, dok_filnavn, metatype, image_id, deling, reg_id, reg_dato, reg_som, meta3, meta2, meta4, external_url  from t110dok_dokument  where (image_id <> 0 or reg_som = ''BILDESERIE'')  and (" + isyDBC.isyNvl("deling", "''S''") + " = ''S'' or upper(" + isyDBC.isyNvl("reg_id", "''NULL''") + ") = upper(user)) order by reg_dato desc)  as res order by reg_dato desc' where brukersporringer.brukerid = '%' and kategori = 'IQ' and indeks = 102";
            // Unlike 101, index 102 has no age limit. It always returns up to 20 rows, the newest
            // by reg_dato, with the same image and visibility filter, however old they are.
            RunCommand(strSQL);

            // Tokens such as valid_dokpriv, valid_objects and p_feltliste_p are not SQL; they are
            // stored as they stand and must be kept verbatim. The date difference is in whole
            // days, so "<= 7" means registered today or in the last seven days.
            strSQL = "update brukersporringer set sql_tekst = 'select objectid, dok_ref, rev, revisjon, dok_tittel, statuskode, dok_dato, dok_filnavn, metatype, image_id, deling, reg_id, reg_dato, reg_som, meta3, fysiskdok, dok_kategori, prosj_ref, endret_av, endret_dato, external_url from t110dok_dokument  where (" + isyDBC.isyDateToIntNowC() + " - " + isyDBC.isyDateToIntC("reg_dato") + ") <= 7 and reg_som = ''Dokument''  and (" + isyDBC.isyNvl("deling", "''S''") + " = ''S'' or upper(" + isyDBC.isyNvl("reg_id", "''NULL''") + ") = upper(user)) and valid_dokpriv order by 1' where brukersporringer.brukerid = '%' and kategori = 'DQ' and indeks = 103";
            // Index 103 has no row cap and sorts by objectid, the first column. Index 104 instead
            // takes the newest 20 documents of any age.
            RunCommand(strSQL);

            // Documents without a reg_dato are excluded before sorting, so every row in the top 20
            // has a registration date. The token valid_dokpriv is written as a bare condition
            // after "and", so whatever stands in for it must be a complete boolean expression.
            strSQL = "update brukersporringer set sql_tekst = 'select top(20) objectid, dok_ref, rev, revisjon, dok_tittel, statuskode, dok_dato, dok_filnavn, metatype, image_id, deling, reg_id, reg_dato, reg_som, meta3, fysiskdok, dok_kategori, prosj_ref, endret_av, endret_dato, external_url  from (select top(100) percent objectid, dok_ref, rev, revisjon, dok_tittel, statuskode, dok_dato, dok_filnavn, metatype, image_id, deling, reg_id, reg_dato, reg_som, meta3, fysiskdok, dok_kategori, prosj_ref, endret_av, endret_dato, external_url  from t110dok_dokument  where reg_som = ''Dokument''  and (" + isyDBC.isyNvl("deling", "''S''") + " = ''S'' or upper(" + isyDBC.isyNvl("reg_id", "''NULL''") + ") = upper(user)) and reg_dato is not null and valid_dokpriv order by reg_dato desc)  as res order by reg_dato desc' where brukersporringer.brukerid = '%' and kategori = 'DQ' and indeks = 104";
            // The column list here is wider than in 101 and 102: it adds fysiskdok, dok_kategori,
            // prosj_ref, endret_av and endret_dato but drops meta2 and meta4. A consumer reading
            // these rows by position or name must match this list.
            RunCommand(strSQL);

            // This is not SQL but a list of search-field descriptors in brackets, separated by
            // semicolons. The embedded SELECTs keep the p_oper_p and p_value_p tokens for later
            // filling. The quotes around p_value_p are doubled for the same literal-escaping
            // reason as the queries.
            strSQL = "update brukersporringer set sql_tekst = '[t09bestilling;bestref_k;TEKST;p_searchparam_p],[t09bestilling;bestinfo_t;TEKST;p_searchparam_p],[t09bestilling;bestdato;DATO;p_searchparam_p],[t09bestilling;rel_objectid;TEKST;p_searchparam_p],[t09bestilling;konto;TEKST;p_searchparam_p],[t09bestilling;konto;KODE_BESKR;p_searchparam_p;SQL;select kode from t154aktivitetskode where upper(navn) p_oper_p ''p_value_p''],[t09bestilling;kostnadssted;TEKST;p_searchparam_p],[t09bestilling;kostnadssted;KODE_BESKR;p_searchparam_p;SQL;select kode from t153objektkode where upper(navn) p_oper_p ''p_value_p'']' where brukersporringer.brukerid = '%' and kategori = 'ANMODN' and indeks = 214";
            // Each bracket holds table;column;type;p_searchparam_p. A KODE_BESKR entry adds
            // ";SQL;" and a lookup query that turns a typed name into codes, here from
            // t154aktivitetskode and t153objektkode. Commas separate the brackets. A semicolon
            // inside a lookup query would break the field layout.
            RunCommand(strSQL);

            // Index 217 repeats the eight descriptors of 214 word for word and adds two for lev_k.
            // One matches the code as text and one looks suppliers up by levnavn in t33leverandor.
            // A change to the shared descriptors must be made in both strings.
            strSQL = "update brukersporringer set sql_tekst = '[t09bestilling;bestref_k;TEKST;p_searchparam_p],[t09bestilling;bestinfo_t;TEKST;p_searchparam_p],[t09bestilling;bestdato;DATO;p_searchparam_p],[t09bestilling;rel_objectid;TEKST;p_searchparam_p],[t09bestilling;konto;TEKST;p_searchparam_p],[t09bestilling;konto;KODE_BESKR;p_searchparam_p;SQL;select kode from t154aktivitetskode where upper(navn) p_oper_p ''p_value_p''],[t09bestilling;kostnadssted;TEKST;p_searchparam_p],[t09bestilling;kostnadssted;KODE_BESKR;p_searchparam_p;SQL;select kode from t153objektkode where upper(navn) p_oper_p ''p_value_p''],[t09bestilling;lev_k;TEKST;p_searchparam_p],[t09bestilling;lev_k;KODE_BESKR;p_searchparam_p;SQL;select lev_k from t33leverandor where upper(levnavn) p_oper_p ''p_value_p'']' where brukersporringer.brukerid = '%' and kategori = 'BESTORDER' and indeks = 217";
            RunCommand(strSQL);

            // Month/year strings are compared rather than dates, so only rows whose start date
            // falls in the current calendar month count. They need not fall in the last 30 days.
            strSQL = "update brukersporringer set sql_tekst = 'select count(*) from t24jobb_historikk where (valid_objects) and systemstatus = ''L'' and " + isyDBC.isyMonthYearToStringC("pabegynt_dato") + " = " + isyDBC.isyMonthYearToStringNowC() + "' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 301";
            // Index 301 counts job history rows with systemstatus 'L' whose start month is the
            // current month. Index 314 makes the same count over the current year.
            RunCommand(strSQL);

            // Index 302 counts defect rows (type 'F') whose dato falls in the current year. It
            // calls isyYearToInt rather than isyYearToIntC on the column, while 319, its deviation
            // counterpart, calls isyYearToIntC. Keep whichever form is written when editing.
            strSQL = "update brukersporringer set sql_tekst = 'select count(*) from t119feil where (valid_objects) and " + isyDBC.isyYearToInt("dato") + " = " + isyDBC.isyYearToIntNowC() + " and type = ''F''' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 302";
            RunCommand(strSQL);

            // Two branches are ORed. U/D rows are matched on start date and reporter, and H rows
            // on status date and status setter. Each branch uses its own 30-day window.
            strSQL = "update brukersporringer set sql_tekst = 'select count(*) from t24jobb_historikk where (valid_objects) and  (((status_k in (''U'',''D'')) and ((" + isyDBC.isyDateToIntNowC() + " - " + isyDBC.isyDateToIntC("pabegynt_dato") + ") <= 30) and (rapp_id = ''p_userid_p'')) or ((status_k in (''H'')) and ((" + isyDBC.isyDateToIntNowC() + " - " + isyDBC.isyDateToIntC("statusdato") + ") <= 30) and (status_id = ''p_userid_p'')))' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 304";
            RunCommand(strSQL);

            // Index 305 counts planned rows (systemstatus 'P') where the user token matches
            // ansv_utf alone. It has no date window, so old unfinished rows are counted too.
            strSQL = "update brukersporringer set sql_tekst = 'select count(*) from t24jobb_historikk where (valid_objects) and (systemstatus = ''P'') and (ansv_utf = ''p_username_p'')' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 305";
            RunCommand(strSQL);

            // A row counts for index 306 when its ferdig_dato day number is below today's, which
            // means due yesterday or earlier. A row due today is not counted. The count covers
            // every user.
            strSQL = "update brukersporringer set sql_tekst = 'select count(*) from t24jobb_historikk where (valid_objects) and (systemstatus = ''P'') and (" + isyDBC.isyDateToIntC("ferdig_dato") + " < " + isyDBC.isyDateToIntNowC() + ")' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 306";
            RunCommand(strSQL);

            // Index 308 is 306 narrowed to one user. The user qualifies as ansvarlig, as ansv_utf,
            // or by having a t219person_timer row with their person code for that job. The three
            // tests use two different tokens, p_username_p and p_usercode_p, so both must be
            // available where this text is used.
            strSQL = "update brukersporringer set sql_tekst = 'select count(*) from t24jobb_historikk where (valid_objects) and (systemstatus = ''P'') and (" + isyDBC.isyDateToIntC("ferdig_dato") + " < " + isyDBC.isyDateToIntNowC() + ") and (ansvarlig = ''p_username_p'' or ansv_utf = ''p_username_p'' or objectid in (select objectid from t219person_timer where person_k = ''p_usercode_p''))' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 308";
            RunCommand(strSQL);

            // Index 309 is the month version of 302. It compares month-year strings from
            // isyMonthYearToStringC, so only defects dated in the current calendar month count.
            strSQL = "update brukersporringer set sql_tekst = 'select count(*) from t119feil where (valid_objects) and " + isyDBC.isyMonthYearToStringC("dato") + " = " + isyDBC.isyMonthYearToStringNowC() + " and type = ''F''' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 309";
            RunCommand(strSQL);

            // The user's job categories come from t122bruk_a. A '%' entry there acts as "all
            // categories", which is why it is tested separately from the IN list.
            strSQL = "update brukersporringer set sql_tekst = 'select count(*) from t24jobb_historikk where (valid_objects) and (systemstatus = ''P'') and (" + isyDBC.isyDateToIntC("ferdig_dato") + " < " + isyDBC.isyDateToIntNowC() + ") and " + isyDBC.isyYearToIntC("ferdig_dato") + " = " + isyDBC.isyYearToIntNowC() + " and (jobbkat_k in (select jobbkat_k from t122bruk_a where brukerid = user) or ''%'' in (select jobbkat_k from t122bruk_a where brukerid = user))' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 310";
            // Index 310 narrows the overdue count of 306 to rows whose ferdig_dato year is the
            // current year. It then applies the user's job-category rule.
            RunCommand(strSQL);

            // Index 311 is the same as 310 but compares month-year strings instead of years, so it
            // counts only rows that fell due earlier in the current month.
            strSQL = "update brukersporringer set sql_tekst = 'select count(*) from t24jobb_historikk where (valid_objects) and (systemstatus = ''P'') and (" + isyDBC.isyDateToIntC("ferdig_dato") + " < " + isyDBC.isyDateToIntNowC() + ") and " + isyDBC.isyMonthYearToStringC("ferdig_dato") + " = " + isyDBC.isyMonthYearToStringNowC() + " and (jobbkat_k in (select jobbkat_k from t122bruk_a where brukerid = user) or ''%'' in (select jobbkat_k from t122bruk_a where brukerid = user))' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 311";
            RunCommand(strSQL);


            // Downtime is normalised to hours. Days count 24, weeks 168 (7×24), months 720
            // (30×24), years 8760 (365×24), and any other unit is taken as already in hours.
            // Example: nedetid 2 with unit U gives 336. A null nedetid counts as 0, so it adds
            // nothing to the sum.
            strSQL = "update brukersporringer set sql_tekst = 'select sum(case when ned_enh = ''D'' then 24*" + isyDBC.isyNvl("nedetid", "0") + " when ned_enh = ''U'' then 168*" + isyDBC.isyNvl("nedetid", "0") + " when ned_enh = ''M'' then 720*" + isyDBC.isyNvl("nedetid", "0") + " when ned_enh = ''A'' then 8760*" + isyDBC.isyNvl("nedetid", "0") + " else " + isyDBC.isyNvl("nedetid", "0") + " end) nedetid from t24jobb_historikk where status_k in (''U'',''D'') and (valid_objects) and " + isyDBC.isyMonthYearToStringC("pabegynt_dato") + " = " + isyDBC.isyMonthYearToStringNowC() + "' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 312";
            // The total is taken over rows with status U or D that started in the current month.
            // If no row matches, sum returns null rather than 0.
            RunCommand(strSQL);

            // Index 313 is the yearly counterpart of 312. It uses the same hour weights (24, 168,
            // 720, 8760) and compares the start year with the current year.
            strSQL = "update brukersporringer set sql_tekst = 'select sum(case when ned_enh = ''D'' then 24*" + isyDBC.isyNvl("nedetid", "0") + " when ned_enh = ''U'' then 168*" + isyDBC.isyNvl("nedetid", "0") + " when ned_enh = ''M'' then 720*" + isyDBC.isyNvl("nedetid", "0") + " when ned_enh = ''A'' then 8760*" + isyDBC.isyNvl("nedetid", "0") + " else " + isyDBC.isyNvl("nedetid", "0") + " end) nedetid from t24jobb_historikk where status_k in (''U'',''D'') and (valid_objects) and " + isyDBC.isyYearToIntC("pabegynt_dato") + " = " + isyDBC.isyYearToIntNowC() + "' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 313";
            RunCommand(strSQL);

            // Index 314 is the yearly version of 301. It counts job history rows with systemstatus
            // 'L' and a start date in the current year.
            strSQL = "update brukersporringer set sql_tekst = 'select count(*) from t24jobb_historikk where (valid_objects) and systemstatus = ''L'' and " + isyDBC.isyYearToIntC("pabegynt_dato") + " = " + isyDBC.isyYearToIntNowC() + "' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 314";
            RunCommand(strSQL);

            // Index 315 switches to t100jobbplan and its token valid_objects_jp. A row counts when
            // it is not 'L', when forfdato is before today, and when forfdato lies in the current
            // month, so only rows due earlier this month count. The user's job categories then
            // apply as in 310.
            strSQL = "update brukersporringer set sql_tekst = 'select count(*) from t100jobbplan where (valid_objects_jp) and (systemstatus <> ''L'') and (" + isyDBC.isyDateToIntC("forfdato") + " < " + isyDBC.isyDateToIntNowC() + ")  and " + isyDBC.isyMonthYearToStringC("forfdato") + " = " + isyDBC.isyMonthYearToStringNowC() + " and (jobbkat_k in (select jobbkat_k from t122bruk_a where brukerid = user) or ''%'' in (select jobbkat_k from t122bruk_a where brukerid = user))' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 315";
            RunCommand(strSQL);

            // Index 316 is 315 with the month test replaced by a year test. It counts plans that
            // fell due before today within the current year.
            strSQL = "update brukersporringer set sql_tekst = 'select count(*) from t100jobbplan where (valid_objects_jp) and (systemstatus <> ''L'') and (" + isyDBC.isyDateToIntC("forfdato") + " < " + isyDBC.isyDateToIntNowC() + ") and " + isyDBC.isyYearToIntC("forfdato") + " = " + isyDBC.isyYearToIntNowC() + " and (jobbkat_k in (select jobbkat_k from t122bruk_a where brukerid = user) or ''%'' in (select jobbkat_k from t122bruk_a where brukerid = user))' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 316";
            RunCommand(strSQL);

            // Index 317 has no period limit. It counts every job plan that is due before today,
            // not closed, and in one of the user's job categories.
            strSQL = "update brukersporringer set sql_tekst = 'select count(*) from t100jobbplan where (valid_objects_jp) and (systemstatus <> ''L'') and (" + isyDBC.isyDateToIntC("forfdato") + " < " + isyDBC.isyDateToIntNowC() + ") and (jobbkat_k in (select jobbkat_k from t122bruk_a where brukerid = user) or ''%'' in (select jobbkat_k from t122bruk_a where brukerid = user))' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 317";
            RunCommand(strSQL);

            // Index 318 reads verdi_tall straight from jtmaltall for mttype 'SJAUTFORTALL' and
            // does not compute the value itself. The text contains no isyDBC fragment, so it is
            // the same on every database.
            strSQL = "update brukersporringer set sql_tekst = 'select verdi_tall from jtmaltall where mttype = ''SJAUTFORTALL''' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 318";
            RunCommand(strSQL);

            // Index 319 counts deviations (type 'A') dated in the current year. Index 320 is its
            // month version.
            strSQL = "update brukersporringer set sql_tekst = 'select count(*) from t119feil where (valid_objects) and " + isyDBC.isyYearToIntC("dato") + " = " + isyDBC.isyYearToIntNowC() + " and type = ''A''' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 319";
            RunCommand(strSQL);

            // Index 320 compares month-year strings, so only deviations dated in the current
            // calendar month count.
            strSQL = "update brukersporringer set sql_tekst = 'select count(*) from t119feil where (valid_objects) and " + isyDBC.isyMonthYearToStringC("dato") + " = " + isyDBC.isyMonthYearToStringNowC() + " and type = ''A''' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 320";
            RunCommand(strSQL);

            // Index 321 returns a fixed value from dual and queries no application table. No
            // runtime data changes its result.
            strSQL = "update brukersporringer set sql_tekst = 'select 2345 from dual' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 321";
            RunCommand(strSQL);

            // Index 322 is the same kind of fixed select as 321. Only the literal differs.
            strSQL = "update brukersporringer set sql_tekst = 'select 35 from dual' where brukersporringer.brukerid = '%' and kategori = 'KPI' and indeks = 322";
            RunCommand(strSQL);

            // The date arithmetic here is written in raw form (sysdate + 30) rather than through
            // isyDBC. Forfdato before 30 days from now includes everything already overdue.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t100jobbplan where (valid_objects_jp) and status_k not in (''F'',''B'',''U'',''I'',''D'',''H'') and systemstatus = ''P'' and forfdato < sysdate + 30 and (ansvarlig = ''p_username_p'' or ansv_utf = ''p_username_p'' or objectid in (select objectid from t219person_timer where person_k = ''p_usercode_p'')) order by forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 701";
            RunCommand(strSQL);

            // Index 702 applies the same status and systemstatus filters as 701 but has no user
            // filter. Instead it keeps plans whose forfdato week number equals the current week
            // number from isyWeekToIntC.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t100jobbplan where (valid_objects_jp) and status_k not in (''F'',''B'',''U'',''I'',''D'',''H'') and systemstatus = ''P'' and " + isyDBC.isyWeekToIntC("forfdato") + " = " + isyDBC.isyWeekToIntNowC() + " order by forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 702";
            RunCommand(strSQL);

            // Index 703 is 702 with the week test replaced by a day test. It keeps only plans due
            // today.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t100jobbplan where (valid_objects_jp) and status_k not in (''F'',''B'',''U'',''I'',''D'',''H'') and systemstatus = ''P'' and " + isyDBC.isyDateToIntC("forfdato") + " = " + isyDBC.isyDateToIntNowC() + " order by forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 703";
            RunCommand(strSQL);

            // Index 704 drops every date and user condition and lists all open plans that pass the
            // status filter, earliest due first.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t100jobbplan where (valid_objects_jp) and status_k not in (''F'',''B'',''U'',''I'',''D'',''H'') and systemstatus = ''P'' order by forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 704";
            RunCommand(strSQL);

            // Index 705 lists closed job history rows (status U or D, systemstatus 'L') started
            // within the last 30 days, counted from sysdate. The user qualifies in the same three
            // ways as in 308.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where (valid_objects) and status_k in (''U'',''D'') and systemstatus = ''L'' and pabegynt_dato > sysdate - 30 and (ansvarlig = ''p_username_p'' or ansv_utf = ''p_username_p'' or objectid in (select objectid from t219person_timer where person_k = ''p_usercode_p'')) order by pabegynt_dato' where brukersporringer.brukerid = '%' and kategori = 'JH' and indeks = 705";
            RunCommand(strSQL);

            // Every branch of the union must return the same number of columns in the same order.
            // That is why the defect and deviation branches pad with nulls. Adding a column means
            // adding it to all three branches.
            strSQL = "update brukersporringer set sql_tekst = 'select pro_code, probld_code, probldfloor_code, probldflat_code, probldzone_code, probldrom_code, proground_code, proland_code, objectid as objectid, objid as objid, navn as navn, status as systemstatus, status as status, dato as dato, ''DEFECT'' as type, ''F'' as kategori, ''DEFECT'' as variant, null as kategori2, null as js_objectid, null as jobbspes_k, null as status_k, null as bestilling, null as plan_dato, null as forf_dato, null as varighet from t119feil where type = ''F'' and (valid_objects) and (" + isyDBC.isyDateToIntNowC() + " - " + isyDBC.isyDateToIntC("dato") + ") <= 7 union select pro_code, probld_code, probldfloor_code, probldflat_code, probldzone_code, probldrom_code, proground_code, proland_code, objectid as objectid, objid as objid, navn as navn, status as systemstatus, status as status, dato as dato, ''NONCONF'' as type, ''A'' as kategori, ''NONCONF'' as variant, null as kategori2, null as js_objectid, null as jobbspes_k, null as status_k, null as bestilling, null as plan_dato, null as forf_dato, null as varighet from t119feil where type = ''A'' and (valid_objects) and (" + isyDBC.isyDateToIntNowC() + " - " + isyDBC.isyDateToIntC("dato") + ") <= 7 union select pro_code, probld_code, probldfloor_code, probldflat_code, probldzone_code, probldrom_code, proground_code, proland_code, objectid as objectid, objid as objid, navn as navn, systemstatus as systemstatus, status_k as status, pabegynt_dato as dato, ''HISTORY'' as type, ''J'' as kategori, jobbspes_k as variant, status_k as kategori2, js_objectid as js_objectid, jobbspes_k as jobbspes_k, status_k as status_k, bestilling as bestilling, plan_dato as plan_dato, forf_dato as forf_dato, varighet as varighet from t24jobb_historikk where (valid_objects) and (" + isyDBC.isyDateToIntNowC() + " - " + isyDBC.isyDateToIntC("pabegynt_dato") + ") <= 7 and status_k in (''U'',''D'',''I'',''H'') order by dato desc' where brukersporringer.brukerid = '%' and kategori = 'HENDELSE' and indeks = 801";
            RunCommand(strSQL);

            // A row appears for index 802 only for revision '0' analyses performed in the last 7
            // days. The left join keeps an analysis with no highest_risk row and gives it a null
            // risiko. In the C# source the four quotes become two in the stored text, which is an
            // empty string literal for navn.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p, analyse_id as objectid, kategori as type, '''' as navn, ''RCM'' as variant, ''STD'' as kategori2, r.risiko as risiko from t163rcm_analyse a left join highest_risk r on a.analyse_id = r.r_analyse_id where a.revisjon = ''0'' and (" + isyDBC.isyDateToIntNowC() + " - " + isyDBC.isyDateToIntC("utfort_dato") + ") <= 7 order by kategori, utfort_dato' where brukersporringer.brukerid = '%' and kategori = 'ANALYSE' and indeks = 802";
            RunCommand(strSQL);

            // Index 803 takes up to 20 conditions, newest siste_dato first. paramnr > -4 keeps -3
            // and above, and index 847 takes -4 and below. A condition with no siste_dato is left
            // out.
            strSQL = "update brukersporringer set sql_tekst = 'select top(20) p_feltliste_p from (select top(100) percent p_feltliste_p from t160tilstander where (valid_objects_tilst) and paramnr >-4  and siste_dato is not null order by siste_dato desc) as res order by siste_dato desc' where brukersporringer.brukerid = '%' and kategori = 'T' and indeks = 803";
            RunCommand(strSQL);

            // Index 804 lists the rows that 304 counts, using the same two 30-day branches, newest
            // start date first.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where (valid_objects) and  (((status_k in (''U'',''D'')) and ((" + isyDBC.isyDateToIntNowC() + " - " + isyDBC.isyDateToIntC("pabegynt_dato") + ") <= 30) and (rapp_id = ''p_userid_p'')) or ((status_k in (''H'')) and ((" + isyDBC.isyDateToIntNowC() + " - " + isyDBC.isyDateToIntC("statusdato") + ") <= 30) and (status_id = ''p_userid_p''))) order by pabegynt_dato desc' where brukersporringer.brukerid = '%' and kategori = 'HISTORY' and indeks = 804";
            RunCommand(strSQL);

            // Index 805 lists planned rows where the user is ansv_utf, in plan_dato order, with no
            // date limit. It is the list behind count 305.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where (valid_objects) and (systemstatus = ''P'') and (ansv_utf = ''p_username_p'') order by plan_dato' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 805";
            RunCommand(strSQL);

            // Index 806 adds the condition that plan_dato is before today. Rows planned for today
            // or later drop out.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where (valid_objects) and (systemstatus = ''P'') and (" + isyDBC.isyDateToIntC("plan_dato") + " < " + isyDBC.isyDateToIntNowC() + ") and (ansv_utf = ''p_username_p'') order by plan_dato' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 806";
            RunCommand(strSQL);

            // frist_ferdig_dato < sysdate + 1 keeps anything due before the same moment tomorrow,
            // so it covers everything overdue, today, and part of tomorrow. Index 807 has no user
            // filter.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where (valid_objects) and (systemstatus <> ''L'') and frist_ferdig_dato < sysdate + 1 order by plan_dato' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 807";
            RunCommand(strSQL);

            // Index 808 counts type 'F' defects per objid over all time and keeps the ten objects
            // with the highest counts. Indexes 878 and 879 are the same query restricted to 360
            // and 1080 days.
            strSQL = "update brukersporringer set sql_tekst = 'select top(10) antall, objid from (select top(100) percent count(*) antall, objid from t119feil where (type = ''F'') and (valid_objects) group by objid order by 1 desc) as res ' where brukersporringer.brukerid = '%' and kategori = 'F' and indeks = 808";
            RunCommand(strSQL);

            // Each dsp_ column is a scalar subquery and must return at most one row per job plan.
            // dsp_week joins year and week as text with a hyphen between them.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.systemstatus <> ''L'' and datediff(day,FORFDATO,GETDATE()) = 0' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 809";
            // Index 809 selects plans due today with datediff(day, FORFDATO, GETDATE()) = 0,
            // written directly rather than through isyDBC. Index 88888887 reaches the same date
            // test through isyDateToIntC.
            RunCommand(strSQL);

            // Index 810 reuses the 809 column list but selects plans whose frist_ferdig_dato is
            // before sysdate + 1, then sorts them by forfdato.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.systemstatus <> ''L'' and jp.frist_ferdig_dato < sysdate +1 order by jp.forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 810";
            RunCommand(strSQL);

            // The inner join to highest_rev keeps only analyses that have a row in that view.
            // siste_revisjon is taken from max_revisjon. Index 811 returns up to 20 RCM analyses
            // with the latest utfort_dato.
            strSQL = "update brukersporringer set sql_tekst = 'select top(20) p_feltliste_p, siste_revisjon from (select top(100) percent p_feltliste_p, rev.max_revisjon as siste_revisjon from t163rcm_analyse a inner join highest_rev rev on (a.analyse_id = rev.org_analyse_id) where a.kategori = ''RCM'' order by a.utfort_dato desc) as res ' where brukersporringer.brukerid = '%' and kategori = 'RCM' and indeks = 811";
            RunCommand(strSQL);

            // Index 812 keeps an RCM analysis when any of its t166rcm_risiko rows has risiko above
            // the literal '3'. The risiko it shows comes from highest_risk, which may differ from
            // the row that matched.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p, r.risiko, rev.max_revisjon as siste_revisjon from t163rcm_analyse a inner join highest_rev rev on (rev.org_analyse_id = a.analyse_id) left outer join highest_risk r on (a.analyse_id = r.r_analyse_id) where kategori = ''RCM'' and analyse_id in (select analyse_id from t166rcm_risiko where risiko > ''3'')' where brukersporringer.brukerid = '%' and kategori = 'RCM' and indeks = 812";
            RunCommand(strSQL);

            // Index 813 lists RCM analyses that have a measure type other than 'PKV' and no row in
            // t168rcm_jobb, that is, no linked job. An analysis with a null vedltype is excluded.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p, r.risiko, rev.max_revisjon as siste_revisjon from t163rcm_analyse a inner join highest_rev rev on (rev.org_analyse_id = a.analyse_id) left outer join highest_risk r on (a.analyse_id = r.r_analyse_id) where kategori = ''RCM'' and vedltype is not null and vedltype <> ''PKV'' and analyse_id not in (select analyse_id from t168rcm_jobb)' where brukersporringer.brukerid = '%' and kategori = 'RCM' and indeks = 813";
            RunCommand(strSQL);

            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.systemstatus <> ''L'' and jp.forfdato < sysdate + 30 and (jp.ansvarlig = ''p_username_p'' or jp.ansv_utforelse = ''p_username_p'' or jp.ansv_utf = ''p_username_p'' or jp.objectid in (select objectid from t219person_timer where person_k = ''p_usercode_p'')) order by jp.forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 814";
            // The user test in 814 also accepts jp.ansv_utforelse, which the other user filters
            // here do not check. Plans due before sysdate + 30 qualify, so overdue ones are
            // included.
            RunCommand(strSQL);

            // Index 815 lists deviations (type 'A') dated within the last 7 days, newest first.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t119feil where (" + isyDBC.isyDateToIntNowC() + " - " + isyDBC.isyDateToIntC("dato") + ") <= 7 and (type = ''A'') and (valid_objects) order by dato desc' where brukersporringer.brukerid = '%' and kategori = 'A' and indeks = 815";
            RunCommand(strSQL);

            // Index 816 lists every request of kategori 'ANMODN' with status 'A', ordered by
            // reference. It has no user filter.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t09bestilling where status = ''A'' and kategori = ''ANMODN'' order by bestref_k' where brukersporringer.brukerid = '%' and kategori = 'ANMODN' and indeks = 816";
            RunCommand(strSQL);

            // Index 817 lists deviations closed (status 'L') whose statusdato is within the last
            // 30 days, newest status first.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t119feil where (" + isyDBC.isyDateToIntNowC() + " - " + isyDBC.isyDateToIntC("statusdato") + ") <= 30 and type = ''A'' and status = ''L'' and (valid_objects) order by statusdato desc' where brukersporringer.brukerid = '%' and kategori = 'A' and indeks = 817";
            RunCommand(strSQL);

            // Index 818 lists the user's own deviations, matched on opprettet_av against
            // p_userid_p, excluding statuses 'L' and 'A'. A row with a null status is also left
            // out, because NOT IN is not true for null.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t119feil where opprettet_av = ''p_userid_p'' and type = ''A'' and status not in (''L'', ''A'') and (valid_objects) order by dato' where brukersporringer.brukerid = '%' and kategori = 'A' and indeks = 818";
            RunCommand(strSQL);

            // Index 819 is 816 with status 'GOD' in place of 'A'.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t09bestilling where status = ''GOD'' and kategori = ''ANMODN'' order by bestref_k' where brukersporringer.brukerid = '%' and kategori = 'ANMODN' and indeks = 819";
            RunCommand(strSQL);

            // Index 820 lists every order the user created in any kategori except 'MANUAL',
            // grouped by kategori and then by reference.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t09bestilling where opprettet_av = ''p_userid_p''  and kategori <> ''MANUAL'' order by kategori, bestref_k' where brukersporringer.brukerid = '%' and kategori = 'ANMODN' and indeks = 820";
            RunCommand(strSQL);

            // Index 821 lists defects dated in the last 30 days, newest first.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t119feil where (" + isyDBC.isyDateToIntNowC() + " - " + isyDBC.isyDateToIntC("dato") + ") <= 30 and (type = ''F'') and (valid_objects) order by dato desc' where brukersporringer.brukerid = '%' and kategori = 'F' and indeks = 821";
            RunCommand(strSQL);

            // Index 822 lists defects closed within the last 30 days. It has no ORDER BY, so the
            // row order is not defined.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t119feil where (" + isyDBC.isyDateToIntNowC() + " - " + isyDBC.isyDateToIntC("statusdato") + ") <= 30 and type = ''F'' and status = ''L'' and (valid_objects)' where brukersporringer.brukerid = '%' and kategori = 'F' and indeks = 822";
            RunCommand(strSQL);

            // Index 823 lists the user's own defects whose status is not 'L'. A null status drops
            // out, because <> is not true for null.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t119feil where opprettet_av = ''p_userid_p'' and type = ''F'' and status <> ''L'' and (valid_objects)' where brukersporringer.brukerid = '%' and kategori = 'F' and indeks = 823";
            RunCommand(strSQL);

            // Index 824 lists every user from t11bruker, with the key renamed Brukernavn. It takes
            // no tokens and no filter.
            strSQL = "update brukersporringer set sql_tekst = 'select brukerid Brukernavn, Navn from t11bruker' where brukersporringer.brukerid = '%' and kategori = 'DL' and indeks = 824";
            RunCommand(strSQL);

            // A condition is listed when the database function dbo.jobt_dbpk_checkcondlimit
            // returns 1 for its latest value against the lower limit ('N') or the upper limit
            // ('O'). The paramnr filter matches 803.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t160tilstander where (dbo.jobt_dbpk_checkcondlimit(siste_verdi, nedre_verdi,''N'') = 1 or dbo.jobt_dbpk_checkcondlimit(siste_verdi, ovre_verdi, ''O'') = 1) and paramnr >-4  and (valid_objects_tilst) order by siste_dato desc' where brukersporringer.brukerid = '%' and kategori = 'T' and indeks = 825";
            RunCommand(strSQL);

            // Index 827 lists orders of kategori 'BESTORDER' with status 'O' or 'F'. Index 828
            // covers status 'B'.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t09bestilling where status in (''O'',''F'') and kategori = ''BESTORDER'' order by bestref_k' where brukersporringer.brukerid = '%' and kategori = 'BESTORDER' and indeks = 827";
            RunCommand(strSQL);

            // Index 828 is 827 narrowed to a single status, 'B', in an IN list of one element.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t09bestilling where status in (''B'') and kategori = ''BESTORDER'' order by bestref_k' where brukersporringer.brukerid = '%' and kategori = 'BESTORDER' and indeks = 828";
            RunCommand(strSQL);

            // Index 832 lists job plans not closed whose status_k is U, I, D or H, without a date
            // or user limit. It is the only JP variant here whose list includes 'I' and 'H' among
            // the selected codes.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.systemstatus <> ''L'' and jp.status_k in (''U'',''I'',''D'',''H'')' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 832";
            RunCommand(strSQL);

            // Index 833 takes job history rows with bestilling 'B' where the user is ansvarlig,
            // newest due date first. It carries no valid_objects token, so the object-validity
            // condition used elsewhere does not apply here.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where (bestilling = ''B'') and (ansvarlig = ''p_username_p'') order by forf_dato desc' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 833";
            RunCommand(strSQL);

            // Index 834 lists the rows that 301 counts: closed jobs started in the current month.
            // The whole condition is wrapped in one extra pair of brackets.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where ((valid_objects) and systemstatus = ''L'' and " + isyDBC.isyMonthYearToStringC("pabegynt_dato") + " = " + isyDBC.isyMonthYearToStringNowC() + ")' where brukersporringer.brukerid = '%' and kategori = 'HISTORY' and indeks = 834";
            RunCommand(strSQL);

            // Index 835 lists the defects that 302 counts, newest first, but applies isyYearToIntC
            // to dato.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t119feil where (valid_objects) and " + isyDBC.isyYearToIntC("dato") + " = " + isyDBC.isyYearToIntNowC() + " and type = ''F'' order by dato desc' where brukersporringer.brukerid = '%' and kategori = 'F' and indeks = 835";
            RunCommand(strSQL);

            // Index 836 lists every overdue planned job (ferdig_dato before today) for all users.
            // Index 837 narrows it to one user.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where (valid_objects) and (systemstatus = ''P'') and (" + isyDBC.isyDateToIntC("ferdig_dato") + " < " + isyDBC.isyDateToIntNowC() + ")' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 836";
            RunCommand(strSQL);

            // Index 837 lists the rows counted by 308, without ordering.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where (valid_objects) and (systemstatus = ''P'') and (" + isyDBC.isyDateToIntC("ferdig_dato") + " < " + isyDBC.isyDateToIntNowC() + ") and (ansvarlig = ''p_username_p'' or ansv_utf = ''p_username_p'' or objectid in (select objectid from t219person_timer where person_k = ''p_usercode_p''))' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 837";
            RunCommand(strSQL);

            // Index 838 has exactly the same filter as 804 but no ORDER BY, under kategori 'J'
            // instead of 'HISTORY'.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where (valid_objects) and  (((status_k in (''U'',''D'')) and ((" + isyDBC.isyDateToIntNowC() + " - " + isyDBC.isyDateToIntC("pabegynt_dato") + ") <= 30) and (rapp_id = ''p_userid_p'')) or ((status_k in (''H'')) and ((" + isyDBC.isyDateToIntNowC() + " - " + isyDBC.isyDateToIntC("statusdato") + ") <= 30) and (status_id = ''p_userid_p'')))' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 838";
            RunCommand(strSQL);

            // Index 839 lists the defects counted by 309, newest first.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t119feil where (valid_objects) and " + isyDBC.isyMonthYearToStringC("dato") + " = " + isyDBC.isyMonthYearToStringNowC() + " and type = ''F'' order by dato desc' where brukersporringer.brukerid = '%' and kategori = 'F' and indeks = 839";
            RunCommand(strSQL);

            // Index 840 lists the rows counted by 310. Here the year test compares strings from
            // isyYearToStringC, whereas 310 compares integers from isyYearToIntC. The closing
            // brackets end the date, year and category tests together.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where (valid_objects) and (systemstatus = ''P'') and (" + isyDBC.isyDateToIntC("ferdig_dato") + " < " + isyDBC.isyDateToIntNowC() + " and " + isyDBC.isyYearToStringC("ferdig_dato") + " = " + isyDBC.isyYearToStringNowC() + " and (jobbkat_k in (select jobbkat_k from t122bruk_a where brukerid = user) or ''%'' in (select jobbkat_k from t122bruk_a where brukerid = user)))' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 840";
            RunCommand(strSQL);

            // Index 841 lists the rows counted by 311, with the same bracket grouping as 840.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where (valid_objects) and (systemstatus = ''P'') and (" + isyDBC.isyDateToIntC("ferdig_dato") + " < " + isyDBC.isyDateToIntNowC() + " and " + isyDBC.isyMonthYearToStringC("ferdig_dato") + " = " + isyDBC.isyMonthYearToStringNowC() + " and (jobbkat_k in (select jobbkat_k from t122bruk_a where brukerid = user) or ''%'' in (select jobbkat_k from t122bruk_a where brukerid = user)))' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 841";
            RunCommand(strSQL);

            // Index 842 is 833 with ansv_utf in place of ansvarlig.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where (bestilling = ''B'') and (ansv_utf = ''p_username_p'') order by forf_dato desc' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 842";
            RunCommand(strSQL);

            // Index 843 lists the U/D rows behind 313 that have downtime in the current year.
            // Because a null nedetid becomes 0, "> 0" drops rows with no downtime recorded.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where status_k in (''U'',''D'') and (valid_objects) and " + isyDBC.isyYearToIntC("pabegynt_dato") + " =  " + isyDBC.isyYearToIntNowC() + " and " + isyDBC.isyNvl("nedetid", "0") + " > 0 order by pabegynt_dato desc' where brukersporringer.brukerid = '%' and kategori = 'HISTORY' and indeks = 843";
            RunCommand(strSQL);

            // Index 844 is the month version of 843.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where status_k in (''U'',''D'') and (valid_objects) and " + isyDBC.isyMonthYearToStringC("pabegynt_dato") + " = " + isyDBC.isyMonthYearToStringNowC() + " and " + isyDBC.isyNvl("nedetid", "0") + " > 0  order by pabegynt_dato desc' where brukersporringer.brukerid = '%' and kategori = 'HISTORY' and indeks = 844";
            RunCommand(strSQL);

            // Index 845 compares the stored column forfdato_n directly with today's day number
            // from isyDateToIntNowC. It therefore relies on forfdato_n holding values on the same
            // scale. Strict "<" leaves out plans due today.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.systemstatus <> ''L'' and forfdato_n < " + isyDBC.isyDateToIntNowC() + "' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 845";
            RunCommand(strSQL);

            // Index 846 uses strict ">" against today, so plans due today appear in neither 845
            // nor 846. Index 855 covers "=" for one user.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.systemstatus <> ''L'' and forfdato_n > " + isyDBC.isyDateToIntNowC() + "' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 846";
            RunCommand(strSQL);

            // paramnr < -3 keeps -4 and below, which for whole numbers is exactly the rows that
            // 803 leaves out. For example -4 lands here and -3 lands in 803. A null paramnr falls
            // into neither.
            strSQL = "update brukersporringer set sql_tekst = 'select top(20) p_feltliste_p from (select top(100) percent p_feltliste_p from t160tilstander where (valid_objects_tilst) and paramnr <-3  and siste_dato is not null order by siste_dato desc) as res ' where brukersporringer.brukerid = '%' and kategori = 'MALEPKT' and indeks = 847";
            RunCommand(strSQL);

            // Two sources are merged. Manual resource rows (restype 'R', objectid 0) are tagged
            // 'MAN' and resdelbruk_brukt rows are tagged 'AO'. Both branches rename columns to the
            // same names in the same order. UNION drops identical rows, and the opphav tag keeps
            // rows from different sources apart.
            strSQL = "update brukersporringer set sql_tekst = 'select ''MAN'' opphav, kode resdel_k, dato dato, antall antall, lager reslager_k, reg_av reg_av, reg_dato reg_dato, pris pris, basval_pris basval_pris, valuta_k valuta_k from t135ressurser where restype = ''R'' and objectid = 0 union select ''AO'' opphav,resdel_k resdel_k,  dato dato, antall antall, reslager_k reslager_k, reg_av reg_av, reg_dato reg_dato, pris pris, basval_pris basval_pris, valuta_k valuta_k from resdelbruk_brukt' where brukersporringer.brukerid = '%' and kategori = 'RESCONSUM' and indeks = 848";
            RunCommand(strSQL);

            // Index 849 filters each branch of the union separately by the current month. A filter
            // added to only one branch would let the other source through unfiltered.
            strSQL = "update brukersporringer set sql_tekst = 'select ''MAN'' opphav, kode resdel_k, dato dato, antall antall, lager reslager_k, reg_av reg_av, reg_dato reg_dato, pris pris, basval_pris basval_pris, valuta_k valuta_k from t135ressurser where restype = ''R'' and objectid = 0 and " + isyDBC.isyMonthYearToStringC("dato") + " = " + isyDBC.isyMonthYearToStringNowC() + " union select ''AO'' opphav,resdel_k resdel_k,  dato dato, antall antall, reslager_k reslager_k, reg_av reg_av, reg_dato reg_dato, pris pris, basval_pris basval_pris, valuta_k valuta_k from resdelbruk_brukt where " + isyDBC.isyMonthYearToStringC("dato") + " = " + isyDBC.isyMonthYearToStringNowC() + "' where brukersporringer.brukerid = '%' and kategori = 'RESCONSUM' and indeks = 849";
            RunCommand(strSQL);

            // The final "order by dato desc" applies to the whole union in index 850, not to the
            // second branch alone.
            strSQL = "update brukersporringer set sql_tekst = 'select ''MAN'' opphav, kode resdel_k, dato dato, antall antall, lager reslager_k, reg_av reg_av, reg_dato reg_dato, pris pris, basval_pris basval_pris, valuta_k valuta_k from t135ressurser where restype = ''R'' and objectid = 0 and " + isyDBC.isyYearToIntC("dato") + " = " + isyDBC.isyYearToIntNowC() + " union select ''AO'' opphav,resdel_k resdel_k,  dato dato, antall antall, reslager_k reslager_k, reg_av reg_av, reg_dato reg_dato, pris pris, basval_pris basval_pris, valuta_k valuta_k from resdelbruk_brukt where " + isyDBC.isyYearToIntC("dato") + " = " + isyDBC.isyYearToIntNowC() + " order by dato desc' where brukersporringer.brukerid = '%' and kategori = 'RESCONSUM' and indeks = 850";
            RunCommand(strSQL);

            // The window keeps planned use from today up to 30 days ahead, both ends inclusive.
            strSQL = "update brukersporringer set sql_tekst = 'select objectid, kategori, dato, antall, resdel_k, reslager_k from resdelbruk_planlagt where (" + isyDBC.isyDateToIntC("dato") + " >= " + isyDBC.isyDateToIntNowC() + ") and ((" + isyDBC.isyDateToIntC("dato") + " - (" + isyDBC.isyDateToIntNowC() + ") <= 30)) order by dato' where brukersporringer.brukerid = '%' and kategori = 'RESPLANNED' and indeks = 851";
            // Rows are read from resdelbruk_planlagt with no user or object-validity token, so the
            // list covers all planned use.
            RunCommand(strSQL);

            // Index 852 lists the requirement reports the user created, by reference.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t09behovsmelding where opprettet_av = ''p_userid_p'' order by behovsmelding_ref' where brukersporringer.brukerid = '%' and kategori = 'BEHOV' and indeks = 852";
            RunCommand(strSQL);

            // Index 853 lists reports that are decided, meaning approved or rejected ('J' in
            // either flag).
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t09behovsmelding where godkjent = ''J'' or avvist = ''J'' order by behovsmelding_ref' where brukersporringer.brukerid = '%' and kategori = 'BEHOV' and indeks = 853";
            RunCommand(strSQL);

            // Index 854 is the exact complement of 853. Each flag must be null or something other
            // than 'J', so the null checks keep reports where neither flag has been set.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t09behovsmelding where (godkjent is null or godkjent <> ''J'') and (avvist is null or avvist <> ''J'') order by behovsmelding_ref' where brukersporringer.brukerid = '%' and kategori = 'BEHOV' and indeks = 854";
            RunCommand(strSQL);

            // Index 855 lists planned plans (systemstatus 'P') due today by forfdato_n where the
            // user is ansv_utf. It fills the "=" case left open by 845 and 846.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.systemstatus = ''P'' and forfdato_n = " + isyDBC.isyDateToIntNowC() + " and jp.ansv_utf = ''p_username_p''' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 855";
            RunCommand(strSQL);

            // A plan qualifies for index 856 only if some job history row with the same objectid
            // has bestilling 'B'. The user and 30-day tests follow the pattern of 814 but without
            // ansv_utforelse.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.objectid in (select objectid from t24jobb_historikk where  bestilling = ''B'') and jp.systemstatus <> ''L'' and jp.forfdato < sysdate + 30 and (jp.ansvarlig = ''p_username_p'' or jp.ansv_utf = ''p_username_p'' or jp.objectid in (select objectid from t219person_timer where person_k = ''p_usercode_p''))' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 856";
            RunCommand(strSQL);

            // Index 857 lists receipts with no responsible person assigned and a status other than
            // 'A' or 'L'. A null status drops out because of NOT IN. Index 891 stores the same
            // text under its own index.
            strSQL = "update brukersporringer set sql_tekst = 'select * from t142mottak where status not in (''A'',''L'') and ansvar_k is null order by dato' where brukersporringer.brukerid = '%' and kategori = 'MOTTAK' and indeks = 857";
            RunCommand(strSQL);

            // Index 858 lists the rows counted by 314: closed jobs started in the current year.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where (valid_objects) and systemstatus = ''L'' and " + isyDBC.isyYearToIntC("pabegynt_dato") + " = " + isyDBC.isyYearToIntNowC() + "' where brukersporringer.brukerid = '%' and kategori = 'HISTORY' and indeks = 858";
            RunCommand(strSQL);

            // Index 859 lists plans with status_k 'J' that involve the user. It has no
            // systemstatus filter, so closed plans are included.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.status_k = ''J'' and (jp.ansvarlig = ''p_username_p'' or jp.ansv_utf = ''p_username_p'' or jp.objectid in (select objectid from t219person_timer where person_k = ''p_usercode_p'')) order by jp.forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 859";
            RunCommand(strSQL);

            // Index 860 is 859 without the user test.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.status_k = ''J'' order by jp.forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 860";
            RunCommand(strSQL);

            // A request qualifies for index 861 if the user is its cost owner or has at least one
            // t10bestillings_linje row on it. The correlated subquery ties each line to the outer
            // order through bestref_k.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t09bestilling b where b.kategori <> ''MANUAL''  and (b.kost_ansvarlig = ''p_usercode_p'' or ''p_usercode_p'' in (select bl.person_k from t10bestillings_linje bl where bl.person_k=''p_usercode_p'' and bl.bestref_k=b.bestref_k))' where brukersporringer.brukerid = '%' and kategori = 'ANMODN' and indeks = 861";
            RunCommand(strSQL);

            // Index 862 is 818 without the creator test. It lists every deviation not closed or in
            // status 'A'.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t119feil where type = ''A'' and status not in (''L'', ''A'') and (valid_objects) order by dato' where brukersporringer.brukerid = '%' and kategori = 'A' and indeks = 862";
            RunCommand(strSQL);

            // Index 863 is 823 without the creator test.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t119feil where type = ''F'' and status <> ''L'' and (valid_objects)' where brukersporringer.brukerid = '%' and kategori = 'F' and indeks = 863";
            RunCommand(strSQL);

            // Index 864 lists the plans counted by 315, with the full column set. The date, month
            // and category tests sit inside one pair of brackets.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and (jp.systemstatus <> ''L'') and (" + isyDBC.isyDateToIntC("jp.forfdato") + " < " + isyDBC.isyDateToIntNowC() + " and " + isyDBC.isyMonthYearToStringC("jp.forfdato") + " = " + isyDBC.isyMonthYearToStringNowC() + " and (jp.jobbkat_k in (select jobbkat_k from t122bruk_a where brukerid = user) or ''%'' in (select jobbkat_k from t122bruk_a where brukerid = user)))' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 864";
            RunCommand(strSQL);

            // Index 865 is the year version of 864. It compares year strings through
            // isyYearToStringC where 316 uses integers. systemstatus is not prefixed with jp here,
            // though only t100jobbplan is in the FROM clause.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and (systemstatus <> ''L'') and (" + isyDBC.isyDateToIntC("jp.forfdato") + " < " + isyDBC.isyDateToIntNowC() + " and " + isyDBC.isyYearToStringC("jp.forfdato") + " = " + isyDBC.isyYearToStringNowC() + " and (jp.jobbkat_k in (select jobbkat_k from t122bruk_a where brukerid = user) or ''%'' in (select jobbkat_k from t122bruk_a where brukerid = user)))' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 865";
            RunCommand(strSQL);

            // The three tables are joined with commas and WHERE conditions. Only forms that have a
            // value row with indeks 1 appear, and that value is shown as adresse. Several value
            // rows with indeks 1 for one form would repeat the form.
            strSQL = "update brukersporringer set sql_tekst = 'select k.ledetekst_lang ledetekst_lang, d.verdi adresse, s.kvittert_av kvittert_av, s.kvittert_dato kvittert_dato, s.skjemaid skjemaid, s.kategori kategori from t264kvittskjema s, t265kvittskjemaer k, t262kvittskjema_verdi d where s.kategori = k.kategori and d.indeks = 1 and d.skjemaid = s.skjemaid' where brukersporringer.brukerid = '%' and kategori = 'KVSKJ' and indeks = 866";
            RunCommand(strSQL);


            // Index 867 lists every plan not closed that has a bestilling 'B' history row. It is
            // 856 without the user and date tests.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.objectid in (select objectid from t24jobb_historikk where  bestilling = ''B'') and jp.systemstatus <> ''L''' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 867";
            RunCommand(strSQL);

            // Index 868 lists plans involving the user whose systemstatus is neither 'B' nor 'L',
            // with no date limit.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.systemstatus not in(''B'', ''L'') and (jp.ansvarlig = ''p_username_p'' or jp.ansv_utf = ''p_username_p'' or jp.objectid in (select objectid from t219person_timer where person_k = ''p_usercode_p'')) order by jp.forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 868";
            RunCommand(strSQL);

            // Index 869 matches the department token p_userdep_p against either the job category
            // or the executing department.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.systemstatus not in(''B'', ''L'') and (jp.jobbkat_k = ''p_userdep_p'' or jp.utf_avd = ''p_userdep_p'') order by jp.forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 869";
            RunCommand(strSQL);

            // "order by 6" sorts by column position, which here is dato. Inserting a column before
            // it changes the sort key.
            strSQL = "update brukersporringer set sql_tekst = 'select objectid as objectid, objid as objid, navn as navn, status as systemstatus, status as status, dato as dato, ''DEFECT'' as type, ''F'' as kategori, ''DEFECT'' as variant,null as kategori2, null as js_objectid, null as jobbspes_k, null as status_k, null as bestilling, null as plan_dato, null as forf_dato, null as varighet from t119feil where type = ''F'' and status <> ''L'' and avd = ''p_userdep_p'' and (valid_objects) union select objectid as objectid, objid as objid, navn as navn, systemstatus as systemstatus, status_k as status, pabegynt_dato as dato, ''WORKORDER'' as type, ''J'' as kategori, jobbspes_k as variant, status_k as kategori2, js_objectid as js_objectid, jobbspes_k as jobbspes_k, status_k as status_k, bestilling as bestilling, plan_dato as plan_dato, forf_dato as forf_dato, varighet as varighet from t24jobb_historikk where (valid_objects) and (jobbkat_k = ''p_userdep_p'' or utf_avd = ''p_userdep_p'') and jobbspes_k in (''**'',''§*'') and systemstatus <> ''L'' order by 6 desc' where brukersporringer.brukerid = '%' and kategori = 'HENDELSE' and indeks = 870";
            // The first branch keeps open defects of the user's department (avd). The second keeps
            // job history rows whose category or executing department matches and whose jobbspes_k
            // is one of the two literal codes.
            RunCommand(strSQL);

            // Index 871 is 862 narrowed to deviations where the user is ansvarlig.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t119feil where type = ''A'' and status not in (''L'', ''A'') and ansvarlig = ''p_username_p'' and (valid_objects) order by dato' where brukersporringer.brukerid = '%' and kategori = 'A' and indeks = 871";
            RunCommand(strSQL);

            // Index 872 lists deviations whose status is 'A', the status that 862 leaves out.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t119feil where type = ''A'' and status in (''A'') and (valid_objects) order by dato' where brukersporringer.brukerid = '%' and kategori = 'A' and indeks = 872";
            RunCommand(strSQL);

            // Index 873 groups plans whose sist_utf_spes and sist_utf_job differ and counts the
            // plans in each combination. A row where either value is null is not counted, because
            // <> is not true for null.
            strSQL = "update brukersporringer set sql_tekst = 'select k1, k2, k3, k4, k5, k6, k7, k8, jobbspes_k, overskrift, sist_utf_spes, sist_utf_job, count(*) ant_i_jobbplan from t100jobbplan where sist_utf_spes <> sist_utf_job group by k1, k2, k3, k4, k5, k6, k7, k8, jobbspes_k, overskrift, sist_utf_spes, sist_utf_job' where brukersporringer.brukerid = '%' and kategori = 'SJEKKJP' and indeks = 873";
            RunCommand(strSQL);

            // Index 874 applies the same check as 873 to neste_dato_spes against neste_dato_job.
            strSQL = "update brukersporringer set sql_tekst = 'select k1, k2, k3, k4, k5, k6, k7, k8, jobbspes_k, overskrift, neste_dato_spes, neste_dato_job, count(*) ant_i_jobbplan from t100jobbplan where neste_dato_spes <> neste_dato_job group by k1, k2, k3, k4, k5, k6, k7, k8, jobbspes_k, overskrift, neste_dato_spes, neste_dato_job' where brukersporringer.brukerid = '%' and kategori = 'SJEKKJP' and indeks = 874";
            RunCommand(strSQL);

            // Index 875 is 864 without the month limit. It lists every plan overdue before today
            // in the user's job categories.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and (jp.systemstatus <> ''L'') and (" + isyDBC.isyDateToIntC("jp.forfdato") + " < " + isyDBC.isyDateToIntNowC() + " and (jp.jobbkat_k in (select jobbkat_k from t122bruk_a where brukerid = user) or ''%'' in (select jobbkat_k from t122bruk_a where brukerid = user)))' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 875";
            RunCommand(strSQL);

            // Index 876 is 842 with closed rows (systemstatus 'L') left out.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where (bestilling = ''B'') and systemstatus <> ''L'' and (ansv_utf = ''p_username_p'') order by forf_dato desc' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 876";
            RunCommand(strSQL);

            // Index 877 is 833 with closed rows left out.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where (bestilling = ''B'') and systemstatus <> ''L'' and (ansvarlig = ''p_username_p'') order by forf_dato desc' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 877";
            RunCommand(strSQL);

            // 360 and 1080 days are used as one and three approximate years.
            strSQL = "update brukersporringer set sql_tekst = 'select top(10) antall, objid from (select top(100) percent count(*) antall, objid from t119feil where (" + isyDBC.isyDateToIntNowC() + " - " + isyDBC.isyDateToIntC("dato") + ") <= 360 and (type = ''F'') and (valid_objects) group by objid order by 1 desc) as res ' where brukersporringer.brukerid = '%' and kategori = 'F' and indeks = 878";
            // As in 808, the ten objects with the most defects are returned, here counting only
            // defects dated within 360 days of today.
            RunCommand(strSQL);

            // Index 879 is 878 with a window of 1080 days.
            strSQL = "update brukersporringer set sql_tekst = 'select top(10) antall, objid from (select top(100) percent count(*) antall, objid from t119feil where (" + isyDBC.isyDateToIntNowC() + " - " + isyDBC.isyDateToIntC("dato") + ") <= 1080 and (type = ''F'') and (valid_objects) group by objid order by 1 desc) as res ' where brukersporringer.brukerid = '%' and kategori = 'F' and indeks = 879";
            RunCommand(strSQL);

            // Index 880 lists forms where the user is ansvarlig, joined to t265kvittskjemaer for
            // the label text. Unlike 866 it has no value row, so forms without values are not
            // lost.
            strSQL = "update brukersporringer set sql_tekst = 'select k.ledetekst_lang ledetekst_lang, s.kvittert_av kvittert_av, s.kvittert_dato kvittert_dato, s.skjemaid skjemaid, s.kategori kategori, s.objectid from t264kvittskjema s, t265kvittskjemaer k where s.kategori = k.kategori and s.ansvarlig = ''p_username_p''' where brukersporringer.brukerid = '%' and kategori = 'KVSKJANSV' and indeks = 880";
            RunCommand(strSQL);

            // NOT IN excludes twelve status codes, so only plans with any other non-null status_k
            // and systemstatus 'P' remain. A plan with a null status_k is left out.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.status_k not in (''F'',''B'', ''C'', ''E'',''G'',''U'',''I'',''D'',''H'',''P'',''S'', ''J'') and jp.systemstatus = ''P'' order by jp.forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 881";
            RunCommand(strSQL);

            // p_aar_p and p_periode_p sit outside quotes, so whatever replaces them goes into the
            // query as is. Only order lines with no rel_bestref_k that belong to the user count.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t09bestilling where kategori = ''ANMODN'' and  bestref_k in (select bestref_k from t10bestillings_linje where rel_bestref_k is null and person_k = ''p_usercode_p'' and oko_aar = p_aar_p and oko_periode = p_periode_p)' where brukersporringer.brukerid = '%' and kategori = 'ANMODN' and indeks = 882";
            RunCommand(strSQL);

            // Index 883 selects fysiskdok in the inner query, but the outer list does not carry it
            // on. Its column set is narrower than 104's, and it has no outer ORDER BY.
            strSQL = "update brukersporringer set sql_tekst = 'select top(20) objectid, dok_ref, rev, revisjon, dok_tittel, dok_dato, dok_filnavn, metatype, image_id, deling, reg_id, reg_dato, reg_som, meta3, external_url  from (select top(100) percent objectid, dok_ref, rev, revisjon, dok_tittel, dok_dato, dok_filnavn, metatype, image_id, deling, reg_id, reg_dato, reg_som, meta3, fysiskdok, external_url from t110dok_dokument  where reg_som = ''Dokument''  and (" + isyDBC.isyNvl("deling", "''S''") + " = ''S'' or upper(" + isyDBC.isyNvl("reg_id", "''NULL''") + ") = upper(user)) and reg_dato is not null and valid_dokpriv order by reg_dato desc)  as res' where brukersporringer.brukerid = '%' and kategori = 'DQ' and indeks = 883";
            RunCommand(strSQL);

            // Index 884 takes up to 20 equipment rows of kategori 'R' above level 2, newest
            // opprettet_dato first in the inner query.
            strSQL = "update brukersporringer set sql_tekst = 'select top(20) p_feltliste_p from (select top(100) percent p_feltliste_p from utstyr where kategori =''R'' and nivaa > 2 order by opprettet_dato desc) as res ' where brukersporringer.brukerid = '%' and kategori = 'UTSTYR' and indeks = 884";
            RunCommand(strSQL);

            // Index 885 is 884 for kategori 'EIENDOM', with no level limit.
            strSQL = "update brukersporringer set sql_tekst = 'select top(20) p_feltliste_p from (select top(100) percent p_feltliste_p from utstyr where kategori =''EIENDOM'' order by opprettet_dato desc) as res ' where brukersporringer.brukerid = '%' and kategori = 'UTSTYR' and indeks = 885";
            RunCommand(strSQL);


            // Index 886 lists every plan not closed that involves the user, through ansvarlig,
            // ansv_utf or registered hours, with no date limit.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.systemstatus <> ''L'' and (jp.ansvarlig = ''p_username_p'' or jp.ansv_utf = ''p_username_p'' or jp.objectid in (select objectid from t219person_timer where person_k = ''p_usercode_p'')) order by jp.forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 886";
            RunCommand(strSQL);


            // Index 887 is 883 with the column list widened to dok_kategori, prosj_ref, endret_av,
            // endret_dato and meta1, meta2, meta4. The inner and outer lists must stay identical.
            strSQL = "update brukersporringer set sql_tekst = 'select top(20) objectid, dok_ref, rev, revisjon, dok_tittel, dok_dato, dok_filnavn, metatype, image_id, deling, reg_id, reg_dato, reg_som, meta3, dok_kategori, prosj_ref, endret_av, endret_dato, meta1, meta2,meta4, external_url  from (select top(100) percent objectid, dok_ref, rev, revisjon, dok_tittel, dok_dato, dok_filnavn, metatype, image_id, deling, reg_id, reg_dato, reg_som, meta3, dok_kategori, prosj_ref, endret_av, endret_dato, meta1, meta2,meta4, external_url  from t110dok_dokument  where reg_som = ''Dokument''  and (" + isyDBC.isyNvl("deling", "''S''") + " = ''S'' or upper(" + isyDBC.isyNvl("reg_id", "''NULL''") + ") = upper(user)) and reg_dato is not null and valid_dokpriv order by reg_dato desc)  as res' where brukersporringer.brukerid = '%' and kategori = 'DQ' and indeks = 887";
            RunCommand(strSQL);

            // Index 888 takes incoming documents (retning 'I') where the user is gt_pers_k or
            // sbh_person_k or holds a copy in t150dok_kopi. reg_dato must lie strictly between
            // sysdate - 8 and sysdate + 1, a window of just under nine days around today.
            strSQL = "update brukersporringer set sql_tekst = 'select objectid, dok_ref, rev, revisjon, dok_tittel, dok_dato, dok_filnavn, metatype, image_id, deling, reg_id, reg_dato, reg_som, meta3, fysiskdok, external_url from t110dok_dokument  where reg_som = ''Dokument'' and retning = ''I''  and (gt_pers_k = ''p_usercode_p'' or sbh_person_k = ''p_usercode_p'' or objectid in (select objectid from t150dok_kopi where person_k = ''p_usercode_p'')) and (" + isyDBC.isyNvl("deling", "''S''") + " = ''S'' or upper(" + isyDBC.isyNvl("reg_id", "''NULL''") + ") = upper(user)) and reg_dato < sysdate +  1 and reg_dato > sysdate - 8 and valid_dokpriv order by reg_dato desc' where brukersporringer.brukerid = '%' and kategori = 'DQ' and indeks = 888";
            RunCommand(strSQL);

            // Index 889 is 888 for outgoing documents (retning 'U').
            strSQL = "update brukersporringer set sql_tekst = 'select objectid, dok_ref, rev, revisjon, dok_tittel, dok_dato, dok_filnavn, metatype, image_id, deling, reg_id, reg_dato, reg_som, meta3, fysiskdok, external_url from t110dok_dokument  where reg_som = ''Dokument'' and retning = ''U''  and (gt_pers_k = ''p_usercode_p'' or sbh_person_k = ''p_usercode_p'' or objectid in (select objectid from t150dok_kopi where person_k = ''p_usercode_p'')) and (" + isyDBC.isyNvl("deling", "''S''") + " = ''S'' or upper(" + isyDBC.isyNvl("reg_id", "''NULL''") + ") = upper(user)) and reg_dato < sysdate +  1 and reg_dato > sysdate - 8 and valid_dokpriv order by reg_dato desc' where brukersporringer.brukerid = '%' and kategori = 'DQ' and indeks = 889";
            RunCommand(strSQL);

            // Index 890 lists all deviations the user created, in any status.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t119feil where opprettet_av = ''p_userid_p'' and type = ''A'' and (valid_objects) order by dato' where brukersporringer.brukerid = '%' and kategori = 'A' and indeks = 890";
            RunCommand(strSQL);

            // Index 891 writes exactly the text of 857, so a change to one does not reach the
            // other.
            strSQL = "update brukersporringer set sql_tekst = 'select * from t142mottak where status not in (''A'',''L'') and ansvar_k is null order by dato' where brukersporringer.brukerid = '%' and kategori = 'MOTTAK' and indeks = 891";
            RunCommand(strSQL);

            // Index 892 lists the deviations counted by 319, newest first.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t119feil where (valid_objects) and " + isyDBC.isyYearToIntC("dato") + " = " + isyDBC.isyYearToIntNowC() + " and type = ''A'' order by dato desc' where brukersporringer.brukerid = '%' and kategori = 'A' and indeks = 892";
            RunCommand(strSQL);

            // Index 893 lists the deviations counted by 320, newest first.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t119feil where (valid_objects) and " + isyDBC.isyMonthYearToStringC("dato") + " = " + isyDBC.isyMonthYearToStringNowC() + " and type = ''A'' order by dato desc' where brukersporringer.brukerid = '%' and kategori = 'A' and indeks = 893";
            RunCommand(strSQL);

            // Index 894 lists projects with status 'A' or 'R' where the user is prosj_leder.
            strSQL = "update brukersporringer set sql_tekst = 'select * from t112dok_prosjekt where prosj_leder=''p_usercode_p'' and status in (''A'',''R'')' where brukersporringer.brukerid = '%' and kategori = 'PROJECT' and indeks = 894";
            RunCommand(strSQL);

            // Index 895 is 894 matched on prosj_ansv instead of prosj_leder.
            strSQL = "update brukersporringer set sql_tekst = 'select * from t112dok_prosjekt where prosj_ansv=''p_usercode_p'' and status in (''A'',''R'')' where brukersporringer.brukerid = '%' and kategori = 'PROJECT' and indeks = 895";
            RunCommand(strSQL);

            // Index 896 lists receipts assigned to the user. It is the counterpart of 857, which
            // lists unassigned ones.
            strSQL = "update brukersporringer set sql_tekst = 'select * from t142mottak where status not in (''A'',''L'') and ansvar_k = ''p_usercode_p'' order by dato' where brukersporringer.brukerid = '%' and kategori = 'MOTTAK' and indeks = 896";
            RunCommand(strSQL);

            // The user token in 897 is written as {username} in braces, unlike the p_..._p tokens
            // elsewhere. Keep it in exactly this form.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.ansv_utf = ''{username}'' and jp.status_k in (''J'') and jp.systemstatus = ''P'' order by jp.forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 897";
            RunCommand(strSQL);

            // Index 898 is 832 restricted to status_k 'U' or 'D'.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.systemstatus <> ''L'' and jp.status_k in (''U'',''D'')' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 898";
            RunCommand(strSQL);

            // Index 899 lists plans with status_k 'R' or 'A' and systemstatus 'O'.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.status_k in (''R'',''A'') and jp.systemstatus = ''O'' order by jp.forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 899";
            RunCommand(strSQL);

            // Index 900 lists plans with status_k B, C, S or I, with no systemstatus filter, so
            // closed plans are included.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.status_k in (''B'',''C'', ''S'', ''I'') order by jp.forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 900";
            RunCommand(strSQL);

            // Index 901 is the undated version of 802. It returns up to 20 revision-0 analyses,
            // newest utfort_dato first, and keeps analyses without a risk row.
            strSQL = "update brukersporringer set sql_tekst = 'select top(20) p_feltliste_p from (select top(100)percent p_feltliste_p, analyse_id as objectid, kategori as type, '''' as navn, ''RCM'' as variant, ''STD'' as kategori2, r.risiko as risiko from t163rcm_analyse a left outer join highest_risk r on (a.analyse_id = r.r_analyse_id) where a.revisjon = ''0'' order by utfort_dato desc) as res ' where brukersporringer.brukerid = '%' and kategori = 'ANALYSE' and indeks = 901";
            RunCommand(strSQL);

            // Index 902 lists history rows with bestilling 'B', status_k 'C' and systemstatus 'O'
            // where the user is ansvarlig, earliest due first.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t24jobb_historikk where (bestilling = ''B'') and (ansvarlig = ''p_username_p'') and (status_k =''C'') and  (systemstatus =  ''O'') order by forf_dato' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 902";
            RunCommand(strSQL);

            // Index 903 has no valid_objects_jp token. It selects plans with status_k 'B' or 'F'
            // due strictly between sysdate - 30 and sysdate + 30.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (jp.status_k  in (''B'', ''F'')) and (jp.forfdato < sysdate + 30) and (jp.forfdato > sysdate-30) order by jp.forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 903";
            RunCommand(strSQL);

            // Index 904 lists history rows with status_k 'S' or 'R' where the user is ansvarlig or
            // ansv_utf.
            strSQL = "update brukersporringer set sql_tekst = 'Select p_feltliste_p from t24jobb_historikk where ((ansvarlig = ''p_username_p'') or (ansv_utf=''p_username_p'')) and status_k  in (''S'',''R'') order by forf_dato' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 904";
            RunCommand(strSQL);

            // Index 905 matches the user against leder_sikk and keeps rows with status_k 'A' and
            // systemstatus 'O'.
            strSQL = "update brukersporringer set sql_tekst = 'Select p_feltliste_p from t24jobb_historikk where (leder_sikk = ''p_username_p'') and (status_k  in (''A'') and (systemstatus in (''O'') )) order by forf_dato' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 905";
            RunCommand(strSQL);

            // Index 906 lists planned rows (systemstatus 'P', status_k 'A') for the user as
            // ansvarlig or ansv_utf.
            strSQL = "update brukersporringer set sql_tekst = 'Select p_feltliste_p from t24jobb_historikk where ((ansvarlig = ''p_username_p'') or (ansv_utf=''p_username_p'')) and (systemstatus  in (''P'')) and (status_k in (''A'')) order by forf_dato' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 906";
            RunCommand(strSQL);

            // Index 907 is 906 without the user test, limited to omstendig_k 'APT' or 'SRP'.
            strSQL = "update brukersporringer set sql_tekst = 'Select p_feltliste_p from t24jobb_historikk where (systemstatus  in (''P'')) and (status_k in (''A'')) and ( omstendig_k in (''APT'',''SRP''))  order by forf_dato' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 907";
            RunCommand(strSQL);

            // Index 908 is 907 with status_k 'J' instead of 'A'.
            strSQL = "update brukersporringer set sql_tekst = 'Select p_feltliste_p from t24jobb_historikk where (systemstatus  in (''P'')) and (status_k in (''J'')) and  ( omstendig_k in (''APT'',''SRP''))   order by forf_dato' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 908";
            RunCommand(strSQL);

            // Index 909 lists planned rows with status_k 'J' for the user, latest due date first.
            strSQL = "update brukersporringer set sql_tekst = 'Select p_feltliste_p from t24jobb_historikk where ((ansvarlig = ''p_username_p'') or (ansv_utf=''p_username_p'')) and (systemstatus  in (''P'')) and (status_k in (''J''))  order by forf_dato desc' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 909";
            RunCommand(strSQL);

            strSQL = "update brukersporringer set sql_tekst = 'Select p_feltliste_p from t24jobb_historikk where ((leder_sikk = ''p_username_p'') or (ansvarlig = ''p_username_p'') or (ansv_utf=''p_username_p'')) and  (systemstatus <> ''L'') and (status_k in (''D'',''I'',''U'')) order by forf_dato' where brukersporringer.brukerid = '%' and kategori = 'J' and indeks = 910";
            RunCommand(strSQL);

            // Index 911 is 903 narrowed to plans where the user is ansvarlig or ansv_utf.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (jp.status_k  in (''B'', ''F'')) and (jp.forfdato < sysdate + 30) and (jp.forfdato > sysdate-30) and ((jp.ansvarlig = ''p_username_p'') or (jp.ansv_utf=''p_username_p'')) order by jp.forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 911";
            RunCommand(strSQL);

            // The three tables are joined with commas: change needs link to a job specification by
            // js_objectid, and the specification links to equipment by objid. A row missing either
            // link is dropped. aos joins jobbspes_k and ovskrift with " - ".
            strSQL = "update brukersporringer set sql_tekst = 'select js_objectid, t275.merknad merknad, t275.STATUS_K status_k, t275.reg_dato reg_dato, t275.reg_av reg_av, t275.endret_dato endret_dato, t275.endret_av endret_av, jobbspes_k || '' - '' || ovskrift as aos, navn from t275aos_endringsbehov t275, utstyr u, t29jobb_spesifikasjon t29 where (ansvarlig_person= ''p_username_p'') and t275.js_objectid=t29.objectid and t29.objid=u.objid order by t275.reg_dato desc, t275.status_k' where brukersporringer.brukerid = '%' and kategori = 'FEEDBACK_JS' and indeks = 912";
            RunCommand(strSQL);

            // Index 913 is 912 filtered on the registering user (reg_av against p_userid_p)
            // instead of ansvarlig_person.
            strSQL = "update brukersporringer set sql_tekst = 'select js_objectid, t275.merknad merknad, t275.STATUS_K status_k, t275.reg_dato reg_dato, t275.reg_av reg_av, t275.endret_dato endret_dato, t275.endret_av endret_av, jobbspes_k || '' - '' || ovskrift as aos, navn from t275aos_endringsbehov t275, utstyr u, t29jobb_spesifikasjon t29 where (reg_av= ''p_userid_p'') and t275.js_objectid=t29.objectid and t29.objid=u.objid order by t275.reg_dato desc, t275.status_k' where brukersporringer.brukerid = '%' and kategori = 'FEEDBACK_JS' and indeks = 913";
            RunCommand(strSQL);

            // Index 915 is 863 narrowed to defects where the user is ansvarlig.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t119feil where type = ''F'' and status not in (''L'') and ansvarlig = ''p_username_p'' and (valid_objects) order by dato' where brukersporringer.brukerid = '%' and kategori = 'F' and indeks = 915";
            RunCommand(strSQL);

            // The department is taken from t146person rows whose person_t equals the user name. A
            // user with several rows there matches all of those departments.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t119feil where type = ''F'' and status not in (''L'') and avd in (select avd from t146person where person_t = ''p_username_p'') and (valid_objects) order by dato' where brukersporringer.brukerid = '%' and kategori = 'F' and indeks = 916";
            RunCommand(strSQL);

            // Index 917 is 912 without any user filter.
            strSQL = "update brukersporringer set sql_tekst = 'select js_objectid, t275.merknad merknad, t275.STATUS_K status_k, t275.reg_dato reg_dato, t275.reg_av reg_av, t275.endret_dato endret_dato, t275.endret_av endret_av, jobbspes_k || '' - '' || ovskrift as aos, navn from t275aos_endringsbehov t275, utstyr u, t29jobb_spesifikasjon t29 where t275.js_objectid=t29.objectid and t29.objid=u.objid order by t275.reg_dato desc, t275.status_k' where brukersporringer.brukerid = '%' and kategori = 'FEEDBACK_JS' and indeks = 917";
            RunCommand(strSQL);

            // Index 918 lists every row of T277UTVIKLINGSSAK by name.
            strSQL = "update brukersporringer set sql_tekst = 'select * from T277UTVIKLINGSSAK order by name' where brukersporringer.brukerid = '%' and kategori = 'DEVCASE' and indeks = 918";
            RunCommand(strSQL);

            // Index 919 takes up to 20 equipment rows of kategori 'R' at exactly level 3, newest
            // first in the inner query.
            strSQL = "update brukersporringer set sql_tekst = 'select top(20) * from (select top(100) percent * from utstyr where kategori = ''R'' and nivaa = 3 order by opprettet_dato desc) as res' where brukersporringer.brukerid = '%' and kategori = 'R' and indeks = 919";
            RunCommand(strSQL);

            // Index 920 returns the 50 most recent rows with kjop_salg 'S' and a dato_salg,
            // ordered directly without a derived table.
            strSQL = "update brukersporringer set sql_tekst = 'select top 50 * from protrans where kjop_salg=''S'' and dato_salg is not null order by dato_salg desc' where brukersporringer.brukerid = '%' and kategori = 'PROTRANSS' and indeks = 920";
            RunCommand(strSQL);

            // Index 921 is 920 for kjop_salg 'K'.
            strSQL = "update brukersporringer set sql_tekst = 'select top 50 * from protrans where kjop_salg=''K'' and dato_salg is not null order by dato_salg desc' where brukersporringer.brukerid = '%' and kategori = 'PROTRANSK' and indeks = 921";
            RunCommand(strSQL);

            // isyNvl wraps the sum, so a restype whose prices are all null shows 0 instead of
            // null. For example two rows with null pris give 0. The alias resars is not referenced
            // anywhere in the query.
            strSQL = "update brukersporringer set sql_tekst = 'select restype, " + isyDBC.isyNvl("sum(pris)", "0") + " sumpris from t135ressurser resars group by restype' where brukersporringer.brukerid = '%' and kategori = 'USRREP' and indeks = 10001";
            RunCommand(strSQL);

            // Index 10002 sums timer per restype, with the same null-to-0 handling as 10001.
            strSQL = "update brukersporringer set sql_tekst = 'select restype, " + isyDBC.isyNvl("sum(timer)", "0") + " Timer from t135ressurser group by restype' where brukersporringer.brukerid = '%' and kategori = 'USRREP' and indeks = 10002";
            RunCommand(strSQL);

            // Index 10004 stores the same text as 10001, so the two must be edited separately to
            // stay aligned.
            strSQL = "update brukersporringer set sql_tekst = 'select restype, " + isyDBC.isyNvl("sum(pris)", "0") + " sumpris from t135ressurser resars group by restype' where brukersporringer.brukerid = '%' and kategori = 'USRREP' and indeks = 10004";
            RunCommand(strSQL);


            // The part number and store are matched with LIKE against their tokens, so wildcard
            // characters in the substituted value widen the match. Parts with status 'T' or no
            // status are kept.
            strSQL = "update brukersporringer set sql_tekst = 'select r.resdel_k, r.navn resdel_navn, l.navn lagernavn, r.pris, rl.nuant, rl.reol, rl.seksjon, rl.hylle, rl.skuff, r.enhet from t45reserve_del r, t90lager l, t45reserve_del_pa_lager rl where rl.resdel_k = r.resdel_k and rl.reslager_k = l.reslager_k and rl.resdel_k like ''p_resdel_p'' and rl.reslager_k like ''p_lager_p'' and (r.status = ''T'' or r.status is null) order by rl.resdel_k, rl.reslager_k' where brukersporringer.brukerid = '%' and kategori = 'USRREP' and indeks = 10006";
            RunCommand(strSQL);


            // The equipment code joins k3, k4 and k5 with dots and appends k6, k7 and k8 only when
            // each is not '.'. For example A, B, C, '.', D, '.' gives A.B.C.D. "order by 1, 4, 3"
            // sorts by that code, then by the unit label, then by the interval. The p_lager_p and
            // p_resdel_p tokens filter k3 and k4 here.
            strSQL = "update brukersporringer set sql_tekst = 'select u.k3 || ''.''|| u.k4 || ''.'' || u.k5 || case when u.k6 = ''.'' then '''' else ''.'' || u.k6 end || case when u.k7 = ''.'' then '''' else ''.'' || u.k7 end || case when u.k8 = ''.'' then '''' else ''.'' || u.k8 end uts_kode, u.navn uts_navn, tilt.interv interv, case when tilt.interv_enh = ''A'' then ''År'' when tilt.interv_enh = ''M'' then ''Måned'' when tilt.interv_enh = ''U'' then ''Uke'' else ''Uspesifisert'' end interv_enh, tilt.kommentar tiltakbeskr, rcm.feileffekt1 konsekvens from utstyr u, t163rcm_analyse rcm, rcm_vedltilt tilt where rcm.objid = u.objid and tilt.analyse_id = rcm.analyse_id and u.k3 like ''p_lager_p'' and u.k4 like ''p_resdel_p'' order by 1, 4,3' where brukersporringer.brukerid = '%' and kategori = 'USRREP' and indeks = 10007";
            RunCommand(strSQL);

            // Index 10008 lists special tools with their store location, filtered with LIKE on the
            // tool and store tokens. Tools with status 'A' or no status are kept.
            strSQL = "update brukersporringer set sql_tekst = 'select t.sverk_k, t.navn verk_navn, l.reslager_k, l.navn lagernavn, t.reol, t.seksjon, t.hylle, t.skuff from t51spesial_verktoy t, t90lager l where t.reslager_k = l.reslager_k and t.sverk_k like ''p_sverk_p'' and t.reslager_k like ''p_lager_p'' and (t.status = ''A'' or t.status is null) order by t.sverk_k, t.reslager_k' where brukersporringer.brukerid = '%' and kategori = 'USRREP' and indeks = 10008";
            RunCommand(strSQL);

            // A null status is treated as ''OPEN'' so it passes the "not CLOSED" test instead of
            // being dropped by a null comparison.
            strSQL = "update brukersporringer set sql_tekst = 'select a.analyse_id, kategori, revisjon, objid, parent_objectid, analyseobjekt_tekst, funktype, funksjon, funkfeil, opertilst, skjult, feilmode, feilaarsak, feileffekt1, feileffekt2, mtbf, mtbf_enh, mdt, mdt_enh, hendelse_tekst, aarsak_tekst, konsekvens_tekst, frekvens, konsekvens, driftstid, levetid, v.vedltype, anb_vedltype, v.avd, v.nedetid, v.nedetid_enh, okon_int, okon_int_enh, v.interv, v.interv_enh, v.omstendighet, status, utfort_av, utfort_dato, endret_av, endret_dato, a.kommentar, vedltekst, deteksjon, analysetype, ledeord, rcm_erfaring, rcm_anb, rcm_innf, rcm_spm, historikk, r.risiko, timestamp_field, ''RCM'' as searchtype, endret_dato as searchdato, ''RCM'' as searchkategori, n.antall as antalljs, v.vedltilt_id as vedltilt_id from t163rcm_analyse a inner join rcm_vedltilt v on (a.analyse_id = v.analyse_id) left outer join highest_risk r on (a.analyse_id = r.r_analyse_id) left outer join noofjs_analyse n on (v.analyse_id = n.r_analyse_id and v.vedltilt_id = n.r_vedltilt_id) where kategori = ''RCM'' and " + isyDBC.isyNvl("status", "''OPEN''") + " <> ''CLOSED'' and (a.valid_objects_rcm) and v.vedltype is not null and v.vedltype <> ''PKV'' and (v.analyse_id not in (select analyse_id from t168rcm_jobb) and v.vedltilt_id not in (select vedltilt_id from t168rcm_jobb)) order by a.utfort_dato' where brukersporringer.brukerid = '%' and kategori = 'RCMJP' and indeks = 100001";
            // Each row is one measure from rcm_vedltilt, with its job-spec count from
            // noofjs_analyse. The two NOT IN tests are separate, so a measure drops out if either
            // its analysis id or its measure id appears anywhere in t168rcm_jobb.
            RunCommand(strSQL);

            // Index 100002 lists coarse analyses (kategori 'GROV') whose recommended measure type
            // is 'RCM', oldest first, with the same fixed search columns as 100001.
            strSQL = "update brukersporringer set sql_tekst = 'select analyse_id, kategori, revisjon, objid, parent_objectid, analyseobjekt_tekst, funktype, funksjon, funkfeil, opertilst, skjult, feilmode, feilaarsak, feileffekt1, feileffekt2, mtbf, mtbf_enh, mdt, mdt_enh, hendelse_tekst, aarsak_tekst, konsekvens_tekst, frekvens, konsekvens, driftstid, levetid, vedltype, anb_vedltype, avd, nedetid, nedetid_enh, okon_int, okon_int_enh, interv, interv_enh, omstendighet, status, utfort_av, utfort_dato, endret_av, endret_dato, kommentar, vedltekst, deteksjon, analysetype, ledeord, rcm_erfaring, rcm_anb, rcm_innf, rcm_spm, historikk, timestamp  , ''RCM'' as searchtype, endret_dato as searchdato, ''RCM'' as searchkategori from t163rcm_analyse where kategori = ''GROV'' and anb_vedltype = ''RCM'' and (valid_objects_rcm) order by utfort_dato' where brukersporringer.brukerid = '%' and kategori = 'RCM' and indeks = 100002";
            RunCommand(strSQL);

            // Index 1000801 returns outdoor objects created within 30 days or changed within 120
            // days.
            strSQL = "update brukersporringer set sql_tekst = 'select * from utstyr where kategori = ''UTEOBJ'' and (opprettet_dato > sysdate -30 or endret_dato > sysdate -120)' where brukersporringer.brukerid = '%' and kategori = 'UTEOBJSOK' and indeks = 1000801";
            RunCommand(strSQL);

            // Index 1000802 lists 'PRKSKJ' specifications on outdoor objects where the user is
            // ansvarlig_person or ansv_utf, ordered by heading.
            strSQL = "update brukersporringer set sql_tekst = 'select * from t29jobb_spesifikasjon where objid in (select objid from utstyr where kategori = ''UTEOBJ'') and kategori = ''PRKSKJ'' and (ansvarlig_person = ''p_username_p'' or ansv_utf = ''p_username_p'') order by ovskrift' where brukersporringer.brukerid = '%' and kategori = 'TASKS_USR' and indeks = 1000802";
            RunCommand(strSQL);

            // The IN list merges equipment objids of kategori 'UTEOBJ' with proland objectids.
            // Closed history rows started within the last 120 days are returned for either kind.
            strSQL = "update brukersporringer set sql_tekst = 'select * from t24jobb_historikk where objid in (select objid from utstyr where kategori = ''UTEOBJ'' union select objectid from proland) and systemstatus = ''L'' and pabegynt_dato > sysdate - 120' where brukersporringer.brukerid = '%' and kategori = 'HIST_LATES' and indeks = 1000803";
            RunCommand(strSQL);

            // Index 2000002 lists receipts dated today. The explicit null check makes it clear
            // that undated receipts never appear.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t142mottak where dato is not null and " + isyDBC.isyDateToIntC("dato") + " = " + isyDBC.isyDateToIntNowC() + " order by dato' where brukersporringer.brukerid = '%' and kategori = 'MOTTAK' and indeks = 2000002";
            RunCommand(strSQL);

            // Subtracting 1 from the integer day gives yesterday. The week variant below subtracts
            // 1 from the week number in the same way.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t142mottak where dato is not null and " + isyDBC.isyDateToIntC("dato") + " = (" + isyDBC.isyDateToIntNowC() + " - 1) order by dato' where brukersporringer.brukerid = '%' and kategori = 'MOTTAK' and indeks = 2000003";
            // Receipts dated on the day before today by day number are listed, oldest first.
            RunCommand(strSQL);

            // Index 2000004 lists receipts whose week number is one less than the current week
            // number from isyWeekToIntC.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t142mottak where dato is not null and " + isyDBC.isyWeekToIntC("dato") + " = (" + isyDBC.isyWeekToIntNowC() + " - 1) order by dato' where brukersporringer.brukerid = '%' and kategori = 'MOTTAK' and indeks = 2000004";
            RunCommand(strSQL);

            // Index 2000005 keeps receipts with status 'R' or no status. The explicit "is null" is
            // needed because a plain comparison would not match null.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t142mottak where status = ''R'' or status is null order by dato' where brukersporringer.brukerid = '%' and kategori = 'MOTTAK' and indeks = 2000005";
            RunCommand(strSQL);

            // Warning months are turned into days at 30 each. Example: warning_months 3 means the
            // lease shows from 90 days before expiration_date. The ('validlease' = 'validlease')
            // term is stored as written and always holds in this text.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltlisteLEALEASE_p from lealease where (''validlease'' = ''validlease'') and lealease.expiration_date + (" + isyDBC.isyNvl("lealease.warning_months", "0") + "*-30) < sysdate order by lealease.lea_type, lealease.lease_ident' where brukersporringer.brukerid = '%' and kategori = 'LEALEASE' and indeks = 2000006";
            // If expiration_date is null, the sum is null and the comparison is not true, so
            // leases without an expiry never appear in 2000006.
            RunCommand(strSQL);

            // A notice's date is either its explicit dato_varsel or this year's date built from
            // mnd and dag. It stays listed until it is acknowledged. For yearly notices (no
            // dato_varsel), it stays listed until it has been acknowledged in the current year.
            strSQL = "update brukersporringer set sql_tekst = 'select * from ( select p_feltlisteLEALEASE_p, leavarsel.navn, case when leavarsel.dato_varsel is not null then leavarsel.dato_varsel when dag is not null and mnd is not null then convert(datetime, (convert(varchar(10), year(getdate())) + ''.'' + convert(varchar(10),mnd) + ''.'' + convert(varchar(10), dag)),101) else null end dato, leavarsel.kvittert, leavarsel.kvittert_dato, leavarsel.dato_varsel from lealease inner join leavarsel on lealease.lealease_id = leavarsel.lealease_id ) l where l.dato < sysdate and (" + isyDBC.isyNvl("l.kvittert", "''N''") + " <> ''J'' or (dato_varsel is null and convert(varchar(10),year(" + isyDBC.isyNvl("kvittert_dato", "getdate()") + ")) <> convert(varchar(10), year(getdate()))))' where brukersporringer.brukerid = '%' and kategori = 'LEAVARSEL' and indeks = 2000022";
            // A notice with neither dato_varsel nor both mnd and dag gets a null date and is
            // dropped by "l.dato < sysdate". If kvittert is 'J' but kvittert_dato is empty, isyNvl
            // supplies today, so a yearly notice counts as acknowledged this year.
            RunCommand(strSQL);

            // Here real month arithmetic is used instead of the 30-day approximation. A missing
            // warning_months counts as 1, not 0 as in index 2000006.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltlisteLEALEASE_p from lealease where (''validlease'' = ''validlease'') and lealease.expiration_date is not null and " + isyDBC.isyAddMonths("lealease.expiration_date", isyDBC.isyNvl("lealease.warning_months", "1") + "*-1") + " < getDate() order by lealease.lea_type, lealease.lease_ident' where brukersporringer.brukerid = '%' and kategori = 'LEALEASE' and indeks = 2000025";
            // Example: warning_months 2 moves expiration_date back two months through
            // isyAddMonths, and the lease appears once that point has passed. Leases without an
            // expiry are excluded before the arithmetic.
            RunCommand(strSQL);

            // Index 2000007 applies the 30-day-month rule of 2000006 to ext_exp_date, but a
            // missing warning_months counts as 1. For example null gives a window from 30 days
            // before ext_exp_date.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltlisteLEALEASE_p from lealease where (''validlease'' = ''validlease'') and lealease.ext_exp_date is not null and lealease.ext_exp_date + (" + isyDBC.isyNvl("lealease.warning_months", "1") + "*-30) < sysdate order by lealease.lea_type, lealease.lease_ident' where brukersporringer.brukerid = '%' and kategori = 'LEALEASE' and indeks = 2000007";
            RunCommand(strSQL);

            // A missing takeover date is replaced by sysdate, which is always later than sysdate -
            // 120. Rows without dato_overtakelse are therefore always listed.
            strSQL = "update brukersporringer set sql_tekst = 'select * from protrans where " + isyDBC.isyNvl("dato_overtakelse", "sysdate") + " > sysdate - 120' where brukersporringer.brukerid = '%' and kategori = 'PROTRANS' and indeks = 2000008";
            RunCommand(strSQL);

            // Index 2000009 lists properties modified within the last 90 days.
            strSQL = "update brukersporringer set sql_tekst = 'select * from pro where date_modified > sysdate - 90' where brukersporringer.brukerid = '%' and kategori = 'PRO' and indeks = 2000009";
            RunCommand(strSQL);

            // Cleaning minutes are multiplied by the number of days ticked in the week plan, or 1
            // when there is no plan, and divided by 60 to give hours. Example: 30 minutes on five
            // days gives 150 / 60. The week filter covers the current week and the four after it.
            strSQL = "update brukersporringer set sql_tekst = 'select c.mwoweek_id, (select p.name from pro p inner join probld pb on (p.pro_code = pb.pro_code) where pb.probld_code = c.probld_code) pro, (select pb.pro_code from probld pb where pb.probld_code = c.probld_code) pro_code, (select name from probld where probld_code = c.probld_code) probld, c.probld_code, case when c.mworkshop_code is null then ''Ingen team tilknyttet'' else (select description from mworkshop where mworkshop_code = c.mworkshop_code) end mworkshop, c.mworkshop_code, (select description from mwotask where mwotask_code = c.mwotask_code) mwotask, c.mwotask_code, c.cleaning_time from (select sum(" + isyDBC.isyNvl("r.cleaning_time_min", "0") + " * (case when r.mwoweekplan_code is null then 1 else (" + isyDBC.isyNvl("w.t_monday", "0") + "+" + isyDBC.isyNvl("w.t_tuesday", "0") + "+" + isyDBC.isyNvl("w.t_wednesday", "0") + "+" + isyDBC.isyNvl("w.t_thursday", "0") + "+" + isyDBC.isyNvl("w.t_friday", "0") + "+" + isyDBC.isyNvl("w.t_saturday", "0") + "+" + isyDBC.isyNvl("w.t_sunday", "0") + ") end))/60 cleaning_time, pp.mwoweek_id, r.probld_code, r.mworkshop_code, r.mwotask_code from ccromservice r left outer join mwoweekplan w on (r.mwoweekplan_code = w.mwoweekplan_code) inner join mwoprocplan p on (r.mwoprocplan_code = p.mwoprocplan_code) inner join mwoplanper pp on (r.mwoprocplan_code = pp.mwoprocplan_code) where " + isyDBC.isyNvl("p.weeklytask", "''N''") + " <> ''J'' and (pp.mwoweek_id >= " + isyDBC.isyWeekToIntNowC() + " and pp.mwoweek_id < " + isyDBC.isyWeekToIntNowC() + " + 5) group by pp.mwoweek_id, r.probld_code, r.mworkshop_code, r.mwotask_code ) c' where brukersporringer.brukerid = '%' and kategori = 'CCROMSERVICE' and indeks = 2000010";
            // p.weeklytask defaults to 'N', so tasks not marked 'J' count in this week view, while
            // 2000011 counts only 'J' tasks. Each grouped row gets its display names through
            // scalar subqueries, and rows with no team show the fixed text 'Ingen team
            // tilknyttet'.
            RunCommand(strSQL);

            // In SQL Server, round with a third argument of 1 truncates instead of rounding, so
            // 7.9 hours shows as 7.
            strSQL = "update brukersporringer set sql_tekst = 'select  convert(int, round((select sum(" + isyDBC.isyNvl("e.empshop_week_hours", "0") + ") from fsempshop e where e.mworkshop_code = t.mworkshop_code), 0, 1)) Tilgjengelig, convert(int, round((select sum(" + isyDBC.isyNvl("r.cleaning_time_min", "0") + ")/60 from ccromservice r inner join mwoprocplan p on (r.mwoprocplan_code = p.mwoprocplan_code) where p.weeklytask = ''J'' and r.mworkshop_code = t.mworkshop_code), 0, 1)) Tildelt, t.mworkshop_code Team from mworkshop t' where brukersporringer.brukerid = '%' and kategori = 'MWORKSHOPTIME' and indeks = 2000011";
            // The isyNvl calls sit inside sum. A team with no fsempshop rows, or no weekly
            // cleaning rows, therefore gets null rather than 0 in that column.
            RunCommand(strSQL);

            // Only floor drawings (floordrawing_flag = -1) that have at least one CAD import
            // appear. min() picks one floor name when several floors share a drawing, and the
            // latest import date sorts the list newest first.
            strSQL = "update brukersporringer set sql_tekst = 'select fsdraw.fsdraw_id, fsdraw.drawing_name, fl.floorname, dr.date_run from fsdraw inner join (select min(pro.name + '' - '' + probld.name + '' - '' + probldfloor.description) floorname, probldfloor.fm_fsdraw_id from probldfloor inner join probld on (probldfloor.probld_code = probld.probld_code) left outer join pro on (probld.pro_code = pro.pro_code) GROUP BY probldfloor.fm_fsdraw_id) as fl on (fsdraw.fsdraw_id = fl.fm_fsdraw_id) inner join (select top(100)percent max(date_run) as date_run, fsdraw_id from cadimport GROUP BY fsdraw_id order by 2 desc) as dr on (fsdraw.fsdraw_id = dr.fsdraw_id) where fsdraw.floordrawing_flag = - 1 ORDER BY dr.date_run DESC' where brukersporringer.brukerid = '%' and kategori = 'FSDRAW' and indeks = 2000012";
            RunCommand(strSQL);

            // Index 2000013 lists drawings that have been scanned but never imported. floorname is
            // filled only for floor drawings and is null for the rest.
            strSQL = "update brukersporringer set sql_tekst = 'select fsdraw_id, drawing_name, case when floordrawing_flag = - 1 then (select min(pro.name + '' - '' + probld.name + '' - '' + probldfloor.description) from probldfloor inner join probld on (probldfloor.probld_code = probld.probld_code) left outer join pro on (probld.pro_code = pro.pro_code) where probldfloor.fm_fsdraw_id = fsdraw.fsdraw_id) end floorname, (select max(date_run) from cadscan where fsdraw_id = fsdraw.fsdraw_id) date_run from fsdraw where fsdraw_id in (select fsdraw_id from cadscan) and fsdraw_id not in (select fsdraw_id from cadimport)' where brukersporringer.brukerid = '%' and kategori = 'FSDRAW' and indeks = 2000013";
            RunCommand(strSQL);

            // Index 2000014 lists leases created in the last 30 days, ordered by type and then by
            // identifier.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltlisteLEALEASE_p from lealease where (''validlease'' = ''validlease'') and lealease.date_created > sysdate -30 order by lealease.lea_type, lealease.lease_ident' where brukersporringer.brukerid = '%' and kategori = 'LEALEASE' and indeks = 2000014";
            RunCommand(strSQL);


            // Index 2000017 lists plans not closed that are linked to a measure (tiltak_id set).
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.systemstatus <> ''L'' and jp.tiltak_id is not null order by jp.forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 2000017";
            RunCommand(strSQL);

            // Index 2000018 narrows 2000017 to measures whose t274tiltak row has the {username}
            // token as ansvarlig. The brace form of the token is kept as in 897.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.systemstatus <> ''L'' and jp.tiltak_id is not null and exists (select 1 from t274tiltak t where t.objectid = jp.tiltak_id and t.ansvarlig = ''{username}'') order by jp.forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 2000018";
            RunCommand(strSQL);


            // Index 88888887 lists plans due today by day number, with no status filter, so closed
            // plans due today are included.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and " + isyDBC.isyDateToIntC("jp.forfdato") + " = " + isyDBC.isyDateToIntNowC() + " order by jp.forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 88888887";
            RunCommand(strSQL);

            // Index 88888888 lists plans that appear as a_objectid in t231jobb_rel, ordered by
            // heading.
            strSQL = "update brukersporringer set sql_tekst = 'select p_feltliste_p from t100jobbplan where objectid in (select a_objectid from t231jobb_rel) order by overskrift' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 88888888";
            RunCommand(strSQL);

            // The decode and to_char helpers produce database-specific text that is concatenated
            // in. The doubled quotes passed to them survive into the stored literal.
            strSQL = "update brukersporringer set sql_tekst = 'SELECT ALTJOBB_K AS Ordrenr, NAVN Bekrivelse, JOBBKAT_K Avdeling, " + @"" + cDBFunctions.decode("UTS_TID", "NULL", "NULL", "''Ja''") + @" Utskrift, OPPRETTET_DATO Registrert, " + cDBFunctions.to_char("OPPRETTET_DATO", "''HH24:MI:SS''") + @" Klokken, OPPRETTET_AV RegID ,FORF_DATO Forfall, " + cDBFunctions.decode("STATUS_K", "''A''", "''Planlagt''", "''I''", "''Ikke utf.''", "''U''", "''Utført''", "STATUS_K") + @" Status, PABEGYNT_DATO Dato, UTFOR_ID UtfID FROM T24JOBB_HISTORIKK WHERE " + isyDBC.isyNvl("JS_OBJECTID", "0") + " = 0 AND OPPRETTET_DATO >= GetDate()-5 ORDER BY OPPRETTET_DATO DESC, ALTJOBB_K' where brukersporringer.brukerid = '%' and kategori = 'DL' and indeks = 990";
            // Only jobs whose JS_OBJECTID is null or 0 are listed. OPPRETTET_DATO must be no
            // earlier than five days before the current moment, and the list is newest first.
            RunCommand(strSQL);

            // Index 929 is 869 with systemstatus 'B' no longer excluded. Only 'L' is left out.
            strSQL = "update brukersporringer set sql_tekst = 'select jp.*, (select beskrivelse_lang from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_lang from jtjobbstatusnavn where kode = ''SYS'' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_lang from jtprioritet where kategori = ''J'' and kode = jp.prioritet) as dsp_prioritet, isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, (select omstendig_k || '' - '' || beskrivelse_lang from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, (select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, (select arsak_k || '' - '' || beskrivelse_lang from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, (select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " + isyDBC.isyYearToStringC("jp.forfdato") + " || ''-'' || " + isyDBC.isyWeekToStringC("jp.forfdato") + " as dsp_week from t100jobbplan jp where (valid_objects_jp) and jp.systemstatus not in(''L'') and (jp.jobbkat_k = ''p_userdep_p'' or jp.utf_avd = ''p_userdep_p'') order by jp.forfdato' where brukersporringer.brukerid = '%' and kategori = 'JP' and indeks = 929";
            RunCommand(strSQL);
        }


    }
}
