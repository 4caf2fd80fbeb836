/*
 * Fills the object's shared DataSet ds_object with the rows for one code category, chosen by the
 * s_category field. GetData maps each known category name to one or more SELECT statements run
 * through activeconn.GetDataSet, and each statement loads one named table. Several categories also
 * load a companion table, and two compute extra values in memory: KODE_OART joins linked avgift
 * values, and KODE_PERS joins ecoorg_code values through ReadPersonEcoorg. Category names not
 * listed fall through to a generic rule that takes the table name from the text after the KODE_
 * prefix. GetDataSet reports status as a string where "OK" means success; any other value becomes
 * a DatabaseException, and every exception is caught and shown through cUserMessage, so GetData
 * returns normally even on failure.
 */
using System;
using System.Data;
using System.Windows.Forms;
using FDVLib;
using FDVDBScripts;
using FDVUserMessage;
using HyperDoc.Framework.DocSystem;
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{
    public partial class cCodes : cObject
    {
        /// <summary>
        /// Category key that decides which tables GetData loads; GetData only reads it, so it must
        /// be assigned before the call. A null value matches no case, reaches the default branch
        /// and fails there with a NullReferenceException that the general catch shows.
        /// </summary>
        private string s_category;
        
        /// <summary>
        /// Runs the query set for the current s_category into ds_object. Loads run in order, so
        /// after a failure ds_object still holds the tables loaded before it, and the caller gets
        /// no exception, only the message shown to the user.
        /// </summary>
        public override void GetData(string s_nodecode)
        {
            // Starts as "OK" so a category that runs no query at all passes the check after the
            // switch without raising an error.
            string s_retval = "OK";

            try
            {
                switch (s_category)
                {
                    // Simple categories like this one run a single ordered SELECT, store the
                    // result under the table's own name and have their status checked once after
                    // the switch.
                    case "KODE_ANSV":
                        s_retval = activeconn.GetDataSet(ds_object, "t23jobb_kategori", "select jobbkat_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, status, indeks from t23jobb_kategori order by 1");
                        break;

                    case "KODE_SJAKONF":
                        s_retval = activeconn.GetDataSet(ds_object, "t239sja_konf", "select sjapkt_nr, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, sja_beskrivelse from t239sja_konf order by 1");
                        break;

                    case "KODE_ARSAK":
                        s_retval = activeconn.GetDataSet(ds_object, "t124arsak", "select arsak_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, status_k from t124arsak order by 1");
                        break;

                    case "KODE_OMS":
                        s_retval = activeconn.GetDataSet(ds_object, "t123omstendighet", "select omstendig_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, status_k from t123omstendighet order by 1");
                        break;

                    case "KODE_JOBSP":
                        s_retval = activeconn.GetDataSet(ds_object, "t220jobbspes_kode", "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t220jobbspes_kode order by 1");
                        break;

                    case "KODE_KLASS":
                        s_retval = activeconn.GetDataSet(ds_object, "t127klassifisering", "select viktig_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t127klassifisering order by 1");
                        break;

                    case "KODE_LEV":
                        s_retval = activeconn.GetDataSet(ds_object, "t33leverandor", "select lev_k, levnavn, objectid, refperson, adr_t1, adr_t2, adr_t3, adr_t4, telefon, telefax, telex, mobil_tlf, merknad, lev_url, orgnr, godkjent, kategori from t33leverandor order by 1");
                        break;

                    case "KODE_PERSK":
                        s_retval = activeconn.GetDataSet(ds_object, "t41personell_kategori", "select perskat_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, pris, intern_time, status from t41personell_kategori order by 1");
                        break;

                    case "KODE_T268PERSONSIKKERHET":
                        s_retval = activeconn.GetDataSet(ds_object, "t268personsikkerhet", "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, prioritet from t268personsikkerhet order by 1");
                        break;

                    // Loads only persons whose firma_k is 'INTERN', then the course rows, checking
                    // each status at once so that a failed first load stops before the second
                    // query runs.
                    case "KODE_PERS":
                        s_retval = activeconn.GetDataSet(ds_object, "t146person", "select * from t146person where firma_k = 'INTERN' order by 1, 2");
                        if (s_retval != "OK") throw new DatabaseException(s_retval);

                        // The base select text comes from oRelTables; only the ordering by
                        // person_k is appended here.
                        s_retval = activeconn.GetDataSet(ds_object, "t227person_kurs", oRelTables.Select_t227person_kurs + " order by person_k");
                        if (s_retval != "OK") throw new DatabaseException(s_retval);
                        // Runs only after both loads succeed and issues one extra query per loaded
                        // person, so its cost grows with the number of internal persons.
                        ReadPersonEcoorg(ds_object.Tables["t146person"]);
                        break;

                    case "KODE_TEMA":
                        s_retval = activeconn.GetDataSet(ds_object, "t148tema", "select tema_k, tema_t from t148tema order by 1");
                        break;

                    case "KODE_OART":
                        s_retval = activeconn.GetDataSet(ds_object, "t151artskode", "select kode, navn, skjult_kode from t151artskode order by 1, 2");
                        s_retval = activeconn.GetDataSet(ds_object, "t186art_avg", "select art, avgift from t186art_avg order by 1, 2");
                        // For every t151artskode row, builds a comma-separated list of the avgift
                        // values linked to it in t186art_avg and writes it into arts_rel; rows
                        // with no linked values keep their existing arts_rel.
                        foreach (DataRow dr in ds_object.Tables["t151artskode"].Rows)
                        {
                            // Single quotes in the code are doubled so the DataTable filter
                            // expression stays well formed, e.g. a code A'B becomes the filter
                            // art='A''B'.
                            DataRow[] rows = ds_object.Tables["t186art_avg"].Select("art='" + dr["kode"].ToString().Replace("'", "''") + "'");
                            if (rows.Length > 0)
                            {
                                string s_tmp = "";
                                // Each value is prefixed with ", " and the first separator is cut
                                // afterwards: values 10 and 20 give ", 10, 20", then "10, 20". A
                                // single empty value leaves ", " of length 2, which the length
                                // test does not cut.
                                for (int i = 0; i < rows.Length; i++)
                                {
                                    s_tmp += ", " + rows[i]["avgift"].ToString();
                                }
                                if (s_tmp.Length > 2) s_tmp = s_tmp.Substring(2);
                                dr["arts_rel"] = s_tmp;
                                // Accepting the change at once keeps the computed arts_rel value
                                // from leaving the row in a modified state.
                                dr.AcceptChanges();
                            }
                        }
                        break;

                    // Same t154aktivitetskode query as KODE_OAKT, followed by the t252person_konto
                    // rows whose select text comes from oRelTables.
                    case "KODE_KONTO":
                        s_retval = activeconn.GetDataSet(ds_object, "t154aktivitetskode", "select kode, navn, firma_k, person_k from t154aktivitetskode order by 1"); // nye felt: firma_k, person_k
                        if (s_retval != "OK") throw new DatabaseException(s_retval);
                        s_retval = activeconn.GetDataSet(ds_object, "t252person_konto", oRelTables.Select_t252person_konto);
                        break;

                    case "KODE_OAVG":
                        s_retval = activeconn.GetDataSet(ds_object, "t152avgiftskode", "select kode, navn, avg_type, sats_belop from t152avgiftskode order by 1, 2");
                        break;

                    // KODE_OOBJ and KODE_KOSTN load identical data into the same t153objektkode
                    // table.
                    case "KODE_OOBJ":

                        s_retval = activeconn.GetDataSet(ds_object, "t153objektkode", "select kode, navn, omrade_k, gruppe_k, aar from t153objektkode order by 1");
                        break;
                    
                    case "KODE_KOSTN":
                        s_retval = activeconn.GetDataSet(ds_object, "t153objektkode", "select kode, navn, omrade_k, gruppe_k, aar from t153objektkode order by 1");

                        break;
                    
                    
                    case "KODE_OAKT":
                        s_retval = activeconn.GetDataSet(ds_object, "t154aktivitetskode", "select kode, navn, firma_k, person_k from t154aktivitetskode order by 1"); // nye felt: firma_k, person_k
                        break;

                    case "KODE_PROSJ":
                        s_retval = activeconn.GetDataSet(ds_object, "t112dok_prosjekt", "select prosj_ref, prosj_navn, status, konto, tilgjengelig_i from t112dok_prosjekt order by 1");
                        break;

                    case "KODE_BUD":
                        s_retval = activeconn.GetDataSet(ds_object, "t245budsjettrevisjon", "select aar, periode, rev, navn, laast from t245budsjettrevisjon order by 1, 2");
                        break;

                    case "KODE_AVSKR":
                        s_retval = activeconn.GetDataSet(ds_object, "t248avskrivning", "select kode, navn from t248avskrivning order by 1, 2");
                        break;

                    case "KODE_RELKODE":
                        s_retval = activeconn.GetDataSet(ds_object, "t74relasjonskode", "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t74relasjonskode order by 1, 2");
                        break;

                    case "KODE_KVITT": //t263kvittpunkter
                        s_retval = activeconn.GetDataSet(ds_object, "t263kvittpunkter", "select kategori, indeks, kvittype, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, godkjenn_utf, godkjenn_lukk from t263kvittpunkter order by 1, 2");
                        break;

                    case "KODE_KVSKJ":  //t265kvittskjemaer
                        s_retval = activeconn.GetDataSet(ds_object, "t265kvittskjemaer", "select kategori, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, godkjenn_utf, godkjenn_lukk, skjematype from t265kvittskjemaer order by 1");
                        if (s_retval != "OK") throw new DatabaseException(s_retval);
                        s_retval = activeconn.GetDataSet(ds_object, "t263kvittpunkter", "select kategori, indeks, kvittype, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, godkjenn_utf, godkjenn_lukk from t263kvittpunkter order by 1, 2");
                        break;

                    case "KODE_DOKTYP":
                        s_retval = activeconn.GetDataSet(ds_object, "t113dok_type", "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, type_start, type_ext from t113dok_type order by 1, 2");
                        break;

                    case "KODE_NEDEKOST":
                        s_retval = activeconn.GetDataSet(ds_object, "t172nedetidkost", "select kategori, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, timepris1, timepris2, timepris3, timepris4 from t172nedetidkost order by 1, 2, 3, 4, 5, 6, 7");
                        break;

                    case "KODE_LAGRING":
                        s_retval = activeconn.GetDataSet(ds_object, "t32lagrings_kode", "select lagring_k, type, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t32lagrings_kode order by 1, 2");
                        break;

                    case "KODE_VEDLHOLDSKODE":
                        s_retval = activeconn.GetDataSet(ds_object, "t63vedl_holds_kode", "select vedlhold_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t63vedl_holds_kode order by 1, 2");
                        break;

                    case "KODE_INSTANS":
                        s_retval = activeconn.GetDataSet(ds_object, "t18instans", "select inst_k, instnavn, refpers, adr_t1, adr_t2, adr_t3, adr_t4, telefon, telefax, telex, mobil_tlf, instinfo_t from t18instans order by 1, 2");
                        break;

                    // The five KODE_UTYP categories share one pattern: t77utstyr_type rows of one
                    // kategori (C, U, R, K or UTEOBJ), then the t136tekn_type rows with the same
                    // kategori, built on the select text from oRelTables. Only the first load is
                    // checked inside the case.
                    case "KODE_UTYPM":
                        s_retval = activeconn.GetDataSet(ds_object, "t77utstyr_type", "select utstyr_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, kategori from t77utstyr_type where kategori = 'C' order by 1");
                        if (s_retval != "OK") throw new DatabaseException(s_retval);
                        s_retval = activeconn.GetDataSet(ds_object, "t136tekn_type", oRelTables.Select_t136tekn_type + " where kategori = 'C' order by sortering, tek_nr");
                        break;

                    case "KODE_UTYPF":
                        s_retval = activeconn.GetDataSet(ds_object, "t77utstyr_type", "select utstyr_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, kategori from t77utstyr_type where kategori = 'U' order by 1");
                        if (s_retval != "OK") throw new DatabaseException(s_retval);
                        s_retval = activeconn.GetDataSet(ds_object, "t136tekn_type", oRelTables.Select_t136tekn_type + " where kategori = 'U' order by sortering, tek_nr");
                        break;

                    case "KODE_UTYPH":
                        s_retval = activeconn.GetDataSet(ds_object, "t77utstyr_type", "select utstyr_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, kategori from t77utstyr_type where kategori = 'R' order by 1");
                        if (s_retval != "OK") throw new DatabaseException(s_retval);
                        s_retval = activeconn.GetDataSet(ds_object, "t136tekn_type", oRelTables.Select_t136tekn_type + " where kategori = 'R' order by sortering, tek_nr");
                        break;

                    case "KODE_UTYPK":
                        s_retval = activeconn.GetDataSet(ds_object, "t77utstyr_type", "select utstyr_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, kategori from t77utstyr_type where kategori = 'K' order by 1");
                        if (s_retval != "OK") throw new DatabaseException(s_retval);
                        s_retval = activeconn.GetDataSet(ds_object, "t136tekn_type", oRelTables.Select_t136tekn_type + " where kategori = 'K' order by sortering, tek_nr");
                        break;

                    case "KODE_UTYPP":
                        s_retval = activeconn.GetDataSet(ds_object, "t77utstyr_type", "select utstyr_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, kategori from t77utstyr_type where kategori = 'UTEOBJ' order by 1");
                        if (s_retval != "OK") throw new DatabaseException(s_retval);
                        s_retval = activeconn.GetDataSet(ds_object, "t136tekn_type", oRelTables.Select_t136tekn_type + " where kategori = 'UTEOBJ' order by sortering, tek_nr");
                        break;
                    
                    case "KODE_ARBOR":
                        s_retval = activeconn.GetDataSet(ds_object, "t228arbeidsordre", "select kode, status, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t228arbeidsordre order by 1");
                        break;
                    case "KODE_KOBL":  //kobl_arbordr_omr
                        s_retval = activeconn.GetDataSet(ds_object, "kobl_arbordr_omr", "select agresso_arbordrenr, objectid from kobl_arbordr_omr order by 1");
                        break;
                    // Loads all companies and then every person, without the INTERN filter that
                    // KODE_PERS applies; the second load's status is checked after the switch.
                    case "KODE_FIRMA":
                        s_retval = activeconn.GetDataSet(ds_object, "t149firma", "select firma_k, firma_navn, firma_t, telefon, web_adresse, telefax, postnr, poststed, land, besoksadr, kundenr, merknad from t149firma order by 1");
                        if (s_retval != "OK") throw new DatabaseException(s_retval);
                        s_retval = activeconn.GetDataSet(ds_object, "t146person", "select * from t146person order by 1");
                        break;

                    // The three brukersporringer categories differ only in the indeks window:
                    // KODE_KPI takes 300 to 399, KODE_DL 800 to 999 and KODE_FS 200 to 299, all on
                    // the shared select text from cObjectConfig.
                    case "KODE_KPI":
                        s_retval = activeconn.GetDataSet(ds_object, "brukersporringer", cObjectConfig.Select_brukersporringer + " where indeks > 299 and indeks < 400 order by 1,2");
                        break;

                    case "KODE_DL":
                        s_retval = activeconn.GetDataSet(ds_object, "brukersporringer", cObjectConfig.Select_brukersporringer + " where indeks > 799 and indeks < 1000 order by 1,2");
                        break;
                    case "KODE_FS":
                        s_retval = activeconn.GetDataSet(ds_object, "brukersporringer", cObjectConfig.Select_brukersporringer + " where indeks > 199 and indeks < 300 order by 1,2");
                        // Runs after the load on the same connection and receives ds_object by
                        // reference, so it may replace the DataSet instance itself.
                        cUserQuery.MakeDetailTableForSQLField(activeconn, ref ds_object);
                        break;

                    case "KODE_BESL":
                        // The first literal ends with a comma and a space so the column list stays
                        // valid when the two parts are joined.
                        s_retval = activeconn.GetDataSet(ds_object, "t182rcm_besltre",
                                    "select id, kategori, tekst_no, tekst_en, tekst_se, tekst_de, tekst_es, tekst_fr, obj_type, obj_verdikode, ja_id, nei_id, " +
                                    "koord_x, koord_y, bredde, hoyde, ja_utgang, nei_utgang, oversikt, startboks, farge from t182rcm_besltre order by 1");
                        break;

                    // The four RCM risk categories below each load one table; KODE_RKAR sorts by
                    // its first three columns.
                    case "KODE_RISK":
                        s_retval = activeconn.GetDataSet(ds_object, "t178rcm_risikokonf", "select par_nr, type, kategori, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, sikkerhet_k, k1, k2, k3 from t178rcm_risikokonf order by 1");
                        break;

                    case "KODE_RKON":
                        s_retval = activeconn.GetDataSet(ds_object, "t179rcm_konskonf", "select risikopar, kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t179rcm_konskonf order by 1, 2");
                        break;

                    case "KODE_RSAN":
                        s_retval = activeconn.GetDataSet(ds_object, "t180rcm_sannskonf", "select risikopar, kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t180rcm_sannskonf order by 1, 2");
                        break;

                    case "KODE_RKAR":
                        s_retval = activeconn.GetDataSet(ds_object, "t181rcm_risikokar", "select risikopar, kons, sanns, karakter, redfaktor from t181rcm_risikokar order by 1, 2, 3");
                        break;
                    case "KODE_RKAT":
                        s_retval = activeconn.GetDataSet(ds_object, "t233analysekategori",
                                    "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, aks_risiko, uaks_risiko, risiko, beslutn, vedlhold, jobbpakker, kostnader, feilinfo from t233analysekategori order by 1, 2, 3");
                        break;

                    // Handles any category not listed above: a name such as KODE_T116FEILMODE
                    // loads the table t116feilmode.
                    default:
                        // Only the first five characters are compared, upper-cased, so kode_ also
                        // matches. A name shorter than five characters makes Substring throw
                        // ArgumentOutOfRangeException, which the general catch shows. A name
                        // without the prefix loads nothing and shows no message.
                        if (s_category.Substring(0, 5).ToUpper() == "KODE_")
                        {
                            // The table name is the rest of the key in lower case, and the query
                            // text is built from it.
                            string table = s_category.Substring(5).ToLower();   // table name
                            string s_sql = "";
                            // These four tables carry six extra columns beyond the standard code
                            // layout.
                            if (table == "t116feilmode" || table == "t117feilaarsak" || table == "t169funksjoner" || table == "t170funksjonsfeil" )
                            {      // mode / feilaarsak
                                s_sql = "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, rcmkat, godkjent, opprettet_av, kommentar, utstyr from " + table + " order by 1";
                            }
                            else if (table == "hazopledeord")
                            {
                                // hazopledeord adds only a type column to the standard layout.
                                s_sql = "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, type from " + table + " order by 1";
                            }
                            else  
                            {      // alle andre
                                // Standard layout is kode plus the six beskrivelse columns; a
                                // table lacking any of them makes the load return a status other
                                // than OK.
                                s_sql = "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from " + table + " order by 1";
                            }
                            s_retval = activeconn.GetDataSet(ds_object, table, s_sql);
                            // Checked here and again after the switch; on success the second check
                            // sees the same OK value.
                            if (s_retval != "OK") throw new DatabaseException(s_retval);
                        }
                        break;
                }
                // Single check for every case that did not test its own status. Where a case runs
                // several queries, the status of the last query decides whether an error is
                // raised.
                if (s_retval != "OK") throw new DatabaseException(s_retval);
            }
            catch (DatabaseException e1)
            {
                // Database failures are shown through their DatabaseMessage property and are not
                // rethrown.
                cUserMessage.ShowMessage(e1.DatabaseMessage);
            }
            catch (Exception e2)
            {
                // Any other exception, such as the ArgumentOutOfRangeException from the prefix
                // test or one raised inside ReadPersonEcoorg, is shown by its Message text and
                // likewise swallowed.
                cUserMessage.ShowMessage(e2.Message);
            }
        }

        /// <summary>
        /// Fills the ecoorg_codes column of each person row with that person's ecoorg_code values
        /// joined by commas; the column must already exist in the table or the assignment throws.
        /// Queries go through ActiveDatabase.DatabaseHandler rather than activeconn, one per row.
        /// </summary>
        private void ReadPersonEcoorg(DataTable t146person)
        {
          
            foreach (DataRow dr in t146person.Rows)
            {
                string firma = dr["firma_k"].ToString();
                string person = dr["person_k"].ToString();
                // Both keys have single quotes doubled before being placed in the SQL literals, so
                // a value A'B becomes 'A''B'.
                string SQL = string.Format("select ecoorg_code from person_ecoorg where firma_k = '{0}' and person_k = '{1}' order by 1", firma.Replace("'", "''"), person.Replace("'", "''"));
                DataTable oEcoorgCode = ActiveDatabase.DatabaseHandler.GetDataTable(SQL);
                string codes = "";
                foreach (DataRow drOrg in oEcoorgCode.Rows)
                {
                    // Each code is trimmed and followed by a comma, e.g. "A1 " and "B2" give
                    // "A1,B2,".
                    codes += drOrg["ecoorg_code"].ToString().Trim() + ",";
                }
                // Trim(',') drops the trailing comma, giving "A1,B2"; with no matching rows the
                // result is an empty string.
                codes = codes.Trim(',');
                dr["ecoorg_codes"] = codes;
            }
            // Accepting all rows at the end leaves them without pending changes from the computed
            // column; if a query throws earlier, this line is not reached and the rows stay
            // modified.
            t146person.AcceptChanges();
          
        }
    }
}
